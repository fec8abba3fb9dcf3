/*
 * Runs the SQL Server Express installer from a SqlServerSetup folder under the working directory,
 * with a configuration file and SA password, and waits for it.
 */
namespace SqlServerSetup
{
    class Program
    {
        static void Main(string[] args)
        {
            string dir = System.IO.Directory.GetCurrentDirectory();
            dir += "\\SqlServerSetup";
            string exe = System.IO.Path.Combine(dir, "SQLEXPRWT_x86_ENU.exe");
            // Only after exe is built from dir does dir become the Configuration.ini path.
            dir += "\\Configuration.ini";

            string param = "/IACCEPTSQLSERVERLICENSETERMS /SAPWD=\"<SA_PASSWORD>\" /ConfigurationFile=\"" + dir + "\"";
            var proc = System.Diagnostics.Process.Start(exe, param);
            proc.WaitForExit();
        }
    }
}
