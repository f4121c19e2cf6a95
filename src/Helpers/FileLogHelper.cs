using RalraTra.Common.Logging;
using System;
using System.IO;

namespace RalraTra.Common.Helpers
{
    /// <summary>
    /// File access for FileLogger: one lock serialises every writer in the process.
    /// </summary>
    public static class FileLogHelper
    {
        static readonly object _writeLock = new();

        public static string GetLogFilePath(FileLoggerOptions options)
            => Path.Combine(options.FolderPath ?? string.Empty, options.FilePath!);

        public static void AppendLine(string filePath, string line)
        {
            lock (_writeLock)
            {
                File.AppendAllText(filePath, line + Environment.NewLine);
            }
        }
    }
}
