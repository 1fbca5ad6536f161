namespace BelneVel.Contracts.Monitoring
{
  using System.Runtime.Serialization;


  /// <summary>
  /// Type of runtime display message
  /// </summary>
  [DataContract(Namespace = "BelneVel.Contracts")]
  public enum RuntimeDisplayMessageType
  {
    /// <summary>
    /// see <see cref="MessageType.Info"/>
    /// </summary>
    [EnumMember]
    Info = 0x1,

    /// <summary>
    /// see <see cref="MessageType.State"/>
    /// </summary>
    [EnumMember]
    State = 0x2,

    /// <summary>
    /// see <see cref="MessageType.Quitt"/>
    /// </summary>
    [EnumMember]
    Quitt = 0x4,

    /// <summary>
    /// see <see cref="MessageType.Wait"/>
    /// </summary>
    [EnumMember]
    Wait = 0x8,

    /// <summary>
    /// A dialog such as &lt;Message Severity="dialog" ...&gt;
    /// </summary>
    [EnumMember]
    Dialog = 0x10,

    /// <summary>
    /// An event like &lt;Message Severity="event" ...&gt;
    /// </summary>
    [EnumMember]
    Event = 0x20,

    /// <summary>
    /// The other name of <see cref="Info"/>.
    /// </summary>
    InformationReport = Info,

    /// <summary>
    /// The other name of <see cref="State"/>.
    /// </summary>
    StatusReport = State,

    /// <summary>
    /// The other name of <see cref="Quitt"/>.
    /// </summary>
    AcknowledgeReport = Quitt,

    /// <summary>
    /// The other name of <see cref="Wait"/>.
    /// </summary>
    WaitReport = Wait,

    /// <summary>
    /// The other name of <see cref="Dialog"/>.
    /// </summary>
    DialogQueries = Dialog,

    /// <summary>
    /// The other name of <see cref="Event"/>.
    /// </summary>
    EventReport = Event,

    // Names of the other version (198): status, warning and error are the state, wait and
    // acknowledge reports; stop errors, implicit starts and runtime state changes have flags of
    // their own.
    Status = State,
    Warning = Wait,
    Error = Quitt,
    StopError = 0x40,
    ImplicitStart = 0x80,
    RuntimeState = 0x100,
  }
}
