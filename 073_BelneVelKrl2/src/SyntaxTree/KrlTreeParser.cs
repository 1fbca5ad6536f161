// $ANTLR 3.4 D:\\__GIT\\krl\\Source\\BelneVel.Krl2\\SyntaxTree\\Parser\\KrlTree.g

// The variable 'variable' is assigned but its value is never used.
#pragma warning disable 168, 219
// Unreachable code detected.
#pragma warning disable 162
// CLSCompliant - not applicable
#pragma warning disable 3021
// ReSharper disable PossibleUnintendedReferenceComparison, RedundantIfElseBlock, AccessToModifiedClosure, RedundantAssignment


using System.Diagnostics.CodeAnalysis;


namespace BelneVel.Krl2.SyntaxTree
{

using System;
using Antlr.Runtime;
using Antlr.Runtime.Tree;
using IList 		= System.Collections.IList;
using ArrayList 	= System.Collections.ArrayList;

using IDictionary	= System.Collections.IDictionary;
using Hashtable 	= System.Collections.Hashtable;



#pragma warning disable 219





[System.CodeDom.Compiler.GeneratedCode("ANTLR", "3.4")]
[System.CLSCompliant(false)]
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage()]
public partial class KrlTreeParser : Antlr.Runtime.Parser 
{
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

    private Antlr.Runtime.Tree.ITreeAdaptor adaptor;
    private DFA27 dfa27;

        public KrlTreeParser( ITokenStream input )
    		: this(input, new RecognizerSharedState()) {
    }
        
        public KrlTreeParser(ITokenStream input, RecognizerSharedState state)
        : base(input, state)
        {
			this.TreeAdaptor = (Antlr.Runtime.Tree.ITreeAdaptor) new Antlr.Runtime.Tree.CommonTreeAdaptor();
        
        }
        

        public Antlr.Runtime.Tree.ITreeAdaptor TreeAdaptor
        {
        	get { return this.adaptor; }
        	set {
            	this.adaptor = value;
            }
        }
    
    public override string[] TokenNames {
    	get { return KrlTreeParser.tokenNames; }
    }
    
    public override string GrammarFileName {
		get { return "D:\\__GIT\\krl\\Source\\BelneVel.Krl2\\SyntaxTree\\Parser\\KrlTree.g"; }
    }


