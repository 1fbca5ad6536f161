/*
 * Parses three statement forms from a token stream into ANTLR abstract syntax trees: interrupt
 * statements, interrupt declarations and triggers. Each rule method matches its tokens in a fixed
 * order and calls shared sub-rules such as addition, expression and newline for the nested parts.
 * Every matched token or subtree is parked in a rewrite stream. Once the input is matched, those
 * streams are drained into a new tree whose root is a keyword token or an imaginary InterruptDecl
 * node, so keywords like When, Do and Equal are left out of the result. On a recognition error a
 * method reports it, resynchronises and hands back an error node in its return scope instead of
 * throwing.
 */
namespace BelneVel.Krl2.SyntaxTree
{
	using Antlr.Runtime;
	using IList 		= System.Collections.IList;
	using ArrayList 	= System.Collections.ArrayList;

	using IDictionary	= System.Collections.IDictionary;
	using Hashtable 	= System.Collections.Hashtable;

	using Antlr.Runtime.Tree;

	public partial class KrlTreeParser : Parser
	{
		#region src/Krl/SyntaxTree/KrlTree.g:398:5: interruptStmt
		// $ANTLR start interruptStmt
		// src/Krl/SyntaxTree/KrlTree.g:398:19: private interruptStmt
		[GrammarRule("interruptStmt")]
		private AstParserRuleReturnScope<object, IToken> interruptStmt()
		{
			// Parses Interrupt Id, an optional addition and a newline, and rewrites them into a
			// tree rooted at the Interrupt token with children Id, the addition if present, and
			// newline. Start records the first lookahead token so the final token span, and any
			// error node, covers the whole statement.
			AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
			retval.Start = input.LT(1);

			// root_0 stays null until the rewrite step builds the result; the error path does not
			// read it.
			object root_0 = null;

			IToken Interrupt48 = null;
			IToken Id49 = null;
			AstParserRuleReturnScope<object, IToken> addition50 = default(AstParserRuleReturnScope<object, IToken>);
			AstParserRuleReturnScope<object, IToken> newline51 = default(AstParserRuleReturnScope<object, IToken>);

			// Each stream collects one kind of matched element; the rewrite below pulls from them
			// in the order the output tree needs.
			RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor, "token Id");
			RewriteRuleTokenStream stream_Interrupt = new RewriteRuleTokenStream(adaptor, "token Interrupt");
			RewriteRuleSubtreeStream stream_newline = new RewriteRuleSubtreeStream(adaptor, "rule newline");
			RewriteRuleSubtreeStream stream_addition = new RewriteRuleSubtreeStream(adaptor, "rule addition");
			try
			{
				// src/Krl/SyntaxTree/KrlTree.g:388:5: ( Interrupt Id ( addition )? newline -> ^( Interrupt Id ( addition )? newline ) )
				// src/Krl/SyntaxTree/KrlTree.g:389:4: Interrupt Id ( addition )? newline
				{
				// Match consumes the token when it has the expected type; a mismatch goes through
				// the runtime's recovery and, if that fails, ends in the catch block at the
				// bottom.
				Interrupt48=(IToken)Match(input,Interrupt,Follow._Interrupt_in_interruptStmt12485); 
				stream_Interrupt.Add(Interrupt48);

				Id49=(IToken)Match(input,Id,Follow._Id_in_interruptStmt12487); 
				stream_Id.Add(Id49);

				// src/Krl/SyntaxTree/KrlTree.g:389:17: ( addition )?
				int alt18 = 2;
				try
				{
					try
					{
						// One token of lookahead decides the optional addition: if the next token
						// type is in this set, an addition is parsed; otherwise it is skipped and
						// parsing goes straight to newline. Two members of the set are compared as
						// literal token-type numbers. For example, when the next token already
						// begins the newline, alt18 stays 2 and the Interrupt node gets only Id
						// and newline.
						int LA18_0 = input.LA(1);
						if ( (LA18_0 == 35 || LA18_0 == NrSign || LA18_0 == BracketCurlyLeft || LA18_0 == Not || LA18_0 == Minus || LA18_0 == Plus || LA18_0 == Id || (LA18_0 >= LiteralBin && LA18_0 <= LiteralString) || LA18_0 == 49) )
						{
							alt18 = 1;
						}
					}
					finally
					{
					}
					if ( (alt18 == 1) )
					{
						// src/Krl/SyntaxTree/KrlTree.g:0:0: addition
						{
						// PushFollow and PopFollow bracket every sub-rule call so the follow-set
						// stack tracks nesting depth; the runtime's error recovery reads that
						// stack.
						PushFollow(Follow._addition_in_interruptStmt12489);
						addition50 = addition();
						PopFollow();
						stream_addition.Add(addition50.Tree);
					}
					}
				}
				finally
				{
				}

				PushFollow(Follow._newline_in_interruptStmt12492);
				newline51 = newline();
				PopFollow();

				stream_newline.Add(newline51.Tree);
				// AST REWRITE
				// elements:          Interrupt, Id, addition, newline
				// rule labels:       retval
				retval.Tree = root_0;
				RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

				// The rewrite starts from a fresh nil node, and the real root is attached with
				// BecomeRoot so that the children added next hang under it.
				root_0 = (object)adaptor.Nil();
				// 390:7: -> ^( Interrupt Id ( addition )? newline )
				{
					// src/Krl/SyntaxTree/KrlTree.g:391:8: ^( Interrupt Id ( addition )? newline )
					{
					object root_1 = (object)adaptor.Nil();
					// The Interrupt token matched above becomes the parent; Id, the optional
					// addition and newline are added beneath it in that order.
					root_1 = (object)adaptor.BecomeRoot(stream_Interrupt.NextNode(), root_1);

					adaptor.AddChild(root_1, stream_Id.NextNode());
					// src/Krl/SyntaxTree/KrlTree.g:391:23: ( addition )?
					if ( stream_addition.HasNext )
					{
						adaptor.AddChild(root_1, stream_addition.NextTree());
					}
					// Reset rewinds the addition stream's cursor once the optional element has
					// been emitted or skipped.
					stream_addition.Reset();
					adaptor.AddChild(root_1, stream_newline.NextTree());

					adaptor.AddChild(root_0, root_1);
					}

				}

				}

				// Stop is the last consumed token, LT(-1), so SetTokenBoundaries records the span
				// from Start through Stop.
				retval.Tree = root_0;
				retval.Stop = input.LT(-1);

				// RulePostProcessing collapses the nil wrapper, so the returned tree is the
				// Interrupt subtree itself when that subtree is the only child.
				retval.Tree = (object)adaptor.RulePostProcessing(root_0);
				adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

			}
			catch (RecognitionException re)
			{
				// Reports the error, lets Recover skip tokens to resynchronise, then replaces the
				// tree with an error node spanning from Start to the last consumed token, so the
				// caller still receives a tree.
				ReportError(re);
				Recover(input,re);
				retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
			}
			finally
			{
			}
			return retval;
		}
		#endregion

