/*
 * Parses two motion statement forms from the token stream and turns each into a tree: circRelStmt
 * and the block and single-line forms of splinePtpStmt. Each method saves its first lookahead
 * token and then matches tokens and calls sub-rule methods in grammar order. It collects what they
 * return in rewrite streams. After the closing Newline it builds a new tree from those streams,
 * sets the tree's token span and returns it. A RecognitionException anywhere in a rule is
 * reported, recovered from and replaced by an error node, so callers always get a return value.
 */
namespace BelneVel.Krl.Parsing {
	using Antlr.Runtime;
	using Antlr.Runtime.Tree;

public partial class KrlParser : Parser
{
	/// <summary>
	/// Accepts CircRel, two geometric expressions split by a Comma, an optional ", Ca expression",
	/// an optional cartesianBlending, an optional litEnum and a Newline. For example, "CircRel a, b
	/// Newline" yields CircRel with the children CircHelpPoint(a), b and Newline.
	/// </summary>
	[GrammarRule("circRelStmt")]
	private AstParserRuleReturnScope<object, IToken> circRelStmt()
	{
		// Start is later used both for the tree's token span and as the first token of the error
		// node.
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);

		object root_0 = default(object);

		IToken CircRel1 = default(IToken);
		IToken Comma3 = default(IToken);
		IToken Comma5 = default(IToken);
		IToken Ca7 = default(IToken);
		IToken Newline10 = default(IToken);
		AstParserRuleReturnScope<object, IToken> expressionGeometric2 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> expressionGeometric4 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> expressionArithmetic8 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> cartesianBlending9 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> litEnum11 = default(AstParserRuleReturnScope<object, IToken>);

		// The rewrite below reads matched tokens and subtrees from these streams, not from the
		// local variables.
		RewriteRuleTokenStream stream_CircRel = new RewriteRuleTokenStream(adaptor,"token CircRel");
		RewriteRuleTokenStream stream_Comma = new RewriteRuleTokenStream(adaptor,"token Comma");
		RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor,"token Newline");
		RewriteRuleTokenStream stream_Ca = new RewriteRuleTokenStream(adaptor,"token Ca");
		RewriteRuleSubtreeStream stream_expressionGeometric = new RewriteRuleSubtreeStream(adaptor,"rule expressionGeometric");
		RewriteRuleSubtreeStream stream_litEnum = new RewriteRuleSubtreeStream(adaptor,"rule litEnum");
		RewriteRuleSubtreeStream stream_expressionArithmetic = new RewriteRuleSubtreeStream(adaptor,"rule expressionArithmetic");
		RewriteRuleSubtreeStream stream_cartesianBlending = new RewriteRuleSubtreeStream(adaptor,"rule cartesianBlending");

