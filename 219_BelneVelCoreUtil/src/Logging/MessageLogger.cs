/*
 * Writes user messages to a named trace category through DebugLogger, titled with the message key
 * or a given title. Texts come from one of two places. One is a resource table named by string and
 * resolved through MessageText. The other is a resource property picked by a lambda expression,
 * whose current value is read at write time. The static methods take the category on every call.
 * An instance fixes the category and table once and forwards its Add methods to the same static
 * Write. Unknown keys are written as the key itself, formatted with the arguments.
 */
namespace BelneVel.CoreUtil.Logging
{
    using System;
    using System.Diagnostics;
    using System.Linq;
    using System.Linq.Expressions;

    using BelneVel.CoreUtil.ExceptionHandling;

    /// <summary>
    /// Writes messages for the user: the text is read from a resource table by its key and formatted
    /// with the arguments, then passed to the trace listeners of the category.
    /// </summary>
    public class MessageLogger : IMessageLogger
    {
        private readonly string category;

        public MessageLogger(string category, string messageResource)
        {
            this.category = category;
            this.MessageResource = messageResource;
        }

        public string MessageResource { get; }

        public static void Write(string category, TraceEventType severity, string message, string title)
        {
            DebugLogger.Write(category, message, 0, severity, title);
        }

        public static void Write(string category, TraceEventType severity, string messageKey, string messageResource, params object[] args)
        {
            // The untranslated key is also passed as the title, whatever language the text ends up
            // in.
            DebugLogger.Write(category, MessageText.Format(messageKey, messageResource, args), 0, severity, messageKey);
        }

        public static void Write(string category, LocalizableException exception)
        {
            // An exception without Error info still logs, with a fresh MessageInfo, and its Code
            // becomes the event id.
            var error = exception.Error ?? new MessageInfo();
            var args = error.MessageArguments?.Cast<object>().ToArray();
            // Only Advanced exceptions are downgraded to warnings; every other severity level logs
            // as an error.
            var severity = exception.SeverityLevelOfException == LocalizableException.SeverityLevel.Advanced ? TraceEventType.Warning : TraceEventType.Error;
            // Format returns null only when the key is null, and only then is the exception's own
            // Message used.
            DebugLogger.Write(category, MessageText.Format(error.MessageKey, error.MessageResource, args) ?? exception.Message, error.Code, severity, error.MessageKey);
        }

        public static void WriteError(string category, string messageKey, string messageResource = null, params object[] args)
        {
            Write(category, TraceEventType.Error, messageKey, messageResource, args);
        }

        /// <summary>
        /// Writes an error given by name only: the text of the resource property named by
        /// <paramref name="messageResourceKey"/> formatted with <paramref name="formatArgs"/>, or
        /// else the plain <paramref name="message"/>.
        /// </summary>
        public static void WriteError(string category, object[] formatArgs = null, Expression<Func<string>> messageResourceKey = null, string message = null)
        {
            if (messageResourceKey != null)
            {
                // For a lambda such as () => Resources.SomeKey, the member name becomes the key
                // and title; any other body shape gives a null key.
                var key = (messageResourceKey.Body as MemberExpression)?.Member.Name;
                // A null argument list becomes empty, so the text is written as it is, without
                // going through string.Format.
                WriteText(category, TraceEventType.Error, key, messageResourceKey, formatArgs ?? new object[0]);
            }
            else
            {
                // Without an expression, the plain message goes out with event id 0.
                DebugLogger.WriteError(category, message, 0);
            }
        }

        public static void WriteError<T>(string category, string messageKey, Expression<Func<T>> messageText, params object[] args)
        {
            WriteText(category, TraceEventType.Error, messageKey, messageText, args);
        }

        public static void WriteWarning(string category, string messageKey, string messageResource = null, params object[] args)
        {
            Write(category, TraceEventType.Warning, messageKey, messageResource, args);
        }

        public static void WriteWarning<T>(string category, string messageKey, Expression<Func<T>> messageText, params object[] args)
        {
            WriteText(category, TraceEventType.Warning, messageKey, messageText, args);
        }

        public static void WriteInfo(string category, string messageKey, string messageResource = null, params object[] args)
        {
            Write(category, TraceEventType.Information, messageKey, messageResource, args);
        }

        public static void WriteInfo<T>(string category, string messageKey, Expression<Func<T>> messageText, params object[] args)
        {
            WriteText(category, TraceEventType.Information, messageKey, messageText, args);
        }

        public void AddError(string messageKey, params object[] args)
        {
            // Uses the category and table given to the constructor.
            Write(this.category, TraceEventType.Error, messageKey, this.MessageResource, args);
        }

        public void AddError(LocalizableException exception)
        {
            Write(this.category, exception);
        }

        public void AddWarning(string messageKey, params object[] args)
        {
            Write(this.category, TraceEventType.Warning, messageKey, this.MessageResource, args);
        }

        public void AddInfo(string messageKey, params object[] args)
        {
            Write(this.category, TraceEventType.Information, messageKey, this.MessageResource, args);
        }

        /// <summary>
        /// Compiles the expression on every call and converts its value with Convert.ToString; with
        /// no expression, the key itself is formatted and written.
        /// </summary>
        private static void WriteText<T>(string category, TraceEventType severity, string messageKey, Expression<Func<T>> messageText, object[] args)
        {
            // The expression names a resource property; its current value is the (translated) text.
            var text = messageText == null ? messageKey : Convert.ToString(messageText.Compile().Invoke());
            DebugLogger.Write(category, MessageText.Format(text, args), 0, severity, messageKey);
        }
    }
}
