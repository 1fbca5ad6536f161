/*
 * Parses call statements into ANTLR trees rooted at a CallStmt node. callStmtWithoutComment takes
 * an Id token as the callee, while callStmtTrigger takes one keyword token read through
 * callIdTrigger. Both then choose one of three argument shapes by looking up to three tokens
 * ahead: empty brackets, a first expression followed by comma-led parameters, or brackets that
 * open directly with a comma, where an empty CallParameter node fills the first slot. All three
 * methods share the parser's input stream, tree adaptor, follow stack and recovery state. On a
 * recognition error each reports it, resynchronises and returns an error node instead of throwing.
 */
namespace BelneVel.Krl.Parsing {
public partial class KrlParser : Antlr.Runtime.Parser {
	// $ANTLR start "callStmtWithoutComment"
	// Krl/Krl.g:1930:1: callStmtWithoutComment : ( Id BracketLeft BracketRight -> ^( CallStmt Id ) | Id BracketLeft first= expression (parameters+= callParameter )* BracketRight -> ^( CallStmt Id ^( CallParameter $first) ($parameters)* ) | Id BracketLeft (parameters+= callParameter )+ BracketRight -> ^( CallStmt Id ^( CallParameter ) ($parameters)+ ) );
	[Antlr.Runtime.GrammarRuleAttribute("callStmtWithoutComment")]
	private Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> callStmtWithoutComment() {
		// The result scope carries the built tree plus the first and last tokens the rule covered.
		// Callers read retval.Tree even when parsing failed, because the catch block below
		// replaces it with an error node.
		Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> retval = new Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken>();
		((Antlr.Runtime.ParserRuleReturnScope<Antlr.Runtime.IToken>)retval).Start = input.LT(1);
		// root_0 stays null until the chosen alternative's rewrite replaces it with a nil list
		// node holding the finished CallStmt subtree.
		object root_0 = null;
		Antlr.Runtime.IToken Id179 = null;
		Antlr.Runtime.IToken BracketLeft180 = null;
		Antlr.Runtime.IToken BracketRight181 = null;
		Antlr.Runtime.IToken Id182 = null;
		Antlr.Runtime.IToken BracketLeft183 = null;
		Antlr.Runtime.IToken BracketRight184 = null;
		Antlr.Runtime.IToken Id185 = null;
		Antlr.Runtime.IToken BracketLeft186 = null;
		Antlr.Runtime.IToken BracketRight187 = null;
		// Collects the tree of every callParameter parsed in alternatives 2 and 3, in source
		// order. It stays null when no parameter follows, and the rewrite stream built from it
		// then simply yields nothing.
		System.Collections.Generic.List<object> list_parameters = null;
		Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> first = null;
		Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> parameters = null;
		// The rewrite streams buffer matched tokens and subtrees so the rewrite step can pull them
		// back out in the order the output tree needs.
		Antlr.Runtime.Tree.RewriteRuleTokenStream stream_BracketLeft = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor,"token BracketLeft");
		Antlr.Runtime.Tree.RewriteRuleTokenStream stream_Id = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor,"token Id");
		Antlr.Runtime.Tree.RewriteRuleTokenStream stream_BracketRight = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor,"token BracketRight");
		Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_expression = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor,"rule expression");
		Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_callParameter = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor,"rule callParameter");
		try
		{
		// alt1 names the alternative to parse: 1 for empty brackets, 2 for a leading expression, 3
		// for a leading comma. Every path through the prediction below either sets it or throws,
		// so the initial 3 is never used as-is.
		int alt1 = 3;
		try {
		    // The prediction only peeks with LA and consumes nothing, so the chosen alternative
		    // below matches the same tokens again from the start.
		    int LA1_0 = input.LA(1);

		    if ((LA1_0 == Id))
		    {
		        // The second token must be BracketLeft whatever alternative follows. Anything
		        // else, such as a bare identifier with no brackets, raises NoViableAltException
		        // and never reaches the switch.
		        int LA1_1 = input.LA(2);

		        if ((LA1_1 == BracketLeft))
		        {
		            // The third token alone decides the alternative, so it is the only place where
		            // the three shapes differ. For example, F() gives BracketRight and alternative
		            // 1, F(a, b) gives Id and alternative 2, and F(, b) gives Comma and
		            // alternative 3.
		            switch ( input.LA(3) ) 
		            {
		            case BracketRight:
		            	{
		                alt1 = 1;
		                }
		                break;
		            // This fixed list of token types, named and numeric, selects alternative 2,
		            // which parses an expression right after the bracket. A token that starts an
		            // argument but is missing from this list falls to the default branch and fails
		            // even when expression could accept it.
		            case 25:
		            case 38:
		            case BracketLeft:
		            case Id:
		            case 184:
		            case 185:
		            case 186:
		            case 187:
		            case 188:
		            case 189:
		            case 196:
		            case 202:
		            case 203:
		            case 215:
		            	{
		                alt1 = 2;
		                }
		                break;
		            case Comma:
		            	{
		                alt1 = 3;
		                }
		                break;
		            	// Any other third token, for example end of input after F(, cannot start
		            	// one of the three shapes, so the rule fails here before consuming
		            	// anything.
		            	default:
		            	    Antlr.Runtime.NoViableAltException nvae_d1s2 =
		            	        new Antlr.Runtime.NoViableAltException("", 173, 2, input);

		            	    throw nvae_d1s2;
		            }

		        }
		        else 
		        {
		            Antlr.Runtime.NoViableAltException nvae_d1s1 =
		                new Antlr.Runtime.NoViableAltException("", 173, 1, input);

		            throw nvae_d1s1;
		        }
		    }
		    else 
		    {
		        Antlr.Runtime.NoViableAltException nvae_d1s0 =
		            new Antlr.Runtime.NoViableAltException("", 173, 0, input);

		        throw nvae_d1s0;
		    }
		} finally 	{
		}
		// Each case re-matches the tokens it predicted, feeds them into the rewrite streams, and
		// then builds its output tree from those streams.
		switch (alt1) 
		{
		    case 1 :
		        // Krl/Krl.g:1934:3: Id BracketLeft BracketRight
		        {
		        	// Match consumes the token if it has the expected type. Otherwise it throws a
		        	// RecognitionException, or recovers using the follow set passed alongside it.
		        	Id179=(Antlr.Runtime.IToken)Match(input,Id,Follow._Id_in_callStmtWithoutComment8613);
		        	stream_Id.Add(Id179);
		        	BracketLeft180=(Antlr.Runtime.IToken)Match(input,BracketLeft,Follow._BracketLeft_in_callStmtWithoutComment8615);
		        	stream_BracketLeft.Add(BracketLeft180);
		        	BracketRight181=(Antlr.Runtime.IToken)Match(input,BracketRight,Follow._BracketRight_in_callStmtWithoutComment8617);
		        	stream_BracketRight.Add(BracketRight181);
		        	retval.Tree = root_0;
		        	Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_retval = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);
		        	// The rewrite builds into a fresh nil root, so the output contains only the
		        	// nodes named in the rewrite and drops the matched brackets.
		        	root_0 = (object)adaptor.Nil();
		        	// 1934:30: -> ^( CallStmt Id )
		        	{
		        	    // Krl/Krl.g:1934:33: ^( CallStmt Id )
		        	    {
		        	    object root_1 = (object)adaptor.Nil();
		        	    // BecomeRoot makes a new CallStmt node the parent of the nil placeholder.
		        	    // Children added afterwards hang directly under CallStmt.
		        	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(CallStmt, "CallStmt"), root_1);

		        	    adaptor.AddChild(root_1, stream_Id.NextNode());

		        	    // Attaching the subtree to the nil root_0 lets RulePostProcessing later
		        	    // unwrap the list and return the CallStmt node itself.
		        	    adaptor.AddChild(root_0, root_1);
		        	    }

		        	}

		        	retval.Tree = root_0;
		        }
		        break;
		    // Alternative 2 handles a first argument given as an expression, with zero or more
		    // further parameters after it.
		    case 2 :
		        // Krl/Krl.g:1935:5: Id BracketLeft first= expression (parameters+= callParameter )* BracketRight
		        {
		        	Id182=(Antlr.Runtime.IToken)Match(input,Id,Follow._Id_in_callStmtWithoutComment8630);
		        	stream_Id.Add(Id182);
		        	BracketLeft183=(Antlr.Runtime.IToken)Match(input,BracketLeft,Follow._BracketLeft_in_callStmtWithoutComment8632);
		        	stream_BracketLeft.Add(BracketLeft183);
		        	// PushFollow records what may follow the expression, so error recovery inside
		        	// expression() can resynchronise on tokens valid here. PopFollow must balance
		        	// it after the call returns.
		        	PushFollow(Follow._expression_in_callStmtWithoutComment8636);
		        	first = expression();
		        	PopFollow();
		        	stream_expression.Add(first.Tree);
		        	// Krl/Krl.g:1936:7: (parameters+= callParameter )*
		        	do 
		        	{
		        	    // The loop keeps calling callParameter as long as the next token is Comma.
		        	    // Any other token ends the list and must then be BracketRight, or the
		        	    // Match below fails.
		        	    int alt2 = 2;
		        	    try {
		        	        int LA2_0 = input.LA(1);

		        	        if ((LA2_0 == Comma))
		        	        {
		        	            alt2 = 1;
		        	        }

		        	    }
		        	    finally 	{
		        	    }
		        	    if (alt2 != 1)
		        	        break;

		        	    // Krl/Krl.g:1936:9: parameters+= callParameter
		        	    {
		        	    	PushFollow(Follow._callParameter_in_callStmtWithoutComment8640);
		        	    	parameters = callParameter();
		        	    	PopFollow();
		        	    	stream_callParameter.Add(parameters.Tree);
		        	    	// The list is created lazily on the first parameter, so a call with
		        	    	// only one argument leaves it null.
		        	    	if (list_parameters == null) list_parameters = new System.Collections.Generic.List<object>();
		        	    	list_parameters.Add(parameters.Tree);
		        	    }
		        	} while (true);

		        	// The closing bracket is matched only after the loop stops at a non-comma. For
		        	// F(a b), Match therefore fails on b.
		        	BracketRight184=(Antlr.Runtime.IToken)Match(input,BracketRight,Follow._BracketRight_in_callStmtWithoutComment8643);
		        	stream_BracketRight.Add(BracketRight184);
		        	retval.Tree = root_0;
		        	// The stream over first holds only the leading expression. It is kept apart
		        	// from the parameter list so the rewrite can wrap it in its own CallParameter
		        	// node.
		        	Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_first = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule first", first!=null ? first.Tree : null);
		        	Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_retval = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);
		        	// This stream reads list_parameters, which holds the callParameter trees in
		        	// source order. A null list gives an empty stream, which the ( $parameters )*
		        	// rewrite accepts.
		        	Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_parameters = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "token parameters",list_parameters);
		        	root_0 = (object)adaptor.Nil();
		        	// 1937:7: -> ^( CallStmt Id ^( CallParameter $first) ($parameters)* )
		        	{
		        	    // Krl/Krl.g:1937:10: ^( CallStmt Id ^( CallParameter $first) ($parameters)* )
		        	    {
		        	    object root_1 = (object)adaptor.Nil();
		        	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(CallStmt, "CallStmt"), root_1);

		        	    adaptor.AddChild(root_1, stream_Id.NextNode());
		        	    // Krl/Krl.g:1937:24: ^( CallParameter $first)
		        	    {
		        	    // The first expression is wrapped in a new CallParameter node, while later
		        	    // parameters are added below as returned by callParameter. For F(a, b) the
		        	    // result is ^(CallStmt F ^(CallParameter a) tree-of-b).
		        	    object root_2 = (object)adaptor.Nil();
		        	    root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(KrlParser.CallParameter, "CallParameter"), root_2);

		        	    adaptor.AddChild(root_2, stream_first.NextTree());

		        	    adaptor.AddChild(root_1, root_2);
		        	    }
		        	    // Krl/Krl.g:1937:48: ($parameters)*
		        	    while ( stream_parameters.HasNext )
		        	    {
		        	        // Each later parameter tree becomes a direct sibling after the wrapped
		        	        // first argument under CallStmt, keeping source order.
		        	        adaptor.AddChild(root_1, stream_parameters.NextTree());

		        	    }
		        	    // Resetting rewinds the stream's cursor once its elements have been
		        	    // emitted, leaving it in its starting state.
		        	    stream_parameters.Reset();

		        	    adaptor.AddChild(root_0, root_1);
		        	    }

		        	}

		        	retval.Tree = root_0;
		        }
		        break;
		    // Alternative 3 handles brackets that open with a comma, so there is no first
		    // expression and one or more parameters must follow.
		    case 3 :
		        // Krl/Krl.g:1938:5: Id BracketLeft (parameters+= callParameter )+ BracketRight
		        {
		        	Id185=(Antlr.Runtime.IToken)Match(input,Id,Follow._Id_in_callStmtWithoutComment8667);
		        	stream_Id.Add(Id185);
		        	BracketLeft186=(Antlr.Runtime.IToken)Match(input,BracketLeft,Follow._BracketLeft_in_callStmtWithoutComment8669);
		        	stream_BracketLeft.Add(BracketLeft186);
		        	// Krl/Krl.g:1939:7: (parameters+= callParameter )+
		        	int cnt3 = 0;
		        	// Unlike the loop in alternative 2, this loop requires at least one pass. The
		        	// prediction already saw Comma as the third token, so the first pass normally
		        	// succeeds.
		        	do 
		        	{
		        	    int alt3 = 2;
		        	    try {
		        	        int LA3_0 = input.LA(1);

		        	        if ((LA3_0 == Comma))
		        	        {
		        	            alt3 = 1;
		        	        }

		        	    }
		        	    finally 	{
		        	    }
		        	    if (alt3 != 1)
		        	    {
		        	        // cnt3 counts completed callParameter calls. After at least one, a
		        	        // non-comma token ends the loop normally.
		        	        if (cnt3 >= 1)
		        	            break;

		        	        // Only reached if no parameter was parsed, meaning the first lookahead
		        	        // was not Comma. EarlyExitException is a RecognitionException and is
		        	        // handled by the catch at the end of the method.
		        	        Antlr.Runtime.EarlyExitException eee = new Antlr.Runtime.EarlyExitException( 172, input );
		        	        throw eee;
		        	    }

		        	    // Krl/Krl.g:1939:9: parameters+= callParameter
		        	    {
		        	    	PushFollow(Follow._callParameter_in_callStmtWithoutComment8673);
		        	    	parameters = callParameter();
		        	    	PopFollow();
		        	    	stream_callParameter.Add(parameters.Tree);
		        	    	if (list_parameters == null) list_parameters = new System.Collections.Generic.List<object>();
		        	    	list_parameters.Add(parameters.Tree);
		        	    }
		        	    cnt3++;
		        	} while (true);

		        	// For F(, b) the loop runs once on ", b", stops at BracketRight, and this
		        	// Match consumes it.
		        	BracketRight187=(Antlr.Runtime.IToken)Match(input,BracketRight,Follow._BracketRight_in_callStmtWithoutComment8676);
		        	stream_BracketRight.Add(BracketRight187);
		        	retval.Tree = root_0;
		        	Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_retval = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);
		        	Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_parameters = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "token parameters",list_parameters);
		        	root_0 = (object)adaptor.Nil();
		        	// 1940:7: -> ^( CallStmt Id ^( CallParameter ) ($parameters)+ )
		        	{
		        	    // Krl/Krl.g:1940:10: ^( CallStmt Id ^( CallParameter ) ($parameters)+ )
		        	    {
		        	    object root_1 = (object)adaptor.Nil();
		        	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(CallStmt, "CallStmt"), root_1);

		        	    adaptor.AddChild(root_1, stream_Id.NextNode());
		        	    // ^( CallParameter )
		        	    {
		        	    // An empty CallParameter node fills the first-argument position, so
		        	    // consumers find the leading parameter slot in the same child position as
		        	    // in alternative 2. For F(, b) the result is ^(CallStmt F ^(CallParameter)
		        	    // tree-of-b).
		        	    object root_2 = (object)adaptor.Nil();
		        	    root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(KrlParser.CallParameter, "CallParameter"), root_2);

		        	    adaptor.AddChild(root_1, root_2);
		        	    }
		        	    // ($parameters)+
		        	    if ( !(stream_parameters.HasNext) ) {
		        	        // This cardinality check passes whenever the loop above ended
		        	        // normally. Every pass adds one tree to list_parameters, and the loop
		        	        // exits only after at least one pass.
		        	        throw new Antlr.Runtime.Tree.RewriteEarlyExitException();
		        	    }
		        	    while ( stream_parameters.HasNext )
		        	    {
		        	        adaptor.AddChild(root_1, stream_parameters.NextTree());

		        	    }
		        	    stream_parameters.Reset();

		        	    adaptor.AddChild(root_0, root_1);
		        	    }

		        	}

		        	retval.Tree = root_0;
		        }
		        break;

		}
		// LT(-1) is the last token consumed, so Start and Stop together bracket every token the
		// chosen alternative matched, including both brackets.
		retval.Stop = input.LT(-1);

		// RulePostProcessing unwraps the nil list holding the single CallStmt subtree, so the
		// caller receives the CallStmt node itself.
		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
		// Recording the token span on the tree lets later stages map the CallStmt node back to its
		// source range.
		adaptor.SetTokenBoundaries(retval.Tree, (Antlr.Runtime.IToken) retval.Start, (Antlr.Runtime.IToken) retval.Stop);
		}
		catch (Antlr.Runtime.RecognitionException re)
		{
			// ReportError emits the message through the parser's error reporting. The recovery
			// state suppresses repeats until a token is matched again.
			ReportError(re);
			// Recover consumes tokens until one in the current follow set appears, so the calling
			// rule can continue after the faulty call.
			Recover(input,re);
		// The caller receives an error node spanning from the rule's start token to the last
		// consumed token, instead of a partial CallStmt tree.
		retval.Tree = (object)adaptor.ErrorNode(input, (Antlr.Runtime.IToken) retval.Start, input.LT(-1), re);
		}
		finally
		{
		}
		return retval;
	}
	// $ANTLR end "callStmtWithoutComment"


	// $ANTLR start "callStmtTrigger"
	// Krl/Krl.g:1945:1: callStmtTrigger : ( callIdTrigger BracketLeft BracketRight -> ^( CallStmt callIdTrigger ) | callIdTrigger BracketLeft first= expression (parameters+= callParameter )* BracketRight -> ^( CallStmt callIdTrigger ^( CallParameter $first) ($parameters)* ) | callIdTrigger BracketLeft (parameters+= callParameter )+ BracketRight -> ^( CallStmt callIdTrigger ^( CallParameter ) ($parameters)+ ) );
	[Antlr.Runtime.GrammarRuleAttribute("callStmtTrigger")]
	private Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> callStmtTrigger() {
		// This method mirrors callStmtWithoutComment, but the callee is a subtree from
		// callIdTrigger rather than a plain Id token, so it is buffered in a subtree stream.
		Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> retval = new Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken>();
		((Antlr.Runtime.ParserRuleReturnScope<Antlr.Runtime.IToken>)retval).Start = input.LT(1);
		object root_0 = null;
		Antlr.Runtime.IToken BracketLeft188 = null;
		Antlr.Runtime.IToken BracketRight189 = null;
		Antlr.Runtime.IToken BracketLeft190 = null;
		Antlr.Runtime.IToken BracketRight191 = null;
		Antlr.Runtime.IToken BracketLeft192 = null;
		Antlr.Runtime.IToken BracketRight193 = null;
		System.Collections.Generic.List<object> list_parameters = null;
		Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> first = null;
		Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> parameters = null;
		Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> callIdTrigger194 = null;
		Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> callIdTrigger195 = null;
		Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> callIdTrigger196 = null;
		Antlr.Runtime.Tree.RewriteRuleTokenStream stream_BracketLeft = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor,"token BracketLeft");
		Antlr.Runtime.Tree.RewriteRuleTokenStream stream_BracketRight = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor,"token BracketRight");
		Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_expression = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor,"rule expression");
		Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_callIdTrigger = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor,"rule callIdTrigger");
		Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_callParameter = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor,"rule callParameter");
		try
		{
		// alt4 follows the same scheme as alt1 above: 1 for empty brackets, 2 for a leading
		// expression, 3 for a leading comma.
		int alt4 = 3;
		try {
		    int LA4_0 = input.LA(1);

		    // The first-token test repeats the keyword set that callIdTrigger accepts. If the two
		    // sets ever differ, a keyword could be predicted here and then rejected by
		    // callIdTrigger, or the reverse.
		    if (((LA4_0 >= Cast_From && LA4_0 <= Cclose) || (LA4_0 >= Copen && LA4_0 <= Cwrite) || LA4_0 == Pulse || LA4_0 == Sread || LA4_0 == Swrite))
		    {
		        int LA4_1 = input.LA(2);

		        if ((LA4_1 == BracketLeft))
		        {
		            // The third-token decision matches the one in callStmtWithoutComment exactly,
		            // so the same argument shapes parse after a keyword callee as after an
		            // identifier callee.
		            switch ( input.LA(3) ) 
		            {
		            case BracketRight:
		            	{
		                alt4 = 1;
		                }
		                break;
		            case 25:
		            case 38:
		            case BracketLeft:
		            case Id:
		            case 184:
		            case 185:
		            case 186:
		            case 187:
		            case 188:
		            case 189:
		            case 196:
		            case 202:
		            case 203:
		            case 215:
		            	{
		                alt4 = 2;
		                }
		                break;
		            case Comma:
		            	{
		                alt4 = 3;
		                }
		                break;
		            	default:
		            	    Antlr.Runtime.NoViableAltException nvae_d4s2 =
		            	        new Antlr.Runtime.NoViableAltException("", 176, 2, input);

		            	    throw nvae_d4s2;
		            }

		        }
		        else 
		        {
		            Antlr.Runtime.NoViableAltException nvae_d4s1 =
		                new Antlr.Runtime.NoViableAltException("", 176, 1, input);

		            throw nvae_d4s1;
		        }
		    }
		    else 
		    {
		        // A first token outside the keyword set fails here without consuming anything,
		        // leaving the input for error recovery.
		        Antlr.Runtime.NoViableAltException nvae_d4s0 =
		            new Antlr.Runtime.NoViableAltException("", 176, 0, input);

		        throw nvae_d4s0;
		    }
		} finally 	{
		}
		switch (alt4) 
		{
		    case 1 :
		        // Krl/Krl.g:1947:3: callIdTrigger BracketLeft BracketRight
		        {
		        	// callIdTrigger consumes exactly one keyword token and returns it as a
		        	// single-node tree.
		        	PushFollow(Follow._callIdTrigger_in_callStmtTrigger8705);
		        	callIdTrigger194 = callIdTrigger();
		        	PopFollow();
		        	stream_callIdTrigger.Add(callIdTrigger194.Tree);
		        	BracketLeft188=(Antlr.Runtime.IToken)Match(input,BracketLeft,Follow._BracketLeft_in_callStmtTrigger8707);
		        	stream_BracketLeft.Add(BracketLeft188);
		        	BracketRight189=(Antlr.Runtime.IToken)Match(input,BracketRight,Follow._BracketRight_in_callStmtTrigger8709);
		        	stream_BracketRight.Add(BracketRight189);
		        	retval.Tree = root_0;
		        	Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_retval = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);
		        	root_0 = (object)adaptor.Nil();
		        	// 1947:40: -> ^( CallStmt callIdTrigger )
		        	{
		        	    // Krl/Krl.g:1947:43: ^( CallStmt callIdTrigger )
		        	    {
		        	    object root_1 = (object)adaptor.Nil();
		        	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(CallStmt, "CallStmt"), root_1);

		        	    // NextTree returns the buffered callIdTrigger tree, making the keyword
		        	    // node CallStmt's first child in the same position Id occupies in
		        	    // callStmtWithoutComment.
		        	    adaptor.AddChild(root_1, stream_callIdTrigger.NextTree());

		        	    adaptor.AddChild(root_0, root_1);
		        	    }

		        	}

		        	retval.Tree = root_0;
		        }
		        break;
		    case 2 :
		        // Krl/Krl.g:1948:5: callIdTrigger BracketLeft first= expression (parameters+= callParameter )* BracketRight
		        {
		        	PushFollow(Follow._callIdTrigger_in_callStmtTrigger8722);
		        	callIdTrigger195 = callIdTrigger();
		        	PopFollow();
		        	stream_callIdTrigger.Add(callIdTrigger195.Tree);
		        	BracketLeft190=(Antlr.Runtime.IToken)Match(input,BracketLeft,Follow._BracketLeft_in_callStmtTrigger8724);
		        	stream_BracketLeft.Add(BracketLeft190);
		        	PushFollow(Follow._expression_in_callStmtTrigger8728);
		        	// As in alternative 2 of the other rule, the leading expression is kept in
		        	// first so the rewrite can wrap it in its own CallParameter node.
		        	first = expression();
		        	PopFollow();
		        	stream_expression.Add(first.Tree);
		        	// Krl/Krl.g:1949:7: (parameters+= callParameter )*
		        	do 
		        	{
		        	    int alt5 = 2;
		        	    try {
		        	        int LA5_0 = input.LA(1);

		        	        if ((LA5_0 == Comma))
		        	        {
		        	            alt5 = 1;
		        	        }

		        	    }
		        	    finally 	{
		        	    }
		        	    if (alt5 != 1)
		        	        break;

		        	    // Krl/Krl.g:1949:9: parameters+= callParameter
		        	    {
		        	    	PushFollow(Follow._callParameter_in_callStmtTrigger8732);
		        	    	parameters = callParameter();
		        	    	PopFollow();
		        	    	stream_callParameter.Add(parameters.Tree);
		        	    	if (list_parameters == null) list_parameters = new System.Collections.Generic.List<object>();
		        	    	list_parameters.Add(parameters.Tree);
		        	    }
		        	} while (true);

		        	BracketRight191=(Antlr.Runtime.IToken)Match(input,BracketRight,Follow._BracketRight_in_callStmtTrigger8735);
		        	stream_BracketRight.Add(BracketRight191);
		        	retval.Tree = root_0;
		        	Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_first = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule first", first!=null ? first.Tree : null);
		        	Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_retval = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);
		        	Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_parameters = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "token parameters",list_parameters);
		        	root_0 = (object)adaptor.Nil();
		        	// 1950:7: -> ^( CallStmt callIdTrigger ^( CallParameter $first) ($parameters)* )
		        	{
		        	    // Krl/Krl.g:1950:10: ^( CallStmt callIdTrigger ^( CallParameter $first) ($parameters)* )
		        	    {
		        	    object root_1 = (object)adaptor.Nil();
		        	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(CallStmt, "CallStmt"), root_1);

		        	    adaptor.AddChild(root_1, stream_callIdTrigger.NextTree());
		        	    // Krl/Krl.g:1950:35: ^( CallParameter $first)
		        	    {
		        	    object root_2 = (object)adaptor.Nil();
		        	    root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(KrlParser.CallParameter, "CallParameter"), root_2);

		        	    // For a call like K(x, y) with a keyword K, the result is ^(CallStmt K
		        	    // ^(CallParameter x) tree-of-y).
		        	    adaptor.AddChild(root_2, stream_first.NextTree());

		        	    adaptor.AddChild(root_1, root_2);
		        	    }
		        	    // Krl/Krl.g:1950:59: ($parameters)*
		        	    while ( stream_parameters.HasNext )
		        	    {
		        	        adaptor.AddChild(root_1, stream_parameters.NextTree());

		        	    }
		        	    stream_parameters.Reset();

		        	    adaptor.AddChild(root_0, root_1);
		        	    }

		        	}

		        	retval.Tree = root_0;
		        }
		        break;
		    case 3 :
		        // Krl/Krl.g:1951:5: callIdTrigger BracketLeft (parameters+= callParameter )+ BracketRight
		        {
		        	PushFollow(Follow._callIdTrigger_in_callStmtTrigger8759);
		        	callIdTrigger196 = callIdTrigger();
		        	PopFollow();
		        	stream_callIdTrigger.Add(callIdTrigger196.Tree);
		        	BracketLeft192=(Antlr.Runtime.IToken)Match(input,BracketLeft,Follow._BracketLeft_in_callStmtTrigger8761);
		        	stream_BracketLeft.Add(BracketLeft192);
		        	// Krl/Krl.g:1952:7: (parameters+= callParameter )+
		        	int cnt6 = 0;
		        	// This one-or-more loop works like the one in alternative 3 of
		        	// callStmtWithoutComment, with cnt6 counting the parameters parsed.
		        	do 
		        	{
		        	    int alt6 = 2;
		        	    try {
		        	        int LA6_0 = input.LA(1);

		        	        if ((LA6_0 == Comma))
		        	        {
		        	            alt6 = 1;
		        	        }

		        	    }
		        	    finally 	{
		        	    }
		        	    if (alt6 != 1)
		        	    {
		        	        if (cnt6 >= 1)
		        	            break;

		        	        // The EarlyExitException is caught by this method's catch block, which
		        	        // reports it and returns an error node.
		        	        Antlr.Runtime.EarlyExitException eee = new Antlr.Runtime.EarlyExitException( 175, input );
		        	        throw eee;
		        	    }

		        	    // Krl/Krl.g:1952:9: parameters+= callParameter
		        	    {
		        	    	PushFollow(Follow._callParameter_in_callStmtTrigger8765);
		        	    	parameters = callParameter();
		        	    	PopFollow();
		        	    	stream_callParameter.Add(parameters.Tree);
		        	    	if (list_parameters == null) list_parameters = new System.Collections.Generic.List<object>();
		        	    	list_parameters.Add(parameters.Tree);
		        	    }
		        	    cnt6++;
		        	} while (true);

		        	BracketRight193=(Antlr.Runtime.IToken)Match(input,BracketRight,Follow._BracketRight_in_callStmtTrigger8768);
		        	stream_BracketRight.Add(BracketRight193);
		        	retval.Tree = root_0;
		        	Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_retval = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);
		        	Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_parameters = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "token parameters",list_parameters);
		        	root_0 = (object)adaptor.Nil();
		        	// 1953:7: -> ^( CallStmt callIdTrigger ^( CallParameter ) ($parameters)+ )
		        	{
		        	    // Krl/Krl.g:1953:10: ^( CallStmt callIdTrigger ^( CallParameter ) ($parameters)+ )
		        	    {
		        	    object root_1 = (object)adaptor.Nil();
		        	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(CallStmt, "CallStmt"), root_1);

		        	    adaptor.AddChild(root_1, stream_callIdTrigger.NextTree());
		        	    // ^( CallParameter )
		        	    {
		        	    // An empty CallParameter node fills the missing first argument here too,
		        	    // so both call rules give the same tree shape for a leading comma.
		        	    object root_2 = (object)adaptor.Nil();
		        	    root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(KrlParser.CallParameter, "CallParameter"), root_2);

		        	    adaptor.AddChild(root_1, root_2);
		        	    }
		        	    // ($parameters)+
		        	    if ( !(stream_parameters.HasNext) ) {
		        	        // This check passes whenever the loop above ended normally, because
		        	        // every pass adds one parameter tree.
		        	        throw new Antlr.Runtime.Tree.RewriteEarlyExitException();
		        	    }
		        	    while ( stream_parameters.HasNext )
		        	    {
		        	        adaptor.AddChild(root_1, stream_parameters.NextTree());

		        	    }
		        	    stream_parameters.Reset();

		        	    adaptor.AddChild(root_0, root_1);
		        	    }

		        	}

		        	retval.Tree = root_0;
		        }
		        break;

		}
		// From here on the steps match the end of callStmtWithoutComment: record the token span,
		// unwrap the nil root, and attach the boundaries.
		retval.Stop = input.LT(-1);

		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
		adaptor.SetTokenBoundaries(retval.Tree, (Antlr.Runtime.IToken) retval.Start, (Antlr.Runtime.IToken) retval.Stop);
		}
		catch (Antlr.Runtime.RecognitionException re)
		{
			// The error path also matches the other rule, so callers of either rule never see a
			// RecognitionException escape.
			ReportError(re);
			Recover(input,re);
		retval.Tree = (object)adaptor.ErrorNode(input, (Antlr.Runtime.IToken) retval.Start, input.LT(-1), re);
		}
		finally
		{
		}
		return retval;
	}
	// $ANTLR end "callStmtTrigger"


	// $ANTLR start "callIdTrigger"
	[Antlr.Runtime.GrammarRuleAttribute("callIdTrigger")]
	private Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> callIdTrigger() {
		// Accepts one keyword token from a fixed set as a call target and returns it as a
		// single-node tree. A token outside the set raises MismatchedSetException, which is
		// reported and turned into an error node.
		Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> retval = new Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken>();
		((Antlr.Runtime.ParserRuleReturnScope<Antlr.Runtime.IToken>)retval).Start = input.LT(1);
		object root_0 = null;
		Antlr.Runtime.IToken kw = null;

		try
		{
		{
			// The keyword becomes a child of this nil root, which RulePostProcessing later unwraps
			// so the result is just the keyword's node.
			root_0 = (object)adaptor.Nil();

			// The token is captured before the test so it can be turned into a tree node once it
			// has been consumed.
			kw=(Antlr.Runtime.IToken)input.LT(1);
			// The range tests rely on the token types between Cast_From and Cclose, and between
			// Copen and Cwrite, all belonging to the accepted set. Adding token types inside those
			// ranges would make them callable here.
			if ((input.LA(1) >= Cast_From && input.LA(1) <= Cclose) || (input.LA(1) >= Copen && input.LA(1) <= Cwrite) || input.LA(1) == Pulse || input.LA(1) == Sread || input.LA(1) == Swrite ) 
			{
			    // Consume moves past the keyword directly, because the set test above has already
			    // done the matching.
			    input.Consume();
			    adaptor.AddChild(root_0, (object)adaptor.Create(kw));
			    // Clearing errorRecovery after a successful match makes the parser report the next
			    // error again instead of suppressing it as part of an earlier failure.
			    state.errorRecovery = false;
			}
			else 
			{
			    // A token outside the set raises a MismatchedSetException, which the catch below
			    // reports and recovers from.
			    Antlr.Runtime.MismatchedSetException mse = new Antlr.Runtime.MismatchedSetException(null,input);
			    throw mse;
			}


			}

			retval.Stop = input.LT(-1);

			// With exactly one child, the nil root collapses to the keyword's node itself, which
			// callStmtTrigger then places under CallStmt.
			retval.Tree = (object)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, (Antlr.Runtime.IToken) retval.Start, (Antlr.Runtime.IToken) retval.Stop);
		}
		catch (Antlr.Runtime.RecognitionException re)
		{
			// On failure the caller still receives a result, but its tree is an error node rather
			// than a keyword node, and callStmtTrigger places that error node into CallStmt as the
			// callee.
			ReportError(re);
			Recover(input,re);
		retval.Tree = (object)adaptor.ErrorNode(input, (Antlr.Runtime.IToken) retval.Start, input.LT(-1), re);
		}
		finally
		{
		}
		return retval;
	}
	// $ANTLR end "callIdTrigger"

}
} // namespace BelneVel.Krl.Parsing
