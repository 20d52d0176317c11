using System;
using System.IO;
using System.Text;

namespace MiriNo.Helper
{
    /// <summary>
    /// History of the worker's operations, one tab-separated row per item, kept in HistoryFile
    /// while the keepHistory setting is on. The History button shows this file.
    /// </summary>
    public class LogHelper
    {
        /// <summary>The history file; its first line names the columns.</summary>
        public static string HistoryFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "MiriNo", "History.log");

        private const string Header = "Date\tRow\tOperation\tSource\tName\tPath\tNew name\tStatus\tCollision rule\tChecked\tFailed\tNot found";

        private readonly StringBuilder pending = new StringBuilder();

        /// <summary>Formats one history row; SaveLog writes it.</summary>
        public void formateLog(int rowIndex, string name, string path, string newName, string status, string operation, string collisionRule, string sourceKind, int checkedCount, int failedCount, int notFoundCount)
        {
            pending.AppendLine(string.Join("\t", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), rowIndex + 1, operation, sourceKind, name, path, newName, status, collisionRule, checkedCount, failedCount, notFoundCount));
        }

        /// <summary>Appends the formatted rows to HistoryFile.</summary>
        public void SaveLog()
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(HistoryFile));
                if (!File.Exists(HistoryFile))
                {
                    File.WriteAllText(HistoryFile, Header + Environment.NewLine);
                }
                File.AppendAllText(HistoryFile, pending.ToString());
                pending.Clear();
            }
            catch (IOException)
            {
                // The rows stay pending and go out with the next SaveLog.
            }
        }
    }
}
