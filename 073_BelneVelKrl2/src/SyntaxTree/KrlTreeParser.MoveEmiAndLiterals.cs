/*
 * Recognizes literal values and the MoveEmi statement from a token stream, building abstract
 * syntax tree nodes through the shared ANTLR tree adaptor. lit is the entry point for literals: it
 * peeks one or two tokens, then either turns a single literal token into a node or hands off to
 * litEnum, naturalReal or a sibling number rule. moveEmiStmt calls moveEmiDeviceName twice, then
 * parses optional filter and execute expressions and a newline, and rewrites what it matched into
 * one MoveEmi-rooted tree. On success each rule records the first and last token it covered on the
 * result. Each rule also catches recognition errors itself and returns an error node instead of
 * throwing, so the calling rule keeps parsing.
 */
using System;
using System.Collections.Generic;
using Antlr.Runtime;
using Hashtable = System.Collections.Hashtable;
using Antlr.Runtime.Tree;
using CommonTree = Antlr.Runtime.Tree.CommonTree;
using ICommonTree = Antlr.Runtime.Tree.ICommonTree;

namespace  BelneVel.Krl2.SyntaxTree {
using Stack = System.Collections.Generic.Stack<object>;

public partial class KrlTreeParser : Parser {

            // $ANTLR start "naturalReal"
            // KrlTreeWalker.g:794:1: naturalReal : ( LiteralReal -> LiteralReal | Minus LiteralReal -> ^( Minus LiteralReal ) | Plus LiteralReal -> ^( Plus LiteralReal ) );
                            [GrammarRule("naturalReal")]
                            public AstParserRuleReturnScope<object, IToken> naturalReal()
                            {   
                                // The return scope carries the built tree and the first and last
                                // tokens the rule covered. It is created before any matching so
                                // that the catch block below can still fill in an error tree.
                                AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
                                // Start is the lookahead token taken before anything is consumed,
                                // so it stays the rule's first token even when matching fails. The
                                // error node built in the catch relies on it.
                                retval.Start = input.LT(1);

                                object root_0 = null;

                                IToken LiteralReal162 = null;
                                IToken Minus163 = null;
                                IToken LiteralReal164 = null;
                                IToken Plus165 = null;
                                IToken LiteralReal166 = null;

                                // Rewrite streams collect the matched tokens so that the rewrite
                                // step can pull them back out as tree nodes, in whatever order the
                                // output shape needs.
                                RewriteRuleTokenStream stream_Plus = new RewriteRuleTokenStream(adaptor,"token Plus");
                                RewriteRuleTokenStream stream_Minus = new RewriteRuleTokenStream(adaptor,"token Minus");
                                RewriteRuleTokenStream stream_LiteralReal = new RewriteRuleTokenStream(adaptor,"token LiteralReal");
                                try 
                                {
                                    // KrlTreeWalker.g:795:3: ( LiteralReal -> LiteralReal | Minus LiteralReal -> ^( Minus LiteralReal ) | Plus LiteralReal -> ^( Plus LiteralReal ) )
                                    int alt30 = 3;
                                    try 
                                    {
                                    // One token of lookahead picks the form: a bare real, or a
                                    // real preceded by Minus or by Plus. The sign is only peeked
                                    // at here; Match consumes it later in the chosen branch.
                                    switch ( input.LA(1) ) 
                                    {
                                        case LiteralReal:
                                        	{
                                            alt30 = 1;
                                            }
                                            break;
                                        case Minus:
                                        	{
                                            alt30 = 2;
                                            }
                                            break;
                                        case Plus:
                                        	{
                                            alt30 = 3;
                                            }
                                            break;
                                    	// Any other token fits no form. NoViableAltException is a
                                    	// RecognitionException, so it is handled by this method's
                                    	// own catch and does not reach the caller.
                                    	default:
                                    	    NoViableAltException nvae_d30s0 =
                                    	        new NoViableAltException("", 103, 0, input);

                                    	    throw nvae_d30s0;
                                    	}
                                    } finally {
                                    }

                                    switch (alt30) 
                                    {
                                        case 1 :
                                        	{
                                            // KrlTreeWalker.g:795:8: LiteralReal
                                            LiteralReal162 = (IToken)Match(input,LiteralReal,Follow._LiteralReal_in_naturalReal7844); 
                                            // The token is queued so that NextNode in the rewrite
                                            // can create a tree node from it.
                                            stream_LiteralReal.Add(LiteralReal162);
                                            // AST REWRITE
                                            // elements:          LiteralReal
                                            // rule labels:       retval
                                            retval.Tree = root_0;
                                            RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

                                            // A nil root is a headless list. With only the real
                                            // added to it, RulePostProcessing later unwraps it, so
                                            // this branch returns the LiteralReal node itself
                                            // rather than a one-element list.
                                            root_0 = (object)adaptor.Nil();
                                            // 795:20: -> LiteralReal
                                            {
                                                adaptor.AddChild(root_0,  stream_LiteralReal.NextNode() );

                                            }
                                            retval.Tree = root_0;


                                            }
                                            break;
                                        case 2 :
                                        	{
                                            // KrlTreeWalker.g:796:5: Minus LiteralReal
                                            Minus163 = (IToken)Match(input,Minus,Follow._Minus_in_naturalReal7860); 
                                            stream_Minus.Add(Minus163);
                                            // The real must directly follow the sign. For Minus
                                            // followed by a LiteralNumber, Match does not succeed
                                            // normally, and the mismatch is reported as a syntax
                                            // error.
                                            LiteralReal164 = (IToken)Match(input,LiteralReal,Follow._LiteralReal_in_naturalReal7862); 
                                            stream_LiteralReal.Add(LiteralReal164);
                                            // AST REWRITE
                                            // elements:          Minus, LiteralReal
                                            // rule labels:       retval
                                            retval.Tree = root_0;
                                            RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

                                            root_0 = (object)adaptor.Nil();
                                            // 796:23: -> ^( Minus LiteralReal )
                                            {
                                                // KrlTreeWalker.g:796:26: ^( Minus LiteralReal )
                                                {
                                                object root_1 = (object)adaptor.Nil();
                                                // BecomeRoot makes the sign node the parent, so -1.5
                                                // yields the tree ^(Minus 1.5). The sign stays a
                                                // separate operator node above the literal instead
                                                // of being merged into the literal's token.
                                                root_1 = (object)adaptor.BecomeRoot(stream_Minus.NextNode(), root_1);

                                                adaptor.AddChild(root_1,  stream_LiteralReal.NextNode() );

                                                // The signed subtree is the nil root's only child,
                                                // so post-processing returns it directly as the
                                                // rule's tree.
                                                adaptor.AddChild(root_0, root_1);
                                                }

                                            }
                                            retval.Tree = root_0;


                                            }
                                            break;
                                        case 3 :
                                        	{
                                            // KrlTreeWalker.g:797:5: Plus LiteralReal
                                            Plus165 = (IToken)Match(input,Plus,Follow._Plus_in_naturalReal7883); 
                                            stream_Plus.Add(Plus165);
                                            LiteralReal166 = (IToken)Match(input,LiteralReal,Follow._LiteralReal_in_naturalReal7885); 
                                            stream_LiteralReal.Add(LiteralReal166);
                                            // AST REWRITE
                                            // elements:          Plus, LiteralReal
                                            // rule labels:       retval
                                            retval.Tree = root_0;
                                            RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

                                            root_0 = (object)adaptor.Nil();
                                            // 797:22: -> ^( Plus LiteralReal )
                                            {
                                                // KrlTreeWalker.g:797:25: ^( Plus LiteralReal )
                                                {
                                                object root_1 = (object)adaptor.Nil();
                                                // Same shape as the Minus branch: +2.0 yields ^(Plus
                                                // 2.0), with the Plus node kept as the root.
                                                root_1 = (object)adaptor.BecomeRoot(stream_Plus.NextNode(), root_1);

                                                adaptor.AddChild(root_1,  stream_LiteralReal.NextNode() );

                                                adaptor.AddChild(root_0, root_1);
                                                }

                                            }
                                            retval.Tree = root_0;


                                            }
                                            break;

                                    }

                                    // LT(-1) is the last token consumed, so Start through Stop
                                    // spans exactly the tokens this rule matched.
                                    retval.Stop = input.LT(-1);

                                    // A nil root with one child is collapsed into that child.
                                    // Token boundaries are then attached to the final node, so the
                                    // tree records which token range it came from.
                                    retval.Tree = adaptor.RulePostProcessing(root_0);
                                    adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

                                    }
                                
                                	catch (RecognitionException e) 
                                	{
                                		// The error is reported, then Recover skips tokens to
                                		// resynchronize. The tree is replaced by an error node
                                		// spanning from the start token to the last consumed
                                		// token, and the caller receives this scope as if the rule
                                		// had completed.
                                		ReportError(e);
                                		Recover(input, e);
                                retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);

                                	}
                                finally 
                                {
                                }
                                return retval;
                            }
                            // $ANTLR end "naturalReal"
            // $ANTLR start "moveEmiStmt"
            // KrlTreeWalker.g:1975:1: moveEmiStmt : MoveEmi moveEmiDeviceName moveEmiDeviceName ( Flt filter= expression )? ( Exec execute= expression )? newline -> ^( MoveEmi moveEmiDeviceName moveEmiDeviceName ( $filter)? ( $execute)? newline ) ;

