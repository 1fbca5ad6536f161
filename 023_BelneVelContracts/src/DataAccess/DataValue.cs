namespace BelneVel.Contracts.DataAccess {
  using System;
  using System.Runtime.Serialization;
  using CoreUtil.Attributes;
  using CoreUtil.ExceptionHandling;

  /// <summary>
  /// Represents one data entity in the Data Access Service (DAS) of the robot's control framework.
  /// </summary>
  [DataContract(Namespace = "BelneVel.Contracts")]
  [ExcludeFromAutomaticTest()]
  public class DataValue {
    /// <summary>
    /// Initializes a new instance of the <see cref="DataValue"/> class.
    /// </summary>
    public DataValue() {
      Identifier = new DataIdentifier();
      // Starts as an empty array, not null, so callers can iterate Values without a check.
      Values = new TimestampedValue[0];
    }

    /// <summary>
    /// The last entry counts as current; the result is null when Values is null or empty. Having no
    /// DataMember, it is not serialized.
    /// </summary>
    public TimestampedValue CurrentValue {
      get {
        if (Values == null || Values.Length == 0) {
          return null;
        }

        return Values[Values.GetUpperBound(0)];
      }
    }

    /// <summary>
    ///   Contains error information for any value that could not be retrieved from DAS databases
    ///   or if the database returned an error response.
    /// </summary>
    [DataMember]
    public MessageInfo Error { get; set; }

    /// <summary>
    /// Gets a value indicating whether the data value <see cref="Identifier"/> exists in the data base.
    /// </summary>
    /// <value><c>true</c> if the node exists; <c>false</c> if the node does not exist.</value>
    public bool Exists {
      // Only an error whose Code equals 101 makes Exists false. Any other error still reports true
      // here, while IsAvailable is false for every error.
      get {
        if (ReferenceEquals(Error, null)) {
          return true;
        }

        return !Equals(101, Error.Code);
      }
    }

    /// <summary>
    ///   Gets or sets the identifier which has been used to retrieve the <see cref="DataValue" />.
    /// </summary>
    [DataMember]
    public DataIdentifier Identifier { get; set; }

    /// <summary>
    /// Gets a value indicating whether the data item identified by <see cref="Identifier"/> exists
    /// and there was no error while reading its value.
    /// </summary>
    /// <value>
    /// <c>true</c> if is available; otherwise, <c>false</c>.
    /// </value>
    public bool IsAvailable { get { return ReferenceEquals(Error, null); } }

    /// <summary>
    ///   Contains one or more value for the identifier.
    /// </summary>
    [DataMember]
    public TimestampedValue[] Values { get; set; }

    public override string ToString() {
      // Example: Path "", Name "x" and current value 5 give "{x, 5 at <timestamp>}". With no
      // current value, the second slot is empty.
      return String.Format("{{{0}, {1}}}", Identifier, CurrentValue);
    }
  }
}
