/*
 * Parses one variable declaration line: optional Decl, Global and Const tokens, a data type, then
 * either one Id with an initializer, one bare Id, or a comma-separated list of
 * idMaybeWithArrayConst entries, always closed by a Newline. A fixed-distance lookahead first
 * scans the tokens without consuming them and picks one of three alternatives from the token that
 * follows the first identifier. The chosen branch then consumes the same modifiers again, calls
 * dataType, lit, aggregate or idMaybeWithArrayConst, and pushes every token and subtree into
 * rewrite streams. Those streams are then drained into a single VariableDeclaration node. On a
 * recognition error the error is reported, input is resynchronised and an error node is returned
 * in place of the tree.
 */
namespace BelneVel.Krl2.Parsing {
	using Antlr.Runtime;
	using IList 		= System.Collections.IList;
	using ArrayList 	= System.Collections.ArrayList;

	using IDictionary	= System.Collections.IDictionary;
	using Hashtable 	= System.Collections.Hashtable;

	using System.Collections.Generic;
	using global::Antlr.Runtime.Tree;
	using Antlr.Runtime.Debug;

	public partial class KrlParser : Parser {
		// $ANTLR start "variableDeclaration"
		// krl.g:1026:1: variableDeclaration : ( Decl )? ( Global )? ( Const )? dataType Id Equal ( lit | aggregate ) Newline -> ^( VariableDeclaration ( Decl )? ( Global )? ( Const )? dataType Id ( Equal )? ( lit )? ( aggregate )? Newline ) | ( Decl )? ( Global )? ( Const )? dataType Id Newline -> ^( VariableDeclaration ( Decl )? ( Global )? ( Const )? dataType Id Newline ) | ( Decl )? ( Global )? ( Const )? dataType idMaybeWithArrayConst ( Comma idMaybeWithArrayConst )* Newline -> ^( VariableDeclaration ( Decl )? ( Global )? ( Const )? dataType idMaybeWithArrayConst+ Newline ) );
		[GrammarRule("variableDeclaration")]
		public AstParserRuleReturnScope<object, IToken> variableDeclaration()
		{   

			// The result object carries the start and stop tokens and the built tree back to the
			// calling rule; it is returned on both success and error.
			AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
			// Start is captured before anything is consumed, so the tree's token boundaries and
			// any error node begin at the first modifier or type token.
			retval.Start = input.LT(1);
			// Stays null until a branch replaces it with a nil list root that holds the finished
			// VariableDeclaration node.
			object root_0 = null;

			// Each alternative keeps its own set of token and subtree holders, but all of them
			// feed the shared rewrite streams declared below.
			IToken Decl1412 = null;
			IToken Global1413 = null;
			IToken Const1414 = null;
			IToken Id1416 = null;
			IToken Equal1417 = null;
			IToken Newline1420 = null;
			IToken Decl1424 = null;
			IToken Global1425 = null;
			IToken Const1426 = null;
			IToken Id1428 = null;
			IToken Newline1429 = null;
			IToken Decl1433 = null;
			IToken Global1434 = null;
			IToken Const1435 = null;
			IToken Comma1439 = null;
			IToken Newline1441 = null;
			AstParserRuleReturnScope<object, IToken> lit1418 = null;
			AstParserRuleReturnScope<object, IToken> aggregate1419 = null;
			AstParserRuleReturnScope<object, IToken> dataType1415 = null;
			AstParserRuleReturnScope<object, IToken> dataType1427 = null;
			AstParserRuleReturnScope<object, IToken> dataType1436 = null;
			AstParserRuleReturnScope<object, IToken> idMaybeWithArrayConst1437 = null;
			AstParserRuleReturnScope<object, IToken> idMaybeWithArrayConst1440 = null;

			// Rewrite streams collect matched tokens and subtrees in order, so the tree-building
			// step can add them as children of the new node.
			RewriteRuleTokenStream stream_Comma = new RewriteRuleTokenStream(adaptor,"token Comma");
			RewriteRuleTokenStream stream_Equal = new RewriteRuleTokenStream(adaptor,"token Equal");
			RewriteRuleTokenStream stream_Const = new RewriteRuleTokenStream(adaptor,"token Const");
			RewriteRuleTokenStream stream_Decl = new RewriteRuleTokenStream(adaptor,"token Decl");
			RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");
			RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor,"token Newline");
			RewriteRuleTokenStream stream_Global = new RewriteRuleTokenStream(adaptor,"token Global");
			RewriteRuleSubtreeStream stream_lit = new RewriteRuleSubtreeStream(adaptor,"rule lit");
			RewriteRuleSubtreeStream stream_dataType = new RewriteRuleSubtreeStream(adaptor,"rule dataType");
			RewriteRuleSubtreeStream stream_idMaybeWithArrayConst = new RewriteRuleSubtreeStream(adaptor,"rule idMaybeWithArrayConst");
			RewriteRuleSubtreeStream stream_aggregate = new RewriteRuleSubtreeStream(adaptor,"rule aggregate");
			try 
			{
			// Defaults to the list form, but every path through the decision below either sets a
			// value or throws, so this default is never the one used.
			int alt146 = 3;
			try { DebugEnterDecision(C, decisionCanBacktrack[C]);
				// k146 is the lookahead distance of the token being inspected, and it moves past
				// each modifier that is present; state146 only feeds the error exception.
				int k146 = 1;
				int state146 = 0;
				// Modifiers are recognised only in the order Decl, Global, Const, each at most
				// once. Example: Decl Global T Id Equal advances k146 from 1 to 3, so the type is
				// read at LA(3), Id at LA(4) and Equal at LA(5).
				if ( input.LA(k146) == Decl )
				{
					k146++;
					state146 = 1;
				}
				if ( input.LA(k146) == Global )
				{
					k146++;
					state146 = 2;
				}
				if ( input.LA(k146) == Const )
				{
					k146++;
					state146 = 3;
				}
				// The type position must hold one of six specific token types; anything else fails
				// at once with no alternative tried.
				switch ( input.LA(k146) ) 
				{
				case 33:
					state146 = 4;
					break;
				case 158:
					state146 = 5;
					break;
				case 219:
					state146 = 6;
					break;
				case 58:
					state146 = 7;
					break;
				case 151:
					state146 = 8;
					break;
				case 159:
					state146 = 9;
					break;
				default:
					NoViableAltException nvae146_0 = new NoViableAltException("", C, state146, input);
					throw nvae146_0;
				}
				// The identifier is expected exactly one token after the type, so this decision
				// only works when the data type is a single token.
				if ( input.LA(k146 + 1) != Id )
				{
					NoViableAltException nvae146_1 = new NoViableAltException("", C, state146, input);
					throw nvae146_1;
				}
				// The token after the identifier selects the form: Equal selects the initialised
				// form, Newline selects the bare form, and two other token types select the list
				// form.
				switch ( input.LA(k146 + 2) ) 
				{
				case Equal:
					{
					alt146 = 1;
					}
					break;
				case Newline:
					{
					alt146 = 2;
					}
					break;
				case 38:
				case 63:
					{
					alt146 = 3;
					}
					break;
				default:
					NoViableAltException nvae146_2 = new NoViableAltException("", C, And, input);
					throw nvae146_2;
				}
			}
			finally { DebugExitDecision(C); }
			// Each branch matches the same prefix again, this time consuming tokens, because the
			// decision above only peeked at them.
			switch (alt146) 
			{
			case 1 :
				DebugEnterAlt(1);
				// krl.g:1027:7: ( Decl )? ( Global )? ( Const )? dataType Id Equal ( lit | aggregate ) Newline
				{
				DebugLocation(1027, 8);
				// krl.g:1027:7: ( Decl )?
				int alt131 = 2;
				// Optional Decl: matched and recorded only when it is the next token, otherwise
				// skipped with nothing added to the stream.
				try { DebugEnterSubRule(131);
				try { DebugEnterDecision(131, decisionCanBacktrack[131]);
				int LA131_1 = input.LA(1);

				if ( (LA131_1==Decl) )
				{
					alt131 = 1;
				}
				} finally { DebugExitDecision(131); }
				switch (alt131) 
				{
				case 1 :
					DebugEnterAlt(1);
					// krl.g:0:0: Decl
					{
					DebugLocation(1027, 8);
					Decl1412=(IToken)Match(input,Decl,Follow._Decl_in_variableDeclaration5261);  
					stream_Decl.Add(Decl1412);


					}
					break;

				}
				} finally { DebugExitSubRule(131); }

				DebugLocation(1027, 14);
				// krl.g:1027:14: ( Global )?
				int alt132 = 2;
				try { DebugEnterSubRule(132);
				try { DebugEnterDecision(132, decisionCanBacktrack[132]);
				int LA132_1 = input.LA(1);

				if ( (LA132_1==Global) )
				{
					alt132 = 1;
				}
				} finally { DebugExitDecision(132); }
				switch (alt132) 
				{
				case 1 :
					DebugEnterAlt(1);
					// krl.g:0:0: Global
					{
					DebugLocation(1027, 14);
					Global1413=(IToken)Match(input,Global,Follow._Global_in_variableDeclaration5264);  
					stream_Global.Add(Global1413);


					}
					break;

				}
				} finally { DebugExitSubRule(132); }

				DebugLocation(1027, 22);
				// krl.g:1027:22: ( Const )?
				int alt133 = 2;
				try { DebugEnterSubRule(133);
				try { DebugEnterDecision(133, decisionCanBacktrack[133]);
				int LA133_1 = input.LA(1);

				if ( (LA133_1==Const) )
				{
					alt133 = 1;
				}
				} finally { DebugExitDecision(133); }
				switch (alt133) 
				{
				case 1 :
					DebugEnterAlt(1);
					// krl.g:0:0: Const
					{
					DebugLocation(1027, 22);
					Const1414=(IToken)Match(input,Const,Follow._Const_in_variableDeclaration5267);  
					stream_Const.Add(Const1414);


					}
					break;

				}
				} finally { DebugExitSubRule(133); }

				DebugLocation(1027, 29);
				PushFollow(Follow._dataType_in_variableDeclaration5270);
				// PushFollow and PopFollow bracket the nested rule call so that error recovery
				// inside dataType knows which tokens may legally follow it here.
				dataType1415 = dataType();
				PopFollow();

				// Only the subtree is kept; the rewrite below places it after any modifiers.
				stream_dataType.Add(dataType1415.Tree);
				DebugLocation(1027, 38);
				Id1416=(IToken)Match(input,Id,Follow._Id_in_variableDeclaration5272);  
				stream_Id.Add(Id1416);

				DebugLocation(1027, 41);
				// In this branch Equal is always present, because the lookahead chose branch 1 on
				// seeing it.
				Equal1417=(IToken)Match(input,Equal,Follow._Equal_in_variableDeclaration5274);  
				stream_Equal.Add(Equal1417);

				DebugLocation(1028, 9);
				// krl.g:1028:9: ( lit | aggregate )
				int alt134 = 2;
				try { DebugEnterSubRule(134);
				try { DebugEnterDecision(134, decisionCanBacktrack[134]);
				int LA134_1 = input.LA(1);

				// The initializer is a literal when the token lies in the inclusive range
				// LiteralBin to LiteralString, is Plus, or is one of two other numbered token
				// types; an opening curly bracket selects an aggregate, and any other token raises
				// NoViableAltException.
				if ( (LA134_1 >= LiteralBin && LA134_1 <= LiteralString) || LA134_1 == 182 || LA134_1 == 193 || LA134_1 == Plus )
				{
					alt134 = 1;
				}
				else if ( (LA134_1 == BracketCurlyLeft) )
				{
					alt134 = 2;
				}
				else 
				{
					NoViableAltException nvae134_1 = new NoViableAltException("", Bool, 0, input);

					throw nvae134_1;
				}
				} finally { DebugExitDecision(134); }
				switch (alt134) 
				{
				case 1 :
					DebugEnterAlt(1);
					// krl.g:0:0: lit
					{
					PushFollow(Follow._lit_in_variableDeclaration5277);
					lit1418 = lit();
					PopFollow();

					stream_lit.Add(lit1418.Tree);

					}
					break;
				case 2 :
					DebugEnterAlt(2);
					// krl.g:0:0: aggregate
					{
					PushFollow(Follow._aggregate_in_variableDeclaration5281);
					aggregate1419 = aggregate();
					PopFollow();

					stream_aggregate.Add(aggregate1419.Tree);

					}
					break;

				}
				} finally { DebugExitSubRule(134); }

				// The statement must end in a Newline; a missing one raises a
				// MismatchedTokenException, which the catch at the end of the method handles.
				Newline1420=(IToken)Match(input,Newline,Follow._Newline_in_variableDeclaration5284);  
				stream_Newline.Add(Newline1420);



				// AST REWRITE
				// elements:          Decl, Global, Const, dataType, Id, Equal, lit, aggregate, Newline
				// rule labels:       retval
				{
				retval.Tree = root_0;
				RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

				// A nil root acts as a temporary list holder, so the new node can be attached to
				// it as a child.
				root_0 = (object)adaptor.Nil();
				// -> ^( VariableDeclaration ( Decl )? ( Global )? ( Const )? dataType Id ( Equal )? ( lit )? ( aggregate )? Newline )
				{
					{
					object root_1 = (object)adaptor.Nil();
					// The VariableDeclaration node becomes the parent of every child added below,
					// in the order the children are added.
					root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(VariableDeclaration, "VariableDeclaration"), root_1);

					// ( Decl )?
					if ( stream_Decl.HasNext )
					{
						adaptor.AddChild(root_1, stream_Decl.NextNode());

					}
					// Each optional element is emitted at most once; the stream is rewound after
					// its check.
					stream_Decl.Reset();
					// ( Global )?
					if ( stream_Global.HasNext )
					{
						adaptor.AddChild(root_1, stream_Global.NextNode());

					}
					stream_Global.Reset();
					// ( Const )?
					if ( stream_Const.HasNext )
					{
						adaptor.AddChild(root_1, stream_Const.NextNode());

					}
					stream_Const.Reset();
					adaptor.AddChild(root_1, stream_dataType.NextTree());
					adaptor.AddChild(root_1, stream_Id.NextNode());
					// ( Equal )?
					if ( stream_Equal.HasNext )
					{
						// Equal, lit and aggregate are each guarded by HasNext, so only what was
						// matched appears. Exactly one of lit or aggregate is present, giving
						// children such as Decl, type, Id, Equal, lit, Newline.
						adaptor.AddChild(root_1, stream_Equal.NextNode());

					}
					stream_Equal.Reset();
					// ( lit )?
					if ( stream_lit.HasNext )
					{
						adaptor.AddChild(root_1, stream_lit.NextTree());

					}
					stream_lit.Reset();
					// ( aggregate )?
					if ( stream_aggregate.HasNext )
					{
						adaptor.AddChild(root_1, stream_aggregate.NextTree());

					}
					stream_aggregate.Reset();
					// Newline is added unconditionally, because the branch cannot reach this point
					// without having matched it.
					adaptor.AddChild(root_1, stream_Newline.NextNode());

					adaptor.AddChild(root_0, root_1);
					}

				}

				// The tree built under the nil root replaces the method's result tree.
				retval.Tree = root_0;
				}

				}
				break;
			// Bare form: same modifiers and type, an Id and a Newline, and nothing in between.
			case 2 :
				DebugEnterAlt(2);
				// krl.g:1053:9: ( Decl )? ( Global )? ( Const )? dataType Id Newline
				{
				DebugLocation(1053, 9);
				// krl.g:1053:9: ( Decl )?
				int alt135 = 2;
				try { DebugEnterSubRule(135);
				try { DebugEnterDecision(135, decisionCanBacktrack[135]);
				int LA135_1 = input.LA(1);

				if ( (LA135_1==Decl) )
				{
					alt135 = 1;
				}
				} finally { DebugExitDecision(135); }
				switch (alt135) 
				{
				case 1 :
					DebugEnterAlt(1);
					// krl.g:0:0: Decl
					{
					DebugLocation(1053, 9);
					Decl1424=(IToken)Match(input,Decl,Follow._Decl_in_variableDeclaration5331);  
					stream_Decl.Add(Decl1424);


					}
					break;

				}
				} finally { DebugExitSubRule(135); }

				DebugLocation(1053, 15);
				// krl.g:1053:15: ( Global )?
				int alt136 = 2;
				try { DebugEnterSubRule(136);
				try { DebugEnterDecision(136, decisionCanBacktrack[136]);
				int LA136_1 = input.LA(1);

				if ( (LA136_1==Global) )
				{
					alt136 = 1;
				}
				} finally { DebugExitDecision(136); }
				switch (alt136) 
				{
				case 1 :
					DebugEnterAlt(1);
					// krl.g:0:0: Global
					{
					DebugLocation(1053, 15);
					Global1425=(IToken)Match(input,Global,Follow._Global_in_variableDeclaration5334);  
					stream_Global.Add(Global1425);


					}
					break;

				}
				} finally { DebugExitSubRule(136); }

				DebugLocation(1053, 23);
				// krl.g:1053:23: ( Const )?
				int alt137 = 2;
				try { DebugEnterSubRule(137);
				try { DebugEnterDecision(137, decisionCanBacktrack[137]);
				int LA137_1 = input.LA(1);

				if ( (LA137_1==Const) )
				{
					alt137 = 1;
				}
				} finally { DebugExitDecision(137); }
				switch (alt137) 
				{
				case 1 :
					DebugEnterAlt(1);
					// krl.g:0:0: Const
					{
					DebugLocation(1053, 23);
					Const1426=(IToken)Match(input,Const,Follow._Const_in_variableDeclaration5337);  
					stream_Const.Add(Const1426);


					}
					break;

				}
				} finally { DebugExitSubRule(137); }

				DebugLocation(1053, 31);
				PushFollow(Follow._dataType_in_variableDeclaration5340);
				dataType1427 = dataType();
				PopFollow();

				stream_dataType.Add(dataType1427.Tree);
				DebugLocation(1053, 40);
				Id1428=(IToken)Match(input,Id,Follow._Id_in_variableDeclaration5342);  
				stream_Id.Add(Id1428);

				DebugLocation(1053, 43);
				// The Newline directly after Id is the token that made the lookahead choose this
				// branch.
				Newline1429=(IToken)Match(input,Newline,Follow._Newline_in_variableDeclaration5344);  
				stream_Newline.Add(Newline1429);



				// AST REWRITE
				// elements:          Decl, Global, Const, dataType, Id, Newline
				// rule labels:       retval
				{
				retval.Tree = root_0;
				RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

				// Same node layout as the initialised form, minus Equal and the initializer.
				root_0 = (object)adaptor.Nil();
				// 1055:9: -> ^( VariableDeclaration ( Decl )? ( Global )? ( Const )? dataType Id Newline )
				{
					DebugLocation(1056, 16);
					// krl.g:1056:16: ^( VariableDeclaration ( Decl )? ( Global )? ( Const )? dataType Id Newline )
					{
					object root_1 = (object)adaptor.Nil();
					DebugLocation(1056, 18);
					root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(VariableDeclaration, "VariableDeclaration"), root_1);

					DebugLocation(1057, 16);
					// krl.g:1057:16: ( Decl )?
					if ( stream_Decl.HasNext )
					{
						DebugLocation(1057, 16);
						adaptor.AddChild(root_1, stream_Decl.NextNode());

					}
					stream_Decl.Reset();
					DebugLocation(1058, 16);
					// krl.g:1058:16: ( Global )?
					if ( stream_Global.HasNext )
					{
						DebugLocation(1058, 16);
						adaptor.AddChild(root_1, stream_Global.NextNode());

					}
					stream_Global.Reset();
					DebugLocation(1059, 16);
					// krl.g:1059:16: ( Const )?
					if ( stream_Const.HasNext )
					{
						DebugLocation(1059, 16);
						adaptor.AddChild(root_1, stream_Const.NextNode());

					}
					stream_Const.Reset();
					DebugLocation(1060, 16);
					adaptor.AddChild(root_1, stream_dataType.NextTree());
					DebugLocation(1062, 16);
					adaptor.AddChild(root_1, stream_Id.NextNode());
					DebugLocation(1063, 16);
					adaptor.AddChild(root_1, stream_Newline.NextNode());

					adaptor.AddChild(root_0, root_1);
					}

				}

				retval.Tree = root_0;
				}

				}
				break;
			// List form: one or more idMaybeWithArrayConst entries separated by commas.
			case 3 :
				DebugEnterAlt(3);
				// krl.g:1066:9: ( Decl )? ( Global )? ( Const )? dataType idMaybeWithArrayConst ( Comma idMaybeWithArrayConst )* Newline
				{
				DebugLocation(1066, 9);
				// krl.g:1066:9: ( Decl )?
				int alt138 = 2;
				try { DebugEnterSubRule(138);
				try { DebugEnterDecision(138, decisionCanBacktrack[138]);
				int LA138_1 = input.LA(1);

				if ( (LA138_1==Decl) )
				{
					alt138 = 1;
				}
				} finally { DebugExitDecision(138); }
				switch (alt138) 
				{
				case 1 :
					DebugEnterAlt(1);
					// krl.g:0:0: Decl
					{
					DebugLocation(1066, 9);
					Decl1433=(IToken)Match(input,Decl,Follow._Decl_in_variableDeclaration5382);  
					stream_Decl.Add(Decl1433);


					}
					break;

				}
				} finally { DebugExitSubRule(138); }

				DebugLocation(1066, 15);
				// krl.g:1066:15: ( Global )?
				int alt139 = 2;
				try { DebugEnterSubRule(139);
				try { DebugEnterDecision(139, decisionCanBacktrack[139]);
				int LA139_1 = input.LA(1);

				if ( (LA139_1==Global) )
				{
					alt139 = 1;
				}
				} finally { DebugExitDecision(139); }
				switch (alt139) 
				{
				case 1 :
					DebugEnterAlt(1);
					// krl.g:0:0: Global
					{
					DebugLocation(1066, 15);
					Global1434=(IToken)Match(input,Global,Follow._Global_in_variableDeclaration5385);  
					stream_Global.Add(Global1434);


					}
					break;

				}
				} finally { DebugExitSubRule(139); }

				DebugLocation(1066, 23);
				// krl.g:1066:23: ( Const )?
				int alt140 = 2;
				try { DebugEnterSubRule(140);
				try { DebugEnterDecision(140, decisionCanBacktrack[140]);
				int LA140_1 = input.LA(1);

				if ( (LA140_1==Const) )
				{
					alt140 = 1;
				}
				} finally { DebugExitDecision(140); }
				switch (alt140) 
				{
				case 1 :
					DebugEnterAlt(1);
					// krl.g:0:0: Const
					{
					DebugLocation(1066, 23);
					Const1435=(IToken)Match(input,Const,Follow._Const_in_variableDeclaration5388);  
					stream_Const.Add(Const1435);


					}
					break;

				}
				} finally { DebugExitSubRule(140); }

				DebugLocation(1066, 31);
				PushFollow(Follow._dataType_in_variableDeclaration5391);
				dataType1436 = dataType();
				PopFollow();

				stream_dataType.Add(dataType1436.Tree);
				DebugLocation(1066, 40);
				PushFollow(Follow._idMaybeWithArrayConst_in_variableDeclaration5393);
				// The first entry is required; the loop below only handles further entries, each
				// introduced by a Comma.
				idMaybeWithArrayConst1437 = idMaybeWithArrayConst();
				PopFollow();

				stream_idMaybeWithArrayConst.Add(idMaybeWithArrayConst1437.Tree);
				DebugLocation(1066, 62);
				// krl.g:1066:62: ( Comma idMaybeWithArrayConst )*
				try { DebugEnterSubRule(141);
				// The loop runs while the next token is a Comma and stops at the first token that
				// is not.
				while (true)
				{
					int alt141 = 2;
					try
					{
						DebugEnterDecision(141, decisionCanBacktrack[141]);
						int LA141_1 = input.LA(1);

						if ( (LA141_1==Comma) )
						{
							alt141 = 1;
						}


					}
					finally
					{
						DebugExitDecision(141);
					}
					if ( alt141 != 1 )
					{
						break;
					}

					DebugEnterAlt(1);
					// krl.g:1066:64: Comma idMaybeWithArrayConst
					{
					DebugLocation(1066, 64);
					// Comma tokens are collected into their stream but never emitted, so the
					// output tree has no separators between the entries.
					Comma1439=(IToken)Match(input,Comma,Follow._Comma_in_variableDeclaration5396);  
					stream_Comma.Add(Comma1439);

					DebugLocation(1066, 71);
					PushFollow(Follow._idMaybeWithArrayConst_in_variableDeclaration5398);
					idMaybeWithArrayConst1440 = idMaybeWithArrayConst();
					PopFollow();

					stream_idMaybeWithArrayConst.Add(idMaybeWithArrayConst1440.Tree);

					}
				}

				} finally { DebugExitSubRule(141); }

				DebugLocation(1066, 102);
				// After the last entry a Newline must follow; any other token there is a mismatch
				// error.
				Newline1441=(IToken)Match(input,Newline,Follow._Newline_in_variableDeclaration5403);  
				stream_Newline.Add(Newline1441);



				// AST REWRITE
				// elements:          Decl, Global, Const, dataType, idMaybeWithArrayConst, Newline
				// rule labels:       retval
				{
				retval.Tree = root_0;
				RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

				root_0 = (object)adaptor.Nil();
				// 1068:9: -> ^( VariableDeclaration ( Decl )? ( Global )? ( Const )? dataType idMaybeWithArrayConst+ Newline )
				{
					DebugLocation(1069, 16);
					// krl.g:1069:16: ^( VariableDeclaration ( Decl )? ( Global )? ( Const )? dataType idMaybeWithArrayConst+ Newline )
					{
					object root_1 = (object)adaptor.Nil();
					DebugLocation(1069, 18);
					root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(VariableDeclaration, "VariableDeclaration"), root_1);

					DebugLocation(1070, 16);
					// krl.g:1070:16: ( Decl )?
					if ( stream_Decl.HasNext )
					{
						DebugLocation(1070, 16);
						adaptor.AddChild(root_1, stream_Decl.NextNode());

					}
					stream_Decl.Reset();
					DebugLocation(1071, 16);
					// krl.g:1071:16: ( Global )?
					if ( stream_Global.HasNext )
					{
						DebugLocation(1071, 16);
						adaptor.AddChild(root_1, stream_Global.NextNode());

					}
					stream_Global.Reset();
					DebugLocation(1072, 16);
					// krl.g:1072:16: ( Const )?
					if ( stream_Const.HasNext )
					{
						DebugLocation(1072, 16);
						adaptor.AddChild(root_1, stream_Const.NextNode());

					}
					stream_Const.Reset();
					DebugLocation(1073, 16);
					// The data type subtree comes first, followed by every collected entry in
					// source order.
					adaptor.AddChild(root_1, stream_dataType.NextTree());
					DebugLocation(1075, 16);
					// At least one entry is required; in normal flow the first entry has always
					// been added before the loop, so this check passes.
					if ( !(stream_idMaybeWithArrayConst.HasNext) ) {
						throw new RewriteEarlyExitException();
					}
					// Drains every entry: for a line with three comma-separated identifiers, three
					// subtrees become children here, followed by the Newline.
					while ( stream_idMaybeWithArrayConst.HasNext )
					{
						DebugLocation(1075, 16);
						adaptor.AddChild(root_1, stream_idMaybeWithArrayConst.NextTree());

					}
					stream_idMaybeWithArrayConst.Reset();
					DebugLocation(1076, 16);
					adaptor.AddChild(root_1, stream_Newline.NextNode());

					adaptor.AddChild(root_0, root_1);
					}

				}

				retval.Tree = root_0;
				}

				}
				break;

			}
			// Stop is the last token consumed, which on success is the closing Newline.
			retval.Stop = input.LT(-1);

			// The adaptor finalises the tree held under the nil list root before it is returned.
			retval.Tree = (object)adaptor.RulePostProcessing(root_0);
			// Records the token span from the first modifier or type through the Newline on the
			// returned tree.
			adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
			DebugLocation(1080, 4);

			}
			catch (RecognitionException e)
			{
				// Errors are reported and not rethrown, so callers always get a result object
				// back.
				ReportError(e);
				// Recovery skips input tokens to resynchronise, so the caller can continue after a
				// malformed declaration.
				Recover(input,e);
				// The error node covers the tokens from the rule's start through the last token
				// consumed, and it replaces any partial tree.
				retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);
			}
			// Holds either the VariableDeclaration tree or, after a failure, the error node,
			// together with the start token and, on success, the stop token.
			return retval;
		}

	}
}
