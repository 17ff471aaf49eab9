/*
 * Two static helpers append text to log files. Logger appends one line to a given path, creating
 * the directory and file when absent, and builds a per-day path under a directory. LogMessages
 * formats a timestamped entry from a message plus either a caller name or an exception, and passes
 * it to WriteLog. WriteLog inserts the current date before the path's extension and appends the
 * entry there. Each class locks its own object, so writes are serialized only within one class.
 */
using System;
using System.IO;

namespace iDealLogger
{
    public class Logger
    {
        static readonly object locker = new object();
        public static void WriteLogIntoFile(string LogString, string filePath)
        {
            try
            {
                // Directory creation, file creation and the append all run under one lock, so
                // concurrent callers cannot interleave lines.
                lock (locker)
                {
                    string Dir = Path.GetDirectoryName(filePath);
                    // GetDirectoryName returns an empty string for a bare file name, meaning the
                    // current directory, which needs no creation.
                    if (Dir != "" && !Directory.Exists(Dir))
                    {
                        Directory.CreateDirectory(Dir);
                    }
                    if (!File.Exists(filePath))
                    {
                        File.Create(filePath).Dispose();
                    }
                    StreamWriter Stn = new StreamWriter(filePath, true);
                    Stn.WriteLine(LogString);
                    Stn.Close();
                    Stn.Dispose();

                }
            }
            catch (Exception ex)
            {
                // Any failure, such as an invalid path or denied access, reaches the caller.
                throw ex;
            }
            finally
            {
            }
        }

        public static string GetFilePath(string dir)
        {
            // The date suffix changes the name each day, so calls on different days yield
            // different files in the same directory.
            string path = Path.Combine(dir, "lordeToLog" + System.DateTime.Now.ToString("_dd_MM_yyyy") + ".txt");
            return path;
        }
    }

    public class LogMessages
    {
        /// <summary>
        /// Shared by all WriteLog calls in this process, so concurrent appends run one at a time.
        /// </summary>
        static readonly object locker = new object();

        public static void LogMessage(string msg, string classMethodName, string FilePath)
        {
            string content = string.Format("DateTime: {0}", DateTime.Now.ToString("dd-MMM-yyyy hh:mm:ss tt"));
            content += Environment.NewLine;
            content += string.Format("Message: {0}", msg);
            content += Environment.NewLine;
            content += string.Format("Class-Method: {0}", classMethodName);
            content += Environment.NewLine;
            content += "-----------------------------------------------------------";
            content += Environment.NewLine;
            WriteLog(content, FilePath);
        }

        public static void LogMessage(string msg, Exception ex, string filePath)
        {
            string content = string.Format("DateTime: {0}", DateTime.Now.ToString("dd-MMM-yyyy hh:mm:ss tt"));
            content += Environment.NewLine;
            // ex must not be null, since its Message, StackTrace and ToString are all read.
            content += string.Format("Message: {0}", msg + "->" + ex.Message);
            content += Environment.NewLine;
            content += string.Format("StackTrace: {0}", ex.StackTrace);
            content += Environment.NewLine;
            content += string.Format("Complete Message: {0}", ex.ToString());
            content += Environment.NewLine;
            content += "-----------------------------------------------------------";
            content += Environment.NewLine;

            WriteLog(content, filePath);
        }

        private static void WriteLog(string message, string filePath)
        {

            string currDate = DateTime.Now.ToString("dd-MMM-yyyy");

            var _FilePath = filePath;

            // A null or empty path falls back to the fixed default path.
            if (string.IsNullOrEmpty(_FilePath))
                _FilePath = @"C:\Emailnotification\LogsEmail.txt";

            // Build a dated file name from the given path
            string filename = Path.ChangeExtension(_FilePath, null);
            string extension = Path.GetExtension(_FilePath);
            // For example, logs\app.txt becomes logs\app_ plus the dd-MMM-yyyy date plus .txt, so
            // each day gets its own file.
            filePath = filename + "_" + currDate + extension;

            // Open the file to write into it
            lock (locker)
            {
                // Append mode creates the file if absent, but its directory must already exist.
                using (StreamWriter writer = new StreamWriter(filePath, true))
                {
                    writer.WriteLine(message);
                    writer.Close();
                }
            }

        }

    }
}
