/*
 * Creates loggers bound to a console view model taken from the Caliburn.Micro IoC container, and
 * holds the log level and category filter they share. The filter is built once in the constructor
 * from either a raw regex or a list of wildcards, and a blank or invalid pattern leaves it null.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using Caliburn.Micro;
using Landalia.Logging;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.ApplicationCore.Logger
{
    public class SimConsoleLoggerProvider : ILoggerProvider
    {
        private readonly IConsoleViewModel simConsole;

        public SimConsoleLoggerProvider(LogLevel logLevel, string filter, bool useRegex)
        {
            LogLevel = logLevel;
            simConsole = IoC.Get<IConsoleViewModel>();
            // The console is fetched first because a bad pattern is reported to it while the
            // filter is built.
            Filter = CreateFilter(filter, useRegex);
        }

        public Regex Filter { get; }

        private Regex CreateFilter(string filter, bool useRegex)
        {
            if (string.IsNullOrWhiteSpace(filter))
            {
                return null;
            }

            try
            {
                if (useRegex)
                {
                    return new Regex(filter, RegexOptions.IgnoreCase | RegexOptions.Compiled);
                }

                return CreateWildCardRegex(filter);
            }
            catch (Exception ex)
            {
                simConsole?.AppendError("Error in filter pattern of console logger", ex);
                return null;
            }
        }

        private Regex CreateWildCardRegex(string filter)
        {
            StringBuilder sb = new StringBuilder("^(?:");
            // Semicolons and pipes separate patterns, so "Foo*;Bar?" becomes ^(?:Foo.*|Bar.)$,
            // which must match the whole category name.
            string[] values = filter.Split(new[] { ';', '|' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < values.Length; i++)
            {
                string value = values[i].Trim();
                // Escaping first keeps dots and other metacharacters literal, so only the escaped
                // ? and * become wildcards.
                value = Regex.Escape(value)
                             .Replace(@"\?", ".")
                             .Replace(@"\*", ".*");
                sb.Append(value);
                if (i + 1 != values.Length)
                {
                    sb.Append("|");
                }
            }
            sb.Append(")$");
            return new Regex(sb.ToString(), RegexOptions.IgnoreCase | RegexOptions.Compiled);
        }

        public ILogger GetLogger(string categoryName)
        {
            return new SimConsoleLogger(this, simConsole, categoryName);
        }

        public ILogger GetLogger(Type type)
        {
            return new SimConsoleLogger(this, simConsole, type.FullName);
        }

        public void Dispose()
        {
        }

        public LogLevel LogLevel { get; }

        public bool MatchesFilter(string categoryName)
        {
            // A null filter lets every category through, while a raw regex may match anywhere in
            // the name.
            return Filter == null || Filter.IsMatch(categoryName);
        }
    }
}
