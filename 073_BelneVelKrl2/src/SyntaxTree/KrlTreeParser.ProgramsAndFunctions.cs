using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Antlr.Runtime;
using IList    = System.Collections.IList;
using ArrayList = System.Collections.ArrayList;
using IDictionary        = System.Collections.IDictionary;
using Hashtable          = System.Collections.Hashtable;
namespace  BelneVel.Krl2.SyntaxTree 
{
   		using Antlr.Runtime.Tree;using tree=Antlr.Runtime.Tree;
using System.CodeDom.Compiler;
[GeneratedCode("ANTLR", "3.4")]
[CLSCompliant(false)]
[ExcludeFromCodeCoverage]
public partial class KrlTreeParser : Parser
{
    public const int AsyCancel = 24;
    public const int AsyStop = 27;
    public const int Bool = 46;
    public const int BracketLeft = 49;
    public const int BracketRight = 50;
    public const int BracketSquareLeft = 51;
    public const int BracketSquareRight = 52;
    public const int Brake = 53;
    public const int BrakeF = 54;
    public const int Cast_From = 65;
    public const int Channel = 68;
    public const int Char = 70;
    public const int Circ = 71;
    public const int Comma = 75;
    public const int Comment = 76;
    public const int Confirm = 78;
    public const int ConstVelStart = 81;
    public const int Cread = 87;
    public const int Cwrite = 88;
    public const int DefFct = 98;
    public const int End = 113;
    public const int EndFct = 114;
    public const int Ext = 136;
    public const int ExtP = 137;
    public const int Extfct = 139;
    public const int ExtfctP = 140;
    public const int For = 154;
    public const int Function = 157;
    public const int FunctionSignature = 158;
    public const int Global = 161;
    public const int Goto = 162;
    public const int Id = 169;
    public const int Int = 177;
    public const int Interrupt = 179;
    public const int Lin = 186;
    public const int LinRel = 187;
    public const int LiteralNumber = 192;
    public const int Newline = 209;
    public const int Program = 229;
    public const int Ptp = 231;
    public const int Ptp_Spline = 233;
    public const int Pulse = 235;
    public const int Real = 239;
    public const int Repeat = 240;
    public const int Resume = 242;
    public const int Return = 243;
    public const int SCirc = 247;
    public const int SPtpRel = 254;
    public const int Start = 266;
    public const int Statements = 267;
    public const int Stop = 268;
    public const int Switch = 275;
    public const int Swrite = 276;
    public const int TimeBlockEnd = 280;
    public const int TimeBlockStart = 282;
    public const int While = 301;
    #region Fields
    Antlr.Runtime.Tree.ITreeAdaptor adaptor;
    #endregion

