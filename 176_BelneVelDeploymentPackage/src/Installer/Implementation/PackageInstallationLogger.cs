/*
 * Routes package-installation messages into one trace source registered with DebugLogger. Messages
 * can optionally be mirrored into a log file whose listener is replaced on each CreateArchiveLog
 * call and closed by CloseArchiveLog. The write methods format arguments with the invariant
 * culture only when arguments are given. Log and LogError prefer a caller-supplied
 * IOptionInstallationLogger and otherwise fall back to these write methods.
 */
namespace BelneVel.DeploymentPackage.Installer.Implementation
{
  using System;
  using System.Diagnostics;
  using CoreUtil.ExtensionMethods;
  using CoreUtil.Logging;
  using CoreUtil.Logging.Formatter;
  using CoreUtil.Logging.Implementation;
  using CoreUtil.Logging.TraceListeners;
  using JetBrains.Annotations;
  using BelneVel.DeploymentPackage.Logging;
  using System.IO;

  internal static class PackageInstallationLogger
  {
    internal const string logCategory = "PackageInstallationLog";

    internal const string tracelistenerName = "PackageInstallationTraceListener";

    private static readonly TraceSource TraceSource;

    /// <summary>
    /// Runs once per process; the source accepts all levels, so filtering is left to DebugLogger
    /// and the listeners.
    /// </summary>
    static PackageInstallationLogger()
    {
      TraceSource = new TraceSource(logCategory, SourceLevels.All);
      DebugLogger.RegisterCategory(TraceSource);
    }

    internal static void CloseArchiveLog()
    {
      // The end marker is written before the listener is closed, so it ends up in the file.
      DebugLogger.WriteInfo(logCategory, "#----------------o0o---------------#");
      var listener = TraceSource.Listeners[tracelistenerName] as System.Diagnostics.TextWriterTraceListener;

      if (listener != null)
      {
        listener.Close();
      }
    }

    /// <summary>
    /// Reopening the same path keeps a copy of the previous file. For example, install.log is
    /// copied to install_old.log in the same folder, replacing any earlier copy. An existing
    /// listener keeps its name and gets the new writer. Otherwise a FlatFileTraceListener with a
    /// timestamped format is added. The path is returned unchanged.
    /// </summary>
    internal static string CreateArchiveLog(string logFullName, bool append)
    {
      var listener = TraceSource.Listeners[tracelistenerName] as System.Diagnostics.TextWriterTraceListener;

      if (listener != null)
      {
        // Closing first lets a file the listener still has open be copied and reopened.
        listener.Close();
      }
      
      // Save the old log file
      if (File.Exists(logFullName))
      {
        var dirName = Path.GetDirectoryName(logFullName);
        var oldFileName = string.Format("{0}_old{1}", Path.GetFileNameWithoutExtension(logFullName), Path.GetExtension(logFullName));
        
        System.IO.File.Copy(logFullName, Path.Combine(dirName,oldFileName), true);
      }

      // With append false the file starts empty. Its previous content survives only in the _old
      // copy.
      var writer = new StreamWriter(logFullName, append);

      if (listener != null)
      {
        listener.Writer = writer;
      }
      else
      {
        listener = new FlatFileTraceListener(writer, tracelistenerName, new TextFormatter("{timestamp(local:dd/MM/yyyy HH:mm:ss.ff)} [{severity}] {message}"));
        TraceSource.Listeners.Add(listener);
      }

      DebugLogger.WriteInfo(logCategory, "-------------------------------");

      return logFullName;
    }

    internal static void WriteError(Exception exception)
    {
      DebugLogger.WriteError(logCategory, exception);
    }

    /// <summary>
    /// These shorthand overloads log with id 0.
    /// </summary>
    internal static void WriteError(string messageFormat, params object[] args) => WriteError(messageFormat, 0, args);

    internal static void WriteInfo(string messageFormat, params object[] args) => WriteInfo(messageFormat, 0, args);

    internal static void WriteWarning(string messageFormat, params object[] args) => WriteWarning(messageFormat, 0, args);

    internal static void WriteError(string messageFormat, int id, params object[] args)
    {
      // Without arguments the text is passed through unformatted, so braces in it are not read as
      // placeholders. Errors, unlike the other levels, are also echoed to the console.
      if (args == null || args.Length == 0)
      {
        DebugLogger.Write(logCategory, messageFormat, id, TraceEventType.Error, "Package Installation");
        Console.WriteLine(messageFormat);
        return;
      }

      DebugLogger.Write(logCategory, messageFormat.FormatInvariant(args), id, TraceEventType.Error, "Package Installation");
      Console.WriteLine(messageFormat, args);
    }

    internal static void WriteInfo(string messageFormat, int id, params object[] args)
    {
      if (args == null || args.Length == 0)
      {
        DebugLogger.Write(logCategory, messageFormat, id, TraceEventType.Information, "Package Installation");
        return;
      }

      DebugLogger.Write(logCategory, messageFormat.FormatInvariant(args), id, TraceEventType.Information, "Package Installation");
    }

    internal static void WriteLog(string messageFormat, int id, TraceEventType severity, params object[] args)
    {
      if (args == null || args.Length == 0)
      {
        DebugLogger.Write(logCategory, messageFormat, id, severity, "Package Installation");
        return;
      }

      DebugLogger.Write(logCategory, messageFormat.FormatInvariant(args), id, severity, "Package Installation");
    }

    internal static void WriteWarning(string messageFormat, int id, params object[] args)
    {
      if (args == null || args.Length == 0)
      {
        DebugLogger.Write(logCategory, messageFormat, id, TraceEventType.Warning, "Package Installation");
        return;
      }

      DebugLogger.Write(logCategory, messageFormat.FormatInvariant(args), id, TraceEventType.Warning, "Package Installation");
    }

    /// <summary>
    /// A supplied logger takes every message, and the id is then unused.
    /// </summary>
    internal static void Log([CanBeNull] IOptionInstallationLogger logger, LoggingCategory category, string message, int? id, params object[] parameters)
    {
      if (logger != null)
      {
        logger.Log(category, message, parameters);
        return;
      }

      // Without a logger, a message with no id is dropped silently.
      if (!id.HasValue)
      {
        return;
      }

      switch (category)
      {
        case LoggingCategory.Error:
          WriteError(message, id.Value, parameters);
          break;

        case LoggingCategory.Warning:
          WriteWarning(message, id.Value, parameters);
          break;

        case LoggingCategory.Info:
          WriteInfo(message, id.Value, parameters);
          break;

        default:
          // Only Error, Warning and Info are accepted on the fallback path.
          throw new ArgumentOutOfRangeException("category");
      }
    }

    /// <summary>
    /// The exception is turned into text by ExceptionFormatter. Without a logger it is written as
    /// an error with id 1.
    /// </summary>
    internal static void LogError(IOptionInstallationLogger logger, Exception exception)
    {
      var message = new ExceptionFormatter().GetMessage(exception);

      if (logger != null)
      {
        logger.Log(LoggingCategory.Error, message);
        return;
      }

      WriteError(message, 1);
    }
  }
}
