/*
 * Parses brace-delimited aggregate values and the top two layers of expressions from the token
 * stream, and builds an AST for each rule. Each rule follows the same pattern. It records its
 * start token, matches tokens and subrules into rewrite streams, and then builds a new subtree
 * from those streams. Nesting comes from recursion: aggregate calls aggregateComponent, which may
 * call aggregate again for a nested value. Similarly, expression calls logicalExpression, which
 * chains addition and followingAddition. All rules share the parser's input, adaptor and follow
 * stack, and each PushFollow must be paired with a PopFollow. A RecognitionException inside a rule
 * is reported, recovered from and turned into an error node, so the caller still receives a tree.
 */
using System.IO;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Antlr.Runtime;
using Stack = System.Collections.Generic.Stack<object>;
using Antlr.Runtime.Tree;

namespace BelneVel.Krl2.SyntaxTree
{
public partial class KrlTreeParser : Parser
{
    /// <summary>
    /// Parses a dataType followed by a Colon and returns ^(StrucLitType dataType). The colon is
    /// matched and consumed but never written into the tree. For example, "Foo :" yields a
    /// StrucLitType node whose only child is the dataType subtree for Foo.
    /// </summary>
    [GrammarRule("strucLitType")]
    private AstParserRuleReturnScope<object, IToken> strucLitType()
    {
    	var retval = new AstParserRuleReturnScope<object, IToken>();
        // The first lookahead token is captured before anything is consumed, so the token
        // boundaries and any error node start at the beginning of this rule.
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken Colon26 = null;
        AstParserRuleReturnScope<object, IToken> dataType25 = null;

        // Rewrite streams collect matched tokens and subtrees in parse order, so the rewrite step
        // below can pull them out again in the order the tree needs.
        RewriteRuleTokenStream stream_Colon = new RewriteRuleTokenStream(adaptor,"token Colon");
        RewriteRuleSubtreeStream stream_dataType = new RewriteRuleSubtreeStream(adaptor,"rule dataType");
        try
        {
            // grammars/KrlTreeParser.g3:403:2: ( dataType Colon -> ^( StrucLitType dataType ) )
            // grammars/KrlTreeParser.g3:404:2: dataType Colon
            {
            	// The pushed follow set tells error recovery inside dataType which tokens may
            	// legally come next. PopFollow must run afterwards to keep the follow stack
            	// balanced.
            	PushFollow(Follow._dataType_in_strucLitType6925);
            	dataType25 = dataType();
            	PopFollow();

            	stream_dataType.Add(dataType25.Tree);
            	// Consumes the Colon that ends the type prefix. A mismatch is handled through the
            	// runtime's recognition error handling, and any resulting RecognitionException
            	// ends up in the catch below.
            	Colon26=(IToken)Match(input,Colon,Follow._Colon_in_strucLitType6927);
            	stream_Colon.Add(Colon26);


            	// AST REWRITE
            	// elements:          dataType
            	// token labels:      
            	// rule labels:       retval
            	// token list labels: 
            	// rule list labels:  
            	// wildcard labels: 
            	retval.Tree = root_0;
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	// root_0 starts as a nil list node that only holds the rewritten subtree, and
            	// RulePostProcessing unwraps it later.
            	root_0 = (object)adaptor.Nil();
            	// 405:2: -> ^( StrucLitType dataType )
            	{
            	    // grammars/KrlTreeParser.g3:405:5: ^( StrucLitType dataType )
            	    {
            	    object root_1 = (object)adaptor.Nil();
            	    // BecomeRoot makes the new StrucLitType node the root of the empty root_1
            	    // list, so later AddChild calls attach beneath it.
            	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(StrucLitType, "StrucLitType"), root_1);

            	    // Only the dataType subtree is added, which is why the Colon collected in
            	    // stream_Colon is absent from the result.
            	    adaptor.AddChild(root_1, stream_dataType.NextTree());

            	    adaptor.AddChild(root_0, root_1);
            	    }

            	}

            	retval.Tree = root_0;

            	// LT(-1) is the last token consumed by this rule, so it marks the rule's stop
            	// token.
            	retval.Stop = input.LT(-1);

            	// Post-processing collapses the nil wrapper that holds a single child, so the
            	// returned tree is the StrucLitType node itself.
            	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            	// Stores the start and stop token indices on the node so later stages can map it
            	// back to the source text.
            	adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

            }

        }
        catch (RecognitionException re)
        {
            // ReportError records the problem, and Recover then skips tokens using the follow
            // stack. The error node spans from the rule's start to the last token consumed, so the
            // caller receives a tree instead of an exception.
            ReportError(re);
            Recover(input,re);
    		retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);

        }
        finally
        {
        }
        return retval;
    }

    /// <summary>
    /// Parses "{", an optional type prefix, one or more components and "}". The result is
    /// ^(Aggregate "{" StrucLitType? AggregateComponent+ "}"), with both braces kept as children.
    /// For example, "{ Foo: a x, b y }", where x and y are literals, produces the children "{",
    /// StrucLitType, AggregateComponent(a x), AggregateComponent(, b y) and "}".
    /// </summary>
    [GrammarRule("aggregate")]
    public AstParserRuleReturnScope<object, IToken> aggregate()
    {
    	var retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken BracketCurlyLeft27 = null;
        IToken BracketCurlyRight30 = null;
        AstParserRuleReturnScope<object, IToken> strucLitType28 = null;
        AstParserRuleReturnScope<object, IToken> aggregateComponent29 = null;

        RewriteRuleTokenStream stream_BracketCurlyLeft = new RewriteRuleTokenStream(adaptor,"token BracketCurlyLeft");
        RewriteRuleTokenStream stream_BracketCurlyRight = new RewriteRuleTokenStream(adaptor,"token BracketCurlyRight");
        RewriteRuleSubtreeStream stream_aggregateComponent = new RewriteRuleSubtreeStream(adaptor,"rule aggregateComponent");
        RewriteRuleSubtreeStream stream_strucLitType = new RewriteRuleSubtreeStream(adaptor,"rule strucLitType");
        try
        {
            // grammars/KrlTreeParser.g3:413:2: ( BracketCurlyLeft ( strucLitType )? ( aggregateComponent )+ BracketCurlyRight -> ^( Aggregate BracketCurlyLeft ( strucLitType )? ( aggregateComponent )+ BracketCurlyRight ) )
            // grammars/KrlTreeParser.g3:415:3: BracketCurlyLeft ( strucLitType )? ( aggregateComponent )+ BracketCurlyRight
            {
            	BracketCurlyLeft27=(IToken)Match(input,BracketCurlyLeft,Follow._BracketCurlyLeft_in_aggregate6952);
            	stream_BracketCurlyLeft.Add(BracketCurlyLeft27);

            	// grammars/KrlTreeParser.g3:416:2: ( strucLitType )?
            	int alt2 = 2;
            	try
            	{
            	    // Decides whether a type prefix is present. Token types from Int through
            	    // InternalStrucs, Real and the two numbered types can only begin a type, so
            	    // they select it directly. The range test relies on the token numbers between
            	    // Int and InternalStrucs being contiguous.
            	    int LA2_0 = input.LA(1);

            	    if ( ((LA2_0 >= Int && LA2_0 <= InternalStrucs) || LA2_0 == Real || LA2_0 == 70 || LA2_0 == 46) )
            	    {
            	        alt2 = 1;
            	    }
            	    else if ( (LA2_0 == Id) )
            	    {
            	        // An Id is ambiguous, because it can be a type name or the first
            	        // component's name. The second token settles it: "{ Foo: a x }" has Colon
            	        // after Foo and takes the prefix, while "{ a x }" does not and goes
            	        // straight to the components.
            	        int LA2_3 = input.LA(2);

            	        if ( (LA2_3 == Colon) )
            	        {
            	            alt2 = 1;
            	        }
            	    }
            	}
            	finally
            	{
            	}
            	// alt2 keeps its initial value of 2 when no prefix is detected, and in that case
            	// the switch does nothing.
            	switch (alt2)
            	{
            	    case 1:
            	        // grammars/KrlTreeParser.g3:0:0: strucLitType
            	        {
            	        	PushFollow(Follow._strucLitType_in_aggregate6954);
            	        	strucLitType28 = strucLitType();
            	        	PopFollow();

            	        	stream_strucLitType.Add(strucLitType28.Tree);

            	        }
            	        break;

            	}

            	// grammars/KrlTreeParser.g3:417:2: ( aggregateComponent )+
            	int cnt3 = 0;
            	try
            	{
            	    // Each pass parses one component as long as the next token is Id or Comma,
            	    // which are the only tokens that can start a component. Any other token ends
            	    // the loop.
            	    for ( ; ; )
            	    {
            	        int alt3 = 2;
            	        try
            	        {
            	            int LA3_0 = input.LA(1);

            	            if ( (LA3_0 == Id || LA3_0 == Comma) )
            	            {
            	                alt3 = 1;
            	            }


            	        }
            	        finally
            	        {
            	        }
            	        if ( alt3 == 1 )
            	        {
            	            // grammars/KrlTreeParser.g3:0:0: aggregateComponent
            	            PushFollow(Follow._aggregateComponent_in_aggregate6957);
            	            aggregateComponent29 = aggregateComponent();
            	            PopFollow();

            	            stream_aggregateComponent.Add(aggregateComponent29.Tree);
            	        }
            	        else
            	        {
            	            // At least one component is required. For "{ }", the first pass sees
            	            // the closing brace with cnt3 still 0, so an EarlyExitException is
            	            // thrown and handled by the catch below.
            	            if ( cnt3 >= 1 )
            	                break;
            	            EarlyExitException eee3 = new EarlyExitException( 88, input );
            	            throw eee3;
            	        }
            	        cnt3++;
            	    }
            	}
            	finally
            	{
            	}

            	// The closing brace must follow the last component. Any other token here is a
            	// recognition error for the whole aggregate.
            	BracketCurlyRight30=(IToken)Match(input,BracketCurlyRight,Follow._BracketCurlyRight_in_aggregate6960);
            	stream_BracketCurlyRight.Add(BracketCurlyRight30);


            	// AST REWRITE
            	// elements:          BracketCurlyLeft, aggregateComponent, BracketCurlyRight, strucLitType
            	// token labels:      
            	// rule labels:       retval
            	// token list labels: 
            	// rule list labels:  
            	// wildcard labels: 
            	retval.Tree = root_0;
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	root_0 = (object)adaptor.Nil();
            	// 419:3: -> ^( Aggregate BracketCurlyLeft ( strucLitType )? ( aggregateComponent )+ BracketCurlyRight )
            	{
            	    // grammars/KrlTreeParser.g3:419:6: ^( Aggregate BracketCurlyLeft ( strucLitType )? ( aggregateComponent )+ BracketCurlyRight )
            	    {
            	    object root_1 = (object)adaptor.Nil();
            	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(Aggregate, "Aggregate"), root_1);

            	    // NextNode creates a tree node from the stored "{" token, so the brace becomes
            	    // the Aggregate node's first child.
            	    adaptor.AddChild(root_1, stream_BracketCurlyLeft.NextNode());
            	    // grammars/KrlTreeParser.g3:419:36: ( strucLitType )?
            	    if ( stream_strucLitType.HasNext )
            	    {
            	        // The type prefix is added only when it was parsed. Reset rewinds the
            	        // stream's cursor after it has been read.
            	        adaptor.AddChild(root_1, stream_strucLitType.NextTree());

            	    }
            	    stream_strucLitType.Reset();
            	    // This repeats the one-or-more requirement during rewriting: if no component
            	    // subtree is stored, a RewriteEarlyExitException is raised instead of building
            	    // an Aggregate with no components.
            	    if ( !(stream_aggregateComponent.HasNext) ) {
            	        throw new RewriteEarlyExitException();
            	    }
            	    // Every collected component is appended in source order, so the first
            	    // component stays ahead of those introduced by a comma.
            	    while ( stream_aggregateComponent.HasNext )
            	    {
            	        adaptor.AddChild(root_1, stream_aggregateComponent.NextTree());

            	    }
            	    stream_aggregateComponent.Reset();
            	    // The closing brace is added last, so the Aggregate's children run from "{" to
            	    // "}" in source order.
            	    adaptor.AddChild(root_1, stream_BracketCurlyRight.NextNode());

            	    adaptor.AddChild(root_0, root_1);
            	    }

            	}

            	retval.Tree = root_0;

            	retval.Stop = input.LT(-1);

            	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            	adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

            }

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

    /// <summary>
    /// Parses one name-and-value pair of an aggregate. The first form is idMaybeWithArray followed
    /// by a literal or a nested aggregate. The second form is the same pair preceded by a Comma.
    /// Both forms become ^(AggregateComponent Comma? idMaybeWithArray lit? aggregate?), and the
    /// comma stays in the tree for the second form.
    /// </summary>
    [GrammarRule("aggregateComponent")]
    private AstParserRuleReturnScope<object, IToken> aggregateComponent()
    {
    	var retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken Comma32 = null;
        AstParserRuleReturnScope<object, IToken> idMaybeWithArray31 = null;
        AstParserRuleReturnScope<object, IToken> lit33 = null;
        AstParserRuleReturnScope<object, IToken> aggregate34 = null;
        AstParserRuleReturnScope<object, IToken> idMaybeWithArray35 = null;
        AstParserRuleReturnScope<object, IToken> lit36 = null;
        AstParserRuleReturnScope<object, IToken> aggregate37 = null;

        RewriteRuleTokenStream stream_Comma = new RewriteRuleTokenStream(adaptor,"token Comma");
        RewriteRuleSubtreeStream stream_idMaybeWithArray = new RewriteRuleSubtreeStream(adaptor,"rule idMaybeWithArray");
        RewriteRuleSubtreeStream stream_lit = new RewriteRuleSubtreeStream(adaptor,"rule lit");
        RewriteRuleSubtreeStream stream_aggregate = new RewriteRuleSubtreeStream(adaptor,"rule aggregate");
        try
        {
            // grammars/KrlTreeParser.g3:422:2: ( idMaybeWithArray ( lit | aggregate ) | Comma idMaybeWithArray ( lit | aggregate ) -> ^( AggregateComponent Comma idMaybeWithArray ( lit )? ( aggregate )? ) )
            int alt6 = 2;
            try
            {
                // A single lookahead token chooses the form: Id selects the first form and Comma
                // the second. When called from aggregate's loop, the token is already one of these
                // two.
                int LA6_0 = input.LA(1);

                if ( (LA6_0 == Id) )
                {
                    alt6 = 1;
                }
                else if ( (LA6_0 == Comma) )
                {
                    alt6 = 2;
                }
                else
                {
                    // Any other token cannot start a component, so the rule fails with
                    // NoViableAltException, which the catch below turns into an error node.
                    NoViableAltException nvae_d6s0 =
                        new NoViableAltException("", 91, 0, input);

                    throw nvae_d6s0;
                }
            }
            finally
            {
            }
            switch (alt6)
            {
                case 1:
                    // grammars/KrlTreeParser.g3:424:3: idMaybeWithArray ( lit | aggregate )
                    {
                    	// The name may be a plain identifier or one with an array part, and
                    	// idMaybeWithArray handles both.
                    	PushFollow(Follow._idMaybeWithArray_in_aggregateComponent6996);
                    	idMaybeWithArray31 = idMaybeWithArray();
                    	PopFollow();

                    	stream_idMaybeWithArray.Add(idMaybeWithArray31.Tree);
                    	// grammars/KrlTreeParser.g3:425:2: ( lit | aggregate )
                    	int alt4 = 2;
                    	try
                    	{
                    	    // The value is a literal when the next token is in the LiteralBin to
                    	    // LiteralString range, is one of the two numbered types, or is Plus.
                    	    // An opening brace means a nested aggregate is parsed by recursion.
                    	    // For example, "a { b x }" nests a complete Aggregate as the value of
                    	    // a.
                    	    int LA4_0 = input.LA(1);

                    	    if ( ((LA4_0 >= LiteralBin && LA4_0 <= LiteralString) || LA4_0 == 201 || LA4_0 == 212 || LA4_0 == Plus) )
                    	    {
                    	        alt4 = 1;
                    	    }
                    	    else if ( (LA4_0 == BracketCurlyLeft) )
                    	    {
                    	        alt4 = 2;
                    	    }
                    	    else
                    	    {
                    	        // When the value starts with neither a literal token nor "{", no
                    	        // value form fits and parsing of this component fails.
                    	        NoViableAltException nvae_d4s0 =
                    	            new NoViableAltException("", 89, 0, input);

                    	        throw nvae_d4s0;
                    	    }
                    	}
                    	finally
                    	{
                    	}
                    	switch (alt4)
                    	{
                    	    case 1:
                    	        // grammars/KrlTreeParser.g3:0:0: lit
                    	        {
                    	        	PushFollow(Follow._lit_in_aggregateComponent6999);
                    	        	lit33 = lit();
                    	        	PopFollow();

                    	        	stream_lit.Add(lit33.Tree);

                    	        }
                    	        break;
                    	    case 2:
                    	        // grammars/KrlTreeParser.g3:425:6: aggregate
                    	        {
                    	        	PushFollow(Follow._aggregate_in_aggregateComponent7003);
                    	        	// Recursing into aggregate allows values to nest to any depth,
                    	        	// with each level producing its own Aggregate subtree.
                    	        	aggregate34 = aggregate();
                    	        	PopFollow();

                    	        	stream_aggregate.Add(aggregate34.Tree);

                    	        }
                    	        break;

                    	}


                    	// AST REWRITE
                    	// elements:          lit, idMaybeWithArray, aggregate
                    	// token labels:      
                    	// rule labels:       retval
                    	// token list labels: 
                    	// rule list labels:  
                    	// wildcard labels: 
                    	retval.Tree = root_0;
                    	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

                    	root_0 = (object)adaptor.Nil();
                    	// 426:2: -> ^( AggregateComponent idMaybeWithArray ( lit )? ( aggregate )? )
                    	{
                    	    // grammars/KrlTreeParser.g3:426:5: ^( AggregateComponent idMaybeWithArray ( lit )? ( aggregate )? )
                    	    {
                    	    object root_1 = (object)adaptor.Nil();
                    	    // Only one of lit and aggregate was parsed, so exactly one of the two
                    	    // optional additions below finds an element. The node therefore ends
                    	    // up with two children: the name and its value.
                    	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(AggregateComponent, "AggregateComponent"), root_1);

                    	    adaptor.AddChild(root_1, stream_idMaybeWithArray.NextTree());
                    	    // grammars/KrlTreeParser.g3:426:44: ( lit )?
                    	    if ( stream_lit.HasNext )
                    	    {
                    	        adaptor.AddChild(root_1, stream_lit.NextTree());

                    	    }
                    	    // Resetting the optional streams rewinds their cursors after this
                    	    // single use.
                    	    stream_lit.Reset();
                    	    // grammars/KrlTreeParser.g3:426:49: ( aggregate )?
                    	    if ( stream_aggregate.HasNext )
                    	    {
                    	        adaptor.AddChild(root_1, stream_aggregate.NextTree());

                    	    }
                    	    stream_aggregate.Reset();

                    	    adaptor.AddChild(root_0, root_1);
                    	    }

                    	}

                    	// The tree is only stored here. The stop token and post-processing are
                    	// applied once after the switch and cover both forms.
                    	retval.Tree = root_0;

                    }
                    break;
                case 2:
                    // grammars/KrlTreeParser.g3:428:3: Comma idMaybeWithArray ( lit | aggregate )
                    {
                    	// The Comma is consumed first and saved so it can become the node's first
                    	// child, which lets a consumer tell later components from the first.
                    	Comma32=(IToken)Match(input,Comma,Follow._Comma_in_aggregateComponent7029);
                    	stream_Comma.Add(Comma32);

                    	PushFollow(Follow._idMaybeWithArray_in_aggregateComponent7031);
                    	idMaybeWithArray35 = idMaybeWithArray();
                    	PopFollow();

                    	stream_idMaybeWithArray.Add(idMaybeWithArray35.Tree);
                    	// grammars/KrlTreeParser.g3:429:2: ( lit | aggregate )
                    	int alt5 = 2;
                    	try
                    	{
                    	    int LA5_0 = input.LA(1);

                    	    // This uses the same value test as the first form, so a component
                    	    // after a comma accepts exactly the same literal and nested-aggregate
                    	    // values.
                    	    if ( ((LA5_0 >= LiteralBin && LA5_0 <= LiteralString) || LA5_0 == 201 || LA5_0 == 212 || LA5_0 == Plus) )
                    	    {
                    	        alt5 = 1;
                    	    }
                    	    else if ( (LA5_0 == BracketCurlyLeft) )
                    	    {
                    	        alt5 = 2;
                    	    }
                    	    else
                    	    {
                    	        NoViableAltException nvae_d5s0 =
                    	            new NoViableAltException("", 90, 0, input);

                    	        throw nvae_d5s0;
                    	    }
                    	}
                    	finally
                    	{
                    	}
                    	switch (alt5)
                    	{
                    	    case 1:
                    	        // grammars/KrlTreeParser.g3:0:0: lit
                    	        {
                    	        	PushFollow(Follow._lit_in_aggregateComponent7034);
                    	        	lit36 = lit();
                    	        	PopFollow();

                    	        	stream_lit.Add(lit36.Tree);

                    	        }
                    	        break;
                    	    case 2:
                    	        // grammars/KrlTreeParser.g3:429:6: aggregate
                    	        {
                    	        	PushFollow(Follow._aggregate_in_aggregateComponent7038);
                    	        	aggregate37 = aggregate();
                    	        	PopFollow();

                    	        	stream_aggregate.Add(aggregate37.Tree);

                    	        }
                    	        break;

                    	}


                    	// AST REWRITE
                    	// elements:          aggregate, Comma, lit, idMaybeWithArray
                    	// token labels:      
                    	// rule labels:       retval
                    	// token list labels: 
                    	// rule list labels:  
                    	// wildcard labels: 
                    	retval.Tree = root_0;
                    	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

                    	root_0 = (object)adaptor.Nil();
                    	// 430:2: -> ^( AggregateComponent Comma idMaybeWithArray ( lit )? ( aggregate )? )
                    	{
                    	    // grammars/KrlTreeParser.g3:431:3: ^( AggregateComponent Comma idMaybeWithArray ( lit )? ( aggregate )? )
                    	    {
                    	    object root_1 = (object)adaptor.Nil();
                    	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(AggregateComponent, "AggregateComponent"), root_1);

                    	    // The comma comes before the name in the rebuilt node, giving
                    	    // AggregateComponent(",", name, value) for this form.
                    	    adaptor.AddChild(root_1, stream_Comma.NextNode());
                    	    adaptor.AddChild(root_1, stream_idMaybeWithArray.NextTree());
                    	    // grammars/KrlTreeParser.g3:431:50: ( lit )?
                    	    if ( stream_lit.HasNext )
                    	    {
                    	        adaptor.AddChild(root_1, stream_lit.NextTree());

                    	    }
                    	    stream_lit.Reset();
                    	    // grammars/KrlTreeParser.g3:431:55: ( aggregate )?
                    	    if ( stream_aggregate.HasNext )
                    	    {
                    	        adaptor.AddChild(root_1, stream_aggregate.NextTree());

                    	    }
                    	    stream_aggregate.Reset();

                    	    adaptor.AddChild(root_0, root_1);
                    	    }

                    	}

                    	retval.Tree = root_0;

                    }
                    break;

            }
            // This runs after either alternative, so both forms get the same stop token,
            // unwrapping and token boundaries.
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

    /// <summary>
    /// Parses one logicalExpression, optionally followed by an EqualityOperator and a second
    /// logicalExpression, and returns ^(Expression left EqualityOperator? right?). For example, "p
    /// op q" gives Expression(p, op, q), while "p" alone gives Expression(p). Only one
    /// EqualityOperator is consumed, so a second one is left in the input for the caller.
    /// </summary>
    [GrammarRule("expression")]
    public AstParserRuleReturnScope<object, IToken> expression()
    {
    	var retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken EqualityOperator39 = null;
        AstParserRuleReturnScope<object, IToken> logicalExpression38 = null;
        AstParserRuleReturnScope<object, IToken> logicalExpression40 = null;

        RewriteRuleTokenStream stream_EqualityOperator = new RewriteRuleTokenStream(adaptor,"token EqualityOperator");
        RewriteRuleSubtreeStream stream_logicalExpression = new RewriteRuleSubtreeStream(adaptor,"rule logicalExpression");
        try
        {
            // grammars/KrlTreeParser.g3:437:2: ( left= logicalExpression ( EqualityOperator right= logicalExpression )? -> ^( Expression $left ( EqualityOperator )? ( $right )? ) )
            // grammars/KrlTreeParser.g3:439:3: logicalExpression ( EqualityOperator logicalExpression )?
            {
            	PushFollow(Follow._logicalExpression_in_expression7077);
            	logicalExpression38 = logicalExpression();
            	PopFollow();

            	stream_logicalExpression.Add(logicalExpression38.Tree);
            	// grammars/KrlTreeParser.g3:440:3: ( EqualityOperator logicalExpression )?
            	int alt7 = 2;
            	try
            	{
            	    // One token of lookahead is enough, because the comparison part can only begin
            	    // with an EqualityOperator.
            	    int LA7_0 = input.LA(1);

            	    if ( (LA7_0 == EqualityOperator) )
            	    {
            	        alt7 = 1;
            	    }
            	}
            	finally
            	{
            	}
            	switch (alt7)
            	{
            	    case 1:
            	        // grammars/KrlTreeParser.g3:441:5: EqualityOperator logicalExpression
            	        {
            	        	// The operator token is stored so it can sit between the two operands
            	        	// in the rebuilt node.
            	        	EqualityOperator39=(IToken)Match(input,EqualityOperator,Follow._EqualityOperator_in_expression7080);
            	        	stream_EqualityOperator.Add(EqualityOperator39);

            	        	// grammars/KrlTreeParser.g3:443:5: logicalExpression
            	        	{
            	        		PushFollow(Follow._logicalExpression_in_expression7084);
            	        		logicalExpression40 = logicalExpression();
            	        		PopFollow();

            	        		stream_logicalExpression.Add(logicalExpression40.Tree);

            	        	}

            	        }
            	        break;

            	}


            	// AST REWRITE
            	// elements:          logicalExpression, EqualityOperator
            	// token labels:      
            	// rule labels:       retval
            	// token list labels: 
            	// rule list labels:  
            	// wildcard labels: 
            	retval.Tree = root_0;

            	// The labelled left and right streams are built from the individual results rather
            	// than from stream_logicalExpression. When no comparison was parsed,
            	// logicalExpression40 is still null, so stream_right holds nothing and the right
            	// operand is left out of the tree.
            	RewriteRuleSubtreeStream stream_left = new RewriteRuleSubtreeStream(adaptor, "rule left", logicalExpression38!=null ? logicalExpression38.Tree : null);
            	RewriteRuleSubtreeStream stream_right = new RewriteRuleSubtreeStream(adaptor, "rule right", logicalExpression40!=null ? logicalExpression40.Tree : null);
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	root_0 = (object)adaptor.Nil();
            	// 445:3: -> ^( Expression $left ( EqualityOperator )? ( $right )? )
            	{
            	    // grammars/KrlTreeParser.g3:446:5: ^( Expression $left ( EqualityOperator )? ( $right )? )
            	    {
            	    object root_1 = (object)adaptor.Nil();
            	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(Expression, "Expression"), root_1);

            	    // The left operand is always the first child, so a consumer can read child 0
            	    // without checking whether a comparison is present.
            	    adaptor.AddChild(root_1, stream_left.NextTree());
            	    // grammars/KrlTreeParser.g3:446:36: ( EqualityOperator )?
            	    if ( stream_EqualityOperator.HasNext )
            	    {
            	        adaptor.AddChild(root_1, stream_EqualityOperator.NextNode());

            	    }
            	    stream_EqualityOperator.Reset();
            	    // grammars/KrlTreeParser.g3:446:54: ( $right )?
            	    if ( stream_right.HasNext )
            	    {
            	        adaptor.AddChild(root_1, stream_right.NextTree());

            	    }
            	    stream_right.Reset();

            	    adaptor.AddChild(root_0, root_1);
            	    }

            	}

            	retval.Tree = root_0;

            }

            // LT(-1) is the last token consumed, which is the end of the right operand when there
            // is one and otherwise the end of the left operand.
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

    /// <summary>
    /// Parses one addition followed by zero or more followingAddition parts, and returns a flat
    /// ^(LogicalExpression addition followingAddition*). The operands do not nest by operator; each
    /// part beginning with an operator becomes a sibling in source order. For example, "a And b Or
    /// c" yields an addition for a and then one followingAddition for each of the two operator-led
    /// parts.
    /// </summary>
    [GrammarRule("logicalExpression")]
    public AstParserRuleReturnScope<object, IToken> logicalExpression()
    {
    	var retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        AstParserRuleReturnScope<object, IToken> addition41 = null;
        AstParserRuleReturnScope<object, IToken> followingAddition42 = null;

        RewriteRuleSubtreeStream stream_followingAddition = new RewriteRuleSubtreeStream(adaptor,"rule followingAddition");
        RewriteRuleSubtreeStream stream_addition = new RewriteRuleSubtreeStream(adaptor,"rule addition");
        try
        {
            // grammars/KrlTreeParser.g3:452:2: ( addition ( followingAddition )* -> ^( LogicalExpression addition ( followingAddition )* ) )
            // grammars/KrlTreeParser.g3:454:3: addition ( followingAddition )*
            {
            	PushFollow(Follow._addition_in_logicalExpression7130);
            	addition41 = addition();
            	PopFollow();

            	stream_addition.Add(addition41.Tree);
            	// grammars/KrlTreeParser.g3:455:2: ( followingAddition )*
            	do 
            	{
            	    int alt8 = 2;
            	    try
            	    {
            	        int LA8_0 = input.LA(1);

            	        // The loop continues only while the next token is And, Or, a type in the
            	        // BAnd to BExOr range, or one of the two numbered types. These are the
            	        // tokens that begin a followingAddition.
            	        if ( (LA8_0 == And || (LA8_0 >= BAnd && LA8_0 <= BExOr) || LA8_0 == 128 || LA8_0 == 36 || LA8_0 == Or) )
            	        {
            	            alt8 = 1;
            	        }


            	    }
            	    finally
            	    {
            	    }
            	    // Any other token ends the repetition. Zero repetitions is valid, and then the
            	    // tree holds just the addition.
            	    if ( alt8 != 1 )
            	        break;

            	    // grammars/KrlTreeParser.g3:0:0: followingAddition
            	    PushFollow(Follow._followingAddition_in_logicalExpression7132);
            	    // Each pass consumes one operator-led part and adds it to the stream, so all
            	    // parts are kept in the order they were parsed.
            	    followingAddition42 = followingAddition();
            	    PopFollow();

            	    stream_followingAddition.Add(followingAddition42.Tree);
            	} while (true);


            	// AST REWRITE
            	// elements:          followingAddition, addition
            	// token labels:      
            	// rule labels:       retval
            	// token list labels: 
            	// rule list labels:  
            	// wildcard labels: 
            	retval.Tree = root_0;
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	root_0 = (object)adaptor.Nil();
            	// 455:27: -> ^( LogicalExpression addition ( followingAddition )* )
            	{
            	    // grammars/KrlTreeParser.g3:456:2: ^( LogicalExpression addition ( followingAddition )* )
            	    {
            	    object root_1 = (object)adaptor.Nil();
            	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(LogicalExpression, "LogicalExpression"), root_1);

            	    // The leading addition is always the first child, and the following parts come
            	    // after it.
            	    adaptor.AddChild(root_1, stream_addition.NextTree());
            	    // grammars/KrlTreeParser.g3:456:32: ( followingAddition )*
            	    while ( stream_followingAddition.HasNext )
            	    {
            	        // All followingAddition subtrees are appended in the order they were
            	        // parsed, so the source order of the operators is preserved in the
            	        // children.
            	        adaptor.AddChild(root_1, stream_followingAddition.NextTree());

            	    }
            	    stream_followingAddition.Reset();

            	    adaptor.AddChild(root_0, root_1);
            	    }

            	}

            	retval.Tree = root_0;

            }

            // The stop token is read after the loop, so the node's token range covers the whole
            // chain of additions.
            retval.Stop = input.LT(-1);

            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

        }
        catch (RecognitionException re)
        {
            // As in the other rules, a recognition error produces an error node that spans from
            // the start of this expression to the last token consumed.
            ReportError(re);
            Recover(input,re);
    		retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);

        }
        finally
        {
        }
        return retval;
    }

}
}
