#pragma warning disable 168, 219
#pragma warning disable 162

namespace  BelneVel.Krl2.SyntaxTree 
{

using System;

using Antlr.Runtime;

using IList 		= System.Collections.IList;
using ArrayList 	= System.Collections.ArrayList;

using IDictionary	= System.Collections.IDictionary;
using Hashtable 	= System.Collections.Hashtable;

using Antlr.Runtime.Tree;

[System.CodeDom.Compiler.GeneratedCode("ANTLR", "3.4")]
[System.CLSCompliant(false)]
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public partial class KrlTreeParser : Parser
{
    public const int CDis = 56;
    public const int COri = 57;
    public const int CVel = 60;
    public const int Ca = 61;
    public const int Circ = 71;
    public const int CircHelpPoint = 72;
    public const int CircRel = 73;
    public const int Comma = 75;
    public const int Lin = 186;
    public const int LinRel = 187;
    public const int LinStatement = 188;
    public const int NrSign = 212;
    public const int Start = 266;
    public const int Stop = 268;

    private ITreeAdaptor adaptor;
    [GrammarRule("linStatement")]
    public AstParserRuleReturnScope<object, IToken> linStatement()
    {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);
        object root_0 = null;
        IToken Lin140 = null;
        AstParserRuleReturnScope<object, IToken> geometricExpression141 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> cartesianBlending142 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> newline143 = default(AstParserRuleReturnScope<object, IToken>);
        RewriteRuleTokenStream stream_Lin = new RewriteRuleTokenStream(adaptor,"token Lin");
        RewriteRuleSubtreeStream stream_newline = new RewriteRuleSubtreeStream(adaptor,"rule newline");
        RewriteRuleSubtreeStream stream_geometricExpression = new RewriteRuleSubtreeStream(adaptor,"rule geometricExpression");
        RewriteRuleSubtreeStream stream_cartesianBlending = new RewriteRuleSubtreeStream(adaptor,"rule cartesianBlending");
        try 
    	{
    	    // Framework/KrlTree.g:274:2: ( Lin geometricExpression ( cartesianBlending )? newline -> ^( LinStatement Lin geometricExpression ( cartesianBlending )? newline ) )
    	    // Framework/KrlTree.g:274:5: Lin geometricExpression ( cartesianBlending )? newline
    	    {
    	    	Lin140=(IToken)Match(input,Lin,Follow._Lin_in_linStatement9394); 
    	    	stream_Lin.Add(Lin140);

    	    	PushFollow(Follow._geometricExpression_in_linStatement9396);
    	    	geometricExpression141 = geometricExpression();
    	    	PopFollow();

    	    	stream_geometricExpression.Add(geometricExpression141.Tree);
    	    	// Framework/KrlTree.g:275:99: ( cartesianBlending )?
    	    	int alt20 = 2;

    	    	try 
    	    	{
    	    	    int LA20_0 = input.LA(1);

    	    	    if ( ((LA20_0 >= CDis && LA20_0 <= COri)) || (LA20_0 == CVel) )
    	    	    {
    	    	        alt20 = 1;
    	    	    }
    	    	}
    	    	finally 
    	    		{
    	    		}
    	    	switch (alt20) 
    	    	{
    	    	    case 1 :
    	    	        // Framework/KrlTree.g:0:0: cartesianBlending
    	    	        {
    	    	        	PushFollow(Follow._cartesianBlending_in_linStatement9398);
    	    	        	cartesianBlending142 = cartesianBlending();
    	    	        	PopFollow();

    	    	        	stream_cartesianBlending.Add(cartesianBlending142.Tree);

    	    	        }
    	    	        break;
    	    	}

    	    	PushFollow(Follow._newline_in_linStatement9402);
    	    	newline143 = newline();
    	    	PopFollow();

    	    	stream_newline.Add(newline143.Tree);


    	    	// AST REWRITE
    	    	// elements:          cartesianBlending, Lin, geometricExpression, newline
    	    	// token labels:      
    	    	// rule labels:       retval
    	    	// token list labels: 
    	    	// rule list labels:  
    	    	// wildcard labels: 
    	    	{
    	    	retval.Tree = root_0;
    	    	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	    	root_0 = (object)adaptor.Nil();
    	    	// 275:2: -> ^( LinStatement Lin geometricExpression ( cartesianBlending )? newline )
    	    	{
    	    	    // Framework/KrlTree.g:275:5: ^( LinStatement Lin geometricExpression ( cartesianBlending )? newline )
    	    	    {
    	    	    object root_1 = (object)adaptor.Nil();
    	    	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(LinStatement, "LinStatement"), root_1);

    	    	    adaptor.AddChild(root_1, stream_Lin.NextNode());
    	    	    adaptor.AddChild(root_1, stream_geometricExpression.NextTree());
    	    	    // Framework/KrlTree.g:275:45: ( cartesianBlending )?
    	    	    if ( stream_cartesianBlending.HasNext )
    	    	    {
    	    	        adaptor.AddChild(root_1, stream_cartesianBlending.NextTree());

    	    	    }
    	    	    stream_cartesianBlending.Reset();
    	    	    adaptor.AddChild(root_1, stream_newline.NextTree());

    	    	    adaptor.AddChild(root_0, root_1);
    	    	    }

    	    	}

    	    	retval.Tree = root_0;retval.Tree = root_0;}
    	    }

    		retval.Stop = input.LT(-1);

    		{	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    			adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);}
        }
        
        catch (RecognitionException e)
    	{
    	    ReportError(e);
    	    Recover(input,e);
    		retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);	// use follow
    	}
        finally 
    	{
        }
        return retval;
    }
	[GrammarRule("linRelStatement")]
    public AstParserRuleReturnScope<object, IToken> linRelStatement()
    {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);
        object root_0 = null;
        IToken LinRel144 = null;
        AstParserRuleReturnScope<object, IToken> geometricExpression145 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> cartesianBlending146 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> litEnum147 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> newline148 = default(AstParserRuleReturnScope<object, IToken>);
        RewriteRuleTokenStream stream_LinRel = new RewriteRuleTokenStream(adaptor,"token LinRel");
        RewriteRuleSubtreeStream stream_newline = new RewriteRuleSubtreeStream(adaptor,"rule newline");
        RewriteRuleSubtreeStream stream_litEnum = new RewriteRuleSubtreeStream(adaptor,"rule litEnum");
        RewriteRuleSubtreeStream stream_geometricExpression = new RewriteRuleSubtreeStream(adaptor,"rule geometricExpression");
        RewriteRuleSubtreeStream stream_cartesianBlending = new RewriteRuleSubtreeStream(adaptor,"rule cartesianBlending");
        try 
    	{
    	    // Framework/KrlTree.g:286:2: ( LinRel geometricExpression ( cartesianBlending )? ( litEnum )? newline -> ^( LinRel geometricExpression ( cartesianBlending )? ( litEnum )? newline ) )
    	    // Framework/KrlTree.g:286:5: LinRel geometricExpression ( cartesianBlending )? ( litEnum )? newline
    	    {
    	    	LinRel144=(IToken)Match(input,LinRel,Follow._LinRel_in_linRelStatement9437); 
    	    	stream_LinRel.Add(LinRel144);

    	    	PushFollow(Follow._geometricExpression_in_linRelStatement9439);
    	    	geometricExpression145 = geometricExpression();
    	    	PopFollow();

    	    	stream_geometricExpression.Add(geometricExpression145.Tree);
    	    	// Framework/KrlTree.g:287:99: ( cartesianBlending )?
    	    	int alt21 = 2;

    	    	try 
    	    	{
    	    	    int LA21_0 = input.LA(1);

    	    	    if ( ((LA21_0 >= CDis && LA21_0 <= COri)) || (LA21_0 == CVel) )
    	    	    {
    	    	        alt21 = 1;
    	    	    }
    	    	}
    	    	finally 
    	    		{
    	    		}
    	    	switch (alt21) 
    	    	{
    	    	    case 1 :
    	    	        // Framework/KrlTree.g:0:0: cartesianBlending
    	    	        {
    	    	        	PushFollow(Follow._cartesianBlending_in_linRelStatement9441);
    	    	        	cartesianBlending146 = cartesianBlending();
    	    	        	PopFollow();

    	    	        	stream_cartesianBlending.Add(cartesianBlending146.Tree);

    	    	        }
    	    	        break;
    	    	}

    	    	// Framework/KrlTree.g:288:15: ( litEnum )?
    	    	int alt22 = 2;

    	    	try 
    	    	{
    	    	    int LA22_0 = input.LA(1);

    	    	    if ( (LA22_0 == NrSign) )
    	    	    {
    	    	        alt22 = 1;
    	    	    }
    	    	}
    	    	finally 
    	    		{
    	    		}
    	    	switch (alt22) 
    	    	{
    	    	    case 1 :
    	    	        // Framework/KrlTree.g:0:0: litEnum
    	    	        {
    	    	        	PushFollow(Follow._litEnum_in_linRelStatement9444);
    	    	        	litEnum147 = litEnum();
    	    	        	PopFollow();

    	    	        	stream_litEnum.Add(litEnum147.Tree);

    	    	        }
    	    	        break;
    	    	}

    	    	PushFollow(Follow._newline_in_linRelStatement9447);
    	    	newline148 = newline();
    	    	PopFollow();

    	    	stream_newline.Add(newline148.Tree);


    	    	// AST REWRITE
    	    	// elements:          litEnum, LinRel, cartesianBlending, geometricExpression, newline
    	    	// token labels:      
    	    	// rule labels:       retval
    	    	// token list labels: 
    	    	// rule list labels:  
    	    	// wildcard labels: 
    	    	{
    	    	retval.Tree = root_0;
    	    	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	    	root_0 = (object)adaptor.Nil();
    	    	// 289:2: -> ^( LinRel geometricExpression ( cartesianBlending )? ( litEnum )? newline )
    	    	{
    	    	    // Framework/KrlTree.g:289:5: ^( LinRel geometricExpression ( cartesianBlending )? ( litEnum )? newline )
    	    	    {
    	    	    object root_1 = (object)adaptor.Nil();
    	    	    root_1 = (object)adaptor.BecomeRoot(stream_LinRel.NextNode(), root_1);

    	    	    adaptor.AddChild(root_1, stream_geometricExpression.NextTree());
    	    	    // Framework/KrlTree.g:289:34: ( cartesianBlending )?
    	    	    if ( stream_cartesianBlending.HasNext )
    	    	    {
    	    	        adaptor.AddChild(root_1, stream_cartesianBlending.NextTree());

    	    	    }
    	    	    stream_cartesianBlending.Reset();
    	    	    // Framework/KrlTree.g:289:54: ( litEnum )?
    	    	    if ( stream_litEnum.HasNext )
    	    	    {
    	    	        adaptor.AddChild(root_1, stream_litEnum.NextTree());

    	    	    }
    	    	    stream_litEnum.Reset();
    	    	    adaptor.AddChild(root_1, stream_newline.NextTree());

    	    	    adaptor.AddChild(root_0, root_1);
    	    	    }

    	    	}

    	    	retval.Tree = root_0;retval.Tree = root_0;}
    	    }

    		retval.Stop = input.LT(-1);

    		{	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    			adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);}
        }
        
        catch (RecognitionException e)
    	{
    	    ReportError(e);
    	    Recover(input,e);
    		retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);	// use follow
    	}
        finally 
    	{
        }
        return retval;
    }
	[GrammarRule("circStatement")]
    public AstParserRuleReturnScope<object, IToken> circStatement()
    {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);
        object root_0 = null;
        IToken Circ149 = null;
        IToken Comma150 = null;
        IToken Comma151 = null;
        IToken Ca153 = null;
        AstParserRuleReturnScope<object, IToken> geometricExpression152 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> geometricExpression154 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> addition155 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> cartesianBlending156 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> newline157 = default(AstParserRuleReturnScope<object, IToken>);
        RewriteRuleTokenStream stream_Comma = new RewriteRuleTokenStream(adaptor,"token Comma");
        RewriteRuleTokenStream stream_Circ = new RewriteRuleTokenStream(adaptor,"token Circ");
        RewriteRuleTokenStream stream_Ca = new RewriteRuleTokenStream(adaptor,"token Ca");
        RewriteRuleSubtreeStream stream_newline = new RewriteRuleSubtreeStream(adaptor,"rule newline");
        RewriteRuleSubtreeStream stream_geometricExpression = new RewriteRuleSubtreeStream(adaptor,"rule geometricExpression");
        RewriteRuleSubtreeStream stream_cartesianBlending = new RewriteRuleSubtreeStream(adaptor,"rule cartesianBlending");
        RewriteRuleSubtreeStream stream_addition = new RewriteRuleSubtreeStream(adaptor,"rule addition");
        try 
    	{
    	    // Framework/KrlTree.g:323:2: ( Circ geometricExpression Comma geometricExpression ( Comma Ca addition )? ( cartesianBlending )? newline -> ^( Circ ^( CircHelpPoint geometricExpression ) geometricExpression ( addition )? ( cartesianBlending )? newline ) )
    	    // Framework/KrlTree.g:323:5: Circ geometricExpression Comma geometricExpression ( Comma Ca addition )? ( cartesianBlending )? newline
    	    {
    	    	Circ149=(IToken)Match(input,Circ,Follow._Circ_in_circStatement9478); 
    	    	stream_Circ.Add(Circ149);

    	    	PushFollow(Follow._geometricExpression_in_circStatement9482);
    	    	geometricExpression152 = geometricExpression();
    	    	PopFollow();

    	    	stream_geometricExpression.Add(geometricExpression152.Tree);
    	    	Comma150=(IToken)Match(input,Comma,Follow._Comma_in_circStatement9484); 
    	    	stream_Comma.Add(Comma150);

    	    	PushFollow(Follow._geometricExpression_in_circStatement9488);
    	    	geometricExpression154 = geometricExpression();
    	    	PopFollow();

    	    	stream_geometricExpression.Add(geometricExpression154.Tree);
    	    	// Framework/KrlTree.g:324:15: ( Comma Ca addition )?
    	    	int alt23 = 2;

    	    	try 
    	    	{
    	    	    int LA23_0 = input.LA(1);

    	    	    if ( (LA23_0 == Comma) )
    	    	    {
    	    	        alt23 = 1;
    	    	    }
    	    	}
    	    	finally 
    	    		{
    	    		}
    	    	switch (alt23) 
    	    	{
    	    	    case 1 :
    	    	        // Framework/KrlTree.g:324:16: Comma Ca addition
    	    	        {
    	    	        	Comma151=(IToken)Match(input,Comma,Follow._Comma_in_circStatement9491); 
    	    	        	stream_Comma.Add(Comma151);

    	    	        	Ca153=(IToken)Match(input,Ca,Follow._Ca_in_circStatement9493); 
    	    	        	stream_Ca.Add(Ca153);

    	    	        	PushFollow(Follow._addition_in_circStatement9495);
    	    	        	addition155 = addition();
    	    	        	PopFollow();

    	    	        	stream_addition.Add(addition155.Tree);

    	    	        }
    	    	        break;
    	    	}

    	    	// Framework/KrlTree.g:325:15: ( cartesianBlending )?
    	    	int alt24 = 2;

    	    	try 
    	    	{
    	    	    int LA24_0 = input.LA(1);

    	    	    if ( ((LA24_0 >= CDis && LA24_0 <= COri)) || (LA24_0 == CVel) )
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
    	    	        // Framework/KrlTree.g:0:0: cartesianBlending
    	    	        {
    	    	        	PushFollow(Follow._cartesianBlending_in_circStatement9506);
    	    	        	cartesianBlending156 = cartesianBlending();
    	    	        	PopFollow();

    	    	        	stream_cartesianBlending.Add(cartesianBlending156.Tree);

    	    	        }
    	    	        break;
    	    	}

    	    	PushFollow(Follow._newline_in_circStatement9509);
    	    	newline157 = newline();
    	    	PopFollow();

    	    	stream_newline.Add(newline157.Tree);


    	    	// AST REWRITE
    	    	// elements:          addition, geometricExpression, geometricExpression, Circ, cartesianBlending, newline
    	    	// token labels:      
    	    	// rule labels:       retval
    	    	// token list labels: 
    	    	// rule list labels:  
    	    	// wildcard labels: 
    	    	{
    	    	retval.Tree = root_0;
    	    	RewriteRuleSubtreeStream stream_helpPoint = new RewriteRuleSubtreeStream(adaptor, "rule helpPoint", geometricExpression152!=null ? geometricExpression152.Tree : null);
    	    	RewriteRuleSubtreeStream stream_point = new RewriteRuleSubtreeStream(adaptor, "rule point", geometricExpression154!=null ? geometricExpression154.Tree : null);
    	    	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	    	root_0 = (object)adaptor.Nil();
    	    	// 326:2: -> ^( Circ ^( CircHelpPoint geometricExpression ) geometricExpression ( addition )? ( cartesianBlending )? newline )
    	    	{
    	    	    // Framework/KrlTree.g:326:5: ^( Circ ^( CircHelpPoint geometricExpression ) geometricExpression ( addition )? ( cartesianBlending )? newline )
    	    	    {
    	    	    object root_1 = (object)adaptor.Nil();
    	    	    root_1 = (object)adaptor.BecomeRoot(stream_Circ.NextNode(), root_1);

    	    	    // Framework/KrlTree.g:326:26: ^( CircHelpPoint geometricExpression )
    	    	    {
    	    	    object root_2 = (object)adaptor.Nil();
    	    	    root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(CircHelpPoint, "CircHelpPoint"), root_2);

    	    	    adaptor.AddChild(root_2, stream_helpPoint.NextTree());

    	    	    adaptor.AddChild(root_1, root_2);
    	    	    }
    	    	    adaptor.AddChild(root_1, stream_point.NextTree());
    	    	    // Framework/KrlTree.g:327:15: ( addition )?
    	    	    if ( stream_addition.HasNext )
    	    	    {
    	    	        adaptor.AddChild(root_1, stream_addition.NextTree());

    	    	    }
    	    	    stream_addition.Reset();
    	    	    // Framework/KrlTree.g:328:15: ( cartesianBlending )?
    	    	    if ( stream_cartesianBlending.HasNext )
    	    	    {
    	    	        adaptor.AddChild(root_1, stream_cartesianBlending.NextTree());

    	    	    }
    	    	    stream_cartesianBlending.Reset();
    	    	    adaptor.AddChild(root_1, stream_newline.NextTree());

    	    	    adaptor.AddChild(root_0, root_1);
    	    	    }

    	    	}

    	    	retval.Tree = root_0;retval.Tree = root_0;}
    	    }

    		retval.Stop = input.LT(-1);

    		{	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    			adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);}
        }
        
        catch (RecognitionException e)
    	{
    	    ReportError(e);
    	    Recover(input,e);
    		retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);	// use follow
    	}
        finally 
    	{
        }
        return retval;
    }
	[GrammarRule("circRelStatement")]
    public AstParserRuleReturnScope<object, IToken> circRelStatement()
    {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);
        object root_0 = null;
        IToken CircRel158 = null;
        IToken Comma159 = null;
        IToken Comma160 = null;
        IToken Ca162 = null;
        AstParserRuleReturnScope<object, IToken> geometricExpression161 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> geometricExpression163 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> addition164 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> cartesianBlending165 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> litEnum166 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> newline167 = default(AstParserRuleReturnScope<object, IToken>);
        RewriteRuleTokenStream stream_CircRel = new RewriteRuleTokenStream(adaptor,"token CircRel");
        RewriteRuleTokenStream stream_Comma = new RewriteRuleTokenStream(adaptor,"token Comma");
        RewriteRuleTokenStream stream_Ca = new RewriteRuleTokenStream(adaptor,"token Ca");
        RewriteRuleSubtreeStream stream_newline = new RewriteRuleSubtreeStream(adaptor,"rule newline");
        RewriteRuleSubtreeStream stream_litEnum = new RewriteRuleSubtreeStream(adaptor,"rule litEnum");
        RewriteRuleSubtreeStream stream_geometricExpression = new RewriteRuleSubtreeStream(adaptor,"rule geometricExpression");
        RewriteRuleSubtreeStream stream_cartesianBlending = new RewriteRuleSubtreeStream(adaptor,"rule cartesianBlending");
        RewriteRuleSubtreeStream stream_addition = new RewriteRuleSubtreeStream(adaptor,"rule addition");
        try 
    	{
    	    // Framework/KrlTree.g:338:2: ( CircRel geometricExpression Comma geometricExpression ( Comma Ca addition )? ( cartesianBlending )? ( litEnum )? newline -> ^( CircRel ^( CircHelpPoint geometricExpression ) geometricExpression ( addition )? ( cartesianBlending )? ( litEnum )? newline ) )
    	    // Framework/KrlTree.g:338:5: CircRel geometricExpression Comma geometricExpression ( Comma Ca addition )? ( cartesianBlending )? ( litEnum )? newline
    	    {
    	    	CircRel158=(IToken)Match(input,CircRel,Follow._CircRel_in_circRelStatement9554); 
    	    	stream_CircRel.Add(CircRel158);

    	    	PushFollow(Follow._geometricExpression_in_circRelStatement9558);
    	    	geometricExpression161 = geometricExpression();
    	    	PopFollow();

    	    	stream_geometricExpression.Add(geometricExpression161.Tree);
    	    	Comma159=(IToken)Match(input,Comma,Follow._Comma_in_circRelStatement9560); 
    	    	stream_Comma.Add(Comma159);

    	    	PushFollow(Follow._geometricExpression_in_circRelStatement9564);
    	    	geometricExpression163 = geometricExpression();
    	    	PopFollow();

    	    	stream_geometricExpression.Add(geometricExpression163.Tree);
    	    	// Framework/KrlTree.g:339:15: ( Comma Ca addition )?
    	    	int alt25 = 2;

    	    	try 
    	    	{
    	    	    int LA25_0 = input.LA(1);

    	    	    if ( (LA25_0 == Comma) )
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
    	    	        // Framework/KrlTree.g:339:16: Comma Ca addition
    	    	        {
    	    	        	Comma160=(IToken)Match(input,Comma,Follow._Comma_in_circRelStatement9567); 
    	    	        	stream_Comma.Add(Comma160);

    	    	        	Ca162=(IToken)Match(input,Ca,Follow._Ca_in_circRelStatement9569); 
    	    	        	stream_Ca.Add(Ca162);

    	    	        	PushFollow(Follow._addition_in_circRelStatement9571);
    	    	        	addition164 = addition();
    	    	        	PopFollow();

    	    	        	stream_addition.Add(addition164.Tree);

    	    	        }
    	    	        break;
    	    	}

    	    	// Framework/KrlTree.g:340:15: ( cartesianBlending )?
    	    	int alt26 = 2;

    	    	try 
    	    	{
    	    	    int LA26_0 = input.LA(1);

    	    	    if ( ((LA26_0 >= CDis && LA26_0 <= COri)) || (LA26_0 == CVel) )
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
    	    	        // Framework/KrlTree.g:0:0: cartesianBlending
    	    	        {
    	    	        	PushFollow(Follow._cartesianBlending_in_circRelStatement9575);
    	    	        	cartesianBlending165 = cartesianBlending();
    	    	        	PopFollow();

    	    	        	stream_cartesianBlending.Add(cartesianBlending165.Tree);

    	    	        }
    	    	        break;
    	    	}

    	    	// Framework/KrlTree.g:341:15: ( litEnum )?
    	    	int alt27 = 2;

    	    	try 
    	    	{
    	    	    int LA27_0 = input.LA(1);

    	    	    if ( (LA27_0 == NrSign) )
    	    	    {
    	    	        alt27 = 1;
    	    	    }
    	    	}
    	    	finally 
    	    		{
    	    		}
    	    	switch (alt27) 
    	    	{
    	    	    case 1 :
    	    	        // Framework/KrlTree.g:0:0: litEnum
    	    	        {
    	    	        	PushFollow(Follow._litEnum_in_circRelStatement9578);
    	    	        	litEnum166 = litEnum();
    	    	        	PopFollow();

    	    	        	stream_litEnum.Add(litEnum166.Tree);

    	    	        }
    	    	        break;
    	    	}

    	    	PushFollow(Follow._newline_in_circRelStatement9581);
    	    	newline167 = newline();
    	    	PopFollow();

    	    	stream_newline.Add(newline167.Tree);


    	    	// AST REWRITE
    	    	// elements:          litEnum, cartesianBlending, newline, geometricExpression, addition, CircRel, geometricExpression
    	    	// token labels:      
    	    	// rule labels:       retval
    	    	// token list labels: 
    	    	// rule list labels:  
    	    	// wildcard labels: 
    	    	{
    	    	retval.Tree = root_0;
    	    	RewriteRuleSubtreeStream stream_helpPoint = new RewriteRuleSubtreeStream(adaptor, "rule helpPoint", geometricExpression161!=null ? geometricExpression161.Tree : null);
    	    	RewriteRuleSubtreeStream stream_point = new RewriteRuleSubtreeStream(adaptor, "rule point", geometricExpression163!=null ? geometricExpression163.Tree : null);
    	    	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	    	root_0 = (object)adaptor.Nil();
    	    	// 342:2: -> ^( CircRel ^( CircHelpPoint geometricExpression ) geometricExpression ( addition )? ( cartesianBlending )? ( litEnum )? newline )
    	    	{
    	    	    // Framework/KrlTree.g:342:5: ^( CircRel ^( CircHelpPoint geometricExpression ) geometricExpression ( addition )? ( cartesianBlending )? ( litEnum )? newline )
    	    	    {
    	    	    object root_1 = (object)adaptor.Nil();
    	    	    root_1 = (object)adaptor.BecomeRoot(stream_CircRel.NextNode(), root_1);

    	    	    // Framework/KrlTree.g:342:29: ^( CircHelpPoint geometricExpression )
    	    	    {
    	    	    object root_2 = (object)adaptor.Nil();
    	    	    root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(CircHelpPoint, "CircHelpPoint"), root_2);

    	    	    adaptor.AddChild(root_2, stream_helpPoint.NextTree());

    	    	    adaptor.AddChild(root_1, root_2);
    	    	    }
    	    	    adaptor.AddChild(root_1, stream_point.NextTree());
    	    	    // Framework/KrlTree.g:343:15: ( addition )?
    	    	    if ( stream_addition.HasNext )
    	    	    {
    	    	        adaptor.AddChild(root_1, stream_addition.NextTree());

    	    	    }
    	    	    stream_addition.Reset();
    	    	    // Framework/KrlTree.g:344:15: ( cartesianBlending )?
    	    	    if ( stream_cartesianBlending.HasNext )
    	    	    {
    	    	        adaptor.AddChild(root_1, stream_cartesianBlending.NextTree());

    	    	    }
    	    	    stream_cartesianBlending.Reset();
    	    	    // Framework/KrlTree.g:345:15: ( litEnum )?
    	    	    if ( stream_litEnum.HasNext )
    	    	    {
    	    	        adaptor.AddChild(root_1, stream_litEnum.NextTree());

    	    	    }
    	    	    stream_litEnum.Reset();
    	    	    adaptor.AddChild(root_1, stream_newline.NextTree());

    	    	    adaptor.AddChild(root_0, root_1);
    	    	    }

    	    	}

    	    	retval.Tree = root_0;retval.Tree = root_0;}
    	    }

    		retval.Stop = input.LT(-1);

    		{	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    			adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);}
        }
        
        catch (RecognitionException e)
    	{
    	    ReportError(e);
    	    Recover(input,e);
    		retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);	// use follow
    	}
        finally 
    	{
        }
        return retval;
    }

}
}
#pragma warning restore 168, 219
#pragma warning restore 162
