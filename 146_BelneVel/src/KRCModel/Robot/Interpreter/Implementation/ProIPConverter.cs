/*
 * Parses the controller's text dumps of PRO_IP and PROG_INFO structures into
 * ProgramInformationMovement and ProgramInformation objects. It also maps program mode and state
 * literals to and from their enums. ParseProIp matches the whole structure with one regex, then
 * re-parses the captured CALL_STACK block with a second regex and lists the entries in reverse of
 * their text order. The regexes use IgnorePatternWhitespace, so spaces and line breaks inside the
 * pattern strings are ignored, and ExplicitCapture, so only named groups capture.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using BelneVel.KRCModel.Robot.Interpreter.Implementation;

namespace BelneVel.KRCModel.Robot.Interpreter.Implementation
{
	public sealed class ProIPConverter
	{
		/// <summary>
		/// Matches one ", SIxx {CALL_STACK: NAME[] "…", SNR n, INT_FLAG f}" entry. \x22 is a double
		/// quote, and a name is either up to 28 non-space characters ending in .src or .sub, or a
		/// single space.
		/// </summary>
		private const string CallstackItemPattern =
				" (, \\s* SI\\d{2} \\s* \\{CALL_STACK: \r\n" +
				"\t\t\t\t                     (?<CallerStackItem> \r\n" +
				"\t\t\t\t                             \\s* NAME\\[\\] \\s* \\x22 (?<Name> (\\S{1,28} \\.(src|sub)) | \\x20) \\x22 \\s*  \r\n" +
				"\t\t\t\t                           , \\s* SNR      \\s* (?<Snr> \\d*) \\s*\r\n" +
				"\t\t\t\t                           , \\s* INT_FLAG \\s* (?<Int_Flag> (0|1|TRUE|FALSE)) \\s*)\r\n" +
				"\t\t\t\t                  \\} \\s*\r\n" +
				"\t\t\t)";

		/// <summary>
		/// The optional parts are the NAME_C/SNR_C/NAME_C_TRL/SNR_C_TRL block, P_ARRIVED (one digit
		/// 0 to 4) and P_NAME. CallerStack captures all following CALL_STACK entries as one text
		/// without naming their fields.
		/// </summary>
		private const string ProIPFullPattern =
				"\\{PRO_IP:   \r\n" +
				"                 \\s* NAME\\[\\]       \\s* \\x22 (?<Name>       (\\S{1,28} \\.(src|sub)) | \\x20) \\x22 \\s*\r\n" +
				"               , \\s* SNR              \\s* (?<Snr> \\d*) \\s*  \r\n" +
				"              (, \\s* NAME_C\\[\\]  \\s* \\x22 (?<Name_C>     (\\S{1,28} \\.(src|sub)) | \\x20) \\x22 \\s* \r\n" +
				"               , \\s* SNR_C         \\s* (?<Snr_C> \\d*) \\s*  \r\n" +
				"               , \\s* NAME_C_TRL\\[\\] \\s* \\x22 (?<Name_C_Trl> (\\S{1,28} \\.(src|sub)) | \\x20) \\x22 \\s* \r\n" +
				"               , \\s* SNR_C_TRL  \\s* (?<Snr_C_Trl> \\d*) \\s*)?  \r\n" +
				"               , \\s* I_EXECUTED \\s* (?<I_Executed> (TRUE|FALSE)) \\s*\r\n" +
				"              (, \\s* P_ARRIVED    \\s* (?<P_Arrived> ([0-4])) \\s*)?  \r\n" +
				"              (, \\s* P_NAME \\[\\]    \\s* \\x22 (?<P_Name> \\S{1,24}) \\x22 \\s*)?        \r\n" +
				"              (?<CallerStack>(, \\s*   SI\\d{2} \\s* \\{CALL_STACK: \r\n" +
				"                                                   \\s* NAME\\[\\] \\s* \\x22 (\\S{1,28} \\.(src|sub) | \\x20) \\x22 \\s*  \r\n" +
				"\t                                              , \\s* SNR      \\s*       \\d* \\s*\r\n" +
				"\t                                              , \\s* INT_FLAG \\s*       (0|1|TRUE|FALSE) \\s* \\} \\s*  \r\n" +
				"                           )*\r\n" +
				"              )\r\n" +
				"         \\}";

		private const string ProgInfoPattern =
				"\\{PROG_INFO: \r\n" +
				"               \\s* SEL_NAME\\[\\]    \\s* \\x22 (?<SelName> (\\S{1,32} | \\x20)) \\x22 \\s*,\r\n" +
				"               \\s* P_STATE         \\s* (?<ProState> \\#P_(Active|Stop|Reset|End|Free)) \\s*,\r\n" +
				"               \\s* P_MODE          \\s* (?<ProMode> \\#(GO|BSTEP|MSTEP|ISTEP)) \\s*,\r\n" +
				"               \\s* PRO_IP_NAME\\[\\] \\s* \\x22 (?<ProIPName> (\\S{1,28} \\.(src|sub)) | \\x20) \\x22 \\s*,\r\n" +
				"               \\s* PRO_IP_SNR      \\s* (?<ProIPSnr> \\d*) \\s* \r\n" +
				"            \\}";

		private static readonly Regex progInfoRegex =
				new Regex(
						"\\{PROG_INFO: \r\n" +
						"               \\s* SEL_NAME\\[\\]    \\s* \\x22 (?<SelName> (\\S{1,32} | \\x20)) \\x22 \\s*,\r\n" +
						"               \\s* P_STATE         \\s* (?<ProState> \\#P_(Active|Stop|Reset|End|Free)) \\s*,\r\n" +
						"               \\s* P_MODE          \\s* (?<ProMode> \\#(GO|BSTEP|MSTEP|ISTEP)) \\s*,\r\n" +
						"               \\s* PRO_IP_NAME\\[\\] \\s* \\x22 (?<ProIPName> (\\S{1,28} \\.(src|sub)) | \\x20) \\x22 \\s*,\r\n" +
						"               \\s* PRO_IP_SNR      \\s* (?<ProIPSnr> \\d*) \\s* \r\n" +
						"            \\}",
						RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase |
						RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);

		private static readonly Regex callstackItemRegex =
				new Regex(CallstackItemPattern, RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase |
				                                RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);

		private static readonly Regex proIPFullPattern = new Regex(ProIPFullPattern,
				RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase |
				RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);

		public static ProgramInformationMovement ParseProIp(string input)
		{
			var proIpMatch = proIPFullPattern.Match(input);
			if (proIpMatch.Success)
			{
				// Snr is \d*, so it can match no digits, and then int.Parse throws
				// FormatException.
				var mainKrlLine = new KRLLinePragma(
						proIpMatch.Groups["Name"].Value,
						int.Parse(proIpMatch.Groups["Snr"].Value));

				// The optional block is all-or-nothing, so MoveLine and DryRunLine are either both
				// set or both null. PointName is the empty string when P_NAME is absent, and
				// bool.Parse accepts TRUE or FALSE in any case.
				var procIP = new ProgramInformationMovement(mainKrlLine)
				{
					MoveLine = proIpMatch.Groups["Name_C"].Success
							? new KRLLinePragma(
									proIpMatch.Groups["Name_C"].Value,
									int.Parse(proIpMatch.Groups["Snr_C"].Value))
							:
									null,
					DryRunLine = proIpMatch.Groups["Name_C_Trl"].Success
							? new KRLLinePragma(
									proIpMatch.Groups["Name_C_Trl"].Value,
									int.Parse(proIpMatch.Groups["Snr_C_Trl"].Value))
							:
									null,
					InstructionExecuted = bool.Parse(proIpMatch.Groups["I_Executed"].ToString()),
					PathState = ConvertPathStates(proIpMatch),
					PointName = proIpMatch.Groups["P_Name"].Value,
					CallerStack =
							GetCallstack(
									mainKrlLine, proIpMatch.Groups["CallerStack"].Value)
				};

				return procIP;
			}

			return new ProgramInformationMovement(new KRLLinePragma(string.Empty, 0));
		}

		public static ProgramInformation ParseProgInfo(string input)
		{
			var progInfoMatch = progInfoRegex.Match(input);

			if (!progInfoMatch.Success)
			{
				return null;
			}

			return new ProgramInformation(
					new KRLLinePragma(
							progInfoMatch.Groups["ProIPName"].Value,
							int.Parse(progInfoMatch.Groups["ProIPSnr"].Value)))
			{
				Mode = ConvertProMode(progInfoMatch.Groups["ProMode"].Value),
				State = ConvertProState(progInfoMatch.Groups["ProState"].Value),
				SelectedName = progInfoMatch.Groups["SelName"].Value
			};
		}

		/// <summary>
		/// Builds the final stack with the main line on top. Example: text with SI01 A.src 5 then
		/// SI02 B.src 10 parses to [B:10, A:5]. If the main line is C.src 20 and
		/// KRLLinePragma.Equals says it differs from B:10, the result is [C:20, B:10, A:5]. An
		/// empty stack yields just [C:20].
		/// </summary>
		private static CallerStackItem[] GetCallstack(KRLLinePragma mainLine, string callerStackText)
		{
			var stack = ParseCallerStack(callerStackText);

			if (stack != null && stack.Length != 0)
			{
				if (!mainLine.Equals(stack[0].LinePragma))
				{
					var newStack = new CallerStackItem[stack.Length + 1];
					newStack[0] = new CallerStackItem(true, false, mainLine);
					stack.CopyTo(newStack, 1);
					stack = newStack;
				}
			}
			else
			{
				stack = new CallerStackItem[] { new CallerStackItem(true, false, mainLine) };
			}

			return stack;
		}

		private static CallerStackItem[] ParseCallerStack(string input)
		{
			// With no entries the CallerStack group captured an empty string, so an empty array is
			// returned.
			if (input != string.Empty)
			{
				var matchCollection = callstackItemRegex.Matches(input);

				var stackItems = new CallerStackItem[matchCollection.Count];

				for (var i = 0; i < matchCollection.Count; i++)
				{
					// Matches are taken from last to first, so the entry written last in the text
					// becomes element 0.
					var match = matchCollection[matchCollection.Count - i - 1];

					// INT_FLAG counts as set for "TRUE" or "1"; any other captured text gives
					// false.
					bool interruptFlag = (match.Groups["Int_Flag"].Value == "TRUE") || (match.Groups["Int_Flag"].Value == "1");
					stackItems[i] = new CallerStackItem(
							true,
							interruptFlag,
							match.Groups["Name"].Value,
							int.Parse(match.Groups["Snr"].Value));
				}

				return stackItems;
			}

			return new CallerStackItem[0];
		}

		/// <summary>
		/// When the optional P_ARRIVED field is absent, the group text is empty and falls through
		/// to None.
		/// </summary>
		private static PathStates ConvertPathStates(Match proIPMatch)
		{
			switch (proIPMatch.Groups["P_Arrived"].ToString())
			{
			case "1":
			case "4":
				return PathStates.NotReached;
			case "0":
			case "2":
			case "3":
				return PathStates.Reached;
			default:
				return PathStates.None;
			}
		}

		/// <summary>
		/// The argument's ToString text is compared with the upper-case literals including the
		/// leading #, and anything else gives Unknown. A null argument throws
		/// NullReferenceException.
		/// </summary>
		public static ProModes ConvertProMode(object proMode)
		{
			switch (proMode.ToString())
			{
			case "#MSTEP":
				return ProModes.MStep;
			case "#ISTEP":
				return ProModes.IStep;
			case "#GO":
				return ProModes.Go;
			case "#BSTEP":
				return ProModes.BStep;
			default:
				return ProModes.Unknown;
			}
		}

		/// <summary>
		/// Inverse of the overload above for the four known modes. Unknown and any other value give
		/// "#UNKNOWN", which the other overload maps back to Unknown.
		/// </summary>
		public static string ConvertProMode(ProModes mode)
		{
			switch (mode)
			{
			case ProModes.BStep:
				return "#BSTEP";
			case ProModes.Go:
				return "#GO";
			case ProModes.IStep:
				return "#ISTEP";
			case ProModes.MStep:
				return "#MSTEP";
			default:
				return "#UNKNOWN";
			}
		}

		/// <summary>
		/// As with ConvertProMode, the text has to equal one of the upper-case literals exactly;
		/// otherwise the result is Unknown.
		/// </summary>
		public static ProStates ConvertProState(object strProState)
		{
			switch (strProState.ToString())
			{
			case "#P_FREE":
				return ProStates.Free;
			case "#P_STOP":
				return ProStates.Stop;
			case "#P_RESET":
				return ProStates.Reset;
			case "#P_ACTIVE":
				return ProStates.Active;
			case "#P_END":
				return ProStates.End;
			default:
				return ProStates.Unknown;
			}
		}
	}
}
