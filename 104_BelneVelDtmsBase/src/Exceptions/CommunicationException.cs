namespace BelneVel.Dtms.Base.Exceptions {
  using System;
  using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;

  /// <summary>
  ///   Exception thrown when a communication error has been occurred.
  /// </summary>
  [CLSCompliant(false)]
  public class CommunicationException : Exception {
    #region Constructors and Destructors

    /// <summary>
    ///   Initializes a new instance of the <see cref="CommunicationException" /> class.
    /// </summary>
    /// <param name="message">
    ///   The message that describes the error.
    /// </param>
    /// <param name="error">
    ///   The communication error.
    /// </param>
    public CommunicationException(string message, CommunicationError error)
      : base(message) {
      // An empty message is rejected as well as a null one, and both are reported as
      // ArgumentNullException.
      if (String.IsNullOrEmpty(message)) {
        throw new ArgumentNullException("message");
      }

      if (error == null) {
        throw new ArgumentNullException("error");
      }

      // A null error code stays null; otherwise the bytes are copied so later changes to the
      // source array do not reach this exception.
      if (error.errorCode == null) {
        this.ErrorCode = null;
      }
      else {
        this.ErrorCode = new byte[error.errorCode.Length];
        error.errorCode.CopyTo(this.ErrorCode, 0);
      }

      // Only the plain fields of the error are kept, so the exception does not hold the error
      // object itself.
      this.Error = error.communicationError;
      this.Descriptor = error.descriptor;
      this.Tag = error.tag;
    }

    #endregion

    #region Public Properties

    /// <summary>
    ///   Gets the descriptor.
    /// </summary>
    /// <value>The descriptor.</value>
    public string Descriptor { get; private set; }

    /// <summary>
    ///   Gets the tag.
    /// </summary>
    /// <value>The tag.</value>
    public string Tag { get; private set; }

    /// <summary>
    ///   Gets the communication error.
    /// </summary>
    /// <value>
    ///   The communication error.
    /// </value>
    public communicationError Error { get; private set; }

    /// <summary>
    ///   Gets the error code.
    /// </summary>
    /// <value>
    ///   The error code.
    /// </value>
    public byte[] ErrorCode { get; private set; }

    #endregion
  }
}
