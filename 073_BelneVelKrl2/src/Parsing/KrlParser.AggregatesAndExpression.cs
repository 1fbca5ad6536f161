/*
 * Parser rules that turn a token stream into tree nodes for structure member names, typed brace
 * aggregates and expressions with an optional equality comparison. Each rule records its first
 * token, peeks one or two tokens ahead with input.LA to pick an alternative, and consumes tokens
 * with Match. It calls sub-rules between PushFollow and PopFollow and collects the matched pieces
 * in rewrite streams, then builds a reshaped subtree under a node such as Aggregate or Expression.
 * aggregate and aggregateComponent call each other, so nested braces recurse to any depth. On a
 * RecognitionException a rule reports the error, resynchronises and returns an error node instead
 * of throwing.
 */
using Antlr.Runtime;
using Antlr.Runtime.Tree;

namespace BelneVel.Krl2.Parsing
{
public partial class KrlParser : Parser
{

        #region Rules


    // $ANTLR start "strucMemberId"
    // strucMemberId : ( Id | id= Id BracketSquareLeft index= LiteralNumber BracketSquareRight -> ^( $id $index) );
    [GrammarRule("strucMemberId")]
    private AstParserRuleReturnScope<object, IToken> strucMemberId()
    {
        // retval carries the built tree plus the first and last tokens covered; Start is taken
        // before anything is consumed so the error path can still span the rule's input.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        // root_0 stays null until an alternative runs; in the indexed alternative it is only set
        // during the rewrite.
        object root_0 = null;

        IToken Id1 = null;
        IToken id = null;
        IToken BracketSquareLeft2 = null;
        IToken index = null;
        IToken BracketSquareRight3 = null;

        object Id1_tree=null;
        // These streams hold matched tokens so the rewrite can pull them out in order; only the Id
        // and LiteralNumber streams are read back, so the bracket tokens are dropped from the
        // tree.
        RewriteRuleTokenStream stream_BracketSquareLeft = new RewriteRuleTokenStream(adaptor,"token BracketSquareLeft");
        RewriteRuleTokenStream stream_BracketSquareRight = new RewriteRuleTokenStream(adaptor,"token BracketSquareRight");
        RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");
        RewriteRuleTokenStream stream_LiteralNumber = new RewriteRuleTokenStream(adaptor,"token LiteralNumber");

        try 
    	{
            // Every path below either assigns alt66 or throws, so this starting value is never the
            // one that gets used.
            int alt66 = 2;
            try 
    	    {
    	        int LA66_0 = input.LA(1);

    	        if ( (LA66_0 == Id) )
    	        {
    	            // Both alternatives start with Id, so the second token decides: "a[3]" has
    	            // BracketSquareLeft and takes alternative 2, while "a," or "a" at line end
    	            // takes alternative 1.
    	            int LA66_1 = input.LA(2);

    	            if ( (LA66_1 == BracketSquareLeft) )
    	            {
    	                alt66 = 2;
    	            }
    	            else if ( (LA66_1 == Comma || LA66_1 == Newline) )
    	            {
    	                alt66 = 1;
    	            }
    	            else 
    	            {
    	                // Any other token after the Id, such as a Colon, fails prediction here, so
    	                // a bare member name is accepted only before a Comma or Newline.
    	                NoViableAltException nvae_b = new NoViableAltException("", 66, 1, input);

    	                throw nvae_b;
    	            }
    	        }
    	        else 
    	        {
    	            NoViableAltException nvae_a = new NoViableAltException("", 66, 0, input);

    	            throw nvae_a;
    	        }
    	    }
    	    catch (NoViableAltException nvae) 
    	    {
    	        // NoViableAltException is a RecognitionException, so rethrowing it lands in this
    	        // method's outer catch, which reports the error and returns an error node.
    	        throw;
    	    }
            switch (alt66) 
            {
                case 1 :
                    // Id
                    {
                    	// The bare-name alternative skips the rewrite: the Id node is added under
                    	// a nil root, which RulePostProcessing later collapses to the Id node
                    	// itself.
                    	root_0 = adaptor.Nil();

                    	// Match consumes the token only if it has the expected type; the Follow
                    	// set is what error recovery uses to resynchronise.
                    	Id1 = (IToken)Match(input,Id,Follow._Id_in_strucMemberId6167); 
                    	Id1_tree = adaptor.Create(Id1);
                    	adaptor.AddChild(root_0, Id1_tree);

                    }
                    break;
                case 2 :
                    // id= Id BracketSquareLeft index= LiteralNumber BracketSquareRight
                    {
                    	// In the indexed form the tokens go into streams rather than straight into
                    	// the tree, because the tree is built afterwards by the rewrite.
                    	id = (IToken)Match(input,Id,Follow._Id_in_strucMemberId6171); 
                    	stream_Id.Add(id);

                    	BracketSquareLeft2 = (IToken)Match(input,BracketSquareLeft,Follow._BracketSquareLeft_in_strucMemberId6173); 
                    	stream_BracketSquareLeft.Add(BracketSquareLeft2);

                    	index = (IToken)Match(input,LiteralNumber,Follow._LiteralNumber_in_strucMemberId6175); 
                    	stream_LiteralNumber.Add(index);

                    	BracketSquareRight3 = (IToken)Match(input,BracketSquareRight,Follow._BracketSquareRight_in_strucMemberId6177); 
                    	stream_BracketSquareRight.Add(BracketSquareRight3);



                    	// AST REWRITE
                    	// elements:          Id, LiteralNumber
                    	retval.Tree = root_0;
                    	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

                    	// Resetting root_0 to a fresh nil node discards any tree made so far and
                    	// starts the rewritten shape.
                    	root_0 = adaptor.Nil();
                    	// -> ^( $id $index)
                    	{
                    	    object root_1 = adaptor.Nil();
                    	    // BecomeRoot makes the Id node the parent and the number its child, so
                    	    // "a[3]" yields ^(a 3) with no bracket nodes.
                    	    root_1 = adaptor.BecomeRoot(stream_Id.NextNode(), root_1);

                    	    adaptor.AddChild(root_1, stream_LiteralNumber.NextNode());

                    	    adaptor.AddChild(root_0, root_1);
                    	}


                    	retval.Tree = root_0;
                    }
                    break;

            }
            // LT(-1) is the last token consumed, which marks where this rule ended.
            retval.Stop = input.LT(-1);

            	// A nil root with a single child is replaced by that child, so callers get one
            	// node rather than a list wrapper.
            	retval.Tree = adaptor.RulePostProcessing(root_0);
            	// Recording the start and stop tokens lets later stages map the subtree back to
            	// its source span.
            	adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

        }

    	catch (RecognitionException re) 
    	{
            // After reporting, Recover skips tokens to a resync point and the error node covers
            // Start through the last consumed token, so the caller receives a tree and parsing
            // goes on.
            ReportError(re);
            Recover(input,re);
    	    retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);

        }
        finally 
    	{
        }
        return retval;
    }

