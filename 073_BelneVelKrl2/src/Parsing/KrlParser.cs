namespace BelneVel.Krl2.Parsing {
	using System;
	using System.Collections.Generic;
	using Antlr.Runtime;
	using IList 		= System.Collections.IList;
	using ArrayList 	= System.Collections.ArrayList;

	using IDictionary	= System.Collections.IDictionary;
	using Hashtable 	= System.Collections.Hashtable;

	using DFA = Antlr.Runtime.DFA;
	using BelneVel.Krl2.Parsing;
using Antlr.Runtime.Tree;
	[System.CodeDom.Compiler.GeneratedCode("ANTLR", "3.4")]
	[System.CLSCompliant(false)]
	public partial class KrlParser : Parser {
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
		public const int AssignStmt = 22;
		public const int AsyCancel = 23;
		public const int AsyCont = 24;
		public const int AsyPtp = 25;
		public const int AsyStop = 26;
		public const int Axis = 27;
		public const int B = 28;
		public const int BAnd = 29;
		public const int BExOr = 30;
		public const int BNot = 31;
		public const int BOr = 32;
		public const int Bool = 33;
		public const int BracketCurlyLeft = 34;
		public const int BracketCurlyRight = 35;
		public const int BracketLeft = 36;
		public const int BracketRight = 37;
		public const int BracketSquareLeft = 38;
		public const int BracketSquareRight = 39;
		public const int Brake = 40;
		public const int C = 41;
		public const int CApx = 42;
		public const int CDis = 43;
		public const int COri = 44;
		public const int CPtp = 45;
		public const int CSpl = 46;
		public const int CVel = 47;
		public const int CallParameter = 48;
		public const int CallStmt = 49;
		public const int Call_Stack = 50;
		public const int Case = 51;
		public const int Cast_From = 52;
		public const int Cast_To = 53;
		public const int Cclose = 54;
		public const int Channel = 55;
		public const int ChannelName = 56;
		public const int ChannelVariable = 57;
		public const int Char = 58;
		public const int Circ = 59;
		public const int CircHelpPoint = 60;
		public const int CircRel = 61;
		public const int Colon = 62;
		public const int Comma = 63;
		public const int Command = 64;
		public const int Comment = 65;
		public const int CommentAfterBlock = 66;
		public const int Confirm = 67;
		public const int Const = 68;
		public const int ConstVelEnd = 69;
		public const int ConstVelStart = 70;
		public const int Continue = 71;
		public const int ControlElement = 72;
		public const int Copen = 73;
		public const int Cread = 74;
		public const int Cwrite = 75;
		public const int D = 76;
		public const int Dat = 77;
		public const int DataTypeCustom = 78;
		public const int Decl = 79;
		public const int DeclarationEnumMember = 80;
		public const int DeclarationStatement = 81;
		public const int Def = 82;
		public const int DefFct = 83;
		public const int Default = 84;
		public const int Defdat = 85;
		public const int Delay = 86;
		public const int DigIn = 87;
		public const int Digit = 88;
		public const int Div = 89;
		public const int Do = 90;
		public const int E = 91;
		public const int E3Axis = 92;
		public const int E3Pos = 93;
		public const int E6Axis = 94;
		public const int E6Pos = 95;
		public const int Else = 96;
		public const int End = 97;
		public const int EndFct = 98;
		public const int EndFor = 99;
		public const int EndIf = 100;
		public const int EndLoop = 101;
		public const int EndSpline = 102;
		public const int EndSwitch = 103;
		public const int EndWhile = 104;
		public const int Enddat = 105;
		public const int Enum = 106;
		public const int EnumValue = 107;
		public const int Equal = 108;
		public const int EqualityOperator = 109;
		public const int EscapedQuote = 110;
		public const int ExOr = 111;
		public const int ExclamationMark = 112;
		public const int Exec = 113;
		public const int Exit = 114;
		public const int Exponent = 115;
		public const int Expression = 116;
		public const int ExpressionGeometricSimpleAggregate = 117;
		public const int ExpressionGeometricSimpleCall = 118;
		public const int ExpressionGeometricSimpleId = 119;
		public const int Ext = 120;
		public const int ExtP = 121;
		public const int ExtParameterDefinition = 122;
		public const int Extfct = 123;
		public const int ExtfctP = 124;
		public const int F = 125;
		public const int Factor = 126;
		public const int False = 127;
		public const int FileAttribAccess = 128;
		public const int FileAttribComment = 129;
		public const int FileAttribParam = 130;
		public const int FileAttribParamEntry = 131;
		public const int FileAttribPrefix = 132;
		public const int FileAttribRel = 133;
		public const int FileAttribUser = 134;
		public const int FileHeaderDat = 135;
		public const int Flt = 136;
		public const int For = 137;
		public const int ForFrom = 138;
		public const int Frame = 139;
		public const int Function = 140;
		public const int G = 141;
		public const int GeometricExpression = 142;
		public const int Global = 143;
		public const int Goto = 144;
		public const int GotoLabel = 145;
		public const int H = 146;
		public const int Halt = 147;
		public const int HexLet = 148;
		public const int HexNumber = 149;
		public const int I = 150;
		public const int Id = 151;
		public const int IdMaybeWithArrayConst = 152;
		public const int IdReference = 153;
		public const int IdReferencePathPart = 154;
		public const int IdReferenceWithPath = 155;
		public const int If = 156;
		public const int Import = 157;
		public const int Int = 158;
		public const int InternalStrucs = 159;
		public const int Interrupt = 160;
		public const int InterruptDecl = 161;
		public const int Io = 162;
		public const int J = 163;
		public const int K = 164;
		public const int L = 165;
		public const int LeftExpressionPart = 166;
		public const int Lin = 167;
		public const int LinRel = 168;
		public const int LiteralBin = 169;
		public const int LiteralBool = 170;
		public const int LiteralHex = 171;
		public const int LiteralNumber = 172;
		public const int LiteralReal = 173;
		public const int LiteralString = 174;
		public const int LocalVar = 175;
		public const int LogicalExpression = 176;
		public const int Loop = 177;
		public const int M = 178;
		public const int Member = 179;
		public const int MemberName = 180;
		public const int MemberType = 181;
		public const int Minus = 182;
		public const int MoveEmi = 183;
		public const int MoveEmiParameter = 184;
		public const int Mult = 185;
		public const int MultiAssignments = 186;
		public const int Multiplication = 187;
		public const int N = 188;
		public const int Negation = 189;
		public const int Newline = 190;
		public const int NewlineFilePart = 191;
		public const int Not = 192;
		public const int NrSign = 193;
		public const int NumLitDot = 194;
		public const int O = 195;
		public const int Offset = 196;
		public const int OnErrorProceed = 197;
		public const int OnStart = 198;
		public const int Operator = 199;
		public const int Or = 200;
		public const int P = 201;
		public const int Parameter = 202;
		public const int Path = 203;
		public const int Period = 204;
		public const int Plus = 205;
		public const int Pos = 206;
		public const int Prio = 207;
		public const int Program = 208;
		public const int ProgramSignature = 209;
		public const int Ptp = 210;
		public const int PtpBlendingParameter = 211;
		public const int PtpRel = 212;
		public const int Ptp_Spline = 213;
		public const int Public = 214;
		public const int Pulse = 215;
		public const int Q = 216;
		public const int Quote = 217;
		public const int R = 218;
		public const int Real = 219;
		public const int Repeat = 220;
		public const int Resume = 221;
		public const int Return = 222;
		public const int RightExpressionPart = 223;
		public const int S = 224;
		public const int SCirc = 225;
		public const int SCircRel = 226;
		public const int SLin = 227;
		public const int SLinRel = 228;
		public const int SPl = 229;
		public const int SPlRel = 230;
		public const int SPtp = 231;
		public const int SPtpRel = 232;
		public const int Sign = 233;
		public const int Signal = 234;
		public const int SignalTo = 235;
		public const int SingleQuote = 236;
		public const int Source = 237;
		public const int Spline = 238;
		public const int SplineCommands = 239;
		public const int SplinePtp = 240;
		public const int Src = 241;
		public const int Sread = 242;
		public const int Start = 243;
		public const int Stop = 244;
		public const int Struc = 245;
		public const int StrucLitType = 246;
		public const int Switch = 247;
		public const int Swrite = 248;
		public const int T = 249;
		public const int Then = 250;
		public const int TimeBlockEnd = 251;
		public const int TimeBlockPart = 252;
		public const int TimeBlockStart = 253;
		public const int To = 254;
		public const int Trigger = 255;
		public const int TriggerDistance = 256;
		public const int True = 257;
		public const int Type = 258;
		public const int U = 259;
		public const int Unary = 260;
		public const int Until = 261;
		public const int Unused = 262;
		public const int V = 263;
		public const int VariableDeclaration = 264;
		public const int Version = 265;
		public const int W = 266;
		public const int WS = 267;
		public const int Wait = 268;
		public const int WaitFor = 269;
		public const int WaitSec = 270;
		public const int When = 271;
		public const int While = 272;
		public const int X = 273;
		public const int Y = 274;
		public const int Z = 275;

		private ITreeAdaptor adaptor;
		private KrlParser.DFA18 dfa18;
		private readonly string fileName;

		public KrlParser(ITokenStream input)
		:	this(input, new RecognizerSharedState()) {
		}
		
		private readonly Dictionary<string, string> nameToString 
			= new Dictionary<string, string> 
			{ 
			
				{ "SingleQuote", "'" },
				{ "Quote", "\"" },
				{ "Const_Vel", "Const_Vel" },
				{ "Start", "Start" },
				{ "Stop", "Stop" },
				{ "Cast_To", "Cast_To" },
				{ "Cast_From", "Cast_From" },
				{ "Sread", "Sread" },
				{ "Swrite", "Swrite" },
				{ "Pulse", "Pulse" },
				{ "Cclose", "Cclose" },
				{ "BracketLeft", "(" },
				{ "BracketRight", ")" },
				{ "BracketCurlyLeft", "{" },
				{ "BracketCurlyRight", "}" },
				{ "BracketSquareLeft", "[" },
				{ "BracketSquareRight", "]" },
				{ "Equal", "=" },
				{ "Plus", "+" },
				{ "Minus", "-" },
				{ "Colon", ":" },
				{ "Mult", "*" },
				{ "Div", "/" },
				{ "Comma", "," },
				{ "NrSign", "#" },
				{ "Period", "." }

			};

		public KrlParser(ITokenStream input, RecognizerSharedState state)
			: base(input, state) {
			this.adaptor = new CommonTreeAdaptor();

		}

		public ITreeAdaptor TreeAdaptor {
			get { return this.adaptor; }
			set {
				this.adaptor = value;
			}
		}

		public override string[] TokenNames { get { return KrlParser.tokenNames; } }
		public override string GrammarFileName { get { return "C:\\source\\_git\\krl\\Source\\BelneVel.Krl2\\Parsing\\Krl.g"; } }



		// $ANTLR start "fileAttrib"
		// C:\\source\\_git\\krl\\Source\\BelneVel.Krl2\\Parsing\\Krl.g:506:1: fileAttrib : ( FileAttribParam -> ^( FileAttribParam ) | FileAttribRel LiteralNumber -> ^( FileAttribRel LiteralNumber ) | FileAttribAccess ( Id )? -> ^( FileAttribAccess ( Id )? ) | FileAttribComment -> ^( FileAttribComment ) | FileAttribUser -> ^( FileAttribUser ) );
		[GrammarRule("fileAttrib")]
		public AstParserRuleReturnScope<object, IToken> fileAttrib() {
			AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
			retval.Start = input.LT(1);

			object root_0 = null;

			IToken FileAttribParam92 = null;
			IToken FileAttribRel93 = null;
			IToken LiteralNumber94 = null;
			IToken FileAttribAccess95 = null;
			IToken Id96 = null;
			IToken FileAttribComment97 = null;
			IToken FileAttribUser98 = null;

			RewriteRuleTokenStream stream_FileAttribAccess = new RewriteRuleTokenStream(adaptor, "token FileAttribAccess");
			RewriteRuleTokenStream stream_FileAttribUser = new RewriteRuleTokenStream(adaptor, "token FileAttribUser");
			RewriteRuleTokenStream stream_FileAttribParam = new RewriteRuleTokenStream(adaptor, "token FileAttribParam");
			RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor, "token Id");
			RewriteRuleTokenStream stream_FileAttribRel = new RewriteRuleTokenStream(adaptor, "token FileAttribRel");
			RewriteRuleTokenStream stream_FileAttribComment = new RewriteRuleTokenStream(adaptor, "token FileAttribComment");
			RewriteRuleTokenStream stream_LiteralNumber = new RewriteRuleTokenStream(adaptor, "token LiteralNumber");
			try { DebugEnterRule(GrammarFileName, "fileAttrib");
			DebugLocation(506, 1);
			try {
				// C:\\source\\_git\\krl\\Source\\BelneVel.Krl2\\Parsing\\Krl.g:507:2: ( FileAttribParam -> ^( FileAttribParam ) | FileAttribRel LiteralNumber -> ^( FileAttribRel LiteralNumber ) | FileAttribAccess ( Id )? -> ^( FileAttribAccess ( Id )? ) | FileAttribComment -> ^( FileAttribComment ) | FileAttribUser -> ^( FileAttribUser ) )
				int alt20 = 5;
				try { DebugEnterDecision(2, decisionCanBacktrack[2]);
				switch (input.LA(1)) {
				case FileAttribParam:
					{
					alt20 = 1;
					}
					break;
				case FileAttribRel:
					{
					alt20 = 2;
					}
					break;
				case FileAttribAccess:
					{
					alt20 = 3;
					}
					break;
				case FileAttribComment:
					{
					alt20 = 4;
					}
					break;
				case FileAttribUser:
					{
					alt20 = 5;
					}
					break;
				default:
					{
						NoViableAltException nvae = new NoViableAltException("", 2, 0, input);
						DebugRecognitionException(nvae);
						throw nvae;
					}
				} } finally { DebugExitDecision(2); }
				switch (alt20) {
				case 1:
					DebugEnterAlt(1);
					// C:\\source\\_git\\krl\\Source\\BelneVel.Krl2\\Parsing\\Krl.g:507:4: FileAttribParam
					{
					DebugLocation(507, 4);
					FileAttribParam92=(IToken)Match(input,FileAttribParam,Follow._FileAttribParam_in_fileAttrib4127); 
					stream_FileAttribParam.Add(FileAttribParam92);


					// AST REWRITE
					// elements:          FileAttribParam
					// token labels:      
					// rule labels:       retval
					// token list labels: 
					// rule list labels:  
					// wildcard labels: 
					retval.Tree = root_0;
					RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? ( (AstParserRuleReturnScope<object, IToken>)retval).Tree : null);

					root_0 = (object)adaptor.Nil();
					// 508:3: -> ^( FileAttribParam )
					{
						DebugLocation(508, 6);
						// C:\\source\\_git\\krl\\Source\\BelneVel.Krl2\\Parsing\\Krl.g:508:6: ^( FileAttribParam )
						{
						object root_1 = (object)adaptor.Nil();
						DebugLocation(508, 9);
						root_1 = (object)adaptor.BecomeRoot(stream_FileAttribParam.NextNode(), root_1);

						adaptor.AddChild(root_0, root_1);
						}

					}

					retval.Tree = root_0;}
					break;
				case 2:
					DebugEnterAlt(2);
					// C:\\source\\_git\\krl\\Source\\BelneVel.Krl2\\Parsing\\Krl.g:509:4: FileAttribRel LiteralNumber
					{
					DebugLocation(509, 4);
					FileAttribRel93=(IToken)Match(input,FileAttribRel,Follow._FileAttribRel_in_fileAttrib4143); 
					stream_FileAttribRel.Add(FileAttribRel93);

					DebugLocation(509, 18);
					LiteralNumber94=(IToken)Match(input,LiteralNumber,Follow._LiteralNumber_in_fileAttrib4145); 
					stream_LiteralNumber.Add(LiteralNumber94);


					// AST REWRITE
					// elements:          LiteralNumber, FileAttribRel
					// token labels:      
					// rule labels:       retval
					// token list labels: 
					// rule list labels:  
					// wildcard labels: 
					retval.Tree = root_0;
					RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? ( (AstParserRuleReturnScope<object, IToken>)retval).Tree : null);

					root_0 = (object)adaptor.Nil();
					// 510:3: -> ^( FileAttribRel LiteralNumber )
					{
						DebugLocation(510, 6);
						// C:\\source\\_git\\krl\\Source\\BelneVel.Krl2\\Parsing\\Krl.g:510:6: ^( FileAttribRel LiteralNumber )
						{
						object root_1 = (object)adaptor.Nil();
						DebugLocation(510, 9);
						root_1 = (object)adaptor.BecomeRoot(stream_FileAttribRel.NextNode(), root_1);

						DebugLocation(510, 24);
						adaptor.AddChild(root_1, stream_LiteralNumber.NextNode());

						adaptor.AddChild(root_0, root_1);
						}

					}

					retval.Tree = root_0;}
					break;
				case 3:
					DebugEnterAlt(3);
					// C:\\source\\_git\\krl\\Source\\BelneVel.Krl2\\Parsing\\Krl.g:511:4: FileAttribAccess ( Id )?
					{
					DebugLocation(511, 4);
					FileAttribAccess95=(IToken)Match(input,FileAttribAccess,Follow._FileAttribAccess_in_fileAttrib4162); 
					stream_FileAttribAccess.Add(FileAttribAccess95);

					DebugLocation(512, 3);
					// C:\\source\\_git\\krl\\Source\\BelneVel.Krl2\\Parsing\\Krl.g:512:3: ( Id )?
					int alt19 = 2;
					try { DebugEnterSubRule(1);
					try { DebugEnterDecision(1, decisionCanBacktrack[1]);
					int LA19_0 = input.LA(1);

					if ((LA19_0 == Id))
					{
						alt19 = 1;
					}
					} finally { DebugExitDecision(1); }
					switch (alt19)
					{
					case 1:
						DebugEnterAlt(1);
						// C:\\source\\_git\\krl\\Source\\BelneVel.Krl2\\Parsing\\Krl.g:512:4: Id
						{
						DebugLocation(512, 4);
						Id96=(IToken)Match(input,Id,Follow._Id_in_fileAttrib4164); 
						stream_Id.Add(Id96);


						}
						break;

					}
					} finally { DebugExitSubRule(1); }


					// AST REWRITE
					// elements:          FileAttribAccess, Id
					// token labels:      
					// rule labels:       retval
					// token list labels: 
					// rule list labels:  
					// wildcard labels: 
					retval.Tree = root_0;
					RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? ( (AstParserRuleReturnScope<object, IToken>)retval).Tree : null);

					root_0 = (object)adaptor.Nil();
					// 513:3: -> ^( FileAttribAccess ( Id )? )
					{
						DebugLocation(513, 6);
						// C:\\source\\_git\\krl\\Source\\BelneVel.Krl2\\Parsing\\Krl.g:513:6: ^( FileAttribAccess ( Id )? )
						{
						object root_1 = (object)adaptor.Nil();
						DebugLocation(513, 9);
						root_1 = (object)adaptor.BecomeRoot(stream_FileAttribAccess.NextNode(), root_1);

						DebugLocation(513, 26);
						// C:\\source\\_git\\krl\\Source\\BelneVel.Krl2\\Parsing\\Krl.g:513:26: ( Id )?
						if (stream_Id.HasNext)
						{
							DebugLocation(513, 28);
							adaptor.AddChild(root_1, stream_Id.NextNode());
						}
						stream_Id.Reset();

						adaptor.AddChild(root_0, root_1);
						}

					}

					retval.Tree = root_0;}
					break;
				case 4:
					DebugEnterAlt(4);
					// C:\\source\\_git\\krl\\Source\\BelneVel.Krl2\\Parsing\\Krl.g:515:4: FileAttribComment
					{
					DebugLocation(515, 4);
					FileAttribComment97=(IToken)Match(input,FileAttribComment,Follow._FileAttribComment_in_fileAttrib4183); 
					stream_FileAttribComment.Add(FileAttribComment97);


					// AST REWRITE
					// elements:          FileAttribComment
					// token labels:      
					// rule labels:       retval
					// token list labels: 
					// rule list labels:  
					// wildcard labels: 
					retval.Tree = root_0;
					RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? ( (AstParserRuleReturnScope<object, IToken>)retval).Tree : null);

					root_0 = (object)adaptor.Nil();
					// 516:3: -> ^( FileAttribComment )
					{
						DebugLocation(516, 6);
						// C:\\source\\_git\\krl\\Source\\BelneVel.Krl2\\Parsing\\Krl.g:516:6: ^( FileAttribComment )
						{
						object root_1 = (object)adaptor.Nil();
						DebugLocation(516, 9);
						root_1 = (object)adaptor.BecomeRoot(stream_FileAttribComment.NextNode(), root_1);

						adaptor.AddChild(root_0, root_1);
						}

					}

					retval.Tree = root_0;}
					break;
				case 5:
					DebugEnterAlt(5);
					// C:\\source\\_git\\krl\\Source\\BelneVel.Krl2\\Parsing\\Krl.g:517:4: FileAttribUser
					{
					DebugLocation(517, 4);
					FileAttribUser98=(IToken)Match(input,FileAttribUser,Follow._FileAttribUser_in_fileAttrib4201); 
					stream_FileAttribUser.Add(FileAttribUser98);


					// AST REWRITE
					// elements:          FileAttribUser
					// token labels:      
					// rule labels:       retval
					// token list labels: 
					// rule list labels:  
					// wildcard labels: 
					retval.Tree = root_0;
					RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? ( (AstParserRuleReturnScope<object, IToken>)retval).Tree : null);

					root_0 = (object)adaptor.Nil();
					// 518:3: -> ^( FileAttribUser )
					{
						DebugLocation(518, 6);
						// C:\\source\\_git\\krl\\Source\\BelneVel.Krl2\\Parsing\\Krl.g:518:6: ^( FileAttribUser )
						{
						object root_1 = (object)adaptor.Nil();
						DebugLocation(518, 9);
						root_1 = (object)adaptor.BecomeRoot(stream_FileAttribUser.NextNode(), root_1);

						adaptor.AddChild(root_0, root_1);
						}

					}

					retval.Tree = root_0;}
					break;

				}
				retval.Stop = input.LT(-1);
				retval.Tree = (object)adaptor.RulePostProcessing(root_0);
				adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

				}

				catch (RecognitionException e) {
				ReportError(e);
					Recover(input,e);
				// Conversion of the second argument necessary, but harmless
				retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);

				}
				}
				finally {
					DebugExitRule(GrammarFileName, "fileAttrib");
				}
				return retval;

			}

		// $ANTLR start "src"
		// C:\\source\\_git\\krl\\Source\\BelneVel.Krl2\\Parsing\\Krl.g:528:1: src : ( srcEntry )* ( Comment )? EOF -> ^( Src ( srcEntry )* ( Comment )? ) ;
		[GrammarRule("src")]
		public AstParserRuleReturnScope<object, IToken> src() {
			AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
			retval.Start = input.LT(1);

			object root_0 = null;

			IToken Comment101 = null;
			IToken EOF102 = null;
			AstParserRuleReturnScope<object, IToken> srcEntry99 = default(AstParserRuleReturnScope<object, IToken>);

			RewriteRuleTokenStream stream_Comment = new RewriteRuleTokenStream(adaptor, "token Comment");
			RewriteRuleTokenStream stream_EOF = new RewriteRuleTokenStream(adaptor, "token EOF");
			RewriteRuleSubtreeStream stream_srcEntry = new RewriteRuleSubtreeStream(adaptor, "rule srcEntry");
			try { DebugEnterRule(GrammarFileName, "src");
			DebugLocation(528, 1);
			try {
				// C:\\source\\_git\\krl\\Source\\BelneVel.Krl2\\Parsing\\Krl.g:529:2: ( ( srcEntry )* ( Comment )? EOF -> ^( Src ( srcEntry )* ( Comment )? ) )
				DebugEnterAlt(1);
				// C:\\source\\_git\\krl\\Source\\BelneVel.Krl2\\Parsing\\Krl.g:529:4: ( srcEntry )* ( Comment )? EOF
				{
				DebugLocation(529, 4);
				// C:\\source\\_git\\krl\\Source\\BelneVel.Krl2\\Parsing\\Krl.g:529:4: ( srcEntry )*
				try { DebugEnterSubRule(3);
				while (true)
				{
					int alt21 = 2;
					try { DebugEnterDecision(3, decisionCanBacktrack[3]);
					int LA21_0 = input.LA(1);

					if ((LA21_0 == Global || LA21_0 == Newline || (LA21_0 >= FileAttribAccess && LA21_0 <= FileAttribParam) || (LA21_0 >= FileAttribRel && LA21_0 <= FileAttribUser) || (LA21_0 >= Def && LA21_0 <= DefFct)))
					{
						alt21 = 1;
					}


					} finally { DebugExitDecision(3); }
					if (alt21 != 1)
						break;

					DebugEnterAlt(1);
					// C:\\source\\_git\\krl\\Source\\BelneVel.Krl2\\Parsing\\Krl.g:0:0: srcEntry
					{
					DebugLocation(529, 4);
					PushFollow(Follow._srcEntry_in_src4229);
					srcEntry99 = srcEntry();
					PopFollow();

					stream_srcEntry.Add(srcEntry99.Tree);

					}
				}

				} finally { DebugExitSubRule(3); }

				DebugLocation(530, 3);
				// C:\\source\\_git\\krl\\Source\\BelneVel.Krl2\\Parsing\\Krl.g:530:3: ( Comment )?
				int alt22 = 2;
				try { DebugEnterSubRule(4);
				try { DebugEnterDecision(4, decisionCanBacktrack[4]);
				int LA22_0 = input.LA(1);

				if ((LA22_0 == Comment))
				{
					alt22 = 1;
				}
				} finally { DebugExitDecision(4); }
				switch (alt22)
				{
				case 1:
					DebugEnterAlt(1);
					// C:\\source\\_git\\krl\\Source\\BelneVel.Krl2\\Parsing\\Krl.g:530:4: Comment
					{
					DebugLocation(530, 4);
					Comment101=(IToken)Match(input,Comment,Follow._Comment_in_src4232); 
					stream_Comment.Add(Comment101);


					}
					break;

				}
				} finally { DebugExitSubRule(4); }

				DebugLocation(530, 13);
				EOF102=(IToken)Match(input,EOF,Follow._EOF_in_src4235); 
				stream_EOF.Add(EOF102);


				// AST REWRITE
				// elements:          srcEntry, Comment
				// token labels:      
				// rule labels:       retval
				// token list labels: 
				// rule list labels:  
				// wildcard labels: 
				retval.Tree = root_0;
				RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? ( (AstParserRuleReturnScope<object, IToken>)retval).Tree : null);

				root_0 = (object)adaptor.Nil();
				// 531:3: -> ^( Src ( srcEntry )* ( Comment )? )
				{
					DebugLocation(531, 6);
					// C:\\source\\_git\\krl\\Source\\BelneVel.Krl2\\Parsing\\Krl.g:531:6: ^( Src ( srcEntry )* ( Comment )? )
					{
					object root_1 = (object)adaptor.Nil();
					DebugLocation(531, 9);
					root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(Src, "Src"), root_1);

					DebugLocation(531, 15);
					// C:\\source\\_git\\krl\\Source\\BelneVel.Krl2\\Parsing\\Krl.g:531:15: ( srcEntry )*
					while ( stream_srcEntry.HasNext )
					{
						DebugLocation(531, 15);
						adaptor.AddChild(root_1, stream_srcEntry.NextTree());

					}
					stream_srcEntry.Reset();
					DebugLocation(531, 25);
					// C:\\source\\_git\\krl\\Source\\BelneVel.Krl2\\Parsing\\Krl.g:531:25: ( Comment )?
					if (stream_Comment.HasNext)
					{
						DebugLocation(531, 27);
						adaptor.AddChild(root_1, stream_Comment.NextNode());
					}
					stream_Comment.Reset();

					adaptor.AddChild(root_0, root_1);
					}

				}

				retval.Tree = root_0;}

				retval.Stop = input.LT(-1);
				retval.Tree = (object)adaptor.RulePostProcessing(root_0);
				adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

				}

				catch (RecognitionException e) {
				ReportError(e);
					Recover(input,e);
				// Conversion of the second argument necessary, but harmless
				retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);

				}
				}
				finally {
					DebugExitRule(GrammarFileName, "src");
				}
				return retval;

			}

		// $ANTLR start "programOrFunction"
		// C:\\source\\_git\\krl\\Source\\BelneVel.Krl2\\Parsing\\Krl.g:537:1: programOrFunction : ( program | function | Newline );
		[GrammarRule("programOrFunction")]
		public AstParserRuleReturnScope<object, IToken> programOrFunction() {
			AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
			retval.Start = input.LT(1);

			object root_0 = null;

			IToken Newline105 = null;
			AstParserRuleReturnScope<object, IToken> program103 = default(AstParserRuleReturnScope<object, IToken>);
			AstParserRuleReturnScope<object, IToken> function104 = default(AstParserRuleReturnScope<object, IToken>);

			object Newline105_tree=null;

			try { DebugEnterRule(GrammarFileName, "programOrFunction");
			DebugLocation(537, 1);
			try {
				// C:\\source\\_git\\krl\\Source\\BelneVel.Krl2\\Parsing\\Krl.g:538:2: ( program | function | Newline )
				int alt23 = 3;
				try { DebugEnterDecision(5, decisionCanBacktrack[5]);
				switch (input.LA(1)) {
				case Global:
					{
					int LA23_1 = input.LA(2);

					if ((LA23_1 == Def))
					{
						alt23 = 1;
					}
					else if ((LA23_1 == DefFct))
					{
						alt23 = 2;
					}
					else {
						NoViableAltException nvae = new NoViableAltException("", 5, 1, input);
						DebugRecognitionException(nvae);
						throw nvae;
					}
					}
					break;
				case Def:
					{
					alt23 = 1;
					}
					break;
				case DefFct:
					{
					alt23 = 2;
					}
					break;
				case Newline:
					{
					alt23 = 3;
					}
					break;
				default:
					{
						NoViableAltException nvae = new NoViableAltException("", 5, 0, input);
						DebugRecognitionException(nvae);
						throw nvae;
					}
				} } finally { DebugExitDecision(5); }
				switch (alt23) 
				{
				case 1:
					DebugEnterAlt(1);
					// C:\\source\\_git\\krl\\Source\\BelneVel.Krl2\\Parsing\\Krl.g:538:4: program
					{
					root_0 = (object)adaptor.Nil();

					DebugLocation(538, 4);
					PushFollow(Follow._program_in_programOrFunction4271);
					program103 = program();
					PopFollow();

					adaptor.AddChild(root_0, program103.Tree);
					}
					break;
				case 2:
					DebugEnterAlt(2);
					// C:\\source\\_git\\krl\\Source\\BelneVel.Krl2\\Parsing\\Krl.g:539:4: function
					{
					root_0 = (object)adaptor.Nil();

					DebugLocation(539, 4);
					PushFollow(Follow._function_in_programOrFunction4275);
					function104 = function();
					PopFollow();

					adaptor.AddChild(root_0, function104.Tree);
					}
					break;
				case 3:
					DebugEnterAlt(3);
					// C:\\source\\_git\\krl\\Source\\BelneVel.Krl2\\Parsing\\Krl.g:540:4: Newline
					{
					root_0 = (object)adaptor.Nil();

					DebugLocation(540, 4);
					Newline105=(IToken)Match(input,Newline,Follow._Newline_in_programOrFunction4279); 
					Newline105_tree = (object)adaptor.Create(Newline105);
					adaptor.AddChild(root_0, Newline105_tree);


					}
					break;

				}
				retval.Stop = input.LT(-1);
				retval.Tree = (object)adaptor.RulePostProcessing(root_0);
				adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

				}

				catch (RecognitionException e) {
				ReportError(e);
					Recover(input,e);
				// Conversion of the second argument necessary, but harmless
				retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);

				}
				}
				finally {
					DebugExitRule(GrammarFileName, "programOrFunction");
				}
				return retval;

			}

		// $ANTLR start "srcEntry"
		// C:\\source\\_git\\krl\\Source\\BelneVel.Krl2\\Parsing\\Krl.g:543:1: srcEntry : ( program | fileAttrib | function | Newline );
		[GrammarRule("srcEntry")]
		private AstParserRuleReturnScope<object, IToken> srcEntry() {
			AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
			retval.Start = input.LT(1);

			object root_0 = null;

			IToken Newline109 = null;
			AstParserRuleReturnScope<object, IToken> program106 = default(AstParserRuleReturnScope<object, IToken>);
			AstParserRuleReturnScope<object, IToken> fileAttrib107 = default(AstParserRuleReturnScope<object, IToken>);
			AstParserRuleReturnScope<object, IToken> function108 = default(AstParserRuleReturnScope<object, IToken>);

			object Newline109_tree=null;

			try { DebugEnterRule(GrammarFileName, "srcEntry");
			DebugLocation(543, 1);
			try {
				// C:\\source\\_git\\krl\\Source\\BelneVel.Krl2\\Parsing\\Krl.g:544:2: ( program | fileAttrib | function | Newline )
				int alt24 = 4;
				try { DebugEnterDecision(6, decisionCanBacktrack[6]);
				switch (input.LA(1)) {
				case Global:
					{
					int LA24_1 = input.LA(2);

					if ((LA24_1 == Def))
					{
						alt24 = 1;
					}
					else if ((LA24_1 == DefFct))
					{
						alt24 = 3;
					}
					else {
						NoViableAltException nvae = new NoViableAltException("", 6, 1, input);
						DebugRecognitionException(nvae);
						throw nvae;
					}
					}
					break;
				case Def:
					{
					alt24 = 1;
					}
					break;
				case FileAttribAccess:
				case FileAttribComment:
				case FileAttribParam:
				case FileAttribRel:
				case FileAttribUser:
					{
					alt24 = 2;
					}
					break;
				case DefFct:
					{
					alt24 = 3;
					}
					break;
				case Newline:
					{
					alt24 = 4;
					}
					break;
				default:
					{
						NoViableAltException nvae = new NoViableAltException("", 6, 0, input);
						DebugRecognitionException(nvae);
						throw nvae;
					}
				} } finally { DebugExitDecision(6); }
				switch (alt24) 
				{
				case 1:
					DebugEnterAlt(1);
					// C:\\source\\_git\\krl\\Source\\BelneVel.Krl2\\Parsing\\Krl.g:544:4: program
					{
					root_0 = (object)adaptor.Nil();

					DebugLocation(544, 4);
					PushFollow(Follow._program_in_srcEntry4290);
					program106 = program();
					PopFollow();

					adaptor.AddChild(root_0, program106.Tree);
					}
					break;
				case 2:
					DebugEnterAlt(2);
					// C:\\source\\_git\\krl\\Source\\BelneVel.Krl2\\Parsing\\Krl.g:545:4: fileAttrib
					{
					root_0 = (object)adaptor.Nil();

					DebugLocation(545, 4);
					PushFollow(Follow._fileAttrib_in_srcEntry4294);
					fileAttrib107 = fileAttrib();
					PopFollow();

					adaptor.AddChild(root_0, fileAttrib107.Tree);
					}
					break;
				case 3:
					DebugEnterAlt(3);
					// C:\\source\\_git\\krl\\Source\\BelneVel.Krl2\\Parsing\\Krl.g:546:4: function
					{
					root_0 = (object)adaptor.Nil();

					DebugLocation(546, 4);
					PushFollow(Follow._function_in_srcEntry4297);
					function108 = function();
					PopFollow();

					adaptor.AddChild(root_0, function108.Tree);
					}
					break;
				case 4:
					DebugEnterAlt(4);
					// C:\\source\\_git\\krl\\Source\\BelneVel.Krl2\\Parsing\\Krl.g:547:4: Newline
					{
					root_0 = (object)adaptor.Nil();

					DebugLocation(547, 4);
					Newline109=(IToken)Match(input,Newline,Follow._Newline_in_srcEntry4301); 
					Newline109_tree = (object)adaptor.Create(Newline109);
					adaptor.AddChild(root_0, Newline109_tree);


					}
					break;

				}
				retval.Stop = input.LT(-1);
				retval.Tree = (object)adaptor.RulePostProcessing(root_0);
				adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

				}

				catch (RecognitionException e) {
				ReportError(e);
					Recover(input,e);
				// Conversion of the second argument necessary, but harmless
				retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);

				}
				}
				finally {
					DebugExitRule(GrammarFileName, "srcEntry");
				}
				return retval;

			}
	}
}
