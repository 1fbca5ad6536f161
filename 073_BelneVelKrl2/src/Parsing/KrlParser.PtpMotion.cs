/*
 * Recognizes statements that begin with a Ptp token, followed by either a geometric expression or
 * an exclamation-mark placeholder, an optional blending clause and a Newline, and builds an ANTLR
 * 3 syntax tree for them. ptpStatement is the public entry. It picks its alternative by looking
 * two tokens ahead and delegates the target to geometricExpression or noPoint. It calls
 * blendingParameter only when the next token lies in the CApx..CVel range, and blendingParameter
 * may call singleBlendingParameter for one more such token. All four rules read the shared token
 * stream input, build nodes through the shared adaptor and record their first and last tokens on
 * the tree. On a RecognitionException each rule reports it, resynchronises and returns an error
 * node instead of throwing.
 */
using Antlr.Runtime;
using Stack = System.Collections.Generic.Stack<object>;
using Hashtable = System.Collections.Hashtable;
using IList = System.Collections.IList;
using ArrayList = System.Collections.Generic.List<object>;
using IEnumerable = System.Collections.IEnumerable;
using Antlr.Runtime.Tree;
using ITreeAdaptor = Antlr.Runtime.Tree.ITreeAdaptor;
using ITree = Antlr.Runtime.Tree.ITree;
using RewriteRuleITokenStream = Antlr.Runtime.Tree.RewriteRuleTokenStream;

