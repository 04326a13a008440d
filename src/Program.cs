/*
 * Runs Install-WindowsFeature Server-Media-Foundation in an in-process PowerShell runspace and
 * maps the outcome to the process exit code, logging the start, the result and any exception.
 */
namespace AudioCodecHelper
{
    using System;

    using NLog;

    internal class Program
    {
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Returns 0 only when the install reports success, otherwise 1.
        /// </summary>
        private static int Main(string[] args)
        {
            if (InstallForServer2012())
            {
                return 0;
            }

            return 1;
        }

        private static bool InstallForServer2012()
        {
            Log.Info("AudioCodecHelper: Install Server-Media-Foundation for WS2012: Start");
            try
            {
                using var runspace = System.Management.Automation.Runspaces.RunspaceFactory.CreateRunspace();
                runspace.Open();
                var pipeline = runspace.CreatePipeline();
                pipeline.Commands.AddScript("Install-WindowsFeature Server-Media-Foundation");
                var results = pipeline.Invoke();
                // Only the first result is read; an empty result list throws here, and the catch
                // then returns false.
                var output = results[0];
                runspace.Close();

                // A missing Success property or a non-bool value also throws, which yields false.
                var success = (bool)output.Properties["Success"].Value;
                Log.Info($"AudioCodecHelper: Server-Media-Foundation for WS2012: {(success ? "Success" : "Fail")}");
                return success;
            }
            catch (Exception e)
            {
                Log.WarnException("AudioCodecHelper: Install Server-Media-Foundation for WS2012: Fail", e);
                return false;
            }
        }
    }
}
