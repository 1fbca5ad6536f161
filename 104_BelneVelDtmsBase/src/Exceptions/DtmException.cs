namespace BelneVel.Dtms.Base.Exceptions {
  using System;

  using BelneVel.Dtms.Base.Base;

  /// <summary>
  ///   EIne Exception speziell für DTMs.
  /// </summary>
  [Serializable]
  public class DtmException : Exception {
    #region Constructors and Destructors

    /// <summary>
    /// Initializes a new instance of the <see cref="DtmException"/> class.
    /// </summary>
    /// <param name="message">
    /// The message.
    /// </param>
    public DtmException(string message) : base(message) {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DtmException"/> class.
    /// </summary>
    /// <param name="dtm">
    /// The DTM.
    /// </param>
    /// <param name="message">
    /// The message key.
    /// </param>
    /// <param name="parms">
    /// Parameters, um dynamische Informationen im message string zu hinterlegen. 
    /// Folgende Formate sind möglich "{0}" und "color: {0}, width: {1}". Dabei bedeutet {x} den Index der Parameter, 
    /// beginnend bei 0.
    /// </param>
    public DtmException(IDtmBase dtm, string message, params object[] parms)
      : base(string.Format(dtm.CurrentCulture, dtm.GetLocalizedString(message), parms)) {
    }

    #endregion
  }
}
