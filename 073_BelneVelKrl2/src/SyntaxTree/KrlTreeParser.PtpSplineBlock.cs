/*
 * Parses one spline point-to-point statement in either of two forms and builds its syntax tree.
 * The lookahead token picks the form. A Ptp_Spline token starts a block: an optional with-clause,
 * a newline, any number of command statements, EndSpline, an optional blending flag and a newline.
 * That block is rewritten under an imaginary SplinePtp node. An SPtp token starts a single
 * statement, which becomes a tree rooted at that SPtp token. Matched tokens and subtrees collect
 * in rewrite streams that the rewrite step reads back, and any RecognitionException ends in an
 * error node instead of a tree.
 */
#pragma warning disable 168, 219
#pragma warning disable 162

#region Includes
using System.IO;
using Antlr.Runtime;
using Antlr.Runtime.Tree;
#endregion

namespace BelneVel.Krl2.SyntaxTree
{
	public partial class KrlTreeParser : Parser
	{
		#region Grammar Rules
		// $ANTLR start "ptpSplineBlockStatement"
		// KrlTreeParser.g:126:1: ptpSplineBlockStatement : (ptpStart= Ptp_Spline ( withStmt )? newline ( splinePtpCommandStmt )* ptpEnd= EndSpline ( splBlendingFlag )? newline -> ^( SplinePtp[\"SplinePtp\"] ( withStmt )? ( splinePtpCommandStmt )* ( splBlendingFlag )? $ptpEnd) |sptpStart= SPtp geometricExpression ( withStmt )? ( splBlendingFlag )? newline -> ^( $sptpStart geometricExpression ( withStmt )? ( splBlendingFlag )? newline ) ) ;
		[GrammarRule("ptpSplineBlockStatement")]
		public AstParserRuleReturnScope<object, IToken> ptpSplineBlockStatement() // throws RecognitionException [1]
		{   
		    // The start token is recorded before anything is consumed, so the finished tree, or
		    // the error node, can span from here to the last consumed token.
		    AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		    retval.Start = input.LT(1);
		    // root_0 stays null while matching and only becomes a real node in the rewrite step of
		    // the chosen alternative.
		    object root_0 = null;

		    // Only ptpEnd and sptpStart reach the output tree, through the EndSpline and SPtp
		    // streams, while ptpStart is just pushed into its stream.
		    IToken ptpStart=null;
		    IToken ptpEnd=null;
		    IToken sptpStart=null;
		    // Each sub-rule occurrence keeps its own result variable, so the two forms never share
		    // one, even where they call the same rule.
		    AstParserRuleReturnScope<object, IToken> withStmt11 = default(AstParserRuleReturnScope<object, IToken>);
		    AstParserRuleReturnScope<object, IToken> newline12 = default(AstParserRuleReturnScope<object, IToken>);
		    AstParserRuleReturnScope<object, IToken> splinePtpCommandStmt13 = default(AstParserRuleReturnScope<object, IToken>);
		    AstParserRuleReturnScope<object, IToken> splBlendingFlag14 = default(AstParserRuleReturnScope<object, IToken>);
		    AstParserRuleReturnScope<object, IToken> newline15 = default(AstParserRuleReturnScope<object, IToken>);
		    AstParserRuleReturnScope<object, IToken> geometricExpression16 = default(AstParserRuleReturnScope<object, IToken>);
		    AstParserRuleReturnScope<object, IToken> withStmt17 = default(AstParserRuleReturnScope<object, IToken>);
		    AstParserRuleReturnScope<object, IToken> splBlendingFlag18 = default(AstParserRuleReturnScope<object, IToken>);
		    AstParserRuleReturnScope<object, IToken> newline19 = default(AstParserRuleReturnScope<object, IToken>);

		    // Rewrite streams hold what was matched, in order, so the rewrite can place it into
		    // the new tree, and each NextNode or NextTree call takes the next stored element.
		    RewriteRuleTokenStream stream_Ptp_Spline = new RewriteRuleTokenStream(adaptor, "token Ptp_Spline");
		    RewriteRuleTokenStream stream_EndSpline = new RewriteRuleTokenStream(adaptor, "token EndSpline");
		    RewriteRuleTokenStream stream_SPtp = new RewriteRuleTokenStream(adaptor, "token SPtp");
		    RewriteRuleSubtreeStream stream_newline = new RewriteRuleSubtreeStream(adaptor, "rule newline");
		    RewriteRuleSubtreeStream stream_splinePtpCommandStmt = new RewriteRuleSubtreeStream(adaptor, "rule splinePtpCommandStmt");
		    RewriteRuleSubtreeStream stream_splBlendingFlag = new RewriteRuleSubtreeStream(adaptor, "rule splBlendingFlag");
		    RewriteRuleSubtreeStream stream_withStmt = new RewriteRuleSubtreeStream(adaptor, "rule withStmt");
		    RewriteRuleSubtreeStream stream_geometricExpression = new RewriteRuleSubtreeStream(adaptor, "rule geometricExpression");
		    try 
		    	{
		    	    // One token of lookahead decides the form: Ptp_Spline picks the block and SPtp
		    	    // the single statement.
		    	    int alt8 = 2;
		    	    int LA8_0 = input.LA(1);

		    	    if ( (LA8_0 == Ptp_Spline) )
		    	    {
		    	        alt8 = 1;
		    	    }
		    	    else if ( (LA8_0 == SPtp) )
		    	    {
		    	        alt8 = 2;
		    	    }
		    	    else 
		    	    {
		    	        // Any other token cannot start either form, and the exception thrown here
		    	        // is handled by the catch at the end of the method like any other
		    	        // recognition error.
		    	        NoViableAltException nvae_d8s0 =
		    	            new NoViableAltException("", 151, 0, input);

		    	        throw nvae_d8s0;
		    	    }
		    	    switch (alt8) 
		    	    {
		    	        case 1 :
		    	            // KrlTreeParser.g:127:5: ptpStart= Ptp_Spline ( withStmt )? newline ( splinePtpCommandStmt )* ptpEnd= EndSpline ( splBlendingFlag )? newline
		    	            {
		    	            	// Match consumes the expected token and returns it, and the follow
		    	            	// set passed in guides recovery if the token is wrong.
		    	            	ptpStart=(IToken)Match(input,Ptp_Spline,Follow._Ptp_Spline_in_ptpSplineBlockStatement9634); 
		    	            	stream_Ptp_Spline.Add(ptpStart);

		    	            	// KrlTreeParser.g:127:25: ( withStmt )?
		    	            	int alt4 = 2;
		    	            	try 
		    	            	{
		    	            		DebugEnterSubRule(4);
		    	            		try 
		    	            		{
		    	            		    // The with-clause is taken only when the next token is Id;
		    	            		    // otherwise alt4 keeps its default of 2 and the clause is
		    	            		    // skipped.
		    	            		    int LA4_0 = input.LA(1);

		    	            		    if ( (LA4_0 == Id) )
		    	            		    {
		    	            		        alt4 = 1;
		    	            		    }
		    	            		}
		    	            		finally 
		    	            		{
		    	            		    DebugExitDecision(4);
		    	            		}
		    	            		switch (alt4) 
		    	            		{
		    	            		    case 1 :
		    	            		        // KrlTreeParser.g:0:0: withStmt
		    	            		        {
		    	            		        	DebugLocation(127, 25);
		    	            		        	// The follow set is pushed before the sub-rule call
		    	            		        	// and popped after it, so error recovery inside
		    	            		        	// withStmt knows which tokens may come next here.
		    	            		        	PushFollow(Follow._withStmt_in_ptpSplineBlockStatement9636);
		    	            		        	withStmt11 = withStmt();
		    	            		        	PopFollow();

		    	            		        	stream_withStmt.Add(withStmt11.Tree);

		    	            		        }
		    	            		        break;

		    	            		}
		    	            	}
		    	            	finally 
		    	            	{
		    	            		DebugExitSubRule(4);
		    	            	}

		    	            	DebugLocation(127, 35);
		    	            	PushFollow(Follow._newline_in_ptpSplineBlockStatement9639);
		    	            	// A newline is required after the block header whether or not a
		    	            	// with-clause was present.
		    	            	newline12 = newline();
		    	            	PopFollow();

		    	            	stream_newline.Add(newline12.Tree);
		    	            	DebugLocation(128, 6);
		    	            	// KrlTreeParser.g:128:6: ( splinePtpCommandStmt )*
		    	            	try 
		    	            	{
		    	            		DebugEnterSubRule(5);
		    	            		// Command statements are read one at a time until the
		    	            		// lookahead is no longer a token that can start one, so an
		    	            		// empty body is allowed.
		    	            		while (true)
		    	            		{
		    	            			int alt5 = 2;
		    	            			try 
		    	            			{
		    	            				DebugEnterDecision(5, true);
		    	            				int LA5_0 = input.LA(1);

		    	            				// The range tests accept every token type numbered
		    	            				// between their two bounds, so this set depends on the
		    	            				// numbering of the token vocabulary.
		    	            				if ( (LA5_0 == Comment || (LA5_0 >= ConstVelEnd && LA5_0 <= ConstVelStart) || LA5_0 == Numeric_Id || LA5_0 == SCircRel || LA5_0 == SLinRel || (LA5_0 >= SPlRel && LA5_0 <= SPtpRel) || LA5_0 == Stop || (LA5_0 >= TimeBlockEnd && LA5_0 <= TimeBlockStart) || LA5_0 == Trigger) )
		    	            				{
		    	            				    alt5 = 1;
		    	            				}


		    	            			}
		    	            			finally 
		    	            			{
		    	            				DebugExitDecision(5);
		    	            			}
		    	            			// Leaving the loop here means the next token must be
		    	            			// EndSpline, which the Match below checks.
		    	            			if ( alt5 != 1 )
		    	            			    break;

		    	            			// KrlTreeParser.g:0:0: splinePtpCommandStmt
		    	            			DebugLocation(128, 6);
		    	            			PushFollow(Follow._splinePtpCommandStmt_in_ptpSplineBlockStatement9642);
		    	            			splinePtpCommandStmt13 = splinePtpCommandStmt();
		    	            			PopFollow();

		    	            			stream_splinePtpCommandStmt.Add(splinePtpCommandStmt13.Tree);
		    	            		}

		    	            	}
		    	            	finally 
		    	            	{
		    	            		DebugExitSubRule(5);
		    	            	}

		    	            	DebugLocation(130, 9);
		    	            	// If the body loop stopped on a token other than EndSpline, this
		    	            	// Match fails and the method goes into error handling.
		    	            	ptpEnd=(IToken)Match(input,EndSpline,Follow._EndSpline_in_ptpSplineBlockStatement9645); 
		    	            	stream_EndSpline.Add(ptpEnd);

		    	            	DebugLocation(130, 22);
		    	            	// KrlTreeParser.g:130:22: ( splBlendingFlag )?
		    	            	int alt6 = 2;
		    	            	try 
		    	            	{
		    	            		DebugEnterSubRule(6);
		    	            		try 
		    	            		{
		    	            		    DebugEnterDecision(6, true);
		    	            		    int LA6_0 = input.LA(1);

		    	            		    // Only CDis or CSpl starts a blending flag; with any other
		    	            		    // token the flag is left out and the newline must follow
		    	            		    // at once.
		    	            		    if ( (LA6_0 == CDis || LA6_0 == CSpl) )
		    	            		    {
		    	            		        alt6 = 1;
		    	            		    }
		    	            		}
		    	            		finally 
		    	            		{
		    	            			DebugExitDecision(6);
		    	            		}
		    	            		switch (alt6) 
		    	            		{
		    	            		    case 1 :
		    	            		        // KrlTreeParser.g:0:0: splBlendingFlag
		    	            		        {
		    	            		        	DebugLocation(130, 22);
		    	            		        	PushFollow(Follow._splBlendingFlag_in_ptpSplineBlockStatement9647);
		    	            		        	splBlendingFlag14 = splBlendingFlag();
		    	            		        	PopFollow();

		    	            		        	stream_splBlendingFlag.Add(splBlendingFlag14.Tree);

		    	            		        }
		    	            		        break;

		    	            		}
		    	            	}
		    	            	finally 
		    	            	{
		    	            		DebugExitSubRule(6);
		    	            	}

		    	            	DebugLocation(130, 39);
		    	            	PushFollow(Follow._newline_in_ptpSplineBlockStatement9650);
		    	            	// This closing newline ends the block; like the header newline, it
		    	            	// is stored in stream_newline but is not placed in the SplinePtp
		    	            	// tree.
		    	            	newline15 = newline();
		    	            	PopFollow();

		    	            	stream_newline.Add(newline15.Tree);



		    	            	// AST REWRITE
		    	            	// elements:          withStmt, splBlendingFlag, EndSpline, splinePtpCommandStmt
		    	            	// token labels:      
		    	            	// rule labels:       retval
		    	            	// token list labels: 
		    	            	// rule list labels:  
		    	            	// wildcard labels: 
		    	            	retval.Tree = root_0;
		    	            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

		    	            	// The rewrite starts from an empty nil root, so whatever tree was
		    	            	// built while matching is replaced by the new shape.
		    	            	root_0 = (object)adaptor.Nil();
		    	            	// 132:4: -> ^( SplinePtp[\"SplinePtp\"] ( withStmt )? ( splinePtpCommandStmt )* ( splBlendingFlag )? $ptpEnd)
		    	            	{
		    	            	    DebugLocation(132, 7);
		    	            	    // KrlTreeParser.g:132:7: ^( SplinePtp[\"SplinePtp\"] ( withStmt )? ( splinePtpCommandStmt )* ( splBlendingFlag )? $ptpEnd)
		    	            	    {
		    	            	    object root_1 = (object)adaptor.Nil();
		    	            	    DebugLocation(132, 9);
		    	            	    // The parent is a newly created imaginary SplinePtp node with
		    	            	    // that text, not one of the matched tokens.
		    	            	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(SplinePtp, "SplinePtp"), root_1);

		    	            	    DebugLocation(132, 28);
		    	            	    // KrlTreeParser.g:132:28: ( withStmt )?
		    	            	    if ( stream_withStmt.HasNext )
		    	            	    {
		    	            	        DebugLocation(132, 28);
		    	            	        adaptor.AddChild(root_1, stream_withStmt.NextTree());
		    	            	    }
		    	            	    // Resetting after an optional element rewinds the stream, so
		    	            	    // any later reference to the same element can start from its
		    	            	    // first entry.
		    	            	    stream_withStmt.Reset();
		    	            	    DebugLocation(132, 39);
		    	            	    // KrlTreeParser.g:132:39: ( splinePtpCommandStmt )*
		    	            	    while ( stream_splinePtpCommandStmt.HasNext )
		    	            	    {
		    	            	        DebugLocation(132, 39);
		    	            	        // Commands are added in source order, so the children keep
		    	            	        // the order they had in the block.
		    	            	        adaptor.AddChild(root_1, stream_splinePtpCommandStmt.NextTree());

		    	            	    }
		    	            	    stream_splinePtpCommandStmt.Reset();
		    	            	    DebugLocation(132, 62);
		    	            	    // KrlTreeParser.g:132:62: ( splBlendingFlag )?
		    	            	    if ( stream_splBlendingFlag.HasNext )
		    	            	    {
		    	            	        DebugLocation(132, 62);
		    	            	        adaptor.AddChild(root_1, stream_splBlendingFlag.NextTree());
		    	            	    }
		    	            	    stream_splBlendingFlag.Reset();
		    	            	    DebugLocation(132, 79);
		    	            	    // EndSpline becomes the last child, after any blending flag.
		    	            	    // For example, header, with-clause, two commands, EndSpline
		    	            	    // and CSpl give SplinePtp with children with-clause, command
		    	            	    // 1, command 2, flag and EndSpline.
		    	            	    adaptor.AddChild(root_1, stream_EndSpline.NextNode());

		    	            	    // The finished subtree hangs under the nil root, which
		    	            	    // post-processing at the end removes.
		    	            	    adaptor.AddChild(root_0, root_1);
		    	            	    }

		    	            	}

		    	            	retval.Tree = root_0;
		    	            }
		    	            break;
		    	        case 2 :
		    	            // KrlTreeParser.g:136:7: sptpStart= SPtp geometricExpression ( withStmt )? ( splBlendingFlag )? newline
		    	            {
		    	            	// In the single form the matched SPtp token becomes the root of
		    	            	// the output tree.
		    	            	sptpStart=(IToken)Match(input,SPtp,Follow._SPtp_in_ptpSplineBlockStatement9683); 
		    	            	stream_SPtp.Add(sptpStart);

		    	            	DebugLocation(137, 6);
		    	            	PushFollow(Follow._geometricExpression_in_ptpSplineBlockStatement9685);
		    	            	// The geometric expression is required right after SPtp, with no
		    	            	// lookahead check, so a missing one raises a recognition error.
		    	            	geometricExpression16 = geometricExpression();
		    	            	PopFollow();

		    	            	stream_geometricExpression.Add(geometricExpression16.Tree);
		    	            	DebugLocation(137, 25);
		    	            	// KrlTreeParser.g:137:25: ( withStmt )?
		    	            	int alt7 = 2;
		    	            	try 
		    	            	{
		    	            		DebugEnterSubRule(7);
		    	            		try 
		    	            		{
		    	            		    DebugEnterDecision(7, true);
		    	            		    int LA7_0 = input.LA(1);

		    	            		    // As in the block form, Id is the only token that starts
		    	            		    // the optional with-clause.
		    	            		    if ( (LA7_0 == Id) )
		    	            		    {
		    	            		        alt7 = 1;
		    	            		    }
		    	            		}
		    	            		finally 
		    	            		{
		    	            			DebugExitDecision(7);
		    	            		}
		    	            		switch (alt7) 
		    	            		{
		    	            		    case 1 :
		    	            		        // KrlTreeParser.g:0:0: withStmt
		    	            		        {
		    	            		        	DebugLocation(137, 25);
		    	            		        	PushFollow(Follow._withStmt_in_ptpSplineBlockStatement9687);
		    	            		        	withStmt17 = withStmt();
		    	            		        	PopFollow();

		    	            		        	stream_withStmt.Add(withStmt17.Tree);

		    	            		        }
		    	            		        break;

		    	            		}
		    	            	}
		    	            	finally 
		    	            	{
		    	            		DebugExitSubRule(7);
		    	            	}

		    	            	DebugLocation(137, 35);
		    	            	// KrlTreeParser.g:137:35: ( splBlendingFlag )?
		    	            	int alt9 = 2;
		    	            	try 
		    	            	{
		    	            		DebugEnterSubRule(8);
		    	            		try 
		    	            		{
		    	            		    DebugEnterDecision(8, true);
		    	            		    int LA9_0 = input.LA(1);

		    	            		    // The blending flag again starts only with CDis or CSpl.
		    	            		    if ( (LA9_0 == CDis || LA9_0 == CSpl) )
		    	            		    {
		    	            		        alt9 = 1;
		    	            		    }
		    	            		}
		    	            		finally 
		    	            		{
		    	            			DebugExitDecision(8);
		    	            		}
		    	            		switch (alt9) 
		    	            		{
		    	            		    case 1 :
		    	            		        // KrlTreeParser.g:0:0: splBlendingFlag
		    	            		        {
		    	            		        	DebugLocation(137, 35);
		    	            		        	PushFollow(Follow._splBlendingFlag_in_ptpSplineBlockStatement9690);
		    	            		        	splBlendingFlag18 = splBlendingFlag();
		    	            		        	PopFollow();

		    	            		        	stream_splBlendingFlag.Add(splBlendingFlag18.Tree);

		    	            		        }
		    	            		        break;

		    	            		}
		    	            	}
		    	            	finally 
		    	            	{
		    	            		DebugExitSubRule(8);
		    	            	}

		    	            	DebugLocation(137, 52);
		    	            	PushFollow(Follow._newline_in_ptpSplineBlockStatement9693);
		    	            	// Unlike the block form, this newline subtree is kept and becomes
		    	            	// the last child of the SPtp tree.
		    	            	newline19 = newline();
		    	            	PopFollow();

		    	            	stream_newline.Add(newline19.Tree);



		    	            	// AST REWRITE
		    	            	// elements:          geometricExpression, splBlendingFlag, newline, withStmt, sptpStart
		    	            	// token labels:      
		    	            	// rule labels:       retval
		    	            	// token list labels: 
		    	            	// rule list labels:  
		    	            	// wildcard labels: 
		    	            	retval.Tree = root_0;
		    	            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

		    	            	root_0 = (object)adaptor.Nil();
		    	            	// 139:4: -> ^( $sptpStart geometricExpression ( withStmt )? ( splBlendingFlag )? newline )
		    	            	{
		    	            	    DebugLocation(139, 7);
		    	            	    // KrlTreeParser.g:139:7: ^( $sptpStart geometricExpression ( withStmt )? ( splBlendingFlag )? newline )
		    	            	    {
		    	            	    object root_1 = (object)adaptor.Nil();
		    	            	    DebugLocation(139, 9);
		    	            	    // NextNode makes a node from the stored SPtp token, and that
		    	            	    // node becomes the parent. For example, SPtp, an expression,
		    	            	    // CSpl and a newline give SPtp with children expression, flag
		    	            	    // and newline.
		    	            	    root_1 = (object)adaptor.BecomeRoot(stream_SPtp.NextNode(), root_1);

		    	            	    DebugLocation(139, 16);
		    	            	    // The geometric expression is always the first child, ahead of
		    	            	    // the optional with-clause and blending flag.
		    	            	    adaptor.AddChild(root_1, stream_geometricExpression.NextTree());
		    	            	    DebugLocation(139, 39);
		    	            	    // KrlTreeParser.g:139:39: ( withStmt )?
		    	            	    if ( stream_withStmt.HasNext )
		    	            	    {
		    	            	        DebugLocation(139, 39);
		    	            	        adaptor.AddChild(root_1, stream_withStmt.NextTree());
		    	            	    }
		    	            	    stream_withStmt.Reset();
		    	            	    DebugLocation(139, 50);
		    	            	    // KrlTreeParser.g:139:50: ( splBlendingFlag )?
		    	            	    if ( stream_splBlendingFlag.HasNext )
		    	            	    {
		    	            	        DebugLocation(139, 50);
		    	            	        adaptor.AddChild(root_1, stream_splBlendingFlag.NextTree());
		    	            	    }
		    	            	    stream_splBlendingFlag.Reset();
		    	            	    DebugLocation(139, 67);
		    	            	    // Only one newline was stored on this path, so this call takes
		    	            	    // that newline.
		    	            	    adaptor.AddChild(root_1, stream_newline.NextTree());

		    	            	    adaptor.AddChild(root_0, root_1);
		    	            	    }

		    	            	}

		    	            	retval.Tree = root_0;
		    	            }
		    	            break;

		    	    }
		    	    // LT(-1) is the last consumed token, which marks the end of the token range
		    	    // this rule covered.
		    	    retval.Stop = input.LT(-1);

		    		// Post-processing turns a nil root with a single child into that child, so
		    		// callers get the SplinePtp or SPtp node directly.
		    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
		    		// The start and stop token indexes are stored on the tree so it can be mapped
		    		// back to its span in the source.
		    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
		    }

		    catch (RecognitionException re)
		    {
		        // The error is reported first. Recover then skips tokens using the pushed follow
		        // sets, so parsing can go on after this statement.
		        ReportError(re);
		        Recover(input,re);
		    // The error node covers the tokens from the rule's start to the last one consumed
		    // during recovery, and it replaces any partial tree.
		    retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
		    }
		    // The caller always gets a return scope, either with the rewritten tree or with the
		    // error node from the catch.
		    return retval;

		}
		#endregion
	}
}
