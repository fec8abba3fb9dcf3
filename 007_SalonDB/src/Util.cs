using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using Microsoft.Win32;

namespace SalonDB
{
    /// <summary>
    /// Shared helpers of the salon program: windows, processes, installation and the program's
    /// folder.
    /// </summary>
    public class Util
    {
        /// <summary>
        /// Lays the window over the whole primary screen, without border or resizing.
        /// </summary>
        public static void FullScreen(Window window)
        {
            window.WindowStyle = WindowStyle.None;
            window.ResizeMode = ResizeMode.NoResize;
            window.WindowStartupLocation = WindowStartupLocation.Manual;
            window.Left = 0;
            window.Top = 0;
            window.Width = SystemParameters.PrimaryScreenWidth;
            window.Height = SystemParameters.PrimaryScreenHeight;
        }

        /// <summary>
        /// Ends every running process with this name (no ".exe").
        /// </summary>
        public static void KillProcess(string processName)
        {
            foreach (Process process in Process.GetProcessesByName(processName))
            {
                process.Kill();
            }
        }

        /// <summary>
        /// The folder of the running program, without a trailing separator.
        /// </summary>
        public static string GetCurrentProgramDirectoryPath()
        {
            return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
        }

        /// <summary>
        /// When the program was installed: the time its executable was written into its folder.
        /// </summary>
        public static DateTime GetInstalledApplicationInformation()
        {
            string exePath = Process.GetCurrentProcess().MainModule.FileName;
            return File.GetCreationTime(exePath);
        }

        /// <summary>
        /// True when an installed program (the uninstall entries of Windows, 32- and 64-bit, of the
        /// machine and the user) has this display name.
        /// </summary>
        public bool IsApplictionInstalled(string displayName)
        {
            const string uninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
            foreach (RegistryKey root in new[] { Registry.LocalMachine, Registry.CurrentUser })
            {
                foreach (string keyPath in new[] { uninstallKey, @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall" })
                {
                    using (RegistryKey key = root.OpenSubKey(keyPath))
                    {
                        if (key == null) continue;
                        foreach (string subKeyName in key.GetSubKeyNames())
                        {
                            using (RegistryKey subKey = key.OpenSubKey(subKeyName))
                            {
                                if (subKey != null && displayName.Equals(subKey.GetValue("DisplayName") as string))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }
    }
}
