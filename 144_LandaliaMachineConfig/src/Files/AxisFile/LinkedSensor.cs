/*
 * Read-only view of a linked sensor XML element: DriveSide and ForwardMastering as nullable
 * booleans, and ID as an int read with 1 passed as the default.
 */
using System;
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.AxisFile
{
  public class LinkedSensor
  {
    private readonly XElement element;

    public LinkedSensor(XElement element)
    {
      this.element = element ?? throw new ArgumentNullException(nameof (element));
    }

    public bool? DriveSide => this.element.GetAttributeValueOrNull<bool>((XName) "DriveSide");

    public bool? ForwardMastering
    {
      get => this.element.GetAttributeValueOrNull<bool>((XName) "ForwardMastering");
    }

    public int ID => this.element.GetAttributeValue<int>((XName) "ID", 1);
  }
}
