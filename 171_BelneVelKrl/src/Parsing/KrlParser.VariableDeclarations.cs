/*
 * Parses four kinds of declaration line into AST subtrees with the ANTLR 3 runtime: a variable
 * declaration without preset value in two variants (Src and Dat), an array preset, and an Ext
 * declaration. Every method follows the same pattern. It records the start token, chooses optional
 * or alternative branches by looking one token ahead with LA(1), and matches tokens or calls
 * sub-rules between PushFollow and PopFollow. Matched parts go into rewrite streams, which are
 * then reassembled into a new subtree. On a RecognitionException the method reports it,
 * resynchronises and returns an error node, so the caller always receives some tree and can keep
 * parsing.
 */
using Antlr.Runtime;
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing
{
	public partial class KrlParser : Parser
	{
		/// <summary>
		/// Accepts an optional Decl, one dataType, one or more comma-separated
		/// idMaybeWithArrayConst and a closing Newline. For example, Decl, type, a, Comma, b,
		/// Newline becomes a DeclarationWithoutPresetSrc node with children Decl, dataType, a, b,
		/// Newline.
		/// </summary>
		[GrammarRule("declarationVariableWithoutPresetSrc")]
		private AstParserRuleReturnScope<object, IToken> declarationVariableWithoutPresetSrc()
		{
			AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
			// The first lookahead token is kept as Start; the token boundaries and the error
			// node's range are both measured from it.
			retval.Start = input.LT(1);
			object root_0 = null;
			IToken Decl1 = null;
			IToken Comma2 = null;
			IToken Newline4 = null;
			AstParserRuleReturnScope<object, IToken> dataType3 = null;
			AstParserRuleReturnScope<object, IToken> idMaybeWithArrayConst5 = null;
			AstParserRuleReturnScope<object, IToken> idMaybeWithArrayConst6 = null;
			// Each stream buffers what the parse matched so the rewrite below can emit it in tree
			// form; the rewrite never reads the Comma stream, so commas do not appear in the tree.
			RewriteRuleTokenStream stream_Comma = new RewriteRuleTokenStream(adaptor, "token Comma");
			RewriteRuleTokenStream stream_Decl = new RewriteRuleTokenStream(adaptor, "token Decl");
			RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor, "token Newline");
			RewriteRuleSubtreeStream stream_dataType = new RewriteRuleSubtreeStream(adaptor, "rule dataType");
			RewriteRuleSubtreeStream stream_idMaybeWithArrayConst = new RewriteRuleSubtreeStream(adaptor, "rule idMaybeWithArrayConst");
			try
			{
				// The default of 2 means "skip". Only a Decl lookahead selects branch 1, so a
				// missing Decl is not an error.
				int alt1 = 2;
				try
				{
					switch (input.LA(1))
					{
					case Decl:
						{
							alt1 = 1;
						}
						break;
					}
				}
				finally
				{
				}
				switch (alt1)
				{
				case 1:
					{
						Decl1 = (IToken)Match(input, Decl, Follow._Decl_in_declarationVariableWithoutPresetSrc4800);
						stream_Decl.Add(Decl1);
					}
					break;
				}
				// The pushed follow set tells error recovery inside dataType which tokens may
				// legally come next; each PushFollow must be matched by a PopFollow, or later
				// recovery would use stale follow sets.
				PushFollow(Follow._dataType_in_declarationVariableWithoutPresetSrc4803);
				dataType3 = dataType();
				PopFollow();
				stream_dataType.Add(dataType3.Tree);
				PushFollow(Follow._idMaybeWithArrayConst_in_declarationVariableWithoutPresetSrc4805);
				idMaybeWithArrayConst5 = idMaybeWithArrayConst();
				PopFollow();
				stream_idMaybeWithArrayConst.Add(idMaybeWithArrayConst5.Tree);
				try
				{
					// Each pass consumes one Comma and one more identifier; the first token that
					// is not a Comma ends the list. For a, Comma, b, Comma, c the loop runs twice,
					// and the stream holds three entries.
					while (true)
					{
						int alt3 = 2;
						try
						{
							switch (input.LA(1))
							{
							case Comma:
								{
									alt3 = 1;
								}
								break;
							}
						}
						finally
						{
						}
						if (alt3 != 1)
						{
							break;
						}
						Comma2 = (IToken)Match(input, Comma, Follow._Comma_in_declarationVariableWithoutPresetSrc4808);
						stream_Comma.Add(Comma2);
						PushFollow(Follow._idMaybeWithArrayConst_in_declarationVariableWithoutPresetSrc4810);
						idMaybeWithArrayConst6 = idMaybeWithArrayConst();
						PopFollow();
						stream_idMaybeWithArrayConst.Add(idMaybeWithArrayConst6.Tree);
					}
				}
				finally
				{
				}
				// A Newline must end the declaration; if another token is found, the runtime's
				// Match handles the mismatch and can throw a RecognitionException, which is caught
				// below.
				Newline4 = (IToken)Match(input, Newline, Follow._Newline_in_declarationVariableWithoutPresetSrc4815);
				stream_Newline.Add(Newline4);
				// AST REWRITE
				// elements:          Decl, dataType, idMaybeWithArrayConst, Newline
				// rule labels:       retval
				retval.Tree = root_0;
				RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval != null ? retval.Tree : null);
				// The nil root serves as a list holder with the new subtree as its only child;
				// RulePostProcessing later reduces it to that child.
				root_0 = adaptor.Nil();
				// -> ^( DeclarationWithoutPresetSrc ( Decl )? dataType ( idMaybeWithArrayConst )+ Newline )
				{
					{
						object root_1 = adaptor.Nil();
						// An imaginary DeclarationWithoutPresetSrc node is created from the token
						// type and made the parent of every element that follows.
						root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(DeclarationWithoutPresetSrc, "DeclarationWithoutPresetSrc"), root_1);
						// ( Decl )?
						if (stream_Decl.HasNext)
						{
							adaptor.AddChild(root_1, (object)stream_Decl.NextNode());
						}
						stream_Decl.Reset();
						adaptor.AddChild(root_1, (object)stream_dataType.NextTree());
						// ( idMaybeWithArrayConst )+
						if (!(stream_idMaybeWithArrayConst.HasNext))
						{
							throw new RewriteEarlyExitException();
						}
						// Identifiers are emitted in source order, each as its own child, after
						// the dataType child.
						while (stream_idMaybeWithArrayConst.HasNext)
						{
							adaptor.AddChild(root_1, (object)stream_idMaybeWithArrayConst.NextTree());
						}
						stream_idMaybeWithArrayConst.Reset();
						// The Newline is always the last child, so code walking the tree can find
						// the statement end in the final position.
						adaptor.AddChild(root_1, (object)stream_Newline.NextNode());
						adaptor.AddChild(root_0, root_1);
					}
				}
				retval.Tree = root_0;
				// LT(-1) is the last consumed token, which on success is the closing Newline.
				retval.Stop = input.LT(-1);
				retval.Tree = (object)adaptor.RulePostProcessing(root_0);
				// Recording the start and stop tokens on the tree lets later passes map a node
				// back to its source token range.
				adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);
			}
			catch (RecognitionException re)
			{
				ReportError(re);
				Recover(input, re);
				// The error node spans from Start to the last token consumed before Recover
				// returned, so the failed range remains visible in the tree.
				retval.Tree = (object)adaptor.ErrorNode(input, (IToken)retval.Start, input.LT(-1), re);
			}
			finally
			{
			}
			return retval;
		}

		/// <summary>
		/// Like the Src variant, but with optional Global and Const between Decl and dataType; for
		/// example, Global, Const, type, x, Newline becomes DeclarationWithoutPresetDat with
		/// children Global, Const, dataType, x, Newline.
		/// </summary>
		[GrammarRule("declarationVariableWithoutPresetDat")]
		private AstParserRuleReturnScope<object, IToken> declarationVariableWithoutPresetDat()
		{
			AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
			retval.Start = input.LT(1);
			object root_0 = null;
			IToken Decl7 = null;
			IToken Global8 = null;
			IToken Const9 = null;
			IToken Comma11 = null;
			IToken Newline13 = null;
			AstParserRuleReturnScope<object, IToken> dataType10 = null;
			AstParserRuleReturnScope<object, IToken> idMaybeWithArrayConst12 = null;
			AstParserRuleReturnScope<object, IToken> idMaybeWithArrayConst14 = null;
			RewriteRuleTokenStream stream_Comma = new RewriteRuleTokenStream(adaptor, "token Comma");
			RewriteRuleTokenStream stream_Const = new RewriteRuleTokenStream(adaptor, "token Const");
			RewriteRuleTokenStream stream_Decl = new RewriteRuleTokenStream(adaptor, "token Decl");
			RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor, "token Newline");
			RewriteRuleTokenStream stream_Global = new RewriteRuleTokenStream(adaptor, "token Global");
			RewriteRuleSubtreeStream stream_dataType = new RewriteRuleSubtreeStream(adaptor, "rule dataType");
			RewriteRuleSubtreeStream stream_idMaybeWithArrayConst = new RewriteRuleSubtreeStream(adaptor, "rule idMaybeWithArrayConst");
			try
			{
				int alt4 = 2;
				try
				{
					switch (input.LA(1))
					{
					case Decl:
						{
							alt4 = 1;
						}
						break;
					}
				}
				finally
				{
				}
				switch (alt4)
				{
				case 1:
					{
						Decl7 = (IToken)Match(input, Decl, Follow._Decl_in_declarationVariableWithoutPresetDat4844);
						stream_Decl.Add(Decl7);
					}
					break;
				}
				// Each optional keyword is checked once and in a fixed order (Decl, then Global,
				// then Const). For Const, Global, type, the Global check sees Const and skips,
				// Const matches, and dataType then faces Global and fails.
				int alt5 = 2;
				try
				{
					switch (input.LA(1))
					{
					case KrlParser.Global:
						{
							alt5 = 1;
						}
						break;
					}
				}
				finally
				{
				}
				switch (alt5)
				{
				case 1:
					{
						Global8 = (IToken)Match(input, KrlParser.Global, Follow._Global_in_declarationVariableWithoutPresetDat4847);
						stream_Global.Add(Global8);
					}
					break;
				}
				int alt6 = 2;
				try
				{
					switch (input.LA(1))
					{
					case Const:
						{
							alt6 = 1;
						}
						break;
					}
				}
				finally
				{
				}
				switch (alt6)
				{
				case 1:
					{
						Const9 = (IToken)Match(input, Const, Follow._Const_in_declarationVariableWithoutPresetDat4850);
						stream_Const.Add(Const9);
					}
					break;
				}
				PushFollow(Follow._dataType_in_declarationVariableWithoutPresetDat4853);
				dataType10 = dataType();
				PopFollow();
				stream_dataType.Add(dataType10.Tree);
				PushFollow(Follow._idMaybeWithArrayConst_in_declarationVariableWithoutPresetDat4855);
				idMaybeWithArrayConst12 = idMaybeWithArrayConst();
				PopFollow();
				stream_idMaybeWithArrayConst.Add(idMaybeWithArrayConst12.Tree);
				try
				{
					while (true)
					{
						int alt7 = 2;
						try
						{
							switch (input.LA(1))
							{
							case Comma:
								{
									alt7 = 1;
								}
								break;
							}
						}
						finally
						{
						}
						if (alt7 != 1)
						{
							break;
						}
						Comma11 = (IToken)Match(input, Comma, Follow._Comma_in_declarationVariableWithoutPresetDat4858);
						stream_Comma.Add(Comma11);
						PushFollow(Follow._idMaybeWithArrayConst_in_declarationVariableWithoutPresetDat4860);
						idMaybeWithArrayConst14 = idMaybeWithArrayConst();
						PopFollow();
						stream_idMaybeWithArrayConst.Add(idMaybeWithArrayConst14.Tree);
					}
				}
				finally
				{
				}
				Newline13 = (IToken)Match(input, Newline, Follow._Newline_in_declarationVariableWithoutPresetDat4865);
				stream_Newline.Add(Newline13);
				// AST REWRITE
				// elements:          Const, dataType, Global, idMaybeWithArrayConst, Decl, Newline
				// rule labels:       retval
				retval.Tree = root_0;
				// This retval stream is not read by the rewrite that follows; the children come
				// only from the element streams.
				RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval != null ? retval.Tree : null);
				root_0 = adaptor.Nil();
				// -> ^( DeclarationWithoutPresetDat ( Decl )? ( Global )? ( Const )? dataType ( idMaybeWithArrayConst )+ Newline )
				{
					{
						object root_1 = adaptor.Nil();
						// Because Decl, Global and Const appear only when matched, the dataType
						// child can sit at index 0 to 3, so consumers must inspect token types
						// rather than fixed positions.
						root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(DeclarationWithoutPresetDat, "DeclarationWithoutPresetDat"), root_1);
						// ( Decl )?
						if (stream_Decl.HasNext)
						{
							adaptor.AddChild(root_1, (object)stream_Decl.NextNode());
						}
						stream_Decl.Reset();
						// ( Global )?
						if (stream_Global.HasNext)
						{
							adaptor.AddChild(root_1, (object)stream_Global.NextNode());
						}
						stream_Global.Reset();
						// ( Const )?
						if (stream_Const.HasNext)
						{
							adaptor.AddChild(root_1, (object)stream_Const.NextNode());
						}
						stream_Const.Reset();
						adaptor.AddChild(root_1, (object)stream_dataType.NextTree());
						// ( idMaybeWithArrayConst )+
						if (!(stream_idMaybeWithArrayConst.HasNext))
						{
							throw new RewriteEarlyExitException();
						}
						while (stream_idMaybeWithArrayConst.HasNext)
						{
							adaptor.AddChild(root_1, (object)stream_idMaybeWithArrayConst.NextTree());
						}
						stream_idMaybeWithArrayConst.Reset();
						// As in the Src variant, the Newline closes the child list after all
						// identifiers.
						adaptor.AddChild(root_1, (object)stream_Newline.NextNode());
						adaptor.AddChild(root_0, root_1);
					}
				}
				retval.Tree = root_0;
				retval.Stop = input.LT(-1);
				retval.Tree = (object)adaptor.RulePostProcessing(root_0);
				adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);
			}
			catch (RecognitionException re)
			{
				ReportError(re);
				Recover(input, re);
				retval.Tree = (object)adaptor.ErrorNode(input, (IToken)retval.Start, input.LT(-1), re);
			}
			finally
			{
			}
			return retval;
		}

		/// <summary>
		/// Matches idWithArray, Equal, then either a literal or an aggregate, and a Newline; the
		/// result is DeclarationArrayPreset with the target, the value and the Newline, and the
		/// Equal token is dropped.
		/// </summary>
		[GrammarRule("declarationArrayPreset")]
		private AstParserRuleReturnScope<object, IToken> declarationArrayPreset()
		{
			AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
			retval.Start = input.LT(1);
			object root_0 = null;
			IToken Equal16 = null;
			IToken Newline19 = null;
			AstParserRuleReturnScope<object, IToken> idWithArray15 = null;
			AstParserRuleReturnScope<object, IToken> lit17 = null;
			AstParserRuleReturnScope<object, IToken> aggregate18 = null;
			RewriteRuleTokenStream stream_Equal = new RewriteRuleTokenStream(adaptor, "token Equal");
			RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor, "token Newline");
			RewriteRuleSubtreeStream stream_idWithArray = new RewriteRuleSubtreeStream(adaptor, "rule idWithArray");
			RewriteRuleSubtreeStream stream_lit = new RewriteRuleSubtreeStream(adaptor, "rule lit");
			RewriteRuleSubtreeStream stream_aggregate = new RewriteRuleSubtreeStream(adaptor, "rule aggregate");
			try
			{
				PushFollow(Follow._idWithArray_in_declarationArrayPreset4900);
				idWithArray15 = idWithArray();
				PopFollow();
				stream_idWithArray.Add(idWithArray15.Tree);
				Equal16 = (IToken)Match(input, Equal, Follow._Equal_in_declarationArrayPreset4902);
				stream_Equal.Add(Equal16);
				// The value is mandatory, so unlike the optional checks above there is no skip
				// branch: the tokens listed first (some given only by number, plus Plus) select
				// lit, BracketCurlyLeft selects aggregate, and anything else throws
				// NoViableAltException for decision 37.
				int alt8 = 2;
				try
				{
					switch (input.LA(1))
					{
					case LiteralBin:
					case 185:
					case 186:
					case 187:
					case 188:
					case LiteralString:
					case 196:
					case 203:
					case Plus:
						{
							alt8 = 1;
						}
						break;
					case BracketCurlyLeft:
						{
							alt8 = 2;
						}
						break;
					default:
						NoViableAltException nvae =
							new NoViableAltException("", 37, 0, input);

						// The exception is caught by the rule's own handler, which yields an error
						// node spanning from Start.
						throw nvae;
					}
				}
				finally
				{
				}
				switch (alt8)
				{
				case 1:
					{
						PushFollow(Follow._lit_in_declarationArrayPreset4905);
						lit17 = lit();
						PopFollow();
						stream_lit.Add(lit17.Tree);
					}
					break;
				case 2:
					{
						PushFollow(Follow._aggregate_in_declarationArrayPreset4909);
						aggregate18 = aggregate();
						PopFollow();
						stream_aggregate.Add(aggregate18.Tree);
					}
					break;
				}
				Newline19 = (IToken)Match(input, Newline, Follow._Newline_in_declarationArrayPreset4912);
				stream_Newline.Add(Newline19);
				// AST REWRITE
				// elements:          idWithArray, lit, aggregate, Newline
				// rule labels:       retval
				retval.Tree = root_0;
				RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval != null ? retval.Tree : null);
				root_0 = adaptor.Nil();
				// -> ^( DeclarationArrayPreset idWithArray ( lit )? ( aggregate )? Newline )
				{
					{
						object root_1 = adaptor.Nil();
						root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(DeclarationArrayPreset, "DeclarationArrayPreset"), root_1);
						adaptor.AddChild(root_1, (object)stream_idWithArray.NextTree());
						// ( lit )?
						if (stream_lit.HasNext)
						{
							adaptor.AddChild(root_1, (object)stream_lit.NextTree());
						}
						stream_lit.Reset();
						// ( aggregate )?
						if (stream_aggregate.HasNext)
						{
							adaptor.AddChild(root_1, (object)stream_aggregate.NextTree());
						}
						stream_aggregate.Reset();
						adaptor.AddChild(root_1, (object)stream_Newline.NextNode());
						adaptor.AddChild(root_0, root_1);
					}
				}
				retval.Tree = root_0;
				retval.Stop = input.LT(-1);
				retval.Tree = (object)adaptor.RulePostProcessing(root_0);
				adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);
			}
			catch (RecognitionException re)
			{
				ReportError(re);
				Recover(input, re);
				retval.Tree = (object)adaptor.ErrorNode(input, (IToken)retval.Start, input.LT(-1), re);
			}
			finally
			{
			}
			return retval;
		}

		/// <summary>
		/// Matches Ext, an optional path, an Id, a parenthesised comma-separated parameter list and
		/// a Newline. Ext, name, (, p1, Comma, p2, ), Newline becomes a tree rooted at the Ext
		/// token with children name, p1, p2, Newline; the brackets and commas are dropped.
		/// </summary>
		[GrammarRule("declarationExt")]
		private AstParserRuleReturnScope<object, IToken> declarationExt()
		{
			AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
			retval.Start = input.LT(1);
			object root_0 = null;
			IToken Ext20 = null;
			IToken Id22 = null;
			IToken BracketLeft23 = null;
			IToken Comma26 = null;
			IToken BracketRight28 = null;
			IToken Newline29 = null;
			AstParserRuleReturnScope<object, IToken> path21 = null;
			AstParserRuleReturnScope<object, IToken> paramElemExt24 = null;
			AstParserRuleReturnScope<object, IToken> paramElemExt27 = null;
			RewriteRuleTokenStream stream_Ext = new RewriteRuleTokenStream(adaptor, "token Ext");
			RewriteRuleTokenStream stream_Comma = new RewriteRuleTokenStream(adaptor, "token Comma");
			RewriteRuleTokenStream stream_BracketLeft = new RewriteRuleTokenStream(adaptor, "token BracketLeft");
			RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor, "token Id");
			RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor, "token Newline");
			RewriteRuleTokenStream stream_BracketRight = new RewriteRuleTokenStream(adaptor, "token BracketRight");
			RewriteRuleSubtreeStream stream_path = new RewriteRuleSubtreeStream(adaptor, "rule path");
			RewriteRuleSubtreeStream stream_paramElemExt = new RewriteRuleSubtreeStream(adaptor, "rule paramElemExt");
			try
			{
				Ext20 = (IToken)Match(input, KrlParser.Ext, Follow._Ext_in_declarationExt4940);
				stream_Ext.Add(Ext20);
				// A path is attempted only when the next token is Div; otherwise the Id must
				// follow Ext directly.
				int alt9 = 2;
				try
				{
					switch (input.LA(1))
					{
					case Div:
						{
							alt9 = 1;
						}
						break;
					}
				}
				finally
				{
				}
				switch (alt9)
				{
				case 1:
					{
						PushFollow(Follow._path_in_declarationExt4942);
						path21 = path();
						PopFollow();
						stream_path.Add(path21.Tree);
					}
					break;
				}
				Id22 = (IToken)Match(input, Id, Follow._Id_in_declarationExt4945);
				stream_Id.Add(Id22);
				BracketLeft23 = (IToken)Match(input, BracketLeft, Follow._BracketLeft_in_declarationExt4947);
				stream_BracketLeft.Add(BracketLeft23);
				// The first parameter is optional and is tried only for the token types listed
				// (Bool, Id, Real and some given by number); an empty list goes straight to
				// BracketRight.
				int alt10 = 2;
				try
				{
					switch (input.LA(1))
					{
					case Bool:
					case 62:
					case Id:
					case 172:
					case 174:
					case Real:
						{
							alt10 = 1;
						}
						break;
					}
				}
				finally
				{
				}
				switch (alt10)
				{
				case 1:
					{
						PushFollow(Follow._paramElemExt_in_declarationExt4949);
						paramElemExt24 = paramElemExt();
						PopFollow();
						stream_paramElemExt.Add(paramElemExt24.Tree);
					}
					break;
				}
				try
				{
					// The comma loop runs whether or not a first parameter was matched, so a list
					// that begins with a comma is also accepted, and each comma must be followed
					// by a paramElemExt.
					while (true)
					{
						int alt11 = 2;
						try
						{
							switch (input.LA(1))
							{
							case Comma:
								{
									alt11 = 1;
								}
								break;
							}
						}
						finally
						{
						}
						if (alt11 != 1)
						{
							break;
						}
						Comma26 = (IToken)Match(input, Comma, Follow._Comma_in_declarationExt4953);
						stream_Comma.Add(Comma26);
						PushFollow(Follow._paramElemExt_in_declarationExt4955);
						paramElemExt27 = paramElemExt();
						PopFollow();
						stream_paramElemExt.Add(paramElemExt27.Tree);
					}
				}
				finally
				{
				}
				BracketRight28 = (IToken)Match(input, BracketRight, Follow._BracketRight_in_declarationExt4959);
				stream_BracketRight.Add(BracketRight28);
				// A Newline is still required after the closing bracket, just as in the other
				// rules in this class.
				Newline29 = (IToken)Match(input, Newline, Follow._Newline_in_declarationExt4962);
				stream_Newline.Add(Newline29);
				// AST REWRITE
				// elements:          path, Ext, paramElemExt, Id, Newline
				// rule labels:       retval
				retval.Tree = root_0;
				RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval != null ? retval.Tree : null);
				root_0 = adaptor.Nil();
				// -> ^( Ext ( path )? Id ( paramElemExt )* Newline )
				{
					{
						object root_1 = adaptor.Nil();
						// The Ext token itself becomes the root rather than an imaginary node, so
						// the root keeps the keyword's text and position.
						root_1 = (object)adaptor.BecomeRoot((object)stream_Ext.NextNode(), root_1);
						// ( path )?
						if (stream_path.HasNext)
						{
							adaptor.AddChild(root_1, (object)stream_path.NextTree());
						}
						stream_path.Reset();
						adaptor.AddChild(root_1, (object)stream_Id.NextNode());
						// ( paramElemExt )*
						while (stream_paramElemExt.HasNext)
						{
							adaptor.AddChild(root_1, (object)stream_paramElemExt.NextTree());
						}
						stream_paramElemExt.Reset();
						adaptor.AddChild(root_1, (object)stream_Newline.NextNode());
						adaptor.AddChild(root_0, root_1);
					}
				}
				retval.Tree = root_0;
				retval.Stop = input.LT(-1);
				retval.Tree = (object)adaptor.RulePostProcessing(root_0);
				adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);
			}
			catch (RecognitionException re)
			{
				ReportError(re);
				Recover(input, re);
				// On failure the caller receives an error node over the consumed range instead of
				// a partial Ext subtree.
				retval.Tree = (object)adaptor.ErrorNode(input, (IToken)retval.Start, input.LT(-1), re);
			}
			finally
			{
			}
			return retval;
		}
	}
}
