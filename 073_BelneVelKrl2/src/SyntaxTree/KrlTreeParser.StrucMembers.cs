/*
 * Parses one member declaration inside a structure definition and builds its tree node.
 * strucMember reads one type token (Bool, Int, Real, Char, Id or InternalStrucs), with or without
 * a leading comma. It then calls strucMemberId again and again until lookahead shows the names
 * have ended. It rewrites the result into a StructMember node holding a MemberType child and one
 * child per name. strucMemberId reads one name, with or without a leading comma and a bracketed
 * number, and wraps it in a StructMemberId node. Both methods use the input token stream and tree
 * adaptor of the partial KrlTreeParser class, and on a recognition error both report, recover and
 * return an error node.
 */
namespace  BelneVel.Krl2.SyntaxTree 
{
using System;
using Antlr.Runtime;
using IList 		= System.Collections.IList;
using ArrayList 	= System.Collections.ArrayList;

using IDictionary	= System.Collections.IDictionary;
using Hashtable 	= System.Collections.Hashtable;

using Antlr.Runtime.Tree;

public partial class KrlTreeParser : Parser
{
/// <summary>
/// Parses one struct member: an optional leading comma, exactly one type token, then one or more
/// member names, and returns a StructMember tree. The result scope records the first and last
/// consumed tokens, so the tree's token boundaries cover the whole member.
/// </summary>
[GrammarRule("strucMember")]
private AstParserRuleReturnScope<object, IToken> strucMember()
 {
    AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
    // Start is captured before any token is consumed. It is both the start boundary of the
    // finished tree and the start of the error node if parsing fails.
    retval.Start = input.LT(1);

    object root_0 = null;
    IToken Bool13 = null;
    IToken Int14 = null;
    IToken Real15 = null;
    IToken Char16 = null;
    IToken Id17 = null;
    IToken InternalStrucs18 = null;
    IToken Comma20 = null;
    IToken Bool21 = null;
    IToken Int22 = null;
    IToken Real23 = null;
    IToken Char24 = null;
    IToken Id25 = null;
    IToken InternalStrucs26 = null;
    AstParserRuleReturnScope<object, IToken> strucMemberId19 = null;

    AstParserRuleReturnScope<object, IToken> strucMemberId27 = null;

    // One rewrite stream per token kind collects matched tokens for the rewrite below to place.
    // Within one call only the stream of the type actually matched receives a token, since exactly
    // one type branch runs.
    RewriteRuleTokenStream stream_Comma = new RewriteRuleTokenStream(adaptor,"token Comma");
    RewriteRuleTokenStream stream_Bool = new RewriteRuleTokenStream(adaptor,"token Bool");
    RewriteRuleTokenStream stream_Char = new RewriteRuleTokenStream(adaptor,"token Char");
    RewriteRuleTokenStream stream_Real = new RewriteRuleTokenStream(adaptor,"token Real");
    RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");
    RewriteRuleTokenStream stream_Int = new RewriteRuleTokenStream(adaptor,"token Int");
    RewriteRuleTokenStream stream_InternalStrucs = new RewriteRuleTokenStream(adaptor,"token InternalStrucs");
    // Collects the subtree returned by every strucMemberId call the name loop makes, in source
    // order.
    RewriteRuleSubtreeStream stream_strucMemberId = new RewriteRuleSubtreeStream(adaptor,"rule strucMemberId");

    try 
	{
		// Decides the form on one token of lookahead: a type token starts the plain form and a
		// comma starts the comma-prefixed form. Anything else becomes a NoViableAltException
		// handled by the catch below. Example: "Int a" takes alt 1 and ", Int a" takes alt 2.
		int alt8 = 2;
		int LA8_0 = input.LA(1);
		// The range test admits every token type numbered from Int through InternalStrucs. The
		// inner switch then accepts only the six listed types, so any other type in that range
		// ends in its NoViableAltException.
		if ( (LA8_0 == Bool || LA8_0 == Char || LA8_0 == Id || (LA8_0 >= Int && LA8_0 <= InternalStrucs) || LA8_0 == Real) ) 
		{
		    alt8 = 1;
		}
		else if ( (LA8_0 == Comma) ) 
		{
		    alt8 = 2;
		}
		else
		{
		    NoViableAltException nvae = new NoViableAltException("", 85, 0, input);
		    throw nvae;
		}

	        switch (alt8) 
	        {
		        case 1 :
		            {
		            // Selects which of the six type tokens to match; each branch matches exactly
		            // one token and adds it to its own stream.
		            int alt2 = 6;
		            switch (input.LA(1)) 
		            {
		                case Bool :
		                    alt2 = 1;
		                    break;
		                case Int :
		                    alt2 = 2;
		                    break;
		                case Real :
		                    alt2 = 3;
		                    break;
		                case Char :
		                    alt2 = 4;
		                    break;
		                case Id :
		                    alt2 = 5;
		                    break;
		                case InternalStrucs :
		                    alt2 = 6;
		                    break;
		                default :
		                    NoViableAltException nvae = new NoViableAltException("", 81, 0, input);
		                    throw nvae;
		            }

		                switch (alt2) 
		                {
		                    case 1 :
		                        {
		                        // Match consumes the expected token or raises a recognition error;
		                        // the follow set passed with it is used when recovering.
		                        Bool13=(IToken)Match(input,Bool,Follow._Bool_in_strucMember6676); 
		                        stream_Bool.Add(Bool13);

		                        }
		                        break;
		                    case 2 :
		                        {
		                        Int14=(IToken)Match(input,Int,Follow._Int_in_strucMember6680); 
		                        stream_Int.Add(Int14);

		                        }
		                        break;
		                    case 3 :
		                        {
		                        Real15=(IToken)Match(input,Real,Follow._Real_in_strucMember6684); 
		                        stream_Real.Add(Real15);

		                        }
		                        break;
		                    case 4 :
		                        {
		                        Char16=(IToken)Match(input,Char,Follow._Char_in_strucMember6688); 
		                        stream_Char.Add(Char16);

		                        }
		                        break;
		                    case 5 :
		                        {
		                        // In this position Id is the member's type name, not a member
		                        // name; member names are read afterwards by strucMemberId.
		                        Id17=(IToken)Match(input,Id,Follow._Id_in_strucMember6692); 
		                        stream_Id.Add(Id17);

		                        }
		                        break;
		                    case 6 :
		                        {
		                        InternalStrucs18=(IToken)Match(input,InternalStrucs,Follow._InternalStrucs_in_strucMember6696); 
		                        stream_InternalStrucs.Add(InternalStrucs18);

		                        }
		                        break;

		                }

		            // cnt5 counts member names read. The loop must succeed at least once, or
		            // EarlyExitException is thrown.
		            int cnt5 = 0;
		            while (true) 
		            {
		                // A bare Id always means another name follows. A comma followed by an Id
		                // continues when the third token can follow a name (a type token, '[',
		                // Comment, Id or Newline). It also continues when the third token is a
		                // comma whose next token starts a type. Example: "Int a , b Newline" reads
		                // a, then ", b" because the third token is Newline, then stops at Newline.
		                int alt5 = 2;
		                int LA5_0 = input.LA(1);
		                if ( (LA5_0 == Id) ) 
		                {
		                    alt5 = 1;
		                }
		                else if ( (LA5_0 == Comma) && (input.LA(2) == Id) ) 
		                {
		                    int LA5_3 = input.LA(3);
		                    if ( (LA5_3 == Bool || LA5_3 == BracketSquareLeft || LA5_3 == Char || LA5_3 == Comment || LA5_3 == Id || (LA5_3 >= Int && LA5_3 <= InternalStrucs) || LA5_3 == Newline || LA5_3 == Real) ) 
		                    {
		                        alt5 = 1;
		                    }
		                    else if ( (LA5_3 == Comma) ) 
		                    {
		                        // For ", x ," a fourth token decides; if it cannot start a type,
		                        // the loop ends and the comma is left for the caller.
		                        int LA5_8 = input.LA(4);
		                        if ( (LA5_8 == Bool || LA5_8 == Char || LA5_8 == Id || (LA5_8 >= Int && LA5_8 <= InternalStrucs) || LA5_8 == Real) ) 
		                        {
		                            alt5 = 1;
		                        }
		                    }
		                }

		                if ( alt5 == 1 )
		                {
		                    // PushFollow and PopFollow bracket the nested call, so error recovery
		                    // inside strucMemberId knows which tokens may follow it here.
		                    PushFollow(Follow._strucMemberId_in_strucMember6700);
		                    strucMemberId19 = strucMemberId();
		                    PopFollow();
		                    stream_strucMemberId.Add(strucMemberId19.Tree);
		                }
		                else 
		                {
		                    // Once at least one name has been read, a token that cannot start a
		                    // name simply ends the list.
		                    if ( cnt5 >= 1 ) 
		                        break;

		                    EarlyExitException eee = new EarlyExitException(82, input);
		                    throw eee;
		                }
		                cnt5++;
		            }

		            // AST REWRITE
		            retval.Tree = root_0;
		            RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

		            // Builds ^(StructMember ^(MemberType type) name+). Only one type stream holds
		            // a token, so MemberType ends up with exactly one child.
		            root_0 = adaptor.Nil();
		            // -> ^( StructMember ^( MemberType Bool Int Real Char Id InternalStrucs ) ( strucMemberId )+ )
		            {
		                object root_1 = (object)adaptor.Nil();
		                root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(StructMember, "StructMember"), root_1);
		                {
		                object root_2 = (object)adaptor.Nil();
		                root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(MemberType, "MemberType"), root_2);
		                // Each HasNext check adds that type token only if it was the one matched;
		                // Reset rewinds the stream's cursor afterwards.
		                if (stream_Bool.HasNext)
		                {
		                    adaptor.AddChild(root_2, stream_Bool.NextNode());
		                }
		                stream_Bool.Reset();
		                if (stream_Int.HasNext)
		                {
		                    adaptor.AddChild(root_2, stream_Int.NextNode());
		                }
		                stream_Int.Reset();
		                if (stream_Real.HasNext)
		                {
		                    adaptor.AddChild(root_2, stream_Real.NextNode());
		                }
		                stream_Real.Reset();
		                if (stream_Char.HasNext)
		                {
		                    adaptor.AddChild(root_2, stream_Char.NextNode());
		                }
		                stream_Char.Reset();
		                if (stream_Id.HasNext)
		                {
		                    adaptor.AddChild(root_2, stream_Id.NextNode());
		                }
		                stream_Id.Reset();
		                if (stream_InternalStrucs.HasNext)
		                {
		                    adaptor.AddChild(root_2, stream_InternalStrucs.NextNode());
		                }
		                stream_InternalStrucs.Reset();
		                adaptor.AddChild(root_1, root_2);
		                }
		                // The rewrite demands at least one name subtree and throws
		                // RewriteEarlyExitException when there is none.
		                if ( !(stream_strucMemberId.HasNext) ) {
		                    throw new RewriteEarlyExitException();
		                }
		                // All collected names are attached as siblings after MemberType, in the
		                // order they were parsed.
		                while ( stream_strucMemberId.HasNext )
		                {
		                    adaptor.AddChild(root_1, stream_strucMemberId.NextTree());

		                }
		                stream_strucMemberId.Reset();

		                // root_0 is a nil list holding the single StructMember node;
		                // RulePostProcessing later reduces it to that node.
		                adaptor.AddChild(root_0, root_1);
		            }

		            retval.Tree = root_0;

		            }
		            break;
		        case 2 :
		            {
		            // Comma-prefixed form: the comma is consumed first and is kept as the first
		            // child of StructMember.
		            Comma20=(IToken)Match(input,Comma,Follow._Comma_in_strucMember6740); 
		            stream_Comma.Add(Comma20);

		            // The same six-way type choice as the plain form, with its own
		            // NoViableAltException for a token in the outer range that is none of the six.
		            int alt3 = 6;
		            switch (input.LA(1)) 
		            {
		                case Bool :
		                    alt3 = 1;
		                    break;
		                case Int :
		                    alt3 = 2;
		                    break;
		                case Real :
		                    alt3 = 3;
		                    break;
		                case Char :
		                    alt3 = 4;
		                    break;
		                case Id :
		                    alt3 = 5;
		                    break;
		                case InternalStrucs :
		                    alt3 = 6;
		                    break;
		                default :
		                    NoViableAltException nvae = new NoViableAltException("", 83, 0, input);
		                    throw nvae;
		            }

		                switch (alt3) 
		                {
		                    case 1 :
		                        {
		                        Bool21=(IToken)Match(input,Bool,Follow._Bool_in_strucMember6743); 
		                        stream_Bool.Add(Bool21);

		                        }
		                        break;
		                    case 2 :
		                        {
		                        Int22=(IToken)Match(input,Int,Follow._Int_in_strucMember6747); 
		                        stream_Int.Add(Int22);

		                        }
		                        break;
		                    case 3 :
		                        {
		                        Real23=(IToken)Match(input,Real,Follow._Real_in_strucMember6751); 
		                        stream_Real.Add(Real23);

		                        }
		                        break;
		                    case 4 :
		                        {
		                        Char24=(IToken)Match(input,Char,Follow._Char_in_strucMember6755); 
		                        stream_Char.Add(Char24);

		                        }
		                        break;
		                    case 5 :
		                        {
		                        Id25=(IToken)Match(input,Id,Follow._Id_in_strucMember6759); 
		                        stream_Id.Add(Id25);

		                        }
		                        break;
		                    case 6 :
		                        {
		                        InternalStrucs26=(IToken)Match(input,InternalStrucs,Follow._InternalStrucs_in_strucMember6763); 
		                        stream_InternalStrucs.Add(InternalStrucs26);

		                        }
		                        break;

		                }

		            int cnt7 = 0;
		            while (true) 
		            {
		                // This loop tests a bare Id more strictly. An Id continues only if its
		                // next token can follow a name, or is a comma followed by a type-starting
		                // token. A comma followed by an Id always continues. Example: ", Int a ["
		                // sees Id then BracketSquareLeft, so a is read.
		                int alt7 = 2;
		                int LA7_0 = input.LA(1);
		                if ( (LA7_0 == Id) ) 
		                {
		                    int LA7_1 = input.LA(2);
		                    if ( (LA7_1 == BracketSquareLeft || LA7_1 == Bool || LA7_1 == Char || LA7_1 == Comment || LA7_1 == Id || (LA7_1 >= Int && LA7_1 <= InternalStrucs) || LA7_1 == Newline || LA7_1 == Real) ) 
		                    {
		                        alt7 = 1;
		                    }
		                    else if ( (LA7_1 == Comma) ) 
		                    {
		                        // For "x ," the third token decides; if it cannot start a type,
		                        // the loop stops before x.
		                        int LA7_4 = input.LA(3);
		                        if ( (LA7_4 == Bool || LA7_4 == Char || LA7_4 == Id || (LA7_4 >= Int && LA7_4 <= InternalStrucs) || LA7_4 == Real) ) 
		                        {
		                            alt7 = 1;
		                        }
		                    }
		                }
		                else if ( (LA7_0 == Comma) && (input.LA(2) == Id) ) 
		                {
		                    alt7 = 1;
		                }

		                if ( alt7 == 1 )
		                {
		                    PushFollow(Follow._strucMemberId_in_strucMember6767);
		                    strucMemberId27 = strucMemberId();
		                    PopFollow();
		                    stream_strucMemberId.Add(strucMemberId27.Tree);
		                }
		                else 
		                {
		                    // After one or more names, a non-matching token ends the list
		                    // normally.
		                    if ( cnt7 >= 1 ) 
		                        break;

		                    // With no names read this throws EarlyExitException, which the catch
		                    // below turns into an error node.
		                    EarlyExitException eee = new EarlyExitException(84, input);
		                    throw eee;
		                }
		                cnt7++;
		            }

		            // AST REWRITE
		            retval.Tree = root_0;
		            RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

		            // Builds ^(StructMember Comma ^(MemberType type) name+), the same shape as the
		            // plain form with the comma as first child.
		            root_0 = adaptor.Nil();
		            // -> ^( StructMember Comma ^( MemberType Bool Int Real Char Id InternalStrucs ) ( strucMemberId )+ )
		            {
		                object root_1 = (object)adaptor.Nil();
		                root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(StructMember, "StructMember"), root_1);
		                // NextNode on the comma stream has no HasNext check; it relies on the
		                // Match above having added exactly one comma.
		                adaptor.AddChild(root_1, stream_Comma.NextNode());
		                {
		                object root_2 = (object)adaptor.Nil();
		                root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(MemberType, "MemberType"), root_2);
		                if (stream_Bool.HasNext)
		                {
		                    adaptor.AddChild(root_2, stream_Bool.NextNode());
		                }
		                stream_Bool.Reset();
		                if (stream_Int.HasNext)
		                {
		                    adaptor.AddChild(root_2, stream_Int.NextNode());
		                }
		                stream_Int.Reset();
		                if (stream_Real.HasNext)
		                {
		                    adaptor.AddChild(root_2, stream_Real.NextNode());
		                }
		                stream_Real.Reset();
		                if (stream_Char.HasNext)
		                {
		                    adaptor.AddChild(root_2, stream_Char.NextNode());
		                }
		                stream_Char.Reset();
		                if (stream_Id.HasNext)
		                {
		                    adaptor.AddChild(root_2, stream_Id.NextNode());
		                }
		                stream_Id.Reset();
		                if (stream_InternalStrucs.HasNext)
		                {
		                    adaptor.AddChild(root_2, stream_InternalStrucs.NextNode());
		                }
		                stream_InternalStrucs.Reset();
		                adaptor.AddChild(root_1, root_2);
		                }
		                if ( !(stream_strucMemberId.HasNext) ) {
		                    throw new RewriteEarlyExitException();
		                }
		                while ( stream_strucMemberId.HasNext )
		                {
		                    adaptor.AddChild(root_1, stream_strucMemberId.NextTree());

		                }
		                stream_strucMemberId.Reset();

		                adaptor.AddChild(root_0, root_1);
		            }

