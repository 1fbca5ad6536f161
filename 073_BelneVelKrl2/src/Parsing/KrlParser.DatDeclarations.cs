/*
 * Recursive-descent rules that turn the token stream of a data file into an AST, using the
 * parser's shared token stream and tree adaptor. dat is the entry point: it repeats datEntry,
 * which picks a file attribute, a Newline or a DEFDAT block. declarationList parses such a block
 * and calls declaration once per item. declaration dispatches on one or two lookahead tokens to
 * per-kind rules such as importDecl. Every rule here records its first and last tokens, and on a
 * RecognitionException it reports the error, resynchronises and returns an error node instead of
 * throwing, so a failed inner rule leaves a placeholder in its parent's tree while parsing goes
 * on.
 */
namespace  BelneVel.Krl2.Parsing 
{
using System;
using System.Collections.Generic;
using Antlr.Runtime;
using IList 		= System.Collections.IList;
using ArrayList 	= System.Collections.ArrayList;

using IDictionary	= System.Collections.IDictionary;
using Hashtable 	= System.Collections.Hashtable;

using Antlr.Runtime.Tree;

public partial class KrlParser : Parser 
{
	/// <summary>
	/// Entry rule for a complete data file: it collects entries, an optional Comment and the
	/// required EOF, then returns a tree rooted at an imaginary Dat node. Worked trace for the
	/// tokens Newline Defdat Id Newline Enddat Comment EOF: the first datEntry takes Newline, and
	/// the second takes the whole block including the Comment, because declarationList claims a
	/// comment right after Enddat. The loop then sees EOF, the optional Comment is skipped, and the
	/// result is ^(Dat Newline ^(Defdat Id Newline ^(Enddat Comment))).
	/// </summary>
	[GrammarRule("dat")]
	public Antlr.Runtime.AstParserRuleReturnScope<object, IToken> dat() // throws RecognitionException [1]
    {   
        AstParserRuleReturnScope<object, IToken> retval = new Antlr.Runtime.AstParserRuleReturnScope<object, IToken>();
        // Start is the first lookahead token, captured before anything is consumed, so that
        // SetTokenBoundaries and ErrorNode can span the rule's whole input.
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken Comment4 = null;
        IToken EOF5 = null;
        AstParserRuleReturnScope<object, IToken> datEntry3 = null;


    	// These streams buffer matched tokens and subtrees until the rewrite below; EOF is matched
    	// into its stream but the rewrite template has no place for it, so the Dat tree never
    	// contains an EOF node.
    	RewriteRuleTokenStream stream_Comment = new RewriteRuleTokenStream(adaptor,"token Comment");
    	RewriteRuleTokenStream stream_EOF = new RewriteRuleTokenStream(adaptor,"token EOF");
    	RewriteRuleSubtreeStream stream_datEntry = new RewriteRuleSubtreeStream(adaptor,"rule datEntry");
        try 
    	{
            // .\\parsing\\KrlParser.g:118:2: ( ( datEntry )* ( Comment )? EOF -> ^( Dat ( datEntry )* ( Comment )? ) )
            // .\\parsing\\KrlParser.g:120:2: ( datEntry )* ( Comment )? EOF
            {
            	// .\\parsing\\KrlParser.g:120:2: ( datEntry )*
            	do 
            	{
            	    int alt1 = 2;
            	    try 
            	    {
            	    	int LA1_0 = input.LA(1);

            	    	// The loop continues only while the next token can start a datEntry. The
            	    	// two range tests rely on the token type constants between those bounds
            	    	// being file-attribute tokens, because datEntry's switch accepts just
            	    	// FileAttribAccess, FileAttribCreate, FileAttribParam, FileAttribRel and
            	    	// FileAttribUser, and throws NoViableAltException for any other type that
            	    	// passes this test.
            	    	if ( (LA1_0 == Defdat || (LA1_0 >= FileAttribAccess && LA1_0 <= FileAttribParam) || (LA1_0 >= FileAttribRel && LA1_0 <= FileAttribUser) || LA1_0 == Newline) )
            	    	{
            	    	    alt1 = 1;
            	    	}
            	    } finally {}

            		switch (alt1) 
            		{
            		case 1 :
            		    // .\\parsing\\KrlParser.g:120:4: datEntry
            		    {
            		    	// PushFollow records what may follow datEntry here, so that error
            		    	// recovery inside datEntry can resynchronise on it; PopFollow must run
            		    	// after the call to keep the follow stack balanced.
            		    	PushFollow(Follow._datEntry_in_dat4894);
            		    	datEntry3 = datEntry();
            		    	PopFollow();

            		    	stream_datEntry.Add(datEntry3.Tree);


            		    }
            		    break;

            		default:
            		    // Any other token, including Comment or EOF, ends the repetition; an
            		    // unexpected token is not rejected here but by the EOF match below.
            		    goto loop1;
            	    }
            	} while (true);

            	loop1:
            		;	// Stops C# compiler whinging that label 'loop1' has no statements

            	// .\\parsing\\KrlParser.g:120:15: ( Comment )?
            	int alt2 = 2;
            	try 
            	{
            	    int LA2_0 = input.LA(1);

            	    // Only a Comment that no datEntry consumed reaches this point; one directly
            	    // after Enddat has already been taken by declarationList.
            	    if ( (LA2_0 == Comment) )
            	    {
            	        alt2 = 1;
            	    }
            	} finally {}

            	switch (alt2) 
            	{
            	    case 1 :
            	        // .\\parsing\\KrlParser.g:120:15: Comment
            	        {
            	        	Comment4=(IToken)Match(input,Comment,Follow._Comment_in_dat4897); 
            	        	stream_Comment.Add(Comment4);


            	        }
            	        break;

            	}

            	// Requiring EOF means that trailing tokens which start no entry are treated as a
            	// syntax error rather than silently left unread.
            	EOF5=(IToken)Match(input,EOF,Follow._EOF_in_dat4900); 
            	stream_EOF.Add(EOF5);



            	// AST REWRITE
            	// elements:          datEntry, Comment
            	// token labels:      
            	// rule labels:       retval
            	// token list labels: 
            	// rule list labels:  
            	// wildcard labels:  
            	retval.Tree = root_0;
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	// The rewrite builds the result from the buffered streams onto a new nil root, and
            	// root_1 receives the Dat node as its real root through BecomeRoot.
            	root_0 = (object)adaptor.Nil();
            	// 121:3: -> ^( Dat ( datEntry )* ( Comment )? )
            	{
            	    // .\\parsing\\KrlParser.g:121:6: ^( Dat ( datEntry )* ( Comment )? )
            	    {
            	    object root_1 = (object)adaptor.Nil();
            	    // Dat is an imaginary token type: the node is created from the type constant
            	    // and fixed text rather than from an input token, so its start and stop token
            	    // indexes come only from SetTokenBoundaries below.
            	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(Dat, "Dat"), root_1);

            	    // .\\parsing\\KrlParser.g:122:4: ( datEntry )*
            	    while ( stream_datEntry.HasNext )
            	    {
            	        adaptor.AddChild(root_1, stream_datEntry.NextTree());

            	    }
            	    // Reset rewinds the stream so that a later rewrite element could read it
            	    // again; each entry subtree has already been added once above.
            	    stream_datEntry.Reset();
            	    // .\\parsing\\KrlParser.g:123:4: ( Comment )?
            	    if ( stream_Comment.HasNext )
            	    {
            	        adaptor.AddChild(root_1, stream_Comment.NextNode());

            	    }
            	    stream_Comment.Reset();

            	    // The Dat subtree is attached under a nil root; RulePostProcessing below
            	    // unwraps a nil root that has exactly one child, so callers receive the Dat
            	    // node itself.
            	    adaptor.AddChild(root_0, root_1);
            	    }

            	}

            	retval.Tree = root_0;

            }

            	// LT(-1) is the last consumed token and becomes the stop boundary of the returned
            	// tree.
            	retval.Stop = input.LT(-1);

            	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

        }
        catch (RecognitionException e) 
    	{
            // ReportError hands the exception to the parser's error reporting, Recover skips
            // tokens to resynchronise, and ErrorNode wraps the span from Start to the last
            // consumed token, so a recognition failure reaches the caller as a tree rather than as
            // an exception.
            ReportError(e);
            Recover(input,e);
    	retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);

        }
        finally 
    	{
        }
        return retval;
    }

	/// <summary>
	/// Parses one top-level item of a data file by choosing among three alternatives on a single
	/// lookahead token, with no rewrite step. For example, lookahead Defdat selects alternative 3
	/// and delegates to declarationList, while a FileAttrib token delegates to fileAttrib.
	/// </summary>
	[GrammarRule("datEntry")]
	private Antlr.Runtime.AstParserRuleReturnScope<object, IToken> datEntry() // throws RecognitionException [1]
    {   
        AstParserRuleReturnScope<object, IToken> retval = new Antlr.Runtime.AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken Newline8 = null;
        AstParserRuleReturnScope<object, IToken> fileAttrib6 = null;
        AstParserRuleReturnScope<object, IToken> declarationList7 = null;

        object Newline8_tree=null;

        try 
    	{
            // .\\parsing\\KrlParser.g:128:2: ( fileAttrib | Newline | declarationList )
            int alt3 = 3;
            try 
    	    {
            	switch ( input.LA(1) ) 
            	{
            	case FileAttribAccess:
            	case FileAttribCreate:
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
            		default:
            		    // A token that starts none of the alternatives raises
            		    // NoViableAltException, which the catch below turns into an error node;
            		    // dat only calls datEntry after checking the first token against the same
            		    // types.
            		    throw new NoViableAltException("", 21, 0, input);
            	}

            } 
    	    finally 
    	    {
            }

            switch (alt3) 
            {
                case 1 :
                    // .\\parsing\\KrlParser.g:130:2: fileAttrib
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._fileAttrib_in_datEntry4931);
                    	fileAttrib6 = fileAttrib();
                    	PopFollow();

                    	adaptor.AddChild(root_0, fileAttrib6.Tree);

                    }
                    break;
                case 2 :
                    // .\\parsing\\KrlParser.g:132:4: Newline
                    {
                    	root_0 = (object)adaptor.Nil();

                    	Newline8=(IToken)Match(input,Newline,Follow._Newline_in_datEntry4935); 
                    		// Each Newline token at file level becomes its own node and later a
                    		// direct child of Dat.
                    		Newline8_tree = (object)adaptor.Create(Newline8);
                    		adaptor.AddChild(root_0, Newline8_tree);


                    }
                    break;
                case 3 :
                    // .\\parsing\\KrlParser.g:134:4: declarationList
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._declarationList_in_datEntry4939);
                    	declarationList7 = declarationList();
                    	PopFollow();

                    	adaptor.AddChild(root_0, declarationList7.Tree);

                    }
                    break;

            }
            	retval.Stop = input.LT(-1);

            	// With a single child on the nil root, RulePostProcessing returns that child, so
            	// datEntry adds no wrapper node of its own.
            	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

        }
        catch (RecognitionException e) 
    	{
            ReportError(e);
            Recover(input,e);
    	retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);

        }
        finally 
    	{
        }
        return retval;
    }

	/// <summary>
	/// Parses a DEFDAT block: the Defdat keyword, an Id, an optional Public, a Newline, any number
	/// of declarations, Enddat and an optional Comment. The rewrite places Public, when present,
	/// before the Id: the tokens Defdat Id Public Newline Enddat give ^(Defdat Public Id Newline
	/// ^(Enddat)), while without Public the Id is child 0, so code that reads children by index
	/// must test for Public first.
	/// </summary>
	[GrammarRule("declarationList")]
	private Antlr.Runtime.AstParserRuleReturnScope<object, IToken> declarationList() // throws RecognitionException [1]
    {   
        AstParserRuleReturnScope<object, IToken> retval = new Antlr.Runtime.AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken Defdat9 = null;
        IToken Id10 = null;
        IToken Public11 = null;
        IToken Newline12 = null;
        IToken Enddat15 = null;
        IToken Comment16 = null;
        AstParserRuleReturnScope<object, IToken> declaration13 = null;


        RewriteRuleTokenStream stream_Comment = new RewriteRuleTokenStream(adaptor,"token Comment");
        RewriteRuleTokenStream stream_Enddat = new RewriteRuleTokenStream(adaptor,"token Enddat");
        RewriteRuleTokenStream stream_Defdat = new RewriteRuleTokenStream(adaptor,"token Defdat");
        RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");
        RewriteRuleTokenStream stream_Public = new RewriteRuleTokenStream(adaptor,"token Public");
        RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor,"token Newline");
        RewriteRuleSubtreeStream stream_declaration = new RewriteRuleSubtreeStream(adaptor,"rule declaration");
        try 
    	{
            // .\\parsing\\KrlParser.g:139:2: ( Defdat Id ( Public )? Newline ( declaration )* Enddat ( Comment )? -> ^( Defdat Public ? Id Newline ( declaration )* ^( Enddat ( Comment )? ) ) )
            // .\\parsing\\KrlParser.g:141:2: Defdat Id ( Public )? Newline ( declaration )* Enddat ( Comment )?
            {
            	// Defdat, Id and the header Newline are matched unconditionally, so each of their
            	// streams holds exactly one token by the time of the rewrite, which lets the
            	// rewrite call NextNode on them without a HasNext check.
            	Defdat9=(IToken)Match(input,Defdat,Follow._Defdat_in_declarationList4959); 
            	stream_Defdat.Add(Defdat9);

            	Id10=(IToken)Match(input,Id,Follow._Id_in_declarationList4961); 
            	stream_Id.Add(Id10);

            	// .\\parsing\\KrlParser.g:141:12: ( Public )?
            	int alt4 = 2;
            	try 
            	{
            	    int LA4_0 = input.LA(1);

            	    // Public is recognised only directly after the name; elsewhere in the header
            	    // it is not accepted, since the next required token is Newline.
            	    if ( (LA4_0 == Public) )
            	    {
            	        alt4 = 1;
            	    }
            	} finally {}

            	switch (alt4) 
            	{
            	    case 1 :
            	        // .\\parsing\\KrlParser.g:141:12: Public
            	        {
            	        	Public11=(IToken)Match(input,Public,Follow._Public_in_declarationList4964); 
            	        	stream_Public.Add(Public11);


            	        }
            	        break;

            	}

            	Newline12=(IToken)Match(input,Newline,Follow._Newline_in_declarationList4967); 
            	stream_Newline.Add(Newline12);

            	// .\\parsing\\KrlParser.g:142:4: ( declaration )*
            	do 
            	{
            	    int alt5 = 2;
            	    try 
            	    {
            	    	// The loop continues while the next token can start a declaration. This
            	    	// set must match the first switch in declaration, which accepts the same
            	    	// 19 token types, including Decl and Newline; a mismatch would make
            	    	// declaration throw NoViableAltException for a token the loop admitted.
            	    	switch ( input.LA(1) ) 
            	    	{
            	    	case Bool:
            	    	case Channel:
            	    	case Char:
            	    	case Dec:
            	    	case Decl:
            	    	case Global:
            	    	case Defstruc:
            	    	case Ext:
            	    	case ExtP:
            	    	case Extfct:
            	    	case ExtfctP:
            	    	case Id:
            	    	case Import:
            	    	case Int:
            	    	case InternalStrucs:
            	    	case Newline:
            	    	case Real:
            	    	case Signal:
            	    	case Struc:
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
            		case 1 :
            		    // .\\parsing\\KrlParser.g:142:4: declaration
            		    {
            		    	PushFollow(Follow._declaration_in_declarationList4969);
            		    	// declaration has its own catch, so a failed item comes back as an
            		    	// error node and the loop goes on to collect later items.
            		    	declaration13 = declaration();
            		    	PopFollow();

            		    	stream_declaration.Add(declaration13.Tree);


            		    }
            		    break;

            		default:
            		    // The first token outside the set ends the loop and must then be Enddat,
            		    // so any other stray token inside the block is reported by the Enddat
            		    // match.
            		    goto loop5;
            	    }
            	} while (true);

            	loop5:
            		;	// Stops C# compiler whinging that label 'loop5' has no statements

            	Enddat15=(IToken)Match(input,Enddat,Follow._Enddat_in_declarationList4972); 
            	stream_Enddat.Add(Enddat15);

            	// .\\parsing\\KrlParser.g:143:11: ( Comment )?
            	int alt6 = 2;
            	try 
            	{
            	    int LA6_0 = input.LA(1);

            	    // A Comment right after Enddat belongs to the block and becomes a child of the
            	    // Enddat node, so dat's own optional Comment never sees it.
            	    if ( (LA6_0 == Comment) )
            	    {
            	        alt6 = 1;
            	    }
            	} finally {}

            	switch (alt6) 
            	{
            	    case 1 :
            	        // .\\parsing\\KrlParser.g:143:11: Comment
            	        {
            	        	Comment16=(IToken)Match(input,Comment,Follow._Comment_in_declarationList4974); 
            	        	stream_Comment.Add(Comment16);


            	        }
            	        break;

            	}



            	// AST REWRITE
            	// elements:          Defdat, declaration, Enddat, Newline, Public, Comment, Id
            	// token labels:      
            	// rule labels:       retval
            	// token list labels: 
            	// rule list labels:  
            	// wildcard labels:  
            	retval.Tree = root_0;
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	root_0 = (object)adaptor.Nil();
            	// 144:3: -> ^( Defdat Public ? Id Newline ( declaration )* ^( Enddat ( Comment )? ) )
            	{
            	    // .\\parsing\\KrlParser.g:145:6: ^( Defdat Public ? Id Newline ( declaration )* ^( Enddat ( Comment )? ) )
            	    {
            	    object root_1 = (object)adaptor.Nil();
            	    // BecomeRoot on the Defdat token node makes the keyword itself the subtree
            	    // root, unlike dat, which uses an imaginary node.
            	    root_1 = (object)adaptor.BecomeRoot(stream_Defdat.NextNode(), root_1);

            	    // .\\parsing\\KrlParser.g:145:22: ( Public )?
            	    if ( stream_Public.HasNext )
            	    {
            	        adaptor.AddChild(root_1, stream_Public.NextNode());

            	    }
            	    stream_Public.Reset();
            	    adaptor.AddChild(root_1, stream_Id.NextNode());
            	    // The header Newline stays in the tree as a child between the Id and the first
            	    // declaration.
            	    adaptor.AddChild(root_1, stream_Newline.NextNode());
            	    // .\\parsing\\KrlParser.g:147:4: ( declaration )*
            	    while ( stream_declaration.HasNext )
            	    {
            	        adaptor.AddChild(root_1, stream_declaration.NextTree());

            	    }
            	    stream_declaration.Reset();
            	    // .\\parsing\\KrlParser.g:148:4: ^( Enddat ( Comment )? )
            	    {
            	    object root_2 = (object)adaptor.Nil();
            	    // Enddat gets its own subtree, so its optional Comment is grouped under it
            	    // rather than left as a sibling of the declarations.
            	    root_2 = (object)adaptor.BecomeRoot(stream_Enddat.NextNode(), root_2);

            	    // .\\parsing\\KrlParser.g:148:13: ( Comment )?
            	    if ( stream_Comment.HasNext )
            	    {
            	        adaptor.AddChild(root_2, stream_Comment.NextNode());

            	    }
            	    stream_Comment.Reset();

            	    adaptor.AddChild(root_1, root_2);
            	    }

            	    adaptor.AddChild(root_0, root_1);
            	    }

            	}

            	retval.Tree = root_0;

            }

            	retval.Stop = input.LT(-1);

            	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

        }
        catch (RecognitionException e) 
    	{
            ReportError(e);
            Recover(input,e);
    	retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);

        }
        finally 
    	{
        }
        return retval;
    }

	/// <summary>
	/// Chooses one of twelve alternatives: eleven delegate to per-kind rules, and the last matches
	/// a lone Newline. The result is the chosen tree unwrapped from a nil root. Most alternatives
	/// are decided by the first token alone, but an Id or Global start needs the second token as
	/// well.
	/// </summary>
	[GrammarRule("declaration")]
	private Antlr.Runtime.AstParserRuleReturnScope<object, IToken> declaration() // throws RecognitionException [1]
    {   
        AstParserRuleReturnScope<object, IToken> retval = new Antlr.Runtime.AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken Newline25 = null;
        AstParserRuleReturnScope<object, IToken> arrayInitialization17 = null;
        AstParserRuleReturnScope<object, IToken> enumDeclaration18 = null;
        AstParserRuleReturnScope<object, IToken> strucDeclaration19 = null;
        AstParserRuleReturnScope<object, IToken> variableDeclaration20 = null;
        AstParserRuleReturnScope<object, IToken> extDeclaration21 = null;
        AstParserRuleReturnScope<object, IToken> extFctDeclaration22 = null;
        AstParserRuleReturnScope<object, IToken> extPDeclaration23 = null;
        AstParserRuleReturnScope<object, IToken> extFctPDeclaration24 = null;
        AstParserRuleReturnScope<object, IToken> signalDeclaration26 = null;
        AstParserRuleReturnScope<object, IToken> importDecl27 = null;
        AstParserRuleReturnScope<object, IToken> channelDeclaration28 = null;

        object Newline25_tree=null;

        try 
    	{
            // .\\parsing\\KrlParser.g:156:2: ( arrayInitialization | enumDeclaration | strucDeclaration | variableDeclaration | extDeclaration | extFctDeclaration | extPDeclaration | extFctPDeclaration | signalDeclaration | importDecl | channelDeclaration | Newline )
            int alt7 = 12;
            try 
    	    {
            	switch ( input.LA(1) ) 
            	{
            	case Id:
            		{
                    // An Id start looks at LA(2): Id followed by BracketSquareLeft selects
                    // arrayInitialization, and Id followed by another Id selects
                    // variableDeclaration. Any other second token throws NoViableAltException,
                    // which the catch below turns into an error node.
                    int LA7_1 = input.LA(2);

                    if ( (LA7_1 == BracketSquareLeft) )
                    {
                        alt7 = 1;
                    }
                    else if ( (LA7_1 == Id) )
                    {
                        alt7 = 4;
                    }
                    else 
                    {
                        NoViableAltException nvae =
                            new NoViableAltException("", 25, 1, input);

                        throw nvae;
                    }
            	    }
            	    break;
            	case Global:
            		{
                    // After Global, the second token decides the alternative: Defstruc selects
                    // alternative 2 (enumDeclaration), Struc selects strucDeclaration, a type
                    // keyword or Id selects variableDeclaration, and Signal selects
                    // signalDeclaration. Global followed by anything else, including Decl, Ext or
                    // Import, throws, so those forms are not accepted with a Global prefix.
                    switch ( input.LA(2) ) 
                    {
                    case Defstruc:
                    	{
                        alt7 = 2;
                        }
                        break;
                    case Struc:
                    	{
                        alt7 = 3;
                        }
                        break;
                    case Bool:
                    case Char:
                    case Dec:
                    case Id:
                    case Int:
                    case InternalStrucs:
                    case Real:
                    	{
                        alt7 = 4;
                        }
                        break;
                    case Signal:
                    	{
                        alt7 = 9;
                        }
                        break;
                    default:
                        NoViableAltException nvae =
                            new NoViableAltException("", 25, 2, input);

                        throw nvae;
                    }

            	    }
            	    break;
            	case Defstruc:
            		{
            	    alt7 = 2;
            	    }
            	    break;
            	case Struc:
            		{
            	    alt7 = 3;
            	    }
            	    break;
            	case Bool:
            	case Char:
            	case Dec:
            	// Decl as the first token goes straight to variableDeclaration, as a bare type
            	// keyword does.
            	case Decl:
            	case Int:
            	case InternalStrucs:
            	case Real:
            		{
            	    alt7 = 4;
            	    }
            	    break;
            	case Ext:
            		{
            	    alt7 = 5;
            	    }
            	    break;
            	case Extfct:
            		{
            	    alt7 = 6;
            	    }
            	    break;
            	case ExtP:
            		{
            	    alt7 = 7;
            	    }
            	    break;
            	case ExtfctP:
            		{
            	    alt7 = 8;
            	    }
            	    break;
            	case Signal:
            		{
            	    alt7 = 9;
            	    }
            	    break;
            	case Import:
            		{
            	    alt7 = 10;
            	    }
            	    break;
            	case Channel:
            		{
            	    alt7 = 11;
            	    }
            	    break;
            	case Newline:
            		{
            	    // A Newline inside a DEFDAT block counts as a declaration on its own and
            	    // produces a single Newline node.
            	    alt7 = 12;
            	    }
            	    break;
            		default:
            		    throw new NoViableAltException("", 25, 0, input);
            	}

            } 
    	    finally 
    	    {
            }

            // Each branch starts a fresh nil root and adds the delegated rule's tree, so the shape
            // of the result is decided entirely by the delegated rule.
            switch (alt7) 
            {
                case 1 :
                    // .\\parsing\\KrlParser.g:158:4: arrayInitialization
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._arrayInitialization_in_declaration5021);
                    	arrayInitialization17 = arrayInitialization();
                    	PopFollow();

                    	adaptor.AddChild(root_0, arrayInitialization17.Tree);

                    }
                    break;
                case 2 :
                    // .\\parsing\\KrlParser.g:160:4: enumDeclaration
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._enumDeclaration_in_declaration5026);
                    	enumDeclaration18 = enumDeclaration();
                    	PopFollow();

                    	adaptor.AddChild(root_0, enumDeclaration18.Tree);

                    }
                    break;
                case 3 :
                    // .\\parsing\\KrlParser.g:162:4: strucDeclaration
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._strucDeclaration_in_declaration5030);
                    	strucDeclaration19 = strucDeclaration();
                    	PopFollow();

                    	adaptor.AddChild(root_0, strucDeclaration19.Tree);

                    }
                    break;
                case 4 :
                    // .\\parsing\\KrlParser.g:166:4: variableDeclaration
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._variableDeclaration_in_declaration5040);
                    	variableDeclaration20 = variableDeclaration();
                    	PopFollow();

                    	adaptor.AddChild(root_0, variableDeclaration20.Tree);

                    }
                    break;
                case 5 :
                    // .\\parsing\\KrlParser.g:172:3: extDeclaration
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._extDeclaration_in_declaration5050);
                    	extDeclaration21 = extDeclaration();
                    	PopFollow();

                    	adaptor.AddChild(root_0, extDeclaration21.Tree);

                    }
                    break;
                case 6 :
                    // .\\parsing\\KrlParser.g:174:4: extFctDeclaration
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._extFctDeclaration_in_declaration5054);
                    	extFctDeclaration22 = extFctDeclaration();
                    	PopFollow();

                    	adaptor.AddChild(root_0, extFctDeclaration22.Tree);

                    }
                    break;
                case 7 :
                    // .\\parsing\\KrlParser.g:176:4: extPDeclaration
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._extPDeclaration_in_declaration5058);
                    	extPDeclaration23 = extPDeclaration();
                    	PopFollow();

                    	adaptor.AddChild(root_0, extPDeclaration23.Tree);

                    }
                    break;
                case 8 :
                    // .\\parsing\\KrlParser.g:178:4: extFctPDeclaration
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._extFctPDeclaration_in_declaration5062);
                    	extFctPDeclaration24 = extFctPDeclaration();
                    	PopFollow();

                    	adaptor.AddChild(root_0, extFctPDeclaration24.Tree);

                    }
                    break;
                case 9 :
                    // .\\parsing\\KrlParser.g:184:4: signalDeclaration
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._signalDeclaration_in_declaration5073);
                    	signalDeclaration26 = signalDeclaration();
                    	PopFollow();

                    	adaptor.AddChild(root_0, signalDeclaration26.Tree);

                    }
                    break;
                case 10 :
                    // .\\parsing\\KrlParser.g:186:5: importDecl
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._importDecl_in_declaration5077);
                    	importDecl27 = importDecl();
                    	PopFollow();

                    	adaptor.AddChild(root_0, importDecl27.Tree);

                    }
                    break;
                case 11 :
                    // .\\parsing\\KrlParser.g:188:5: channelDeclaration
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._channelDeclaration_in_declaration5081);
                    	channelDeclaration28 = channelDeclaration();
                    	PopFollow();

                    	adaptor.AddChild(root_0, channelDeclaration28.Tree);

                    }
                    break;
                case 12 :
                    // .\\parsing\\KrlParser.g:190:5: Newline
                    {
                    	root_0 = (object)adaptor.Nil();

                    	Newline25=(IToken)Match(input,Newline,Follow._Newline_in_declaration5085); 
                    		Newline25_tree = (object)adaptor.Create(Newline25);
                    		adaptor.AddChild(root_0, Newline25_tree);


                    }
                    break;

            }
            	retval.Stop = input.LT(-1);

            	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

        }
        catch (RecognitionException e) 
    	{
            ReportError(e);
            Recover(input,e);
    	retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);

        }
        finally 
    	{
        }
        return retval;
    }

	/// <summary>
	/// Matches an Import line without a rewrite, so every matched token, including the trailing
	/// Newline, becomes a flat sibling node under a nil root rather than part of a subtree. For
	/// example, the tokens Import Int Id Id Div Id Div Id Newline yield nine sibling nodes in input
	/// order; because the nil root then has more than one child, RulePostProcessing leaves it as a
	/// list for the caller to splice in.
	/// </summary>
	[GrammarRule("importDecl")]
	private Antlr.Runtime.AstParserRuleReturnScope<object, IToken> importDecl() // throws RecognitionException [1]
    {   
        AstParserRuleReturnScope<object, IToken> retval = new Antlr.Runtime.AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken Import29 = null;
        IToken set30 = null;
        IToken Id31 = null;
        IToken Id32 = null;
        IToken Div33 = null;
        IToken Id34 = null;
        IToken Newline35 = null;

        object Import29_tree=null;
        object Id31_tree=null;
        object Id32_tree=null;
        object Div33_tree=null;
        object Id34_tree=null;
        object Newline35_tree=null;

        try 
    	{
            // .\\parsing\\KrlParser.g:195:2: ( Import ( Char | Int | Bool | Real | Id ) Id Id ( Div Id )* Newline )
            // .\\parsing\\KrlParser.g:196:2: Import ( Char | Int | Bool | Real | Id ) Id Id ( Div Id )* Newline
            {
            	root_0 = (object)adaptor.Nil();

            	Import29=(IToken)Match(input,Import,Follow._Import_in_importDecl5100); 
            		Import29_tree = (object)adaptor.Create(Import29);
            		adaptor.AddChild(root_0, Import29_tree);

            	// .\\parsing\\KrlParser.g:197:2: ( Char | Int | Bool | Real | Id )
            	set30 = input.LT(1);
            	// The type position accepts Bool, Char, Id, Int or Real and is matched by hand:
            	// the token is consumed and turned into a node, and errorRecovery is cleared so
            	// that later syntax errors are reported again after this successful match.
            	if ( input.LA(1) == Bool || input.LA(1) == Char || input.LA(1) == Id || input.LA(1) == Int || input.LA(1) == Real ) 
            	{
            	    input.Consume();
            	    adaptor.AddChild(root_0, (object)adaptor.Create(set30));
            	    state.errorRecovery = false;
            	}
            	else 
            	{
            	    // A token outside the set raises MismatchedSetException with no expected set
            	    // attached; the catch below turns the whole import into an error node.
            	    throw new MismatchedSetException(null, input);
            	}

            	// Two Id tokens must follow the type, and each is kept as a separate node.
            	Id31=(IToken)Match(input,Id,Follow._Id_in_importDecl5122); 
            		Id31_tree = (object)adaptor.Create(Id31);
            		adaptor.AddChild(root_0, Id31_tree);

            	Id32=(IToken)Match(input,Id,Follow._Id_in_importDecl5124); 
            		Id32_tree = (object)adaptor.Create(Id32);
            		adaptor.AddChild(root_0, Id32_tree);

            	// .\\parsing\\KrlParser.g:198:9: ( Div Id )*
            	do 
            	{
            	    int alt9 = 2;
            	    try 
            	    {
            	    	int LA9_0 = input.LA(1);

            	    	// Each Div starts another Div Id pair, and a Div not followed by Id fails
            	    	// the Id match; any token other than Div ends the path and must be the
            	    	// closing Newline.
            	    	if ( (LA9_0 == Div) )
            	    	{
            	    	    alt9 = 1;
            	    	}
            	    } finally {}

            		switch (alt9) 
            		{
            		case 1 :
            		    // .\\parsing\\KrlParser.g:199:3: Div Id
            		    {
            		    	Div33=(IToken)Match(input,Div,Follow._Div_in_importDecl5127); 
            		    		Div33_tree = (object)adaptor.Create(Div33);
            		    		adaptor.AddChild(root_0, Div33_tree);

            		    	Id34=(IToken)Match(input,Id,Follow._Id_in_importDecl5129); 
            		    		Id34_tree = (object)adaptor.Create(Id34);
            		    		adaptor.AddChild(root_0, Id34_tree);


            		    }
            		    break;

            		default:
            		    goto loop9;
            	    }
            	} while (true);

            	loop9:
            		;	// Stops C# compiler whinging that label 'loop9' has no statements

            	Newline35=(IToken)Match(input,Newline,Follow._Newline_in_importDecl5133); 
            		Newline35_tree = (object)adaptor.Create(Newline35);
            		adaptor.AddChild(root_0, Newline35_tree);


            }

            	retval.Stop = input.LT(-1);

            	// Without a rewrite, the tree is the nil root built during matching, so the
            	// sibling nodes reach the caller in the order the tokens were read.
            	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

        }
        catch (RecognitionException e) 
    	{
            ReportError(e);
            Recover(input,e);
    	retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);

        }
        finally 
    	{
        }
        return retval;
    }

}
}
