namespace  BelneVel.Krl2.SyntaxTree   
{
using System;

using Antlr.Runtime;




using System.Collections.Generic;
using Stack = System.Collections.Generic.Stack<object>;
using List = System.Collections.IList;
using ArrayList = System.Collections.Generic.List<object>;

using Antlr.Runtime;
using IToken = Antlr.Runtime.IToken;
[System.CodeDom.Compiler.GeneratedCode("ANTLR", "3.4")]
[System.CLSCompliant(false)]
public class KrlTreeLexer : Lexer {
    public const int EOF = -1;
    public const int A = 4;
    public const int Addition = 5;
    public const int Aggregate = 6;
    public const int AggregateComponent = 7;
    public const int AnIn = 8;
    public const int AnOut = 9;
    public const int And = 10;
    public const int AninOff = 11;
    public const int AninOn = 12;
    public const int AnoutOff = 13;
    public const int AnoutOn = 14;
    public const int AnoutParameter = 15;
    public const int AnyString = 16;
    public const int Array = 17;
    public const int ArrayConst = 18;
    public const int ArrayIndex = 19;
    public const int ArrayIndexConst = 20;
    public const int ArrayInitialization = 21;
    public const int ArrayReference = 22;
    public const int AssignmentStatement = 23;
    public const int AsyCancel = 24;
    public const int AsyCont = 25;
    public const int AsyPtp = 26;
    public const int AsyStop = 27;
    public const int AsyncCancel = 28;
    public const int AsyncContinue = 29;
    public const int AsyncStop = 30;
    public const int Axis = 31;
    public const int B = 32;
    public const int BAnd = 33;
    public const int BExOr = 34;
    public const int BNot = 35;
    public const int BOr = 36;
    public const int BlendingParameterFirstCDis = 37;
    public const int BlendingParameterFirstCOri = 38;
    public const int BlendingParameterFirstCPtp = 39;
    public const int BlendingParameterFirstCSpl = 40;
    public const int BlendingParameterFirstCVel = 41;
    public const int BlendingParameterSecondCDis = 42;
    public const int BlendingParameterSecondCOri = 43;
    public const int BlendingParameterSecondCPtp = 44;
    public const int BlendingParameterSecondCVel = 45;
    public const int Bool = 46;
    public const int BracketCurlyLeft = 47;
    public const int BracketCurlyRight = 48;
    public const int BracketLeft = 49;
    public const int BracketRight = 50;
    public const int BracketSquareLeft = 51;
    public const int BracketSquareRight = 52;
    public const int Brake = 53;
    public const int BrakeF = 54;
    public const int C = 55;
    public const int CDis = 56;
    public const int COri = 57;
    public const int CPtp = 58;
    public const int CSpl = 59;
    public const int CVel = 60;
    public const int Ca = 61;
    public const int CallParameter = 62;
    public const int CallStmt = 63;
    public const int Case = 64;
    public const int Cast_From = 65;
    public const int Cast_To = 66;
    public const int Cclose = 67;
    public const int Channel = 68;
    public const int ChannelVariable = 69;
    public const int Char = 70;
    public const int Circ = 71;
    public const int CircHelpPoint = 72;
    public const int CircRel = 73;
    public const int Colon = 74;
    public const int Comma = 75;
    public const int Comment = 76;
    public const int CommentAfterBlock = 77;
    public const int Confirm = 78;
    public const int Const = 79;
    public const int ConstVelEnd = 80;
    public const int ConstVelStart = 81;
    public const int ConstantValue = 82;
    public const int Continue = 83;
    public const int ControlElement = 84;
    public const int Copen = 85;
    public const int CostantIndex = 86;
    public const int Cread = 87;
    public const int Cwrite = 88;
    public const int D = 89;
    public const int DatFile = 90;
    public const int DataTypeCustom = 91;
    public const int Decl = 92;
    public const int DeclarationEnumMember = 93;
    public const int DeclarationList = 94;
    public const int DeclarationListSignature = 95;
    public const int DeclarationStatement = 96;
    public const int Def = 97;
    public const int DefFct = 98;
    public const int Default = 99;
    public const int Defdat = 100;
    public const int Delay = 101;
    public const int DigIn = 102;
    public const int Digit = 103;
    public const int Div = 104;
    public const int Do = 105;
    public const int E = 106;
    public const int E3Axis = 107;
    public const int E3Pos = 108;
    public const int E6Axis = 109;
    public const int E6Pos = 110;
    public const int Else = 111;
    public const int EmptyLine = 112;
    public const int End = 113;
    public const int EndFct = 114;
    public const int EndFor = 115;
    public const int EndIf = 116;
    public const int EndLoop = 117;
    public const int EndSpline = 118;
    public const int EndSwitch = 119;
    public const int EndWhile = 120;
    public const int Enddat = 121;
    public const int Enum = 122;
    public const int EnumDeclaration = 123;
    public const int EnumValue = 124;
    public const int Equal = 125;
    public const int EqualityOperator = 126;
    public const int EscapedQuote = 127;
    public const int ExOr = 128;
    public const int Exec = 129;
    public const int Exit = 130;
    public const int Exponent = 131;
    public const int Expression = 132;
    public const int ExpressionGeometricSimpleAggregate = 133;
    public const int ExpressionGeometricSimpleCall = 134;
    public const int ExpressionGeometricSimpleId = 135;
    public const int Ext = 136;
    public const int ExtP = 137;
    public const int ExtParameterDefinition = 138;
    public const int Extfct = 139;
    public const int ExtfctP = 140;
    public const int F = 141;
    public const int Factor = 142;
    public const int False = 143;
    public const int FileAttribAccess = 144;
    public const int FileAttribComment = 145;
    public const int FileAttribParam = 146;
    public const int FileAttribParamEntry = 147;
    public const int FileAttribPrefix = 148;
    public const int FileAttribRel = 149;
    public const int FileAttribUser = 150;
    public const int FileAttribute = 151;
    public const int FileHeaderDat = 152;
    public const int Flt = 153;
    public const int For = 154;
    public const int ForFrom = 155;
    public const int Frame = 156;
    public const int Function = 157;
    public const int FunctionSignature = 158;
    public const int G = 159;
    public const int GeometricExpression = 160;
    public const int Global = 161;
    public const int Goto = 162;
    public const int GotoLabel = 163;
    public const int H = 164;
    public const int Halt = 165;
    public const int HexLet = 166;
    public const int HexNumber = 167;
    public const int I = 168;
    public const int Id = 169;
    public const int IdOrArray = 170;
    public const int IdReferencePathPart = 171;
    public const int IdReferenceWithPath = 172;
    public const int If = 173;
    public const int IfStatement = 174;
    public const int Import = 175;
    public const int Indexer = 176;
    public const int Int = 177;
    public const int InternalStrucs = 178;
    public const int Interrupt = 179;
    public const int InterruptDecl = 180;
    public const int Io = 181;
    public const int J = 182;
    public const int K = 183;
    public const int L = 184;
    public const int LeftExpressionPart = 185;
    public const int Lin = 186;
    public const int LinRel = 187;
    public const int LinStatement = 188;
    public const int LiteralBin = 189;
    public const int LiteralBool = 190;
    public const int LiteralHex = 191;
    public const int LiteralNumber = 192;
    public const int LiteralReal = 193;
    public const int LiteralString = 194;
    public const int LocalVar = 195;
    public const int LogicalExpression = 196;
    public const int Loop = 197;
    public const int M = 198;
    public const int MemberName = 199;
    public const int MemberType = 200;
    public const int Minus = 201;
    public const int MoveEmi = 202;
    public const int MoveEmiParameter = 203;
    public const int Mult = 204;
    public const int MultiAssignments = 205;
    public const int Multiplication = 206;
    public const int N = 207;
    public const int Negation = 208;
    public const int Newline = 209;
    public const int NewlineFilePart = 210;
    public const int Not = 211;
    public const int NrSign = 212;
    public const int NumLitDot = 213;
    public const int O = 214;
    public const int Offset = 215;
    public const int OnErrorProceed = 216;
    public const int OnStart = 217;
    public const int Operator = 218;
    public const int Or = 219;
    public const int P = 220;
    public const int Parameter = 221;
    public const int ParameterList = 222;
    public const int Path = 223;
    public const int Period = 224;
    public const int Plus = 225;
    public const int Pos = 226;
    public const int PredefChannelName = 227;
    public const int Prio = 228;
    public const int Program = 229;
    public const int ProgramSignature = 230;
    public const int Ptp = 231;
    public const int PtpRel = 232;
    public const int Ptp_Spline = 233;
    public const int Public = 234;
    public const int Pulse = 235;
    public const int Q = 236;
    public const int Quote = 237;
    public const int R = 238;
    public const int Real = 239;
    public const int Repeat = 240;
    public const int RepeatStatement = 241;
    public const int Resume = 242;
    public const int Return = 243;
    public const int ReturnStatement = 244;
    public const int RightExpressionPart = 245;
    public const int S = 246;
    public const int SCirc = 247;
    public const int SCircRel = 248;
    public const int SLin = 249;
    public const int SLinRel = 250;
    public const int SPl = 251;
    public const int SPlRel = 252;
    public const int SPtp = 253;
    public const int SPtpRel = 254;
    public const int Sign = 255;
    public const int Signal = 256;
    public const int SignalDeclaration = 257;
    public const int SignalTo = 258;
    public const int SingleQuote = 259;
    public const int Source = 260;
    public const int Spline = 261;
    public const int SplineCommands = 262;
    public const int SplinePtp = 263;
    public const int SrcFile = 264;
    public const int Sread = 265;
    public const int Start = 266;
    public const int Statements = 267;
    public const int Stop = 268;
    public const int StopWhenPath = 269;
    public const int Struc = 270;
    public const int StrucDeclaration = 271;
    public const int StrucLitType = 272;
    public const int StructMember = 273;
    public const int StructMemberId = 274;
    public const int Switch = 275;
    public const int Swrite = 276;
    public const int T = 277;
    public const int Term = 278;
    public const int Then = 279;
    public const int TimeBlockEnd = 280;
    public const int TimeBlockPart = 281;
    public const int TimeBlockStart = 282;
    public const int To = 283;
    public const int Trigger = 284;
    public const int TriggerDistance = 285;
    public const int True = 286;
    public const int Type = 287;
    public const int U = 288;
    public const int Unary = 289;
    public const int Until = 290;
    public const int Unused = 291;
    public const int V = 292;
    public const int VariableDeclaration = 293;
    public const int Version = 294;
    public const int W = 295;
    public const int WS = 296;
    public const int Wait = 297;
    public const int WaitFor = 298;
    public const int WaitSec = 299;
    public const int When = 300;
    public const int While = 301;
    public const int WhileLoop = 302;
    public const int X = 303;
    public const int Y = 304;
    public const int Z = 305;

    DFA19 dfa19;
	DFA28 dfa28;

    public override void ReportError(RecognitionException e) {
		base.ReportError(e);
    }

    public override void Recover(RecognitionException re) {
		base.Recover(re);
    }

    public override void Recover(IIntStream input, RecognitionException re) {
		base.Recover(input, re);
    }



    public override string GrammarFileName { get { return "D:\\__GIT\\krl\\Source\\BelneVel.Krl2\\SyntaxTree\\Parser\\KrlTree.g";} }

    public KrlTreeLexer() 
    {
    }
    public KrlTreeLexer(ICharStream input)
		: this(input, new RecognizerSharedState()) {
    }

    public KrlTreeLexer(ICharStream input, RecognizerSharedState state)
		: base(input, state) {

    }
    
    override protected void InitDFAs() {
	    base.InitDFAs();
		dfa19 = new DFA19(this);
		dfa28 = new DFA28(this);
	}

    // $ANTLR start A
    [GrammarRule("A")]
    private void mA()
    {
    		try
    		{
    		    if (input.LA(1) == Cast_From || input.LA(1) == Def) 
    		    {
    		        input.Consume();
    		    
    		    	        }
    		    else 
    		    {
    		        MismatchedSetException mse = new MismatchedSetException(null, input);
    		        Recover(mse);
    		        throw mse;}
    		
    		}
    		finally 
    		{
            	// do for sure before leaving
            }
    }
    // $ANTLR end "A"

    // $ANTLR start B
    [GrammarRule("B")]
    private void mB()
    {
    		try
    		{
    		    if (input.LA(1) == Cast_To || input.LA(1) == DefFct) 
    		    {
    		        input.Consume();
    		    
    		    	        }
    		    else 
    		    {
    		        MismatchedSetException mse = new MismatchedSetException(null, input);
    		        Recover(mse);
    		        throw mse;}
    		
    		}
    		finally 
    		{
            	// do for sure before leaving
            }
    }
    // $ANTLR end "B"

    // $ANTLR start C
    [GrammarRule("C")]
    private void mC()
    {
    		try
    		{
    		    if (input.LA(1) == Cclose || input.LA(1) == Default) 
    		    {
    		        input.Consume();
    		    
    		    	        }
    		    else 
    		    {
    		        MismatchedSetException mse = new MismatchedSetException(null, input);
    		        Recover(mse);
    		        throw mse;}
    		
    		}
    		finally 
    		{
            	// do for sure before leaving
            }
    }
    // $ANTLR end "C"

    // $ANTLR start D
    [GrammarRule("D")]
    private void mD()
    {
    		try
    		{
    		    if (input.LA(1) == Channel || input.LA(1) == Defdat) 
    		    {
    		        input.Consume();
    		    
    		    	        }
    		    else 
    		    {
    		        MismatchedSetException mse = new MismatchedSetException(null, input);
    		        Recover(mse);
    		        throw mse;}
    		
    		}
    		finally 
    		{
            	// do for sure before leaving
            }
    }
    // $ANTLR end "D"

    // $ANTLR start E
    [GrammarRule("E")]
    private void mE()
    {
    		try
    		{
    		    if (input.LA(1) == ChannelVariable || input.LA(1) == Delay) 
    		    {
    		        input.Consume();
    		    
    		    	        }
    		    else 
    		    {
    		        MismatchedSetException mse = new MismatchedSetException(null, input);
    		        Recover(mse);
    		        throw mse;}
    		
    		}
    		finally 
    		{
            	// do for sure before leaving
            }
    }
    // $ANTLR end "E"

    // $ANTLR start F
    [GrammarRule("F")]
    private void mF()
    {
    		try
    		{
    		    if (input.LA(1) == Char || input.LA(1) == DigIn) 
    		    {
    		        input.Consume();
    		    
    		    	        }
    		    else 
    		    {
    		        MismatchedSetException mse = new MismatchedSetException(null, input);
    		        Recover(mse);
    		        throw mse;}
    		
    		}
    		finally 
    		{
            	// do for sure before leaving
            }
    }
    // $ANTLR end "F"

    // $ANTLR start G
    [GrammarRule("G")]
    private void mG()
    {
    		try
    		{
    		    if (input.LA(1) == Circ || input.LA(1) == Digit) 
    		    {
    		        input.Consume();
    		    
    		    	        }
    		    else 
    		    {
    		        MismatchedSetException mse = new MismatchedSetException(null, input);
    		        Recover(mse);
    		        throw mse;}
    		
    		}
    		finally 
    		{
            	// do for sure before leaving
            }
    }
    // $ANTLR end "G"

    // $ANTLR start H
    [GrammarRule("H")]
    private void mH()
    {
    		try
    		{
    		    if (input.LA(1) == CircHelpPoint || input.LA(1) == Div) 
    		    {
    		        input.Consume();
    		    
    		    	        }
    		    else 
    		    {
    		        MismatchedSetException mse = new MismatchedSetException(null, input);
    		        Recover(mse);
    		        throw mse;}
    		
    		}
    		finally 
    		{
            	// do for sure before leaving
            }
    }
    // $ANTLR end "H"

    // $ANTLR start I
    [GrammarRule("I")]
    private void mI()
    {
    		try
    		{
    		    if (input.LA(1) == CircRel || input.LA(1) == Do) 
    		    {
    		        input.Consume();
    		    
    		    	        }
    		    else 
    		    {
    		        MismatchedSetException mse = new MismatchedSetException(null, input);
    		        Recover(mse);
    		        throw mse;}
    		
    		}
    		finally 
    		{
            	// do for sure before leaving
            }
    }
    // $ANTLR end "I"

    // $ANTLR start J
    [GrammarRule("J")]
    private void mJ()
    {
    		try
    		{
    		    if (input.LA(1) == Colon || input.LA(1) == E) 
    		    {
    		        input.Consume();
    		    
    		    	        }
    		    else 
    		    {
    		        MismatchedSetException mse = new MismatchedSetException(null, input);
    		        Recover(mse);
    		        throw mse;}
    		
    		}
    		finally 
    		{
            	// do for sure before leaving
            }
    }
    // $ANTLR end "J"

    // $ANTLR start K
    [GrammarRule("K")]
    private void mK()
    {
    		try
    		{
    		    if (input.LA(1) == Comma || input.LA(1) == E3Axis) 
    		    {
    		        input.Consume();
    		    
    		    	        }
    		    else 
    		    {
    		        MismatchedSetException mse = new MismatchedSetException(null, input);
    		        Recover(mse);
    		        throw mse;}
    		
    		}
    		finally 
    		{
            	// do for sure before leaving
            }
    }
    // $ANTLR end "K"

