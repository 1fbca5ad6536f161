using BelneVel.Krl2.ErrorHandling;
using Antlr.Runtime;
using System;
using System.IO;
using System.Reflection;
namespace  BelneVel.Krl2.Parsing 
{
[System.CodeDom.Compiler.GeneratedCode("ANTLR", "3.4")]
[CLSCompliant(false)]
public partial class KrlLexer : Lexer 
{
	public const int EOF=-1;
	public const int A=4;
	public const int Addition=5;
	public const int Aggregate=6;
	public const int AggregateComponent=7;
	public const int AnIn=8;
	public const int AnOut=9;
	public const int And=10;
	public const int AninOff=11;
	public const int AninOn=12;
	public const int AnoutOff=13;
	public const int AnoutOn=14;
	public const int AnoutParameter=15;
	public const int AnyString=16;
	public const int Array=17;
	public const int ArrayConst=18;
	public const int ArrayIndex=19;
	public const int ArrayIndexConst=20;
	public const int ArrayInitialization=21;
	public const int AssignStmt=22;
	public const int AsyCancel=23;
	public const int AsyCont=24;
	public const int AsyPtp=25;
	public const int AsyStop=26;
	public const int Axis=27;
	public const int B=28;
	public const int BAnd=29;
	public const int BExOr=30;
	public const int BNot=31;
	public const int BOr=32;
	public const int Bool=33;
	public const int BracketCurlyLeft=34;
	public const int BracketCurlyRight=35;
	public const int BracketLeft=36;
	public const int BracketRight=37;
	public const int BracketSquareLeft=38;
	public const int BracketSquareRight=39;
	public const int Brake=40;
	public const int C=41;
	public const int CApx=42;
	public const int CDis=43;
	public const int COri=44;
	public const int CPtp=45;
	public const int CSpl=46;
	public const int CVel=47;
	public const int CallParameter=48;
	public const int CallStmt=49;
	public const int Call_Stack=50;
	public const int Case=51;
	public const int Cast_From=52;
	public const int Cast_To=53;
	public const int Cclose=54;
	public const int Channel=55;
	public const int ChannelName=56;
	public const int ChannelVariable=57;
	public const int Char=58;
	public const int Circ=59;
	public const int CircHelpPoint=60;
	public const int CircRel=61;
	public const int Colon=62;
	public const int Comma=63;
	public const int Command=64;
	public const int Comment=65;
	public const int CommentAfterBlock=66;
	public const int Confirm=67;
	public const int Const=68;
	public const int ConstVelEnd=69;
	public const int ConstVelStart=70;
	public const int Continue=71;
	public const int ControlElement=72;
	public const int Copen=73;
	public const int Cread=74;
	public const int Cwrite=75;
	public const int D=76;
	public const int Dat=77;
	public const int DataTypeCustom=78;
	public const int Decl=79;
	public const int DeclarationEnumMember=80;
	public const int DeclarationStatement=81;
	public const int Def=82;
	public const int DefFct=83;
	public const int Default=84;
	public const int Defdat=85;
	public const int Delay=86;
	public const int DigIn=87;
	public const int Digit=88;
	public const int Div=89;
	public const int Do=90;
	public const int E=91;
	public const int E3Axis=92;
	public const int E3Pos=93;
	public const int E6Axis=94;
	public const int E6Pos=95;
	public const int Else=96;
	public const int End=97;
	public const int EndFct=98;
	public const int EndFor=99;
	public const int EndIf=100;
	public const int EndLoop=101;
	public const int EndSpline=102;
	public const int EndSwitch=103;
	public const int EndWhile=104;
	public const int Enddat=105;
	public const int Enum=106;
	public const int EnumValue=107;
	public const int Equal=108;
	public const int EqualityOperator=109;
	public const int EscapedQuote=110;
	public const int ExOr=111;
	public const int ExclamationMark=112;
	public const int Exec=113;
	public const int Exit=114;
	public const int Exponent=115;
	public const int Expression=116;
	public const int ExpressionGeometricSimpleAggregate=117;
	public const int ExpressionGeometricSimpleCall=118;
	public const int ExpressionGeometricSimpleId=119;
	public const int Ext=120;
	public const int ExtP=121;
	public const int ExtParameterDefinition=122;
	public const int Extfct=123;
	public const int ExtfctP=124;
	public const int F=125;
	public const int Factor=126;
	public const int False=127;
	public const int FileAttribAccess=128;
	public const int FileAttribComment=129;
	public const int FileAttribParam=130;
	public const int FileAttribParamEntry=131;
	public const int FileAttribPrefix=132;
	public const int FileAttribRel=133;
	public const int FileAttribUser=134;
	public const int FileHeaderDat=135;
	public const int Flt=136;
	public const int For=137;
	public const int ForFrom=138;
	public const int Frame=139;
	public const int Function=140;
	public const int G=141;
	public const int GeometricExpression=142;
	public const int Global=143;
	public const int Goto=144;
	public const int GotoLabel=145;
	public const int H=146;
	public const int Halt=147;
	public const int HexLet=148;
	public const int HexNumber=149;
	public const int I=150;
	public const int Id=151;
	public const int IdMaybeWithArrayConst=152;
	public const int IdReference=153;
	public const int IdReferencePathPart=154;
	public const int IdReferenceWithPath=155;
	public const int If=156;
	public const int Import=157;
	public const int Int=158;
	public const int InternalStrucs=159;
	public const int Interrupt=160;
	public const int InterruptDecl=161;
	public const int Io=162;
	public const int J=163;
	public const int K=164;
	public const int L=165;
	public const int LeftExpressionPart=166;
	public const int Lin=167;
	public const int LinRel=168;
	public const int LiteralBin=169;
	public const int LiteralBool=170;
	public const int LiteralHex=171;
	public const int LiteralNumber=172;
	public const int LiteralReal=173;
	public const int LiteralString=174;
	public const int LocalVar=175;
	public const int LogicalExpression=176;
	public const int Loop=177;
	public const int M=178;
	public const int Member=179;
	public const int MemberName=180;
	public const int MemberType=181;
	public const int Minus=182;
	public const int MoveEmi=183;
	public const int MoveEmiParameter=184;
	public const int Mult=185;
	public const int MultiAssignments=186;
	public const int Multiplication=187;
	public const int N=188;
	public const int Negation=189;
	public const int Newline=190;
	public const int NewlineFilePart=191;
	public const int Not=192;
	public const int NrSign=193;
	public const int NumLitDot=194;
	public const int O=195;
	public const int Offset=196;
	public const int OnErrorProceed=197;
	public const int OnStart=198;
	public const int Operator=199;
	public const int Or=200;
	public const int P=201;
	public const int Parameter=202;
	public const int Path=203;
	public const int Period=204;
	public const int Plus=205;
	public const int Pos=206;
	public const int Prio=207;
	public const int Program=208;
	public const int ProgramSignature=209;
	public const int Ptp=210;
	public const int PtpBlendingParameter=211;
	public const int PtpRel=212;
	public const int Ptp_Spline=213;
	public const int Public=214;
	public const int Pulse=215;
	public const int Q=216;
	public const int Quote=217;
	public const int R=218;
	public const int Real=219;
	public const int Repeat=220;
	public const int Resume=221;
	public const int Return=222;
	public const int RightExpressionPart=223;
	public const int S=224;
	public const int SCirc=225;
	public const int SCircRel=226;
	public const int SLin=227;
	public const int SLinRel=228;
	public const int SPl=229;
	public const int SPlRel=230;
	public const int SPtp=231;
	public const int SPtpRel=232;
	public const int Sign=233;
	public const int Signal=234;
	public const int SignalTo=235;
	public const int SingleQuote=236;
	public const int Source=237;
	public const int Spline=238;
	public const int SplineCommands=239;
	public const int SplinePtp=240;
	public const int Src=241;
	public const int Sread=242;
	public const int Start=243;
	public const int Stop=244;
	public const int Struc=245;
	public const int StrucLitType=246;
	public const int Switch=247;
	public const int Swrite=248;
	public const int T=249;
	public const int Then=250;
	public const int TimeBlockEnd=251;
	public const int TimeBlockPart=252;
	public const int TimeBlockStart=253;
	public const int To=254;
	public const int Trigger=255;
	public const int TriggerDistance=256;
	public const int True=257;
	public const int Type=258;
	public const int U=259;
	public const int Unary=260;
	public const int Until=261;
	public const int Unused=262;
	public const int V=263;
	public const int VariableDeclaration=264;
	public const int Version=265;
	public const int W=266;
	public const int WS=267;
	public const int Wait=268;
	public const int WaitFor=269;
	public const int WaitSec=270;
	public const int When=271;
	public const int While=272;
	public const int X=273;
	public const int Y=274;
	public const int Z=275;

	public KrlLexer() 
	{
	}
    public KrlLexer(ICharStream input)
		: this(input, new RecognizerSharedState()) {
	}

	public KrlLexer(ICharStream input, RecognizerSharedState state)
		: base(input, state) {
    }

    public override string GrammarFileName { get { return "C:\\source\\_git\\krl\\Source\\BelneVel.Krl2\\Parsing\\Krl.g"; } }

    // $ANTLR start "A"
    [GrammarRule("A")]
    private void mA()
    {
    	try
    	{
    		if ( input.LA(1)==Comment||input.LA(1)==End ) 
    		{
    			input.Consume();
    		}
    		else 
    		{
    			MismatchedSetException mse = new MismatchedSetException(null,input);
    			Recover(mse);
    			throw mse;
    		}
	    }
	    finally 
	    {
	    }
	}
    // $ANTLR end "A"

    // $ANTLR start "B"
    [GrammarRule("B")]
    private void mB()
    {
    	try 
    	{
    		if ( input.LA(1)==CommentAfterBlock||input.LA(1)==EndFct ) 
    		{
    			input.Consume();
    		}
    		else 
    		{
    			MismatchedSetException mse = new MismatchedSetException(null,input);
    			Recover(mse);
    			throw mse;
    		}
       }
       finally 
       {
       }
    }
    // $ANTLR end "B"

    // $ANTLR start "C"
    [GrammarRule("C")]
    private void mC()
    {
    	try 
    	{
    		if ( input.LA(1)==Confirm||input.LA(1)==EndFor ) 
    		{
    			input.Consume();
    		}
    		else 
    		{
    			MismatchedSetException mse = new MismatchedSetException(null,input);
    			Recover(mse);
    			throw mse;
    		}
       }
       finally 
       {
       }
    }
    // $ANTLR end "C"

    // $ANTLR start "D"
    [GrammarRule("D")]
    private void mD()
    {
    	try 
    	{
    		if ( input.LA(1)==Const||input.LA(1)==EndIf ) 
    		{
    			input.Consume();
    		}
    		else 
    		{
    			MismatchedSetException mse = new MismatchedSetException(null,input);
    			Recover(mse);
    			throw mse;
    		}
       }
       finally 
       {
       }
    }
    // $ANTLR end "D"

    // $ANTLR start "E"
    [GrammarRule("E")]
    private void mE()
    {
    	try 
    	{
    		if ( input.LA(1)==ConstVelEnd||input.LA(1)==EndLoop ) 
    		{
    			input.Consume();
    		}
    		else 
    		{
    			MismatchedSetException mse = new MismatchedSetException(null,input);
    			Recover(mse);
    			throw mse;
    		}
       }
       finally 
       {
       }
    }
    // $ANTLR end "E"

