/*
 * A named value inside a ComplexType, serialized as a data contract. Because Element is typed
 * object, the KnownType list names the array and ComplexType types the serializer may meet there,
 * which lets ComplexType values nest inside elements.
 */
namespace BelneVel.Contracts.DataAccess {
  using System;
  using System.Runtime.Serialization;
  using System.Text;
  using CoreUtil.Attributes;

  /// <summary>
  /// Represents a single element within a <see cref="ComplexType" />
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
  public class ComplexTypeElement {
    private Object element;
    private String name;

    public ComplexTypeElement() { }

    /// <summary>
    /// Rejects a null or empty name and a null element. The parameterless constructor and the
    /// public setters skip these checks, so a deserialized or hand-built element may hold nulls.
    /// </summary>
    public ComplexTypeElement(string name, Object element) {
      if(name == null) {
        throw new ArgumentNullException("name");
      }

      if(name == String.Empty) {
        throw new ArgumentException("name");
      }

      if(element == null) {
        throw new ArgumentNullException("element");
      }

      Name = name;
      Element = element;
    }

    [DataMember]
    public Object Element {
      [ExcludeFromAutomaticTest] get { return element; }
      [ExcludeFromAutomaticTest] set { element = value; }
    }

    [DataMember]
    public String Name {
      [ExcludeFromAutomaticTest] get { return name; }
      [ExcludeFromAutomaticTest] set { name = value; }
    }

    /// <summary>
    /// A null Name starts the builder empty. A null Element leaves just the name and a space, e.g.
    /// "speed ", while Name "speed" with Element 5 gives "speed 5".
    /// </summary>
    public override string ToString() {
      var builder = new StringBuilder(Name);
      builder.Append(" ");

      if(Element != null) {
        builder.Append(Element);
      }

      return builder.ToString();
    }
  }
}
