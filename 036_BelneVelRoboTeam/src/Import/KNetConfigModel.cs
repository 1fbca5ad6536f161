/*
 * Reads the shared-memory IP addresses for the VxWorks and Windows sides out of the KNet config
 * text with regular expressions. Each lookup returns an empty string when its key is absent.
 */
using System;
using System.Text.RegularExpressions;

namespace BelneVel.RoboTeam.Import
{
  public class KNetConfigModel : Interfaces.IKNetConfigModel
  {
    private readonly string content;

    public KNetConfigModel(string content)
    {
      this.content = content;
    }

    private string Content { get { return content; } }

    public string GetSharedMemoryVxWinAddress()
    {
      // ex. "VXWORKS" = "192.168.111.11",
      Regex x = new Regex("\"VXWORKS\" = (?<IP>\".*\")");

      if (!x.IsMatch(Content))
        return String.Empty;

      return x.Match(Content).Groups["IP"].Value.Trim('"');
    }

    public string GetSharedMemoryWindowsAddress()
    {
      // ex. "WINDOWS" = "192.168.111.11",
      Regex x = new Regex("\"WINDOWS\" = (?<IP>\".*\")");

      if (!x.IsMatch(Content))
        return String.Empty;

      return x.Match(Content).Groups["IP"].Value.Trim('"');
    }
  }
}
