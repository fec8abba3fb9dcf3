/*
 * Appends timestamped lines to a text file whose name gets the current date, so each day writes a
 * new file.
 */
using System;


using System.Linq;


using System.IO;



namespace ActivationDB

{
    public class Log

    {

        public const string FileName = "log";

        public const string FileExtended = "txt";



        public static void Write(string FilePath, string Data)

        {

            try

            {

                FilePath += string.Format("-{0:yyyy-MM-dd}.{1}", DateTime.Now, FileExtended);



                // Append mode creates the file if missing; any exception is swallowed, so logging
                // never fails a caller.
                using (StreamWriter sw = new StreamWriter(new FileStream(FilePath, FileMode.Append)))

                {

                    sw.WriteLine("{0:G} : {1}", DateTime.Now, Data);

                    sw.Close();

                }

            }

            catch (Exception)

            {

            }

        }

    }

}
