namespace BelneVel.MadaConfiguration.Tracing
{
  using System.Diagnostics;
  using JetBrains.Annotations;

  /// <summary>
  ///   Provides methods for loggging.
  /// </summary>
  public class MadaLogger : IMadaLogger
  {
    /// <summary>
    ///   Singleton instance of the <see cref="MadaLogger"/>.
    /// </summary>
    private static readonly MadaLogger Instance;

    /// <summary>
    ///   Holds the trace source.
    /// </summary>
    private static readonly TraceSource TraceSource;

    /// <summary>
    ///   Logging for a KRC4 Mada.
    /// </summary>
    static MadaLogger()
    {
      // SourceLevels.All lets every event type through; filtering is left to listener
      // configuration.
      TraceSource = new TraceSource("BelneVel.MadaConfiguration", SourceLevels.All);
      // TraceSource is assigned first because static field initialization order matters for the
      // instance and all static members.
      Instance = new MadaLogger();
    }

    /// <summary>
    ///   Prevents a default instance of the <see cref="MadaLogger"/> class from being created.
    /// </summary>
    private MadaLogger()
    {
    }

    /// <summary>
    ///   Writes a debug message.
    /// </summary>
    /// <param name="message">
    ///   The message.
    /// </param>
    /// <param name="parameters">
    ///   The parameters.
    /// </param>
    [StringFormatMethod("message")]
    public static void Debug(string message, params object[] parameters)
    {
      WriteLine(message, TraceEventType.Verbose, parameters);
    }

    /// <summary>
    ///   Writes an error message.
    /// </summary>
    /// <param name="message">
    ///   The message.
    /// </param>
    /// <param name="parameters">
    ///   The parameters.
    /// </param>
    [StringFormatMethod("message")]
    public static void Error(string message, params object[] parameters)
    {
      WriteLine(message, TraceEventType.Error, parameters);
    }

    /// <summary>
    ///   Gets the instance of the <see cref="MadaLogger"/>.
    /// </summary>
    /// <returns>
    ///   Instance of the <see cref="MadaLogger"/>.
    /// </returns>
    public static IMadaLogger GetInstance()
    {
      return Instance;
    }

    /// <summary>
    ///   Indents the trace output.
    /// </summary>
    public static void Indent()
    {
      // Indentation is set per listener, so every listener attached to the source shares the same
      // nesting; Indent and Unindent calls must be balanced.
      foreach (TraceListener traceListener in TraceSource.Listeners)
      {
        if (traceListener != null)
        {
          traceListener.IndentLevel++;
        }
      }
    }

    /// <summary>
    ///   Writes an informal message.
    /// </summary>
    /// <param name="message">
    ///   The message.
    /// </param>
    /// <param name="parameters">
    ///   The parameters.
    /// </param>
    [StringFormatMethod("message")]
    public static void Info(string message, params object[] parameters)
    {
      WriteLine(message, TraceEventType.Information, parameters);
    }

    /// <summary>
    ///   Removes a level of indentation.
    /// </summary>
    public static void Unindent()
    {
      foreach (TraceListener traceListener in TraceSource.Listeners)
      {
        if (traceListener != null)
        {
          traceListener.IndentLevel--;
        }
      }
    }

    /// <summary>
    /// Resets the indent.
    /// </summary>
    public void ResetIndent()
    {
      foreach (TraceListener traceListener in TraceSource.Listeners)
      {
        if (traceListener != null)
        {
          // Used to recover after unbalanced Indent and Unindent calls, for example when a bracket
          // was not closed.
          traceListener.IndentLevel = 0;
        }
      }
    }

    /// <summary>
    /// The returned bracket logs a start line and indents at once; dispose it, usually with using,
    /// to unindent and log the elapsed time.
    /// </summary>
    public LoggerBracket CreateBracket(string name)
    {
      return new LoggerBracket(this, name);
    }

    /// <summary>
    ///   Writes a warning message.
    /// </summary>
    /// <param name="message">
    ///   The message.
    /// </param>
    /// <param name="parameters">
    ///   The parameters.
    /// </param>
    [StringFormatMethod("message")]
    public static void Warning(string message, params object[] parameters)
    {
      WriteLine(message, TraceEventType.Warning, parameters);
    }

    /// <summary>
    ///   Writes a formated line.
    /// </summary>
    /// <param name="message">
    ///   The format.
    /// </param>
    /// <param name="type">
    ///   The detail level.
    /// </param>
    /// <param name="parameters">
    ///   The parameters.
    /// </param>
    [StringFormatMethod("message")]
    public static void WriteLine(string message, TraceEventType type, params object[] parameters)
    {
      // The event id is always 1. Flushing after each event keeps output current at the cost of
      // speed.
      TraceSource.TraceEvent(type, 1, message, parameters);
      TraceSource.Flush();
    }

    [StringFormatMethod("message")]
    void IMadaLogger.Debug(string message, params object[] parameters)
    {
      Debug(message, parameters);
    }

    [StringFormatMethod("message")]
    void IMadaLogger.Error(string message, params object[] parameters)
    {
      Error(message, parameters);
    }

    void IMadaLogger.Indent()
    {
      Indent();
    }

    [StringFormatMethod("message")]
    void IMadaLogger.Info(string message, params object[] parameters)
    {
      Info(message, parameters);
    }

    void IMadaLogger.Unindent()
    {
      Unindent();
    }

    void IMadaLogger.Warning(string message, params object[] parameters)
    {
      Warning(message, parameters);
    }

    [StringFormatMethod("message")]
    void IMadaLogger.WriteLine(string message, TraceEventType level, params object[] parameters)
    {
      WriteLine(message, level, parameters);
    }
  }
}
