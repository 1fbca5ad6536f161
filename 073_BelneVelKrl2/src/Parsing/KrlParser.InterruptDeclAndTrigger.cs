/*
 * Recognises two KRL statement forms, an interrupt declaration and a trigger, and turns each into
 * an AST rooted at a single node. Each rule method reads tokens through `input`, calls sub-rules
 * such as `addition`, `expression`, `brake` and `callStmtWithoutComment`, and collects the matched
 * pieces in rewrite streams. It then rebuilds those pieces into a tree that keeps only the
 * meaningful parts. A `RecognitionException` is reported and recovered from inside the rule, which
 * returns an error node instead of throwing, so callers always get a return scope back.
 */
using System.Collections.Generic;
using Antlr.Runtime;
using IList 		= System.Collections.IList;
using ArrayList 	= System.Collections.ArrayList;

using IDictionary	= System.Collections.IDictionary;
using Hashtable 	= System.Collections.Hashtable;
using Antlr.Runtime.Tree;

namespace  BelneVel.Krl2.Parsing 
{


#pragma warning disable 168, 219

public partial class KrlParser : Parser {

	#region interruptDecl

	/// <summary>
	/// Parses one interrupt declaration in either of two shapes and returns an `InterruptDecl`
	/// tree. The first shape is `[Global] Interrupt Decl addition When expression Do call Newline`.
	/// The second has an `Id` and a `brake` between `Interrupt` and `Decl`. Keywords such as
	/// `Interrupt`, `Decl`, `When` and `Do` are matched but left out of the tree.
	/// </summary>
	[GrammarRule("interruptDecl")]
	public AstParserRuleReturnScope<object, IToken> interruptDecl()
	{   
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		// `Start` records the first token of the rule, and the tree's token boundaries are later
		// set from it.
		retval.Start = input.LT(1);
		object root_0 = null;

		IToken GErr = null;
		IToken Ierr = null;
		IToken d = null;
		IToken i = null;
		IToken w = null;
		IToken DErr = null;
		IToken WErr = null;
		IToken DoErr = null;
		IToken n = null;
		AstParserRuleReturnScope<object, IToken> addition3 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> expression4 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> callStmtWithoutComment5 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> brake6 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> addition7 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> expression8 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> callStmtWithoutComment9 = default(AstParserRuleReturnScope<object, IToken>);

		// Each matched token or sub-rule tree is added to one of these streams, and the AST
		// rewrite below reads them back in the order the output tree needs.
		RewriteRuleTokenStream stream_When = new RewriteRuleTokenStream(adaptor,"token When");
		RewriteRuleTokenStream stream_Decl = new RewriteRuleTokenStream(adaptor,"token Decl");
		RewriteRuleTokenStream stream_Do = new RewriteRuleTokenStream(adaptor,"token Do");
		RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor,"token Newline");
		RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");
		RewriteRuleTokenStream stream_Global = new RewriteRuleTokenStream(adaptor,"token Global");
		RewriteRuleTokenStream stream_Interrupt = new RewriteRuleTokenStream(adaptor,"token Interrupt");
		RewriteRuleSubtreeStream stream_brake = new RewriteRuleSubtreeStream(adaptor,"rule brake");
		RewriteRuleSubtreeStream stream_expression = new RewriteRuleSubtreeStream(adaptor,"rule expression");
		RewriteRuleSubtreeStream stream_callStmtWithoutComment = new RewriteRuleSubtreeStream(adaptor,"rule callStmtWithoutComment");
		RewriteRuleSubtreeStream stream_addition = new RewriteRuleSubtreeStream(adaptor,"rule addition");
		try 
    	{
			// Picks the alternative by looking up to three tokens ahead. An optional `Global`
			// shifts the deciding token from LA(2) to LA(3). For example, `Global Interrupt Decl`
			// picks alt 1, and `Interrupt Id` picks alt 2.
			int alt2 = 2;
			try
			{
				int LA2_0 = input.LA(1);
				if ( (LA2_0 == Global) )
				{
					if ( (input.LA(2) == Interrupt) )
					{
						int LA2_3 = input.LA(3);
						if ( (LA2_3 == Decl) )
						{
							alt2 = 1;
						}
						else if ( (LA2_3 == Id) )
						{
							alt2 = 2;
						}
						else
						{
							// This exception and the others in the prediction are
							// `RecognitionException`s, so the catch below reports them and
							// produces an error node.
							throw new NoViableAltException("", 246, 2, input);
						}
					}
					else
					{
						throw new NoViableAltException("", 246, 1, input);
					}
				}
				else if ( (LA2_0 == Interrupt) )
				{
					int LA2_2 = input.LA(2);
					if ( (LA2_2 == Decl) )
					{
						alt2 = 1;
					}
					else if ( (LA2_2 == Id) )
					{
						alt2 = 2;
					}
					else
					{
						throw new NoViableAltException("", 246, 2, input);
					}
				}
				else
				{
					throw new NoViableAltException("", 246, 0, input);
				}

				switch (alt2) 
				{
					case 1 :
						{
							// `Global` was already seen during prediction, so a single-token check
							// is enough to decide whether to consume it here.
							int alt1 = 2;
							int LA1_0 = input.LA(1);
							if ( (LA1_0 == Global) )
							{
								alt1 = 1;
							}
							switch (alt1) 
							{
								case 1 :
									{
										d = (IToken)Match(input,Global,Follow._Global_in_interruptDecl12350);
										stream_Global.Add(d);


									}
									break;

							}

							// The variable names `GErr` and `Ierr` do not match the tokens they
							// hold. `GErr` holds the `Interrupt` token and `Ierr` holds the `Decl`
							// token.
							GErr = (IToken)Match(input,Interrupt,Follow._Interrupt_in_interruptDecl12353);
							stream_Interrupt.Add(GErr);

							Ierr = (IToken)Match(input,Decl,Follow._Decl_in_interruptDecl12355);
							stream_Decl.Add(Ierr);

							PushFollow(Follow._addition_in_interruptDecl12357);
							addition3 = addition();
							PopFollow();
							stream_addition.Add(addition3.Tree);
							w = (IToken)Match(input,When,Follow._When_in_interruptDecl12359);
							stream_When.Add(w);

							PushFollow(Follow._expression_in_interruptDecl12361);
							expression4 = expression();
							PopFollow();
							stream_expression.Add(expression4.Tree);
							i = (IToken)Match(input,Do,Follow._Do_in_interruptDecl12363);
							stream_Do.Add(i);

							PushFollow(Follow._callStmtWithoutComment_in_interruptDecl12365);
							callStmtWithoutComment5 = callStmtWithoutComment();
							PopFollow();
							stream_callStmtWithoutComment.Add(callStmtWithoutComment5.Tree);
							n = (IToken)Match(input,Newline,Follow._Newline_in_interruptDecl12367);
							stream_Newline.Add(n);



							// AST REWRITE
							retval.Tree = root_0;
							RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

							// Builds `InterruptDecl` with its children in order: optional
							// `Global`, the `addition` tree, the condition `expression`, the
							// called statement and the closing `Newline`.
							root_0 = adaptor.Nil();
							{
								{
								object root_1 = adaptor.Nil();
								root_1 = adaptor.BecomeRoot(adaptor.Create(InterruptDecl, "InterruptDecl"), root_1);

								// `Global` is added only when it was matched. `Reset` then rewinds
								// the stream's cursor once the optional element has been used.
								if ( stream_Global.HasNext )
								{
									adaptor.AddChild(root_1, stream_Global.NextNode());
								}
								stream_Global.Reset();
								adaptor.AddChild(root_1, stream_addition.NextTree());
								adaptor.AddChild(root_1, stream_expression.NextTree());
								adaptor.AddChild(root_1, stream_callStmtWithoutComment.NextTree());
								// The `Newline` token is kept as the last child, so the
								// statement's line ending stays part of the tree.
								adaptor.AddChild(root_1, stream_Newline.NextNode());

								adaptor.AddChild(root_0, root_1);
								}

							}

							retval.Tree = root_0;
						}
						break;
					case 2 :
						{
							int alt1 = 2;
							int LA1_0 = input.LA(1);
							if ( (LA1_0 == Global) )
							{
								alt1 = 1;
							}
							switch (alt1) 
							{
								case 1 :
									{
										i = (IToken)Match(input,Global,Follow._Global_in_interruptDecl12405);
										stream_Global.Add(i);


									}
									break;

							}

							Ierr = (IToken)Match(input,Interrupt,Follow._Interrupt_in_interruptDecl12408);
							stream_Interrupt.Add(Ierr);

							// The `Id` token is stored in `GErr`. The rewrite below builds its
							// `stream_T__with` from this same token, which places the `Id` right
							// after the optional `Global` in the tree.
							GErr = (IToken)Match(input,Id,Follow._Id_in_interruptDecl12412);
							stream_Id.Add(GErr);

							PushFollow(Follow._brake_in_interruptDecl12414);
							brake6 = brake();
							PopFollow();
							stream_brake.Add(brake6.Tree);
							DErr = (IToken)Match(input,Decl,Follow._Decl_in_interruptDecl12416);
							stream_Decl.Add(DErr);

							PushFollow(Follow._addition_in_interruptDecl12418);
							addition7 = addition();
							PopFollow();
							stream_addition.Add(addition7.Tree);
							WErr = (IToken)Match(input,When,Follow._When_in_interruptDecl12420);
							stream_When.Add(WErr);

							PushFollow(Follow._expression_in_interruptDecl12422);
							expression8 = expression();
							PopFollow();
							stream_expression.Add(expression8.Tree);
							DoErr = (IToken)Match(input,Do,Follow._Do_in_interruptDecl12424);
							stream_Do.Add(DoErr);

							PushFollow(Follow._callStmtWithoutComment_in_interruptDecl12426);
							callStmtWithoutComment9 = callStmtWithoutComment();
							PopFollow();
							stream_callStmtWithoutComment.Add(callStmtWithoutComment9.Tree);
							n = (IToken)Match(input,Newline,Follow._Newline_in_interruptDecl12428);
							stream_Newline.Add(n);



							// AST REWRITE
							retval.Tree = root_0;
							// The stream is seeded directly with the token held in `GErr`, not
							// read from `stream_Id`.
							RewriteRuleTokenStream stream_T__with = new RewriteRuleTokenStream(adaptor, "token with", GErr);
							RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

							root_0 = adaptor.Nil();
							{
								{
								object root_1 = adaptor.Nil();
								// Alt 2 produces the same `InterruptDecl` root as alt 1 but adds
								// two extra children, the `Id` and the `brake` subtree, before the
								// `addition` tree. Consumers can tell the two shapes apart by
								// child count or by node type.
								root_1 = adaptor.BecomeRoot(adaptor.Create(InterruptDecl, "InterruptDecl"), root_1);

								if ( stream_Global.HasNext )
								{
									adaptor.AddChild(root_1, stream_Global.NextNode());
								}
								stream_Global.Reset();
								adaptor.AddChild(root_1, stream_T__with.NextNode());
								adaptor.AddChild(root_1, stream_brake.NextTree());
								adaptor.AddChild(root_1, stream_addition.NextTree());
								adaptor.AddChild(root_1, stream_expression.NextTree());
								adaptor.AddChild(root_1, stream_callStmtWithoutComment.NextTree());
								adaptor.AddChild(root_1, stream_Newline.NextNode());

								adaptor.AddChild(root_0, root_1);
								}

							}

							retval.Tree = root_0;
						}
						break;

				}
				// `LT(-1)` is the last token consumed, so `Start` through `Stop` covers exactly
				// the tokens this rule matched.
				retval.Stop = input.LT(-1);

				// Post-processing runs on the rewritten tree, and the token boundaries are stamped
				// on the result so that later stages can map nodes back to the source range.
				retval.Tree = adaptor.RulePostProcessing(root_0);
				adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
			}
			catch (RecognitionException re) 
			{
				// Errors are reported and the input is resynchronised by `Recover`. The returned
				// tree becomes an error node covering `Start` up to the last consumed token, so
				// the caller keeps parsing.
				ReportError(re);
           		Recover(input,re);
				retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
			}
		}
		finally 
		{
		}
		return retval;
	}