    // $ANTLR start "F"
    [GrammarRule("F")]
    private void mF()
    {
    	try 
    	{
    		if ( input.LA(1)==ConstVelStart||input.LA(1)==EndSpline ) 
    		{
    			input.Consume();
    		}
    		else 
    		{
    			MismatchedSetException mse = new MismatchedSetException(null,input);
    			Recover(mse);
    			throw mse;
    		}
       }
       finally 
       {
       }
    }
    // $ANTLR end "F"

    // $ANTLR start "G"
    [GrammarRule("G")]
    private void mG()
    {
    	try 
    	{
    		if ( input.LA(1)==Continue||input.LA(1)==EndSwitch ) 
    		{
    			input.Consume();
    		}
    		else 
    		{
    			MismatchedSetException mse = new MismatchedSetException(null,input);
    			Recover(mse);
    			throw mse;
    		}
       }
       finally 
       {
       }
    }
    // $ANTLR end "G"

    // $ANTLR start "H"
    [GrammarRule("H")]
    private void mH()
    {
    	try 
    	{
    		if ( input.LA(1)==ControlElement||input.LA(1)==EndWhile ) 
    		{
    			input.Consume();
    		}
    		else 
    		{
    			MismatchedSetException mse = new MismatchedSetException(null,input);
    			Recover(mse);
    			throw mse;
    		}
       }
       finally 
       {
       }
    }
    // $ANTLR end "H"

    // $ANTLR start "I"
    [GrammarRule("I")]
    private void mI()
    {
    	try 
    	{
    		if ( input.LA(1)==Copen||input.LA(1)==Enddat ) 
    		{
    			input.Consume();
    		}
    		else 
    		{
    			MismatchedSetException mse = new MismatchedSetException(null,input);
    			Recover(mse);
    			throw mse;
    		}
       }
       finally 
       {
       }
    }
    // $ANTLR end "I"

    // $ANTLR start "J"
    [GrammarRule("J")]
    private void mJ()
    {
    	try 
    	{
    		if ( input.LA(1)==Cread||input.LA(1)==Enum ) 
    		{
    			input.Consume();
    		}
    		else 
    		{
    			MismatchedSetException mse = new MismatchedSetException(null,input);
    			Recover(mse);
    			throw mse;
    		}
       }
       finally 
       {
       }
    }
    // $ANTLR end "J"

    // $ANTLR start "K"
    [GrammarRule("K")]
    private void mK()
    {
    	try 
    	{
    		if ( input.LA(1)==Cwrite||input.LA(1)==EnumValue ) 
    		{
    			input.Consume();
    		}
    		else 
    		{
    			MismatchedSetException mse = new MismatchedSetException(null,input);
    			Recover(mse);
    			throw mse;
    		}
       }
       finally 
       {
       }
    }
    // $ANTLR end "K"

    // $ANTLR start "L"
    [GrammarRule("L")]
    private void mL()
    {
    	try 
    	{
    		if ( input.LA(1)==D||input.LA(1)==Equal ) 
    		{
    			input.Consume();
    		}
    		else 
    		{
    			MismatchedSetException mse = new MismatchedSetException(null,input);
    			Recover(mse);
    			throw mse;
    		}
       }
       finally 
       {
       }
    }
    // $ANTLR end "L"

    // $ANTLR start "M"
    [GrammarRule("M")]
    private void mM()
    {
    	try 
    	{
    		if ( input.LA(1)==Dat||input.LA(1)==EqualityOperator ) 
    		{
    			input.Consume();
    		}
    		else 
    		{
    			MismatchedSetException mse = new MismatchedSetException(null,input);
    			Recover(mse);
    			throw mse;
    		}
       }
       finally 
       {
       }
    }
    // $ANTLR end "M"

    // $ANTLR start "N"
    [GrammarRule("N")]
    private void mN()
    {
    	try 
    	{
    		if ( input.LA(1)==DataTypeCustom||input.LA(1)==EscapedQuote ) 
    		{
    			input.Consume();
    		}
    		else 
    		{
    			MismatchedSetException mse = new MismatchedSetException(null,input);
    			Recover(mse);
    			throw mse;
    		}
       }
       finally 
       {
       }
    }
    // $ANTLR end "N"

    // $ANTLR start "O"
    [GrammarRule("O")]
    private void mO()
    {
    	try 
    	{
    		if ( input.LA(1)==Decl||input.LA(1)==ExOr ) 
    		{
    			input.Consume();
    		}
    		else 
    		{
    			MismatchedSetException mse = new MismatchedSetException(null,input);
    			Recover(mse);
    			throw mse;
    		}
       }
       finally 
       {
       }
    }
    // $ANTLR end "O"

    // $ANTLR start "P"
    [GrammarRule("P")]
    private void mP()
    {
    	try 
    	{
    		if ( input.LA(1)==DeclarationEnumMember||input.LA(1)==ExclamationMark ) 
    		{
    			input.Consume();
    		}
    		else 
    		{
    			MismatchedSetException mse = new MismatchedSetException(null,input);
    			Recover(mse);
    			throw mse;
    		}
       }
       finally 
       {
       }
    }
    // $ANTLR end "P"

    // $ANTLR start "Q"
    [GrammarRule("Q")]
    private void mQ()
    {
    	try 
    	{
    		if ( input.LA(1)==DeclarationStatement||input.LA(1)==Exec ) 
    		{
    			input.Consume();
    		}
    		else 
    		{
    			MismatchedSetException mse = new MismatchedSetException(null,input);
    			Recover(mse);
    			throw mse;
    		}
       }
       finally 
       {
       }
    }
    // $ANTLR end "Q"

    // $ANTLR start "R"
    [GrammarRule("R")]
    private void mR()
    {
    	try 
    	{
    		if ( input.LA(1)==Def||input.LA(1)==Exit ) 
    		{
    			input.Consume();
    		}
    		else 
    		{
    			MismatchedSetException mse = new MismatchedSetException(null,input);
    			Recover(mse);
    			throw mse;
    		}
       }
       finally 
       {
       }
    }
    // $ANTLR end "R"

    // $ANTLR start "S"
    [GrammarRule("S")]
    private void mS()
    {
    	try 
    	{
    		if ( input.LA(1)==DefFct||input.LA(1)==Exponent ) 
    		{
    			input.Consume();
    		}
    		else 
    		{
    			MismatchedSetException mse = new MismatchedSetException(null,input);
    			Recover(mse);
    			throw mse;
    		}
       }
       finally 
       {
       }
    }
    // $ANTLR end "S"

    // $ANTLR start "T"
    [GrammarRule("T")]
    private void mT()
    {
    	try 
    	{
    		if ( input.LA(1)==Default||input.LA(1)==Expression ) 
    		{
    			input.Consume();
    		}
    		else 
    		{
    			MismatchedSetException mse = new MismatchedSetException(null,input);
    			Recover(mse);
    			throw mse;
    		}
       }
       finally 
       {
       }
    }
    // $ANTLR end "T"

    // $ANTLR start "U"
    [GrammarRule("U")]
    private void mU()
    {
    	try 
    	{
    		if ( input.LA(1)==Defdat||input.LA(1)==ExpressionGeometricSimpleAggregate ) 
    		{
    			input.Consume();
    		}
    		else 
    		{
    			MismatchedSetException mse = new MismatchedSetException(null,input);
    			Recover(mse);
    			throw mse;
    		}
       }
       finally 
       {
       }
    }
    // $ANTLR end "U"

    // $ANTLR start "V"
    [GrammarRule("V")]
    private void mV()
    {
    	try 
    	{
    		if ( input.LA(1)==Delay||input.LA(1)==ExpressionGeometricSimpleCall ) 
    		{
    			input.Consume();
    		}
    		else 
    		{
    			MismatchedSetException mse = new MismatchedSetException(null,input);
    			Recover(mse);
    			throw mse;
    		}
       }
       finally 
       {
       }
    }
    // $ANTLR end "V"

    // $ANTLR start "W"
    [GrammarRule("W")]
    private void mW()
    {
    	try 
    	{
    		if ( input.LA(1)==DigIn||input.LA(1)==ExpressionGeometricSimpleId ) 
    		{
    			input.Consume();
    		}
    		else 
    		{
    			MismatchedSetException mse = new MismatchedSetException(null,input);
    			Recover(mse);
    			throw mse;
    		}
       }
       finally 
       {
       }
    }
    // $ANTLR end "W"

    // $ANTLR start "X"
    [GrammarRule("X")]
    private void mX()
    {
    	try 
    	{
    		if ( input.LA(1)==Digit||input.LA(1)==Ext ) 
    		{
    			input.Consume();
    		}
    		else 
    		{
    			MismatchedSetException mse = new MismatchedSetException(null,input);
    			Recover(mse);
    			throw mse;
    		}
       }
       finally 
       {
       }
    }
    // $ANTLR end "X"

    // $ANTLR start "Y"
    [GrammarRule("Y")]
    private void mY()
    {
    	try 
    	{
    		if ( input.LA(1)==Div||input.LA(1)==ExtP ) 
    		{
    			input.Consume();
    		}
    		else 
    		{
    			MismatchedSetException mse = new MismatchedSetException(null,input);
    			Recover(mse);
    			throw mse;
    		}
       }
       finally 
       {
       }
    }
    // $ANTLR end "Y"

