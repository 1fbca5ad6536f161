namespace BelneVel.MadaConfiguration.Tracing
{
  using System;
  using System.Diagnostics;

  /// <summary>
  /// Encapsulates a bracked context for a logger.
  /// </summary>
  /// <seealso cref="System.IDisposable" />
  public class LoggerBracket : IDisposable
  {
    /// <summary>
    /// The name is only passed as a format argument, so braces inside it are not interpreted.
    /// </summary>
    private readonly string brackeName;

    private readonly Stopwatch watch;

    /// <summary>
    /// Initializes a new instance of the <see cref="LoggerBracket"/> class.
    /// </summary>
    /// <param name="logger">The logger.</param>
    /// <param name="brackeName">Name of the bracket.</param>
    public LoggerBracket(IMadaLogger logger, string brackeName)
    {
      this.brackeName = brackeName;
      this.watch = new Stopwatch();
      this.watch.Start();
      this.Logger = logger;
      logger.Debug("Starting action => '{0}' at {1}", brackeName, DateTime.Now.ToString("hh:mm:ss.FFF"));
      // Indent follows the start message so the start line stays at the outer level and nested
      // output is indented beneath it.
      this.Logger.Indent();
    }

    /// <summary>
    /// Gets the logger.
    /// </summary>
    /// <value>The logger.</value>
    public IMadaLogger Logger { get; private set; }

    /// <summary>
    /// Closes the bracket.
    /// </summary>
    /// <param name="closeMessage">The close message.</param>
    public void Close(string closeMessage = null)
    {
      // Close is not guarded; calling it again, or calling Close and then Dispose, unindents twice
      // and logs twice.
      this.watch.Stop();
      this.Logger.Unindent();
      
      // A custom closeMessage is still formatted with {0} as the bracket name and {1} as the
      // elapsed time.
      string message = closeMessage ?? "Finished action <= '{0}' after {1}";
      
      this.Logger.Debug(message, brackeName, this.watch.Elapsed);
    }

    /// <summary>
    /// Performs the implicit close by normal dispose.
    /// </summary>
    public void Dispose()
    {
      this.Close();
    }
  }
}
