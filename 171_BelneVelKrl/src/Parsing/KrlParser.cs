namespace  BelneVel.Krl.Parsing  {
using System;
using System.Windows;
using Antlr.Runtime;

using IList 		= System.Collections.IList;
using ArrayList 	= System.Collections.ArrayList;
using Antlr.Runtime.Tree;
using A=Antlr.Runtime;
using  BelneVel.Krl.Messenger ;

[System.CodeDom.Compiler.GeneratedCode("ANTLR", "3.4")]
[System.CLSCompliant(false)]
public partial class KrlParser : Parser {
    public const int EOF=-1;
    public const int A=4;
    public const int Aggregate=5;
    public const int AggregateComponent=6;
    public const int AnIn=7;
    public const int AnOut=8;
    public const int And=9;
    public const int AninOff=10;
    public const int AninOn=11;
    public const int AnoutOff=12;
    public const int AnoutOn=13;
    public const int AnyString=14;
    public const int Array=15;
    public const int ArrayConst=16;
    public const int ArrayIndex=17;
    public const int ArrayIndexConst=18;
    public const int AssignStmt=19;
    public const int AsyPtp=20;
    public const int Axis=21;
    public const int B=22;
    public const int BAnd=23;
    public const int BExOr=24;
    public const int BNot=25;
    public const int BOr=26;
    public const int BlendingParameterFirstCApx=27;
    public const int BlendingParameterFirstCDis=28;
    public const int BlendingParameterFirstCOri=29;
    public const int BlendingParameterFirstCPtp=30;
    public const int BlendingParameterFirstCSpl=31;
    public const int BlendingParameterFirstCVel=32;
    public const int BlendingParameterSecondCDis=33;
    public const int BlendingParameterSecondCOri=34;
    public const int BlendingParameterSecondCPtp=35;
    public const int BlendingParameterSecondCVel=36;
    public const int Bool=37;
    public const int BracketCurlyLeft=38;
    public const int BracketCurlyRight=39;
    public const int BracketLeft=40;
    public const int BracketRight=41;
    public const int BracketSquareLeft=42;
    public const int BracketSquareRight=43;
    public const int Brake=44;
    public const int C=45;
    public const int CApx=46;
    public const int CDis=47;
    public const int COri=48;
    public const int CPtp=49;
    public const int CSpl=50;
    public const int CVel=51;
    public const int Ca=52;
    public const int CallParameter=53;
    public const int CallStack=54;
    public const int CallStmt=55;
    public const int Case=56;
    public const int Cast_From=57;
    public const int Cast_To=58;
    public const int Cclose=59;
    public const int Channel=60;
    public const int ChannelVariable=61;
    public const int Char=62;
    public const int Circ=63;
    public const int CircHelpPoint=64;
    public const int CircRel=65;
    public const int Colon=66;
    public const int Comma=67;
    public const int Comment=68;
    public const int CommentAfterBlock=69;
    public const int Confirm=70;
    public const int Const=71;
    public const int ConstVelEnd=72;
    public const int ConstVelStart=73;
    public const int Const_Vel=74;
    public const int Continue=75;
    public const int ControlElement=76;
    public const int Copen=77;
    public const int Cread=78;
    public const int Cwrite=79;
    public const int D=80;
    public const int Dat=81;
    public const int DataTypeCustom=82;
    public const int Decl=83;
    public const int DeclarationArray=84;
    public const int DeclarationArrayPreset=85;
    public const int DeclarationEnumMember=86;
    public const int DeclarationStatement=87;
    public const int DeclarationWithPreset=88;
    public const int DeclarationWithoutPresetDat=89;
    public const int DeclarationWithoutPresetSrc=90;
    public const int Def=91;
    public const int DefFct=92;
    public const int Default=93;
    public const int Defdat=94;
    public const int Delay=95;
    public const int DigIn=96;
    public const int Digit=97;
    public const int Div=98;
    public const int Do=99;
    public const int E=100;
    public const int E3Axis=101;
    public const int E3Pos=102;
    public const int E6Axis=103;
    public const int E6Pos=104;
    public const int Elements=105;
    public const int Else=106;
    public const int End=107;
    public const int EndFct=108;
    public const int EndFor=109;
    public const int EndIf=110;
    public const int EndLoop=111;
    public const int EndSpline=112;
    public const int EndSwitch=113;
    public const int EndWhile=114;
    public const int Enddat=115;
    public const int Enum=116;
    public const int EnumValue=117;
    public const int Equal=118;
    public const int EscapedQuote=119;
    public const int ExOr=120;
    public const int Exec=121;
    public const int Exit=122;
    public const int Exponent=123;
    public const int Expression=124;
    public const int ExpressionArithmetic=125;
    public const int ExpressionArithmeticEntity=126;
    public const int ExpressionComparable=127;
    public const int ExpressionComparableEntity=128;
    public const int ExpressionGeometric=129;
    public const int ExpressionGeometricSimpleAggregate=130;
    public const int ExpressionGeometricSimpleCall=131;
    public const int ExpressionGeometricSimpleId=132;
    public const int ExpressionLeft=133;
    public const int ExpressionRight=134;
    public const int Ext=135;
    public const int ExtP=136;
    public const int ExtParameterDefinition=137;
    public const int Extfct=138;
    public const int ExtfctP=139;
    public const int F=140;
    public const int Factor=141;
    public const int False=142;
    public const int FileAttribAccess=143;
    public const int FileAttribComment=144;
    public const int FileAttribParam=145;
    public const int FileAttribParamEntry=146;
    public const int FileAttribPrefix=147;
    public const int FileAttribRel=148;
    public const int FileAttribUser=149;
    public const int FileHeaderDat=150;
    public const int Flt=151;
    public const int For=152;
    public const int ForFrom=153;
    public const int Frame=154;
    public const int Function=155;
    public const int G=156;
    public const int Global=157;
    public const int Goto=158;
    public const int GotoLabel=159;
    public const int H=160;
    public const int Halt=161;
    public const int HexLet=162;
    public const int HexNumber=163;
    public const int I=164;
    public const int Id=165;
    public const int IdMaybeWithArrayConst=166;
    public const int IdReference=167;
    public const int IdReferencePathPart=168;
    public const int IdReferenceWithPath=169;
    public const int If=170;
    public const int Import=171;
    public const int Int=172;
    public const int IntLit=173;
    public const int InternalStrucs=174;
    public const int Interrupt=175;
    public const int InterruptDecl=176;
    public const int Io=177;
    public const int J=178;
    public const int K=179;
    public const int L=180;
    public const int Lin=181;
    public const int LinRel=182;
    public const int Literal=183;
    public const int LiteralBin=184;
    public const int LiteralBool=185;
    public const int LiteralHex=186;
    public const int LiteralNumber=187;
    public const int LiteralReal=188;
    public const int LiteralString=189;
    public const int LocalVar=190;
    public const int Loop=191;
    public const int M=192;
    public const int Member=193;
    public const int MemberName=194;
    public const int MemberType=195;
    public const int Minus=196;
    public const int MoveEmi=197;
    public const int Mult=198;
    public const int N=199;
    public const int Newline=200;
    public const int NewlineFilePart=201;
    public const int Not=202;
    public const int NrSign=203;
    public const int NumLitDot=204;
    public const int O=205;
    public const int Offset=206;
    public const int OnErrorProceed=207;
    public const int OnStart=208;
    public const int Operator=209;
    public const int Or=210;
    public const int P=211;
    public const int ParamElement=212;
    public const int Path=213;
    public const int Period=214;
    public const int Plus=215;
    public const int Pos=216;
    public const int PredefChannelName=217;
    public const int Prio=218;
    public const int Program=219;
    public const int Ptp=220;
    public const int PtpRel=221;
    public const int Ptp_Spline=222;
    public const int Public=223;
    public const int Pulse=224;
    public const int Q=225;
    public const int Quote=226;
    public const int R=227;
    public const int Real=228;
    public const int RelOp=229;
    public const int Repeat=230;
    public const int Resume=231;
    public const int Return=232;
    public const int S=233;
    public const int SCirc=234;
    public const int SCircRel=235;
    public const int SLin=236;
    public const int SLinRel=237;
    public const int SPl=238;
    public const int SPlRel=239;
    public const int SPtp=240;
    public const int SPtpRel=241;
    public const int Sign=242;
    public const int Signal=243;
    public const int SignalTo=244;
    public const int SingleQuote=245;
    public const int Source=246;
    public const int Spline=247;
    public const int SplineCommands=248;
    public const int SplinePtp=249;
    public const int Src=250;
    public const int Sread=251;
    public const int Start=252;
    public const int Stop=253;
    public const int StopWhenPath=254;
    public const int Struc=255;
    public const int StrucLitType=256;
    public const int Switch=257;
    public const int Swrite=258;
    public const int T=259;
    public const int Then=260;
    public const int To=261;
    public const int Trigger=262;
    public const int TriggerDistance=263;
    public const int True=264;
    public const int Type=265;
    public const int TypeDecl=266;
    public const int U=267;
    public const int Until=268;
    public const int Unused=269;
    public const int V=270;
    public const int VarDecl=271;
    public const int VarInit=272;
    public const int VarType=273;
    public const int Version=274;
    public const int W=275;
    public const int WS=276;
    public const int Wait=277;
    public const int WaitFor=278;
    public const int WaitSec=279;
    public const int When=280;
    public const int While=281;
    public const int X=282;
    public const int Y=283;
    public const int Z=284;
    private ITreeAdaptor adaptor;
    private DFA16 dfa16;
    private readonly MessageHandler messageHandler;
    private readonly string fileName;	
    internal static readonly string[] tokenNames = {
        "<invalid>", "<EOR>", "<DOWN>", "<UP>", "A", "Aggregate", "AggregateComponent", "AnIn", "AnOut", "And", "AninOff", "AninOn", "AnoutOff", "AnoutOn", "AnyString", "Array", "ArrayConst", "ArrayIndex", "ArrayIndexConst", "AssignStmt", "AsyPtp", "Axis", "B", "BAnd", "BExOr", "BNot", "BOr", "BlendingParameterFirstCApx", "BlendingParameterFirstCDis", "BlendingParameterFirstCOri", "BlendingParameterFirstCPtp", "BlendingParameterFirstCSpl", "BlendingParameterFirstCVel", "BlendingParameterSecondCDis", "BlendingParameterSecondCOri", "BlendingParameterSecondCPtp", "BlendingParameterSecondCVel", "Bool", "BracketCurlyLeft", "BracketCurlyRight", "BracketLeft", "BracketRight", "BracketSquareLeft", "BracketSquareRight", "Brake", "C", "CApx", "CDis", "COri", "CPtp", "CSpl", "CVel", "Ca", "CallParameter", "CallStack", "CallStmt", "Case", "Cast_From", "Cast_To", "Cclose", "Channel", "ChannelVariable", "Char", "Circ", "CircHelpPoint", "CircRel", "Colon", "Comma", "Comment", "CommentAfterBlock", "Confirm", "Const", "ConstVelEnd", "ConstVelStart", "Const_Vel", "Continue", "ControlElement", "Copen", "Cread", "Cwrite", "D", "Dat", "DataTypeCustom", "Decl", "DeclarationArray", "DeclarationArrayPreset", "DeclarationEnumMember", "DeclarationStatement", "DeclarationWithPreset", "DeclarationWithoutPresetDat", "DeclarationWithoutPresetSrc", "Def", "DefFct", "Default", "Defdat", "Delay", "DigIn", "Digit", "Div", "Do", "E", "E3Axis", "E3Pos", "E6Axis", "E6Pos", "Elements", "Else", "End", "EndFct", "EndFor", "EndIf", "EndLoop", "EndSpline", "EndSwitch", "EndWhile", "Enddat", "Enum", "EnumValue", "Equal", "EscapedQuote", "ExOr", "Exec", "Exit", "Exponent", "Expression", "ExpressionArithmetic", "ExpressionArithmeticEntity", "ExpressionComparable", "ExpressionComparableEntity", "ExpressionGeometric", "ExpressionGeometricSimpleAggregate", "ExpressionGeometricSimpleCall", "ExpressionGeometricSimpleId", "ExpressionLeft", "ExpressionRight", "Ext", "ExtP", "ExtParameterDefinition", "Extfct", "ExtfctP", "F", "Factor", "False", "FileAttribAccess", "FileAttribComment", "FileAttribParam", "FileAttribParamEntry", "FileAttribPrefix", "FileAttribRel", "FileAttribUser", "FileHeaderDat", "Flt", "For", "ForFrom", "Frame", "Function", "G", "Global", "Goto", "GotoLabel", "H", "Halt", "HexLet", "HexNumber", "I", "Id", "IdMaybeWithArrayConst", "IdReference", "IdReferencePathPart", "IdReferenceWithPath", "If", "Import", "Int", "IntLit", "InternalStrucs", "Interrupt", "InterruptDecl", "Io", "J", "K", "L", "Lin", "LinRel", "Literal", "LiteralBin", "LiteralBool", "LiteralHex", "LiteralNumber", "LiteralReal", "LiteralString", "LocalVar", "Loop", "M", "Member", "MemberName", "MemberType", "Minus", "MoveEmi", "Mult", "N", "Newline", "NewlineFilePart", "Not", "NrSign", "NumLitDot", "O", "Offset", "OnErrorProceed", "OnStart", "Operator", "Or", "P", "ParamElement", "Path", "Period", "Plus", "Pos", "PredefChannelName", "Prio", "Program", "Ptp", "PtpRel", "Ptp_Spline", "Public", "Pulse", "Q", "Quote", "R", "Real", "RelOp", "Repeat", "Resume", "Return", "S", "SCirc", "SCircRel", "SLin", "SLinRel", "SPl", "SPlRel", "SPtp", "SPtpRel", "Sign", "Signal", "SignalTo", "SingleQuote", "Source", "Spline", "SplineCommands", "SplinePtp", "Src", "Sread", "Start", "Stop", "StopWhenPath", "Struc", "StrucLitType", "Switch", "Swrite", "T", "Then", "To", "Trigger", "TriggerDistance", "True", "Type", "TypeDecl", "U", "Until", "Unused", "V", "VarDecl", "VarInit", "VarType", "Version", "W", "WS", "Wait", "WaitFor", "WaitSec", "When", "While", "X", "Y", "Z"
    };
    #region Constructor
    #region Con1
    public KrlParser(ITokenStream input)
    	: this(input, new RecognizerSharedState()) {
    }
    #endregion Con1

    #region Con2
    public KrlParser(ITokenStream input, RecognizerSharedState state)
    	: base(input, state) {

        ITreeAdaptor adap = new CommonTreeAdaptor();
        TreeAdaptor = adap;

    }
    #endregion Con2
    #endregion Constructor

    #region Properties
    public ITreeAdaptor TreeAdaptor {
        get { return this.adaptor; }
        set {
    	    this.adaptor = value;
        }
    }

    public override string[] TokenNames { get { return KrlParser.tokenNames; } }
    public override string GrammarFileName { get { return "D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g"; } }
    #endregion Properties



    #region Rules
    // $ANTLR start "fileAttrib"
    // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:244:1: fileAttrib : ( FileAttribParam -> ^( FileAttribParam ) | FileAttribRel LiteralNumber -> ^( FileAttribRel LiteralNumber ) | FileAttribAccess Id -> ^( FileAttribAccess Id ) | FileAttribComment -> ^( FileAttribComment ) | FileAttribUser -> ^( FileAttribUser ) );
    [GrammarRule("fileAttrib")]
    private AstParserRuleReturnScope<object, IToken> fileAttrib()
    {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken FileAttribParam463 = null;
        IToken FileAttribRel464 = null;
        IToken LiteralNumber465 = null;
        IToken FileAttribAccess466 = null;
        IToken Id467 = null;
        IToken FileAttribComment468 = null;
        IToken FileAttribUser469 = null;

        RewriteRuleTokenStream stream_FileAttribAccess = new RewriteRuleTokenStream(adaptor,"token FileAttribAccess");
        RewriteRuleTokenStream stream_FileAttribUser = new RewriteRuleTokenStream(adaptor,"token FileAttribUser");
        RewriteRuleTokenStream stream_FileAttribParam = new RewriteRuleTokenStream(adaptor,"token FileAttribParam");
        RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");
        RewriteRuleTokenStream stream_FileAttribRel = new RewriteRuleTokenStream(adaptor,"token FileAttribRel");
        RewriteRuleTokenStream stream_FileAttribComment = new RewriteRuleTokenStream(adaptor,"token FileAttribComment");
        RewriteRuleTokenStream stream_LiteralNumber = new RewriteRuleTokenStream(adaptor,"token LiteralNumber");
        try
    	{
    	    // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:245:3: ( FileAttribParam -> ^( FileAttribParam ) | FileAttribRel LiteralNumber -> ^( FileAttribRel LiteralNumber ) | FileAttribAccess Id -> ^( FileAttribAccess Id ) | FileAttribComment -> ^( FileAttribComment ) | FileAttribUser -> ^( FileAttribUser ) )
    	    int alt5 = 5;
    	    try
    	    	{
    	    	int LA5_0 = input.LA(1);

    	    	if ( (LA5_0 == FileAttribParam) )
    	    	{
    	    	    alt5 = 1;
    	    	}
    	    	else if ( (LA5_0 == FileAttribRel) )
    	    	{
    	    	    alt5 = 2;
    	    	}
    	    	else if ( (LA5_0 == FileAttribAccess) )
    	    	{
    	    	    alt5 = 3;
    	    	}
    	    	else if ( (LA5_0 == FileAttribComment) )
    	    	{
    	    	    alt5 = 4;
    	    	}
    	    	else if ( (LA5_0 == FileAttribUser) )
    	    	{
    	    	    alt5 = 5;
    	    	}
    	    	else
    	    	{
    	    	    NoViableAltException nvae_d5s0 =
    	    	        new NoViableAltException("", 1, 0, input);

    	    	    throw nvae_d5s0;
    	    	}
    	    }
    	    finally
    	    {
    	    }

    	    switch (alt5)
    	    {
    	        case 1 :
    	            // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:245:5: FileAttribParam
    	            {
    	            	FileAttribParam463=(IToken)Match(input,FileAttribParam,Follow._FileAttribParam_in_fileAttrib3845); 
    	            	stream_FileAttribParam.Add(FileAttribParam463);



    	            	// AST REWRITE
    	            	// elements:          FileAttribParam
    	            	// token labels:      
    	            	// rule labels:       retval
    	            	// token list labels: 
    	            	// rule list labels:  
    	            	// wildcard labels: 
    	            	retval.Tree = root_0;
    	            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	            	root_0 = (object)adaptor.Nil();
    	            	// 245:29: -> ^( FileAttribParam )
    	            	{
    	            	    // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:245:32: ^( FileAttribParam )
    	            	    {
    	            	    object root_1 = (object)adaptor.Nil();
    	            	    root_1 = (object)adaptor.BecomeRoot(stream_FileAttribParam.NextNode(), root_1);

    	            	    adaptor.AddChild(root_0, root_1);

    	            	    }

    	            	}

    	            	retval.Tree = root_0;

    	            }
    	            break;
    	        case 2 :
    	            // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:246:5: FileAttribRel LiteralNumber
    	            {
    	            	FileAttribRel464=(IToken)Match(input,FileAttribRel,Follow._FileAttribRel_in_fileAttrib3859); 
    	            	stream_FileAttribRel.Add(FileAttribRel464);

    	            	LiteralNumber465=(IToken)Match(input,LiteralNumber,Follow._LiteralNumber_in_fileAttrib3861); 
    	            	stream_LiteralNumber.Add(LiteralNumber465);



    	            	// AST REWRITE
    	            	// elements:          FileAttribRel, LiteralNumber
    	            	// token labels:      
    	            	// rule labels:       retval
    	            	// token list labels: 
    	            	// rule list labels:  
    	            	// wildcard labels: 
    	            	retval.Tree = root_0;
    	            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	            	root_0 = (object)adaptor.Nil();
    	            	// 246:33: -> ^( FileAttribRel LiteralNumber )
    	            	{
    	            	    // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:246:36: ^( FileAttribRel LiteralNumber )
    	            	    {
    	            	    object root_1 = (object)adaptor.Nil();
    	            	    root_1 = (object)adaptor.BecomeRoot(stream_FileAttribRel.NextNode(), root_1);

    	            	    adaptor.AddChild(root_1, stream_LiteralNumber.NextNode());

    	            	    adaptor.AddChild(root_0, root_1);

    	            	    }

    	            	}

    	            	retval.Tree = root_0;

    	            }
    	            break;
    	        case 3 :
    	            // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:247:5: FileAttribAccess Id
    	            {
    	            	FileAttribAccess466=(IToken)Match(input,FileAttribAccess,Follow._FileAttribAccess_in_fileAttrib3876); 
    	            	stream_FileAttribAccess.Add(FileAttribAccess466);

    	            	Id467=(IToken)Match(input,Id,Follow._Id_in_fileAttrib3878); 
    	            	stream_Id.Add(Id467);



    	            	// AST REWRITE
    	            	// elements:          Id, FileAttribAccess
    	            	// token labels:      
    	            	// rule labels:       retval
    	            	// token list labels: 
    	            	// rule list labels:  
    	            	// wildcard labels: 
    	            	retval.Tree = root_0;
    	            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	            	root_0 = (object)adaptor.Nil();
    	            	// 247:33: -> ^( FileAttribAccess Id )
    	            	{
    	            	    // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:247:36: ^( FileAttribAccess Id )
    	            	    {
    	            	    object root_1 = (object)adaptor.Nil();
    	            	    root_1 = (object)adaptor.BecomeRoot(stream_FileAttribAccess.NextNode(), root_1);

    	            	    adaptor.AddChild(root_1, stream_Id.NextNode());

    	            	    adaptor.AddChild(root_0, root_1);

    	            	    }

    	            	}

    	            	retval.Tree = root_0;

    	            }
    	            break;
    	        case 4 :
    	            // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:248:5: FileAttribComment
    	            {
    	            	FileAttribComment468=(IToken)Match(input,FileAttribComment,Follow._FileAttribComment_in_fileAttrib3893); 
    	            	stream_FileAttribComment.Add(FileAttribComment468);



    	            	// AST REWRITE
    	            	// elements:          FileAttribComment
    	            	// token labels:      
    	            	// rule labels:       retval
    	            	// token list labels: 
    	            	// rule list labels:  
    	            	// wildcard labels: 
    	            	retval.Tree = root_0;
    	            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	            	root_0 = (object)adaptor.Nil();
    	            	// 248:38: -> ^( FileAttribComment )
    	            	{
    	            	    // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:248:41: ^( FileAttribComment )
    	            	    {
    	            	    object root_1 = (object)adaptor.Nil();
    	            	    root_1 = (object)adaptor.BecomeRoot(stream_FileAttribComment.NextNode(), root_1);

    	            	    adaptor.AddChild(root_0, root_1);

    	            	    }

    	            	}

    	            	retval.Tree = root_0;

    	            }
    	            break;
    	        case 5 :
    	            // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:249:5: FileAttribUser
    	            {
    	            	FileAttribUser469=(IToken)Match(input,FileAttribUser,Follow._FileAttribUser_in_fileAttrib3912); 
    	            	stream_FileAttribUser.Add(FileAttribUser469);



    	            	// AST REWRITE
    	            	// elements:          FileAttribUser
    	            	// token labels:      
    	            	// rule labels:       retval
    	            	// token list labels: 
    	            	// rule list labels:  
    	            	// wildcard labels: 
    	            	retval.Tree = root_0;
    	            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	            	root_0 = (object)adaptor.Nil();
    	            	// 249:34: -> ^( FileAttribUser )
    	            	{
    	            	    // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:249:37: ^( FileAttribUser )
    	            	    {
    	            	    object root_1 = (object)adaptor.Nil();
    	            	    root_1 = (object)adaptor.BecomeRoot(stream_FileAttribUser.NextNode(), root_1);

    	            	    adaptor.AddChild(root_0, root_1);

    	            	    }

    	            	}

    	            	retval.Tree = root_0;

    	            }
    	            break;

    	    }
    	    retval.Stop = input.LT(-1);

    		retval.Tree = adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

    	}
        catch (RecognitionException e) 
    	{
    	    ReportError(e);
    	    Recover(input, e);
    	retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);
        }
        finally 
    	{
        }
        return retval;
    }
    // $ANTLR end "fileAttrib"

    // $ANTLR start "src"
    // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:310:1: src : ( srcEntry )* (c= Comment )? EOF -> ^( Src ( srcEntry )* ( $c)? ) ;
    [GrammarRule("src")]
    public AstParserRuleReturnScope<object, IToken> src()
    {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken c = null;
        IToken EOF598 = null;
        AstParserRuleReturnScope<object, IToken> srcEntry597 = null;

        RewriteRuleTokenStream stream_Comment = new RewriteRuleTokenStream(adaptor,"token Comment");
        RewriteRuleTokenStream stream_EOF = new RewriteRuleTokenStream(adaptor,"token EOF");
        RewriteRuleSubtreeStream stream_srcEntry = new RewriteRuleSubtreeStream(adaptor,"rule srcEntry");
        try
    	{
    	    // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:311:9: ( ( srcEntry )* (c= Comment )? EOF -> ^( Src ( srcEntry )* ( $c)? ) )
    	    // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:311:11: ( srcEntry )* (c= Comment )? EOF
    	    {
    	    	// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:311:11: ( srcEntry )*
    	    	int alt58;
    	    	do 
    	    	{
    	    	    alt58 = 2;
    	    	    try
    	    	    	{
    	    	    	int LA58_0 = input.LA(1);

    	    	    	if ( ((LA58_0 >= Def && LA58_0 <= DefFct) || (LA58_0 >= FileAttribAccess && LA58_0 <= FileAttribParam) || (LA58_0 >= FileAttribRel && LA58_0 <= FileAttribUser) || LA58_0 == Global || LA58_0 == Newline) )
    	    	    	{
    	    	    	    alt58 = 1;
    	    	    	}


    	    	    }
    	    	    finally
    	    	    {
    	    	    }
    	    	    switch (alt58) 
    			{
    			    case 1 :
    			        // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:311:13: srcEntry
    			        {
    			        	PushFollow(Follow._srcEntry_in_src3935);
    			        	srcEntry597 = srcEntry();
    			        	PopFollow();


    			        	stream_srcEntry.Add(srcEntry597.Tree);

    			        }
    			        break;
    	    	    }
    	    	} while (alt58 == 1);

    	    	// D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:311:31: (c= Comment )?
    	    	int alt59 = 2;
    	    	try
    	    	    {
    	    	    	int LA59_0 = input.LA(1);

    	    	    	if ( (LA59_0 == Comment) )
    	    	    	{
    	    	    	    alt59 = 1;
    	    	    	}
    	    	    }
    	    	finally
    	    	    {
    	    	    }
    	    	switch (alt59) 
    	    	    {
    	    	        case 1 :
    	    	            // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:311:32: c= Comment
    	    	            {
    	    	            	c=(IToken)Match(input,Comment,Follow._Comment_in_src3938); 
    	    	            	stream_Comment.Add(c);


    	    	            }
    	    	            break;

    	    	    }

    	    	EOF598=(IToken)Match(input,EOF,Follow._EOF_in_src3941); 
    	    	stream_EOF.Add(EOF598);



    	    	// AST REWRITE
    	    	// elements:          srcEntry, Comment
    	    	// token labels:      
    	    	// rule labels:       retval
    	    	// token list labels: 
    	    	// rule list labels:  
    	    	// wildcard labels: 
    	    	retval.Tree = root_0;
    	    	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	    	root_0 = (object)adaptor.Nil();
    	    	// 311:51: -> ^( Src ( srcEntry )* ( $c)? )
    	    	{
    	    	    // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:311:54: ^( Src ( srcEntry )* ( $c)? )
    	    	    {
    	    	    object root_1 = (object)adaptor.Nil();
    	    	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(Src, "Src"), root_1);

    	    	    // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:311:60: ( srcEntry )*
    	    	    while ( stream_srcEntry.HasNext )
    	    	    {
    	    	        adaptor.AddChild(root_1, stream_srcEntry.NextTree());

    	    	    }
    	    	    stream_srcEntry.Reset();
    	    	    // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:311:70: ( $c)?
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

    		retval.Tree = adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

    	}
        catch (RecognitionException e) 
    	{
    	    ReportError(e);
    	    Recover(input, e);
    	retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);
        }
        finally 
    	{
        }
        return retval;
    }
    // $ANTLR end "src"

    // $ANTLR start "srcEntry"
    // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:313:1: srcEntry : ( program | fileAttrib | function | Newline );
    [GrammarRule("srcEntry")]
    private AstParserRuleReturnScope<object, IToken> srcEntry()
    {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken Newline603 = null;
        AstParserRuleReturnScope<object, IToken> program600 = null;
        AstParserRuleReturnScope<object, IToken> fileAttrib601 = null;
        AstParserRuleReturnScope<object, IToken> function602 = null;

        object Newline603_tree=null;

        try
    	{
    	    // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:314:9: ( program | fileAttrib | function | Newline )
    	    int alt60 = 4;
    	    try
    	    	{
    	    	switch ( input.LA(1) ) 
        	    	{
        	    	case Global:
        	    		{
        	    	    int LA60_1 = input.LA(2);

        	    	    if ( (LA60_1 == Def) )
        	    	    {
        	    	        int LA60_4 = input.LA(3);

        	    	        if ( (LA60_4 == Id) )
        	    	        {
        	    	            int LA60_7 = input.LA(4);

        	    	            if ( (LA60_7 == BracketLeft || LA60_7 == Public) )
        	    	            {
        	    	                alt60 = 1;
        	    	            }
        	    	            else if ( (LA60_7 == BracketSquareLeft || LA60_7 == Id) )
        	    	            {
        	    	                alt60 = 3;
        	    	            }
        	    	            else 
        	    	            {
        	    	                NoViableAltException nvae_d60s6 =
        	    	                    new NoViableAltException("", 4, 6, input);

        	    	                throw nvae_d60s6;
        	    	            }
        	    	        }
        	    	        else if ( (LA60_4 == Bool || LA60_4 == Char || LA60_4 == Int || LA60_4 == Real || LA60_4 == InternalStrucs) )
        	    	        {
        	    	            alt60 = 3;
        	    	        }
        	    	        else 
        	    	        {
        	    	            NoViableAltException nvae_d60s2 =
        	    	                new NoViableAltException("", 4, 2, input);

        	    	            throw nvae_d60s2;
        	    	        }
        	    	    }
        	    	    else if ( (LA60_1 == DefFct) )
        	    	    {
        	    	        alt60 = 3;
        	    	    }
        	    	    else 
        	    	    {
        	    	        NoViableAltException nvae_d60s1 =
        	    	            new NoViableAltException("", 4, 1, input);

        	    	        throw nvae_d60s1;
        	    	    }
        	    	    }
        	    	    break;
        	    	case Def:
        	    		{
        	    	    int LA60_2 = input.LA(2);

        	    	    if ( (LA60_2 == Id) )
        	    	    {
        	    	        int LA60_7 = input.LA(3);

        	    	        if ( (LA60_7 == BracketLeft || LA60_7 == Public) )
        	    	        {
        	    	            alt60 = 1;
        	    	        }
        	    	        else if ( (LA60_7 == BracketSquareLeft || LA60_7 == Id) )
        	    	        {
        	    	            alt60 = 3;
        	    	        }
        	    	        else 
        	    	        {
        	    	            NoViableAltException nvae_d60s6 =
        	    	                new NoViableAltException("", 4, 6, input);

        	    	            throw nvae_d60s6;
        	    	        }
        	    	    }
        	    	    else if ( (LA60_2 == Bool || LA60_2 == Char || LA60_2 == Int || LA60_2 == Real || LA60_2 == InternalStrucs) )
        	    	    {
        	    	        alt60 = 3;
        	    	    }
        	    	    else 
        	    	    {
        	    	        NoViableAltException nvae_d60s2 =
        	    	            new NoViableAltException("", 4, 2, input);

        	    	        throw nvae_d60s2;
        	    	    }
        	    	    }
        	    	    break;
        	    	case FileAttribAccess:
        	    	case FileAttribComment:
        	    	case FileAttribParam:
        	    	case FileAttribRel:
        	    	case FileAttribUser:
        	    		{
        	    	    alt60 = 2;
        	    	    }
        	    	    break;
        	    	case DefFct:
        	    		{
        	    	    alt60 = 3;
        	    	    }
        	    	    break;
        	    	case Newline:
        	    		{
        	    	    alt60 = 4;
        	    	    }
        	    	    break;
        	    		default:
        	    		    NoViableAltException nvae_d60s0 =
        	    		        new NoViableAltException("", 4, 0, input);

        	    		    throw nvae_d60s0;
        	    	}

        		}
        	finally
        	    {
        	    }

    	    switch (alt60) 
    	    {
    	        case 1 :
    	            // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:314:11: program
    	            {
    	            	root_0 = (object)adaptor.Nil();

    	            	PushFollow(Follow._program_in_srcEntry3964);
    	            	program600 = program();
    	            	PopFollow();

    	            	adaptor.AddChild(root_0, program600.Tree);

    	            }
    	            break;
    	        case 2 :
    	            // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:315:11: fileAttrib
    	            {
    	            	root_0 = (object)adaptor.Nil();

    	            	PushFollow(Follow._fileAttrib_in_srcEntry3968);
    	            	fileAttrib601 = fileAttrib();
    	            	PopFollow();

    	            	adaptor.AddChild(root_0, fileAttrib601.Tree);

    	            }
    	            break;
    	        case 3 :
    	            // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:316:11: function
    	            {
    	            	root_0 = (object)adaptor.Nil();

    	            	PushFollow(Follow._function_in_srcEntry3971);
    	            	function602 = function();
    	            	PopFollow();

    	            	adaptor.AddChild(root_0, function602.Tree);

    	            }
    	            break;
    	        case 4 :
    	            // D:\\__TFS\\Pink\\W_Common\\WC_Core\\WCC_Krl\\Parsing\\Krl.g:317:11: Newline
    	            {
    	            	root_0 = (object)adaptor.Nil();

    	            	Newline603=(IToken)Match(input,Newline,Follow._Newline_in_srcEntry3975); 
    	            		Newline603_tree = (object)adaptor.Create(Newline603);
    	            		adaptor.AddChild(root_0, Newline603_tree);


    	            }
    	            break;

    	    }
    	    retval.Stop = input.LT(-1);

    		retval.Tree = adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

    	}
        catch (RecognitionException e) 
    	{
    	    ReportError(e);
    	    Recover(input, e);
    	retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);
        }
        finally 
    	{
        }
        return retval;
    }
    // $ANTLR end "srcEntry"
    #endregion Rules

}
}