namespace  BelneVel.Krl2.Parsing 
{
public partial class KrlParser : Parser
{ 
    #region Rules
    /// <summary>
    /// Parses one blending keyword (CDis, CPtp, COri, CVel, CSpl or CApx), optionally followed by
    /// one more token from the CApx..CVel range. It returns them as a flat nil-rooted list rather
    /// than a nested tree. For input CDis CVel the result holds two sibling nodes, CDis then CVel.
    /// With CDis alone, RulePostProcessing unwraps the one-child list to the bare CDis node. When a
    /// two-node list is added to a parent, the adaptor splices its children in, so a caller gains
    /// one or two children.
    /// </summary>
    [GrammarRule("blendingParameter")]
    private AstParserRuleReturnScope<object, IToken> blendingParameter()
    {
    	// Start is taken before any token is consumed, so SetTokenBoundaries and ErrorNode can
    	// span exactly this rule's input.
    	AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
    	retval.Start = input.LT(1);

    	// root_0 stays null until the chosen alternative runs its rewrite; if an exception escapes
    	// before then, the catch block builds the tree without it.
    	object root_0 = null;

    	// Each alternative has its own token and subrule labels, and only the labels of the
    	// alternative actually taken are assigned.
    	IToken CDis1 = null;
    	IToken CPtp4 = null;
    	IToken COri6 = null;
    	IToken CVel8 = null;
    	IToken CSpl10 = null;
    	IToken CApx12 = null;
    	AstParserRuleReturnScope<object, IToken> singleBlendingParameter2 = null;
    	AstParserRuleReturnScope<object, IToken> singleBlendingParameter5 = null;
    	AstParserRuleReturnScope<object, IToken> singleBlendingParameter7 = null;
    	AstParserRuleReturnScope<object, IToken> singleBlendingParameter9 = null;
    	AstParserRuleReturnScope<object, IToken> singleBlendingParameter11 = null;
    	AstParserRuleReturnScope<object, IToken> singleBlendingParameter13 = null;

    	// Rewrite streams collect the matched tokens and subtrees so the rewrite block can re-emit
    	// them in the requested shape. Add fills a stream, and NextNode or NextTree drains it.
    	RewriteRuleITokenStream stream_CSpl = new RewriteRuleITokenStream(adaptor,"token CSpl");
    	RewriteRuleITokenStream stream_CDis = new RewriteRuleITokenStream(adaptor,"token CDis");
    	RewriteRuleITokenStream stream_CVel = new RewriteRuleITokenStream(adaptor,"token CVel");
    	RewriteRuleITokenStream stream_CPtp = new RewriteRuleITokenStream(adaptor,"token CPtp");
    	RewriteRuleITokenStream stream_CApx = new RewriteRuleITokenStream(adaptor,"token CApx");
    	RewriteRuleITokenStream stream_COri = new RewriteRuleITokenStream(adaptor,"token COri");
    	// One subtree stream serves all six alternatives, because only one alternative runs per
    	// call.
    	RewriteRuleSubtreeStream stream_singleBlendingParameter = new RewriteRuleSubtreeStream(adaptor,"rule singleBlendingParameter");
    	try 
    	{
    	    // ( CDis ( singleBlendingParameter )? -> ^( CDis ) ( singleBlendingParameter )? | CPtp ( singleBlendingParameter )? -> ^( CPtp ) ( singleBlendingParameter )? | COri ( singleBlendingParameter )? -> ^( COri ) ( singleBlendingParameter )? | CVel ( singleBlendingParameter )? -> ^( CVel ) ( singleBlendingParameter )? | CSpl ( singleBlendingParameter )? -> ^( CSpl ) ( singleBlendingParameter )? | CApx ( singleBlendingParameter )? -> ^( CApx ) ( singleBlendingParameter )? )
    	    int alt111 = 6;

    	    // A single token of lookahead is enough, because the six alternatives begin with six
    	    // different token types.
    	    int LA111_0 = input.LA(1);

    	    if ( (LA111_0 == CDis) )
    	    {
    	        alt111 = 1;
    	    }
    	    else if ( (LA111_0 == CPtp) )
    	    {
    	        alt111 = 2;
    	    }
    	    else if ( (LA111_0 == COri) )
    	    {
    	        alt111 = 3;
    	    }
    	    else if ( (LA111_0 == CVel) )
    	    {
    	        alt111 = 4;
    	    }
    	    else if ( (LA111_0 == CSpl) )
    	    {
    	        alt111 = 5;
    	    }
    	    else if ( (LA111_0 == CApx) )
    	    {
    	        alt111 = 6;
    	    }
    	    else 
    	    {
    	        // Any other first token means no alternative fits. The exception is caught below,
    	        // so the caller receives an error node rather than an exception.
    	        NoViableAltException nvae_d111s0 =
    	            new NoViableAltException("", 111, 0, input);

    	        throw nvae_d111s0;
    	    }

    	    // The switch then matches the chosen keyword; every case repeats the same steps and
    	    // differs only in the token type and follow set.
    	    switch (alt111) 
    	    {
    	    	case 1 :
    	    	    // CDis ( singleBlendingParameter )?
    	    	    {
    	    	    	// Match consumes the keyword when it has the expected type; on a mismatch
    	    	    	// the runtime uses the given follow set to attempt in-line recovery or
    	    	    	// else throws.
    	    	    	CDis1=(IToken)Match(input,CDis,Follow._CDis_in_blendingParameter8126); 
    	    	    	stream_CDis.Add(CDis1);

    	    	    	// ( singleBlendingParameter )?
    	    	    	int alt14 = 2;

    	    	    	int LA14_0 = input.LA(1);

    	    	    	// The optional second parameter is taken whenever the next token's type
    	    	    	// lies between CApx and CVel inclusive. That is the same range
    	    	    	// singleBlendingParameter accepts, so the call below cannot reach that
    	    	    	// rule's mismatch path.
    	    	    	if ( ((LA14_0 >= CApx && LA14_0 <= CVel)) )
    	    	    	{
    	    	    	    alt14 = 1;
    	    	    	}

    	    	    	switch (alt14) 
    	    	    	{
    	    	    	    case 1 :
    	    	    	        // singleBlendingParameter
    	    	    	        {
    	    	    	        	// PushFollow and PopFollow bracket the nested call so its
    	    	    	        	// error recovery knows which tokens may follow it at this
    	    	    	        	// point. A missing pop would leave a stale follow set on the
    	    	    	        	// stack for later recovery.
    	    	    	        	PushFollow(Follow._singleBlendingParameter_in_blendingParameter8128);
    	    	    	        	singleBlendingParameter2 = singleBlendingParameter();
    	    	    	        	PopFollow();

    	    	    	        	// Adding the subtree here is what makes HasNext true in the
    	    	    	        	// rewrite below; if the optional part was skipped, the stream
    	    	    	        	// stays empty.
    	    	    	        	stream_singleBlendingParameter.Add(singleBlendingParameter2.Tree);

    	    	    	        }
    	    	    	        break;

    	    	    	}



    	    	    	// AST REWRITE
    	    	    	// elements:          singleBlendingParameter, CDis
    	    	    	// rule labels:       retval
    	    	    	{
    	    	    		// The rewrite starts from a nil root, so the keyword node and the
    	    	    		// optional parameter become siblings, not parent and child.
    	    	    		root_0 = (object)adaptor.Nil();
    	    	    		// -> ^( CDis ) ( singleBlendingParameter )?
    	    	    		{
    	    	    			// ^( CDis )
    	    	    			{
    	    	    			object root_1 = (object)adaptor.Nil();
    	    	    			// BecomeRoot on the empty nil root_1 makes a fresh CDis node the
    	    	    			// root with no children, which is the meaning of ^( CDis ).
    	    	    			root_1 = (object)adaptor.BecomeRoot(stream_CDis.NextNode(), root_1);

    	    	    			adaptor.AddChild(root_0, root_1);
    	    	    			}
    	    	    			// ( singleBlendingParameter )?
    	    	    			if ( stream_singleBlendingParameter.HasNext )
    	    	    			{
    	    	    				// The parameter node is emitted only when the optional subrule
    	    	    				// matched; otherwise the list holds just the keyword node.
    	    	    				adaptor.AddChild(root_0, stream_singleBlendingParameter.NextTree());

    	    	    			}
    	    	    			// Reset rewinds the stream's read cursor, the step the rewrite
    	    	    			// emits after each optional element.
    	    	    			stream_singleBlendingParameter.Reset();

    	    	    		}

    	    	    		retval.Tree = root_0;
    	    	    	}

    	    	    }
    	    	    break;
    	    	case 2 :
    	    	    // CPtp ( singleBlendingParameter )?
    	    	    {
    	    	    	// Same shape as the CDis alternative, with CPtp as the keyword; for CPtp
    	    	    	// COri the list is CPtp, COri.
    	    	    	CPtp4=(IToken)Match(input,CPtp,Follow._CPtp_in_blendingParameter8146); 
    	    	    	stream_CPtp.Add(CPtp4);

    	    	    	// ( singleBlendingParameter )?
    	    	    	int alt15 = 2;

    	    	    	int LA15_0 = input.LA(1);

    	    	    	if ( ((LA15_0 >= CApx && LA15_0 <= CVel)) )
    	    	    	{
    	    	    	    alt15 = 1;
    	    	    	}

    	    	    	switch (alt15) 
    	    	    	{
    	    	    	    case 1 :
    	    	    	        // singleBlendingParameter
    	    	    	        {
    	    	    	        	PushFollow(Follow._singleBlendingParameter_in_blendingParameter8148);
    	    	    	        	singleBlendingParameter5 = singleBlendingParameter();
    	    	    	        	PopFollow();

    	    	    	        	stream_singleBlendingParameter.Add(singleBlendingParameter5.Tree);

    	    	    	        }
    	    	    	        break;

    	    	    	}



    	    	    	// AST REWRITE
    	    	    	// elements:          singleBlendingParameter, CPtp
    	    	    	// rule labels:       retval
    	    	    	{
    	    	    		root_0 = (object)adaptor.Nil();
    	    	    		// -> ^( CPtp ) ( singleBlendingParameter )?
    	    	    		{
    	    	    			// ^( CPtp )
    	    	    			{
    	    	    			object root_1 = (object)adaptor.Nil();
    	    	    			root_1 = (object)adaptor.BecomeRoot(stream_CPtp.NextNode(), root_1);

    	    	    			adaptor.AddChild(root_0, root_1);
    	    	    			}
    	    	    			// ( singleBlendingParameter )?
    	    	    			if ( stream_singleBlendingParameter.HasNext )
    	    	    			{
    	    	    				adaptor.AddChild(root_0, stream_singleBlendingParameter.NextTree());

    	    	    			}
    	    	    			stream_singleBlendingParameter.Reset();

    	    	    		}

    	    	    		retval.Tree = root_0;
    	    	    	}

    	    	    }
    	    	    break;
    	    	case 3 :
    	    	    // COri ( singleBlendingParameter )?
    	    	    {
    	    	    	// Same shape as the CDis alternative, with COri as the keyword.
    	    	    	COri6=(IToken)Match(input,COri,Follow._COri_in_blendingParameter8166); 
    	    	    	stream_COri.Add(COri6);

    	    	    	// ( singleBlendingParameter )?
    	    	    	int alt16 = 2;

    	    	    	int LA16_0 = input.LA(1);

    	    	    	if ( ((LA16_0 >= CApx && LA16_0 <= CVel)) )
    	    	    	{
    	    	    	    alt16 = 1;
    	    	    	}

    	    	    	switch (alt16) 
    	    	    	{
    	    	    	    case 1 :
    	    	    	        // singleBlendingParameter
    	    	    	        {
    	    	    	        	PushFollow(Follow._singleBlendingParameter_in_blendingParameter8168);
    	    	    	        	singleBlendingParameter7 = singleBlendingParameter();
    	    	    	        	PopFollow();

    	    	    	        	stream_singleBlendingParameter.Add(singleBlendingParameter7.Tree);

    	    	    	        }
    	    	    	        break;

    	    	    	}



    	    	    	// AST REWRITE
    	    	    	// elements:          singleBlendingParameter, COri
    	    	    	// rule labels:       retval
    	    	    	{
    	    	    		root_0 = (object)adaptor.Nil();
    	    	    		// -> ^( COri ) ( singleBlendingParameter )?
    	    	    		{
    	    	    			// ^( COri )
    	    	    			{
    	    	    			object root_1 = (object)adaptor.Nil();
    	    	    			root_1 = (object)adaptor.BecomeRoot(stream_COri.NextNode(), root_1);

    	    	    			adaptor.AddChild(root_0, root_1);
    	    	    			}
    	    	    			// ( singleBlendingParameter )?
    	    	    			if ( stream_singleBlendingParameter.HasNext )
    	    	    			{
    	    	    				adaptor.AddChild(root_0, stream_singleBlendingParameter.NextTree());

    	    	    			}
    	    	    			stream_singleBlendingParameter.Reset();

    	    	    		}

    	    	    		retval.Tree = root_0;
    	    	    	}

    	    	    }
    	    	    break;
    	    	case 4 :
    	    	    // CVel ( singleBlendingParameter )?
    	    	    {
    	    	    	// Same shape as the CDis alternative, with CVel as the keyword; CVel CVel
    	    	    	// is accepted and yields two CVel siblings.
    	    	    	CVel8=(IToken)Match(input,CVel,Follow._CVel_in_blendingParameter8186); 
    	    	    	stream_CVel.Add(CVel8);

    	    	    	// ( singleBlendingParameter )?
    	    	    	int alt17 = 2;

    	    	    	int LA17_0 = input.LA(1);

    	    	    	if ( ((LA17_0 >= CApx && LA17_0 <= CVel)) )
    	    	    	{
    	    	    	    alt17 = 1;
    	    	    	}

    	    	    	switch (alt17) 
    	    	    	{
    	    	    	    case 1 :
    	    	    	        // singleBlendingParameter
    	    	    	        {
    	    	    	        	PushFollow(Follow._singleBlendingParameter_in_blendingParameter8188);
    	    	    	        	singleBlendingParameter9 = singleBlendingParameter();
    	    	    	        	PopFollow();

    	    	    	        	stream_singleBlendingParameter.Add(singleBlendingParameter9.Tree);

    	    	    	        }
    	    	    	        break;

    	    	    	}



    	    	    	// AST REWRITE
    	    	    	// elements:          CVel, singleBlendingParameter
    	    	    	// rule labels:       retval
    	    	    	{
    	    	    		root_0 = (object)adaptor.Nil();
    	    	    		// -> ^( CVel ) ( singleBlendingParameter )?
    	    	    		{
    	    	    			// ^( CVel )
    	    	    			{
    	    	    			object root_1 = (object)adaptor.Nil();
    	    	    			root_1 = (object)adaptor.BecomeRoot(stream_CVel.NextNode(), root_1);

    	    	    			adaptor.AddChild(root_0, root_1);
    	    	    			}
    	    	    			// ( singleBlendingParameter )?
    	    	    			if ( stream_singleBlendingParameter.HasNext )
    	    	    			{
    	    	    				adaptor.AddChild(root_0, stream_singleBlendingParameter.NextTree());

    	    	    			}
    	    	    			stream_singleBlendingParameter.Reset();

    	    	    		}

    	    	    		retval.Tree = root_0;
    	    	    	}

    	    	    }
    	    	    break;
    	    	case 5 :
    	    	    // CSpl ( singleBlendingParameter )?
    	    	    {
    	    	    	// Same shape as the CDis alternative, with CSpl as the keyword.
    	    	    	CSpl10=(IToken)Match(input,CSpl,Follow._CSpl_in_blendingParameter8206); 
    	    	    	stream_CSpl.Add(CSpl10);

    	    	    	// ( singleBlendingParameter )?
    	    	    	int alt18 = 2;

    	    	    	int LA18_0 = input.LA(1);

    	    	    	if ( ((LA18_0 >= CApx && LA18_0 <= CVel)) )
    	    	    	{
    	    	    	    alt18 = 1;
    	    	    	}

    	    	    	switch (alt18) 
    	    	    	{
    	    	    	    case 1 :
    	    	    	        // singleBlendingParameter
    	    	    	        {
    	    	    	        	PushFollow(Follow._singleBlendingParameter_in_blendingParameter8208);
    	    	    	        	singleBlendingParameter11 = singleBlendingParameter();
    	    	    	        	PopFollow();

    	    	    	        	stream_singleBlendingParameter.Add(singleBlendingParameter11.Tree);

    	    	    	        }
    	    	    	        break;

    	    	    	}



    	    	    	// AST REWRITE
    	    	    	// elements:          singleBlendingParameter, CSpl
    	    	    	// rule labels:       retval
    	    	    	{
    	    	    		root_0 = (object)adaptor.Nil();
    	    	    		// -> ^( CSpl ) ( singleBlendingParameter )?
    	    	    		{
    	    	    			// ^( CSpl )
    	    	    			{
    	    	    			object root_1 = (object)adaptor.Nil();
    	    	    			root_1 = (object)adaptor.BecomeRoot(stream_CSpl.NextNode(), root_1);

    	    	    			adaptor.AddChild(root_0, root_1);
    	    	    			}
    	    	    			// ( singleBlendingParameter )?
    	    	    			if ( stream_singleBlendingParameter.HasNext )
    	    	    			{
    	    	    				adaptor.AddChild(root_0, stream_singleBlendingParameter.NextTree());

    	    	    			}
    	    	    			stream_singleBlendingParameter.Reset();

    	    	    		}

    	    	    		retval.Tree = root_0;
    	    	    	}

    	    	    }
    	    	    break;
    	    	case 6 :
    	    	    // CApx ( singleBlendingParameter )?
    	    	    {
    	    	    	// Same shape as the CDis alternative, with CApx as the keyword.
    	    	    	CApx12=(IToken)Match(input,CApx,Follow._CApx_in_blendingParameter8226); 
    	    	    	stream_CApx.Add(CApx12);

    	    	    	// ( singleBlendingParameter )?
    	    	    	int alt19 = 2;

    	    	    	int LA19_0 = input.LA(1);

    	    	    	if ( ((LA19_0 >= CApx && LA19_0 <= CVel)) )
    	    	    	{
    	    	    	    alt19 = 1;
    	    	    	}

    	    	    	switch (alt19) 
    	    	    	{
    	    	    	    case 1 :
    	    	    	        // singleBlendingParameter
    	    	    	        {
    	    	    	        	PushFollow(Follow._singleBlendingParameter_in_blendingParameter8228);
    	    	    	        	singleBlendingParameter13 = singleBlendingParameter();
    	    	    	        	PopFollow();

    	    	    	        	stream_singleBlendingParameter.Add(singleBlendingParameter13.Tree);

    	    	    	        }
    	    	    	        break;

    	    	    	}



    	    	    	// AST REWRITE
    	    	    	// elements:          singleBlendingParameter, CApx
    	    	    	// rule labels:       retval
    	    	    	{
    	    	    		root_0 = (object)adaptor.Nil();
    	    	    		// -> ^( CApx ) ( singleBlendingParameter )?
    	    	    		{
    	    	    			// ^( CApx )
    	    	    			{
    	    	    			object root_1 = (object)adaptor.Nil();
    	    	    			root_1 = (object)adaptor.BecomeRoot(stream_CApx.NextNode(), root_1);

    	    	    			adaptor.AddChild(root_0, root_1);
    	    	    			}
    	    	    			// ( singleBlendingParameter )?
    	    	    			if ( stream_singleBlendingParameter.HasNext )
    	    	    			{
    	    	    				adaptor.AddChild(root_0, stream_singleBlendingParameter.NextTree());

    	    	    			}
    	    	    			stream_singleBlendingParameter.Reset();

    	    	    		}

    	    	    		retval.Tree = root_0;
    	    	    	}

    	    	    }
    	    	    break;

    	    }
    	    // LT(-1) is the last consumed token, so Stop marks the end of this rule's input.
    	    retval.Stop = input.LT(-1);

    		// RulePostProcessing unwraps a nil root that has exactly one child. With two siblings
    		// the nil list is kept, so a parent's AddChild splices both in.
    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

    	}

    	catch (RecognitionException e)
    	{
    	    // ReportError emits the message. Recover skips tokens until one that may follow this
    	    // rule. The error node spanning Start through the last consumed token then stands in
    	    // for the tree, so the caller keeps parsing.
    	    ReportError(e);
    	    Recover(input,e);
    	    retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);

    	}

