/*
 * Turns a token stream into an AST for a data file. dat repeatedly calls datEntry while the next
 * token can start one, then takes an optional Comment and requires EOF. datEntry picks, from one
 * token of lookahead, between a file attribute (handed to fileAttrib), a bare Newline, or a Defdat
 * block (handed to declarationList). declarationList matches the block's header, its declarations
 * and Enddat. dat and declarationList gather matched pieces in rewrite streams and reorder them
 * into a tree. All three rules catch RecognitionException, report it, recover, and return an error
 * node instead of throwing.
 */
using Antlr.Runtime;
using Antlr.Runtime.Tree;
using Hashtable = System.Collections.Hashtable;

namespace BelneVel.Krl.Parsing
{
    #pragma warning disable 168, 219
    #pragma warning disable 162
    
    public partial class KrlParser : Parser
    {
    // $ANTLR start "dat"
    [GrammarRule("dat")]
    public AstParserRuleReturnScope<object, IToken> dat() {
        // retval carries the start and stop tokens and the built tree. Start is read with LT(1)
        // before anything is consumed, so the recorded token range covers the whole rule.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken Comment2 = null;
        IToken EOF3 = null;
        AstParserRuleReturnScope<object, IToken> datEntry1 =null;

        // Matched tokens and subtrees go into rewrite streams rather than straight into the tree,
        // so the rewrite step below can put them in a different order.
        RewriteRuleTokenStream stream_Comment = new RewriteRuleTokenStream(adaptor,"token Comment");
        RewriteRuleTokenStream stream_EOF = new RewriteRuleTokenStream(adaptor,"token EOF");
        RewriteRuleSubtreeStream stream_datEntry = new RewriteRuleSubtreeStream(adaptor,"rule datEntry");
        try {
        	{
        		try
        		{
        			// The loop runs as long as the next token can begin a datEntry. It stops at
        			// the first token that cannot, so a file with zero entries still parses.
        			while (true)
        			{
        				int alt1 = 2;
        				try
        				{
        					int LA1_0 = input.LA(1);
        	
        					// The range tests rely on the token type numbering, so a token type
        					// added inside or next to these ranges would change which tokens start
        					// an entry.
        					if ( (LA1_0 == Defdat || (LA1_0 >= FileAttribAccess && LA1_0 <= FileAttribParam) || (LA1_0 >= FileAttribRel && LA1_0 <= FileAttribUser) || LA1_0 == Newline ) )
        					{
        						alt1 = 1;
        					}
        	
        	
        				} finally
        				{
        					
        					}
        				if (alt1 != 1)
        				{
        					break;
        				}
        				// PushFollow and PopFollow must stay paired around the subrule call,
        				// because error recovery inside datEntry reads the follow set pushed here.
        				PushFollow(Follow._datEntry_in_dat4425);
        				datEntry1 = datEntry();
        				PopFollow();
        	
        				stream_datEntry.Add(datEntry1.Tree);
        			}
        	
        		} finally
        		{
        			
        			}
        	
        		int alt2 = 2;
        		try
        		{
        			// A trailing Comment is taken only when it is the very next token after the
        			// last entry.
        			int LA2_0 = input.LA(1);
        	
        			if ( (LA2_0 == Comment) )
        			{
        				alt2 = 1;
        			}


        		} finally
        		{
        			
        			}
        		switch (alt2) 
        		{
        		    case 1 :
        		        {
        		        	Comment2=(IToken)Match(input,Comment,Follow._Comment_in_dat4428);   
        		        	stream_Comment.Add(Comment2);
        	

        		        }
        		        break;
        	
        		}
        	
        		// EOF must come next. Any other token, such as a stray token after the last entry,
        		// raises a RecognitionException that the handler below catches.
        		EOF3=(IToken)Match(input,EOF,Follow._EOF_in_dat4431);   
        		stream_EOF.Add(EOF3);

        		// AST REWRITE
        		// elements:          Comment, datEntry
        		// token labels:      
        		// rule labels:       retval
        		// token list labels: 
        		// rule list labels:  
        		// wildcard labels: 
        		retval.Tree = root_0;
        		RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

        		// The rewrite builds ^(Dat datEntry* Comment?). A new Dat node becomes the root,
        		// then all entries are added in order, then the comment. For example, two entries
        		// and a comment give a Dat node with three children.
        		root_0 = (object)adaptor.Nil();
        		// 181:5: -> ^( Dat ( datEntry )* ( Comment )? )
        		{
        		    {
        		    object root_1 = (object)adaptor.Nil();
        		    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(Dat, "Dat"), root_1);

        		    while ( stream_datEntry.HasNext )
        		    {
        		        adaptor.AddChild(root_1, stream_datEntry.NextTree());

        		    }
        		    // Reset rewinds the stream after it has been drained, so a later read starts
        		    // from its first element again.
        		    stream_datEntry.Reset();
        		    if ( stream_Comment.HasNext )
        		    {
        		        adaptor.AddChild(root_1, stream_Comment.NextNode());

        		    }
        		    stream_Comment.Reset();

        		    // root_1 hangs under a nil root_0. RulePostProcessing later reduces a nil root
        		    // with a single child to that child, so callers receive the Dat node itself.
        		    adaptor.AddChild(root_0, root_1);
        		    }

        		}

        		retval.Tree = root_0;
        	}

        	// LT(-1) is the last token consumed, which makes Stop the final token of this rule.
        	retval.Stop = input.LT(-1);

        	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
        	adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

        }

