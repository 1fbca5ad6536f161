/*
 * Parses the innermost levels of an expression from the shared token stream into trees built
 * through the shared adaptor. term matches one operand: a literal, a reference, a call, an
 * aggregate, an enum literal or a bracketed expression, which makes it recursive through
 * expression. negation wraps a term with any leading BNot/Not tokens, and unary wraps a negation
 * with any leading Minus/Plus tokens, so the call chain is unary, then negation, then term.
 * naturalNumber separately accepts a LiteralNumber with at most one sign. Each rule records its
 * first and last token, and on a RecognitionException it reports, resynchronizes and returns an
 * error node instead of throwing.
 */
using Antlr.Runtime;
using IToken = Antlr.Runtime.IToken;
using Stack = System.Collections.Stack;
using IList = System.Collections.IList;
using ArrayList = System.Collections.ArrayList;
using Antlr.Runtime.Tree;
using System.IO;



using System.Collections.Generic;

namespace  BelneVel.Krl2.SyntaxTree 
{
	public partial class KrlTreeParser : Parser
	{
		/// <summary>
		/// Parses one operand. The first lookahead token picks one of eleven alternatives. Only
		/// token type 169 needs a second token to decide, and any other unlisted token raises
		/// NoViableAltException, which the catch at the end turns into an error node.
		/// </summary>
		[GrammarRule("term")]
		public AstParserRuleReturnScope<object, IToken> term()
		{
			// The same result object is returned on success and on error; Start, Stop and Tree are
			// filled in below.
			AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
			// Start is recorded before anything is consumed, so the error path can still report
			// the span from here.
			retval.Start = input.LT(1);
			// Each alternative replaces this null with a nil list node that collects the matched
			// children.
			object root_0 = null;

			// Holders for each alternative; only those of the chosen alternative are ever set.
			IToken LiteralString21 = default(IToken);
			IToken LiteralBool22 = default(IToken);
			IToken LiteralNumber23 = default(IToken);
			IToken LiteralReal24 = default(IToken);
			IToken LiteralBin25 = default(IToken);
			IToken LiteralHex26 = default(IToken);
			IToken BracketLeft29 = default(IToken);
			IToken BracketRight31 = default(IToken);
			AstParserRuleReturnScope<object, IToken> idReference27 = default(AstParserRuleReturnScope<object, IToken>);
			AstParserRuleReturnScope<object, IToken> callStmtWithoutComment28 = default(AstParserRuleReturnScope<object, IToken>);
			AstParserRuleReturnScope<object, IToken> aggregate30 = default(AstParserRuleReturnScope<object, IToken>);
			AstParserRuleReturnScope<object, IToken> litEnum32 = default(AstParserRuleReturnScope<object, IToken>);
			AstParserRuleReturnScope<object, IToken> expression33 = default(AstParserRuleReturnScope<object, IToken>);

			object LiteralString21_tree=null;
			object LiteralBool22_tree=null;
			object LiteralNumber23_tree=null;
			object LiteralReal24_tree=null;
			object LiteralBin25_tree=null;
			object LiteralHex26_tree=null;
			object BracketLeft29_tree=null;
			object BracketRight31_tree=null;

			try 
			{
				// KrlTree.g:291:5: ( LiteralString | LiteralBool | LiteralNumber | LiteralReal | LiteralBin | LiteralHex | idReference | callStmtWithoutComment | aggregate | litEnum | BracketLeft expression BracketRight )
				int alt4 = 11;
				// One token of lookahead decides, except for token type 169, which alternatives 7
				// and 8 share.
				switch ( input.LA(1) ) 
				{
				case LiteralString:
					{
					alt4 = 1;
					}
					break;
				case LiteralBool:
					{
					alt4 = 2;
					}
					break;
				case LiteralNumber:
					{
					alt4 = 3;
					}
					break;
				case LiteralReal:
					{
					alt4 = 4;
					}
					break;
				case LiteralBin:
					{
					alt4 = 5;
					}
					break;
				case LiteralHex:
					{
					alt4 = 6;
					}
					break;
				case 169:
					{
					// Look one token further: a following BracketLeft selects
					// callStmtWithoutComment, and any token type in the set tested next selects
					// idReference.
					int LA4_7 = input.LA(2);

					// The set lists the token types that may follow a plain reference, among them
					// Plus, Minus, Div, EqualityOperator, BracketRight and BracketSquareRight. For
					// example, a reference followed by Plus resolves to alternative 7.
					if ( (LA4_7==And||(LA4_7>=BAnd && LA4_7<=BExOr)||LA4_7==BOr||(LA4_7>=BracketRight && LA4_7<=BracketSquareRight)||(LA4_7>=CDis && LA4_7<=COri)||(LA4_7>=CSpl && LA4_7<=CVel)||(LA4_7>=Colon && LA4_7<=Comment)||LA4_7==Delay||(LA4_7>=Div && LA4_7<=Do)||LA4_7==EqualityOperator||(LA4_7>=ExOr && LA4_7<=Exec)||LA4_7==169||LA4_7==173||LA4_7==Minus||LA4_7==204||LA4_7==209||LA4_7==212||LA4_7==217||LA4_7==219||(LA4_7>=Period && LA4_7<=Plus)||LA4_7==279||LA4_7==283||LA4_7==When) )
					{
						alt4 = 7;
					}
					else if ( (LA4_7==BracketLeft) )
					{
						alt4 = 8;
					}
					else
					{
						// The arguments identify this decision and its state in the error report;
						// the exception is handled by the catch at the end of the method.
						NoViableAltException nvae_d4s7 =
							new NoViableAltException("", 99, 7, input);

						throw nvae_d4s7;
					}
					}
					break;
				// Token type 47 leads to an aggregate and token type 212 to an enum literal, each
				// decided by one token.
				case 47:
					{
					alt4 = 9;
					}
					break;
				case 212:
					{
					alt4 = 10;
					}
					break;
				// A leading BracketLeft always means a bracketed expression, because calls are
				// recognized by BracketLeft only in second position.
				case BracketLeft:
					{
					alt4 = 11;
					}
					break;
				// No operand can start with this token; the catch below still gives the caller a
				// result.
				default:
					{
						NoViableAltException nvae_d4s0 =
							new NoViableAltException("", 99, 0, input);

						throw nvae_d4s0;
					}
				}

				switch (alt4) 
				{
				case 1 :
					// KrlTree.g:291:7: LiteralString
					{
					// Each single-token alternative creates a node from its token under a nil
					// root. RulePostProcessing later unwraps that root, so the rule returns the
					// literal's own node.
					root_0 = (object)adaptor.Nil();

					// Match consumes the expected token or raises a mismatch, using the given
					// follow set for recovery.
					LiteralString21=(IToken)Match(input,LiteralString,Follow._LiteralString_in_term7439); 
					LiteralString21_tree = (object)adaptor.Create(LiteralString21);
					adaptor.AddChild(root_0, LiteralString21_tree);


					}
					break;
				case 2 :
					// KrlTree.g:292:7: LiteralBool
					{
					root_0 = (object)adaptor.Nil();

					LiteralBool22=(IToken)Match(input,LiteralBool,Follow._LiteralBool_in_term7451); 
					LiteralBool22_tree = (object)adaptor.Create(LiteralBool22);
					adaptor.AddChild(root_0, LiteralBool22_tree);


					}
					break;
				case 3 :
					// KrlTree.g:293:9: LiteralNumber
					{
					root_0 = (object)adaptor.Nil();

					LiteralNumber23=(IToken)Match(input,LiteralNumber,Follow._LiteralNumber_in_term7464); 
					LiteralNumber23_tree = (object)adaptor.Create(LiteralNumber23);
					adaptor.AddChild(root_0, LiteralNumber23_tree);


					}
					break;
				case 4 :
					// KrlTree.g:294:7: LiteralReal
					{
					root_0 = (object)adaptor.Nil();

					LiteralReal24=(IToken)Match(input,LiteralReal,Follow._LiteralReal_in_term7476); 
					LiteralReal24_tree = (object)adaptor.Create(LiteralReal24);
					adaptor.AddChild(root_0, LiteralReal24_tree);


					}
					break;
				case 5 :
					// KrlTree.g:296:7: LiteralBin
					{
					root_0 = (object)adaptor.Nil();

					LiteralBin25=(IToken)Match(input,LiteralBin,Follow._LiteralBin_in_term7492); 
					LiteralBin25_tree = (object)adaptor.Create(LiteralBin25);
					adaptor.AddChild(root_0, LiteralBin25_tree);


					}
					break;
				case 6 :
					// KrlTree.g:297:7: LiteralHex
					{
					root_0 = (object)adaptor.Nil();

					LiteralHex26=(IToken)Match(input,LiteralHex,Follow._LiteralHex_in_term7508); 
					LiteralHex26_tree = (object)adaptor.Create(LiteralHex26);
					adaptor.AddChild(root_0, LiteralHex26_tree);


					}
					break;
				case 7 :
					// KrlTree.g:301:5: idReference
					{
					root_0 = (object)adaptor.Nil();

					// PushFollow records what may follow the nested rule, so recovery inside it
					// can resynchronize. PopFollow removes that entry after the call, keeping the
					// stack balanced.
					PushFollow(Follow._idReference_in_term7524);
					idReference27 = idReference();
					PopFollow();

					// The subrule's tree, which is an error node if it failed, becomes the only
					// child of the nil root.
					adaptor.AddChild(root_0, idReference27.Tree);

					}
					break;
				case 8 :
					// KrlTree.g:303:9: callStmtWithoutComment
					{
					root_0 = (object)adaptor.Nil();

					PushFollow(Follow._callStmtWithoutComment_in_term7538);
					callStmtWithoutComment28 = callStmtWithoutComment();
					PopFollow();

					adaptor.AddChild(root_0, callStmtWithoutComment28.Tree);

					}
					break;
				case 9 :
					// KrlTree.g:304:13: aggregate
					{
					root_0 = (object)adaptor.Nil();

					PushFollow(Follow._aggregate_in_term7559);
					aggregate30 = aggregate();
					PopFollow();

					adaptor.AddChild(root_0, aggregate30.Tree);

					}
					break;
				case 10 :
					// KrlTree.g:321:9: litEnum
					{
					root_0 = (object)adaptor.Nil();

					PushFollow(Follow._litEnum_in_term7593);
					litEnum32 = litEnum();
					PopFollow();

					adaptor.AddChild(root_0, litEnum32.Tree);

					}
					break;
				case 11 :
					// KrlTree.g:323:9: BracketLeft expression BracketRight
					{
					root_0 = (object)adaptor.Nil();

					// The brackets are kept. BracketLeft, the inner expression's tree and
					// BracketRight become three siblings under the nil root, so this alternative
					// yields a list of three nodes rather than a single node.
					BracketLeft29=(IToken)Match(input,BracketLeft,Follow._BracketLeft_in_term7614); 
					BracketLeft29_tree = (object)adaptor.Create(BracketLeft29);
					adaptor.AddChild(root_0, BracketLeft29_tree);

					// Parsing the contents through expression makes term recursive for nested
					// brackets.
					PushFollow(Follow._expression_in_term7616);
					expression33 = expression();
					PopFollow();

					adaptor.AddChild(root_0, expression33.Tree);
					// The closing bracket must follow the expression directly, otherwise Match
					// raises this rule's error.
					BracketRight31=(IToken)Match(input,BracketRight,Follow._BracketRight_in_term7618); 
					BracketRight31_tree = (object)adaptor.Create(BracketRight31);
					adaptor.AddChild(root_0, BracketRight31_tree);


					}
					break;

				}
				// LT(-1) is the last consumed token, so Start..Stop covers every token this rule
				// read.
				retval.Stop = input.LT(-1);

				// A nil root with exactly one child collapses to that child; a nil root with
				// several children stays a list.
				retval.Tree = adaptor.RulePostProcessing(root_0);
				// Stores the token range on the tree so nodes can be mapped back to their tokens.
				adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
			}
			catch (RecognitionException re) 
			{
				// After reporting, Recover skips tokens until one in the current follow set, so
				// parsing continues past the bad operand.
				ReportError(re);
				Recover(input,re);
				// The error node spans from Start to the last token consumed during recovery and
				// replaces any partial tree.
				retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);

			}
			finally 
			{
			}
			// Returned on both paths; no RecognitionException reaches the caller.
			return retval;
		}

