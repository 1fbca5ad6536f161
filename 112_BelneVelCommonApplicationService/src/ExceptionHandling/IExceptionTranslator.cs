using System;

namespace BelneVel.Common.ApplicationServices.ExceptionHandling {
  /// <summary>
  /// IExceptionTranslator and the <see cref="IExceptionHandler"/> are used to centralize control over 
  /// exceptions raised by our applications.
  /// 
  /// Each application can register one or more translators with the application's exception handler 
  /// that are passed the original exception raised. The translator can:
  /// <ul>
  ///   <li>allow the process to continue with the next translator to be considered</li>
  ///   <li>update the exception message before returning control to the exception handler or the next translator</li>
  ///   <li>consider the exception as handled by ending the process leaving the exception processing sequence.</li>
  /// </ul>
  /// </summary>
  public interface IExceptionTranslator {
    /// <summary>
    /// Called by the exception handling system to give this translator the chance to modify exception information 
    /// to suit the target's needs.
    /// </summary>
    /// <param name="ex">The exception raised by the user.</param>
    /// <param name="exceptionMessage">A variable that hold the exception message to check and to eventually update.</param>
    /// <returns>Depending ob the result of the IExceptionTranslators handling, the application may decide to
    /// stop processing and continue with the next exception provider.</returns>
    bool TryTranslate(Exception ex, out string exceptionMessage);
  }
}
