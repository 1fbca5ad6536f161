/*
 * Turns external-function parameter forms and slash-separated paths from the token stream into AST
 * nodes through rewrite rules. extFctpParameter and paramElemExt each peek at up to three tokens
 * to choose between a plain form and a form carrying an indexerDeclaration. They delegate the type
 * and index parts to dataType and indexerDeclaration, then wrap the pieces in an
 * ExtParameterDefinition node. path calls pathPart once per Div Id pair, building one Path node
 * each time, and ends on a lone Div. Every rule here shares the parser's input stream and adaptor;
 * on a recognition error it reports it, resynchronizes and returns an error node instead of
 * throwing.
 */
using Antlr.Runtime;
using Hashtable = System.Collections.Hashtable;
using Antlr.Runtime.Tree;
using ANTLR.Base.SyntaxTree;
using System.IO;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

namespace  BelneVel.Krl2.SyntaxTree 
{
/// <summary>
/// A C# parser for krl programming language
/// </summary>
public partial class KrlTreeParser : Parser {
	/// <summary>
	/// Recognizes either "dataType Id Colon Id" or "dataType Id indexerDeclaration (Colon Id)?". It
	/// returns an ExtParameterDefinition subtree whose children are the type tree, any index tree,
	/// the first Id as the name and, when present, the Id after the colon as the inout child.
	/// </summary>
	[GrammarRule("extFctpParameter")]
	public AstParserRuleReturnScope<object, IToken> extFctpParameter()  {
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		// The first lookahead token is kept so the finished tree, or an error node, can be given
		// token boundaries from here to the last consumed token.
		retval.Start = input.LT(1);
		object root_0 = null;

		IToken Id1 = null;
		IToken Id2 = null;
		IToken Colon3 = null;
		IToken Colon4 = null;
		AstParserRuleReturnScope<object, IToken> dataType6 = null;
		AstParserRuleReturnScope<object, IToken> dataType7 = null;
		AstParserRuleReturnScope<object, IToken> indexerDeclaration8 = null;

		// These streams hold matched tokens and subtrees until the rewrite section turns them into
		// children of the result node.
		RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor, "token Id");
		RewriteRuleTokenStream stream_Colon = new RewriteRuleTokenStream(adaptor, "token Colon");
		RewriteRuleSubtreeStream stream_dataType = new RewriteRuleSubtreeStream(adaptor, "rule dataType");
		RewriteRuleSubtreeStream stream_indexerDeclaration = new RewriteRuleSubtreeStream(adaptor, "rule indexerDeclaration");
		try 
	   	{
			// The decision below only peeks at tokens and consumes nothing, so a
			// NoViableAltException thrown here leaves the input where the rule started, for
			// Recover to handle.
			int alt25 = 2;
			try 
			{
				int state25;
				// Only the six listed token types may start the parameter; the state value chosen
				// here is used only to describe the failure if the second token is not an Id.
				switch (input.LA(1)) 
				{
					case 46 : state25 = 1; break;
					case 177 : state25 = 2; break;
					case 239 : state25 = 3; break;
					case 70 : state25 = 4; break;
					case Id : state25 = 5; break;
					case 178 : state25 = 6; break;
					default :
						throw new NoViableAltException("", 72, 0, input);
				}
				if (input.LA(2) != Id) 
				{
					throw new NoViableAltException("", 72, state25, input);
				}
				// The third token settles the form: for "T a : b" it is Colon and alternative 1 is
				// taken, for "T a [ ..." it is BracketSquareLeft and alternative 2 is taken; any
				// other token is rejected.
				int LA25_7 = input.LA(3);
				if ((LA25_7==Colon)) 
				{
					alt25 = 1;
				}
				else if ((LA25_7==BracketSquareLeft)) 
				{
					alt25 = 2;
				}
				else 
				{
					throw new NoViableAltException("", 72, 7, input);
				}
			}
			finally 
			{
			}
			switch (alt25) 
		   	{
				case 1 :
					// A:\\generated\\KrlTreeLangaugeElements7704.g:249:4: dataType Id Colon Id
					{
					PushFollow(Follow._dataType_in_extFctpParameter6329);
					dataType6 = dataType();
					PopFollow();

					// Each PushFollow/PopFollow pair brackets a sub-rule call so that error
					// recovery inside dataType knows which tokens may follow it in this rule.
					stream_dataType.Add(dataType6.Tree);
					Id1=(IToken)Match(input,Id,Follow._Id_in_extFctpParameter6333); 
					stream_Id.Add(Id1);

					Colon3=(IToken)Match(input,Colon,Follow._Colon_in_extFctpParameter6335); 
					stream_Colon.Add(Colon3);

					Id2=(IToken)Match(input,Id,Follow._Id_in_extFctpParameter6339); 
					stream_Id.Add(Id2);


				
					// AST REWRITE
					// elements:          dataType, Id, Id
					// token labels:      
					// rule labels:       retval
					// token list labels: 
					// rule list labels:  
					// wildcard labels: 
					retval.Tree = root_0;
					// The two Id tokens go into separately named streams so the rewrite can place
					// the first one as the name and the second one as the inout child.
					RewriteRuleTokenStream stream_inout = new RewriteRuleTokenStream(adaptor, "token inout", Id2);
					RewriteRuleTokenStream stream_name = new RewriteRuleTokenStream(adaptor, "token name", Id1);
					RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

					root_0 = adaptor.Nil();
					// 250:7: -> ^( ExtParameterDefinition dataType name inout )
					{
						// ASTParameterExtParser.g:251:10: ^( ExtParameterDefinition dataType name inout )
						{
						object root_1 = adaptor.Nil();
						// BecomeRoot makes a new ExtParameterDefinition node the parent of the
						// empty nil list, so the children added next hang directly under it;
						// root_1 is then attached to the nil root_0.
						root_1 = adaptor.BecomeRoot((object)adaptor.Create(ExtParameterDefinition, "ExtParameterDefinition"), root_1);
						adaptor.AddChild(root_1, stream_dataType.NextTree());
						adaptor.AddChild(root_1, stream_name.NextNode());
						adaptor.AddChild(root_1, stream_inout.NextNode());

						adaptor.AddChild(root_0, root_1);
						}

					}

					retval.Tree = root_0;
					}
					break;
				case 2 :
					// ASTParameterExtParser.g:257:4: dataType Id indexerDeclaration ( Colon Id )?
					{
					PushFollow(Follow._dataType_in_extFctpParameter6364);
					dataType7 = dataType();
					PopFollow();

					stream_dataType.Add(dataType7.Tree);
					Id1=(IToken)Match(input,Id,Follow._Id_in_extFctpParameter6368); 
					stream_Id.Add(Id1);

					PushFollow(Follow._indexerDeclaration_in_extFctpParameter6370);
					indexerDeclaration8 = indexerDeclaration();
					PopFollow();

					stream_indexerDeclaration.Add(indexerDeclaration8.Tree);
					// ASTParameterExtParser.g:258:4: ( Colon Id )?
					int alt24 = 2;
					try 
					{
						// The optional Colon Id suffix is taken only when the very next token
						// after the index declaration is a Colon; otherwise alt24 stays 2 and Id2
						// remains null.
						int LA24_0 = input.LA(1);
						if ((LA24_0==Colon)) 
						{
							alt24 = 1;
						}
					}
					finally 
					{
					}
					switch (alt24) 
				   	{
				case 1 :
					// ASTParameterExtParser.g:259:4: Colon Id
					{
					Colon4=(IToken)Match(input,Colon,Follow._Colon_in_extFctpParameter6373); 
					stream_Colon.Add(Colon4);

					Id2=(IToken)Match(input,Id,Follow._Id_in_extFctpParameter6377); 
					stream_Id.Add(Id2);


					}
					break;

					}


				
					// AST REWRITE
					// elements:          Id, indexerDeclaration, Id, dataType
					// token labels:      
					// rule labels:       retval
					// token list labels: 
					// rule list labels:  
					// wildcard labels: 
					retval.Tree = root_0;
					// If the suffix was absent, Id2 is still null here and this stream is built
					// without an element to hand out.
					RewriteRuleTokenStream stream_inout = new RewriteRuleTokenStream(adaptor, "token inout", Id2);
					RewriteRuleTokenStream stream_name = new RewriteRuleTokenStream(adaptor, "token name", Id1);
					RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

					root_0 = adaptor.Nil();
					// 260:7: -> ^( ExtParameterDefinition dataType indexerDeclaration name inout )
					{
						// ASTParameterExtParser.g:261:10: ^( ExtParameterDefinition dataType indexerDeclaration name inout )
						{
						object root_1 = adaptor.Nil();
						root_1 = adaptor.BecomeRoot((object)adaptor.Create(ExtParameterDefinition, "ExtParameterDefinition"), root_1);
						adaptor.AddChild(root_1, stream_dataType.NextTree());
						adaptor.AddChild(root_1, stream_indexerDeclaration.NextTree());
						adaptor.AddChild(root_1, stream_name.NextNode());
						// HasNext guards the optional inout child, so "T a[...]" yields a node
						// with three children and "T a[...] : b" a node with four.
						if (stream_inout.HasNext)
						{
							adaptor.AddChild(root_1, stream_inout.NextNode());
						}

						adaptor.AddChild(root_0, root_1);
						}

					}

					retval.Tree = root_0;
					}
					break;

			}
			// LT(-1) is the last token consumed by this rule, which closes the span recorded for
			// the result tree.
			retval.Stop = input.LT(-1);

			// RulePostProcessing turns the nil root_0 holding a single child into that child, so
			// callers receive the ExtParameterDefinition node itself.
			retval.Tree = adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

		}
		catch (RecognitionException re) 
		{
			// ReportError records the problem and Recover skips input tokens to resynchronize, so
			// the enclosing rule can keep parsing after a malformed parameter.
			ReportError(re);
			Recover(input,re);
			// The error node spans from the rule's first token to the last token consumed during
			// recovery and takes the place of the normal tree.
			retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
		}
		finally 
		{
		}
		return retval;
	}
	// $ANTLR end "extFctpParameter"