    // $ANTLR start L
    [GrammarRule("L")]
    private void mL()
    {
    		try
    		{
    		    if (input.LA(1) == Comment || input.LA(1) == E3Pos) 
    		    {
    		        input.Consume();
    		    
    		    	        }
    		    else 
    		    {
    		        MismatchedSetException mse = new MismatchedSetException(null, input);
    		        Recover(mse);
    		        throw mse;}
    		
    		}
    		finally 
    		{
            	// do for sure before leaving
            }
    }
    // $ANTLR end "L"

    // $ANTLR start M
    [GrammarRule("M")]
    private void mM()
    {
    		try
    		{
    		    if (input.LA(1) == CommentAfterBlock || input.LA(1) == E6Axis) 
    		    {
    		        input.Consume();
    		    
    		    	        }
    		    else 
    		    {
    		        MismatchedSetException mse = new MismatchedSetException(null, input);
    		        Recover(mse);
    		        throw mse;}
    		
    		}
    		finally 
    		{
            	// do for sure before leaving
            }
    }
    // $ANTLR end "M"

    // $ANTLR start N
    [GrammarRule("N")]
    private void mN()
    {
    		try
    		{
    		    if (input.LA(1) == Confirm || input.LA(1) == E6Pos) 
    		    {
    		        input.Consume();
    		    
    		    	        }
    		    else 
    		    {
    		        MismatchedSetException mse = new MismatchedSetException(null, input);
    		        Recover(mse);
    		        throw mse;}
    		
    		}
    		finally 
    		{
            	// do for sure before leaving
            }
    }
    // $ANTLR end "N"

    // $ANTLR start O
    [GrammarRule("O")]
    private void mO()
    {
    		try
    		{
    		    if (input.LA(1) == Const || input.LA(1) == Else) 
    		    {
    		        input.Consume();
    		    
    		    	        }
    		    else 
    		    {
    		        MismatchedSetException mse = new MismatchedSetException(null, input);
    		        Recover(mse);
    		        throw mse;}
    		
    		}
    		finally 
    		{
            	// do for sure before leaving
            }
    }
    // $ANTLR end "O"

    // $ANTLR start P
    [GrammarRule("P")]
    private void mP()
    {
    		try
    		{
    		    if (input.LA(1) == ConstVelEnd || input.LA(1) == EmptyLine) 
    		    {
    		        input.Consume();
    		    
    		    	        }
    		    else 
    		    {
    		        MismatchedSetException mse = new MismatchedSetException(null, input);
    		        Recover(mse);
    		        throw mse;}
    		
    		}
    		finally 
    		{
            	// do for sure before leaving
            }
    }
    // $ANTLR end "P"

    // $ANTLR start Q
    [GrammarRule("Q")]
    private void mQ()
    {
    		try
    		{
    		    if (input.LA(1) == ConstVelStart || input.LA(1) == End) 
    		    {
    		        input.Consume();
    		    
    		    	        }
    		    else 
    		    {
    		        MismatchedSetException mse = new MismatchedSetException(null, input);
    		        Recover(mse);
    		        throw mse;}
    		
    		}
    		finally 
    		{
            	// do for sure before leaving
            }
    }
    // $ANTLR end "Q"

    // $ANTLR start R
    [GrammarRule("R")]
    private void mR()
    {
    		try
    		{
    		    if (input.LA(1) == ConstantValue || input.LA(1) == EndFct) 
    		    {
    		        input.Consume();
    		    
    		    	        }
    		    else 
    		    {
    		        MismatchedSetException mse = new MismatchedSetException(null, input);
    		        Recover(mse);
    		        throw mse;}
    		
    		}
    		finally 
    		{
            	// do for sure before leaving
            }
    }
    // $ANTLR end "R"

    // $ANTLR start S
    [GrammarRule("S")]
    private void mS()
    {
    		try
    		{
    		    if (input.LA(1) == Continue || input.LA(1) == EndFor) 
    		    {
    		        input.Consume();
    		    
    		    	        }
    		    else 
    		    {
    		        MismatchedSetException mse = new MismatchedSetException(null, input);
    		        Recover(mse);
    		        throw mse;}
    		
    		}
    		finally 
    		{
            	// do for sure before leaving
            }
    }
    // $ANTLR end "S"

    // $ANTLR start T
    [GrammarRule("T")]
    private void mT()
    {
    		try
    		{
    		    if (input.LA(1) == ControlElement || input.LA(1) == EndIf) 
    		    {
    		        input.Consume();
    		    
    		    	        }
    		    else 
    		    {
    		        MismatchedSetException mse = new MismatchedSetException(null, input);
    		        Recover(mse);
    		        throw mse;}
    		
    		}
    		finally 
    		{
            	// do for sure before leaving
            }
    }
    // $ANTLR end "T"

    // $ANTLR start U
    [GrammarRule("U")]
    private void mU()
    {
    		try
    		{
    		    if (input.LA(1) == Copen || input.LA(1) == EndLoop) 
    		    {
    		        input.Consume();
    		    
    		    	        }
    		    else 
    		    {
    		        MismatchedSetException mse = new MismatchedSetException(null, input);
    		        Recover(mse);
    		        throw mse;}
    		
    		}
    		finally 
    		{
            	// do for sure before leaving
            }
    }
    // $ANTLR end "U"

    // $ANTLR start V
    [GrammarRule("V")]
    private void mV()
    {
    		try
    		{
    		    if (input.LA(1) == CostantIndex || input.LA(1) == EndSpline) 
    		    {
    		        input.Consume();
    		    
    		    	        }
    		    else 
    		    {
    		        MismatchedSetException mse = new MismatchedSetException(null, input);
    		        Recover(mse);
    		        throw mse;}
    		
    		}
    		finally 
    		{
            	// do for sure before leaving
            }
    }
    // $ANTLR end "V"

    // $ANTLR start W
    [GrammarRule("W")]
    private void mW()
    {
    		try
    		{
    		    if (input.LA(1) == Cread || input.LA(1) == EndSwitch) 
    		    {
    		        input.Consume();
    		    
    		    	        }
    		    else 
    		    {
    		        MismatchedSetException mse = new MismatchedSetException(null, input);
    		        Recover(mse);
    		        throw mse;}
    		
    		}
    		finally 
    		{
            	// do for sure before leaving
            }
    }
    // $ANTLR end "W"

    // $ANTLR start X
    [GrammarRule("X")]
    private void mX()
    {
    		try
    		{
    		    if (input.LA(1) == Cwrite || input.LA(1) == EndWhile) 
    		    {
    		        input.Consume();
    		    
    		    	        }
    		    else 
    		    {
    		        MismatchedSetException mse = new MismatchedSetException(null, input);
    		        Recover(mse);
    		        throw mse;}
    		
    		}
    		finally 
    		{
            	// do for sure before leaving
            }
    }
    // $ANTLR end "X"

    // $ANTLR start Y
    [GrammarRule("Y")]
    private void mY()
    {
    		try
    		{
    		    if (input.LA(1) == D || input.LA(1) == Enddat) 
    		    {
    		        input.Consume();
    		    
    		    	        }
    		    else 
    		    {
    		        MismatchedSetException mse = new MismatchedSetException(null, input);
    		        Recover(mse);
    		        throw mse;}
    		
    		}
    		finally 
    		{
            	// do for sure before leaving
            }
    }
    // $ANTLR end "Y"

    // $ANTLR start Z
    [GrammarRule("Z")]
    private void mZ()
    {
    		try
    		{
    		    if (input.LA(1) == DatFile || input.LA(1) == Enum) 
    		    {
    		        input.Consume();
    		    
    		    	        }
    		    else 
    		    {
    		        MismatchedSetException mse = new MismatchedSetException(null, input);
    		        Recover(mse);
    		        throw mse;}
    		
    		}
    		finally 
    		{
            	// do for sure before leaving
            }
    }
    // $ANTLR end "Z"

