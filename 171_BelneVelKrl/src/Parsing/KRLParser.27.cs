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
	internal static readonly string[] tokenNames = new string[] {
		"<invalid>", "<EOR>", "<DOWN>", "<UP>", "A", "Aggregate", "AggregateComponent", "AnIn", "AnOut", "And", "AninOff", "AninOn", "AnoutOff", "AnoutOn", "AnyString", "Array", "ArrayConst", "ArrayIndex", "ArrayIndexConst", "AssignStmt", "AsyPtp", "Axis", "B", "BAnd", "BExOr", "BNot", "BOr", "BlendingParameterFirstCApx", "BlendingParameterFirstCDis", "BlendingParameterFirstCOri", "BlendingParameterFirstCPtp", "BlendingParameterFirstCSpl", "BlendingParameterFirstCVel", "BlendingParameterSecondCDis", "BlendingParameterSecondCOri", "BlendingParameterSecondCPtp", "BlendingParameterSecondCVel", "Bool", "BracketCurlyLeft", "BracketCurlyRight", "BracketLeft", "BracketRight", "BracketSquareLeft", "BracketSquareRight", "Brake", "C", "CApx", "CDis", "COri", "CPtp", "CSpl", "CVel", "Ca", "CallParameter", "CallStack", "CallStmt", "Case", "Cast_From", "Cast_To", "Cclose", "Channel", "ChannelVariable", "Char", "Circ", "CircHelpPoint", "CircRel", "Colon", "Comma", "Comment", "CommentAfterBlock", "Confirm", "Const", "ConstVelEnd", "ConstVelStart", "Const_Vel", "Continue", "ControlElement", "Copen", "Cread", "Cwrite", "D", "Dat", "DataTypeCustom", "Decl", "DeclarationArray", "DeclarationArrayPreset", "DeclarationEnumMember", "DeclarationStatement", "DeclarationWithPreset", "DeclarationWithoutPresetDat", "DeclarationWithoutPresetSrc", "Def", "DefFct", "Default", "Defdat", "Delay", "DigIn", "Digit", "Div", "Do", "E", "E3Axis", "E3Pos", "E6Axis", "E6Pos", "Elements", "Else", "End", "EndFct", "EndFor", "EndIf", "EndLoop", "EndSpline", "EndSwitch", "EndWhile", "Enddat", "Enum", "EnumValue", "Equal", "EscapedQuote", "ExOr", "Exec", "Exit", "Exponent", "Expression", "ExpressionArithmetic", "ExpressionArithmeticEntity", "ExpressionComparable", "ExpressionComparableEntity", "ExpressionGeometric", "ExpressionGeometricSimpleAggregate", "ExpressionGeometricSimpleCall", "ExpressionGeometricSimpleId", "ExpressionLeft", "ExpressionRight", "Ext", "ExtP", "ExtParameterDefinition", "Extfct", "ExtfctP", "F", "Factor", "False", "FileAttribAccess", "FileAttribComment", "FileAttribParam", "FileAttribParamEntry", "FileAttribPrefix", "FileAttribRel", "FileAttribUser", "FileHeaderDat", "Flt", "For", "ForFrom", "Frame", "Function", "G", "Global", "Goto", "GotoLabel", "H", "Halt", "HexLet", "HexNumber", "I", "Id", "IdMaybeWithArrayConst", "IdReference", "IdReferencePathPart", "IdReferenceWithPath", "If", "Import", "Int", "IntLit", "InternalStrucs", "Interrupt", "InterruptDecl", "Io", "J", "K", "L", "Lin", "LinRel", "Literal", "LiteralBin", "LiteralBool", "LiteralHex", "LiteralNumber", "LiteralReal", "LiteralString", "LocalVar", "Loop", "M", "Member", "MemberName", "MemberType", "Minus", "MoveEmi", "Mult", "N", "Newline", "NewlineFilePart", "Not", "NrSign", "NumLitDot", "O", "Offset", "OnErrorProceed", "OnStart", "Operator", "Or", "P", "ParamElement", "Path", "Period", "Plus", "Pos", "PredefChannelName", "Prio", "Program", "Ptp", "PtpRel", "Ptp_Spline", "Public", "Pulse", "Q", "Quote", "R", "Real", "RelOp", "Repeat", "Resume", "Return", "S", "SCirc", "SCircRel", "SLin", "SLinRel", "SPl", "SPlRel", "SPtp", "SPtpRel", "Sign", "Signal", "SignalTo", "SingleQuote", "Source", "Spline", "SplineCommands", "SplinePtp", "Src", "Sread", "Start", "Stop", "StopWhenPath", "Struc", "StrucLitType", "Switch", "Swrite", "T", "Then", "To", "Trigger", "TriggerDistance", "True", "Type", "TypeDecl", "U", "Until", "Unused", "V", "VarDecl", "VarInit", "VarType", "Version", "W", "WS", "Wait", "WaitFor", "WaitSec", "When", "While", "X", "Y", "Z"
	};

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
		private static readonly short[][] DFA16_transition;

		static DFA16()
		{
			int numStates = DFA16_transitionS.Length;
			DFA16_transition = new short[numStates][];
			for ( int i = 0; i < numStates; i++ )
			{
				DFA16_transition[i] = DFA.UnpackEncodedString(DFA16_transitionS[i]);
			}
		}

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

		public override string Description { get { return "576:1: programStmt : ( linStmt | linRelStmt | ptpStmt | asyPtpStmt | ptpRelStmt | circStmt | circRelStmt | haltStmt | splineStmt | splinePtpStmt | splineRelStmt | ifStmt | forStmt | loopStmt | repeatStmt | switchStmt | whileStmt | gotoStmt | gotoLabel | assignStmt | brakeStmt | callStmt | continueStmt | onErrorProceedStmt | moveEmiStmt | waitForStmt | waitSecStmt | confirmStmt | triggerStmt | interruptStmt | interruptDecl | resumeStmt | anOutOnStmt | anOutOffStmt | anInOffStmt | anInOnStmt | digInStmt | declarationVariableWithoutPresetSrc | importDecl | declarationStrucSrc | declarationEnumSrc | declarationChannel | declarationSignal | returnStmt | declarationExt | declarationExtFct | declarationExtP | declarationExtFctP | constVelStmt | stopWhenStmt | Exit | Newline );"; } }
		public override void Error( NoViableAltException nvae )
		{
		}
	}

	#endregion
}

} // namespace BelneVel.Krl.Parsing
