namespace  BelneVel.Krl.Parsing
{
    // $ANTLR 3.4 D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g 2023-09-20 14:19:07
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using Antlr.Runtime;
    using IList = System.Collections.IList;
    using ArrayList = System.Collections.ArrayList;
    using BelneVel.Krl.Messenger;
    using IDictionary = System.Collections.IDictionary;
    using Hashtable = System.Collections.Hashtable;

    [System.CodeDom.Compiler.GeneratedCode("ANTLR", "3.4")]
    [System.CLSCompliant(false)]
    public partial class KrlLexer : Lexer
    {
        public const int EOF = -1;
        public const int A = 4;
        public const int Aggregate = 5;
        public const int AggregateComponent = 6;
        public const int AnIn = 7;
        public const int AnOut = 8;
        public const int And = 9;
        public const int AninOff = 10;
        public const int AninOn = 11;
        public const int AnoutOff = 12;
        public const int AnoutOn = 13;
        public const int AnyString = 14;
        public const int Array = 15;
        public const int ArrayConst = 16;
        public const int ArrayIndex = 17;
        public const int ArrayIndexConst = 18;
        public const int AssignStmt = 19;
        public const int AsyPtp = 20;
        public const int Axis = 21;
        public const int B = 22;
        public const int BAnd = 23;
        public const int BExOr = 24;
        public const int BNot = 25;
        public const int BOr = 26;
        public const int BlendingParameterFirstCApx = 27;
        public const int BlendingParameterFirstCDis = 28;
        public const int BlendingParameterFirstCOri = 29;
        public const int BlendingParameterFirstCPtp = 30;
        public const int BlendingParameterFirstCSpl = 31;
        public const int BlendingParameterFirstCVel = 32;
        public const int BlendingParameterSecondCDis = 33;
        public const int BlendingParameterSecondCOri = 34;
        public const int BlendingParameterSecondCPtp = 35;
        public const int BlendingParameterSecondCVel = 36;
        public const int Bool = 37;
        public const int BracketCurlyLeft = 38;
        public const int BracketCurlyRight = 39;
        public const int BracketLeft = 40;
        public const int BracketRight = 41;
        public const int BracketSquareLeft = 42;
        public const int BracketSquareRight = 43;
        public const int Brake = 44;
        public const int C = 45;
        public const int CApx = 46;
        public const int CDis = 47;
        public const int COri = 48;
        public const int CPtp = 49;
        public const int CSpl = 50;
        public const int CVel = 51;
        public const int Ca = 52;
        public const int CallParameter = 53;
        public const int CallStack = 54;
        public const int CallStmt = 55;
        public const int Case = 56;
        public const int Cast_From = 57;
        public const int Cast_To = 58;
        public const int Cclose = 59;
        public const int Channel = 60;
        public const int ChannelVariable = 61;
        public const int Char = 62;
        public const int Circ = 63;
        public const int CircHelpPoint = 64;
        public const int CircRel = 65;
        public const int Colon = 66;
        public const int Comma = 67;
        public const int Comment = 68;
        public const int CommentAfterBlock = 69;
        public const int Confirm = 70;
        public const int Const = 71;
        public const int ConstVelEnd = 72;
        public const int ConstVelStart = 73;
        public const int Const_Vel = 74;
        public const int Continue = 75;
        public const int ControlElement = 76;
        public const int Copen = 77;
        public const int Cread = 78;
        public const int Cwrite = 79;
        public const int D = 80;
        public const int Dat = 81;
        public const int DataTypeCustom = 82;
        public const int Decl = 83;
        public const int DeclarationArray = 84;
        public const int DeclarationArrayPreset = 85;
        public const int DeclarationEnumMember = 86;
        public const int DeclarationStatement = 87;
        public const int DeclarationWithPreset = 88;
        public const int DeclarationWithoutPresetDat = 89;
        public const int DeclarationWithoutPresetSrc = 90;
        public const int Def = 91;
        public const int DefFct = 92;
        public const int Default = 93;
        public const int Defdat = 94;
        public const int Delay = 95;
        public const int DigIn = 96;
        public const int Digit = 97;
        public const int Div = 98;
        public const int Do = 99;
        public const int E = 100;
        public const int E3Axis = 101;
        public const int E3Pos = 102;
        public const int E6Axis = 103;
        public const int E6Pos = 104;
        public const int Elements = 105;
        public const int Else = 106;
        public const int End = 107;
        public const int EndFct = 108;
        public const int EndFor = 109;
        public const int EndIf = 110;
        public const int EndLoop = 111;
        public const int EndSpline = 112;
        public const int EndSwitch = 113;
        public const int EndWhile = 114;
        public const int Enddat = 115;
        public const int Enum = 116;
        public const int EnumValue = 117;
        public const int Equal = 118;
        public const int EscapedQuote = 119;
        public const int ExOr = 120;
        public const int Exec = 121;
        public const int Exit = 122;
        public const int Exponent = 123;
        public const int Expression = 124;
        public const int ExpressionArithmetic = 125;
        public const int ExpressionArithmeticEntity = 126;
        public const int ExpressionComparable = 127;
        public const int ExpressionComparableEntity = 128;
        public const int ExpressionGeometric = 129;
        public const int ExpressionGeometricSimpleAggregate = 130;
        public const int ExpressionGeometricSimpleCall = 131;
        public const int ExpressionGeometricSimpleId = 132;
        public const int ExpressionLeft = 133;
        public const int ExpressionRight = 134;
        public const int Ext = 135;
        public const int ExtP = 136;
        public const int ExtParameterDefinition = 137;
        public const int Extfct = 138;
        public const int ExtfctP = 139;
        public const int F = 140;
        public const int Factor = 141;
        public const int False = 142;
        public const int FileAttribAccess = 143;
        public const int FileAttribComment = 144;
        public const int FileAttribParam = 145;
        public const int FileAttribParamEntry = 146;
        public const int FileAttribPrefix = 147;
        public const int FileAttribRel = 148;
        public const int FileAttribUser = 149;
        public const int FileHeaderDat = 150;
        public const int Flt = 151;
        public const int For = 152;
        public const int ForFrom = 153;
        public const int Frame = 154;
        public const int Function = 155;
        public const int G = 156;
        public const int Global = 157;
        public const int Goto = 158;
        public const int GotoLabel = 159;
        public const int H = 160;
        public const int Halt = 161;
        public const int HexLet = 162;
        public const int HexNumber = 163;
        public const int I = 164;
        public const int Id = 165;
        public const int IdMaybeWithArrayConst = 166;
        public const int IdReference = 167;
        public const int IdReferencePathPart = 168;
        public const int IdReferenceWithPath = 169;
        public const int If = 170;
        public const int Import = 171;
        public const int Int = 172;
        public const int IntLit = 173;
        public const int InternalStrucs = 174;
        public const int Interrupt = 175;
        public const int InterruptDecl = 176;
        public const int Io = 177;
        public const int J = 178;
        public const int K = 179;
        public const int L = 180;
        public const int Lin = 181;
        public const int LinRel = 182;
        public const int Literal = 183;
        public const int LiteralBin = 184;
        public const int LiteralBool = 185;
        public const int LiteralHex = 186;
        public const int LiteralNumber = 187;
        public const int LiteralReal = 188;
        public const int LiteralString = 189;
        public const int LocalVar = 190;
        public const int Loop = 191;
        public const int M = 192;
        public const int Member = 193;
        public const int MemberName = 194;
        public const int MemberType = 195;
        public const int Minus = 196;
        public const int MoveEmi = 197;
        public const int Mult = 198;
        public const int N = 199;
        public const int Newline = 200;
        public const int NewlineFilePart = 201;
        public const int Not = 202;
        public const int NrSign = 203;
        public const int NumLitDot = 204;
        public const int O = 205;
        public const int Offset = 206;
        public const int OnErrorProceed = 207;
        public const int OnStart = 208;
        public const int Operator = 209;
        public const int Or = 210;
        public const int P = 211;
        public const int ParamElement = 212;
        public const int Path = 213;
        public const int Period = 214;
        public const int Plus = 215;
        public const int Pos = 216;
        public const int PredefChannelName = 217;
        public const int Prio = 218;
        public const int Program = 219;
        public const int Ptp = 220;
        public const int PtpRel = 221;
        public const int Ptp_Spline = 222;
        public const int Public = 223;
        public const int Pulse = 224;
        public const int Q = 225;
        public const int Quote = 226;
        public const int R = 227;
        public const int Real = 228;
        public const int RelOp = 229;
        public const int Repeat = 230;
        public const int Resume = 231;
        public const int Return = 232;
        public const int S = 233;
        public const int SCirc = 234;
        public const int SCircRel = 235;
        public const int SLin = 236;
        public const int SLinRel = 237;
        public const int SPl = 238;
        public const int SPlRel = 239;
        public const int SPtp = 240;
        public const int SPtpRel = 241;
        public const int Sign = 242;
        public const int Signal = 243;
        public const int SignalTo = 244;
        public const int SingleQuote = 245;
        public const int Source = 246;
        public const int Spline = 247;
        public const int SplineCommands = 248;
        public const int SplinePtp = 249;
        public const int Src = 250;
        public const int Sread = 251;
        public const int Start = 252;
        public const int Stop = 253;
        public const int StopWhenPath = 254;
        public const int Struc = 255;
        public const int StrucLitType = 256;
        public const int Switch = 257;
        public const int Swrite = 258;
        public const int T = 259;
        public const int Then = 260;
        public const int To = 261;
        public const int Trigger = 262;
        public const int TriggerDistance = 263;
        public const int True = 264;
        public const int Type = 265;
        public const int TypeDecl = 266;
        public const int U = 267;
        public const int Until = 268;
        public const int Unused = 269;
        public const int V = 270;
        public const int VarDecl = 271;
        public const int VarInit = 272;
        public const int VarType = 273;
        public const int Version = 274;
        public const int W = 275;
        public const int WS = 276;
        public const int Wait = 277;
        public const int WaitFor = 278;
        public const int WaitSec = 279;
        public const int When = 280;
        public const int While = 281;
        public const int X = 282;
        public const int Y = 283;
        public const int Z = 284;

        private KrlLexer.DFA12 dfa12;
        private KrlLexer.DFA20 dfa20;
        private KrlLexer.DFA24 dfa24;

        private readonly MessageHandler messageHandler;
        private readonly string fileName;

	    public KrlLexer()
	    {
	    }

		public KrlLexer( ICharStream input )
			: this(input, new RecognizerSharedState())
        {
        }

        public KrlLexer( ICharStream input, RecognizerSharedState state )
            : base(input, state)
        {
        }

        public override string GrammarFileName {
			get { return "D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g"; }
		}

		[GrammarRule("A")]
		private void mA()
		{

			try
			{
				if (input.LA(1) == KrlLexer.CircRel || input.LA(1) == KrlLexer.Digit)
				{
				    input.Consume();
				}
				else
				{
				    MismatchedSetException mse = new MismatchedSetException((BitSet) null, input);
				    Recover(mse);
				    throw mse;
				}

			}
			finally
			{
			}
		}

		[GrammarRule("B")]
		private void mB()
		{

			try
			{
				if (input.LA(1) == KrlLexer.Colon || input.LA(1) == KrlLexer.Div)
				{
				    input.Consume();
				}
				else
				{
				    MismatchedSetException mse = new MismatchedSetException((BitSet) null, input);
				    Recover(mse);
				    throw mse;
				}

			}
			finally
			{
			}
		}

		[GrammarRule("C")]
		private void mC()
		{

			try
			{
				if (input.LA(1) == KrlLexer.Comma || input.LA(1) == KrlLexer.Do)
				{
				    input.Consume();
				}
				else
				{
				    MismatchedSetException mse = new MismatchedSetException((BitSet) null, input);
				    Recover(mse);
				    throw mse;
				}

			}
			finally
			{
			}
		}

		[GrammarRule("D")]
		private void mD()
		{

			try
			{
				if (input.LA(1) == KrlLexer.Comment || input.LA(1) == KrlLexer.E)
				{
				    input.Consume();
				}
				else
				{
				    MismatchedSetException mse = new MismatchedSetException((BitSet) null, input);
				    Recover(mse);
				    throw mse;
				}

			}
			finally
			{
			}
		}

		[GrammarRule("E")]
		private void mE()
		{

			try
			{
				if (input.LA(1) == KrlLexer.CommentAfterBlock || input.LA(1) == KrlLexer.E3Axis)
				{
				    input.Consume();
				}
				else
				{
				    MismatchedSetException mse = new MismatchedSetException((BitSet) null, input);
				    Recover(mse);
				    throw mse;
				}

			}
			finally
			{
			}
		}

		[GrammarRule("F")]
		private void mF()
		{

			try
			{
				if (input.LA(1) == KrlLexer.Confirm || input.LA(1) == KrlLexer.E3Pos)
				{
				    input.Consume();
				}
				else
				{
				    MismatchedSetException mse = new MismatchedSetException((BitSet) null, input);
				    Recover(mse);
				    throw mse;
				}

			}
			finally
			{
			}
		}

		[GrammarRule("G")]
		private void mG()
		{

			try
			{
				if (input.LA(1) == KrlLexer.Const || input.LA(1) == KrlLexer.E6Axis)
				{
				    input.Consume();
				}
				else
				{
				    MismatchedSetException mse = new MismatchedSetException((BitSet) null, input);
				    Recover(mse);
				    throw mse;
				}

			}
			finally
			{
			}
		}

		[GrammarRule("H")]
		private void mH()
		{

			try
			{
				if (input.LA(1) == KrlLexer.ConstVelEnd || input.LA(1) == KrlLexer.E6Pos)
				{
				    input.Consume();
				}
				else
				{
				    MismatchedSetException mse = new MismatchedSetException((BitSet) null, input);
				    Recover(mse);
				    throw mse;
				}

			}
			finally
			{
			}
		}

		[GrammarRule("I")]
		private void mI()
		{

			try
			{
				if (input.LA(1) == KrlLexer.ConstVelStart || input.LA(1) == KrlLexer.Elements)
				{
				    input.Consume();
				}
				else
				{
				    MismatchedSetException mse = new MismatchedSetException((BitSet) null, input);
				    Recover(mse);
				    throw mse;
				}

			}
			finally
			{
			}
		}

		[GrammarRule("J")]
		private void mJ()
		{

			try
			{
				if (input.LA(1) == KrlLexer.Const_Vel || input.LA(1) == KrlLexer.Else)
				{
				    input.Consume();
				}
				else
				{
				    MismatchedSetException mse = new MismatchedSetException((BitSet) null, input);
				    Recover(mse);
				    throw mse;
				}

			}
			finally
			{
			}
		}

		[GrammarRule("K")]
		private void mK()
		{

			try
			{
				if (input.LA(1) == KrlLexer.Continue || input.LA(1) == KrlLexer.End)
				{
				    input.Consume();
				}
				else
				{
				    MismatchedSetException mse = new MismatchedSetException((BitSet) null, input);
				    Recover(mse);
				    throw mse;
				}

			}
			finally
			{
			}
		}

