/*
 * Parses a call statement: a call name, a bracketed argument list whose slots may be empty, and a
 * line end. It builds the statement's tree under a CallStmt node. callStatement looks ahead three
 * tokens to pick one of three shapes, then calls callId for the name, expression for a leading
 * argument, callParameter once per comma, and newline for the end. Each sub-rule's tree is queued
 * in a rewrite stream and reassembled after all tokens are matched. Each method catches
 * RecognitionException itself, reports it, resynchronizes and returns an error node rather than
 * throwing.
 */
using System.Collections.Generic;
using Antlr.Runtime;
using Stack = System.Collections.Generic.Stack<object>;

using Hashtable = System.Collections.Hashtable;


	using Antlr.Runtime.Tree;

namespace  BelneVel.Krl2.SyntaxTree 
{


public partial class KrlTreeParser : Parser
{
    // Rule 'callStatement'
    // krl.g:687:1: callStatement : ( callId BracketLeft BracketRight newline -> ^( CallStmt callId BracketLeft BracketRight newline ) | callId BracketLeft first= expression (parameters+= callParameter )* BracketRight newline -> ^( CallStmt callId BracketLeft ^( ParameterList ^( CallParameter $first) ( $parameters)* ) BracketRight newline ) | callId BracketLeft (parameters+= callParameter )+ BracketRight newline -> ^( CallStmt callId BracketLeft ^( CallParameter ) ( $parameters)+ BracketRight newline ) );
    [GrammarRule("callStatement")]
    public AstParserRuleReturnScope<object, IToken> callStatement() 
    {
        // Returns a scope whose Tree is the rewritten CallStmt subtree (or an error node) and
        // whose Start and Stop are the first and last tokens consumed. For example, Foo() takes
        // alternative 1, Foo(a, b) takes alternative 2, and Foo(, b) takes alternative 3.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        // root_0 stays null until the chosen alternative's rewrite replaces it with a nil list
        // root, which RulePostProcessing then turns into the rule's tree.
        object root_0 = null;

        IToken BracketLeft38 = null;
        IToken BracketRight40 = null;
        IToken BracketLeft42 = null;
        IToken BracketRight45 = null;
        IToken BracketLeft48 = null;
        IToken BracketRight50 = null;
        // Shared by alternatives 2 and 3, and created only when a comma parameter is parsed, so it
        // stays null for a single-argument call in alternative 2.
        List<object> list_parameters = null;
        AstParserRuleReturnScope<object, IToken> callId36 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> newline39 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> callId41 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> expression43 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> callParameter44 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> newline46 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> callId47 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> callParameter49 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> newline51 = default(AstParserRuleReturnScope<object, IToken>);

        // Rewrite streams hold the matched tokens and subtrees until the tree rewrite pulls them
        // back out one at a time with NextNode or NextTree.
        RewriteRuleTokenStream stream_BracketRight = new RewriteRuleTokenStream(adaptor,"token BracketRight");
        RewriteRuleTokenStream stream_BracketLeft = new RewriteRuleTokenStream(adaptor,"token BracketLeft");
        RewriteRuleSubtreeStream stream_callId = new RewriteRuleSubtreeStream(adaptor,"rule callId");
        RewriteRuleSubtreeStream stream_newline = new RewriteRuleSubtreeStream(adaptor,"rule newline");
        RewriteRuleSubtreeStream stream_expression = new RewriteRuleSubtreeStream(adaptor,"rule expression");
        RewriteRuleSubtreeStream stream_callParameter = new RewriteRuleSubtreeStream(adaptor,"rule callParameter");
        try 
    	{
    	    // krl.g:688:5: ( callId BracketLeft BracketRight newline -> ^( CallStmt callId BracketLeft BracketRight newline ) | callId BracketLeft first= expression (parameters+= callParameter )* BracketRight newline -> ^( CallStmt callId BracketLeft ^( ParameterList ^( CallParameter $first) ( $parameters)* ) BracketRight newline ) | callId BracketLeft (parameters+= callParameter )+ BracketRight newline -> ^( CallStmt callId BracketLeft ^( CallParameter ) ( $parameters)+ BracketRight newline ) )
    	    int alt13 = 3;
    	    try 
    	    {
    	        // The decision needs three tokens: the first must be one that callId accepts, the
    	        // second an opening bracket, and the third tells the three shapes apart.
    	        int LA13_1 = input.LA(1);

    	        if ( ((LA13_1 >= Cast_From && LA13_1 <= Cclose) || LA13_1 == Copen || (LA13_1 >= Cread && LA13_1 <= Cwrite) || LA13_1 == Id || LA13_1 == Pulse || LA13_1 == Sread || LA13_1 == Swrite) )
    	        {
    	            int LA13_2 = input.LA(2);

    	            if ( (LA13_2 == BracketLeft) )
    	            {
    	                // A closing bracket means no arguments, a token that can begin an
    	                // expression means a leading argument, and a comma means the first
    	                // argument slot is empty; any other token raises NoViableAltException,
    	                // which the outer catch turns into an error node.
    	                switch ( input.LA(3) ) 
    	                {
    	                case BracketRight:
    	                    {
    	                    alt13 = 1;
    	                    }
    	                    break;
    	                case 35:
    	                case 47:
    	                case BracketLeft:
    	                case Id:
    	                case LiteralBin:
    	                case 190:
    	                case 191:
    	                case 192:
    	                case 193:
    	                case LiteralString:
    	                case Minus:
    	                case Not:
    	                case NrSign:
    	                case Plus:
    	                    {
    	                    alt13 = 2;
    	                    }
    	                    break;
    	                case Comma:
    	                    {
    	                    alt13 = 3;
    	                    }
    	                    break;
    	                default:
    	                    NoViableAltException nvae_d13s2 =
    	                        new NoViableAltException("", 196, 2, input);

    	                    throw nvae_d13s2;
    	                }

    	            }
    	            else 
    	            {
    	                // Reached when the call name is not followed by an opening bracket, so no
    	                // alternative fits.
    	                NoViableAltException nvae_d13s1 =
    	                    new NoViableAltException("", 196, 1, input);

    	                throw nvae_d13s1;
    	            }
    	        }
    	        else 
    	        {
    	            // Reached when the first token cannot be a call name at all.
    	            NoViableAltException nvae_d13s0 =
    	                new NoViableAltException("", 196, 0, input);

    	            throw nvae_d13s0;
    	        }
    	    }
    	    finally 
    	    {
    	    }
    	    
    	    switch (alt13) 
    	    {
    	        case 1 :
    	            // krl.g:689:5: callId BracketLeft BracketRight newline
    	            {
    	            	// PushFollow records what may follow this sub-rule so that error recovery
    	            	// inside callId can resynchronize; PopFollow drops the entry once callId
    	            	// returns.
    	            	PushFollow(Follow._callId_in_callStatement10941);
    	            	callId36 = callId();
    	            	PopFollow();

    	            	// Each matched piece is queued in its stream, and the rewrite below
    	            	// dequeues the pieces in the same order to attach them under CallStmt.
    	            	stream_callId.Add(callId36.Tree);
    	            	BracketLeft38 = (IToken)Match(input,BracketLeft,Follow._BracketLeft_in_callStatement10943); 
    	            	stream_BracketLeft.Add(BracketLeft38);

    	            	BracketRight40 = (IToken)Match(input,BracketRight,Follow._BracketRight_in_callStatement10945); 
    	            	stream_BracketRight.Add(BracketRight40);

    	            	PushFollow(Follow._newline_in_callStatement10947);
    	            	newline39 = newline();
    	            	PopFollow();

    	            	stream_newline.Add(newline39.Tree);


    	            	// AST REWRITE
    	            	// elements:          callId, BracketRight, BracketLeft, newline
    	            	// token labels:      
    	            	// rule labels:       retval
    	            	// token list labels: 
    	            	// rule list labels:  
    	            	// wildcard labels: 
    	            	retval.Tree = root_0;
    	            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	            	// The rewrite starts a fresh nil list as the rule result, replacing
    	            	// whatever root_0 held.
    	            	root_0 = (object)adaptor.Nil();
    	            	// 690:9: -> ^( CallStmt callId BracketLeft BracketRight newline )
    	            	{
    	            	    // krl.g:691:9: ^( CallStmt callId BracketLeft BracketRight newline )
    	            	    {
    	            	    object root_1 = (object)adaptor.Nil();
    	            	    // BecomeRoot makes the new CallStmt node the root of the empty nil
    	            	    // list, so the AddChild calls that follow attach the call name, both
    	            	    // bracket tokens and the newline subtree as its children in that
    	            	    // order.
    	            	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(CallStmt, "CallStmt"), root_1);

    	            	    adaptor.AddChild(root_1, stream_callId.NextTree());
    	            	    adaptor.AddChild(root_1, stream_BracketLeft.NextNode());
    	            	    adaptor.AddChild(root_1, stream_BracketRight.NextNode());
    	            	    adaptor.AddChild(root_1, stream_newline.NextTree());

    	            	    adaptor.AddChild(root_0, root_1);
    	            	    }

    	            	}

    	            	retval.Tree = root_0;
    	            }
    	            break;
    	        case 2 :
    	            // krl.g:692:5: callId BracketLeft first= expression (parameters+= callParameter )* BracketRight newline
    	            {
    	            	PushFollow(Follow._callId_in_callStatement10979);
    	            	callId41 = callId();
    	            	PopFollow();

    	            	stream_callId.Add(callId41.Tree);
    	            	BracketLeft42 = (IToken)Match(input,BracketLeft,Follow._BracketLeft_in_callStatement10981); 
    	            	stream_BracketLeft.Add(BracketLeft42);

    	            	// The first argument is parsed directly with expression because no comma
    	            	// precedes it, so it cannot go through callParameter, which always starts
    	            	// by matching a comma.
    	            	PushFollow(Follow._expression_in_callStatement10985);
    	            	expression43 = expression();
    	            	PopFollow();

    	            	stream_expression.Add(expression43.Tree);
    	            	// krl.g:692:35: (parameters+= callParameter )*
    	            	do 
    	            	{
    	            	    // Each pass continues only while the next token is a comma; any other
    	            	    // token ends the loop and falls through to the BracketRight match,
    	            	    // which raises a RecognitionException if that token is not a closing
    	            	    // bracket.
    	            	    int alt9 = 2;
    	            	    int LA9_1 = input.LA(1);

    	            	    if ( (LA9_1 == Comma) )
    	            	    {
    	            	        alt9 = 1;
    	            	    }


    	            	    switch (alt9) 
    	            		{
    	            			case 1 :
    	            			    // krl.g:692:36: parameters+= callParameter
    	            			    {
    	            			    	PushFollow(Follow._callParameter_in_callStatement10989);
    	            			    	callParameter44 = callParameter();
    	            			    	PopFollow();

    	            			    	stream_callParameter.Add(callParameter44.Tree);
    	            			    	// The list is created lazily on the first comma, so that a
    	            			    	// call with one argument never allocates it.
    	            			    	if (list_parameters == null) list_parameters = new List<object>();
    	            			    	list_parameters.Add(callParameter44.Tree);


    	            			    }
    	            			    break;

    	            			default:
    	            			    goto loop9;
    	            	    }
    	            	} while (true);

    	            	loop9:
    	            		;	// Stops C# compiler whinging that label 'loop9' has no statements

    	            	BracketRight45 = (IToken)Match(input,BracketRight,Follow._BracketRight_in_callStatement10992); 
    	            	stream_BracketRight.Add(BracketRight45);

    	            	PushFollow(Follow._newline_in_callStatement10994);
    	            	newline46 = newline();
    	            	PopFollow();

    	            	stream_newline.Add(newline46.Tree);


    	            	// AST REWRITE
    	            	// elements:          BracketRight, first, parameters, BracketLeft, newline, callId
    	            	// token labels:      
    	            	// rule labels:       retval, first
    	            	// token list labels: 
    	            	// rule list labels:  parameters
    	            	// wildcard labels: 
    	            	retval.Tree = root_0;
    	            	// The labelled first argument gets its own stream so that the rewrite can
    	            	// wrap it in a CallParameter node separately from the later parameters.
    	            	RewriteRuleSubtreeStream stream_first = new RewriteRuleSubtreeStream(adaptor, "rule first", expression43!=null ? expression43.Tree : null);
    	            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);
    	            	// When list_parameters is null, this stream is empty and the parameter
    	            	// loop below adds nothing.
    	            	RewriteRuleSubtreeStream stream_parameters = new RewriteRuleSubtreeStream(adaptor, "token parameters", (System.Collections.IList)list_parameters);

    	            	root_0 = (object)adaptor.Nil();
    	            	// 693:9: -> ^( CallStmt callId BracketLeft ^( ParameterList ^( CallParameter $first) ( $parameters)* ) BracketRight newline )
    	            	{
    	            	    // krl.g:694:9: ^( CallStmt callId BracketLeft ^( ParameterList ^( CallParameter $first) ( $parameters)* ) BracketRight newline )
    	            	    {
    	            	    object root_1 = (object)adaptor.Nil();
    	            	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(CallStmt, "CallStmt"), root_1);

    	            	    adaptor.AddChild(root_1, stream_callId.NextTree());
    	            	    adaptor.AddChild(root_1, stream_BracketLeft.NextNode());
    	            	    // krl.g:695:13: ^( ParameterList ^( CallParameter $first) ( $parameters)* )
    	            	    {
    	            	    object root_2 = (object)adaptor.Nil();
    	            	    // The ParameterList node becomes CallStmt's third child and holds
    	            	    // every argument of this alternative.
    	            	    root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(ParameterList, "ParameterList"), root_2);

    	            	    // krl.g:696:17: ^( CallParameter $first)
    	            	    {
    	            	    object root_3 = (object)adaptor.Nil();
    	            	    root_3 = (object)adaptor.BecomeRoot((object)adaptor.Create(CallParameter, "CallParameter"), root_3);

    	            	    // The first argument gets its own CallParameter wrapper, and no Comma
    	            	    // node precedes it, unlike the later entries.
    	            	    adaptor.AddChild(root_3, stream_first.NextTree());

    	            	    adaptor.AddChild(root_2, root_3);
    	            	    }
    	            	    // krl.g:697:17: ( $parameters)*
    	            	    while ( stream_parameters.HasNext )
    	            	    {
    	            	        // Each callParameter result is a nil-rooted pair of a Comma node
    	            	        // and a CallParameter node. ANTLR's adaptor splices a nil-rooted
    	            	        // list in as separate children, so Foo(a, b) yields
    	            	        // ParameterList(CallParameter(a), Comma, CallParameter(b)).
    	            	        adaptor.AddChild(root_2, stream_parameters.NextTree());

    	            	    }
    	            	    // Reset rewinds the stream's cursor to its first element and keeps the
    	            	    // elements.
    	            	    stream_parameters.Reset();

    	            	    adaptor.AddChild(root_1, root_2);
    	            	    }
    	            	    adaptor.AddChild(root_1, stream_BracketRight.NextNode());
    	            	    adaptor.AddChild(root_1, stream_newline.NextTree());

    	            	    adaptor.AddChild(root_0, root_1);
    	            	    }

    	            	}

