using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Writes the messages of the FDT parts to their trace sources: a message is named by its resource key and
    /// read from the caller's resources (the key itself when there are none or the key is not among them).
    /// </summary>
    public static class TraceWrapper
    {
        /// <summary>
        /// Writes the message of <paramref name="resourceKey"/> with the event type to <paramref name="traceSource"/>.
        /// </summary>
        public static void WriteMessageToLog(TraceSource traceSource, ResourceManager resourceManager, string resourceKey, TraceEventType eventType)
        {
            if (traceSource == null)
            {
                return;
            }

            traceSource.TraceEvent(eventType, 0, GetMessage(resourceManager, resourceKey));
        }

        /// <summary>
        /// As above with a detail (e.g. the message of the exception met): put into the message where it holds
        /// "{0}", else written after it.
        /// </summary>
        public static void WriteMessageToLog(TraceSource traceSource, ResourceManager resourceManager, string resourceKey, string detail, TraceEventType eventType)
        {
            if (traceSource == null)
            {
                return;
            }

            string message = GetMessage(resourceManager, resourceKey);
            message = message.Contains("{0}")
                ? string.Format(CultureInfo.CurrentCulture, message, detail)
                : message + ": " + detail;
            traceSource.TraceEvent(eventType, 0, message);
        }

        private static string GetMessage(ResourceManager resourceManager, string resourceKey)
        {
            string message = null;
            if (resourceManager != null && resourceKey != null)
            {
                try
                {
                    message = resourceManager.GetString(resourceKey, CultureInfo.CurrentUICulture);
                }
                catch (MissingManifestResourceException)
                {
                }
            }

            return message ?? resourceKey ?? string.Empty;
        }
    }
}