    // $ANTLR start "fileAttrib"
    // ../../Source/BelneVel.Krl2/SyntaxTree/Parser/KrlTree.g:1692:1: fileAttrib : ( FileAttribParam newline -> ^( FileAttribute FileAttribParam newline ) | FileAttribRel LiteralNumber newline -> ^( FileAttribute FileAttribRel LiteralNumber newline ) | FileAttribAccess ( Id )? newline -> ^( FileAttribute FileAttribAccess ( Id )? newline ) | FileAttribComment newline -> ^( FileAttribute FileAttribComment newline ) | FileAttribUser newline -> ^( FileAttribute FileAttribUser newline ) );
    [GrammarRule("fileAttrib")]
    public AstParserRuleReturnScope<object, IToken> fileAttrib()
    {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken FileAttribParam1 = null;
        IToken FileAttribRel3 = null;
        IToken LiteralNumber4 = null;
        IToken FileAttribAccess6 = null;
        IToken Id7 = null;
        IToken FileAttribComment9 = null;
        IToken FileAttribUser11 = null;
        AstParserRuleReturnScope<object, IToken> newline2 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> newline5 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> newline8 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> newline10 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> newline12 = default(AstParserRuleReturnScope<object, IToken>);

        RewriteRuleTokenStream stream_FileAttribAccess = new RewriteRuleTokenStream(adaptor,"token FileAttribAccess");
        RewriteRuleTokenStream stream_FileAttribUser = new RewriteRuleTokenStream(adaptor,"token FileAttribUser");
        RewriteRuleTokenStream stream_FileAttribParam = new RewriteRuleTokenStream(adaptor,"token FileAttribParam");
        RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");
        RewriteRuleTokenStream stream_FileAttribRel = new RewriteRuleTokenStream(adaptor,"token FileAttribRel");
        RewriteRuleTokenStream stream_FileAttribComment = new RewriteRuleTokenStream(adaptor,"token FileAttribComment");
        RewriteRuleTokenStream stream_LiteralNumber = new RewriteRuleTokenStream(adaptor,"token LiteralNumber");
        RewriteRuleSubtreeStream stream_newline = new RewriteRuleSubtreeStream(adaptor,"rule newline");
        try
        {
            // ../../Source/BelneVel.Krl2/SyntaxTree/Parser/KrlTree.g:1693:3: ( FileAttribParam newline -> ^( FileAttribute FileAttribParam newline ) | FileAttribRel LiteralNumber newline -> ^( FileAttribute FileAttribRel LiteralNumber newline ) | FileAttribAccess ( Id )? newline -> ^( FileAttribute FileAttribAccess ( Id )? newline ) | FileAttribComment newline -> ^( FileAttribute FileAttribComment newline ) | FileAttribUser newline -> ^( FileAttribute FileAttribUser newline ) )
            int alt3 = 5;
            switch (input.LA(1))
            {
                case FileAttribParam:
                    alt3 = 1;
                    break;
                case FileAttribRel:
                    alt3 = 2;
                    break;
                case FileAttribAccess:
                    alt3 = 3;
                    break;
                case FileAttribComment:
                    alt3 = 4;
                    break;
                case FileAttribUser:
                    alt3 = 5;
                    break;
                default:
                    throw new NoViableAltException("", 2, 0, input);
            }
            switch (alt3) 
            	{
            	    case 1 :
            	        // ../../Source/BelneVel.Krl2/SyntaxTree/Parser/KrlTree.g:1693:6: FileAttribParam newline
            	        {
            	        	FileAttribParam1=(IToken)Match(input,FileAttribParam,Follow._FileAttribParam_in_fileAttrib4316);  
            	        	stream_FileAttribParam.Add(FileAttribParam1);

            	        	PushFollow(Follow._newline_in_fileAttrib4318);
            	        	newline2 = newline();
            	        	PopFollow();

            	        	stream_newline.Add(newline2.Tree);


            	        	// AST REWRITE
            	        	// elements:          FileAttribParam, newline
            	        	// rule labels:       retval
            	        	retval.Tree = root_0;
            	        	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	        	root_0 = (object)adaptor.Nil();
            	        	// 1694:5: -> ^( FileAttribute FileAttribParam newline )
            	        	{
            	        	    // ../../Source/BelneVel.Krl2/SyntaxTree/Parser/KrlTree.g:1694:8: ^( FileAttribute FileAttribParam newline )
            	        	    {
            	        	    object root_1 = (object)adaptor.Nil();
            	        	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(FileAttribute, "FileAttribute"), root_1);

            	        	    adaptor.AddChild(root_1, stream_FileAttribParam.NextNode());
            	        	    adaptor.AddChild(root_1, stream_newline.NextTree());

            	        	    adaptor.AddChild(root_0, root_1);
            	        	    }

            	        	}

            	        	retval.Tree = root_0;
            	        }
            	        break;
            	    case 2 :
            	        // ../../Source/BelneVel.Krl2/SyntaxTree/Parser/KrlTree.g:1695:4: FileAttribRel LiteralNumber newline
            	        {
            	        	FileAttribRel3=(IToken)Match(input,FileAttribRel,Follow._FileAttribRel_in_fileAttrib4337);  
            	        	stream_FileAttribRel.Add(FileAttribRel3);

            	        	LiteralNumber4=(IToken)Match(input,LiteralNumber,Follow._LiteralNumber_in_fileAttrib4339);  
            	        	stream_LiteralNumber.Add(LiteralNumber4);

            	        	PushFollow(Follow._newline_in_fileAttrib4341);
            	        	newline5 = newline();
            	        	PopFollow();

            	        	stream_newline.Add(newline5.Tree);


            	        	// AST REWRITE
            	        	// elements:          FileAttribRel, newline, LiteralNumber
            	        	// rule labels:       retval
            	        	retval.Tree = root_0;
            	        	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	        	root_0 = (object)adaptor.Nil();
            	        	// 1696:5: -> ^( FileAttribute FileAttribRel LiteralNumber newline )
            	        	{
            	        	    // ../../Source/BelneVel.Krl2/SyntaxTree/Parser/KrlTree.g:1696:8: ^( FileAttribute FileAttribRel LiteralNumber newline )
            	        	    {
            	        	    object root_1 = (object)adaptor.Nil();
            	        	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(FileAttribute, "FileAttribute"), root_1);

            	        	    adaptor.AddChild(root_1, stream_FileAttribRel.NextNode());
            	        	    adaptor.AddChild(root_1, stream_LiteralNumber.NextNode());
            	        	    adaptor.AddChild(root_1, stream_newline.NextTree());

            	        	    adaptor.AddChild(root_0, root_1);
            	        	    }

            	        	}

            	        	retval.Tree = root_0;
            	        }
            	        break;
            	    case 3 :
            	        // ../../Source/BelneVel.Krl2/SyntaxTree/Parser/KrlTree.g:1697:4: FileAttribAccess ( Id )? newline
            	        {
            	        	FileAttribAccess6=(IToken)Match(input,FileAttribAccess,Follow._FileAttribAccess_in_fileAttrib4362);  
            	        	stream_FileAttribAccess.Add(FileAttribAccess6);

            	        	// ../../Source/BelneVel.Krl2/SyntaxTree/Parser/KrlTree.g:1697:21: ( Id )?
            	        	int alt1 = 2;
            	        	int LA1_0 = input.LA(1);

            	        	if ( (LA1_0 == Id) )
            	        	{
            	        	    alt1 = 1;
            	        	}
            	        	switch (alt1) 
            	        	{
            	        	    case 1 :
            	        	        // ../../Source/BelneVel.Krl2/SyntaxTree/Parser/KrlTree.g:1697:22: Id
            	        	        {
            	        	        	Id7=(IToken)Match(input,Id,Follow._Id_in_fileAttrib4364);  
            	        	        	stream_Id.Add(Id7);


            	        	        }
            	        	        break;

            	        	}


            	        	PushFollow(Follow._newline_in_fileAttrib4367);
            	        	newline8 = newline();
            	        	PopFollow();

            	        	stream_newline.Add(newline8.Tree);


            	        	// AST REWRITE
            	        	// elements:          Id, newline, FileAttribAccess
            	        	// rule labels:       retval
            	        	retval.Tree = root_0;
            	        	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	        	root_0 = (object)adaptor.Nil();
            	        	// 1698:5: -> ^( FileAttribute FileAttribAccess ( Id )? newline )
            	        	{
            	        	    // ../../Source/BelneVel.Krl2/SyntaxTree/Parser/KrlTree.g:1698:8: ^( FileAttribute FileAttribAccess ( Id )? newline )
            	        	    {
            	        	    object root_1 = (object)adaptor.Nil();
            	        	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(FileAttribute, "FileAttribute"), root_1);

            	        	    adaptor.AddChild(root_1, stream_FileAttribAccess.NextNode());
            	        	    // ../../Source/BelneVel.Krl2/SyntaxTree/Parser/KrlTree.g:1698:42: ( Id )?
            	        	    if ( stream_Id.HasNext )
            	        	    {
            	        	        adaptor.AddChild(root_1, stream_Id.NextNode());
            	        	    }
            	        	    stream_Id.Reset();
            	        	    adaptor.AddChild(root_1, stream_newline.NextTree());

            	        	    adaptor.AddChild(root_0, root_1);
            	        	    }

            	        	}

            	        	retval.Tree = root_0;
            	        }
            	        break;
            	    case 4 :
            	        // ../../Source/BelneVel.Krl2/SyntaxTree/Parser/KrlTree.g:1699:4: FileAttribComment newline
            	        {
            	        	FileAttribComment9=(IToken)Match(input,FileAttribComment,Follow._FileAttribComment_in_fileAttrib4389);  
            	        	stream_FileAttribComment.Add(FileAttribComment9);

            	        	PushFollow(Follow._newline_in_fileAttrib4391);
            	        	newline10 = newline();
            	        	PopFollow();

            	        	stream_newline.Add(newline10.Tree);


            	        	// AST REWRITE
            	        	// elements:          FileAttribComment, newline
            	        	// rule labels:       retval
            	        	retval.Tree = root_0;
            	        	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	        	root_0 = (object)adaptor.Nil();
            	        	// 1700:5: -> ^( FileAttribute FileAttribComment newline )
            	        	{
            	        	    // ../../Source/BelneVel.Krl2/SyntaxTree/Parser/KrlTree.g:1700:8: ^( FileAttribute FileAttribComment newline )
            	        	    {
            	        	    object root_1 = (object)adaptor.Nil();
            	        	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(FileAttribute, "FileAttribute"), root_1);

            	        	    adaptor.AddChild(root_1, stream_FileAttribComment.NextNode());
            	        	    adaptor.AddChild(root_1, stream_newline.NextTree());

            	        	    adaptor.AddChild(root_0, root_1);
            	        	    }

            	        	}

