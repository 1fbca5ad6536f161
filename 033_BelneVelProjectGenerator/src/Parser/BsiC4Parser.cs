/*
 * Reads semicolon-separated C4 BSI lines for a parser base class. ParseHeaderLine fills fields of
 * result.Header from recognized name;value lines until a line starting with End_of_header.
 * ParseComponentLine turns a qualifying parts line into a PartsListItem or returns null.
 */
using System;
using System.Text.RegularExpressions;

namespace BelneVel.ProjectGenerator.Parser
{
  public class BsiC4Parser : BsiParserBase
  {
    /// <summary>
    /// Whitespace and line breaks inside the pattern are ignored. A line needs Name;Value; then an
    /// optional Description; and at least one more semicolon up to the end. "Zulassung;X;;" matches
    /// with no description, "Robotermechanik;12;abc;;" captures abc, and "Zulassung;X;" does not
    /// match. Fields are not trimmed.
    /// </summary>
    private static readonly Regex HeaderBsiLine =
      new Regex(@"^
                                                         (?<Name>[^;]+);  
                                                         (?<Value>[^;]+);
                                                         (?:(?<Description>[^;]+);)?
                                                         ;+  $",
        RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace |
        RegexOptions.CultureInvariant);

    /// <summary>
    /// Only lines whose fourth field is 1.000, after optional whitespace, match; e.g.
    /// "1234.10;98765;Cable;1.000;ST" gives Id 1234.10. The unnamed group captures nothing under
    /// ExplicitCapture.
    /// </summary>
    private static readonly Regex ValidBsiLine =
      new Regex(@"^
                                                         (?<Id>\d{4}\.\d+);
                                                         (?<ArticleNumber>\d+);
                                                         (?<Description>[^;]+);
                                                         \s*(1\.000;)
                                                         .*
                                                         $",
        RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);

    /// <summary>
    /// Returns null for any line the pattern rejects, including header and blank lines.
    /// </summary>
    public override PartsListItem ParseComponentLine(string line)
    {
      PartsListItem result = null;
      var match = ValidBsiLine.Match(line);
      if (match.Success)
      {
        result = new PartsListItem
        {
          Id = match.Groups["Id"].Value,
          ArticleNumber = match.Groups["ArticleNumber"].Value,
          Description = match.Groups["Description"].Value
        };
      }

      return result;
    }

    /// <summary>
    /// Returns true only for the End_of_header line. Every other line returns false whether or not
    /// it set a field, so the result marks the end of the header, not success.
    /// </summary>
    public override bool ParseHeaderLine(BsiParameter result, string line)
    {
      if (line.StartsWith("End_of_header", StringComparison.InvariantCultureIgnoreCase))
      {
        return true;
      }

      var match = HeaderBsiLine.Match(line);
      if (!match.Success)
      {
        return false;
      }

      // Names are NFC-normalized and lowercased invariantly, so case differences and a decomposed
      // ü still reach these cases; unknown names are ignored.
      switch (match.Groups["Name"].Value.Normalize().ToLowerInvariant())
      {
        case "konfigurierbares material":
          var materialNumber = match.Groups["Value"].Value;
          var userFriendlyName = GeneratorEnvironment.GetUserFriendlyName(materialNumber);
          // Falls back to the raw material number when GetUserFriendlyName returns null.
          result.Header.Product = userFriendlyName ?? materialNumber;
          break;
        case "zulassung":
          result.Header.Licence = match.Groups["Value"].Value;
          break;
        case "schrankart":
          result.Header.CabinetType = match.Groups["Value"].Value;
          break;
        case "aufsatzschrank":
          // Any value other than nein, compared case-insensitively, sets Attachment to true; the
          // value cannot be empty because the regex requires at least one character.
          result.Header.Attachment = !match.Groups["Value"].Value.Equals(
            "nein",
            StringComparison.InvariantCultureIgnoreCase);
          break;
        case "schaltplanlayout":
          result.Header.ConnectionScheme = match.Groups["Value"].Value;
          break;
        // Also accepts the name with U+FFFD in place of ü; U+FFFD is the replacement character a
        // decoder emits for bytes it cannot map.
        case "materialnummer f\uFFFDr pc":
        case "materialnummer für pc":
          result.Header.MaterialNumberOfPC = match.Groups["Value"].Value;
          break;
        case "robotermechanik":
          result.Header.RobotMechanicalVariantNumber = match.Groups["Value"].Value;
          // Without a description column the group is unset and this becomes an empty string.
          result.Header.RobotMechanicalVariantName = match.Groups["Description"].Value;
          break;
      }

      return false;
    }
  }
}
