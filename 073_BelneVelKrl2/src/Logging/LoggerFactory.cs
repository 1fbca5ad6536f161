/*
 * Holds one process-wide logger factory set by Initialize. Every GetLogger overload asks it and
 * falls back to a shared null logger when none is set or it returns null, so logging calls work
 * before setup and after Reset.
 */
using System;

using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Logging
{
    public static class LoggerFactory
    {
        /// <summary>
        /// One shared instance, created once in the static constructor.
        /// </summary>
        private static readonly ILogger NullLogger;

        static LoggerFactory()
        {
            NullLogger = new NullLogger();
        }

        private static ILoggerFactory Instance { get; set; }

        public static ILoggerFactory Initialize(ILoggerFactory instance)
        {
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
            return Instance;
        }

        public static void Reset()
        {
            Instance = null;
        }

        public static ILogger GetLogger(string categoryName)
        {
            return Instance?.GetLogger(categoryName) ?? NullLogger;
        }

        public static ILogger GetLogger(Type type)
        {
            return Instance?.GetLogger(type) ?? NullLogger;
        }

        public static ILogger GetLogger<T>()
        {
            return Instance?.GetLogger(typeof(T)) ?? NullLogger;
        }
    }
}
