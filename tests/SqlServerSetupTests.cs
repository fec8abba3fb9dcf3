/*
 * Runs the built SqlServerSetup.exe under Mono in a temporary copy of its folder layout. The
 * installer echoes its arguments, which shows both the command line it was started with and that
 * it finished before SqlServerSetup exited.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Salon.Tests
{
    public class SqlServerSetupTests
    {
        [Fact]
        public void Main_StartsInstallerWithLicenceTermsAndIniPath_AndWaitsForIt()
        {
            // The folder laid out as the program expects: SqlServerSetup.exe beside SqlServerSetup\ holding the installer and its ini.
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            // A random folder keeps runs apart. It is deleted before the assertions, so a failing
            // check leaves nothing behind.
            string work = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string setupDir = Path.Combine(work, "SqlServerSetup");
            Directory.CreateDirectory(setupDir);
            File.Copy(Path.Combine(bin, "SqlServerSetup.exe"), Path.Combine(work, "SqlServerSetup.exe"));
            File.Copy(Path.Combine(bin, "SQLEXPRWT_x86_ENU.exe"), Path.Combine(setupDir, "SQLEXPRWT_x86_ENU.exe"));
            File.Copy(Path.Combine(bin, "SqlServerSetup", "Configuration.ini"), Path.Combine(setupDir, "Configuration.ini"));

            // The shell prints "Exited" once SqlServerSetup has ended: the installer's lines stand before it only if it was waited for.
            var start = new ProcessStartInfo("/bin/sh", "-c \"mono SqlServerSetup.exe; echo Exited\"")
            {
                WorkingDirectory = work,
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            // MONO_IOMAP=all lets Mono resolve backslash paths in any letter case, as the
            // Windows-style ini path needs.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            string[] lines;
            using (Process shell = Process.Start(start))
            {
                // Output is read to the end before WaitForExit, so a full pipe cannot stall the
                // shell.
                lines = shell.StandardOutput.ReadToEnd().Split('\n');
                shell.WaitForExit();
            }
            Directory.Delete(work, true);

            Assert.Contains("Argument: /IACCEPTSQLSERVERLICENSETERMS", lines);
            Assert.Contains("Argument: /SAPWD=<SA_PASSWORD>", lines);
            int iniLine = Array.IndexOf(lines, "Configuration file: " + work + "\\SqlServerSetup\\Configuration.ini (exists)");
            // The ini line must be found (index 0 or more) and come before "Exited". If either
            // line is missing, IndexOf gives -1 and the range check fails.
            Assert.InRange(iniLine, 0, Array.IndexOf(lines, "Exited"));
        }
    }
}