		try 
		{
			// A token mismatch throws out of the rule into the catch block, and the rest of the
			// statement is skipped.
			CircRel1=(IToken)Match(input,CircRel,Follow._CircRel_in_circRelStmt7392); 
			stream_CircRel.Add(CircRel1);

			// PushFollow and PopFollow bracket each sub-rule call so that recovery inside it knows
			// which tokens may follow.
			PushFollow(Follow._expressionGeometric_in_circRelStmt7396);
			expressionGeometric2 = expressionGeometric();
			PopFollow();

			stream_expressionGeometric.Add(expressionGeometric2.Tree);
			Comma3=(IToken)Match(input,Comma,Follow._Comma_in_circRelStmt7398); 
			stream_Comma.Add(Comma3);

			PushFollow(Follow._expressionGeometric_in_circRelStmt7402);
			expressionGeometric4 = expressionGeometric();
			PopFollow();

			stream_expressionGeometric.Add(expressionGeometric4.Tree);
			// One token of lookahead decides the optional part: only a Comma after the second
			// expression starts ", Ca expression"; any other token leaves alt7 at 2 and skips it.
			int alt7=2;
			int LA7_0 = input.LA(1);

			if ( (LA7_0 == Comma) )
			{
				alt7 = 1;
			}
			switch (alt7) 
			{
			case 1:
				{
				Comma5=(IToken)Match(input,Comma,Follow._Comma_in_circRelStmt7405); 
				stream_Comma.Add(Comma5);

				Ca7=(IToken)Match(input,Ca,Follow._Ca_in_circRelStmt7407); 
				stream_Ca.Add(Ca7);

				PushFollow(Follow._expressionArithmetic_in_circRelStmt7409);
				expressionArithmetic8 = expressionArithmetic();
				PopFollow();

				stream_expressionArithmetic.Add(expressionArithmetic8.Tree);
				}
				break;

			}

			int alt8=2;
			int LA8_0 = input.LA(1);

			// The range test depends on CApx through COri being numbered contiguously, and CVel is
			// added separately.
			if ( ((LA8_0 >= CApx && LA8_0 <= COri) || LA8_0 == CVel) )
			{
				alt8 = 1;
			}
			switch (alt8) 
			{
			case 1:
				{
				PushFollow(Follow._cartesianBlending_in_circRelStmt7413);
				cartesianBlending9 = cartesianBlending();
				PopFollow();

				stream_cartesianBlending.Add(cartesianBlending9.Tree);
				}
				break;

			}

			int alt9=2;
			int LA9_0 = input.LA(1);

			// A NrSign lookahead is the only token that starts the optional litEnum.
			if ( (LA9_0 == NrSign) )
			{
				alt9 = 1;
			}
			switch (alt9) 
			{
			case 1:
				{
				PushFollow(Follow._litEnum_in_circRelStmt7416);
				litEnum11 = litEnum();
				PopFollow();

				stream_litEnum.Add(litEnum11.Tree);
				}
				break;

			}

			// The Newline is required, and without it the whole statement becomes an error node.
			Newline10=(IToken)Match(input,Newline,Follow._Newline_in_circRelStmt7419); 
			stream_Newline.Add(Newline10);

			retval.Tree = root_0;
			// The two geometric expressions get their own streams, so the rewrite can place the
			// first under CircHelpPoint and the second as the end point by role.
			RewriteRuleSubtreeStream stream_helpPoint = new RewriteRuleSubtreeStream(adaptor, "rule helpPoint", expressionGeometric2!=null ? expressionGeometric2.Tree : null);
			RewriteRuleSubtreeStream stream_point = new RewriteRuleSubtreeStream(adaptor, "rule point", expressionGeometric4!=null ? expressionGeometric4.Tree : null);
			RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

			root_0 = (object)adaptor.Nil();
			{
				object root_1 = (object)adaptor.Nil();
				// BecomeRoot makes the matched CircRel token the parent of everything added below.
				root_1 = (object)adaptor.BecomeRoot(stream_CircRel.NextNode(), root_1);

				{
				object root_2 = (object)adaptor.Nil();
				// An imaginary CircHelpPoint node wraps the first expression so later passes can
				// tell it from the end point by node type.
				root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(CircHelpPoint, "CircHelpPoint"), root_2);

				adaptor.AddChild(root_2, stream_helpPoint.NextTree());

				adaptor.AddChild(root_1, root_2);
				}
				adaptor.AddChild(root_1, stream_point.NextTree());
				// Optional children are appended in grammar order, each only when its sub-rule
				// matched, so the positions of children after the end point vary with the input.
				if ( stream_expressionArithmetic.HasNext )
				{
					adaptor.AddChild(root_1, stream_expressionArithmetic.NextTree());

				}
				stream_expressionArithmetic.Reset();
				if ( stream_cartesianBlending.HasNext )
				{
					adaptor.AddChild(root_1, stream_cartesianBlending.NextTree());

				}
				stream_cartesianBlending.Reset();
				if ( stream_litEnum.HasNext )
				{
					adaptor.AddChild(root_1, stream_litEnum.NextTree());

				}
				stream_litEnum.Reset();
				// The Newline token is kept as the last child of CircRel.
				adaptor.AddChild(root_1, stream_Newline.NextNode());

				adaptor.AddChild(root_0, root_1);
			}

			retval.Tree = root_0;

			// LT(-1) is the last consumed token, which on success is the closing Newline.
			retval.Stop = input.LT(-1);

