/*
 * Parses two KRL statement forms into ANTLR trees: comma-led extra assignments, and call
 * statements that name a callable or use Copen with a bracketed argument list. Each rule method
 * follows the same path. It records its first token, matches tokens and calls sub-rules while
 * pushing their results into rewrite streams, then pulls from those streams to build a new tree
 * whose root is an imaginary node (MultiAssignments, AssignStmt, CallStmt) or, for Copen, the
 * matched token. multiAssignStmt calls assignStmtWithoutComment, and callStmt calls callId
 * together with the expression and callParameter rules. When a RecognitionException is caught, the
 * rule reports it, resynchronises the input and returns an error node covering the tokens it
 * consumed.
 */
namespace BelneVel.Krl2.Parsing
{
    using System.Collections.Generic;
	using Antlr.Runtime;
				using Stack = System.Collections.Generic.Stack<object>;

				using Antlr.Runtime.Tree;
    
    
    public partial class KrlParser : Parser
    {
        /// <summary>
        /// Parses a Comma followed by an optional assignment and returns a MultiAssignments node
        /// with zero or one AssignStmt child. For example, ", x = 5" gives
        /// MultiAssignments(AssignStmt(...)), while a lone "," gives a MultiAssignments node with
        /// no children. The comma is matched and stored in its stream, but the rewrite below takes
        /// only the assignment from the streams.
        /// </summary>
        [GrammarRule("multiAssignStmt")]
        private AstParserRuleReturnScope<object, IToken> multiAssignStmt()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            // The first token is recorded before anything is consumed, because both
            // SetTokenBoundaries and the error node in the catch block use it as the start of the
            // span.
            retval.Start = input.LT(1);

            // Stays null until the rewrite replaces it with a nil list node that holds the result.
            object root_0 = null;

            IToken Comma1 = default(IToken);
            AstParserRuleReturnScope<object, IToken> assignStmtWithoutComment2 = default(AstParserRuleReturnScope<object, IToken>);

            RewriteRuleTokenStream stream_Comma = new RewriteRuleTokenStream(adaptor,"token Comma");
            // Parsed assignment subtrees are collected here so the rewrite can take them out again
            // in the order the tree needs.
            RewriteRuleSubtreeStream stream_assignStmtWithoutComment = new RewriteRuleSubtreeStream(adaptor,"rule assignStmtWithoutComment");
            try 
            {
            	// KrlParser.g:503:6: ( Comma ( assignStmtWithoutComment )? -> ^( MultiAssignments ( assignStmtWithoutComment )? ) )
            	// KrlParser.g:503:10: Comma ( assignStmtWithoutComment )?
            	{
            		// If the current token is not a Comma, Match either recovers in place or
            		// throws a RecognitionException, and the catch block below handles that
            		// exception.
            		Comma1=(IToken)this.Match(input,Comma,Follow._Comma_in_multiAssignStmt10594); 
            		stream_Comma.Add(Comma1);

            		// KrlParser.g:503:16: ( assignStmtWithoutComment )?
            		int alt57 = 2;
            		// Only an Id token starts the optional assignment. Any other token leaves
            		// alt57 at 2, so the rule ends after the comma and the result has no child.
            		if (input.LA(1) == Id)
            		{
            		    alt57 = 1;
            		}
            		switch (alt57) 
            			{
            			    case 1:
            			        // KrlParser.g:504:10: assignStmtWithoutComment
            			        {
            			            // The push and pop around the sub-rule call keep the
            			            // follow-set stack balanced, and error recovery inside
            			            // assignStmtWithoutComment uses that stack to choose tokens to
            			            // resynchronise on.
            			            PushFollow(Follow._assignStmtWithoutComment_in_multiAssignStmt10596);
            			            assignStmtWithoutComment2 = assignStmtWithoutComment();
            			            PopFollow();

            			            stream_assignStmtWithoutComment.Add(assignStmtWithoutComment2.Tree);

            			        }
            			        break;

            			}

            			retval.Tree = root_0;
            			RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            			// Nil creates a flat list node. The new root is attached under it, and
            			// RulePostProcessing unwraps it later.
            			root_0 = (object)adaptor.Nil();
            			// 505:9: -> ^( MultiAssignments ( assignStmtWithoutComment )? )
            			{
            			    // KrlParser.g:505:17: ^( MultiAssignments ( assignStmtWithoutComment )? )
            			    {
            			    object root_1 = (object)adaptor.Nil();
            			    // BecomeRoot makes the freshly created MultiAssignments node the
            			    // parent of everything added to root_1 afterwards.
            			    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(MultiAssignments, "MultiAssignments")
            			    , root_1);

            			    // KrlParser.g:505:36: ( assignStmtWithoutComment )?
            			    if ( stream_assignStmtWithoutComment.HasNext )
            			    {
            			        adaptor.AddChild(root_1, stream_assignStmtWithoutComment.NextTree());

            			    }
            			    // Reset rewinds the stream's cursor so that it could be read again, as
            			    // other rewrites in this parser also do after reading a stream.
            			    stream_assignStmtWithoutComment.Reset();

            			    adaptor.AddChild(root_0, root_1);
            			    }

            			}

            			retval.Tree = root_0;retval.Tree = root_0;}
            		// LT(-1) is the last token consumed, which is the Comma itself when no
            		// assignment followed.
            		retval.Stop = input.LT(-1);

