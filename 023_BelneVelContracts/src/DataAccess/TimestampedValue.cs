namespace BelneVel.Contracts.DataAccess {
  using System;
  using System.Globalization;
  using System.Runtime.Serialization;
  using CoreUtil.Attributes;

  /// <summary>
  /// Value is typed object, so DataContractSerializer must be told each non-primitive runtime type
  /// it may hold. A type missing from this list fails to serialize.
  /// </summary>
  [DataContract]
  [KnownType(typeof(ComplexType[]))]
  [KnownType(typeof(ComplexType))]
  [KnownType(typeof(Int32[]))]
  [KnownType(typeof(Double[]))]
  [KnownType(typeof(String[]))]
  [KnownType(typeof(Byte[]))]
  [KnownType(typeof(Boolean[]))]
  [KnownType(typeof(Char[]))]
  public class TimestampedValue {
    private DateTime timestamp;

    private object storedValue;

    public TimestampedValue() { }

    /// <summary>
    /// Stamps the value with the current UTC time.
    /// </summary>
    public TimestampedValue(object value)
      : this(DateTime.UtcNow, value) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="TimestampedValue"/> class.
    /// </summary>
    /// <param name="timestamp">The timestamp of the <see cref="Value"/>.</param>
    /// <param name="value">The value.</param>
    public TimestampedValue(DateTime timestamp, object value) {
      // Null is rejected only here; the Value setter accepts null.
      if(value == null) {
        throw new ArgumentNullException("value");
      }

      Value = value;

      Timestamp = timestamp;
    }

    /// <summary>
    /// Specifies the time stamp in Coordinated Universal Time (UTC) format when the value of the DataValue item was stored.
    /// </summary>
    [DataMember]
    public DateTime Timestamp {
      [ExcludeFromAutomaticTest] get { return timestamp; }
      [ExcludeFromAutomaticTest] set { timestamp = value; }
    }

    /// <summary>
    /// <para>
    /// Defines the primitive value of the DataValue item read or to be written.
    /// </para>
    /// <para>
    /// If this type is an exchange object value it can be anything that is XML serializable
    /// </para>
    /// </summary>
    [DataMember]
    public object Value {
      [ExcludeFromAutomaticTest] get { return storedValue; }
      [ExcludeFromAutomaticTest] set { storedValue = value; }
    }

    /// <summary>
    /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
    /// </summary>
    /// <returns>
    /// true if the specified object  is equal to the current object; otherwise, false.
    /// </returns>
    /// <param name="obj">The object to compare with the current object. </param>
    public override bool Equals(object obj) {
      if(obj == null) {
        return false;
      }

      if(ReferenceEquals(this, obj)) {
        return true;
      }

      if(obj.GetType() != GetType()) {
        return false;
      }

      return Equals((TimestampedValue)obj);
    }

    /// <summary>
    /// Serves as a hash function for a particular type. 
    /// </summary>
    /// <returns>
    /// A hash code for the current <see cref="T:System.Object"/>.
    /// </returns>
    public override int GetHashCode() {
      // Consistent with Equals: the same timestamp and an equal Value give the same hash.
      return (Timestamp.GetHashCode() * 397) ^ (Value != null ? Value.GetHashCode() : 0);
    }

    public override string ToString() {
      return string.Format(CultureInfo.CurrentCulture, "{0} at {1}", Value, Timestamp);
    }

    protected bool Equals(TimestampedValue other) {
      // DateTime.Equals compares ticks only and ignores Kind. Value uses object.Equals, so arrays
      // match only when they are the same instance.
      return Timestamp.Equals(other.Timestamp) && Equals(Value, other.Value);
    }
  }
}
