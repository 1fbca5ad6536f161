// The variable 'variable' is assigned but its value is never used.
#pragma warning disable 168, 219

// Unreachable code detected.
#pragma warning disable 162

using Antlr.Runtime;
using IList = System.Collections.IList;
using ArrayList = System.Collections.ArrayList;
using Stack = System.Collections.Stack;
using IDictionary = System.Collections.IDictionary;
using Hashtable = System.Collections.Hashtable;

using Antlr.Runtime.Tree;
using Encoding = System.Text.Encoding;
using System.Collections.Generic;
using Stream = System.IO.Stream;

namespace  BelneVel.Krl2.SyntaxTree 
{
	public partial class KrlTreeParser : Parser
	{
		/// <summary>
		/// Parses a reference that begins with an identifier and returns a single tree for it.
		/// There are two shapes: a plain name with an optional chain of period-led path parts,
		/// rooted at IdReferenceWithPath, or an indexed name parsed by arrayReference with the same
		/// optional chain, rooted at ArrayReference. The shape is chosen from two tokens of
		/// lookahead before anything is consumed. The pieces are then gathered into rewrite streams
		/// and assembled into retval.Tree.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Generated code")]
		[GrammarRule("idReference")]
		private AstParserRuleReturnScope<object,IToken> idReference()
		{
			AstParserRuleReturnScope<object,IToken> retval = new AstParserRuleReturnScope<object,IToken>();
			// The first token is recorded before anything is consumed, because it is later needed
			// both for the tree's token boundaries and as the start of the error node if parsing
			// fails.
			retval.Start = input.LT(1);

			// root_0 stays null during matching; the rewrite section below replaces it with a
			// fresh nil node and builds the real tree there.
			object root_0 = null;

			IToken Id2=null;
			AstParserRuleReturnScope<object,IToken> idReferencePathPart3 = default(AstParserRuleReturnScope<object,IToken>);
			AstParserRuleReturnScope<object,IToken> arrayReference4 = default(AstParserRuleReturnScope<object,IToken>);
			AstParserRuleReturnScope<object,IToken> idReferencePathPart5 = default(AstParserRuleReturnScope<object,IToken>);

			// These streams collect matched tokens and subtrees in the order they were seen, and
			// the rewrite reads them back with NextNode/NextTree. Every Add during matching must
			// therefore happen in the order the rewrite consumes them.
			RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");
			RewriteRuleSubtreeStream stream_arrayReference = new RewriteRuleSubtreeStream(adaptor,"rule arrayReference");
			RewriteRuleSubtreeStream stream_idReferencePathPart = new RewriteRuleSubtreeStream(adaptor,"rule idReferencePathPart");
			try 
			{
				// Krl.g:149:5: ( Id ( idReferencePathPart )* -> ^( IdReferenceWithPath Id ( idReferencePathPart )* ) | arrayReference ( idReferencePathPart )* -> ^( ArrayReference arrayReference ( idReferencePathPart )* ) )
				int alt2=2;
				// Both alternatives begin with Id, so any other first token has no viable
				// alternative at all.
				int LA2_0 = input.LA(1);
				if ( (LA2_0==Id) )
				{
					// The second token decides the alternative. For example, `p[2]` sees
					// BracketSquareLeft and takes alternative 2, while `p.x` sees Period, which is
					// in the list below, and takes alternative 1.
					int LA2_1 = input.LA(2);
					if ( (LA2_1==BracketSquareLeft) )
					{
						alt2 = 2;
					}
					else if ( (LA2_1==-1||LA2_1==And||(LA2_1 >= BAnd && LA2_1 <= BExOr)||LA2_1==36||LA2_1==50||LA2_1==BracketSquareRight||(LA2_1 >= CDis && LA2_1 <= CVel)||(LA2_1 >= Colon && LA2_1 <= Comment)||LA2_1==Delay||(LA2_1 >= Div && LA2_1 <= Do)||(LA2_1 >= Equal && LA2_1 <= EqualityOperator)||(LA2_1 >= ExOr && LA2_1 <= Exec)||LA2_1==Id||LA2_1==173||LA2_1==Minus||LA2_1==204||LA2_1==209||LA2_1==NrSign||LA2_1==217||LA2_1==219||(LA2_1 >= Period && LA2_1 <= Plus)||LA2_1==279||LA2_1==283||LA2_1==When) )
					{
						// The listed token types are the ones allowed to follow a bare name. An Id
						// followed by something outside this list that is not a left square
						// bracket fails here.
						alt2 = 1;
					}
					else
					{
						// The exception is caught by this rule's own catch block, so the caller
						// gets an error node rather than an exception. The state argument is 1
						// because the failure happened on the second lookahead token.
						NoViableAltException nvae_d2s1 =
							new NoViableAltException("", 206, 1, input);
						throw nvae_d2s1;
					}
				}
				else
				{
					// State 0 marks a failure on the very first token, which means the input did
					// not start with Id.
					NoViableAltException nvae_d2s0 =
						new NoViableAltException("", 206, 0, input);
					throw nvae_d2s0;
				}
				switch (alt2) 
				{
					case 1 :
						// Krl.g:149:7: Id ( idReferencePathPart )*
						{
						// Match consumes the Id. The follow set it receives is used only if the
						// token does not match and recovery has to decide what to skip.
						Id2=(IToken)Match(input,Id,Follow._Id_in_idReference11623); 
						stream_Id.Add(Id2);


						// Krl.g:149:10: ( idReferencePathPart )*
						do 
						{
							int alt1=2;
							// The loop runs once per leading Period and stops at the first other
							// token, which may mean zero passes. For example, `a.b.c` makes two
							// passes and a bare `a` makes none.
							int LA1_0 = input.LA(1);
							if ( (LA1_0==Period) )
							{
								alt1 = 1;
							}


							switch (alt1) 
							{
							case 1 :
								// Krl.g:149:11: idReferencePathPart
								{
								// PushFollow and PopFollow bracket every subrule call so that
								// recovery inside the subrule knows which tokens may follow it.
								// They must stay paired, or the follow stack drifts.
								PushFollow(Follow._idReferencePathPart_in_idReference11625);
								idReferencePathPart3 = idReferencePathPart();
								PopFollow();

								// Each path part tree is a flat pair made of the Period token and
								// an IdReferencePathPart subtree. It is queued whole and replayed
								// in the rewrite.
								stream_idReferencePathPart.Add(idReferencePathPart3.Tree);

								}
								break;

							default:
								goto loop1;
							}
						} while (true);

						loop1:
							;	// Stops C# compiler whinging that label 'loop1' has no statements



						// AST REWRITE
						// elements:          Id, idReferencePathPart
						// rule labels:       retval
						retval.Tree = root_0;
						RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

						// Everything built during matching is discarded. The output tree is
						// rebuilt from the streams under a new nil node.
						root_0 = adaptor.Nil();
						// 150:3: -> ^( IdReferenceWithPath Id ( idReferencePathPart )* )
						{
							// Krl.g:150:6: ^( IdReferenceWithPath Id ( idReferencePathPart )* )
							{
							object root_1 = adaptor.Nil();
							// BecomeRoot makes the newly created IdReferenceWithPath node the
							// root, and every later AddChild on root_1 hangs beneath it.
							root_1 = adaptor.BecomeRoot(adaptor.Create(IdReferenceWithPath, "IdReferenceWithPath"), root_1);
							adaptor.AddChild(root_1, stream_Id.NextNode());
							// Krl.g:150:31: ( idReferencePathPart )*
							while ( stream_idReferencePathPart.HasNext )
							{
								// Each queued path part has a nil root, so adding it splices in
								// its two children separately. For `a.b.c` the IdReferenceWithPath
								// node ends up with the children a, Period,
								// IdReferencePathPart(b), Period, IdReferencePathPart(c).
								adaptor.AddChild(root_1, stream_idReferencePathPart.NextTree());
							}
							// Reset rewinds the stream's cursor after the loop has read it to the
							// end.
							stream_idReferencePathPart.Reset();

							// root_1 sits under the nil root_0. RulePostProcessing below unwraps
							// that nil node because it has a single child.
							adaptor.AddChild(root_0, root_1);
							}

						}

						retval.Tree = root_0;retval.Tree = root_0;
						}
						break;
					case 2 :
						// Krl.g:151:7: arrayReference ( idReferencePathPart )*
						{
						PushFollow(Follow._arrayReference_in_idReference11644);
						// arrayReference consumes the name and the whole bracketed index list. The
						// lookahead above guarantees that an Id and a left bracket come first.
						arrayReference4 = arrayReference();
						PopFollow();

						// arrayReference returns a nil-rooted flat list of Id, bracket, index
						// trees and closing bracket, with no root node of its own.
						stream_arrayReference.Add(arrayReference4.Tree);

						// Krl.g:151:22: ( idReferencePathPart )*
						do 
						{
							int alt3=2;
							// This is the same Period-driven loop as in alternative 1; it collects
							// the path parts that follow the closing bracket.
							int LA3_0 = input.LA(1);
							if ( (LA3_0==Period) )
							{
								alt3 = 1;
							}


							switch (alt3) 
							{
							case 1 :
								// Krl.g:151:23: idReferencePathPart
								{
								PushFollow(Follow._idReferencePathPart_in_idReference11646);
								idReferencePathPart5 = idReferencePathPart();
								PopFollow();

								stream_idReferencePathPart.Add(idReferencePathPart5.Tree);

								}
								break;

							default:
								goto loop2;
							}
						} while (true);

						loop2:
							;	// Stops C# compiler whinging that label 'loop2' has no statements



						// AST REWRITE
						// elements:          arrayReference, idReferencePathPart
						// rule labels:       retval
						retval.Tree = root_0;
						RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

						root_0 = adaptor.Nil();
						// 152:3: -> ^( ArrayReference arrayReference ( idReferencePathPart )* )
						{
							// Krl.g:152:6: ^( ArrayReference arrayReference ( idReferencePathPart )* )
							{
							object root_1 = adaptor.Nil();
							root_1 = adaptor.BecomeRoot(adaptor.Create(ArrayReference, "ArrayReference"), root_1);
							// Because the arrayReference tree has a nil root, its children become
							// direct children of the ArrayReference node. For `a[1].b` the result
							// is ArrayReference with the children a, [, the addition tree for 1,
							// ], Period, IdReferencePathPart(b).
							adaptor.AddChild(root_1, stream_arrayReference.NextTree());
							// Krl.g:152:37: ( idReferencePathPart )*
							while ( stream_idReferencePathPart.HasNext )
							{
								adaptor.AddChild(root_1, stream_idReferencePathPart.NextTree());
							}
							stream_idReferencePathPart.Reset();

							adaptor.AddChild(root_0, root_1);
							}

						}

						retval.Tree = root_0;retval.Tree = root_0;
						}
						break;

				}
				// LT(-1) is the last token consumed, either the final token of the last path part
				// or the closing bracket, so Start and Stop span the whole reference.
				retval.Stop = input.LT(-1);

				// RulePostProcessing removes the nil wrapper when it holds exactly one child, so
				// callers receive the IdReferenceWithPath or ArrayReference node directly.
				retval.Tree = adaptor.RulePostProcessing(root_0);
				// Records the source token span on the tree so that later stages can map nodes
				// back to the input.
				adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

			}
			catch (RecognitionException re)
			{
				// ReportError records the problem and Recover skips input tokens so the calling
				// rule can continue. Both run before the error node is built, so that node covers
				// what recovery consumed.
				ReportError(re);
				Recover(input,re);
				// The partial tree is thrown away. The error node spans from the rule's first
				// token to the last token consumed, including any skipped during recovery.
				retval.Tree = adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
			}
			finally 
			{
			}
			return retval;
		}

