/*
 * Appends one line per call to a log file whose path is fixed at construction, creating the file's
 * folder first if it does not yet exist.
 */
using System;
using System.IO;

namespace AutoUpdaterV2
{
    /// <summary>
    /// 日志: 每条一行, 时间在前
    /// </summary>
    public class Log
    {
        private string logFile;

        public Log(string path)
        {
            logFile = path;
        }

        public void log(string message)
        {
            string dir = Path.GetDirectoryName(logFile);
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            // Each call opens the file and appends to it, so lines from earlier runs stay, and
            // each line starts with the current local time.
            File.AppendAllText(logFile, DateTime.Now.ToString() + message + Environment.NewLine);
        }
    }
}
