/*
 * Parses three KRL constructs from the token stream `input` into syntax trees built through
 * `adaptor`: WHILE loops, HALT statements, and colon-chained geometric expressions. Each rule
 * method matches tokens or calls sub-rules and collects the results into rewrite streams, then
 * pulls them back out in a new order to build its tree. `whileStatement` delegates to `expression`
 * and repeatedly to `programStmt`, and `geometricExpression` calls `geometricOperand` and then
 * calls itself after each colon. Every rule records its first token before parsing and its last
 * consumed token after it. On a `RecognitionException` a rule reports the error, resynchronises,
 * and returns an error node in place of a tree.
 */
namespace BelneVel.Krl2.Parsing {
	using System.IO;
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Text.RegularExpressions;
	using Antlr.Runtime;

	using IDictionary	= System.Collections.IDictionary;
	using Antlr.Runtime.Tree;

	public partial class KrlParser : Antlr.Runtime.Parser
	{
		/// <summary>
		/// Matches While, an expression, a Newline, any number of statements, EndWhile and a
		/// Newline. It builds a While root whose children are the condition, the first newline,
		/// each statement in order, and an EndWhile subtree holding the second newline. For
		/// example, a loop with one call inside becomes While(expr, Newline, stmt,
		/// EndWhile(Newline)).
		/// </summary>
		[GrammarRule("whileStatement")]
	    public AstParserRuleReturnScope<object, IToken> whileStatement() 
	    {
			// $ANTLR start "whileStatement" src/KrlParser.g:2551:1: whileStatement : While expression Newline ( programStmt )* EndWhile Newline -> ^( While expression whileNewline ( programStmt )* ^( EndWhile endWhileNewline ) ) ;
			AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
			// Start is captured before anything is consumed so that the token boundaries and any
			// error node begin at the rule's first token.
			retval.Start = input.LT(1);

			object root_0 = default(object);
			IToken Newline11 = default(IToken);
			IToken EndWhile13 = default(IToken);
			IToken Newline14 = default(IToken);
			IToken While9 = default(IToken);
			AstParserRuleReturnScope<object, IToken> expression10 = default(AstParserRuleReturnScope<object, IToken>);
			AstParserRuleReturnScope<object, IToken> programStmt12 = default(AstParserRuleReturnScope<object, IToken>);

			object While9_tree = default(object);
			object Newline11_tree = default(object);
			object EndWhile13_tree = default(object);
			object Newline14_tree = default(object);
			// These streams buffer matched tokens and subtrees in match order so the rewrite can
			// pull them out by role; both newlines are added to the same Newline stream.
			var stream_EndWhile = new RewriteRuleTokenStream(adaptor, "token EndWhile");
			var stream_While = new RewriteRuleTokenStream(adaptor, "token While");
			var stream_Newline = new RewriteRuleTokenStream(adaptor, "token Newline");
			var stream_expression = new RewriteRuleSubtreeStream(adaptor, "rule expression");
			var stream_programStmt = new RewriteRuleSubtreeStream(adaptor, "rule programStmt");
			try 
			{
				// src/KrlParser.g:2552:2: ( While expression Newline ( programStmt )* EndWhile Newline -> ^( While expression whileNewline ( programStmt )* ^( EndWhile endWhileNewline ) ) )
				// src/KrlParser.g:2552:4: While expression Newline ( programStmt )* EndWhile Newline
				{
					// Match consumes the While token, and the token is kept both as a local and in
					// the stream used to make the root node.
					While9=(IToken)Match(input,While,Follow._While_in_whileStatement7924); 
					stream_While.Add(While9);


					// PushFollow records what may follow the nested rule so error recovery inside
					// `expression` can resynchronise; every PushFollow here is paired with a
					// PopFollow after the call returns.
					PushFollow(Follow._expression_in_whileStatement7926);
					expression10 = expression();

					PopFollow();

					stream_expression.Add(expression10.Tree);
					Newline11=(IToken)Match(input,Newline,Follow._Newline_in_whileStatement7931); 
					stream_Newline.Add(Newline11);

					// src/KrlParser.g:2552:29: ( programStmt )*
					try 
					{
						while (true)
						{
							// The default of 2 means leave the loop; it becomes 1 only when the
							// next token is one that can start a statement.
							int alt27 = 2;
							try 
							{
								int LA27_0 = input.LA(1);

								// The set names the token types accepted as a statement start,
								// mixing named constants with bare numeric types that are kept as
								// they stand; Newline is included so blank lines parse as
								// statements, and While is included so loops can nest.
								if ( ((LA27_0 >= 8 && LA27_0 <= 9) || (LA27_0 >= AsyCancel && LA27_0 <= AsyStop) || LA27_0 == 33 || LA27_0 == 40 ||
									(LA27_0 >= Cast_From && LA27_0 <= Channel) || (LA27_0 >= Char && LA27_0 <= Circ) || LA27_0 == CircRel ||
									(LA27_0 >= Confirm && LA27_0 <= Continue) || (LA27_0 >= Copen && LA27_0 <= Cwrite) ||
									LA27_0 == 79 || LA27_0 == 87 || LA27_0 == 106 || LA27_0 == 114 ||
									(LA27_0 >= Ext && LA27_0 <= ExtP) || (LA27_0 >= Extfct && LA27_0 <= ExtfctP) || LA27_0 == For ||
									(LA27_0 >= Global && LA27_0 <= Goto) || LA27_0 == Halt || LA27_0 == Id ||
									(LA27_0 >= If && LA27_0 <= Interrupt) || (LA27_0 >= Lin && LA27_0 <= LinRel) ||
									LA27_0 == 177 || LA27_0 == 183 || LA27_0 == Newline || LA27_0 == 197 || LA27_0 == 210 ||
									(LA27_0 >= PtpRel && LA27_0 <= Ptp_Spline) || LA27_0 == Pulse || (LA27_0 >= Real && LA27_0 <= Return) ||
									(LA27_0 >= SCirc && LA27_0 <= SPtpRel) || LA27_0 == 234 || LA27_0 == 238 || LA27_0 == 242 ||
									(LA27_0 >= Stop && LA27_0 <= Struc) || (LA27_0 >= Switch && LA27_0 <= Swrite) ||
									(LA27_0 >= TimeBlockEnd && LA27_0 <= TimeBlockStart) || LA27_0 == 255 || LA27_0 == 268 || LA27_0 == While) )
								{
									alt27 = 1;
								}

							} finally {
							}

							// The loop stops at the first token outside the set; EndWhile is not
							// in it, so a well-formed body ends here and the EndWhile match below
							// follows, while any other stopping token makes that match fail.
							if (alt27 != 1)
								break;

							// src/KrlParser.g:0:0: programStmt
							PushFollow(Follow._programStmt_in_whileStatement7933);
							programStmt12 = programStmt();

							PopFollow();

							// Each statement subtree is buffered in order, so the rewrite below
							// keeps the source order of the body.
							stream_programStmt.Add(programStmt12.Tree);
						}
					} finally {
					}

					EndWhile13=(IToken)Match(input,EndWhile,Follow._EndWhile_in_whileStatement7936); 
					stream_EndWhile.Add(EndWhile13);

					// The newline after EndWhile is matched separately so it can be attached under
					// the EndWhile node rather than under While.
					Newline14=(IToken)Match(input,Newline,Follow._Newline_in_whileStatement7940); 
					stream_Newline.Add(Newline14);



				// AST REWRITE
				// elements:          programStmt, expression, EndWhile, While
				// token labels:      
				// rule labels:       retval
				// token list labels: 
				// rule list labels:  
				// wildcard labels: 
		    	retval.Tree = root_0;var stream_whileNewline = new RewriteRuleTokenStream(adaptor, "token whileNewline", Newline11);var stream_endWhileNewline = new RewriteRuleTokenStream(adaptor, "token endWhileNewline", Newline14);var stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);
				// The two newline tokens are wrapped in their own single-token streams so each
				// lands in a fixed position; the shared Newline stream is not read by this
				// rewrite.
				root_0 = (object)adaptor.Nil();

				{
					// AST REWRITE
					// elements:          expression, While, endWhileNewline, programStmt, EndWhile, whileNewline
					// token labels:      
					// rule labels:       
					// token list labels: 
					// rule list labels:  
					// wildcard labels: 
					{ var root_1 = (object)adaptor.Nil();
					// BecomeRoot turns the While token node into the root of the loop subtree.
					root_1 = (object)adaptor.BecomeRoot(stream_While.NextNode(), root_1);

					adaptor.AddChild(root_1, stream_expression.NextTree());
					adaptor.AddChild(root_1, stream_whileNewline.NextNode());
					// With an empty body HasNext is false at once and the loop adds no children.
					while (stream_programStmt.HasNext)
					{
					    adaptor.AddChild(root_1, stream_programStmt.NextTree());

					}
					// Reset rewinds the stream after it has been drained.
					stream_programStmt.Reset();
					{ var root_2 = (object)adaptor.Nil();
					// The EndWhile token becomes the root of a nested subtree whose only child is
					// the closing newline.
					root_2 = (object)adaptor.BecomeRoot(stream_EndWhile.NextNode(), root_2);

					adaptor.AddChild(root_2, stream_endWhileNewline.NextNode());

					adaptor.AddChild(root_1, root_2);
					}

					// The finished loop subtree is attached under the nil root; post-processing
					// below removes that nil wrapper when it holds a single child.
					adaptor.AddChild(root_0, root_1);
					}

				}


				retval.Tree = root_0;
				// LT(-1) is the last token consumed, so Start and Stop bracket exactly the tokens
				// of the loop.
				retval.Stop = input.LT(-1);


				retval.Tree = (object)adaptor.RulePostProcessing(root_0);
				adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

				}

			}