    	            	retval.Tree = root_0;
    	            }
    	            break;
    	        case 3 :
    	            // krl.g:699:5: callId BracketLeft (parameters+= callParameter )+ BracketRight newline
    	            {
    	            	PushFollow(Follow._callId_in_callStatement11040);
    	            	callId47 = callId();
    	            	PopFollow();

    	            	stream_callId.Add(callId47.Tree);
    	            	BracketLeft48 = (IToken)Match(input,BracketLeft,Follow._BracketLeft_in_callStatement11042); 
    	            	stream_BracketLeft.Add(BracketLeft48);

    	            	// krl.g:699:24: (parameters+= callParameter )+
    	            	int cnt10 = 0;
    	            	// cnt10 counts the parameters parsed. The loop stops at the first token
    	            	// that is not a comma and throws EarlyExitException if it has parsed none.
    	            	// The decision above already saw a comma at this position, so the first
    	            	// pass always finds one.
    	            	do 
    	            	{
    	            	    int alt10 = 2;
    	            	    int LA10_1 = input.LA(1);

    	            	    if ( (LA10_1 == Comma) )
    	            	    {
    	            	        alt10 = 1;
    	            	    }


    	            	    switch (alt10) 
    	            		{
    	            		case 1 :
    	            		    // krl.g:699:25: parameters+= callParameter
    	            		    {
    	            		    	PushFollow(Follow._callParameter_in_callStatement11046);
    	            		    	callParameter49 = callParameter();
    	            		    	PopFollow();

    	            		    	stream_callParameter.Add(callParameter49.Tree);
    	            		    	if (list_parameters == null) list_parameters = new List<object>();
    	            		    	list_parameters.Add(callParameter49.Tree);


    	            		    }
    	            		    break;

    	            		default:
    	            		    if (cnt10 >= 1) goto loop10;

    	            		    EarlyExitException eee10 =
    	            		        new EarlyExitException(195, input);
    	            		    throw eee10;
    	            	    }
    	            	    cnt10++;
    	            	} while (true);

    	            	loop10:
    	            		;	// Stops C# compiler whinging that label 'loop10' has no statements

    	            	BracketRight50 = (IToken)Match(input,BracketRight,Follow._BracketRight_in_callStatement11049); 
    	            	stream_BracketRight.Add(BracketRight50);

    	            	PushFollow(Follow._newline_in_callStatement11051);
    	            	newline51 = newline();
    	            	PopFollow();

    	            	stream_newline.Add(newline51.Tree);


    	            	// AST REWRITE
    	            	// elements:          BracketLeft, parameters, BracketRight, callId, newline
    	            	// token labels:      
    	            	// rule labels:       retval
    	            	// token list labels: 
    	            	// rule list labels:  parameters
    	            	// wildcard labels: 
    	            	retval.Tree = root_0;
    	            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);
    	            	RewriteRuleSubtreeStream stream_parameters = new RewriteRuleSubtreeStream(adaptor, "token parameters", (System.Collections.IList)list_parameters);