            		// RulePostProcessing collapses the nil list root, so the caller receives the
            		// MultiAssignments node itself rather than a wrapper around it.
            		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            		// The start and stop tokens are stored on the tree so that later passes can
            		// map the node back to its span in the source.
            		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

            }
            
            	catch (RecognitionException re) 
            	{
            	    // ReportError emits the diagnostic. Recover then consumes tokens until one can
            	    // follow this rule, and the returned error node spans from the start token to
            	    // the last consumed token, so the caller still receives a tree.
            	    ReportError(re);
            	    Recover(input,re);
            	retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
            	}
            	finally 
            	{
            	}
            return retval;
        }

        /// <summary>
        /// Parses "target = value" into AssignStmt(target, expression). The target is the subtree
        /// that idReferenceWithPath produces and the value is the subtree that expression produces.
        /// The Equal token is required between them, but it is not placed in the resulting tree.
        /// </summary>
        [GrammarRule("assignStmtWithoutComment")]
        private AstParserRuleReturnScope<object, IToken> assignStmtWithoutComment()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            // Marks the first token of the target for the tree's boundaries and for the error
            // node's span.
            retval.Start = input.LT(1);

            object root_0 = null;

            IToken Equal4 = default(IToken);
            AstParserRuleReturnScope<object, IToken> idReferenceWithPath3 = default(AstParserRuleReturnScope<object, IToken>);
            AstParserRuleReturnScope<object, IToken> expression5 = default(AstParserRuleReturnScope<object, IToken>);

            RewriteRuleTokenStream stream_Equal = new RewriteRuleTokenStream(adaptor,"token Equal");
            RewriteRuleSubtreeStream stream_expression = new RewriteRuleSubtreeStream(adaptor,"rule expression");
            // Each stream holds the single subtree of its kind that this rule produces, and the
            // rewrite reads each one once.
            RewriteRuleSubtreeStream stream_idReferenceWithPath = new RewriteRuleSubtreeStream(adaptor,"rule idReferenceWithPath");
            try 
            {
            	// KrlParser.g:508:6: ( idReferenceWithPath Equal expression -> ^( AssignStmt idReferenceWithPath expression ) )
            	// KrlParser.g:508:10: idReferenceWithPath Equal expression
            	{
            		// The target is parsed first. Its subtree must reach its stream before the
            		// rewrite runs, because the rewrite takes children only from the streams.
            		PushFollow(Follow._idReferenceWithPath_in_assignStmtWithoutComment10625);
            		idReferenceWithPath3 = idReferenceWithPath();
            		PopFollow();

            		stream_idReferenceWithPath.Add(idReferenceWithPath3.Tree);
            		// A missing Equal makes Match recover or throw. In that case the expression is
            		// never parsed and the catch block returns an error node.
            		Equal4=(IToken)this.Match(input,Equal,Follow._Equal_in_assignStmtWithoutComment10627); 
            		stream_Equal.Add(Equal4);

            		PushFollow(Follow._expression_in_assignStmtWithoutComment10629);
            		expression5 = expression();
            		PopFollow();

            		// After this line both streams hold exactly one subtree, which is what the two
            		// NextTree calls below expect.
            		stream_expression.Add(expression5.Tree);
            		// AST REWRITE
            		// elements:          idReferenceWithPath, expression
            		// rule labels:       retval
            		retval.Tree = root_0;
            		RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            		root_0 = (object)adaptor.Nil();
            		// 509:9: -> ^( AssignStmt idReferenceWithPath expression )
            		{
            		    // KrlParser.g:509:17: ^( AssignStmt idReferenceWithPath expression )
            		    {
            		    object root_1 = (object)adaptor.Nil();
            		    // AssignStmt is an imaginary node type, so it is created from the type
            		    // alone and is not tied to any token in the input.
            		    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(AssignStmt, "AssignStmt")
            		    , root_1);

            		    // The order of these two calls fixes the layout: child 0 is the assigned
            		    // target and child 1 is the value expression.
            		    adaptor.AddChild(root_1, stream_idReferenceWithPath.NextTree());
            		    adaptor.AddChild(root_1, stream_expression.NextTree());

            		    adaptor.AddChild(root_0, root_1);
            		    }

            		}

            		retval.Tree = root_0;retval.Tree = root_0;}
            		retval.Stop = input.LT(-1);

            		// The nil wrapper is collapsed so the caller receives the AssignStmt node
            		// directly, ready to be nested under MultiAssignments.
            		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

            }
            
            	catch (RecognitionException re) 
            	{
            	    // On failure the rule still returns a tree: an error node covering the tokens
            	    // consumed up to this point.
            	    ReportError(re);
            	    Recover(input,re);
            	retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
            	}
            	finally 
            	{
            	}
            return retval;
        }

        // $ANTLR start "callStmt"
        // KrlParser.g:517:1: public callStmt : ( callId BracketLeft BracketRight Newline | callId BracketLeft expression ( callParameter )* BracketRight Newline | callId BracketLeft ( callParameter )+ BracketRight Newline | Copen BracketLeft ( Colon )? expression ( callParameter )* BracketRight Newline );
        [GrammarRule("callStmt")]
        public AstParserRuleReturnScope<object, IToken> callStmt()
        {
            // Parses a call statement ending in Newline, choosing one of four alternatives before
            // consuming any token. Alternatives 1 to 3 begin with a callId and produce a CallStmt
            // node with children [callId, BracketLeft, arguments..., BracketRight, Newline].
            // Alternative 4 begins with Copen and uses that token as the root. "f()" gives no
            // arguments. "f(a, b)" gives CallParameter(a) followed by the trees for the later
            // parameters. "f(, b)" gives an empty CallParameter followed by the later parameter
            // trees, so the later arguments occupy the same child positions as in "f(a, b)".
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);

            object root_0 = null;

            IToken BracketLeft7 = default(IToken);
            IToken BracketRight8 = default(IToken);
            IToken Newline9 = default(IToken);
            IToken BracketLeft11 = default(IToken);
            IToken BracketRight13 = default(IToken);
            IToken Newline14 = default(IToken);
            IToken BracketLeft16 = default(IToken);
            IToken BracketRight18 = default(IToken);
            IToken Newline19 = default(IToken);
            IToken Copen20 = default(IToken);
            IToken BracketLeft21 = default(IToken);
            IToken Colon22 = default(IToken);
            IToken BracketRight25 = default(IToken);
            IToken Newline26 = default(IToken);
            AstParserRuleReturnScope<object, IToken> callId6 = default(AstParserRuleReturnScope<object, IToken>);
            AstParserRuleReturnScope<object, IToken> callId10 = default(AstParserRuleReturnScope<object, IToken>);
            AstParserRuleReturnScope<object, IToken> expression12 = default(AstParserRuleReturnScope<object, IToken>);
            AstParserRuleReturnScope<object, IToken> callParameter15 = default(AstParserRuleReturnScope<object, IToken>);
            AstParserRuleReturnScope<object, IToken> callId17 = default(AstParserRuleReturnScope<object, IToken>);
            // Collects every callParameter tree parsed by whichever alternative runs. It stays
            // null when no parameter was parsed, and the stream built from it then reports no
            // elements.
            List<object> list_parameters=null;
            AstParserRuleReturnScope<object, IToken> callParameter23 = default(AstParserRuleReturnScope<object, IToken>);
            AstParserRuleReturnScope<object, IToken> expression24 = default(AstParserRuleReturnScope<object, IToken>);
            AstParserRuleReturnScope<object, IToken> callParameter27 = default(AstParserRuleReturnScope<object, IToken>);
            // One stream is declared for each token or rule kind that any alternative matches.
            // Only the streams of the chosen alternative are filled.
            RewriteRuleTokenStream stream_BracketLeft = new RewriteRuleTokenStream(adaptor,"token BracketLeft");
            RewriteRuleTokenStream stream_Copen = new RewriteRuleTokenStream(adaptor,"token Copen");
            RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor,"token Newline");
            RewriteRuleTokenStream stream_Colon = new RewriteRuleTokenStream(adaptor,"token Colon");
            RewriteRuleTokenStream stream_BracketRight = new RewriteRuleTokenStream(adaptor,"token BracketRight");
            RewriteRuleSubtreeStream stream_callId = new RewriteRuleSubtreeStream(adaptor,"rule callId");
            RewriteRuleSubtreeStream stream_expression = new RewriteRuleSubtreeStream(adaptor,"rule expression");
            RewriteRuleSubtreeStream stream_callParameter = new RewriteRuleSubtreeStream(adaptor,"rule callParameter");
            try 
            {
            	// KrlParser.g:518:6: ( callId BracketLeft BracketRight Newline | callId BracketLeft expression ( callParameter )* BracketRight Newline | callId BracketLeft ( callParameter )+ BracketRight Newline | Copen BracketLeft ( Colon )? expression ( callParameter )* BracketRight Newline )
            	int alt64 = 4;
            	// The decision below inspects up to three tokens ahead and consumes none of them,
            	// so the chosen alternative starts matching from the call's first token.
            	int LA64_0 = input.LA(1);
            	// This is the same set of token types that callId accepts, so if either list
            	// changes the other must change too, or the decision and the match will disagree.
            	if ( (LA64_0 >= Cast_From && LA64_0 <= Cclose)||(LA64_0 >= Cread && LA64_0 <= Cwrite)||LA64_0 == Id||LA64_0 == Pulse||LA64_0 == Sread||LA64_0 == Swrite )
            	{
            	    // A callable name must be followed directly by BracketLeft. Otherwise the
            	    // statement cannot be a call, and NoViableAltException is thrown and handled
            	    // by the catch below.
            	    if ( input.LA(2) == BracketLeft )
            	    {
            	        // The third token selects the form. BracketRight means empty brackets
            	        // (alternative 1). A Comma means the first argument is omitted
            	        // (alternative 3). Any of the listed types, which include BracketLeft, Id
            	        // and Plus, selects alternative 2, which parses an expression first.
            	        switch (input.LA(3))
            	        {
            	            case BracketRight:
            	                alt64 = 1;
            	                break;
            	            case 31:
            	            case 34:
            	            case BracketLeft:
            	            case Id:
            	            case 169:
            	            case 170:
            	            case 171:
            	            case 172:
            	            case 173:
            	            case 174:
            	            case 182:
            	            case 192:
            	            case 193:
            	            case Plus:
            	                alt64 = 2;
            	                break;
            	            case Comma:
            	                alt64 = 3;
            	                break;
            	            // Any other third token leaves no viable form. The exception thrown
            	            // here is caught below, which turns it into a reported error and an
            	            // error node.
            	            default:
            	                NoViableAltException nvae3 = new NoViableAltException("", 208, 3, input);
            	                throw nvae3;
            	        }
            	    }
            	    else
            	    {
            	        NoViableAltException nvae1 = new NoViableAltException("", 208, 1, input);
            	        throw nvae1;
            	    }
            	}
            	else if ( LA64_0 == Copen )
            	{
            	    // Copen is decided from the first token alone, because its alternative has its
            	    // own layout starting with the optional Colon.
            	    alt64 = 4;
            	}
            	else
            	{
            	    // A first token that is neither a callable name nor Copen cannot start a call
            	    // statement.
            	    NoViableAltException nvae0 = new NoViableAltException("", 208, 0, input);
            	    throw nvae0;
            	}
            	switch (alt64) 
            	{
            	    case 1:
            	        // KrlParser.g:519:3: callId BracketLeft BracketRight Newline
            	        {
            	        	// Alternative 1: name, empty brackets and Newline, each matched in
            	        	// turn and stored for the rewrite.
            	        	PushFollow(Follow._callId_in_callStmt10659);
            	        	callId6 = callId();
            	        	PopFollow();

            	        	stream_callId.Add(callId6.Tree);
            	        	BracketLeft7=(IToken)this.Match(input,BracketLeft,Follow._BracketLeft_in_callStmt10661); 
            	        	stream_BracketLeft.Add(BracketLeft7);

            	        	BracketRight8=(IToken)this.Match(input,BracketRight,Follow._BracketRight_in_callStmt10663); 
            	        	stream_BracketRight.Add(BracketRight8);

            	        	Newline9=(IToken)this.Match(input,Newline,Follow._Newline_in_callStmt10665); 
            	        	stream_Newline.Add(Newline9);

            	        	// AST REWRITE
            	        	// elements:          BracketRight, callId, Newline, BracketLeft
            	        	// rule labels:       retval
            	        	retval.Tree = root_0;
            	        	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	        	root_0 = (object)adaptor.Nil();
            	        	// 520:10: -> ^( CallStmt callId BracketLeft BracketRight Newline )
            	        	{
            	        	    // KrlParser.g:520:13: ^( CallStmt callId BracketLeft BracketRight Newline )
            	        	    {
            	        	    object root_1 = (object)adaptor.Nil();
            	        	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(CallStmt, "CallStmt")
            	        	    , root_1);

            	        	    // The children are kept in source order. A call without arguments
            	        	    // therefore has exactly four children: callId, BracketLeft,
            	        	    // BracketRight and Newline.
            	        	    adaptor.AddChild(root_1, stream_callId.NextTree());
            	        	    adaptor.AddChild(root_1, stream_BracketLeft.NextNode());
            	        	    adaptor.AddChild(root_1, stream_BracketRight.NextNode());
            	        	    adaptor.AddChild(root_1, stream_Newline.NextNode());

            	        	    adaptor.AddChild(root_0, root_1);
            	        	    }

            	        	}

            	        	retval.Tree = root_0;retval.Tree = root_0;}
            	        	break;
            	    case 2:
            	        // KrlParser.g:521:5: callId BracketLeft expression ( callParameter )* BracketRight Newline
            	        {
            	        	// Alternative 2: a first argument given as a bare expression, followed
            	        	// by any number of comma-led parameters.
            	        	PushFollow(Follow._callId_in_callStmt10687);
            	        	callId10 = callId();
            	        	PopFollow();

            	        	stream_callId.Add(callId10.Tree);
            	        	BracketLeft11=(IToken)this.Match(input,BracketLeft,Follow._BracketLeft_in_callStmt10689); 
            	        	stream_BracketLeft.Add(BracketLeft11);

            	        	PushFollow(Follow._expression_in_callStmt10693);
            	        	expression12 = expression();
            	        	PopFollow();

            	        	stream_expression.Add(expression12.Tree);
            	        	// KrlParser.g:521:35: ( callParameter )*
            	        	while (true) 
            	        	{
            	        	    int alt61 = 2;
            	        	    // Each Comma in lookahead starts another callParameter. The first
            	        	    // token that is not a Comma ends the loop, and BracketRight must
            	        	    // then follow.
            	        	    if ( input.LA(1) == Comma )
            	        	    {
            	        	        alt61 = 1;
            	        	    }
            	        	    if ( alt61 != 1 )
            	        	    {
            	        	        break;
            	        	    }
            	        	    // KrlParser.g:521:36: callParameter
            	        	    PushFollow(Follow._callParameter_in_callStmt10697);
            	        	    callParameter15 = callParameter();
            	        	    PopFollow();

            	        	    stream_callParameter.Add(callParameter15.Tree);
            	        	    // The list is created only when the first parameter arrives, and
            	        	    // every later parameter is appended in source order.
            	        	    if (list_parameters == null) list_parameters = new List<object>();
            	        	    list_parameters.Add(callParameter15.Tree);
            	        	}

            	        	BracketRight13=(IToken)this.Match(input,BracketRight,Follow._BracketRight_in_callStmt10700); 
            	        	stream_BracketRight.Add(BracketRight13);

            	        	Newline14=(IToken)this.Match(input,Newline,Follow._Newline_in_callStmt10702); 
            	        	stream_Newline.Add(Newline14);

            	        	// AST REWRITE
            	        	// elements:          callId, Newline, expression, BracketLeft, BracketRight, callParameter
            	        	// rule labels:       retval, first
            	        	// rule list labels:  parameters
            	        	retval.Tree = root_0;
            	        	// The first expression gets its own stream so that the rewrite can
            	        	// wrap it in a CallParameter node, which makes it look like the
            	        	// parameters that follow it.
            	        	RewriteRuleSubtreeStream stream_first = new RewriteRuleSubtreeStream(adaptor, "rule first", expression12!=null ? expression12.Tree : null);
            	        	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);
            	        	// With no trailing parameters list_parameters is still null, so this
            	        	// stream is empty and the ( $parameters)* loop adds nothing. For
            	        	// example, "f(a)" yields CallStmt(f, BracketLeft, CallParameter(a),
            	        	// BracketRight, Newline).
            	        	RewriteRuleSubtreeStream stream_parameters = new RewriteRuleSubtreeStream(adaptor, "token parameters",list_parameters);
            	        	root_0 = (object)adaptor.Nil();
            	        	// 522:10: -> ^( CallStmt callId BracketLeft ^( CallParameter $first) ( $parameters)* BracketRight Newline )
            	        	{
            	        	    // KrlParser.g:522:14: ^( CallStmt callId BracketLeft ^( CallParameter $first) ( $parameters)* BracketRight Newline )
            	        	    {
            	        	    object root_1 = (object)adaptor.Nil();
            	        	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(CallStmt, "CallStmt")
            	        	    , root_1);

            	        	    adaptor.AddChild(root_1, stream_callId.NextTree());
            	        	    adaptor.AddChild(root_1, stream_BracketLeft.NextNode());
            	        	    // KrlParser.g:522:44: ^( CallParameter $first)
            	        	    {
            	        	    object root_2 = (object)adaptor.Nil();
            	        	    root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(CallParameter, "CallParameter")
            	        	    , root_2);

            	        	    // The wrapped first argument becomes the only child of the new
            	        	    // CallParameter node.
            	        	    adaptor.AddChild(root_2, stream_first.NextTree());

            	        	    adaptor.AddChild(root_1, root_2);
            	        	    }
            	        	    // KrlParser.g:523:17: ( $parameters)*
            	        	    while ( stream_parameters.HasNext )
            	        	    {
            	        	        adaptor.AddChild(root_1, stream_parameters.NextTree());

            	        	    }
            	        	    stream_parameters.Reset();

            	        	    // The closing bracket and Newline are always the last two
            	        	    // children, whatever the number of arguments.
            	        	    adaptor.AddChild(root_1, stream_BracketRight.NextNode());
            	        	    adaptor.AddChild(root_1, stream_Newline.NextNode());

            	        	    adaptor.AddChild(root_0, root_1);
            	        	    }

            	        	}

            	        	retval.Tree = root_0;retval.Tree = root_0;}
            	        	break;
            	    case 3:
            	        // KrlParser.g:525:5: callId BracketLeft ( callParameter )+ BracketRight Newline
            	        {
            	        	// Alternative 3: the first argument is omitted, so the text goes
            	        	// straight from BracketLeft to a comma-led parameter, as in "f(, b)".
            	        	PushFollow(Follow._callId_in_callStmt10734);
            	        	callId17 = callId();
            	        	PopFollow();

            	        	stream_callId.Add(callId17.Tree);
            	        	BracketLeft16=(IToken)this.Match(input,BracketLeft,Follow._BracketLeft_in_callStmt10736); 
            	        	stream_BracketLeft.Add(BracketLeft16);

            	        	// KrlParser.g:525:24: ( callParameter )+
            	        	int cnt62 = 0;
            	        	while (true) 
            	        	{
            	        	    int alt62 = 2;
            	        	    if ( input.LA(1) == Comma )
            	        	    {
            	        	        alt62 = 1;
            	        	    }
            	        	    if ( alt62 != 1 )
            	        	    {
            	        	        // When the loop meets a token that is not a Comma, it stops if
            	        	        // at least one parameter was parsed and otherwise throws
            	        	        // EarlyExitException. The decision already saw a Comma at this
            	        	        // position, so the first pass normally runs.
            	        	        if ( cnt62 >= 1 ) break;
            	        	        EarlyExitException eee = new EarlyExitException( 205, input );
            	        	        throw eee;
            	        	    }
            	        	    // KrlParser.g:525:25: callParameter
            	        	    PushFollow(Follow._callParameter_in_callStmt10740);
            	        	    callParameter23 = callParameter();
            	        	    PopFollow();

            	        	    stream_callParameter.Add(callParameter23.Tree);
            	        	    if (list_parameters == null) list_parameters = new List<object>();
            	        	    list_parameters.Add(callParameter23.Tree);

            	        	    cnt62++;
            	        	}

            	        	BracketRight18=(IToken)this.Match(input,BracketRight,Follow._BracketRight_in_callStmt10743); 
            	        	stream_BracketRight.Add(BracketRight18);

            	        	Newline19=(IToken)this.Match(input,Newline,Follow._Newline_in_callStmt10745); 
            	        	stream_Newline.Add(Newline19);

            	        	// AST REWRITE
            	        	// elements:          Newline, callParameter, callId, BracketRight, BracketLeft
            	        	// rule labels:       retval
            	        	// rule list labels:  parameters
            	        	retval.Tree = root_0;
            	        	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);
            	        	RewriteRuleSubtreeStream stream_parameters = new RewriteRuleSubtreeStream(adaptor, "token parameters",list_parameters);
            	        	root_0 = (object)adaptor.Nil();
            	        	// 526:10: -> ^( CallStmt callId BracketLeft ^( CallParameter ) ( $parameters)+ BracketRight Newline )
            	        	{
            	        	    // KrlParser.g:526:14: ^( CallStmt callId BracketLeft ^( CallParameter ) ( $parameters)+ BracketRight Newline )
            	        	    {
            	        	    object root_1 = (object)adaptor.Nil();
            	        	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(CallStmt, "CallStmt")
            	        	    , root_1);

            	        	    adaptor.AddChild(root_1, stream_callId.NextTree());
            	        	    adaptor.AddChild(root_1, stream_BracketLeft.NextNode());
            	        	    // KrlParser.g:526:44: ^( CallParameter )
            	        	    {
            	        	    // An empty CallParameter node fills the first argument position.
            	        	    // "f(, b)" therefore has the same child layout as "f(a, b)", with
            	        	    // no child under the first CallParameter.
            	        	    object root_2 = (object)adaptor.Nil();
            	        	    root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(CallParameter, "CallParameter")
            	        	    , root_2);

            	        	    adaptor.AddChild(root_1, root_2);
            	        	    }
            	        	    // ( $parameters)+
            	        	    if ( !(stream_parameters.HasNext) ) {
            	        	        throw new RewriteEarlyExitException();
            	        	    }
            	        	    // Every collected parameter is added in source order after the
            	        	    // empty first CallParameter.
            	        	    while ( stream_parameters.HasNext )
            	        	    {
            	        	        adaptor.AddChild(root_1, stream_parameters.NextTree());

            	        	    }
            	        	    stream_parameters.Reset();

            	        	    adaptor.AddChild(root_1, stream_BracketRight.NextNode());
            	        	    adaptor.AddChild(root_1, stream_Newline.NextNode());

            	        	    adaptor.AddChild(root_0, root_1);
            	        	    }

            	        	}

            	        	retval.Tree = root_0;retval.Tree = root_0;}
            	        	break;
            	    case 4:
            	        // KrlParser.g:529:5: Copen BracketLeft ( Colon )? expression ( callParameter )* BracketRight Newline
            	        {
            	        	// Alternative 4: Copen followed by brackets, an optional leading
            	        	// Colon, a required first expression and then any comma-led
            	        	// parameters.
            	        	Copen20=(IToken)this.Match(input,Copen,Follow._Copen_in_callStmt10774); 
            	        	stream_Copen.Add(Copen20);

            	        	BracketLeft21=(IToken)this.Match(input,BracketLeft,Follow._BracketLeft_in_callStmt10777); 
            	        	stream_BracketLeft.Add(BracketLeft21);

            	        	// KrlParser.g:529:23: ( Colon )?
            	        	int alt63 = 2;
            	        	// The Colon is matched only when it comes directly after BracketLeft.
            	        	// Without it, parsing goes straight to the first expression.
            	        	if ( input.LA(1) == Colon )
            	        	{
            	        	    alt63 = 1;
            	        	}
            	        	switch (alt63) 
            	        	{
            	        	    case 1:
            	        	        // KrlParser.g:529:24: Colon
            	        	        {
            	        	        	Colon22=(IToken)this.Match(input,Colon,Follow._Colon_in_callStmt10779); 
            	        	        	stream_Colon.Add(Colon22);


            	        	        }
            	        	        break;

            	        	}

            	        	PushFollow(Follow._expression_in_callStmt10784);
            	        	expression24 = expression();
            	        	PopFollow();

            	        	stream_expression.Add(expression24.Tree);
            	        	// KrlParser.g:529:37: ( callParameter )*
            	        	while (true) 
            	        	{
            	        	    int alt65 = 2;
            	        	    // The same comma-driven loop as in alternative 2. It collects each
            	        	    // trailing parameter until a token that is not a Comma appears.
            	        	    if ( input.LA(1) == Comma )
            	        	    {
            	        	        alt65 = 1;
            	        	    }
            	        	    if ( alt65 != 1 )
            	        	    {
            	        	        break;
            	        	    }
            	        	    // KrlParser.g:529:38: callParameter
            	        	    PushFollow(Follow._callParameter_in_callStmt10788);
            	        	    callParameter27 = callParameter();
            	        	    PopFollow();

            	        	    stream_callParameter.Add(callParameter27.Tree);
            	        	    if (list_parameters == null) list_parameters = new List<object>();
            	        	    list_parameters.Add(callParameter27.Tree);
            	        	}

            	        	BracketRight25=(IToken)this.Match(input,BracketRight,Follow._BracketRight_in_callStmt10791); 
            	        	stream_BracketRight.Add(BracketRight25);

            	        	Newline26=(IToken)this.Match(input,Newline,Follow._Newline_in_callStmt10793); 
            	        	stream_Newline.Add(Newline26);

            	        	// AST REWRITE
            	        	// elements:          Copen, BracketLeft, expression, Newline, BracketRight, callParameter
            	        	// rule labels:       retval, first
            	        	// rule list labels:  parameters
            	        	retval.Tree = root_0;
            	        	// As in alternative 2, the first expression is placed in a separate
            	        	// stream so it can be wrapped in a CallParameter node.
            	        	RewriteRuleSubtreeStream stream_first = new RewriteRuleSubtreeStream(adaptor, "rule first", expression24!=null ? expression24.Tree : null);
            	        	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);
            	        	RewriteRuleSubtreeStream stream_parameters = new RewriteRuleSubtreeStream(adaptor, "token parameters",list_parameters);
            	        	root_0 = (object)adaptor.Nil();
            	        	// 530:9: -> ^( Copen BracketLeft ^( CallParameter $first) ( $parameters)* BracketRight Newline )
            	        	{
            	        	    // KrlParser.g:530:12: ^( Copen BracketLeft ^( CallParameter $first) ( $parameters)* BracketRight Newline )
            	        	    {
            	        	    object root_1 = (object)adaptor.Nil();
            	        	    // This root is the matched Copen token itself rather than an
            	        	    // imaginary CallStmt node. Code that reads the tree tells the two
            	        	    // kinds apart by the root's type, and a Copen root has no callId
            	        	    // child, so its BracketLeft is child 0.
            	        	    root_1 = (object)adaptor.BecomeRoot(stream_Copen.NextNode(), root_1);

            	        	    adaptor.AddChild(root_1, stream_BracketLeft.NextNode());
            	        	    // KrlParser.g:530:30: ^( CallParameter $first)
            	        	    {
            	        	    object root_2 = (object)adaptor.Nil();
            	        	    root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(CallParameter, "CallParameter")
            	        	    , root_2);

            	        	    // The first expression becomes the only child of the first
            	        	    // CallParameter, matching the layout of alternative 2 apart from
            	        	    // the missing callId.
            	        	    adaptor.AddChild(root_2, stream_first.NextTree());

            	        	    adaptor.AddChild(root_1, root_2);
            	        	    }
            	        	    // KrlParser.g:531:17: ( $parameters)*
            	        	    while ( stream_parameters.HasNext )
            	        	    {
            	        	        adaptor.AddChild(root_1, stream_parameters.NextTree());

            	        	    }
            	        	    stream_parameters.Reset();

            	        	    // BracketRight and Newline close the child list here as in the
            	        	    // other forms.
            	        	    adaptor.AddChild(root_1, stream_BracketRight.NextNode());
            	        	    adaptor.AddChild(root_1, stream_Newline.NextNode());

            	        	    adaptor.AddChild(root_0, root_1);
            	        	    }

            	        	}

            	        	retval.Tree = root_0;retval.Tree = root_0;}
            	        	break;

            	}
            	// Stop is set after the switch, so it is the Newline that ended whichever
            	// alternative ran.
            	retval.Stop = input.LT(-1);

            	// The nil list root built by the chosen alternative is collapsed, so the caller
            	// receives the CallStmt or Copen node directly.
            	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            	adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

            }
            
            	catch (RecognitionException re) 
            	{
            	    // This catch handles NoViableAltException from the decision as well as match
            	    // failures inside any alternative, and returns an error node instead of a
            	    // partial call tree.
            	    ReportError(re);
            	    Recover(input,re);
            	retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
            	}
            	finally 
            	{
            	}
            return retval;
        }
        // $ANTLR end "callStmt"

        // $ANTLR start "callId"
        [GrammarRule("callId")]
        private AstParserRuleReturnScope<object, IToken> callId()
        {
            // Accepts one token whose type is in the callable set and returns a single node built
            // from that token. Any other token raises MismatchedSetException, which the catch
            // block turns into a reported error and an error node.
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);

            object root_0 = null;

            IToken set28 = default(IToken);

            try 
            {
            	{
            		// A nil list root is used here because this rule adds the matched token as a
            		// child directly instead of using a rewrite.
            		root_0 = (object)adaptor.Nil();

            		// The token is read before it is consumed so that a node can be created from
            		// it afterwards.
            		set28 = (IToken)input.LT(1);
            		// This token set must stay equal to the first-token test in callStmt. If only
            		// one of them changes, callStmt may choose a call alternative whose callId
            		// then fails.
            		if ( (input.LA(1) >= Cast_From && input.LA(1) <= Cclose)||(input.LA(1) >= Cread && input.LA(1) <= Cwrite)||input.LA(1) == Id||input.LA(1) == Pulse||input.LA(1) == Sread||input.LA(1) == Swrite ) 
            		{
            		    // Exactly one token is consumed, so after a successful callId the next
            		    // token is the BracketLeft that callStmt matches.
            		    input.Consume();
            		    adaptor.AddChild(root_0, (object)adaptor.Create(set28));
            		    // Clearing errorRecovery after a successful match ends recovery mode, so
            		    // later syntax errors are reported again instead of being suppressed.
            		    state.errorRecovery = false;
            		}
            		else 
            		{
            		    // The null argument leaves the exception without an expected-set, so the
            		    // diagnostic names only the unexpected token found in the input.
            		    MismatchedSetException mse = new MismatchedSetException(null,input);
            		    throw mse;
            		}


            	}

            	retval.Stop = input.LT(-1);

            	// RulePostProcessing unwraps the nil root, so the caller receives the single token
            	// node itself.
            	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            	adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

            }
            
            	catch (RecognitionException re) 
            	{
            	    // On a mismatch the rule reports, resynchronises and returns an error node.
            	    // callStmt still adds that node as the callId child of its tree.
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
	}
}
