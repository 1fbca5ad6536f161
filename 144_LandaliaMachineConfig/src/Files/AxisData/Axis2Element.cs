/*
 * Wraps an XML element, named Axis in the axis data default namespace by default, and exposes its
 * Number attribute as a string through a value reference bound to the element.
 */
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.AxisData
{
  public class Axis2Element : XElementBase
  {
    private readonly XAttributeValueReference number;

    public string Number
    {
      get => this.number.Value;
      set => this.number.Value = value;
    }

    public Axis2Element()
      : this(AxisDataDocument.DefaultNamespace + "Axis")
    {
    }

    public Axis2Element(XName name)
      : this(new XElement(name))
    {
    }

    public Axis2Element(XElement element)
      : base(element)
    {
      this.number = new XAttributeValueReference(this.Element, (XName) "Number");
    }
  }
}