    	            	root_0 = (object)adaptor.Nil();
    	            	// 700:9: -> ^( CallStmt callId BracketLeft ^( CallParameter ) ( $parameters)+ BracketRight newline )
    	            	{
    	            	    // krl.g:701:9: ^( CallStmt callId BracketLeft ^( CallParameter ) ( $parameters)+ BracketRight newline )
    	            	    {
    	            	    // This alternative has no ParameterList. An empty CallParameter node
    	            	    // marks the missing first argument, and the spliced Comma and
    	            	    // CallParameter pairs follow it directly under CallStmt, so Foo(, b)
    	            	    // yields CallStmt(callId, BracketLeft, CallParameter, Comma,
    	            	    // CallParameter(b), BracketRight, newline).
    	            	    object root_1 = (object)adaptor.Nil();
    	            	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(CallStmt, "CallStmt"), root_1);

    	            	    adaptor.AddChild(root_1, stream_callId.NextTree());
    	            	    adaptor.AddChild(root_1, stream_BracketLeft.NextNode());
    	            	    // krl.g:702:13: ^( CallParameter )
    	            	    {
    	            	    object root_2 = (object)adaptor.Nil();
    	            	    root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(CallParameter, "CallParameter"), root_2);

    	            	    adaptor.AddChild(root_1, root_2);
    	            	    }
    	            	    // krl.g:703:13: ( $parameters)+
    	            	    if ( !(stream_parameters.HasNext) ) {
    	            	        // Raised when no parameter was collected, which enforces the
    	            	        // one-or-more form that this rewrite requires.
    	            	        throw new RewriteEarlyExitException();
    	            	    }
    	            	    while ( stream_parameters.HasNext )
    	            	    {
    	            	        adaptor.AddChild(root_1, stream_parameters.NextTree());

    	            	    }
    	            	    stream_parameters.Reset();
    	            	    adaptor.AddChild(root_1, stream_BracketRight.NextNode());
    	            	    adaptor.AddChild(root_1, stream_newline.NextTree());

