/*
 * Parses the declaration section of a KRL data file with an ANTLR 3 token stream and builds its
 * syntax tree through the shared tree adaptor. declarationList is the entry point. It parses the
 * header with declarationListSignature, then calls declaration once per entry while the next token
 * can start one, then matches Enddat. declaration looks one or two tokens ahead and hands the
 * entry to a dedicated rule such as importDecl. Every rule records its start and stop tokens,
 * pushes a follow set before each nested call and pops it afterwards, and reports errors itself.
 * On a RecognitionException a rule returns an error node instead of throwing, so its caller keeps
 * parsing.
 */
namespace BelneVel.Krl2.SyntaxTree
{

using System;
using Antlr.Runtime;
using Stack = System.Collections.Generic.Stack<object>;
using IDictionary = System.Collections.IDictionary;
using Hashtable = System.Collections.Hashtable;
using Antlr.Runtime.Tree;

public partial class KrlTreeParser : Parser 
{
    /// <summary>
    /// Parses a Defdat token, an Id, an optional Public and a newline subtree into one
    /// DeclarationListSignature node. For example, Defdat Id Public newline gives a node with four
    /// children, and without Public it has three.
    /// </summary>
    [GrammarRuleAttribute("declarationListSignature")]
    public AstParserRuleReturnScope<object, IToken> declarationListSignature()
    {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        // The first lookahead token is kept as the rule's start; it later sets the tree's token
        // boundaries and is the first token of any error node.
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken defdat41 = null;
        IToken i42 = null;
        IToken pub = null;
        AstParserRuleReturnScope<object, IToken> list44 = null;

        // The rewrite streams collect matched tokens and subtrees so the rewrite step below can
        // rearrange them under a new root instead of using them in match order.
        RewriteRuleTokenStream stream_Defdat = new RewriteRuleTokenStream(adaptor, "token Defdat");
        RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor, "token Id");
        RewriteRuleTokenStream stream_Public = new RewriteRuleTokenStream(adaptor, "token Public");
        RewriteRuleSubtreeStream stream_newline = new RewriteRuleSubtreeStream(adaptor, "rule newline");
        try 
    	{
            {
            	// Match consumes the token when its type is as expected; otherwise it may recover,
            	// or it throws a RecognitionException that the catch below handles.
            	defdat41=(IToken)Match(input,Defdat,Follow._Defdat_in_declarationListSignature5407); 
            	stream_Defdat.Add(defdat41);

            	i42=(IToken)Match(input,Id,Follow._Id_in_declarationListSignature5409); 
            	stream_Id.Add(i42);

            	// Alternative 2 means Public is absent; only a next token of type Public selects
            	// the optional branch.
            	int alt13 = 2;
            	try 
            	{
            	int LA13_0 = input.LA(1);

            	if ( (LA13_0 == Public) )
            	{
            	    alt13 = 1;
            	}
            	} finally {}
            	switch (alt13) 
            	{
            	    case 1 :
            	        {
            	        	pub=(IToken)Match(input,Public,Follow._Public_in_declarationListSignature5412); 
            	        	stream_Public.Add(pub);


            	        }
            	        break;

            	}

            	// The follow set pushed here tells error recovery which tokens may come after
            	// newline; it must be popped again after the call so the stack stays balanced.
            	PushFollow(Follow._newline_in_declarationListSignature5415);
            	list44 = newline();
            	PopFollow();

            	stream_newline.Add(list44.Tree);


            	retval.Tree = root_0;
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	// The rewrite starts from a fresh nil root, so the match-time value of root_0 is
            	// discarded.
            	root_0 = (object)adaptor.Nil();
            	{
            	    {
            	    object root_1 = (object)adaptor.Nil();
            	    // BecomeRoot puts the imaginary DeclarationListSignature node above the nil
            	    // list, and the matched elements become its children in grammar order.
            	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(DeclarationListSignature, "DeclarationListSignature"), root_1);

            	    adaptor.AddChild(root_1, stream_Defdat.NextNode());
            	    adaptor.AddChild(root_1, stream_Id.NextNode());
            	    // Public is added only if it was matched, so the node has three or four
            	    // children.
            	    if ( stream_Public.HasNext )
            	    {
            	        adaptor.AddChild(root_1, stream_Public.NextNode());

            	    }
            	    // Reset rewinds the stream cursor; in this single rewrite pass it does not
            	    // change the tree.
            	    stream_Public.Reset();
            	    adaptor.AddChild(root_1, stream_newline.NextTree());

            	    adaptor.AddChild(root_0, root_1);
            	    }

            	}

            	retval.Tree = root_0;
            }

