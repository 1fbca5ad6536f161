namespace BelneVel.Contracts.DataAccess {
  using System;
  using System.Runtime.Serialization;
  using CoreUtil.Attributes;
  using JetBrains.Annotations;

  /// <summary>
  ///   Identifies a <see cref="DataValue" /> uniquely.
  /// </summary>
  [DataContract(Namespace = "BelneVel.Contracts")]
  public class DataIdentifier : IEquatable<DataIdentifier> {
    private string name;
    private string path;

    /// <summary>
    ///   Initializes a new instance of the <see cref="DataIdentifier" /> class.
    /// </summary>
    [UseAsMockUp]
    public DataIdentifier()
      : this(string.Empty, string.Empty) { }

    /// <summary>
    ///   Initializes a new instance of the <see cref="DataIdentifier" /> class.
    /// </summary>
    /// <param name="name">
    ///   The name under which the complete <see cref="DataValue" /> is known.
    /// </param>
    public DataIdentifier([NotNull]string name)
      : this(name, string.Empty) { }

    /// <summary>
    ///   Initializes a new instance of the <see cref="DataIdentifier" /> class.
    /// </summary>
    /// <param name="name">
    ///   The name under which the complete <see cref="DataValue" /> is known.
    /// </param>
    /// <param name="path">
    ///   Defines the path to the element within the <paramref name="name"/> via XPath.
    /// </param>
    public DataIdentifier([NotNull]string name, [NotNull]string path) {

      // Null is rejected here, but the setters and deserialization can still store null. FullName
      // and GetHashCode need both values non-null.
      if (name == null) {
        throw new ArgumentNullException("name");
      }

      if (path == null) {
        throw new ArgumentNullException("path");
      }

      Name = name;
      Path = path;
    }

    public bool Equals(DataIdentifier other) {
      if(other == null) {
        return false;
      }

      if(ReferenceEquals(this, other)) {
        return true;
      }

      // Both fields compare case-insensitively under the invariant culture, so "Axis" and "axis"
      // name the same value. GetHashCode uses the matching comparer.
      return string.Equals(Name, other.Name, StringComparison.InvariantCultureIgnoreCase) &&
             string.Equals(Path, other.Path, StringComparison.InvariantCultureIgnoreCase);
    }

    /// <summary>
    /// gets the concatenation of <see cref="Path"/> and <see cref="Name"/> using <see cref="System.IO.Path.Combine(string,string)"/>
    /// </summary>
    public string FullName {
      // Path.Combine throws on null and returns Name alone when Name is rooted. Example: Path
      // "a/b" and Name "c" give "a/b\c" on Windows; the default instance gives "".
      [return: CanBeEmpty]
      get { return System.IO.Path.Combine(Path, Name); }
    }

    /// <summary>
    ///   Gets or sets the name of the incomplete <see cref="DataValue" />.
    /// </summary>
    [DataMember]
    public string Name {
      [ExcludeFromAutomaticTest] get { return name; }
      [ExcludeFromAutomaticTest] set { name = value; }
    }

    /// <summary>
    ///   Gets or sets the path of the incomplete <see cref="DataValue" />.
    /// </summary>
    [DataMember]
    public string Path {
      [ExcludeFromAutomaticTest] get { return path; }
      [ExcludeFromAutomaticTest] set { path = value; }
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

      // This requires an exact type match, so an instance of a derived type never equals a base
      // instance.
      if(obj.GetType() != GetType()) {
        return false;
      }

      return Equals((DataIdentifier)obj);
    }

    /// <summary>
    /// Serves as a hash function for a particular type. 
    /// </summary>
    /// <returns>
    /// A hash code for the current <see cref="T:System.Object"/>.
    /// </returns>
    public override int GetHashCode() {
      // Multiplying by 397 keeps a swapped Name and Path from usually hashing alike.
      // StringComparer throws on null, so both must be set.
      return (StringComparer.InvariantCultureIgnoreCase.GetHashCode(Name) * 397) ^
             StringComparer.InvariantCultureIgnoreCase.GetHashCode(Path);
    }

    /// <summary>
    /// Returns a string that represents the current object.
    /// </summary>
    /// <returns>
    /// A string that represents the current object.
    /// </returns>
    [return: CanBeEmpty]
    public override string ToString() {
      return FullName;
    }
  }
}