	#endregion interruptDecl


	#region trigger

	/// <summary>
	/// Parses `Trigger When Id Equal addition [OnStart] Delay Equal addition Do triggerAction [Exec
	/// (aggregate | Id | LiteralBool)] Newline`. It returns a tree rooted at the `Trigger` token
	/// itself. The `When`, both `Equal` tokens and `Do` are matched but left out of the tree.
	/// </summary>
	[GrammarRule("trigger")]
	public AstParserRuleReturnScope<object, IToken> trigger()
	{   
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);
		object root_0 = null;

		IToken id = null;
		IToken t = null;
		IToken Exec11 = null;
		IToken When2 = null;
		IToken Id3 = null;
		IToken Equal4 = null;
		IToken OnStart7 = null;
		IToken Delay8 = null;
		IToken Equal9 = null;
		IToken Do10 = null;
		IToken Trigger5 = null;
		IToken Newline6 = null;
		AstParserRuleReturnScope<object, IToken> pathExpr = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> delayExpr = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> triggerAction12 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> aggregate13 = default(AstParserRuleReturnScope<object, IToken>);

		RewriteRuleTokenStream stream_Exec = new RewriteRuleTokenStream(adaptor,"token Exec");
		RewriteRuleTokenStream stream_LiteralBool = new RewriteRuleTokenStream(adaptor,"token LiteralBool");
		RewriteRuleTokenStream stream_Trigger = new RewriteRuleTokenStream(adaptor,"token Trigger");
		RewriteRuleTokenStream stream_When = new RewriteRuleTokenStream(adaptor,"token When");
		RewriteRuleTokenStream stream_Equal = new RewriteRuleTokenStream(adaptor,"token Equal");
		RewriteRuleTokenStream stream_OnStart = new RewriteRuleTokenStream(adaptor,"token OnStart");
		RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");
		RewriteRuleTokenStream stream_Do = new RewriteRuleTokenStream(adaptor,"token Do");
		RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor,"token Newline");
		RewriteRuleTokenStream stream_Delay = new RewriteRuleTokenStream(adaptor,"token Delay");
		RewriteRuleSubtreeStream stream_triggerAction = new RewriteRuleSubtreeStream(adaptor,"rule triggerAction");
		RewriteRuleSubtreeStream stream_addition = new RewriteRuleSubtreeStream(adaptor,"rule addition");
		RewriteRuleSubtreeStream stream_aggregate = new RewriteRuleSubtreeStream(adaptor,"rule aggregate");
		try 
		{
			{
				Trigger5 = (IToken)Match(input,Trigger,Follow._Trigger_in_trigger12479);
				stream_Trigger.Add(Trigger5);

				When2 = (IToken)Match(input,When,Follow._When_in_trigger12481);
				stream_When.Add(When2);

				Id3 = (IToken)Match(input,Id,Follow._Id_in_trigger12483);
				stream_Id.Add(Id3);

				Equal4 = (IToken)Match(input,Equal,Follow._Equal_in_trigger12485);
				stream_Equal.Add(Equal4);

				// The first `addition` is labelled `pathExpr` and the second `delayExpr`. Both
				// also go into `stream_addition`, but the rewrite reads each one through its own
				// labelled stream so that it lands in its own slot.
				PushFollow(Follow._addition_in_trigger12489);
					pathExpr = addition();
					PopFollow();
					stream_addition.Add(pathExpr.Tree);
				// `OnStart` is optional and is detected by one token of lookahead. `Delay` is then
				// required.
				int alt5 = 2;
				int LA5_0 = input.LA(1);
				if ( (LA5_0 == OnStart) )
				{
					alt5 = 1;
				}
				switch (alt5) 
				{
					case 1 :
						{
							OnStart7 = (IToken)Match(input,OnStart,Follow._OnStart_in_trigger12491);
							stream_OnStart.Add(OnStart7);


						}
						break;

				}

				Delay8 = (IToken)Match(input,Delay,Follow._Delay_in_trigger12494);
				stream_Delay.Add(Delay8);

				Equal9 = (IToken)Match(input,Equal,Follow._Equal_in_trigger12496);
				stream_Equal.Add(Equal9);

				PushFollow(Follow._addition_in_trigger12500);
					delayExpr = addition();
					PopFollow();
					stream_addition.Add(delayExpr.Tree);
				Do10 = (IToken)Match(input,Do,Follow._Do_in_trigger12502);
				stream_Do.Add(Do10);

				PushFollow(Follow._triggerAction_in_trigger12504);
					triggerAction12 = triggerAction();
					PopFollow();
					stream_triggerAction.Add(triggerAction12.Tree);
				// The whole `Exec` clause is optional and is entered only when the next token is
				// `Exec`.
				int alt8 = 2;
				int LA8_0 = input.LA(1);
				if ( (LA8_0 == Exec) )
				{
					alt8 = 1;
				}
				switch (alt8) 
				{
					case 1 :
						{
								Exec11 = (IToken)Match(input,Exec,Follow._Exec_in_trigger12507);
								stream_Exec.Add(Exec11);

								// After `Exec`, token type 34 leads to `aggregate`, `Id` is
								// matched into `t`, and `LiteralBool` is matched into `id`. Any
								// other token throws, and the rule-level catch handles it.
								int alt6 = 3;
								switch (input.LA(1))
								{
									case 34 :
										alt6 = 1;
										break;
									case Id :
										alt6 = 2;
										break;
									case LiteralBool :
										alt6 = 3;
										break;
									default :
										throw new NoViableAltException("", 248, 0, input);
								}
								switch (alt6) 
								{
									case 1 :
										{
											PushFollow(Follow._aggregate_in_trigger12510);
												aggregate13 = aggregate();
												PopFollow();
												stream_aggregate.Add(aggregate13.Tree);

										}
										break;
									case 2 :
										{
											t = (IToken)Match(input,Id,Follow._Id_in_trigger12514);
											// This second `Id` also goes into `stream_Id`, after
											// the trigger's variable `Id`. The rewrite reads only
											// the first `Id` from that stream and takes the exec
											// `Id` through `stream_T__execId`.
											stream_Id.Add(t);


										}
										break;
									case 3 :
										{
											id = (IToken)Match(input,LiteralBool,Follow._LiteralBool_in_trigger12516);
											stream_LiteralBool.Add(id);


										}
										break;

								}


						}
						break;

				}

				Newline6 = (IToken)Match(input,Newline,Follow._Newline_in_trigger12521);
				stream_Newline.Add(Newline6);



				// AST REWRITE
				retval.Tree = root_0;
				// When no exec `Id` was matched, `t` is null and this stream starts empty, so its
				// `HasNext` is false in the checks below.
				RewriteRuleTokenStream stream_T__execId = new RewriteRuleTokenStream(adaptor, "token execId", t);
				RewriteRuleSubtreeStream stream_pathExpr = new RewriteRuleSubtreeStream(adaptor, "rule pathExpr", pathExpr!=null ? pathExpr.Tree : null);
				RewriteRuleSubtreeStream stream_delayExpr = new RewriteRuleSubtreeStream(adaptor, "rule delayExpr", delayExpr!=null ? delayExpr.Tree : null);
				RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

				root_0 = adaptor.Nil();
				{
					{
					object root_1 = adaptor.Nil();
					// `Trigger` becomes the root. Its children are added in this order: `Id` and
					// `pathExpr`, optional `OnStart`, a `Delay` subtree, the action tree, an
					// optional `Exec` subtree, and `Newline`.
					root_1 = adaptor.BecomeRoot(stream_Trigger.NextNode(), root_1);

					// The first `Id` in `stream_Id` is the trigger's variable token, and it is
					// followed by the path expression tree.
					if ( stream_pathExpr.HasNext||stream_Id.HasNext )
					{
						adaptor.AddChild(root_1, stream_Id.NextNode());
						adaptor.AddChild(root_1, stream_pathExpr.NextTree());

					}
					stream_pathExpr.Reset();
					stream_Id.Reset();
					if ( stream_OnStart.HasNext )
					{
						adaptor.AddChild(root_1, stream_OnStart.NextNode());
					}
					stream_OnStart.Reset();
					{
					// `Delay` becomes its own subtree with the delay expression as its only child,
					// so the delay value cannot be confused with the path expression.
					object root_2 = adaptor.Nil();
					root_2 = adaptor.BecomeRoot(stream_Delay.NextNode(), root_2);

					adaptor.AddChild(root_2, stream_delayExpr.NextTree());
					adaptor.AddChild(root_1, root_2);
					}
					adaptor.AddChild(root_1, stream_triggerAction.NextTree());
					// If any part of the `Exec` clause was matched, an `Exec` subtree is built. It
					// holds whichever one of `aggregate`, exec `Id` or `LiteralBool` was parsed,
					// since the grammar allows only one.
					if ( stream_T__execId.HasNext||stream_LiteralBool.HasNext||stream_Exec.HasNext||stream_aggregate.HasNext )
					{
						object root_2 = adaptor.Nil();
						root_2 = adaptor.BecomeRoot(stream_Exec.NextNode(), root_2);

						if ( stream_aggregate.HasNext )
						{
							adaptor.AddChild(root_2, stream_aggregate.NextTree());
						}
						stream_aggregate.Reset();
						if ( stream_T__execId.HasNext )
						{
							adaptor.AddChild(root_2, stream_T__execId.NextNode());
						}
						stream_T__execId.Reset();
						if ( stream_LiteralBool.HasNext )
						{
							adaptor.AddChild(root_2, stream_LiteralBool.NextNode());
						}
						stream_LiteralBool.Reset();

						adaptor.AddChild(root_1, root_2);
					}
					// All `Exec`-related streams are rewound whether or not the block ran, so none
					// keeps a cursor past its elements.
					stream_T__execId.Reset();
					stream_LiteralBool.Reset();
					stream_Exec.Reset();
					stream_aggregate.Reset();
					adaptor.AddChild(root_1, stream_Newline.NextNode());

					adaptor.AddChild(root_0, root_1);
					}

				}

				retval.Tree = root_0;
			}

			// `Stop` and the token boundaries work as in `interruptDecl`, so the returned tree
			// covers `Trigger` through `Newline` on success.
			retval.Stop = input.LT(-1);

			retval.Tree = adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
		}
		catch (RecognitionException re) 
		{
			// Any `RecognitionException`, including the `Exec` branch failure above, ends here and
			// is turned into an error node spanning the consumed tokens.
			ReportError(re);
       		Recover(input,re);
			retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
		}
		return retval;
	}

	#endregion trigger


}
}
