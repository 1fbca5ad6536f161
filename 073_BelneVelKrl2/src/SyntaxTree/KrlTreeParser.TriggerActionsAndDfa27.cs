/*
 * Parses three grammar rules, the action part of a trigger, a comma-led aggregate element and a
 * resume statement, into ANTLR abstract syntax trees. It also sets up the lookahead automaton for
 * decision 27 and exposes the token-name table. Each rule method records its start token, matches
 * tokens or calls sub-rules while buffering their trees in rewrite streams, and builds its result
 * under a nil root. It then stamps the token range on that tree. A RecognitionException is
 * reported, recovered from and replaced by an error node instead of being propagated. All methods
 * share the parser's input stream, tree adaptor and follow-set stack, so every PushFollow is
 * paired with a PopFollow around a sub-rule call.
 */
using System;
using System.Collections.Generic;
using IDictionary = System.Collections.IDictionary;
using Antlr.Runtime;
using Antlr.Runtime.Tree;
using ITree = Antlr.Runtime.Tree.ITree; using Hashtable = System.Collections.Hashtable;




using System.Diagnostics.CodeAnalysis;
using BelneVel.Krl2.SyntaxTree;


namespace  BelneVel.Krl2.SyntaxTree 
{
public partial class KrlTreeParser : Parser
{
	/// <summary>
	/// Recognizes a trigger action as one of three forms: a call followed by PRIO = expression, a
	/// plain assignment, or a trigger call. For the first form the rewrite emits the call subtree,
	/// then a Prio node whose only child is the priority expression, as two siblings. So an Id, '('
	/// … ')' PRIO = 5 sequence becomes [call-tree, ^(Prio 5)].
	/// </summary>
	[GrammarRule("triggerAction")]
	private AstParserRuleReturnScope<object, IToken> triggerAction()
	{
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		// LT(1) is the first token this rule will consume. It bounds the finished tree's token
		// range and the error node's range if parsing fails.
		retval.Start = input.LT(1);

		// Stays null until an alternative builds a tree. On failure the error node replaces it in
		// retval.Tree.
		object root_0 = null;

		IToken Prio2420 = null;
		IToken Equal2422 = null;
		AstParserRuleReturnScope<object, IToken> callStmtWithoutComment2419 = null;
		AstParserRuleReturnScope<object, IToken> addition2423 = null;
		AstParserRuleReturnScope<object, IToken> assignStmtWithoutComment2424 = null;
		AstParserRuleReturnScope<object, IToken> callStmtTrigger2425 = null;

		#region treeTemplates
		// These streams buffer matched tokens and subtrees so the rewrite in alternative 1 can
		// reorder them. Alternatives 2 and 3 never fill them.
		RewriteRuleTokenStream stream_Equal = new RewriteRuleTokenStream(adaptor,"token Equal");
		RewriteRuleTokenStream stream_Prio = new RewriteRuleTokenStream(adaptor,"token Prio");
		RewriteRuleSubtreeStream stream_callStmtWithoutComment = new RewriteRuleSubtreeStream(adaptor,"rule callStmtWithoutComment");
		RewriteRuleSubtreeStream stream_addition = new RewriteRuleSubtreeStream(adaptor,"rule addition");
		#endregion

		try 
		{
			// SyntaxTree\\KRLTree.g:442:4: ( callStmtWithoutComment Prio Equal addition -> callStmtWithoutComment ^( Prio addition ) | assignStmtWithoutComment | callStmtTrigger )
			int alt27 = 3;
			try 
			{
				// An Id can start either a call or an assignment, so a second token of lookahead
				// decides. Id followed by '(' means a call. '[', '=' or '.' after it means an
				// assignment target: an indexed element, a direct variable or a member path.
				int LA27_0 = input.LA(1);
				if ((LA27_0 == Id))
				{
					int LA27_1 = input.LA(2);
					if ((LA27_1 == BracketLeft))
					{
						alt27 = 1;
					}
					else if ((LA27_1 == BracketSquareLeft || LA27_1 == Equal || LA27_1 == Period))
					{
						alt27 = 2;
					}
				else 
					{
						// Id followed by any other token fits no alternative. The exception
						// records decision 27, state 1 and is handled by the catch block below.
						NoViableAltException nvae_d27s1 =
							new NoViableAltException("", 27, 1, input);

						throw nvae_d27s1;
					}
				}
				else if (((LA27_0 >= Cast_From && LA27_0 <= Cclose) || LA27_0 == Copen || (LA27_0 >= Cread && LA27_0 <= Cwrite) || LA27_0 == Pulse || LA27_0 == Sread || LA27_0 == Swrite))
				{
					alt27 = 3;
				}
				else 
				{
					// No alternative can begin with this token (decision 27, state 0), so nothing
					// is consumed before the handler runs.
					NoViableAltException nvae_d27s0 =
						new NoViableAltException("", 27, 0, input);

					throw nvae_d27s0;
				}
			}
			finally 
			{
			}
			switch (alt27) 
			{
				case 1 :
					// SyntaxTree\\KRLTree.g:443:4: callStmtWithoutComment Prio Equal addition
					{
					// PushFollow records which tokens may follow the sub-rule, so error recovery
					// inside it can resynchronize. PopFollow must run after the call returns to
					// keep the stack balanced.
					PushFollow(Follow._callStmtWithoutComment_in_triggerAction12702);
					callStmtWithoutComment2419 = callStmtWithoutComment();
					PopFollow();

					stream_callStmtWithoutComment.Add(callStmtWithoutComment2419.Tree);
					// Match consumes the token only if its type is Prio. Otherwise it throws, the
					// partly built tree is abandoned and the catch block produces an error node.
					Prio2420=(IToken)Match(input,Prio,Follow._Prio_in_triggerAction12704); 
					stream_Prio.Add(Prio2420);

					// The Equal token is required by the syntax and buffered in its stream, but
					// the rewrite below never emits it, so it does not appear in the tree.
					Equal2422=(IToken)Match(input,Equal,Follow._Equal_in_triggerAction12706); 
					stream_Equal.Add(Equal2422);

					PushFollow(Follow._addition_in_triggerAction12708);
					addition2423 = addition();
					PopFollow();

					stream_addition.Add(addition2423.Tree);


					// AST REWRITE
					// elements:          callStmtWithoutComment, Prio, addition
					// token labels:      
					// rule labels:       retval
					// token list labels: 
					// rule list labels:  
					// wildcard labels: 
					#region supporting tree adaptor stuff
					if (retval != null) retval.Tree = root_0;RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval != null ? retval.Tree : null);
				
					#endregion

					// A nil root holds its children as a flat list. Here it receives two children,
					// so it stays a list rather than collapsing to one node.
					root_0 = adaptor.Nil();
					// 444:8: -> callStmtWithoutComment ^( Prio addition )
					{
						adaptor.AddChild(root_0, stream_callStmtWithoutComment.NextTree());
						// SyntaxTree\\KRLTree.g:444:39: ^( Prio addition )
						{
						object root_1 = (object)adaptor.Nil();
						// BecomeRoot makes the Prio token node the parent of root_1, so the
						// priority expression added next becomes that node's child.
						root_1 = (object)adaptor.BecomeRoot(stream_Prio.NextNode(), (object)root_1);
						adaptor.AddChild(root_1, stream_addition.NextTree());

						adaptor.AddChild(root_0, (object)root_1);
						}

					}


					if (retval != null) retval.Tree = root_0;
					}


					break;
				case 2 :
					// SyntaxTree\\KRLTree.g:445:5: assignStmtWithoutComment
					{
					// Alternatives 2 and 3 pass the sub-rule's tree through unchanged under a nil
					// root. With a single child, RulePostProcessing returns that child itself.
					root_0 = adaptor.Nil();

					PushFollow(Follow._assignStmtWithoutComment_in_triggerAction12728);
					assignStmtWithoutComment2424 = assignStmtWithoutComment();
					PopFollow();

					adaptor.AddChild(root_0, assignStmtWithoutComment2424.Tree);

					}
					break;
				case 3 :
					// SyntaxTree\\KRLTree.g:446:5: callStmtTrigger
					{
					root_0 = adaptor.Nil();

					PushFollow(Follow._callStmtTrigger_in_triggerAction12738);
					callStmtTrigger2425 = callStmtTrigger();
					PopFollow();

					adaptor.AddChild(root_0, callStmtTrigger2425.Tree);

					}
					break;

			}
			// LT(-1) is the last token consumed, so Start..Stop spans every token the chosen
			// alternative read.
			retval.Stop = input.LT(-1);

			// RulePostProcessing collapses a nil root with exactly one child into that child. A
			// nil root with several children is kept as a list.
			retval.Tree = (object)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
		}

