using System;
using System.IO;

namespace _obreto.Helpers
{
    public static class Logger
    {
        private static readonly string LogFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "error.log");

        /// <summary>
        /// Appends the message, dated, as one line to error.log beside the application
        /// </summary>
        public static void Error(string message)
        {
            File.AppendAllText(LogFilePath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " ERROR " + message + Environment.NewLine);
        }
    }
}
