/*
 * Wraps a ToolMotor XML element. Scalar attributes such as MotorFile, ServoFile and
 * ExtTorqueOfInertia are read and written straight on the element, while the ExternalSensor,
 * Limit, AdditionalBrake and Monitoring child sections are wrapped lazily and cached on first
 * read. Only the ExternalSensor setter writes into the XML at once; the other section setters just
 * replace the cached wrapper. ToXElement writes ExternalSensor, Monitoring and Limit back from
 * these wrappers, so a replaced Limit or Monitoring reaches the XML only when it is called.
 */
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.AxisFile
{
  internal class ToolMotor
  {
    private readonly XElement element;
    /// <summary>
    /// Cached section wrappers; each stays null until its getter finds the matching child or a
    /// setter assigns one.
    /// </summary>
    private ExternalSensor externalSensor;
    private Limit limit;
    private AdditionalBrake additionalBrake;
    private Monitoring monitoring;

    /// <summary>
    /// AdditionalFunctionFile, ParameterFile and the two ramp times have no setter, so their values
    /// can only come from the wrapped XML.
    /// </summary>
    public string AdditionalFunctionFile => this.element.GetAttributeValue((XName) "AdditionalFunctionFile");

    public ExternalSensor ExternalSensor
    {
      get
      {
        // Once cached, the wrapper is returned without looking at the XML again.
        if (this.externalSensor != null)
          return this.externalSensor;
        XElement xelement = this.element.Element((XName) "ExternalSensor");
        // A missing child gives null and caches nothing, so a later read searches again.
        if (xelement == null)
          return null;
        this.externalSensor = new ExternalSensor(xelement);
        return this.externalSensor;
      }
      set
      {
        // An existing child is swapped in place; otherwise the new one goes first among the
        // children. A null value throws on ToXElement before the cache changes.
        XElement xelement = this.element.Element((XName) "ExternalSensor");
        if (xelement != null)
          xelement.ReplaceWith(value.ToXElement());
        else
          this.element.AddFirst(value.ToXElement());
        this.externalSensor = value;
      }
    }

    public double ExtTorqueOfInertia
    {
      get => this.element.GetAttributeValue<double>((XName) "ExtTorqueOfInertia");
      set => this.element.SetAttributeValue((XName) "ExtTorqueOfInertia", value);
    }

    public bool? KtCharacteristic
    {
      get
      {
        // Checks for the attribute first so a missing kTCharacteristic gives null; the attribute
        // name starts with a lower-case k.
        return this.element.Attribute((XName) "kTCharacteristic") == null ? new bool?() : new bool?(this.element.GetAttributeValue<bool>((XName) "kTCharacteristic"));
      }
      // Assigning null removes the attribute, since XElement.SetAttributeValue removes an
      // attribute when given null.
      set => this.element.SetAttributeValue((XName) "kTCharacteristic", value);
    }

    public Limit Limit
    {
      get
      {
        if (this.limit != null)
          return this.limit;
        XElement xelement = this.element.Element((XName) "Limit");
        if (xelement == null)
          return null;
        // The child was found by the name Limit, so the Limit constructor's name check passes.
        this.limit = new Limit(xelement);
        return this.limit;
      }
      // Only replaces the cache; the XML keeps its old Limit child until ToXElement rebuilds the
      // children.
      set => this.limit = value;
    }

    public AdditionalBrake AdditionalBrake
    {
      get
      {
        if (this.additionalBrake != null)
          return this.additionalBrake;
        XElement xelement = this.element.Element((XName) "AdditionalBrake");
        if (xelement == null)
          return null;
        this.additionalBrake = new AdditionalBrake(xelement);
        return this.additionalBrake;
      }
      // Only replaces the cache; the AdditionalBrake child in the XML is left as it is.
      set => this.additionalBrake = value;
    }

    public double MaximalEnergy
    {
      get => this.element.GetAttributeValue<double>((XName) "MaximalEnergy");
      set => this.element.SetAttributeValue((XName) "MaximalEnergy", value);
    }

    public Monitoring Monitoring
    {
      get
      {
        if (this.monitoring != null)
          return this.monitoring;
        XElement xelement = this.element.Element((XName) "Monitoring");
        if (xelement == null)
          return null;
        this.monitoring = new Monitoring(xelement);
        return this.monitoring;
      }
      // Only replaces the cache; the old Monitoring child stays in the XML until ToXElement runs.
      set => this.monitoring = value;
    }

    public string MotorFile
    {
      get => this.element.GetAttributeValue((XName) "MotorFile");
      set => this.element.SetAttributeValue((XName) "MotorFile", value);
    }

    public string ParameterFile => this.element.GetAttributeValue((XName) "ParameterFile");

    public double RampStopTime => this.element.GetAttributeValue<double>((XName) "RampStopTime");

    public double RampUpTimeUnderLoad => this.element.GetAttributeValue<double>((XName) "RampUpTimeUnderLoad");

    public double? ContinuousCurrent
    {
      get => this.element.GetAttributeValueOrNull<double>((XName) "ContinuousCurrent");
    }

    public double? RampStopTimeWithBrake
    {
      get => this.element.GetAttributeValueOrNull<double>((XName) "RampStopTimeWithBrake");
    }

    public double? SwbTrqFactor => this.element.GetAttributeValueOrNull<double>((XName) "SwbTrqFactor");

    public double? ContinuousCurrentTime
    {
      get => this.element.GetAttributeValueOrNull<double>((XName) "ContinuousCurrentTime");
    }

    public string ServoFile
    {
      get => this.element.GetAttributeValue((XName) "ServoFile");
      set => this.element.SetAttributeValue((XName) "ServoFile", value);
    }

    /// <summary>
    /// Rebuilds the child elements from the cached wrappers. Order matters: the sections are read
    /// before all children are removed, so a section that was never read is still found.
    /// Monitoring and Limit must be available before this call.
    /// </summary>
    public XElement ToXElement()
    {
      ExternalSensor externalSensor = this.ExternalSensor;
      Monitoring monitoring = this.Monitoring;
      Limit limit = this.Limit;
      // Removes child elements only; attributes and non-element nodes such as text stay.
      this.element.Elements().Remove<XElement>();
      // The children come out in the order ExternalSensor, Monitoring, Limit, with ExternalSensor
      // left out when absent.
      if (externalSensor != null)
        this.element.Add(externalSensor.ToXElement());
      this.element.Add(monitoring.ToXElement());
      this.element.Add(limit.ToXElement());
      return this.element;
    }

    /// <summary>
    /// Starts an empty ToolMotor element with no namespace; every section getter returns null until
    /// a setter assigns one.
    /// </summary>
    public ToolMotor() => this.element = new XElement((XName) "ToolMotor");

    /// <summary>
    /// Keeps the given element; its sections are wrapped only when first read.
    /// </summary>
    public ToolMotor(XElement element) => this.element = element;
  }
}
