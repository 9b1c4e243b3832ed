using System;
using System.Runtime.CompilerServices;

namespace DRATELIO.Common.Logging.Interface
{
    /// <summary>
    /// Writes log entries; the caller member, file and line are filled in by the compiler unless
    /// passed explicitly.
    /// </summary>
    public interface ILogger
    {
        void LogWarning(Type source, string message, Exception exception, [CallerMemberName] string memberName = "", [CallerFilePath] string filePath = "", [CallerLineNumber] int lineNumber = 0);

        void LogError(Type source, string message, Exception exception, [CallerMemberName] string memberName = "", [CallerFilePath] string filePath = "", [CallerLineNumber] int lineNumber = 0);
    }
}