		/// <summary>
		/// Parses a name followed by square brackets that hold an optional first expression and
		/// zero or more further indexes. The result is a flat nil-rooted list of the name, the
		/// brackets and the index trees with no node of its own, so the caller decides what it
		/// hangs under; idReference puts it under ArrayReference.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Generated code")]
		[GrammarRule("arrayReference")]
		private AstParserRuleReturnScope<object,IToken> arrayReference()
		{
			AstParserRuleReturnScope<object,IToken> retval = new AstParserRuleReturnScope<object,IToken>();
			retval.Start = input.LT(1);

			object root_0 = null;

			IToken Id6=null;
			IToken BracketSquareLeft7=null;
			IToken BracketSquareRight9=null;
			AstParserRuleReturnScope<object,IToken> addition8 = default(AstParserRuleReturnScope<object,IToken>);
			AstParserRuleReturnScope<object,IToken> arrayIndex10 = default(AstParserRuleReturnScope<object,IToken>);

			RewriteRuleTokenStream stream_BracketSquareLeft = new RewriteRuleTokenStream(adaptor,"token BracketSquareLeft");
			RewriteRuleTokenStream stream_BracketSquareRight = new RewriteRuleTokenStream(adaptor,"token BracketSquareRight");
			RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");
			RewriteRuleSubtreeStream stream_arrayIndex = new RewriteRuleSubtreeStream(adaptor,"rule arrayIndex");
			RewriteRuleSubtreeStream stream_addition = new RewriteRuleSubtreeStream(adaptor,"rule addition");
			try 
			{
				// Krl.g:156:5: ( Id BracketSquareLeft ( addition )? ( arrayIndex )* BracketSquareRight -> Id BracketSquareLeft ( addition )? ( arrayIndex )* BracketSquareRight )
				// Krl.g:156:7: Id BracketSquareLeft ( addition )? ( arrayIndex )* BracketSquareRight
				{
				// Id and then BracketSquareLeft are required in that order. idReference only calls
				// this rule after seeing both in lookahead.
				Id6=(IToken)Match(input,Id,Follow._Id_in_arrayReference11671); 
				stream_Id.Add(Id6);

				BracketSquareLeft7=(IToken)Match(input,BracketSquareLeft,Follow._BracketSquareLeft_in_arrayReference11673); 
				stream_BracketSquareLeft.Add(BracketSquareLeft7);

				// Krl.g:157:5: ( addition )?
				int alt3=2;
				int LA3_0 = input.LA(1);
				// The first expression is parsed only when the next token can begin an addition. A
				// closing bracket or a Comma skips it, so `a[]` and `a[,2]` both get past this
				// point without an addition tree.
				if ( (LA3_0==35||LA3_0==47||LA3_0==49||LA3_0==Id||(LA3_0 >= LiteralBin && LA3_0 <= LiteralString)||LA3_0==Minus||(LA3_0 >= Not && LA3_0 <= NrSign)||LA3_0==Plus) )
				{
					alt3 = 1;
				}

				switch (alt3) 
				{
					case 1 :
						// Krl.g:157:6: addition
						{
						PushFollow(Follow._addition_in_arrayReference11675);
						addition8 = addition();
						PopFollow();

						stream_addition.Add(addition8.Tree);

						}
						break;

				}


				// Krl.g:157:17: ( arrayIndex )*
				do 
				{
					int alt4=2;
					int LA4_0 = input.LA(1);
					// Each pass handles one further index that begins with a Comma. For example,
					// `a[1,2,3]` parses the addition for 1 and then makes two passes here.
					if ( (LA4_0==Comma) )
					{
						alt4 = 1;
					}


					switch (alt4) 
					{
					case 1 :
						// Krl.g:157:18: arrayIndex
						{
						PushFollow(Follow._arrayIndex_in_arrayReference11678);
						arrayIndex10 = arrayIndex();
						PopFollow();

						stream_arrayIndex.Add(arrayIndex10.Tree);

						}
						break;

					default:
						goto loop4;
					}
				} while (true);

				loop4:
					;	// Stops C# compiler whinging that label 'loop4' has no statements


				// The closing bracket is required. If any other token is next, Match starts error
				// recovery, which can end in this rule's catch block.
				BracketSquareRight9=(IToken)Match(input,BracketSquareRight,Follow._BracketSquareRight_in_arrayReference11681); 
				stream_BracketSquareRight.Add(BracketSquareRight9);



				// AST REWRITE
				// elements:          Id, BracketSquareLeft, addition, arrayIndex, BracketSquareRight
				// rule labels:       retval
				retval.Tree = root_0;
				RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

				// This rewrite has no root node, so all the pieces become siblings under the nil
				// root_0.
				root_0 = adaptor.Nil();
				// 158:3: -> Id BracketSquareLeft ( addition )? ( arrayIndex )* BracketSquareRight
				{
					// The order of the AddChild calls is the order of the output. For example,
					// `a[i,j]` yields five siblings: a, [, the addition tree for i, one arrayIndex
					// tree, and ].
					adaptor.AddChild(root_0, stream_Id.NextNode());
					adaptor.AddChild(root_0, stream_BracketSquareLeft.NextNode());
					// Krl.g:159:9: ( addition )?
					if ( stream_addition.HasNext )
					{
						adaptor.AddChild(root_0, stream_addition.NextTree());
					}
					// The optional addition is read at most once, and the cursor is then rewound
					// with Reset.
					stream_addition.Reset();

					// Krl.g:159:21: ( arrayIndex )*
					while ( stream_arrayIndex.HasNext )
					{
						adaptor.AddChild(root_0, stream_arrayIndex.NextTree());
					}
					// The arrayIndex stream is rewound the same way after the loop has read every
					// queued index.
					stream_arrayIndex.Reset();

					adaptor.AddChild(root_0, stream_BracketSquareRight.NextNode());

				}

				retval.Tree = root_0;retval.Tree = root_0;
				retval.Stop = input.LT(-1);

				// With several children, RulePostProcessing keeps the nil root, so the caller
				// receives a list whose items it splices in.
				retval.Tree = adaptor.RulePostProcessing(root_0);
				adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

				}
			}
			catch (RecognitionException re)
			{
				ReportError(re);
				Recover(input,re);
				// On failure a single error node replaces the list, so the caller adds one node
				// instead of the usual siblings.
				retval.Tree = adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
			}
			finally 
			{
			}
			return retval;
		}

