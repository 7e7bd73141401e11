using System;
using System.Collections;
using System.IO;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using MideVio.Neo.SharedLibrary.Configuration;

namespace MideVio.Neo.SharedLibrary
{
    /// <summary>
    /// Log writing shared by the processors.
    /// </summary>
    public class Common
    {
        /// <summary>
        /// Writes an information entry to the request's log file.
        /// </summary>
        public static void WriteLog(InstanceContextInfo contextInfo, string message)
        {
            WriteLog(contextInfo, message, "NeoRequestProcessorLog", 0, 0, Severity.Information, string.Empty, null);
        }

        /// <summary>
        /// Appends one line (time, severity, title, message) to the request's log file, or with no
        /// context to the category's file in the log file path. The folder is created if missing.
        /// </summary>
        public static void WriteLog(InstanceContextInfo contextInfo, string message, string category, int priority, int eventId, Severity severity, string title, IDictionary properties)
        {
            string logFileName = contextInfo != null ? contextInfo.LogFileName : ProcessorConfigurationView.GetProcessorSettings().LogFilePath + category + ".log";
            string folder = Path.GetDirectoryName(Path.GetFullPath(logFileName));
            Directory.CreateDirectory(folder);
            File.AppendAllText(logFileName, string.Format("{0:yyyy-MM-dd HH:mm:ss} {1} {2} {3}{4}", DateTime.Now, severity, title, message, Environment.NewLine));
        }
    }
}