            // LT(-1) is the last consumed token, so Start to Stop spans exactly the tokens this
            // rule used.
            retval.Stop = input.LT(-1);

            // RulePostProcessing turns the nil root into a real root when it has a single child,
            // so the caller receives the DeclarationListSignature node itself.
            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }

        catch (RecognitionException re) 
    	{
            // ReportError records the problem, and Recover skips tokens until one fits the pushed
            // follow sets. The error node then covers the span from Start to the last consumed
            // token and becomes this rule's tree.
            ReportError(re);
            Recover(input,re);
    	retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);

        }
        finally 
    	{
        }
        return retval;
    }

    /// <summary>
    /// Builds a DeclarationList node from the signature, every declaration, and an Enddat subtree.
    /// For example, a signature, two variable declarations and Enddat newline give (DeclarationList
    /// signature decl decl (Enddat newline)).
    /// </summary>
    [GrammarRuleAttribute("declarationList")]
    public AstParserRuleReturnScope<object, IToken> declarationList()
    {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken enddat46 = null;
        AstParserRuleReturnScope<object, IToken> list45 = null;
        AstParserRuleReturnScope<object, IToken> e = null;
        AstParserRuleReturnScope<object, IToken> list47 = null;

        RewriteRuleTokenStream stream_Enddat = new RewriteRuleTokenStream(adaptor, "token Enddat");
        RewriteRuleSubtreeStream stream_newline = new RewriteRuleSubtreeStream(adaptor, "rule newline");
        RewriteRuleSubtreeStream stream_declarationListSignature = new RewriteRuleSubtreeStream(adaptor, "rule declarationListSignature");
        RewriteRuleSubtreeStream stream_declaration = new RewriteRuleSubtreeStream(adaptor, "rule declaration");
        try 
    	{
            {
            	PushFollow(Follow._declarationListSignature_in_declarationList5454);
            	list45 = declarationListSignature();
            	PopFollow();

            	stream_declarationListSignature.Add(list45.Tree);

            	// Loops zero or more times; a declaration list with no entries goes straight from
            	// the signature to Enddat.
            	while (true) 
            	{
            	    int alt14 = 2;
            	    try 
            	    {
            	    int LA14_0 = input.LA(1);

            	    // These token types must be the same ones declaration can start with. The
            	    // ranges also admit any token type numbered between their ends, so declaration
            	    // must accept each such type, or it reports a NoViableAltException. Comment
            	    // and Newline are included, so blank and comment lines between declarations
            	    // are parsed as entries.
            	    if ( (LA14_0 == Bool || LA14_0 == 68 || LA14_0 == Char || LA14_0 == Comment || LA14_0 == 79 || LA14_0 == 92 || LA14_0 == 122 || (LA14_0 >= Ext && LA14_0 <= ExtP) || (LA14_0 >= Extfct && LA14_0 <= ExtfctP) || LA14_0 == 161 || LA14_0 == Id || LA14_0 == Import || (LA14_0 >= Int && LA14_0 <= InternalStrucs) || LA14_0 == Newline || LA14_0 == Real || LA14_0 == 256 || LA14_0 == Struc) )
            	    {
            	        alt14 = 1;
            	    }


            	    } finally {}
            	    // Any token outside the set ends the loop, and the next token is then required
            	    // to be Enddat.
            	    if (alt14 != 1)
            	    {
            	        break;
            	    }

            	    PushFollow(Follow._declaration_in_declarationList5456);
            	    // If declaration fails, it returns an error node rather than throwing, so the
            	    // loop goes on with the tokens left after its recovery.
            	    e = declaration();
            	    PopFollow();

            	    stream_declaration.Add(e.Tree);
            	}

            	enddat46=(IToken)Match(input,Enddat,Follow._Enddat_in_declarationList5459); 
            	stream_Enddat.Add(enddat46);

            	// The newline after Enddat is optional. It is taken when the next token is
            	// Newline, or when a Comment is directly followed by a Newline.
            	int alt15 = 2;
            	try 
            	{
            	int LA15_0 = input.LA(1);

            	if ( (LA15_0 == Newline) )
            	{
            	    alt15 = 1;
            	}
            	else if ( (LA15_0 == Comment) )
            	{
            	    // A second token of lookahead is needed because a Comment alone does not show
            	    // whether it starts the optional newline; if no Newline follows, the Comment
            	    // is left for the caller.
            	    int LA15_2 = input.LA(2);

            	    if ( (LA15_2 == Newline) )
            	    {
            	        alt15 = 1;
            	    }
            	}
            	} finally {}
            	switch (alt15) 
            	{
            	    case 1 :
            	        {
            	        	PushFollow(Follow._newline_in_declarationList5461);
            	        	list47 = newline();
            	        	PopFollow();

            	        	stream_newline.Add(list47.Tree);

            	        }
            	        break;

            	}



            	retval.Tree = root_0;
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	// The rewrite ignores the match-time tree and rebuilds the result from the
            	// collected streams.
            	root_0 = (object)adaptor.Nil();
            	{
            	    {
            	    object root_1 = (object)adaptor.Nil();
            	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(DeclarationList, "DeclarationList"), root_1);

            	    adaptor.AddChild(root_1, stream_declarationListSignature.NextTree());
            	    // All collected declarations are added in input order as direct children of
            	    // DeclarationList.
            	    while ( stream_declaration.HasNext )
            	    {
            	        adaptor.AddChild(root_1, stream_declaration.NextTree());

            	    }
            	    stream_declaration.Reset();
            	    {
            	    object root_2 = (object)adaptor.Nil();
            	    // The matched Enddat token becomes a subtree root, so the optional trailing
            	    // newline hangs under Enddat rather than beside it; with no newline Enddat is
            	    // a leaf.
            	    root_2 = (object)adaptor.BecomeRoot(stream_Enddat.NextNode(), root_2);

            	    if ( stream_newline.HasNext )
            	    {
            	        adaptor.AddChild(root_2, stream_newline.NextTree());

            	    }
            	    stream_newline.Reset();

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

        catch (RecognitionException re) 
    	{
            ReportError(re);
            Recover(input,re);
    	retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);

        }
        finally 
    	{
        }
        return retval;
    }

    /// <summary>
    /// Picks one declaration form from at most two lookahead tokens and returns that rule's tree
    /// unchanged. No wrapper node is built here, because the nil root collapses onto the single
    /// child.
    /// </summary>
    [GrammarRuleAttribute("declaration")]
    public AstParserRuleReturnScope<object, IToken> declaration()
    {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);
        object root_0 = null;

        AstParserRuleReturnScope<object, IToken> variableDeclaration48 = null;
        AstParserRuleReturnScope<object, IToken> arrayInitialization49 = null;
        AstParserRuleReturnScope<object, IToken> enumDeclaration50 = null;
        AstParserRuleReturnScope<object, IToken> strucDeclaration51 = null;
        AstParserRuleReturnScope<object, IToken> signalDeclaration52 = null;
        AstParserRuleReturnScope<object, IToken> comment53 = null;
        AstParserRuleReturnScope<object, IToken> channelDeclaration54 = null;
        AstParserRuleReturnScope<object, IToken> extDeclaration55 = null;
        AstParserRuleReturnScope<object, IToken> extFctDeclaration56 = null;
        AstParserRuleReturnScope<object, IToken> extPDeclaration57 = null;
        AstParserRuleReturnScope<object, IToken> extFctPDeclaration58 = null;
        AstParserRuleReturnScope<object, IToken> importDecl59 = null;


        try 
    	{
            int alt16 = 12;
            try 
            {
            // The first lookahead token decides most cases directly; only 161 and Id need a second
            // token.
            switch ( input.LA(1) ) 
            {
            case Bool:
            case Char:
            case 79:
            case 92:
            case Int:
            case InternalStrucs:
            case Real:
            	{
                alt16 = 1;
                }
                break;
            // Token type 161 is followed by what is being declared. A type or Id after it selects
            // a variable declaration, 122 selects an enum, Struc a struc, and 256 a signal
            // declaration; anything else is a syntax error.
            case 161:
            	{
                switch ( input.LA(2) )
                {
                case Bool:
                case Char:
                case 79:
                case Id:
                case Int:
                case InternalStrucs:
                case Real:
                    alt16 = 1;
                    break;
                case 122:
                    alt16 = 3;
                    break;
                case Struc:
                    alt16 = 4;
                    break;
                case 256:
                    alt16 = 5;
                    break;
                default:
                    // The NoViableAltException is thrown inside this rule's try, so it is reported
                    // and turned into an error node by the catch below rather than reaching the
                    // caller.
                    NoViableAltException nvae_d16s1 =
                        new NoViableAltException("", 34, 2, input);

                    throw nvae_d16s1;
                }
                }
                break;
            case Id:
            	{
                // A leading Id is ambiguous. Id followed by Comma or Id is a variable declaration
                // such as a typed name list, and Id followed by BracketSquareLeft is an array
                // initialization.
                int LA16_2 = input.LA(2);

                if ( (LA16_2 == Comma || LA16_2 == Id) )
                {
                    alt16 = 1;
                }
                else if ( (LA16_2 == BracketSquareLeft) )
                {
                    alt16 = 2;
                }
                else 
                {
                    NoViableAltException nvae_d16s2 =
                        new NoViableAltException("", 34, 3, input);

                    throw nvae_d16s2;
                }
                }
                break;
            case 122:
            	{
                alt16 = 3;
                }
                break;
            case Struc:
            	{
                alt16 = 4;
                }
                break;
            case 256:
            	{
                alt16 = 5;
                }
                break;
            // Comment and Newline both go to the comment rule, which is how blank lines inside the
            // list are consumed.
            case Comment:
            case Newline:
            	{
                alt16 = 6;
                }
                break;
            case 68:
            	{
                alt16 = 7;
                }
                break;
            case Ext:
            	{
                alt16 = 8;
                }
                break;
            case Extfct:
            	{
                alt16 = 9;
                }
                break;
            case ExtP:
            	{
                alt16 = 10;
                }
                break;
            case ExtfctP:
            	{
                alt16 = 11;
                }
                break;
            case Import:
            	{
                alt16 = 12;
                }
                break;
            	// A first token not listed here cannot start a declaration; declarationList's loop
            	// test is meant to stop before such tokens reach this point.
            	default:
            	    NoViableAltException nvae_d16s0 =
            	        new NoViableAltException("", 34, 0, input);

            	    throw nvae_d16s0;
            }

            } finally {}

            // Each alternative starts from a nil root and adds the sub-rule's tree. When that tree
            // is itself a nil list, AddChild adds its children, so flat results such as
            // importDecl's arrive as siblings.
            switch (alt16) 
            {
                case 1 :
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._variableDeclaration_in_declaration5500);
                    	variableDeclaration48 = variableDeclaration();
                    	PopFollow();

                    	adaptor.AddChild(root_0, variableDeclaration48.Tree);

                    }
                    break;
                case 2 :
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._arrayInitialization_in_declaration5504);
                    	arrayInitialization49 = arrayInitialization();
                    	PopFollow();

                    	adaptor.AddChild(root_0, arrayInitialization49.Tree);

                    }
                    break;
                case 3 :
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._enumDeclaration_in_declaration5508);
                    	enumDeclaration50 = enumDeclaration();
                    	PopFollow();

                    	adaptor.AddChild(root_0, enumDeclaration50.Tree);

                    }
                    break;
                case 4 :
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._strucDeclaration_in_declaration5512);
                    	strucDeclaration51 = strucDeclaration();
                    	PopFollow();

                    	adaptor.AddChild(root_0, strucDeclaration51.Tree);

                    }
                    break;
                case 5 :
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._signalDeclaration_in_declaration5516);
                    	signalDeclaration52 = signalDeclaration();
                    	PopFollow();

                    	adaptor.AddChild(root_0, signalDeclaration52.Tree);

                    }
                    break;
                case 6 :
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._comment_in_declaration5520);
                    	comment53 = comment();
                    	PopFollow();

                    	adaptor.AddChild(root_0, comment53.Tree);

                    }
                    break;
                case 7 :
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._channelDeclaration_in_declaration5524);
                    	channelDeclaration54 = channelDeclaration();
                    	PopFollow();

                    	adaptor.AddChild(root_0, channelDeclaration54.Tree);

                    }
                    break;
                case 8 :
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._extDeclaration_in_declaration5534);
                    	extDeclaration55 = extDeclaration();
                    	PopFollow();

                    	adaptor.AddChild(root_0, extDeclaration55.Tree);

                    }
                    break;
                case 9 :
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._extFctDeclaration_in_declaration5538);
                    	extFctDeclaration56 = extFctDeclaration();
                    	PopFollow();

                    	adaptor.AddChild(root_0, extFctDeclaration56.Tree);

                    }
                    break;
                case 10 :
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._extPDeclaration_in_declaration5542);
                    	extPDeclaration57 = extPDeclaration();
                    	PopFollow();

                    	adaptor.AddChild(root_0, extPDeclaration57.Tree);

                    }
                    break;
                case 11 :
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._extFctPDeclaration_in_declaration5546);
                    	extFctPDeclaration58 = extFctPDeclaration();
                    	PopFollow();

                    	adaptor.AddChild(root_0, extFctPDeclaration58.Tree);

                    }
                    break;
                case 12 :
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._importDecl_in_declaration5550);
                    	importDecl59 = importDecl();
                    	PopFollow();

                    	adaptor.AddChild(root_0, importDecl59.Tree);

                    }
                    break;

            }
            // Stop is taken after the chosen sub-rule has run, so the boundaries cover all tokens
            // it consumed.
            retval.Stop = input.LT(-1);

            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }

        catch (RecognitionException re) 
    	{
            ReportError(re);
            Recover(input,re);
    	retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);

        }
        finally 
    	{
        }
        return retval;
    }

    /// <summary>
    /// Parses an Import, a type token, two Ids, any number of Div Id pairs and a newline. The
    /// result is a flat list without a root node; for example, Import Int Id Id Div Id newline
    /// yields seven sibling nodes.
    /// </summary>
    [GrammarRuleAttribute("importDecl")]
    private AstParserRuleReturnScope<object, IToken> importDecl()
    {   
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken Import60 = null;
        IToken set61 = null;
        IToken Id62 = null;
        IToken Id63 = null;
        IToken Div64 = null;
        IToken Id65 = null;
        AstParserRuleReturnScope<object, IToken> newline66 = null;

        object Import60_tree=null;
        object set61_tree=null;
        object Id62_tree=null;
        object Id63_tree=null;
        object Div64_tree=null;
        object Id65_tree=null;

        try 
    	{
            {
            	// No rewrite is used here, so each matched token is turned into a node and
            	// appended to the nil list in input order.
            	root_0 = (object)adaptor.Nil();

            	Import60=(IToken)Match(input,Import,Follow._Import_in_importDecl5566);
            	Import60_tree = (object)adaptor.Create(Import60);
            	adaptor.AddChild(root_0, Import60_tree);

            	// The type position accepts a set of tokens rather than one kind, so it is checked
            	// by hand instead of with Match.
            	set61 = (IToken)input.LT(1);
            	// Only Bool, Char, Id, Int and Real are accepted; any other token throws
            	// MismatchedSetException, which is caught below.
            	if ( input.LA(1) == Bool || input.LA(1) == Char || input.LA(1) == Id || input.LA(1) == Int || input.LA(1) == Real ) 
            	{
            	    input.Consume();
            	    set61_tree = (object)adaptor.Create(set61);
            	    adaptor.AddChild(root_0, set61_tree);
            	    // Clearing errorRecovery after a successful set match lets later errors be
            	    // reported again instead of being suppressed as part of an earlier recovery.
            	    state.errorRecovery = false;
            	}
            	else 
            	{
            	    MismatchedSetException mse = new MismatchedSetException(null,input);
            	    throw mse;
            	}

            	Id62=(IToken)Match(input,Id,Follow._Id_in_importDecl5588);
            	Id62_tree = (object)adaptor.Create(Id62);
            	adaptor.AddChild(root_0, Id62_tree);

            	// Exactly two Ids must follow the type before any Div-separated parts.
            	Id63=(IToken)Match(input,Id,Follow._Id_in_importDecl5590);
            	Id63_tree = (object)adaptor.Create(Id63);
            	adaptor.AddChild(root_0, Id63_tree);

            	// Each Div must be followed by an Id; the loop ends at the first token that is not
            	// Div, so a path with no Div parts is allowed.
            	while (true) 
            	{
            	    int alt17 = 2;
            	    try 
            	    {
            	    int LA17_0 = input.LA(1);

            	    if ( (LA17_0 == Div) )
            	    {
            	        alt17 = 1;
            	    }


            	    } finally {}
            	    if (alt17 != 1)
            	    {
            	        break;
            	    }

            	    Div64=(IToken)Match(input,Div,Follow._Div_in_importDecl5593);
            	    Div64_tree = (object)adaptor.Create(Div64);
            	    adaptor.AddChild(root_0, Div64_tree);

            	    Id65=(IToken)Match(input,Id,Follow._Id_in_importDecl5595);
            	    Id65_tree = (object)adaptor.Create(Id65);
            	    adaptor.AddChild(root_0, Id65_tree);
            	}

            	// The newline subtree is appended last, and it is required: its absence is
            	// reported from within newline.
            	PushFollow(Follow._newline_in_importDecl5599);
            	newline66 = newline();
            	PopFollow();

            	adaptor.AddChild(root_0, newline66.Tree);

            }

            retval.Stop = input.LT(-1);

            // Because the nil root usually holds several children, RulePostProcessing leaves it as
            // a list, which declaration then unpacks into its own result.
            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }

        catch (RecognitionException re) 
    	{
            ReportError(re);
            Recover(input, re);
    	retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);

        }
        finally 
    	{
        }
        return retval;
    }

}
}
