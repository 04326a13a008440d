namespace AudioCodecHelper.Tests
{
    using System;
    using System.Diagnostics;
    using System.IO;

    using Xunit;

    public class ProgramTests
    {
        // Runs the built program as the installer does; an empty module folder leaves the cmdlet missing.
        [Theory]
        [InlineData(true, "Server-Media-Foundation", 0)]
        [InlineData(true, "", 1)]
        [InlineData(false, "Server-Media-Foundation", 1)]
        public void ExitCodeTellsWhetherTheFeatureInstalled(bool withStub, string features, int expected)
        {
            var modulePath = withStub
                ? Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../stubs"))
                : Directory.CreateTempSubdirectory().FullName;
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "AudioCodecHelper.dll"));
            start.Environment["PSModulePath"] = modulePath;
            start.Environment["WINDOWS_FEATURES"] = features;

            using var process = Process.Start(start);
            process.WaitForExit();

            Assert.Equal(expected, process.ExitCode);
        }
    }
}
