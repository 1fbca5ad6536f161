/*
 * Turns a log entry into one line of text by filling a template: timestamp tokens with an explicit
 * format are expanded first by a regular expression, then each fixed token is replaced in a string
 * builder.
 */
namespace BelneVel.CoreUtil.Logging.Formatter
{
    using System.Globalization;
    using System.Text;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Formats a log entry by a template with the tokens {timestamp}, {severity}, {category},
    /// {eventid}, {priority}, {title} and {message}; {timestamp(format)} and {timestamp(local:format)} give
    /// the time in UTC or local time in that format.
    /// </summary>
    public class TextFormatter : ILogFormatter
    {
        public const string DefaultTemplate = "{timestamp} {severity} [{category}] {message}";

        public TextFormatter()
            : this(DefaultTemplate)
        {
        }

        public TextFormatter(string template)
        {
            // A null or empty template falls back to the default one.
            this.Template = string.IsNullOrEmpty(template) ? DefaultTemplate : template;
        }

        public string Template { get; set; }

        public string Format(LogEntry log)
        {
            // Group 1 tells whether "local:" was given and group 2 holds the format, so
            // "{timestamp(local:HH:mm)}" gives local hour and minute, while "{timestamp(HH:mm)}"
            // gives them in UTC.
            var result = new StringBuilder(Regex.Replace(this.Template, @"\{timestamp\((local:)?([^)]*)\)\}", m =>
                (m.Groups[1].Success ? log.TimeStamp.ToLocalTime() : log.TimeStamp.ToUniversalTime()).ToString(m.Groups[2].Value, CultureInfo.InvariantCulture)));
            // The plain token, unlike the formatted one, gives local time with milliseconds.
            result.Replace("{timestamp}", log.TimeStamp.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture));
            result.Replace("{severity}", log.Severity.ToString());
            result.Replace("{category}", string.Join(", ", log.Categories));
            result.Replace("{eventid}", log.EventId.ToString(CultureInfo.InvariantCulture));
            result.Replace("{priority}", log.Priority.ToString(CultureInfo.InvariantCulture));
            result.Replace("{title}", log.Title);
            result.Replace("{newline}", System.Environment.NewLine);
            // The message goes in last, so placeholder text inside it is left as written.
            result.Replace("{message}", log.Message);
            return result.ToString();
        }
    }
}
