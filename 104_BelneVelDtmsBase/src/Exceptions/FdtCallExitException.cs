namespace BelneVel.Dtms.Base.Exceptions {
  using System;
  using System.Runtime.Serialization;

  using JetBrains.Annotations;

  /// <summary>
  /// Exception that is thrown if some DTM code want to return from an FDT call.
  /// </summary>
  public class FdtCallExitException : Exception {
    #region Constructors and Destructors

    /// <summary>
    /// Initializes a new instance of the <see cref="FdtCallExitException"/> class.
    /// </summary>
    public FdtCallExitException() {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FdtCallExitException"/> class.
    /// </summary>
    /// <param name="message">
    /// The message.
    /// </param>
    public FdtCallExitException(string message) : base(message) {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FdtCallExitException"/> class.
    /// </summary>
    /// <param name="message">
    /// The message.
    /// </param>
    /// <param name="innerException">
    /// The inner exception.
    /// </param>
    public FdtCallExitException(string message, Exception innerException) : base(message, innerException) {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FdtCallExitException"/> class.
    /// </summary>
    /// <param name="info">
    /// The info.
    /// </param>
    /// <param name="context">
    /// The context.
    /// </param>
    protected FdtCallExitException(
      [NotNull] SerializationInfo info, StreamingContext context) : base(info, context) {
    }

    #endregion
  }
}
