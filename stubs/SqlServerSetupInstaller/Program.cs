// Stand-in for the SQL Server Express installer (SQLEXPRWT_x86_ENU.exe) that 005_SqlServerSetup starts.
// It installs nothing: it prints the arguments it was given and whether the configuration file
// named by /ConfigurationFile= exists, and exits 0 when it does, 1 when it doesn't.
using System;
using System.IO;

namespace SqlServerSetupInstaller
{
    class Program
    {
        static int Main(string[] args)
        {
            string configurationFile = null;
            foreach (string arg in args)
            {
                Console.WriteLine("Argument: " + arg);
                if (arg.StartsWith("/ConfigurationFile=", StringComparison.OrdinalIgnoreCase))
                    configurationFile = arg.Substring("/ConfigurationFile=".Length).Trim('"');
            }

            bool exists = configurationFile != null && File.Exists(configurationFile);
            Console.WriteLine("Configuration file: " + configurationFile + (exists ? " (exists)" : " (not found)"));
            return exists ? 0 : 1;
        }
    }
}
