using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;

namespace BelneVel.Editors.Common
{
    /// <summary>
    /// Erlaubt es das Programm zu instrumentieren.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "Der Garbage-Collector wird sich der Ressourcen annehmen.")]
    public class TraceLog
    {
        /// <summary>
        /// SourceLevels.All lets every event type pass the source; listener filters may still drop
        /// them.
        /// </summary>
        private static readonly TraceSource DefaultSource = new TraceSource("BelneVel.Editors", SourceLevels.All);

        /// <summary>
        /// Loggt Debug Informationen.
        /// </summary>
        /// <param name="message">Beschreibung mit Platzhalter {0} für Parameter.</param>
        /// <param name="parameters">Beliebige Parameter, die in Zeichenketten eingesetzt werden sollen.</param>
        [StringFormatMethod("message")]
        public static void Debug(string message, params object[] parameters)
        {
            WriteLine(message, TraceEventType.Verbose, parameters);
        }

        /// <summary>
        /// Loggt Debug Informationen.
        /// </summary>
        /// <param name="message">Beschreibung mit Platzhalter {0} für Parameter.</param>
        /// <param name="parameters">Beliebige Parameter, die in Zeichenketten eingesetzt werden sollen.</param>
        [Conditional("DEBUG")]
        [StringFormatMethod("message")]
        public static void DebugWriteLine(string message, params object[] parameters)
        {
            WriteLine(message, TraceEventType.Verbose, parameters);
        }

        /// <summary>
        /// Loggt Fehler.
        /// </summary>
        /// <param name="message">Beschreibung mit Platzhalter {0} für Parameter.</param>
        /// <param name="parameters">Beliebige Parameter, die in Zeichenketten eingesetzt werden sollen.</param>
        [StringFormatMethod("message")]
        public static void Error(string message, params object[] parameters)
        {
            WriteLine(message, TraceEventType.Error, parameters);
        }

        /// <summary>
        /// Erhöht den Einzug eines jeden <see cref="TraceListener"/>-Objekts der Quelle um 1.
        /// </summary>
        public static void Indent()
        {
            foreach (object listenerObject in DefaultSource.Listeners)
            {
                // Listeners that are not TraceListener instances are skipped.
                TraceListener listener = listenerObject as TraceListener;
                if (listener != null)
                {
                    listener.IndentLevel++;
                }
            }
        }

        /// <summary>
        /// Loggt allgemeine Informationen.
        /// </summary>
        /// <param name="message">Beschreibung mit Platzhalter {0} für Parameter.</param>
        /// <param name="parameters">Beliebige Parameter, die in Zeichenketten eingesetzt werden sollen.</param>
        [StringFormatMethod("message")]
        public static void Info(string message, params object[] parameters)
        {
            WriteLine(message, TraceEventType.Information, parameters);
        }

        /// <summary>
        /// Setzt den Einzug aller <see cref="TraceListener"/>-Objekte der Quelle auf 0 zurück.
        /// </summary>
        public static void ResetIndent()
        {
            foreach (object listenerObject in DefaultSource.Listeners)
            {
                TraceListener listener = listenerObject as TraceListener;
                if (listener != null)
                {
                    listener.IndentLevel = 0;
                }
            }
        }

        /// <summary>
        /// Verringert den Einzug eines jeden <see cref="TraceListener"/>-Objekts der Quelle um 1.
        /// </summary>
        public static void Unindent()
        {
            foreach (object listenerObject in DefaultSource.Listeners)
            {
                TraceListener listener = listenerObject as TraceListener;
                if (listener != null)
                {
                    // IndentLevel is not checked here, so unbalanced Unindent calls may push it
                    // below zero.
                    listener.IndentLevel--;
                }
            }
        }

        /// <summary>
        /// Loggt Warnungen.
        /// </summary>
        /// <param name="message">Beschreibung mit Platzhalter {0} für Parameter.</param>
        /// <param name="parameters">Beliebige Parameter, die in Zeichenketten eingesetzt werden sollen.</param>
        [StringFormatMethod("message")]
        public static void Warning(string message, params object[] parameters)
        {
            WriteLine(message, TraceEventType.Warning, parameters);
        }

        /// <summary>
        /// Schreibt Informationen an einen benutzerdefinierten Speicherplatz.
        /// </summary>
        /// <param name="message">Die nachricht zum Schreiben.</param>
        /// <param name="type">Der Typ der Nachricht.</param>
        /// <param name="parameters">Beliebige Parameter, die in Zeichenketten eingesetzt werden sollen.</param>
        [StringFormatMethod("message")]
        public static void WriteLine(string message, TraceEventType type, params object[] parameters)
        {
            // Event id 1 is used for every message. Flushing after each write keeps output current
            // but costs time per call.
            DefaultSource.TraceEvent(type, 1, message, parameters);
            DefaultSource.Flush();
        }
    }
}
