/*
 * Builds syntax trees for three grammar rules: an Id, or a Comma followed by an Id, either with an
 * optional indexer; an array initialization; and an Ext declaration. Each rule runs the same way.
 * It records its start token and predicts an alternative from one or two lookahead tokens. It then
 * matches tokens and calls sub-rules, queuing their results in rewrite streams, and builds the
 * output tree from those streams under a new root. All three share the parser's input stream, tree
 * adaptor and follow stack. Each sub-rule call sits between PushFollow and PopFollow so that error
 * recovery knows what may follow. A RecognitionException is reported, the parser resynchronizes,
 * and an error node is returned in place of the tree.
 */
namespace BelneVel.Krl2.SyntaxTree {
  using System.Xml.Serialization;
  using System.Xml.Schema;
  using Antlr.Runtime;
  using Antlr.Runtime.Tree;

  public partial class KrlTreeParser : Parser {

    // $ANTLR start "idOrArray"
    // KRL\\KrlTreeParser.g:201:1: idOrArray : (a= Id ( indexerDeclaration )? -> Id ( indexerDeclaration )? |b= Comma Id ( indexerDeclaration )? -> Comma Id ( indexerDeclaration )? );
    [GrammarRule("idOrArray")]
    private AstParserRuleReturnScope<object, IToken> idOrArray()
    {
    	// retval carries the start and stop tokens and the output tree back to the caller; Start
    	// is read before anything is consumed, so it is the rule's first token.
    	AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
    	retval.Start = input.LT(1);

    	// root_0 stays null until a rewrite runs; if prediction or a match fails first, the catch
    	// block builds the returned tree from an error node.
    	object root_0 = null;

    	IToken a = null;
    	IToken b = null;
    	AstParserRuleReturnScope<object, IToken> indexerDeclaration3 = null;
    	IToken Id4 = null;
    	AstParserRuleReturnScope<object, IToken> indexerDeclaration6 = null;

    	// Matched tokens and sub-rule trees go into these streams rather than straight into the
    	// tree, so the rewrite below can reorder them, drop some and hang them under a new root.
    	RewriteRuleTokenStream stream_Comma = new RewriteRuleTokenStream(adaptor, "token Comma");
    	RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor, "token Id");
    	RewriteRuleSubtreeStream stream_indexerDeclaration = new RewriteRuleSubtreeStream(adaptor, "rule indexerDeclaration");
    	try 
    	{
    		// KRL\KrlTreeParser.g:202:4: (a= Id ( indexerDeclaration )? -> Id ( indexerDeclaration )? |b= Comma Id ( indexerDeclaration )? -> Comma Id ( indexerDeclaration )? )
    		int alt188 = 2;
    		try 
    		{
    			// One token of lookahead picks the alternative: Id selects the bare form and Comma
    			// the comma-led form; any other token raises NoViableAltException, which the outer
    			// catch handles.
    			int LA188_0 = input.LA(1);

    			if ((LA188_0 == Id))
    			{
    				alt188 = 1;
    			}
    			else if ((LA188_0 == Comma))
    			{
    				alt188 = 2;
    			}
    			else 
    			{
    			    NoViableAltException nvae188 = new NoViableAltException("", 56, 0, input);

    			    throw nvae188;
    			}
    		}
    		finally
    		{
    		}
    		switch (alt188) 
    		{
    		case 1:
    			// KRL\KrlTreeParser.g:202:6: a= Id ( indexerDeclaration )?
    			{
    			// Match consumes the expected token type; the follow set passed with it is what
    			// the runtime uses if it has to recover from a mismatch.
    			a=(IToken)Match(input,Id,Follow._Id_in_idOrArray5952); 
    			stream_Id.Add(a);

    			// KRL\KrlTreeParser.g:202:11: ( indexerDeclaration )?
    			int alt186 = 2;
    			try 
    			{
    				// The indexer is optional and attempted only when the next token is
    				// BracketSquareLeft; otherwise alt186 keeps its default of 2 and the switch
    				// skips it.
    				int LA186_0 = input.LA(1);

    				if ((LA186_0 == BracketSquareLeft))
    				{
    					alt186 = 1;
    				}
    			}
    			finally
    			{
    			}
    			switch (alt186) 
    			{
    			    case 1:
    			        // KRL\KrlTreeParser.g:202:12: indexerDeclaration
    			        {
    			        	// Pushing the follow set before the sub-rule call and popping it
    			        	// afterwards keeps the follow stack balanced, which recovery inside
    			        	// the sub-rule relies on.
    			        	PushFollow(Follow._indexerDeclaration_in_idOrArray5954);
    			        	indexerDeclaration3 =indexerDeclaration();
    			        	PopFollow();

    			        	stream_indexerDeclaration.Add(indexerDeclaration3.Tree);

    			        }
    			        break;

    			}



    			// AST REWRITE
    			// elements:          indexerDeclaration, Id
    			// token labels:      
    			// rule labels:       retval
    			// token list labels: 
    			// rule list labels:  
    			// wildcard labels: 
    			retval.Tree = root_0;
    			RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    			// The rewrite starts from a nil root, makes a new IdOrArray node the root of
    			// root_1, then adds the Id and the indexer tree if one was parsed. For example, Id
    			// plus an indexer gives ^(IdOrArray Id indexer), and a lone Id gives ^(IdOrArray
    			// Id).
    			root_0 = (object)adaptor.Nil();
    			// 202:32: -> Id ( indexerDeclaration )?
    			{
    			    object root_1 = (object)adaptor.Nil();
    			    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(IdOrArray, "IdOrArray"), root_1);

    			    adaptor.AddChild(root_1, stream_Id.NextNode());
    			    // KRL\\KrlTreeParser.g:202:44: ( indexerDeclaration )?
    			    if (stream_indexerDeclaration.HasNext)
    			    {
    			        adaptor.AddChild(root_1, stream_indexerDeclaration.NextTree());

    			    }
    			    // Reset rewinds the stream so a later reference in the same rewrite could read
    			    // it again; here it is read at most once.
    			    stream_indexerDeclaration.Reset();

    			    // root_1 is added under the nil root_0; RulePostProcessing later collapses a
    			    // nil root with a single child into that child, so the caller receives the
    			    // IdOrArray node itself.
    			    adaptor.AddChild(root_0, root_1);
    			    }

    			retval.Tree = root_0;
    			}
    			break;
    		case 2:
    			// KRL\KrlTreeParser.g:203:6: b= Comma Id ( indexerDeclaration )?
    			{
    			// In this form the Comma token stays in the tree, giving ^(IdOrArray Comma Id
    			// indexer?), so the tree still shows that a comma came before the Id.
    			b=(IToken)Match(input,Comma,Follow._Comma_in_idOrArray5976); 
    			stream_Comma.Add(b);

    			Id4=(IToken)Match(input,Id,Follow._Id_in_idOrArray5978); 
    			stream_Id.Add(Id4);

    			// KRL\KrlTreeParser.g:203:17: ( indexerDeclaration )?
    			int alt187 = 2;
    			try 
    			{
    				int LA187_0 = input.LA(1);

    				if ((LA187_0 == BracketSquareLeft))
    				{
    					alt187 = 1;
    				}
    			}
    			finally
    			{
    			}
    			switch (alt187) 
    			{
    			    case 1:
    			        // KRL\KrlTreeParser.g:203:18: indexerDeclaration
    			        {
    			        	PushFollow(Follow._indexerDeclaration_in_idOrArray5980);
    			        	indexerDeclaration6 =indexerDeclaration();
    			        	PopFollow();

    			        	stream_indexerDeclaration.Add(indexerDeclaration6.Tree);

    			        }
    			        break;

    			}



    			// AST REWRITE
    			// elements:          indexerDeclaration, Id, Comma
    			// token labels:      
    			// rule labels:       retval
    			// token list labels: 
    			// rule list labels:  
    			// wildcard labels: 
    			retval.Tree = root_0;
    			RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    			root_0 = (object)adaptor.Nil();
    			// 203:38: -> Comma Id ( indexerDeclaration )?
    			{
    			    object root_1 = (object)adaptor.Nil();
    			    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(IdOrArray, "IdOrArray"), root_1);

    			    adaptor.AddChild(root_1, stream_Comma.NextNode());
    			    adaptor.AddChild(root_1, stream_Id.NextNode());
    			    // KRL\\KrlTreeParser.g:203:60: ( indexerDeclaration )?
    			    if (stream_indexerDeclaration.HasNext)
    			    {
    			        adaptor.AddChild(root_1, stream_indexerDeclaration.NextTree());

    			    }
    			    stream_indexerDeclaration.Reset();

    			    adaptor.AddChild(root_0, root_1);
    			    }

    			retval.Tree = root_0;
    			}
    			break;

    	}
    	// Stop is the last consumed token (LT(-1)); together with Start it gives the token range
    	// that SetTokenBoundaries records on the tree.
    	retval.Stop = input.LT(-1);

    	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    	adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

    	}

    	catch (RecognitionException re) 
    	{
    		// Recover skips tokens to resynchronize; the error node spans from the rule's start
    		// token to the last consumed token, so the caller gets a node instead of the
    		// exception.
    		ReportError(re);
    		Recover(input,re);
    		retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);

    	}
    	finally 
    	{
    	}
    	return retval;
    }
    // $ANTLR end "idOrArray"


    // $ANTLR start "arrayInitialization"
    // KRL\\KrlTreeParser.g:211:1: public arrayInitialization : idWithIndexer Equal ( lit | aggregate ) ( newline | eof ) -> ^( ArrayInitialization idWithIndexer Equal ^( ConstantValue ( lit )? ( aggregate )? ) ( newline )? ( eof )? ) ;
    [GrammarRule("arrayInitialization")]
    public AstParserRuleReturnScope<object, IToken> arrayInitialization()
    {
    	AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
    	retval.Start = input.LT(1);

    	object root_0 = null;

    	IToken Equal7 = null;
    	AstParserRuleReturnScope<object, IToken> idWithIndexer8 = null;
    	AstParserRuleReturnScope<object, IToken> lit9 = null;
    	AstParserRuleReturnScope<object, IToken> aggregate10 = null;
    	AstParserRuleReturnScope<object, IToken> newline11 = null;
    	AstParserRuleReturnScope<object, IToken> eof12 = null;

    	RewriteRuleTokenStream stream_Equal = new RewriteRuleTokenStream(adaptor, "token Equal");
    	RewriteRuleSubtreeStream stream_newline = new RewriteRuleSubtreeStream(adaptor, "rule newline");
    	RewriteRuleSubtreeStream stream_lit = new RewriteRuleSubtreeStream(adaptor, "rule lit");
    	RewriteRuleSubtreeStream stream_idWithIndexer = new RewriteRuleSubtreeStream(adaptor, "rule idWithIndexer");
    	RewriteRuleSubtreeStream stream_eof = new RewriteRuleSubtreeStream(adaptor, "rule eof");
    	RewriteRuleSubtreeStream stream_aggregate = new RewriteRuleSubtreeStream(adaptor, "rule aggregate");
    	try 
    	{
    		// KRL\KrlTreeParser.g:212:4: ( idWithIndexer Equal ( lit | aggregate ) ( newline | eof ) -> ^( ArrayInitialization idWithIndexer Equal ^( ConstantValue ( lit )? ( aggregate )? ) ( newline )? ( eof )? ) )
    		// KRL\KrlTreeParser.g:212:6: idWithIndexer Equal ( lit | aggregate ) ( newline | eof )
    		{
    		// The sequence is fixed: idWithIndexer, Equal, one value, then a line end or end of
    		// input; each piece is queued in its stream before the rewrite.
    		PushFollow(Follow._idWithIndexer_in_arrayInitialization6019);
    		idWithIndexer8 =idWithIndexer();
    		PopFollow();

    		stream_idWithIndexer.Add(idWithIndexer8.Tree);
    		Equal7=(IToken)Match(input,Equal,Follow._Equal_in_arrayInitialization6021); 
    		stream_Equal.Add(Equal7);

    		// KRL\KrlTreeParser.g:212:26: ( lit | aggregate )
    		int alt189 = 2;
    		try 
    		{
    			int LA189_0 = input.LA(1);

    			// A literal is predicted for token types from LiteralBin through LiteralString,
    			// types 201 and 212, and Plus; BracketCurlyLeft predicts an aggregate; any other
    			// token fails prediction with NoViableAltException.
    			if (((LA189_0 >= LiteralBin && LA189_0 <= LiteralString) || LA189_0 == 201 || LA189_0 == 212 || LA189_0 == Plus))
    			{
    				alt189 = 1;
    			}
    			else if ((LA189_0 == BracketCurlyLeft))
    			{
    				alt189 = 2;
    			}
    			else 
    			{
    			    NoViableAltException nvae189 = new NoViableAltException("", 57, 0, input);

    			    throw nvae189;
    			}
    		}
    		finally
    		{
    		}
    		switch (alt189) 
    		{
    		    case 1:
    		        // KRL\KrlTreeParser.g:212:27: lit
    		        {
    		        	PushFollow(Follow._lit_in_arrayInitialization6024);
    		        	lit9 =lit();
    		        	PopFollow();

    		        	stream_lit.Add(lit9.Tree);

    		        }
    		        break;
    		    case 2:
    		        // KRL\KrlTreeParser.g:212:31: aggregate
    		        {
    		        	PushFollow(Follow._aggregate_in_arrayInitialization6028);
    		        	aggregate10 =aggregate();
    		        	PopFollow();

    		        	stream_aggregate.Add(aggregate10.Tree);

    		        }
    		        break;

    		}

    		// KRL\KrlTreeParser.g:212:42: ( newline | eof )
    		int alt190 = 2;
    		try 
    		{
    			int LA190_0 = input.LA(1);

    			// Token type 76 needs a second token of lookahead: followed by Newline it selects
    			// the newline rule, followed by end of file the eof rule, and anything else fails.
    			// A Newline or end of file as the first token selects directly.
    			if ((LA190_0 == 76))
    			{
    				int LA190_1 = input.LA(2);

    				if ((LA190_1 == Newline))
    				{
    					alt190 = 1;
    				}
    				else if ((LA190_1 == TokenTypes.EndOfFile))
    				{
    					alt190 = 2;
    				}
    				else 
    				{
    				    NoViableAltException nvae190 = new NoViableAltException("", 58, 1, input);

    				    throw nvae190;
    				}
    			}
    			else if ((LA190_0 == Newline))
    			{
    				alt190 = 1;
    			}
    			else if ((LA190_0 == TokenTypes.EndOfFile))
    			{
    				alt190 = 2;
    			}
    			else 
    			{
    			    NoViableAltException nvae190 = new NoViableAltException("", 58, 0, input);

    			    throw nvae190;
    			}
    		}
    		finally
    		{
    		}
    		switch (alt190) 
    		{
    		    case 1:
    		        // KRL\KrlTreeParser.g:212:43: newline
    		        {
    		        	PushFollow(Follow._newline_in_arrayInitialization6032);
    		        	newline11 =newline();
    		        	PopFollow();

    		        	stream_newline.Add(newline11.Tree);

    		        }
    		        break;
    		    case 2:
    		        // KRL\KrlTreeParser.g:212:51: eof
    		        {
    		        	PushFollow(Follow._eof_in_arrayInitialization6036);
    		        	eof12 =eof();
    		        	PopFollow();

    		        	stream_eof.Add(eof12.Tree);

    		        }
    		        break;

    		}



    		// AST REWRITE
    		// elements:          Equal, lit, aggregate, idWithIndexer
    		// token labels:      
    		// rule labels:       retval
    		// token list labels: 
    		// rule list labels:  
    		// wildcard labels: 
    		retval.Tree = root_0;
    		RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    		// The rewrite builds ^(ArrayInitialization idWithIndexer Equal ^(ConstantValue value)
    		// lineEnd), keeping the Equal token as a child. For example, idWithIndexer Equal lit
    		// newline gives ^(ArrayInitialization idWithIndexer Equal ^(ConstantValue lit)
    		// newline).
    		root_0 = (object)adaptor.Nil();
    		// 213:4: -> ^( ArrayInitialization idWithIndexer Equal ^( ConstantValue ( lit )? ( aggregate )? ) ( newline )? ( eof )? )
    		{
    		    // KRL\\KrlTreeParser.g:213:7: ^( ArrayInitialization idWithIndexer Equal ^( ConstantValue ( lit )? ( aggregate )? ) ( newline )? ( eof )? )
    		    {
    		    object root_1 = (object)adaptor.Nil();
    		    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(ArrayInitialization, "ArrayInitialization"), root_1);

    		    adaptor.AddChild(root_1, stream_idWithIndexer.NextTree());
    		    adaptor.AddChild(root_1, stream_Equal.NextNode());
    		    // KRL\\KrlTreeParser.g:214:7: ^( ConstantValue ( lit )? ( aggregate )? )
    		    {
    		    object root_2 = (object)adaptor.Nil();
    		    // ConstantValue wraps the value: the switch above filled only one of the lit and
    		    // aggregate streams, so this node holds whichever value was parsed.
    		    root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(ConstantValue, "ConstantValue"), root_2);

    		    // KRL\\KrlTreeParser.g:215:9: ( lit )?
    		    if (stream_lit.HasNext)
    		    {
    		        adaptor.AddChild(root_2, stream_lit.NextTree());

    		    }
    		    stream_lit.Reset();
    		    // KRL\\KrlTreeParser.g:216:9: ( aggregate )?
    		    if (stream_aggregate.HasNext)
    		    {
    		        adaptor.AddChild(root_2, stream_aggregate.NextTree());

    		    }
    		    stream_aggregate.Reset();

    		    adaptor.AddChild(root_1, root_2);
    		    }
    		    // KRL\\KrlTreeParser.g:218:7: ( newline )?
    		    if (stream_newline.HasNext)
    		    {
    		        // The line end is handled the same way: whichever of newline or eof matched
    		        // becomes the last child, and the other optional adds nothing.
    		        adaptor.AddChild(root_1, stream_newline.NextTree());

    		    }
    		    stream_newline.Reset();
    		    // KRL\\KrlTreeParser.g:219:7: ( eof )?
    		    if (stream_eof.HasNext)
    		    {
    		        adaptor.AddChild(root_1, stream_eof.NextTree());

    		    }
    		    stream_eof.Reset();

    		    adaptor.AddChild(root_0, root_1);
    		    }

    		}

    		retval.Tree = root_0;
    		}

    		retval.Stop = input.LT(-1);

    		// Post-processing collapses the nil root, so the returned tree is the
    		// ArrayInitialization node, bounded by this rule's start and stop tokens.
    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

    	}

    	catch (RecognitionException re) 
    	{
    		ReportError(re);
    		Recover(input,re);
    		// As in the other rules, a failed prediction or match becomes an error node spanning
    		// the consumed tokens rather than an exception for the caller.
    		retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);

    	}
    	finally 
    	{
    	}
    	return retval;
    }
    // $ANTLR end "arrayInitialization"


    // $ANTLR start "extDeclaration"
    // KRL\\KrlTreeParser.g:227:1: public extDeclaration : Ext ( path )? Id BracketLeft ( paramElemExt )? ( Comma paramElemExt )* BracketRight newline -> ^( Ext ( path )? Id paramElemExt* newline ) ;
    [GrammarRule("extDeclaration")]
    public AstParserRuleReturnScope<object, IToken> extDeclaration()
    {
    	// The returned tree uses the matched Ext token itself as its root, with the optional path,
    	// Id, parameters and newline as children; the brackets and commas are not kept.
    	AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
    	retval.Start = input.LT(1);

    	object root_0 = null;

    	IToken Ext13 = null;
    	IToken Id15 = null;
    	IToken BracketLeft16 = null;
    	IToken Comma18 = null;
    	IToken BracketRight20 = null;
    	AstParserRuleReturnScope<object, IToken> path14 = null;
    	AstParserRuleReturnScope<object, IToken> paramElemExt17 = null;
    	AstParserRuleReturnScope<object, IToken> paramElemExt19 = null;
    	AstParserRuleReturnScope<object, IToken> newline21 = null;

    	RewriteRuleTokenStream stream_Ext = new RewriteRuleTokenStream(adaptor, "token Ext");
    	RewriteRuleTokenStream stream_Comma = new RewriteRuleTokenStream(adaptor, "token Comma");
    	RewriteRuleTokenStream stream_BracketLeft = new RewriteRuleTokenStream(adaptor, "token BracketLeft");
    	RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor, "token Id");
    	RewriteRuleTokenStream stream_BracketRight = new RewriteRuleTokenStream(adaptor, "token BracketRight");
    	RewriteRuleSubtreeStream stream_path = new RewriteRuleSubtreeStream(adaptor, "rule path");
    	RewriteRuleSubtreeStream stream_newline = new RewriteRuleSubtreeStream(adaptor, "rule newline");
    	RewriteRuleSubtreeStream stream_paramElemExt = new RewriteRuleSubtreeStream(adaptor, "rule paramElemExt");
    	try 
    	{
    		// KRL\KrlTreeParser.g:228:4: ( Ext ( path )? Id BracketLeft ( paramElemExt )? ( Comma paramElemExt )* BracketRight newline -> ^( Ext ( path )? Id paramElemExt* newline ) )
    		// KRL\KrlTreeParser.g:228:8: Ext ( path )? Id BracketLeft ( paramElemExt )? ( Comma paramElemExt )* BracketRight newline
    		{
    		Ext13=(IToken)Match(input,Ext,Follow._Ext_in_extDeclaration6083); 
    		stream_Ext.Add(Ext13);

    		// KRL\KrlTreeParser.g:228:12: ( path )?
    		int alt191 = 2;
    		try 
    		{
    			int LA191_0 = input.LA(1);

    			// A path is attempted only when the next token is Div; otherwise the switch skips
    			// it and parsing continues at the Id.
    			if ((LA191_0 == Div))
    			{
    				alt191 = 1;
    			}
    		}
    		finally
    		{
    		}
    		switch (alt191) 
    		{
    		    case 1:
    		        // KRL\KrlTreeParser.g:228:13: path
    		        {
    		        	PushFollow(Follow._path_in_extDeclaration6085);
    		        	path14 =path();
    		        	PopFollow();

    		        	stream_path.Add(path14.Tree);

    		        }
    		        break;

    		}

    		Id15=(IToken)Match(input,Id,Follow._Id_in_extDeclaration6088); 
    		stream_Id.Add(Id15);

    		// BracketLeft, each Comma and BracketRight are matched and queued but never used in
    		// the rewrite, so the tree keeps parameters, not punctuation.
    		BracketLeft16=(IToken)Match(input,BracketLeft,Follow._BracketLeft_in_extDeclaration6090); 
    		stream_BracketLeft.Add(BracketLeft16);

    		// KRL\KrlTreeParser.g:228:41: ( paramElemExt )?
    		int alt193 = 2;
    		try 
    		{
    			int LA193_0 = input.LA(1);

    			// The optional first parameter is predicted from token types 46 and 70, Id, the
    			// range Int through InternalStrucs, and Real; any other token, such as
    			// BracketRight for an empty list, skips it.
    			if ((LA193_0 == 46 || LA193_0 == 70 || LA193_0 == Id || (LA193_0 >= Int && LA193_0 <= InternalStrucs) || LA193_0 == Real))
    			{
    				alt193 = 1;
    			}
    		}
    		finally
    		{
    		}
    		switch (alt193) 
    		{
    		    case 1:
    		        // KRL\KrlTreeParser.g:228:42: paramElemExt
    		        {
    		        	PushFollow(Follow._paramElemExt_in_extDeclaration6092);
    		        	paramElemExt17 =paramElemExt();
    		        	PopFollow();

    		        	stream_paramElemExt.Add(paramElemExt17.Tree);

    		        }
    		        break;

    		}

    		// KRL\KrlTreeParser.g:228:55: ( Comma paramElemExt )*
    		try 
    		{
    			// Each pass matches one Comma and one paramElemExt while the next token is Comma;
    			// this does not depend on whether a first parameter was parsed. For example, p1
    			// Comma p2 Comma p3 takes the optional branch once and loops twice, leaving three
    			// trees in stream_paramElemExt.
    			for ( ; ; )
    			{
    				int alt192 = 2;
    				try 
    				{
    					int LA192_0 = input.LA(1);

    					if ((LA192_0 == Comma))
    					{
    						alt192 = 1;
    					}


    				}
    				finally
    				{
    				}
    				// alt192 defaults to 2, so any token other than Comma, including BracketRight,
    				// ends the loop.
    				if (alt192 != 1)
    				{
    					break;
    				}

    				// KRL\KrlTreeParser.g:228:56: Comma paramElemExt
    				Comma18=(IToken)Match(input,Comma,Follow._Comma_in_extDeclaration6096); 
    				stream_Comma.Add(Comma18);

    				PushFollow(Follow._paramElemExt_in_extDeclaration6098);
    				paramElemExt19 =paramElemExt();
    				PopFollow();

    				stream_paramElemExt.Add(paramElemExt19.Tree);
    			}

    		}
    		finally 
    		{
    		}

    		// After the parameters the list must close with BracketRight, and the newline rule
    		// must follow.
    		BracketRight20=(IToken)Match(input,BracketRight,Follow._BracketRight_in_extDeclaration6102); 
    		stream_BracketRight.Add(BracketRight20);

    		PushFollow(Follow._newline_in_extDeclaration6105);
    		newline21 =newline();
    		PopFollow();

    		stream_newline.Add(newline21.Tree);


    		// AST REWRITE
    		// elements:          paramElemExt, Id, newline, paramElemExt, path, Ext
    		// token labels:      
    		// rule labels:       retval
    		// token list labels: 
    		// rule list labels:  
    		// wildcard labels: 
    		retval.Tree = root_0;
    		RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    		root_0 = (object)adaptor.Nil();
    		// 229:4: -> ^( Ext ( path )? Id paramElemExt* newline )
    		{
    		    // KRL\\KrlTreeParser.g:230:7: ^( Ext ( path )? Id paramElemExt* newline )
    		    {
    		    object root_1 = (object)adaptor.Nil();
    		    // The Ext token node becomes the root; its children follow in source order: the
    		    // path if any, the Id, every parameter, then the newline. For example, Ext Id
    		    // BracketLeft p1 Comma p2 BracketRight newline gives ^(Ext Id p1 p2 newline).
    		    root_1 = (object)adaptor.BecomeRoot((object)stream_Ext.NextNode(), root_1);

    		    // KRL\\KrlTreeParser.g:230:13: ( path )?
    		    if (stream_path.HasNext)
    		    {
    		        adaptor.AddChild(root_1, stream_path.NextTree());

    		    }
    		    stream_path.Reset();
    		    adaptor.AddChild(root_1, stream_Id.NextNode());
    		    // KRL\\KrlTreeParser.g:230:23: ( paramElemExt )*
    		    while (stream_paramElemExt.HasNext)
    		    {
    		        // The while loop drains every queued parameter, so the first parameter and
    		        // those after commas become siblings in the order they were parsed.
    		        adaptor.AddChild(root_1, stream_paramElemExt.NextTree());

    		    }
    		    stream_paramElemExt.Reset();
    		    // The newline is read without a HasNext check because the rule always calls
    		    // newline before reaching the rewrite.
    		    adaptor.AddChild(root_1, stream_newline.NextTree());

    		    adaptor.AddChild(root_0, root_1);
    		    }

    		}

    		retval.Tree = root_0;
    		}

    		retval.Stop = input.LT(-1);

    		// The nil root collapses to the Ext node, and the recorded token range runs from the
    		// Ext token through the last token consumed by newline.
    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

    	}

    	catch (RecognitionException re) 
    	{
    		ReportError(re);
    		Recover(input,re);
    		// On a recognition error the declaration is replaced by an error node from its first
    		// token to the last consumed token, and parsing resumes where Recover left the input.
    		retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);

    	}
    	finally 
    	{
    	}
    	return retval;
    }
    // $ANTLR end "extDeclaration"
}
}