        return retval;

    }

    /// <summary>
    /// Matches exactly one token whose type lies between CApx and CVel inclusive and returns it as
    /// a single node; it never looks further ahead. For input CVel Newline it consumes only CVel
    /// and leaves Newline to the caller.
    /// </summary>
    [GrammarRule("singleBlendingParameter")]
    private AstParserRuleReturnScope<object, IToken> singleBlendingParameter()
    {
    	AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
    	retval.Start = input.LT(1);

    	object root_0 = null;

    	IToken set14 = null;

    	try 
    	{
    	    // ( CApx | CPtp | CVel | CSpl | COri | CDis )
    	    {
    	    	// Unlike the other rules this one has no rewrite, so the matched node is added
    	    	// directly to root_0.
    	    	root_0 = (object)adaptor.Nil();

    	    	// The token is read before the test because Consume would otherwise move past it.
    	    	set14 = (IToken)input.LT(1);
    	    	// Set membership is tested as one numeric range of token types rather than six
    	    	// comparisons, so it accepts every type numbered from CApx to CVel inclusive.
    	    	if ( (input.LA(1) >= CApx && input.LA(1) <= CVel) ) 
    	    	{
    	    	    input.Consume();
    	    	    adaptor.AddChild(root_0, (object)adaptor.Create(set14));
    	    	    // Clearing errorRecovery after a successful match lets the next syntax error
    	    	    // be reported. While the flag is set, the runtime suppresses further error
    	    	    // messages.
    	    	    state.errorRecovery = false;
    	    	}
    	    	else 
    	    	{
    	    	    // No expected set is attached to the exception; the catch below reports it and
    	    	    // replaces the result with an error node.
    	    	    MismatchedSetException mse = new MismatchedSetException(null,input);
    	    	    throw mse;
    	    	}


    	    }

    	    retval.Stop = input.LT(-1);

    		// A nil root with this single token child is reduced to the bare token node.
    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

    	}

    	catch (RecognitionException re)
    	{
    	    ReportError(re);
    	    Recover(input,re);
    	    retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);

    	}

