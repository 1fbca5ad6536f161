/*
 * Wraps a Monitoring XML element and maps PositionLag, PositionLagSoft, Speed and SpeedLag to
 * double attributes, read and written on that element. ToolMotor creates it from its Monitoring
 * child, which passes the name check in the element constructor.
 */
using System;
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.AxisFile
{
  public class Monitoring
  {
    private readonly XElement element;

    public Monitoring(XElement element)
    {
      // Only the local name is checked, so any namespace passes; a null element fails on the Name
      // access before this test.
      if (!element.Name.LocalName.Equals("Monitoring"))
        throw new ArgumentException("Element must have the name Monitoring");
      this.element = element;
    }

    public Monitoring() => this.element = new XElement((XName) "Monitoring");

    public double PositionLag
    {
      get => this.element.GetAttributeValue<double>((XName) "PositionLag");
      set => this.element.SetAttributeValue((XName) "PositionLag", value);
    }

    public double PositionLagSoft
    {
      get => this.element.GetAttributeValue<double>((XName) "PositionLagSoft");
      set => this.element.SetAttributeValue((XName) "PositionLagSoft", value);
    }

    public double Speed
    {
      get => this.element.GetAttributeValue<double>((XName) "Speed");
      set => this.element.SetAttributeValue((XName) "Speed", value);
    }

    public double SpeedLag
    {
      get => this.element.GetAttributeValue<double>((XName) "SpeedLag");
      set => this.element.SetAttributeValue((XName) "SpeedLag", value);
    }

    public XElement ToXElement() => this.element;
  }
}
