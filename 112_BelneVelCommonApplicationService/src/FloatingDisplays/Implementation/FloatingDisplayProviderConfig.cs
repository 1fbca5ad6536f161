/*
 * Holds the provider-wide floating display settings read from XML attributes: two margins kept as
 * strings and a click dead zone in milliseconds. The margins are converted to Thickness values on
 * first read, using WPF's ThicknessConverter with the invariant culture, and the dead zone is
 * exposed as a TimeSpan.
 */
using System;
using System.Windows;
using System.Xml.Serialization;

using Syritia.Components;
using BelneVel.Common.ApplicationServices;
using BelneVel.Common.Configuration;

namespace BelneVel.Common.ApplicationServices.FloatingDisplays.Implementation
{
  public class FloatingDisplayProviderConfig : SyritiaComponentConfiguration
  {
    [XmlAttribute("PlaceMargin")]
    public string PlaceMarginString
    {
      get { return placeMarginString; }
      set { placeMarginString = value; }
    }

    [XmlAttribute("CheckMargin")]
    public string CheckMarginString
    {
      get { return checkMarginString; }
      set { checkMarginString = value; }
    }

    [XmlAttribute("CloseByClickDeadZone")]
    public int CloseByClickDeadZoneMs
    {
      get { return closeByClickDeadZoneMs; }
      set { closeByClickDeadZoneMs = value; }
    }

    [XmlIgnore]
    public Thickness PlaceMargin
    {
      get 
      {
        // Reading either margin parses both strings at once; the results are cached until the
        // object is discarded, so later changes to the strings are not picked up.
        if (!parsed)
        {
          Parse();
        }
        return placeMargin;
      }
    }

    [XmlIgnore]
    public Thickness CheckMargin
    {
      get
      {
        if (!parsed)
        {
          Parse();
        }
        return checkMargin;
      }
    }

    [XmlIgnore]
    public TimeSpan CloseByClickDeadZone
    {
      get { return TimeSpan.FromMilliseconds(closeByClickDeadZoneMs); }
    }

    private void Parse()
    {
      ThicknessConverter t = new ThicknessConverter();
      // Either string that cannot be converted makes ConvertFromInvariantString throw, and parsed
      // stays false.
      placeMargin = (Thickness)t.ConvertFromInvariantString(placeMarginString);
      checkMargin = (Thickness)t.ConvertFromInvariantString(checkMarginString);
      parsed = true;
    }

    public override void Validate()
    {
      base.Validate();

      // Both margin strings are checked, and both parsed margin properties are accessed during
      // validation.
      ConfigurationHelpers.CheckStringProperty(this, "PlaceMarginString");
      ConfigurationHelpers.CheckStringProperty(this, "CheckMarginString");

      ConfigurationHelpers.CheckAccessProperty(this, "PlaceMargin");
      ConfigurationHelpers.CheckAccessProperty(this, "CheckMargin");

      // The dead zone must be between 0 and 10000 ms; 0 lets the very first outside click close
      // the popup.
      ConfigurationHelpers.CheckPropertyMinMax(this, "CloseByClickDeadZoneMs", 0, 10000);
    }

    /// <summary>
    /// Used when the attribute is absent, for example 200 ms becomes
    /// TimeSpan.FromMilliseconds(200).
    /// </summary>
    private const int defaultCloseByClickDeadZoneMs = 200;

    private string placeMarginString = string.Empty;
    private string checkMarginString = string.Empty;
    private bool parsed;
    private Thickness placeMargin;
    private Thickness checkMargin;
    private int closeByClickDeadZoneMs = defaultCloseByClickDeadZoneMs;
  }
}