		            // retval.Tree holds the nil-rooted list here until post-processing below
		            // replaces it.
		            retval.Tree = root_0;

		            }
		            break;

		    }

        // LT(-1) is the last consumed token, so Start..Stop spans the whole member including every
        // name.
        retval.Stop = input.LT(-1);

        // RulePostProcessing turns the nil-rooted list into its single child before the token
        // boundaries are set on it.
        retval.Tree = (object)adaptor.RulePostProcessing(root_0);
        adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
    
    }
    catch (RecognitionException re)
    {
        // Errors are reported and recovered from here instead of propagating. The returned tree is
        // an error node covering Start through the last consumed token, so the caller still
        // receives a tree.
        ReportError(re);
        Recover(input, re);
        retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
    }
    return retval;
}

/// <summary>
/// Parses one member name in one of four forms: "a", ", a", "a [ n ]" or ", a [ n ]". Returns a
/// StructMemberId node whose children are the matched tokens in order, brackets included.
/// </summary>
[GrammarRule("strucMemberId")]
private AstParserRuleReturnScope<object, IToken> strucMemberId()
 {
    AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
    retval.Start = input.LT(1);

    object root_0 = null;
    IToken Id28 = null;
    IToken Comma29 = null;
    IToken Id30 = null;
    IToken Id31 = null;
    IToken BracketSquareLeft32 = null;
    IToken LiteralNumber33 = null;
    IToken BracketSquareRight34 = null;
    IToken Comma35 = null;
    IToken Id36 = null;
    IToken BracketSquareLeft37 = null;
    IToken LiteralNumber38 = null;
    IToken BracketSquareRight39 = null;

    RewriteRuleTokenStream stream_Comma = new RewriteRuleTokenStream(adaptor,"token Comma");
    RewriteRuleTokenStream stream_BracketSquareLeft = new RewriteRuleTokenStream(adaptor,"token BracketSquareLeft");
    RewriteRuleTokenStream stream_BracketSquareRight = new RewriteRuleTokenStream(adaptor,"token BracketSquareRight");
    RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");
    RewriteRuleTokenStream stream_LiteralNumber = new RewriteRuleTokenStream(adaptor,"token LiteralNumber");

    try 
	{
		// Choosing the form takes up to three tokens: after an Id the second token decides, and
		// after a comma the second must be Id and the third decides. A '[' selects an indexed
		// form, a token allowed to follow a name selects the plain form, and anything else is a
		// NoViableAltException.
		int alt9 = 4;
		int LA9_0 = input.LA(1);
		if ( (LA9_0 == Id) ) 
		{
		    int LA9_1 = input.LA(2);
		    if ( (LA9_1 == BracketSquareLeft) ) 
		    {
		        // Example: "a [ 3 ]" sees Id then BracketSquareLeft and takes alt 3.
		        alt9 = 3;
		    }
		    else if ( (LA9_1 == Bool || LA9_1 == Char || (LA9_1 >= Comma && LA9_1 <= Comment) || LA9_1 == Id || (LA9_1 >= Int && LA9_1 <= InternalStrucs) || LA9_1 == Newline || LA9_1 == Real) ) 
		    {
		        // The accepted range from Comma to Comment includes Comma, so for "a , b" only a
		        // is read and the comma is left for the next strucMemberId call.
		        alt9 = 1;
		    }
		    else 
		    {
		        NoViableAltException nvae = new NoViableAltException("", 86, 1, input);
		        throw nvae;
		    }
		}
		else if ( (LA9_0 == Comma) ) 
		{
		    // A comma that is not followed by an Id cannot start a name.
		    if ( (input.LA(2) == Id) ) 
		    {
		        int LA9_5 = input.LA(3);
		        if ( (LA9_5 == BracketSquareLeft) ) 
		        {
		            alt9 = 4;
		        }
		        else if ( (LA9_5 == Bool || LA9_5 == Char || (LA9_5 >= Comma && LA9_5 <= Comment) || LA9_5 == Id || (LA9_5 >= Int && LA9_5 <= InternalStrucs) || LA9_5 == Newline || LA9_5 == Real) ) 
		        {
		            alt9 = 2;
		        }
		        else 
		        {
		            NoViableAltException nvae = new NoViableAltException("", 86, 5, input);
		            throw nvae;
		        }
		    }
		    else 
		    {
		        NoViableAltException nvae = new NoViableAltException("", 86, 2, input);
		        throw nvae;
		    }
		}
		else 
		{
		    NoViableAltException nvae = new NoViableAltException("", 86, 0, input);
		    throw nvae;
		}

	    switch (alt9) 
	    {
	        case 1 :
	            {
	            // Plain name: the tree is ^(StructMemberId Id).
	            Id28=(IToken)Match(input,Id,Follow._Id_in_strucMemberId6820); 
	            stream_Id.Add(Id28);

	            // AST REWRITE
	            retval.Tree = root_0;
	            RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

	            root_0 = adaptor.Nil();
	            // -> ^( StructMemberId Id )
	            {
	                object root_1 = (object)adaptor.Nil();
	                root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(StructMemberId, "StructMemberId"), root_1);
	                adaptor.AddChild(root_1, stream_Id.NextNode());

	                adaptor.AddChild(root_0, root_1);
	            }

	            retval.Tree = root_0;

	            }
	            break;
	        case 2 :
	            {
	            // Comma-prefixed name: the comma and the Id must both match, and the comma is kept
	            // as the first child.
	            Comma29=(IToken)Match(input,Comma,Follow._Comma_in_strucMemberId6838); 
	            stream_Comma.Add(Comma29);

	            Id30=(IToken)Match(input,Id,Follow._Id_in_strucMemberId6840); 
	            stream_Id.Add(Id30);

	            // AST REWRITE
	            retval.Tree = root_0;
	            RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

	            root_0 = adaptor.Nil();
	            // -> ^( StructMemberId Comma Id )
	            {
	                object root_1 = (object)adaptor.Nil();
	                root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(StructMemberId, "StructMemberId"), root_1);
	                adaptor.AddChild(root_1, stream_Comma.NextNode());
	                adaptor.AddChild(root_1, stream_Id.NextNode());

	                adaptor.AddChild(root_0, root_1);
	            }

	            retval.Tree = root_0;

	            }
	            break;
	        case 3 :
	            {
	            // Indexed name: Id, '[', LiteralNumber and ']' must follow in that order, and only
	            // a LiteralNumber is accepted between the brackets. Any mismatch makes Match raise
	            // a recognition error, which the catch below handles.
	            Id31=(IToken)Match(input,Id,Follow._Id_in_strucMemberId6860); 
	            stream_Id.Add(Id31);

	            BracketSquareLeft32=(IToken)Match(input,BracketSquareLeft,Follow._BracketSquareLeft_in_strucMemberId6862); 
	            stream_BracketSquareLeft.Add(BracketSquareLeft32);

	            LiteralNumber33=(IToken)Match(input,LiteralNumber,Follow._LiteralNumber_in_strucMemberId6864); 
	            stream_LiteralNumber.Add(LiteralNumber33);

	            BracketSquareRight34=(IToken)Match(input,BracketSquareRight,Follow._BracketSquareRight_in_strucMemberId6866); 
	            stream_BracketSquareRight.Add(BracketSquareRight34);

	            // AST REWRITE
	            retval.Tree = root_0;
	            RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

	            root_0 = adaptor.Nil();
	            // -> ^( StructMemberId Id BracketSquareLeft LiteralNumber BracketSquareRight )
	            {
	                // All four tokens become children, so the bracket tokens stay in the tree
	                // beside the number.
	                object root_1 = (object)adaptor.Nil();
	                root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(StructMemberId, "StructMemberId"), root_1);
	                adaptor.AddChild(root_1, stream_Id.NextNode());
	                adaptor.AddChild(root_1, stream_BracketSquareLeft.NextNode());
	                adaptor.AddChild(root_1, stream_LiteralNumber.NextNode());
	                adaptor.AddChild(root_1, stream_BracketSquareRight.NextNode());

	                adaptor.AddChild(root_0, root_1);
	            }

	            retval.Tree = root_0;

	            }
	            break;
	        case 4 :
	            {
	            // Comma-prefixed indexed name: five tokens are matched in order and all five
	            // become children of StructMemberId.
	            Comma35=(IToken)Match(input,Comma,Follow._Comma_in_strucMemberId6890); 
	            stream_Comma.Add(Comma35);

	            Id36=(IToken)Match(input,Id,Follow._Id_in_strucMemberId6892); 
	            stream_Id.Add(Id36);

	            BracketSquareLeft37=(IToken)Match(input,BracketSquareLeft,Follow._BracketSquareLeft_in_strucMemberId6894); 
	            stream_BracketSquareLeft.Add(BracketSquareLeft37);

	            LiteralNumber38=(IToken)Match(input,LiteralNumber,Follow._LiteralNumber_in_strucMemberId6896); 
	            stream_LiteralNumber.Add(LiteralNumber38);

	            BracketSquareRight39=(IToken)Match(input,BracketSquareRight,Follow._BracketSquareRight_in_strucMemberId6898); 
	            stream_BracketSquareRight.Add(BracketSquareRight39);

	            // AST REWRITE
	            retval.Tree = root_0;
	            RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

	            root_0 = adaptor.Nil();
	            // -> ^( StructMemberId Comma Id BracketSquareLeft LiteralNumber BracketSquareRight )
	            {
	                object root_1 = (object)adaptor.Nil();
	                root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(StructMemberId, "StructMemberId"), root_1);
	                adaptor.AddChild(root_1, stream_Comma.NextNode());
	                adaptor.AddChild(root_1, stream_Id.NextNode());
	                adaptor.AddChild(root_1, stream_BracketSquareLeft.NextNode());
	                adaptor.AddChild(root_1, stream_LiteralNumber.NextNode());
	                adaptor.AddChild(root_1, stream_BracketSquareRight.NextNode());

	                adaptor.AddChild(root_0, root_1);
	            }

	            retval.Tree = root_0;

	            }
	            break;

	    }

        // Stop marks the last consumed token: the Id for plain names and ']' for indexed ones.
        retval.Stop = input.LT(-1);

        retval.Tree = (object)adaptor.RulePostProcessing(root_0);
        adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
    
    }
    catch (RecognitionException re)
    {
        // Same handling as strucMember: report, resynchronise, and return an error node spanning
        // from Start to the last consumed token.
        ReportError(re);
        Recover(input, re);
        retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
    }
    return retval;
}
 
}
}
