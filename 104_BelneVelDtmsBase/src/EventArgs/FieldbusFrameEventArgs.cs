namespace BelneVel.Dtms.Base.EventArgs {
  using System;
  using System.Xml.Serialization;

  /// <summary>
  ///   Klasse, die Argumente für bestimmte Ereignisse kapselt.
  /// </summary>
  [CLSCompliant(false)]
  public class FieldbusFrameEventArgs : EventArgs {
    /// <summary>
    ///   Initializes a new instance of the <see cref="FieldbusFrameEventArgs" /> class.
    /// </summary>
    /// <param name="invokationId">The invokation id.</param>
    /// <param name="fieldbusFrame">The fieldbus frame.</param>
    internal FieldbusFrameEventArgs(Guid invokationId, IXmlSerializable fieldbusFrame) {
      // Neither argument is checked; the frame may be null and the id may be Guid.Empty.
      this.FieldbusFrame = fieldbusFrame;
      // The id ties this frame to the call that requested it.
      this.InvokationId = invokationId;
    }

    /// <summary>
    ///   Gets the fieldbus frame.
    /// </summary>
    /// <value>The current or requested fieldbus frame.</value>
    public IXmlSerializable FieldbusFrame { get; private set; }

    /// <summary>
    ///   Gets the invokation id.
    /// </summary>
    /// <value>The invokation id.</value>
    public Guid InvokationId { get; private set; }
  }
}