    // $ANTLR start "Unused"
    [GrammarRule("Unused")]
    private void mUnused()
    {
    	try
    	{
    	    int _type = Unused;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:184:9: ( Decl )
    		// KRLTree.g:184:9: Decl
    		{
    			Match(Decl); 

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Unused"

    // $ANTLR start "LiteralBool"
    [GrammarRule("LiteralBool")]
    private void mLiteralBool() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = LiteralBool;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:186:2: ( True | False )
    		int alt1 = 2;
    		int LA1_0 = input.LA(1);

    		if ( (LA1_0 == ControlElement || LA1_0 == EndIf) )
    		{
    		    alt1 = 1;
    		}
    		else if ( (LA1_0 == Char || LA1_0 == DigIn) )
    		{
    		    alt1 = 2;
    		}
    		else 
    		{
    		    NoViableAltException nvae = new NoViableAltException("", 1, 0, input);

    		    throw nvae;
    		}
    		switch (alt1) 
    		{
    		    case 1 :
    		        // KRLTree.g:186:4: True
    		        {
    		        	mTrue(); 

    		        }
    		        break;
    		    case 2 :
    		        // KRLTree.g:187:4: False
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "LiteralBool"

    // $ANTLR start "True"
    [GrammarRule("True")]
    private void mTrue() // throws RecognitionException [2]
    {
    	try
    	{
    	    // KRLTree.g:190:3: ( T R U E )
    		// KRLTree.g:190:3: T R U E
    		{
    			mT(); 
    			mR(); 
    			mU(); 
    			mE(); 

    		}
    	}
    	finally 
    	{
        	// do for sure before leaving
        }
    }
    // $ANTLR end "True"

    // $ANTLR start "False"
    [GrammarRule("False")]
    private void mFalse() // throws RecognitionException [2]
    {
    	try
    	{
    	    // KRLTree.g:194:3: ( F A L S E )
    		// KRLTree.g:194:3: F A L S E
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "False"

    // $ANTLR start "Int"
    [GrammarRule("Int")]
    private void mInt() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Int;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:197:2: ( I N T )
    		// KRLTree.g:197:2: I N T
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Int"

    // $ANTLR start "Bool"
    [GrammarRule("Bool")]
    private void mBool() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Bool;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:198:2: ( B O O L )
    		// KRLTree.g:198:2: B O O L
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Bool"

    // $ANTLR start "Real"
    [GrammarRule("Real")]
    private void mReal() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Real;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:199:2: ( R E A L )
    		// KRLTree.g:199:2: R E A L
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Real"

    // $ANTLR start "Default"
    [GrammarRule("Default")]
    private void mDefault() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Default;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:203:2: ( D E F A U L T )
    		// KRLTree.g:203:2: D E F A U L T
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Default"

    // $ANTLR start "Defdat"
    [GrammarRule("Defdat")]
    private void mDefdat() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Defdat;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:205:2: ( D E F D A T )
    		// KRLTree.g:205:2: D E F D A T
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Defdat"

    // $ANTLR start "Public"
    [GrammarRule("Public")]
    private void mPublic() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Public;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:206:2: ( P U B L I C )
    		// KRLTree.g:206:2: P U B L I C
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Public"

    // $ANTLR start "Enddat"
    [GrammarRule("Enddat")]
    private void mEnddat() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Enddat;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:207:2: ( E N D D A T )
    		// KRLTree.g:207:2: E N D D A T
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Enddat"

    // $ANTLR start "Decl"
    [GrammarRule("Decl")]
    private void mDecl() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Decl;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:208:2: ( D E C L )
    		// KRLTree.g:208:2: D E C L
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Decl"

    // $ANTLR start "Enum"
    [GrammarRule("Enum")]
    private void mEnum() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Enum;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:209:2: ( E N U M )
    		// KRLTree.g:209:2: E N U M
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Enum"

    // $ANTLR start "Char"
    [GrammarRule("Char")]
    private void mChar() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Char;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:210:2: ( C H A R )
    		// KRLTree.g:210:2: C H A R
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Char"

    // $ANTLR start "AnOut"
    [GrammarRule("AnOut")]
    private void mAnOut() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = AnOut;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:212:2: ( A N O U T )
    		// KRLTree.g:212:2: A N O U T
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "AnOut"

    // $ANTLR start "AnIn"
    [GrammarRule("AnIn")]
    private void mAnIn() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = AnIn;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:213:2: ( A N I N )
    		// KRLTree.g:213:2: A N I N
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "AnIn"

    // $ANTLR start "Struc"
    [GrammarRule("Struc")]
    private void mStruc() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Struc;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:214:2: ( S T R U C )
    		// KRLTree.g:214:2: S T R U C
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Struc"

    // $ANTLR start "Flt"
    [GrammarRule("Flt")]
    private void mFlt() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Flt;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:215:2: ( F L T )
    		// KRLTree.g:215:2: F L T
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Flt"

    // $ANTLR start "Signal"
    [GrammarRule("Signal")]
    private void mSignal() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Signal;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:216:2: ( S I G N A L )
    		// KRLTree.g:216:2: S I G N A L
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Signal"

    // $ANTLR start "To"
    [GrammarRule("To")]
    private void mTo() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = To;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:217:2: ( T O )
    		// KRLTree.g:217:2: T O
    		{
    			mT(); 
    			mO(); 

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sure before leaving
        }
    }
    // $ANTLR end "To"

    // $ANTLR start "Ext"
    [GrammarRule("Ext")]
    private void mExt() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Ext;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:219:4: ( E X T )
    		// KRLTree.g:219:4: E X T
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Ext"

    // $ANTLR start "Extfct"
    [GrammarRule("Extfct")]
    private void mExtfct() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Extfct;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:220:7: ( E X T F C T )
    		// KRLTree.g:220:7: E X T F C T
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Extfct"

    // $ANTLR start "ExtP"
    [GrammarRule("ExtP")]
    private void mExtP() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = ExtP;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:221:5: ( E X T P )
    		// KRLTree.g:221:5: E X T P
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "ExtP"

    // $ANTLR start "ExtfctP"
    [GrammarRule("ExtfctP")]
    private void mExtfctP() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = ExtfctP;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:222:8: ( E X T F C T P )
    		// KRLTree.g:222:8: E X T F C T P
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "ExtfctP"

    // $ANTLR start "Def"
    [GrammarRule("Def")]
    private void mDef() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Def;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:223:5: ( D E F )
    		// KRLTree.g:223:5: D E F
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Def"

    // $ANTLR start "End"
    [GrammarRule("End")]
    private void mEnd() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = End;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:224:5: ( E N D )
    		// KRLTree.g:224:5: E N D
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "End"

    // $ANTLR start "DefFct"
    [GrammarRule("DefFct")]
    private void mDefFct() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = DefFct;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:225:8: ( D E F F C T )
    		// KRLTree.g:225:8: D E F F C T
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "DefFct"

    // $ANTLR start "EndFct"
    [GrammarRule("EndFct")]
    private void mEndFct() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = EndFct;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:226:7: ( E N D F C T )
    		// KRLTree.g:226:7: E N D F C T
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "EndFct"

    // $ANTLR start "Global"
    [GrammarRule("Global")]
    private void mGlobal() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Global;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:227:7: ( G L O B A L )
    		// KRLTree.g:227:7: G L O B A L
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Global"

    // $ANTLR start "Const"
    [GrammarRule("Const")]
    private void mConst() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Const;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:228:7: ( C O N S T )
    		// KRLTree.g:228:7: C O N S T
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Const"

    // $ANTLR start "Exec"
    [GrammarRule("Exec")]
    private void mExec() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Exec;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:229:7: ( E X E C )
    		// KRLTree.g:229:7: E X E C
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Exec"

    // $ANTLR start "Frame"
    [GrammarRule("Frame")]
    private void mFrame() // throws RecognitionException [2]
    {
    	try
    	{
    	    // KRLTree.g:231:11: ( F R A M E )
    		// KRLTree.g:231:11: F R A M E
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Frame"

    // $ANTLR start "E6Axis"
    [GrammarRule("E6Axis")]
    private void mE6Axis() // throws RecognitionException [2]
    {
    	try
    	{
    	    // KRLTree.g:232:12: ( E '6' A X I S )
    		// KRLTree.g:232:12: E '6' A X I S
    		{
    			mE(); 
    			Match(BrakeF); 
    			mA(); 
    			mX(); 
    			mI(); 
    			mS(); 

    		}
    	}
    	finally 
    	{
        	// do for sure before leaving
        }
    }
    // $ANTLR end "E6Axis"

    // $ANTLR start "E3Axis"
    [GrammarRule("E3Axis")]
    private void mE3Axis() // throws RecognitionException [2]
    {
    	try
    	{
    	    // KRLTree.g:233:12: ( E '3' A X I S )
    		// KRLTree.g:233:12: E '3' A X I S
    		{
    			mE(); 
    			Match(BracketSquareLeft); 
    			mA(); 
    			mX(); 
    			mI(); 
    			mS(); 

    		}
    	}
    	finally 
    	{
        	// do for sure before leaving
        }
    }
    // $ANTLR end "E3Axis"

    // $ANTLR start "E6Pos"
    [GrammarRule("E6Pos")]
    private void mE6Pos() // throws RecognitionException [2]
    {
    	try
    	{
    	    // KRLTree.g:234:12: ( E '6' P O S )
    		// KRLTree.g:234:12: E '6' P O S
    		{
    			mE(); 
    			Match(BrakeF); 
    			mP(); 
    			mO(); 
    			mS(); 

    		}
    	}
    	finally 
    	{
        	// do for sure before leaving
        }
    }
    // $ANTLR end "E6Pos"

    // $ANTLR start "E3Pos"
    [GrammarRule("E3Pos")]
    private void mE3Pos() // throws RecognitionException [2]
    {
    	try
    	{
    	    // KRLTree.g:235:12: ( E '3' P O S )
    		// KRLTree.g:235:12: E '3' P O S
    		{
    			mE(); 
    			Match(BracketSquareLeft); 
    			mP(); 
    			mO(); 
    			mS(); 

    		}
    	}
    	finally 
    	{
        	// do for sure before leaving
        }
    }
    // $ANTLR end "E3Pos"

    // $ANTLR start "Pos"
    [GrammarRule("Pos")]
    private void mPos() // throws RecognitionException [2]
    {
    	try
    	{
    	    // KRLTree.g:236:6: ( P O S )
    		// KRLTree.g:236:6: P O S
    		{
    			mP(); 
    			mO(); 
    			mS(); 

    		}
    	}
    	finally 
    	{
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Pos"

    // $ANTLR start "Axis"
    [GrammarRule("Axis")]
    private void mAxis() // throws RecognitionException [2]
    {
    	try
    	{
    	    // KRLTree.g:237:7: ( A X I S )
    		// KRLTree.g:237:7: A X I S
    		{
    			mA(); 
    			mX(); 
    			mI(); 
    			mS(); 

    		}
    	}
    	finally 
    	{
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Axis"

    // $ANTLR start "If"
    [GrammarRule("If")]
    private void mIf() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = If;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:238:5: ( I F )
    		// KRLTree.g:238:5: I F
    		{
    			mI(); 
    			mF(); 

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sure before leaving
        }
    }
    // $ANTLR end "If"

    // $ANTLR start "Then"
    [GrammarRule("Then")]
    private void mThen() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Then;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:239:7: ( T H E N )
    		// KRLTree.g:239:7: T H E N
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Then"

    // $ANTLR start "Else"
    [GrammarRule("Else")]
    private void mElse() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Else;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:240:7: ( E L S E )
    		// KRLTree.g:240:7: E L S E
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Else"

    // $ANTLR start "EndIf"
    [GrammarRule("EndIf")]
    private void mEndIf() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = EndIf;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:241:7: ( E N D I F )
    		// KRLTree.g:241:7: E N D I F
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "EndIf"

    // $ANTLR start "Not"
    [GrammarRule("Not")]
    private void mNot() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Not;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:242:7: ( N O T )
    		// KRLTree.g:242:7: N O T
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Not"

    // $ANTLR start "And"
    [GrammarRule("And")]
    private void mAnd() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = And;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:243:7: ( A N D )
    		// KRLTree.g:243:7: A N D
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "And"

    // $ANTLR start "Or"
    [GrammarRule("Or")]
    private void mOr() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Or;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:244:7: ( O R )
    		// KRLTree.g:244:7: O R
    		{
    			mO(); 
    			mR(); 

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Or"

    // $ANTLR start "ExOr"
    [GrammarRule("ExOr")]
    private void mExOr() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = ExOr;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:245:7: ( E X O R )
    		// KRLTree.g:245:7: E X O R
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "ExOr"

    // $ANTLR start "BNot"
    [GrammarRule("BNot")]
    private void mBNot() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = BNot;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:246:7: ( B '_' N O T )
    		// KRLTree.g:246:7: B '_' N O T
    		{
    			mB(); 
    			Match(DeclarationListSignature); 
    			mN(); 
    			mO(); 
    			mT(); 

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sure before leaving
        }
    }
    // $ANTLR end "BNot"

    // $ANTLR start "BAnd"
    [GrammarRule("BAnd")]
    private void mBAnd() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = BAnd;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:248:7: ( B '_' A N D )
    		// KRLTree.g:248:7: B '_' A N D
    		{
    			mB(); 
    			Match(DeclarationListSignature); 
    			mA(); 
    			mN(); 
    			mD(); 

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sure before leaving
        }
    }
    // $ANTLR end "BAnd"

    // $ANTLR start "BOr"
    [GrammarRule("BOr")]
    private void mBOr() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = BOr;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:249:7: ( B '_' O R )
    		// KRLTree.g:249:7: B '_' O R
    		{
    			mB(); 
    			Match(DeclarationListSignature); 
    			mO(); 
    			mR(); 

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sure before leaving
        }
    }
    // $ANTLR end "BOr"

    // $ANTLR start "BExOr"
    [GrammarRule("BExOr")]
    private void mBExOr() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = BExOr;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:250:7: ( B '_' E X O R )
    		// KRLTree.g:250:7: B '_' E X O R
    		{
    			mB(); 
    			Match(DeclarationListSignature); 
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "BExOr"

    // $ANTLR start "While"
    [GrammarRule("While")]
    private void mWhile() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = While;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:251:7: ( W H I L E )
    		// KRLTree.g:251:7: W H I L E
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "While"

    // $ANTLR start "EndWhile"
    [GrammarRule("EndWhile")]
    private void mEndWhile() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = EndWhile;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:252:7: ( E N D W H I L E )
    		// KRLTree.g:252:7: E N D W H I L E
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "EndWhile"

    // $ANTLR start "Wait"
    [GrammarRule("Wait")]
    private void mWait() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Wait;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:253:7: ( W A I T )
    		// KRLTree.g:253:7: W A I T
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Wait"

    // $ANTLR start "Switch"
    [GrammarRule("Switch")]
    private void mSwitch() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Switch;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:254:7: ( S W I T C H )
    		// KRLTree.g:254:7: S W I T C H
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Switch"

    // $ANTLR start "Case"
    [GrammarRule("Case")]
    private void mCase() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Case;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:255:7: ( C A S E )
    		// KRLTree.g:255:7: C A S E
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Case"

    // $ANTLR start "EndSwitch"
    [GrammarRule("EndSwitch")]
    private void mEndSwitch() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = EndSwitch;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:256:7: ( E N D S W I T C H )
    		// KRLTree.g:256:7: E N D S W I T C H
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "EndSwitch"

    // $ANTLR start "Repeat"
    [GrammarRule("Repeat")]
    private void mRepeat() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Repeat;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:257:7: ( R E P E A T )
    		// KRLTree.g:257:7: R E P E A T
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Repeat"

    // $ANTLR start "Until"
    [GrammarRule("Until")]
    private void mUntil() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Until;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:258:7: ( U N T I L )
    		// KRLTree.g:258:7: U N T I L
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Until"

    // $ANTLR start "Halt"
    [GrammarRule("Halt")]
    private void mHalt() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Halt;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:259:7: ( H A L T )
    		// KRLTree.g:259:7: H A L T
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Halt"

    // $ANTLR start "For"
    [GrammarRule("For")]
    private void mFor() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = For;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:260:7: ( F O R )
    		// KRLTree.g:260:7: F O R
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "For"

    // $ANTLR start "EndFor"
    [GrammarRule("EndFor")]
    private void mEndFor() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = EndFor;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:261:7: ( E N D F O R )
    		// KRLTree.g:261:7: E N D F O R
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "EndFor"

    // $ANTLR start "Ptp"
    [GrammarRule("Ptp")]
    private void mPtp() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Ptp;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:262:7: ( P T P )
    		// KRLTree.g:262:7: P T P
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Ptp"

    // $ANTLR start "AsyPtp"
    [GrammarRule("AsyPtp")]
    private void mAsyPtp() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = AsyPtp;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:263:8: ( A S Y P T P )
    		// KRLTree.g:263:8: A S Y P T P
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "AsyPtp"

    // $ANTLR start "AsyStop"
    [GrammarRule("AsyStop")]
    private void mAsyStop() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = AsyStop;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:264:9: ( A S Y S T O P )
    		// KRLTree.g:264:9: A S Y S T O P
    		{
    			mA(); 
    			mS(); 
    			mY(); 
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "AsyStop"

    // $ANTLR start "AsyCont"
    [GrammarRule("AsyCont")]
    private void mAsyCont() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = AsyCont;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:265:10: ( A S Y C O N T )
    		// KRLTree.g:265:10: A S Y C O N T
    		{
    			mA(); 
    			mS(); 
    			mY(); 
    			mC(); 
    			mO(); 
    			mN(); 
    			mT(); 

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sure before leaving
        }
    }
    // $ANTLR end "AsyCont"

    // $ANTLR start "AsyCancel"
    [GrammarRule("AsyCancel")]
    private void mAsyCancel() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = AsyCancel;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:266:11: ( A S Y C A N C E L )
    		// KRLTree.g:266:11: A S Y C A N C E L
    		{
    			mA(); 
    			mS(); 
    			mY(); 
    			mC(); 
    			mA(); 
    			mN(); 
    			mC(); 
    			mE(); 
    			mL(); 

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sure before leaving
        }
    }
    // $ANTLR end "AsyCancel"

    // $ANTLR start "CPtp"
    [GrammarRule("CPtp")]
    private void mCPtp() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = CPtp;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:267:8: ( C '_' P T P )
    		// KRLTree.g:267:8: C '_' P T P
    		{
    			mC(); 
    			Match(DeclarationListSignature); 
    			mP(); 
    			mT(); 
    			mP(); 

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sure before leaving
        }
    }
    // $ANTLR end "CPtp"

    // $ANTLR start "Trigger"
    [GrammarRule("Trigger")]
    private void mTrigger() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Trigger;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:268:9: ( T R I G G E R )
    		// KRLTree.g:268:9: T R I G G E R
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Trigger"

    // $ANTLR start "When"
    [GrammarRule("When")]
    private void mWhen() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = When;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:269:7: ( W H E N )
    		// KRLTree.g:269:7: W H E N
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "When"

    // $ANTLR start "Continue"
    [GrammarRule("Continue")]
    private void mContinue() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Continue;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:270:9: ( C O N T I N U E )
    		// KRLTree.g:270:9: C O N T I N U E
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Continue"

    // $ANTLR start "Confirm"
    [GrammarRule("Confirm")]
    private void mConfirm() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Confirm;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:271:9: ( C O N F I R M )
    		// KRLTree.g:271:9: C O N F I R M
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Confirm"

    // $ANTLR start "OnErrorProceed"
    [GrammarRule("OnErrorProceed")]
    private void mOnErrorProceed() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = OnErrorProceed;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:273:3: ( O N '_' E R R O R '_' P R O C E E D )
    		// KRLTree.g:273:3: O N '_' E R R O R '_' P R O C E E D
    		{
    			mO(); 
    			mN(); 
    			Match(DeclarationListSignature); 
    			mE(); 
    			mR(); 
    			mR(); 
    			mO(); 
    			mR(); 
    			Match(DeclarationListSignature); 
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "OnErrorProceed"

    // $ANTLR start "Delay"
    [GrammarRule("Delay")]
    private void mDelay() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Delay;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:275:2: ( D E L A Y )
    		// KRLTree.g:275:2: D E L A Y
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Delay"

    // $ANTLR start "Prio"
    [GrammarRule("Prio")]
    private void mPrio() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Prio;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:277:3: ( P R I O )
    		// KRLTree.g:277:3: P R I O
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Prio"

    // $ANTLR start "Do"
    [GrammarRule("Do")]
    private void mDo() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Do;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:279:3: ( D O )
    		// KRLTree.g:279:3: D O
    		{
    			mD(); 
    			mO(); 

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Do"

    // $ANTLR start "Exit"
    [GrammarRule("Exit")]
    private void mExit() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Exit;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:281:2: ( E X I T )
    		// KRLTree.g:281:2: E X I T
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Exit"

    // $ANTLR start "Interrupt"
    [GrammarRule("Interrupt")]
    private void mInterrupt() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Interrupt;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:283:3: ( I N T E R R U P T )
    		// KRLTree.g:283:3: I N T E R R U P T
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Interrupt"

    // $ANTLR start "Brake"
    [GrammarRule("Brake")]
    private void mBrake() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Brake;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:285:7: ( B R A K E ( ' ' )* )
    		// KRLTree.g:285:7: B R A K E ( ' ' )*
    		{
    			mB(); 
    			mR(); 
    			mA(); 
    			mK(); 
    			mE(); 
    			// KRLTree.g:285:17: ( ' ' )*
    			do 
    			{
    			    int alt2 = 2;
    			    int LA2_0 = input.LA(1);

    			    if ( (LA2_0 == B) )
    			    {
    			        alt2 = 1;
    			    }


    			    switch (alt2) 
    				{
    				case 1 :
    				    // KRLTree.g:285:17: ' '
    				    {
    				    	Match(B); 

    				    }
    				    break;

    				default:
    				    goto loop2;
    				}
    			} while (true);

    			loop2:
    				;	// Stops C# compiler whinging that label 'loop2' has no statements

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Brake"

    // $ANTLR start "BrakeF"
    [GrammarRule("BrakeF")]
    private void mBrakeF() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = BrakeF;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:287:7: ( B R A K E ( ' ' )+ F )
    		// KRLTree.g:287:7: B R A K E ( ' ' )+ F
    		{
    			mB(); 
    			mR(); 
    			mA(); 
    			mK(); 
    			mE(); 
    			// KRLTree.g:287:17: ( ' ' )+
    			int cnt3 = 0;
    			do 
    			{
    			    int alt3 = 2;
    			    int LA3_0 = input.LA(1);

    			    if ( (LA3_0 == B) )
    			    {
    			        alt3 = 1;
    			    }


    			    switch (alt3) 
    				{
    				case 1 :
    				    // KRLTree.g:287:17: ' '
    				    {
    				    	Match(B); 

    				    }
    				    break;

    				default:
    				    if (cnt3 >= 1) goto loop3;

    				    EarlyExitException eee3 = new EarlyExitException( 3, input );
    					throw eee3;
    				}
    				cnt3++;
    			} while (true);

    			loop3:
    				;	// Stops C# compiler whinging that label 'loop3' has no statements

    			mF(); 

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sure before leaving
        }
    }
    // $ANTLR end "BrakeF"

    // $ANTLR start "Return"
    [GrammarRule("Return")]
    private void mReturn() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Return;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:289:2: ( R E T U R N )
    		// KRLTree.g:289:2: R E T U R N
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Return"

    // $ANTLR start "Lin"
    [GrammarRule("Lin")]
    private void mLin() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Lin;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:291:4: ( L I N )
    		// KRLTree.g:291:4: L I N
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Lin"

    // $ANTLR start "Circ"
    [GrammarRule("Circ")]
    private void mCirc() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Circ;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:292:5: ( C I R C )
    		// KRLTree.g:292:5: C I R C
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Circ"

    // $ANTLR start "LinRel"
    [GrammarRule("LinRel")]
    private void mLinRel() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = LinRel;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:294:5: ( L I N '_' R E L )
    		// KRLTree.g:294:5: L I N '_' R E L
    		{
    			mL(); 
    			mI(); 
    			mN(); 
    			Match(DeclarationListSignature); 
    			mR(); 
    			mE(); 
    			mL(); 

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sure before leaving
        }
    }
    // $ANTLR end "LinRel"

    // $ANTLR start "PtpRel"
    [GrammarRule("PtpRel")]
    private void mPtpRel() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = PtpRel;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:296:6: ( P T P '_' R E L )
    		// KRLTree.g:296:6: P T P '_' R E L
    		{
    			mP(); 
    			mT(); 
    			mP(); 
    			Match(DeclarationListSignature); 
    			mR(); 
    			mE(); 
    			mL(); 

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sure before leaving
        }
    }
    // $ANTLR end "PtpRel"

    // $ANTLR start "CircRel"
    [GrammarRule("CircRel")]
    private void mCircRel() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = CircRel;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:298:7: ( C I R C '_' R E L )
    		// KRLTree.g:298:7: C I R C '_' R E L
    		{
    			mC(); 
    			mI(); 
    			mR(); 
    			mC(); 
    			Match(DeclarationListSignature); 
    			mR(); 
    			mE(); 
    			mL(); 

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sure before leaving
        }
    }
    // $ANTLR end "CircRel"

    // $ANTLR start "Spline"
    [GrammarRule("Spline")]
    private void mSpline() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Spline;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:300:8: ( S P L I N E )
    		// KRLTree.g:300:8: S P L I N E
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Spline"

    // $ANTLR start "MoveEmi"
    [GrammarRule("MoveEmi")]
    private void mMoveEmi() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = MoveEmi;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:303:4: ( M O V E '_' E M I )
    		// KRLTree.g:303:4: M O V E '_' E M I
    		{
    			mM(); 
    			mO(); 
    			mV(); 
    			mE(); 
    			Match(DeclarationListSignature); 
    			mE(); 
    			mM(); 
    			mI(); 

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sure before leaving
        }
    }
    // $ANTLR end "MoveEmi"

    // $ANTLR start "Ptp_Spline"
    [GrammarRule("Ptp_Spline")]
    private void mPtp_Spline() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Ptp_Spline;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:305:10: ( P T P '_' S P L I N E )
    		// KRLTree.g:305:10: P T P '_' S P L I N E
    		{
    			mP(); 
    			mT(); 
    			mP(); 
    			Match(DeclarationListSignature); 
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Ptp_Spline"

    // $ANTLR start "EndSpline"
    [GrammarRule("EndSpline")]
    private void mEndSpline() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = EndSpline;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:306:10: ( E N D S P L I N E )
    		// KRLTree.g:306:10: E N D S P L I N E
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "EndSpline"

    // $ANTLR start "SLin"
    [GrammarRule("SLin")]
    private void mSLin() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = SLin;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:307:5: ( S L I N )
    		// KRLTree.g:307:5: S L I N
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "SLin"

    // $ANTLR start "SPl"
    [GrammarRule("SPl")]
    private void mSPl() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = SPl;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:308:4: ( S P L )
    		// KRLTree.g:308:4: S P L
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "SPl"

    // $ANTLR start "SCirc"
    [GrammarRule("SCirc")]
    private void mSCirc() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = SCirc;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:309:6: ( S C I R C )
    		// KRLTree.g:309:6: S C I R C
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "SCirc"

    // $ANTLR start "SPtp"
    [GrammarRule("SPtp")]
    private void mSPtp() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = SPtp;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:310:5: ( S P T P )
    		// KRLTree.g:310:5: S P T P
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "SPtp"

    // $ANTLR start "SPlRel"
    [GrammarRule("SPlRel")]
    private void mSPlRel() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = SPlRel;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:312:8: ( S P L '_' R E L )
    		// KRLTree.g:312:8: S P L '_' R E L
    		{
    			mS(); 
    			mP(); 
    			mL(); 
    			Match(DeclarationListSignature); 
    			mR(); 
    			mE(); 
    			mL(); 

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sure before leaving
        }
    }
    // $ANTLR end "SPlRel"

    // $ANTLR start "SPtpRel"
    [GrammarRule("SPtpRel")]
    private void mSPtpRel() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = SPtpRel;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:314:9: ( S P T P '_' R E L )
    		// KRLTree.g:314:9: S P T P '_' R E L
    		{
    			mS(); 
    			mP(); 
    			mT(); 
    			mP(); 
    			Match(DeclarationListSignature); 
    			mR(); 
    			mE(); 
    			mL(); 

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sage before leaving
        }
    }
    // $ANTLR end "SPtpRel"

    // $ANTLR start "SLinRel"
    [GrammarRule("SLinRel")]
    private void mSLinRel() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = SLinRel;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:316:8: ( S L I N '_' R E L )
    		// KRLTree.g:316:8: S L I N '_' R E L
    		{
    			mS(); 
    			mL(); 
    			mI(); 
    			mN(); 
    			Match(DeclarationListSignature); 
    			mR(); 
    			mE(); 
    			mL(); 

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sure before leaving
        }
    }
    // $ANTLR end "SLinRel"

    // $ANTLR start "SCircRel"
    [GrammarRule("SCircRel")]
    private void mSCircRel() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = SCircRel;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:318:9: ( S C I R C '_' R E L )
    		// KRLTree.g:318:9: S C I R C '_' R E L
    		{
    			mS(); 
    			mC(); 
    			mI(); 
    			mR(); 
    			mC(); 
    			Match(DeclarationListSignature); 
    			mR(); 
    			mE(); 
    			mL(); 

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sure before leaving
        }
    }
    // $ANTLR end "SCircRel"

    // $ANTLR start "CDis"
    [GrammarRule("CDis")]
    private void mCDis() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = CDis;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:320:5: ( C '_' D I S )
    		// KRLTree.g:320:5: C '_' D I S
    		{
    			mC(); 
    			Match(DeclarationListSignature); 
    			mD(); 
    			mI(); 
    			mS(); 

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sage before leaving
        }
    }
    // $ANTLR end "CDis"

    // $ANTLR start "CSpl"
    [GrammarRule("CSpl")]
    private void mCSpl() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = CSpl;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:321:5: ( C '_' S P L )
    		// KRLTree.g:321:5: C '_' S P L
    		{
    			mC(); 
    			Match(DeclarationListSignature); 
    			mS(); 
    			mP(); 
    			mL(); 

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sage before leaving
        }
    }
    // $ANTLR end "CSpl"

