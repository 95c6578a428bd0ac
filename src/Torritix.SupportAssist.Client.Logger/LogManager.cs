using System;

namespace Torritix.SupportAssist.Client.Logger
{
    public static class LogManager
    {
        /// <summary>
        /// Method to retrieve a logger for the given type.
        /// </summary>
        /// <param name="type">The type whose name each entry carries.</param>
        /// <returns>A logger that writes each entry as one line to standard output.</returns>
        public static ILogger GetLogger(Type type)
        {
            // Each call makes a new logger that keeps only the type's short name, without the
            // namespace.
            return new ConsoleLogger(type.Name);
        }

        private sealed class ConsoleLogger : ILogger
        {
            private readonly string _typeName;

            public ConsoleLogger(string typeName)
            {
                _typeName = typeName;
            }

            public void Info(string message) => Write("INFO", message);

            public void Debug(string message) => Write("DEBUG", message);

            public void Error(string message) => Write("ERROR", message);

            private void Write(string level, string message)
            {
                // Local time to the millisecond, then level, type name and message, e.g. "…
                // 14:03:07.512 INFO Program: started".
                Console.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} {level} {_typeName}: {message}");
            }
        }
    }
}
