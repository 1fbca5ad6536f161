/*
 * Wraps an XML element as a rigid body type element and exposes its LoadReference attribute as a
 * string, read and written through a value reference bound to that element.
 */
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.AxisData
{
  public class AdditionalLoadTypeElement : RigidBodyTypeElement
  {
    private readonly XAttributeValueReference loadReference;

    /// <summary>
    /// Without an argument, creates an element named AdditionalLoad in the axis data default
    /// namespace.
    /// </summary>
    public AdditionalLoadTypeElement()
      : this(AxisDataDocument.DefaultNamespace + "AdditionalLoad")
    {
    }

    public AdditionalLoadTypeElement(XName name)
      : this(new XElement(name))
    {
    }

    public AdditionalLoadTypeElement(XElement element)
      : base(element)
    {
      this.loadReference = new XAttributeValueReference(this.Element, (XName) "LoadReference");
    }

    public string LoadReference
    {
      get => this.loadReference.Value;
      set => this.loadReference.Value = value;
    }
  }
}
