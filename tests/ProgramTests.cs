/*
 * Checks the helper's exit code two ways: starting the built assembly under dotnet with a stub
 * module folder on PSModulePath and WINDOWS_FEATURES set, and calling its non-public static Main
 * in this process through reflection, then counting opened runspaces.
 */
namespace AudioCodecHelper.Tests
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Management.Automation;
    using System.Reflection;

    using Xunit;

    public class ProgramTests
    {
        // Runs the built program as the installer does.
        [Theory]
        [InlineData("Server-Media-Foundation", 0)]
        [InlineData("", 1)]
        public void ExitCodeTellsWhetherTheFeatureInstalled(string features, int expected)
        {
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "AudioCodecHelper.dll"));
            // The stub folder sits four levels above the output directory; listing it in
            // PSModulePath lets PowerShell search it for modules.
            start.Environment["PSModulePath"] = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../stubs"));
            start.Environment["WINDOWS_FEATURES"] = features;

            using var process = Process.Start(start);
            // ExitCode can only be read once the process has exited, so the wait must come first.
            process.WaitForExit();

            Assert.Equal(expected, process.ExitCode);
        }

        // An empty module folder leaves the cmdlet missing: exit code 1, and the runspace is closed all the same.
        [Fact]
        public void AMissingCmdletFailsAndClosesTheRunspace()
        {
            // This sets the variable for the whole test process, not just the call below.
            Environment.SetEnvironmentVariable("PSModulePath", Directory.CreateTempSubdirectory().FullName);
            var main = Assembly.Load("AudioCodecHelper").GetType("AudioCodecHelper.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            // Main takes one parameter, so the array holds a single null, and Invoke returns the
            // exit code boxed.
            Assert.Equal(1, main.Invoke(null, new object[] { null }));

            using var shell = PowerShell.Create();
            var open = shell.AddScript("@(Get-Runspace | ? RunspaceStateInfo -match Opened).Count").Invoke();
            Assert.Equal(1, open[0].BaseObject); // the shell's own
        }
    }
}
