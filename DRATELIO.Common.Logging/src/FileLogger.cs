/*
 * Appends warnings and errors to one text file, creating the file's folder in the constructor.
 * Both levels go through Write, which formats the entry and appends it under a lock.
 */
using System;
using System.IO;
using DRATELIO.Common.Logging.Interface;

namespace DRATELIO.Common.Logging
{
    /// <summary>
    /// Appends each entry with its level, time, source type, caller and exception to the log file.
    /// </summary>
    public class FileLogger : ILogger
    {
        private readonly object m_lock = new object();

        public FileLogger(string path)
        {
            Path = path;
            var directory = System.IO.Path.GetDirectoryName(path);
            // A bare file name has no directory part, so nothing is created and the file is
            // written in the working directory.
            if (!string.IsNullOrEmpty(directory))
                Directory.CreateDirectory(directory);
        }

        public string Path { get; }

        public void LogWarning(Type source, string message, Exception exception, string memberName = "", string filePath = "", int lineNumber = 0) =>
            Write("WARN", source, message, exception, memberName, filePath, lineNumber);

        public void LogError(Type source, string message, Exception exception, string memberName = "", string filePath = "", int lineNumber = 0) =>
            Write("ERROR", source, message, exception, memberName, filePath, lineNumber);

        private void Write(string level, Type source, string message, Exception exception, string memberName, string filePath, int lineNumber)
        {
            // The entry holds the round-trip local time, the level, the type name, the caller and
            // only the file name of the caller path. A null source leaves the type name blank.
            var entry = $"{DateTime.Now:O} [{level}] {source?.FullName} {memberName} ({System.IO.Path.GetFileName(filePath)}:{lineNumber}): {message}";
            if (exception != null)
                entry += Environment.NewLine + exception;

            // The lock serialises appends from this instance only, not from other loggers writing
            // to the same path.
            lock (m_lock)
            {
                File.AppendAllText(Path, entry + Environment.NewLine);
            }
        }
    }
}