		#region src/Krl/SyntaxTree/KrlTree.g:409:5: interruptDecl
		// $ANTLR start interruptDecl
		// src/Krl/SyntaxTree/KrlTree.g:409:19: public interruptDecl
		[GrammarRule("interruptDecl")]
		public AstParserRuleReturnScope<object, IToken> interruptDecl()
		{
			// Parses an optional Global, then Interrupt Decl addition When expression Do
			// callStmtWithoutComment newline. The output root is an imaginary InterruptDecl node,
			// so the Interrupt, Decl, When and Do tokens are matched but not carried into the
			// tree.
			AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
			retval.Start = input.LT(1);

			object root_0 = null;

			IToken Global52 = null;
			IToken Interrupt53 = null;
			IToken Decl54 = null;
			IToken When56 = null;
			IToken Do58 = null;
			AstParserRuleReturnScope<object, IToken> addition55 = default(AstParserRuleReturnScope<object, IToken>);
			AstParserRuleReturnScope<object, IToken> expression57 = default(AstParserRuleReturnScope<object, IToken>);
			AstParserRuleReturnScope<object, IToken> callStmtWithoutComment59 = default(AstParserRuleReturnScope<object, IToken>);
			AstParserRuleReturnScope<object, IToken> newline60 = default(AstParserRuleReturnScope<object, IToken>);

			RewriteRuleTokenStream stream_When = new RewriteRuleTokenStream(adaptor, "token When");
			RewriteRuleTokenStream stream_Decl = new RewriteRuleTokenStream(adaptor, "token Decl");
			RewriteRuleTokenStream stream_Do = new RewriteRuleTokenStream(adaptor, "token Do");
			RewriteRuleTokenStream stream_Global = new RewriteRuleTokenStream(adaptor, "token Global");
			RewriteRuleTokenStream stream_Interrupt = new RewriteRuleTokenStream(adaptor, "token Interrupt");
			RewriteRuleSubtreeStream stream_newline = new RewriteRuleSubtreeStream(adaptor, "rule newline");
			RewriteRuleSubtreeStream stream_expression = new RewriteRuleSubtreeStream(adaptor, "rule expression");
			RewriteRuleSubtreeStream stream_callStmtWithoutComment = new RewriteRuleSubtreeStream(adaptor, "rule callStmtWithoutComment");
			RewriteRuleSubtreeStream stream_addition = new RewriteRuleSubtreeStream(adaptor, "rule addition");
			try
			{
				// src/Krl/SyntaxTree/KrlTree.g:399:5: ( ( Global )? Interrupt Decl addition When expression Do callStmtWithoutComment newline -> ^( InterruptDecl ( Global )? addition expression callStmtWithoutComment newline ) )
				// src/Krl/SyntaxTree/KrlTree.g:400:4: ( Global )? Interrupt Decl addition When expression Do callStmtWithoutComment newline
				{
				// src/Krl/SyntaxTree/KrlTree.g:400:4: ( Global )?
				int alt19 = 2;
				try
				{
					try
					{
						// Global is chosen only when it is the very next token; anything else
						// falls through to the required Interrupt match.
						int LA19_0 = input.LA(1);

						if ( (LA19_0 == Global) )
						{
							alt19 = 1;
						}
					}
					finally
					{
					}
					switch (alt19) 
					{
					    case 1 :
					    	// src/Krl/SyntaxTree/KrlTree.g:0:0: Global
					        {
					        Global52=(IToken)Match(input,Global,Follow._Global_in_interruptDecl12518); 
					        stream_Global.Add(Global52);

					        }
					        break;

					}
				}
				finally
				{
				}

				// Interrupt and Decl are required in this order after the optional Global.
				Interrupt53=(IToken)Match(input,Interrupt,Follow._Interrupt_in_interruptDecl12521); 
				stream_Interrupt.Add(Interrupt53);

				Decl54=(IToken)Match(input,Decl,Follow._Decl_in_interruptDecl12523); 
				stream_Decl.Add(Decl54);

				PushFollow(Follow._addition_in_interruptDecl12525);
				addition55 = addition();
				PopFollow();
				stream_addition.Add(addition55.Tree);
				When56=(IToken)Match(input,When,Follow._When_in_interruptDecl12527); 
				stream_When.Add(When56);

				// The condition between When and Do goes to stream_expression. Child positions
				// shift with Global: without it the addition is child 0 and the expression child
				// 1; with it they are children 1 and 2.
				PushFollow(Follow._expression_in_interruptDecl12529);
				expression57 = expression();
				PopFollow();
				stream_expression.Add(expression57.Tree);
				Do58=(IToken)Match(input,Do,Follow._Do_in_interruptDecl12531); 
				stream_Do.Add(Do58);

				// The call after Do is parsed by callStmtWithoutComment and becomes the fourth
				// child, or the fifth with Global.
				PushFollow(Follow._callStmtWithoutComment_in_interruptDecl12533);
				callStmtWithoutComment59 = callStmtWithoutComment();
				PopFollow();
				stream_callStmtWithoutComment.Add(callStmtWithoutComment59.Tree);
				PushFollow(Follow._newline_in_interruptDecl12535);
				newline60 = newline();
				PopFollow();

				stream_newline.Add(newline60.Tree);
				// AST REWRITE
				// elements:          callStmtWithoutComment, addition, newline, Global, expression
				// rule labels:       retval
				retval.Tree = root_0;
				RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

				root_0 = (object)adaptor.Nil();
				// 401:6: -> ^( InterruptDecl ( Global )? addition expression callStmtWithoutComment newline )
				{
					// src/Krl/SyntaxTree/KrlTree.g:402:6: ^( InterruptDecl ( Global )? addition expression callStmtWithoutComment newline )
					{
					object root_1 = (object)adaptor.Nil();
					// Create makes a new node of type InterruptDecl with that text instead of
					// reusing an input token, which is why the keyword tokens never appear in the
					// result.
					root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(InterruptDecl, "InterruptDecl"), root_1);

					// src/Krl/SyntaxTree/KrlTree.g:402:22: ( Global )?
					if ( stream_Global.HasNext )
					{
						adaptor.AddChild(root_1, stream_Global.NextNode());
					}
					// Rewinds the Global stream once the optional token has been emitted or
					// skipped.
					stream_Global.Reset();
					// Each of these four streams received exactly one element during matching, so
					// each NextTree call yields that element once.
					adaptor.AddChild(root_1, stream_addition.NextTree());
					adaptor.AddChild(root_1, stream_expression.NextTree());
					adaptor.AddChild(root_1, stream_callStmtWithoutComment.NextTree());
					adaptor.AddChild(root_1, stream_newline.NextTree());

					adaptor.AddChild(root_0, root_1);
					}

				}

				}

				retval.Tree = root_0;
				retval.Stop = input.LT(-1);

				retval.Tree = (object)adaptor.RulePostProcessing(root_0);
				adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

			}
			catch (RecognitionException re)
			{
				// Same error path as in interruptStmt: report, resynchronise, and return an error
				// node covering the consumed tokens.
				ReportError(re);
				Recover(input,re);
				retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
			}
			finally
			{
			}
			return retval;
		}
		#endregion

		#region src/Krl/SyntaxTree/KrlTree.g:428:5: trigger
		// $ANTLR start trigger
		// src/Krl/SyntaxTree/KrlTree.g:428:14: public trigger
		[GrammarRule("trigger")]
		public AstParserRuleReturnScope<object, IToken> trigger()
		{
			// Parses Trigger When Id Equal addition, an optional OnStart, Delay Equal addition Do
			// triggerAction, an optional Exec block, then newline. The two additions are told
			// apart by the labels pathExpr and delayExpr in the rewrite. The output is a
			// Trigger-rooted tree with a nested Delay subtree and, when present, a nested Exec
			// subtree.
			AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
			retval.Start = input.LT(1);

			object root_0 = null;

			IToken Trigger61 = null;
			IToken When62 = null;
			IToken Id63 = null;
			IToken Equal64 = null;
			IToken OnStart66 = null;
			IToken Delay67 = null;
			IToken Equal68 = null;
			IToken Do70 = null;
			IToken Exec71 = null;
			IToken BracketCurlyLeft72 = null;
			IToken BracketCurlyRight74 = null;
			IToken Id75 = null;
			IToken LiteralBool76 = null;
			// list_paras collects the trees of the repeated execAggregate entries in input order;
			// it stays null when no entry follows the first component.
			System.Collections.Generic.List<object> list_paras=null;
			AstParserRuleReturnScope<object, IToken> addition65 = default(AstParserRuleReturnScope<object, IToken>);
			AstParserRuleReturnScope<object, IToken> addition69 = default(AstParserRuleReturnScope<object, IToken>);
			AstParserRuleReturnScope<object, IToken> triggerAction73 = default(AstParserRuleReturnScope<object, IToken>);
			AstParserRuleReturnScope<object, IToken> aggregateComponent77 = default(AstParserRuleReturnScope<object, IToken>);
			AstParserRuleReturnScope<object, IToken> execAggregate78 = default(AstParserRuleReturnScope<object, IToken>);
			AstParserRuleReturnScope<object, IToken> newline79 = default(AstParserRuleReturnScope<object, IToken>);

			RewriteRuleTokenStream stream_Exec = new RewriteRuleTokenStream(adaptor, "token Exec");
			RewriteRuleTokenStream stream_LiteralBool = new RewriteRuleTokenStream(adaptor, "token LiteralBool");
			RewriteRuleTokenStream stream_Trigger = new RewriteRuleTokenStream(adaptor, "token Trigger");
			RewriteRuleTokenStream stream_When = new RewriteRuleTokenStream(adaptor, "token When");
			RewriteRuleTokenStream stream_BracketCurlyLeft = new RewriteRuleTokenStream(adaptor, "token BracketCurlyLeft");
			RewriteRuleTokenStream stream_Equal = new RewriteRuleTokenStream(adaptor, "token Equal");
			RewriteRuleTokenStream stream_OnStart = new RewriteRuleTokenStream(adaptor, "token OnStart");
			RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor, "token Id");
			RewriteRuleTokenStream stream_Do = new RewriteRuleTokenStream(adaptor, "token Do");
			RewriteRuleTokenStream stream_Delay = new RewriteRuleTokenStream(adaptor, "token Delay");
			RewriteRuleTokenStream stream_BracketCurlyRight = new RewriteRuleTokenStream(adaptor, "token BracketCurlyRight");
			RewriteRuleSubtreeStream stream_triggerAction = new RewriteRuleSubtreeStream(adaptor, "rule triggerAction");
			RewriteRuleSubtreeStream stream_newline = new RewriteRuleSubtreeStream(adaptor, "rule newline");
			RewriteRuleSubtreeStream stream_execAggregate = new RewriteRuleSubtreeStream(adaptor, "rule execAggregate");
			RewriteRuleSubtreeStream stream_aggregateComponent = new RewriteRuleSubtreeStream(adaptor, "rule aggregateComponent");
			RewriteRuleSubtreeStream stream_addition = new RewriteRuleSubtreeStream(adaptor, "rule addition");
			try
			{
				// src/Krl/SyntaxTree/KrlTree.g:429:5: ( Trigger When Id Equal addition ( OnStart )? Delay Equal addition Do triggerAction ( Exec ( BracketCurlyLeft aggregateComponent ( execAggregate )* BracketCurlyRight | Id | LiteralBool ) )? newline -> ^( Trigger ( Id $pathExpr )? ( OnStart )? ^( Delay $delayExpr ) triggerAction ( ^( Exec ( $first )? ( $paras )* ( $execId )? ( LiteralBool )? ) )? newline ) )
				// src/Krl/SyntaxTree/KrlTree.g:430:4: Trigger When Id Equal addition ( OnStart )? Delay Equal addition Do triggerAction ( Exec ( BracketCurlyLeft aggregateComponent ( execAggregate )* BracketCurlyRight | Id | LiteralBool ) )? newline
				{
				Trigger61=(IToken)Match(input,Trigger,Follow._Trigger_in_trigger12583); 
				stream_Trigger.Add(Trigger61);

				When62=(IToken)Match(input,When,Follow._When_in_trigger12585); 
				stream_When.Add(When62);

				// This Id is paired with the path expression in the output. A later Id in the Exec
				// branch also goes into stream_Id, but the rewrite reads only the first element
				// there.
				Id63=(IToken)Match(input,Id,Follow._Id_in_trigger12587); 
				stream_Id.Add(Id63);

				Equal64=(IToken)Match(input,Equal,Follow._Equal_in_trigger12589); 
				stream_Equal.Add(Equal64);

				// This first addition is bound to the label pathExpr in the rewrite.
				PushFollow(Follow._addition_in_trigger12593);
				addition65 = addition();
				PopFollow();
				stream_addition.Add(addition65.Tree);
				// src/Krl/SyntaxTree/KrlTree.g:430:34: ( OnStart )?
				int alt22 = 2;
				try
				{
					try
					{
						int LA22_0 = input.LA(1);

						// OnStart is taken only when it is the next token; otherwise parsing
						// continues at the required Delay.
						if ( (LA22_0 == OnStart) )
						{
							alt22 = 1;
						}
					}
					finally
					{
					}
					switch (alt22) 
					{
					    case 1 :
					    	// src/Krl/SyntaxTree/KrlTree.g:0:0: OnStart
					        {
					        OnStart66=(IToken)Match(input,OnStart,Follow._OnStart_in_trigger12595); 
					        stream_OnStart.Add(OnStart66);

					        }
					        break;

					}
				}
				finally
				{
				}

				Delay67=(IToken)Match(input,Delay,Follow._Delay_in_trigger12598); 
				stream_Delay.Add(Delay67);

				Equal68=(IToken)Match(input,Equal,Follow._Equal_in_trigger12600); 
				stream_Equal.Add(Equal68);

				// This second addition is bound to the label delayExpr and placed under the Delay
				// node.
				PushFollow(Follow._addition_in_trigger12604);
				addition69 = addition();
				PopFollow();
				stream_addition.Add(addition69.Tree);
				Do70=(IToken)Match(input,Do,Follow._Do_in_trigger12606); 
				stream_Do.Add(Do70);

				PushFollow(Follow._triggerAction_in_trigger12608);
				triggerAction73 = triggerAction();
				PopFollow();
				stream_triggerAction.Add(triggerAction73.Tree);
				// src/Krl/SyntaxTree/KrlTree.g:431:5: ( Exec ( BracketCurlyLeft aggregateComponent ( execAggregate )* BracketCurlyRight | Id | LiteralBool ) )?
				int alt26 = 2;
				try
				{
					try
					{
						int LA26_0 = input.LA(1);

						// The Exec block is optional and entered only when Exec is the next token.
						if ( (LA26_0 == Exec) )
						{
							alt26 = 1;
						}
					}
					finally
					{
					}
					switch (alt26) 
					{
					    case 1 :
					    	// src/Krl/SyntaxTree/KrlTree.g:432:6: Exec ( BracketCurlyLeft aggregateComponent ( execAggregate )* BracketCurlyRight | Id | LiteralBool )
					        {
					        Exec71=(IToken)Match(input,Exec,Follow._Exec_in_trigger12611); 
					        stream_Exec.Add(Exec71);

					        // src/Krl/SyntaxTree/KrlTree.g:433:7: ( BracketCurlyLeft aggregateComponent ( execAggregate )* BracketCurlyRight | Id | LiteralBool )
					        int alt25 = 3;
					        try
					        {
					        	// After Exec, one lookahead token picks among three forms. Any
					        	// token other than BracketCurlyLeft, Id or LiteralBool throws
					        	// NoViableAltException, which the outer catch turns into an error
					        	// node for the whole trigger.
					        	switch (input.LA(1)) 
					        	{
					        	case BracketCurlyLeft:
					        		{
					        	    alt25 = 1;
					        	    }
					        	    break;
					        	case Id:
					        		{
					        	    alt25 = 2;
					        	    }
					        	    break;
					        	case LiteralBool:
					        		{
					        	    alt25 = 3;
					        	    }
					        	    break;
					        		default:
					        		    {
					        		        NoViableAltException nvae_d25s0 =
					        		            new NoViableAltException("", Program, 0, input);

					        		        throw nvae_d25s0;
					        	    }
					        	}

					        }
					        finally
					        {
					        }
					        switch (alt25) 
					        {
					            case 1 :
					            	// src/Krl/SyntaxTree/KrlTree.g:434:8: BracketCurlyLeft aggregateComponent ( execAggregate )* BracketCurlyRight
					                {
					                BracketCurlyLeft72=(IToken)Match(input,BracketCurlyLeft,Follow._BracketCurlyLeft_in_trigger12614); 
					                stream_BracketCurlyLeft.Add(BracketCurlyLeft72);

					                PushFollow(Follow._aggregateComponent_in_trigger12618);
					                aggregateComponent77 = aggregateComponent();
					                PopFollow();
					                stream_aggregateComponent.Add(aggregateComponent77.Tree);
					                // src/Krl/SyntaxTree/KrlTree.g:434:46: ( execAggregate )*
					                try
					                {
					                	// Repeats while the next token is Comma, parsing one
					                	// execAggregate per pass. For example, a brace list with
					                	// one component followed by two comma-led entries leaves
					                	// two trees in list_paras, and the Exec node later gets
					                	// three children.
					                	while (true)
					                	{
					                	    int alt23 = 2;
					                	    try
					                	    {
					                	    	int LA23_0 = input.LA(1);

					                	    	if ( (LA23_0 == Comma) )
					                	    	{
					                	    	    alt23 = 1;
					                	    	}
					                	    }
					                	    finally
					                	    {
					                	    }
					                	    if ( alt23 != 1 )
					                	    {
					                	        break;
					                	    }
					                	    // src/Krl/SyntaxTree/KrlTree.g:0:0: execAggregate
					                	    PushFollow(Follow._execAggregate_in_trigger12622);
					                	    execAggregate78 = execAggregate();
					                	    PopFollow();
					                	    stream_execAggregate.Add(execAggregate78.Tree);
					                	    // The list is created on the first entry only.
					                	    if ( list_paras == null ) list_paras = new System.Collections.Generic.List<object>();
					                	    list_paras.Add(execAggregate78.Tree);
					                	}
					                }
					                finally
					                {
					                }

					                // The closing brace must follow the last entry, or the match
					                // fails and the outer catch takes over.
					                BracketCurlyRight74=(IToken)Match(input,BracketCurlyRight,Follow._BracketCurlyRight_in_trigger12625); 
					                stream_BracketCurlyRight.Add(BracketCurlyRight74);


					                }
					                break;
					            case 2 :
					            	// src/Krl/SyntaxTree/KrlTree.g:435:10: Id
					                {
					                // This Id is the Exec target; it is read back through
					                // stream_execId rather than stream_Id.
					                Id75=(IToken)Match(input,Id,Follow._Id_in_trigger12629); 
					                stream_Id.Add(Id75);


					                }
					                break;
					            case 3 :
					            	// src/Krl/SyntaxTree/KrlTree.g:436:10: LiteralBool
					                {
					                LiteralBool76=(IToken)Match(input,LiteralBool,Follow._LiteralBool_in_trigger12631); 
					                stream_LiteralBool.Add(LiteralBool76);


					                }
					                break;

					        }


					        }
					        break;

					}
				}
				finally
				{
				}

				PushFollow(Follow._newline_in_trigger12636);
				newline79 = newline();
				PopFollow();

				stream_newline.Add(newline79.Tree);
				// AST REWRITE
				// elements:          execAggregate, LiteralBool, addition, newline, triggerAction, Trigger, Id
				// rule labels:       retval
				// rule list labels:  paras
				retval.Tree = root_0;
				// These label streams are seeded from the saved results. Id75 and
				// aggregateComponent77 are left unset unless their alternative was taken, so the
				// null checks pass null for parts that were not parsed.
				RewriteRuleTokenStream stream_execId = new RewriteRuleTokenStream(adaptor, "token execId", Id75);
				RewriteRuleSubtreeStream stream_pathExpr = new RewriteRuleSubtreeStream(adaptor, "rule pathExpr", addition65!=null ? addition65.Tree : null);
				RewriteRuleSubtreeStream stream_delayExpr = new RewriteRuleSubtreeStream(adaptor, "rule delayExpr", addition69!=null ? addition69.Tree : null);
				RewriteRuleSubtreeStream stream_first = new RewriteRuleSubtreeStream(adaptor, "rule first", aggregateComponent77!=null ? aggregateComponent77.Tree : null);
				RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);
				// $paras is drawn from list_paras, not from stream_execAggregate, so the entries
				// are emitted in the order they were parsed.
				RewriteRuleSubtreeStream stream_paras = new RewriteRuleSubtreeStream(adaptor, "token paras",list_paras);

				root_0 = (object)adaptor.Nil();
				// 445:5: -> ^( Trigger ( Id $pathExpr )? ( OnStart )? ^( Delay $delayExpr ) triggerAction ( ^( Exec ( $first )? ( $paras )* ( $execId )? ( LiteralBool )? ) )? newline )
				{
					// src/Krl/SyntaxTree/KrlTree.g:446:6: ^( Trigger ( Id $pathExpr )? ( OnStart )? ^( Delay $delayExpr ) triggerAction ( ^( Exec ( $first )? ( $paras )* ( $execId )? ( LiteralBool )? ) )? newline )
					{
					object root_1 = (object)adaptor.Nil();
					root_1 = (object)adaptor.BecomeRoot(stream_Trigger.NextNode(), root_1);

					// src/Krl/SyntaxTree/KrlTree.g:446:16: ( Id $pathExpr )?
					if ( stream_Id.HasNext || stream_pathExpr.HasNext )
					{
						adaptor.AddChild(root_1, stream_Id.NextNode());
						adaptor.AddChild(root_1, stream_pathExpr.NextTree());

					}
					// Both streams are rewound after the pair is emitted.
					stream_pathExpr.Reset();
					stream_Id.Reset();
					// src/Krl/SyntaxTree/KrlTree.g:446:24: ( OnStart )?
					if ( stream_OnStart.HasNext )
					{
						adaptor.AddChild(root_1, stream_OnStart.NextNode());
					}
					stream_OnStart.Reset();
					{
					// src/Krl/SyntaxTree/KrlTree.g:448:7: ^( Delay $delayExpr )
					object root_2 = (object)adaptor.Nil();
					// The Delay token becomes the root of a nested subtree that holds only
					// delayExpr; the Equal token before it is dropped.
					root_2 = (object)adaptor.BecomeRoot(stream_Delay.NextNode(), root_2);

					adaptor.AddChild(root_2, stream_delayExpr.NextTree());

					adaptor.AddChild(root_1, root_2);
					}
					// triggerAction is required, so it always follows the Delay subtree as the
					// next child.
					adaptor.AddChild(root_1, stream_triggerAction.NextTree());
					// src/Krl/SyntaxTree/KrlTree.g:450:6: ( ^( Exec ( $first )? ( $paras )* ( $execId )? ( LiteralBool )? ) )?
					if ( stream_Exec.HasNext || stream_first.HasNext || stream_paras.HasNext || stream_LiteralBool.HasNext || stream_execId.HasNext )
					{
						// src/Krl/SyntaxTree/KrlTree.g:451:7: ^( Exec ( $first )? ( $paras )* ( $execId )? ( LiteralBool )? )
						{
						// The Exec subtree takes its children in this order: first, each paras
						// entry, execId, LiteralBool. The brace form fills first and paras, the Id
						// form fills execId, and the LiteralBool form fills LiteralBool. For
						// example, Exec followed by a single Id gives an Exec node with one child.
						object root_2 = (object)adaptor.Nil();
						root_2 = (object)adaptor.BecomeRoot(stream_Exec.NextNode(), root_2);

						if ( stream_first.HasNext )
						{
							adaptor.AddChild(root_2, stream_first.NextTree());
						}
						stream_first.Reset();
						// Emits every collected entry, not just one, because the entries can
						// repeat.
						while ( stream_paras.HasNext )
						{
							adaptor.AddChild(root_2, stream_paras.NextTree());

						}
						stream_paras.Reset();
						// src/Krl/SyntaxTree/KrlTree.g:452:12: ( $execId )? ( LiteralBool )?
						if ( stream_execId.HasNext )
						{
							adaptor.AddChild(root_2, stream_execId.NextNode());
						}
						stream_execId.Reset();
						if ( stream_LiteralBool.HasNext )
						{
							adaptor.AddChild(root_2, stream_LiteralBool.NextNode());
						}
						stream_LiteralBool.Reset();

						adaptor.AddChild(root_1, root_2);
						}

					}
					// All streams used by the optional Exec block are rewound whether or not the
					// block was emitted.
					stream_Exec.Reset();
					stream_first.Reset();
					stream_paras.Reset();
					stream_LiteralBool.Reset();
					stream_execId.Reset();
					// newline is always the last child of the Trigger node.
					adaptor.AddChild(root_1, stream_newline.NextTree());

					adaptor.AddChild(root_0, root_1);
					}

				}

				}

				retval.Tree = root_0;
				// Stop is the last consumed token, so the recorded span covers the whole trigger,
				// including the newline.
				retval.Stop = input.LT(-1);

				retval.Tree = (object)adaptor.RulePostProcessing(root_0);
				adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

			}
			catch (RecognitionException re)
			{
				// Same error path as the other rules: report, resynchronise, and return an error
				// node spanning the consumed tokens.
				ReportError(re);
				Recover(input,re);
				retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
			}
			finally
			{
			}
			return retval;
		}
		#endregion
	}
}
