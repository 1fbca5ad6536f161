namespace BelneVel.Common.ApplicationServices.ExceptionHandling {
  /// <summary>
  /// The exception handler instance used in the particular application
  /// </summary>
  public interface IExceptionHandler {
    /// <summary>
    /// Registeres a new exception translator
    /// </summary>
    /// <param name="translator">The translator to register</param>
    void RegisterExceptionTranslator(IExceptionTranslator translator);

    /// <summary>
    /// Unregisteres an already registered exception translator
    /// </summary>
    /// <param name="translator">The translator to unregister</param>
    void UnRegisterExceptionTranslator(IExceptionTranslator translator);

    /// <summary>
    /// Gets a list of all registered exception translators
    /// </summary>
    System.Collections.Generic.IList<IExceptionTranslator> RegisteredTranslators { get; }
  }
}
