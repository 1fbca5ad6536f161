// $ANTLR 3.4 .\\KrlTreeParser.g 2019-02-01 10:57:22
// The variable 'variable' is assigned but its value is never used.
#pragma warning disable 219
// Unreachable code detected.
#pragma warning disable 162

namespace  BelneVel.Krl2.SyntaxTree 
{

using Antlr.Runtime;
using IList 		= System.Collections.IList;
using ArrayList 	= System.Collections.ArrayList;

using IDictionary	= System.Collections.IDictionary;
using Hashtable 	= System.Collections.Hashtable;

using Antlr.Runtime.Tree;
using TreeParser = Antlr.Runtime.Tree.TreeParser;
using ITreeAdaptor = Antlr.Runtime.Tree.ITreeAdaptor;
using CommonTreeAdaptor = Antlr.Runtime.Tree.CommonTreeAdaptor;

using CommonToken 	= Antlr.Runtime.CommonToken;

using System;

public partial class KrlTreeParser : Parser
{
    #region Main Tree Parser

    // $ANTLR start "dataTypeOrArray"
    // .\\KrlTreeParser.g:884:1: dataTypeOrArray : ( Bool | Int | Real | Char | dataTypeCustom | InternalStrucs ) (arr= indexerDeclaration )? ;
    [GrammarRule("dataTypeOrArray")]
    private AstParserRuleReturnScope<object, IToken> dataTypeOrArray()
    {
        // The result scope carries the start and stop tokens plus the finished tree back to the
        // caller, which adds the tree to its own AST; it is returned even when parsing fails,
        // holding an error node instead.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        // LT(1) is the first token this rule will consume; it is kept so the tree's token span can
        // be set after matching or error recovery.
        retval.Start = input.LT(1);

        // Stays null until the rewrite builds a nil root, so the tree is only assembled after the
        // whole rule has matched.
        object root_0 = null;

        IToken Bool1 = default(IToken);
        IToken Int2 = default(IToken);
        IToken Real3 = default(IToken);
        IToken Char4 = default(IToken);
        IToken InternalStrucs6 = default(IToken);
        AstParserRuleReturnScope<object, IToken> dataTypeCustom5 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> arr = default(AstParserRuleReturnScope<object, IToken>);

        
        // Matched tokens go into rewrite streams rather than straight into a tree, because the
        // tree is only built after the optional indexer has been seen. Only one alternative runs,
        // so at most one of these type streams ever holds an element.
        RewriteRuleTokenStream stream_Bool = new RewriteRuleTokenStream(adaptor, "token Bool");
        RewriteRuleTokenStream stream_Char = new RewriteRuleTokenStream(adaptor, "token Char");
        RewriteRuleTokenStream stream_Real = new RewriteRuleTokenStream(adaptor, "token Real");
        RewriteRuleTokenStream stream_Int = new RewriteRuleTokenStream(adaptor, "token Int");
        RewriteRuleTokenStream stream_InternalStrucs = new RewriteRuleTokenStream(adaptor, "token InternalStrucs");
        // Holds the subtree from the custom-type rule so the rewrite can emit it in place of a
        // plain token node.
        RewriteRuleSubtreeStream stream_dataTypeCustom = new RewriteRuleSubtreeStream(adaptor, "rule dataTypeCustom");
        RewriteRuleSubtreeStream stream_indexerDeclaration = new RewriteRuleSubtreeStream(adaptor, "rule indexerDeclaration");
        try 
    	{
            // .\\KrlTreeParser.g:884:16: ( ( Bool | Int | Real | Char | dataTypeCustom | InternalStrucs ) (arr= indexerDeclaration )? )
            // .\\KrlTreeParser.g:884:24: ( Bool | Int | Real | Char | dataTypeCustom | InternalStrucs ) (arr= indexerDeclaration )?
            {
            	// .\\KrlTreeParser.g:884:24: ( Bool | Int | Real | Char | dataTypeCustom | InternalStrucs )
            	int alt11 = 6;
            	// One token of lookahead is enough to choose among the six alternatives, because
            	// each starts with a distinct token type.
            	switch (input.LA(1))
            	{
            	case Bool:
            	    alt11 = 1;
            	    break;
            	case Int:
            	    alt11 = 2;
            	    break;
            	case Real:
            	    alt11 = 3;
            	    break;
            	case Char:
            	    alt11 = 4;
            	    break;
            	// An identifier token selects the custom-type alternative; dataTypeCustom then
            	// matches that same Id itself, so it is not consumed here.
            	case Id:
            	    alt11 = 5;
            	    break;
            	case InternalStrucs:
            	    alt11 = 6;
            	    break;
            	default:
            	    // Any other token is not a data type; the exception is a RecognitionException,
            	    // so the catch below reports it and returns an error node.
            	    throw new NoViableAltException("", 36, 0, input);
            	}
            	// Each case consumes exactly one token, or one sub-rule, and records it in its own
            	// stream for the rewrite.
            	switch (alt11) 
            	{
            	    case 1 :
            	        // .\\KrlTreeParser.g:885:5: Bool
            	        {
            	        	// Match consumes the expected token and uses the given follow set for
            	        	// error recovery if the token does not fit.
            	        	Bool1=(IToken)Match(input,Bool,Follow._Bool_in_dataTypeOrArray5608); 
            	        	stream_Bool.Add(Bool1);


            	        }
            	        break;
            	    case 2 :
            	        // .\\KrlTreeParser.g:886:5: Int
            	        {
            	        	Int2=(IToken)Match(input,Int,Follow._Int_in_dataTypeOrArray5612); 
            	        	stream_Int.Add(Int2);


            	        }
            	        break;
            	    case 3 :
            	        // .\\KrlTreeParser.g:887:5: Real
            	        {
            	        	Real3=(IToken)Match(input,Real,Follow._Real_in_dataTypeOrArray5616); 
            	        	stream_Real.Add(Real3);


            	        }
            	        break;
            	    case 4 :
            	        // .\\KrlTreeParser.g:888:5: Char
            	        {
            	        	Char4=(IToken)Match(input,Char,Follow._Char_in_dataTypeOrArray5620); 
            	        	stream_Char.Add(Char4);


            	        }
            	        break;
            	    case 5 :
            	        // .\\KrlTreeParser.g:889:5: dataTypeCustom
            	        {
            	        	// The follow set is pushed around the nested call so that recovery
            	        	// inside dataTypeCustom knows what may legally come after it here.
            	        	// PopFollow must pair with it.
            	        	PushFollow(Follow._dataTypeCustom_in_dataTypeOrArray5624);
            	        	dataTypeCustom5 = dataTypeCustom();
            	        	PopFollow();

            	        	// Only the subtree is kept; the custom rule has already wrapped the Id
            	        	// in its own DataTypeCustom node.
            	        	stream_dataTypeCustom.Add(dataTypeCustom5.Tree);

            	        }
            	        break;
            	    case 6 :
            	        // .\\KrlTreeParser.g:890:5: InternalStrucs
            	        {
            	        	InternalStrucs6=(IToken)Match(input,InternalStrucs,Follow._InternalStrucs_in_dataTypeOrArray5628); 
            	        	stream_InternalStrucs.Add(InternalStrucs6);


            	        }
            	        break;

            	}

            	// .\\KrlTreeParser.g:891:5: (arr= indexerDeclaration )?
            	int alt12 = 2;
            	// The array suffix is optional and is taken only when the next token opens a
            	// square bracket. For any other token the rule ends after the type.
            	int LA12_0 = input.LA(1);

            	if ( (LA12_0 == BracketSquareLeft) )
            	{
            	    alt12 = 1;
            	}
            	switch (alt12) 
            	{
            	    case 1 :
            	        // .\\KrlTreeParser.g:891:7: arr= indexerDeclaration
            	        {
            	        	PushFollow(Follow._indexerDeclaration_in_dataTypeOrArray5631);
            	        	// The indexer rule parses the bracketed part; it is labelled arr so
            	        	// the rewrite can place it after the type.
            	        	arr = indexerDeclaration();
            	        	PopFollow();

            	        	stream_indexerDeclaration.Add(arr.Tree);

            	        }
            	        break;

            	}



            	// AST REWRITE
            	// elements:          InternalStrucs, Real, Bool, Int, dataTypeCustom, Char, indexerDeclaration
            	// token labels:      
            	// rule labels:       retval
            	// token list labels: 
            	// rule list labels:  
            	// wildcard labels: 
            	retval.Tree = root_0;
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	// The rewrite builds a flat nil list, not a tree with a root, so the type node and
            	// the indexer become siblings. For example, an Int followed by a bracketed indexer
            	// yields a list of two nodes, Int then the indexer subtree.
            	root_0 = (object)adaptor.Nil();
            	// 893:5: -> ( $dataTypeOrArray)? $arr?
            	{
            	    // .\\KrlTreeParser.g:893:5: ( $dataTypeOrArray)?
            	    if (stream_Bool.HasNext)
            	    {
            	        // Each type stream is tested in turn; since exactly one alternative
            	        // matched, exactly one of these six checks adds a node.
            	        adaptor.AddChild(root_0, stream_Bool.NextNode());

            	    }
            	    // Reset rewinds the stream's cursor after it has been read.
            	    stream_Bool.Reset();
            	    // .\\KrlTreeParser.g:893:19: ( $dataTypeOrArray)?
            	    if (stream_Int.HasNext)
            	    {
            	        adaptor.AddChild(root_0, stream_Int.NextNode());

            	    }
            	    stream_Int.Reset();
            	    // .\\KrlTreeParser.g:893:33: ( $dataTypeOrArray)?
            	    if (stream_Real.HasNext)
            	    {
            	        adaptor.AddChild(root_0, stream_Real.NextNode());

            	    }
            	    stream_Real.Reset();
            	    // .\\KrlTreeParser.g:893:48: ( $dataTypeOrArray)?
            	    if (stream_Char.HasNext)
            	    {
            	        adaptor.AddChild(root_0, stream_Char.NextNode());

            	    }
            	    stream_Char.Reset();
            	    // .\\KrlTreeParser.g:893:63: ( $dataTypeOrArray)?
            	    if (stream_dataTypeCustom.HasNext)
            	    {
            	        // NextTree is used here, unlike the token streams, because this element is
            	        // a subtree rather than a single token.
            	        adaptor.AddChild(root_0, stream_dataTypeCustom.NextTree());

            	    }
            	    stream_dataTypeCustom.Reset();
            	    // .\\KrlTreeParser.g:893:80: ( $dataTypeOrArray)?
            	    if (stream_InternalStrucs.HasNext)
            	    {
            	        adaptor.AddChild(root_0, stream_InternalStrucs.NextNode());

            	    }
            	    stream_InternalStrucs.Reset();
            	    // .\\KrlTreeParser.g:893:97: ( $arr)?
            	    if (stream_indexerDeclaration.HasNext)
            	    {
            	        // The indexer, when present, is always added last, after the type node, so
            	        // consumers can rely on that order.
            	        adaptor.AddChild(root_0, stream_indexerDeclaration.NextTree());

            	    }
            	    stream_indexerDeclaration.Reset();

            	}

            	retval.Tree = root_0;retval.Tree = root_0;
            }

            // LT(-1) is the last token consumed, which closes the span this rule covered.
            retval.Stop = input.LT(-1);


            // RulePostProcessing collapses a nil root with one child into that child, so a plain
            // type is returned as a single node. With an indexer, two children remain under the
            // nil list and are handed back as a list.
            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            // Records which input tokens the resulting tree spans, using the start and stop
            // captured above.
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);


        }
    	catch (RecognitionException e) 
    	{
            // Errors are reported and recovered from here rather than thrown, so one bad type does
            // not abort the whole parse.
            ReportError(e);
            // Recover skips input until a token that can resume parsing, using the follow sets
            // pushed by callers.
            Recover(input,e);
    	    // The error node spans from the rule's first token to the last one consumed during
    	    // recovery, keeping the damaged region visible in the tree.
    	    retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);

        
        }
        finally 
    	{
        }
        // The caller receives a tree in every case: the rewritten type, or the error node.
        return retval;
    }
    // $ANTLR end "dataTypeOrArray"

    // $ANTLR start "dataType"
    // .\\KrlTreeParser.g:897:1: dataType : ( Bool | Int | Real | Char | dataTypeCustom | InternalStrucs );
    [GrammarRule("dataType")]
    private AstParserRuleReturnScope<object, IToken> dataType()
    {
        // Same return contract as the array variant: start, stop and tree are returned even when
        // parsing fails.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken Bool7 = default(IToken);
        IToken Int8 = default(IToken);
        IToken Real9 = default(IToken);
        IToken Char10 = default(IToken);
        IToken InternalStrucs12 = default(IToken);
        AstParserRuleReturnScope<object, IToken> dataTypeCustom11 = default(AstParserRuleReturnScope<object, IToken>);

        // These hold the nodes made directly from matched tokens, since this rule has no rewrite
        // and builds its tree while matching.
        object Bool7_tree=default(object);
        object Int8_tree=default(object);
        object Real9_tree=default(object);
        object Char10_tree=default(object);
        object InternalStrucs12_tree=default(object);

        try 
    	{
            // .\\KrlTreeParser.g:899:2: ( Bool | Int | Real | Char | dataTypeCustom | InternalStrucs )
            int alt13 = 6;
            // The same six-way lookahead as the array variant, but this rule never accepts a
            // trailing indexer.
            switch (input.LA(1))
            {
            case Bool:
                alt13 = 1;
                break;
            case Int:
                alt13 = 2;
                break;
            case Real:
                alt13 = 3;
                break;
            case Char:
                alt13 = 4;
                break;
            case Id:
                alt13 = 5;
                break;
            case InternalStrucs:
                alt13 = 6;
                break;
            default:
                // An unexpected token raises the exception, which the catch below turns into an
                // error node.
                throw new NoViableAltException("", 38, 0, input);
            }
            switch (alt13) 
            {
                case 1 :
                    // .\\KrlTreeParser.g:900:3: Bool
                    {
                    	// Each alternative starts its own nil root, because no rewrite runs
                    	// afterwards to create one.
                    	root_0 = (object)adaptor.Nil();

                    	Bool7=(IToken)Match(input,Bool,Follow._Bool_in_dataType5674); 
                    		Bool7_tree = (object)adaptor.Create(Bool7);
                    		adaptor.AddChild(root_0, Bool7_tree);


                    }
                    break;
                case 2 :
                    // .\\KrlTreeParser.g:901:5: Int
                    {
                    	root_0 = (object)adaptor.Nil();

                    	Int8=(IToken)Match(input,Int,Follow._Int_in_dataType5678); 
                    		Int8_tree = (object)adaptor.Create(Int8);
                    		adaptor.AddChild(root_0, Int8_tree);


                    }
                    break;
                case 3 :
                    // .\\KrlTreeParser.g:902:5: Real
                    {
                    	root_0 = (object)adaptor.Nil();

                    	Real9=(IToken)Match(input,Real,Follow._Real_in_dataType5682); 
                    		Real9_tree = (object)adaptor.Create(Real9);
                    		adaptor.AddChild(root_0, Real9_tree);


                    }
                    break;
                case 4 :
                    // .\\KrlTreeParser.g:903:5: Char
                    {
                    	root_0 = (object)adaptor.Nil();

                    	Char10=(IToken)Match(input,Char,Follow._Char_in_dataType5686); 
                    		Char10_tree = (object)adaptor.Create(Char10);
                    		adaptor.AddChild(root_0, Char10_tree);


                    }
                    break;
                case 5 :
                    // .\\KrlTreeParser.g:904:5: dataTypeCustom
                    {
                    	root_0 = (object)adaptor.Nil();

                    	// The follow set lets recovery inside the custom-type rule resynchronise
                    	// on tokens that may follow a data type here.
                    	PushFollow(Follow._dataTypeCustom_in_dataType5690);
                    	dataTypeCustom11 = dataTypeCustom();
                    	PopFollow();

                    	// The DataTypeCustom subtree is attached whole, so a custom type appears
                    	// as that imaginary node with its Id child.
                    	adaptor.AddChild(root_0, dataTypeCustom11.Tree);

                    }
                    break;
                case 6 :
                    // .\\KrlTreeParser.g:905:5: InternalStrucs
                    {
                    	root_0 = (object)adaptor.Nil();

                    	InternalStrucs12=(IToken)Match(input,InternalStrucs,Follow._InternalStrucs_in_dataType5694); 
                    		InternalStrucs12_tree = (object)adaptor.Create(InternalStrucs12);
                    		adaptor.AddChild(root_0, InternalStrucs12_tree);


                    }
                    break;

            }
            // Marks the last consumed token as the end of this rule's span.
            retval.Stop = input.LT(-1);


            	// With a single child under the nil root, post-processing returns that child, so
            	// the caller gets one node per data type.
            	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            	adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

        }
    	catch (RecognitionException e) 
    	{
            ReportError(e);
            Recover(input,e);
    	    // On failure the caller still gets a node, an error node covering the tokens consumed
    	    // so far.
    	    retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);

        
        }
        finally 
    	{
        }
        // Returns the single type node or the error node.
        return retval;
    }
    // $ANTLR end "dataType"

    // $ANTLR start "dataTypeCustom"
    // .\\KrlTreeParser.g:909:1: dataTypeCustom : Id -> ^( DataTypeCustom Id ) ;
    [GrammarRule("dataTypeCustom")]
    private AstParserRuleReturnScope<object, IToken> dataTypeCustom()
    {
        // This rule wraps a user-named type so that later stages can tell it apart from the
        // built-in type tokens.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken Id13 = default(IToken);

        object Id13_tree=default(object);
        // The Id is held in a rewrite stream until the wrapper node exists to receive it.
        RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");

        try 
    	{
            // .\\KrlTreeParser.g:911:2: ( Id -> ^( DataTypeCustom Id ) )
            // .\\KrlTreeParser.g:911:4: Id
            {
            	// Only a single identifier is accepted as a custom type name; any other token
            	// leads to the error path.
            	Id13=(IToken)Match(input,Id,Follow._Id_in_dataTypeCustom5705); 
            	stream_Id.Add(Id13);



            	// AST REWRITE
            	// elements:          Id
            	// token labels:      
            	// rule labels:       retval
            	// token list labels: 
            	// rule list labels:  
            	// wildcard labels: 
            	retval.Tree = root_0;
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	// The outer nil root only exists so the new subtree has a parent during
            	// construction; post-processing later removes it.
            	root_0 = (object)adaptor.Nil();
            	// 912:2: -> ^( DataTypeCustom Id )
            	{
            	    // .\\KrlTreeParser.g:912:5: ^( DataTypeCustom Id )
            	    {
            	    // A second nil root is needed because BecomeRoot replaces it with the
            	    // imaginary node, which then owns the children.
            	    object root_1 = (object)adaptor.Nil();
            	    // DataTypeCustom is an imaginary node with no input token of its own; it is
            	    // created from its token type and a text label.
            	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(DataTypeCustom, "DataTypeCustom"), root_1);

            	    // The matched identifier becomes the only child, so a type named MyType yields
            	    // DataTypeCustom with one child, Id MyType.
            	    adaptor.AddChild(root_1, stream_Id.NextNode());

            	    // The finished subtree is attached under the outer nil root, which therefore
            	    // has exactly one child.
            	    adaptor.AddChild(root_0, root_1);
            	    }

            	}

            	retval.Tree = root_0;retval.Tree = root_0;
            }

            retval.Stop = input.LT(-1);


            // Because the nil root holds one child, post-processing returns the DataTypeCustom
            // node itself.
            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);


        }
    	catch (RecognitionException e) 
    	{
            ReportError(e);
            Recover(input,e);
    	    // An error node replaces the wrapper when the Id is missing, so callers adding this
    	    // tree still get a node.
    	    retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);

        
        }
        finally 
    	{
        }
        // Callers such as dataType and dataTypeOrArray take this tree and attach it directly.
        return retval;
    }
    // $ANTLR end "dataTypeCustom"

    #endregion

}

}
