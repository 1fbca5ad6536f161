/*
 * Recognizes a stop-when statement and four spline segment statements (SPl, SLin, SPtp and SCirc)
 * from the parser's token input, and builds a syntax tree for each. Every method follows the same
 * path: it saves the first lookahead token, then matches tokens and calls sub-rules in grammar
 * order, and it collects each matched token or subtree into a rewrite stream. It then builds a
 * fresh tree by pulling items out of those streams in the order the tree needs. Around each
 * sub-rule call the methods push and pop the follow stack that the parser and its error recovery
 * share. On a RecognitionException a method reports it, recovers, and returns an error node
 * spanning the tokens it consumed instead of throwing.
 */
using System.CodeDom.Compiler;
#pragma warning disable 168, 219
#pragma warning disable 162


namespace BelneVel.Krl2.SyntaxTree {
    using Antlr.Runtime;
    using Hashtable = System.Collections.Hashtable;

using Antlr.Runtime.Tree;    public partial class KrlTreeParser : Parser
    {
        /// <summary>
        /// Parses `Stop When Id Equal addition [OnStart] If expression newline` and returns a tree
        /// rooted at an imaginary StopWhenPath node. The Stop, When, Id, Equal and If tokens are
        /// matched but left out of that tree. Being private, it can only be called from inside
        /// KrlTreeParser.
        /// </summary>
        [GrammarRule("stopWhenStmt")]
        private AstParserRuleReturnScope<object, IToken> stopWhenStmt()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            // The first lookahead token is saved before anything is consumed. Both the token
            // boundaries set at the end and the error node built on failure then start at this
            // statement's first token.
            retval.Start = input.LT(1);

            // root_0 stays null while matching runs. The rewrite block replaces it with a nil
            // root, so the matched tokens are only attached through the rewrite streams.
            object root_0 = null;

            IToken Stop230 = null;
            IToken When231 = null;
            IToken Id232 = null;
            IToken Equal233 = null;
            IToken OnStart235 = null;
            IToken If236 = null;
            AstParserRuleReturnScope<object, IToken> addition234 = null;
            AstParserRuleReturnScope<object, IToken> expression237 = null;
            AstParserRuleReturnScope<object, IToken> newline238 = null;

            // Each stream collects what was matched for one grammar element. The rewrite step
            // pulls the items back out in tree order, which is how elements are reordered or
            // dropped.
            RewriteRuleTokenStream stream_When = new RewriteRuleTokenStream(adaptor, "token When");
            RewriteRuleTokenStream stream_Stop = new RewriteRuleTokenStream(adaptor, "token Stop");
            RewriteRuleTokenStream stream_Equal = new RewriteRuleTokenStream(adaptor, "token Equal");
            RewriteRuleTokenStream stream_OnStart = new RewriteRuleTokenStream(adaptor, "token OnStart");
            RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor, "token Id");
            RewriteRuleTokenStream stream_If = new RewriteRuleTokenStream(adaptor, "token If");
            RewriteRuleSubtreeStream stream_newline = new RewriteRuleSubtreeStream(adaptor, "rule newline");
            RewriteRuleSubtreeStream stream_expression = new RewriteRuleSubtreeStream(adaptor, "rule expression");
            RewriteRuleSubtreeStream stream_addition = new RewriteRuleSubtreeStream(adaptor, "rule addition");
            try 
    	    {
            	// ( Stop When Id Equal addition ( OnStart )? If expression newline -> ^( StopWhenPath addition ( OnStart )? expression newline ) )
            	// Stop When Id Equal addition ( OnStart )? If expression newline
            	{
            		// If the current token is not Stop, Match either recovers inline or raises a
            		// RecognitionException, which the catch block below turns into an error node.
            		Stop230=(IToken)Match(input,Stop,Follow._Stop_in_stopWhenStmt10480); 
            		stream_Stop.Add(Stop230);

            		When231=(IToken)Match(input,When,Follow._When_in_stopWhenStmt10482); 
            		stream_When.Add(When231);

            		Id232=(IToken)Match(input,Id,Follow._Id_in_stopWhenStmt10484); 
            		stream_Id.Add(Id232);

            		Equal233=(IToken)Match(input,Equal,Follow._Equal_in_stopWhenStmt10486); 
            		stream_Equal.Add(Equal233);

            		// The follow set is pushed before the sub-rule runs, so that a failure inside
            		// addition can resynchronize on a token that may legally come next here. Every
            		// PushFollow must be paired with a PopFollow, or the stack drifts for later
            		// rules.
            		PushFollow(Follow._addition_in_stopWhenStmt10488);
            		addition234 = addition();
            		PopFollow();

            		stream_addition.Add(addition234.Tree);
            		// ( OnStart )?
            		int alt1 = 2;
            		// The optional part uses one token of lookahead, and the default of 2 means
            		// skip it. Only when the token after the addition is OnStart does alt1 become
            		// 1 and that token get consumed; otherwise the next Match expects If directly.
            		switch ( input.LA(1) ) 
            		{
            		    case OnStart:
            		    	{
            		        alt1 = 1;
            		        }
            		        break;
            		}

            		switch (alt1) 
            		{
            		    case 1 :
            		        // OnStart
            		        {
            		        	OnStart235=(IToken)Match(input,OnStart,Follow._OnStart_in_stopWhenStmt10490); 
            		        	stream_OnStart.Add(OnStart235);


            		        }
            		        break;

            		}

            		// If is required. When it is missing after the optional OnStart, error
            		// handling takes over; the condition is not treated as absent.
            		If236=(IToken)Match(input,If,Follow._If_in_stopWhenStmt10493); 
            		stream_If.Add(If236);

            		PushFollow(Follow._expression_in_stopWhenStmt10495);
            		expression237 = expression();
            		PopFollow();

            		stream_expression.Add(expression237.Tree);
            		PushFollow(Follow._newline_in_stopWhenStmt10497);
            		newline238 = newline();
            		PopFollow();

            		// At this point the whole statement has been consumed, but nothing has been
            		// put into a tree until the rewrite block below.
            		stream_newline.Add(newline238.Tree);


            		{
            		// AST REWRITE
            		// elements:          newline, addition, expression, OnStart
            		// token labels:      
            		// rule labels:       retval
            		// token list labels: 
            		// rule list labels:  
            		// wildcard labels: 
            		retval.Tree = root_0;
            		RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            		// The fresh nil root receives root_1 as its only child. RulePostProcessing
            		// later collapses this nil root, so the caller gets the StopWhenPath node
            		// itself.
            		root_0 = (object)adaptor.Nil();
            		// -> ^( StopWhenPath addition ( OnStart )? expression newline )
            		{
            		    // ^( StopWhenPath addition ( OnStart )? expression newline )
            		    {
            		    object root_1 = (object)adaptor.Nil();
            		    // StopWhenPath is created from a token type rather than taken from the
            		    // input, so the node has no source token of its own. SetTokenBoundaries
            		    // later gives it the statement's token range.
            		    root_1 = (object)adaptor.BecomeRoot(adaptor.Create(StopWhenPath, "StopWhenPath"), root_1);

            		    // Children go in a fixed order. Without OnStart they are [addition,
            		    // expression, newline]; with it they are [addition, OnStart, expression,
            		    // newline], so the expression sits at index 1 or 2.
            		    adaptor.AddChild(root_1, stream_addition.NextTree());
            		    // ( OnStart )?
            		    if ( stream_OnStart.HasNext )
            		    {
            		        adaptor.AddChild(root_1, stream_OnStart.NextNode());

            		    }
            		    // Reset rewinds the stream's cursor after the optional element is taken.
            		    // It is harmless when the stream was empty because OnStart was absent.
            		    stream_OnStart.Reset();
            		    adaptor.AddChild(root_1, stream_expression.NextTree());
            		    adaptor.AddChild(root_1, stream_newline.NextTree());

            		    adaptor.AddChild(root_0, root_1);
            		    }

            		}

            		retval.Tree = root_0;}
            	}

            	// LT(-1) is the last consumed token, which belongs to the newline, so the
            	// statement's range ends after its line break.
            	retval.Stop = input.LT(-1);

            	// With a nil root holding one child, RulePostProcessing returns that child, so
            	// retval.Tree becomes the StopWhenPath node.
            	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            	adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
            }
            catch (RecognitionException e) 
    		{
            	// Errors are reported here and not rethrown. Recover consumes tokens toward one in
            	// the follow set, and the caller receives an error node from the statement's first
            	// token to the last consumed one.
            	ReportError(e);
            	Recover(input,e);
            	retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);
            }
            finally 
            {
            }
            return retval;
        }

        /// <summary>
        /// Parses `SPl geometricExpression [withStmt] newline` and keeps the matched SPl token as
        /// the root. Its children are the geometric expression, the optional with-part and the
        /// newline.
        /// </summary>
        [GrammarRule("splStatement")]
        public AstParserRuleReturnScope<object, IToken> splStatement()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            // The start token is taken before SPl is matched, so it is the SPl token itself
            // whenever the match succeeds.
            retval.Start = input.LT(1);

            object root_0 = null;

            IToken SPl239 = null;
            AstParserRuleReturnScope<object, IToken> geometricExpression240 = null;
            AstParserRuleReturnScope<object, IToken> withStmt241 = null;
            AstParserRuleReturnScope<object, IToken> newline242 = null;

            RewriteRuleTokenStream stream_SPl = new RewriteRuleTokenStream(adaptor, "token SPl");
            RewriteRuleSubtreeStream stream_newline = new RewriteRuleSubtreeStream(adaptor, "rule newline");
            RewriteRuleSubtreeStream stream_withStmt = new RewriteRuleSubtreeStream(adaptor, "rule withStmt");
            RewriteRuleSubtreeStream stream_geometricExpression = new RewriteRuleSubtreeStream(adaptor, "rule geometricExpression");
            try 
    	    {
            	// ( SPl geometricExpression ( withStmt )? newline -> ^( SPl geometricExpression ( withStmt )? newline ) )
            	// SPl geometricExpression ( withStmt )? newline
            	{
            		SPl239=(IToken)Match(input,SPl,Follow._SPl_in_splStatement10539); 
            		stream_SPl.Add(SPl239);

            		PushFollow(Follow._geometricExpression_in_splStatement10541);
            		// The geometric expression is required. Its subtree is stored for the rewrite,
            		// and the follow set pushed just before it lets recovery stop at a withStmt or
            		// newline start.
            		geometricExpression240 = geometricExpression();
            		PopFollow();

            		stream_geometricExpression.Add(geometricExpression240.Tree);
            		// ( withStmt )?
            		int alt2 = 2;
            		// The with-part is chosen on one token of lookahead: an Id right after the
            		// geometric expression is always handed to withStmt. Any other token, such as
            		// the start of the newline, skips it.
            		switch ( input.LA(1) ) 
            		{
            		    case Id:
            		    	{
            		        alt2 = 1;
            		        }
            		        break;
            		}

            		switch (alt2) 
            		{
            		    case 1 :
            		        // withStmt
            		        {
            		        	PushFollow(Follow._withStmt_in_splStatement10543);
            		        	withStmt241 = withStmt();
            		        	PopFollow();

            		        	stream_withStmt.Add(withStmt241.Tree);

            		        }
            		        break;

            		}

            		// The newline is required in every case, whether or not the with-part was
            		// present, so the statement always ends with it.
            		PushFollow(Follow._newline_in_splStatement10546);
            		newline242 = newline();
            		PopFollow();

            		stream_newline.Add(newline242.Tree);


            		{
            		// AST REWRITE
            		// elements:          SPl, geometricExpression, withStmt, newline
            		// token labels:      
            		// rule labels:       retval
            		// token list labels: 
            		// rule list labels:  
            		// wildcard labels: 
            		retval.Tree = root_0;
            		RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            		root_0 = (object)adaptor.Nil();
            		// -> ^( SPl geometricExpression ( withStmt )? newline )
            		{
            		    // ^( SPl geometricExpression ( withStmt )? newline )
            		    {
            		    object root_1 = (object)adaptor.Nil();
            		    // Unlike stopWhenStmt, the root here is the matched SPl token itself, so
            		    // the node keeps that token's text and position.
            		    root_1 = (object)adaptor.BecomeRoot(stream_SPl.NextNode(), root_1);

            		    adaptor.AddChild(root_1, stream_geometricExpression.NextTree());
            		    // ( withStmt )?
            		    if ( stream_withStmt.HasNext )
            		    {
            		        // The children are [geometricExpression, withStmt, newline] or
            		        // [geometricExpression, newline], so the newline is always the last
            		        // child.
            		        adaptor.AddChild(root_1, stream_withStmt.NextTree());

            		    }
            		    // Reset rewinds the withStmt stream after its optional use. It does
            		    // nothing harmful when no with-part was matched.
            		    stream_withStmt.Reset();
            		    adaptor.AddChild(root_1, stream_newline.NextTree());

            		    adaptor.AddChild(root_0, root_1);
            		    }

            		}

            		retval.Tree = root_0;}
            	}

            	retval.Stop = input.LT(-1);

            	// The nil root holding one child collapses to the SPl node, which then receives
            	// the token range from start to stop.
            	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            	adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
            }
            catch (RecognitionException e) 
    		{
            	// A failure anywhere in the statement lands here. The result is an error node
            	// rather than a partial SPl tree.
            	ReportError(e);
            	Recover(input,e);
            	retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);
            }
            finally 
            {
            }
            return retval;
        }

        /// <summary>
        /// Parses `SLin geometricExpression [withStmt] newline` in the same way as splStatement.
        /// Only the token matched first, and used as the tree root, differs.
        /// </summary>
        [GrammarRule("sLinStatement")]
        public AstParserRuleReturnScope<object, IToken> sLinStatement()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);

            object root_0 = null;

            IToken SLin243 = null;
            AstParserRuleReturnScope<object, IToken> geometricExpression244 = null;
            AstParserRuleReturnScope<object, IToken> withStmt245 = null;
            AstParserRuleReturnScope<object, IToken> newline246 = null;

            RewriteRuleTokenStream stream_SLin = new RewriteRuleTokenStream(adaptor, "token SLin");
            RewriteRuleSubtreeStream stream_newline = new RewriteRuleSubtreeStream(adaptor, "rule newline");
            RewriteRuleSubtreeStream stream_withStmt = new RewriteRuleSubtreeStream(adaptor, "rule withStmt");
            RewriteRuleSubtreeStream stream_geometricExpression = new RewriteRuleSubtreeStream(adaptor, "rule geometricExpression");
            try 
    	    {
            	// ( SLin geometricExpression ( withStmt )? newline -> ^( SLin geometricExpression ( withStmt )? newline ) )
            	// SLin geometricExpression ( withStmt )? newline
            	{
            		SLin243=(IToken)Match(input,SLin,Follow._SLin_in_sLinStatement10575); 
            		stream_SLin.Add(SLin243);

            		PushFollow(Follow._geometricExpression_in_sLinStatement10577);
            		// The geometric expression must follow SLin directly; there is no optional
            		// element between them.
            		geometricExpression244 = geometricExpression();
            		PopFollow();

            		stream_geometricExpression.Add(geometricExpression244.Tree);
            		// ( withStmt )?
            		int alt3 = 2;
            		// As in splStatement, an Id after the geometric expression commits to
            		// withStmt, and any other token skips it.
            		switch ( input.LA(1) ) 
            		{
            		    case Id:
            		    	{
            		        alt3 = 1;
            		        }
            		        break;
            		}

            		switch (alt3) 
            		{
            		    case 1 :
            		        // withStmt
            		        {
            		        	PushFollow(Follow._withStmt_in_sLinStatement10579);
            		        	withStmt245 = withStmt();
            		        	PopFollow();

            		        	stream_withStmt.Add(withStmt245.Tree);

            		        }
            		        break;

            		}

            		// The newline closes the statement and is always the final child of the SLin
            		// node.
            		PushFollow(Follow._newline_in_sLinStatement10582);
            		newline246 = newline();
            		PopFollow();

            		stream_newline.Add(newline246.Tree);


            		{
            		// AST REWRITE
            		// elements:          geometricExpression, newline, withStmt, SLin
            		// token labels:      
            		// rule labels:       retval
            		// token list labels: 
            		// rule list labels:  
            		// wildcard labels: 
            		retval.Tree = root_0;
            		RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            		root_0 = (object)adaptor.Nil();
            		// -> ^( SLin geometricExpression ( withStmt )? newline )
            		{
            		    // ^( SLin geometricExpression ( withStmt )? newline )
            		    {
            		    object root_1 = (object)adaptor.Nil();
            		    // The matched SLin token becomes the root, keeping its source text and
            		    // position.
            		    root_1 = (object)adaptor.BecomeRoot(stream_SLin.NextNode(), root_1);

            		    adaptor.AddChild(root_1, stream_geometricExpression.NextTree());
            		    // ( withStmt )?
            		    if ( stream_withStmt.HasNext )
            		    {
            		        adaptor.AddChild(root_1, stream_withStmt.NextTree());

            		    }
            		    // Reset rewinds the withStmt stream after the optional child is added or
            		    // skipped.
            		    stream_withStmt.Reset();
            		    adaptor.AddChild(root_1, stream_newline.NextTree());

            		    adaptor.AddChild(root_0, root_1);
            		    }

            		}

            		retval.Tree = root_0;}
            	}

            	// The stop token is the last one consumed, so the range covers the SLin keyword
            	// through the line break.
            	retval.Stop = input.LT(-1);

            	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            	adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
            }
            catch (RecognitionException e) 
    		{
            	// On error the caller gets an error node built from the saved start token, not a
            	// partially built SLin tree.
            	ReportError(e);
            	Recover(input,e);
            	retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);
            }
            finally 
            {
            }
            return retval;
        }

        /// <summary>
        /// Parses `SPtp geometricExpression [withStmt] newline` in the same way as the SPl and SLin
        /// rules, with the matched SPtp token as root.
        /// </summary>
        [GrammarRule("sPtpStatement")]
        public AstParserRuleReturnScope<object, IToken> sPtpStatement()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);

            object root_0 = null;

            IToken SPtp247 = null;
            AstParserRuleReturnScope<object, IToken> geometricExpression248 = null;
            AstParserRuleReturnScope<object, IToken> withStmt249 = null;
            AstParserRuleReturnScope<object, IToken> newline250 = null;

            RewriteRuleTokenStream stream_SPtp = new RewriteRuleTokenStream(adaptor, "token SPtp");
            RewriteRuleSubtreeStream stream_newline = new RewriteRuleSubtreeStream(adaptor, "rule newline");
            RewriteRuleSubtreeStream stream_withStmt = new RewriteRuleSubtreeStream(adaptor, "rule withStmt");
            RewriteRuleSubtreeStream stream_geometricExpression = new RewriteRuleSubtreeStream(adaptor, "rule geometricExpression");
            try 
    	    {
            	// ( SPtp geometricExpression ( withStmt )? newline -> ^( SPtp geometricExpression ( withStmt )? newline ) )
            	// SPtp geometricExpression ( withStmt )? newline
            	{
            		SPtp247=(IToken)Match(input,SPtp,Follow._SPtp_in_sPtpStatement10617); 
            		stream_SPtp.Add(SPtp247);

            		PushFollow(Follow._geometricExpression_in_sPtpStatement10619);
            		// The required geometric expression is parsed with its follow set on the
            		// stack, for recovery inside it.
            		geometricExpression248 = geometricExpression();
            		PopFollow();

            		stream_geometricExpression.Add(geometricExpression248.Tree);
            		// ( withStmt )?
            		int alt4 = 2;
            		// One token of lookahead decides the with-part: an Id means withStmt, and
            		// anything else goes straight to newline.
            		switch ( input.LA(1) ) 
            		{
            		    case Id:
            		    	{
            		        alt4 = 1;
            		        }
            		        break;
            		}

            		switch (alt4) 
            		{
            		    case 1 :
            		        // withStmt
            		        {
            		        	PushFollow(Follow._withStmt_in_sPtpStatement10621);
            		        	withStmt249 = withStmt();
            		        	PopFollow();

            		        	stream_withStmt.Add(withStmt249.Tree);

            		        }
            		        break;

            		}

            		// The newline is matched last and becomes the final child.
            		PushFollow(Follow._newline_in_sPtpStatement10624);
            		newline250 = newline();
            		PopFollow();

            		stream_newline.Add(newline250.Tree);


            		{
            		// AST REWRITE
            		// elements:          SPtp, geometricExpression, withStmt, newline
            		// token labels:      
            		// rule labels:       retval
            		// token list labels: 
            		// rule list labels:  
            		// wildcard labels: 
            		retval.Tree = root_0;
            		RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            		root_0 = (object)adaptor.Nil();
            		// -> ^( SPtp geometricExpression ( withStmt )? newline )
            		{
            		    // ^( SPtp geometricExpression ( withStmt )? newline )
            		    {
            		    object root_1 = (object)adaptor.Nil();
            		    // The SPtp token itself becomes the root of the rebuilt tree.
            		    root_1 = (object)adaptor.BecomeRoot(stream_SPtp.NextNode(), root_1);

            		    adaptor.AddChild(root_1, stream_geometricExpression.NextTree());
            		    // ( withStmt )?
            		    if ( stream_withStmt.HasNext )
            		    {
            		        // The withStmt subtree is added only if it was matched, giving two or
            		        // three children in total.
            		        adaptor.AddChild(root_1, stream_withStmt.NextTree());

            		    }
            		    stream_withStmt.Reset();
            		    adaptor.AddChild(root_1, stream_newline.NextTree());

            		    adaptor.AddChild(root_0, root_1);
            		    }

            		}

            		retval.Tree = root_0;}
            	}

            	retval.Stop = input.LT(-1);

            	// Post-processing collapses the nil wrapper, so the caller receives the SPtp node.
            	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            	adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
            }
            catch (RecognitionException e) 
    		{
            	// Errors are reported and recovered here, and an error node is returned in place
            	// of the statement.
            	ReportError(e);
            	Recover(input,e);
            	retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);
            }
            finally 
            {
            }
            return retval;
        }

        /// <summary>
        /// Parses `SCirc helpPoint Comma point [Comma Ca addition] [withStmt] newline` with the
        /// matched SCirc token as root. The first geometric expression is wrapped in an imaginary
        /// CircHelpPoint node, which tells it apart from the second; the second follows the kept
        /// Comma as a bare child.
        /// </summary>
        [GrammarRule("sCircStatement")]
        public AstParserRuleReturnScope<object, IToken> sCircStatement()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);

            object root_0 = null;

            IToken SCirc251 = null;
            IToken Comma253 = null;
            IToken Comma255 = null;
            IToken Ca256 = null;
            // helpPoint and point label the two geometricExpression results. Both subtrees are
            // also added to the shared geometricExpression stream, but the rewrite reads them
            // through their own label streams.
            AstParserRuleReturnScope<object, IToken> helpPoint = null;
            AstParserRuleReturnScope<object, IToken> point = null;
            AstParserRuleReturnScope<object, IToken> addition257 = null;
            AstParserRuleReturnScope<object, IToken> withStmt258 = null;
            AstParserRuleReturnScope<object, IToken> newline259 = null;

            RewriteRuleTokenStream stream_Comma = new RewriteRuleTokenStream(adaptor, "token Comma");
            RewriteRuleTokenStream stream_SCirc = new RewriteRuleTokenStream(adaptor, "token SCirc");
            RewriteRuleTokenStream stream_Ca = new RewriteRuleTokenStream(adaptor, "token Ca");
            RewriteRuleSubtreeStream stream_newline = new RewriteRuleSubtreeStream(adaptor, "rule newline");
            RewriteRuleSubtreeStream stream_withStmt = new RewriteRuleSubtreeStream(adaptor, "rule withStmt");
            RewriteRuleSubtreeStream stream_geometricExpression = new RewriteRuleSubtreeStream(adaptor, "rule geometricExpression");
            RewriteRuleSubtreeStream stream_addition = new RewriteRuleSubtreeStream(adaptor, "rule addition");
            try 
    	    {
            	// ( SCirc helpPoint= geometricExpression Comma point= geometricExpression ( Comma Ca addition )? ( withStmt )? newline -> ^( SCirc ^( CircHelpPoint $helpPoint) Comma $point ( addition )? ( withStmt )? newline ) )
            	// SCirc helpPoint= geometricExpression Comma point= geometricExpression ( Comma Ca addition )? ( withStmt )? newline
            	{
            		SCirc251=(IToken)Match(input,SCirc,Follow._SCirc_in_sCircStatement10661); 
            		stream_SCirc.Add(SCirc251);

            		PushFollow(Follow._geometricExpression_in_sCircStatement10665);
            		helpPoint = geometricExpression();
            		PopFollow();

            		stream_geometricExpression.Add(helpPoint.Tree);
            		// This first Comma is required and separates the two points. It is the only
            		// Comma the rewrite places in the tree.
            		Comma253=(IToken)Match(input,Comma,Follow._Comma_in_sCircStatement10667); 
            		stream_Comma.Add(Comma253);

            		PushFollow(Follow._geometricExpression_in_sCircStatement10671);
            		point = geometricExpression();
            		PopFollow();

            		stream_geometricExpression.Add(point.Tree);
            		// ( Comma Ca addition )?
            		int alt5 = 2;
            		// After the second point, a Comma can only start the `Comma Ca addition` part,
            		// so one token of lookahead is enough. Once that Comma is taken, Ca must
            		// follow or matching fails.
            		switch ( input.LA(1) ) 
            		{
            		    case Comma:
            		    	{
            		        alt5 = 1;
            		        }
            		        break;
            		}

            		switch (alt5) 
            		{
            		    case 1 :
            		        // Comma Ca addition
            		        {
            		        	// This second Comma is also added to stream_Comma. The rewrite
            		        	// takes only one Comma through NextNode, namely the first one
            		        	// matched.
            		        	Comma255=(IToken)Match(input,Comma,Follow._Comma_in_sCircStatement10674); 
            		        	stream_Comma.Add(Comma255);

            		        	// The Ca token is matched and stored, but the rewrite adds only
            		        	// the addition from this optional part, so Ca does not appear in
            		        	// the tree.
            		        	Ca256=(IToken)Match(input,Ca,Follow._Ca_in_sCircStatement10676); 
            		        	stream_Ca.Add(Ca256);

            		        	PushFollow(Follow._addition_in_sCircStatement10678);
            		        	addition257 = addition();
            		        	PopFollow();

            		        	stream_addition.Add(addition257.Tree);

            		        }
            		        break;

            		}

            		// ( withStmt )?
            		int alt6 = 2;
            		// The with-part test runs after the optional arc part. An Id here is handed to
            		// withStmt, and any other token skips it.
            		switch ( input.LA(1) ) 
            		{
            		    case Id:
            		    	{
            		        alt6 = 1;
            		        }
            		        break;
            		}

            		switch (alt6) 
            		{
            		    case 1 :
            		        // withStmt
            		        {
            		        	PushFollow(Follow._withStmt_in_sCircStatement10689);
            		        	withStmt258 = withStmt();
            		        	PopFollow();

            		        	stream_withStmt.Add(withStmt258.Tree);

            		        }
            		        break;

            		}

            		PushFollow(Follow._newline_in_sCircStatement10693);
            		newline259 = newline();
            		PopFollow();

            		stream_newline.Add(newline259.Tree);


            		{
            		// AST REWRITE
            		// elements:          SCirc, helpPoint, Comma, point, addition, withStmt, newline
            		// token labels:      
            		// rule labels:       retval, point, helpPoint
            		// token list labels: 
            		// rule list labels:  
            		// wildcard labels: 
            		retval.Tree = root_0;
            		RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);
            		// Each label stream holds exactly one subtree. NextTree on them therefore
            		// returns helpPoint and point, however many entries the shared
            		// geometricExpression stream holds.
            		RewriteRuleSubtreeStream stream_point = new RewriteRuleSubtreeStream(adaptor, "rule point", point!=null ? point.Tree : null);
            		RewriteRuleSubtreeStream stream_helpPoint = new RewriteRuleSubtreeStream(adaptor, "rule helpPoint", helpPoint!=null ? helpPoint.Tree : null);

            		root_0 = (object)adaptor.Nil();
            		// -> ^( SCirc ^( CircHelpPoint $helpPoint) Comma $point ( addition )? ( withStmt )? newline )
            		{
            		    // ^( SCirc ^( CircHelpPoint $helpPoint) Comma $point ( addition )? ( withStmt )? newline )
            		    {
            		    object root_1 = (object)adaptor.Nil();
            		    root_1 = (object)adaptor.BecomeRoot(stream_SCirc.NextNode(), root_1);

            		    // ^( CircHelpPoint $helpPoint)
            		    {
            		    object root_2 = (object)adaptor.Nil();
            		    // root_2 nests helpPoint under a CircHelpPoint node created from a token
            		    // type. The help point becomes a child subtree, not a flat child of SCirc.
            		    root_2 = (object)adaptor.BecomeRoot(adaptor.Create(CircHelpPoint, "CircHelpPoint"), root_2);

            		    adaptor.AddChild(root_2, stream_helpPoint.NextTree());

            		    adaptor.AddChild(root_1, root_2);
            		    }
            		    // The children are [CircHelpPoint(helpPoint), Comma, point, addition?,
            		    // withStmt?, newline]. With neither optional part there are 4; with both
            		    // there are 6. Index 3 holds either addition or withStmt when only one is
            		    // present, so a reader must check the node type there.
            		    adaptor.AddChild(root_1, stream_Comma.NextNode());
            		    adaptor.AddChild(root_1, stream_point.NextTree());
            		    // ( addition )?
            		    if ( stream_addition.HasNext )
            		    {
            		        adaptor.AddChild(root_1, stream_addition.NextTree());

            		    }
            		    // Reset rewinds the addition stream after its optional use. The withStmt
            		    // stream is handled the same way just below.
            		    stream_addition.Reset();
            		    // ( withStmt )?
            		    if ( stream_withStmt.HasNext )
            		    {
            		        adaptor.AddChild(root_1, stream_withStmt.NextTree());

            		    }
            		    stream_withStmt.Reset();
            		    // The newline is added last in every case, so it is always the final child
            		    // of SCirc.
            		    adaptor.AddChild(root_1, stream_newline.NextTree());

            		    adaptor.AddChild(root_0, root_1);
            		    }

            		}

            		retval.Tree = root_0;}
            	}

            	retval.Stop = input.LT(-1);

            	// The nil root collapses to the SCirc node, which then receives the range from the
            	// SCirc token through the newline.
            	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            	adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
            }
            catch (RecognitionException e) 
    		{
            	// On error the partial SCirc tree is discarded, and an error node covering the
            	// consumed tokens is returned.
            	ReportError(e);
            	Recover(input,e);
            	retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);
            }
            finally 
            {
            }
            return retval;
        }
   }

} // namespace 
