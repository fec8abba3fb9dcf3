/*
 * Lets only one copy of the application run at a time by taking a named mutex at startup; a second
 * copy reports that the application is running and shuts down. After that check, OnStartup reads
 * the access rules of the current directory and, if the built-in Users group has an Allow rule
 * without full control, calls ChangePermissionDirectory to grant it through the CACLS tool.
 */
using System.Windows;
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using SalonDB;

namespace Salon
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private Mutex mutex;
        protected override void OnStartup(StartupEventArgs e)
        {
            //create a new mutex with a unique application name
            const string appMutexName = "TorratoSalonPos";
            try
            {
                mutex = new Mutex(false, appMutexName);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message
                                      + "\n\n" + ex.StackTrace
                                      + "\n\nApplication Exiting ... ",
                               "Exception thrown");
                System.Windows.Application.Current.Shutdown();
                return;
            }
            // A zero timeout makes WaitOne return at once: true if this process got the mutex,
            // false if another instance holds it.
            if (mutex.WaitOne(0, false))
            {
                base.OnStartup(e);
            }
            else
            {
                MessageBox.Show("Application running.", "Error",
                             MessageBoxButton.OK, MessageBoxImage.Information);

                SalonDB.Util.KillProcess("Salon.vshost");
                // Shutdown does not leave this method, so both branches go on to the permission
                // check below.
                System.Windows.Application.Current.Shutdown();
                
            }

            GC.Collect();


            string workingDirectory = Environment.CurrentDirectory;
            if (string.IsNullOrEmpty(workingDirectory) || !Directory.Exists(workingDirectory))
                return;

            try
            {
                DirectorySecurity dSecurity = Directory.GetAccessControl(workingDirectory);
                var sid = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);
                foreach (AuthorizationRule rule in dSecurity.GetAccessRules(true, true, typeof(SecurityIdentifier)))
                {
                    if (rule.IdentityReference == sid)
                    {
                        var ace = (FileSystemAccessRule) rule;
                        if (ace.AccessControlType == AccessControlType.Allow)
                        {
                            // True when the rights lack some FullControl bit. For example,
                            // ReadAndExecute OR'ed with FullControl gives a different value, so
                            // the grant runs.
                            if (ace.FileSystemRights != (ace.FileSystemRights | FileSystemRights.FullControl))
                            {
                                //set Read/write access
                                ChangePermissionDirectory(workingDirectory);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }


        private bool ChangePermissionDirectory(string appPath)
        {
            try
            {
                if (Directory.Exists(appPath))
                {
                    // Major version 6 and above means Windows Vista or later. On older systems
                    // nothing runs and the method still returns true.
                    if (Environment.OSVersion.Version.Major >= 6)
                    {
                        // The trailing backslash is trimmed so it cannot escape the closing quote:
                        // C:\Salon\ becomes "C:\Salon". /G Users:F grants full control, /T
                        // recurses into subfolders and files, and /E edits the existing list
                        // rather than replacing it.
                        string argument = @"""" + appPath.TrimEnd('\\') + @""" /G Users:F /T /E";
                        using (var process = System.Diagnostics.Process.Start("CACLS", argument))
                        {
                            // Startup waits for CACLS to finish. Any exception while starting it
                            // makes the method return false.
                            process.WaitForExit();
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }
    }
}