		/// <summary>
		/// Parses one `.name` step of a reference path: a Period followed by a name that may carry
		/// an indexer. It returns a flat pair consisting of the Period token and an
		/// IdReferencePathPart node that wraps the name tree. Callers only enter this rule when the
		/// next token is Period.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Generated code")]
		[GrammarRule("idReferencePathPart")]
		private AstParserRuleReturnScope<object,IToken> idReferencePathPart()
		{
			AstParserRuleReturnScope<object,IToken> retval = new AstParserRuleReturnScope<object,IToken>();
			retval.Start = input.LT(1);

			object root_0 = null;

			IToken Period11=null;
			AstParserRuleReturnScope<object,IToken> idMaybeWithArray12 = default(AstParserRuleReturnScope<object,IToken>);

			RewriteRuleTokenStream stream_Period = new RewriteRuleTokenStream(adaptor,"token Period");
			RewriteRuleSubtreeStream stream_idMaybeWithArray = new RewriteRuleSubtreeStream(adaptor,"rule idMaybeWithArray");
			try 
			{
				// Krl.g:163:5: ( Period idMaybeWithArray -> Period ^( IdReferencePathPart idMaybeWithArray ) )
				// Krl.g:163:7: Period idMaybeWithArray
				{
				// Callers check for Period before calling, so this Match fails only if the rule is
				// reached some other way.
				Period11=(IToken)Match(input,Period,Follow._Period_in_idReferencePathPart11713); 
				stream_Period.Add(Period11);

				PushFollow(Follow._idMaybeWithArray_in_idReferencePathPart11715);
				// idMaybeWithArray returns the name as a root node, with an Indexer child when
				// brackets follow.
				idMaybeWithArray12 = idMaybeWithArray();
				PopFollow();

				stream_idMaybeWithArray.Add(idMaybeWithArray12.Tree);


				// AST REWRITE
				// elements:          Period, idMaybeWithArray
				// rule labels:       retval
				retval.Tree = root_0;
				RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

				root_0 = adaptor.Nil();
				// 164:3: -> Period ^( IdReferencePathPart idMaybeWithArray )
				{
					// The Period is kept as a sibling placed before the wrapped name, not as its
					// child.
					adaptor.AddChild(root_0, stream_Period.NextNode());
					// Krl.g:164:12: ^( IdReferencePathPart idMaybeWithArray )
					{
					object root_1 = adaptor.Nil();
					// The IdReferencePathPart node gets exactly one child, the tree from
					// idMaybeWithArray.
					root_1 = adaptor.BecomeRoot(adaptor.Create(IdReferencePathPart, "IdReferencePathPart"), root_1);
					adaptor.AddChild(root_1, stream_idMaybeWithArray.NextTree());
					adaptor.AddChild(root_0, root_1);
					}

				}

				retval.Tree = root_0;retval.Tree = root_0;
				retval.Stop = input.LT(-1);

				// With two children, the nil root is kept, which is why idReference adds this
				// result as a list.
				retval.Tree = adaptor.RulePostProcessing(root_0);
				adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

				}
			}
			catch (RecognitionException re)
			{
				ReportError(re);
				Recover(input,re);
				// On failure the caller's path-part loop receives a single error node in place of
				// the Period/IdReferencePathPart pair.
				retval.Tree = adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
			}
			finally 
			{
			}
			return retval;
		}