            	        	retval.Tree = root_0;
            	        }
            	        break;
            	    case 5 :
            	        // ../../Source/BelneVel.Krl2/SyntaxTree/Parser/KrlTree.g:1701:4: FileAttribUser newline
            	        {
            	        	FileAttribUser11=(IToken)Match(input,FileAttribUser,Follow._FileAttribUser_in_fileAttrib4413);  
            	        	stream_FileAttribUser.Add(FileAttribUser11);

            	        	PushFollow(Follow._newline_in_fileAttrib4415);
            	        	newline12 = newline();
            	        	PopFollow();

            	        	stream_newline.Add(newline12.Tree);


            	        	// AST REWRITE
            	        	// elements:          FileAttribUser, newline
            	        	// rule labels:       retval
            	        	retval.Tree = root_0;
            	        	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	        	root_0 = (object)adaptor.Nil();
            	        	// 1702:5: -> ^( FileAttribute FileAttribUser newline )
            	        	{
            	        	    // ../../Source/BelneVel.Krl2/SyntaxTree/Parser/KrlTree.g:1702:8: ^( FileAttribute FileAttribUser newline )
            	        	    {
            	        	    object root_1 = (object)adaptor.Nil();
            	        	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(FileAttribute, "FileAttribute"), root_1);

            	        	    adaptor.AddChild(root_1, stream_FileAttribUser.NextNode());
            	        	    adaptor.AddChild(root_1, stream_newline.NextTree());

            	        	    adaptor.AddChild(root_0, root_1);
            	        	    }

            	        	}

            	        	retval.Tree = root_0;
            	        }
            	        break;

            	}
            retval.Stop = input.LT(-1);

            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

        }
		catch (RecognitionException re) 
    	{
    		ReportError(re);
    		Recover(input,re);
    	retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
        }
        finally 
    	{
        }
        return retval;
    }
    // $ANTLR end "fileAttrib"

    // $ANTLR start "srcFile"
    // ../../Source/BelneVel.Krl2/SyntaxTree/Parser/KrlTree.g:1708:1: srcFile : ( srcEntry )* ( Comment )? EOF -> ^( SrcFile ( srcEntry )* ( Comment )? ) ;
    [GrammarRule("srcFile")]
    public AstParserRuleReturnScope<object, IToken> srcFile()
    {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken Comment14 = null;
        IToken EOF15 = null;
        AstParserRuleReturnScope<object, IToken> srcEntry13 = default(AstParserRuleReturnScope<object, IToken>);

        RewriteRuleTokenStream stream_Comment = new RewriteRuleTokenStream(adaptor,"token Comment");
        RewriteRuleTokenStream stream_EOF = new RewriteRuleTokenStream(adaptor,"token EOF");
        RewriteRuleSubtreeStream stream_srcEntry = new RewriteRuleSubtreeStream(adaptor,"rule srcEntry");
        try
        {
            // ../../Source/BelneVel.Krl2/SyntaxTree/Parser/KrlTree.g:1709:3: ( ( srcEntry )* ( Comment )? EOF -> ^( SrcFile ( srcEntry )* ( Comment )? ) )
            // ../../Source/BelneVel.Krl2/SyntaxTree/Parser/KrlTree.g:1709:6: ( srcEntry )* ( Comment )? EOF
            {
            	// ../../Source/BelneVel.Krl2/SyntaxTree/Parser/KrlTree.g:1709:6: ( srcEntry )*
            	while ( true )
            	{
            	    int alt5 = 2;
            	    int LA5_0 = input.LA(1);

            	    if ( (LA5_0 == Comment) )
            	    {
            	        int LA5_1 = input.LA(2);

            	        if ( (LA5_1 == Newline) )
            	        {
            	            alt5 = 1;
            	        }
            	    }
            	    else if ( ((LA5_0 >= Def && LA5_0 <= DefFct) || (LA5_0 >= FileAttribAccess && LA5_0 <= FileAttribParam) || (LA5_0 >= FileAttribRel && LA5_0 <= FileAttribUser) || LA5_0 == Global || LA5_0 == Newline) )
            	    {
            	        alt5 = 1;
            	    }

            	    if ( alt5 != 1 )
            	    {
            	        break;
            	    }

            	    // ../../Source/BelneVel.Krl2/SyntaxTree/Parser/KrlTree.g:1709:7: srcEntry
            	    PushFollow(Follow._srcEntry_in_srcFile4448);
            	    srcEntry13 = srcEntry();
            	    PopFollow();

            	    stream_srcEntry.Add(srcEntry13.Tree);
            	}

            	// ../../Source/BelneVel.Krl2/SyntaxTree/Parser/KrlTree.g:1709:17: ( Comment )?
            	int alt6 = 2;
            	int LA6_0 = input.LA(1);

            	if ( (LA6_0 == Comment) )
            	{
            	    alt6 = 1;
            	}
            	switch (alt6) 
            	{
            	    case 1 :
            	        // ../../Source/BelneVel.Krl2/SyntaxTree/Parser/KrlTree.g:1709:18: Comment
            	        {
            	        	Comment14=(IToken)Match(input,Comment,Follow._Comment_in_srcFile4451);  
            	        	stream_Comment.Add(Comment14);


            	        }
            	        break;

            	}


            	EOF15=(IToken)Match(input,EOF,Follow._EOF_in_srcFile4454);  
            	stream_EOF.Add(EOF15);



            	// AST REWRITE
            	// elements:          srcEntry, Comment
            	// rule labels:       retval
            	retval.Tree = root_0;
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	root_0 = (object)adaptor.Nil();
            	// 1710:5: -> ^( SrcFile ( srcEntry )* ( Comment )? )
            	{
            	    // ../../Source/BelneVel.Krl2/SyntaxTree/Parser/KrlTree.g:1710:8: ^( SrcFile ( srcEntry )* ( Comment )? )
            	    {
            	    object root_1 = (object)adaptor.Nil();
            	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(SrcFile, "SrcFile"), root_1);

            	    // ../../Source/BelneVel.Krl2/SyntaxTree/Parser/KrlTree.g:1710:18: ( srcEntry )*
            	    while ( stream_srcEntry.HasNext )
            	    {
            	        adaptor.AddChild(root_1, stream_srcEntry.NextTree());

            	    }
            	    stream_srcEntry.Reset();
            	    // ../../Source/BelneVel.Krl2/SyntaxTree/Parser/KrlTree.g:1710:29: ( Comment )?
            	    if ( stream_Comment.HasNext )
            	    {
            	        adaptor.AddChild(root_1, stream_Comment.NextNode());
            	    }
            	    stream_Comment.Reset();

            	    adaptor.AddChild(root_0, root_1);
            	    }

            	}

            	retval.Tree = root_0;
            }
            retval.Stop = input.LT(-1);

            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);	

        }
		catch (RecognitionException re) 
    	{
    		ReportError(re);
    		Recover(input,re);
    	retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
        }
        finally 
    	{
        }
        return retval;
    }
    // $ANTLR end "srcFile"

    // $ANTLR start "programOrFunction"
    // ../../Source/BelneVel.Krl2/SyntaxTree/Parser/KrlTree.g:1720:1: programOrFunction : ( program | function | newline );
    [GrammarRule("programOrFunction")]
    public AstParserRuleReturnScope<object, IToken> programOrFunction()
    {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        AstParserRuleReturnScope<object, IToken> program16 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> function17 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> newline18 = default(AstParserRuleReturnScope<object, IToken>);


        try 
    	{
            // ../../Source/BelneVel.Krl2/SyntaxTree/Parser/KrlTree.g:1721:3: ( program | function | newline )
            int alt7 = 3;
            switch (input.LA(1))
            {
                case Global:
                    {
                        int LA7_1 = input.LA(2);

                        if ( (LA7_1 == Def) )
                        {
                            alt7 = 1;
                        }
                        else if ( (LA7_1 == DefFct) )
                        {
                            alt7 = 2;
                        }
                        else
                        {
                            throw new NoViableAltException("", 5, 1, input);
                        }
                    }
                    break;
                case Def:
                    alt7 = 1;
                    break;
                case DefFct:
                    alt7 = 2;
                    break;
                case Comment:
                case Newline:
                    alt7 = 3;
                    break;
                default:
                    throw new NoViableAltException("", 5, 0, input);
            }
            switch (alt7) 
            	{
            	    case 1 :
            	        // ../../Source/BelneVel.Krl2/SyntaxTree/Parser/KrlTree.g:1721:5: program
            	        {
            	        	root_0 = (object)adaptor.Nil();

            	        	PushFollow(Follow._program_in_programOrFunction4490);
            	        	program16 = program();
            	        	PopFollow();

            	        	adaptor.AddChild(root_0, program16.Tree);

            	        }
            	        break;
            	    case 2 :
            	        // ../../Source/BelneVel.Krl2/SyntaxTree/Parser/KrlTree.g:1722:5: function
            	        {
            	        	root_0 = (object)adaptor.Nil();

            	        	PushFollow(Follow._function_in_programOrFunction4494);
            	        	function17 = function();
            	        	PopFollow();

            	        	adaptor.AddChild(root_0, function17.Tree);

            	        }
            	        break;
            	    case 3 :
            	        // ../../Source/BelneVel.Krl2/SyntaxTree/Parser/KrlTree.g:1723:5: newline
            	        {
            	        	root_0 = (object)adaptor.Nil();

            	        	PushFollow(Follow._newline_in_programOrFunction4498);
            	        	newline18 = newline();
            	        	PopFollow();

            	        	adaptor.AddChild(root_0, newline18.Tree);

            	        }
            	        break;

            	}
            retval.Stop = input.LT(-1);

            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

        }
		catch (RecognitionException re) 
    	{
    		ReportError(re);
    		Recover(input,re);
    	retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
        }
        finally 
    	{
        }
        return retval;
    }
    // $ANTLR end "programOrFunction"
}
}
