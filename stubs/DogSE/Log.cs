// Stand-in for the DogSE framework (DogSE.Library.Log), written from the project's callers:
// log messages handed to the appenders the game adds.
using System.Collections.Generic;

namespace DogSE.Library.Log
{
    /// <summary>
    /// Kind of a log message; an appender drops the kinds ranked below its level.
    /// </summary>
    public enum LogMessageType
    {
        All,
        None,
        Status,
        Sql,
        Info,
        Notice,
        Warning,
        Debug,
        Error,
        FatalError,
        Hack,
        Load,
    }

    /// <summary>
    /// One message: its kind, format text and the format's arguments (null when there are none).
    /// </summary>
    public class LogInfo
    {
        public LogMessageType MessageFlag { get; set; }
        public string Format { get; set; }
        public object[] Parameter { get; set; }
    }

    /// <summary>
    /// Receives every log message.
    /// </summary>
    public interface ILogAppender
    {
        void Write(LogInfo info);
    }

    /// <summary>
    /// Writes messages to every added appender.
    /// </summary>
    public static class Logs
    {
        private static readonly List<ILogAppender> s_appenders = new List<ILogAppender>();

        public static void AddAppender(ILogAppender appender)
        {
            lock (s_appenders)
                s_appenders.Add(appender);
        }

        public static void Error(string format, params object[] args)
        {
            Write(LogMessageType.Error, format, args);
        }

        public static void Warn(string format, params object[] args)
        {
            Write(LogMessageType.Warning, format, args);
        }

        public static void Info(string format, params object[] args)
        {
            Write(LogMessageType.Info, format, args);
        }

        public static void Debug(string format, params object[] args)
        {
            Write(LogMessageType.Debug, format, args);
        }

        private static void Write(LogMessageType type, string format, object[] args)
        {
            var info = new LogInfo
            {
                MessageFlag = type,
                Format = format,
                Parameter = args == null || args.Length == 0 ? null : args,
            };
            ILogAppender[] appenders;
            lock (s_appenders)
                appenders = s_appenders.ToArray();
            foreach (var appender in appenders)
                appender.Write(info);
        }
    }
}