		/// <summary>
		/// Parses an identifier with an optional indexer. Unlike idReference, the Id token itself
		/// becomes the root node, and the indexer tree, if present, is its only child.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Generated code")]
		[GrammarRule("idMaybeWithArray")]
		private AstParserRuleReturnScope<object,IToken> idMaybeWithArray()
		{
			AstParserRuleReturnScope<object,IToken> retval = new AstParserRuleReturnScope<object,IToken>();
			retval.Start = input.LT(1);

			object root_0 = null;

			IToken Id13=null;
			AstParserRuleReturnScope<object,IToken> indexer14 = default(AstParserRuleReturnScope<object,IToken>);

			RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");
			RewriteRuleSubtreeStream stream_indexer = new RewriteRuleSubtreeStream(adaptor,"rule indexer");
			try 
			{
				// Krl.g:167:5: ( Id ( indexer )? -> ^( Id ( indexer )? ) )
				// Krl.g:167:7: Id ( indexer )?
				{
				Id13=(IToken)Match(input,Id,Follow._Id_in_idMaybeWithArray11751); 
				stream_Id.Add(Id13);

				// Krl.g:167:10: ( indexer )?
				int alt5=2;
				int LA5_0 = input.LA(1);
				// The indexer is parsed only when a left square bracket follows the name. For
				// example, `.b[1]` gets one and `.b` does not.
				if ( (LA5_0==BracketSquareLeft) )
				{
					alt5 = 1;
				}
				switch (alt5) 
				{
					case 1 :
						// Krl.g:167:10: indexer
						{
						PushFollow(Follow._indexer_in_idMaybeWithArray11753);
						indexer14 = indexer();
						PopFollow();

						stream_indexer.Add(indexer14.Tree);

						}
						break;

				}



				// AST REWRITE
				// elements:          Id, indexer
				// rule labels:       retval
				retval.Tree = root_0;
				RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

				root_0 = adaptor.Nil();
				// 168:3: -> ^( Id ( indexer )? )
				{
					// Krl.g:169:9: ^( Id ( indexer )? )
					{
					object root_1 = adaptor.Nil();
					// Making the Id token the root gives `^(b Indexer...)` when brackets were
					// present, or a single leaf node `b` when they were not.
					root_1 = adaptor.BecomeRoot(stream_Id.NextNode(), root_1);
					// Krl.g:169:15: ( indexer )?
					if ( stream_indexer.HasNext )
					{
						adaptor.AddChild(root_1, stream_indexer.NextTree());
					}
					// The optional indexer stream is rewound once it has been read.
					stream_indexer.Reset();

					adaptor.AddChild(root_0, root_1);
					}

				}

				retval.Tree = root_0;retval.Tree = root_0;
				retval.Stop = input.LT(-1);

				// The nil root holds exactly one child here, so RulePostProcessing returns the Id
				// node itself.
				retval.Tree = adaptor.RulePostProcessing(root_0);
				adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

				}
			}
			catch (RecognitionException re)
			{
				ReportError(re);
				Recover(input,re);
				retval.Tree = adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
			}
			finally 
			{
			}
			return retval;
		}

