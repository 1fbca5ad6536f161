namespace BelneVel.Contracts.DataAccess {
  using System.Runtime.Serialization;
  using System.Text;
  using CoreUtil.Attributes;

  /// <summary>
  /// Name is optional (IsRequired = false) and stays null when a message omits it.
  /// </summary>
  [DataContract]
  public class ComplexType {
    private ComplexTypeElement[] elements;
    private string name;

    [DataMember]
    public ComplexTypeElement[] Elements {
      [ExcludeFromAutomaticTest] get { return elements; }
      [ExcludeFromAutomaticTest] set { elements = value; }
    }

    /// <summary>
    /// Represents the name of the current <see cref="ComplexType" />.
    /// </summary>
    /// <remarks>This is optional information which should normally only be needed in debug and trace scenarios</remarks>
    [DataMember(IsRequired = false)]
    public string Name {
      [ExcludeFromAutomaticTest] get { return name; }
      [ExcludeFromAutomaticTest] set { name = value; }
    }

    /// <summary>
    /// Example: Name "Pose" with elements "x 1" and "y 2" gives "{Pose: x 1, y 2}". Nested
    /// ComplexType elements print recursively, and a null entry prints as nothing between
    /// separators.
    /// </summary>
    public override string ToString() {
      var builder = new StringBuilder("{");
      builder.Append(Name);
      builder.Append(": ");

      if(Elements != null) {
        for(var i = 0; i < Elements.Length; i++) {
          var element = Elements[i];

          if(i > 0)
            builder.Append(", ");

          builder.Append(element);
        }
      }

      builder.Append("}");
      return builder.ToString();
    }
  }
}
