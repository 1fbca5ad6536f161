using System;
using System.ComponentModel;
using System.Windows;
using System.Xml.Serialization;
using Syritia.Components;
using BelneVel.Common.ApplicationServices.ViewManager;
using BelneVel.Common.Configuration;
using BelneVel.Common.LogicalDisplays;

namespace BelneVel.Common.ApplicationServices.FloatingDisplays.Implementation
{
  /// <summary>
  /// Represents the configuration of a floating display.
  /// </summary>
  [XmlRoot("FloatingDisplay")]
  public class FloatingDisplayConfig
    : SyritiaComponentConfigurationListItem
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="FloatingDisplayConfig"/> class.
    /// </summary>
    public FloatingDisplayConfig()
    {
    }

    /// <summary>  
    /// Gets or sets the <see cref="IFloatingDisplayManager"/>'s system name.  
    /// </summary>  
    [XmlAttribute("SystemName")]
    [Description("Language-independant system name of the floating display")]
    public string SystemName
    {
      get { return systemName; } set { systemName = value; }
    }

    /// <summary>  
    /// Gets or sets the alignment of the <see cref="IFloatingDisplayManager"/>.  
    /// </summary>  
    [XmlAttribute("Alignment")]
    [Description("Alignment relative to the content area")]
    public string Alignment
    {
      get { return alignment; } set { alignment = value; displayParameters = null; }
    }

    /// <summary>  
    /// Gets or sets the <see cref="Point"/> where the <see cref="IFloatingDisplayManager"/> is fixed at.  
    /// </summary>  
    [XmlAttribute("FixedPosition")]
    [Description("Fixed position of the display in the form \"x, y\"")]
    public string FixedPosition
    {
      get { return fixedPosition; }
      set
      {
        // Changing any placement string drops the cached parameters, so the next read of
        // DisplayParameters parses the placement again and re-checks for conflicting options.
        fixedPosition = value; displayParameters = null;
      }
    }

    /// <summary>  
    /// Gets or sets the <see cref="Rect"/> where the <see cref="IFloatingDisplayManager"/> should be placed close to.  
    /// </summary>  
    [XmlAttribute("CloseToArea")]
    [Description("Area where the display should be placed close to in the form \"x, y, w, h\"")]
    public string CloseToArea
    {
      get { return closeToArea; }
      set { closeToArea = value; displayParameters = null; }
    }

    /// <summary>  
    /// Gets or sets the logical <see cref="IDisplay"/> name where the <see cref="IFloatingDisplayManager"/> should be placed close to.  
    /// </summary>  
    [XmlAttribute("CloseToDisplay")]
    [Description("A display name where the floating display should be placed close to")]
    public string CloseToDisplay
    {
      get { return closeToDisplay; }
      set { closeToDisplay = value; displayParameters = null; }
    }

    /// <summary>  
    /// Gets or sets the <see cref="IDisplayProvider"/> for the <see cref="IDisplay"/> where the <see cref="IFloatingDisplayManager"/> should be placed close to.  
    /// </summary>  
    [XmlAttribute("DisplayProvider")]
    [Description("The provier of \"CloseToDisplay\" if not on the main display provider")]
    public string CloseToDisplayProvider
    {
      get { return closeToDisplayProvider; }
      set { closeToDisplayProvider = value; displayParameters = null; }
    }

    /// <summary>  
    /// Gets or sets the <see cref="IView"/> where the <see cref="IFloatingDisplayManager"/> should be placed close to.  
    /// </summary>  
    [XmlAttribute("CloseToView")]
    [Description("A view name where the floating display should be placed close to")]
    public string CloseToViewName
    {
      get { return closeToViewName; }
      set { closeToViewName = value; displayParameters = null; }
    }

    /// <summary>  
    /// The <see cref="IView"/>'s <see cref="IViewRegion"/> where the <see cref="IFloatingDisplayManager"/> should be placed close to.  
    /// If no region is set, the whole <see cref="IView"/> area is used.  
    /// </summary>  
    [XmlAttribute("ViewRegion")]
    [Description("A region within a view where the floating display should be placed close to")]
    public string CloseToViewRegionId
    {
      get { return closeToViewRegionId; }
      set { closeToViewRegionId = value; displayParameters = null; }
    }

    /// <summary>  
    /// Gets or sets the <see cref="TimeSpan"/> that sets whether the <see cref="IFloatingDisplayManager"/> should be closed.  
    /// </summary>  
    [XmlAttribute("AutoClose")]
    [Description("The timespan to close the floating display")]
    public string AutoCloseDelayString
    {
      get { return autoCloseDelayString; }
      // Zero marks the delay as not yet parsed, so the next read of AutoCloseDelay parses the new
      // string.
      set { autoCloseDelayString = value; autoCloseDelay = TimeSpan.Zero; }
    }

