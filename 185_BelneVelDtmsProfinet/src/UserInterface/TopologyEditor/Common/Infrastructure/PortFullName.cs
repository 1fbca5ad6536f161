/*
 * Parses a displayed port full name of the form "[station]:port-NNN", with an optional "-NNNNN"
 * suffix, into a validated station name and a port part. TryParse first checks the whole string
 * against the anchored pattern, so the two part extractors only run on well-formed text.
 */
using System.Text.RegularExpressions;
using BelneVel.Dtms.Profinet.Infrastructure;

namespace BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.Infrastructure
{
  public class PortFullName
  {
    private static readonly string UnicodePortFullNameConstraint =
                @"\[(.*?)\]" + ":port-" + @"(\d{3})" + @"(-\d{5})?";

    private static readonly Regex UnicodePortFullNameConstraintRegex = new Regex("^" + UnicodePortFullNameConstraint + "$", RegexOptions.Compiled);

    private PortFullName(string stationName, string port)
    {
      this.StationName = new ProfinetNameOfStation(stationName);

      this.Port = port;
    }

    public bool IsValid => StationName.ValidationResult.IsValid;

    public string Port { get; }

    public ProfinetNameOfStation StationName { get; }

    /// <summary>
    /// Returns the text inside the first bracket pair, matched lazily; with no brackets the failed
    /// match yields an empty string.
    /// </summary>
    public static string ParseStationNamePart(string displayPortFullName)
    {
      return Regex.Match(displayPortFullName, @"\[(.*?)\]").Groups[1].Value;
    }

    public static bool TryParse(string displayPortFullName, out PortFullName portFullName)
    {
      if (!UnicodePortFullNameConstraintRegex.Match(displayPortFullName).Success)
      {
        portFullName = null;
        return false;
      }

      var stationNamePart = ParseStationNamePart(displayPortFullName);
      var localPortPart = ParsePortPart(displayPortFullName);

      portFullName = new PortFullName(stationNamePart, localPortPart);
      return true;
    }

    /// <summary>
    /// Returns the whole "port-…" match including any suffix, for example "port-001-00002" from
    /// "[dev]:port-001-00002".
    /// </summary>
    private static string ParsePortPart(string displayPortFullName)
    {
      return Regex.Match(displayPortFullName, @"port-(\d{3})(-\d{5})?").Groups[0].Value;
    }
  }
}
