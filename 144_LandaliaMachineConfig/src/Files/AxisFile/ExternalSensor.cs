/*
 * Wraps an ExternalSensor XML element and maps four attributes to typed properties: GearRatio and
 * Type as strings, MaxSpeedLag as a double and PosEncPolePairNumber as an int. Each getter and
 * setter goes straight to the element, and ToXElement hands back that same element, so every
 * property change shows up in the returned XML.
 */
using System;
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.AxisFile
{
  public class ExternalSensor
  {
    private readonly XElement element;

    /// <summary>
    /// The default element name carries no namespace.
    /// </summary>
    public ExternalSensor()
      : this(new XElement((XName) "ExternalSensor"))
    {
    }

    /// <summary>
    /// The element is stored as given, with no check of its name.
    /// </summary>
    public ExternalSensor(XElement element)
    {
      this.element = element;
    }

    public string GearRatio
    {
      get => this.element.GetAttributeValue((XName) "GearRatio");
      set => this.element.SetAttributeValue((XName) "GearRatio", value);
    }

    public double MaxSpeedLag
    {
      get => this.element.GetAttributeValue<double>((XName) "MaxSpeedLag");
      set => this.element.SetAttributeValue((XName) "MaxSpeedLag", value);
    }

    public int PosEncPolePairNumber
    {
      get => this.element.GetAttributeValue<int>((XName) "PosEncPolePairNumber");
      set => this.element.SetAttributeValue((XName) "PosEncPolePairNumber", value);
    }

    public string Type
    {
      get => this.element.GetAttributeValue((XName) "Type");
      set => this.element.SetAttributeValue((XName) "Type", value);
    }

    public XElement ToXElement() => this.element;
  }
}
