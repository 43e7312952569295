/*
 * Appends one entry to a text log, the timestamp then three tabs then the note, creating the file
 * if it does not exist.
 */
using System.IO;

namespace SelectBusiness
{
    public static class Logger
    {

        public static void WriteItem(string note, string timestamp, string logPath)
        {
            TextWriter tsw = File.AppendText(logPath);

            tsw.Write(timestamp);
            tsw.Write("\t\t\t");

            tsw.WriteLine(note);
            tsw.Close();
            tsw.Dispose();
        }
    }
}