		[GrammarRule("L")]
		private void mL()
		{

			try
			{
				if (input.LA(1) == KrlLexer.ControlElement || input.LA(1) == KrlLexer.EndFct)
				{
				    input.Consume();
				}
				else
				{
				    MismatchedSetException mse = new MismatchedSetException((BitSet) null, input);
				    Recover(mse);
				    throw mse;
				}

			}
			finally
			{
			}
		}

		[GrammarRule("M")]
		private void mM()
		{

			try
			{
				if (input.LA(1) == KrlLexer.Copen || input.LA(1) == KrlLexer.EndFor)
				{
				    input.Consume();
				}
				else
				{
				    MismatchedSetException mse = new MismatchedSetException((BitSet) null, input);
				    Recover(mse);
				    throw mse;
				}

			}
			finally
			{
			}
		}

		[GrammarRule("N")]
		private void mN()
		{

			try
			{
				if (input.LA(1) == KrlLexer.Cread || input.LA(1) == KrlLexer.EndIf)
				{
				    input.Consume();
				}
				else
				{
				    MismatchedSetException mse = new MismatchedSetException((BitSet) null, input);
				    Recover(mse);
				    throw mse;
				}

			}
			finally
			{
			}
		}

		[GrammarRule("O")]
		private void mO()
		{

			try
			{
				if (input.LA(1) == KrlLexer.Cwrite || input.LA(1) == KrlLexer.EndLoop)
				{
				    input.Consume();
				}
				else
				{
				    MismatchedSetException mse = new MismatchedSetException((BitSet) null, input);
				    Recover(mse);
				    throw mse;
				}

			}
			finally
			{
			}
		}

		[GrammarRule("P")]
		private void mP()
		{

			try
			{
				if (input.LA(1) == KrlLexer.D || input.LA(1) == KrlLexer.EndSpline)
				{
				    input.Consume();
				}
				else
				{
				    MismatchedSetException mse = new MismatchedSetException((BitSet) null, input);
				    Recover(mse);
				    throw mse;
				}

			}
			finally
			{
			}
		}

		[GrammarRule("Q")]
		private void mQ()
		{

			try
			{
				if (input.LA(1) == KrlLexer.Dat || input.LA(1) == KrlLexer.EndSwitch)
				{
				    input.Consume();
				}
				else
				{
				    MismatchedSetException mse = new MismatchedSetException((BitSet) null, input);
				    Recover(mse);
				    throw mse;
				}

			}
			finally
			{
			}
		}

		[GrammarRule("R")]
		private void mR()
		{

			try
			{
				if (input.LA(1) == KrlLexer.DataTypeCustom || input.LA(1) == KrlLexer.EndWhile)
				{
				    input.Consume();
				}
				else
				{
				    MismatchedSetException mse = new MismatchedSetException((BitSet) null, input);
				    Recover(mse);
				    throw mse;
				}

			}
			finally
			{
			}
		}

		[GrammarRule("S")]
		private void mS()
		{

			try
			{
				if (input.LA(1) == KrlLexer.Decl || input.LA(1) == KrlLexer.Enddat)
				{
				    input.Consume();
				}
				else
				{
				    MismatchedSetException mse = new MismatchedSetException((BitSet) null, input);
				    Recover(mse);
				    throw mse;
				}

			}
			finally
			{
			}
		}

		[GrammarRule("T")]
		private void mT()
		{

			try
			{
				if (input.LA(1) == KrlLexer.DeclarationArray || input.LA(1) == KrlLexer.Enum)
				{
				    input.Consume();
				}
				else
				{
				    MismatchedSetException mse = new MismatchedSetException((BitSet) null, input);
				    Recover(mse);
				    throw mse;
				}

			}
			finally
			{
			}
		}

		[GrammarRule("U")]
		private void mU()
		{

			try
			{
				if (input.LA(1) == KrlLexer.DeclarationArrayPreset || input.LA(1) == KrlLexer.EnumValue)
				{
				    input.Consume();
				}
				else
				{
				    MismatchedSetException mse = new MismatchedSetException((BitSet) null, input);
				    Recover(mse);
				    throw mse;
				}

			}
			finally
			{
			}
		}

		[GrammarRule("V")]
		private void mV()
		{

			try
			{
				if (input.LA(1) == KrlLexer.DeclarationEnumMember || input.LA(1) == KrlLexer.Equal)
				{
				    input.Consume();
				}
				else
				{
				    MismatchedSetException mse = new MismatchedSetException((BitSet) null, input);
				    Recover(mse);
				    throw mse;
				}

			}
			finally
			{
			}
		}

		[GrammarRule("W")]
		private void mW()
		{

			try
			{
				if (input.LA(1) == KrlLexer.DeclarationStatement || input.LA(1) == KrlLexer.EscapedQuote)
				{
				    input.Consume();
				}
				else
				{
				    MismatchedSetException mse = new MismatchedSetException((BitSet) null, input);
				    Recover(mse);
				    throw mse;
				}

			}
			finally
			{
			}
		}

		[GrammarRule("X")]
		private void mX()
		{

			try
			{
				if (input.LA(1) == KrlLexer.DeclarationWithPreset || input.LA(1) == KrlLexer.ExOr)
				{
				    input.Consume();
				}
				else
				{
				    MismatchedSetException mse = new MismatchedSetException((BitSet) null, input);
				    Recover(mse);
				    throw mse;
				}

			}
			finally
			{
			}
		}

		[GrammarRule("Y")]
		private void mY()
		{

			try
			{
				if (input.LA(1) == KrlLexer.DeclarationWithoutPresetDat || input.LA(1) == KrlLexer.Exec)
				{
				    input.Consume();
				}
				else
				{
				    MismatchedSetException mse = new MismatchedSetException((BitSet) null, input);
				    Recover(mse);
				    throw mse;
				}

			}
			finally
			{
			}
		}

		[GrammarRule("Z")]
		private void mZ()
		{

			try
			{
				if (input.LA(1) == KrlLexer.DeclarationWithoutPresetSrc || input.LA(1) == KrlLexer.Exit)
				{
				    input.Consume();
				}
				else
				{
				    MismatchedSetException mse = new MismatchedSetException((BitSet) null, input);
				    Recover(mse);
				    throw mse;
				}

			}
			finally
			{
			}
		}

		// Lexer rules

