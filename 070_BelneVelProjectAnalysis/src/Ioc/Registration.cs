using System;

namespace BelneVel.ProjectAnalysis.Ioc
{
  /// <summary>
  /// Fluent registration
  /// </summary>
  public class Registration
  {
  }

  /// <summary>
  /// Exception thrown when registration failed.
  /// </summary>
  public class RegistrationException : Exception
  {
    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="RegistrationException"/> class.
    /// </summary>
    /// <param name="message">The error message.</param>
    public RegistrationException(string message)
        : base(message)
    {
    }

    #endregion Constructor
  }
}
