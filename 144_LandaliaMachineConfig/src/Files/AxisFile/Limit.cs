/*
 * Wraps a Limit XML element that holds Current and Speed as double attributes. It can wrap an
 * existing element or build a new one from two values.
 */
using System;
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.AxisFile
{
  public class Limit
  {
    private readonly XElement element;

    public Limit(XElement element)
    {
      // Only the local name is compared, so a Limit element in any namespace is accepted.
      if (!element.Name.LocalName.Equals("Limit"))
        throw new ArgumentException("Element must have the name Limit");
      this.element = element;
    }

    public Limit() => this.element = new XElement((XName) "Limit");

    /// <summary>
    /// Chains to the parameterless constructor first so the element exists before the setters write
    /// into it.
    /// </summary>
    public Limit(double current, double speed)
      : this()
    {
      this.Current = current;
      this.Speed = speed;
    }

    public double Current
    {
      get => this.element.GetAttributeValue<double>((XName) "Current");
      set => this.element.SetAttributeValue((XName) "Current", value);
    }

    public double Speed
    {
      get => this.element.GetAttributeValue<double>((XName) "Speed");
      set => this.element.SetAttributeValue((XName) "Speed", value);
    }

    public XElement ToXElement() => this.element;
  }
}
