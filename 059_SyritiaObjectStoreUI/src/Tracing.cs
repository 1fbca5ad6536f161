namespace Syritia.ObjectStoreUI
{
	using System;
	using System.Diagnostics;

	/// <summary>
	/// Provides tracing infrastructure.
	/// </summary>
	internal static class Tracing
	{
		/// <summary>
		/// A trace source for tracing and logging.
		/// </summary>
		static TraceSource source = new TraceSource("Syritia.ObjectStoreUI");

		/// <summary>
		/// Generates an error trace.
		/// </summary>
		/// <param name="message">A message where the error occured.</param>
		internal static void TraceError(string message)
		{
			// The switch check comes first so that no message is built when Error is filtered out.
			// Every event uses id 0.
			if (source.Switch.ShouldTrace(TraceEventType.Error))
				source.TraceEvent(TraceEventType.Error, 0, message);
		}

		/// <summary>
		/// Generates an error trace.
		/// </summary>
		/// <param name="format">A format string.</param>
		/// <param name="arg0">The format parameter.</param>
		internal static void TraceError(string format, object arg0)
		{
			// string.Format throws FormatException if the format names more arguments than are
			// given. This shows only when the switch lets the level through.
			if (source.Switch.ShouldTrace(TraceEventType.Error))
				source.TraceEvent(TraceEventType.Error, 0, string.Format(format, arg0));
		}

		/// <summary>
		/// Generates an error trace.
		/// </summary>
		/// <param name="format">A format string.</param>
		/// <param name="arg0">The first format parameter.</param>
		/// <param name="arg1">The second format parameter.</param>
		internal static void TraceError(string format, object arg0, object arg1)
		{
			if (source.Switch.ShouldTrace(TraceEventType.Error))
				source.TraceEvent(TraceEventType.Error, 0, string.Format(format, arg0, arg1));
		}

		/// <summary>
		/// Generates an error trace.
		/// </summary>
		/// <param name="format">A format string.</param>
		/// <param name="arg0">The first format parameter.</param>
		/// <param name="arg1">The second format parameter.</param>
		/// <param name="arg2">The third format parameter.</param>
		internal static void TraceError(string format, object arg0, object arg1, object arg2)
		{
			if (source.Switch.ShouldTrace(TraceEventType.Error))
				source.TraceEvent(TraceEventType.Error, 0, string.Format(format, arg0, arg1, arg2));
		}

		/// <summary>
		/// Generates an error trace.
		/// </summary>
		/// <param name="format">A format string.</param>
		/// <param name="args">The format parameters.</param>
		internal static void TraceError(string format, params object[] args)
		{
			// A null args array makes string.Format throw ArgumentNullException.
			if (source.Switch.ShouldTrace(TraceEventType.Error))
				source.TraceEvent(TraceEventType.Error, 0, string.Format(format, args));
		}

		/// <summary>
		/// Generates an error trace.
		/// </summary>
		/// <param name="exc">The exception.</param>
		/// <param name="message">A message where the error occured.</param>
		internal static void TraceError(Exception exc, string message)
		{
			// The exception goes in through its ToString, so the trace holds its type, message,
			// stack trace and inner exceptions, e.g. "Parsing special folder failed. Exception:
			// System.ArgumentException: ...".
			if (source.Switch.ShouldTrace(TraceEventType.Error))
				source.TraceEvent(TraceEventType.Error, 0, string.Format("{0} Exception: {1}", message, exc));
		}

		/// <summary>
		/// Generates an error trace.
		/// </summary>
		/// <param name="exc">The exception.</param>
		/// <param name="format">A format string.</param>
		/// <param name="arg0">The format parameter.</param>
		internal static void TraceError(Exception exc, string format, object arg0)
		{
			if (source.Switch.ShouldTrace(TraceEventType.Error))
				source.TraceEvent(TraceEventType.Error, 0, string.Format("{0} Exception: {1}", string.Format(format, arg0), exc));
		}

		/// <summary>
		/// Generates an error trace.
		/// </summary>
		/// <param name="exc">The exception.</param>
		/// <param name="format">A format string.</param>
		/// <param name="arg0">The first format parameter.</param>
		/// <param name="arg1">The second format parameter.</param>
		internal static void TraceError(Exception exc, string format, object arg0, object arg1)
		{
			if (source.Switch.ShouldTrace(TraceEventType.Error))
				source.TraceEvent(TraceEventType.Error, 0, string.Format("{0} Exception: {1}", string.Format(format, arg0, arg1), exc));
		}

		/// <summary>
		/// Generates an error trace.
		/// </summary>
		/// <param name="exc">The exception.</param>
		/// <param name="format">A format string.</param>
		/// <param name="arg0">The first format parameter.</param>
		/// <param name="arg1">The second format parameter.</param>
		/// <param name="arg2">The third format parameter.</param>
		internal static void TraceError(Exception exc, string format, object arg0, object arg1, object arg2)
		{
			if (source.Switch.ShouldTrace(TraceEventType.Error))
				source.TraceEvent(TraceEventType.Error, 0, string.Format("{0} Exception: {1}", string.Format(format, arg0, arg1, arg2), exc));
		}

		/// <summary>
		/// Generates an error trace.
		/// </summary>
		/// <param name="exc">The exception.</param>
		/// <param name="format">A format string.</param>
		/// <param name="args">The format parameters.</param>
		internal static void TraceError(Exception exc, string format, params object[] args)
		{
			if (source.Switch.ShouldTrace(TraceEventType.Error))
				source.TraceEvent(TraceEventType.Error, 0, string.Format("{0} Exception: {1}", string.Format(format, args), exc));
		}

		/// <summary>
		/// Generates a warning trace.
		/// </summary>
		/// <param name="message">A message where the warning occured.</param>
		internal static void TraceWarning(string message)
		{
			// Warnings need a switch level of Warning or lower in severity. An Error-only switch
			// drops them.
			if (source.Switch.ShouldTrace(TraceEventType.Warning))
				source.TraceEvent(TraceEventType.Warning, 0, message);
		}

		/// <summary>
		/// Generates a warning trace.
		/// </summary>
		/// <param name="format">A format string.</param>
		/// <param name="arg0">The format parameter.</param>
		internal static void TraceWarning(string format, object arg0)
		{
			if (source.Switch.ShouldTrace(TraceEventType.Warning))
				source.TraceEvent(TraceEventType.Warning, 0, string.Format(format, arg0));
		}

		/// <summary>
		/// Generates a warning trace.
		/// </summary>
		/// <param name="format">A format string.</param>
		/// <param name="arg0">The first format parameter.</param>
		/// <param name="arg1">The second format parameter.</param>
		internal static void TraceWarning(string format, object arg0, object arg1)
		{
			if (source.Switch.ShouldTrace(TraceEventType.Warning))
				source.TraceEvent(TraceEventType.Warning, 0, string.Format(format, arg0, arg1));
		}

		/// <summary>
		/// Generates a warning trace.
		/// </summary>
		/// <param name="format">A format string.</param>
		/// <param name="arg0">The first format parameter.</param>
		/// <param name="arg1">The second format parameter.</param>
		/// <param name="arg2">The third format parameter.</param>
		internal static void TraceWarning(string format, object arg0, object arg1, object arg2)
		{
			if (source.Switch.ShouldTrace(TraceEventType.Warning))
				source.TraceEvent(TraceEventType.Warning, 0, string.Format(format, arg0, arg1, arg2));
		}

		/// <summary>
		/// Generates a warning trace.
		/// </summary>
		/// <param name="format">A format string.</param>
		/// <param name="args">The format parameters.</param>
		internal static void TraceWarning(string format, params object[] args)
		{
			if (source.Switch.ShouldTrace(TraceEventType.Warning))
				source.TraceEvent(TraceEventType.Warning, 0, string.Format(format, args));
		}

		/// <summary>
		/// Gibt eine Informationsnachricht für Debugzwecke aus.
		/// </summary>
		/// <param name="message">Die Nachricht.</param>
		internal static void TraceInformation(string message)
		{
			// Information is written only at switch level Information or Verbose. A TraceSource
			// with no configuration for this name is Off and writes nothing.
			if (source.Switch.ShouldTrace(TraceEventType.Information))
				source.TraceEvent(TraceEventType.Information, 0, message);
		}

		/// <summary>
		/// Gibt eine Informationsnachricht für Debugzwecke aus.
		/// </summary>
		/// <param name="format">Die Formatzeichenfolge.</param>
		/// <param name="arg0">Der Formatparameter.</param>
		internal static void TraceInformation(string format, object arg0)
		{
			if (source.Switch.ShouldTrace(TraceEventType.Information))
				source.TraceEvent(TraceEventType.Information, 0, string.Format(format, arg0));
		}

		/// <summary>
		/// Gibt eine Informationsnachricht für Debugzwecke aus.
		/// </summary>
		/// <param name="format">Die Formatzeichenfolge.</param>
		/// <param name="arg0">Der erste Formatparameter.</param>
		/// <param name="arg1">Der zweite Formatparameter.</param>
		internal static void TraceInformation(string format, object arg0, object arg1)
		{
			if (source.Switch.ShouldTrace(TraceEventType.Information))
				source.TraceEvent(TraceEventType.Information, 0, string.Format(format, arg0, arg1));
		}

		/// <summary>
		/// Gibt eine Informationsnachricht für Debugzwecke aus.
		/// </summary>
		/// <param name="format">Die Formatzeichenfolge.</param>
		/// <param name="arg0">Der erste Formatparameter.</param>
		/// <param name="arg1">Der zweite Formatparameter.</param>
		/// <param name="arg2">Der dritte Formatparameter.</param>
		internal static void TraceInformation(string format, object arg0, object arg1, object arg2)
		{
			if (source.Switch.ShouldTrace(TraceEventType.Information))
				source.TraceEvent(TraceEventType.Information, 0, string.Format(format, arg0, arg1, arg2));
		}

		/// <summary>
		/// Gibt eine Informationsnachricht für Debugzwecke aus.
		/// </summary>
		/// <param name="format">Die Formatzeichenfolge.</param>
		/// <param name="args">Die Formatparameter.</param>
		internal static void TraceInformation(string format, params object[] args)
		{
			if (source.Switch.ShouldTrace(TraceEventType.Information))
				source.TraceEvent(TraceEventType.Information, 0, string.Format(format, args));
		}
	}
}