    /// <summary>  
    /// Gets whether the <see cref="IFloatingDisplayManager"/> should automatically closed after a defined <see cref="TimeSpan"/>.
    /// </summary>  
    [XmlIgnore]
    public bool IsAutoClose
    {
      // This depends only on the string being non-empty, not on whether it parses as a time span.
      get { return !string.IsNullOrEmpty(autoCloseDelayString); }
    }

    [XmlIgnore]
    public FloatingDisplayParameters DisplayParameters
    {
      // Parsing is lazy and cached until a placement setter clears it. If parsing throws, nothing
      // is cached and the next read parses again.
      get
      {
        if (displayParameters == null)
        {
          displayParameters = ParseDisplayParameters();
        }
        return displayParameters;
      }
    }

    /// <summary>  
    /// Gets the delay <see cref="TimeSpan"/> to close the <see cref="IFloatingDisplayManager"/> if it should be closed automatically.  
    /// </summary>  
    [XmlIgnore]
    public TimeSpan AutoCloseDelay
    {
      get
      {
        // Zero doubles as "not parsed yet", so a string that parses to zero is parsed again on
        // every read, with the same result. Example: "00:00:05" gives a delay of 5 seconds.
        if (IsAutoClose && autoCloseDelay == TimeSpan.Zero)
        {
          try
          {
            autoCloseDelay = TimeSpan.Parse(autoCloseDelayString);
          }
          catch (FormatException e)
          {
            ConfigurationHelpers.ThrowConfigurationError(this, "AutoCloseDelay", "Invalid time format.", e);
          }
        }
        return autoCloseDelay;
      }
    }

    /// <inheritdoc/>  
    public override void Validate()
    {
      // The base checks run first, then the plain string checks, and only then the reads that
      // force parsing.
      base.Validate();

      ConfigurationHelpers.CheckStringProperty(this, "SystemName");
      ConfigurationHelpers.CheckOptionalStringProperty(this, "Alignment");
      ConfigurationHelpers.CheckOptionalStringProperty(this, "FixedPosition");
      ConfigurationHelpers.CheckOptionalStringProperty(this, "CloseToArea");
      ConfigurationHelpers.CheckOptionalStringProperty(this, "CloseToDisplay");
      ConfigurationHelpers.CheckOptionalStringProperty(this, "CloseToDisplayProvider");
      ConfigurationHelpers.CheckOptionalStringProperty(this, "AutoCloseDelayString");
      ConfigurationHelpers.CheckOptionalStringProperty(this, "CloseToViewName");
      ConfigurationHelpers.CheckOptionalStringProperty(this, "CloseToViewRegionId");

      // Reading these properties triggers the lazy parsing, so bad time formats and conflicting
      // placement options surface during validation rather than on first use.
      ConfigurationHelpers.CheckAccessProperty(this, "AutoCloseDelay");
      ConfigurationHelpers.CheckPropertyNotNull(this, "DisplayParameters");

      // IsValid is set only after every check above has run.
      this.IsValid = true;
    }