    // $ANTLR start "CVel"
    [GrammarRule("CVel")]
    private void mCVel() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = CVel;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:322:5: ( C '_' V E L )
    		// KRLTree.g:322:5: C '_' V E L
    		{
    			mC(); 
    			Match(DeclarationListSignature); 
    			mV(); 
    			mE(); 
    			mL(); 

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sage before leaving
        }
    }
    // $ANTLR end "CVel"

    // $ANTLR start "COri"
    [GrammarRule("COri")]
    private void mCOri() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = COri;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:323:5: ( C '_' O R I )
    		// KRLTree.g:323:5: C '_' O R I
    		{
    			mC(); 
    			Match(DeclarationListSignature); 
    			mO(); 
    			mR(); 
    			mI(); 

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sage before leaving
        }
    }
    // $ANTLR end "COri"

    // $ANTLR start "Ca"
    [GrammarRule("Ca")]
    private void mCa() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Ca;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:325:4: ( C A )
    		// KRLTree.g:325:4: C A
    		{
    			mC(); 
    			mA(); 

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sage before leaving
        }
    }
    // $ANTLR end "Ca"

    // $ANTLR start "Loop"
    [GrammarRule("Loop")]
    private void mLoop() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Loop;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:327:6: ( L O O P )
    		// KRLTree.g:327:6: L O O P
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
        	// do for sage before leaving
        }
    }
    // $ANTLR end "Loop"

    // $ANTLR start "EndLoop"
    [GrammarRule("EndLoop")]
    private void mEndLoop() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = EndLoop;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:328:9: ( E N D L O O P )
    		// KRLTree.g:328:9: E N D L O O P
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
        	// do for sage before leaving
        }
    }
    // $ANTLR end "EndLoop"

    // $ANTLR start "Goto"
    [GrammarRule("Goto")]
    private void mGoto() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Goto;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:330:10: ( G O T O )
    		// KRLTree.g:330:10: G O T O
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
        	// do for sage before leaving
        }
    }
    // $ANTLR end "Goto"

    // $ANTLR start "Resume"
    [GrammarRule("Resume")]
    private void mResume() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Resume;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:332:3: ( R E S U M E )
    		// KRLTree.g:332:3: R E S U M E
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
        	// do for sage before leaving
        }
    }
    // $ANTLR end "Resume"

    // $ANTLR start "DigIn"
    [GrammarRule("DigIn")]
    private void mDigIn() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = DigIn;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:334:5: ( D I G I N )
    		// KRLTree.g:334:5: D I G I N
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
        	// do for sage before leaving
        }
    }
    // $ANTLR end "DigIn"

    // $ANTLR start "Import"
    [GrammarRule("Import")]
    private void mImport() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Import;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:336:7: ( I M P O R T )
    		// KRLTree.g:336:7: I M P O R T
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
        	// do for sage before leaving
        }
    }
    // $ANTLR end "Import"

    // $ANTLR start "Channel"
    [GrammarRule("Channel")]
    private void mChannel() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Channel;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:338:9: ( C H A N N E L )
    		// KRLTree.g:338:9: C H A N N E L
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
        	// do for sage before leaving
        }
    }
    // $ANTLR end "Channel"

    // $ANTLR start "Copen"
    [GrammarRule("Copen")]
    private void mCopen() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Copen;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:340:8: ( C O P E N )
    		// KRLTree.g:340:8: C O P E N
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
        	// do for sage before leaving
        }
    }
    // $ANTLR end "Copen"

    // $ANTLR start "Cread"
    [GrammarRule("Cread")]
    private void mCread() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Cread;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:341:8: ( C R E A D )
    		// KRLTree.g:341:8: C R E A D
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
        	// do for sage before leaving
        }
    }
    // $ANTLR end "Cread"

    // $ANTLR start "Cwrite"
    [GrammarRule("Cwrite")]
    private void mCwrite() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Cwrite;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:342:8: ( C W R I T E )
    		// KRLTree.g:342:8: C W R I T E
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
        	// do for sage before leaving
        }
    }
    // $ANTLR end "Cwrite"

    // $ANTLR start "Cclose"
    [GrammarRule("Cclose")]
    private void mCclose() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Cclose;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:343:8: ( C C L O S E )
    		// KRLTree.g:343:8: C C L O S E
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
        	// do for sage before leaving
        }
    }
    // $ANTLR end "Cclose"

    // $ANTLR start "Pulse"
    [GrammarRule("Pulse")]
    private void mPulse() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Pulse;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:344:8: ( P U L S E )
    		// KRLTree.g:344:8: P U L S E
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
        	// do for sage before leaving
        }
    }
    // $ANTLR end "Pulse"

    // $ANTLR start "Swrite"
    [GrammarRule("Swrite")]
    private void mSwrite() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Swrite;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:345:8: ( S W R I T E )
    		// KRLTree.g:345:8: S W R I T E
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
        	// do for sage before leaving
        }
    }
    // $ANTLR end "Swrite"

    // $ANTLR start "Sread"
    [GrammarRule("Sread")]
    private void mSread() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Sread;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:346:8: ( S R E A D )
    		// KRLTree.g:346:8: S R E A D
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
        	// do for sage before leaving
        }
    }
    // $ANTLR end "Sread"

    // $ANTLR start "Cast_From"
    [GrammarRule("Cast_From")]
    private void mCast_From() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Cast_From;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:347:10: ( C A S T '_' F R O M )
    		// KRLTree.g:347:10: C A S T '_' F R O M
    		{
    			mC(); 
    			mA(); 
    			mS(); 
    			mT(); 
    			Match(DeclarationListSignature); 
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
        	// do for sage before leaving
        }
    }
    // $ANTLR end "Cast_From"

    // $ANTLR start "Cast_To"
    [GrammarRule("Cast_To")]
    private void mCast_To() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Cast_To;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:348:8: ( C A S T '_' T O )
    		// KRLTree.g:348:8: C A S T '_' T O
    		{
    			mC(); 
    			mA(); 
    			mS(); 
    			mT(); 
    			Match(DeclarationListSignature); 
    			mT(); 
    			mO(); 

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sage before leaving
        }
    }
    // $ANTLR end "Cast_To"

    // $ANTLR start "Stop"
    [GrammarRule("Stop")]
    private void mStop() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Stop;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:349:6: ( S T O P )
    		// KRLTree.g:349:6: S T O P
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
        	// do for sage before leaving
        }
    }
    // $ANTLR end "Stop"

    // $ANTLR start "Start"
    [GrammarRule("Start")]
    private void mStart() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Start;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:350:7: ( S T A R T )
    		// KRLTree.g:350:7: S T A R T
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
        	// do for sage before leaving
        }
    }
    // $ANTLR end "Start"

    // $ANTLR start "ConstVelStart"
    [GrammarRule("ConstVelStart")]
    private void mConstVelStart() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = ConstVelStart;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:352:14: ( C O N S T '_' V E L ( '\t' | ' ' )+ S T A R T )
    		// KRLTree.g:352:14: C O N S T '_' V E L ( '\t' | ' ' )+ S T A R T
    		{
    			mC(); 
    			mO(); 
    			mN(); 
    			mS(); 
    			mT(); 
    			Match(DeclarationListSignature); 
    			mV(); 
    			mE(); 
    			mL(); 
    			// KRLTree.g:352:54: ( '\t' | ' ' )+
    			int cnt4 = 0;
    			do 
    			{
    			    int alt4 = 2;
    			    int LA4_0 = input.LA(1);

    			    if ( (LA4_0 == AnOut || LA4_0 == B) )
    			    {
    			        alt4 = 1;
    			    }


    			    switch (alt4) 
    				{
    				case 1 :
    				    // KRLTree.g:
    				    {
    				    	input.Consume();
    				    
    				    	   	        			    
    				    	        }
    				    	break;

    				default:
    				    if (cnt4 >= 1) goto loop4;

    				    EarlyExitException eee4 = new EarlyExitException( 4, input );
    					throw eee4;
    				}
    				cnt4++;
    			} while (true);

    			loop4:
    				;	// Stops C# compiler whinging that label 'loop4' has no statements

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
        	// do for sage before leaving
        }
    }
    // $ANTLR end "ConstVelStart"

    // $ANTLR start "ConstVelEnd"
    [GrammarRule("ConstVelEnd")]
    private void mConstVelEnd() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = ConstVelEnd;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:356:4: ( C O N S T '_' V E L ( '\t' | ' ' )+ E N D )
    		// KRLTree.g:356:4: C O N S T '_' V E L ( '\t' | ' ' )+ E N D
    		{
    			mC(); 
    			mO(); 
    			mN(); 
    			mS(); 
    			mT(); 
    			Match(DeclarationListSignature); 
    			mV(); 
    			mE(); 
    			mL(); 
    			// KRLTree.g:356:44: ( '\t' | ' ' )+
    			int cnt5 = 0;
    			do 
    			{
    			    int alt5 = 2;
    			    int LA5_0 = input.LA(1);

    			    if ( (LA5_0 == AnOut || LA5_0 == B) )
    			    {
    			        alt5 = 1;
    			    }


    			    switch (alt5) 
    				{
    				case 1 :
    				    // KRLTree.g:
    				    {
    				    	input.Consume();
    				    
    				    	   	        			    
    				    	        }
    				    	break;

    				default:
    				    if (cnt5 >= 1) goto loop5;

    				    EarlyExitException eee5 = new EarlyExitException( 5, input );
    					throw eee5;
    				}
    				cnt5++;
    			} while (true);

    			loop5:
    				;	// Stops C# compiler whinging that label 'loop5' has no statements

    			mE(); 
    			mN(); 
    			mD(); 

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sage before leaving
        }
    }
    // $ANTLR end "ConstVelEnd"

    // $ANTLR start "TimeBlockStart"
    [GrammarRule("TimeBlockStart")]
    private void mTimeBlockStart() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = TimeBlockStart;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:359:2: ( T I M E '_' B L O C K ( '\t' | ' ' )+ S T A R T )
    		// KRLTree.g:359:2: T I M E '_' B L O C K ( '\t' | ' ' )+ S T A R T
    		{
    			mT(); 
    			mI(); 
    			mM(); 
    			mE(); 
    			Match(DeclarationListSignature); 
    			mB(); 
    			mL(); 
    			mO(); 
    			mC(); 
    			mK(); 
    			// KRLTree.g:361:58: ( '\t' | ' ' )+
    			int cnt6 = 0;
    			do 
    			{
    			    int alt6 = 2;
    			    int LA6_0 = input.LA(1);

    			    if ( (LA6_0 == AnOut || LA6_0 == B) )
    			    {
    			        alt6 = 1;
    			    }


    			    switch (alt6) 
    				{
    				case 1 :
    				    // KRLTree.g:
    				    {
    				    	input.Consume();
    				    
    				    	   	        			    
    				    	        }
    				    	break;

    				default:
    				    if (cnt6 >= 1) goto loop6;

    				    EarlyExitException eee6 = new EarlyExitException( 6, input );
    					throw eee6;
    				}
    				cnt6++;
    			} while (true);

    			loop6:
    				;	// Stops C# compiler whinging that label 'loop6' has no statements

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
        	// do for sage before leaving
        }
    }
    // $ANTLR end "TimeBlockStart"

    // $ANTLR start "TimeBlockPart"
    [GrammarRule("TimeBlockPart")]
    private void mTimeBlockPart() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = TimeBlockPart;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:365:2: ( T I M E '_' B L O C K ( '\t' | ' ' )+ P A R T )
    		// KRLTree.g:365:2: T I M E '_' B L O C K ( '\t' | ' ' )+ P A R T
    		{
    			mT(); 
    			mI(); 
    			mM(); 
    			mE(); 
    			Match(DeclarationListSignature); 
    			mB(); 
    			mL(); 
    			mO(); 
    			mC(); 
    			mK(); 
    			// KRLTree.g:368:59: ( '\t' | ' ' )+
    			int cnt7 = 0;
    			do 
    			{
    			    int alt7 = 2;
    			    int LA7_0 = input.LA(1);

    			    if ( (LA7_0 == AnOut || LA7_0 == B) )
    			    {
    			        alt7 = 1;
    			    }


    			    switch (alt7) 
    				{
    				case 1 :
    				    // KRLTree.g:
    				    {
    				    	input.Consume();
    				    
    				    	   	        			    
    				    	        }
    				    	break;

    				default:
    				    if (cnt7 >= 1) goto loop7;

    				    EarlyExitException eee7 = new EarlyExitException( 7, input );
    					throw eee7;
    				}
    				cnt7++;
    			} while (true);

    			loop7:
    				;	// Stops C# compiler whinging that label 'loop7' has no statements

    			mP(); 
    			mA(); 
    			mR(); 
    			mT(); 

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sage before leaving
        }
    }
    // $ANTLR end "TimeBlockPart"

    // $ANTLR start "TimeBlockEnd"
    [GrammarRule("TimeBlockEnd")]
    private void mTimeBlockEnd() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = TimeBlockEnd;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:372:2: ( T I M E '_' B L O C K ( '\t' | ' ' )+ E N D )
    		// KRLTree.g:372:2: T I M E '_' B L O C K ( '\t' | ' ' )+ E N D
    		{
    			mT(); 
    			mI(); 
    			mM(); 
    			mE(); 
    			Match(DeclarationListSignature); 
    			mB(); 
    			mL(); 
    			mO(); 
    			mC(); 
    			mK(); 
    			// KRLTree.g:375:56: ( '\t' | ' ' )+
    			int cnt8 = 0;
    			do 
    			{
    			    int alt8 = 2;
    			    int LA8_0 = input.LA(1);

    			    if ( (LA8_0 == AnOut || LA8_0 == B) )
    			    {
    			        alt8 = 1;
    			    }


    			    switch (alt8) 
    				{
    				case 1 :
    				    // KRLTree.g:
    				    {
    				    	input.Consume();
    				    
    				    	   	        			    
    				    	        }
    				    	break;

    				default:
    				    if (cnt8 >= 1) goto loop8;

    				    EarlyExitException eee8 = new EarlyExitException( 8, input );
    					throw eee8;
    				}
    				cnt8++;
    			} while (true);

    			loop8:
    				;	// Stops C# compiler whinging that label 'loop8' has no statements

    			mE(); 
    			mN(); 
    			mD(); 

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sage before leaving
        }
    }
    // $ANTLR end "TimeBlockEnd"

    // $ANTLR start "OnStart"
    [GrammarRule("OnStart")]
    private void mOnStart() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = OnStart;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:378:2: ( O N S T A R T )
    		// KRLTree.g:378:2: O N S T A R T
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
        	// do for sage before leaving
        }
    }
    // $ANTLR end "OnStart"

    // $ANTLR start "InternalStrucs"
    [GrammarRule("InternalStrucs")]
    private void mInternalStrucs() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = InternalStrucs;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:388:2: ( Frame | Pos | Axis | E6Axis | E3Axis | E6Pos | E3Pos )
    		int alt9 = 7;
    		switch (input.LA(1))
    		{
    		case Char:
    		case DigIn:
    			{
    			alt9 = 1;
    			}
    			break;
    		case ConstVelEnd:
    		case EmptyLine:
    			{
    			alt9 = 2;
    			}
    			break;
    		case Cast_From:
    		case Def:
    			{
    			alt9 = 3;
    			}
    			break;
    		case ChannelVariable:
    		case Delay:
    			{
    			int LA9_4 = input.LA(2);

    			if ( (LA9_4 == BrakeF) )
    			{
    			    int LA9_5 = input.LA(3);

    			    if ( (LA9_5 == Cast_From || LA9_5 == Def) )
    			    {
    			        alt9 = 4;
    			    }
    			    else if ( (LA9_5 == ConstVelEnd || LA9_5 == EmptyLine) )
    			    {
    			        alt9 = 6;
    			    }
    			    else 
    			    {
    			        NoViableAltException nvae = new NoViableAltException("", 9, 5, input);

    			        throw nvae;
    			    }
    			}
    			else if ( (LA9_4 == BracketSquareLeft) )
    			{
    			    int LA9_6 = input.LA(3);

    			    if ( (LA9_6 == Cast_From || LA9_6 == Def) )
    			    {
    			        alt9 = 5;
    			    }
    			    else if ( (LA9_6 == ConstVelEnd || LA9_6 == EmptyLine) )
    			    {
    			        alt9 = 7;
    			    }
    			    else 
    			    {
    			        NoViableAltException nvae = new NoViableAltException("", 9, 6, input);

    			        throw nvae;
    			    }
    			}
    			else 
    			{
    			    NoViableAltException nvae = new NoViableAltException("", 9, 4, input);

    			    throw nvae;
    			}
    			}
    			break;
    		default:
    			{
    			NoViableAltException nvae = new NoViableAltException("", 9, 0, input);

    			throw nvae;
    			}
    		}

    		switch (alt9) 
    		{
    		    case 1 :
    		        // KRLTree.g:388:3: Frame
    		        {
    		        	mFrame(); 

    		        }
    		        break;
    		    case 2 :
    		        // KRLTree.g:389:3: Pos
    		        {
    		        	mPos(); 

    		        }
    		        break;
    		    case 3 :
    		        // KRLTree.g:390:3: Axis
    		        {
    		        	mAxis(); 

    		        }
    		        break;
    		    case 4 :
    		        // KRLTree.g:391:3: E6Axis
    		        {
    		        	mE6Axis(); 

    		        }
    		        break;
    		    case 5 :
    		        // KRLTree.g:392:3: E3Axis
    		        {
    		        	mE3Axis(); 

    		        }
    		        break;
    		    case 6 :
    		        // KRLTree.g:393:3: E6Pos
    		        {
    		        	mE6Pos(); 

    		        }
    		        break;
    		    case 7 :
    		        // KRLTree.g:394:3: E3Pos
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
        	// do for sage before leaving
        }
    }
    // $ANTLR end "InternalStrucs"

    // $ANTLR start "Quote"
    [GrammarRule("Quote")]
    private void mQuote() // throws RecognitionException [2]
    {
    	try
    	{
    	    // KRLTree.g:520:16: ( '\"' )
    		// KRLTree.g:
    		{
    			Match('\"'); 

    		}
    	}
    	finally 
    	{
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Quote"

    // $ANTLR start "SingleQuote"
    [GrammarRule("SingleQuote")]
    private void mSingleQuote() // throws RecognitionException [2]
    {
    	try
    	{
    	    // KRLTree.g:523:22: ( '\\'' )
    		// KRLTree.g:
    		{
    			Match('\''); 

    		}

    	}
    	finally 
    	{
        	// do for sure before leaving
        }
    }
    // $ANTLR end "SingleQuote"

    // $ANTLR start "BracketLeft"
    [GrammarRule("BracketLeft")]
    private void mBracketLeft() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = BracketLeft;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:526:13: ( '(' )
    		// KRLTree.g:
    		{
    			Match('('); 

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sure before leaving
        }
    }
    // $ANTLR end "BracketLeft"

    // $ANTLR start "BracketRight"
    [GrammarRule("BracketRight")]
    private void mBracketRight() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = BracketRight;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:527:14: ( ')' )
    		// KRLTree.g:
    		{
    			Match(')'); 

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sure before leaving
        }
    }
    // $ANTLR end "BracketRight"

    // $ANTLR start "BracketCurlyLeft"
    [GrammarRule("BracketCurlyLeft")]
    private void mBracketCurlyLeft() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = BracketCurlyLeft;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:528:19: ( '{' )
    		// KRLTree.g:
    		{
    			Match('{'); 

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sure before leaving
        }
    }
    // $ANTLR end "BracketCurlyLeft"

    // $ANTLR start "BracketCurlyRight"
    [GrammarRule("BracketCurlyRight")]
    private void mBracketCurlyRight() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = BracketCurlyRight;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:529:20: ( '}' )
    		// KRLTree.g:
    		{
    			Match('}'); 

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sure before leaving
        }
    }
    // $ANTLR end "BracketCurlyRight"

    // $ANTLR start "BracketSquareLeft"
    [GrammarRule("BracketSquareLeft")]
    private void mBracketSquareLeft() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = BracketSquareLeft;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:530:21: ( '[' )
    		// KRLTree.g:
    		{
    			Match('['); 

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sure before leaving
        }
    }
    // $ANTLR end "BracketSquareLeft"

    // $ANTLR start "BracketSquareRight"
    [GrammarRule("BracketSquareRight")]
    private void mBracketSquareRight() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = BracketSquareRight;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:531:22: ( ']' )
    		// KRLTree.g:
    		{
    			Match(']'); 

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sure before leaving
        }
    }
    // $ANTLR end "BracketSquareRight"

    // $ANTLR start "Equal"
    [GrammarRule("Equal")]
    private void mEqual() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Equal;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:532:6: ( '=' )
    		// KRLTree.g:
    		{
    			Match('='); 

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Equal"

    // $ANTLR start "Plus"
    [GrammarRule("Plus")]
    private void mPlus() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Plus;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:533:5: ( '+' )
    		// KRLTree.g:
    		{
    			Match('+'); 

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sage before leaving
        }
    }
    // $ANTLR end "Plus"

    // $ANTLR start "Minus"
    [GrammarRule("Minus")]
    private void mMinus() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Minus;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:534:6: ( '-' )
    		// KRLTree.g:
    		{
    			Match('-'); 

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sage before leaving
        }
    }
    // $ANTLR end "Minus"

    // $ANTLR start "Colon"
    [GrammarRule("Colon")]
    private void mColon() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Colon;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:535:6: ( ':' )
    		// KRLTree.g:
    		{
    			Match(':'); 

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sage before leaving
        }
    }
    // $ANTLR end "Colon"

    // $ANTLR start "Mult"
    [GrammarRule("Mult")]
    private void mMult() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Mult;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:536:5: ( '*' )
    		// KRLTree.g:
    		{
    			Match('*'); 

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sage before leaving
        }
    }
    // $ANTLR end "Mult"

    // $ANTLR start "Div"
    [GrammarRule("Div")]
    private void mDiv() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Div;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:537:4: ( '/' )
    		// KRLTree.g:
    		{
    			Match('/'); 

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sage before leaving
        }
    }
    // $ANTLR end "Div"

    // $ANTLR start "Comma"
    [GrammarRule("Comma")]
    private void mComma() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Comma;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:538:7: ( ',' )
    		// KRLTree.g:
    		{
    			Match(','); 

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sage before leaving
        }
    }
    // $ANTLR end "Comma"

    // $ANTLR start "EqualityOperator"
    [GrammarRule("EqualityOperator")]
    private void mEqualityOperator() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = EqualityOperator;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:540:5: ( '==' | '<>' | '<' | '>' | '>=' | '<=' )
    		int alt10 = 6;
    		switch (input.LA(1))
    		{
    		case '=':
    			{
    			alt10 = 1;
    			}
    			break;
    		case '<':
    			{
    			int LA10_2 = input.LA(2);

    			if ( (LA10_2 == '=') )
    			{
    			    alt10 = 6;
    			}
    			else if ( (LA10_2 == '>') )
    			{
    			    alt10 = 2;
    			}
    			else 
    			{
    			    alt10 = 3;
    			}
    			}
    			break;
    		case '>':
    			{
    			int LA10_3 = input.LA(2);

    			if ( (LA10_3 == '=') )
    			{
    			    alt10 = 5;
    			}
    			else 
    			{
    			    alt10 = 4;
    			}
    			}
    			break;
    		default:
    			{
    			NoViableAltException nvae = new NoViableAltException("", 10, 0, input);

    			throw nvae;
    			}
    		}

    		switch (alt10) 
    		{
    		    case 1 :
    		        // KRLTree.g:540:7: '=='
    		        {
    		        	Match("=="); 


    		        }
    		        break;
    		    case 2 :
    		        // KRLTree.g:541:7: '<>'
    		        {
    		        	Match("<>"); 


    		        }
    		        break;
    		    case 3 :
    		        // KRLTree.g:542:7: '<'
    		        {
    		        	Match('<'); 

    		        }
    		        break;
    		    case 4 :
    		        // KRLTree.g:543:7: '>'
    		        {
    		        	Match('>'); 

    		        }
    		        break;
    		    case 5 :
    		        // KRLTree.g:544:7: '>='
    		        {
    		        	Match(">="); 


    		        }
    		        break;
    		    case 6 :
    		        // KRLTree.g:545:7: '<='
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "EqualityOperator"

    // $ANTLR start "NrSign"
    [GrammarRule("NrSign")]
    private void mNrSign() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = NrSign;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:547:2: ( '#' )
    		// KRLTree.g:
    		{
    			Match('#'); 

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sage before leaving
        }
    }
    // $ANTLR end "NrSign"

    // $ANTLR start "LiteralHex"
    [GrammarRule("LiteralHex")]
    private void mLiteralHex() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = LiteralHex;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:548:5: ( ( '+' | '-' )? SingleQuote H HexNumber SingleQuote )
    		// KRLTree.g:548:6: ( '+' | '-' )? SingleQuote H HexNumber SingleQuote
    		{
    			// KRLTree.g:548:6: ( '+' | '-' )?
    			int alt11 = 2;
    			try 
    			{
    				int LA11_0 = input.LA(1);

    				if ( (LA11_0 == '+' || LA11_0 == '-') )
    				{
    				    alt11 = 1;
    				}
    			}
    			finally 
    			{
    			    // do for sure before leaving
    			}
    			switch (alt11) 
    			{
    			    case 1 :
    			        // KRLTree.g:
    			        {
    			        	input.Consume();
    			        
    			        	        			        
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
        	// do for sage before leaving
        }
    }
    // $ANTLR end "LiteralHex"

    // $ANTLR start "LiteralBin"
    [GrammarRule("LiteralBin")]
    private void mLiteralBin() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = LiteralBin;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:549:2: ( ( '+' | '-' )? SingleQuote B ( '0' | '1' )+ SingleQuote )
    		// KRLTree.g:549:4: ( '+' | '-' )? SingleQuote B ( '0' | '1' )+ SingleQuote
    		{
    			// KRLTree.g:549:4: ( '+' | '-' )?
    			int alt12 = 2;
    			try 
    			{
    				int LA12_0 = input.LA(1);

    				if ( (LA12_0 == '+' || LA12_0 == '-') )
    				{
    				    alt12 = 1;
    				}
    			}
    			finally 
    			{
    			    // do for sage before leaving
    			}
    			switch (alt12) 
    			{
    			    case 1 :
    			        // KRLTree.g:
    			        {
    			        	input.Consume();
    			        
    			        	        			        
    			        	        }
    			        	break;

    			}

    			mSingleQuote(); 
    			mB(); 
    			// KRLTree.g:549:45: ( '0' | '1' )+
    			int cnt13 = 0;
    			do 
    			{
    			    int alt13 = 2;
    			    int LA13_0 = input.LA(1);

    			    if ( ((LA13_0 >= '0' && LA13_0 <= '1')) )
    			    {
    			        alt13 = 1;
    			    }


    			    switch (alt13) 
    				{
    				case 1 :
    				    // KRLTree.g:549:65: 
    				    {
    				    	input.Consume();
    				    
    				    	   	        			    
    				    	        }
    				    	break;

    				default:
    				    if (cnt13 >= 1) goto loop13;

    				    EarlyExitException eee13 = new EarlyExitException( 13, input );
    					throw eee13;
    				}
    				cnt13++;
    			} while (true);

    			loop13:
    				;	// Stops C# compiler whinging that label 'loop13' has no statements

    			mSingleQuote(); 

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sage before leaving
        }
    }
    // $ANTLR end "LiteralBin"

    // $ANTLR start "Digit"
    [GrammarRule("Digit")]
    private void mDigit() // throws RecognitionException [2]
    {
    	try
    	{
    	    // KRLTree.g:551:2: ( '0' .. '9' )
    		// KRLTree.g:
    		{
    			if ( (input.LA(1) >= BracketCurlyRight && input.LA(1) <= COri) ) 
    			{
    			    input.Consume();
    			    
    			    	 		        }
    			else 
    			{
    			    MismatchedSetException mse = new MismatchedSetException(null, input);
    			    Recover(mse);
    			    throw mse;}

    		}

    	}
    	finally 
    	{
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Digit"

    // $ANTLR start "Period"
    [GrammarRule("Period")]
    private void mPeriod() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Period;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:553:8: ( '.' )
    		// KRLTree.g:
    		{
    			Match('.'); 

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sage before leaving
        }
    }
    // $ANTLR end "Period"

    // $ANTLR start "LiteralNumber"
    [GrammarRule("LiteralNumber")]
    private void mLiteralNumber() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = LiteralNumber;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:555:2: ( ( '0' .. '9' )+ )
    		// KRLTree.g:555:4: ( '0' .. '9' )+
    		{
    			// KRLTree.g:555:4: ( '0' .. '9' )+
    			int cnt14 = 0;
    			do 
    			{
    			    int alt14 = 2;
    			    int LA14_0 = input.LA(1);

    			    if ( ((LA14_0 >= BracketCurlyRight && LA14_0 <= COri)) )
    			    {
    			        alt14 = 1;
    			    }


    			    switch (alt14) 
    				{
    				case 1 :
    				    // KRLTree.g:555:7: '0' .. '9'
    				    {
    				    	input.Consume();
    				    
    				    	   	        			    
    				    	        }
    				    	break;

    				default:
    				    if (cnt14 >= 1) goto loop14;

    				    EarlyExitException eee14 = new EarlyExitException( 14, input );
    					throw eee14;
    				}
    				cnt14++;
    			} while (true);

    			loop14:
    				;	// Stops C# compiler whinging that label 'loop14' has no statements

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sage before leaving
        }
    }
    // $ANTLR end "LiteralNumber"

    // $ANTLR start "EscapedQuote"
    [GrammarRule("EscapedQuote")]
    private void mEscapedQuote() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = EscapedQuote;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:557:2: ( '\'\"\'' )
    		// KRLTree.g:557:2: '\'\"\''
    		{
    			Match("'\"'"); 


    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sage before leaving
        }
    }
    // $ANTLR end "EscapedQuote"

    // $ANTLR start "LiteralString"
    [GrammarRule("LiteralString")]
    private void mLiteralString() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = LiteralString;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:558:2: ( '\"' ( EscapedQuote | . )+ '\"' )
    		// KRLTree.g:558:4: '\"' ( EscapedQuote | . )+ '\"'
    		{
    			mQuote(); 
    			// KRLTree.g:558:8: ( EscapedQuote | . )+
    			int cnt15 = 0;
    			do 
    			{
    			    int alt15 = 3;
    			    try 
    			    {
    			    	int LA15_0 = input.LA(1);

    			    	if ( (LA15_0 == '\'') )
    			    	{
    			    	    int LA15_1 = input.LA(2);

    			    	    if ( (LA15_1 == '\"') )
    			    	    {
    			    	        int LA15_4 = input.LA(3);

    			    	        if ( (LA15_4 == '\'') )
    			    	        {
    			    	            alt15 = 1;
    			    	        }
    			    	        else
    			    	        {
    			    	            alt15 = 2;
    			    	        }


    			    	    }
    			    	    else if ( ((LA15_1 >= '\u0000' && LA15_1 <= '!') || (LA15_1 >= '#' && LA15_1 <= '\uFFFF')) )
    			    	    {
    			    	        alt15 = 2;
    			    	    }


    			    	}
    			    	else if ( ((LA15_0 >= '\u0000' && LA15_0 <= '!') || (LA15_0 >= '#' && LA15_0 <= '&') || (LA15_0 >= '(' && LA15_0 <= '\uFFFF')) )
    			    	{
    			    	    alt15 = 2;
    			    	}


    			    }
    			    finally 
    			    {
    			    	// do for sure before leaving
    			    }
    			    switch (alt15) 
    				{
    				case 1 :
    				    // KRLTree.g:558:38: EscapedQuote
    				    {
    				    	mEscapedQuote(); 

    				    }
    				    break;
    				case 2 :
    				    // KRLTree.g:558:53: .
    				    {
    				    	MatchAny(); 

    				    }
    				    break;

    				default:
    				    if (cnt15 >= 1) goto loop15;

    				    EarlyExitException eee15 = new EarlyExitException( 15, input );
    					throw eee15;
    				}
    				cnt15++;
    			} while (true);

    			loop15:
    				;	// Stops C# compiler whinging that label 'loop15' has no statements

    			mQuote(); 

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sage before leaving
        }
    }
    // $ANTLR end "LiteralString"

    // $ANTLR start "LiteralReal"
    [GrammarRule("LiteralReal")]
    private void mLiteralReal() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = LiteralReal;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:560:2: ( NumLitDot ( LiteralNumber )? ( Exponent )? | Period LiteralNumber ( Exponent )? | LiteralNumber Exponent )
    		int alt19 = 3;
    		try 
    		{
    			alt19 = dfa19.Predict(input);
    		}
    		catch (NoViableAltException nvae) 
    		{
    			throw;

    		}
    		finally 
    		{
            	// do for sure before leaving
            }
    		switch (alt19) 
    		{
    		    case 1 :
    		        // KRLTree.g:560:6: NumLitDot ( LiteralNumber )? ( Exponent )?
    		        {
    		        	mNumLitDot(); 
    		        	// KRLTree.g:560:16: ( LiteralNumber )?
    		        	int alt16 = 2;
    		        	try 
    		        	{
    		        		int LA16_0 = input.LA(1);

    		        		if ( ((LA16_0 >= BracketCurlyRight && LA16_0 <= COri)) )
    		        		{
    		        		    alt16 = 1;
    		        		}
    		        	}
    		        	finally 
    		        	{
    		        	    // do for sure before leaving
    		        	}
    		        	switch (alt16) 
    		        	{
    		        	    case 1 :
    		        	        // KRLTree.g:560:16: LiteralNumber
    		        	        {
    		        	        	mLiteralNumber(); 

    		        	        }
    		        	        break;

    		        	}

    		        	// KRLTree.g:560:31: ( Exponent )?
    		        	int alt17 = 2;
    		        	try 
    		        	{
    		        		int LA17_0 = input.LA(1);

    		        		if ( (LA17_0 == ChannelVariable) )
    		        		{
    		        		    alt17 = 1;
    		        		}
    		        	}
    		        	finally 
    		        	{
    		        	    // do for sure before leaving
    		        	}
    		        	switch (alt17) 
    		        	{
    		        	    case 1 :
    		        	        // KRLTree.g:560:31: Exponent
    		        	        {
    		        	        	mExponent(); 

    		        	        }
    		        	        break;

    		        	}


    		        }
    		        break;
    		    case 2 :
    		        // KRLTree.g:561:4: Period LiteralNumber ( Exponent )?
    		        {
    		        	mPeriod(); 
    		        	mLiteralNumber(); 
    		        	// KRLTree.g:561:25: ( Exponent )?
    		        	int alt18 = 2;
    		        	try 
    		        	{
    		        		int LA18_0 = input.LA(1);

    		        		if ( (LA18_0 == ChannelVariable) )
    		        		{
    		        		    alt18 = 1;
    		        		}
    		        	}
    		        	finally 
    		        	{
    		        	    // do for sure before leaving
    		        	}
    		        	switch (alt18) 
    		        	{
    		        	    case 1 :
    		        	        // KRLTree.g:561:25: Exponent
    		        	        {
    		        	        	mExponent(); 

    		        	        }
    		        	        break;

    		        	}


    		        }
    		        break;
    		    case 3 :
    		        // KRLTree.g:562:4: LiteralNumber Exponent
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
        	// do for sage before leaving
        }
    }
    // $ANTLR end "LiteralReal"

    // $ANTLR start "Version"
    [GrammarRule("Version")]
    private void mVersion() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Version;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:566:8: ( NumLitDot NumLitDot LiteralNumber ( '_' LiteralNumber )? )
    		// KRLTree.g:566:10: NumLitDot NumLitDot LiteralNumber ( '_' LiteralNumber )?
    		{
    			mNumLitDot(); 
    			mNumLitDot(); 
    			mLiteralNumber(); 
    			// KRLTree.g:568:13: ( '_' LiteralNumber )?
    			int alt19 = 2;
    			try 
    			{
    				int LA19_0 = input.LA(1);

    				if ( (LA19_0 == DeclarationListSignature) )
    				{
    				    alt19 = 1;
    				}
    			}
    			finally 
    			{
    			    // do for sure before leaving
    			}
    			switch (alt19) 
    			{
    			    case 1 :
    			        // KRLTree.g:568:14: '_' LiteralNumber
    			        {
    			        	Match(DeclarationListSignature); 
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
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Version"

    // $ANTLR start "NumLitDot"
    [GrammarRule("NumLitDot")]
    private void mNumLitDot() // throws RecognitionException [2]
    {
    	try
    	{
    	    // KRLTree.g:571:10: ( LiteralNumber Period )
    		// KRLTree.g:571:12: LiteralNumber Period
    		{
    			mLiteralNumber(); 
    			mPeriod(); 

    		}
    	}
    	finally 
    	{
        	// do for sure before leaving
        }
    }
    // $ANTLR end "NumLitDot"

    // $ANTLR start "Exponent"
    [GrammarRule("Exponent")]
    private void mExponent() // throws RecognitionException [2]
    {
    	try
    	{
    	    // KRLTree.g:573:10: ( 'E' ( '+' | '-' )? LiteralNumber )
    		// KRLTree.g:574:4: 'E' ( '+' | '-' )? LiteralNumber
    		{
    			Match(ChannelVariable); 
    			// KRLTree.g:574:11: ( '+' | '-' )?
    			int alt20 = 2;
    			try 
    			{
    				int LA20_0 = input.LA(1);

    				if ( (LA20_0 == '+' || LA20_0 == '-') )
    				{
    				    alt20 = 1;
    				}
    			}
    			finally 
    			{
    			    // do for sure before leaving
    			}
    			switch (alt20) 
    			{
    			    case 1 :
    			        // KRLTree.g:
    			        {
    			        	input.Consume();
    			        
    			        	        			        
    			        	        }
    			        	break;

    			}

    			mLiteralNumber(); 

    		}

    	}
    	finally 
    	{
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Exponent"

    // $ANTLR start "HexLet"
    [GrammarRule("HexLet")]
    private void mHexLet() // throws RecognitionException [2]
    {
    	try
    	{
    	    // KRLTree.g:577:9: ( 'A' .. 'F' | 'a' .. 'f' )
    		// KRLTree.g:
    		{
    			if ( (input.LA(1) >= Cast_From && input.LA(1) <= Char) || (input.LA(1) >= Def && input.LA(1) <= DigIn) ) 
    			{
    			    input.Consume();
    			    
    			    	 		        }
    			else 
    			{
    			    MismatchedSetException mse = new MismatchedSetException(null, input);
    			    Recover(mse);
    			    throw mse;}

    		}

    	}
    	finally 
    	{
        	// do for sage before leaving
        }
    }
    // $ANTLR end "HexLet"

    // $ANTLR start "HexNumber"
    [GrammarRule("HexNumber")]
    private void mHexNumber() // throws RecognitionException [2]
    {
    	try
    	{
    	    // KRLTree.g:579:11: ( ( '0' .. '9' | 'A' .. 'F' | 'a' .. 'f' )+ )
    		// KRLTree.g:579:13: ( '0' .. '9' | 'A' .. 'F' | 'a' .. 'f' )+
    		{
    			// KRLTree.g:579:13: ( '0' .. '9' | 'A' .. 'F' | 'a' .. 'f' )+
    			int cnt21 = 0;
    			do 
    			{
    			    int alt21 = 2;
    			    int LA21_0 = input.LA(1);

    			    if ( ((LA21_0 >= BracketCurlyRight && LA21_0 <= COri) || (LA21_0 >= Cast_From && LA21_0 <= Char) || (LA21_0 >= Def && LA21_0 <= DigIn)) )
    			    {
    			        alt21 = 1;
    			    }


    			    switch (alt21) 
    				{
    				case 1 :
    				    // KRLTree.g:
    				    {
    				    	input.Consume();
    				    
    				    	   	        			    
    				    	        }
    				    	break;

    				default:
    				    if (cnt21 >= 1) goto loop21;

    				    EarlyExitException eee21 = new EarlyExitException( 22, input );
    					throw eee21;
    				}
    				cnt21++;
    			} while (true);

    			loop21:
    				;	// Stops C# compiler whinging that label 'loop21' has no statements

    		}

    	}
    	finally 
    	{
        	// do for sage before leaving
        }
    }
    // $ANTLR end "HexNumber"

    // $ANTLR start "Id"
    [GrammarRule("Id")]
    private void mId() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Id;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:581:2: ( ( '$' | 'A' .. 'Z' | '_' | 'a' .. 'z' ) ( '$' | '0' .. '9' | 'A' .. 'Z' | '_' | 'a' .. 'z' )* )
    		// KRLTree.g:581:4: ( '$' | 'A' .. 'Z' | '_' | 'a' .. 'z' ) ( '$' | '0' .. '9' | 'A' .. 'Z' | '_' | 'a' .. 'z' )*
    		{
    			if ( input.LA(1) == BOr || (input.LA(1) >= Cast_From && input.LA(1) <= DatFile) || input.LA(1) == DeclarationListSignature || (input.LA(1) >= Def && input.LA(1) <= Enum) ) 
    			{
    			    input.Consume();
    			    
    			    	}
    			else 
    			{
    			    MismatchedSetException mse = new MismatchedSetException(null, input);
    			    Recover(mse);
    			    throw mse;}

    			// KRLTree.g:581:100: ( '$' | '0' .. '9' | 'A' .. 'Z' | '_' | 'a' .. 'z' )*
    			try 
    			{
    				do 
    				{
    				    int alt22 = 2;
    				    int LA22_0 = input.LA(1);

    				    if ( (LA22_0 == BOr || (LA22_0 >= BracketCurlyRight && LA22_0 <= COri) || (LA22_0 >= Cast_From && LA22_0 <= DatFile) || LA22_0 == DeclarationListSignature || (LA22_0 >= Def && LA22_0 <= Enum)) )
    				    {
    				        alt22 = 1;
    				    }


    				    switch (alt22) 
    					{
    					case 1 :
    					    // KRLTree.g:
    					    {
    					    	input.Consume();
    					    
    					    	   	}
    					    	break;

    					default:
    					    goto loop22;
    					}
    				} while (true);

    				loop22:
    					;	// Stops C# compiler whinging that label 'loop22' has no statements

    			}
    			finally 
    			{
    			    // do for sure before leaving
    			}

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sure before leaving
        }
    }
    // $ANTLR end "Id"

    // $ANTLR start "WS"
    [GrammarRule("WS")]
    private void mWS() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = WS;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:583:6: ( ( '\t' | ' ' ) )
    		// KRLTree.g:
    		{
    			if ( input.LA(1) == AnOut || input.LA(1) == B ) 
    			{
    			    input.Consume();
    			    
    			    	}
    			else 
    			{
    			    MismatchedSetException mse = new MismatchedSetException(null, input);
    			    Recover(mse);
    			    throw mse;}

    			             _channel=Hidden;
    			          

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sure before leaving
        }
    }
    // $ANTLR end "WS"

    // $ANTLR start "Newline"
    [GrammarRule("Newline")]
    private void mNewline() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Newline;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:586:9: ( '\r' '\n' | '\n' | '\r' )
    		int alt23 = 3;
    		try 
    		{
    			int LA23_0 = input.LA(1);

    			if ( (LA23_0 == AnoutOff) )
    			{
    			    int LA23_1 = input.LA(2);

    			    if ( (LA23_1 == And) )
    			    {
    			        alt23 = 1;
    			    }
    			    else 
    			    {
    			        alt23 = 3;
    			    }
    			}
    			else if ( (LA23_0 == And) )
    			{
    			    alt23 = 2;
    			}
    			else 
    			{
    			    NoViableAltException nvae = new NoViableAltException("", 24, 0, input);

    			    throw nvae;
    			}
    		}
    		finally 
    		{
    		    // do for sure before leaving
    		}
    		switch (alt23) 
    		{
    		    case 1 :
    		        // KRLTree.g:586:11: '\r' '\n'
    		        {
    		        	Match(AnoutOff); 
    		        	Match(And); 

    		        }
    		        break;
    		    case 2 :
    		        // KRLTree.g:587:11: '\n'
    		        {
    		        	Match(And); 

    		        }
    		        break;
    		    case 3 :
    		        // KRLTree.g:588:11: '\r'
    		        {
    		        	Match(AnoutOff); 

    		        }
    		        break;

    		}
    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sage before leaving
        }
    }
    // $ANTLR end "Newline"

    // $ANTLR start "FileAttribPrefix"
    [GrammarRule("FileAttribPrefix")]
    private void mFileAttribPrefix() // throws RecognitionException [2]
    {
    	try
    	{
    	    // KRLTree.g:592:18: ( '&' )
    		// KRLTree.g:
    		{
    			Match('&'); 

    		}

    	}
    	finally 
    	{
        	// do for sure before leaving
        }
    }
    // $ANTLR end "FileAttribPrefix"

    // $ANTLR start "FileAttribParam"
    [GrammarRule("FileAttribParam")]
    private void mFileAttribParam() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = FileAttribParam;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:595:16: ( FileAttribPrefix 'PARAM' FileAttribParamEntry Equal FileAttribParamEntry )
    		// KRLTree.g:595:17: FileAttribPrefix 'PARAM' FileAttribParamEntry Equal FileAttribParamEntry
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
        	// do for sage before leaving
        }
    }
    // $ANTLR end "FileAttribParam"

    // $ANTLR start "FileAttribParamEntry"
    [GrammarRule("FileAttribParamEntry")]
    private void mFileAttribParamEntry() // throws RecognitionException [2]
    {
    	try
    	{
    	    // KRLTree.g:598:22: (~ ( '\n' | '\r' | ';' | '=' ) )*
    		// KRLTree.g:
    		{
    			// KRLTree.g:598:22: (~ ( '\n' | '\r' | ';' | '=' ) )*
    			try 
    			{
    				do 
    				{
    				    int alt24 = 2;
    				    try 
    				    {
    				    	int LA24_0 = input.LA(1);

    				    	if ( ((LA24_0 >= '\u0000' && LA24_0 <= '\t') || (LA24_0 >= '\u000B' && LA24_0 <= '\f') || (LA24_0 >= '\u000E' && LA24_0 <= ':') || LA24_0 == '<' || (LA24_0 >= '>' && LA24_0 <= '\uFFFF')) )
    				    	    {
    				    	        alt24 = 1;
    				    	    }


    				    }
    				    finally 
    				    {
    				    	// do for sure before leaving
    				    }
    				    switch (alt24) 
    					{
    					case 1 :
    					    // KRLTree.g:598:24: ~ ( '\n' | '\r' | ';' | '=' )
    					    {
    					    	input.Consume();
    					    
    					    	   	  			    
    					    	        }
    					    	break;

    					default:
    					    goto loop24;
    					}
    				} while (true);

    				loop24:
    					;	// Stops C# compiler whinging that label 'loop24' has no statements

    			}
    			finally 
    			{
    			    // do for sure before leaving
    			}

    		}

    	}
    	finally 
    	{
        	// do for sage before leaving
        }
    }
    // $ANTLR end "FileAttribParamEntry"

    // $ANTLR start "FileAttribRel"
    [GrammarRule("FileAttribRel")]
    private void mFileAttribRel() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = FileAttribRel;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:600:18: ( FileAttribPrefix 'REL' )
    		// KRLTree.g:600:19: FileAttribPrefix 'REL'
    		{
    			mFileAttribPrefix(); 
    			Match("REL"); 


    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sure before leaving
        }
    }
    // $ANTLR end "FileAttribRel"

    // $ANTLR start "FileAttribAccess"
    [GrammarRule("FileAttribAccess")]
    private void mFileAttribAccess() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = FileAttribAccess;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:602:22: ( FileAttribPrefix A C C E S S )
    		// KRLTree.g:602:23: FileAttribPrefix A C C E S S
    		{
    			mFileAttribPrefix(); 
    			mA(); 
    			mC(); 
    			mC(); 
    			mE(); 
    			mS(); 
    			mS(); 

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sure before leaving
        }
    }
    // $ANTLR end "FileAttribAccess"

    // $ANTLR start "FileAttribComment"
    [GrammarRule("FileAttribComment")]
    private void mFileAttribComment() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = FileAttribComment;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:604:21: ( FileAttribPrefix 'COMMENT' (~ ( '\n' | '\r' ) )* )
    		// KRLTree.g:604:22: FileAttribPrefix 'COMMENT' (~ ( '\n' | '\r' ) )*
    		{
    			mFileAttribPrefix(); 
    			Match("COMMENT"); 

    			// KRLTree.g:604:42: (~ ( '\n' | '\r' ) )*
    			try 
    			{
    				do 
    				{
    				    int alt25 = 2;
    				    try 
    				    {
    				    	int LA25_0 = input.LA(1);

    				    	if ( ((LA25_0 >= '\u0000' && LA25_0 <= '\t') || (LA25_0 >= '\u000B' && LA25_0 <= '\f') || (LA25_0 >= '\u000E' && LA25_0 <= '\uFFFF')) )
    				    	    {
    				    	        alt25 = 1;
    				    	    }


    				    }
    				    finally 
    				    {
    				    	// do for sure before leaving
    				    }
    				    switch (alt25) 
    					{
    					case 1 :
    					    // KRLTree.g:604:44: ~ ( '\n' | '\r' )
    					    {
    					    	input.Consume();
    					    
    					    	   	  			    
    					    	        }
    					    	break;

    					default:
    					    goto loop25;
    					}
    				} while (true);

    				loop25:
    					;	// Stops C# compiler whinging that label 'loop25' has no statements

    			}
    			finally 
    			{
    			    // do for sure before leaving
    			}

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sure before leaving
        }
    }
    // $ANTLR end "FileAttribComment"

    // $ANTLR start "FileAttribUser"
    [GrammarRule("FileAttribUser")]
    private void mFileAttribUser() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = FileAttribUser;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:605:18: ( FileAttribPrefix U S E R AnyString )
    		// KRLTree.g:605:19: FileAttribPrefix U S E R AnyString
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
        	// do for sage before leaving
        }
    }
    // $ANTLR end "FileAttribUser"

    // $ANTLR start "Comment"
    [GrammarRule("Comment")]
    private void mComment() // throws RecognitionException [2]
    {
    	try
    	{
    	    int _type = Comment;
    		int _channel = DefaultTokenChannel;
    		// KRLTree.g:606:8: ( ';' AnyString )
    		// KRLTree.g:606:9: ';' AnyString
    		{
    			Match(CSpl); 
    			mAnyString(); 

    		}

    		state.type = _type;
    		state.channel = _channel;
        }
    	finally 
    	{
        	// do for sage before leaving
        }
    }
    // $ANTLR end "Comment"

    // $ANTLR start "AnyString"
    [GrammarRule("AnyString")]
    private void mAnyString() // throws RecognitionException [2]
    {
    	try
    	{
    	    // KRLTree.g:607:10: (~ ( '\n' | '\r' ) )*
    		// KRLTree.g:
    		{
    			// KRLTree.g:607:10: (~ ( '\n' | '\r' ) )*
    			try 
    			{
    				do 
    				{
    				    int alt26 = 2;
    				    try 
    				    {
    				    	int LA26_0 = input.LA(1);

    				    	if ( ((LA26_0 >= '\u0000' && LA26_0 <= '\t') || (LA26_0 >= '\u000B' && LA26_0 <= '\f') || (LA26_0 >= '\u000E' && LA26_0 <= '\uFFFF')) )
    				    	    {
    				    	        alt26 = 1;
    				    	    }


    				    }
    				    finally 
    				    {
    				    	// do for sure before leaving
    				    }
    				    switch (alt26) 
    					{
    					case 1 :
    					    // KRLTree.g:607:12: ~ ( '\n' | '\r' )
    					    {
    					    	input.Consume();
    					    
    					    	   	  			    
    					    	        }
    					    	break;

    					default:
    					    goto loop26;
    					}
    				} while (true);

    				loop26:
    					;	// Stops C# compiler whinging that label 'loop26' has no statements

    			}
    			finally 
    			{
    			    // do for sage before leaving
    			}

    		}

    	}
    	finally 
    	{
        	// do for sage before leaving
        }
    }
    // $ANTLR end "AnyString"

    public override void mTokens() // throws RecognitionException
    {
    	// KRLTree.g:1:8: ( Unused | LiteralBool | Int | Bool | Real | Default | Defdat | Public | Enddat | Decl | Enum | Char | AnOut | AnIn | Struc | Flt | Signal | To | Ext | Extfct | ExtP | ExtfctP | Def | End | DefFct | EndFct | Global | Const | Exec | If | Then | Else | EndIf | Not | And | Or | ExOr | BNot | BAnd | BOr | BExOr | While | EndWhile | Wait | Switch | Case | EndSwitch | Repeat | Until | Halt | For | EndFor | Ptp | AsyPtp | AsyStop | AsyCont | AsyCancel | CPtp | Trigger | When | Continue | Confirm | OnErrorProceed | Delay | Prio | Do | Exit | Interrupt | Brake | BrakeF | Return | Lin | Circ | LinRel | PtpRel | CircRel | Spline | MoveEmi | Ptp_Spline | EndSpline | SLin | SPl | SCirc | SPtp | SPlRel | SPtpRel | SLinRel | SCircRel | CDis | CSpl | CVel | COri | Ca | Loop | EndLoop | Goto | Resume | DigIn | Import | Channel | Copen | Cread | Cwrite | Cclose | Pulse | Swrite | Sread | Cast_From | Cast_To | Stop | Start | ConstVelStart | ConstVelEnd | TimeBlockStart | TimeBlockPart | TimeBlockEnd | OnStart | InternalStrucs | BracketLeft | BracketRight | BracketCurlyLeft | BracketCurlyRight | BracketSquareLeft | BracketSquareRight | Equal | Plus | Minus | Colon | Mult | Div | Comma | EqualityOperator | NrSign | LiteralHex | LiteralBin | Period | LiteralNumber | EscapedQuote | LiteralString | LiteralReal | Version | Id | WS | Newline | FileAttribParam | FileAttribRel | FileAttribAccess | FileAttribComment | FileAttribUser | Comment )
    	int alt27 = 150;
    	try 
    	{
    		alt27 = dfa28.Predict(input);
    	}
    	catch (NoViableAltException nvae) 
    	{
    		throw;

    	}
    	finally 
    	{
        	// do for sure before leaving
        }
    	switch (alt27) 
    	{
    	    case 1 :
    	        // KRLTree.g:1:10: Unused
    	        {
    	        	mUnused(); 

    	        }
    	        break;
    	    case 2 :
    	        // KRLTree.g:1:17: LiteralBool
    	        {
    	        	mLiteralBool(); 

    	        }
    	        break;
    	    case 3 :
    	        // KRLTree.g:1:29: Int
    	        {
    	        	mInt(); 

    	        }
    	        break;
    	    case 4 :
    	        // KRLTree.g:1:33: Bool
    	        {
    	        	mBool(); 

    	        }
    	        break;
    	    case 5 :
    	        // KRLTree.g:1:38: Real
    	        {
    	        	mReal(); 

    	        }
    	        break;
    	    case 6 :
    	        // KRLTree.g:1:43: Default
    	        {
    	        	mDefault(); 

    	        }
    	        break;
    	    case 7 :
    	        // KRLTree.g:1:51: Defdat
    	        {
    	        	mDefdat(); 

    	        }
    	        break;
    	    case 8 :
    	        // KRLTree.g:1:58: Public
    	        {
    	        	mPublic(); 

    	        }
    	        break;
    	    case 9 :
    	        // KRLTree.g:1:65: Enddat
    	        {
    	        	mEnddat(); 

    	        }
    	        break;
    	    case 10 :
    	        // KRLTree.g:1:72: Decl
    	        {
    	        	mDecl(); 

    	        }
    	        break;
    	    case 11 :
    	        // KRLTree.g:1:77: Enum
    	        {
    	        	mEnum(); 

    	        }
    	        break;
    	    case 12 :
    	        // KRLTree.g:1:82: Char
    	        {
    	        	mChar(); 

    	        }
    	        break;
    	    case 13 :
    	        // KRLTree.g:1:87: AnOut
    	        {
    	        	mAnOut(); 

    	        }
    	        break;
    	    case 14 :
    	        // KRLTree.g:1:93: AnIn
    	        {
    	        	mAnIn(); 

    	        }
    	        break;
    	    case 15 :
    	        // KRLTree.g:1:98: Struc
    	        {
    	        	mStruc(); 

    	        }
    	        break;
    	    case 16 :
    	        // KRLTree.g:1:104: Flt
    	        {
    	        	mFlt(); 

    	        }
    	        break;
    	    case 17 :
    	        // KRLTree.g:1:108: Signal
    	        {
    	        	mSignal(); 

    	        }
    	        break;
    	    case 18 :
    	        // KRLTree.g:1:115: To
    	        {
    	        	mTo(); 

    	        }
    	        break;
    	    case 19 :
    	        // KRLTree.g:1:118: Ext
    	        {
    	        	mExt(); 

    	        }
    	        break;
    	    case 20 :
    	        // KRLTree.g:1:122: Extfct
    	        {
    	        	mExtfct(); 

    	        }
    	        break;
    	    case 21 :
    	        // KRLTree.g:1:129: ExtP
    	        {
    	        	mExtP(); 

    	        }
    	        break;
    	    case 22 :
    	        // KRLTree.g:1:134: ExtfctP
    	        {
    	        	mExtfctP(); 

    	        }
    	        break;
    	    case 23 :
    	        // KRLTree.g:1:142: Def
    	        {
    	        	mDef(); 

    	        }
    	        break;
    	    case 24 :
    	        // KRLTree.g:1:146: End
    	        {
    	        	mEnd(); 

    	        }
    	        break;
    	    case 25 :
    	        // KRLTree.g:1:150: DefFct
    	        {
    	        	mDefFct(); 

    	        }
    	        break;
    	    case 26 :
    	        // KRLTree.g:1:157: EndFct
    	        {
    	        	mEndFct(); 

    	        }
    	        break;
    	    case 27 :
    	        // KRLTree.g:1:164: Global
    	        {
    	        	mGlobal(); 

    	        }
    	        break;
    	    case 28 :
    	        // KRLTree.g:1:171: Const
    	        {
    	        	mConst(); 

    	        }
    	        break;
    	    case 29 :
    	        // KRLTree.g:1:177: Exec
    	        {
    	        	mExec(); 

    	        }
    	        break;
    	    case 30 :
    	        // KRLTree.g:1:182: If
    	        {
    	        	mIf(); 

    	        }
    	        break;
    	    case 31 :
    	        // KRLTree.g:1:185: Then
    	        {
    	        	mThen(); 

    	        }
    	        break;
    	    case 32 :
    	        // KRLTree.g:1:190: Else
    	        {
    	        	mElse(); 

    	        }
    	        break;
    	    case 33 :
    	        // KRLTree.g:1:195: EndIf
    	        {
    	        	mEndIf(); 

    	        }
    	        break;
    	    case 34 :
    	        // KRLTree.g:1:201: Not
    	        {
    	        	mNot(); 

    	        }
    	        break;
    	    case 35 :
    	        // KRLTree.g:1:205: And
    	        {
    	        	mAnd(); 

    	        }
    	        break;
    	    case 36 :
    	        // KRLTree.g:1:209: Or
    	        {
    	        	mOr(); 

    	        }
    	        break;
    	    case 37 :
    	        // KRLTree.g:1:212: ExOr
    	        {
    	        	mExOr(); 

    	        }
    	        break;
    	    case 38 :
    	        // KRLTree.g:1:217: BNot
    	        {
    	        	mBNot(); 

    	        }
    	        break;
    	    case 39 :
    	        // KRLTree.g:1:222: BAnd
    	        {
    	        	mBAnd(); 

    	        }
    	        break;
    	    case 40 :
    	        // KRLTree.g:1:227: BOr
    	        {
    	        	mBOr(); 

    	        }
    	        break;
    	    case 41 :
    	        // KRLTree.g:1:231: BExOr
    	        {
    	        	mBExOr(); 

    	        }
    	        break;
    	    case 42 :
    	        // KRLTree.g:1:237: While
    	        {
    	        	mWhile(); 

    	        }
    	        break;
    	    case 43 :
    	        // KRLTree.g:1:243: EndWhile
    	        {
    	        	mEndWhile(); 

    	        }
    	        break;
    	    case 44 :
    	        // KRLTree.g:1:252: Wait
    	        {
    	        	mWait(); 

    	        }
    	        break;
    	    case 45 :
    	        // KRLTree.g:1:257: Switch
    	        {
    	        	mSwitch(); 

    	        }
    	        break;
    	    case 46 :
    	        // KRLTree.g:1:264: Case
    	        {
    	        	mCase(); 

    	        }
    	        break;
    	    case 47 :
    	        // KRLTree.g:1:269: EndSwitch
    	        {
    	        	mEndSwitch(); 

    	        }
    	        break;
    	    case 48 :
    	        // KRLTree.g:1:279: Repeat
    	        {
    	        	mRepeat(); 

    	        }
    	        break;
    	    case 49 :
    	        // KRLTree.g:1:286: Until
    	        {
    	        	mUntil(); 

    	        }
    	        break;
    	    case 50 :
    	        // KRLTree.g:1:292: Halt
    	        {
    	        	mHalt(); 

    	        }
    	        break;
    	    case 51 :
    	        // KRLTree.g:1:297: For
    	        {
    	        	mFor(); 

    	        }
    	        break;
    	    case 52 :
    	        // KRLTree.g:1:301: EndFor
    	        {
    	        	mEndFor(); 

    	        }
    	        break;
    	    case 53 :
    	        // KRLTree.g:1:308: Ptp
    	        {
    	        	mPtp(); 

    	        }
    	        break;
    	    case 54 :
    	        // KRLTree.g:1:312: AsyPtp
    	        {
    	        	mAsyPtp(); 

    	        }
    	        break;
    	    case 55 :
    	        // KRLTree.g:1:319: AsyStop
    	        {
    	        	mAsyStop(); 

    	        }
    	        break;
    	    case 56 :
    	        // KRLTree.g:1:327: AsyCont
    	        {
    	        	mAsyCont(); 

    	        }
    	        break;
    	    case 57 :
    	        // KRLTree.g:1:335: AsyCancel
    	        {
    	        	mAsyCancel(); 

    	        }
    	        break;
    	    case 58 :
    	        // KRLTree.g:1:345: CPtp
    	        {
    	        	mCPtp(); 

    	        }
    	        break;
    	    case 59 :
    	        // KRLTree.g:1:350: Trigger
    	        {
    	        	mTrigger(); 

    	        }
    	        break;
    	    case 60 :
    	        // KRLTree.g:1:358: When
    	        {
    	        	mWhen(); 

    	        }
    	        break;
    	    case 61 :
    	        // KRLTree.g:1:363: Continue
    	        {
    	        	mContinue(); 

    	        }
    	        break;
    	    case 62 :
    	        // KRLTree.g:1:372: Confirm
    	        {
    	        	mConfirm(); 

    	        }
    	        break;
    	    case 63 :
    	        // KRLTree.g:1:380: OnErrorProceed
    	        {
    	        	mOnErrorProceed(); 

    	        }
    	        break;
    	    case 64 :
    	        // KRLTree.g:1:395: Delay
    	        {
    	        	mDelay(); 

    	        }
    	        break;
    	    case 65 :
    	        // KRLTree.g:1:401: Prio
    	        {
    	        	mPrio(); 

    	        }
    	        break;
    	    case 66 :
    	        // KRLTree.g:1:406: Do
    	        {
    	        	mDo(); 

    	        }
    	        break;
    	    case 67 :
    	        // KRLTree.g:1:409: Exit
    	        {
    	        	mExit(); 

    	        }
    	        break;
    	    case 68 :
    	        // KRLTree.g:1:414: Interrupt
    	        {
    	        	mInterrupt(); 

    	        }
    	        break;
    	    case 69 :
    	        // KRLTree.g:1:424: Brake
    	        {
    	        	mBrake(); 

    	        }
    	        break;
    	    case 70 :
    	        // KRLTree.g:1:430: BrakeF
    	        {
    	        	mBrakeF(); 

    	        }
    	        break;
    	    case 71 :
    	        // KRLTree.g:1:437: Return
    	        {
    	        	mReturn(); 

    	        }
    	        break;
    	    case 72 :
    	        // KRLTree.g:1:444: Lin
    	        {
    	        	mLin(); 

    	        }
    	        break;
    	    case 73 :
    	        // KRLTree.g:1:448: Circ
    	        {
    	        	mCirc(); 

    	        }
    	        break;
    	    case 74 :
    	        // KRLTree.g:1:453: LinRel
    	        {
    	        	mLinRel(); 

    	        }
    	        break;
    	    case 75 :
    	        // KRLTree.g:1:460: PtpRel
    	        {
    	        	mPtpRel(); 

    	        }
    	        break;
    	    case 76 :
    	        // KRLTree.g:1:467: CircRel
    	        {
    	        	mCircRel(); 

    	        }
    	        break;
    	    case 77 :
    	        // KRLTree.g:1:475: Spline
    	        {
    	        	mSpline(); 

    	        }
    	        break;
    	    case 78 :
    	        // KRLTree.g:1:482: MoveEmi
    	        {
    	        	mMoveEmi(); 

    	        }
    	        break;
    	    case 79 :
    	        // KRLTree.g:1:490: Ptp_Spline
    	        {
    	        	mPtp_Spline(); 

    	        }
    	        break;
    	    case 80 :
    	        // KRLTree.g:1:501: EndSpline
    	        {
    	        	mEndSpline(); 

    	        }
    	        break;
    	    case 81 :
    	        // KRLTree.g:1:511: SLin
    	        {
    	        	mSLin(); 

    	        }
    	        break;
    	    case 82 :
    	        // KRLTree.g:1:516: SPl
    	        {
    	        	mSPl(); 

    	        }
    	        break;
    	    case 83 :
    	        // KRLTree.g:1:520: SCirc
    	        {
    	        	mSCirc(); 

    	        }
    	        break;
    	    case 84 :
    	        // KRLTree.g:1:526: SPtp
    	        {
    	        	mSPtp(); 

    	        }
    	        break;
    	    case 85 :
    	        // KRLTree.g:1:531: SPlRel
    	        {
    	        	mSPlRel(); 

    	        }
    	        break;
    	    case 86 :
    	        // KRLTree.g:1:538: SPtpRel
    	        {
    	        	mSPtpRel(); 

    	        }
    	        break;
    	    case 87 :
    	        // KRLTree.g:1:546: SLinRel
    	        {
    	        	mSLinRel(); 

    	        }
    	        break;
    	    case 88 :
    	        // KRLTree.g:1:554: SCircRel
    	        {
    	        	mSCircRel(); 

    	        }
    	        break;
    	    case 89 :
    	        // KRLTree.g:1:563: CDis
    	        {
    	        	mCDis(); 

    	        }
    	        break;
    	    case 90 :
    	        // KRLTree.g:1:568: CSpl
    	        {
    	        	mCSpl(); 

    	        }
    	        break;
    	    case 91 :
    	        // KRLTree.g:1:573: CVel
    	        {
    	        	mCVel(); 

    	        }
    	        break;
    	    case 92 :
    	        // KRLTree.g:1:578: COri
    	        {
    	        	mCOri(); 

    	        }
    	        break;
    	    case 93 :
    	        // KRLTree.g:1:583: Ca
    	        {
    	        	mCa(); 

    	        }
    	        break;
    	    case 94 :
    	        // KRLTree.g:1:586: Loop
    	        {
    	        	mLoop(); 

    	        }
    	        break;
    	    case 95 :
    	        // KRLTree.g:1:591: EndLoop
    	        {
    	        	mEndLoop(); 

    	        }
    	        break;
    	    case 96 :
    	        // KRLTree.g:1:599: Goto
    	        {
    	        	mGoto(); 

    	        }
    	        break;
    	    case 97 :
    	        // KRLTree.g:1:604: Resume
    	        {
    	        	mResume(); 

    	        }
    	        break;
    	    case 98 :
    	        // KRLTree.g:1:611: DigIn
    	        {
    	        	mDigIn(); 

    	        }
    	        break;
    	    case 99 :
    	        // KRLTree.g:1:617: Import
    	        {
    	        	mImport(); 

    	        }
    	        break;
    	    case 100 :
    	        // KRLTree.g:1:624: Channel
    	        {
    	        	mChannel(); 

    	        }
    	        break;
    	    case 101 :
    	        // KRLTree.g:1:632: Copen
    	        {
    	        	mCopen(); 

    	        }
    	        break;
    	    case 102 :
    	        // KRLTree.g:1:638: Cread
    	        {
    	        	mCread(); 

    	        }
    	        break;
    	    case 103 :
    	        // KRLTree.g:1:644: Cwrite
    	        {
    	        	mCwrite(); 

    	        }
    	        break;
    	    case 104 :
    	        // KRLTree.g:1:651: Cclose
    	        {
    	        	mCclose(); 

    	        }
    	        break;
    	    case 105 :
    	        // KRLTree.g:1:658: Pulse
    	        {
    	        	mPulse(); 

    	        }
    	        break;
    	    case 106 :
    	        // KRLTree.g:1:664: Swrite
    	        {
    	        	mSwrite(); 

    	        }
    	        break;
    	    case 107 :
    	        // KRLTree.g:1:671: Sread
    	        {
    	        	mSread(); 

    	        }
    	        break;
    	    case 108 :
    	        // KRLTree.g:1:677: Cast_From
    	        {
    	        	mCast_From(); 

    	        }
    	        break;
    	    case 109 :
    	        // KRLTree.g:1:687: Cast_To
    	        {
    	        	mCast_To(); 

    	        }
    	        break;
    	    case 110 :
    	        // KRLTree.g:1:695: Stop
    	        {
    	        	mStop(); 

    	        }
    	        break;
    	    case 111 :
    	        // KRLTree.g:1:700: Start
    	        {
    	        	mStart(); 

    	        }
    	        break;
    	    case 112 :
    	        // KRLTree.g:1:706: ConstVelStart
    	        {
    	        	mConstVelStart(); 

    	        }
    	        break;
    	    case 113 :
    	        // KRLTree.g:1:720: ConstVelEnd
    	        {
    	        	mConstVelEnd(); 

    	        }
    	        break;
    	    case 114 :
    	        // KRLTree.g:1:732: TimeBlockStart
    	        {
    	        	mTimeBlockStart(); 

    	        }
    	        break;
    	    case 115 :
    	        // KRLTree.g:1:747: TimeBlockPart
    	        {
    	        	mTimeBlockPart(); 

    	        }
    	        break;
    	    case 116 :
    	        // KRLTree.g:1:761: TimeBlockEnd
    	        {
    	        	mTimeBlockEnd(); 

    	        }
    	        break;
    	    case 117 :
    	        // KRLTree.g:1:774: OnStart
    	        {
    	        	mOnStart(); 

    	        }
    	        break;
    	    case 118 :
    	        // KRLTree.g:1:782: InternalStrucs
    	        {
    	        	mInternalStrucs(); 

    	        }
    	        break;
    	    case 119 :
    	        // KRLTree.g:1:797: BracketLeft
    	        {
    	        	mBracketLeft(); 

    	        }
    	        break;
    	    case 120 :
    	        // KRLTree.g:1:809: BracketRight
    	        {
    	        	mBracketRight(); 

    	        }
    	        break;
    	    case 121 :
    	        // KRLTree.g:1:822: BracketCurlyLeft
    	        {
    	        	mBracketCurlyLeft(); 

    	        }
    	        break;
    	    case 122 :
    	        // KRLTree.g:1:839: BracketCurlyRight
    	        {
    	        	mBracketCurlyRight(); 

    	        }
    	        break;
    	    case 123 :
    	        // KRLTree.g:1:857: BracketSquareLeft
    	        {
    	        	mBracketSquareLeft(); 

    	        }
    	        break;
    	    case 124 :
    	        // KRLTree.g:1:875: BracketSquareRight
    	        {
    	        	mBracketSquareRight(); 

    	        }
    	        break;
    	    case 125 :
    	        // KRLTree.g:1:894: Equal
    	        {
    	        	mEqual(); 

    	        }
    	        break;
    	    case 126 :
    	        // KRLTree.g:1:900: Plus
    	        {
    	        	mPlus(); 

    	        }
    	        break;
    	    case 127 :
    	        // KRLTree.g:1:905: Minus
    	        {
    	        	mMinus(); 

    	        }
    	        break;
    	    case 128 :
    	        // KRLTree.g:1:911: Colon
    	        {
    	        	mColon(); 

    	        }
    	        break;
    	    case 129 :
    	        // KRLTree.g:1:917: Mult
    	        {
    	        	mMult(); 

    	        }
    	        break;
    	    case 130 :
    	        // KRLTree.g:1:922: Div
    	        {
    	        	mDiv(); 

    	        }
    	        break;
    	    case 131 :
    	        // KRLTree.g:1:926: Comma
    	        {
    	        	mComma(); 

    	        }
    	        break;
    	    case 132 :
    	        // KRLTree.g:1:932: EqualityOperator
    	        {
    	        	mEqualityOperator(); 

    	        }
    	        break;
    	    case 133 :
    	        // KRLTree.g:1:949: NrSign
    	        {
    	        	mNrSign(); 

    	        }
    	        break;
    	    case 134 :
    	        // KRLTree.g:1:956: LiteralHex
    	        {
    	        	mLiteralHex(); 

    	        }
    	        break;
    	    case 135 :
    	        // KRLTree.g:1:967: LiteralBin
    	        {
    	        	mLiteralBin(); 

    	        }
    	        break;
    	    case 136 :
    	        // KRLTree.g:1:978: Period
    	        {
    	        	mPeriod(); 

    	        }
    	        break;
    	    case 137 :
    	        // KRLTree.g:1:985: LiteralNumber
    	        {
    	        	mLiteralNumber(); 

    	        }
    	        break;
    	    case 138 :
    	        // KRLTree.g:1:999: EscapedQuote
    	        {
    	        	mEscapedQuote(); 

    	        }
    	        break;
    	    case 139 :
    	        // KRLTree.g:1:1012: LiteralString
    	        {
    	        	mLiteralString(); 

    	        }
    	        break;
    	    case 140 :
    	        // KRLTree.g:1:1026: LiteralReal
    	        {
    	        	mLiteralReal(); 

    	        }
    	        break;
    	    case 141 :
    	        // KRLTree.g:1:1038: Version
    	        {
    	        	mVersion(); 

    	        }
    	        break;
    	    case 142 :
    	        // KRLTree.g:1:1046: Id
    	        {
    	        	mId(); 

    	        }
    	        break;
    	    case 143 :
    	        // KRLTree.g:1:1049: WS
    	        {
    	        	mWS(); 

    	        }
    	        break;
    	    case 144 :
    	        // KRLTree.g:1:1052: Newline
    	        {
    	        	mNewline(); 

    	        }
    	        break;
    	    case 145 :
    	        // KRLTree.g:1:1060: FileAttribParam
    	        {
    	        	mFileAttribParam(); 

    	        }
    	        break;
    	    case 146 :
    	        // KRLTree.g:1:1076: FileAttribRel
    	        {
    	        	mFileAttribRel(); 

    	        }
    	        break;
    	    case 147 :
    	        // KRLTree.g:1:1090: FileAttribAccess
    	        {
    	        	mFileAttribAccess(); 

    	        }
    	        break;
    	    case 148 :
    	        // KRLTree.g:1:1107: FileAttribComment
    	        {
    	        	mFileAttribComment(); 

    	        }
    	        break;
    	    case 149 :
    	        // KRLTree.g:1:1125: FileAttribUser
    	        {
    	        	mFileAttribUser(); 

    	        }
    	        break;
    	    case 150 :
    	        // KRLTree.g:1:1140: Comment
    	        {
    	        	mComment(); 

    	        }
    	        break;

    	}

    }


    #region DFA


	private class DFA19 : DFA
	{
		private const string DFA19_eotS =
			"\x05\uffff";
		private const string DFA19_eofS =
			"\x05\uffff";
		private const string DFA19_minS =
			"";
		private const string DFA19_maxS =
			"";
		private const string DFA19_acceptS =
			"";
		private const string DFA19_specialS =
			"\x05\uffff}>";
		private static readonly string[] DFA19_transitionS = {
			"",
			"",
			"",
			"",
			""
		};

		private static readonly short[] DFA19_eot = DFA.UnpackEncodedString(DFA19_eotS);
		private static readonly short[] DFA19_eof = DFA.UnpackEncodedString(DFA19_eofS);
		private static readonly char[] DFA19_min = DFA.UnpackEncodedStringToUnsignedChars(DFA19_minS);
		private static readonly char[] DFA19_max = DFA.UnpackEncodedStringToUnsignedChars(DFA19_maxS);
		private static readonly short[] DFA19_accept = DFA.UnpackEncodedString(DFA19_acceptS);
		private static readonly short[] DFA19_special = DFA.UnpackEncodedString(DFA19_specialS);
		private static readonly short[][] DFA19_transition;

		static DFA19()
		{
			int numStates = DFA19_transitionS.Length;
			DFA19_transition = new short[numStates][];
			for ( int i = 0; i < numStates; i++ )
			{
				DFA19_transition[i] = DFA.UnpackEncodedString(DFA19_transitionS[i]);
			}
		}

		public DFA19( BaseRecognizer recognizer )
		{
			this.recognizer = recognizer;
			this.decisionNumber = 19;
			this.eot = DFA19_eot;
			this.eof = DFA19_eof;
			this.min = DFA19_min;
			this.max = DFA19_max;
			this.accept = DFA19_accept;
			this.special = DFA19_special;
			this.transition = DFA19_transition;
		}

		override public string Description { get { return "511:1: LiteralReal : ( NumLitDot ( LiteralNumber )? ( Exponent )? | Period LiteralNumber ( Exponent )? | LiteralNumber Exponent );"; } }

		public override void Error( NoViableAltException nvae )
		{
		}
	}

	private class DFA28 : DFA
	{
		private const string DFA28_eotS =
			"";
		private const string DFA28_eofS =
			"\u0259\uffff";
		private const string DFA28_minS =
			"";
		private const string DFA28_maxS =
			"";
		private const string DFA28_acceptS =
			"";
		private const string DFA28_specialS =
			"\u0259\uffff}>";
		private static readonly string[] DFA28_transitionS = {
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "",
			"\x01\x22",
			"\x01\x68",
			"\x01\x68",
			"", "", "", "", "", "", "",
			"\x0a\x6e",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "", "",
			"", "",
			"\x0a\u00cd",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "",
			"\x01\u013a",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "",
			"\x01\u016e",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "", "",
			"", "",
			"\x01\u0198",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "",
			"\x01\u023f",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "", "",
			"", "", ""
		};

		private static readonly short[] DFA28_eot = DFA.UnpackEncodedString(DFA28_eotS);
		private static readonly short[] DFA28_eof = DFA.UnpackEncodedString(DFA28_eofS);
		private static readonly char[] DFA28_min = DFA.UnpackEncodedStringToUnsignedChars(DFA28_minS);
		private static readonly char[] DFA28_max = DFA.UnpackEncodedStringToUnsignedChars(DFA28_maxS);
		private static readonly short[] DFA28_accept = DFA.UnpackEncodedString(DFA28_acceptS);
		private static readonly short[] DFA28_special = DFA.UnpackEncodedString(DFA28_specialS);
		private static readonly short[][] DFA28_transition;

		static DFA28()
		{
			int numStates = DFA28_transitionS.Length;
			DFA28_transition = new short[numStates][];
			for ( int i = 0; i < numStates; i++ )
			{
				DFA28_transition[i] = DFA.UnpackEncodedString(DFA28_transitionS[i]);
			}
		}

		public DFA28( BaseRecognizer recognizer )
		{
			this.recognizer = recognizer;
			this.decisionNumber = 28;
			this.eot = DFA28_eot;
			this.eof = DFA28_eof;
			this.min = DFA28_min;
			this.max = DFA28_max;
			this.accept = DFA28_accept;
			this.special = DFA28_special;
			this.transition = DFA28_transition;
		}

		override public string Description { get { return "1:1: Tokens : ( Unused | LiteralBool | Int | Bool | Real | Default | Defdat | Public | Enddat | Decl | Enum | Char | AnOut | AnIn | Struc | Flt | Signal | To | Ext | Extfct | ExtP | ExtfctP | Def | End | DefFct | EndFct | Global | Const | Exec | If | Then | Else | EndIf | Not | And | Or | ExOr | BNot | BAnd | BOr | BExOr | While | EndWhile | Wait | Switch | Case | EndSwitch | Repeat | Until | Halt | For | EndFor | Ptp | AsyPtp | AsyStop | AsyCont | AsyCancel | CPtp | Trigger | When | Continue | Confirm | OnErrorProceed | Delay | Prio | Do | Exit | Interrupt | Brake | BrakeF | Return | Lin | Circ | LinRel | PtpRel | CircRel | Spline | MoveEmi | Ptp_Spline | EndSpline | SLin | SPl | SCirc | SPtp | SPlRel | SPtpRel | SLinRel | SCircRel | CDis | CSpl | CVel | COri | Ca | Loop | EndLoop | Goto | Resume | DigIn | Import | Channel | Copen | Cread | Cwrite | Cclose | Pulse | Swrite | Sread | Cast_From | Cast_To | Stop | Start | ConstVelStart | ConstVelEnd | TimeBlockStart | TimeBlockPart | TimeBlockEnd | OnStart | InternalStrucs | BracketLeft | BracketRight | BracketCurlyLeft | BracketCurlyRight | BracketSquareLeft | BracketSquareRight | Equal | Plus | Minus | Colon | Mult | Div | Comma | EqualityOperator | NrSign | LiteralHex | LiteralBin | Period | LiteralNumber | EscapedQuote | LiteralString | LiteralReal | Version | Id | WS | Newline | FileAttribParam | FileAttribRel | FileAttribAccess | FileAttribComment | FileAttribUser | Comment );"; } }

		public override void Error( NoViableAltException nvae )
		{
		}
	}


	#endregion
}
}