			catch (RecognitionException re) 
			{
				// ReportError records the problem, Recover skips input to a resynchronisation
				// point, and the error node spans from the rule's first token to the last one
				// consumed, so callers still receive a tree object.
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
		/// Matches Halt followed by Newline and returns a Halt node with the newline as its only
		/// child.
		/// </summary>
		[GrammarRule("haltStatement")]
	    public AstParserRuleReturnScope<object, IToken> haltStatement() 
	    {
			// $ANTLR start "haltStatement" src/KrlParser.g:3260:1: haltStatement : Halt Newline -> ^( Halt Newline ) ;
			AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
			retval.Start = input.LT(1);

			object root_0 = default(object);
			IToken Halt49 = default(IToken);
			IToken Newline50 = default(IToken);

			object Halt49_tree = default(object);
			object Newline50_tree = default(object);
			var stream_Halt = new RewriteRuleTokenStream(adaptor, "token Halt");
			var stream_Newline = new RewriteRuleTokenStream(adaptor, "token Newline");
			try 
			{
				// src/KrlParser.g:3261:2: ( Halt Newline -> ^( Halt Newline ) )
				// src/KrlParser.g:3261:4: Halt Newline
				{
					// The two tokens must appear in this order.
					Halt49=(IToken)Match(input,Halt,Follow._Halt_in_haltStatement7979); 
					stream_Halt.Add(Halt49);

					Newline50=(IToken)Match(input,Newline,Follow._Newline_in_haltStatement7981); 
					stream_Newline.Add(Newline50);



				// AST REWRITE
				// elements:          Halt, Newline
				// token labels:      
				// rule labels:       retval
				// token list labels: 
				// rule list labels:  
				// wildcard labels: 
		    	retval.Tree = root_0;var stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);
				root_0 = (object)adaptor.Nil();

				{
					// AST REWRITE
					// elements:          Halt, Newline
					// token labels:      
					// rule labels:       
					// token list labels: 
					// rule list labels:  
					// wildcard labels: 
					{ var root_1 = (object)adaptor.Nil();
					// The Halt token node becomes the root.
					root_1 = (object)adaptor.BecomeRoot(stream_Halt.NextNode(), root_1);

					// The newline node is the single child.
					adaptor.AddChild(root_1, stream_Newline.NextNode());

					adaptor.AddChild(root_0, root_1);
					}

				}


				retval.Tree = root_0;
				// Stop is the newline just consumed.
				retval.Stop = input.LT(-1);


				retval.Tree = (object)adaptor.RulePostProcessing(root_0);
				adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

				}

			}

			catch (RecognitionException re) 
			{
				ReportError(re);
				Recover(input,re);
	// On failure the error node covers whatever tokens were consumed before the error.
	retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
			}
			finally 
			{
			}
			return retval;
		}

