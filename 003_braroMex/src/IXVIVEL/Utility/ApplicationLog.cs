using System;
using System.IO;

namespace braroMex.IXVIVEL.Utility
{
    /// <summary>
    /// The add-in's log: errors and events appended, with their time, to braroMex.log in the user's braroMex2Temp folder
    /// (the folder the instance generation works in). Logging never stops the job that logs.
    /// </summary>
    public static class ApplicationLog
    {
        #region Methods

        public static string LogFilePath
        {
            get
            {
                return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "braroMex2Temp"), "braroMex.log");
            }
        }

        /// <summary>
        /// Writes an error with its stack trace and inner errors
        /// </summary>
        public static void WriteLog(Exception ex)
        {
            if (ex == null)
                return;
            Write("ERROR " + ex.ToString());
        }

        /// <summary>
        /// Writes an event of the application
        /// </summary>
        public static void WriteEvent(string message)
        {
            Write("EVENT " + message);
        }

        private static void Write(string text)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(LogFilePath));
                File.AppendAllText(LogFilePath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + text + Environment.NewLine);
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }

        #endregion
    }
}
