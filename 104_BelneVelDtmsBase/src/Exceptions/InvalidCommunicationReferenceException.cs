namespace BelneVel.Dtms.Base.Exceptions {
  using System;

  /// <summary>
  /// Die Klasse InvalidCommunicationReferenceException.
  /// </summary>
  [Serializable]
  public class InvalidCommunicationReferenceException : DtmException {
    /// <summary>
    /// Initializes a new instance of the <see cref="InvalidCommunicationReferenceException"/> class.
    /// </summary>
    public InvalidCommunicationReferenceException() 
      : base("An invalid communication reference has been used.") {
    }
  }
}