    // $ANTLR start "strucLitType"
    // strucLitType : dataType Colon -> ^( StrucLitType dataType ) ;
    [GrammarRule("strucLitType")]
    private AstParserRuleReturnScope<object, IToken> strucLitType()
    {
        // Parses a type name followed by a colon, the optional prefix that can open an aggregate.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken Colon4 = null;
        AstParserRuleReturnScope<object, IToken> dataType3 = null;

        RewriteRuleTokenStream stream_Colon = new RewriteRuleTokenStream(adaptor,"token Colon");
        RewriteRuleSubtreeStream stream_dataType = new RewriteRuleSubtreeStream(adaptor,"rule dataType");
        try 
    	{
            // dataType Colon
            {
            	// PushFollow records what may follow dataType so recovery inside that rule knows
            	// where to stop; PopFollow removes it once the call returns.
            	PushFollow(Follow._dataType_in_strucLitType6203);
            	dataType3 = dataType();
            	PopFollow();

            	stream_dataType.Add(dataType3.Tree);
            	// The colon is required; without it the rule fails and returns an error node
            	// through the catch below.
            	Colon4 = (IToken)Match(input,Colon,Follow._Colon_in_strucLitType6205); 
            	stream_Colon.Add(Colon4);



            	// AST REWRITE
            	// elements:          dataType
            	retval.Tree = root_0;
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	root_0 = adaptor.Nil();
            	// -> ^( StrucLitType dataType )
            	{
            	    object root_1 = adaptor.Nil();
            	    // The Colon is dropped and the type is wrapped in a StrucLitType node, so a
            	    // prefix such as "T:" becomes ^(StrucLitType <dataType tree>).
            	    root_1 = adaptor.BecomeRoot(adaptor.Create(StrucLitType, "StrucLitType"), root_1);

            	    adaptor.AddChild(root_1, stream_dataType.NextTree());

            	    adaptor.AddChild(root_0, root_1);
            	}


            	retval.Tree = root_0;
            }

            retval.Stop = input.LT(-1);

            	retval.Tree = adaptor.RulePostProcessing(root_0);
            	adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

        }

    	catch (RecognitionException re) 
    	{
            // Same recovery as the other rules: report, resynchronise and hand back an error node
            // spanning the consumed tokens.
            ReportError(re);
            Recover(input,re);
    	    retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);

        }
        finally 
    	{
        }
        return retval;
    }

    // $ANTLR start "aggregate"
    // aggregate : BracketCurlyLeft ( strucLitType )? aggregateComponent ( Comma aggregateComponent )* BracketCurlyRight -> ^( Aggregate BracketCurlyLeft ( strucLitType )? ( aggregateComponent )+ BracketCurlyRight ) ;
    [GrammarRule("aggregate")]
    public AstParserRuleReturnScope<object, IToken> aggregate()
    {
        // Parses a brace-delimited list of one or more named components, with an optional type
        // prefix after the opening brace.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken BracketCurlyLeft5 = null;
        IToken Comma7 = null;
        IToken BracketCurlyRight9 = null;
        AstParserRuleReturnScope<object, IToken> strucLitType6 = null;
        AstParserRuleReturnScope<object, IToken> aggregateComponent8 = null;
        AstParserRuleReturnScope<object, IToken> aggregateComponent10 = null;

        RewriteRuleTokenStream stream_Comma = new RewriteRuleTokenStream(adaptor,"token Comma");
        RewriteRuleTokenStream stream_BracketCurlyLeft = new RewriteRuleTokenStream(adaptor,"token BracketCurlyLeft");
        RewriteRuleTokenStream stream_BracketCurlyRight = new RewriteRuleTokenStream(adaptor,"token BracketCurlyRight");
        RewriteRuleSubtreeStream stream_aggregateComponent = new RewriteRuleSubtreeStream(adaptor,"rule aggregateComponent");
        RewriteRuleSubtreeStream stream_strucLitType = new RewriteRuleSubtreeStream(adaptor,"rule strucLitType");
        try 
    	{
            // BracketCurlyLeft ( strucLitType )? aggregateComponent ( Comma aggregateComponent )* BracketCurlyRight
            {
            	// The opening brace must come first; it is kept and later becomes the first child
            	// of the Aggregate node.
            	BracketCurlyLeft5 = (IToken)Match(input,BracketCurlyLeft,Follow._BracketCurlyLeft_in_aggregate6229); 
            	stream_BracketCurlyLeft.Add(BracketCurlyLeft5);

            	// ( strucLitType )?
            	int alt67 = 2;
            	try 
            	{
            	    int LA67_0 = input.LA(1);

            	    // Two raw token types, any type from Int through InternalStrucs and Real are
            	    // taken as the start of a type prefix straight away; the range test depends on
            	    // those token numbers being contiguous.
            	    if ( (LA67_0 == 33 || LA67_0 == 58 || (LA67_0 >= Int && LA67_0 <= InternalStrucs) || LA67_0 == Real) )
            	    {
            	        alt67 = 1;
            	    }
            	    else if ( (LA67_0 == Id) )
            	    {
            	        // An Id is ambiguous because a component also starts with a name, so it
            	        // counts as a type prefix only when a Colon follows: "{T: x 1}" has a
            	        // prefix, "{x 1}" does not.
            	        int LA67_2 = input.LA(2);

            	        if ( (LA67_2 == Colon) )
            	        {
            	            alt67 = 1;
            	        }
            	    }
            	}
            	catch (NoViableAltException nvae) 
            	{
            	    throw;
            	}
            	// When no prefix is predicted alt67 stays 2, the switch does nothing and parsing
            	// goes straight to the first component; no exception is raised for a missing
            	// prefix.
            	switch (alt67) 
            	{
            	    case 1 :
            	        // strucLitType
            	        {
            	        	PushFollow(Follow._strucLitType_in_aggregate6231);
            	        	strucLitType6 = strucLitType();
            	        	PopFollow();

            	        	stream_strucLitType.Add(strucLitType6.Tree);

            	        }
            	        break;

            	}

            	// At least one component is required, so an empty "{}" fails inside
            	// aggregateComponent.
            	PushFollow(Follow._aggregateComponent_in_aggregate6234);
            	aggregateComponent8 = aggregateComponent();
            	PopFollow();

            	stream_aggregateComponent.Add(aggregateComponent8.Tree);
            	// ( Comma aggregateComponent )*
            	while (true)
            	{
            	    	// Each pass peeks once: a Comma means another component follows, and
            	    	// anything else ends the list.
            	    	int alt68 = 2;
            	    	try 
            	    	{
            	    	    int LA68_0 = input.LA(1);

            	    	    if ( (LA68_0 == Comma) )
            	    	    {
            	    	        alt68 = 1;
            	    	    }
            	    	}
            	    	catch (NoViableAltException nvae) 
            	    	{
            	    	    throw;
            	    	}
            		// Leaving the loop on any non-comma token passes control to the closing-brace
            		// match, which fails if the list was not properly closed.
            		if (alt68 != 1)
            		{
            		    break;
            		}

            		// Comma aggregateComponent
            		Comma7 = (IToken)Match(input,Comma,Follow._Comma_in_aggregate6237); 
            		stream_Comma.Add(Comma7);

            		PushFollow(Follow._aggregateComponent_in_aggregate6239);
            		aggregateComponent10 = aggregateComponent();
            		PopFollow();

            		stream_aggregateComponent.Add(aggregateComponent10.Tree);
            	}

            	// The closing brace is kept as the last child, so the Aggregate node's children
            	// run from brace to brace.
            	BracketCurlyRight9 = (IToken)Match(input,BracketCurlyRight,Follow._BracketCurlyRight_in_aggregate6243); 
            	stream_BracketCurlyRight.Add(BracketCurlyRight9);



            	// AST REWRITE
            	// elements:          aggregateComponent, BracketCurlyRight, strucLitType, BracketCurlyLeft
            	retval.Tree = root_0;
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	root_0 = adaptor.Nil();
            	// -> ^( Aggregate BracketCurlyLeft ( strucLitType )? ( aggregateComponent )+ BracketCurlyRight )
            	{
            	    object root_1 = adaptor.Nil();
            	    // The resulting shape is ^(Aggregate { prefix? components }): "{x 1, y 2}"
            	    // yields the two braces around two AggregateComponent subtrees.
            	    root_1 = adaptor.BecomeRoot(adaptor.Create(Aggregate, "Aggregate"), root_1);

            	    adaptor.AddChild(root_1, stream_BracketCurlyLeft.NextNode());
            	    // ( strucLitType )?
            	    if (stream_strucLitType.HasNext)
            	    {
            	        adaptor.AddChild(root_1, stream_strucLitType.NextTree());

            	    }
            	    stream_strucLitType.Reset();
            	    // The rewrite demands one or more components; the parse above always adds the
            	    // first one, so this check only enforces that shape.
            	    if (!(stream_aggregateComponent.HasNext))
            	    {
            	        throw new RewriteEarlyExitException();
            	    }
            	    // Components are appended in the order they were parsed, which keeps source
            	    // order in the tree.
            	    while (stream_aggregateComponent.HasNext)
            	    {
            	        adaptor.AddChild(root_1, stream_aggregateComponent.NextTree());

            	    }
            	    stream_aggregateComponent.Reset();
            	    adaptor.AddChild(root_1, stream_BracketCurlyRight.NextNode());

            	    adaptor.AddChild(root_0, root_1);
            	}


            	retval.Tree = root_0;
            }

            retval.Stop = input.LT(-1);

            	retval.Tree = adaptor.RulePostProcessing(root_0);
            	adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

        }

    	catch (RecognitionException re) 
    	{
            ReportError(re);
            Recover(input,re);
    	    retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);

        }
        finally 
    	{
        }
        return retval;
    }

    // $ANTLR start "aggregateComponent"
    // aggregateComponent : idMaybeWithArray ( lit | aggregate ) -> ^( AggregateComponent idMaybeWithArray ( lit )? ( aggregate )? ) ;
    [GrammarRule("aggregateComponent")]
    private AstParserRuleReturnScope<object, IToken> aggregateComponent()
    {
        // Parses one aggregate entry: a name, possibly indexed, followed by either a literal value
        // or a nested aggregate.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        AstParserRuleReturnScope<object, IToken> idMaybeWithArray11 = null;
        AstParserRuleReturnScope<object, IToken> lit12 = null;
        AstParserRuleReturnScope<object, IToken> aggregate13 = null;

        RewriteRuleSubtreeStream stream_idMaybeWithArray = new RewriteRuleSubtreeStream(adaptor,"rule idMaybeWithArray");
        RewriteRuleSubtreeStream stream_lit = new RewriteRuleSubtreeStream(adaptor,"rule lit");
        RewriteRuleSubtreeStream stream_aggregate = new RewriteRuleSubtreeStream(adaptor,"rule aggregate");
        try 
    	{
            // idMaybeWithArray ( lit | aggregate )
            {
            	// The name comes first and is stored for the rewrite.
            	PushFollow(Follow._idMaybeWithArray_in_aggregateComponent6278);
            	idMaybeWithArray11 = idMaybeWithArray();
            	PopFollow();

            	stream_idMaybeWithArray.Add(idMaybeWithArray11.Tree);
            	// ( lit | aggregate )
            	int alt69 = 2;
            	try 
            	{
            	    int LA69_0 = input.LA(1);

            	    // Token types from LiteralBin through LiteralString, two raw token types and
            	    // Plus pick the literal branch; BracketCurlyLeft picks a nested aggregate, and
            	    // any other token fails with NoViableAltException.
            	    if ( ((LA69_0 >= LiteralBin && LA69_0 <= LiteralString) || LA69_0 == 182 || LA69_0 == 193 || LA69_0 == Plus) )
            	    {
            	        alt69 = 1;
            	    }
            	    else if ( (LA69_0 == BracketCurlyLeft) )
            	    {
            	        alt69 = 2;
            	    }
            	    else 
            	    {
            	        NoViableAltException nvae_a = new NoViableAltException("", 69, 0, input);

            	        throw nvae_a;
            	    }
            	}
            	catch (NoViableAltException nvae) 
            	{
            	    throw;
            	}
            	switch (alt69) 
            	{
            	    case 1 :
            	        // lit
            	        {
            	        	PushFollow(Follow._lit_in_aggregateComponent6281);
            	        	lit12 = lit();
            	        	PopFollow();

            	        	stream_lit.Add(lit12.Tree);

            	        }
            	        break;
            	    case 2 :
            	        // aggregate
            	        {
            	        	// Calling aggregate here makes nesting recursive, so "x {y 1}" parses
            	        	// the inner braces as a full aggregate with its own components.
            	        	PushFollow(Follow._aggregate_in_aggregateComponent6285);
            	        	aggregate13 = aggregate();
            	        	PopFollow();

            	        	stream_aggregate.Add(aggregate13.Tree);

            	        }
            	        break;

            	}



            	// AST REWRITE
            	// elements:          idMaybeWithArray, lit, aggregate
            	retval.Tree = root_0;
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	root_0 = adaptor.Nil();
            	// -> ^( AggregateComponent idMaybeWithArray ( lit )? ( aggregate )? )
            	{
            	    object root_1 = adaptor.Nil();
            	    // Exactly one of lit or aggregate was parsed, so the node always has two
            	    // children: ^(AggregateComponent name value), where value is either the
            	    // literal or the nested Aggregate.
            	    root_1 = adaptor.BecomeRoot(adaptor.Create(AggregateComponent, "AggregateComponent"), root_1);

            	    adaptor.AddChild(root_1, stream_idMaybeWithArray.NextTree());
            	    // ( lit )?
            	    if (stream_lit.HasNext)
            	    {
            	        adaptor.AddChild(root_1, stream_lit.NextTree());

            	    }
            	    // Both optional streams are tested, but only the one filled by the chosen
            	    // branch has an item to add.
            	    stream_lit.Reset();
            	    // ( aggregate )?
            	    if (stream_aggregate.HasNext)
            	    {
            	        adaptor.AddChild(root_1, stream_aggregate.NextTree());

            	    }
            	    stream_aggregate.Reset();

            	    adaptor.AddChild(root_0, root_1);
            	}


            	retval.Tree = root_0;
            }

            retval.Stop = input.LT(-1);

            	retval.Tree = adaptor.RulePostProcessing(root_0);
            	adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

        }

    	catch (RecognitionException re) 
    	{
            // On failure the whole component becomes an error node, which aggregate still adds to
            // its component list.
            ReportError(re);
            Recover(input,re);
    	    retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);

        }
        finally 
    	{
        }
        return retval;
    }

    // $ANTLR start "expression"
    // expression : left= logicalExpression (op= EqualityOperator right= logicalExpression )? -> ^( Expression ^( LeftExpressionPart $left) ( EqualityOperator )? ( ^( RightExpressionPart $right) )? ) ;
    [GrammarRule("expression")]
    public AstParserRuleReturnScope<object, IToken> expression()
    {
        // Parses a logical expression, optionally compared with a second one through one
        // EqualityOperator.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken op = null;
        AstParserRuleReturnScope<object, IToken> left = null;
        AstParserRuleReturnScope<object, IToken> right = null;

        RewriteRuleTokenStream stream_EqualityOperator = new RewriteRuleTokenStream(adaptor,"token EqualityOperator");
        RewriteRuleSubtreeStream stream_logicalExpression = new RewriteRuleSubtreeStream(adaptor,"rule logicalExpression");
        try 
    	{
            // left= logicalExpression (op= EqualityOperator right= logicalExpression )?
            {
            	// The left side is always parsed; with no operator after it, the expression is
            	// just this one part.
            	PushFollow(Follow._logicalExpression_in_expression6322);
            	left = logicalExpression();
            	PopFollow();

            	stream_logicalExpression.Add(left.Tree);
            	// (op= EqualityOperator right= logicalExpression )?
            	int alt70 = 2;
            	try 
            	{
            	    int LA70_0 = input.LA(1);

            	    // Only one comparison is taken: after the right side there is no loop, so a
            	    // further EqualityOperator is left in the input for the caller to deal with.
            	    if ( (LA70_0 == EqualityOperator) )
            	    {
            	        alt70 = 1;
            	    }
            	}
            	catch (NoViableAltException nvae) 
            	{
            	    throw;
            	}
            	switch (alt70) 
            	{
            	    case 1 :
            	        // op= EqualityOperator right= logicalExpression
            	        {
            	        	// The operator token is kept so later stages can tell which comparison
            	        	// was written.
            	        	op = (IToken)Match(input,EqualityOperator,Follow._EqualityOperator_in_expression6325); 
            	        	stream_EqualityOperator.Add(op);

            	        	PushFollow(Follow._logicalExpression_in_expression6329);
            	        	right = logicalExpression();
            	        	PopFollow();

            	        	stream_logicalExpression.Add(right.Tree);

            	        }
            	        break;

            	}



            	// AST REWRITE
            	// elements:          right, EqualityOperator, left
            	retval.Tree = root_0;
            	// Left and right are both logicalExpression results, so each gets its own labelled
            	// stream to be placed in its own wrapper; right is null when no operator appeared,
            	// which leaves stream_right empty.
            	RewriteRuleSubtreeStream stream_left = new RewriteRuleSubtreeStream(adaptor, "rule left", left != null ? left.Tree : null);
            	RewriteRuleSubtreeStream stream_right = new RewriteRuleSubtreeStream(adaptor, "rule right", right != null ? right.Tree : null);
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	root_0 = adaptor.Nil();
            	// -> ^( Expression ^( LeftExpressionPart $left) ( EqualityOperator )? ( ^( RightExpressionPart $right) )? )
            	{
            	    object root_1 = adaptor.Nil();
            	    root_1 = adaptor.BecomeRoot(adaptor.Create(Expression, "Expression"), root_1);

            	    // ^( LeftExpressionPart $left)
            	    {
            	    object root_2 = adaptor.Nil();
            	    // The left side is always wrapped in LeftExpressionPart, even with no
            	    // comparison, so "x" yields ^(Expression ^(LeftExpressionPart x)) and
            	    // consumers find the left side in the same place every time.
            	    root_2 = adaptor.BecomeRoot(adaptor.Create(LeftExpressionPart, "LeftExpressionPart"), root_2);

            	    adaptor.AddChild(root_2, stream_left.NextTree());

            	    adaptor.AddChild(root_1, root_2);
            	    }
            	    // ( EqualityOperator )?
            	    if (stream_EqualityOperator.HasNext)
            	    {
            	        // When present, the operator sits between the two parts as a direct child
            	        // of Expression.
            	        adaptor.AddChild(root_1, stream_EqualityOperator.NextNode());

            	    }
            	    stream_EqualityOperator.Reset();
            	    // ( ^( RightExpressionPart $right) )?
            	    if (stream_right.HasNext)
            	    {
            	        // The right part is emitted only when an operator matched, so "a op b"
            	        // yields ^(Expression ^(LeftExpressionPart a) op ^(RightExpressionPart
            	        // b)).
            	        object root_2 = adaptor.Nil();
            	        root_2 = adaptor.BecomeRoot(adaptor.Create(RightExpressionPart, "RightExpressionPart"), root_2);

            	        adaptor.AddChild(root_2, stream_right.NextTree());

            	        adaptor.AddChild(root_1, root_2);

            	    }
            	    // Rewinding the optional streams leaves them reusable, matching the pattern
            	    // used for every optional element in these rules.
            	    stream_right.Reset();

            	    adaptor.AddChild(root_0, root_1);
            	}


            	retval.Tree = root_0;
            }

            retval.Stop = input.LT(-1);

            	retval.Tree = adaptor.RulePostProcessing(root_0);
            	adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

        }

    	catch (RecognitionException re) 
    	{
            // A failure anywhere in either side makes the whole expression an error node covering
            // the tokens consumed so far.
            ReportError(re);
            Recover(input,re);
    	    retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);

        }
        finally 
    	{
        }
        return retval;
    }

    // $ANTLR start "standAloneExpression"
    // standAloneExpression : expression Newline -> expression ;
    [GrammarRule("standAloneExpression")]
    public AstParserRuleReturnScope<object, IToken> standAloneExpression()
    {
        // Parses an expression that has to fill a line by itself, ending in a Newline.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken Newline15 = null;
        AstParserRuleReturnScope<object, IToken> expression14 = null;

        RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor,"token Newline");
        RewriteRuleSubtreeStream stream_expression = new RewriteRuleSubtreeStream(adaptor,"rule expression");
        try 
    	{
            // expression Newline
            {
            	// Everything up to the line end is handled by expression, including the optional
            	// comparison.
            	PushFollow(Follow._expression_in_standAloneExpression6376);
            	expression14 = expression();
            	PopFollow();

            	stream_expression.Add(expression14.Tree);
            	// The Newline is required; a leftover token before the line end, such as a second
            	// EqualityOperator, makes this match fail.
            	Newline15 = (IToken)Match(input,Newline,Follow._Newline_in_standAloneExpression6378); 
            	stream_Newline.Add(Newline15);



            	// AST REWRITE
            	// elements:          expression
            	retval.Tree = root_0;
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	root_0 = adaptor.Nil();
            	// -> expression
            	{
            	    // The result is the expression tree itself with the Newline dropped, so no
            	    // extra wrapper node appears for a statement-level expression.
            	    adaptor.AddChild(root_0, stream_expression.NextTree());

            	}


            	retval.Tree = root_0;
            }

            retval.Stop = input.LT(-1);

            	retval.Tree = adaptor.RulePostProcessing(root_0);
            	adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

        }

    	catch (RecognitionException re) 
    	{
            // The error node here spans the expression and whatever was consumed while looking for
            // the Newline.
            ReportError(re);
            Recover(input,re);
    	    retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);

        }
        finally 
    	{
        }
        return retval;
    }

    #endregion


}
}