		// $ANTLR start "geometricExpression"
		// src/KrlParser.g:4666:1: geometricExpression : geometricOperand ( Colon geometricExpression )? -> ^( GeometricExpression geometricOperand ( geometricExpression )? ) ;
		[GrammarRule("geometricExpression")]
	    public AstParserRuleReturnScope<object, IToken> geometricExpression() 
	    {
			// Parses one operand and, if a colon follows, a further geometric expression. The
			// grammar is right-recursive, so a:b:c yields GeometricExpression(op a,
			// GeometricExpression(op b, GeometricExpression(op c))), with each level holding one
			// operand.
			AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
			retval.Start = input.LT(1);

			object root_0 = default(object);
			IToken Colon26 = default(IToken);
			AstParserRuleReturnScope<object, IToken> geometricOperand25 = default(AstParserRuleReturnScope<object, IToken>);
			AstParserRuleReturnScope<object, IToken> geometricExpression27 = default(AstParserRuleReturnScope<object, IToken>);

			object Colon26_tree = default(object);
			var stream_Colon = new RewriteRuleTokenStream(adaptor, "token Colon");
			var stream_geometricExpression = new RewriteRuleSubtreeStream(adaptor, "rule geometricExpression");
			var stream_geometricOperand = new RewriteRuleSubtreeStream(adaptor, "rule geometricOperand");
			try 
			{
				// src/KrlParser.g:4667:2: ( geometricOperand ( Colon geometricExpression )? -> ^( GeometricExpression geometricOperand ( geometricExpression )? ) )
				// src/KrlParser.g:4667:4: geometricOperand ( Colon geometricExpression )?
				{
					PushFollow(Follow._geometricOperand_in_geometricExpression8014);
					// The first operand is required; any failure to parse it comes from
					// `geometricOperand`.
					geometricOperand25 = geometricOperand();

					PopFollow();

					stream_geometricOperand.Add(geometricOperand25.Tree);
					// src/KrlParser.g:4667:21: ( Colon geometricExpression )?
					int alt36 = 2;
					try {
					try {
					int LA36_0 = input.LA(1);

						if ( (LA36_0 == Colon) )
						{
							alt36 = 1;
						}
					} finally { }
					switch (alt36) 
					{
					case 1:
						// src/KrlParser.g:4667:22: Colon geometricExpression
						{
							Colon26=(IToken)Match(input,Colon,Follow._Colon_in_geometricExpression8017); 
							stream_Colon.Add(Colon26);

							PushFollow(Follow._geometricExpression_in_geometricExpression8019);
							// The recursive call parses everything after the colon, so the nesting
							// depth grows by one per colon.
							geometricExpression27 = geometricExpression();

							PopFollow();

							stream_geometricExpression.Add(geometricExpression27.Tree);

						}
						break;

					}
					} finally { }



				// AST REWRITE
				// elements:          geometricExpression, geometricOperand
				// token labels:      
				// rule labels:       retval
				// token list labels: 
				// rule list labels:  
				// wildcard labels: 
		    	retval.Tree = root_0;var stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);
				root_0 = (object)adaptor.Nil();

				{
					// AST REWRITE
					// elements:          geometricOperand, geometricExpression
					// token labels:      
					// rule labels:       
					// token list labels: 
					// rule list labels:  
					// wildcard labels: 
					{ var root_1 = (object)adaptor.Nil();
					// The root is a new node of the GeometricExpression type made by
					// `adaptor.Create`, not a token taken from the input.
					root_1 = (object)adaptor.BecomeRoot(adaptor.Create(GeometricExpression, "GeometricExpression"), root_1);

					adaptor.AddChild(root_1, stream_geometricOperand.NextTree());
					// src/KrlParser.g:4668:42: ( geometricExpression )?
					if ( stream_geometricExpression.HasNext )
					{
					    adaptor.AddChild(root_1, stream_geometricExpression.NextTree());

					}
					// Reset rewinds the optional stream after it has been read.
					stream_geometricExpression.Reset();

					adaptor.AddChild(root_0, root_1);
					}

				}


				retval.Tree = root_0;
				// Stop is the last token of the innermost operand, so nested expressions share the
				// same end token.
				retval.Stop = input.LT(-1);


				retval.Tree = (object)adaptor.RulePostProcessing(root_0);
				adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

				}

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
		// $ANTLR end "geometricExpression"

		// $ANTLR start "geometricOperand"
		// src/KrlParser.g:4670:1: geometricOperand : ( idReferenceWithPath -> ^( ExpressionGeometricSimpleId idReferenceWithPath ) | aggregate -> ^( ExpressionGeometricSimpleAggregate aggregate ) | callStmtWithoutComment -> ^( ExpressionGeometricSimpleCall callStmtWithoutComment ) );
		[GrammarRule("geometricOperand")]
	    public AstParserRuleReturnScope<object, IToken> geometricOperand() 
	    {
			// Chooses among a path reference, an aggregate, or a call, and wraps the result in a
			// node whose type names the choice. The choice needs at most two tokens of lookahead,
			// which is only needed for Id.
			AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
			retval.Start = input.LT(1);

			object root_0 = default(object);
			AstParserRuleReturnScope<object, IToken> idReferenceWithPath28 = default(AstParserRuleReturnScope<object, IToken>);
			AstParserRuleReturnScope<object, IToken> aggregate29 = default(AstParserRuleReturnScope<object, IToken>);
			AstParserRuleReturnScope<object, IToken> callStmtWithoutComment30 = default(AstParserRuleReturnScope<object, IToken>);

			var stream_callStmtWithoutComment = new RewriteRuleSubtreeStream(adaptor, "rule callStmtWithoutComment");
			var stream_idReferenceWithPath = new RewriteRuleSubtreeStream(adaptor, "rule idReferenceWithPath");
			var stream_aggregate = new RewriteRuleSubtreeStream(adaptor, "rule aggregate");
			try 
			{
				// src/KrlParser.g:4671:2: ( idReferenceWithPath | aggregate | callStmtWithoutComment -> ^( ExpressionGeometricSimpleCall callStmtWithoutComment ) )
				int alt37 = 3;
				try {
				int LA37_0 = input.LA(1);

				// An identifier can start either a call or a reference, so the second token
				// decides.
				if ( (LA37_0 == Id) )
				{
					int LA37_1 = input.LA(2);

					// Id followed by BracketLeft is taken as a call, for example a name directly
					// followed by an opening parenthesis.
					if ( (LA37_1 == BracketLeft) )
					{
						alt37 = 3;
					}
					else if ( (LA37_1 == BracketSquareLeft || (LA37_1 >= CApx && LA37_1 <= CVel) || (LA37_1 >= Colon && LA37_1 <= Comma) || LA37_1 == Id || LA37_1 == Newline || LA37_1 == 193 || LA37_1 == Period) )
					{
						// Id followed by one of these tokens, such as Period, BracketSquareLeft,
						// Colon, Comma or Newline, is taken as a reference path.
						alt37 = 1;
					}
					else 
					{
						// Any other token after an Id is rejected; the exception is caught below
						// and becomes an error node.
						NoViableAltException nvae_d37s1 =
							new NoViableAltException("", 104, 1, input);

						throw nvae_d37s1;
					}
				}
				else if ( (LA37_0 == BracketCurlyLeft) )
				{
					// A BracketCurlyLeft token always starts an aggregate.
					alt37 = 2;
				}
				else 
				{
					// A token that is neither Id nor BracketCurlyLeft cannot start an operand.
					NoViableAltException nvae_d37s0 =
						new NoViableAltException("", 104, 0, input);

					throw nvae_d37s0;
				}
			} finally { }
				switch (alt37) 
				{
				case 1 :
					// src/KrlParser.g:4671:4: idReferenceWithPath
					{
						PushFollow(Follow._idReferenceWithPath_in_geometricOperand8051);
						// The reference subtree is wrapped under an ExpressionGeometricSimpleId
						// node.
						idReferenceWithPath28 = idReferenceWithPath();

						PopFollow();

						stream_idReferenceWithPath.Add(idReferenceWithPath28.Tree);


					// AST REWRITE
					// elements:          idReferenceWithPath
					// token labels:      
					// rule labels:       retval
					// token list labels: 
					// rule list labels:  
					// wildcard labels: 
			    	retval.Tree = root_0;var stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);
					root_0 = (object)adaptor.Nil();

					{
						// AST REWRITE
						// elements:          idReferenceWithPath
						// token labels:      
						// rule labels:       
						// token list labels: 
						// rule list labels:  
						// wildcard labels: 
						{ var root_1 = (object)adaptor.Nil();
						// The wrapper node is created as a new node of the
						// ExpressionGeometricSimpleId type, not taken from the input.
						root_1 = (object)adaptor.BecomeRoot(adaptor.Create(ExpressionGeometricSimpleId, "ExpressionGeometricSimpleId"), root_1);

						adaptor.AddChild(root_1, stream_idReferenceWithPath.NextTree());

						adaptor.AddChild(root_0, root_1);
						}

					}


					retval.Tree = root_0;

					}
					break;
				case 2 :
					// src/KrlParser.g:4672:4: aggregate
					{
						PushFollow(Follow._aggregate_in_geometricOperand8073);
						// The aggregate subtree is wrapped under an
						// ExpressionGeometricSimpleAggregate node.
						aggregate29 = aggregate();

						PopFollow();

						stream_aggregate.Add(aggregate29.Tree);


					// AST REWRITE
					// elements:          aggregate
					// token labels:      
					// rule labels:       retval
					// token list labels: 
					// rule list labels:  
					// wildcard labels: 
			    	retval.Tree = root_0;var stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);
					root_0 = (object)adaptor.Nil();

					{
						// AST REWRITE
						// elements:          aggregate
						// token labels:      
						// rule labels:       
						// token list labels: 
						// rule list labels:  
						// wildcard labels: 
						{ var root_1 = (object)adaptor.Nil();
						root_1 = (object)adaptor.BecomeRoot(adaptor.Create(ExpressionGeometricSimpleAggregate, "ExpressionGeometricSimpleAggregate"), root_1);

						adaptor.AddChild(root_1, stream_aggregate.NextTree());

						adaptor.AddChild(root_0, root_1);
						}

					}


					retval.Tree = root_0;

					}
					break;
				case 3 :
					// src/KrlParser.g:4673:4: callStmtWithoutComment
					{
						PushFollow(Follow._callStmtWithoutComment_in_geometricOperand8104);
						// The call subtree is wrapped under an ExpressionGeometricSimpleCall node.
						callStmtWithoutComment30 = callStmtWithoutComment();

						PopFollow();

						stream_callStmtWithoutComment.Add(callStmtWithoutComment30.Tree);


					// AST REWRITE
					// elements:          callStmtWithoutComment
					// token labels:      
					// rule labels:       retval
					// token list labels: 
					// rule list labels:  
					// wildcard labels: 
			    	retval.Tree = root_0;var stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);
					root_0 = (object)adaptor.Nil();

					{
						// AST REWRITE
						// elements:          callStmtWithoutComment
						// token labels:      
						// rule labels:       
						// token list labels: 
						// rule list labels:  
						// wildcard labels: 
						{ var root_1 = (object)adaptor.Nil();
						root_1 = (object)adaptor.BecomeRoot(adaptor.Create(ExpressionGeometricSimpleCall, "ExpressionGeometricSimpleCall"), root_1);

						adaptor.AddChild(root_1, stream_callStmtWithoutComment.NextTree());

						adaptor.AddChild(root_0, root_1);
						}

					}


					retval.Tree = root_0;

					}
					break;

				}
				// Each case has already stored its tree in retval.Tree, and Stop is set once after
				// the switch for all three cases.
				retval.Stop = input.LT(-1);


				retval.Tree = (object)adaptor.RulePostProcessing(root_0);
				adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

			}

			catch (RecognitionException re) 
			{
				// The NoViableAltException thrown above is a RecognitionException, so it is
				// handled here like any other mismatch, and the method returns an error node.
				ReportError(re);
				Recover(input,re);
	retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
			}
			finally 
			{
			}
			return retval;
		}
		// $ANTLR end "geometricOperand"
	}

} // namespace 