        return retval;

    }
    /// <summary>
    /// Public entry for a Ptp statement. It returns a tree rooted at the Ptp node whose children
    /// are, in order, the target, any blending tokens and the Newline. For Ptp P1 CDis CVel
    /// Newline, with P1 an Id, the Ptp node gets four children: the geometricExpression tree, CDis,
    /// CVel and Newline.
    /// </summary>
    [GrammarRule("ptpStatement")]
    public AstParserRuleReturnScope<object, IToken> ptpStatement()
    {
    	AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
    	retval.Start = input.LT(1);

    		object root_0 = null;

    		IToken Ptp15 = null;
    		IToken Newline17 = null;
    		IToken Ptp18 = null;
    		IToken Newline20 = null;
    		AstParserRuleReturnScope<object, IToken> geometricExpression16 = null;
    		AstParserRuleReturnScope<object, IToken> blendingParameter19 = null;
    		AstParserRuleReturnScope<object, IToken> noPoint21 = null;
    		AstParserRuleReturnScope<object, IToken> blendingParameter22 = null;

    		// Newline is captured in a stream so the rewrite can keep it as the last child of the
    		// Ptp node instead of dropping it.
    		RewriteRuleITokenStream stream_Newline = new RewriteRuleITokenStream(adaptor,"token Newline");
    		RewriteRuleITokenStream stream_Ptp = new RewriteRuleITokenStream(adaptor,"token Ptp");
    		RewriteRuleSubtreeStream stream_blendingParameter = new RewriteRuleSubtreeStream(adaptor,"rule blendingParameter");
    		RewriteRuleSubtreeStream stream_geometricExpression = new RewriteRuleSubtreeStream(adaptor,"rule geometricExpression");
    		RewriteRuleSubtreeStream stream_noPoint = new RewriteRuleSubtreeStream(adaptor,"rule noPoint");
    		try 
    		{
    		    // ( Ptp ( geometricExpression ) ( blendingParameter )? Newline -> ^( Ptp geometricExpression ( blendingParameter )? Newline ) | Ptp ( noPoint ) ( blendingParameter )? Newline -> ^( Ptp noPoint ( blendingParameter )? Newline ) )
    		    int alt114 = 2;

    		    // Both alternatives begin with Ptp, so the choice is made on the second token.
    		    int LA114_0 = input.LA(1);

    		    if ( (LA114_0 == Ptp) )
    		    {
    		        int LA114_1 = input.LA(2);

    		        // An Id or an opening curly bracket selects the geometric-expression form, and
    		        // an ExclamationMark selects the noPoint form. For Ptp ! Newline, LA(2) is
    		        // ExclamationMark and alt114 becomes 2.
    		        if ( (LA114_1 == Id || LA114_1 == BracketCurlyLeft) )
    		        {
    		            alt114 = 1;
    		        }
    		        else if ( (LA114_1 == ExclamationMark) )
    		        {
    		            alt114 = 2;
    		        }
    		        else 
    		        {
    		            // Ptp followed by any other token fails here before anything is consumed,
    		            // so the error node starts at the Ptp token.
    		            NoViableAltException nvae_d114s1 =
    		                new NoViableAltException("", 114, 1, input);

    		            throw nvae_d114s1;
    		        }
    		    }
    		    else 
    		    {
    		        // This branch is reached when the statement does not begin with Ptp at all.
    		        NoViableAltException nvae_d114s0 =
    		            new NoViableAltException("", 114, 0, input);

    		        throw nvae_d114s0;
    		    }

    		    switch (alt114) 
    		    {
    		    	case 1 :
    		    	    // Ptp ( geometricExpression ) ( blendingParameter )? Newline
    		    	    {
    		    	    	// This Match cannot mismatch, because LA(1) was already checked to be
    		    	    	// Ptp.
    		    	    	Ptp15=(IToken)Match(input,Ptp,Follow._Ptp_in_ptpStatement8316); 
    		    	    	stream_Ptp.Add(Ptp15);

    		    	    	PushFollow(Follow._geometricExpression_in_ptpStatement8318);
    		    	    	geometricExpression16 = geometricExpression();
    		    	    	PopFollow();

    		    	    	// The target subtree is buffered rather than attached at once, because
    		    	    	// the rewrite decides where it goes.
    		    	    	stream_geometricExpression.Add(geometricExpression16.Tree);
    		    	    	// ( blendingParameter )?
    		    	    	int alt20 = 2;

    		    	    	int LA20_0 = input.LA(1);

    		    	    	// The blending clause is entered only when the next token is in the
    		    	    	// CApx..CVel range; any other token falls through to the Newline
    		    	    	// match.
    		    	    	if ( ((LA20_0 >= CApx && LA20_0 <= CVel)) )
    		    	    	{
    		    	    	    alt20 = 1;
    		    	    	}

    		    	    	switch (alt20) 
    		    	    	{
    		    	    	    case 1 :
    		    	    	        // blendingParameter
    		    	    	        {
    		    	    	        	PushFollow(Follow._blendingParameter_in_ptpStatement8320);
    		    	    	        	blendingParameter19 = blendingParameter();
    		    	    	        	PopFollow();

    		    	    	        	stream_blendingParameter.Add(blendingParameter19.Tree);

    		    	    	        }
    		    	    	        break;

    		    	    	}

    		    	    	// The statement must end in a Newline. With three blending tokens such
    		    	    	// as CDis CVel CPtp, blendingParameter takes two and leaves CPtp here,
    		    	    	// so Match sees a mismatch.
    		    	    	Newline17=(IToken)Match(input,Newline,Follow._Newline_in_ptpStatement8323); 
    		    	    	stream_Newline.Add(Newline17);



    		    	    	// AST REWRITE
    		    	    	// elements:          Newline, geometricExpression, Ptp, blendingParameter
    		    	    	// rule labels:       retval
    		    	    	{
    		    	    		root_0 = (object)adaptor.Nil();
    		    	    		// -> ^( Ptp geometricExpression ( blendingParameter )? Newline )
    		    	    		{
    		    	    			// ^( Ptp geometricExpression ( blendingParameter )? Newline )
    		    	    			{
    		    	    			object root_1 = (object)adaptor.Nil();
    		    	    			// The Ptp node becomes the root, and the target subtree
    		    	    			// becomes its first child.
    		    	    			root_1 = (object)adaptor.BecomeRoot(stream_Ptp.NextNode(), root_1);

    		    	    			adaptor.AddChild(root_1, stream_geometricExpression.NextTree());
    		    	    			// ( blendingParameter )?
    		    	    			if ( stream_blendingParameter.HasNext )
    		    	    			{
    		    	    				// A blendingParameter result with two tokens is a nil
    		    	    				// list, so AddChild splices both tokens in as separate
    		    	    				// children of Ptp.
    		    	    				adaptor.AddChild(root_1, stream_blendingParameter.NextTree());

    		    	    			}
    		    	    			stream_blendingParameter.Reset();
    		    	    			// Newline is appended after any blending tokens, so its child
    		    	    			// index is 1, 2 or 3 depending on whether zero, one or two
    		    	    			// blending tokens were matched.
    		    	    			adaptor.AddChild(root_1, stream_Newline.NextNode());

    		    	    			adaptor.AddChild(root_0, root_1);
    		    	    			}

    		    	    		}

    		    	    		retval.Tree = root_0;
    		    	    	}

    		    	    }
    		    	    break;
    		    	case 2 :
    		    	    // Ptp ( noPoint ) ( blendingParameter )? Newline
    		    	    {
    		    	    	// Same steps as the first alternative, except that the target is the
    		    	    	// ExclamationMark node produced by noPoint.
    		    	    	Ptp18=(IToken)Match(input,Ptp,Follow._Ptp_in_ptpStatement8346); 
    		    	    	stream_Ptp.Add(Ptp18);

    		    	    	PushFollow(Follow._noPoint_in_ptpStatement8348);
    		    	    	noPoint21 = noPoint();
    		    	    	PopFollow();

    		    	    	stream_noPoint.Add(noPoint21.Tree);
    		    	    	// ( blendingParameter )?
    		    	    	int alt21 = 2;

    		    	    	int LA21_0 = input.LA(1);

    		    	    	if ( ((LA21_0 >= CApx && LA21_0 <= CVel)) )
    		    	    	{
    		    	    	    alt21 = 1;
    		    	    	}

    		    	    	switch (alt21) 
    		    	    	{
    		    	    	    case 1 :
    		    	    	        // blendingParameter
    		    	    	        {
    		    	    	        	PushFollow(Follow._blendingParameter_in_ptpStatement8350);
    		    	    	        	blendingParameter22 = blendingParameter();
    		    	    	        	PopFollow();

    		    	    	        	stream_blendingParameter.Add(blendingParameter22.Tree);

    		    	    	        }
    		    	    	        break;

    		    	    	}

    		    	    	Newline20=(IToken)Match(input,Newline,Follow._Newline_in_ptpStatement8353); 
    		    	    	stream_Newline.Add(Newline20);



    		    	    	// AST REWRITE
    		    	    	// elements:          blendingParameter, Ptp, Newline, noPoint
    		    	    	// rule labels:       retval
    		    	    	{
    		    	    		root_0 = (object)adaptor.Nil();
    		    	    		// -> ^( Ptp noPoint ( blendingParameter )? Newline )
    		    	    		{
    		    	    			// ^( Ptp noPoint ( blendingParameter )? Newline )
    		    	    			{
    		    	    			object root_1 = (object)adaptor.Nil();
    		    	    			root_1 = (object)adaptor.BecomeRoot(stream_Ptp.NextNode(), root_1);

    		    	    			// The noPoint node is the Ptp node's first child; for Ptp !
    		    	    			// CApx Newline the children are !, CApx and Newline.
    		    	    			adaptor.AddChild(root_1, stream_noPoint.NextTree());
    		    	    			// ( blendingParameter )?
    		    	    			if ( stream_blendingParameter.HasNext )
    		    	    			{
    		    	    				adaptor.AddChild(root_1, stream_blendingParameter.NextTree());

    		    	    			}
    		    	    			stream_blendingParameter.Reset();
    		    	    			adaptor.AddChild(root_1, stream_Newline.NextNode());

    		    	    			adaptor.AddChild(root_0, root_1);
    		    	    			}

    		    	    		}

    		    	    		retval.Tree = root_0;
    		    	    	}

    		    	    }
    		    	    break;

    		    }
    		    // Stop is set only after the Newline is matched, so the statement's token span
    		    // includes its line end.
    		    retval.Stop = input.LT(-1);

    			retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    			adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

    		}

    		catch (RecognitionException e)
    		{
    		    // noPoint handles its own errors, so this catch sees failures from the lookahead
    		    // decision, from this rule's own Match calls, or anything a nested rule lets
    		    // through.
    		    ReportError(e);
    		    Recover(input,e);
    		    retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);

    		}

        return retval;

    }

    /// <summary>
    /// Matches a single ExclamationMark and returns a tree made of just that token's node; it fills
    /// the target position in ptpStatement's second alternative.
    /// </summary>
    [GrammarRule("noPoint")]
    private AstParserRuleReturnScope<object, IToken> noPoint()
    {
    	AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
    	retval.Start = input.LT(1);

    	object root_0 = null;

    	IToken ExclamationMark23 = null;

    	RewriteRuleITokenStream stream_ExclamationMark = new RewriteRuleITokenStream(adaptor,"token ExclamationMark");
    	try 
    	{
    	    // ( ExclamationMark -> ExclamationMark )
    	    {
    	    	// When called from ptpStatement's second alternative, the next token was already
    	    	// seen as ExclamationMark, so this Match succeeds there.
    	    	ExclamationMark23=(IToken)Match(input,ExclamationMark,Follow._ExclamationMark_in_noPoint8395); 
    	    	stream_ExclamationMark.Add(ExclamationMark23);



    	    	// AST REWRITE
    	    	// elements:          ExclamationMark
    	    	// rule labels:       retval
    	    	{
    	    		// The rewrite -> ExclamationMark yields a nil list with one child, which
    	    		// RulePostProcessing below reduces to the bare node.
    	    		root_0 = (object)adaptor.Nil();
    	    		// -> ExclamationMark
    	    		{
    	    			adaptor.AddChild(root_0, stream_ExclamationMark.NextNode());

    	    		}

    	    		retval.Tree = root_0;
    	    	}

    	    }

    	    retval.Stop = input.LT(-1);

    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

    	}

    	catch (RecognitionException e)
    	{
    	    // On failure the caller still receives a tree: an error node spanning the tokens this
    	    // rule touched.
    	    ReportError(e);
    	    Recover(input,e);
    	    retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);

    	}

        return retval;

    }
    #endregion

}
}