    	            	    adaptor.AddChild(root_0, root_1);
    	            	    }

    	            	}

    	            	retval.Tree = root_0;
    	            }
    	            break;
    	    }
    	    // LT(-1) is the last token consumed, so the range from Start to Stop covers the whole
    	    // statement, including the newline.
    	    retval.Stop = input.LT(-1);

    		// RulePostProcessing unwraps a nil list root that holds a single child, so callers
    		// receive the CallStmt node itself rather than a list around it.
    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		// Stores the rule's start and stop token positions on the resulting tree node.
    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

    	}
    	catch (RecognitionException re) 
    	{
    		// ReportError emits the message, and Recover skips input tokens until one in the
    		// follow set. The returned error node spans from the rule's first token to the last
    		// one consumed, so the parse continues with a placeholder instead of an exception.
    		ReportError(re);
    		Recover(input,re);
        	retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);

    	}
        finally 
    	{
        }
        return retval;
    }

    // $ANTLR start "callId"
    // krl.g:708:1: callId : ( Id | Copen | Cclose | Cread | Cwrite | Cast_From | Pulse | Sread | Swrite ) ;
    [GrammarRule("callId")]
    private AstParserRuleReturnScope<object, IToken> callId() 
    {
        // Matches exactly one token from the same set that callStatement's decision tests, and
        // returns it as a single node after RulePostProcessing collapses the one-child nil root.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken set52 = null;

        try 
    	{
    	    // krl.g:709:5: ( ( Id | Copen | Cclose | Cread | Cwrite | Cast_From | Pulse | Sread | Swrite ) )
    	    // krl.g:710:9: ( Id | Copen | Cclose | Cread | Cwrite | Cast_From | Pulse | Sread | Swrite )
    	    {
    	    	root_0 = (object)adaptor.Nil();

    	    	// The token is taken before Consume so that its node can be created after the
    	    	// input has moved past it.
    	    	set52 = input.LT(1);
    	    	if ( (input.LA(1) >= Cast_From && input.LA(1) <= Cclose) || input.LA(1) == Copen || (input.LA(1) >= Cread && input.LA(1) <= Cwrite) || input.LA(1) == Id || input.LA(1) == Pulse || input.LA(1) == Sread || input.LA(1) == Swrite ) 
    	    	{
    	    	    input.Consume();
    	    	    adaptor.AddChild(root_0, (object)adaptor.Create(set52));
    	    	    // Clearing errorRecovery after a successful match ends recovery mode, so later
    	    	    // syntax errors are reported again instead of being suppressed.
    	    	    state.errorRecovery = false;
    	    	}
    	    	else 
    	    	{
    	    	    // Any other token raises MismatchedSetException, which the catch below reports
    	    	    // before returning an error node.
    	    	    MismatchedSetException mse = new MismatchedSetException(null,input);
    	    	    throw mse;
    	    	}


    	    }

    	    retval.Stop = input.LT(-1);

    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

    	}
    	catch (RecognitionException re) 
    	{
    		ReportError(re);
    		Recover(input,re);
        	retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);

    	}
        finally 
    	{
        }
        return retval;
    }
    // $ANTLR end "callId"

    // $ANTLR start "callParameter"
    // krl.g:720:1: callParameter : Comma ( expression )? -> Comma ^( CallParameter ( expression )? ) ;
    [GrammarRule("callParameter")]
    private AstParserRuleReturnScope<object, IToken> callParameter() 
    {
        // Parses a comma followed by an optional argument. The result is not a single node but a
        // nil-rooted list of two siblings, Comma and CallParameter, which callers splice into
        // their parent. With no expression the CallParameter node has no children, as for the
        // middle slot of Foo(a,,b) or the last slot of Foo(a,).
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken Comma53 = null;
        AstParserRuleReturnScope<object, IToken> expression54 = default(AstParserRuleReturnScope<object, IToken>);

        RewriteRuleTokenStream stream_Comma = new RewriteRuleTokenStream(adaptor,"token Comma");
        RewriteRuleSubtreeStream stream_expression = new RewriteRuleSubtreeStream(adaptor,"rule expression");
        try 
    	{
    	    // krl.g:721:5: ( Comma ( expression )? -> Comma ^( CallParameter ( expression )? ) )
    	    // krl.g:722:9: Comma ( expression )?
    	    {
    	    	// Both callers invoke this rule only after seeing a comma as the next token, so
    	    	// this match succeeds on those paths.
    	    	Comma53 = (IToken)Match(input,Comma,Follow._Comma_in_callParameter11133); 
    	    	stream_Comma.Add(Comma53);

    	    	// krl.g:722:15: ( expression )?
    	    	int alt11 = 2;
    	    	try 
    	    	{
    	    	    // The expression is parsed only when the next token can begin one; a comma, a
    	    	    // closing bracket or any other token leaves alt11 at 2 and the argument empty.
    	    	    int LA11_0 = input.LA(1);

    	    	    if ( (LA11_0 == 35 || LA11_0 == 47 || LA11_0 == BracketLeft || LA11_0 == Id || (LA11_0 >= LiteralBin && LA11_0 <= LiteralString) || LA11_0 == Minus || (LA11_0 >= Not && LA11_0 <= NrSign) || LA11_0 == Plus) )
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
    	    	        // krl.g:0:0: expression
    	    	        {
    	    	        	PushFollow(Follow._expression_in_callParameter11135);
    	    	        	expression54 = expression();
    	    	        	PopFollow();

    	    	        	stream_expression.Add(expression54.Tree);

    	    	        }
    	    	        break;

    	    	}



    	    	// AST REWRITE
    	    	// elements:          Comma, expression
    	    	// token labels:      
    	    	// rule labels:       retval
    	    	// token list labels: 
    	    	// rule list labels:  
    	    	// wildcard labels: 
    	    	retval.Tree = root_0;
    	    	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	    	root_0 = (object)adaptor.Nil();
    	    	// 725:11: -> Comma ^( CallParameter ( expression )? )
    	    	{
    	    	    // The Comma node goes at the top level beside CallParameter rather than inside
    	    	    // it.
    	    	    adaptor.AddChild(root_0, stream_Comma.NextNode());
    	    	    // krl.g:726:13: ^( CallParameter ( expression )? )
    	    	    {
    	    	    object root_1 = (object)adaptor.Nil();
    	    	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(CallParameter, "CallParameter"), root_1);

    	    	    // krl.g:727:17: ( expression )?
    	    	    if ( stream_expression.HasNext )
    	    	    {
    	    	        // HasNext is false when the expression was skipped, which leaves the
    	    	        // CallParameter node empty.
    	    	        adaptor.AddChild(root_1, stream_expression.NextTree());

    	    	    }
    	    	    stream_expression.Reset();

    	    	    adaptor.AddChild(root_0, root_1);
    	    	    }

    	    	}

    	    	retval.Tree = root_0;
    	    }

    	    retval.Stop = input.LT(-1);

    		// With two top-level children the nil root is kept rather than collapsed, which is
    		// what makes callers splice the Comma and CallParameter pair in as siblings.
    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

    	}
    	catch (RecognitionException re) 
    	{
    		ReportError(re);
    		Recover(input,re);
        	// On a failed match this returns an error node in place of the pair, so the caller
        	// still receives one tree for this comma.
        	retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);

    	}
        finally 
    	{
        }
        return retval;
    }
    // $ANTLR end "callParameter"

}
} // namespace  BelneVel.Krl2.SyntaxTree 
