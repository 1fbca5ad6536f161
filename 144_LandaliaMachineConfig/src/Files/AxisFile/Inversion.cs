/*
 * Wraps an Inversion XML element and exposes its Position, Torque and Velocity attributes as
 * booleans, read and written directly on the element.
 */
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.AxisFile
{
  public class Inversion
  {
    private readonly XElement element;

    public Inversion(XElement element) => this.element = element;

    public Inversion() => this.element = new XElement((XName) "Inversion");

    public bool Position
    {
      get => this.element.GetAttributeValue<bool>((XName) "Position");
      set => this.element.SetAttributeValue((XName) "Position", value);
    }

    public bool Torque
    {
      get => this.element.GetAttributeValue<bool>((XName) "Torque");
      set => this.element.SetAttributeValue((XName) "Torque", value);
    }

    public bool Velocity
    {
      get => this.element.GetAttributeValue<bool>((XName) "Velocity");
      set => this.element.SetAttributeValue((XName) "Velocity", value);
    }

    /// <summary>
    /// Returns the wrapped element itself, so later property sets still change it.
    /// </summary>
    public XElement ToXElement() => this.element;
  }
}
