/*
 * Fills string properties from the named groups of one of two case-insensitive compiled regexes:
 * one for a bare parameter line, one for a fold line that carries the same parameter text after a
 * statement header. Each *AndConvert method matches its input, copies every group through
 * SetParams, then calls UpdateParams. UpdateParams reorders the parameters only when no call
 * number was captured. The constructor copies an existing Match and does not convert it.
 */
namespace BRAVIDOR.KRC.VW.Design {
    using System;
    using System.Text.RegularExpressions;

    public class UserCallParams
    {
		/// <summary>
		/// The CN call number is optional, and so are P8, the P9/P10 pair and P11; an absent group
		/// leaves its property empty. Greedy .* groups stop at the next Pn marker by backtracking,
		/// so their captures can keep trailing blanks that GetMatchResult trims.
		/// </summary>
		private static readonly Regex paramsRegEx= new Regex(@"\s*%P\s*2:\s*(((?<KRLFuncCall>.*)\s+CN\s*=\s*(?<CallNr>.*))|((?<KRLFuncCall>.*)))P1\s*=\s*" +
			@"(?<Parameter1>.*)P2\s*=\s*(?<Parameter2>.*)P3\s*=\s*(?<Parameter3>.*)P4\s*=\s*(?<Parameter4>.*)P5\s*=\s*(?<Parameter5>.*)P6" +
			@"\s*=\s*(?<Parameter6>.*)P7\s*=\s*(?<Parameter7>\S*[^,])(\s+P8\s*=\s*(?<Parameter8>\w*))?(\s+P9\s*=\s*(?<Parameter9>\w*)\s+" +
			@"P10\s*=\s*(?<Parameter10>\S*[^,]))?(\s+P11\s*=\s*(?<Parameter11>.*[^,]))?,\s*3:\s*USER\s*", 
			RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace | RegexOptions.IgnoreCase);

		/// <summary>
		/// Same parameter grammar as paramsRegEx, preceded by a FOLD header whose text up to the
		/// first semicolon becomes the Statement group.
		/// </summary>
		private static readonly Regex foldRegEx = new Regex(
			@"(?<Fold>FOLD)\s+(\d+:\s*)?(?<Statement>([^;]*));(?<TPVW>(\s*%\{\w+\}\s*%MKUKATPVW))(.*)%CVW_SPS\s*" +
			@"%VUSER\s*%P\s*2:\s*(((?<KRLFuncCall>.*)\s+CN\s*=\s*(?<CallNr>.*))|((?<KRLFuncCall>.*)))" +
			@"P1\s*=\s*(?<Parameter1>.*)P2\s*=\s*(?<Parameter2>.*)" +
			@"P3\s*=\s*(?<Parameter3>.*)P4\s*=\s*(?<Parameter4>.*)P5\s*=\s*(?<Parameter5>.*)P6\s*=\s*(?<Parameter6>.*)" +
			@"P7\s*=\s*(?<Parameter7>\S*[^,])(\s+P8\s*=\s*(?<Parameter8>\w*))?(\s+P9\s*=\s*(?<Parameter9>\w*)" +
			@"\s+P10\s*=\s*(?<Parameter10>\S*[^,]))?(\s+P11\s*=\s*(?<Parameter11>.*[^,]))?,\s*3:\s*USER\s*",
			RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace | RegexOptions.IgnoreCase);

		/// <summary>
		/// A null match leaves every property null, so NeedsUpgrade reports true.
		/// </summary>
		public UserCallParams(Match match)
        {

	        if (match == null)
	        {
		        return;
	        }

	        SetParams(match);
		}

		/// <summary>
		/// Yields a trimmed capture, or an empty string when the group took no part in the match or
		/// the name does not exist in the regex.
		/// </summary>
		private string GetMatchResult(Match matches, string groupName)
		{
			return matches.Groups[groupName].Length > 0 ? matches.Groups[groupName].Value.Trim() : String.Empty;
		}

		public bool NeedsUpgrade { get { return String.IsNullOrEmpty(FunctionNumber)  ; } }

		public void SetParamsAndConvert(string paramsLine)
        {
			var match = paramsRegEx.Match(paramsLine);
			SetParams(match);
		    UpdateParams();
		}

	    public void SetFoldAndConvert(string foldLine)
	    {
	        var match = foldRegEx.Match(foldLine);
	        SetParams(match);
	        UpdateParams();
	    }

		private void SetParams(Match matches)
		{
			// Statement and KrlFuncCall keep their raw, untrimmed text. paramsRegEx has no
			// Statement group, so a parameter line gives an empty Statement. A failed match sets
			// every property to an empty string.
			Statement = matches.Groups["Statement"].Value;
			KrlFuncCall = matches.Groups["KRLFuncCall"].Value;
			FunctionNumber = GetMatchResult(matches, "CallNr");
			Parameter1 = GetMatchResult(matches, "Parameter1");
			Parameter2 = GetMatchResult(matches, "Parameter2");
			Parameter3 = GetMatchResult(matches, "Parameter3");
			Parameter4 = GetMatchResult(matches, "Parameter4");
			Parameter5 = GetMatchResult(matches, "Parameter5");
			Parameter6 = GetMatchResult(matches, "Parameter6");
			Parameter7 = GetMatchResult(matches, "Parameter7");
			Parameter8 = GetMatchResult(matches, "Parameter8");
			Parameter9 = GetMatchResult(matches, "Parameter9");
			Parameter10 = GetMatchResult(matches, "Parameter10");
			Parameter11 = GetMatchResult(matches, "Parameter11");
		}

	    /// <summary>
	    /// Returns at once when a call number exists, so a second call changes nothing. Otherwise
	    /// it fills the empty optional parameters and rotates them: with P7="A" and P8–P11 empty,
	    /// the result is FunctionNumber="101", P7="0", P8="0", P9="0", P10="A", P11 empty.
	    /// </summary>
	    public void UpdateParams()
	    {
			if (!NeedsUpgrade)
			{
				return;
			}

			if (String.IsNullOrEmpty(Parameter8))
			{
				Parameter8 = "101";
            }
			if (String.IsNullOrEmpty(Parameter9))
			{
				Parameter9 = "0";
			}
			if (String.IsNullOrEmpty(Parameter10))
			{
				Parameter10 = "0";
			}
			if (String.IsNullOrEmpty(Parameter11))
			{
				Parameter11 = "0";
			}
			// Parameter7 is saved first because the next steps overwrite it before its value
			// reaches Parameter10.
			var tmp = Parameter7;
			FunctionNumber = Parameter8;
			Parameter7 = Parameter9;
			Parameter8 = Parameter10;
			Parameter9 = Parameter11;
			Parameter10 = tmp;
			Parameter11 = String.Empty;
		}

		public string Statement { get; private set; }
		public string KrlFuncCall { get; private set; }
		public string FunctionNumber { get; private set; }
		public string Parameter1 { get; private set; }
		public string Parameter2 { get; private set; }
		public string Parameter3 { get; private set; }
		public string Parameter4 { get; private set; }
		public string Parameter5 { get; private set; }
		public string Parameter6 { get; private set; }
		public string Parameter7 { get; private set; }
		public string Parameter8 { get; private set; }
		public string Parameter9 { get; private set; }
		public string Parameter10 { get; private set; }
		public string Parameter11 { get; private set; }

    }

}