	// $ANTLR start "paramElemExt"
	// ASTParameterExtParser.g:264:1: paramElemExt : ( dataType Colon Id -> ^( ExtParameterDefinition dataType Id ) | dataType indexerDeclaration ( Colon Id )? -> ^( ExtParameterDefinition dataType indexerDeclaration ( Id )? ) );
	[GrammarRule("paramElemExt")]
	private AstParserRuleReturnScope<object, IToken> paramElemExt()
	{
		// Recognizes the same two forms as extFctpParameter but without a name Id: "dataType Colon
		// Id" or "dataType indexerDeclaration (Colon Id)?". Each form is wrapped in an
		// ExtParameterDefinition node.
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);
		object root_0 = null;

		IToken Colon12 = null;
		IToken Id13 = null;
		IToken Colon16 = null;
		IToken Id17 = null;
		AstParserRuleReturnScope<object, IToken> dataType11 = null;
		AstParserRuleReturnScope<object, IToken> dataType14 = null;
		AstParserRuleReturnScope<object, IToken> indexerDeclaration15 = null;

		RewriteRuleTokenStream stream_Colon = new RewriteRuleTokenStream(adaptor, "token Colon");
		RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor, "token Id");
		RewriteRuleSubtreeStream stream_dataType = new RewriteRuleSubtreeStream(adaptor, "rule dataType");
		RewriteRuleSubtreeStream stream_indexerDeclaration = new RewriteRuleSubtreeStream(adaptor, "rule indexerDeclaration");
		try 
	   	{
			int alt26 = 2;
			try 
			{
				int state26;
				// The first token must be one of the six listed types; state26 only records which
				// one, for the error report.
				switch (input.LA(1)) 
				{
					case 46 : state26 = 1; break;
					case 177 : state26 = 2; break;
					case 239 : state26 = 3; break;
					case 70 : state26 = 4; break;
					case Id : state26 = 5; break;
					case 178 : state26 = 6; break;
					default :
						throw new NoViableAltException("", 74, 0, input);
				}
				// Here the second token decides, because no name Id sits between the type and what
				// follows it: Colon picks alternative 1 and BracketSquareLeft picks alternative 2.
				int LA26_1 = input.LA(2);
				if ((LA26_1==Colon)) 
				{
					alt26 = 1;
				}
				else if ((LA26_1==BracketSquareLeft)) 
				{
					alt26 = 2;
				}
				else 
				{
					// A token other than Colon or BracketSquareLeft after the type fails with the
					// state recorded for the first token.
					throw new NoViableAltException("", 74, state26, input);
				}
			}
			finally 
			{
			}
			switch (alt26) 
		   	{
				case 1 :
					// ASTParameterExtParser.g:265:4: dataType Colon Id
					{
					PushFollow(Follow._dataType_in_paramElemExt6415);
					dataType11 = dataType();
					PopFollow();

					stream_dataType.Add(dataType11.Tree);
					Colon12=(IToken)Match(input,Colon,Follow._Colon_in_paramElemExt6417); 
					stream_Colon.Add(Colon12);

					Id13=(IToken)Match(input,Id,Follow._Id_in_paramElemExt6419); 
					stream_Id.Add(Id13);


				
					// AST REWRITE
					// elements:          dataType, Id
					// token labels:      
					// rule labels:       retval
					// token list labels: 
					// rule list labels:  
					// wildcard labels: 
					retval.Tree = root_0;
					RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

					root_0 = adaptor.Nil();
					// 266:7: -> ^( ExtParameterDefinition dataType Id )
					{
						// ASTParameterExtParser.g:267:10: ^( ExtParameterDefinition dataType Id )
						{
						object root_1 = adaptor.Nil();
						root_1 = adaptor.BecomeRoot((object)adaptor.Create(ExtParameterDefinition, "ExtParameterDefinition"), root_1);
						adaptor.AddChild(root_1, stream_dataType.NextTree());
						// The only Id matched in this alternative is the one after the colon, so
						// it becomes the second child after the type.
						adaptor.AddChild(root_1, stream_Id.NextNode());

						adaptor.AddChild(root_0, root_1);
						}

					}

					retval.Tree = root_0;
					}
					break;
				case 2 :
					// ASTParameterExtParser.g:270:4: dataType indexerDeclaration ( Colon Id )?
					{
					PushFollow(Follow._dataType_in_paramElemExt6439);
					dataType14 = dataType();
					PopFollow();

					stream_dataType.Add(dataType14.Tree);
					PushFollow(Follow._indexerDeclaration_in_paramElemExt6441);
					indexerDeclaration15 = indexerDeclaration();
					PopFollow();

					stream_indexerDeclaration.Add(indexerDeclaration15.Tree);
					// ASTParameterExtParser.g:271:4: ( Colon Id )?
					int alt25 = 2;
					try 
					{
						int LA25_0 = input.LA(1);
						if ((LA25_0==Colon)) 
						{
							alt25 = 1;
						}
					}
					finally 
					{
					}
					switch (alt25) 
				   	{
				case 1 :
					// ASTParameterExtParser.g:272:5: Colon Id
					{
					Colon16=(IToken)Match(input,Colon,Follow._Colon_in_paramElemExt6444); 
					stream_Colon.Add(Colon16);

					Id17=(IToken)Match(input,Id,Follow._Id_in_paramElemExt6446); 
					stream_Id.Add(Id17);


					}
					break;

					}


				
					// AST REWRITE
					// elements:          Id, indexerDeclaration, dataType
					// token labels:      
					// rule labels:       retval
					// token list labels: 
					// rule list labels:  
					// wildcard labels: 
					retval.Tree = root_0;
					RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

					root_0 = adaptor.Nil();
					// 273:7: -> ^( ExtParameterDefinition dataType indexerDeclaration ( Id )? )
					{
						// ASTParameterExtParser.g:274:10: ^( ExtParameterDefinition dataType indexerDeclaration ( Id )? )
						{
						object root_1 = adaptor.Nil();
						root_1 = adaptor.BecomeRoot((object)adaptor.Create(ExtParameterDefinition, "ExtParameterDefinition"), root_1);
						// The trailing Id is added only when the Colon Id suffix matched, giving
						// either two or three children under the node.
						adaptor.AddChild(root_1, stream_dataType.NextTree());
						adaptor.AddChild(root_1, stream_indexerDeclaration.NextTree());
						// ASTParameterExtParser.g:275:10: ( Id )?
						if (stream_Id.HasNext)
						{
							adaptor.AddChild(root_1, stream_Id.NextNode());

						}
						// Reset rewinds the Id stream's read cursor after the optional element has
						// been taken.
						stream_Id.Reset();

						adaptor.AddChild(root_0, root_1);
						}

					}

					retval.Tree = root_0;
					}
					break;

			}
			retval.Stop = input.LT(-1);

			retval.Tree = adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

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
	// $ANTLR end "paramElemExt"

	// $ANTLR start "path"
	// A:\\generated\\KrlTreeLangaugeElements7704.g:555:1: path : ( pathPart )* Div ;
	[GrammarRule("path")]
	private AstParserRuleReturnScope<object, IToken> path() // throws RecognitionException [1]
	{   
		// Matches zero or more Div Id pairs followed by a closing Div. Each pair becomes a Path
		// subtree, and the closing Div is added after them as a plain node; all of them are
		// siblings under one nil root.
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);
		object root_0 = null;

		IToken Div19 = null;
		AstParserRuleReturnScope<object, IToken> pathPart18 = null;

		object Div19_tree=null;

		try 
    	{
			// A:\\generated\\KrlTreeLangaugeElements7704.g:559:4: ( pathPart )* Div
			{
			root_0 = (object)adaptor.Nil();

			// A:\\generated\\KrlTreeLangaugeElements7704.g:559:4: ( pathPart )*
			try 
	    	{
			    while (true) 
			    {
					int alt28 = 2;
					try 
					{
						// Three tokens of lookahead are needed because a pathPart and the final
						// Div both begin with Div, so a pair is taken only when another Div
						// follows its Id. For "/a/b/" the tokens Div Id Div Id Div give two
						// pathPart calls, and the lone final Div then ends the loop.
						if (input.LA(1)==Div && input.LA(2)==Id && input.LA(3)==Div) 
						{
							alt28 = 1;
						}
					}
					finally 
					{
					}
					if (alt28 != 1) 
					{
						break;
					}
					// A:\\generated\\KrlTreeLangaugeElements7704.g:0:0: pathPart
					PushFollow(Follow._pathPart_in_path6475);
					pathPart18 = pathPart();
					PopFollow();

					adaptor.AddChild(root_0, pathPart18.Tree);
			    }
			}
			finally 
	    	{
			}

			// The closing Div is required. For input "/a" the loop takes nothing, this call
			// matches the leading Div, and the Id is left for the caller.
			Div19=(IToken)Match(input,Div,Follow._Div_in_path6478); 
			Div19_tree = (object)adaptor.Create(Div19);
			adaptor.AddChild(root_0, Div19_tree);


			   
			    ((AstParserRuleReturnScope<object, IToken>)retval).Stop = input.LT(-1);

			    // With only the closing Div, post-processing collapses the nil root to that single
			    // node; with one or more Path subtrees, the result stays a nil-rooted list of
			    // siblings.
			    retval.Tree = adaptor.RulePostProcessing(root_0);
			    adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

			}

	    }
		catch (RecognitionException re) 
		{
			ReportError(re);
			Recover(input,re);
			retval.Tree = (object)adaptor.ErrorNode(input, ((AstParserRuleReturnScope<object, IToken>)retval).Start, input.LT(-1), re);
		
		}
		finally 
    	{
		}
		return retval;
	}

	// $ANTLR start "pathPart"
	// A:\\generated\\KrlTreeLangaugeElements7704.g:561:1: pathPart : Div Id -> ^( Path Div Id ) ;
	[GrammarRule("pathPart")]
	private AstParserRuleReturnScope<object, IToken> pathPart() // throws RecognitionException [1]
	{   
		// Consumes exactly one Div followed by one Id and rebuilds them as the two children of a
		// new Path node.
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);
		object root_0 = null;

		IToken Div20 = null;
		IToken Id21 = null;

		RewriteRuleTokenStream stream_Div = new RewriteRuleTokenStream(adaptor,"token Div");
		RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");

		try 
    	{
			// A:\\generated\\KrlTreeLangaugeElements7704.g:563:4: ( Div Id -> ^( Path Div Id ) )
			// A:\\generated\\KrlTreeLangaugeElements7704.g:563:4: Div Id
			{
			// A mismatch that Match cannot recover from raises a RecognitionException, which is
			// handled in the catch below rather than propagating to path.
			Div20=(IToken)Match(input,Div,Follow._Div_in_pathPart6489);  
			stream_Div.Add(Div20);

			Id21=(IToken)Match(input,Id,Follow._Id_in_pathPart6491);  
			stream_Id.Add(Id21);



			// AST REWRITE
			// elements:          Div, Id
			// token labels:      
			// rule labels:       retval
			// token list labels: 
			// rule list labels:  
			// wildcard labels: 
			retval.Tree = root_0;
			RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

			root_0 = (object)adaptor.Nil();
			// 564:7: -> ^( Path Div Id )
			{
			    // A:\\generated\\KrlTreeLangaugeElements7704.g:565:10: ^( Path Div Id )
			    {
			    object root_1 = (object)adaptor.Nil();
			    // Path is the root, and the Div and the Id become its children in source order, so
			    // "/a" becomes Path(/, a).
			    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(Path, "Path"), root_1);

			    adaptor.AddChild(root_1, stream_Div.NextNode());
				adaptor.AddChild(root_1, stream_Id.NextNode());

			    adaptor.AddChild(root_0, root_1);
			    }

			}

			retval.Tree = root_0;

			   
			    ((AstParserRuleReturnScope<object, IToken>)retval).Stop = input.LT(-1);

			    // root_0 holds just the Path node, which post-processing returns on its own.
			    retval.Tree = adaptor.RulePostProcessing(root_0);
			    adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

			}

	    }
		catch (RecognitionException re) 
		{
			// On failure the caller still receives a tree, in this case an error node, so path
			// simply adds it as another child.
			ReportError(re);
			Recover(input,re);
			retval.Tree = (object)adaptor.ErrorNode(input, ((AstParserRuleReturnScope<object, IToken>)retval).Start, input.LT(-1), re);
		
		}
		finally 
    	{
		}
		return retval;
	}
}
}