    /// <summary>
    /// The first non-empty option wins, in this order: FixedPosition, CloseToArea, CloseToDisplay,
    /// CloseToViewName, Alignment. Each branch rejects the options that cannot be combined with it.
    /// CloseToDisplayProvider is accepted only with CloseToDisplay, and CloseToViewRegionId only
    /// with CloseToViewName. If none of the five is set, including when only a provider or a region
    /// is given, default parameters are returned.
    /// </summary>
    private FloatingDisplayParameters ParseDisplayParameters()
    {
      FloatingDisplayParameters parameters = new FloatingDisplayParameters();
      if (!string.IsNullOrEmpty(this.fixedPosition))
      {
        CheckPropertyMissing(this.alignment, "Alignment", "FixedPosition");
        CheckPropertyMissing(this.closeToArea, "CloseToArea", "FixedPosition");
        CheckPropertyMissing(this.closeToDisplay, "CloseToDisplay", "FixedPosition");
        CheckPropertyMissing(this.closeToDisplayProvider, "CloseToDisplayProvider", "FixedPosition");
        CheckPropertyMissing(this.closeToViewName, "CloseToViewName", "FixedPosition");
        CheckPropertyMissing(this.closeToViewRegionId, "CloseToViewRegionId", "FixedPosition");

        // Example: "10, 20" gives the point X 10, Y 20.
        PointConverter converter = new PointConverter();
        try
        {
          Point p = (Point)converter.ConvertFromString(this.fixedPosition);
          parameters.SetPositionFixed(p, false);
        }
        catch (Exception e)
        {
          // The converter can fail with several exception types, so every failure is reported as a
          // configuration error.
          ConfigurationHelpers.ThrowConfigurationError(this, "FixedPosition", "Invalid format for point coordinates.", e);
        }
      }
      else if (!string.IsNullOrEmpty(this.closeToArea))
      {
        CheckPropertyMissing(this.alignment, "Alignment", "CloseToArea");
        CheckPropertyMissing(this.fixedPosition, "FixedPosition", "CloseToArea");
        CheckPropertyMissing(this.closeToDisplay, "CloseToDisplay", "CloseToArea");
        CheckPropertyMissing(this.closeToDisplayProvider, "CloseToDisplayProvider", "CloseToArea");
        CheckPropertyMissing(this.closeToViewName, "CloseToViewName", "CloseToArea");
        CheckPropertyMissing(this.closeToViewRegionId, "CloseToViewRegionId", "CloseToArea");

        // Example: "0, 0, 200, 100" gives a rectangle at 0,0 that is 200 wide and 100 high.
        RectConverter converter = new RectConverter();
        try
        {
          Rect r = (Rect)converter.ConvertFromString(this.closeToArea);
          parameters.SetPositionCloseToArea(r, false);
        }
        catch (Exception e)
        {
          ConfigurationHelpers.ThrowConfigurationError(this, "CloseToAreaString", "Invalid format for rectangle coordinates.", e);
        }
      }
      else if (!string.IsNullOrEmpty(this.closeToDisplay))
      {
        CheckPropertyMissing(this.alignment, "Alignment", "CloseToDisplay");
        CheckPropertyMissing(this.fixedPosition, "FixedPosition", "CloseToDisplay");
        CheckPropertyMissing(this.closeToArea, "CloseToArea", "CloseToDisplay");
        CheckPropertyMissing(this.closeToViewName, "CloseToViewName", "CloseToDisplay");
        CheckPropertyMissing(this.closeToViewRegionId, "CloseToViewRegionId", "CloseToDisplay");

        // a valid check of CloseToDisplay and DisplayProvider must be wait until all floating displays are created 
        // otherwise a exception is thrown because the closeToDisplay could not validated for isValid.  
        DisplaySource displaySource = new DisplaySource(this.closeToDisplay, this.closeToDisplayProvider);
        // Name and provider are stored as given. Whether the display exists is not checked here.
        parameters.SetPositionCloseToDisplay(displaySource);
      }
      else if (!string.IsNullOrEmpty(this.closeToViewName))
      {
        CheckPropertyMissing(this.alignment, "Alignment", "CloseToViewName");
        CheckPropertyMissing(this.fixedPosition, "FixedPosition", "CloseToViewName");
        CheckPropertyMissing(this.closeToArea, "CloseToArea", "CloseToViewName");
        CheckPropertyMissing(this.closeToDisplay, "CloseToDisplay", "CloseToViewName");
        CheckPropertyMissing(this.closeToDisplayProvider, "CloseToDisplayProvider", "CloseToViewName");

        // Without a region the "All" region is used, which stands for the whole view area.
        string viewRegion = !String.IsNullOrEmpty(this.closeToViewRegionId) ? this.closeToViewRegionId : "All";
        parameters.SetPositionCloseToViewRegion(this.closeToViewName, viewRegion);
      }
      else if (!string.IsNullOrEmpty(this.alignment))
      {
        CheckPropertyMissing(this.fixedPosition, "FixedPosition", "Alignment");
        CheckPropertyMissing(this.closeToArea, "CloseToArea", "Alignment");
        CheckPropertyMissing(this.closeToDisplay, "CloseToDisplay", "Alignment");
        CheckPropertyMissing(this.closeToDisplayProvider, "CloseToDisplayProvider", "Alignment");
        CheckPropertyMissing(this.closeToViewName, "CloseToViewName", "Alignment");
        CheckPropertyMissing(this.closeToViewRegionId, "CloseToViewRegionId", "Alignment");

        // The parameters' current alignment is the starting value and is replaced only if parsing
        // succeeds.
        FloatingDisplayAlignment alignment = parameters.Alignment;
        try
        {
          // Parsed as a flags enum, so the text may combine several alignment values.
          alignment = ConfigurationHelpers.ParseFlags<FloatingDisplayAlignment>(this.alignment);
        }
        catch (ArgumentException e)
        {
          ConfigurationHelpers.ThrowConfigurationError(this, "Alignment", "Invalid alignment value", e);
        }
        parameters.SetPositionAligned(alignment);
      }
      return parameters;
    }

    private void CheckPropertyMissing(string valueToMiss, string propertyName, string excludingPropertyName)
    {
      // Null and empty both count as "not set", so an empty attribute never causes a conflict.
      if (!string.IsNullOrEmpty(valueToMiss))
      {
        ConfigurationHelpers.ThrowConfigurationError(
          this,
          propertyName,
          string.Format("If \"{0}\" is set, \"{1}\" cannot be set at the same time.", propertyName, excludingPropertyName));
      }
    }

    private string systemName;
    private string alignment;
    private string fixedPosition;
    private string closeToArea;
    private string closeToDisplay;
    private string closeToDisplayProvider;
    private string autoCloseDelayString;
    private string closeToViewName;
    private string closeToViewRegionId;

    /// <summary>
    /// Null means the placement must be parsed on the next read of DisplayParameters.
    /// </summary>
    private FloatingDisplayParameters displayParameters;
    /// <summary>
    /// Zero means the delay has not been parsed yet.
    /// </summary>
    private TimeSpan autoCloseDelay = TimeSpan.Zero;
  }
}