        	catch (RecognitionException e)
        	{
        		// Recover skips tokens until it reaches one the caller can accept. The error node
        		// spans from Start to the last consumed token, so the caller still gets a tree it
        		// can insert.
        		ReportError(e);
        		Recover(input,e);
        		retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);
        	}

        finally {
        }
        return retval;
    }

    // $ANTLR start "datEntry"
    [GrammarRule("datEntry")]
    private AstParserRuleReturnScope<object, IToken> datEntry() {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken Newline5 = null;
        AstParserRuleReturnScope<object, IToken> fileAttrib4 = null;
        AstParserRuleReturnScope<object, IToken> declarationList6 = null;

        object Newline5_tree=null;

        try {
        	// alt3 is chosen by a switch on a single lookahead token. Each alternative is told
        	// apart by its first token alone, so no deeper lookahead is needed.
        	int alt3 = 3;
        	try 
        	{
        		switch (input.LA(1)) 
        		{
        		case FileAttribAccess:
        		case 144:
        		case FileAttribParam:
        		case FileAttribRel:
        		case FileAttribUser:
        			{
        			alt3 = 1;
        			}
        		    break;
        		case Newline:
        			{
        			alt3 = 2;
        			}
        		    break;
        		case Defdat:
        			{
        			alt3 = 3;
        			}
        		    break;
        		// Any other token raises NoViableAltException. The inner catch rethrows it
        		// unchanged, and the outer RecognitionException handler reports it and recovers.
        		default:
        		    var nvae =
        		        new NoViableAltException("", AssignStmt, 0, input);

        		    throw nvae;
        		}
        	}


        	catch (NoViableAltException nvae) {
        		throw nvae;
        	} finally
        	{
        	
        	}

        	switch (alt3) 
        	{
        	    case 1 :
        	        {
        	        	// Each branch starts a nil root and adds one child. With no rewrite in
        	        	// this rule, post-processing returns that child directly as the entry's
        	        	// tree.
        	        	root_0 = (object)adaptor.Nil();

        	        	PushFollow(Follow._fileAttrib_in_datEntry4454);
        	        	fileAttrib4 = fileAttrib();
        	        	PopFollow();

        	        	adaptor.AddChild(root_0, fileAttrib4.Tree);

        	        }
        	        break;
        	    case 2 :
        	        {
        	        	root_0 = (object)adaptor.Nil();

        	        	// The Newline is kept as its own node, so blank lines between entries
        	        	// remain visible in the resulting tree.
        	        	Newline5=(IToken)Match(input,Newline,Follow._Newline_in_datEntry4458); // no error recovery required for "Newline"
        	        	Newline5_tree = (object)adaptor.Create(Newline5);
        	        	adaptor.AddChild(root_0, Newline5_tree);

        	        }
        	        break;
        	    case 3 :
        	        {
        	        	root_0 = (object)adaptor.Nil();

        	        	// A Defdat token leads into the full block rule, which consumes everything
        	        	// up to and including Enddat.
        	        	PushFollow(Follow._declarationList_in_datEntry4462);
        	        	declarationList6 = declarationList();
        	        	PopFollow();

        	        	adaptor.AddChild(root_0, declarationList6.Tree);

        	        }
        	        break;
        	
        	}
        	retval.Stop = input.LT(-1);

        	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
        	adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

        }

        	catch (RecognitionException e)
        	{
        		ReportError(e);
        		Recover(input,e);
        		retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);
        	}

        finally {
        }
        return retval;
    }

    // $ANTLR start "declarationList"
    [GrammarRule("declarationList")]
    private AstParserRuleReturnScope<object, IToken> declarationList() {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken Defdat7 = null;
        IToken Id8 = null;
        IToken Public9 = null;
        IToken Newline10 = null;
        IToken Enddat12 = null;
        AstParserRuleReturnScope<object, IToken> declaration11 =null;

        RewriteRuleTokenStream stream_Enddat = new RewriteRuleTokenStream(adaptor,"token Enddat");
        RewriteRuleTokenStream stream_Defdat = new RewriteRuleTokenStream(adaptor,"token Defdat");
        RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");
        RewriteRuleTokenStream stream_Public = new RewriteRuleTokenStream(adaptor,"token Public");
        RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor,"token Newline");
        RewriteRuleSubtreeStream stream_declaration = new RewriteRuleSubtreeStream(adaptor,"rule declaration");
        try {
        	{
        		// The header must begin with Defdat followed by Id. If either is missing, a
        		// RecognitionException is thrown and this whole rule becomes an error node.
        		Defdat7=(IToken)Match(input,Defdat,Follow._Defdat_in_declarationList4474);   
        		stream_Defdat.Add(Defdat7);

        		Id8=(IToken)Match(input,Id,Follow._Id_in_declarationList4476);   
        		stream_Id.Add(Id8);

        		int alt4 = 2;
        		try
        		{
        			// Public is optional and is taken only when it directly follows the Id.
        			int LA4_0 = input.LA(1);
        	
        			if ( (LA4_0 == Public) )
        			{
        				alt4 = 1;
        			}
        		} finally
        		{
        			
        			}
        		switch (alt4) 
        		{
        		    case 1 :
        		        {
        		        	Public9=(IToken)Match(input,Public,Follow._Public_in_declarationList4479);   
        		        	stream_Public.Add(Public9);

        		        }
        		        break;

        		}

        		// A Newline is required to end the header line.
        		Newline10=(IToken)Match(input,Newline,Follow._Newline_in_declarationList4482);   
        		stream_Newline.Add(Newline10);

        		try {
        			// Declarations are read while the lookahead is in the accepted set. Newline is
        			// in that set, so blank lines inside the block go through declaration as well.
        			while (true)
        			{
        				int alt5 = 2;
        				try
        				{
        					int LA5_0 = input.LA(1);
        	
        					if ( LA5_0 == 37 || LA5_0 == 60 || LA5_0 == 62 || LA5_0 == 71 || LA5_0 == 83 || LA5_0 == 116 || (LA5_0 >= Ext && LA5_0 <= ExtP) || (LA5_0 >= Extfct && LA5_0 <= ExtfctP) || LA5_0 == 157 || LA5_0 == Id || (LA5_0 >= Import && LA5_0 <= Int) || LA5_0 == 174 || LA5_0 == Newline || LA5_0 == 228 || LA5_0 == 243 || LA5_0 == Struc ) {
        						alt5 = 1;
        					}
        	
        	
        				} finally
        				{
        					
        					}
        				if (alt5 != 1)
        				{
        					break;
        				}
        				PushFollow(Follow._declaration_in_declarationList4484);
        				declaration11 = declaration();
        				PopFollow();

        				stream_declaration.Add(declaration11.Tree);
        			}
        	
        		} finally
        		{
        			
        			}

        		// Enddat must close the block. If Enddat is missing, or a token outside the
        		// accepted set appears first, an error is raised here.
        		Enddat12=(IToken)Match(input,Enddat,Follow._Enddat_in_declarationList4487);   
        		stream_Enddat.Add(Enddat12);

        		// AST REWRITE
        		// elements:          declaration, Public, Defdat, Id, Enddat
        		// token labels:      
        		// rule labels:       retval
        		// token list labels: 
        		// rule list labels:  
        		// wildcard labels: 
        		retval.Tree = root_0;
        		RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

        		// The rewrite builds ^(Defdat Public? Id declaration* Enddat), which leaves out
        		// the header Newline. For example, "Defdat X Public" followed by two declarations
        		// and Enddat gives a Defdat node with the children Public, X, decl, decl, Enddat.
        		root_0 = (object)adaptor.Nil();
        		// 193:3: -> ^( Defdat ( Public )? Id ( declaration )* Enddat )
        		{
        		    {
        		    object root_1 = (object)adaptor.Nil();
        		    // The matched Defdat token itself becomes the root, so the root node keeps
        		    // that token's text and position.
        		    root_1 = (object)adaptor.BecomeRoot((object)stream_Defdat.NextNode(), root_1);

        		    if ( stream_Public.HasNext )
        		    {
        		        adaptor.AddChild(root_1, stream_Public.NextNode());

        		    }
        		    stream_Public.Reset();
        		    adaptor.AddChild(root_1, stream_Id.NextNode());
        		    while ( stream_declaration.HasNext )
        		    {
        		        adaptor.AddChild(root_1, stream_declaration.NextTree());

        		    }
        		    stream_declaration.Reset();
        		    // Enddat is kept as the last child, which keeps the block's closing token
        		    // inside the tree.
        		    adaptor.AddChild(root_1, stream_Enddat.NextNode());

        		    adaptor.AddChild(root_0, root_1);
        		    }

        		}

        		retval.Tree = root_0;
        	}

        	// Stop is set after the rewrite, which lets SetTokenBoundaries stamp the full span
        	// from Defdat to Enddat on the returned tree.
        	retval.Stop = input.LT(-1);

        	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
        	adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

        }

        	catch (RecognitionException e)
        	{
        		// A failure anywhere inside the block is handled here. dat still receives an error
        		// node for this entry and keeps looping.
        		ReportError(e);
        		Recover(input,e);
        		retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);
        	}

        finally {
        }
        return retval;
    }
    }
}
