/*
 * Parses dry-run rules from parameter definition lines into a table mapping an operand key
 * (shortcut plus index) to a list of commands, then looks commands up for a concrete parameter
 * value. SetDryRunRules fills the table and tells the owning parameter it has dry-run rules.
 * GetCommandWithValue reads the table, falling back from the exact value to a shortcut wildcard
 * and then to a global wildcard. DryRunCommand keeps its own comma-split command list.
 */
namespace BelneVel.VWCodeGenerator.Vv_user
{
  using System.Collections.Generic;
  using System.Linq;
  using System.Text.RegularExpressions;
  using BelneVel.VWUser;

  public class DryRunParameter
  {
    /// <summary>
    /// Matches lines like "dryrun E12 = a, b": the keyword, an optional shortcut, an optional
    /// signed number or star index, then everything after '=' up to a semicolon as the command
    /// text.
    /// </summary>
    private static Regex dryRunRegex = new Regex(
            @"^\s*dryrun\s*((?<shortcut>(\*|(num|i|bin|binin|t|ana|anain|p)|" +
                                                 @"(!{0,1}(E|A|M|F|T|S)|(EIN|AUS)))){0,1}(?<index>(-){0,1}(\d*|(\*n*))))\s*=\s*(?<Commands>[^;]*)",
            RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);

    /// <summary>
    /// Same shortcut and index prefix without the keyword, used to split a concrete value such as
    /// "E12" into shortcut "E" and index "12".
    /// </summary>
    private static Regex parValueRunRegex = new Regex(
            @"^\s*((?<shortcut>(\*|(num|i|bin|binin|t|ana|anain|p)|(!{0,1}(E|A|M|F|T|S)|(EIN|AUS)))){0,1}(?<index>(-){0,1}(\d*|(\*n*))))",
            RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);

    public DryRunParameter(Parameter parentParameter)
    {
      this.ParentParameter = parentParameter;
      this.DryRuncommands = new Dictionary<string, List<string>>();
    }

    public Parameter ParentParameter { get; private set; }

    public Dictionary<string, List<string>> DryRuncommands { get; private set; }

    /// <summary>
    /// Lookup order is exact key, then shortcut plus "*", then "*", else null. Example: for "E12"
    /// with only "E*" stored, the exact test fails, the prefix regex yields "E", and the "E*" list
    /// is returned.
    /// </summary>
    public List<string> GetCommandWithValue(string currentParValue)
    {
      if (this.DryRuncommands.Keys.Contains(currentParValue))
      {
        return this.DryRuncommands[currentParValue];
      }
      else
      {
        var parValue = parValueRunRegex.Match(currentParValue);

        var shortCut = parValue.Groups["shortcut"].Value;
        var index = parValue.Groups["index"].Value;

        if (this.DryRuncommands.Keys.Contains(shortCut + "*"))
        {
          return this.DryRuncommands[shortCut + "*"];
        }
        else
        {
          if (this.DryRuncommands.Keys.Contains("*"))
          {
            return this.DryRuncommands["*"];
          }
          else
          {
            return null;
          }
        }
      }
    }

    public bool HasCommands
    {
      get { return this.DryRuncommands.Count > 0; }
    }

    public bool SetDryRunRules(string paramLine)
    {
      var match = dryRunRegex.Match(paramLine);
      var sh = match.Groups["shortcut"].Value;
      string ind;
      // EIN and AUS carry no index, so their key is the bare shortcut.
      if (sh == "EIN" || sh == "AUS")
      {
        ind = string.Empty;
      }
      else
      {
        ind = match.Groups["index"].Value;
      }

      // A "num" shortcut is stored with an empty prefix, so "num5" and "5" both give the key "5".
      if (sh.ToLower() == "num")
      {
        sh = string.Empty;
      }

      if (match.Groups["neg"].Success)
      {
        sh = "!" + match.Groups["shortcut"].Value;
      }

      var commands = match.Groups["Commands"].Value;

      // An unmatched line or one with no command text returns false and changes nothing.
      if (string.IsNullOrEmpty(commands) == false)
      {
        var val = sh + ind;

        foreach (var cmd in commands.Split(new char[]
        {
          ','
        }, System.StringSplitOptions.RemoveEmptyEntries))
        {
          // Only the first line for a key is stored; later lines for the same key are ignored but
          // still return true. Spaces are stripped, so "a, b" becomes the two entries "a" and "b".
          if (match.Groups["Commands"].Success && !this.DryRuncommands.ContainsKey(val))
          {
            List<string> commList = new List<string>(match.Groups["Commands"].Value.Replace(" ", string.Empty).Split(new char[]
                {
                    ','
                }, System.StringSplitOptions.RemoveEmptyEntries));

            this.DryRuncommands.Add(val, commList);

            this.ParentParameter.SetDryRun();
          }
        }

        return true;
      }

      return false;
    }
  }

  public class DryRunCommand
  {
    private List<string> command;

    public DryRunCommand()
    {
      this.command = new List<string>();
      this.Commands = new List<string>();
    }

    public string ShortCut { get; private set; }

    public string Index { get; private set; }

    public List<string> Commands { get; private set; }

    /// <summary>
    /// Appends the non-empty comma-separated entries, so repeated calls accumulate.
    /// </summary>
    public void SetCommands(string left, string commands)
    {
      var comArr = commands.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);

      this.Commands.AddRange(comArr);
    }
  }
}