		catch (RecognitionException re) 
		{
			// Recovery reports the error, then skips input until a token in the current follow
			// set. It returns an error node spanning from the start token to the last consumed
			// one, so callers still receive a tree.
			ReportError(re);
			Recover(input, re);
			retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);

		}
		finally 
		{
		}
		return retval;

	}

	/// <summary>
	/// Recognizes a comma followed by an aggregate component and returns only the component's tree.
	/// The comma is matched and buffered but never emitted, so each call contributes one element
	/// tree.
	/// </summary>
	[GrammarRule("execAggregate")]
	private AstParserRuleReturnScope<object, IToken> execAggregate()
	{
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);

		object root_0 = null;

		IToken Comma2436 = null;
		AstParserRuleReturnScope<object, IToken> aggregateComponent2437 = null;

		#region treeTemplates
		RewriteRuleTokenStream stream_Comma = new RewriteRuleTokenStream(adaptor,"token Comma");
		RewriteRuleSubtreeStream stream_aggregateComponent = new RewriteRuleSubtreeStream(adaptor,"rule aggregateComponent");
		#endregion

		try 
		{
			// SyntaxTree\\KRLTree.g:585:4: ( Comma aggregateComponent -> aggregateComponent )
			// SyntaxTree\\KRLTree.g:585:4: Comma aggregateComponent
			{
			// If the next token is not a comma, Match throws before any sub-rule runs, and the
			// handler below returns an error node covering no consumed tokens.
			Comma2436=(IToken)Match(input,Comma,Follow._Comma_in_execAggregate12761); 
			stream_Comma.Add(Comma2436);

			PushFollow(Follow._aggregateComponent_in_execAggregate12763);
			aggregateComponent2437 = aggregateComponent();
			PopFollow();

			stream_aggregateComponent.Add(aggregateComponent2437.Tree);


			// AST REWRITE
			// elements:          aggregateComponent
			// token labels:      
			// rule labels:       retval
			// token list labels: 
			// rule list labels:  
			// wildcard labels: 
			#region supporting tree adaptor stuff
			if (retval != null) retval.Tree = root_0;RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval != null ? retval.Tree : null);
			
			#endregion

			// The rewrite emits only the component subtree under a nil root, which post-processing
			// collapses to that subtree.
			root_0 = adaptor.Nil();
			// 585:35: -> aggregateComponent
			{
				adaptor.AddChild(root_0, stream_aggregateComponent.NextTree());

			}


			if (retval != null) retval.Tree = root_0;
			}

			retval.Stop = input.LT(-1);

			retval.Tree = (object)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
		}

		catch (RecognitionException re) 
		{
			// Same recovery as in triggerAction: report, resynchronize on the follow set, and
			// substitute an error node for the tree.
			ReportError(re);
			Recover(input, re);
			retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);

		}
		finally 
		{
		}
		return retval;

	}

	/// <summary>
	/// Recognizes the Resume keyword followed by a line end and builds ^(Resume newline): the
	/// Resume token is the parent and the newline subtree is its only child.
	/// </summary>
	[GrammarRule("resumeStmt")]
	private AstParserRuleReturnScope<object, IToken> resumeStmt()
	{
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);

		object root_0 = null;

		IToken Resume2473 = null;
		AstParserRuleReturnScope<object, IToken> newline2474 = null;

		#region treeTemplates
		RewriteRuleTokenStream stream_Resume = new RewriteRuleTokenStream(adaptor,"token Resume");
		RewriteRuleSubtreeStream stream_newline = new RewriteRuleSubtreeStream(adaptor,"rule newline");
		#endregion

		try 
		{
			// SyntaxTree\\KRLTree.g:632:4: ( Resume newline -> ^( Resume newline ) )
			// SyntaxTree\\KRLTree.g:632:4: Resume newline
			{
			Resume2473=(IToken)Match(input,Resume,Follow._Resume_in_resumeStmt12778); 
			stream_Resume.Add(Resume2473);

			// The line end is parsed as a sub-rule, not a single token, so its whole subtree ends
			// up under the Resume node.
			PushFollow(Follow._newline_in_resumeStmt12780);
			newline2474 = newline();
			PopFollow();

			stream_newline.Add(newline2474.Tree);


			// AST REWRITE
			// elements:          Resume, newline
			// token labels:      
			// rule labels:       retval
			// token list labels: 
			// rule list labels:  
			// wildcard labels: 
			#region supporting tree adaptor stuff
			if (retval != null) retval.Tree = root_0;RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval != null ? retval.Tree : null);
			
			#endregion

			root_0 = adaptor.Nil();
			// 633:8: -> ^( Resume newline )
			{
				// SyntaxTree\\KRLTree.g:633:11: ^( Resume newline )
				{
				object root_1 = (object)adaptor.Nil();
				// Making Resume the root here means the result is a single node, not a sibling
				// list, after post-processing.
				root_1 = (object)adaptor.BecomeRoot(stream_Resume.NextNode(), (object)root_1);
				adaptor.AddChild(root_1, stream_newline.NextTree());

				adaptor.AddChild(root_0, (object)root_1);
				}

			}


			if (retval != null) retval.Tree = root_0;
			}

			retval.Stop = input.LT(-1);

			retval.Tree = (object)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
		}

		catch (RecognitionException re) 
		{
			// A failure anywhere, including in the newline sub-rule, ends in the same error-node
			// substitution as the other rules.
			ReportError(re);
			Recover(input, re);
			retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);

		}
		finally 
		{
		}
		return retval;

	}

	/// <summary>
	/// Overrides the hook that creates the parser's DFA objects. The base setup runs first, then
	/// decision 27 gets its automaton instance in the dfa27 field.
	/// </summary>
	protected override void InitDFAs()
	{
		base.InitDFAs();
		dfa27 = new DFA27(this);
	}

    /// <summary>
    /// Forwards to the base reporter. The catch blocks above reach this override through virtual
    /// dispatch.
    /// </summary>
    public override void ReportError(RecognitionException e)
    {
        base.ReportError(e);
    }

	/// <summary>
	/// Table-driven automaton for decision 27, whose Description names the programStmt rule and its
	/// alternatives. Its encoded tables are unpacked once, in static initializers, into arrays that
	/// every instance references.
	/// </summary>
	private class DFA27 : DFA
	{
		private const string DFA27_eotS =
			"D\uffff";
		private const string DFA27_eofS =
			"D\uffff";
		private const string DFA27_minS =
			"";
		private const string DFA27_maxS =
			"";
		private const string DFA27_acceptS =
			"";
		private const string DFA27_specialS =
			"D\uffff}>";
		private static readonly string[] DFA27_transitionS = {
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"\u0001<",
			"\u0001=",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"\u0001>",
			"\u0001?",
			"",
			"",
			"",
			"",
			"",
			""
		};

		/// <summary>
		/// Each encoded string is expanded into the array form the base DFA reads. Because these
		/// fields are static, the unpacking happens once per process, not once per parser.
		/// </summary>
		private static readonly short[] DFA27_eot = DFA.UnpackEncodedString(DFA27_eotS);
		private static readonly short[] DFA27_eof = DFA.UnpackEncodedString(DFA27_eofS);
		private static readonly char[] DFA27_min = DFA.UnpackEncodedStringToUnsignedChars(DFA27_minS);
		private static readonly char[] DFA27_max = DFA.UnpackEncodedStringToUnsignedChars(DFA27_maxS);
		private static readonly short[] DFA27_accept = DFA.UnpackEncodedString(DFA27_acceptS);
		private static readonly short[] DFA27_special = DFA.UnpackEncodedString(DFA27_specialS);
		private static readonly short[][] DFA27_transition;

		/// <summary>
		/// Unpacks one transition row per state. The row count equals the number of entries in
		/// DFA27_transitionS, so state i reads row i, and an empty entry yields an empty row.
		/// </summary>
		static DFA27()
		{
			int numStates = DFA27_transitionS.Length;
			DFA27_transition = new short[numStates][];
			for ( int i = 0; i < numStates; i++ )
			{
				DFA27_transition[i] = DFA.UnpackEncodedString(DFA27_transitionS[i]);
			}
		}

		/// <summary>
		/// Hands the decision number and the shared tables to the base DFA, whose prediction walks
		/// them. The recognizer reference gives it access to the parser's input.
		/// </summary>
		public DFA27( BaseRecognizer recognizer )
		{
			this.recognizer = recognizer;
			this.decisionNumber = 27;
			this.eot = DFA27_eot;
			this.eof = DFA27_eof;
			this.min = DFA27_min;
			this.max = DFA27_max;
			this.accept = DFA27_accept;
			this.special = DFA27_special;
			this.transition = DFA27_transition;
		}

		public override string Description
		{
			get { return "637:1: programStmt : ( linStatement | linRelStatement | ptpStatement | asyPtpStmt | ptpRelStatement | circStatement | circRelStatement | haltStatement | splineBlockStatement | ptpSplineBlockStatement | splineRelStmt | ifStatement | forStatement | loopStmt | repeatStatement | switchStatement | whileStatement | gotoStatement | gotoLabel | assignStatement | brakeStatement | brakeFStatement | callStatement | continueStatement | onErrorProceedStatement | moveEmiStmt | waitForStatement | waitSecStatement | confirmStatement | trigger | interruptStmt | interruptDecl | resumeStmt | anOutOnStmt | anOutOffStmt | anInOffStmt | anInOnStmt | digInStmt | variableDeclaration | importDecl | strucDeclaration | enumDeclaration | channelDeclaration | signalDeclaration | returnStatement | extDeclaration | extFctDeclaration | extPDeclaration | extFctPDeclaration | constVelStatement | stopWhenStmt | timeBlockStatement | asyStopStatement | asyCancelStatement | asyContStatement | Exit | newline );"; }
		}

		public override void Error(NoViableAltException nvae)
		{
		}
	}


	/// <summary>
	/// Returns the same array instance held in tokenNames, so every caller sees and shares one
	/// table.
	/// </summary>
	public static string[] Tokens
	{
		get { return tokenNames; }
	}

	/// <summary>
	/// Indexed by token type. The first four entries are ANTLR's invalid, end-of-rule, DOWN and UP
	/// markers, followed by the grammar's tokens, so a token's type number looks up the display
	/// name used in error messages.
	/// </summary>
	internal static readonly string[] tokenNames = new string[] {
		"<invalid>", 
		"<EOR>", 
		"<DOWN>", 
		"<UP>", 
		"A", 
		"Addition", 
		"Aggregate", 
		"AggregateComponent", 
		"AnIn", 
		"AnOut", 
		"And", 
		"AninOff", 
		"AninOn", 
		"AnoutOff", 
		"AnoutOn", 
		"AnoutParameter", 
		"AnyString", 
		"Array", 
		"ArrayConst", 
		"ArrayIndex", 
		"ArrayIndexConst", 
		"ArrayInitialization", 
		"ArrayReference", 
		"AssignmentStatement", 
		"AsyCancel", 
		"AsyCont", 
		"AsyPtp", 
		"AsyStop", 
		"AsyncCancel", 
		"AsyncContinue", 
		"AsyncStop", 
		"Axis", 
		"B", 
		"BAnd", 
		"BExOr", 
		"BNot", 
		"BOr", 
		"BlendingParameterFirstCDis", 
		"BlendingParameterFirstCOri", 
		"BlendingParameterFirstCPtp", 
		"BlendingParameterFirstCSpl", 
		"BlendingParameterFirstCVel", 
		"BlendingParameterSecondCDis", 
		"BlendingParameterSecondCOri", 
		"BlendingParameterSecondCPtp", 
		"BlendingParameterSecondCVel", 
		"Bool", 
		"BracketCurlyLeft", 
		"BracketCurlyRight", 
		"BracketLeft", 
		"BracketRight", 
		"BracketSquareLeft", 
		"BracketSquareRight", 
		"Brake", 
		"BrakeF", 
		"C", 
		"CDis", 
		"COri", 
		"CPtp", 
		"CSpl", 
		"CVel", 
		"Ca", 
		"CallParameter", 
		"CallStmt", 
		"Case", 
		"Cast_From", 
		"Cast_To", 
		"Cclose", 
		"Channel", 
		"ChannelVariable", 
		"Char", 
		"Circ", 
		"CircHelpPoint", 
		"CircRel", 
		"Colon", 
		"Comma", 
		"Comment", 
		"CommentAfterBlock", 
		"Confirm", 
		"Const", 
		"ConstVelEnd", 
		"ConstVelStart", 
		"ConstantValue", 
		"Continue", 
		"ControlElement", 
		"Copen", 
		"CostantIndex", 
		"Cread", 
		"Cwrite", 
		"D", 
		"DatFile", 
		"DataTypeCustom", 
		"Decl", 
		"DeclarationEnumMember", 
		"DeclarationList", 
		"DeclarationListSignature", 
		"DeclarationStatement", 
		"Def", 
		"DefFct", 
		"Default", 
		"Defdat", 
		"Delay", 
		"DigIn", 
		"Digit", 
		"Div", 
		"Do", 
		"E", 
		"E3Axis", 
		"E3Pos", 
		"E6Axis", 
		"E6Pos", 
		"Else", 
		"EmptyLine", 
		"End", 
		"EndFct", 
		"EndFor", 
		"EndIf", 
		"EndLoop", 
		"EndSpline", 
		"EndSwitch", 
		"EndWhile", 
		"Enddat", 
		"Enum", 
		"EnumDeclaration", 
		"EnumValue", 
		"Equal", 
		"EqualityOperator", 
		"EscapedQuote", 
		"ExOr", 
		"Exec", 
		"Exit", 
		"Exponent", 
		"Expression", 
		"ExpressionGeometricSimpleAggregate", 
		"ExpressionGeometricSimpleCall", 
		"ExpressionGeometricSimpleId", 
		"Ext", 
		"ExtP", 
		"ExtParameterDefinition", 
		"Extfct", 
		"ExtfctP", 
		"F", 
		"Factor", 
		"False", 
		"FileAttribAccess", 
		"FileAttribComment", 
		"FileAttribParam", 
		"FileAttribParamEntry", 
		"FileAttribPrefix", 
		"FileAttribRel", 
		"FileAttribUser", 
		"FileAttribute", 
		"FileHeaderDat", 
		"Flt", 
		"For", 
		"ForFrom", 
		"Frame", 
		"Function", 
		"FunctionSignature", 
		"G", 
		"GeometricExpression", 
		"Global", 
		"Goto", 
		"GotoLabel", 
		"H", 
		"Halt", 
		"HexLet", 
		"HexNumber", 
		"I", 
		"Id", 
		"IdOrArray", 
		"IdReferencePathPart", 
		"IdReferenceWithPath", 
		"If", 
		"IfStatement", 
		"Import", 
		"Indexer", 
		"Int", 
		"InternalStrucs", 
		"Interrupt", 
		"InterruptDecl", 
		"Io", 
		"J", 
		"K", 
		"L", 
		"LeftExpressionPart", 
		"Lin", 
		"LinRel", 
		"LinStatement", 
		"LiteralBin", 
		"LiteralBool", 
		"LiteralHex", 
		"LiteralNumber", 
		"LiteralReal", 
		"LiteralString", 
		"LocalVar", 
		"LogicalExpression", 
		"Loop", 
		"M", 
		"MemberName", 
		"MemberType", 
		"Minus", 
		"MoveEmi", 
		"MoveEmiParameter", 
		"Mult", 
		"MultiAssignments", 
		"Multiplication", 
		"N", 
		"Negation", 
		"Newline", 
		"NewlineFilePart", 
		"Not", 
		"NrSign", 
		"NumLitDot", 
		"O", 
		"Offset", 
		"OnErrorProceed", 
		"OnStart", 
		"Operator", 
		"Or", 
		"P", 
		"Parameter", 
		"ParameterList", 
		"Path", 
		"Period", 
		"Plus", 
		"Pos", 
		"PredefChannelName", 
		"Prio", 
		"Program", 
		"ProgramSignature", 
		"Ptp", 
		"PtpRel", 
		"Ptp_Spline", 
		"Public", 
		"Pulse", 
		"Q", 
		"Quote", 
		"R", 
		"Real", 
		"Repeat", 
		"RepeatStatement", 
		"Resume", 
		"Return", 
		"ReturnStatement", 
		"RightExpressionPart", 
		"S", 
		"SCirc", 
		"SCircRel", 
		"SLin", 
		"SLinRel", 
		"SPl", 
		"SPlRel", 
		"SPtp", 
		"SPtpRel", 
		"Sign", 
		"Signal", 
		"SignalDeclaration", 
		"SignalTo", 
		"SingleQuote", 
		"Source", 
		"Spline", 
		"SplineCommands", 
		"SplinePtp", 
		"SrcFile", 
		"Sread", 
		"Start", 
		"Statements", 
		"Stop", 
		"StopWhenPath", 
		"Struc", 
		"StrucDeclaration", 
		"StrucLitType", 
		"StructMember", 
		"StructMemberId", 
		"Switch", 
		"Swrite", 
		"T", 
		"Term", 
		"Then", 
		"TimeBlockEnd", 
		"TimeBlockPart", 
		"TimeBlockStart", 
		"To", 
		"Trigger", 
		"TriggerDistance", 
		"True", 
		"Type", 
		"U", 
		"Unary", 
		"Until", 
		"Unused", 
		"V", 
		"VariableDeclaration", 
		"Version", 
		"W", 
		"WS", 
		"Wait", 
		"WaitFor", 
		"WaitSec", 
		"When", 
		"While", 
		"WhileLoop", 
		"X", 
		"Y", 
		"Z"
	};

}
} // namespace BelneVel.Krl2.SyntaxTree