                            [GrammarRule("moveEmiStmt")]
                            private AstParserRuleReturnScope<object, IToken> moveEmiStmt()
                            {   
                                // The scope is prepared before matching, as in the other rules, so
                                // a failure still yields a Start token and an error tree.
                                AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
                                retval.Start = input.LT(1);

                                object root_0 = null;

                                IToken MoveEmi224 = null;
                                IToken Flt227 = null;
                                IToken Exec229 = null;
                                // These labels stay null when their optional clause is absent. The
                                // rewrite depends on that null to leave the matching child out of
                                // the output.
                                AstParserRuleReturnScope<object, IToken> filter = default(AstParserRuleReturnScope<object, IToken>);
                                AstParserRuleReturnScope<object, IToken> execute = default(AstParserRuleReturnScope<object, IToken>);
                                AstParserRuleReturnScope<object, IToken> moveEmiDeviceName225 = default(AstParserRuleReturnScope<object, IToken>);
                                AstParserRuleReturnScope<object, IToken> moveEmiDeviceName226 = default(AstParserRuleReturnScope<object, IToken>);
                                AstParserRuleReturnScope<object, IToken> newline228 = default(AstParserRuleReturnScope<object, IToken>);

                                RewriteRuleTokenStream stream_Exec = new RewriteRuleTokenStream(adaptor,"token Exec");
                                RewriteRuleTokenStream stream_MoveEmi = new RewriteRuleTokenStream(adaptor,"token MoveEmi");
                                RewriteRuleTokenStream stream_Flt = new RewriteRuleTokenStream(adaptor,"token Flt");
                                RewriteRuleSubtreeStream stream_newline = new RewriteRuleSubtreeStream(adaptor,"rule newline");
                                RewriteRuleSubtreeStream stream_expression = new RewriteRuleSubtreeStream(adaptor,"rule expression");
                                RewriteRuleSubtreeStream stream_moveEmiDeviceName = new RewriteRuleSubtreeStream(adaptor,"rule moveEmiDeviceName");
                                try 
                                {
                                    // KrlTreeWalker.g:1976:3: ( MoveEmi moveEmiDeviceName moveEmiDeviceName ( Flt filter= expression )? ( Exec execute= expression )? newline -> ^( MoveEmi moveEmiDeviceName moveEmiDeviceName ( $filter)? ( $execute)? newline ) )
                                    // KrlTreeWalker.g:1977:5: MoveEmi moveEmiDeviceName moveEmiDeviceName ( Flt filter= expression )? ( Exec execute= expression )? newline
                                    {
                                    // The statement must begin with the MoveEmi keyword. That
                                    // token is kept because it becomes the root of the output
                                    // tree.
                                    MoveEmi224 = (IToken)Match(input,MoveEmi,Follow._MoveEmi_in_moveEmiStmt7916); 
                                    stream_MoveEmi.Add(MoveEmi224);
                                    // The follow set pushed before each nested call tells error
                                    // recovery inside that rule which tokens may come next. Each
                                    // PushFollow is paired with a PopFollow so the follow stack
                                    // stays balanced across calls.
                                    PushFollow(Follow._moveEmiDeviceName_in_moveEmiStmt7918);
                                    // A failing nested rule handles its own error and returns an
                                    // error node. Parsing here therefore continues, and that error
                                    // node ends up as a child of the MoveEmi tree.
                                    moveEmiDeviceName225 = moveEmiDeviceName();
                                    PopFollow();

                                    // The first device name is queued first, so the two NextTree
                                    // calls in the rewrite take the names back in source order.
                                    stream_moveEmiDeviceName.Add(moveEmiDeviceName225.Tree);
                                    PushFollow(Follow._moveEmiDeviceName_in_moveEmiStmt7920);
                                    moveEmiDeviceName226 = moveEmiDeviceName();
                                    PopFollow();

                                    stream_moveEmiDeviceName.Add(moveEmiDeviceName226.Tree);
                                    // KrlTreeWalker.g:1978:5: ( Flt filter= expression )?
                                    int alt39 = 2;
                                    try 
                                    {
                                    // The filter clause is parsed only when the next token is Flt.
                                    // Otherwise alt39 keeps its value of 2 and the clause is
                                    // skipped without any error.
                                    int LA39_0 = input.LA(1);

                                    if ( (LA39_0 == Flt) )
                                    {
                                        alt39 = 1;
                                    }
                                    } finally {
                                    }

                                    switch (alt39) 
                                    {
                                        case 1 :
                                        	{
                                            // KrlTreeWalker.g:1978:6: Flt filter= expression
                                            Flt227 = (IToken)Match(input,Flt,Follow._Flt_in_moveEmiStmt7923); 
                                            stream_Flt.Add(Flt227);
                                            PushFollow(Follow._expression_in_moveEmiStmt7927);
                                            // The filter condition is parsed by the general
                                            // expression rule, and its result is kept under the
                                            // filter label.
                                            filter = expression();
                                            PopFollow();

                                            stream_expression.Add(filter.Tree);


                                            }
                                            break;

                                    }

                                    // KrlTreeWalker.g:1979:5: ( Exec execute= expression )?
                                    int alt40 = 2;
                                    try 
                                    {
                                    // This check runs after the filter clause, so the clause order
                                    // is fixed. With Exec before Flt, the Exec clause is parsed,
                                    // the newline rule is then handed the Flt token, and that
                                    // mismatch is reported as an error.
                                    int LA40_0 = input.LA(1);

                                    if ( (LA40_0 == Exec) )
                                    {
                                        alt40 = 1;
                                    }
                                    } finally {
                                    }

                                    switch (alt40) 
                                    {
                                        case 1 :
                                        	{
                                            // KrlTreeWalker.g:1979:6: Exec execute= expression
                                            Exec229 = (IToken)Match(input,Exec,Follow._Exec_in_moveEmiStmt7932); 
                                            stream_Exec.Add(Exec229);
                                            PushFollow(Follow._expression_in_moveEmiStmt7936);
                                            // The execute expression is likewise a general
                                            // expression, kept under its own label.
                                            execute = expression();
                                            PopFollow();

                                            stream_expression.Add(execute.Tree);


                                            }
                                            break;

                                    }

                                    PushFollow(Follow._newline_in_moveEmiStmt7940);
                                    // The statement must end with a newline, whose subtree becomes
                                    // the last child of the output.
                                    newline228 = newline();
                                    PopFollow();

                                    stream_newline.Add(newline228.Tree);


                                    // AST REWRITE
                                    // elements:          moveEmiDeviceName, execute, filter, moveEmiDeviceName, MoveEmi, newline
                                    // rule labels:       execute, filter, retval
                                    retval.Tree = root_0;
                                    // The label streams wrap the optional results. A null label
                                    // gives an empty stream, whose HasNext is false, and that is
                                    // how a missing clause disappears from the output.
                                    RewriteRuleSubtreeStream stream_execute = new RewriteRuleSubtreeStream(adaptor, "rule execute", execute!=null ? execute.Tree : null);
                                    RewriteRuleSubtreeStream stream_filter = new RewriteRuleSubtreeStream(adaptor, "rule filter", filter!=null ? filter.Tree : null);
                                    RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

                                    // The output has MoveEmi as its root, with children name,
                                    // name, optional filter, optional execute and newline. The Flt
                                    // and Exec keywords themselves are not placed in the tree.
                                    root_0 = (object)adaptor.Nil();
                                    // 1983:5: -> ^( MoveEmi moveEmiDeviceName moveEmiDeviceName ( $filter)? ( $execute)? newline )
                                    {
                                        // KrlTreeWalker.g:1983:8: ^( MoveEmi moveEmiDeviceName moveEmiDeviceName ( $filter)? ( $execute)? newline )
                                        {
                                        object root_1 = (object)adaptor.Nil();
                                        // The MoveEmi token queued earlier becomes the root node
                                        // of the statement subtree.
                                        root_1 = (object)adaptor.BecomeRoot(stream_MoveEmi.NextNode(), root_1);

                                        // The two NextTree calls return the first device name tree
                                        // and then the second, in the order they were queued.
                                        adaptor.AddChild(root_1,  stream_moveEmiDeviceName.NextTree() );
                                        adaptor.AddChild(root_1,  stream_moveEmiDeviceName.NextTree() );
                                        // KrlTreeWalker.g:1983:53: ( $filter)?
                                        if ( stream_filter.HasNext )
                                        {
                                            // The filter is added only when one was parsed, so the
                                            // root has 3 to 5 children. When exactly one optional
                                            // clause is present, the child after the two names may
                                            // be either the filter or the execute expression, so
                                            // its position alone does not tell which.
                                            adaptor.AddChild(root_1, stream_filter.NextTree());

                                        }
                                        // Reset only rewinds the stream's read position; the child
                                        // already added stays in place.
                                        stream_filter.Reset();
                                        // KrlTreeWalker.g:1983:62: ( $execute)?
                                        if ( stream_execute.HasNext )
                                        {
                                            adaptor.AddChild(root_1, stream_execute.NextTree());

                                        }
                                        stream_execute.Reset();
                                        // The newline subtree closes the child list and comes
                                        // after any optional expressions.
                                        adaptor.AddChild(root_1,  stream_newline.NextTree() );

                                        // The MoveEmi subtree is the nil root's single child, so
                                        // post-processing returns it as the rule's tree.
                                        adaptor.AddChild(root_0, root_1);
                                        }

                                    }
                                    retval.Tree = root_0;


                                    }

                                    retval.Stop = input.LT(-1);

                                    // The collapsed tree gets the token range from MoveEmi through
                                    // the newline.
                                    retval.Tree = adaptor.RulePostProcessing(root_0);
                                    adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
                                }
                                
                                	catch (RecognitionException e) 
                                	{
                                		// The recovery is the same as in the other rules: report
                                		// the error, resynchronize, and return an error node
                                		// covering the tokens consumed so far.
                                		ReportError(e);
                                		Recover(input, e);
                                retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);

                                	}
                                finally 
                                {
                                }
                                return retval;
                            }
                            // $ANTLR end "moveEmiStmt"
            // $ANTLR start "moveEmiDeviceName"
            // KrlTreeWalker.g:1991:1: moveEmiDeviceName : ( LiteralString | idWithIndexer );

                            [GrammarRule("moveEmiDeviceName")]
                            private AstParserRuleReturnScope<object, IToken> moveEmiDeviceName()
                            {   
                                AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
                                retval.Start = input.LT(1);

                                object root_0 = null;

                                IToken LiteralString230 = null;
                                AstParserRuleReturnScope<object, IToken> idWithIndexer231 = default(AstParserRuleReturnScope<object, IToken>);

                                object LiteralString230_tree=null;
                                try 
                                {
                                    // KrlTreeWalker.g:1992:3: ( LiteralString | idWithIndexer )
                                    int alt41 = 2;
                                    try 
                                    {
                                    // A device name is either a LiteralString token or something
                                    // starting with an Id, which idWithIndexer parses. The choice
                                    // rests on this single lookahead token.
                                    int LA41_0 = input.LA(1);

                                    if ( (LA41_0 == LiteralString) )
                                    {
                                        alt41 = 1;
                                    }
                                    else if ( (LA41_0 == Id) )
                                    {
                                        alt41 = 2;
                                    }
                                    else 
                                    {
                                        // Any other token is a syntax error. This method's catch
                                        // handles it, so moveEmiStmt still gets a result and
                                        // continues with it.
                                        NoViableAltException nvae_d41s0 =
                                            new NoViableAltException("", 106, 0, input);

                                        throw nvae_d41s0;
                                    }
                                    } finally {
                                    }

                                    switch (alt41) 
                                    {
                                        case 1 :
                                        	{
                                            // This rule has no rewrite. The nil root just collects
                                            // the one node, and RulePostProcessing unwraps it, so
                                            // the result is the string token's node.
                                            root_0 = (object)adaptor.Nil();

                                            // KrlTreeWalker.g:1992:5: LiteralString
                                            LiteralString230 = (IToken)Match(input,LiteralString,Follow._LiteralString_in_moveEmiDeviceName7971); 
                                            // Create turns the matched token into a tree node.
                                            LiteralString230_tree = (object)adaptor.Create(LiteralString230);
                                            adaptor.AddChild(root_0, LiteralString230_tree);


                                            }
                                            break;
                                        case 2 :
                                        	{
                                            root_0 = (object)adaptor.Nil();

                                            // KrlTreeWalker.g:1994:5: idWithIndexer
                                            PushFollow(Follow._idWithIndexer_in_moveEmiDeviceName7975);
                                            // The tree built by the indexer rule is added as the
                                            // only child, so it passes through unchanged as this
                                            // rule's result.
                                            idWithIndexer231 = idWithIndexer();
                                            PopFollow();

                                            adaptor.AddChild(root_0, idWithIndexer231.Tree);


                                            }
                                            break;

                                    }

                                    retval.Stop = input.LT(-1);

                                    // Post-processing collapses the one-child nil root, so the
                                    // string node or the indexer tree is returned without a
                                    // wrapping list.
                                    retval.Tree = adaptor.RulePostProcessing(root_0);
                                    adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
                                }
                                
                                	catch (RecognitionException e) 
                                	{
                                		ReportError(e);
                                		Recover(input, e);
                                retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);

                                	}
                                finally 
                                {
                                }
                                return retval;
                            }
                            // $ANTLR end "moveEmiDeviceName"
            // $ANTLR start "lit"
            // KrlTreeWalker.g:2011:1: lit : ( LiteralBool | LiteralString | LiteralHex | LiteralBin | litEnum | naturalNumber | naturalReal );

                            [GrammarRule("lit")]
                            private AstParserRuleReturnScope<object, IToken> lit()
                            {   
                                AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
                                retval.Start = input.LT(1);

                                object root_0 = null;

                                IToken LiteralBool232 = null;
                                IToken LiteralString233 = null;
                                IToken LiteralHex234 = null;
                                IToken LiteralBin235 = null;
                                AstParserRuleReturnScope<object, IToken> litEnum236 = default(AstParserRuleReturnScope<object, IToken>);
                                AstParserRuleReturnScope<object, IToken> naturalNumber237 = default(AstParserRuleReturnScope<object, IToken>);
                                AstParserRuleReturnScope<object, IToken> naturalReal238 = default(AstParserRuleReturnScope<object, IToken>);

                                object LiteralBool232_tree=null;
                                object LiteralString233_tree=null;
                                object LiteralHex234_tree=null;
                                object LiteralBin235_tree=null;
                                try 
                                {
                                    // KrlTreeWalker.g:2015:3: ( LiteralBool | LiteralString | LiteralHex | LiteralBin | litEnum | naturalNumber | naturalReal )
                                    int alt42 = 7;
                                    try 
                                    {
                                    // Most literal kinds are decided by the first token alone. A
                                    // leading Minus or Plus needs a second token to tell a signed
                                    // integer from a signed real.
                                    switch ( input.LA(1) ) 
                                    {
                                    case LiteralBool:
                                    	{
                                        alt42 = 1;
                                        }
                                        break;
                                    case LiteralString:
                                    	{
                                        alt42 = 2;
                                        }
                                        break;
                                    case LiteralHex:
                                    	{
                                        alt42 = 3;
                                        }
                                        break;
                                    case LiteralBin:
                                    	{
                                        alt42 = 4;
                                        }
                                        break;
                                    // An NrSign token starts an enumeration literal, which litEnum
                                    // parses.
                                    case NrSign:
                                    	{
                                        alt42 = 5;
                                        }
                                        break;
                                    // An unsigned LiteralNumber goes to naturalNumber, just like a
                                    // sign followed by a number below.
                                    case LiteralNumber:
                                    	{
                                        alt42 = 6;
                                        }
                                        break;
                                    case Minus:
                                    	{
                                        // Peek past the sign without consuming it: Minus followed
                                        // by LiteralNumber, as in -3, selects naturalNumber; Minus
                                        // followed by LiteralReal, as in -2.5, selects
                                        // naturalReal.
                                        int LA42_7 = input.LA(2);

                                        if ( (LA42_7 == LiteralNumber) )
                                        {
                                            alt42 = 6;
                                        }
                                        else if ( (LA42_7 == LiteralReal) )
                                        {
                                            alt42 = 7;
                                        }
                                        else
                                        {
                                            // A sign followed by anything else fits no literal
                                            // form. The exception goes to this method's catch.
                                            NoViableAltException nvae_d42s7 =
                                                new NoViableAltException("", 107, 7, input);

                                            throw nvae_d42s7;
                                        }
                                        }
                                        break;
                                    case Plus:
                                    	{
                                        // The split is the same as for Minus: +7 selects
                                        // naturalNumber and +0.5 selects naturalReal.
                                        int LA42_8 = input.LA(2);

                                        if ( (LA42_8 == LiteralNumber) )
                                        {
                                            alt42 = 6;
                                        }
                                        else if ( (LA42_8 == LiteralReal) )
                                        {
                                            alt42 = 7;
                                        }
                                        else
                                        {
                                            NoViableAltException nvae_d42s8 =
                                                new NoViableAltException("", 107, 8, input);

                                            throw nvae_d42s8;
                                        }
                                        }
                                        break;
                                    case LiteralReal:
                                    	{
                                        alt42 = 7;
                                        }
                                        break;
                                    	default:
                                    	    // A token that cannot start any literal ends up here
                                    	    // and is reported through the catch.
                                    	    NoViableAltException nvae_d42s0 =
                                    	        new NoViableAltException("", 107, 0, input);

                                    	    throw nvae_d42s0;
                                    	}

                                    } finally {
                                    }

                                    // No branch adds a node of its own around its result. lit
                                    // therefore returns either a node made from the literal token
                                    // or the sub-rule's tree, unwrapped.
                                    switch (alt42) 
                                    {
                                        case 1 :
                                        	{
                                            root_0 = (object)adaptor.Nil();

                                            // KrlTreeWalker.g:2015:5: LiteralBool
                                            LiteralBool232 = (IToken)Match(input,LiteralBool,Follow._LiteralBool_in_lit7989); 
                                            // Bool, string, hex and binary literals each become a
                                            // single node made straight from their token, with no
                                            // rewrite.
                                            LiteralBool232_tree = (object)adaptor.Create(LiteralBool232);
                                            adaptor.AddChild(root_0, LiteralBool232_tree);


                                            }
                                            break;
                                        case 2 :
                                        	{
                                            root_0 = (object)adaptor.Nil();

                                            // KrlTreeWalker.g:2016:5: LiteralString
                                            LiteralString233 = (IToken)Match(input,LiteralString,Follow._LiteralString_in_lit8000); 
                                            LiteralString233_tree = (object)adaptor.Create(LiteralString233);
                                            adaptor.AddChild(root_0, LiteralString233_tree);


                                            }
                                            break;
                                        case 3 :
                                        	{
                                            root_0 = (object)adaptor.Nil();

                                            // KrlTreeWalker.g:2017:5: LiteralHex
                                            LiteralHex234 = (IToken)Match(input,LiteralHex,Follow._LiteralHex_in_lit8012); 
                                            LiteralHex234_tree = (object)adaptor.Create(LiteralHex234);
                                            adaptor.AddChild(root_0, LiteralHex234_tree);


                                            }
                                            break;
                                        case 4 :
                                        	{
                                            root_0 = (object)adaptor.Nil();

                                            // KrlTreeWalker.g:2018:5: LiteralBin
                                            LiteralBin235 = (IToken)Match(input,LiteralBin,Follow._LiteralBin_in_lit8024); 
                                            LiteralBin235_tree = (object)adaptor.Create(LiteralBin235);
                                            adaptor.AddChild(root_0, LiteralBin235_tree);


                                            }
                                            break;
                                        case 5 :
                                        	{
                                            root_0 = (object)adaptor.Nil();

                                            // KrlTreeWalker.g:2019:5: litEnum
                                            PushFollow(Follow._litEnum_in_lit8036);
                                            // The enum sub-rule consumes both the NrSign and the
                                            // identifier.
                                            litEnum236 = litEnum();
                                            PopFollow();

                                            adaptor.AddChild(root_0, litEnum236.Tree);


                                            }
                                            break;
                                        case 6 :
                                        	{
                                            root_0 = (object)adaptor.Nil();

                                            // KrlTreeWalker.g:2021:5: naturalNumber
                                            PushFollow(Follow._naturalNumber_in_lit8048);
                                            // naturalNumber receives the sign, if there is one,
                                            // still unconsumed, because the lookahead above only
                                            // peeked at it.
                                            naturalNumber237 = naturalNumber();
                                            PopFollow();

                                            adaptor.AddChild(root_0, naturalNumber237.Tree);


                                            }
                                            break;
                                        case 7 :
                                        	{
                                            root_0 = (object)adaptor.Nil();

                                            // KrlTreeWalker.g:2023:5: naturalReal
                                            PushFollow(Follow._naturalReal_in_lit8060);
                                            // naturalReal likewise consumes the optional sign and
                                            // the real itself.
                                            naturalReal238 = naturalReal();
                                            PopFollow();

                                            // Adding the sub-rule's tree to the nil root and then
                                            // post-processing returns that tree unchanged, for
                                            // example ^(Minus 2.5) for a signed real.
                                            adaptor.AddChild(root_0, naturalReal238.Tree);


                                            }
                                            break;

                                    }

                                    retval.Stop = input.LT(-1);

                                    // The result tree gets the token range of the whole literal,
                                    // including any sign consumed by a sub-rule.
                                    retval.Tree = adaptor.RulePostProcessing(root_0);
                                    adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
                                }
                                
                                	catch (RecognitionException e) 
                                	{
                                		// A failed lookahead decision lands here before any token
                                		// is consumed, and the result becomes an error node.
                                		ReportError(e);
                                		Recover(input, e);
                                retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);

                                	}
                                finally 
                                {
                                }
                                return retval;
                            }
                            // $ANTLR end "lit"
            // $ANTLR start "litEnum"
            // KrlTreeWalker.g:2028:2: litEnum : NrSign Id -> ^( EnumValue[$Id.text] Id ) ;

                            [GrammarRule("litEnum")]
                            private AstParserRuleReturnScope<object, IToken> litEnum()
                            {   
                                AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
                                retval.Start = input.LT(1);

                                object root_0 = null;

                                IToken NrSign239 = null;
                                IToken Id240 = null;

                                RewriteRuleTokenStream stream_NrSign = new RewriteRuleTokenStream(adaptor,"token NrSign");
                                RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");

                                try 
                                {
                                    // KrlTreeWalker.g:2032:3: ( NrSign Id -> ^( EnumValue[$Id.text] Id ) )
                                    // KrlTreeWalker.g:2032:5: NrSign Id
                                    {
                                    // The NrSign marker must come first, but it is not kept in the
                                    // output tree.
                                    NrSign239 = (IToken)Match(input,NrSign,Follow._NrSign_in_litEnum8076); 
                                    stream_NrSign.Add(NrSign239);
                                    // The identifier must immediately follow the marker. Its text
                                    // becomes the text of the enum node.
                                    Id240 = (IToken)Match(input,Id,Follow._Id_in_litEnum8078); 
                                    stream_Id.Add(Id240);

                                    // AST REWRITE
                                    // elements:          Id
                                    // rule labels:       retval
                                    retval.Tree = root_0;
                                    RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

                                    root_0 = (object)adaptor.Nil();
                                    // 2036:5: -> ^( EnumValue[$Id.text] Id )
                                    {
                                        // KrlTreeWalker.g:2036:8: ^( EnumValue[$Id.text] Id )
                                        {
                                        object root_1 = (object)adaptor.Nil();
                                        // This creates an EnumValue node whose text is copied from
                                        // the identifier and makes it the root. For an Id with
                                        // text RED the result is ^(EnumValue[RED] RED), so the
                                        // name can be read from either the root or its child.
                                        root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(EnumValue, (Id240!=null?Id240.Text:default(String))), root_1);

                                        // The identifier node itself is kept as the root's only
                                        // child.
                                        adaptor.AddChild(root_1,  stream_Id.NextNode() );

                                        adaptor.AddChild(root_0, root_1);
                                        }

                                    }
                                    // The enum subtree is the nil root's only child, so
                                    // post-processing returns it directly.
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
                                // On a mismatch the tree becomes an error node spanning from the
                                // start token onward, and lit passes that node up as its result.
                                retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);

                                	}
                                finally 
                                {
                                }
                                return retval;
                            }
                            // $ANTLR end "litEnum"
        }
    }