    // $ANTLR start "Z"
    [GrammarRule("Z")]
    private void mZ()
    {
    	try 
    	{
    		if ( input.LA(1)==Do||input.LA(1)==ExtParameterDefinition ) 
    		{
    			input.Consume();
    		}
    		else 
    		{
    			MismatchedSetException mse = new MismatchedSetException(null,input);
    			Recover(mse);
    			throw mse;
    		}
       }
       finally 
       {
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
    		Match(E3Axis); 
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		int alt2 = 2;
    		int LA2_0 = input.LA(1);   

    		if ( (LA2_0 == Default || LA2_0 == Expression) )      
    		{
    			alt2 = 1;
    		}
    		else if ( (LA2_0 == ConstVelStart || LA2_0 == EndSpline) )      
    		{
    			alt2 = 2;
    		}
    		else 
    		{
    			NoViableAltException nvae = new NoViableAltException("", 1, 0, input);

    			throw nvae;
    		}
    		switch (alt2) 
    		{
    		    case 1 :
    		        {
    		        	mTrue(); 
    		        }
    		        break;
    		    case 2 :
    		        {
    		        	mFalse(); 
    		        }
    		        break;
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mI(); 
    			mN(); 
    			mT(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mB(); 
    			mO(); 
    			mO(); 
    			mL(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mR(); 
    			mE(); 
    			mA(); 
    			mL(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mD(); 
    			mE(); 
    			mF(); 
    			mA(); 
    			mU(); 
    			mL(); 
    			mT(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mD(); 
    			mE(); 
    			mF(); 
    			mD(); 
    			mA(); 
    			mT(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mP(); 
    			mU(); 
    			mB(); 
    			mL(); 
    			mI(); 
    			mC(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mE(); 
    			mN(); 
    			mD(); 
    			mD(); 
    			mA(); 
    			mT(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mD(); 
    			mE(); 
    			mC(); 
    			mL(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mE(); 
    			mN(); 
    			mU(); 
    			mM(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mC(); 
    			mH(); 
    			mA(); 
    			mR(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mA(); 
    			mN(); 
    			mO(); 
    			mU(); 
    			mT(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mA(); 
    			mN(); 
    			mI(); 
    			mN(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mS(); 
    			mT(); 
    			mR(); 
    			mU(); 
    			mC(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mF(); 
    			mL(); 
    			mT(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mS(); 
    			mI(); 
    			mG(); 
    			mN(); 
    			mA(); 
    			mL(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mT(); 
    			mO(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mE(); 
    			mX(); 
    			mT(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mE(); 
    			mX(); 
    			mT(); 
    			mF(); 
    			mC(); 
    			mT(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mE(); 
    			mX(); 
    			mT(); 
    			mP(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mE(); 
    			mX(); 
    			mT(); 
    			mF(); 
    			mC(); 
    			mT(); 
    			mP(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mD(); 
    			mE(); 
    			mF(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mE(); 
    			mN(); 
    			mD(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mD(); 
    			mE(); 
    			mF(); 
    			mF(); 
    			mC(); 
    			mT(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mE(); 
    			mN(); 
    			mD(); 
    			mF(); 
    			mC(); 
    			mT(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mG(); 
    			mL(); 
    			mO(); 
    			mB(); 
    			mA(); 
    			mL(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mC(); 
    			mO(); 
    			mN(); 
    			mS(); 
    			mT(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mE(); 
    			mX(); 
    			mE(); 
    			mC(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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

    // $ANTLR start "Call_Stack"
    [GrammarRule("Call_Stack")]
    private void mCall_Stack()
    {
    	try 
    	{
    		{
    			mC(); 
    			mA(); 
    			mL(); 
    			mL(); 
    			Match('_'); 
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
    // $ANTLR end "Call_Stack"

    // $ANTLR start "E6Axis"
    [GrammarRule("E6Axis")]
    private void mE6Axis()
    {
    	try 
    	{
    		{
    			mE(); 
    			Match('6'); 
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
    		{
    			mE(); 
    			Match('3'); 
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
    		{
    			mE(); 
    			Match('6'); 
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
    		{
    			mE(); 
    			Match('3'); 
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
    		{
    			mI(); 
    			mF(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mT(); 
    			mH(); 
    			mE(); 
    			mN(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mE(); 
    			mL(); 
    			mS(); 
    			mE(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mE(); 
    			mN(); 
    			mD(); 
    			mI(); 
    			mF(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mN(); 
    			mO(); 
    			mT(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mA(); 
    			mN(); 
    			mD(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mO(); 
    			mR(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mE(); 
    			mX(); 
    			mO(); 
    			mR(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mB(); 
    			Match('_'); 
    			mN(); 
    			mO(); 
    			mT(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mB(); 
    			Match('_'); 
    			mA(); 
    			mN(); 
    			mD(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mB(); 
    			Match('_'); 
    			mO(); 
    			mR(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mB(); 
    			Match('_'); 
    			mE(); 
    			mX(); 
    			mO(); 
    			mR(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mW(); 
    			mH(); 
    			mI(); 
    			mL(); 
    			mE(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mW(); 
    			mA(); 
    			mI(); 
    			mT(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mS(); 
    			mW(); 
    			mI(); 
    			mT(); 
    			mC(); 
    			mH(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mC(); 
    			mA(); 
    			mS(); 
    			mE(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mR(); 
    			mE(); 
    			mP(); 
    			mE(); 
    			mA(); 
    			mT(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mU(); 
    			mN(); 
    			mT(); 
    			mI(); 
    			mL(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mH(); 
    			mA(); 
    			mL(); 
    			mT(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mF(); 
    			mO(); 
    			mR(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mE(); 
    			mN(); 
    			mD(); 
    			mF(); 
    			mO(); 
    			mR(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mP(); 
    			mT(); 
    			mP(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mA(); 
    			mS(); 
    			mY(); 
    			mP(); 
    			mT(); 
    			mP(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
        }
        finally 
        {
        }
    }
    // $ANTLR end "AsyPtp"

    // $ANTLR start "AsyStop"
    [GrammarRule("AsyStop")]
    private void mAsyStop()
    {
    	try 
    	{
    		int _type = AsyStop;
    		int _channel = DefaultTokenChannel;
    		{
    			mA(); 
    			mS(); 
    			mY(); 
    			mS(); 
    			mT(); 
    			mO(); 
    			mP(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
        }
        finally 
        {
        }
    }
    // $ANTLR end "AsyStop"

    // $ANTLR start "AsyCont"
    [GrammarRule("AsyCont")]
    private void mAsyCont()
    {
    	try 
    	{
    		int _type = AsyCont;
    		int _channel = DefaultTokenChannel;
    		{
    			mA(); 
    			mS(); 
    			mY(); 
    			mC(); 
    			mO(); 
    			mN(); 
    			mT(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
        }
        finally 
        {
        }
    }
    // $ANTLR end "AsyCont"

    // $ANTLR start "AsyCancel"
    [GrammarRule("AsyCancel")]
    private void mAsyCancel()
    {
    	try 
    	{
    		int _type = AsyCancel;
    		int _channel = DefaultTokenChannel;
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
    		this.state.type = _type;
    		this.state.channel = _channel;
        }
        finally 
        {
        }
    }
    // $ANTLR end "AsyCancel"

    // $ANTLR start "CPtp"
    [GrammarRule("CPtp")]
    private void mCPtp()
    {
    	try 
    	{
    		int _type = CPtp;
    		int _channel = DefaultTokenChannel;
    		{
    			mC(); 
    			Match('_'); 
    			mP(); 
    			mT(); 
    			mP(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mC(); 
    			Match('_'); 
    			mA(); 
    			mP(); 
    			mX(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mT(); 
    			mR(); 
    			mI(); 
    			mG(); 
    			mG(); 
    			mE(); 
    			mR(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mW(); 
    			mH(); 
    			mE(); 
    			mN(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mC(); 
    			mO(); 
    			mN(); 
    			mF(); 
    			mI(); 
    			mR(); 
    			mM(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mO(); 
    			mN(); 
    			Match('_'); 
    			mE(); 
    			mR(); 
    			mR(); 
    			mO(); 
    			mR(); 
    			Match('_'); 
    			mP(); 
    			mR(); 
    			mO(); 
    			mC(); 
    			mE(); 
    			mE(); 
    			mD(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mD(); 
    			mE(); 
    			mL(); 
    			mA(); 
    			mY(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mP(); 
    			mR(); 
    			mI(); 
    			mO(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mD(); 
    			mO(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mE(); 
    			mX(); 
    			mI(); 
    			mT(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mB(); 
    			mR(); 
    			mA(); 
    			mK(); 
    			mE(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mR(); 
    			mE(); 
    			mT(); 
    			mU(); 
    			mR(); 
    			mN(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mL(); 
    			mI(); 
    			mN(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mC(); 
    			mI(); 
    			mR(); 
    			mC(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mL(); 
    			mI(); 
    			mN(); 
    			Match('_'); 
    			mR(); 
    			mE(); 
    			mL(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mP(); 
    			mT(); 
    			mP(); 
    			Match('_'); 
    			mR(); 
    			mE(); 
    			mL(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mC(); 
    			mI(); 
    			mR(); 
    			mC(); 
    			Match('_'); 
    			mR(); 
    			mE(); 
    			mL(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mS(); 
    			mP(); 
    			mL(); 
    			mI(); 
    			mN(); 
    			mE(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
        }
        finally 
        {
        }
    }
    // $ANTLR end "Spline"

    // $ANTLR start "MoveEmi"
    [GrammarRule("MoveEmi")]
    private void mMoveEmi()
    {
    	try 
    	{
    		int _type = MoveEmi;
    		int _channel = DefaultTokenChannel;
    		{
    			mM(); 
    			mO(); 
    			mV(); 
    			mE(); 
    			Match('_'); 
    			mE(); 
    			mM(); 
    			mI(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
        }
        finally 
        {
        }
    }
    // $ANTLR end "MoveEmi"

    // $ANTLR start "Ptp_Spline"
    [GrammarRule("Ptp_Spline")]
    private void mPtp_Spline()
    {
    	try 
    	{
    		int _type = Ptp_Spline;
    		int _channel = DefaultTokenChannel;
    		{
    			mP(); 
    			mT(); 
    			mP(); 
    			Match('_'); 
    			mS(); 
    			mP(); 
    			mL(); 
    			mI(); 
    			mN(); 
    			mE(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mS(); 
    			mL(); 
    			mI(); 
    			mN(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mS(); 
    			mP(); 
    			mL(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mS(); 
    			mC(); 
    			mI(); 
    			mR(); 
    			mC(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mS(); 
    			mP(); 
    			mT(); 
    			mP(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mS(); 
    			mP(); 
    			mL(); 
    			Match('_'); 
    			mR(); 
    			mE(); 
    			mL(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mS(); 
    			mP(); 
    			mT(); 
    			mP(); 
    			Match('_'); 
    			mR(); 
    			mE(); 
    			mL(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mS(); 
    			mL(); 
    			mI(); 
    			mN(); 
    			Match('_'); 
    			mR(); 
    			mE(); 
    			mL(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mS(); 
    			mC(); 
    			mI(); 
    			mR(); 
    			mC(); 
    			Match('_'); 
    			mR(); 
    			mE(); 
    			mL(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mC(); 
    			Match('_'); 
    			mD(); 
    			mI(); 
    			mS(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mC(); 
    			Match('_'); 
    			mS(); 
    			mP(); 
    			mL(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mC(); 
    			Match('_'); 
    			mV(); 
    			mE(); 
    			mL(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mC(); 
    			Match('_'); 
    			mO(); 
    			mR(); 
    			mI(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
        }
        finally 
        {
        }
    }
    // $ANTLR end "COri"

    // $ANTLR start "Loop"
    [GrammarRule("Loop")]
    private void mLoop()
    {
    	try 
    	{
    		int _type = Loop;
    		int _channel = DefaultTokenChannel;
    		{
    			mL(); 
    			mO(); 
    			mO(); 
    			mP(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mE(); 
    			mN(); 
    			mD(); 
    			mL(); 
    			mO(); 
    			mO(); 
    			mP(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mG(); 
    			mO(); 
    			mT(); 
    			mO(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mR(); 
    			mE(); 
    			mS(); 
    			mU(); 
    			mM(); 
    			mE(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
        }
        finally 
        {
        }
    }
    // $ANTLR end "Resume"

    // $ANTLR start "DigIn"
    [GrammarRule("DigIn")]
    private void mDigIn()
    {
    	try 
    	{
    		int _type = DigIn;
    		int _channel = DefaultTokenChannel;
    		{
    			mD(); 
    			mI(); 
    			mG(); 
    			mI(); 
    			mN(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mI(); 
    			mM(); 
    			mP(); 
    			mO(); 
    			mR(); 
    			mT(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mC(); 
    			mH(); 
    			mA(); 
    			mN(); 
    			mN(); 
    			mE(); 
    			mL(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mC(); 
    			mO(); 
    			mP(); 
    			mE(); 
    			mN(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mC(); 
    			mR(); 
    			mE(); 
    			mA(); 
    			mD(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mC(); 
    			mW(); 
    			mR(); 
    			mI(); 
    			mT(); 
    			mE(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mC(); 
    			mC(); 
    			mL(); 
    			mO(); 
    			mS(); 
    			mE(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mP(); 
    			mU(); 
    			mL(); 
    			mS(); 
    			mE(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mS(); 
    			mW(); 
    			mR(); 
    			mI(); 
    			mT(); 
    			mE(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mS(); 
    			mR(); 
    			mE(); 
    			mA(); 
    			mD(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mC(); 
    			mA(); 
    			mS(); 
    			mT(); 
    			Match('_'); 
    			mF(); 
    			mR(); 
    			mO(); 
    			mM(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mC(); 
    			mA(); 
    			mS(); 
    			mT(); 
    			Match('_'); 
    			mT(); 
    			mO(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mS(); 
    			mT(); 
    			mO(); 
    			mP(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mS(); 
    			mT(); 
    			mA(); 
    			mR(); 
    			mT(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
        }
        finally 
        {
        }
    }
    // $ANTLR end "Start"

    // $ANTLR start "ConstVelStart"
    [GrammarRule("ConstVelStart")]
    private void mConstVelStart()
    {
    	try 
    	{
    		int _type = ConstVelStart;
    		int _channel = DefaultTokenChannel;
    		{
    			mC(); 
    			mO(); 
    			mN(); 
    			mS(); 
    			mT(); 
    			Match('_'); 
    			mV(); 
    			mE(); 
    			mL(); 
    			int cnt3 = 0;
    			while (true) 
    			{
    				int alt3 = 2;
    				int LA3_0 = input.LA(1);

    				if ( (LA3_0 == '\t' || LA3_0 == BOr) )
    				{
    					alt3 = 1;
    				}

    				if (alt3 != 1)
    				{
    					if ( cnt3 >= 1 ) break;
    					EarlyExitException eee3 = new EarlyExitException( 2, input );
    					throw eee3;
    				}
    				input.Consume();
    				cnt3++;
    			}

    			mS(); 
    			mT(); 
    			mA(); 
    			mR(); 
    			mT(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
        }
        finally 
        {
        }
    }
    // $ANTLR end "ConstVelStart"

    // $ANTLR start "ConstVelEnd"
    [GrammarRule("ConstVelEnd")]
    private void mConstVelEnd()
    {
    	try 
    	{
    		int _type = ConstVelEnd;
    		int _channel = DefaultTokenChannel;
    		{
    			mC(); 
    			mO(); 
    			mN(); 
    			mS(); 
    			mT(); 
    			Match('_'); 
    			mV(); 
    			mE(); 
    			mL(); 
    			int cnt4 = 0;
    			while (true) 
    			{
    				int alt4 = 2;
    				int LA4_0 = input.LA(1);

    				if ( (LA4_0 == '\t' || LA4_0 == BOr) )
    				{
    					alt4 = 1;
    				}

    				if (alt4 != 1)
    				{
    					if ( cnt4 >= 1 ) break;
    					EarlyExitException eee4 = new EarlyExitException( 3, input );
    					throw eee4;
    				}
    				input.Consume();
    				cnt4++;
    			}

    			mE(); 
    			mN(); 
    			mD(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
        }
        finally 
        {
        }
    }
    // $ANTLR end "ConstVelEnd"

    // $ANTLR start "TimeBlockStart"
    [GrammarRule("TimeBlockStart")]
    private void mTimeBlockStart()
    {
    	try 
    	{
    		int _type = TimeBlockStart;
    		int _channel = DefaultTokenChannel;
    		{
    			mT(); 
    			mI(); 
    			mM(); 
    			mE(); 
    			Match('_'); 
    			mB(); 
    			mL(); 
    			mO(); 
    			mC(); 
    			mK(); 
    			int cnt5 = 0;
    			while (true) 
    			{
    				int alt5 = 2;
    				int LA5_0 = input.LA(1);

    				if ( (LA5_0 == '\t' || LA5_0 == BOr) )
    				{
    					alt5 = 1;
    				}

    				if (alt5 != 1)
    				{
    					if ( cnt5 >= 1 ) break;
    					EarlyExitException eee5 = new EarlyExitException( 4, input );
    					throw eee5;
    				}
    				input.Consume();
    				cnt5++;
    			}

    			mS(); 
    			mT(); 
    			mA(); 
    			mR(); 
    			mT(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
        }
        finally 
        {
        }
    }
    // $ANTLR end "TimeBlockStart"

    // $ANTLR start "TimeBlockPart"
    [GrammarRule("TimeBlockPart")]
    private void mTimeBlockPart()
    {
    	try 
    	{
    		int _type = TimeBlockPart;
    		int _channel = DefaultTokenChannel;
    		{
    			mT(); 
    			mI(); 
    			mM(); 
    			mE(); 
    			Match('_'); 
    			mB(); 
    			mL(); 
    			mO(); 
    			mC(); 
    			mK(); 
    			int cnt6 = 0;
    			while (true) 
    			{
    				int alt6 = 2;
    				int LA6_0 = input.LA(1);

    				if ( (LA6_0 == '\t' || LA6_0 == BOr) )
    				{
    					alt6 = 1;
    				}

    				if (alt6 != 1)
    				{
    					if ( cnt6 >= 1 ) break;
    					EarlyExitException eee6 = new EarlyExitException( 5, input );
    					throw eee6;
    				}
    				input.Consume();
    				cnt6++;
    			}

    			mP(); 
    			mA(); 
    			mR(); 
    			mT(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
        }
        finally 
        {
        }
    }
    // $ANTLR end "TimeBlockPart"

    // $ANTLR start "TimeBlockEnd"
    [GrammarRule("TimeBlockEnd")]
    private void mTimeBlockEnd()
    {
    	try 
    	{
    		int _type = TimeBlockEnd;
    		int _channel = DefaultTokenChannel;
    		{
    			mT(); 
    			mI(); 
    			mM(); 
    			mE(); 
    			Match('_'); 
    			mB(); 
    			mL(); 
    			mO(); 
    			mC(); 
    			mK(); 
    			int cnt7 = 0;
    			while (true) 
    			{
    				int alt7 = 2;
    				int LA7_0 = input.LA(1);

    				if ( (LA7_0 == '\t' || LA7_0 == BOr) )
    				{
    					alt7 = 1;
    				}

    				if (alt7 != 1)
    				{
    					if ( cnt7 >= 1 ) break;
    					EarlyExitException eee7 = new EarlyExitException( 6, input );
    					throw eee7;
    				}
    				input.Consume();
    				cnt7++;
    			}

    			mE(); 
    			mN(); 
    			mD(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
        }
        finally 
        {
        }
    }
    // $ANTLR end "TimeBlockEnd"

    // $ANTLR start "OnStart"
    [GrammarRule("OnStart")]
    private void mOnStart()
    {
    	try 
    	{
    		int _type = OnStart;
    		int _channel = DefaultTokenChannel;
    		{
    			mO(); 
    			mN(); 
    			mS(); 
    			mT(); 
    			mA(); 
    			mR(); 
    			mT(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		int alt8 = 8;
    		switch (input.LA(1)) 
    		{
    		case 'C':
    		case 'c':
    			{
    			alt8 = 1;
    			}
    			break;
    		case 'F':
    		case 'f':
    			{
    			alt8 = 2;
    			}
    			break;
    		case 'P':
    		case 'p':
    			{
    			alt8 = 3;
    			}
    			break;
    		case 'A':
    		case 'a':
    			{
    			alt8 = 4;
    			}
    			break;
    		case 'E':
    		case 'e':
    			{
    			int LA8_5 = input.LA(2);

    			if ( (LA8_5 == '6') )
    			{
    				int LA8_11 = input.LA(3);

    				if ( (LA8_11 == Comment || LA8_11 == End) )
    				{
    					alt8 = 5;
    				}
    				else if ( (LA8_11 == DeclarationEnumMember || LA8_11 == ExclamationMark) )
    				{
    					alt8 = 7;
    				}
    				else 
    				{
    					NoViableAltException nvae = new NoViableAltException("", 7, 6, input);

    					throw nvae;
    				}
    			}
    			else if ( (LA8_5 == '3') )
    			{
    				int LA8_12 = input.LA(3);

    				if ( (LA8_12 == Comment || LA8_12 == End) )
    				{
    					alt8 = 6;
    				}
    				else if ( (LA8_12 == DeclarationEnumMember || LA8_12 == ExclamationMark) )
    				{
    					alt8 = 8;
    				}
    				else 
    				{
    					NoViableAltException nvae = new NoViableAltException("", 7, 7, input);

    					throw nvae;
    				}
    			}
    			else 
    			{
    				NoViableAltException nvae = new NoViableAltException("", 7, 5, input);

    				throw nvae;
    			}
    			}
    			break;
    		default:
    			{
    				NoViableAltException nvae = new NoViableAltException("", 7, 0, input);

    				throw nvae;
    			}
    		}

    		switch (alt8) 
    		{
    		    case 1 :
    		        {
    		        	mCall_Stack(); 
    		        }
    		        break;
    		    case 2 :
    		        {
    		        	mFrame(); 
    		        }
    		        break;
    		    case 3 :
    		        {
    		        	mPos(); 
    		        }
    		        break;
    		    case 4 :
    		        {
    		        	mAxis(); 
    		        }
    		        break;
    		    case 5 :
    		        {
    		        	mE6Axis(); 
    		        }
    		        break;
    		    case 6 :
    		        {
    		        	mE3Axis(); 
    		        }
    		        break;
    		    case 7 :
    		        {
    		        	mE6Pos(); 
    		        }
    		        break;
    		    case 8 :
    		        {
    		        	mE3Pos(); 
    		        }
    		        break;
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			Match('"'); 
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
    		{
    			Match(Brake); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			Match(C); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			Match(Extfct); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			Match(F); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			Match(E); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			Match(E3Pos); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			Match(CircRel); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			Match(CDis); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			Match(CPtp); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			Match(Char); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			Match(CApx); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			Match(CVel); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			Match(COri); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
        }
        finally 
        {
        }
    }
    // $ANTLR end "Comma"

    // $ANTLR start "EqualityOperator"
    [GrammarRule("EqualityOperator")]
    private void mEqualityOperator()
    {
    	try 
    	{
    		int _type = EqualityOperator;
    		int _channel = DefaultTokenChannel;
    		int alt9 = 6;
    		switch (input.LA(1)) 
    		{
    		case '=':
    			{
    			alt9 = 1;
    			}
    			break;
    		case '<':
    			{
    			int LA9_2 = input.LA(2);

    			if ( (LA9_2 == CircRel) )
    			{
    				alt9 = 6;
    			}
    			else if ( (LA9_2 == Colon) )
    			{
    				alt9 = 2;
    			}
    			else 
    			{
    				alt9 = 3;
    			}
    			}
    			break;
    		case '>':
    			{
    			int LA9_3 = input.LA(2);

    			if ( (LA9_3 == CircRel) )
    			{
    				alt9 = 5;
    			}
    			else 
    			{
    				alt9 = 4;
    			}
    			}
    			break;
    		default:
    			{
    				NoViableAltException nvae = new NoViableAltException("", 8, 0, input);

    				throw nvae;
    			}
    		}

    		switch (alt9) 
    		{
    		    case 1 :
    		        {
    		        	Match("=="); 
    		        }
    		        break;
    		    case 2 :
    		        {
    		        	Match("<>"); 
    		        }
    		        break;
    		    case 3 :
    		        {
    		        	Match(CircHelpPoint); 
    		        }
    		        break;
    		    case 4 :
    		        {
    		        	Match(Colon); 
    		        }
    		        break;
    		    case 5 :
    		        {
    		        	Match(">="); 
    		        }
    		        break;
    		    case 6 :
    		        {
    		        	Match("<="); 
    		        }
    		        break;
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
        }
        finally 
        {
        }
    }
    // $ANTLR end "EqualityOperator"

    // $ANTLR start "NrSign"
    [GrammarRule("NrSign")]
    private void mNrSign()
    {
    	try 
    	{
    		int _type = NrSign;
    		int _channel = DefaultTokenChannel;
    		{
    			Match(BracketCurlyRight); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			int alt10 = 2;
    			try 
    			{
    				try 
    				{
    					int LA10_0 = input.LA(1);

    					if ( (LA10_0 == CDis || LA10_0 == CPtp) )
    					{
    						alt10 = 1;
    					}
    				}
    				finally 
    				{
    				}
    				switch (alt10) 
    				{
    				    case 1 :
    				        {
    				        	input.Consume();
    				        }
    				        break;
    				}
    			}
    			finally 
    			{
    			}
    			mSingleQuote(); 
    			mH(); 
    			mHexNumber(); 
    			mSingleQuote(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			int alt11 = 2;
    			try 
    			{
    				try 
    				{
    					int LA11_0 = input.LA(1);

    					if ( (LA11_0 == CDis || LA11_0 == CPtp) )
    					{
    						alt11 = 1;
    					}
    				}
    				finally 
    				{
    				}
    				switch (alt11) 
    				{
    				    case 1 :
    				        {
    				        	input.Consume();
    				        }
    				        break;
    				}
    			}
    			finally 
    			{
    			}
    			mSingleQuote(); 
    			mB(); 
    			int cnt12 = 0;
    			while (true) 
    			{
    				int alt12 = 2;
    				int LA12_0 = input.LA(1);

    				if ( ((LA12_0 >= CallParameter && LA12_0 <= CallStmt)) )
    				{
    					alt12 = 1;
    				}

    				if (alt12 != 1)
    				{
    					if ( cnt12 >= 1 ) break;
    					EarlyExitException eee12 = new EarlyExitException( 11, input );
    					throw eee12;
    				}
    				input.Consume();
    				cnt12++;
    			}

    			mSingleQuote(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		if ( (input.LA(1) >= CallParameter && input.LA(1) <= ChannelVariable) ) 
    		{
    			input.Consume();
    		}
    		else 
    		{
    			MismatchedSetException mse = new MismatchedSetException(null,input);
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
    		{
    			Match(CSpl); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			int cnt13 = 0;
    			while (true) 
    			{
    				int alt13 = 2;
    				int LA13_0 = input.LA(1);

    				if ( ((LA13_0 >= CallParameter && LA13_0 <= ChannelVariable)) )
    				{
    					alt13 = 1;
    				}

    				if (alt13 != 1)
    				{
    					if ( cnt13 >= 1 ) break;
    					EarlyExitException eee13 = new EarlyExitException( 12, input );
    					throw eee13;
    				}
    				input.Consume();
    				cnt13++;
    			}
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			Match("'\"'"); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mQuote(); 
    			int cnt14 = 0;
    			while (true) 
    			{
    				int alt14 = 3;
    				int LA14_0 = input.LA(1);

    				if ( (LA14_0 == BracketSquareRight) )
    				{
    					int LA14_1 = input.LA(2);

    					if ( (LA14_1 == BracketCurlyLeft) )
    					{
    						if ( input.LA(3) == BracketSquareRight )
    						{
    							alt14 = 1;
    						}
    						else 
    						{
    							alt14 = 2;
    						}
    					}
    					else if ( ((LA14_1 >= '\u0000' && LA14_1 <= Bool) || (LA14_1 >= BracketCurlyRight && LA14_1 <= '\uFFFF')) )
    					{
    						alt14 = 2;
    					}
    				}
    				else if ( ((LA14_0 >= '\u0000' && LA14_0 <= Bool) || (LA14_0 >= BracketCurlyRight && LA14_0 <= BracketSquareLeft) || (LA14_0 >= Brake && LA14_0 <= '\uFFFF')) )
    				{
    					alt14 = 2;
    				}

    				if (alt14 == 1)
    				{
    					mEscapedQuote(); 
    				}
    				else if (alt14 == 2)
    				{
    					input.Consume();
    				}
    				else 
    				{
    					if ( cnt14 >= 1 ) break;
    					EarlyExitException eee14 = new EarlyExitException( 13, input );
    					throw eee14;
    				}
    				cnt14++;
    			}

    			mQuote(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		int alt20 = 3;
    		alt20 = dfa17.Predict(input);
    		switch ( alt20 ) 
    		{
    		    case 1 :
    		        {
    		        	mNumLitDot(); 
    		        	int alt15 = 2;
    		        	try 
    		        	{
    		        		try 
    		        		{
    		        			int LA15_0 = input.LA(1);

    		        			if ( ((LA15_0 >= CallParameter && LA15_0 <= ChannelVariable)) )
    		        			{
    		        				alt15 = 1;
    		        			}
    		        		}
    		        		finally 
    		        		{
    		        		}
    		        		switch (alt15) 
    		        		{
    		        		    case 1 :
    		        		        {
    		        		        	mLiteralNumber(); 
    		        		        }
    		        		        break;
    		        		}
    		        	}
    		        	finally 
    		        	{
    		        	}

    		        	int alt16 = 2;
    		        	try 
    		        	{
    		        		try 
    		        		{
    		        			int LA16_0 = input.LA(1);

    		        			if ( (LA16_0 == ConstVelEnd) )
    		        			{
    		        				alt16 = 1;
    		        			}
    		        		}
    		        		finally 
    		        		{
    		        		}
    		        		switch (alt16) 
    		        		{
    		        		    case 1 :
    		        		        {
    		        		        	mExponent(); 
    		        		        }
    		        		        break;
    		        		}
    		        	}
    		        	finally 
    		        	{
    		        	}
    		        }
    		        break;
    		    case 2 :
    		        {
    		        	mPeriod(); 
    		        	mLiteralNumber(); 
    		        	int alt17 = 2;
    		        	try 
    		        	{
    		        		try 
    		        		{
    		        			int LA17_0 = input.LA(1);

    		        			if ( (LA17_0 == ConstVelEnd) )
    		        			{
    		        				alt17 = 1;
    		        			}
    		        		}
    		        		finally 
    		        		{
    		        		}
    		        		switch (alt17) 
    		        		{
    		        		    case 1 :
    		        		        {
    		        		        	mExponent(); 
    		        		        }
    		        		        break;
    		        		}
    		        	}
    		        	finally 
    		        	{
    		        	}
    		        }
    		        break;
    		    case 3 :
    		        {
    		        	mLiteralNumber(); 
    		        	mExponent(); 
    		        }
    		        break;
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mNumLitDot(); 
    			mNumLitDot(); 
    			mLiteralNumber(); 
    			int alt18 = 2;
    			try 
    			{
    				try 
    				{
    					int LA18_0 = input.LA(1);

    					if ( (LA18_0 == E6Pos) )
    					{
    						alt18 = 1;
    					}
    				}
    				finally 
    				{
    				}
    				switch (alt18) 
    				{
    				    case 1 :
    				        {
    				        	Match(E6Pos); 
    				        	mLiteralNumber(); 
    				        }
    				        break;
    				}
    			}
    			finally 
    			{
    			}
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			Match(ConstVelEnd); 
    			int alt19 = 2;
    			try 
    			{
    				try 
    				{
    					int LA19_0 = input.LA(1);

    					if ( (LA19_0 == CDis || LA19_0 == CPtp) )
    					{
    						alt19 = 1;
    					}
    				}
    				finally 
    				{
    				}
    				switch (alt19) 
    				{
    				    case 1 :
    				        {
    				        	input.Consume();
    				        }
    				        break;
    				}
    			}
    			finally 
    			{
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
    		if ( (input.LA(1) >= Comment && input.LA(1) <= ConstVelStart) || (input.LA(1) >= End && input.LA(1) <= EndSpline) ) 
    		{
    			input.Consume();
    		}
    		else 
    		{
    			MismatchedSetException mse = new MismatchedSetException(null,input);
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
    		{
    			int cnt22 = 0;
    			while (true) 
    			{
    				int alt22 = 2;
    				int LA22_0 = input.LA(1);

    				if ( ((LA22_0 >= CallParameter && LA22_0 <= ChannelVariable) || (LA22_0 >= Comment && LA22_0 <= ConstVelStart) || (LA22_0 >= End && LA22_0 <= EndSpline)) )
    				{
    					alt22 = 1;
    				}

    				if (alt22 != 1)
    				{
    					if ( cnt22 >= 1 ) break;
    					EarlyExitException eee22 = new EarlyExitException( 20, input );
    					throw eee22;
    				}
    				input.Consume();
    				cnt22++;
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
    		int _type = Id;
    		int _channel = DefaultTokenChannel;
    		{
    			if ( input.LA(1)==BracketLeft || (input.LA(1) >= Comment && input.LA(1) <= Do) || input.LA(1)==E6Pos || (input.LA(1) >= End && input.LA(1) <= ExtParameterDefinition) ) 
    			{
    				input.Consume();
    			}
    			else 
    			{
    				MismatchedSetException mse = new MismatchedSetException(null,input);
    				Recover(mse);
    				throw mse;
    			}
    			try 
    			{
    				while (true) 
    				{
    					int alt23 = 2;
    					int LA23_0 = input.LA(1);

    					if ( (LA23_0 == BracketLeft || (LA23_0 >= CallParameter && LA23_0 <= ChannelVariable) || (LA23_0 >= Comment && LA23_0 <= Do) || LA23_0 == E6Pos || (LA23_0 >= End && LA23_0 <= ExtParameterDefinition)) )
    					{
    						alt23 = 1;
    					}

    					if (alt23 != 1) break;
    					input.Consume();
    				}
    			}
    			finally 
    			{
    			}
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			if ( input.LA(1)=='\t'||input.LA(1)==BOr ) 
    			{
    				input.Consume();
    			}
    			else 
    			{
    				MismatchedSetException mse = new MismatchedSetException(null,input);
    				Recover(mse);
    				throw mse;
    			}
    		_channel = TokenChannels.Hidden;
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		int alt27 = 3;
    		alt27 = dfa25.Predict(input);
    		switch ( alt27 ) 
    		{
    		    case 1 :
    		        {
    		        	int alt24 = 2;
    		        	try 
    		        	{
    		        		try 
    		        		{
    		        			int LA24_0 = input.LA(1);

    		        			if ( (LA24_0 == Circ) )
    		        			{
    		        				alt24 = 1;
    		        			}
    		        		}
    		        		finally 
    		        		{
    		        		}
    		        		switch (alt24) 
    		        		{
    		        		    case 1 :
    		        		        {
    		        		        	mComment(); 
    		        		        }
    		        		        break;
    		        		}
    		        	}
    		        	finally 
    		        	{
    		        	}

    		        	{
    		        		Match('\n'); 
    		        	}
    		        }
    		        break;
    		    case 2 :
    		        {
    		        	int alt25 = 2;
    		        	try 
    		        	{
    		        		try 
    		        		{
    		        			int LA25_0 = input.LA(1);

    		        			if ( (LA25_0 == Circ) )
    		        			{
    		        				alt25 = 1;
    		        			}
    		        		}
    		        		finally 
    		        		{
    		        		}
    		        		switch (alt25) 
    		        		{
    		        		    case 1 :
    		        		        {
    		        		        	mComment(); 
    		        		        }
    		        		        break;
    		        		}
    		        	}
    		        	finally 
    		        	{
    		        	}

    		        	{
    		        		Match(AnoutOff); 
    		        	}
    		        }
    		        break;
    		    case 3 :
    		        {
    		        	int alt26 = 2;
    		        	try 
    		        	{
    		        		try 
    		        		{
    		        			int LA26_0 = input.LA(1);

    		        			if ( (LA26_0 == Circ) )
    		        			{
    		        				alt26 = 1;
    		        			}
    		        		}
    		        		finally 
    		        		{
    		        		}
    		        		switch (alt26) 
    		        		{
    		        		    case 1 :
    		        		        {
    		        		        	mComment(); 
    		        		        }
    		        		        break;
    		        		}
    		        	}
    		        	finally 
    		        	{
    		        	}

    		        	{
    		        		Match(AnoutOff); 
    		        		Match('\n'); 
    		        	}
    		        }
    		        break;
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			Match(BracketSquareLeft); 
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
    		{
    			mFileAttribPrefix(); 
    			Match("PARAM"); 
    			mFileAttribParamEntry(); 
    			mEqual(); 
    			mFileAttribParamEntry(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		try 
    		{
    			while (true) 
    			{
    				int alt28 = 2;
    				int LA28_0 = input.LA(1);

    				if ( ((LA28_0 >= '\u0000' && LA28_0 <= '\t') || (LA28_0 >= AninOff && LA28_0 <= AninOn) || (LA28_0 >= AnoutOn && LA28_0 <= Char) || LA28_0 == CircHelpPoint || (LA28_0 >= Colon && LA28_0 <= '\uFFFF')) )
    				{
    					alt28 = 1;
    				}

    				if (alt28 != 1) break;
    				input.Consume();
    			}
    		}
    		finally 
    		{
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
    		{
    			mFileAttribPrefix(); 
    			Match("REL"); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mFileAttribPrefix(); 
    			mA(); 
    			mC(); 
    			mC(); 
    			mE(); 
    			mS(); 
    			mS(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mFileAttribPrefix(); 
    			Match("COMMENT"); 
    			try 
    			{
    				while (true) 
    				{
    					int alt29 = 2;
    					int LA29_0 = input.LA(1);

    					if ( ((LA29_0 >= '\u0000' && LA29_0 <= '\t') || (LA29_0 >= AninOff && LA29_0 <= AninOn) || (LA29_0 >= AnoutOn && LA29_0 <= '\uFFFF')) )
    					{
    						alt29 = 1;
    					}

    					if (alt29 != 1) break;
    					input.Consume();
    				}
    			}
    			finally 
    			{
    			}
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			mFileAttribPrefix(); 
    			mU(); 
    			mS(); 
    			mE(); 
    			mR(); 
    			mAnyString(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		{
    			Match(Circ); 
    			mAnyString(); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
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
    		try 
    		{
    			while (true) 
    			{
    				int alt30 = 2;
    				int LA30_0 = input.LA(1);

    				if ( ((LA30_0 >= '\u0000' && LA30_0 <= '\t') || (LA30_0 >= AninOff && LA30_0 <= AninOn) || (LA30_0 >= AnoutOn && LA30_0 <= '\uFFFF')) )
    				{
    					alt30 = 1;
    				}

    				if (alt30 != 1) break;
    				input.Consume();
    			}
    		}
    		finally 
    		{
    		}
    	}
    	finally 
    	{
    	}
    }
    // $ANTLR end "AnyString"

    // $ANTLR start "ExclamationMark"
    [GrammarRule("ExclamationMark")]
    private void mExclamationMark()
    {
    	try 
    	{
    		int _type = ExclamationMark;
    		int _channel = DefaultTokenChannel;
    		{
    			Match(Bool); 
    		}
    		this.state.type = _type;
    		this.state.channel = _channel;
        }
        finally 
        {
        }
    }
    // $ANTLR end "ExclamationMark"

    public override void mTokens()
    {
        int alt31 = 150;
        try 
        {
            alt31 = dfa29.Predict(input);
        }
        catch (NoViableAltException) 
        {
            throw;
        }

        switch (alt31) 
        {
        	case 1 :
        	    {
        	    	mUnused(); 
        	    }
        	    break;
        	case 2 :
        	    {
        	    	mLiteralBool(); 
        	    }
        	    break;
        	case 3 :
        	    {
        	    	mInt(); 
        	    }
        	    break;
        	case 4 :
        	    {
        	    	mBool(); 
        	    }
        	    break;
        	case 5 :
        	    {
        	    	mReal(); 
        	    }
        	    break;
        	case 6 :
        	    {
        	    	mDefault(); 
        	    }
        	    break;
        	case 7 :
        	    {
        	    	mDefdat(); 
        	    }
        	    break;
        	case 8 :
        	    {
        	    	mPublic(); 
        	    }
        	    break;
        	case 9 :
        	    {
        	    	mEnddat(); 
        	    }
        	    break;
        	case 10 :
        	    {
        	    	mDecl(); 
        	    }
        	    break;
        	case 11 :
        	    {
        	    	mEnum(); 
        	    }
        	    break;
        	case 12 :
        	    {
        	    	mChar(); 
        	    }
        	    break;
        	case 13 :
        	    {
        	    	mAnOut(); 
        	    }
        	    break;
        	case 14 :
        	    {
        	    	mAnIn(); 
        	    }
        	    break;
        	case 15 :
        	    {
        	    	mStruc(); 
        	    }
        	    break;
        	case 16 :
        	    {
        	    	mFlt(); 
        	    }
        	    break;
        	case 17 :
        	    {
        	    	mSignal(); 
        	    }
        	    break;
        	case 18 :
        	    {
        	    	mTo(); 
        	    }
        	    break;
        	case 19 :
        	    {
        	    	mExt(); 
        	    }
        	    break;
        	case 20 :
        	    {
        	    	mExtfct(); 
        	    }
        	    break;
        	case 21 :
        	    {
        	    	mExtP(); 
        	    }
        	    break;
        	case 22 :
        	    {
        	    	mExtfctP(); 
        	    }
        	    break;
        	case 23 :
        	    {
        	    	mDef(); 
        	    }
        	    break;
        	case 24 :
        	    {
        	    	mEnd(); 
        	    }
        	    break;
        	case 25 :
        	    {
        	    	mDefFct(); 
        	    }
        	    break;
        	case 26 :
        	    {
        	    	mEndFct(); 
        	    }
        	    break;
        	case 27 :
        	    {
        	    	mGlobal(); 
        	    }
        	    break;
        	case 28 :
        	    {
        	    	mConst(); 
        	    }
        	    break;
        	case 29 :
        	    {
        	    	mExec(); 
        	    }
        	    break;
        	case 30 :
        	    {
        	    	mIf(); 
        	    }
        	    break;
        	case 31 :
        	    {
        	    	mThen(); 
        	    }
        	    break;
        	case 32 :
        	    {
        	    	mElse(); 
        	    }
        	    break;
        	case 33 :
        	    {
        	    	mEndIf(); 
        	    }
        	    break;
        	case 34 :
        	    {
        	    	mNot(); 
        	    }
        	    break;
        	case 35 :
        	    {
        	    	mAnd(); 
        	    }
        	    break;
        	case 36 :
        	    {
        	    	mOr(); 
        	    }
        	    break;
        	case 37 :
        	    {
        	    	mExOr(); 
        	    }
        	    break;
        	case 38 :
        	    {
        	    	mBNot(); 
        	    }
        	    break;
        	case 39 :
        	    {
        	    	mBAnd(); 
        	    }
        	    break;
        	case 40 :
        	    {
        	    	mBOr(); 
        	    }
        	    break;
        	case 41 :
        	    {
        	    	mBExOr(); 
        	    }
        	    break;
        	case 42 :
        	    {
        	    	mWhile(); 
        	    }
        	    break;
        	case 43 :
        	    {
        	    	mEndWhile(); 
        	    }
        	    break;
        	case 44 :
        	    {
        	    	mWait(); 
        	    }
        	    break;
        	case 45 :
        	    {
        	    	mSwitch(); 
        	    }
        	    break;
        	case 46 :
        	    {
        	    	mCase(); 
        	    }
        	    break;
        	case 47 :
        	    {
        	    	mEndSwitch(); 
        	    }
        	    break;
        	case 48 :
        	    {
        	    	mRepeat(); 
        	    }
        	    break;
        	case 49 :
        	    {
        	    	mUntil(); 
        	    }
        	    break;
        	case 50 :
        	    {
        	    	mHalt(); 
        	    }
        	    break;
        	case 51 :
        	    {
        	    	mFor(); 
        	    }
        	    break;
        	case 52 :
        	    {
        	    	mEndFor(); 
        	    }
        	    break;
        	case 53 :
        	    {
        	    	mPtp(); 
        	    }
        	    break;
        	case 54 :
        	    {
        	    	mAsyPtp(); 
        	    }
        	    break;
        	case 55 :
        	    {
        	    	mAsyStop(); 
        	    }
        	    break;
        	case 56 :
        	    {
        	    	mAsyCont(); 
        	    }
        	    break;
        	case 57 :
        	    {
        	    	mAsyCancel(); 
        	    }
        	    break;
        	case 58 :
        	    {
        	    	mCPtp(); 
        	    }
        	    break;
        	case 59 :
        	    {
        	    	mCApx(); 
        	    }
        	    break;
        	case 60 :
        	    {
        	    	mTrigger(); 
        	    }
        	    break;
        	case 61 :
        	    {
        	    	mWhen(); 
        	    }
        	    break;
        	case 62 :
        	    {
        	    	mContinue(); 
        	    }
        	    break;
        	case 63 :
        	    {
        	    	mConfirm(); 
        	    }
        	    break;
        	case 64 :
        	    {
        	    	mOnErrorProceed(); 
        	    }
        	    break;
        	case 65 :
        	    {
        	    	mDelay(); 
        	    }
        	    break;
        	case 66 :
        	    {
        	    	mPrio(); 
        	    }
        	    break;
        	case 67 :
        	    {
        	    	mDo(); 
        	    }
        	    break;
        	case 68 :
        	    {
        	    	mExit(); 
        	    }
        	    break;
        	case 69 :
        	    {
        	    	mInterrupt(); 
        	    }
        	    break;
        	case 70 :
        	    {
        	    	mBrake(); 
        	    }
        	    break;
        	case 71 :
        	    {
        	    	mReturn(); 
        	    }
        	    break;
        	case 72 :
        	    {
        	    	mLin(); 
        	    }
        	    break;
        	case 73 :
        	    {
        	    	mCirc(); 
        	    }
        	    break;
        	case 74 :
        	    {
        	    	mLinRel(); 
        	    }
        	    break;
        	case 75 :
        	    {
        	    	mPtpRel(); 
        	    }
        	    break;
        	case 76 :
        	    {
        	    	mCircRel(); 
        	    }
        	    break;
        	case 77 :
        	    {
        	    	mSpline(); 
        	    }
        	    break;
        	case 78 :
        	    {
        	    	mMoveEmi(); 
        	    }
        	    break;
        	case 79 :
        	    {
        	    	mPtp_Spline(); 
        	    }
        	    break;
        	case 80 :
        	    {
        	    	mEndSpline(); 
        	    }
        	    break;
        	case 81 :
        	    {
        	    	mSLin(); 
        	    }
        	    break;
        	case 82 :
        	    {
        	    	mSPl(); 
        	    }
        	    break;
        	case 83 :
        	    {
        	    	mSCirc(); 
        	    }
        	    break;
        	case 84 :
        	    {
        	    	mSPtp(); 
        	    }
        	    break;
        	case 85 :
        	    {
        	    	mSPlRel(); 
        	    }
        	    break;
        	case 86 :
        	    {
        	    	mSPtpRel(); 
        	    }
        	    break;
        	case 87 :
        	    {
        	    	mSLinRel(); 
        	    }
        	    break;
        	case 88 :
        	    {
        	    	mSCircRel(); 
        	    }
        	    break;
        	case 89 :
        	    {
        	    	mCDis(); 
        	    }
        	    break;
        	case 90 :
        	    {
        	    	mCSpl(); 
        	    }
        	    break;
        	case 91 :
        	    {
        	    	mCVel(); 
        	    }
        	    break;
        	case 92 :
        	    {
        	    	mCOri(); 
        	    }
        	    break;
        	case 93 :
        	    {
        	    	mLoop(); 
        	    }
        	    break;
        	case 94 :
        	    {
        	    	mEndLoop(); 
        	    }
        	    break;
        	case 95 :
        	    {
        	    	mGoto(); 
        	    }
        	    break;
        	case 96 :
        	    {
        	    	mResume(); 
        	    }
        	    break;
        	case 97 :
        	    {
        	    	mDigIn(); 
        	    }
        	    break;
        	case 98 :
        	    {
        	    	mImport(); 
        	    }
        	    break;
        	case 99 :
        	    {
        	    	mChannel(); 
        	    }
        	    break;
        	case 100 :
        	    {
        	    	mCopen(); 
        	    }
        	    break;
        	case 101 :
        	    {
        	    	mCread(); 
        	    }
        	    break;
        	case 102 :
        	    {
        	    	mCwrite(); 
        	    }
        	    break;
        	case 103 :
        	    {
        	    	mCclose(); 
        	    }
        	    break;
        	case 104 :
        	    {
        	    	mPulse(); 
        	    }
        	    break;
        	case 105 :
        	    {
        	    	mSwrite(); 
        	    }
        	    break;
        	case 106 :
        	    {
        	    	mSread(); 
        	    }
        	    break;
        	case 107 :
        	    {
        	    	mCast_From(); 
        	    }
        	    break;
        	case 108 :
        	    {
        	    	mCast_To(); 
        	    }
        	    break;
        	case 109 :
        	    {
        	    	mStop(); 
        	    }
        	    break;
        	case 110 :
        	    {
        	    	mStart(); 
        	    }
        	    break;
        	case 111 :
        	    {
        	    	mConstVelStart(); 
        	    }
        	    break;
        	case 112 :
        	    {
        	    	mConstVelEnd(); 
        	    }
        	    break;
        	case 113 :
        	    {
        	    	mTimeBlockStart(); 
        	    }
        	    break;
        	case 114 :
        	    {
        	    	mTimeBlockPart(); 
        	    }
        	    break;
        	case 115 :
        	    {
        	    	mTimeBlockEnd(); 
        	    }
        	    break;
        	case 116 :
        	    {
        	    	mOnStart(); 
        	    }
        	    break;
        	case 117 :
        	    {
        	    	mInternalStrucs(); 
        	    }
        	    break;
        	case 118 :
        	    {
        	    	mBracketLeft(); 
        	    }
        	    break;
        	case 119 :
        	    {
        	    	mBracketRight(); 
        	    }
        	    break;
        	case 120 :
        	    {
        	    	mBracketCurlyLeft(); 
        	    }
        	    break;
        	case 121 :
        	    {
        	    	mBracketCurlyRight(); 
        	    }
        	    break;
        	case 122 :
        	    {
        	    	mBracketSquareLeft(); 
        	    }
        	    break;
        	case 123 :
        	    {
        	    	mBracketSquareRight(); 
        	    }
        	    break;
        	case 124 :
        	    {
        	    	mEqual(); 
        	    }
        	    break;
        	case 125 :
        	    {
        	    	mPlus(); 
        	    }
        	    break;
        	case 126 :
        	    {
        	    	mMinus(); 
        	    }
        	    break;
        	case 127 :
        	    {
        	    	mColon(); 
        	    }
        	    break;
        	case 128 :
        	    {
        	    	mMult(); 
        	    }
        	    break;
        	case 129 :
        	    {
        	    	mDiv(); 
        	    }
        	    break;
        	case 130 :
        	    {
        	    	mComma(); 
        	    }
        	    break;
        	case 131 :
        	    {
        	    	mEqualityOperator(); 
        	    }
        	    break;
        	case 132 :
        	    {
        	    	mNrSign(); 
        	    }
        	    break;
        	case 133 :
        	    {
        	    	mLiteralHex(); 
        	    }
        	    break;
        	case 134 :
        	    {
        	    	mLiteralBin(); 
        	    }
        	    break;
        	case 135 :
        	    {
        	    	mPeriod(); 
        	    }
        	    break;
        	case 136 :
        	    {
        	    	mLiteralNumber(); 
        	    }
        	    break;
        	case 137 :
        	    {
        	    	mEscapedQuote(); 
        	    }
        	    break;
        	case 138 :
        	    {
        	    	mLiteralString(); 
        	    }
        	    break;
        	case 139 :
        	    {
        	    	mLiteralReal(); 
        	    }
        	    break;
        	case 140 :
        	    {
        	    	mVersion(); 
        	    }
        	    break;
        	case 141 :
        	    {
        	    	mId(); 
        	    }
        	    break;
        	case 142 :
        	    {
        	    	mWS(); 
        	    }
        	    break;
        	case 143 :
        	    {
        	    	mNewline(); 
        	    }
        	    break;
        	case 144 :
        	    {
        	    	mFileAttribParam(); 
        	    }
        	    break;
        	case 145 :
        	    {
        	    	mFileAttribRel(); 
        	    }
        	    break;
        	case 146 :
        	    {
        	    	mFileAttribAccess(); 
        	    }
        	    break;
        	case 147 :
        	    {
        	    	mFileAttribComment(); 
        	    }
        	    break;
        	case 148 :
        	    {
        	    	mFileAttribUser(); 
        	    }
        	    break;
        	case 149 :
        	    {
        	    	mComment(); 
        	    }
        	    break;
        	case 150 :
        	    {
        	    	mExclamationMark(); 
        	    }
        	    break;
        }
    }

#region DFA

    private DFA17 dfa17;
    private DFA25 dfa25;
    private DFA29 dfa29;
    protected override void InitDFAs() 
    {
        base.InitDFAs();
        dfa17 = new DFA17(this);
    	dfa25 = new DFA25(this, SpecialStateTransition25);
    	dfa29 = new DFA29(this, SpecialStateTransition29);
    }

    private partial class DFA17 : DFA
    {
        private const string DFA17_eotS =
            "\x05\uffff";
        private const string DFA17_eofS =
            "\x05\uffff";
        private const string DFA17_minS =
            "";
        private const string DFA17_maxS =
            "";
        private const string DFA17_acceptS =
            "";
        private const string DFA17_specialS =
            "\x05\uffff}>";
        private static readonly string[] DFA17_transitionS = new string[]
            {
                "",
                "",
                "",
                "",
                ""
            };
    
        private static readonly short[] DFA17_eot = DFA.UnpackEncodedString(DFA17_eotS);
        private static readonly short[] DFA17_eof = DFA.UnpackEncodedString(DFA17_eofS);
        private static readonly char[] DFA17_min = DFA.UnpackEncodedStringToUnsignedChars(DFA17_minS);
        private static readonly char[] DFA17_max = DFA.UnpackEncodedStringToUnsignedChars(DFA17_maxS);
        private static readonly short[] DFA17_accept = DFA.UnpackEncodedString(DFA17_acceptS);
        private static readonly short[] DFA17_special = DFA.UnpackEncodedString(DFA17_specialS);
        private static readonly short[][] DFA17_transition;
    
        static DFA17()
        {
            int numStates = DFA17_transitionS.Length;
            DFA17_transition = new short[numStates][];
            for (int i=0;i < numStates;i++)
            {
                DFA17_transition[i] = DFA.UnpackEncodedString(DFA17_transitionS[i]);
            }
        }
    
        public DFA17( BaseRecognizer recognizer )
        {
            this.recognizer = recognizer;
            this.decisionNumber = 17;
            this.eot = DFA17_eot;
            this.eof = DFA17_eof;
            this.min = DFA17_min;
            this.max = DFA17_max;
            this.accept = DFA17_accept;
            this.special = DFA17_special;
            this.transition = DFA17_transition;
        }

        override public string Description
        {
            get { return "482:1: LiteralReal : ( NumLitDot ( LiteralNumber )? ( Exponent )? | Period LiteralNumber ( Exponent )? | LiteralNumber Exponent );"; }
        }
         
        public override void Error(NoViableAltException nvae)
        {
        }
    }

    private partial class DFA25 : DFA
    {
        private const string DFA25_eotS =
            "\a\uffff";
        private const string DFA25_eofS =
            "\a\uffff";
        private const string DFA25_minS =
            "";
        private const string DFA25_maxS =
            "";
        private const string DFA25_acceptS =
            "";
        private const string DFA25_specialS =
            "";
        private static readonly string[] DFA25_transitionS = new string[]
            {
                "",
                "",
                "",
                "\u0001\u0005",
                "",
                "",
                ""
            };

        private static readonly short[] DFA25_eot = DFA.UnpackEncodedString(DFA25_eotS);
        private static readonly short[] DFA25_eof = DFA.UnpackEncodedString(DFA25_eofS);
        private static readonly char[] DFA25_min = DFA.UnpackEncodedStringToUnsignedChars(DFA25_minS);
        private static readonly char[] DFA25_max = DFA.UnpackEncodedStringToUnsignedChars(DFA25_maxS);
        private static readonly short[] DFA25_accept = DFA.UnpackEncodedString(DFA25_acceptS);
        private static readonly short[] DFA25_special = DFA.UnpackEncodedString(DFA25_specialS);
        private static readonly short[][] DFA25_transition;

        static DFA25()
        {
            int numStates = DFA25_transitionS.Length;
            DFA25_transition = new short[numStates][];
            for (int i=0;i < numStates;i++)
            {
                DFA25_transition[i] = DFA.UnpackEncodedString(DFA25_transitionS[i]);
            }
        }

        public DFA25(BaseRecognizer recognizer, SpecialStateTransitionHandler specialStateTransition)
            : base(specialStateTransition)
        {
            this.recognizer = recognizer;
            this.decisionNumber = 25;
            this.eot = DFA25_eot;
            this.eof = DFA25_eof;
            this.min = DFA25_min;
            this.max = DFA25_max;
            this.accept = DFA25_accept;
            this.special = DFA25_special;
            this.transition = DFA25_transition;
        }

        override public string Description
        {
            get { return "507:1: Newline : ( ( Comment )? ( '\\n' ) | ( Comment )? ( '\\r' ) | ( Comment )? ( '\\r' '\\n' ) );"; }
        }
         
        public override void Error(NoViableAltException nvae)
        {
        }
    }

    private partial class DFA29 : DFA
    {
        private const string DFA29_eotS =
            "É\uffff";
        private const string DFA29_eofS =
            "\u0265\uffff";
        private const string DFA29_minS =
            "";
        private const string DFA29_maxS =
            "";
        private const string DFA29_acceptS =
            "";
        private const string DFA29_specialS =
            "";
        private static readonly string[] DFA29_transitionS = new string[]
            {
                "", "", "", "", "", "", "", "", "", "",
                "", "", "", "", "", "", "", "", "", "",
                "", "", "", "", "", "", "",
                "\u0001\"",
                "\u0001i",
                "\u0001i",
                "", "", "", "", "", "", "",
                "\no",
                "", "", "", "", "", "", "", "", "", "",
                "", "", "", "", "", "", "", "", "", "",
                "", "", "", "", "", "", "", "", "", "",
                "", "", "", "", "", "", "", "", "", "",
                "", "", "", "", "", "", "", "", "", "",
                "", "", "", "", "", "", "", "", "", "",
                "", "", "", "", "", "", "", "", "", "",
                "",
                "\nÑ",
                "", "", "", "", "", "", "", "", "", "",
                "", "", "", "", "", "", "", "", "", "",
                "", "", "", "", "", "", "", "", "", "",
                "", "", "", "", "", "", "", "", "", "",
                "", "", "", "", "", "", "", "", "", "",
                "", "", "", "", "", "", "", "", "", "",
                "", "", "", "", "", "", "", "", "", "",
                "", "", "", "", "", "", "", "", "", "",
                "", "", "", "", "", "", "", "",
                "\u0001ŀ",
                "", "", "", "", "", "", "", "", "", "",
                "", "", "", "", "", "", "", "", "", "",
                "", "", "", "", "", "", "", "", "", "",
                "", "", "", "", "", "", "", "", "", "",
                "", "", "", "", "", "", "", "", "", "",
                "", "", "", "", "", "",
                "\u0001Ŵ",
                "\u0001ŵ",
                "", "", "", "", "", "", "", "", "", "",
                "", "", "", "", "", "", "", "", "", "",
                "", "", "", "", "", "", "", "", "", "",
                "", "", "", "", "", "", "", "", "", "",
                "", "", "",
                "\u0001Ơ",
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
                "", "", "", "", "", "", "", "", "", "",
                "", "", "", "", "", "", "", "", "", "",
                "", "", "", "", "", "",
                "\u0001Ɋ",
                "", "", "", "", "", "", "", "", "", "",
                "", "", "", "", "", "", "", "", "", "",
                "", "", "", "", "", "", "", "", "", "",
                "", "", "", "", "", "", "", "", "", "",
                "", "", "", "", ""
            };

        private static readonly short[] DFA29_eot = DFA.UnpackEncodedString(DFA29_eotS);
        private static readonly short[] DFA29_eof = DFA.UnpackEncodedString(DFA29_eofS);
        private static readonly char[] DFA29_min = DFA.UnpackEncodedStringToUnsignedChars(DFA29_minS);
        private static readonly char[] DFA29_max = DFA.UnpackEncodedStringToUnsignedChars(DFA29_maxS);
        private static readonly short[] DFA29_accept = DFA.UnpackEncodedString(DFA29_acceptS);
        private static readonly short[] DFA29_special = DFA.UnpackEncodedString(DFA29_specialS);
        private static readonly short[][] DFA29_transition;

        static DFA29()
        {
            int numStates = DFA29_transitionS.Length;
            DFA29_transition = new short[numStates][];
            for (int i=0;i < numStates;i++)
            {
                DFA29_transition[i] = DFA.UnpackEncodedString(DFA29_transitionS[i]);
            }
        }

        public DFA29(BaseRecognizer recognizer, SpecialStateTransitionHandler specialStateTransition)
            : base(specialStateTransition)
        {
            this.recognizer = recognizer;
            this.decisionNumber = 29;
            this.eot = DFA29_eot;
            this.eof = DFA29_eof;
            this.min = DFA29_min;
            this.max = DFA29_max;
            this.accept = DFA29_accept;
            this.special = DFA29_special;
            this.transition = DFA29_transition;
        }

        override public string Description
        {
            get { return "1:1: Tokens : ( Unused | LiteralBool | Int | Bool | Real | Default | Defdat | Public | Enddat | Decl | Enum | Char | AnOut | AnIn | Struc | Flt | Signal | To | Ext | Extfct | ExtP | ExtfctP | Def | End | DefFct | EndFct | Global | Const | Exec | If | Then | Else | EndIf | Not | And | Or | ExOr | BNot | BAnd | BOr | BExOr | While | EndWhile | Wait | Switch | Case | EndSwitch | Repeat | Until | Halt | For | EndFor | Ptp | AsyPtp | AsyStop | AsyCont | AsyCancel | CPtp | CApx | Trigger | When | Continue | Confirm | OnErrorProceed | Delay | Prio | Do | Exit | Interrupt | Brake | Return | Lin | Circ | LinRel | PtpRel | CircRel | Spline | MoveEmi | Ptp_Spline | EndSpline | SLin | SPl | SCirc | SPtp | SPlRel | SPtpRel | SLinRel | SCircRel | CDis | CSpl | CVel | COri | Loop | EndLoop | Goto | Resume | DigIn | Import | Channel | Copen | Cread | Cwrite | Cclose | Pulse | Swrite | Sread | Cast_From | Cast_To | Stop | Start | ConstVelStart | ConstVelEnd | TimeBlockStart | TimeBlockPart | TimeBlockEnd | OnStart | InternalStrucs | BracketLeft | BracketRight | BracketCurlyLeft | BracketCurlyRight | BracketSquareLeft | BracketSquareRight | Equal | Plus | Minus | Colon | Mult | Div | Comma | EqualityOperator | NrSign | LiteralHex | LiteralBin | Period | LiteralNumber | EscapedQuote | LiteralString | LiteralReal | Version | Id | WS | Newline | FileAttribParam | FileAttribRel | FileAttribAccess | FileAttribComment | FileAttribUser | Comment | ExclamationMark );"; }
        }
         
        public override void Error(NoViableAltException nvae)
        {
        }
    }

    private int SpecialStateTransition25(DFA dfa, int s, IIntStream _input)
    {
    	IIntStream input = _input;
    	int _s = s;
        switch ( s )
        {
               	case 0 : 
                   	int LA25_3 = input.LA(1);
                   	 
                   	s = -1;
                   	if ( (LA25_3 == '\n') ) { s = 2; }

                   	else if ( ((LA25_3 >= '\u0000' && LA25_3 <= '\t') || (LA25_3 >= AninOff && LA25_3 <= AninOn) || (LA25_3 >= AnoutOn && LA25_3 <= '\uffff')) ) { s = 4; }

                   	else if ( (LA25_3 == '\r') ) { s = 3; }

                   	if ( s >= 0 ) return s;
                   	break;

               	case 1 : 
                   	int LA25_5 = input.LA(1);
                   	 
                   	s = -1;
                   	if ( ((LA25_5 >= '\u0000' && LA25_5 <= '\t') || (LA25_5 >= AninOff && LA25_5 <= AninOn) || (LA25_5 >= AnoutOn && LA25_5 <= '\uffff')) ) { s = 4; }

                   	else if ( (LA25_5 == '\n') ) { s = 2; }

                   	else if ( (LA25_5 == '\r') ) { s = 3; }

                   	if ( s >= 0 ) return s;
                   	break;
        }
        NoViableAltException nvae20 =
            new NoViableAltException(dfa.Description, AsyPtp, _s, input);
        dfa.Error(nvae20);
        throw nvae20;
    }

    private int SpecialStateTransition29(DFA dfa, int s, IIntStream _input)
    {
    	IIntStream input = _input;
    	int _s = s;
        switch ( s )
        {
               	case 0 : 
                   	int LA29_9 = input.LA(1);
                   	 
                   	s = -1;
                   	if ( ((LA29_9 >= '\u0000' && LA29_9 <= '\t') || (LA29_9 >= AninOff && LA29_9 <= AninOn) || (LA29_9 >= AnoutOn && LA29_9 <= '\uffff')) ) { s = 114; }

                   	else if ( (LA29_9 == '\n' || LA29_9 == AnoutOff) ) { s = 43; }

                   	else s = 115;

                   	if ( s >= 0 ) return s;
                   	break;

               	case 1 : 
                   	int LA29_1 = input.LA(1);
                   	 
                   	s = -1;
                   	if ( (LA29_1 == '\n' || LA29_1 == AnoutOff) ) { s = 43; }

                   	else if ( ((LA29_1 >= '\u0000' && LA29_1 <= '\t') || (LA29_1 >= AninOff && LA29_1 <= AninOn) || (LA29_1 >= AnoutOn && LA29_1 <= '\uffff')) ) { s = 114; }

                   	else s = 115;

                   	if ( s >= 0 ) return s;
                   	break;
        }
        NoViableAltException nvae28 =
            new NoViableAltException(dfa.Description, BAnd, _s, input);
        dfa.Error(nvae28);
        throw nvae28;
    }

    #endregion

	public KrlLexer(TextReader input, ErrorStrategy errorStrategy, string fileName)
			: this(new ANTLRReaderStream(input), errorStrategy, fileName)
		{ }

	public KrlLexer(ICharStream input, ErrorStrategy errorStrategy, string fileName)
			: this(input)
		{
            ErrorStrategy = errorStrategy;

			if (errorStrategy == null)
				throw new ArgumentNullException("errorStrategy");

			this.fileName = fileName;
		}

		public ErrorStrategy ErrorStrategy { get; private set; }

		public override string[] TokenNames
		{
			get { return KrlParser.tokenNames; }
		}

		public static string GetStringFromType(int itemType)
		{
			foreach (var item in typeof(KrlLexer).GetFields(BindingFlags.Static | BindingFlags.Public))
			{
				if (item.IsLiteral && !item.IsInitOnly)
				{
					var val = (int)item.GetValue(item);

					if (val == itemType)
						return item.Name;
				}
			}

			return "<UnknownToken>";
		}

		private readonly string fileName;

		public override void DisplayRecognitionError(string[] tokenNames, RecognitionException e)
		{
			try
			{
				ReportErrorToStrategy(e);
			}
			catch (Exception exc)
			{
				System.Diagnostics.Trace.WriteLine(exc.Message);
			}
			base.DisplayRecognitionError(tokenNames, e);
		}

		public override void EmitErrorMessage(string msg)
		{
		}

		private void ReportErrorToStrategy(RecognitionException e)
		{
			if (e is MismatchedTokenException)
			{
				var msg = ErrorMessageResolver.GetRecognitionError(fileName, e);
				ErrorStrategy.ReportError(ErrorSource.Lexer, fileName, msg);
			}
			else
			{
				var msg = ErrorMessageResolver.GetRecognitionError(fileName, e);
				ErrorStrategy.ReportError(ErrorSource.Lexer, fileName, msg);
			}
		}
}
}