    #region functionSignature
	[GrammarRule("functionSignature")]
	public AstParserRuleReturnScope<object, IToken> functionSignature()
	{
	    var retval = new AstParserRuleReturnScope<object, IToken>();
	    
	    retval.Start = input.LT(1);
	
	    object root_0 = null;
	    IToken Global280 = null;
	    IToken DefFct281 = null;
	    IToken BracketSquareLeft283 = null;
	    IToken LiteralNumber284 = null;
	    IToken BracketSquareRight285 = null;
	    IToken Id286 = null;
	    IToken BracketLeft287 = null;
	    IToken BracketRight289 = null;

		AstParserRuleReturnScope<object, IToken> dataType282 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> parameter288 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> newline290 = default(AstParserRuleReturnScope<object, IToken>);

	    Antlr.Runtime.Tree.RewriteRuleTokenStream stream_BracketSquareLeft = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor,"token BracketSquareLeft");
	    Antlr.Runtime.Tree.RewriteRuleTokenStream stream_BracketSquareRight = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor,"token BracketSquareRight");
	    Antlr.Runtime.Tree.RewriteRuleTokenStream stream_BracketLeft = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor,"token BracketLeft");
	    Antlr.Runtime.Tree.RewriteRuleTokenStream stream_DefFct = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor,"token DefFct");
	    Antlr.Runtime.Tree.RewriteRuleTokenStream stream_Id = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor,"token Id");
	    Antlr.Runtime.Tree.RewriteRuleTokenStream stream_BracketRight = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor,"token BracketRight");
	    Antlr.Runtime.Tree.RewriteRuleTokenStream stream_Global = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor,"token Global");
	    Antlr.Runtime.Tree.RewriteRuleTokenStream stream_LiteralNumber = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor,"token LiteralNumber");
	    Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_newline = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor,"rule newline");
	    Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_dataType = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor,"rule dataType");
	    Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_parameter = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor,"rule parameter");
	    try 
    	{
    	    	// KrlTreeParserGrammar.g:747:2: ( ( Global )? DefFct dataType ( BracketSquareLeft LiteralNumber BracketSquareRight )? Id BracketLeft ( parameter )* ( BracketRight ) newline -> ^( FunctionSignature ( Global )? DefFct dataType ( BracketSquareLeft )? ( LiteralNumber )? ( BracketSquareRight )? Id BracketLeft ( parameter )* ( BracketRight ) newline ) )
    	    	// KrlTreeParserGrammar.g:748:2: ( Global )? DefFct dataType ( BracketSquareLeft LiteralNumber BracketSquareRight )? Id BracketLeft ( parameter )* ( BracketRight ) newline
    	    	{
    	    	// KrlTreeParserGrammar.g:748:2: ( Global )?
    	    	int alt30 = 2;
			try 
	    		{
	    		int LA30_0 = input.LA(1);
	    		if ( (LA30_0 == Global) )
	    		{
	    		    alt30 = 1;
	    		}
	    		}
			finally 	{
			}
			switch (alt30) 
	    	    {
	    	        case 1 :
	    	            // KrlTreeParserGrammar.g:0:0: Global
	    	            {
	    	            	Global280=(IToken)Match(input,Global,Follow._Global_in_functionSignature4689);  
	    	            	stream_Global.Add(Global280);
	
	    	            }
	    	            break;
	
	    	    }

	    	    DefFct281=(IToken)Match(input,DefFct,Follow._DefFct_in_functionSignature4692);  
	    	    stream_DefFct.Add(DefFct281);

	    	    PushFollow(Follow._dataType_in_functionSignature4694);
	    	    dataType282 = dataType();
	    		PopFollow();

	    		stream_dataType.Add(dataType282.Tree);
	    	    // KrlTreeParserGrammar.g:748:21: ( BracketSquareLeft LiteralNumber BracketSquareRight )?
	    	    int alt31 = 2;
			try 
	    		{
	    		int LA31_0 = input.LA(1);
	    		if ( (LA31_0 == BracketSquareLeft) )
	    		{
	    		    alt31 = 1;
	    		}
	    		}
			finally 	{
			}
			switch (alt31) 
	    	    {
	    	        case 1 :
	    	            // KrlTreeParserGrammar.g:748:22: BracketSquareLeft LiteralNumber BracketSquareRight
	    	            {
	    	            	BracketSquareLeft283=(IToken)Match(input,BracketSquareLeft,Follow._BracketSquareLeft_in_functionSignature4697);  
	    	            	stream_BracketSquareLeft.Add(BracketSquareLeft283);

	    	            	LiteralNumber284=(IToken)Match(input,LiteralNumber,Follow._LiteralNumber_in_functionSignature4699);  
	    	            	stream_LiteralNumber.Add(LiteralNumber284);

	    	            	BracketSquareRight285=(IToken)Match(input,BracketSquareRight,Follow._BracketSquareRight_in_functionSignature4701);  
	    	            	stream_BracketSquareRight.Add(BracketSquareRight285);


	    	            }
	    	            break;

	    	    }

	    	    Id286=(IToken)Match(input,Id,Follow._Id_in_functionSignature4707);  
	    	    stream_Id.Add(Id286);

	    	    BracketLeft287=(IToken)Match(input,BracketLeft,Follow._BracketLeft_in_functionSignature4709);  
	    	    stream_BracketLeft.Add(BracketLeft287);

	    	    // KrlTreeParserGrammar.g:748:67: ( parameter )*
	    	    do 
	    	    {
	    	        int alt32 = 2;
    		    try 
    		    {
    		    int LA32_0 = input.LA(1);
    		    
    		    if ( (LA32_0 == Comma || LA32_0 == Id) )
    		    {
    		        alt32 = 1;
    		    }
    		    
    		    }
    			finally 	{
    			}
    			
	    	        switch (alt32) 
	    		{
	    			case 1 :
	    			    // KrlTreeParserGrammar.g:0:0: parameter
	    			    {
	    			    	PushFollow(Follow._parameter_in_functionSignature4711);
	    			    	parameter288 = parameter();
	    			    	PopFollow();

	    			    	stream_parameter.Add(parameter288.Tree);

	    			    }
	    			    break;
	    	
	    	        default:
	    	    	    goto loop32;
	    	    }
	    	    } while (true);

	    	    loop32:
	    	    	;	// Stops C# compiler whining that label 'loop32' has no statements

	    	    // KrlTreeParserGrammar.g:748:78: ( BracketRight )
	    	    // KrlTreeParserGrammar.g:748:79: BracketRight
	    	    {
	    	    	BracketRight289=(IToken)Match(input,BracketRight,Follow._BracketRight_in_functionSignature4714);  
	    	    	stream_BracketRight.Add(BracketRight289);


	    	    }

	    	    PushFollow(Follow._newline_in_functionSignature4716);
	    	    newline290 = newline();
	    		PopFollow();

	    		stream_newline.Add(newline290.Tree);


	    		// AST REWRITE
	    		// elements:          DefFct, LiteralNumber, BracketSquareRight, Id, BracketLeft, newline, Global, BracketSquareLeft, dataType, BracketRight, parameter
	    		// token labels:      
	    		// rule labels:       retval
	    		// token list labels: 
	    		// rule list labels:  
	    		// wildcard labels: 
	    		retval.Tree = root_0;
	    		RewriteRuleTokenStream id = new RewriteRuleTokenStream(adaptor, "token name", Id286);
	    		RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

	    		root_0 = (object)adaptor.Nil();
	    		// 749:2: -> ^( FunctionSignature ( Global )? DefFct dataType ( BracketSquareLeft )? ( LiteralNumber )? ( BracketSquareRight )? Id BracketLeft ( parameter )* ( BracketRight ) newline )
	    		{
	    		    // KrlTreeParserGrammar.g:750:3: ^( FunctionSignature ( Global )? DefFct dataType ( BracketSquareLeft )? ( LiteralNumber )? ( BracketSquareRight )? Id BracketLeft ( parameter )* ( BracketRight ) newline )
	    		    {
	    		    object root_1 = (object)adaptor.Nil();
	    		    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(FunctionSignature, "FunctionSignature"), root_1);

	    		    // KrlTreeParserGrammar.g:751:4: ( Global )?
	    		    if ( stream_Global.HasNext )
	    		    {
	    		        adaptor.AddChild(root_1, stream_Global.NextNode());

	    		    }
	    		    stream_Global.Reset();
	    		    adaptor.AddChild(root_1, stream_DefFct.NextNode());
	    		    adaptor.AddChild(root_1, stream_dataType.NextTree());
	    		    // KrlTreeParserGrammar.g:753:4: ( BracketSquareLeft )?
	    		    if ( stream_BracketSquareLeft.HasNext )
	    		    {
	    		        adaptor.AddChild(root_1, stream_BracketSquareLeft.NextNode());

	    		    }
	    		    stream_BracketSquareLeft.Reset();
	    		    // KrlTreeParserGrammar.g:754:4: ( LiteralNumber )?
	    		    if ( stream_LiteralNumber.HasNext )
	    		    {
	    		        adaptor.AddChild(root_1, stream_LiteralNumber.NextNode());

	    		    }
	    		    stream_LiteralNumber.Reset();
	    		    // KrlTreeParserGrammar.g:755:4: ( BracketSquareRight )?
	    		    if ( stream_BracketSquareRight.HasNext )
	    		    {
	    		        adaptor.AddChild(root_1, stream_BracketSquareRight.NextNode());

	    		    }
	    		    stream_BracketSquareRight.Reset();
	    		    adaptor.AddChild(root_1, id.NextNode());
	    		    adaptor.AddChild(root_1, stream_BracketLeft.NextNode());
	    		    // KrlTreeParserGrammar.g:757:4: ( parameter )*
	    		    while ( stream_parameter.HasNext )
	    		    {
	    		        adaptor.AddChild(root_1, stream_parameter.NextTree());

	    		    }
	    		    stream_parameter.Reset();
	    		    adaptor.AddChild(root_1, stream_BracketRight.NextNode());
	    		    adaptor.AddChild(root_1, stream_newline.NextTree());

	    		    adaptor.AddChild(root_0, root_1);
	    		    }

	    		}

	    		retval.Tree = root_0;retval.Stop = input.LT(-1);retval.Tree = adaptor.RulePostProcessing(root_0);
	    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);}
    	}
	
		catch (RecognitionException e)
		{
		    ReportError(e);
		    Recover(input,e);
		    retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);
		
		}
		finally 
    	{
        }
        return retval;
    }
    #endregion

    #region program
	[GrammarRule("program")]
	public AstParserRuleReturnScope<object, IToken> program()
	{
	    var retval = new AstParserRuleReturnScope<object, IToken>();
	    
	    retval.Start = input.LT(1);
	
	    object root_0 = null;
	    IToken End293 = null;

		AstParserRuleReturnScope<object, IToken> programSignature291 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> programStmt292 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> newline294 = default(AstParserRuleReturnScope<object, IToken>);

	    Antlr.Runtime.Tree.RewriteRuleTokenStream stream_End = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor,"token End");
	    Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_newline = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor,"rule newline");
	    Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_programSignature = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor,"rule programSignature");
	    Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_programStmt = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor,"rule programStmt");
	    try 
    	{
    	    	// KrlTreeParserGrammar.g:764:3: ( programSignature ( programStmt )* End ( newline )? -> ^( Program programSignature ^( Statements ( programStmt )* ) End ( newline )? ) )
    	    	// KrlTreeParserGrammar.g:765:3: programSignature ( programStmt )* End ( newline )?
    	    	{
    	    	PushFollow(Follow._programSignature_in_program4769);
    	    	programSignature291 = programSignature();
    	    	PopFollow();

    	    	stream_programSignature.Add(programSignature291.Tree);
    	    	// KrlTreeParserGrammar.g:766:3: ( programStmt )*
    	    	do 
    	    	{
    	    	    int alt33 = 2;
    		    try 
    		    {
    		    int LA33_0 = input.LA(1);
    		    
    		    if ( ((LA33_0 >= 8 && LA33_0 <= 9) || (LA33_0 >= AsyCancel && LA33_0 <= AsyStop) || LA33_0 == Bool || (LA33_0 >= Brake && LA33_0 <= BrakeF) || (LA33_0 >= Cast_From && LA33_0 <= Channel) || (LA33_0 >= Char && LA33_0 <= Circ) || LA33_0 == 73 || LA33_0 == Comment || (LA33_0 >= Confirm && LA33_0 <= ConstVelStart) || LA33_0 == 83 || LA33_0 == 85 || (LA33_0 >= Cread && LA33_0 <= Cwrite) || LA33_0 == 92 || LA33_0 == 102 || LA33_0 == 122 || LA33_0 == 130 || (LA33_0 >= Ext && LA33_0 <= ExtP) || (LA33_0 >= Extfct && LA33_0 <= ExtfctP) || LA33_0 == For || (LA33_0 >= Global && LA33_0 <= Goto) || LA33_0 == 165 || LA33_0 == Id || LA33_0 == 173 || LA33_0 == 175 || (LA33_0 >= Int && LA33_0 <= Interrupt) || (LA33_0 >= Lin && LA33_0 <= LinRel) || LA33_0 == 197 || LA33_0 == 202 || LA33_0 == Newline || LA33_0 == 216 || (LA33_0 >= Ptp && LA33_0 <= Ptp_Spline) || LA33_0 == Pulse || (LA33_0 >= Real && LA33_0 <= Repeat) || (LA33_0 >= Resume && LA33_0 <= Return) || (LA33_0 >= SCirc && LA33_0 <= SPtpRel) || LA33_0 == 256 || LA33_0 == 261 || LA33_0 == 265 || LA33_0 == Stop || LA33_0 == 270 || (LA33_0 >= Switch && LA33_0 <= Swrite) || (LA33_0 >= TimeBlockEnd && LA33_0 <= TimeBlockStart) || LA33_0 == 284 || LA33_0 == 297 || LA33_0 == While) )
    		    {
    		        alt33 = 1;
    		    }
    		    
    		    }
    			finally 	{
    			}
    			
	    	        switch (alt33) 
	    		{
	    			case 1 :
	    			    // KrlTreeParserGrammar.g:0:0: programStmt
	    			    {
	    			    	PushFollow(Follow._programStmt_in_program4771);
	    			    	programStmt292 = programStmt();
	    			    	PopFollow();

	    			    	stream_programStmt.Add(programStmt292.Tree);

	    			    }
	    			    break;
	    	
	    	        default:
	    	    	    goto loop33;
	    	    }
	    	    } while (true);

	    	    loop33:
	    	    	;	// Stops C# compiler whining that label 'loop33' has no statements

	    	    End293=(IToken)Match(input,End,Follow._End_in_program4774);  
	    	    stream_End.Add(End293);

	    	    // KrlTreeParserGrammar.g:768:3: ( newline )?
	    	    int alt34 = 2;
			try 
	    		{
	    		int LA34_0 = input.LA(1);
	    		if ( (LA34_0 == Comment) )
	    		{
	    		    int LA34_1 = input.LA(2);
	    		    if ( (LA34_1 == Newline) )
	    		    {
	    		        alt34 = 1;
	    		    }
	    		}
	    		else if ( (LA34_0 == Newline) )
	    		{
	    		    alt34 = 1;
	    		}
	    		}
			finally 	{
			}
			switch (alt34) 
	    	    {
	    	        case 1 :
	    	            // KrlTreeParserGrammar.g:0:0: newline
	    	            {
	    	            	PushFollow(Follow._newline_in_program4776);
	    	            	newline294 = newline();
	    	            	PopFollow();

	    	            	stream_newline.Add(newline294.Tree);

	    	            }
	    	            break;

	    	    }


	    		// AST REWRITE
	    		// elements:          Program, newline, programSignature, programStmt, Statements, End
	    		// token labels:      
	    		// rule labels:       retval
	    		// token list labels: 
	    		// rule list labels:  
	    		// wildcard labels: 
	    		retval.Tree = root_0;
	    		RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

	    		root_0 = (object)adaptor.Nil();
	    		// 770:3: -> ^( Program programSignature ^( Statements ( programStmt )* ) End ( newline )? )
	    		{
	    		    // KrlTreeParserGrammar.g:771:4: ^( Program programSignature ^( Statements ( programStmt )* ) End ( newline )? )
	    		    {
	    		    object root_1 = (object)adaptor.Nil();
	    		    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(Program, "Program"), root_1);

	    		    adaptor.AddChild(root_1, stream_programSignature.NextTree());
	    		    // KrlTreeParserGrammar.g:772:4: ^( Statements ( programStmt )* )
	    		    {
	    		    object root_2 = (object)adaptor.Nil();
	    		    root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(Statements, "Statements"), root_2);

	    		    // KrlTreeParserGrammar.g:773:5: ( programStmt )*
	    		    while ( stream_programStmt.HasNext )
	    		    {
	    		        adaptor.AddChild(root_2, stream_programStmt.NextTree());

	    		    }
	    		    stream_programStmt.Reset();

	    		    adaptor.AddChild(root_1, root_2);
	    		    }
	    		    // KrlTreeParserGrammar.g:775:4: ^( End ( newline )? )
	    		    {
	    		    object root_2 = (object)adaptor.Nil();
	    		    root_2 = (object)adaptor.BecomeRoot(stream_End.NextNode(), root_2);

	    		    // KrlTreeParserGrammar.g:775:10: ( newline )?
	    		    if ( stream_newline.HasNext )
	    		    {
	    		        adaptor.AddChild(root_2, stream_newline.NextTree());

	    		    }
	    		    stream_newline.Reset();

	    		    adaptor.AddChild(root_1, root_2);
	    		    }

	    		    adaptor.AddChild(root_0, root_1);
	    		    }

	    		}

	    		retval.Tree = root_0;retval.Stop = input.LT(-1);retval.Tree = adaptor.RulePostProcessing(root_0);
	    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);}
    	}
	
		catch (RecognitionException e)
		{
		    ReportError(e);
		    Recover(input,e);
		    retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);
		
		}
		finally 
    	{
        }
        return retval;
    }
    #endregion

    #region function
	[GrammarRule("function")]
	public AstParserRuleReturnScope<object, IToken> function()
	{
	    var retval = new AstParserRuleReturnScope<object, IToken>();
	    
	    retval.Start = input.LT(1);
	
	    object root_0 = null;
	    IToken EndFct297 = null;

		AstParserRuleReturnScope<object, IToken> functionSignature295 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> programStmt296 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> newline298 = default(AstParserRuleReturnScope<object, IToken>);

	    Antlr.Runtime.Tree.RewriteRuleTokenStream stream_EndFct = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor,"token EndFct");
	    Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_newline = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor,"rule newline");
	    Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_programStmt = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor,"rule programStmt");
	    Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_functionSignature = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor,"rule functionSignature");
	    try 
    	{
    	    	// KrlTreeParserGrammar.g:780:3: ( functionSignature ( programStmt )* EndFct ( newline )? -> ^( Function functionSignature ^( Statements ( programStmt )* ) EndFct ( newline )? ) )
    	    	// KrlTreeParserGrammar.g:781:3: functionSignature ( programStmt )* EndFct ( newline )?
    	    	{
    	    	PushFollow(Follow._functionSignature_in_function4816);
    	    	functionSignature295 = functionSignature();
    	    	PopFollow();

    	    	stream_functionSignature.Add(functionSignature295.Tree);
    	    	// KrlTreeParserGrammar.g:782:3: ( programStmt )*
    	    	do 
    	    	{
    	    	    int alt35 = 2;
    		    try 
    		    {
    		    int LA35_0 = input.LA(1);
    		    
    		    if ( ((LA35_0 >= 8 && LA35_0 <= 9) || (LA35_0 >= AsyCancel && LA35_0 <= AsyStop) || LA35_0 == Bool || (LA35_0 >= Brake && LA35_0 <= BrakeF) || (LA35_0 >= Cast_From && LA35_0 <= Channel) || (LA35_0 >= Char && LA35_0 <= Circ) || LA35_0 == 73 || LA35_0 == Comment || (LA35_0 >= Confirm && LA35_0 <= ConstVelStart) || LA35_0 == 83 || LA35_0 == 85 || (LA35_0 >= Cread && LA35_0 <= Cwrite) || LA35_0 == 92 || LA35_0 == 102 || LA35_0 == 122 || LA35_0 == 130 || (LA35_0 >= Ext && LA35_0 <= ExtP) || (LA35_0 >= Extfct && LA35_0 <= ExtfctP) || LA35_0 == For || (LA35_0 >= Global && LA35_0 <= Goto) || LA35_0 == 165 || LA35_0 == Id || LA35_0 == 173 || LA35_0 == 175 || (LA35_0 >= Int && LA35_0 <= Interrupt) || (LA35_0 >= Lin && LA35_0 <= LinRel) || LA35_0 == 197 || LA35_0 == 202 || LA35_0 == Newline || LA35_0 == 216 || (LA35_0 >= Ptp && LA35_0 <= Ptp_Spline) || LA35_0 == Pulse || (LA35_0 >= Real && LA35_0 <= Repeat) || (LA35_0 >= Resume && LA35_0 <= Return) || (LA35_0 >= SCirc && LA35_0 <= SPtpRel) || LA35_0 == 256 || LA35_0 == 261 || LA35_0 == 265 || LA35_0 == Stop || LA35_0 == 270 || (LA35_0 >= Switch && LA35_0 <= Swrite) || (LA35_0 >= TimeBlockEnd && LA35_0 <= TimeBlockStart) || LA35_0 == 284 || LA35_0 == 297 || LA35_0 == While) )
    		    {
    		        alt35 = 1;
    		    }
    		    
    		    }
    			finally 	{
    			}
    			
	    	        switch (alt35) 
	    		{
	    			case 1 :
	    			    // KrlTreeParserGrammar.g:0:0: programStmt
	    			    {
	    			    	PushFollow(Follow._programStmt_in_function4818);
	    			    	programStmt296 = programStmt();
	    			    	PopFollow();

	    			    	stream_programStmt.Add(programStmt296.Tree);

	    			    }
	    			    break;
	    	
	    	        default:
	    	    	    goto loop35;
	    	    }
	    	    } while (true);

	    	    loop35:
	    	    	;	// Stops C# compiler whining that label 'loop35' has no statements

	    	    EndFct297=(IToken)Match(input,EndFct,Follow._EndFct_in_function4821);  
	    	    stream_EndFct.Add(EndFct297);

	    	    // KrlTreeParserGrammar.g:784:3: ( newline )?
	    	    int alt36 = 2;
			try 
	    		{
	    		int LA36_0 = input.LA(1);
	    		if ( (LA36_0 == Comment) )
	    		{
	    		    int LA36_1 = input.LA(2);
	    		    if ( (LA36_1 == Newline) )
	    		    {
	    		        alt36 = 1;
	    		    }
	    		}
	    		else if ( (LA36_0 == Newline) )
	    		{
	    		    alt36 = 1;
	    		}
	    		}
			finally 	{
			}
			switch (alt36) 
	    	    {
	    	        case 1 :
	    	            // KrlTreeParserGrammar.g:0:0: newline
	    	            {
	    	            	PushFollow(Follow._newline_in_function4823);
	    	            	newline298 = newline();
	    	            	PopFollow();

	    	            	stream_newline.Add(newline298.Tree);

	    	            }
	    	            break;

	    	    }


	    		// AST REWRITE
	    		// elements:          EndFct, programStmt, functionSignature, Function, Statements, newline
	    		// token labels:      
	    		// rule labels:       retval
	    		// token list labels: 
	    		// rule list labels:  
	    		// wildcard labels: 
	    		retval.Tree = root_0;
	    		RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

	    		root_0 = (object)adaptor.Nil();
	    		// 786:3: -> ^( Function functionSignature ^( Statements ( programStmt )* ) EndFct ( newline )? )
	    		{
	    		    // KrlTreeParserGrammar.g:787:4: ^( Function functionSignature ^( Statements ( programStmt )* ) EndFct ( newline )? )
	    		    {
	    		    object root_1 = (object)adaptor.Nil();
	    		    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(Function, "Function"), root_1);

	    		    adaptor.AddChild(root_1, stream_functionSignature.NextTree());
	    		    // KrlTreeParserGrammar.g:788:4: ^( Statements ( programStmt )* )
	    		    {
	    		    object root_2 = (object)adaptor.Nil();
	    		    root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(Statements, "Statements"), root_2);

	    		    // KrlTreeParserGrammar.g:789:5: ( programStmt )*
	    		    while ( stream_programStmt.HasNext )
	    		    {
	    		        adaptor.AddChild(root_2, stream_programStmt.NextTree());

	    		    }
	    		    stream_programStmt.Reset();

	    		    adaptor.AddChild(root_1, root_2);
	    		    }
	    		    // KrlTreeParserGrammar.g:791:4: ^( EndFct ( newline )? )
	    		    {
	    		    object root_2 = (object)adaptor.Nil();
	    		    root_2 = (object)adaptor.BecomeRoot(stream_EndFct.NextNode(), root_2);

	    		    // KrlTreeParserGrammar.g:791:12: ( newline )?
	    		    if ( stream_newline.HasNext )
	    		    {
	    		        adaptor.AddChild(root_2, stream_newline.NextTree());

	    		    }
	    		    stream_newline.Reset();

	    		    adaptor.AddChild(root_1, root_2);
	    		    }

	    		    adaptor.AddChild(root_0, root_1);
	    		    }

	    		}

	    		retval.Tree = root_0;retval.Stop = input.LT(-1);retval.Tree = adaptor.RulePostProcessing(root_0);
	    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);}
    	}
	
		catch (RecognitionException e)
		{
		    ReportError(e);
		    Recover(input,e);
		    retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);
		
		}
		finally 
    	{
        }
        return retval;
    }
    #endregion

}
} // namespace BelneVel.Krl2.SyntaxTree 
