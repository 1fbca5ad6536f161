/*
 * Parses the tightest-binding operands of an expression and builds their syntax trees through the
 * ANTLR runtime's tree adaptor. A unary operand is any number of Minus/Plus signs, then any number
 * of BNot/Not signs, then a term, so the calls go unary to negation to term. A term is a single
 * literal, a reference, a call, an aggregate, an enum literal, or a bracketed expression parsed by
 * expression. The signed-literal rules accept an optional sign before a number or real literal.
 * Every rule shares the input token stream, the adaptor and the follow stack, and on a
 * RecognitionException it reports, recovers and returns an error node instead of throwing.
 */
#pragma warning disable 168, 219
#pragma warning disable 162

using System.Collections.Generic;

using Antlr.Runtime;
using Antlr.Runtime.Tree;
namespace BelneVel.Krl2.Parsing{
public partial class KrlParser : Parser
{
    // $ANTLR start "term"
    // KrlGrammar\KrlParser.g:885:1: term : ( LiteralString | LiteralBool | LiteralNumber | LiteralReal | LiteralBin | LiteralHex | idReferenceWithPath | callStmtWithoutComment | aggregate | litEnum | BracketLeft expression BracketRight -> ^( Expression BracketLeft expression BracketRight ) );
    [GrammarRule("term")]
    public AstParserRuleReturnScope<object, IToken> term() // throws RecognitionException [1]
    {   
        // The return scope carries the rule's tree plus its first and last tokens; Start is read
        // before anything is consumed so the token span set at the end covers the whole term.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        // Stays null until the chosen alternative builds its tree; every alternative assigns it
        // before the post-processing below uses it.
        object root_0 = null;

        IToken LiteralString1 = null;
        IToken LiteralBool2 = null;
        IToken LiteralNumber3 = null;
        IToken LiteralReal4 = null;
        IToken LiteralBin5 = null;
        IToken LiteralHex6 = null;
        IToken BracketLeft22 = null;
        IToken BracketRight24 = null;
        AstParserRuleReturnScope<object, IToken> idReferenceWithPath7 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> callStmtWithoutComment8 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> aggregate9 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> litEnum10 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> expression23 = default(AstParserRuleReturnScope<object, IToken>);
    
        object LiteralString1_tree=null;
        object LiteralBool2_tree=null;
        object LiteralNumber3_tree=null;
        object LiteralReal4_tree=null;
        object LiteralBin5_tree=null;
        object LiteralHex6_tree=null;
        // Only the bracketed alternative fills these streams, which hold the matched pieces until
        // the rewrite reassembles them under an Expression node.
        RewriteRuleTokenStream stream_BracketLeft = new RewriteRuleTokenStream(adaptor,"token BracketLeft");
        RewriteRuleTokenStream stream_BracketRight = new RewriteRuleTokenStream(adaptor,"token BracketRight");
        RewriteRuleSubtreeStream stream_expression = new RewriteRuleSubtreeStream(adaptor,"rule expression");
        try 
    	{
            // KrlGrammar\KrlParser.g:885:9: ( LiteralString | LiteralBool | LiteralNumber | LiteralReal | LiteralBin | LiteralHex | idReferenceWithPath | callStmtWithoutComment | aggregate | litEnum | BracketLeft expression BracketRight -> ^( Expression BracketLeft expression BracketRight ) )
            int alt7 = 11;
            // One token of lookahead picks the alternative, except for token type 151, where a
            // second token is needed.
            int LA7_0 = input.LA(1);
            switch (LA7_0)
            {
                case LiteralString :
                    alt7 = 1;
                    break;
                case LiteralBool :
                    alt7 = 2;
                    break;
                case LiteralNumber :
                    alt7 = 3;
                    break;
                case LiteralReal :
                    alt7 = 4;
                    break;
                case LiteralBin :
                    alt7 = 5;
                    break;
                case LiteralHex :
                    alt7 = 6;
                    break;
                // Token type 151 can start either a call or a plain reference, so the token after
                // it decides between them.
                case 151 :
                    {
                    int LA7_7 = input.LA(2);

                    // A BracketLeft right after it means an argument list follows, so the term is
                    // parsed as a call; for example 151 then BracketLeft gives alternative 8.
                    if ( (LA7_7 == BracketLeft) )
                    {
                        alt7 = 8;
                    }
                    else if ( (LA7_7 == And || (LA7_7 >= BAnd && LA7_7 <= BExOr) || LA7_7 == BOr || (LA7_7 >= BracketRight && LA7_7 <= BracketSquareRight) || (LA7_7 >= CApx && LA7_7 <= CVel) || (LA7_7 >= Colon && LA7_7 <= Comma) || LA7_7 == Delay || (LA7_7 >= Div && LA7_7 <= Do) || LA7_7 == 109 || LA7_7 == 111 || LA7_7 == 113 || LA7_7 == 151 || LA7_7 == 156 || LA7_7 == Minus || LA7_7 == 185 || LA7_7 == 190 || LA7_7 == 193 || LA7_7 == 198 || LA7_7 == 200 || (LA7_7 >= Period && LA7_7 <= Plus) || LA7_7 == 250 || LA7_7 == 254 || LA7_7 == When) )
                    {
                        // The second token is in the set of token types accepted after a
                        // reference, such as an operator, a closing bracket, Comma, Colon or
                        // Period, so only the reference alternative is taken.
                        alt7 = 7;
                    }
                    else
                    {
                        // Any other second token, including end of input, fails the decision; the
                        // catch block below turns the exception into an error node.
                        NoViableAltException nvae = new NoViableAltException("", 77, 7, input);
                        throw nvae;
                    }
                    }
                    break;
                // Token type 34 selects aggregate and token type 193 selects litEnum; each needs
                // only the first token.
                case 34 :
                    alt7 = 9;
                    break;
                case 193 :
                    alt7 = 10;
                    break;
                // An opening bracket can only start a bracketed sub-expression, alternative 11.
                case BracketLeft :
                    alt7 = 11;
                    break;
                default:
                    {
                    // A first token that matches none of the cases, for example a Minus sign,
                    // fails here, because signs are handled by unary and negation before term is
                    // reached.
                    NoViableAltException nvae = new NoViableAltException("", 77, 0, input);
                    throw nvae;
                    }
            }
            // With the alternative fixed, this switch consumes its tokens and builds the matching
            // tree.
            switch (alt7) 
            {
                case 1 :
                    // KrlGrammar\KrlParser.g:885:17: LiteralString
                    {
                    	// The nil root is an empty list node; with one child added,
                    	// RulePostProcessing collapses it so the rule's tree is just the literal
                    	// token node.
                    	root_0 = (object)adaptor.Nil();

                    	// Match consumes the expected token or throws; its follow set lets
                    	// recovery know which tokens may come next.
                    	LiteralString1=(IToken)Match(input,LiteralString,Follow._LiteralString_in_term6711);  
                    	// The token is wrapped in a tree node and added unchanged, so literal
                    	// terms carry no extra parent node.
                    	LiteralString1_tree = (object)adaptor.Create(LiteralString1);
                    	adaptor.AddChild(root_0, LiteralString1_tree);

                    }
                    break;
                case 2 :
                    // KrlGrammar\KrlParser.g:887:5: LiteralBool
                    {
                    	root_0 = (object)adaptor.Nil();

                    	LiteralBool2=(IToken)Match(input,LiteralBool,Follow._LiteralBool_in_term6718);  
                    	LiteralBool2_tree = (object)adaptor.Create(LiteralBool2);
                    	adaptor.AddChild(root_0, LiteralBool2_tree);

                    }
                    break;
                case 3 :
                    // KrlGrammar\KrlParser.g:890:7: LiteralNumber
                    {
                    	root_0 = (object)adaptor.Nil();

                    	LiteralNumber3=(IToken)Match(input,LiteralNumber,Follow._LiteralNumber_in_term6725);  
                    	LiteralNumber3_tree = (object)adaptor.Create(LiteralNumber3);
                    	adaptor.AddChild(root_0, LiteralNumber3_tree);

                    }
                    break;
                case 4 :
                    // KrlGrammar\KrlParser.g:892:5: LiteralReal
                    {
                    	root_0 = (object)adaptor.Nil();

                    	LiteralReal4=(IToken)Match(input,LiteralReal,Follow._LiteralReal_in_term6731);  
                    	LiteralReal4_tree = (object)adaptor.Create(LiteralReal4);
                    	adaptor.AddChild(root_0, LiteralReal4_tree);

                    }
                    break;
                case 5 :
                    // KrlGrammar\KrlParser.g:895:5: LiteralBin
                    {
                    	root_0 = (object)adaptor.Nil();

                    	LiteralBin5=(IToken)Match(input,LiteralBin,Follow._LiteralBin_in_term6742);  
                    	LiteralBin5_tree = (object)adaptor.Create(LiteralBin5);
                    	adaptor.AddChild(root_0, LiteralBin5_tree);

                    }
                    break;
                case 6 :
                    // KrlGrammar\KrlParser.g:897:5: LiteralHex
                    {
                    	root_0 = (object)adaptor.Nil();

                    	LiteralHex6=(IToken)Match(input,LiteralHex,Follow._LiteralHex_in_term6748);  
                    	LiteralHex6_tree = (object)adaptor.Create(LiteralHex6);
                    	adaptor.AddChild(root_0, LiteralHex6_tree);

                    }
                    break;
                case 7 :
                    // KrlGrammar\KrlParser.g:900:6: idReferenceWithPath
                    {
                    	root_0 = (object)adaptor.Nil();

                    	// PushFollow and PopFollow bracket every sub-rule call so error recovery
                    	// inside it can use what may follow term; the pair must stay balanced.
                    	PushFollow(Follow._idReferenceWithPath_in_term6754);
                    	idReferenceWithPath7 = idReferenceWithPath();
                    	PopFollow();
                    	// The sub-rule's own tree becomes the only child, so the result collapses
                    	// to that tree.
                    	adaptor.AddChild(root_0, idReferenceWithPath7.Tree);

                    }
                    break;
                case 8 :
                    // KrlGrammar\KrlParser.g:904:5: callStmtWithoutComment
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._callStmtWithoutComment_in_term6764);
                    	callStmtWithoutComment8 = callStmtWithoutComment();
                    	PopFollow();
                    	adaptor.AddChild(root_0, callStmtWithoutComment8.Tree);

                    }
                    break;
                case 9 :
                    // KrlGrammar\KrlParser.g:907:5: aggregate
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._aggregate_in_term6778);
                    	aggregate9 = aggregate();
                    	PopFollow();
                    	adaptor.AddChild(root_0, aggregate9.Tree);

                    }
                    break;
                case 10 :
                    // KrlGrammar\KrlParser.g:909:3: litEnum
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._litEnum_in_term6810);
                    	litEnum10 = litEnum();
                    	PopFollow();
                    	adaptor.AddChild(root_0, litEnum10.Tree);

                    }
                    break;
                case 11 :
                    // KrlGrammar\KrlParser.g:910:5: BracketLeft expression BracketRight
                    {
                    	// This alternative does not add to root_0 directly; the bracket tokens and
                    	// the inner tree go into rewrite streams first.
                    	BracketLeft22=(IToken)Match(input,BracketLeft,Follow._BracketLeft_in_term6821);  
                    	stream_BracketLeft.Add(BracketLeft22);

                    	PushFollow(Follow._expression_in_term6823);
                    	// The bracket's content is a full expression, so nesting depth is limited
                    	// only by the call stack.
                    	expression23 = expression();
                    	PopFollow();
                    	stream_expression.Add(expression23.Tree);
                    	// A missing closing bracket throws here and the whole term becomes an
                    	// error node.
                    	BracketRight24=(IToken)Match(input,BracketRight,Follow._BracketRight_in_term6825);  
                    	stream_BracketRight.Add(BracketRight24);



                    	// AST REWRITE
                    	// elements:          expression, BracketLeft, BracketRight
                    	// token labels:      
                    	// rule labels:       retval
                    	// token list labels: 
                    	// rule list labels:  
                    	// wildcard labels: 
                    	{
                    	retval.Tree = root_0;
                    	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

                    	// root_0 is replaced by a fresh nil root so the rewritten tree replaces
                    	// whatever was collected during matching.
                    	root_0 = (object)adaptor.Nil();
                    	// 911:3: -> ^( Expression BracketLeft expression BracketRight )
                    	{
                    	    // KrlGrammar\KrlParser.g:911:6: ^( Expression BracketLeft expression BracketRight )
                    	    {
                    	    object root_1 = (object)adaptor.Nil();
                    	    // BecomeRoot makes an imaginary Expression node the parent of the new
                    	    // subtree.
                    	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(Expression, "Expression"), root_1);

                    	    // The brackets are kept as children around the inner tree, in source
                    	    // order; for example, "(a)" becomes ^(Expression BracketLeft expr
                    	    // BracketRight).
                    	    adaptor.AddChild(root_1, stream_BracketLeft.NextNode());
                    	    adaptor.AddChild(root_1, stream_expression.NextTree());
                    	    adaptor.AddChild(root_1, stream_BracketRight.NextNode());

                    	    adaptor.AddChild(root_0, root_1);
                    	    }

                    	}

                    	retval.Tree = root_0;retval.Tree = root_0;}
                    }
                    break;

            }
            // LT(-1) is the last token consumed, so Start and Stop bound exactly the tokens this
            // term used.
            retval.Stop = input.LT(-1);

            {	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            // After RulePostProcessing collapses a single-child nil root, the token span is
            // recorded on the final tree for later position lookups.
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);}
        }

               	catch (RecognitionException e)
        		{
        		    // The error is reported, then Recover skips tokens to resynchronise, and the
        		    // result holds an error node spanning Start to the last consumed token, so
        		    // callers always get a tree back.
        		    ReportError(e);
        		    Recover(input,e);
                    retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);
        		}

        finally 
    	{
        }
        return retval;
    }
    // $ANTLR end "term"

    // $ANTLR start "negationSign"
    // KrlGrammar\KrlParser.g:917:1: negationSign : ( BNot | Not );
    [GrammarRule("negationSign")]
    private AstParserRuleReturnScope<object, IToken> negationSign() // throws RecognitionException [1]
    {   
        // Matches exactly one negation sign token and returns it as a single-node tree.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken set25 = null;

        try 
    	{
            // KrlGrammar\KrlParser.g:918:4: ( BNot | Not )
            // KrlGrammar\KrlParser.g:
            {
            	root_0 = (object)adaptor.Nil();

            	// The token is read before it is consumed so the node can be created from it
            	// afterwards.
            	set25 = (IToken)input.LT(1);
            	// BNot and Not are the only accepted token types; neither is rewritten, so the
            	// node keeps the original token.
            	if ( input.LA(1) == BNot || input.LA(1) == Not ) 
            	{
            	    input.Consume();
            	    adaptor.AddChild(root_0, (object)adaptor.Create(set25));
            	    // A successful match ends recovery mode, so later syntax errors are reported
            	    // again instead of being suppressed.
            	    state.errorRecovery = false;
            	}
            	else 
            	{
            	    // A token outside the set throws; the catch block below reports it and returns
            	    // an error node.
            	    MismatchedSetException mse = new MismatchedSetException(null,input);
            	    throw mse;
            	}


            }

            retval.Stop = input.LT(-1);

            {	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            // The sign's tree spans exactly the one consumed token.
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);}
        }

               	catch (RecognitionException e)
        		{
        		    // Recovery here works as in term: report, skip tokens, and return an error
        		    // node.
        		    ReportError(e);
        		    Recover(input,e);
                    retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);
        		}

        finally 
    	{
        }
        return retval;
    }
    // $ANTLR end "negationSign"

    // $ANTLR start "negation"
    // KrlGrammar\KrlParser.g:925:1: negation : (negationSign )* term -> ^( Negation ( negationSign )* term ) ;
    [GrammarRule("negation")]
    public AstParserRuleReturnScope<object, IToken> negation() // throws RecognitionException [1]
    {   
        // Builds a Negation node over zero or more negation signs followed by one term.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        // Collects each sign's tree in source order; it stays null when no sign precedes the term.
        List<object> list_signs=null;
        AstParserRuleReturnScope<object, IToken> term1 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> negationSign26 = default(AstParserRuleReturnScope<object, IToken>);
        RewriteRuleSubtreeStream stream_negationSign = new RewriteRuleSubtreeStream(adaptor,"rule negationSign");
        RewriteRuleSubtreeStream stream_term = new RewriteRuleSubtreeStream(adaptor,"rule term");
        try 
    	{
            // KrlGrammar\KrlParser.g:926:3: ( (negationSign )* term -> ^( Negation ( negationSign )* term ) )
            // KrlGrammar\KrlParser.g:926:5: (negationSign )* term
            {
            	// KrlGrammar\KrlParser.g:926:5: (negationSign )*
            	while (true)
            	{
            	    // Each pass looks at one token: BNot or Not parses another sign, and anything
            	    // else ends the loop. For example, "NOT NOT x" loops twice and then parses x
            	    // as the term.
            	    int alt8 = 2;
            	    int LA8_0 = input.LA(1);

            	    if ( (LA8_0 == BNot || LA8_0 == Not) )
            	    {
            	        alt8 = 1;
            	    }

            	    if ( alt8 != 1 ) break;

            	    // KrlGrammar\KrlParser.g:926:5: negationSign
            	    {
            	    	// The follow set pushed here is used if the sign itself fails to match.
            	    	PushFollow(Follow._negationSign_in_negation6896);
            	    	negationSign26 = negationSign();
            	    	PopFollow();
            	    	stream_negationSign.Add(negationSign26.Tree);
            	    	// The list is created only on the first sign, which is why it can still be
            	    	// null at the rewrite.
            	    	if (list_signs == null) list_signs = new List<object>();
            	    	list_signs.Add(negationSign26.Tree);
            	    }
            	}

            	// The term is required, so input such as "NOT" with no operand fails inside term.
            	PushFollow(Follow._term_in_negation6899);
            	term1 = term();
            	PopFollow();
            	stream_term.Add(term1.Tree);


            	// AST REWRITE
            	// elements:          term, term, negationSign
            	// token labels:      
            	// rule labels:       retval
            	// token list labels: 
            	// rule list labels:  signs
            	// wildcard labels: 
            	{
            	retval.Tree = root_0;
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);
            	// The rewrite reads the signs from list_signs; when it is null the stream is empty
            	// and the loop below adds no sign children.
            	RewriteRuleSubtreeStream stream_signs = new RewriteRuleSubtreeStream(adaptor, "token signs",list_signs);

            	// As in term, the nil root is replaced so only the rewritten tree is returned.
            	root_0 = (object)adaptor.Nil();
            	// 927:3: -> ^( Negation ( negationSign )* term )
            	{
            	    // KrlGrammar\KrlParser.g:927:6: ^( Negation ( negationSign )* term )
            	    {
            	    object root_1 = (object)adaptor.Nil();
            	    // The Negation node is created even with no signs, so every term comes back
            	    // wrapped: "x" gives ^(Negation term) and "NOT x" gives ^(Negation NOT term).
            	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(Negation, "Negation"), root_1);

            	    // KrlGrammar\KrlParser.g:927:17: ( negationSign )*
            	    while ( stream_signs.HasNext )
            	    {
            	        // Signs are added first and in source order, so the term is always the
            	        // last child.
            	        adaptor.AddChild(root_1, stream_signs.NextTree());

            	    }
            	    stream_signs.Reset();
            	    // The term is added exactly once, after all signs.
            	    adaptor.AddChild(root_1, stream_term.NextTree());

            	    adaptor.AddChild(root_0, root_1);
            	    }

            	}

            	retval.Tree = root_0;retval.Tree = root_0;}
            }

            retval.Stop = input.LT(-1);

            {	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            // The span runs from the first sign, or the term when there is none, to the term's
            // last token.
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);}
        }

               	catch (RecognitionException e)
        		{
        		    // On failure the caller gets an error node covering the tokens consumed so
        		    // far.
        		    ReportError(e);
        		    Recover(input,e);
                    retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);
        		}

        finally 
    	{
        }
        return retval;
    }
    // $ANTLR end "negation"

    // $ANTLR start "unarySign"
    // KrlGrammar\KrlParser.g:937:1: unarySign : ( Minus | Plus );
    [GrammarRule("unarySign")]
    private AstParserRuleReturnScope<object, IToken> unarySign() // throws RecognitionException [1]
    {   
        // Matches exactly one Plus or Minus token and returns it as a single-node tree.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken set27 = null;

        try 
    	{
            // KrlGrammar\KrlParser.g:938:4: ( Minus | Plus )
            // KrlGrammar\KrlParser.g:
            {
            	root_0 = (object)adaptor.Nil();

            	set27 = (IToken)input.LT(1);
            	// Only Minus and Plus are accepted; both are kept as plain token nodes.
            	if ( input.LA(1) == Minus || input.LA(1) == Plus ) 
            	{
            	    input.Consume();
            	    adaptor.AddChild(root_0, (object)adaptor.Create(set27));
            	    // Clears recovery mode after a successful match, as in negationSign.
            	    state.errorRecovery = false;
            	}
            	else 
            	{
            	    // Any other token throws; the catch block below turns it into an error node.
            	    MismatchedSetException mse = new MismatchedSetException(null,input);
            	    throw mse;
            	}


            }

            retval.Stop = input.LT(-1);

            {	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            // The sign's tree spans only the one consumed token.
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);}
        }

               	catch (RecognitionException e)
        		{
        		    // Recovery here works as in the other rules.
        		    ReportError(e);
        		    Recover(input,e);
                    retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);
        		}

        finally 
    	{
        }
        return retval;
    }
    // $ANTLR end "unarySign"

    // $ANTLR start "unary"
    // KrlGrammar\KrlParser.g:945:1: unary : ( unarySign )* negation -> ^( Unary ( unarySign )* negation ) ;
    [GrammarRule("unary")]
    public AstParserRuleReturnScope<object, IToken> unary() // throws RecognitionException [1]
    {   
        // Builds a Unary node over zero or more Plus/Minus signs followed by one negation.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        // Holds each sign's tree in source order; it stays null when there are no signs.
        List<object> list_signs=null;
        AstParserRuleReturnScope<object, IToken> negation2 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> unarySign28 = default(AstParserRuleReturnScope<object, IToken>);
        RewriteRuleSubtreeStream stream_unarySign = new RewriteRuleSubtreeStream(adaptor,"rule unarySign");
        RewriteRuleSubtreeStream stream_negation = new RewriteRuleSubtreeStream(adaptor,"rule negation");
        try 
    	{
            // KrlGrammar\KrlParser.g:946:3: ( ( unarySign )* negation -> ^( Unary ( unarySign )* negation ) )
            // KrlGrammar\KrlParser.g:946:5: ( unarySign )* negation
            {
            	// KrlGrammar\KrlParser.g:946:5: ( unarySign )*
            	while (true)
            	{
            	    // Signs are read while the next token is Minus or Plus; for example, "- + x"
            	    // reads two signs and then parses the negation.
            	    int alt9 = 2;
            	    int LA9_0 = input.LA(1);

            	    if ( (LA9_0 == Minus || LA9_0 == Plus) )
            	    {
            	        alt9 = 1;
            	    }

            	    if ( alt9 != 1 ) break;

            	    // KrlGrammar\KrlParser.g:946:5: unarySign
            	    {
            	    	// Each sign is parsed with its own follow set pushed, so recovery inside
            	    	// it knows what may follow.
            	    	PushFollow(Follow._unarySign_in_unary6950);
            	    	unarySign28 = unarySign();
            	    	PopFollow();
            	    	stream_unarySign.Add(unarySign28.Tree);
            	    	// The list is created lazily on the first sign.
            	    	if (list_signs == null) list_signs = new List<object>();
            	    	list_signs.Add(unarySign28.Tree);
            	    }
            	}

            	// Plus/Minus signs must come before negation signs: "-NOT x" parses, but in "NOT
            	// -x" the Minus reaches term, which has no case for it and returns an error node.
            	PushFollow(Follow._negation_in_unary6953);
            	negation2 = negation();
            	PopFollow();
            	stream_negation.Add(negation2.Tree);


            	// AST REWRITE
            	// elements:          unarySign, negation, negation
            	// token labels:      
            	// rule labels:       retval
            	// token list labels: 
            	// rule list labels:  signs
            	// wildcard labels: 
            	{
            	retval.Tree = root_0;
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);
            	// As in negation, a null list gives an empty stream and no sign children.
            	RewriteRuleSubtreeStream stream_signs = new RewriteRuleSubtreeStream(adaptor, "token signs",list_signs);

            	// A fresh nil root replaces the collected tree so only the rewrite is returned.
            	root_0 = (object)adaptor.Nil();
            	// 947:3: -> ^( Unary ( unarySign )* negation )
            	{
            	    // KrlGrammar\KrlParser.g:947:6: ^( Unary ( unarySign )* negation )
            	    {
            	    object root_1 = (object)adaptor.Nil();
            	    // The Unary node is always created, so even "x" becomes ^(Unary ^(Negation
            	    // term)).
            	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(Unary, "Unary"), root_1);

            	    // KrlGrammar\KrlParser.g:947:14: ( unarySign )*
            	    while ( stream_signs.HasNext )
            	    {
            	        // Signs are added in source order, so the negation is always the last
            	        // child.
            	        adaptor.AddChild(root_1, stream_signs.NextTree());

            	    }
            	    stream_signs.Reset();
            	    // The negation subtree is added once, after all signs.
            	    adaptor.AddChild(root_1, stream_negation.NextTree());

            	    adaptor.AddChild(root_0, root_1);
            	    }

            	}

            	retval.Tree = root_0;retval.Tree = root_0;}
            }

            retval.Stop = input.LT(-1);

            {	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            // The span covers the first sign, or the negation when there is none, through its last
            // token.
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);}
        }

               	catch (RecognitionException e)
        		{
        		    // On failure the result is an error node rather than a thrown exception.
        		    ReportError(e);
        		    Recover(input,e);
                    retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);
        		}

        finally 
    	{
        }
        return retval;
    }
    // $ANTLR end "unary"

    // $ANTLR start "naturalNumber"
    // KrlGrammar\KrlParser.g:957:1: naturalNumber : ( Plus | Minus )? LiteralNumber -> ^( LiteralNumber ( Minus )? ) ;
    [GrammarRule("naturalNumber")]
    private AstParserRuleReturnScope<object, IToken> naturalNumber() // throws RecognitionException [1]
    {   
        // Parses an optional single sign and a number literal, and keeps only a minus sign in the
        // tree.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        // Holds whichever sign token was matched; each sign also goes into its own stream, so the
        // rewrite can tell Plus from Minus.
        IToken set29 = null;
        IToken LiteralNumber30 = null;

        RewriteRuleTokenStream stream_Plus = new RewriteRuleTokenStream(adaptor,"token Plus");
        RewriteRuleTokenStream stream_Minus = new RewriteRuleTokenStream(adaptor,"token Minus");
        // The literal is also collected into a stream because the rewrite uses it as the root
        // node.
        RewriteRuleTokenStream stream_LiteralNumber = new RewriteRuleTokenStream(adaptor,"token LiteralNumber");
        try 
    	{
            // KrlGrammar\KrlParser.g:958:4: ( ( Plus | Minus )? LiteralNumber -> ^( LiteralNumber ( Minus )? ) )
            // KrlGrammar\KrlParser.g:958:6: ( Plus | Minus )? LiteralNumber
            {
            	// KrlGrammar\KrlParser.g:958:6: ( Plus | Minus )?
            	int alt10 = 3;
            	// One token decides the optional sign: Plus gives 1, Minus gives 2, anything else
            	// leaves 3.
            	int LA10_0 = input.LA(1);

            	if ( (LA10_0 == Plus) )
            	{
            	    alt10 = 1;
            	}
            	else if ( (LA10_0 == Minus) )
            	{
            	    alt10 = 2;
            	}
            	// When the value is 3 no case matches, so no sign is consumed and the literal must
            	// come next.
            	switch (alt10) 
            	{
            	    case 1 :
            	        // KrlGrammar\KrlParser.g:958:7: Plus
            	        {
            	        	// A matched Plus goes into stream_Plus, which the rewrite never reads,
            	        	// so a plus sign leaves no trace in the tree.
            	        	set29=(IToken)Match(input,Plus,Follow._Plus_in_naturalNumber6984);  
            	        	stream_Plus.Add(set29);


            	        }
            	        break;
            	    case 2 :
            	        // KrlGrammar\KrlParser.g:958:13: Minus
            	        {
            	        	set29=(IToken)Match(input,Minus,Follow._Minus_in_naturalNumber6988);  
            	        	stream_Minus.Add(set29);


            	        }
            	        break;

            	}

            	// The literal is required; a sign followed by anything else throws and the rule
            	// returns an error node.
            	LiteralNumber30=(IToken)Match(input,LiteralNumber,Follow._LiteralNumber_in_naturalNumber6992);  
            	stream_LiteralNumber.Add(LiteralNumber30);



            	// AST REWRITE
            	// elements:          LiteralNumber, Minus
            	// token labels:      
            	// rule labels:       retval
            	// token list labels: 
            	// rule list labels:  
            	// wildcard labels: 
            	{
            	retval.Tree = root_0;
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	// The nil root is replaced so only the rewritten tree is returned.
            	root_0 = (object)adaptor.Nil();
            	// 959:3: -> ^( LiteralNumber ( Minus )? )
            	{
            	    // KrlGrammar\KrlParser.g:959:6: ^( LiteralNumber ( Minus )? )
            	    {
            	    object root_1 = (object)adaptor.Nil();
            	    // The literal token node itself becomes the root: "5" and "+5" both give the
            	    // single node 5, while "-5" gives ^(5 Minus).
            	    root_1 = (object)adaptor.BecomeRoot(stream_LiteralNumber.NextNode(), root_1);

            	    // KrlGrammar\KrlParser.g:959:22: ( Minus )?
            	    if ( stream_Minus.HasNext )
            	    {
            	        // The Minus node is added only if one was matched, at most once.
            	        adaptor.AddChild(root_1, stream_Minus.NextNode());

            	    }
            	    // Reset rewinds the stream cursor after the optional read.
            	    stream_Minus.Reset();

            	    adaptor.AddChild(root_0, root_1);
            	    }

            	}

            	retval.Tree = root_0;retval.Tree = root_0;}
            }

            retval.Stop = input.LT(-1);

            {	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            // The span includes a leading sign even when the tree drops it, so positions still
            // cover "+5" in full.
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);}
        }

               	catch (RecognitionException e)
        		{
        		    // Recovery follows the same report, skip and error-node pattern as the other
        		    // rules.
        		    ReportError(e);
        		    Recover(input,e);
                    retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);
        		}

        finally 
    	{
        }
        return retval;
    }
    // $ANTLR end "naturalNumber"

    // $ANTLR start "naturalReal"
    // KrlGrammar\KrlParser.g:966:1: naturalReal : ( Plus | Minus )? LiteralReal -> ^( LiteralReal ( Minus )? ) ;
    [GrammarRule("naturalReal")]
    public AstParserRuleReturnScope<object, IToken> naturalReal() // throws RecognitionException [1]
    {   
        // Works like naturalNumber but for real literals: an optional sign, then LiteralReal, with
        // only a minus sign kept.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken set31 = null;
        IToken LiteralReal32 = null;

        // Plus and Minus go into separate streams so that only Minus reaches the rewritten tree.
        RewriteRuleTokenStream stream_Plus = new RewriteRuleTokenStream(adaptor,"token Plus");
        RewriteRuleTokenStream stream_Minus = new RewriteRuleTokenStream(adaptor,"token Minus");
        RewriteRuleTokenStream stream_LiteralReal = new RewriteRuleTokenStream(adaptor,"token LiteralReal");
        try 
    	{
            // KrlGrammar\KrlParser.g:967:4: ( ( Plus | Minus )? LiteralReal -> ^( LiteralReal ( Minus )? ) )
            // KrlGrammar\KrlParser.g:967:6: ( Plus | Minus )? LiteralReal
            {
            	// KrlGrammar\KrlParser.g:967:6: ( Plus | Minus )?
            	int alt11 = 3;
            	// Plus gives 1, Minus gives 2, and any other token leaves 3, so no sign is
            	// consumed.
            	int LA11_0 = input.LA(1);

            	if ( (LA11_0 == Plus) )
            	{
            	    alt11 = 1;
            	}
            	else if ( (LA11_0 == Minus) )
            	{
            	    alt11 = 2;
            	}
            	switch (alt11) 
            	{
            	    case 1 :
            	        // KrlGrammar\KrlParser.g:967:7: Plus
            	        {
            	        	// A matched Plus is stored but never read by the rewrite, so it is
            	        	// dropped from the tree.
            	        	set31=(IToken)Match(input,Plus,Follow._Plus_in_naturalReal7039);  
            	        	stream_Plus.Add(set31);


            	        }
            	        break;
            	    case 2 :
            	        // KrlGrammar\KrlParser.g:967:13: Minus
            	        {
            	        	set31=(IToken)Match(input,Minus,Follow._Minus_in_naturalReal7043);  
            	        	stream_Minus.Add(set31);


            	        }
            	        break;

            	}

            	// The real literal is required; without it the rule ends in an error node.
            	LiteralReal32=(IToken)Match(input,LiteralReal,Follow._LiteralReal_in_naturalReal7047);  
            	stream_LiteralReal.Add(LiteralReal32);



            	// AST REWRITE
            	// elements:          LiteralReal, Minus
            	// token labels:      
            	// rule labels:       retval
            	// token list labels: 
            	// rule list labels:  
            	// wildcard labels: 
            	{
            	retval.Tree = root_0;
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	// A fresh nil root receives the rewritten tree.
            	root_0 = (object)adaptor.Nil();
            	// 968:3: -> ^( LiteralReal ( Minus )? )
            	{
            	    // KrlGrammar\KrlParser.g:968:6: ^( LiteralReal ( Minus )? )
            	    {
            	    object root_1 = (object)adaptor.Nil();
            	    // The real literal node is the root: "-1.5" gives ^(1.5 Minus), while "1.5"
            	    // and "+1.5" give the bare literal node.
            	    root_1 = (object)adaptor.BecomeRoot(stream_LiteralReal.NextNode(), root_1);

            	    // KrlGrammar\KrlParser.g:968:21: ( Minus )?
            	    if ( stream_Minus.HasNext )
            	    {
            	        // A Minus child is added at most once, only when a minus sign was matched.
            	        adaptor.AddChild(root_1, stream_Minus.NextNode());

            	    }
            	    stream_Minus.Reset();

            	    adaptor.AddChild(root_0, root_1);
            	    }

            	}

            	retval.Tree = root_0;retval.Tree = root_0;}
            }

            retval.Stop = input.LT(-1);

            {	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            // The recorded span starts at a leading sign if there was one, even though a Plus is
            // not in the tree.
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);}
        }

               	catch (RecognitionException e)
        		{
        		    // Failures are reported and recovered here, and the caller gets an error node.
        		    ReportError(e);
        		    Recover(input,e);
                    retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);
        		}

        finally 
    	{
        }
        return retval;
    }
    // $ANTLR end "naturalReal"

}
}