			// RulePostProcessing reduces the nil root to its single CircRel child, and
			// SetTokenBoundaries records the span from Start to Stop.
			retval.Tree = (object)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

		}
		catch (RecognitionException e)
		{
				// Recover consumes tokens to resynchronise, and the error node covers Start up to
				// the last consumed token.
				ReportError(e);
				Recover(input,e);
				retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);

		}
		return retval;

	}

	/// <summary>
	/// Picks one of two forms by the first token. Ptp_Spline [withStmt] Newline, then commands
	/// until EndSpline [splBlendingFlag] Newline, gives (SplinePtp [with] commands* [flag]). SPtp
	/// expression [withStmt] [splBlendingFlag] Newline gives (SPtp expression [with] [flag]
	/// Newline).
	/// </summary>
	[GrammarRule("splinePtpStmt")]
	private AstParserRuleReturnScope<object, IToken> splinePtpStmt()
	{
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);

		object root_0 = default(object);

		IToken SPtp42 = default(IToken);
		IToken Ptp_Spline46 = default(IToken);
		IToken Newline48 = default(IToken);
		IToken EndSpline50 = default(IToken);
		IToken Newline53 = default(IToken);
		AstParserRuleReturnScope<object, IToken> expressionGeometric43 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> withStmt45 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> splinePtpCommandStmt49 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> splBlendingFlag51 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> withStmt47 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> splBlendingFlag52 = default(AstParserRuleReturnScope<object, IToken>);

		RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor,"token Newline");
		RewriteRuleTokenStream stream_Ptp_Spline = new RewriteRuleTokenStream(adaptor,"token Ptp_Spline");
		RewriteRuleTokenStream stream_EndSpline = new RewriteRuleTokenStream(adaptor,"token EndSpline");
		RewriteRuleTokenStream stream_SPtp = new RewriteRuleTokenStream(adaptor,"token SPtp");
		RewriteRuleSubtreeStream stream_splinePtpCommandStmt = new RewriteRuleSubtreeStream(adaptor,"rule splinePtpCommandStmt");
		RewriteRuleSubtreeStream stream_splBlendingFlag = new RewriteRuleSubtreeStream(adaptor,"rule splBlendingFlag");
		RewriteRuleSubtreeStream stream_withStmt = new RewriteRuleSubtreeStream(adaptor,"rule withStmt");
		RewriteRuleSubtreeStream stream_expressionGeometric = new RewriteRuleSubtreeStream(adaptor,"rule expressionGeometric");

		try 
		{
			int alt15=2;
			int LA15_0 = input.LA(1);

			// If the token is neither Ptp_Spline nor SPtp, NoViableAltException is thrown and
			// handled by the catch block below.
			if ( (LA15_0 == Ptp_Spline) )
			{
				alt15 = 1;
			}
			else if ( (LA15_0 == SPtp) )
			{
				alt15 = 2;
			}
			else 
			{
				NoViableAltException nvae_d15s0 =
					new NoViableAltException("", 127, 0, input);

				throw nvae_d15s0;
			}
			switch (alt15) 
			{
			case 1:
				{
				Ptp_Spline46=(IToken)Match(input,Ptp_Spline,Follow._Ptp_Spline_in_splinePtpStmt7461); 
				stream_Ptp_Spline.Add(Ptp_Spline46);

				int alt11=2;
				int LA11_0 = input.LA(1);

				// An Id lookahead is what starts the optional withStmt in both forms.
				if ( (LA11_0 == Id) )
				{
					alt11 = 1;
				}
				switch (alt11) 
				{
				case 1:
					{
					PushFollow(Follow._withStmt_in_splinePtpStmt7463);
					withStmt45 = withStmt();
					PopFollow();

					stream_withStmt.Add(withStmt45.Tree);
					}
					break;

				}

				Newline48=(IToken)Match(input,Newline,Follow._Newline_in_splinePtpStmt7466); 
				stream_Newline.Add(Newline48);

				// The loop runs while the lookahead can begin a splinePtpCommandStmt, so zero
				// commands are allowed. Because Newline is in the set, empty lines are also handed
				// to splinePtpCommandStmt. Any other token ends the loop, and EndSpline must then
				// match.
				while (true)
				{
					int alt12=2;
					int LA12_0 = input.LA(1);

					if ( (LA12_0 == 74 || LA12_0 == Newline || LA12_0 == 235 || LA12_0 == 237 || (LA12_0 >= SPlRel && LA12_0 <= SPtpRel) || LA12_0 == Stop || LA12_0 == Trigger) )
					{
						alt12 = 1;
					}

					if ( alt12 != 1 )
					{
						break;
					}

					PushFollow(Follow._splinePtpCommandStmt_in_splinePtpStmt7469);
					splinePtpCommandStmt49 = splinePtpCommandStmt();
					PopFollow();

					stream_splinePtpCommandStmt.Add(splinePtpCommandStmt49.Tree);
				}

				// Reaching this Match on any token other than EndSpline fails the whole block
				// statement.
				EndSpline50=(IToken)Match(input,EndSpline,Follow._EndSpline_in_splinePtpStmt7472); 
				stream_EndSpline.Add(EndSpline50);

				int alt13=2;
				int LA13_0 = input.LA(1);

				// Only CDis or CSpl after EndSpline starts the optional splBlendingFlag.
				if ( (LA13_0 == CDis || LA13_0 == CSpl) )
				{
					alt13 = 1;
				}
				switch (alt13) 
				{
				case 1:
					{
					PushFollow(Follow._splBlendingFlag_in_splinePtpStmt7474);
					splBlendingFlag51 = splBlendingFlag();
					PopFollow();

					stream_splBlendingFlag.Add(splBlendingFlag51.Tree);
					}
					break;

				}

				Newline53=(IToken)Match(input,Newline,Follow._Newline_in_splinePtpStmt7477); 
				stream_Newline.Add(Newline53);

				retval.Tree = root_0;
				RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

				root_0 = (object)adaptor.Nil();
				{
					object root_1 = (object)adaptor.Nil();
					// The block form is rooted at an imaginary SplinePtp node, not the Ptp_Spline
					// token. Ptp_Spline, EndSpline and both Newlines stay out of the tree but
					// remain inside its token span.
					root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(SplinePtp, "SplinePtp"), root_1);

					if ( stream_withStmt.HasNext )
					{
						adaptor.AddChild(root_1, stream_withStmt.NextTree());

					}
					stream_withStmt.Reset();
					// Every command tree is appended in source order; with none, SplinePtp holds
					// only the optional with and flag children.
					while ( stream_splinePtpCommandStmt.HasNext )
					{
						adaptor.AddChild(root_1, stream_splinePtpCommandStmt.NextTree());

					}
					stream_splinePtpCommandStmt.Reset();
					if ( stream_splBlendingFlag.HasNext )
					{
						adaptor.AddChild(root_1, stream_splBlendingFlag.NextTree());

					}
					stream_splBlendingFlag.Reset();

					adaptor.AddChild(root_0, root_1);
				}

				retval.Tree = root_0;
				}
				break;
			case 2:
				{
				// The single-line form needs SPtp followed by exactly one geometric expression.
				SPtp42=(IToken)Match(input,SPtp,Follow._SPtp_in_splinePtpStmt7503); 
				stream_SPtp.Add(SPtp42);

				PushFollow(Follow._expressionGeometric_in_splinePtpStmt7505);
				expressionGeometric43 = expressionGeometric();
				PopFollow();

				stream_expressionGeometric.Add(expressionGeometric43.Tree);
				int alt14=2;
				int LA14_0 = input.LA(1);

				if ( (LA14_0 == Id) )
				{
					alt14 = 1;
				}
				switch (alt14) 
				{
				case 1:
					{
					PushFollow(Follow._withStmt_in_splinePtpStmt7507);
					withStmt47 = withStmt();
					PopFollow();

					stream_withStmt.Add(withStmt47.Tree);
					}
					break;

				}

				int alt16=2;
				int LA16_0 = input.LA(1);

				if ( (LA16_0 == CDis || LA16_0 == CSpl) )
				{
					alt16 = 1;
				}
				switch (alt16) 
				{
				case 1:
					{
					PushFollow(Follow._splBlendingFlag_in_splinePtpStmt7510);
					splBlendingFlag52 = splBlendingFlag();
					PopFollow();

					stream_splBlendingFlag.Add(splBlendingFlag52.Tree);
					}
					break;

				}

				Newline53=(IToken)Match(input,Newline,Follow._Newline_in_splinePtpStmt7513); 
				stream_Newline.Add(Newline53);

				retval.Tree = root_0;
				RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

				root_0 = (object)adaptor.Nil();
				{
					object root_1 = (object)adaptor.Nil();
					// Unlike the block form, the matched SPtp token itself becomes the root.
					root_1 = (object)adaptor.BecomeRoot(stream_SPtp.NextNode(), root_1);

					adaptor.AddChild(root_1, stream_expressionGeometric.NextTree());
					if ( stream_withStmt.HasNext )
					{
						adaptor.AddChild(root_1, stream_withStmt.NextTree());

					}
					stream_withStmt.Reset();
					if ( stream_splBlendingFlag.HasNext )
					{
						adaptor.AddChild(root_1, stream_splBlendingFlag.NextTree());

					}
					stream_splBlendingFlag.Reset();
					// The single-line form keeps its Newline as the last child. For example, "SPtp
					// p Newline" gives SPtp with the children p and Newline.
					adaptor.AddChild(root_1, stream_Newline.NextNode());

					adaptor.AddChild(root_0, root_1);
				}

				retval.Tree = root_0;
				}
				break;

			}
			// Both branches share this step, so Stop is the final Newline of whichever form
			// matched.
			retval.Stop = input.LT(-1);

			// Post-processing turns the nil root into its single SplinePtp or SPtp child before
			// the span is set.
			retval.Tree = (object)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

		}
		catch (RecognitionException e)
		{
				// As in circRelStmt, errors are not rethrown, and the caller receives an error
				// node in place of the statement tree.
				ReportError(e);
				Recover(input,e);
				retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);

		}
		return retval;

	}
}
}