		// $ANTLR start "Unused"
		[GrammarRule("Unused")]
		private void mUnused()
		{

			try
			{
				int _type = Unused;
				int _channel = DefaultTokenChannel;
				{
				Match('\\'); 
				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Unused"

		// $ANTLR start "LiteralBool"
		[GrammarRule("LiteralBool")]
		private void mLiteralBool()
		{

			try
			{
				int _type = LiteralBool;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:9:2: ( True | False )
				int alt1=2;
				int LA1_0 = input.LA(1);

				if ( (LA1_0 == KrlLexer.DeclarationArray || LA1_0 == KrlLexer.Enum) )
				{
				    alt1 = 1;
				}
				else if ( (LA1_0 == KrlLexer.Confirm || LA1_0 == KrlLexer.E3Pos) )
				{
				    alt1 = 2;
				}
				else
				{
					NoViableAltException nvae =
						new NoViableAltException("", 1, 0, input);

					throw nvae;

				}
				switch (alt1)
				{
					case 1 :
						// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:9:4: True
						{
						mTrue(); 

						}
						break;
					case 2 :
						// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:9:11: False
						{
						mFalse(); 

						}
						break;

				}
				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "LiteralBool"

		// $ANTLR start "True"
		[GrammarRule("True")]
		private void mTrue()
		{

			try
			{
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:11:5: ( T R U E )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:11:6: T R U E
				{
				mT(); 

				mR(); 

				mU(); 

				mE(); 

				}

			}
			finally
			{
			}
		}
		// $ANTLR end "True"

		// $ANTLR start "False"
		[GrammarRule("False")]
		private void mFalse()
		{

			try
			{
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:13:6: ( F A L S E )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:13:7: F A L S E
				{
				mF(); 

				mA(); 

				mL(); 

				mS(); 

				mE(); 

				}

			}
			finally
			{
			}
		}
		// $ANTLR end "False"

		// $ANTLR start "Int"
		[GrammarRule("Int")]
		private void mInt()
		{

			try
			{
				int _type = Int;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:15:5: ( I N T )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:15:7: I N T
				{
				mI(); 

				mN(); 

				mT(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Int"

		// $ANTLR start "Bool"
		[GrammarRule("Bool")]
		private void mBool()
		{

			try
			{
				int _type = Bool;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:17:6: ( B O O L )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:17:7: B O O L
				{
				mB(); 

				mO(); 

				mO(); 

				mL(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Bool"

		// $ANTLR start "Real"
		[GrammarRule("Real")]
		private void mReal()
		{

			try
			{
				int _type = Real;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:19:6: ( R E A L )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:19:7: R E A L
				{
				mR(); 

				mE(); 

				mA(); 

				mL(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Real"

		// $ANTLR start "Default"
		[GrammarRule("Default")]
		private void mDefault()
		{

			try
			{
				int _type = Default;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:21:9: ( D E F A U L T )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:21:11: D E F A U L T
				{
				mD(); 

				mE(); 

				mF(); 

				mA(); 

				mU(); 

				mL(); 

				mT(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Default"

		// $ANTLR start "Defdat"
		[GrammarRule("Defdat")]
		private void mDefdat()
		{

			try
			{
				int _type = Defdat;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:23:8: ( D E F D A T )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:23:10: D E F D A T
				{
				mD(); 

				mE(); 

				mF(); 

				mD(); 

				mA(); 

				mT(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Defdat"

		// $ANTLR start "Public"
		[GrammarRule("Public")]
		private void mPublic()
		{

			try
			{
				int _type = Public;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:25:8: ( P U B L I C )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:25:10: P U B L I C
				{
				mP(); 

				mU(); 

				mB(); 

				mL(); 

				mI(); 

				mC(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Public"

		// $ANTLR start "Enddat"
		[GrammarRule("Enddat")]
		private void mEnddat()
		{

			try
			{
				int _type = Enddat;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:27:8: ( E N D D A T )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:27:10: E N D D A T
				{
				mE(); 

				mN(); 

				mD(); 

				mD(); 

				mA(); 

				mT(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Enddat"

		// $ANTLR start "Decl"
		[GrammarRule("Decl")]
		private void mDecl()
		{

			try
			{
				int _type = Decl;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:29:7: ( D E C L )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:29:9: D E C L
				{
				mD(); 

				mE(); 

				mC(); 

				mL(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Decl"

		// $ANTLR start "Enum"
		[GrammarRule("Enum")]
		private void mEnum()
		{

			try
			{
				int _type = Enum;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:31:6: ( E N U M )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:31:8: E N U M
				{
				mE(); 

				mN(); 

				mU(); 

				mM(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Enum"

		// $ANTLR start "Char"
		[GrammarRule("Char")]
		private void mChar()
		{

			try
			{
				int _type = Char;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:33:6: ( C H A R )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:33:8: C H A R
				{
				mC(); 

				mH(); 

				mA(); 

				mR(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Char"

		// $ANTLR start "AnOut"
		[GrammarRule("AnOut")]
		private void mAnOut()
		{

			try
			{
				int _type = AnOut;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:35:7: ( A N O U T )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:35:9: A N O U T
				{
				mA(); 

				mN(); 

				mO(); 

				mU(); 

				mT(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "AnOut"

		// $ANTLR start "AnIn"
		[GrammarRule("AnIn")]
		private void mAnIn()
		{

			try
			{
				int _type = AnIn;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:37:6: ( A N I N )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:37:8: A N I N
				{
				mA(); 

				mN(); 

				mI(); 

				mN(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "AnIn"

		// $ANTLR start "Struc"
		[GrammarRule("Struc")]
		private void mStruc()
		{

			try
			{
				int _type = Struc;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:39:7: ( S T R U C )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:39:9: S T R U C
				{
				mS(); 

				mT(); 

				mR(); 

				mU(); 

				mC(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Struc"

		// $ANTLR start "Flt"
		[GrammarRule("Flt")]
		private void mFlt()
		{

			try
			{
				int _type = Flt;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:41:5: ( F L T )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:41:7: F L T
				{
				mF(); 

				mL(); 

				mT(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Flt"

		// $ANTLR start "Signal"
		[GrammarRule("Signal")]
		private void mSignal()
		{

			try
			{
				int _type = Signal;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:43:8: ( S I G N A L )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:43:10: S I G N A L
				{
				mS(); 

				mI(); 

				mG(); 

				mN(); 

				mA(); 

				mL(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Signal"

		// $ANTLR start "To"
		[GrammarRule("To")]
		private void mTo()
		{

			try
			{
				int _type = To;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:45:4: ( T O )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:45:6: T O
				{
				mT(); 

				mO(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "To"

		// $ANTLR start "Ext"
		[GrammarRule("Ext")]
		private void mExt()
		{

			try
			{
				int _type = Ext;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:47:5: ( E X T )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:47:7: E X T
				{
				mE(); 

				mX(); 

				mT(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Ext"

		// $ANTLR start "Extfct"
		[GrammarRule("Extfct")]
		private void mExtfct()
		{

			try
			{
				int _type = Extfct;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:50:2: ( E X T F C T )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:50:4: E X T F C T
				{
				mE(); 

				mX(); 

				mT(); 

				mF(); 

				mC(); 

				mT(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Extfct"

		// $ANTLR start "ExtP"
		[GrammarRule("ExtP")]
		private void mExtP()
		{

			try
			{
				int _type = ExtP;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:52:5: ( E X T P )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:52:7: E X T P
				{
				mE(); 

				mX(); 

				mT(); 

				mP(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "ExtP"

		// $ANTLR start "ExtfctP"
		[GrammarRule("ExtfctP")]
		private void mExtfctP()
		{

			try
			{
				int _type = ExtfctP;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:54:8: ( E X T F C T P )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:54:10: E X T F C T P
				{
				mE(); 

				mX(); 

				mT(); 

				mF(); 

				mC(); 

				mT(); 

				mP(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "ExtfctP"

		// $ANTLR start "Def"
		[GrammarRule("Def")]
		private void mDef()
		{

			try
			{
				int _type = Def;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:56:5: ( D E F )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:56:7: D E F
				{
				mD(); 

				mE(); 

				mF(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Def"

		// $ANTLR start "End"
		[GrammarRule("End")]
		private void mEnd()
		{

			try
			{
				int _type = End;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:58:5: ( E N D )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:58:7: E N D
				{
				mE(); 

				mN(); 

				mD(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "End"

		// $ANTLR start "DefFct"
		[GrammarRule("DefFct")]
		private void mDefFct()
		{

			try
			{
				int _type = DefFct;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:60:7: ( D E F F C T )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:60:9: D E F F C T
				{
				mD(); 

				mE(); 

				mF(); 

				mF(); 

				mC(); 

				mT(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "DefFct"

		// $ANTLR start "EndFct"
		[GrammarRule("EndFct")]
		private void mEndFct()
		{

			try
			{
				int _type = EndFct;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:62:8: ( E N D F C T )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:62:10: E N D F C T
				{
				mE(); 

				mN(); 

				mD(); 

				mF(); 

				mC(); 

				mT(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "EndFct"

		// $ANTLR start "Global"
		[GrammarRule("Global")]
		private void mGlobal()
		{

			try
			{
				int _type = Global;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:64:8: ( G L O B A L )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:64:10: G L O B A L
				{
				mG(); 

				mL(); 

				mO(); 

				mB(); 

				mA(); 

				mL(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Global"

		// $ANTLR start "Const"
		[GrammarRule("Const")]
		private void mConst()
		{

			try
			{
				int _type = Const;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:66:7: ( C O N S T )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:66:9: C O N S T
				{
				mC(); 

				mO(); 

				mN(); 

				mS(); 

				mT(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Const"

		// $ANTLR start "Exec"
		[GrammarRule("Exec")]
		private void mExec()
		{

			try
			{
				int _type = Exec;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:68:7: ( E X E C )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:68:9: E X E C
				{
				mE(); 

				mX(); 

				mE(); 

				mC(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Exec"

		// $ANTLR start "Frame"
		[GrammarRule("Frame")]
		private void mFrame()
		{

			try
			{
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:72:7: ( F R A M E )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:72:9: F R A M E
				{
				mF(); 

				mR(); 

				mA(); 

				mM(); 

				mE(); 

				}

			}
			finally
			{
			}
		}
		// $ANTLR end "Frame"

		// $ANTLR start "CallStack"
		[GrammarRule("CallStack")]
		private void mCallStack()
		{

			try
			{
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:73:11: ( C A L L Delay S T A C K )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:73:13: C A L L Delay S T A C K
				{
				mC(); 

				mA(); 

				mL(); 

				mL(); 

				Match(KrlLexer.Delay); 

				mS(); 

				mT(); 

				mA(); 

				mC(); 

				mK(); 

				}

			}
			finally
			{
			}
		}
		// $ANTLR end "CallStack"

		// $ANTLR start "E6Axis"
		[GrammarRule("E6Axis")]
		private void mE6Axis()
		{

			try
			{
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:74:7: ( E CallStack A X I S )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:74:9: E CallStack A X I S
				{
				mE(); 

				Match(KrlLexer.CallStack); 

				mA(); 

				mX(); 

				mI(); 

				mS(); 

				}

			}
			finally
			{
			}
		}
		// $ANTLR end "E6Axis"

		// $ANTLR start "E3Axis"
		[GrammarRule("E3Axis")]
		private void mE3Axis()
		{

			try
			{
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:75:7: ( E CVel A X I S )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:75:9: E CVel A X I S
				{
				mE(); 

				Match(KrlLexer.CVel); 

				mA(); 

				mX(); 

				mI(); 

				mS(); 

				}

			}
			finally
			{
			}
		}
		// $ANTLR end "E3Axis"

		// $ANTLR start "E6Pos"
		[GrammarRule("E6Pos")]
		private void mE6Pos()
		{

			try
			{
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:77:6: ( E CallStack P O S )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:77:8: E CallStack P O S
				{
				mE(); 

				Match(KrlLexer.CallStack); 

				mP(); 

				mO(); 

				mS(); 

				}

			}
			finally
			{
			}
		}
		// $ANTLR end "E6Pos"

		// $ANTLR start "E3Pos"
		[GrammarRule("E3Pos")]
		private void mE3Pos()
		{

			try
			{
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:78:6: ( E CVel P O S )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:78:8: E CVel P O S
				{
				mE(); 

				Match(KrlLexer.CVel); 

				mP(); 

				mO(); 

				mS(); 

				}

			}
			finally
			{
			}
		}
		// $ANTLR end "E3Pos"

		// $ANTLR start "Pos"
		[GrammarRule("Pos")]
		private void mPos()
		{

			try
			{
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:80:5: ( P O S )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:80:7: P O S
				{
				mP(); 

				mO(); 

				mS(); 

				}

			}
			finally
			{
			}
		}
		// $ANTLR end "Pos"

		// $ANTLR start "Axis"
		[GrammarRule("Axis")]
		private void mAxis()
		{

			try
			{
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:81:6: ( A X I S )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:81:8: A X I S
				{
				mA(); 

				mX(); 

				mI(); 

				mS(); 

				}

			}
			finally
			{
			}
		}
		// $ANTLR end "Axis"

		// $ANTLR start "If"
		[GrammarRule("If")]
		private void mIf()
		{

			try
			{
				int _type = If;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:83:3: ( I F )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:83:5: I F
				{
				mI(); 

				mF(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "If"

		// $ANTLR start "Then"
		[GrammarRule("Then")]
		private void mThen()
		{

			try
			{
				int _type = Then;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:85:5: ( T H E N )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:85:7: T H E N
				{
				mT(); 

				mH(); 

				mE(); 

				mN(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Then"

		// $ANTLR start "Else"
		[GrammarRule("Else")]
		private void mElse()
		{

			try
			{
				int _type = Else;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:87:5: ( E L S E )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:87:7: E L S E
				{
				mE(); 

				mL(); 

				mS(); 

				mE(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Else"

		// $ANTLR start "EndIf"
		[GrammarRule("EndIf")]
		private void mEndIf()
		{

			try
			{
				int _type = EndIf;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:89:6: ( E N D I F )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:89:8: E N D I F
				{
				mE(); 

				mN(); 

				mD(); 

				mI(); 

				mF(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "EndIf"

		// $ANTLR start "Not"
		[GrammarRule("Not")]
		private void mNot()
		{

			try
			{
				int _type = Not;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:91:4: ( N O T )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:91:6: N O T
				{
				mN(); 

				mO(); 

				mT(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Not"

		// $ANTLR start "And"
		[GrammarRule("And")]
		private void mAnd()
		{

			try
			{
				int _type = And;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:93:4: ( A N D )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:93:6: A N D
				{
				mA(); 

				mN(); 

				mD(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "And"

		// $ANTLR start "Or"
		[GrammarRule("Or")]
		private void mOr()
		{

			try
			{
				int _type = Or;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:95:3: ( O R )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:95:5: O R
				{
				mO(); 

				mR(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Or"

		// $ANTLR start "ExOr"
		[GrammarRule("ExOr")]
		private void mExOr()
		{

			try
			{
				int _type = ExOr;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:97:5: ( E X O R )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:97:7: E X O R
				{
				mE(); 

				mX(); 

				mO(); 

				mR(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "ExOr"

		// $ANTLR start "BNot"
		[GrammarRule("BNot")]
		private void mBNot()
		{

			try
			{
				int _type = BNot;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:101:3: ( B Delay N O T )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:101:5: B Delay N O T
				{
				mB(); 

				Match(KrlLexer.Delay); 

				mN(); 

				mO(); 

				mT(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "BNot"

		// $ANTLR start "BAnd"
		[GrammarRule("BAnd")]
		private void mBAnd()
		{

			try
			{
				int _type = BAnd;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:102:4: ( B Delay A N D )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:102:6: B Delay A N D
				{
				mB(); 

				Match(KrlLexer.Delay); 

				mA(); 

				mN(); 

				mD(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "BAnd"

		// $ANTLR start "BOr"
		[GrammarRule("BOr")]
		private void mBOr()
		{

			try
			{
				int _type = BOr;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:103:3: ( B Delay O R )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:103:5: B Delay O R
				{
				mB(); 

				Match(KrlLexer.Delay); 

				mO(); 

				mR(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "BOr"

		// $ANTLR start "BExOr"
		[GrammarRule("BExOr")]
		private void mBExOr()
		{

			try
			{
				int _type = BExOr;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:104:5: ( B Delay E X O R )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:104:7: B Delay E X O R
				{
				mB(); 

				Match(KrlLexer.Delay); 

				mE(); 

				mX(); 

				mO(); 

				mR(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "BExOr"

		// $ANTLR start "While"
		[GrammarRule("While")]
		private void mWhile()
		{

			try
			{
				int _type = While;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:106:6: ( W H I L E )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:106:8: W H I L E
				{
				mW(); 

				mH(); 

				mI(); 

				mL(); 

				mE(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "While"

		// $ANTLR start "EndWhile"
		[GrammarRule("EndWhile")]
		private void mEndWhile()
		{

			try
			{
				int _type = EndWhile;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:108:9: ( E N D W H I L E )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:108:11: E N D W H I L E
				{
				mE(); 

				mN(); 

				mD(); 

				mW(); 

				mH(); 

				mI(); 

				mL(); 

				mE(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "EndWhile"

		// $ANTLR start "Wait"
		[GrammarRule("Wait")]
		private void mWait()
		{

			try
			{
				int _type = Wait;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:110:6: ( W A I T )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:110:8: W A I T
				{
				mW(); 

				mA(); 

				mI(); 

				mT(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Wait"

		// $ANTLR start "Switch"
		[GrammarRule("Switch")]
		private void mSwitch()
		{

			try
			{
				int _type = Switch;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:113:8: ( S W I T C H )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:113:10: S W I T C H
				{
				mS(); 

				mW(); 

				mI(); 

				mT(); 

				mC(); 

				mH(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Switch"

		// $ANTLR start "Case"
		[GrammarRule("Case")]
		private void mCase()
		{

			try
			{
				int _type = Case;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:114:5: ( C A S E )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:114:7: C A S E
				{
				mC(); 

				mA(); 

				mS(); 

				mE(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Case"

		// $ANTLR start "EndSwitch"
		[GrammarRule("EndSwitch")]
		private void mEndSwitch()
		{

			try
			{
				int _type = EndSwitch;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:116:10: ( E N D S W I T C H )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:116:12: E N D S W I T C H
				{
				mE(); 

				mN(); 

				mD(); 

				mS(); 

				mW(); 

				mI(); 

				mT(); 

				mC(); 

				mH(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "EndSwitch"

		// $ANTLR start "Repeat"
		[GrammarRule("Repeat")]
		private void mRepeat()
		{

			try
			{
				int _type = Repeat;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:118:8: ( R E P E A T )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:118:10: R E P E A T
				{
				mR(); 

				mE(); 

				mP(); 

				mE(); 

				mA(); 

				mT(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Repeat"

		// $ANTLR start "Until"
		[GrammarRule("Until")]
		private void mUntil()
		{

			try
			{
				int _type = Until;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:120:7: ( U N T I L )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:120:9: U N T I L
				{
				mU(); 

				mN(); 

				mT(); 

				mI(); 

				mL(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Until"

		// $ANTLR start "Halt"
		[GrammarRule("Halt")]
		private void mHalt()
		{

			try
			{
				int _type = Halt;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:122:6: ( H A L T )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:122:8: H A L T
				{
				mH(); 

				mA(); 

				mL(); 

				mT(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Halt"

		// $ANTLR start "For"
		[GrammarRule("For")]
		private void mFor()
		{

			try
			{
				int _type = For;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:124:5: ( F O R )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:124:7: F O R
				{
				mF(); 

				mO(); 

				mR(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "For"

		// $ANTLR start "EndFor"
		[GrammarRule("EndFor")]
		private void mEndFor()
		{

			try
			{
				int _type = EndFor;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:126:9: ( E N D F O R )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:126:11: E N D F O R
				{
				mE(); 

				mN(); 

				mD(); 

				mF(); 

				mO(); 

				mR(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "EndFor"

		// $ANTLR start "Ptp"
		[GrammarRule("Ptp")]
		private void mPtp()
		{

			try
			{
				int _type = Ptp;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:128:5: ( P T P )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:128:7: P T P
				{
				mP(); 

				mT(); 

				mP(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Ptp"

		// $ANTLR start "AsyPtp"
		[GrammarRule("AsyPtp")]
		private void mAsyPtp()
		{

			try
			{
				int _type = AsyPtp;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:130:8: ( A S Y P T P )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:130:10: A S Y P T P
				{
				mA(); 

				mS(); 

				mY(); 

				mP(); 

				mT(); 

				mP(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "AsyPtp"

		// $ANTLR start "CPtp"
		[GrammarRule("CPtp")]
		private void mCPtp()
		{

			try
			{
				int _type = CPtp;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:131:6: ( C Delay P T P )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:131:8: C Delay P T P
				{
				mC(); 

				Match(KrlLexer.Delay); 

				mP(); 

				mT(); 

				mP(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "CPtp"

		// $ANTLR start "CApx"
		[GrammarRule("CApx")]
		private void mCApx()
		{

			try
			{
				int _type = CApx;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:132:6: ( C Delay A P X )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:132:8: C Delay A P X
				{
				mC(); 

				Match(KrlLexer.Delay); 

				mA(); 

				mP(); 

				mX(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "CApx"

		// $ANTLR start "Trigger"
		[GrammarRule("Trigger")]
		private void mTrigger()
		{

			try
			{
				int _type = Trigger;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:134:8: ( T R I G G E R )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:134:10: T R I G G E R
				{
				mT(); 

				mR(); 

				mI(); 

				mG(); 

				mG(); 

				mE(); 

				mR(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Trigger"

		// $ANTLR start "When"
		[GrammarRule("When")]
		private void mWhen()
		{

			try
			{
				int _type = When;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:136:6: ( W H E N )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:136:8: W H E N
				{
				mW(); 

				mH(); 

				mE(); 

				mN(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "When"

		// $ANTLR start "Continue"
		[GrammarRule("Continue")]
		private void mContinue()
		{

			try
			{
				int _type = Continue;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:138:10: ( C O N T I N U E )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:138:12: C O N T I N U E
				{
				mC(); 

				mO(); 

				mN(); 

				mT(); 

				mI(); 

				mN(); 

				mU(); 

				mE(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Continue"

		// $ANTLR start "Confirm"
		[GrammarRule("Confirm")]
		private void mConfirm()
		{

			try
			{
				int _type = Confirm;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:139:9: ( C O N F I R M )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:139:11: C O N F I R M
				{
				mC(); 

				mO(); 

				mN(); 

				mF(); 

				mI(); 

				mR(); 

				mM(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Confirm"

		// $ANTLR start "OnErrorProceed"
		[GrammarRule("OnErrorProceed")]
		private void mOnErrorProceed()
		{

			try
			{
				int _type = OnErrorProceed;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:143:3: ( O N Delay E R R O R Delay P R O C E E D )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:143:5: O N Delay E R R O R Delay P R O C E E D
				{
				mO(); 

				mN(); 

				Match(KrlLexer.Delay); 

				mE(); 

				mR(); 

				mR(); 

				mO(); 

				mR(); 

				Match(KrlLexer.Delay); 

				mP(); 

				mR(); 

				mO(); 

				mC(); 

				mE(); 

				mE(); 

				mD(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "OnErrorProceed"

		// $ANTLR start "Delay"
		[GrammarRule("Delay")]
		private void mDelay()
		{

			try
			{
				int _type = Delay;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:145:7: ( D E L A Y )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:145:9: D E L A Y
				{
				mD(); 

				mE(); 

				mL(); 

				mA(); 

				mY(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Delay"

		// $ANTLR start "Prio"
		[GrammarRule("Prio")]
		private void mPrio()
		{

			try
			{
				int _type = Prio;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:147:6: ( P R I O )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:147:8: P R I O
				{
				mP(); 

				mR(); 

				mI(); 

				mO(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Prio"

		// $ANTLR start "Do"
		[GrammarRule("Do")]
		private void mDo()
		{

			try
			{
				int _type = Do;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:149:4: ( D O )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:149:6: D O
				{
				mD(); 

				mO(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Do"

		// $ANTLR start "Exit"
		[GrammarRule("Exit")]
		private void mExit()
		{

			try
			{
				int _type = Exit;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:151:5: ( E X I T )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:151:7: E X I T
				{
				mE(); 

				mX(); 

				mI(); 

				mT(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Exit"

		// $ANTLR start "Interrupt"
		[GrammarRule("Interrupt")]
		private void mInterrupt()
		{

			try
			{
				int _type = Interrupt;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:153:10: ( I N T E R R U P T )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:153:12: I N T E R R U P T
				{
				mI(); 

				mN(); 

				mT(); 

				mE(); 

				mR(); 

				mR(); 

				mU(); 

				mP(); 

				mT(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Interrupt"

		// $ANTLR start "Brake"
		[GrammarRule("Brake")]
		private void mBrake()
		{

			try
			{
				int _type = Brake;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:155:7: ( B R A K E )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:155:9: B R A K E
				{
				mB(); 

				mR(); 

				mA(); 

				mK(); 

				mE(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Brake"

		// $ANTLR start "Return"
		[GrammarRule("Return")]
		private void mReturn()
		{

			try
			{
				int _type = Return;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:157:7: ( R E T U R N )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:157:9: R E T U R N
				{
				mR(); 

				mE(); 

				mT(); 

				mU(); 

				mR(); 

				mN(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Return"

		// $ANTLR start "Lin"
		[GrammarRule("Lin")]
		private void mLin()
		{

			try
			{
				int _type = Lin;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:159:4: ( L I N )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:159:6: L I N
				{
				mL(); 

				mI(); 

				mN(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Lin"

		// $ANTLR start "Circ"
		[GrammarRule("Circ")]
		private void mCirc()
		{

			try
			{
				int _type = Circ;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:161:5: ( C I R C )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:161:7: C I R C
				{
				mC(); 

				mI(); 

				mR(); 

				mC(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Circ"

		// $ANTLR start "LinRel"
		[GrammarRule("LinRel")]
		private void mLinRel()
		{

			try
			{
				int _type = LinRel;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:162:7: ( L I N Delay R E L )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:162:9: L I N Delay R E L
				{
				mL(); 

				mI(); 

				mN(); 

				Match(KrlLexer.Delay); 

				mR(); 

				mE(); 

				mL(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "LinRel"

		// $ANTLR start "PtpRel"
		[GrammarRule("PtpRel")]
		private void mPtpRel()
		{

			try
			{
				int _type = PtpRel;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:163:7: ( P T P Delay R E L )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:163:9: P T P Delay R E L
				{
				mP(); 

				mT(); 

				mP(); 

				Match(KrlLexer.Delay); 

				mR(); 

				mE(); 

				mL(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "PtpRel"

		// $ANTLR start "CircRel"
		[GrammarRule("CircRel")]
		private void mCircRel()
		{

			try
			{
				int _type = CircRel;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:164:7: ( C I R C Delay R E L )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:164:9: C I R C Delay R E L
				{
				mC(); 

				mI(); 

				mR(); 

				mC(); 

				Match(KrlLexer.Delay); 

				mR(); 

				mE(); 

				mL(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "CircRel"

		// $ANTLR start "Spline"
		[GrammarRule("Spline")]
		private void mSpline()
		{

			try
			{
				int _type = Spline;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:166:7: ( S P L I N E )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:166:9: S P L I N E
				{
				mS(); 

				mP(); 

				mL(); 

				mI(); 

				mN(); 

				mE(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Spline"

		// $ANTLR start "Ptp_Spline"
		[GrammarRule("Ptp_Spline")]
		private void mPtp_Spline()
		{

			try
			{
				int _type = Ptp_Spline;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:167:10: ( P T P Delay S P L I N E )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:167:12: P T P Delay S P L I N E
				{
				mP(); 

				mT(); 

				mP(); 

				Match(KrlLexer.Delay); 

				mS(); 

				mP(); 

				mL(); 

				mI(); 

				mN(); 

				mE(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Ptp_Spline"

		// $ANTLR start "EndSpline"
		[GrammarRule("EndSpline")]
		private void mEndSpline()
		{

			try
			{
				int _type = EndSpline;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:168:10: ( E N D S P L I N E )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:168:12: E N D S P L I N E
				{
				mE(); 

				mN(); 

				mD(); 

				mS(); 

				mP(); 

				mL(); 

				mI(); 

				mN(); 

				mE(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "EndSpline"

		// $ANTLR start "SLin"
		[GrammarRule("SLin")]
		private void mSLin()
		{

			try
			{
				int _type = SLin;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:170:5: ( S L I N )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:170:7: S L I N
				{
				mS(); 

				mL(); 

				mI(); 

				mN(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "SLin"

		// $ANTLR start "SPl"
		[GrammarRule("SPl")]
		private void mSPl()
		{

			try
			{
				int _type = SPl;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:172:4: ( S P L )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:172:6: S P L
				{
				mS(); 

				mP(); 

				mL(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "SPl"

		// $ANTLR start "SCirc"
		[GrammarRule("SCirc")]
		private void mSCirc()
		{

			try
			{
				int _type = SCirc;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:174:6: ( S C I R C )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:174:8: S C I R C
				{
				mS(); 

				mC(); 

				mI(); 

				mR(); 

				mC(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "SCirc"

		// $ANTLR start "SPtp"
		[GrammarRule("SPtp")]
		private void mSPtp()
		{

			try
			{
				int _type = SPtp;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:176:5: ( S P T P )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:176:7: S P T P
				{
				mS(); 

				mP(); 

				mT(); 

				mP(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "SPtp"

		// $ANTLR start "SPlRel"
		[GrammarRule("SPlRel")]
		private void mSPlRel()
		{

			try
			{
				int _type = SPlRel;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:178:7: ( S P L Delay R E L )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:178:9: S P L Delay R E L
				{
				mS(); 

				mP(); 

				mL(); 

				Match(KrlLexer.Delay); 

				mR(); 

				mE(); 

				mL(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "SPlRel"

		// $ANTLR start "SPtpRel"
		[GrammarRule("SPtpRel")]
		private void mSPtpRel()
		{

			try
			{
				int _type = SPtpRel;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:180:8: ( S P T P Delay R E L )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:180:10: S P T P Delay R E L
				{
				mS(); 

				mP(); 

				mT(); 

				mP(); 

				Match(KrlLexer.Delay); 

				mR(); 

				mE(); 

				mL(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "SPtpRel"

		// $ANTLR start "SLinRel"
		[GrammarRule("SLinRel")]
		private void mSLinRel()
		{

			try
			{
				int _type = SLinRel;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:181:8: ( S L I N Delay R E L )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:181:10: S L I N Delay R E L
				{
				mS(); 

				mL(); 

				mI(); 

				mN(); 

				Match(KrlLexer.Delay); 

				mR(); 

				mE(); 

				mL(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "SLinRel"

		// $ANTLR start "SCircRel"
		[GrammarRule("SCircRel")]
		private void mSCircRel()
		{

			try
			{
				int _type = SCircRel;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:182:9: ( S C I R C Delay R E L )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:182:11: S C I R C Delay R E L
				{
				mS(); 

				mC(); 

				mI(); 

				mR(); 

				mC(); 

				Match(KrlLexer.Delay); 

				mR(); 

				mE(); 

				mL(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "SCircRel"

		// $ANTLR start "CDis"
		[GrammarRule("CDis")]
		private void mCDis()
		{

			try
			{
				int _type = CDis;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:184:7: ( C Delay D I S )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:184:9: C Delay D I S
				{
				mC(); 

				Match(KrlLexer.Delay); 

				mD(); 

				mI(); 

				mS(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "CDis"

		// $ANTLR start "CSpl"
		[GrammarRule("CSpl")]
		private void mCSpl()
		{

			try
			{
				int _type = CSpl;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:187:7: ( C Delay S P L )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:187:9: C Delay S P L
				{
				mC(); 

				Match(KrlLexer.Delay); 

				mS(); 

				mP(); 

				mL(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "CSpl"

		// $ANTLR start "CVel"
		[GrammarRule("CVel")]
		private void mCVel()
		{

			try
			{
				int _type = CVel;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:190:7: ( C Delay V E L )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:190:9: C Delay V E L
				{
				mC(); 

				Match(KrlLexer.Delay); 

				mV(); 

				mE(); 

				mL(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "CVel"

		// $ANTLR start "COri"
		[GrammarRule("COri")]
		private void mCOri()
		{

			try
			{
				int _type = COri;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:192:6: ( C Delay O R I )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:192:8: C Delay O R I
				{
				mC(); 

				Match(KrlLexer.Delay); 

				mO(); 

				mR(); 

				mI(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "COri"

		// $ANTLR start "Ca"
		[GrammarRule("Ca")]
		private void mCa()
		{

			try
			{
				int _type = Ca;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:194:4: ( C A )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:194:6: C A
				{
				mC(); 

				mA(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Ca"

		// $ANTLR start "Loop"
		[GrammarRule("Loop")]
		private void mLoop()
		{

			try
			{
				int _type = Loop;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:195:6: ( L O O P )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:195:8: L O O P
				{
				mL(); 

				mO(); 

				mO(); 

				mP(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Loop"

		// $ANTLR start "EndLoop"
		[GrammarRule("EndLoop")]
		private void mEndLoop()
		{

			try
			{
				int _type = EndLoop;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:197:9: ( E N D L O O P )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:197:11: E N D L O O P
				{
				mE(); 

				mN(); 

				mD(); 

				mL(); 

				mO(); 

				mO(); 

				mP(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "EndLoop"

		// $ANTLR start "Goto"
		[GrammarRule("Goto")]
		private void mGoto()
		{

			try
			{
				int _type = Goto;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:199:6: ( G O T O )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:199:8: G O T O
				{
				mG(); 

				mO(); 

				mT(); 

				mO(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Goto"

		// $ANTLR start "Resume"
		[GrammarRule("Resume")]
		private void mResume()
		{

			try
			{
				int _type = Resume;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:201:8: ( R E S U M E )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:201:10: R E S U M E
				{
				mR(); 

				mE(); 

				mS(); 

				mU(); 

				mM(); 

				mE(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Resume"

		// $ANTLR start "MoveEmi"
		[GrammarRule("MoveEmi")]
		private void mMoveEmi()
		{

			try
			{
				int _type = MoveEmi;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:203:8: ( M O V E E Delay E M I )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:203:10: M O V E E Delay E M I
				{
				mM(); 

				mO(); 

				mV(); 

				mE(); 

				Match(KrlLexer.Delay); 

				mE(); 

				mM(); 

				mI(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "MoveEmi"

		// $ANTLR start "DigIn"
		[GrammarRule("DigIn")]
		private void mDigIn()
		{

			try
			{
				int _type = DigIn;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:204:7: ( D I G I N )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:204:9: D I G I N
				{
				mD(); 

				mI(); 

				mG(); 

				mI(); 

				mN(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "DigIn"

		// $ANTLR start "Import"
		[GrammarRule("Import")]
		private void mImport()
		{

			try
			{
				int _type = Import;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:206:8: ( I M P O R T )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:206:10: I M P O R T
				{
				mI(); 

				mM(); 

				mP(); 

				mO(); 

				mR(); 

				mT(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Import"

		// $ANTLR start "Channel"
		[GrammarRule("Channel")]
		private void mChannel()
		{

			try
			{
				int _type = Channel;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:212:4: ( C H A N N E L )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:212:6: C H A N N E L
				{
				mC(); 

				mH(); 

				mA(); 

				mN(); 

				mN(); 

				mE(); 

				mL(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Channel"

		// $ANTLR start "Copen"
		[GrammarRule("Copen")]
		private void mCopen()
		{

			try
			{
				int _type = Copen;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:213:6: ( C O P E N )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:213:8: C O P E N
				{
				mC(); 

				mO(); 

				mP(); 

				mE(); 

				mN(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Copen"

		// $ANTLR start "Cread"
		[GrammarRule("Cread")]
		private void mCread()
		{

			try
			{
				int _type = Cread;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:214:6: ( C R E A D )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:214:8: C R E A D
				{
				mC(); 

				mR(); 

				mE(); 

				mA(); 

				mD(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Cread"

		// $ANTLR start "Cwrite"
		[GrammarRule("Cwrite")]
		private void mCwrite()
		{

			try
			{
				int _type = Cwrite;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:215:7: ( C W R I T E )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:215:9: C W R I T E
				{
				mC(); 

				mW(); 

				mR(); 

				mI(); 

				mT(); 

				mE(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Cwrite"

		// $ANTLR start "Cclose"
		[GrammarRule("Cclose")]
		private void mCclose()
		{

			try
			{
				int _type = Cclose;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:216:7: ( C C L O S E )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:216:9: C C L O S E
				{
				mC(); 

				mC(); 

				mL(); 

				mO(); 

				mS(); 

				mE(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Cclose"

		// $ANTLR start "Pulse"
		[GrammarRule("Pulse")]
		private void mPulse()
		{

			try
			{
				int _type = Pulse;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:217:7: ( P U L S E )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:217:9: P U L S E
				{
				mP(); 

				mU(); 

				mL(); 

				mS(); 

				mE(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Pulse"

		// $ANTLR start "Swrite"
		[GrammarRule("Swrite")]
		private void mSwrite()
		{

			try
			{
				int _type = Swrite;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:218:7: ( S W R I T E )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:218:9: S W R I T E
				{
				mS(); 

				mW(); 

				mR(); 

				mI(); 

				mT(); 

				mE(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Swrite"

		// $ANTLR start "Sread"
		[GrammarRule("Sread")]
		private void mSread()
		{

			try
			{
				int _type = Sread;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:219:7: ( S R E A D )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:219:9: S R E A D
				{
				mS(); 

				mR(); 

				mE(); 

				mA(); 

				mD(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Sread"

		// $ANTLR start "Cast_From"
		[GrammarRule("Cast_From")]
		private void mCast_From()
		{

			try
			{
				int _type = Cast_From;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:220:11: ( C A S T Delay F R O M )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:220:13: C A S T Delay F R O M
				{
				mC(); 

				mA(); 

				mS(); 

				mT(); 

				Match(KrlLexer.Delay); 

				mF(); 

				mR(); 

				mO(); 

				mM(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Cast_From"

		// $ANTLR start "Cast_To"
		[GrammarRule("Cast_To")]
		private void mCast_To()
		{

			try
			{
				int _type = Cast_To;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:222:2: ( C A S T Delay T O )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:222:4: C A S T Delay T O
				{
				mC(); 

				mA(); 

				mS(); 

				mT(); 

				Match(KrlLexer.Delay); 

				mT(); 

				mO(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Cast_To"

		// $ANTLR start "Stop"
		[GrammarRule("Stop")]
		private void mStop()
		{

			try
			{
				int _type = Stop;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:224:5: ( S T O P )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:224:7: S T O P
				{
				mS(); 

				mT(); 

				mO(); 

				mP(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Stop"

		// $ANTLR start "Start"
		[GrammarRule("Start")]
		private void mStart()
		{

			try
			{
				int _type = Start;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:226:6: ( S T A R T )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:226:8: S T A R T
				{
				mS(); 

				mT(); 

				mA(); 

				mR(); 

				mT(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Start"

		// $ANTLR start "Const_Vel"
		[GrammarRule("Const_Vel")]
		private void mConst_Vel()
		{

			try
			{
				int _type = Const_Vel;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:228:11: ( C O N S T Delay V E L )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:228:13: C O N S T Delay V E L
				{
				mC(); 

				mO(); 

				mN(); 

				mS(); 

				mT(); 

				Match(KrlLexer.Delay); 

				mV(); 

				mE(); 

				mL(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Const_Vel"

		// $ANTLR start "OnStart"
		[GrammarRule("OnStart")]
		private void mOnStart()
		{

			try
			{
				int _type = OnStart;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:230:8: ( O N S T A R T )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:230:10: O N S T A R T
				{
				mO(); 

				mN(); 

				mS(); 

				mT(); 

				mA(); 

				mR(); 

				mT(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "OnStart"

		// $ANTLR start "InternalStrucs"
		[GrammarRule("InternalStrucs")]
		private void mInternalStrucs()
		{

			try
			{
				int _type = InternalStrucs;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:238:5: ( Frame | CallStack | Pos | Axis | E6Axis | E3Axis | E6Pos | E3Pos )
				int alt2=8;
				switch ( input.LA(1) ) 
				{
				case 'F':
				case 'f':
					{
					alt2 = 1;
					}
					break;
				case 'C':
				case 'c':
					{
					alt2 = 2;
					}
					break;
				case 'P':
				case 'p':
					{
					alt2 = 3;
					}
					break;
				case 'A':
				case 'a':
					{
					alt2 = 4;
					}
					break;
				case 'E':
				case 'e':
					{
					int LA2_5 = input.LA(2);

					if ( (LA2_5 == KrlLexer.CallStack) )
					{
						int LA2_8 = input.LA(3);

						if ( (LA2_8 == KrlLexer.CircRel || LA2_8 == KrlLexer.Digit) )
						{
						    alt2 = 5;
						}
						else if ( (LA2_8 == KrlLexer.D || LA2_8 == KrlLexer.EndSpline) )
						{
						    alt2 = 7;
						}
						else 
						{
						    NoViableAltException nvae =
						        new NoViableAltException("", 2, 6, input);

						    throw nvae;
						}
					}
					else if ( (LA2_5 == KrlLexer.CVel) )
					{
						int LA2_9 = input.LA(3);

						if ( (LA2_9 == KrlLexer.CircRel || LA2_9 == KrlLexer.Digit) )
						{
						    alt2 = 6;
						}
						else if ( (LA2_9 == KrlLexer.D || LA2_9 == KrlLexer.EndSpline) )
						{
						    alt2 = 8;
						}
						else 
						{
						    NoViableAltException nvae =
						        new NoViableAltException("", 2, 7, input);

						    throw nvae;
						}
					}
					else 
					{
					    NoViableAltException nvae =
					        new NoViableAltException("", 2, 5, input);

					    throw nvae;
					}
					}
					break;
				default:
					{
					    NoViableAltException nvae =
					        new NoViableAltException("", 2, 0, input);

					    throw nvae;
					}
				}

				switch (alt2) 
				{
				    case 1 :
				        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:238:7: Frame
				        {
				        	mFrame(); 

				        }
				        break;
				    case 2 :
				        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:239:9: CallStack
				        {
				        	mCallStack(); 

				        }
				        break;
				    case 3 :
				        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:240:9: Pos
				        {
				        	mPos(); 

				        }
				        break;
				    case 4 :
				        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:241:8: Axis
				        {
				        	mAxis(); 

				        }
				        break;
				    case 5 :
				        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:242:9: E6Axis
				        {
				        	mE6Axis(); 

				        }
				        break;
				    case 6 :
				        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:243:9: E3Axis
				        {
				        	mE3Axis(); 

				        }
				        break;
				    case 7 :
				        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:244:9: E6Pos
				        {
				        	mE6Pos(); 

				        }
				        break;
				    case 8 :
				        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:245:9: E3Pos
				        {
				        	mE3Pos(); 

				        }
				        break;

				}
				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "InternalStrucs"

		// $ANTLR start "Quote"
		[GrammarRule("Quote")]
		private void mQuote()
		{

			try
			{
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:252:7: ( '\"' )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:252:9: '\\\"'
				{
				Match('\"'); 

				}

			}
			finally
			{
			}
		}
		// $ANTLR end "Quote"

		// $ANTLR start "SingleQuote"
		[GrammarRule("SingleQuote")]
		private void mSingleQuote()
		{

			try
			{
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:255:13: ( '\\'' )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:255:15: '\\''
				{
				Match('\''); 

				}

			}
			finally
			{
			}
		}
		// $ANTLR end "SingleQuote"

		// $ANTLR start "BracketLeft"
		[GrammarRule("BracketLeft")]
		private void mBracketLeft()
		{

			try
			{
				int _type = BracketLeft;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:258:2: ( '(' )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:258:4: '('
				{
				Match('('); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "BracketLeft"

		// $ANTLR start "BracketRight"
		[GrammarRule("BracketRight")]
		private void mBracketRight()
		{

			try
			{
				int _type = BracketRight;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:261:3: ( ')' )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:261:5: ')'
				{
				Match(')'); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "BracketRight"

		// $ANTLR start "BracketCurlyLeft"
		[GrammarRule("BracketCurlyLeft")]
		private void mBracketCurlyLeft()
		{

			try
			{
				int _type = BracketCurlyLeft;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:267:8: ( '{' )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:267:10: '{'
				{
				Match('{'); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "BracketCurlyLeft"

		// $ANTLR start "BracketCurlyRight"
		[GrammarRule("BracketCurlyRight")]
		private void mBracketCurlyRight()
		{

			try
			{
				int _type = BracketCurlyRight;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:270:9: ( '}' )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:270:11: '}'
				{
				Match('}'); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "BracketCurlyRight"

		// $ANTLR start "BracketSquareLeft"
		[GrammarRule("BracketSquareLeft")]
		private void mBracketSquareLeft()
		{

			try
			{
				int _type = BracketSquareLeft;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:273:10: ( '[' )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:273:12: '['
				{
				Match('['); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "BracketSquareLeft"

		// $ANTLR start "BracketSquareRight"
		[GrammarRule("BracketSquareRight")]
		private void mBracketSquareRight()
		{

			try
			{
				int _type = BracketSquareRight;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:276:11: ( ']' )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:276:13: ']'
				{
				Match(']'); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "BracketSquareRight"

		// $ANTLR start "Equal"
		[GrammarRule("Equal")]
		private void mEqual()
		{

			try
			{
				int _type = Equal;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:279:6: ( '=' )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:279:8: '='
				{
				Match('='); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Equal"

		// $ANTLR start "Plus"
		[GrammarRule("Plus")]
		private void mPlus()
		{

			try
			{
				int _type = Plus;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:282:5: ( '+' )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:282:7: '+'
				{
				Match('+'); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Plus"

		// $ANTLR start "Minus"
		[GrammarRule("Minus")]
		private void mMinus()
		{

			try
			{
				int _type = Minus;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:285:6: ( '-' )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:285:8: '-'
				{
				Match('-'); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Minus"

		// $ANTLR start "Colon"
		[GrammarRule("Colon")]
		private void mColon()
		{

			try
			{
				int _type = Colon;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:288:6: ( ':' )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:288:8: ':'
				{
				Match(':'); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Colon"

		// $ANTLR start "Mult"
		[GrammarRule("Mult")]
		private void mMult()
		{

			try
			{
				int _type = Mult;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:291:5: ( '*' )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:291:7: '*'
				{
				Match('*'); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Mult"

		// $ANTLR start "Div"
		[GrammarRule("Div")]
		private void mDiv()
		{

			try
			{
				int _type = Div;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:294:4: ( '/' )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:294:6: '/'
				{
				Match('/'); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Div"

		// $ANTLR start "Comma"
		[GrammarRule("Comma")]
		private void mComma()
		{

			try
			{
				int _type = Comma;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:297:6: ( ',' )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:297:8: ','
				{
				Match(','); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Comma"

		// $ANTLR start "RelOp"
		[GrammarRule("RelOp")]
		private void mRelOp()
		{

			try
			{
				int _type = RelOp;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:302:7: ( '==' | '<>' | '<' | '>' | '>=' | '<=' )
				int alt3=6;
				int LA3_0 = input.LA(1);

				if ( (LA3_0 == '=') )
				{
				    alt3 = 1;
				}
				else if ( (LA3_0 == '<') )
				{
				    switch ( input.LA(2) ) 
				    {
				    case '=':
				    	{
				        alt3 = 6;
				        }
				        break;
				    case '>':
				    	{
				        alt3 = 2;
				        }
				        break;
				    default:
				    	{
				        alt3 = 3;
				        }
				        break;
				    }

				}
				else if ( (LA3_0 == '>') )
				{
				    int LA3_3 = input.LA(2);

				    if ( (LA3_3 == '=') )
				    {
				        alt3 = 5;
				    }
				    else 
				    {
				        alt3 = 4;
				    }
				}
				else 
				{
				    NoViableAltException nvae =
				        new NoViableAltException("", 3, 0, input);

				    throw nvae;
				}
				switch (alt3) 
				{
				    case 1 :
				        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:302:9: '=='
				        {
				        	Match("=="); 


				        }
				        break;
				    case 2 :
				        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:303:9: '<>'
				        {
				        	Match("<>"); 


				        }
				        break;
				    case 3 :
				        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:304:9: '<'
				        {
				        	Match('<'); 

				        }
				        break;
				    case 4 :
				        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:305:9: '>'
				        {
				        	Match('>'); 

				        }
				        break;
				    case 5 :
				        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:306:9: '>='
				        {
				        	Match(">="); 


				        }
				        break;
				    case 6 :
				        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:307:9: '<='
				        {
				        	Match("<="); 


				        }
				        break;

				}
				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "RelOp"

		// $ANTLR start "NrSign"
		[GrammarRule("NrSign")]
		private void mNrSign()
		{

			try
			{
				int _type = NrSign;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:310:5: ( '#' )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:310:7: '#'
				{
				Match('#'); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "NrSign"

		// $ANTLR start "LiteralHex"
		[GrammarRule("LiteralHex")]
		private void mLiteralHex()
		{

			try
			{
				int _type = LiteralHex;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:314:3: ( ( '+' | '-' )? SingleQuote H HexNumber SingleQuote )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:314:5: ( '+' | '-' )? SingleQuote H HexNumber SingleQuote
				{
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:314:5: ( '+' | '-' )?
				int alt4=2;
				int LA4_0 = input.LA(1);

				if ( (LA4_0 == '+' || LA4_0 == '-') )
				{
				    alt4 = 1;
				}
				switch (alt4) 
				{
				    case 1 :
				        {
				        if ( input.LA(1) == '+' || input.LA(1) == '-' )
				        {
				            input.Consume();
				        }
				        else 
				        {
				            MismatchedSetException mse = new MismatchedSetException(null,input);
				            Recover(mse);
				            throw mse;}


				        }
				        break;

				}


				mSingleQuote(); 

				mH(); 

				mHexNumber(); 

				mSingleQuote(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "LiteralHex"

		// $ANTLR start "LiteralBin"
		[GrammarRule("LiteralBin")]
		private void mLiteralBin()
		{

			try
			{
				int _type = LiteralBin;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:317:3: ( ( '+' | '-' )? SingleQuote B ( '0' | '1' )+ SingleQuote )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:317:6: ( '+' | '-' )? SingleQuote B ( '0' | '1' )+ SingleQuote
				{
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:317:6: ( '+' | '-' )?
				int alt5=2;
				int LA5_0 = input.LA(1);

				if ( (LA5_0 == '+' || LA5_0 == '-') )
				{
				    alt5 = 1;
				}
				switch (alt5) 
				{
				    case 1 :
				        {
				        if ( input.LA(1) == '+' || input.LA(1) == '-' )
				        {
				            input.Consume();
				        }
				        else 
				        {
				            MismatchedSetException mse = new MismatchedSetException(null,input);
				            Recover(mse);
				            throw mse;}


				        }
				        break;

				}


				mSingleQuote(); 

				mB(); 

				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:319:5: ( '0' | '1' )+
				int cnt6=0;
				while (true)
				{
				    int alt6=2;
				    int LA6_0 = input.LA(1);

				    if ( ((LA6_0 >= '0' && LA6_0 <= '1')) )
				    {
				        alt6 = 1;
				    }

				    if ( alt6 != 1 )
				    {
				        if ( cnt6 >= 1 ) break;
				        EarlyExitException eee =
				            new EarlyExitException(6, input);
				        throw eee;
				    }

				    input.Consume();
				    cnt6++;
				}


				mSingleQuote(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "LiteralBin"

		// $ANTLR start "Digit"
		[GrammarRule("Digit")]
		private void mDigit()
		{

			try
			{
				if ( (input.LA(1) >= '0' && input.LA(1) <= '9') )
				{
				    input.Consume();
				}
				else
				{
				    MismatchedSetException mse = new MismatchedSetException((BitSet) null, input);
				    Recover(mse);
				    throw mse;
				}

			}
			finally
			{
			}
		}
		// $ANTLR end "Digit"

		// $ANTLR start "Period"
		[GrammarRule("Period")]
		private void mPeriod()
		{

			try
			{
				int _type = Period;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:324:7: ( '.' )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:324:9: '.'
				{
				Match('.'); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Period"

		// $ANTLR start "LiteralNumber"
		[GrammarRule("LiteralNumber")]
		private void mLiteralNumber()
		{

			try
			{
				int _type = LiteralNumber;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:327:3: ( ( Digit )+ )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:328:3: ( Digit )+
				{
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:328:3: ( Digit )+
				int cnt7=0;
				while (true)
				{
				    int alt7=2;
				    int LA7_0 = input.LA(1);

				    if ( ((LA7_0 >= '0' && LA7_0 <= '9')) )
				    {
				        alt7 = 1;
				    }

				    if ( alt7 != 1 )
				    {
				        if ( cnt7 >= 1 ) break;
				        EarlyExitException eee =
				            new EarlyExitException(7, input);
				        throw eee;
				    }

				    input.Consume();
				    cnt7++;
				}


				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "LiteralNumber"

		// $ANTLR start "EscapedQuote"
		[GrammarRule("EscapedQuote")]
		private void mEscapedQuote()
		{

			try
			{
				int _type = EscapedQuote;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:332:2: ( '\\'\"\\'' )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:332:4: '\\'\"\\''
				{
				Match("'\"'"); 



				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "EscapedQuote"

		// $ANTLR start "LiteralString"
		[GrammarRule("LiteralString")]
		private void mLiteralString()
		{

			try
			{
				int _type = LiteralString;
				int _channel = DefaultTokenChannel;
				// ( Quote ( EscapedQuote | ~ Quote )+ Quote )
				{
				mQuote(); 

				int cnt8=0;
				while (true)
				{
				    int alt8=3;
				    int LA8_0 = input.LA(1);

				    if ( (LA8_0 == '\'') )
				    {
				        int LA8_1 = input.LA(2);

				        if ( (LA8_1 == '\"') )
				        {
				            int LA8_3 = input.LA(3);

				            if ( (LA8_3 == '\'') )
				            {
				                alt8 = 1;
				            }
				            else
				            {
				                alt8 = 2;
				            }
				        }
				        else if ( ((LA8_1 >= '\u0000' && LA8_1 <= '!') || (LA8_1 >= '#' && LA8_1 <= '\uFFFF')) )
				        {
				            alt8 = 2;
				        }
				    }
				    else if ( ((LA8_0 >= '\u0000' && LA8_0 <= '!') || (LA8_0 >= '#' && LA8_0 <= '&') || (LA8_0 >= '(' && LA8_0 <= '\uFFFF')) )
				    {
				        alt8 = 2;
				    }

				    if ( alt8 == 3 )
				    {
				        if ( cnt8 >= 1 ) break;
				        EarlyExitException eee =
				            new EarlyExitException(8, input);
				        throw eee;
				    }

				    switch (alt8) 
				    {
				    case 1 :
				        {
				        	mEscapedQuote(); 

				        }
				        break;
				    case 2 :
				        {
				        	input.Consume();

				        }
				        break;
				    }
				    cnt8++;
				}


				mQuote(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "LiteralString"

		// $ANTLR start "LiteralReal"
		[GrammarRule("LiteralReal")]
		private void mLiteralReal()
		{

			try
			{
				int _type = LiteralReal;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:344:3: ( NumLitDot ( LiteralNumber )? ( Exponent )? | Period LiteralNumber ( Exponent )? | LiteralNumber Exponent )
				int alt12=3;
				alt12 = dfa12.Predict(input);
				switch (alt12) 
				{
				    case 1 :
				        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:344:5: NumLitDot ( LiteralNumber )? ( Exponent )?
				        {
				        	mNumLitDot(); 

				        	// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:344:15: ( LiteralNumber )?
				        	int alt9=2;
				        	int LA9_0 = input.LA(1);

				        	if ( ((LA9_0 >= '0' && LA9_0 <= '9')) )
				        	{
				        	    alt9 = 1;
				        	}
				        	switch (alt9) 
				        	{
				        	    case 1 :
				        	        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:344:15: LiteralNumber
				        	        {
				        	        mLiteralNumber(); 


				        	        }
				        	        break;

				        	}


				        	// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:344:31: ( Exponent )?
				        	int alt10=2;
				        	int LA10_0 = input.LA(1);

				        	if ( (LA10_0 == 'E') )
				        	{
				        	    alt10 = 1;
				        	}
				        	switch (alt10) 
				        	{
				        	    case 1 :
				        	        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:344:31: Exponent
				        	        {
				        	        mExponent(); 


				        	        }
				        	        break;

				        	}


				        }
				        break;
				    case 2 :
				        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:345:5: Period LiteralNumber ( Exponent )?
				        {
				        	mPeriod(); 

				        	mLiteralNumber(); 

				        	// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:345:26: ( Exponent )?
				        	int alt11=2;
				        	int LA11_0 = input.LA(1);

				        	if ( (LA11_0 == 'E') )
				        	{
				        	    alt11 = 1;
				        	}
				        	switch (alt11) 
				        	{
				        	    case 1 :
				        	        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:345:26: Exponent
				        	        {
				        	        mExponent(); 


				        	        }
				        	        break;

				        	}


				        }
				        break;
				    case 3 :
				        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:346:5: LiteralNumber Exponent
				        {
				        	mLiteralNumber(); 

				        	mExponent(); 

				        }
				        break;

				}
				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "LiteralReal"

		// $ANTLR start "Version"
		[GrammarRule("Version")]
		private void mVersion()
		{

			try
			{
				int _type = Version;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:351:3: ( NumLitDot NumLitDot LiteralNumber ( Delay LiteralNumber )? )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:351:5: NumLitDot NumLitDot LiteralNumber ( Delay LiteralNumber )?
				{
				mNumLitDot(); 

				mNumLitDot(); 

				mLiteralNumber(); 

				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:351:39: ( Delay LiteralNumber )?
				int alt13=2;
				int LA13_0 = input.LA(1);

				if ( (LA13_0 == Delay) )
				{
				    alt13 = 1;
				}
				switch (alt13) 
				{
				    case 1 :
				        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:351:40: Delay LiteralNumber
				        {
				        	Match(Delay); 

				        	mLiteralNumber(); 

				        }
				        break;

				}


				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Version"

		// $ANTLR start "NumLitDot"
		[GrammarRule("NumLitDot")]
		private void mNumLitDot()
		{

			try
			{
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:354:10: ( LiteralNumber Period )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:355:3: LiteralNumber Period
				{
				mLiteralNumber(); 

				mPeriod(); 

				}

			}
			finally
			{
			}
		}
		// $ANTLR end "NumLitDot"

		// $ANTLR start "Exponent"
		[GrammarRule("Exponent")]
		private void mExponent()
		{

			try
			{
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:357:3: ( 'E' ( '+' | '-' )? LiteralNumber )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:357:5: 'E' ( '+' | '-' )? LiteralNumber
				{
				Match('E'); 

				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:357:9: ( '+' | '-' )?
				int alt14=2;
				int LA14_0 = input.LA(1);

				if ( (LA14_0 == '+' || LA14_0 == '-') )
				{
				    alt14 = 1;
				}
				switch (alt14) 
				{
				    case 1 :
				        {
				        if ( input.LA(1) == '+' || input.LA(1) == '-' )
				        {
				            input.Consume();
				        }
				        else 
				        {
				            MismatchedSetException mse = new MismatchedSetException(null,input);
				            Recover(mse);
				            throw mse;}


				        }
				        break;

				}


				mLiteralNumber(); 

				}

			}
			finally
			{
			}
		}
		// $ANTLR end "Exponent"

		// $ANTLR start "HexLet"
		[GrammarRule("HexLet")]
		private void mHexLet()
		{

			try
			{
				if ( (input.LA(1) >= KrlLexer.CircRel && input.LA(1) <= KrlLexer.Confirm) || (input.LA(1) >= KrlLexer.Digit && input.LA(1) <= KrlLexer.E3Pos) )
				{
				    input.Consume();
				}
				else
				{
				    MismatchedSetException mse = new MismatchedSetException((BitSet) null, input);
				    Recover(mse);
				    throw mse;
				}

			}
			finally
			{
			}
		}
		// $ANTLR end "HexLet"

		// $ANTLR start "HexNumber"
		[GrammarRule("HexNumber")]
		private void mHexNumber()
		{

			try
			{
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:362:10: ( ( '0' .. '9' | HexLet )+ )
				{
				int cnt15=0;
				while (true)
				{
				    int alt15=2;
				    int LA15_0 = input.LA(1);

				    if ( ((LA15_0 >= '0' && LA15_0 <= '9') || (LA15_0 >= 'A' && LA15_0 <= 'F') || (LA15_0 >= 'a' && LA15_0 <= 'f')) )
				    {
				        alt15 = 1;
				    }

				    if ( alt15 != 1 )
				    {
				        if ( cnt15 >= 1 ) break;
				        EarlyExitException eee =
				            new EarlyExitException(15, input);
				        throw eee;
				    }

				    input.Consume();
				    cnt15++;
				}


				}

			}
			finally
			{
			}
		}
		// $ANTLR end "HexNumber"

		// $ANTLR start "Id"
		[GrammarRule("Id")]
		private void mId()
		{

			try
			{
				int _type = KrlLexer.Id;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:368:3: ( ( '$' | 'A' .. 'Z' | '_' | 'a' .. 'z' ) ( '$' | '0' .. '9' | 'A' .. 'Z' | '_' | 'a' .. 'z' )* )
				{
				if ( input.LA(1) == '$' || (input.LA(1) >= 'A' && input.LA(1) <= 'Z') || input.LA(1) == '_' || (input.LA(1) >= 'a' && input.LA(1) <= 'z') )
				{
				    input.Consume();
				}
				else 
				{
				    MismatchedSetException mse = new MismatchedSetException(null,input);
				    Recover(mse);
				    throw mse;}


				while (true)
				{
				    int alt16=2;
				    int LA16_0 = input.LA(1);

				    if ( (LA16_0 == '$' || (LA16_0 >= '0' && LA16_0 <= '9') || (LA16_0 >= 'A' && LA16_0 <= 'Z') || LA16_0 == '_' || (LA16_0 >= 'a' && LA16_0 <= 'z')) )
				    {
				        alt16 = 1;
				    }

				    if ( alt16 != 1 ) break;

				    input.Consume();
				}


				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Id"

		// $ANTLR start "WS"
		[GrammarRule("WS")]
		private void mWS()
		{

			try
			{
				int _type = WS;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:374:3: ( '\\t' | ' ' )
				{
				if ( input.LA(1) == '\t' || input.LA(1) == ' ' )
				{
				    input.Consume();
				}
				else 
				{
				    MismatchedSetException mse = new MismatchedSetException(null,input);
				    Recover(mse);
				    throw mse;}


				}

				_channel = Do;
				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "WS"

		// $ANTLR start "Newline"
		[GrammarRule("Newline")]
		private void mNewline()
		{

			try
			{
				int _type = Newline;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:378:2: ( ( Comment )? ( '\\n' ) | ( Comment )? ( '\\r' ) | ( Comment )? ( '\\r' '\\n' ) )
				int alt20=3;
				alt20 = dfa20.Predict(input);
				switch (alt20) 
				{
				    case 1 :
				        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:380:2: ( Comment )? ( '\\n' )
				        {
				        	// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:380:2: ( Comment )?
				        	int alt17=2;
				        	int LA17_0 = input.LA(1);

				        	if ( (LA17_0 == Cclose) )
				        	{
				        	    alt17 = 1;
				        	}
				        	switch (alt17) 
				        	{
				        	    case 1 :
				        	        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:380:2: Comment
				        	        {
				        	        mComment(); 


				        	        }
				        	        break;

				        	}


				        Match('\n'); 

				        }
				        break;
				    case 2 :
				        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:381:5: ( Comment )? ( '\\r' )
				        {
				        	// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:381:5: ( Comment )?
				        	int alt18=2;
				        	int LA18_0 = input.LA(1);

				        	if ( (LA18_0 == Cclose) )
				        	{
				        	    alt18 = 1;
				        	}
				        	switch (alt18) 
				        	{
				        	    case 1 :
				        	        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:381:5: Comment
				        	        {
				        	        mComment(); 


				        	        }
				        	        break;

				        	}


				        Match("\r"); 



				        }
				        break;
				    case 3 :
				        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:382:8: ( Comment )? ( '\\r' '\\n' )
				        {
				        	// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:382:8: ( Comment )?
				        	int alt19=2;
				        	int LA19_0 = input.LA(1);

				        	if ( (LA19_0 == Cclose) )
				        	{
				        	    alt19 = 1;
				        	}
				        	switch (alt19) 
				        	{
				        	    case 1 :
				        	        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:382:8: Comment
				        	        {
				        	        mComment(); 


				        	        }
				        	        break;

				        	}


				        Match("\r"); 

				        Match('\n'); 

				        }
				        break;

				}
				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Newline"

		// $ANTLR start "FileAttribPrefix"
		[GrammarRule("FileAttribPrefix")]
		private void mFileAttribPrefix()
		{

			try
			{
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:385:2: ( '&' )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:386:4: '&'
				{
				Match('&'); 

				}

			}
			finally
			{
			}
		}
		// $ANTLR end "FileAttribPrefix"

		// $ANTLR start "FileAttribParam"
		[GrammarRule("FileAttribParam")]
		private void mFileAttribParam()
		{

			try
			{
				int _type = FileAttribParam;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:389:4: ( FileAttribPrefix 'PARAM' FileAttribParamEntry Equal FileAttribParamEntry )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:389:6: FileAttribPrefix 'PARAM' FileAttribParamEntry Equal FileAttribParamEntry
				{
				mFileAttribPrefix(); 

				Match("PARAM"); 

				mFileAttribParamEntry(); 

				mEqual(); 

				mFileAttribParamEntry(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "FileAttribParam"

		// $ANTLR start "FileAttribParamEntry"
		[GrammarRule("FileAttribParamEntry")]
		private void mFileAttribParamEntry()
		{

			try
			{
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:392:10: (~ ( '\\n' | '\\r' | ';' | '=' ) )*
				{
				try
				{
				    while ( true )
				    {
				        int alt21=2;
				        int LA21_0 = input.LA(1);

				        if ( ((LA21_0 >= '\u0000' && LA21_0 <= '\t') || (LA21_0 >= '\u000B' && LA21_0 <= '\f') || (LA21_0 >= '\u000E' && LA21_0 <= ':') || LA21_0 == '<' || (LA21_0 >= '>' && LA21_0 <= '\uFFFF')) )
				        {
				            alt21 = 1;
				        }

				        if ( alt21 != 1 ) break;

				        input.Consume();
				    }

				}
				finally 
				{
				}


				}

			}
			finally
			{
			}
		}
		// $ANTLR end "FileAttribParamEntry"

		// $ANTLR start "FileAttribRel"
		[GrammarRule("FileAttribRel")]
		private void mFileAttribRel()
		{

			try
			{
				int _type = FileAttribRel;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:397:4: ( FileAttribPrefix 'REL' )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:397:6: FileAttribPrefix 'REL'
				{
				mFileAttribPrefix(); 

				Match("REL"); 



				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "FileAttribRel"

		// $ANTLR start "FileAttribAccess"
		[GrammarRule("FileAttribAccess")]
		private void mFileAttribAccess()
		{

			try
			{
				int _type = FileAttribAccess;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:399:4: ( FileAttribPrefix 'ACCESS' )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:399:6: FileAttribPrefix 'ACCESS'
				{
				mFileAttribPrefix(); 

				Match("ACCESS"); 



				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "FileAttribAccess"

		// $ANTLR start "FileAttribComment"
		[GrammarRule("FileAttribComment")]
		private void mFileAttribComment()
		{

			try
			{
				int _type = FileAttribComment;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:400:6: ( FileAttribPrefix 'COMMENT' (~ ( '\\n' | '\\r' ) )* )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:400:8: FileAttribPrefix 'COMMENT' (~ ( '\\n' | '\\r' ) )*
				{
				mFileAttribPrefix(); 

				Match("COMMENT"); 

				try
				{
				    while ( true )
				    {
				        int alt22=2;
				        int LA22_0 = input.LA(1);

				        if ( ((LA22_0 >= '\u0000' && LA22_0 <= '\t') || (LA22_0 >= '\u000B' && LA22_0 <= '\f') || (LA22_0 >= '\u000E' && LA22_0 <= '\uFFFF')) )
				        {
				            alt22 = 1;
				        }

				        if ( alt22 != 1 ) break;

				        input.Consume();
				    }

				}
				finally 
				{
				}


				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "FileAttribComment"

		// $ANTLR start "FileAttribUser"
		[GrammarRule("FileAttribUser")]
		private void mFileAttribUser()
		{

			try
			{
				int _type = FileAttribUser;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:401:4: ( FileAttribPrefix U S E R AnyString )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:401:6: FileAttribPrefix U S E R AnyString
				{
				mFileAttribPrefix(); 

				mU(); 

				mS(); 

				mE(); 

				mR(); 

				mAnyString(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "FileAttribUser"

		// $ANTLR start "Comment"
		[GrammarRule("Comment")]
		private void mComment()
		{

			try
			{
				int _type = Comment;
				int _channel = DefaultTokenChannel;
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:404:4: ( ';' AnyString )
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:404:6: ';' AnyString
				{
				Match(';'); 

				mAnyString(); 

				}

				state.type = _type;
				state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "Comment"

		// $ANTLR start "AnyString"
		[GrammarRule("AnyString")]
		private void mAnyString()
		{

			try
			{
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:407:4: (~ ( '\\n' | '\\r' ) )*
				// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:408:4: ~ ( '\\n' | '\\r' )*
				{
				try
				{
				    while ( true )
				    {
				        int alt23=2;
				        int LA23_0 = input.LA(1);

				        if ( ((LA23_0 >= '\u0000' && LA23_0 <= '\t') || (LA23_0 >= '\u000B' && LA23_0 <= '\f') || (LA23_0 >= '\u000E' && LA23_0 <= '\uFFFF')) )
				        {
				            alt23 = 1;
				        }

				        if ( alt23 != 1 ) break;

				        input.Consume();
				    }

				}
				finally 
				{
				}


				}

			}
			finally
			{
			}
		}
		// $ANTLR end "AnyString"

		public override void mTokens()
		{
			// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:8: ( Unused | LiteralBool | Int | Bool | Real | Default | Defdat | Public | Enddat | Decl | Enum | Char | AnOut | AnIn | Struc | Flt | Signal | To | Ext | Extfct | ExtP | ExtfctP | Def | End | DefFct | EndFct | Global | Const | Exec | If | Then | Else | EndIf | Not | And | Or | ExOr | BNot | BAnd | BOr | BExOr | While | EndWhile | Wait | Switch | Case | EndSwitch | Repeat | Until | Halt | For | EndFor | Ptp | AsyPtp | CPtp | CApx | Trigger | When | Continue | Confirm | OnErrorProceed | Delay | Prio | Do | Exit | Interrupt | Brake | Return | Lin | Circ | LinRel | PtpRel | CircRel | Spline | Ptp_Spline | EndSpline | SLin | SPl | SCirc | SPtp | SPlRel | SPtpRel | SLinRel | SCircRel | CDis | CSpl | CVel | COri | Ca | Loop | EndLoop | Goto | Resume | MoveEmi | DigIn | Import | Channel | Copen | Cread | Cwrite | Cclose | Pulse | Swrite | Sread | Cast_From | Cast_To | Stop | Start | Const_Vel | OnStart | InternalStrucs | BracketLeft | BracketRight | BracketCurlyLeft | BracketCurlyRight | BracketSquareLeft | BracketSquareRight | Equal | Plus | Minus | Colon | Mult | Div | Comma | RelOp | NrSign | LiteralHex | LiteralBin | Period | LiteralNumber | EscapedQuote | LiteralString | LiteralReal | Version | Id | WS | Newline | FileAttribParam | FileAttribRel | FileAttribAccess | FileAttribComment | FileAttribUser | Comment )
			int alt24=143;
			alt24 = dfa24.Predict(input);
			switch (alt24) 
			{
			    case 1 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:10: Unused
			        {
			        	mUnused(); 

			        }
			        break;
			    case 2 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:17: LiteralBool
			        {
			        	mLiteralBool(); 

			        }
			        break;
			    case 3 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:29: Int
			        {
			        	mInt(); 

			        }
			        break;
			    case 4 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:33: Bool
			        {
			        	mBool(); 

			        }
			        break;
			    case 5 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:38: Real
			        {
			        	mReal(); 

			        }
			        break;
			    case 6 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:43: Default
			        {
			        	mDefault(); 

			        }
			        break;
			    case 7 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:51: Defdat
			        {
			        	mDefdat(); 

			        }
			        break;
			    case 8 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:58: Public
			        {
			        	mPublic(); 

			        }
			        break;
			    case 9 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:65: Enddat
			        {
			        	mEnddat(); 

			        }
			        break;
			    case 10 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:72: Decl
			        {
			        	mDecl(); 

			        }
			        break;
			    case 11 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:77: Enum
			        {
			        	mEnum(); 

			        }
			        break;
			    case 12 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:82: Char
			        {
			        	mChar(); 

			        }
			        break;
			    case 13 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:87: AnOut
			        {
			        	mAnOut(); 

			        }
			        break;
			    case 14 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:93: AnIn
			        {
			        	mAnIn(); 

			        }
			        break;
			    case 15 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:98: Struc
			        {
			        	mStruc(); 

			        }
			        break;
			    case 16 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:104: Flt
			        {
			        	mFlt(); 

			        }
			        break;
			    case 17 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:108: Signal
			        {
			        	mSignal(); 

			        }
			        break;
			    case 18 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:115: To
			        {
			        	mTo(); 

			        }
			        break;
			    case 19 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:118: Ext
			        {
			        	mExt(); 

			        }
			        break;
			    case 20 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:122: Extfct
			        {
			        	mExtfct(); 

			        }
			        break;
			    case 21 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:129: ExtP
			        {
			        	mExtP(); 

			        }
			        break;
			    case 22 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:134: ExtfctP
			        {
			        	mExtfctP(); 

			        }
			        break;
			    case 23 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:142: Def
			        {
			        	mDef(); 

			        }
			        break;
			    case 24 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:146: End
			        {
			        	mEnd(); 

			        }
			        break;
			    case 25 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:150: DefFct
			        {
			        	mDefFct(); 

			        }
			        break;
			    case 26 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:157: EndFct
			        {
			        	mEndFct(); 

			        }
			        break;
			    case 27 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:164: Global
			        {
			        	mGlobal(); 

			        }
			        break;
			    case 28 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:171: Const
			        {
			        	mConst(); 

			        }
			        break;
			    case 29 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:177: Exec
			        {
			        	mExec(); 

			        }
			        break;
			    case 30 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:182: If
			        {
			        	mIf(); 

			        }
			        break;
			    case 31 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:185: Then
			        {
			        	mThen(); 

			        }
			        break;
			    case 32 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:190: Else
			        {
			        	mElse(); 

			        }
			        break;
			    case 33 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:195: EndIf
			        {
			        	mEndIf(); 

			        }
			        break;
			    case 34 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:201: Not
			        {
			        	mNot(); 

			        }
			        break;
			    case 35 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:205: And
			        {
			        	mAnd(); 

			        }
			        break;
			    case 36 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:209: Or
			        {
			        	mOr(); 

			        }
			        break;
			    case 37 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:212: ExOr
			        {
			        	mExOr(); 

			        }
			        break;
			    case 38 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:217: BNot
			        {
			        	mBNot(); 

			        }
			        break;
			    case 39 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:222: BAnd
			        {
			        	mBAnd(); 

			        }
			        break;
			    case 40 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:227: BOr
			        {
			        	mBOr(); 

			        }
			        break;
			    case 41 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:231: BExOr
			        {
			        	mBExOr(); 

			        }
			        break;
			    case 42 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:237: While
			        {
			        	mWhile(); 

			        }
			        break;
			    case 43 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:243: EndWhile
			        {
			        	mEndWhile(); 

			        }
			        break;
			    case 44 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:252: Wait
			        {
			        	mWait(); 

			        }
			        break;
			    case 45 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:257: Switch
			        {
			        	mSwitch(); 

			        }
			        break;
			    case 46 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:264: Case
			        {
			        	mCase(); 

			        }
			        break;
			    case 47 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:269: EndSwitch
			        {
			        	mEndSwitch(); 

			        }
			        break;
			    case 48 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:279: Repeat
			        {
			        	mRepeat(); 

			        }
			        break;
			    case 49 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:286: Until
			        {
			        	mUntil(); 

			        }
			        break;
			    case 50 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:292: Halt
			        {
			        	mHalt(); 

			        }
			        break;
			    case 51 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:297: For
			        {
			        	mFor(); 

			        }
			        break;
			    case 52 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:301: EndFor
			        {
			        	mEndFor(); 

			        }
			        break;
			    case 53 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:308: Ptp
			        {
			        	mPtp(); 

			        }
			        break;
			    case 54 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:312: AsyPtp
			        {
			        	mAsyPtp(); 

			        }
			        break;
			    case 55 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:319: CPtp
			        {
			        	mCPtp(); 

			        }
			        break;
			    case 56 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:324: CApx
			        {
			        	mCApx(); 

			        }
			        break;
			    case 57 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:329: Trigger
			        {
			        	mTrigger(); 

			        }
			        break;
			    case 58 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:337: When
			        {
			        	mWhen(); 

			        }
			        break;
			    case 59 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:342: Continue
			        {
			        	mContinue(); 

			        }
			        break;
			    case 60 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:351: Confirm
			        {
			        	mConfirm(); 

			        }
			        break;
			    case 61 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:359: OnErrorProceed
			        {
			        	mOnErrorProceed(); 

			        }
			        break;
			    case 62 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:374: Delay
			        {
			        	mDelay(); 

			        }
			        break;
			    case 63 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:380: Prio
			        {
			        	mPrio(); 

			        }
			        break;
			    case 64 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:385: Do
			        {
			        	mDo(); 

			        }
			        break;
			    case 65 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:388: Exit
			        {
			        	mExit(); 

			        }
			        break;
			    case 66 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:393: Interrupt
			        {
			        	mInterrupt(); 

			        }
			        break;
			    case 67 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:403: Brake
			        {
			        	mBrake(); 

			        }
			        break;
			    case 68 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:409: Return
			        {
			        	mReturn(); 

			        }
			        break;
			    case 69 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:416: Lin
			        {
			        	mLin(); 

			        }
			        break;
			    case 70 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:420: Circ
			        {
			        	mCirc(); 

			        }
			        break;
			    case 71 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:425: LinRel
			        {
			        	mLinRel(); 

			        }
			        break;
			    case 72 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:432: PtpRel
			        {
			        	mPtpRel(); 

			        }
			        break;
			    case 73 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:439: CircRel
			        {
			        	mCircRel(); 

			        }
			        break;
			    case 74 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:447: Spline
			        {
			        	mSpline(); 

			        }
			        break;
			    case 75 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:454: Ptp_Spline
			        {
			        	mPtp_Spline(); 

			        }
			        break;
			    case 76 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:465: EndSpline
			        {
			        	mEndSpline(); 

			        }
			        break;
			    case 77 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:475: SLin
			        {
			        	mSLin(); 

			        }
			        break;
			    case 78 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:480: SPl
			        {
			        	mSPl(); 

			        }
			        break;
			    case 79 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:484: SCirc
			        {
			        	mSCirc(); 

			        }
			        break;
			    case 80 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:490: SPtp
			        {
			        	mSPtp(); 

			        }
			        break;
			    case 81 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:495: SPlRel
			        {
			        	mSPlRel(); 

			        }
			        break;
			    case 82 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:502: SPtpRel
			        {
			        	mSPtpRel(); 

			        }
			        break;
			    case 83 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:510: SLinRel
			        {
			        	mSLinRel(); 

			        }
			        break;
			    case 84 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:518: SCircRel
			        {
			        	mSCircRel(); 

			        }
			        break;
			    case 85 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:527: CDis
			        {
			        	mCDis(); 

			        }
			        break;
			    case 86 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:532: CSpl
			        {
			        	mCSpl(); 

			        }
			        break;
			    case 87 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:537: CVel
			        {
			        	mCVel(); 

			        }
			        break;
			    case 88 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:542: COri
			        {
			        	mCOri(); 

			        }
			        break;
			    case 89 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:547: Ca
			        {
			        	mCa(); 

			        }
			        break;
			    case 90 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:550: Loop
			        {
			        	mLoop(); 

			        }
			        break;
			    case 91 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:555: EndLoop
			        {
			        	mEndLoop(); 

			        }
			        break;
			    case 92 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:563: Goto
			        {
			        	mGoto(); 

			        }
			        break;
			    case 93 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:568: Resume
			        {
			        	mResume(); 

			        }
			        break;
			    case 94 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:575: MoveEmi
			        {
			        	mMoveEmi(); 

			        }
			        break;
			    case 95 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:583: DigIn
			        {
			        	mDigIn(); 

			        }
			        break;
			    case 96 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:589: Import
			        {
			        	mImport(); 

			        }
			        break;
			    case 97 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:596: Channel
			        {
			        	mChannel(); 

			        }
			        break;
			    case 98 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:604: Copen
			        {
			        	mCopen(); 

			        }
			        break;
			    case 99 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:610: Cread
			        {
			        	mCread(); 

			        }
			        break;
			    case 100 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:616: Cwrite
			        {
			        	mCwrite(); 

			        }
			        break;
			    case 101 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:623: Cclose
			        {
			        	mCclose(); 

			        }
			        break;
			    case 102 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:630: Pulse
			        {
			        	mPulse(); 

			        }
			        break;
			    case 103 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:636: Swrite
			        {
			        	mSwrite(); 

			        }
			        break;
			    case 104 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:643: Sread
			        {
			        	mSread(); 

			        }
			        break;
			    case 105 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:649: Cast_From
			        {
			        	mCast_From(); 

			        }
			        break;
			    case 106 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:659: Cast_To
			        {
			        	mCast_To(); 

			        }
			        break;
			    case 107 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:667: Stop
			        {
			        	mStop(); 

			        }
			        break;
			    case 108 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:672: Start
			        {
			        	mStart(); 

			        }
			        break;
			    case 109 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:678: Const_Vel
			        {
			        	mConst_Vel(); 

			        }
			        break;
			    case 110 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:688: OnStart
			        {
			        	mOnStart(); 

			        }
			        break;
			    case 111 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:696: InternalStrucs
			        {
			        	mInternalStrucs(); 

			        }
			        break;
			    case 112 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:711: BracketLeft
			        {
			        	mBracketLeft(); 

			        }
			        break;
			    case 113 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:723: BracketRight
			        {
			        	mBracketRight(); 

			        }
			        break;
			    case 114 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:736: BracketCurlyLeft
			        {
			        	mBracketCurlyLeft(); 

			        }
			        break;
			    case 115 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:753: BracketCurlyRight
			        {
			        	mBracketCurlyRight(); 

			        }
			        break;
			    case 116 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:771: BracketSquareLeft
			        {
			        	mBracketSquareLeft(); 

			        }
			        break;
			    case 117 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:789: BracketSquareRight
			        {
			        	mBracketSquareRight(); 

			        }
			        break;
			    case 118 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:808: Equal
			        {
			        	mEqual(); 

			        }
			        break;
			    case 119 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:814: Plus
			        {
			        	mPlus(); 

			        }
			        break;
			    case 120 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:819: Minus
			        {
			        	mMinus(); 

			        }
			        break;
			    case 121 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:825: Colon
			        {
			        	mColon(); 

			        }
			        break;
			    case 122 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:831: Mult
			        {
			        	mMult(); 

			        }
			        break;
			    case 123 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:836: Div
			        {
			        	mDiv(); 

			        }
			        break;
			    case 124 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:840: Comma
			        {
			        	mComma(); 

			        }
			        break;
			    case 125 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:846: RelOp
			        {
			        	mRelOp(); 

			        }
			        break;
			    case 126 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:852: NrSign
			        {
			        	mNrSign(); 

			        }
			        break;
			    case 127 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:859: LiteralHex
			        {
			        	mLiteralHex(); 

			        }
			        break;
			    case 128 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:870: LiteralBin
			        {
			        	mLiteralBin(); 

			        }
			        break;
			    case 129 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:881: Period
			        {
			        	mPeriod(); 

			        }
			        break;
			    case 130 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:888: LiteralNumber
			        {
			        	mLiteralNumber(); 

			        }
			        break;
			    case 131 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:902: EscapedQuote
			        {
			        	mEscapedQuote(); 

			        }
			        break;
			    case 132 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:915: LiteralString
			        {
			        	mLiteralString(); 

			        }
			        break;
			    case 133 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:929: LiteralReal
			        {
			        	mLiteralReal(); 

			        }
			        break;
			    case 134 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:941: Version
			        {
			        	mVersion(); 

			        }
			        break;
			    case 135 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:949: Id
			        {
			        	mId(); 

			        }
			        break;
			    case 136 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:952: WS
			        {
			        	mWS(); 

			        }
			        break;
			    case 137 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:955: Newline
			        {
			        	mNewline(); 

			        }
			        break;
			    case 138 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:963: FileAttribParam
			        {
			        	mFileAttribParam(); 

			        }
			        break;
			    case 139 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:979: FileAttribRel
			        {
			        	mFileAttribRel(); 

			        }
			        break;
			    case 140 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:993: FileAttribAccess
			        {
			        	mFileAttribAccess(); 

			        }
			        break;
			    case 141 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:1010: FileAttribComment
			        {
			        	mFileAttribComment(); 

			        }
			        break;
			    case 142 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:1028: FileAttribUser
			        {
			        	mFileAttribUser(); 

			        }
			        break;
			    case 143 :
			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:1:1043: Comment
			        {
			        	mComment(); 

			        }
			        break;

			}

		}


		protected override void InitDFAs()
		{
			base.InitDFAs();
			dfa12 = new DFA12(this);
			dfa20 = new DFA20(this, SpecialStateTransition20);
			dfa24 = new DFA24(this, SpecialStateTransition24);
		}

		private int SpecialStateTransition20(DFA dfa, int s, IIntStream _input)
		{
			IIntStream input = _input;
			int _s = s;
			switch (s)
			{
				case 0:
					int LA20_2 = input.LA(1);

					s = -1;
					if ( ((LA20_2 >= '\u0000' && LA20_2 <= '\t') || (LA20_2 >= '\u000B' && LA20_2 <= '\f') || (LA20_2 >= '\u000E' && LA20_2 <= '\uFFFF')) ) {s = 4;}

					else if ( (LA20_2 == '\n') ) {s = 2;}

					else if ( (LA20_2 == '\r') ) {s = 3;}

					if (s >= 0) return s;
					break;

				case 1:
					int LA20_1 = input.LA(1);

					s = -1;
					if ( (LA20_1 == '\n') ) {s = 2;}

					else if ( ((LA20_1 >= '\u0000' && LA20_1 <= '\t') || (LA20_1 >= '\u000B' && LA20_1 <= '\f') || (LA20_1 >= '\u000E' && LA20_1 <= '\uFFFF')) ) {s = 4;}

					else if ( (LA20_1 == '\r') ) {s = 3;}

					if (s >= 0) return s;
					break;
			}
			NoViableAltException nvae =
				new NoViableAltException(dfa.Description, 20, _s, input);
			dfa.Error(nvae);
			throw nvae;
		}

		private int SpecialStateTransition24(DFA dfa, int s, IIntStream _input)
		{
			IIntStream input = _input;
			int _s = s;
			switch (s)
			{
				case 0:
					int LA24_3 = input.LA(1);

					s = -1;
					if ( (LA24_3 == '\n' || LA24_3 == '\r') ) {s = 43;}

					else if ( ((LA24_3 >= '\u0000' && LA24_3 <= '\t') || (LA24_3 >= '\u000B' && LA24_3 <= '\f') || (LA24_3 >= '\u000E' && LA24_3 <= '\uFFFF')) ) {s = 112;}

					else s = 113;

					if (s >= 0) return s;
					break;

				case 1:
					int LA24_2 = input.LA(1);

					s = -1;
					if ( ((LA24_2 >= '\u0000' && LA24_2 <= '\t') || (LA24_2 >= '\u000B' && LA24_2 <= '\f') || (LA24_2 >= '\u000E' && LA24_2 <= '\uFFFF')) ) {s = 112;}

					else if ( (LA24_2 == '\n' || LA24_2 == '\r') ) {s = 43;}

					else s = 113;

					if (s >= 0) return s;
					break;
			}
			NoViableAltException nvae =
				new NoViableAltException(dfa.Description, 24, _s, input);
			dfa.Error(nvae);
			throw nvae;
		}

        public KrlLexer(ICharStream input, MessageHandler messageHandler, string fileName)
            : this(input)
        {
            this.messageHandler = messageHandler;
            this.fileName = fileName;
        }

        public override void DisplayRecognitionError(string[] tokenNames, RecognitionException e)
        {
            MessageHelper.DisplayRecognitionError(messageHandler, fileName, e);
            base.DisplayRecognitionError(tokenNames, e);
        }

        public override void EmitErrorMessage(string msg)
        {
        }

        public static string GetStringFromType(int itemType)
        {
            FieldInfo[] fields = typeof(KrlLexer).GetFields(BindingFlags.Public | BindingFlags.Static);

            foreach (FieldInfo field in fields)
            {
                if (field.IsLiteral && !field.IsInitOnly)
                {
                    var val = (int)field.GetValue(field);

                    if (val == itemType)
                    {
                        return field.Name;
                    }
                }
            }

            return "<UnknownToken>";
        }

		private partial class DFA12 : DFA
		{
			private const string DFA12_eotS = "\u0005\uFFFF";
			private const string DFA12_eofS = "\u0005\uFFFF";
			private const string DFA12_minS = "";
			private const string DFA12_maxS = "";
			private const string DFA12_acceptS = "";
			private const string DFA12_specialS = "\u0005\uFFFF}>";
			private static readonly string[] DFA12_transitionS =
				{
					"", "", "", "", ""
				};

			private static readonly short[] DFA12_eot = DFA.UnpackEncodedString(DFA12_eotS);
			private static readonly short[] DFA12_eof = DFA.UnpackEncodedString(DFA12_eofS);
			private static readonly char[] DFA12_min = DFA.UnpackEncodedStringToUnsignedChars(DFA12_minS);
			private static readonly char[] DFA12_max = DFA.UnpackEncodedStringToUnsignedChars(DFA12_maxS);
			private static readonly short[] DFA12_accept = DFA.UnpackEncodedString(DFA12_acceptS);
			private static readonly short[] DFA12_special = DFA.UnpackEncodedString(DFA12_specialS);
			private static readonly short[][] DFA12_transition;

			static DFA12()
			{
				int numStates = DFA12_transitionS.Length;
				DFA12_transition = new short[numStates][];
				for ( int i=0; i < numStates; i++ )
				{
					DFA12_transition[i] = DFA.UnpackEncodedString(DFA12_transitionS[i]);
				}
			}

			public DFA12( BaseRecognizer recognizer )
			{
				this.recognizer = recognizer;
				this.decisionNumber = 12;
				this.eot = DFA12_eot;
				this.eof = DFA12_eof;
				this.min = DFA12_min;
				this.max = DFA12_max;
				this.accept = DFA12_accept;
				this.special = DFA12_special;
				this.transition = DFA12_transition;
			}

			public override string Description { get { return "482:1: LiteralReal : ( NumLitDot ( LiteralNumber )? ( Exponent )? | Period LiteralNumber ( Exponent )? | LiteralNumber Exponent );"; } }

			public override void Error(NoViableAltException nvae)
			{
			}
		}

		private partial class DFA20 : DFA
		{
			private const string DFA20_eotS = "";
			private const string DFA20_eofS = "\u0007\uFFFF";
			private const string DFA20_minS = "";
			private const string DFA20_maxS = "";
			private const string DFA20_acceptS = "";
			private const string DFA20_specialS = "";
			private static readonly string[] DFA20_transitionS =
				{
					"", "", "", "\u0001\u0005", "", "", ""
				};

			private static readonly short[] DFA20_eot = DFA.UnpackEncodedString(DFA20_eotS);
			private static readonly short[] DFA20_eof = DFA.UnpackEncodedString(DFA20_eofS);
			private static readonly char[] DFA20_min = DFA.UnpackEncodedStringToUnsignedChars(DFA20_minS);
			private static readonly char[] DFA20_max = DFA.UnpackEncodedStringToUnsignedChars(DFA20_maxS);
			private static readonly short[] DFA20_accept = DFA.UnpackEncodedString(DFA20_acceptS);
			private static readonly short[] DFA20_special = DFA.UnpackEncodedString(DFA20_specialS);
			private static readonly short[][] DFA20_transition;

			static DFA20()
			{
				int numStates = DFA20_transitionS.Length;
				DFA20_transition = new short[numStates][];
				for ( int i=0; i < numStates; i++ )
				{
					DFA20_transition[i] = DFA.UnpackEncodedString(DFA20_transitionS[i]);
				}
			}

			public DFA20( BaseRecognizer recognizer, SpecialStateTransitionHandler specialStateTransition )
				: base(specialStateTransition)
			{
				this.recognizer = recognizer;
				this.decisionNumber = 20;
				this.eot = DFA20_eot;
				this.eof = DFA20_eof;
				this.min = DFA20_min;
				this.max = DFA20_max;
				this.accept = DFA20_accept;
				this.special = DFA20_special;
				this.transition = DFA20_transition;
			}

			public override string Description { get { return "507:1: Newline : ( ( Comment )? ( '\\n' ) | ( Comment )? ( '\\r' ) | ( Comment )? ( '\\r' '\\n' ) );"; } }

			public override void Error(NoViableAltException nvae)
			{
			}
		}

		private partial class DFA24 : DFA
		{
			private const string DFA24_eotS = "";
			private const string DFA24_eofS = "\u0246\uFFFF";
			private const string DFA24_minS = "";
			private const string DFA24_maxS = "";
			private const string DFA24_acceptS = "";
			private const string DFA24_specialS = "";
			private static readonly string[] DFA24_transitionS =
				{
					"", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "\u0001\"", "\u0001g", "\u0001g", "", "", "", "", "", "", "", "\nm", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "\n\u00CF", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "\u0001\u016E", "\u0001\u016F", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "\u0001\u0197", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "\u0001\u0233", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", ""
				};

			private static readonly short[] DFA24_eot = DFA.UnpackEncodedString(DFA24_eotS);
			private static readonly short[] DFA24_eof = DFA.UnpackEncodedString(DFA24_eofS);
			private static readonly char[] DFA24_min = DFA.UnpackEncodedStringToUnsignedChars(DFA24_minS);
			private static readonly char[] DFA24_max = DFA.UnpackEncodedStringToUnsignedChars(DFA24_maxS);
			private static readonly short[] DFA24_accept = DFA.UnpackEncodedString(DFA24_acceptS);
			private static readonly short[] DFA24_special = DFA.UnpackEncodedString(DFA24_specialS);
			private static readonly short[][] DFA24_transition;

			static DFA24()
			{
				int numStates = DFA24_transitionS.Length;
				DFA24_transition = new short[numStates][];
				for ( int i=0; i < numStates; i++ )
				{
					DFA24_transition[i] = DFA.UnpackEncodedString(DFA24_transitionS[i]);
				}
			}

			public DFA24( BaseRecognizer recognizer, SpecialStateTransitionHandler specialStateTransition )
				: base(specialStateTransition)
			{
				this.recognizer = recognizer;
				this.decisionNumber = 24;
				this.eot = DFA24_eot;
				this.eof = DFA24_eof;
				this.min = DFA24_min;
				this.max = DFA24_max;
				this.accept = DFA24_accept;
				this.special = DFA24_special;
				this.transition = DFA24_transition;
			}

			public override string Description { get { return "1:1: Tokens : ( Unused | LiteralBool | Int | Bool | Real | Default | Defdat | Public | Enddat | Decl | Enum | Char | AnOut | AnIn | Struc | Flt | Signal | To | Ext | Extfct | ExtP | ExtfctP | Def | End | DefFct | EndFct | Global | Const | Exec | If | Then | Else | EndIf | Not | And | Or | ExOr | BNot | BAnd | BOr | BExOr | While | EndWhile | Wait | Switch | Case | EndSwitch | Repeat | Until | Halt | For | EndFor | Ptp | AsyPtp | CPtp | CApx | Trigger | When | Continue | Confirm | OnErrorProceed | Delay | Prio | Do | Exit | Interrupt | Brake | Return | Lin | Circ | LinRel | PtpRel | CircRel | Spline | Ptp_Spline | EndSpline | SLin | SPl | SCirc | SPtp | SPlRel | SPtpRel | SLinRel | SCircRel | CDis | CSpl | CVel | COri | Ca | Loop | EndLoop | Goto | Resume | MoveEmi | DigIn | Import | Channel | Copen | Cread | Cwrite | Cclose | Pulse | Swrite | Sread | Cast_From | Cast_To | Stop | Start | Const_Vel | OnStart | InternalStrucs | BracketLeft | BracketRight | BracketCurlyLeft | BracketCurlyRight | BracketSquareLeft | BracketSquareRight | Equal | Plus | Minus | Colon | Mult | Div | Comma | RelOp | NrSign | LiteralHex | LiteralBin | Period | LiteralNumber | EscapedQuote | LiteralString | LiteralReal | Version | Id | WS | Newline | FileAttribParam | FileAttribRel | FileAttribAccess | FileAttribComment | FileAttribUser | Comment );"; } }

			public override void Error(NoViableAltException nvae)
			{
			}
		}
    }
}
