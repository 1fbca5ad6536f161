// The variable 'variable' is assigned but its value is never used.
#pragma warning disable 168, 219
// Unreachable code detected.
#pragma warning disable 162


using System.Collections.Generic;
using Antlr.Runtime;
using Antlr.Runtime.Tree;
using Hashtable = System.Collections.Hashtable;
using IDictionary = System.Collections.IDictionary;

namespace BelneVel.Krl2.SyntaxTree
{
	public partial class KrlTreeParser : Parser
	{
		// $ANTLR start "variableDeclaration"
		// variableDeclaration : ( Decl )? ( Global )? ( Const )? dataType Id Equal (t= lit |v= aggregate ) ( newline | eof ) -> ^( VariableDeclaration ( Decl )? ( Global )? ( Const )? dataType Id ( Equal )? ^( ConstantValue ( lit )? ( aggregate )? ) ( newline )? ( eof )? ) | ( Decl )? ( Global )? ( Const )? dataType Id ( newline | eof ) -> ^( VariableDeclaration ( Decl )? ( Global )? ( Const )? dataType Id ( newline )? ( eof )? ) | ( Decl )? ( Global )? ( Const )? dataType ( idOrArray )+ ( newline | eof ) -> ^( VariableDeclaration ( Decl )? ( Global )? ( Const )? dataType ( idOrArray )+ ( newline )? ( eof )? ) ;
		[GrammarRule("variableDeclaration")]
		public AstParserRuleReturnScope<object, IToken> variableDeclaration()
		{   
			// retval carries the first token, the last token and the built tree. Start is taken
			// before anything is consumed, so the token range and any error node can begin at the
			// first modifier or at the type.
			AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
			retval.Start = input.LT(1);

			// root_0 stays null until a branch's rewrite step replaces it with a nil root that
			// holds the finished VariableDeclaration node.
			object root_0 = null;

			// Each branch has its own set of token and subtree locals. They only hold a matched
			// element long enough to pass it into the matching rewrite stream.
			IToken string_literal549 = default(IToken);
			IToken string_literal550 = default(IToken);
			IToken string_literal551 = default(IToken);
			IToken Id553 = default(IToken);
			IToken Equal554 = default(IToken);
			IToken string_literal556 = default(IToken);
			IToken string_literal557 = default(IToken);
			IToken string_literal558 = default(IToken);
			IToken Id560 = default(IToken);
			IToken string_literal562 = default(IToken);
			IToken string_literal563 = default(IToken);
			IToken string_literal564 = default(IToken);
			IAstRuleReturnScope<object, IToken> dataType552 = default(IAstRuleReturnScope<object, IToken>);
			// t or v receives the initial value in the first branch, and only one of them is set
			// per parse. y receives the eof result in the first two branches and z receives it in
			// the third.
			IAstRuleReturnScope<object, IToken> t = default(IAstRuleReturnScope<object, IToken>);
			IAstRuleReturnScope<object, IToken> v = default(IAstRuleReturnScope<object, IToken>);
			IAstRuleReturnScope<object, IToken> newline555 = default(IAstRuleReturnScope<object, IToken>);
			IAstRuleReturnScope<object, IToken> y = default(IAstRuleReturnScope<object, IToken>);
			IAstRuleReturnScope<object, IToken> dataType559 = default(IAstRuleReturnScope<object, IToken>);
			IAstRuleReturnScope<object, IToken> newline561 = default(IAstRuleReturnScope<object, IToken>);
			IAstRuleReturnScope<object, IToken> dataType565 = default(IAstRuleReturnScope<object, IToken>);
			IAstRuleReturnScope<object, IToken> idOrArray566 = default(IAstRuleReturnScope<object, IToken>);
			IAstRuleReturnScope<object, IToken> newline567 = default(IAstRuleReturnScope<object, IToken>);
			IAstRuleReturnScope<object, IToken> z = default(IAstRuleReturnScope<object, IToken>);


			// The rewrite streams collect tokens, or subtrees for the "rule" streams, as they are
			// matched. The rewrite step can then replay them in the order the tree shape needs,
			// not the order they were read. The description string only labels the stream in
			// rewrite errors.
			Antlr.Runtime.Tree.RewriteRuleTokenStream stream_Equal = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor,"token Equal");
			Antlr.Runtime.Tree.RewriteRuleTokenStream stream_Const = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor,"token Const");
			Antlr.Runtime.Tree.RewriteRuleTokenStream stream_Decl = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor,"token Decl");
			Antlr.Runtime.Tree.RewriteRuleTokenStream stream_Id = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor,"token Id");
			Antlr.Runtime.Tree.RewriteRuleTokenStream stream_Global = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor,"token Global");
			RewriteRuleSubtreeStream stream_newline = new RewriteRuleSubtreeStream(adaptor, "rule newline");
			RewriteRuleSubtreeStream stream_lit = new RewriteRuleSubtreeStream(adaptor, "rule lit");
			RewriteRuleSubtreeStream stream_dataType = new RewriteRuleSubtreeStream(adaptor, "rule dataType");
			RewriteRuleSubtreeStream stream_eof = new RewriteRuleSubtreeStream(adaptor, "rule eof");
			RewriteRuleSubtreeStream stream_idOrArray = new RewriteRuleSubtreeStream(adaptor, "rule idOrArray");
			RewriteRuleSubtreeStream stream_aggregate = new RewriteRuleSubtreeStream(adaptor, "rule aggregate");
			try 
			{
				// All three alternatives begin with the same modifiers and type, so the branch is
				// chosen by peeking past that prefix without consuming anything. The initial 3 is
				// always overwritten or replaced by a thrown exception.
				int alt332 = 3;

				// ( Decl )? ( Global )? ( Const )? in front of the data type
				int LA332_offset = 1;
				int LA332_state = 0;
				// The modifiers are only recognised in the order Decl, Global, Const, and each one
				// found moves the offset by one. For "DECL GLOBAL INT x" the offset goes 1, 2, 3
				// and ends on INT.
				if ( (input.LA(LA332_offset) == Decl) )
				{
					LA332_offset++;
					LA332_state = 1;
				}
				if ( (input.LA(LA332_offset) == Global) )
				{
					LA332_offset++;
					LA332_state = 2;
				}
				if ( (input.LA(LA332_offset) == Const) )
				{
					LA332_offset++;
					LA332_state = 3;
				}

				// dataType
				int LA332_typeState;
				// The lookahead treats the type as exactly one token: one of the primitive
				// keywords or an Id naming a user type. Any other token throws before anything is
				// consumed.
				switch ( input.LA(LA332_offset) )
				{
				case BooleanPrimitiveType:
					LA332_typeState = 4;
					break;
				case IntPrimitiveType:
					LA332_typeState = 5;
					break;
				case RealPrimitiveType:
					LA332_typeState = 6;
					break;
				case CharacterPrimitiveType:
					LA332_typeState = 7;
					break;
				case Id:
					LA332_typeState = 8;
					break;
				case IntegerPrimitiveType:
					LA332_typeState = 9;
					break;
				default:
					NoViableAltException nvae_d332s0 =
					    new NoViableAltException("", Brake, LA332_state, input);
					throw nvae_d332s0;
				}

				// The token after the type settles the form. An Id name needs one more token of
				// lookahead, while a Comma directly after the type goes straight to the list form.
				int LA332_name = input.LA(LA332_offset + 1);
				if ( (LA332_name == Id) )
				{
					switch ( input.LA(LA332_offset + 2) )
					{
					case Equal:
					{
						// For "DECL INT x = 5", LA(1) is Decl, so the type is read at offset 2,
						// the name at 3 and Equal at 4. This selects the initialised form.
						alt332 = 1;
					}
					break;
					case EOF:
					case Newline:
					{
						// A single name that ends the line or the input is the bare form, as in
						// "INT x" followed by a newline.
						alt332 = 2;
					}
					break;
					case Comment:
					{
						// A trailing comment is looked past by one token. "INT x ;note" followed
						// by Newline or EOF still selects the bare form, while anything else after
						// the comment throws.
						int LA332_end = input.LA(LA332_offset + 3);
						if ( (LA332_end == Newline || LA332_end == EOF) )
						{
							alt332 = 2;
						}
						else 
						{
							NoViableAltException nvae_d332s1 =
							    new NoViableAltException("", Brake, AnoutOff, input);
							throw nvae_d332s1;
						}
					}
					break;
					case BracketSquareLeft:
					case Comma:
					case Id:
					{
						// An opening square bracket (array bounds), a Comma or a further Id after
						// the name all go to the list form, which idOrArray parses. For example,
						// "INT x[3]" lands here.
						alt332 = 3;
					}
					break;
					default:
						NoViableAltException nvae_d332s2 =
						    new NoViableAltException("", Brake, And, input);
						throw nvae_d332s2;
					}
				}
				else if ( (LA332_name == Comma) )
				{
					alt332 = 3;
				}
				else 
				{
					// No Id or Comma follows the type, so none of the three forms can start here.
					NoViableAltException nvae_d332s3 =
					    new NoViableAltException("", Brake, LA332_typeState, input);
					throw nvae_d332s3;
				}

				// Each branch re-reads the prefix from LA(1) with real matches. The lookahead
				// above consumed nothing, so the input still sits on the first modifier or on the
				// type.
				switch (alt332) 
				{
				case 1 :
					// ( Decl )? ( Global )? ( Const )? dataType Id Equal (t= lit |v= aggregate ) ( newline | eof )
					{
					// ( Decl )?
					int alt235 = 2;
					// Each optional modifier is matched only when it is the very next token. Once
					// matched, it is pushed into its stream so the rewrite can add it as a child.
					int LA235_0 = input.LA(1);
					if ( (LA235_0 == Decl) )
					{
						alt235 = 1;
					}
					switch (alt235) 
					{
					case 1 :
						// Decl
						{
						string_literal549=(IToken)Match(input,Decl,Follow._Decl_in_variableDeclaration5728);
						stream_Decl.Add(string_literal549);
						}
						break;

					}

					// ( Global )?
					int alt236 = 2;
					int LA236_0 = input.LA(1);
					if ( (LA236_0 == Global) )
					{
						alt236 = 1;
					}
					switch (alt236) 
					{
					case 1 :
						// Global
						{
						string_literal550=(IToken)Match(input,Global,Follow._Global_in_variableDeclaration5731);
						stream_Global.Add(string_literal550);
						}
						break;

					}

					// ( Const )?
					int alt237 = 2;
					int LA237_0 = input.LA(1);
					if ( (LA237_0 == Const) )
					{
						alt237 = 1;
					}
					switch (alt237) 
					{
					case 1 :
						// Const
						{
						string_literal551=(IToken)Match(input,Const,Follow._Const_in_variableDeclaration5734);
						stream_Const.Add(string_literal551);
						}
						break;

					}

					// PushFollow and PopFollow bracket the sub-rule call so error recovery inside
					// dataType knows which tokens may follow. The returned subtree is kept for the
					// rewrite.
					PushFollow(Follow._dataType_in_variableDeclaration5737);
					dataType552 = dataType();
					PopFollow();
					stream_dataType.Add(dataType552.Tree);
					// The name and the equals sign must follow the type directly. Both are
					// recorded, although the rewrite always places Equal right after the name.
					Id553=(IToken)Match(input,Id,Follow._Id_in_variableDeclaration5739);
					stream_Id.Add(Id553);

					Equal554=(IToken)Match(input,Equal,Follow._Equal_in_variableDeclaration5741);
					stream_Equal.Add(Equal554);

					// (t= lit |v= aggregate )
					int alt238 = 2;
					int LA238_0 = input.LA(1);
					// A literal is recognised either by a token type in the
					// LiteralBin..LiteralString range or by a leading Minus, Not or Plus. The
					// range test depends on those literal token types being numbered
					// consecutively. An opening curly brace starts an aggregate, so "= -3" takes
					// the lit path and "= {X 1}" takes the aggregate path.
					if ( ((LA238_0 >= LiteralBin && LA238_0 <= LiteralString) || LA238_0 == Minus || LA238_0 == Not || LA238_0 == Plus) )
					{
						alt238 = 1;
					}
					else if ( (LA238_0 == BracketCurlyLeft) )
					{
						alt238 = 2;
					}
					else 
					{
						NoViableAltException nvae_d238s0 =
						    new NoViableAltException("", BlendingParameterSecondCDis, 0, input);
						throw nvae_d238s0;
					}
					switch (alt238) 
					{
					case 1 :
						// t= lit
						{
						PushFollow(Follow._lit_in_variableDeclaration5744);
						t = lit();
						PopFollow();
						stream_lit.Add(t.Tree);
						}
						break;
					case 2 :
						// v= aggregate
						{
						PushFollow(Follow._aggregate_in_variableDeclaration5748);
						v = aggregate();
						PopFollow();
						stream_aggregate.Add(v.Tree);
						}
						break;

					}

					// ( newline |y= eof )
					int alt239 = 2;
					int LA239_0 = input.LA(1);
					// The terminator choice works as follows. EOF goes to eof and Newline goes to
					// newline. A Comment is decided by the token after it, and it is not consumed
					// here, so the chosen rule starts with the Comment as its first token.
					if ( (LA239_0 == EOF) )
					{
						alt239 = 2;
					}
					else if ( (LA239_0 == Comment) )
					{
						int LA239_1 = input.LA(2);
						if ( (LA239_1 == Newline) )
						{
							alt239 = 1;
						}
						else if ( (LA239_1 == EOF) )
						{
							alt239 = 2;
						}
						else 
						{
							NoViableAltException nvae_d239s1 =
							    new NoViableAltException("", BlendingParameterSecondCOri, 1, input);
							throw nvae_d239s1;
						}
					}
					else if ( (LA239_0 == Newline) )
					{
						alt239 = 1;
					}
					else 
					{
						NoViableAltException nvae_d239s0 =
						    new NoViableAltException("", BlendingParameterSecondCOri, 0, input);
						throw nvae_d239s0;
					}
					switch (alt239) 
					{
					case 1 :
						// newline
						{
						PushFollow(Follow._newline_in_variableDeclaration5752);
						newline555 = newline();
						PopFollow();
						stream_newline.Add(newline555.Tree);
						}
						break;
					case 2 :
						// y= eof
						{
						PushFollow(Follow._eof_in_variableDeclaration5756);
						y = eof();
						PopFollow();
						stream_eof.Add(y.Tree);
						}
						break;

					}



					{
					// AST REWRITE
					retval.Tree = root_0;
					RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

					// The rewrite starts a fresh tree under a nil root. root_1 becomes a
					// VariableDeclaration node, and children are pulled from the streams in the
					// order the rewrite lists them.
					root_0 = (object)adaptor.Nil();
					// -> ^( VariableDeclaration ( Decl )? ( Global )? ( Const )? dataType Id ( Equal )? ^( ConstantValue ( lit )? ( aggregate )? ) ( newline )? ( eof )? )
					{
						object root_1 = (object)adaptor.Nil();
						root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(VariableDeclaration, "VariableDeclaration"), root_1);

						// ( Decl )?
						if ( stream_Decl.HasNext )
						{
							adaptor.AddChild(root_1, stream_Decl.NextNode());

						}
						// An optional child is added only when its stream holds an element. Reset
						// rewinds the stream's cursor once the element has been used.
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

						// The type and the name were both matched in this branch, so these two
						// pulls always find an element.
						adaptor.AddChild(root_1, stream_dataType.NextTree());
						adaptor.AddChild(root_1, stream_Id.NextNode());
						// ( Equal )?
						if ( stream_Equal.HasNext )
						{
							// Equal is always matched in this branch, so this check always adds it
							// as a child.
							adaptor.AddChild(root_1, stream_Equal.NextNode());

						}
						stream_Equal.Reset();

						// ^( ConstantValue ( lit )? ( aggregate )? )
						{
						object root_2 = (object)adaptor.Nil();
						// ConstantValue wraps the initial value. The value choice above fills only
						// one of the lit and aggregate streams, so exactly one of the two checks
						// below adds a child.
						root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(ConstantValue, "ConstantValue"), root_2);

						// ( lit )?
						if ( stream_lit.HasNext )
						{
							adaptor.AddChild(root_2, stream_lit.NextTree());

						}
						stream_lit.Reset();
						// ( aggregate )?
						if ( stream_aggregate.HasNext )
						{
							adaptor.AddChild(root_2, stream_aggregate.NextTree());

						}
						stream_aggregate.Reset();

						adaptor.AddChild(root_1, root_2);
						}
						// ( newline )?
						if ( stream_newline.HasNext )
						{
							// Only one of newline and eof was matched, so exactly one of these two
							// terminator children is added.
							adaptor.AddChild(root_1, stream_newline.NextTree());

						}
						stream_newline.Reset();
						// ( eof )?
						if ( stream_eof.HasNext )
						{
							adaptor.AddChild(root_1, stream_eof.NextTree());

						}
						stream_eof.Reset();

						// The declaration node hangs under the nil root here, and
						// RulePostProcessing unwraps it at the end.
						adaptor.AddChild(root_0, root_1);
					}

					retval.Tree = root_0;
					}
					}
					break;
				// This branch handles the same modifier and type prefix with a single name. Its
				// tree has no Equal and no ConstantValue child.
				case 2 :
					// ( Decl )? ( Global )? ( Const )? dataType Id ( newline | eof )
					{
					// ( Decl )?
					int alt240 = 2;
					int LA240_0 = input.LA(1);
					if ( (LA240_0 == Decl) )
					{
						alt240 = 1;
					}
					switch (alt240) 
					{
					case 1 :
						// Decl
						{
						string_literal556=(IToken)Match(input,Decl,Follow._Decl_in_variableDeclaration5816);
						stream_Decl.Add(string_literal556);
						}
						break;

					}

					// ( Global )?
					int alt241 = 2;
					int LA241_0 = input.LA(1);
					if ( (LA241_0 == Global) )
					{
						alt241 = 1;
					}
					switch (alt241) 
					{
					case 1 :
						// Global
						{
						string_literal557=(IToken)Match(input,Global,Follow._Global_in_variableDeclaration5819);
						stream_Global.Add(string_literal557);
						}
						break;

					}

					// ( Const )?
					int alt242 = 2;
					int LA242_0 = input.LA(1);
					if ( (LA242_0 == Const) )
					{
						alt242 = 1;
					}
					switch (alt242) 
					{
					case 1 :
						// Const
						{
						string_literal558=(IToken)Match(input,Const,Follow._Const_in_variableDeclaration5822);
						stream_Const.Add(string_literal558);
						}
						break;

					}

					PushFollow(Follow._dataType_in_variableDeclaration5825);
					dataType559 = dataType();
					PopFollow();
					stream_dataType.Add(dataType559.Tree);
					Id560=(IToken)Match(input,Id,Follow._Id_in_variableDeclaration5827);
					stream_Id.Add(Id560);

					// ( newline |y= eof )
					int alt243 = 2;
					// This uses the same terminator rule as the initialised form: a Comment is
					// resolved by the token that follows it and is left for the called rule.
					int LA243_0 = input.LA(1);
					if ( (LA243_0 == EOF) )
					{
						alt243 = 2;
					}
					else if ( (LA243_0 == Comment) )
					{
						int LA243_1 = input.LA(2);
						if ( (LA243_1 == Newline) )
						{
							alt243 = 1;
						}
						else if ( (LA243_1 == EOF) )
						{
							alt243 = 2;
						}
						else 
						{
							NoViableAltException nvae_d243s1 =
							    new NoViableAltException("", BracketCurlyLeft, 1, input);
							throw nvae_d243s1;
						}
					}
					else if ( (LA243_0 == Newline) )
					{
						alt243 = 1;
					}
					else 
					{
						NoViableAltException nvae_d243s0 =
						    new NoViableAltException("", BracketCurlyLeft, 0, input);
						throw nvae_d243s0;
					}
					switch (alt243) 
					{
					case 1 :
						// newline
						{
						PushFollow(Follow._newline_in_variableDeclaration5830);
						newline561 = newline();
						PopFollow();
						stream_newline.Add(newline561.Tree);
						}
						break;
					case 2 :
						// y= eof
						{
						PushFollow(Follow._eof_in_variableDeclaration5834);
						y = eof();
						PopFollow();
						stream_eof.Add(y.Tree);
						}
						break;

					}



					{
					// AST REWRITE
					retval.Tree = root_0;
					RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

					root_0 = (object)adaptor.Nil();
					// -> ^( VariableDeclaration ( Decl )? ( Global )? ( Const )? dataType Id ( newline )? ( eof )? )
					{
						object root_1 = (object)adaptor.Nil();
						// The bare form builds a VariableDeclaration from the modifiers present,
						// the type, the name and one terminator subtree.
						root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(VariableDeclaration, "VariableDeclaration"), root_1);

						// ( Decl )?
						if ( stream_Decl.HasNext )
						{
							adaptor.AddChild(root_1, stream_Decl.NextNode());

						}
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
						// ( newline )?
						if ( stream_newline.HasNext )
						{
							adaptor.AddChild(root_1, stream_newline.NextTree());

						}
						stream_newline.Reset();
						// ( eof )?
						if ( stream_eof.HasNext )
						{
							adaptor.AddChild(root_1, stream_eof.NextTree());

						}
						stream_eof.Reset();

						adaptor.AddChild(root_0, root_1);
					}

					retval.Tree = root_0;
					}
					}
					break;
				// The list form handles names separated by commas and names with array bounds, all
				// parsed through idOrArray.
				case 3 :
					// ( Decl )? ( Global )? ( Const )? dataType ( idOrArray )+ ( newline |z= eof )
					{
					// ( Decl )?
					int alt244 = 2;
					int LA244_0 = input.LA(1);
					if ( (LA244_0 == Decl) )
					{
						alt244 = 1;
					}
					switch (alt244) 
					{
					case 1 :
						// Decl
						{
						string_literal562=(IToken)Match(input,Decl,Follow._Decl_in_variableDeclaration5880);
						stream_Decl.Add(string_literal562);
						}
						break;

					}

					// ( Global )?
					int alt245 = 2;
					int LA245_0 = input.LA(1);
					if ( (LA245_0 == Global) )
					{
						alt245 = 1;
					}
					switch (alt245) 
					{
					case 1 :
						// Global
						{
						string_literal563=(IToken)Match(input,Global,Follow._Global_in_variableDeclaration5883);
						stream_Global.Add(string_literal563);
						}
						break;

					}

					// ( Const )?
					int alt246 = 2;
					int LA246_0 = input.LA(1);
					if ( (LA246_0 == Const) )
					{
						alt246 = 1;
					}
					switch (alt246) 
					{
					case 1 :
						// Const
						{
						string_literal564=(IToken)Match(input,Const,Follow._Const_in_variableDeclaration5886);
						stream_Const.Add(string_literal564);
						}
						break;

					}

					PushFollow(Follow._dataType_in_variableDeclaration5889);
					dataType565 = dataType();
					PopFollow();
					stream_dataType.Add(dataType565.Tree);
					// ( idOrArray )+
					int cnt247 = 0;
					// Each pass parses one idOrArray while the next token is an Id or a Comma, and
					// the loop stops at the first other token. The parse loop does not check
					// separators itself, so it only counts how many idOrArray parses succeeded.
					while (true)
					{
						int alt247 = 2;
						int LA247_0 = input.LA(1);
						if ( (LA247_0 == Id || LA247_0 == Comma) )
						{
							alt247 = 1;
						}

						if ( alt247 == 1 )
						{
							// idOrArray
							PushFollow(Follow._idOrArray_in_variableDeclaration5891);
							idOrArray566 = idOrArray();
							PopFollow();
							stream_idOrArray.Add(idOrArray566.Tree);
						}
						else 
						{
							// Stopping is allowed only after at least one idOrArray. With zero
							// parses an EarlyExitException is thrown at the offending token.
							if ( cnt247 >= 1 ) break;
							EarlyExitException eee = new EarlyExitException(BracketSquareLeft, input);
							throw eee;
						}
						cnt247++;
					}

					// ( newline |z= eof )
					int alt248 = 2;
					// This is the same terminator decision again. A Comment with neither Newline
					// nor EOF after it throws.
					int LA248_0 = input.LA(1);
					if ( (LA248_0 == EOF) )
					{
						alt248 = 2;
					}
					else if ( (LA248_0 == Comment) )
					{
						int LA248_1 = input.LA(2);
						if ( (LA248_1 == Newline) )
						{
							alt248 = 1;
						}
						else if ( (LA248_1 == EOF) )
						{
							alt248 = 2;
						}
						else 
						{
							NoViableAltException nvae_d248s1 =
							    new NoViableAltException("", BracketSquareRight, 1, input);
							throw nvae_d248s1;
						}
					}
					else if ( (LA248_0 == Newline) )
					{
						alt248 = 1;
					}
					else 
					{
						NoViableAltException nvae_d248s0 =
						    new NoViableAltException("", BracketSquareRight, 0, input);
						throw nvae_d248s0;
					}
					switch (alt248) 
					{
					case 1 :
						// newline
						{
						PushFollow(Follow._newline_in_variableDeclaration5896);
						newline567 = newline();
						PopFollow();
						stream_newline.Add(newline567.Tree);
						}
						break;
					case 2 :
						// z= eof
						{
						PushFollow(Follow._eof_in_variableDeclaration5900);
						z = eof();
						PopFollow();
						stream_eof.Add(z.Tree);
						}
						break;

					}



					{
					// AST REWRITE
					retval.Tree = root_0;
					RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

					root_0 = (object)adaptor.Nil();
					// -> ^( VariableDeclaration ( Decl )? ( Global )? ( Const )? dataType ( idOrArray )+ ( newline )? ( eof )? )
					{
						object root_1 = (object)adaptor.Nil();
						root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(VariableDeclaration, "VariableDeclaration"), root_1);

						// ( Decl )?
						if ( stream_Decl.HasNext )
						{
							adaptor.AddChild(root_1, stream_Decl.NextNode());

						}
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
						// The "+" in the rewrite needs at least one collected idOrArray. The parse
						// loop already required one, so this check only protects the rewrite step
						// itself.
						if ( !(stream_idOrArray.HasNext) ) {
							throw new Antlr.Runtime.Tree.RewriteEarlyExitException();
						}
						// Every collected idOrArray subtree is added in the order it was parsed,
						// so "INT a, b[2]" keeps a before b.
						while ( stream_idOrArray.HasNext )
						{
							adaptor.AddChild(root_1, stream_idOrArray.NextTree());

						}
						stream_idOrArray.Reset();

						// ( newline )?
						if ( stream_newline.HasNext )
						{
							adaptor.AddChild(root_1, stream_newline.NextTree());

						}
						stream_newline.Reset();
						// ( eof )?
						if ( stream_eof.HasNext )
						{
							adaptor.AddChild(root_1, stream_eof.NextTree());

						}
						stream_eof.Reset();

						adaptor.AddChild(root_0, root_1);
					}

					retval.Tree = root_0;
					}
					}
					break;

				}
				// Stop is the last token consumed by whichever branch ran. For declarations ending
				// at EOF, that is the last token the eof rule took.
				retval.Stop = input.LT(-1);

				// RulePostProcessing turns a nil root with one child into that child, so callers
				// get the VariableDeclaration node itself.
				retval.Tree = (object)adaptor.RulePostProcessing(root_0);
				// The tree is stamped with the Start..Stop token range, which lets later passes
				// map it back to source positions.
				adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
			}
			catch (RecognitionException re)
			{
				// Any recognition error raised here is handled in this block. That includes the
				// lookahead errors thrown before anything was consumed. It is reported, recovery
				// skips ahead to resynchronise, and the result becomes an error node from Start to
				// the last consumed token, so the caller receives a tree instead of an exception.
				ReportError(re);
				Recover(input,re);
				retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
			}

			finally 
			{
			}
			// Callers always receive retval: either a declaration tree with its token range, or an
			// error node after recovery.
			return retval;
		}
	}
}