		/// <summary>
		/// Works like idMaybeWithArray but requires the indexer, so it always yields the shape
		/// `^(Id Indexer...)`.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Generated code")]
		[GrammarRule("idWithIndexer")]
		private AstParserRuleReturnScope<object,IToken> idWithIndexer()
		{
			AstParserRuleReturnScope<object,IToken> retval = new AstParserRuleReturnScope<object,IToken>();
			retval.Start = input.LT(1);

			object root_0 = null;

			IToken Id15=null;
			AstParserRuleReturnScope<object,IToken> indexer16 = default(AstParserRuleReturnScope<object,IToken>);

			RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");
			RewriteRuleSubtreeStream stream_indexer = new RewriteRuleSubtreeStream(adaptor,"rule indexer");
			try 
			{
				// Krl.g:173:5: ( Id indexer -> ^( Id indexer ) )
				// Krl.g:173:7: Id indexer
				{
				Id15=(IToken)Match(input,Id,Follow._Id_in_idWithIndexer11778); 
				stream_Id.Add(Id15);

				PushFollow(Follow._indexer_in_idWithIndexer11780);
				// No lookahead check is made before indexer is called. A missing left bracket is
				// handled by indexer's own Match and catch block, so the returned child may be an
				// error node.
				indexer16 = indexer();
				PopFollow();

				stream_indexer.Add(indexer16.Tree);


				// AST REWRITE
				// elements:          indexer, Id
				// rule labels:       retval
				retval.Tree = root_0;
				RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

				root_0 = adaptor.Nil();
				// 174:3: -> ^( Id indexer )
				{
					// Krl.g:175:9: ^( Id indexer )
					{
					object root_1 = adaptor.Nil();
					// The Id token node becomes the root and the indexer tree its single child.
					root_1 = adaptor.BecomeRoot(stream_Id.NextNode(), root_1);
					adaptor.AddChild(root_1, stream_indexer.NextTree());
					adaptor.AddChild(root_0, root_1);
					}

				}

				retval.Tree = root_0;retval.Tree = root_0;
				retval.Stop = input.LT(-1);

				retval.Tree = adaptor.RulePostProcessing(root_0);
				adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

				}
			}
			catch (RecognitionException re)
			{
				ReportError(re);
				Recover(input,re);
				// On failure the whole Id-and-indexer tree is replaced by one error node spanning
				// the tokens consumed.
				retval.Tree = adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
			}
			finally 
			{
			}
			return retval;
		}

