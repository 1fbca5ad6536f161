namespace BelneVel.Contracts.DataAccess {
  using System.Runtime.Serialization;
  using CoreUtil.Attributes;

  /// <summary>
  /// Describes the configuration of a <see cref="DataValue"/> to be buffered or not
  /// </summary>
  [DataContract(Namespace = "BelneVel.Contracts")]
  [ExcludeFromAutomaticTest()]
  public class DataItem {

    /// <summary>
    /// Defaults: active and buffered, sampled every 500 ms, with MaxAge and DeadBand of 0.
    /// </summary>
    public DataItem()
    {
      Identifier = new DataIdentifier();
      MaxAge = 0;
      Active = true;
      DeadBand = 0;
      SamplingRate = 500;
      EnableBuffering = true;
    }

    /// <summary>
    /// Values are stored as given, with no range or null checks, so a null identifier is accepted.
    /// </summary>
    public DataItem(DataIdentifier dataIdentifier, int maxAge, bool active, int deadBand, int samplingRate, bool enableBuffering)
    { 
      Identifier = dataIdentifier;
      MaxAge = maxAge;
      Active = active;
      DeadBand = deadBand;
      SamplingRate = samplingRate;
      EnableBuffering = enableBuffering;
    }

    /// <summary>
    /// Enable or disable the data item
    /// </summary>
    [DataMember]
    public bool Active { get; set; }

    /// <summary>
    /// The downstream accuracy/deadband.
    /// </summary>
    [DataMember]
    public int DeadBand { get; set; }

    /// <summary>
    /// Enable or disable buffering of the data item
    /// </summary>
    [DataMember]
    public bool EnableBuffering { get; set; }

    /// <summary>
    /// The data identifier. If the <see cref="DataIdentifier.Path"/> ends with /* then all sub data items will be buffered as well
    /// </summary>
    [DataMember]
    public DataIdentifier Identifier { get; set; }

    /// <summary>
    /// The <see cref="TimestampedValue"/> older items are removed from the buffer
    /// </summary>
    [DataMember]
    public int MaxAge { get; set; }

    /// <summary>
    /// The time interval in ms the internal buffer is updated with a new <see cref="TimestampedValue"/> value
    /// </summary>
    [DataMember]
    public int SamplingRate { get; set; }

 
  }
}
