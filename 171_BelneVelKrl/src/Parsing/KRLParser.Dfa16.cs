/*
 * Holds the prediction tables for parser decision 16, which chooses the alternative of programStmt
 * to parse. The encoded strings are unpacked once per type, by the field initializers and the
 * static constructor, into static arrays. Each instance only points the base DFA fields at those
 * shared arrays, so all parser instances use one copy of the tables.
 */
using System;
using System.Collections.Generic;
using Antlr.Runtime;
using Antlr.Runtime.Tree;
using DictionaryEntry = System.Collections.DictionaryEntry;
using Stack = System.Collections.Stack;

namespace BelneVel.Krl.Parsing {
using System.Collections.Generic;

using System;
using System.Diagnostics;
using System.CodeDom.Compiler;

public partial class KrlParser : Parser {

	#region Lookahead/DFA classes
	private class DFA16 : DFA
	{
		private const string DFA16_eotS =
			"?\uFFFF";
		private const string DFA16_eofS =
			"?\uFFFF";
		private const string DFA16_minS =
			"";
		private const string DFA16_maxS =
			"";
		private const string DFA16_acceptS =
			"";
		private const string DFA16_specialS =
			"?\uFFFF}>";
		private static readonly string[] DFA16_transitionS =
		{
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"\u00017",
			"\u00018",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"\u00019",
			"\u0001:",
			"",
			"",
			"",
			"",
			"",
			""
	    };

		private static readonly short[] DFA16_eot = DFA.UnpackEncodedString(DFA16_eotS);
		private static readonly short[] DFA16_eof = DFA.UnpackEncodedString(DFA16_eofS);
		private static readonly char[] DFA16_min = DFA.UnpackEncodedStringToUnsignedChars(DFA16_minS);
		private static readonly char[] DFA16_max = DFA.UnpackEncodedStringToUnsignedChars(DFA16_maxS);
		private static readonly short[] DFA16_accept = DFA.UnpackEncodedString(DFA16_acceptS);
		private static readonly short[] DFA16_special = DFA.UnpackEncodedString(DFA16_specialS);
		/// <summary>
		/// Filled by the static constructor with one unpacked row per entry of DFA16_transitionS.
		/// </summary>
		private static readonly short[][] DFA16_transition;

		static DFA16()
		{
			// The number of states equals the number of encoded transition rows, so row i of the
			// jagged array belongs to state i.
			int numStates = DFA16_transitionS.Length;
			DFA16_transition = new short[numStates][];
			for ( int i = 0; i < numStates; i++ )
			{
				// Each row is unpacked on its own, so an empty encoded string gives an empty row.
				DFA16_transition[i] = DFA.UnpackEncodedString(DFA16_transitionS[i]);
			}
		}

		/// <summary>
		/// The fields set here are what the base DFA reads during prediction; decisionNumber 16 is
		/// the number it reports in a NoViableAltException.
		/// </summary>
		public DFA16( BaseRecognizer recognizer )
		{
			this.recognizer = recognizer;
			this.decisionNumber = 16;
			this.eot = DFA16_eot;
			this.eof = DFA16_eof;
			this.min = DFA16_min;
			this.max = DFA16_max;
			this.accept = DFA16_accept;
			this.special = DFA16_special;
			this.transition = DFA16_transition;
		}

		/// <summary>
		/// Lists programStmt's alternatives in order, so a predicted alternative n is the nth
		/// entry: 1 is linStmt, 2 is linRelStmt.
		/// </summary>
		public override string Description { get { return "576:1: programStmt : ( linStmt | linRelStmt | ptpStmt | asyPtpStmt | ptpRelStmt | circStmt | circRelStmt | haltStmt | splineStmt | splinePtpStmt | splineRelStmt | ifStmt | forStmt | loopStmt | repeatStmt | switchStmt | whileStmt | gotoStmt | gotoLabel | assignStmt | brakeStmt | callStmt | continueStmt | onErrorProceedStmt | moveEmiStmt | waitForStmt | waitSecStmt | confirmStmt | triggerStmt | interruptStmt | interruptDecl | resumeStmt | anOutOnStmt | anOutOffStmt | anInOffStmt | anInOnStmt | digInStmt | declarationVariableWithoutPresetSrc | importDecl | declarationStrucSrc | declarationEnumSrc | declarationChannel | declarationSignal | returnStmt | declarationExt | declarationExtFct | declarationExtP | declarationExtFctP | constVelStmt | stopWhenStmt | Exit | Newline );"; } }
		public override void Error( NoViableAltException nvae )
		{
		}
	}

	#endregion
}

} // namespace BelneVel.Krl.Parsing