		/// <summary>
		/// Parses a bracketed index list. Unlike arrayReference, it wraps everything in an Indexer
		/// node and places the optional first expression inside its own ArrayIndex node, so that
		/// node is always present in the output.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Generated code")]
		[GrammarRule("indexer")]
		private AstParserRuleReturnScope<object,IToken> indexer()
		{
			AstParserRuleReturnScope<object,IToken> retval = new AstParserRuleReturnScope<object,IToken>();
			retval.Start = input.LT(1);

			object root_0 = null;

			IToken BracketSquareLeft17=null;
			IToken BracketSquareRight19=null;
			AstParserRuleReturnScope<object,IToken> addition18 = default(AstParserRuleReturnScope<object,IToken>);
			AstParserRuleReturnScope<object,IToken> arrayIndex20 = default(AstParserRuleReturnScope<object,IToken>);

			RewriteRuleTokenStream stream_BracketSquareLeft = new RewriteRuleTokenStream(adaptor,"token BracketSquareLeft");
			RewriteRuleTokenStream stream_BracketSquareRight = new RewriteRuleTokenStream(adaptor,"token BracketSquareRight");
			RewriteRuleSubtreeStream stream_arrayIndex = new RewriteRuleSubtreeStream(adaptor,"rule arrayIndex");
			RewriteRuleSubtreeStream stream_addition = new RewriteRuleSubtreeStream(adaptor,"rule addition");
			try 
			{
				// Krl.g:179:3: ( BracketSquareLeft ( addition )? ( arrayIndex )* BracketSquareRight -> ^( Indexer BracketSquareLeft ^( ArrayIndex ( addition )? ) ( arrayIndex )* BracketSquareRight ) )
				// Krl.g:179:5: BracketSquareLeft ( addition )? ( arrayIndex )* BracketSquareRight
				{
				// The left bracket must come first; this is the check that catches a missing
				// bracket when idWithIndexer calls this rule.
				BracketSquareLeft17=(IToken)Match(input,BracketSquareLeft,Follow._BracketSquareLeft_in_indexer11798); 
				stream_BracketSquareLeft.Add(BracketSquareLeft17);

				// Krl.g:180:5: ( addition )?
				int alt6=2;
				int LA6_0 = input.LA(1);
				// This uses the same start set for an addition as arrayReference. An empty first
				// slot, as in `[]` or `[,2]`, skips it.
				if ( (LA6_0==35||LA6_0==47||LA6_0==49||LA6_0==Id||(LA6_0 >= LiteralBin && LA6_0 <= LiteralString)||LA6_0==Minus||(LA6_0 >= Not && LA6_0 <= NrSign)||LA6_0==Plus) )
				{
					alt6 = 1;
				}
				switch (alt6) 
				{
					case 1 :
						// Krl.g:180:6: addition
						{
						PushFollow(Follow._addition_in_indexer11800);
						addition18 = addition();
						PopFollow();

						stream_addition.Add(addition18.Tree);

						}
						break;

				}


				// Krl.g:180:17: ( arrayIndex )*
				do 
				{
					int alt7=2;
					int LA7_0 = input.LA(1);
					// Each further index must begin with a Comma, and the loop stops at the first
					// token that is not one.
					if ( (LA7_0==Comma) )
					{
						alt7 = 1;
					}


					switch (alt7) 
					{
					case 1 :
						// Krl.g:180:18: arrayIndex
						{
						PushFollow(Follow._arrayIndex_in_indexer11803);
						arrayIndex20 = arrayIndex();
						PopFollow();

						stream_arrayIndex.Add(arrayIndex20.Tree);

						}
						break;

					default:
						goto loop7;
					}
				} while (true);

				loop7:
					;	// Stops C# compiler whinging that label 'loop7' has no statements


				// The closing bracket is required after the last index, or error recovery starts.
				BracketSquareRight19=(IToken)Match(input,BracketSquareRight,Follow._BracketSquareRight_in_indexer11806); 
				stream_BracketSquareRight.Add(BracketSquareRight19);



				// AST REWRITE
				// elements:          BracketSquareLeft, arrayIndex, addition, BracketSquareRight, arrayIndex
				// rule labels:       retval
				retval.Tree = root_0;
				RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

				root_0 = adaptor.Nil();
				// 181:3: -> ^( Indexer BracketSquareLeft ^( ArrayIndex ( addition )? ) ( arrayIndex )* BracketSquareRight )
				{
					// Krl.g:182:5: ^( Indexer BracketSquareLeft ^( ArrayIndex ( addition )? ) ( arrayIndex )* BracketSquareRight )
					{
					object root_1 = adaptor.Nil();
					// Under the Indexer root the children are, in order: the left bracket, the
					// ArrayIndex node, any arrayIndex trees, and the right bracket.
					root_1 = adaptor.BecomeRoot(adaptor.Create(Indexer, "Indexer"), root_1);
					adaptor.AddChild(root_1, stream_BracketSquareLeft.NextNode());
					// Krl.g:183:7: ^( ArrayIndex ( addition )? )
					{
					object root_2 = adaptor.Nil();
					// The ArrayIndex node is created even when no addition was parsed. So `[]`
					// gives Indexer with the children [, an empty ArrayIndex, ], and `[1,2]` gives
					// Indexer with [, ArrayIndex holding the addition for 1, one arrayIndex tree,
					// ].
					root_2 = adaptor.BecomeRoot(adaptor.Create(ArrayIndex, "ArrayIndex"), root_2);
					// Krl.g:183:20: ( addition )?
					if ( stream_addition.HasNext )
					{
						adaptor.AddChild(root_2, stream_addition.NextTree());
					}
					// This Reset sits inside the ArrayIndex block because the optional addition is
					// consumed only there.
					stream_addition.Reset();

					adaptor.AddChild(root_1, root_2);
					}
					// Krl.g:185:7: ( arrayIndex )*
					while ( stream_arrayIndex.HasNext )
					{
						// The further indexes are attached to Indexer as siblings of ArrayIndex,
						// not inside it.
						adaptor.AddChild(root_1, stream_arrayIndex.NextTree());
					}
					stream_arrayIndex.Reset();

					adaptor.AddChild(root_1, stream_BracketSquareRight.NextNode());

					adaptor.AddChild(root_0, root_1);
					}

				}

				retval.Tree = root_0;retval.Tree = root_0;
				retval.Stop = input.LT(-1);

				// The nil root has only the Indexer child, so RulePostProcessing returns the
				// Indexer node directly.
				retval.Tree = adaptor.RulePostProcessing(root_0);
				adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

				}
			}
			catch (RecognitionException re)
			{
				ReportError(re);
				Recover(input,re);
				// The error node spans from the left bracket, or wherever the rule began, to the
				// last token consumed during recovery.
				retval.Tree = adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
			}
			finally 
			{
			}
			return retval;
		}
	}
}
