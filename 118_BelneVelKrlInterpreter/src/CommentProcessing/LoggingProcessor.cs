using System;
using System.Text.RegularExpressions;
using Landalia.Logging;
using BelneVel.Krl2.Annotations;

namespace BelneVel.KrlInterpreter.CommentProcessing
{
    /// <summary>
    /// Defines a processor for logging commands in KRL comments
    /// </summary>
    /// <example>To use logging, add logging commands to KRL comments (;). The following example will log an debug message.
    /// <code>
    /// Sample.src
    /// ;@LOG DEBUG The current time is {$TIMER[1]} ms and the robot revolutions are {$TIMER[2]}.
    /// $TIMER[2] = $REVOL_NUM
    /// ERROR = 1 ; error will not logged anymore
    /// WAIT SEC 5 ; pause between the previous debug-logging and the following timer evaluation
    /// ;@LOG DEBUG The current time is {$TIMER[1]} ms and the robot revolutions are {$TIMER[2]}.
    /// 
    /// </code>
    /// </example>
    public class LoggingProcessor : ConfigurableCommentProcessor
    {
        private ILogger logger;

        private readonly Regex loggingRegex;

        /// <summary>
        /// Initializes a new instance of the <see cref="LoggingProcessor" /> class.
        /// </summary>
        public LoggingProcessor()
            : this(LoggerFactory.GetLogger<LoggingProcessor>())
        {
        }

        /// <inheritdoc />
        public override string Name { get; } = "Logging";

        /// <summary>
        /// Initializes a new instance of the <see cref="LoggingProcessor" /> class.
        /// </summary>
        /// <param name="logger">The logger to initialize the <see cref="Logger"/> with.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="logger"/> is <b>null</b>.</exception>
        public LoggingProcessor([NotNull] ILogger logger)
        {
            this.logger = logger ?? throw new ArgumentNullException(nameof(logger));

            // The level names come from the LogLevel enum, so a new member is accepted without
            // further change.
            var logLevels = string.Join("|", Enum.GetNames(typeof(LogLevel)));
            // "LOG" is optional, so "@DEBUG text" works as well as "@LOG DEBUG text"; the match
            // may start anywhere in the comment.
            loggingRegex = new Regex(@"@(LOG\s+)?(?<LogLevel>" + logLevels + @")\s+(?<Message>.+)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        }

        /// <inheritdoc />
        public override bool Process([NotNull] string comment, [NotNull] ICommentProcessorContext context)
        {
            // Checked before the null checks, so a disabled processor accepts a null comment.
            if (!IsEnabled)
            {
                return false;
            }

            if (comment == null)
            {
                throw new ArgumentNullException(nameof(comment));
            }

            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            if (!TryGetLoggingInformation(comment, out var level, out var bracedMessage))
            {
                return false;
            }

            // The message is formatted lazily; braced expressions are evaluated only if the logger
            // calls the delegate for this level.
            Logger.Log(level, () => context.FormatString(bracedMessage));
            return true;
        }

        /// <summary>
        /// Gets or sets the logger.
        /// </summary>
        /// <value>The logger.</value>
        public ILogger Logger
        {
            // A logger set to null is replaced by the default one on the next read.
            get => logger ?? (logger = LoggerFactory.GetLogger<LoggingProcessor>());

            set => logger = value;
        }

        private bool TryGetLoggingInformation(string text, out LogLevel logLevel, out string message)
        {
            var loggingInfo = loggingRegex.Match(text);
            if (loggingInfo.Success && Enum.TryParse(loggingInfo.Groups["LogLevel"].Value, true, out logLevel))
            {
                message = loggingInfo.Groups["Message"].Value;
                return true;
            }

            logLevel = default;
            message = null;
            return false;
        }
    }
}
