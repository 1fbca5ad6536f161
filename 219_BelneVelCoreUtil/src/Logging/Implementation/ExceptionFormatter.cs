namespace BelneVel.CoreUtil.Logging.Implementation
{
    using System;
    using System.Text;

    /// <summary>
    /// Formats an exception with its inner exceptions for a log: type, message and stack trace of each.
    /// </summary>
    public class ExceptionFormatter
    {
        public string GetMessage(Exception exception)
        {
            var builder = new StringBuilder();
            for (var current = exception; current != null; current = current.InnerException)
            {
                if (current != exception)
                {
                    builder.AppendLine("--- Inner exception ---");
                }

                builder.AppendLine(string.Format("{0}: {1}", current.GetType().FullName, current.Message));
                if (current.StackTrace != null)
                {
                    builder.AppendLine(current.StackTrace);
                }
            }

            return builder.ToString();
        }
    }
}