		/// <summary>
		/// Consumes exactly one BNot or Not token and returns it as a single node. negation calls
		/// it only after it has already seen one of these tokens.
		/// </summary>
		[GrammarRule("negationSign")]
		private AstParserRuleReturnScope<object, IToken> negationSign()
		{
			AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
			retval.Start = input.LT(1);
			object root_0 = null;

			IToken set34 = default(IToken);

			try 
			{
				// KrlTree.g:328:5: ( BNot | Not )
				// KrlTree.g:
				{
				root_0 = (object)adaptor.Nil();

				// The token is kept before consuming it so its node can be built afterwards.
				set34 = input.LT(1);
				if ( input.LA(1) == BNot || input.LA(1) == Not ) 
				{
					input.Consume();
					adaptor.AddChild(root_0, (object)adaptor.Create(set34));
					// Clearing errorRecovery after a successful match lets later errors be
					// reported again; while it is set, further reports are suppressed.
					state.errorRecovery = false;
				}
				else 
				{
					// Any other token raises MismatchedSetException, which the catch below
					// handles.
					MismatchedSetException mse = new MismatchedSetException(null,input);
					throw mse;
				}


				}

				retval.Stop = input.LT(-1);

				retval.Tree = adaptor.RulePostProcessing(root_0);
				adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
			}
			catch (RecognitionException re) 
			{
				ReportError(re);
				Recover(input,re);
				retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);

			}
			finally 
			{
			}
			return retval;
		}

		/// <summary>
		/// Parses zero or more BNot/Not signs and then one term, and rewrites the result into a
		/// Negation node. Its children are the signs in source order followed by the term. The
		/// Negation node is built even without signs, so a bare 5 becomes ^(Negation 5).
		/// </summary>
		[GrammarRule("negation")]
		public AstParserRuleReturnScope<object, IToken> negation()
		{
			AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
			retval.Start = input.LT(1);
			object root_0 = null;

			// Created on the first sign only; it stays null when the term has no prefix.
			List<object> list_signs=null;
			AstParserRuleReturnScope<object, IToken> term35 = default(AstParserRuleReturnScope<object, IToken>);
			AstParserRuleReturnScope<object, IToken> signs = default(AstParserRuleReturnScope<object, IToken>);
			RewriteRuleSubtreeStream stream_negationSign = new RewriteRuleSubtreeStream(adaptor,"rule negationSign");
			RewriteRuleSubtreeStream stream_term = new RewriteRuleSubtreeStream(adaptor,"rule term");
			try 
			{
				// KrlTree.g:334:5: ( negationSign )* term
				// KrlTree.g:
				{
				// KrlTree.g:334:5: ( negationSign )*
				try
				{
					// Loops while the next token is BNot or Not; for Not Not followed by a term it
					// collects two sign trees.
					while (true)
					{
						int alt5 = 2;
						try
						{
							int LA5_0 = input.LA(1);
							if ( (LA5_0 == BNot || LA5_0 == Not) )
							{
								alt5 = 1;
							}
						}
						finally
						{
						}
						if (alt5 != 1)
						{
							break;
						}

						// KrlTree.g:0:0: negationSign
						PushFollow(Follow._negationSign_in_negation7679);
						// Each pass consumes exactly one sign token, so the loop always advances
						// and stops at the first other token.
						signs = negationSign();
						PopFollow();

						stream_negationSign.Add(signs.Tree);
						// Each sign tree goes into both stream_negationSign and list_signs; only
						// list_signs feeds the rewrite below.
						if (list_signs == null) list_signs = new List<object>();
						list_signs.Add(signs.Tree);
					}
				}
					finally 
				{
				}

				// A term is required after the signs. If the next token cannot start one, term
				// recovers by itself and returns an error node, which is used here like any other
				// tree.
				PushFollow(Follow._term_in_negation7682);
				term35 = term();
				PopFollow();

				stream_term.Add(term35.Tree);

				// AST REWRITE
				// elements:         signs, term
				// token labels:     
				// rule labels:      retval
				// token list labels:
				// rule list labels: signs
				// wildcard labels: 
				retval.Tree = root_0;
				RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);
				RewriteRuleSubtreeStream stream_signs = new RewriteRuleSubtreeStream(adaptor, "token signs", list_signs);
				// The rewritten result starts from a fresh nil root; the trees collected while
				// matching are reused through the streams.
				root_0 = adaptor.Nil();

				// 335:9: -> ^( Negation ( $signs )* term )
				{
				object root_1 = (object)adaptor.Nil();
				// An imaginary Negation node, with type Negation and text "Negation", becomes the
				// root.
				root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(Negation, "Negation"), root_1);

				// KrlTree.g:335:9: ( signs )*
				while ( stream_signs.HasNext )
				{
				    // Adds the collected signs in order. When list_signs is null the stream is
				    // empty, so no sign child is added.
				    adaptor.AddChild(root_1, stream_signs.NextTree());

				}
				stream_signs.Reset();
				// The term comes last, so Not Not 5 gives ^(Negation Not Not 5).
				adaptor.AddChild(root_1, stream_term.NextTree());

				// Attaching the node to the nil root lets RulePostProcessing below return the
				// Negation node itself.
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
				// Same recovery as in term: report, resynchronize, then return an error node.
				ReportError(re);
				Recover(input,re);
				retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);

			}
			finally 
			{
			}
			return retval;
		}

		/// <summary>
		/// Counterpart of negationSign for arithmetic signs: consumes exactly one Minus or Plus and
		/// returns its node.
		/// </summary>
		[GrammarRule("unarySign")]
		private AstParserRuleReturnScope<object, IToken> unarySign()
		{
			AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
			retval.Start = input.LT(1);
			object root_0 = null;

			IToken set36 = default(IToken);

			try 
			{
				// KrlTree.g:342:5: ( Minus | Plus )
				// KrlTree.g:
				{
				root_0 = (object)adaptor.Nil();

				set36 = input.LT(1);
				if ( input.LA(1) == Minus || input.LA(1) == Plus ) 
				{
					input.Consume();
					adaptor.AddChild(root_0, (object)adaptor.Create(set36));
					state.errorRecovery = false;
				}
				else 
				{
					MismatchedSetException mse = new MismatchedSetException(null,input);
					throw mse;
				}


				}

				retval.Stop = input.LT(-1);

				retval.Tree = adaptor.RulePostProcessing(root_0);
				adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
			}
			catch (RecognitionException re) 
			{
				ReportError(re);
				Recover(input,re);
				retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);

			}
			finally 
			{
			}
			return retval;
		}

		/// <summary>
		/// Parses zero or more Minus/Plus signs followed by a negation and rewrites the result to
		/// ^(Unary signs negation). Every operand parsed here therefore ends up as Unary over
		/// Negation; for example, - Not 5 gives ^(Unary - ^(Negation Not 5)). Arithmetic signs must
		/// come first. In Not - 5, term receives the Minus and raises NoViableAltException.
		/// </summary>
		[GrammarRule("unary")]
		public AstParserRuleReturnScope<object, IToken> unary()
		{
			AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
			retval.Start = input.LT(1);
			object root_0 = null;

			List<object> list_signs=null;
			AstParserRuleReturnScope<object, IToken> negation37 = default(AstParserRuleReturnScope<object, IToken>);
			AstParserRuleReturnScope<object, IToken> signs = default(AstParserRuleReturnScope<object, IToken>);
			RewriteRuleSubtreeStream stream_unarySign = new RewriteRuleSubtreeStream(adaptor,"rule unarySign");
			RewriteRuleSubtreeStream stream_negation = new RewriteRuleSubtreeStream(adaptor,"rule negation");
			try 
			{
				// KrlTree.g:348:5: ( unarySign )* negation
				// KrlTree.g:
				{
				// KrlTree.g:348:5: ( unarySign )*
				try
				{
					// Collects arithmetic signs in source order, so - + 5 yields two sign trees.
					while (true)
					{
						int alt6 = 2;
						try
						{
							int LA6_0 = input.LA(1);
							if ( (LA6_0 == Minus || LA6_0 == Plus) )
							{
								alt6 = 1;
							}
						}
						finally
						{
						}
						if (alt6 != 1)
						{
							break;
						}

						// KrlTree.g:0:0: unarySign
						PushFollow(Follow._unarySign_in_unary7733);
						signs = unarySign();
						PopFollow();

						stream_unarySign.Add(signs.Tree);
						if (list_signs == null) list_signs = new List<object>();
						list_signs.Add(signs.Tree);
					}
				}
					finally 
				{
				}

				// negation follows directly and consumes any logical signs before its term.
				PushFollow(Follow._negation_in_unary7736);
				negation37 = negation();
				PopFollow();

				stream_negation.Add(negation37.Tree);

				// AST REWRITE
				// elements:         signs, negation
				// token labels:     
				// rule labels:      retval
				// token list labels:
				// rule list labels: signs
				// wildcard labels: 
				retval.Tree = root_0;
				RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);
				RewriteRuleSubtreeStream stream_signs = new RewriteRuleSubtreeStream(adaptor, "token signs", list_signs);
				root_0 = adaptor.Nil();

				// 349:9: -> ^( Unary ( $signs )* negation )
				{
				object root_1 = (object)adaptor.Nil();
				// Like Negation, the Unary node is created even when there are no signs.
				root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(Unary, "Unary"), root_1);

				// KrlTree.g:349:9: ( signs )*
				while ( stream_signs.HasNext )
				{
				    adaptor.AddChild(root_1, stream_signs.NextTree());

				}
				stream_signs.Reset();
				// negation's tree is the last child, after all collected signs.
				adaptor.AddChild(root_1, stream_negation.NextTree());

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
				// On error the tree is replaced by an error node, as in the other rules.
				ReportError(re);
				Recover(input,re);
				retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);

			}
			finally 
			{
			}
			return retval;
		}

		/// <summary>
		/// Matches a LiteralNumber with at most one leading Minus or Plus. A bare number returns
		/// its own node, while a signed one puts the sign at the root with the number as its only
		/// child, so -7 becomes ^(Minus 7). Unlike unary, only one sign is allowed; in - - 7, an
		/// error is reported at the second Minus.
		/// </summary>
		[GrammarRule("naturalNumber")]
		private AstParserRuleReturnScope<object, IToken> naturalNumber()
		{
			AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
			retval.Start = input.LT(1);
			object root_0 = null;

			IToken num = default(IToken);
			IToken sign = default(IToken);
			IToken num2 = default(IToken);
			IToken sign1 = default(IToken);
			IToken num1 = default(IToken);

			RewriteRuleTokenStream stream_Plus = new RewriteRuleTokenStream(adaptor,"token Plus");
			RewriteRuleTokenStream stream_Minus = new RewriteRuleTokenStream(adaptor,"token Minus");
			RewriteRuleTokenStream stream_LiteralNumber = new RewriteRuleTokenStream(adaptor,"token LiteralNumber");

			try 
			{
				// KrlTree.g:356:5: (num= LiteralNumber | sign= Minus num2= LiteralNumber -> ^( $sign $num2) | sign1= Plus num1= LiteralNumber -> ^( $sign1 $num1) )
				int alt7 = 3;
				// One token decides among LiteralNumber, Minus and Plus; anything else raises
				// NoViableAltException.
				switch ( input.LA(1) ) 
				{
				case LiteralNumber:
					{
					alt7 = 1;
					}
					break;
				case Minus:
					{
					alt7 = 2;
					}
					break;
				case Plus:
					{
					alt7 = 3;
					}
					break;
				default:
					{
						NoViableAltException nvae_d7s0 =
							new NoViableAltException("", 102, 0, input);

						throw nvae_d7s0;
					}
				}

				switch (alt7) 
				{
				case 1 :
					// KrlTree.g:356:7: num= LiteralNumber
					{
					// Matched tokens go into token streams because the rewrite builds fresh nodes
					// from them.
					num=(IToken)Match(input,LiteralNumber,Follow._LiteralNumber_in_naturalNumber7766); 
					stream_LiteralNumber.Add(num);



					// AST REWRITE
					// elements:         num
					// token labels:     num
					// rule labels:      retval
					// token list labels: 
					// rule list labels: 
					// wildcard labels: 
					retval.Tree = root_0;
					RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

					root_0 = adaptor.Nil();

					// 357:9: -> $num
					{
					    // NextNode creates a node for the matched number, which becomes the sole
					    // child of the nil root, so post-processing returns it directly.
					    adaptor.AddChild(root_0, stream_LiteralNumber.NextNode());

					}



					retval.Tree = root_0;

					}
					break;
				case 2 :
					// KrlTree.g:359:9: sign= Minus num2= LiteralNumber
					{
					// The sign and the number are matched in sequence, with nothing allowed
					// between them.
					sign=(IToken)Match(input,Minus,Follow._Minus_in_naturalNumber7782); 
					stream_Minus.Add(sign);

					num2=(IToken)Match(input,LiteralNumber,Follow._LiteralNumber_in_naturalNumber7784); 
					stream_LiteralNumber.Add(num2);



					// AST REWRITE
					// elements:         num2, sign
					// token labels:     
					// rule labels:      retval
					// token list labels: 
					// rule list labels: 
					// wildcard labels: 
					retval.Tree = root_0;
					RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

					root_0 = adaptor.Nil();

					// 360:9: -> ^( $sign $num2)
					{
						// KrlTree.g:360:13: ^( $sign $num2)
						{
						object root_1 = (object)adaptor.Nil();
						// The Minus token becomes the root and the number its child.
						root_1 = (object)adaptor.BecomeRoot(stream_Minus.NextNode(), root_1);

						adaptor.AddChild(root_1, stream_LiteralNumber.NextNode());

						adaptor.AddChild(root_0, root_1);
						}

					}



					retval.Tree = root_0;

					}
					break;
				case 3 :
					// KrlTree.g:361:9: sign1= Plus num1= LiteralNumber
					{
					// Same shape as the Minus case with Plus at the root. The sign is kept, so +7
					// gives ^(Plus 7) rather than a bare 7.
					sign1=(IToken)Match(input,Plus,Follow._Plus_in_naturalNumber7805); 
					stream_Plus.Add(sign1);

					num1=(IToken)Match(input,LiteralNumber,Follow._LiteralNumber_in_naturalNumber7807); 
					stream_LiteralNumber.Add(num1);



					// AST REWRITE
					// elements:         num1, sign1
					// token labels:     
					// rule labels:      retval
					// token list labels: 
					// rule list labels: 
					// wildcard labels: 
					retval.Tree = root_0;
					RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

					root_0 = adaptor.Nil();

					// 362:9: -> ^( $sign1 $num1)
					{
						// KrlTree.g:362:13: ^( $sign1 $num1)
						{
						object root_1 = (object)adaptor.Nil();
						root_1 = (object)adaptor.BecomeRoot(stream_Plus.NextNode(), root_1);

						adaptor.AddChild(root_1, stream_LiteralNumber.NextNode());

						adaptor.AddChild(root_0, root_1);
						}

					}



					retval.Tree = root_0;

					}
					break;

				}
				// In every alternative the last consumed token is the number itself.
				retval.Stop = input.LT(-1);

				retval.Tree = adaptor.RulePostProcessing(root_0);
				adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
			}
			catch (RecognitionException re) 
			{
				ReportError(re);
				Recover(input,re);
				retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);

			}
			finally 
			{
			}
			// Returned in every case, including after recovery.
			return retval;
		}
	}
}
