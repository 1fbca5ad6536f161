/*
 * Parses the member and aggregate parts of a structure grammar and turns each match into an
 * abstract syntax tree with the ANTLR 3 runtime. strucMem reads one type token followed by a
 * comma-separated list of names, and calls strucMemId for each name, which may carry a bracketed
 * number. aggregate reads a brace-enclosed list that may begin with a type prefix from
 * strucLitType, and calls aggregateComponent for each entry. aggregateComponent can call aggregate
 * again, so the two recurse to handle nested braces. Every rule shares the parser's token stream
 * and tree adaptor. Each rule buffers matched pieces in rewrite streams and then builds a tree
 * with an imaginary root, dropping punctuation such as commas, braces, brackets and the colon.
 */
#pragma warning disable 168, 219
#pragma warning disable 162


using Antlr.Runtime;
using Tuple = System.Tuple;
using System.Collections;
            using Hashtable = System.Collections.Hashtable;
        using Antlr.Runtime.Tree;
using ITree 		= Antlr.Runtime.Tree.ITree;
using CommonTree 	= Antlr.Runtime.Tree.CommonTree;
using CommonErrorNode = Antlr.Runtime.Tree.CommonErrorNode;
using TreeAdaptor	= Antlr.Runtime.Tree.ITreeAdaptor;
using TreeNodeStream 	= Antlr.Runtime.Tree.ITreeNodeStream;

namespace BelneVel.Krl.Parsing {
public partial class KrlParser : Parser {

	// $ANTLR start "strucMem"
	// DataBase.g:325:1: strucMem : ( Bool | Int | Real | Char | Id | InternalStrucs ) strucMemId ( Comma strucMemId )* -> ^( Member ( Bool )? ( Int )? ( Real )? ( Char )? ( ^( DataTypeCustom Id ) )? ( InternalStrucs )? ( strucMemId )+ ) ;
	[GrammarRule("strucMem")]
	private AstParserRuleReturnScope<object, IToken> strucMem()
	{   
		// These enter and trace calls are paired with TraceOut and LeaveRule in the inner finally
		// block, so they balance on every exit path, including a recognition error.
		EnterRule("strucMem", 2);
		TraceIn("strucMem", 2);
		// retval carries the rule's result: Start is the first unconsumed token when the rule
		// begins, Stop is set later, and Tree holds the built subtree or an error node.
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);
		object root_0 = null;

		// These token holders receive whatever Match returns. Only the branch taken in the type
		// switch below assigns one of the six type tokens.
		IToken Bool2=null;
		IToken Int3=null;
		IToken Real4=null;
		IToken Char5=null;
		IToken Id6=null;
		IToken InternalStrucs7=null;
		IToken Comma2=null;
		// strucMemId8 holds the mandatory first name and strucMemId4 is reused for each name after
		// a comma. Both trees go into the same subtree stream, in source order.
		AstParserRuleReturnScope<object, IToken> strucMemId8 =default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> strucMemId4 =default(AstParserRuleReturnScope<object, IToken>);

		// Matched pieces are buffered in these streams so the rewrite can reorder and wrap them.
		// The Comma stream is filled but never read by the rewrite, so separators do not appear in
		// the tree.
		RewriteRuleTokenStream stream_Comma = new RewriteRuleTokenStream(adaptor,"token Comma");
		RewriteRuleTokenStream stream_Bool = new RewriteRuleTokenStream(adaptor,"token Bool");
		RewriteRuleTokenStream stream_Char = new RewriteRuleTokenStream(adaptor,"token Char");
		RewriteRuleTokenStream stream_Real = new RewriteRuleTokenStream(adaptor,"token Real");
		RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");
		RewriteRuleTokenStream stream_Int = new RewriteRuleTokenStream(adaptor,"token Int");
		RewriteRuleTokenStream stream_InternalStrucs = new RewriteRuleTokenStream(adaptor,"token InternalStrucs");
		RewriteRuleSubtreeStream stream_strucMemId = new RewriteRuleSubtreeStream(adaptor,"rule strucMemId");
		try { DebugEnterRule(GrammarFileName, "strucMem");
		DebugLocation(325, 4);
		try 
	    	{
	    	int alt10 = 6;
	    	try { DebugEnterDecision(10, false);
	    	// One token of lookahead picks the type alternative. Each of Bool, Int, Real, Char, Id
	    	// and InternalStrucs maps to exactly one branch.
	    	switch ( input.LA(1) ) 
	    	{
	    	case Bool:
	    		{
	    	    alt10 = 1;
	    	    }
	    	    break;
	    	case Int:
	    		{
	    	    alt10 = 2;
	    	    }
	    	    break;
	    	case Real:
	    		{
	    	    alt10 = 3;
	    	    }
	    	    break;
	    	case Char:
	    		{
	    	    alt10 = 4;
	    	    }
	    	    break;
	    	case Id:
	    		{
	    	    alt10 = 5;
	    	    }
	    	    break;
	    	case InternalStrucs:
	    		{
	    	    alt10 = 6;
	    	    }
	    	    break;
	    		// Any other first token raises NoViableAltException. The catch below reports it
	    		// and recovers, so the caller gets an error node instead of an exception.
	    		default:
	    		    NoViableAltException nvae_d10s0 =
	    		        new NoViableAltException("", 61, 0, input);

	    		    DebugRecognitionException(nvae_d10s0);
	    		    throw nvae_d10s0;
	    	}

	    	} finally { DebugExitDecision(10); }
	    	// Each branch matches its token and adds it to its own stream. After this switch
	    	// exactly one of the six type streams holds a token, and the rewrite relies on that.
	    	switch (alt10) 
	    	{
	    	    case 1 :
	    	        DebugEnterAlt(1);
	    	        // DataBase.g:325:6: Bool
	    	        {
	    	        	DebugLocation(325, 6);
	    	        	Bool2=(IToken) Match(input,Bool,Follow._Bool_in_strucMem5512); 
	    	        	stream_Bool.Add(Bool2);


	    	        }
	    	        break;
	    	    case 2 :
	    	        DebugEnterAlt(2);
	    	        // DataBase.g:325:13: Int
	    	        {
	    	        	DebugLocation(325, 13);
	    	        	Int3=(IToken) Match(input,Int,Follow._Int_in_strucMem5516); 
	    	        	stream_Int.Add(Int3);


	    	        }
	    	        break;
	    	    case 3 :
	    	        DebugEnterAlt(3);
	    	        // DataBase.g:325:19: Real
	    	        {
	    	        	DebugLocation(325, 19);
	    	        	Real4=(IToken) Match(input,Real,Follow._Real_in_strucMem5520); 
	    	        	stream_Real.Add(Real4);


	    	        }
	    	        break;
	    	    case 4 :
	    	        DebugEnterAlt(4);
	    	        // DataBase.g:325:26: Char
	    	        {
	    	        	DebugLocation(325, 26);
	    	        	Char5=(IToken) Match(input,Char,Follow._Char_in_strucMem5524); 
	    	        	stream_Char.Add(Char5);


	    	        }
	    	        break;
	    	    case 5 :
	    	        DebugEnterAlt(5);
	    	        // DataBase.g:325:33: Id
	    	        {
	    	        	DebugLocation(325, 33);
	    	        	// An Id in type position is a named type. The rewrite wraps it in a
	    	        	// DataTypeCustom node, so it is not mistaken for a member name.
	    	        	Id6=(IToken) Match(input,Id,Follow._Id_in_strucMem5528); 
	    	        	stream_Id.Add(Id6);


	    	        }
	    	        break;
	    	    case 6 :
	    	        DebugEnterAlt(6);
	    	        // DataBase.g:325:38: InternalStrucs
	    	        {
	    	        	DebugLocation(325, 38);
	    	        	InternalStrucs7=(IToken) Match(input,InternalStrucs,Follow._InternalStrucs_in_strucMem5532); 
	    	        	stream_InternalStrucs.Add(InternalStrucs7);


	    	        }
	    	        break;

	    	}

	    	DebugLocation(325, 53);
	    	// PushFollow and PopFollow bracket each sub-rule call, so error recovery inside
	    	// strucMemId knows which tokens may follow it here.
	    	PushFollow(Follow._strucMemId_in_strucMem5536);
	    	strucMemId8 = strucMemId();
	    	PopFollow();

	    	// This first name is always added before the loop, so the one-or-more check in the
	    	// rewrite can only fail if later names are missing too.
	    	stream_strucMemId.Add(strucMemId8.Tree);
	    	DebugLocation(325, 62);
	    	// DataBase.g:325:62: ( Comma strucMemId )*
	    	try 
	    	{
	    	    while ( true )
	    	    {
	    	        int alt11 = 2;
	    	        try 
	    	    	{
	    	    	    DebugEnterSubRule(11);
	    	    	    try { DebugEnterDecision(11, false);
	    	    	    int LA11_0 = input.LA(1);

	    	    	    // The loop continues only on three tokens of lookahead: a Comma, then an
	    	    	    // Id, then Newline, Comma or BracketSquareLeft. For "Int a, b" followed by
	    	    	    // a newline, the second pass sees Comma, Id(b), Newline and matches ", b".
	    	    	    // For "Int a, Real b" the second token is Real, so the loop stops.
	    	    	    if ( (LA11_0 == Comma) )
	    	    	    {
	    	    	        int LA11_1 = input.LA(2);

	    	    	        if ( (LA11_1 == Id) )
	    	    	        {
	    	    	            int LA11_4 = input.LA(3);

	    	    	            if ( (LA11_4 == Newline || LA11_4 == Comma || LA11_4 == BracketSquareLeft) )
	    	    	            {
	    	    	                alt11 = 1;
	    	    	            }


	    	    	        }


	    	    	    }

	    	    	    } finally { DebugExitDecision(11); }
	    	    	    // On a break the comma is left unconsumed, so the calling rule sees it
	    	    	    // next. This also means that when strucMemId is called from here, its own
	    	    	    // two-token decision always finds a valid follower.
	    	    	    if ( alt11 != 1 )
	    	    	        break;

	    	    	    DebugEnterAlt(1);
	    	    	    // DataBase.g:325:63: Comma strucMemId
	    	    	    {
	    	    	    	DebugLocation(325, 63);
	    	    	    	Comma2=(IToken) Match(input,Comma,Follow._Comma_in_strucMem5539); 
	    	    	    	stream_Comma.Add(Comma2);

	    	    	    	DebugLocation(325, 69);
	    	    	    	PushFollow(Follow._strucMemId_in_strucMem5541);
	    	    	    	strucMemId4 = strucMemId();
	    	    	    	PopFollow();

	    	    	    	stream_strucMemId.Add(strucMemId4.Tree);

	    	    	    }
	    	        }
	    	    	finally 
	    	    	{
	    	    	    DebugExitSubRule(11);
	    	    	}
	    	    }

	    	} finally {DebugExitSubRule(11);}

	    	// AST REWRITE
	    	// elements:          Int, InternalStrucs, Real, Char, strucMemId, Bool, Id
	    	// rule labels:       retval
	    	{
	    	// The rewrite starts from a fresh nil root. Everything built so far exists only in the
	    	// rewrite streams, so the order of the AddChild calls below decides the shape of the
	    	// tree.
	    	retval.Tree = root_0;
	    	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

	    	root_0 = (object)adaptor.Nil();
	    	// 326:5: -> ^( Member ( Bool )? ( Int )? ( Real )? ( Char )? ( ^( DataTypeCustom Id ) )? ( InternalStrucs )? ( strucMemId )+ )
	    	{
	    	    DebugLocation(326, 8);
	    	    // DataBase.g:326:8: ^( Member ( Bool )? ( Int )? ( Real )? ( Char )? ( ^( DataTypeCustom Id ) )? ( InternalStrucs )? ( strucMemId )+ )
	    	    {
	    	    object root_1 = (object)adaptor.Nil();
	    	    DebugLocation(327, 6);
	    	    // Member becomes the root. The optional type children are added in the fixed order
	    	    // Bool, Int, Real, Char, custom type, InternalStrucs, whatever order the grammar
	    	    // alternatives appear in.
	    	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(Member, "Member"), root_1);

	    	    DebugLocation(327, 14);
	    	    // DataBase.g:327:14: ( Bool )?
	    	    if ( stream_Bool.HasNext )
	    	    {
	    	        DebugLocation(327, 14);
	    	        adaptor.AddChild(root_1, stream_Bool.NextNode());

	    	    }
	    	    // Each stream is reset after its optional use, which rewinds its read position so
	    	    // a later read of the same stream would start from its first element again.
	    	    stream_Bool.Reset();
	    	    DebugLocation(327, 20);
	    	    // DataBase.g:327:20: ( Int )?
	    	    if ( stream_Int.HasNext )
	    	    {
	    	        DebugLocation(327, 20);
	    	        adaptor.AddChild(root_1, stream_Int.NextNode());

	    	    }
	    	    stream_Int.Reset();
	    	    DebugLocation(327, 25);
	    	    // DataBase.g:327:25: ( Real )?
	    	    if ( stream_Real.HasNext )
	    	    {
	    	        DebugLocation(327, 25);
	    	        adaptor.AddChild(root_1, stream_Real.NextNode());

	    	    }
	    	    stream_Real.Reset();
	    	    DebugLocation(327, 31);
	    	    // DataBase.g:327:31: ( Char )?
	    	    if ( stream_Char.HasNext )
	    	    {
	    	        DebugLocation(327, 31);
	    	        adaptor.AddChild(root_1, stream_Char.NextNode());

	    	    }
	    	    stream_Char.Reset();
	    	    DebugLocation(327, 38);
	    	    // DataBase.g:327:38: ( ^( DataTypeCustom Id ) )?
	    	    if ( stream_Id.HasNext )
	    	    {
	    	        // Example: "myType x, y" gives ^(Member ^(DataTypeCustom myType) x y). The
	    	        // type Id sits under its own DataTypeCustom node, and the member names are
	    	        // direct children of Member.
	    	        DebugLocation(327, 40);
	    	        // DataBase.g:327:40: ^( DataTypeCustom Id )
	    	        {
	    	        object root_2 = (object)adaptor.Nil();
	    	        DebugLocation(327, 41);
	    	        root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(DataTypeCustom, "DataTypeCustom"), root_2);

	    	        DebugLocation(327, 61);
	    	        adaptor.AddChild(root_2, stream_Id.NextNode());

	    	        adaptor.AddChild(root_1, root_2);
	    	        }

	    	    }
	    	    stream_Id.Reset();
	    	    DebugLocation(327, 68);
	    	    // DataBase.g:327:68: ( InternalStrucs )?
	    	    if ( stream_InternalStrucs.HasNext )
	    	    {
	    	        DebugLocation(327, 68);
	    	        adaptor.AddChild(root_1, stream_InternalStrucs.NextNode());

	    	    }
	    	    stream_InternalStrucs.Reset();
	    	    DebugLocation(327, 84);
	    	    // DataBase.g:327:84: ( strucMemId )+
	    	    if ( !(stream_strucMemId.HasNext) ) {
	    	        // The one-or-more rewrite element requires at least one name in the stream. An
	    	        // empty stream raises RewriteEarlyExitException instead of building a Member
	    	        // node with no names.
	    	        throw new RewriteEarlyExitException();
	    	    }
	    	    // All names are emitted in the order they were parsed. For "Int a, b[3]" the
	    	    // result is ^(Member Int a ^(b 3)).
	    	    while ( stream_strucMemId.HasNext )
	    	    {
	    	        DebugLocation(327, 84);
	    	        adaptor.AddChild(root_1, stream_strucMemId.NextTree());

	    	    }
	    	    stream_strucMemId.Reset();

	    	    // The finished Member subtree is attached under the nil root_0. RulePostProcessing
	    	    // later strips the nil wrapper when it has a single child.
	    	    adaptor.AddChild(root_0, root_1);
	    	    }

	    	}

	    	retval.Tree = root_0;
	    	}

	    	// LT(-1) is the last token consumed, so Start to Stop spans exactly the tokens this
	    	// rule matched, including dropped commas.
	    	retval.Stop = input.LT(-1);

	    	// RulePostProcessing collapses a nil root that has one child into that child, so the
	    	// caller receives the Member node itself rather than a list wrapper.
	    	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
	    	// Recording the token boundaries on the tree lets later stages map the node back to
	    	// its source token range.
	    	adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
	        }
	        catch (RecognitionException e) 
	    	{
	    	    // Recover skips input tokens until one that can follow this rule, guided by the
	    	    // follow sets pushed by callers. Parsing then continues after the bad member
	    	    // declaration.
	    	    ReportError(e);
	    	    Recover(input,e);
	    	// The error node covers the tokens from Start to the last one consumed, including
	    	// those skipped by Recover, and replaces any partial tree.
	    	retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);

	        }
		finally 
		{
			TraceOut("strucMem", 2);
			LeaveRule("strucMem", 2);
		}
		DebugLocation(328, 4);
		} finally { DebugExitRule(GrammarFileName, "strucMem"); }
		// The result is returned whether parsing succeeded or failed. Callers tell the two apart
		// by the tree, not by an exception.
		return retval;

	}
	// $ANTLR end "strucMem"


	// $ANTLR start "strucMemId"
	// DataBase.g:331:1: strucMemId : ( Id | Id BracketSquareLeft LiteralNumber BracketSquareRight -> ^( Id LiteralNumber ) );
	[GrammarRule("strucMemId")]
	private AstParserRuleReturnScope<object, IToken> strucMemId()
	{   
		// The rule indices in these paired calls match the ones passed to TraceOut and LeaveRule
		// in the finally block below.
		EnterRule("strucMemId", 3);
		TraceIn("strucMemId", 3);
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);
		object root_0 = null;

		IToken Id17=null;
		IToken Id18=null;
		IToken BracketSquareLeft19=null;
		IToken LiteralNumber20=null;
		IToken BracketSquareRight21=null;

		object Id17_tree=null;
		RewriteRuleTokenStream stream_BracketSquareLeft = new RewriteRuleTokenStream(adaptor,"token BracketSquareLeft");
		RewriteRuleTokenStream stream_BracketSquareRight = new RewriteRuleTokenStream(adaptor,"token BracketSquareRight");
		RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");
		RewriteRuleTokenStream stream_LiteralNumber = new RewriteRuleTokenStream(adaptor,"token LiteralNumber");
		try { DebugEnterRule(GrammarFileName, "strucMemId");
		DebugLocation(331, 4);
		try 
	    	{
	    	// Two tokens of lookahead choose between a plain name and an indexed name. Id followed
	    	// by Comma or Newline picks the plain form, and Id followed by BracketSquareLeft picks
	    	// the indexed form.
	    	int alt12 = 2;
	    	try { DebugEnterDecision(12, false);
	    	int LA12_0 = input.LA(1);

	    	if ( (LA12_0 == Id) )
	    	{
	    	    int LA12_1 = input.LA(2);

	    	    // Any other token after the Id, such as a Colon or end of input, is not accepted
	    	    // here and raises NoViableAltException from inside the decision.
	    	    if ( (LA12_1 == Comma || LA12_1 == Newline) )
	    	    {
	    	        alt12 = 1;
	    	    }
	    	    else if ( (LA12_1 == BracketSquareLeft) )
	    	    {
	    	        alt12 = 2;
	    	    }
	    	    else
	    	    {
	    	        NoViableAltException nvae_d12s1 =
	    	            new NoViableAltException("", 63, 1, input);

	    	        DebugRecognitionException(nvae_d12s1);
	    	        throw nvae_d12s1;
	    	    }
	    	}
	    	else
	    	{
	    	    // A first token other than Id fails at once. When called from the strucMem loop
	    	    // this cannot happen, because that loop already checked for an Id.
	    	    NoViableAltException nvae_d12s0 =
	    	        new NoViableAltException("", 63, 0, input);

	    	    DebugRecognitionException(nvae_d12s0);
	    	    throw nvae_d12s0;
	    	}
	    	} finally { DebugExitDecision(12); }
	    	switch (alt12) 
	    	{
	    	    case 1 :
	    	        DebugEnterAlt(1);
	    	        // DataBase.g:331:6: Id
	    	        {
	    	        	DebugLocation(331, 6);
	    	        	// The plain alternative builds its tree directly, without rewrite streams:
	    	        	// one node created from the Id token and added to a nil root.
	    	        	root_0 = (object)adaptor.Nil();

	    	        	DebugLocation(331, 6);
	    	        	Id17=(IToken) Match(input,Id,Follow._Id_in_strucMemId5586); 
	    	        	Id17_tree = (object)adaptor.Create(Id17);
	    	        	adaptor.AddChild(root_0, Id17_tree);

	    	        }
	    	        break;
	    	    case 2 :
	    	        DebugEnterAlt(2);
	    	        // DataBase.g:332:6: Id BracketSquareLeft LiteralNumber BracketSquareRight
	    	        {
	    	        	DebugLocation(332, 6);
	    	        	// The indexed alternative matches all four tokens in sequence. Each is
	    	        	// buffered, but only the Id and the number are used by the rewrite.
	    	        	Id18=(IToken) Match(input,Id,Follow._Id_in_strucMemId5590); 
	    	        	stream_Id.Add(Id18);

	    	        	DebugLocation(332, 9);
	    	        	BracketSquareLeft19=(IToken) Match(input,BracketSquareLeft,Follow._BracketSquareLeft_in_strucMemId5592); 
	    	        	stream_BracketSquareLeft.Add(BracketSquareLeft19);

	    	        	DebugLocation(332, 26);
	    	        	LiteralNumber20=(IToken) Match(input,LiteralNumber,Follow._LiteralNumber_in_strucMemId5594); 
	    	        	stream_LiteralNumber.Add(LiteralNumber20);

	    	        	DebugLocation(332, 41);
	    	        	// The closing bracket must follow the number directly. A missing bracket
	    	        	// fails this Match, and the whole name becomes an error node.
	    	        	BracketSquareRight21=(IToken) Match(input,BracketSquareRight,Follow._BracketSquareRight_in_strucMemId5596); 
	    	        	stream_BracketSquareRight.Add(BracketSquareRight21);



	    	        	// AST REWRITE
	    	        	// elements:          LiteralNumber, Id
	    	        	// rule labels:       retval
	    	        	{
	    	        	retval.Tree = root_0;
	    	        	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

	    	        	root_0 = (object)adaptor.Nil();
	    	        	// 333:5: -> ^( Id LiteralNumber )
	    	        	{
	    	        	    DebugLocation(333, 8);
	    	        	    // DataBase.g:333:8: ^( Id LiteralNumber )
	    	        	    {
	    	        	    object root_1 = (object)adaptor.Nil();
	    	        	    DebugLocation(334, 6);
	    	        	    // The name token becomes the root and the number its only child, so
	    	        	    // "b[3]" yields ^(b 3). The brackets are dropped, so a later stage
	    	        	    // tells an indexed name from a plain one only by the presence of that
	    	        	    // child.
	    	        	    root_1 = (object)adaptor.BecomeRoot(stream_Id.NextNode(), root_1);

	    	        	    DebugLocation(335, 7);
	    	        	    adaptor.AddChild(root_1, stream_LiteralNumber.NextNode());

	    	        	    adaptor.AddChild(root_0, root_1);
	    	        	    }

	    	        	}

	    	        	retval.Tree = root_0;
	    	        	}

	    	        }
	    	        break;

	    	}
	    	retval.Stop = input.LT(-1);

	    	// For the plain alternative, RulePostProcessing unwraps the nil root, so the caller
	    	// receives the single Id node.
	    	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
	    	adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
	        }
	        catch (RecognitionException e) 
	    	{
	    	    // Errors are reported and recovered from here. The caller still gets a return
	    	    // scope whose tree is an error node.
	    	    ReportError(e);
	    	    Recover(input,e);
	    	retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);

	        }
		finally 
		{
			TraceOut("strucMemId", 3);
			LeaveRule("strucMemId", 3);
		}
		DebugLocation(336, 4);
		} finally { DebugExitRule(GrammarFileName, "strucMemId"); }
		return retval;

	}
	// $ANTLR end "strucMemId"


	// $ANTLR start "strucLitType"
	// DataBase.g:338:1: strucLitType : ( dataType Colon ) -> ^( StrucLitType dataType ) ;
	[GrammarRule("strucLitType")]
	private AstParserRuleReturnScope<object, IToken> strucLitType()
	{   
		// The rule index 4 is shared with the matching TraceOut and LeaveRule calls in the finally
		// block.
		EnterRule("strucLitType", 4);
		TraceIn("strucLitType", 4);
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);
		object root_0 = null;

		IToken Colon23=null;
		AstParserRuleReturnScope<object, IToken> dataType22 =default(AstParserRuleReturnScope<object, IToken>);

		RewriteRuleTokenStream stream_Colon = new RewriteRuleTokenStream(adaptor,"token Colon");
		RewriteRuleSubtreeStream stream_dataType = new RewriteRuleSubtreeStream(adaptor,"rule dataType");
		try { DebugEnterRule(GrammarFileName, "strucLitType");
		DebugLocation(338, 4);
		try 
	    	{
	    	// DataBase.g:339:2: ( ( dataType Colon ) -> ^( StrucLitType dataType ) )
	    	DebugEnterAlt(1);
	    	// DataBase.g:339:4: ( dataType Colon )
	    	{
	    		DebugLocation(339, 4);
	    		// DataBase.g:339:4: ( dataType Colon )
	    		DebugEnterAlt(1);
	    		// DataBase.g:340:6: dataType Colon
	    		{
	    			DebugLocation(340, 6);
	    			PushFollow(Follow._dataType_in_strucLitType5616);
	    			// The dataType subtree is buffered in its stream. It becomes the only child of
	    			// the StrucLitType node.
	    			dataType22 = dataType();
	    			PopFollow();
	    			stream_dataType.Add(dataType22.Tree);
	    			DebugLocation(340, 14);
	    			// The colon is mandatory after the type and is left out of the tree. aggregate
	    			// only calls this rule when it has already seen a type keyword, or an Id
	    			// followed by a Colon.
	    			Colon23=(IToken) Match(input,Colon,Follow._Colon_in_strucLitType5618); 
	    			stream_Colon.Add(Colon23);



	    		}


	    		// AST REWRITE
	    		// elements:          dataType
	    		// rule labels:       retval
	    		{
	    		retval.Tree = root_0;
	    		RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

	    		root_0 = (object)adaptor.Nil();
	    		// 341:5: -> ^( StrucLitType dataType )
	    		{
	    		    DebugLocation(341, 8);
	    		    // DataBase.g:341:8: ^( StrucLitType dataType )
	    		    {
	    		    object root_1 = (object)adaptor.Nil();
	    		    DebugLocation(342, 6);
	    		    // The result is always ^(StrucLitType dataType): one imaginary node with one
	    		    // child.
	    		    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(StrucLitType, "StrucLitType"), root_1);

	    		    DebugLocation(342, 19);
	    		    adaptor.AddChild(root_1, stream_dataType.NextTree());

	    		    adaptor.AddChild(root_0, root_1);
	    		    }

	    		}

	    		retval.Tree = root_0;
	    		}

	    	}

	    	retval.Stop = input.LT(-1);

	    	// With a single child under the nil root, post-processing returns the StrucLitType
	    	// node itself.
	    	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
	    	adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
	        }
	        catch (RecognitionException e) 
	    	{
	    	    // A failure here, such as a missing colon, is handled inside this rule. aggregate
	    	    // then continues with its component list after recovery.
	    	    ReportError(e);
	    	    Recover(input,e);
	    	retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);

	        }
		finally 
		{
			TraceOut("strucLitType", 4);
			LeaveRule("strucLitType", 4);
		}
		DebugLocation(343, 4);
		} finally { DebugExitRule(GrammarFileName, "strucLitType"); }
		return retval;

	}
	// $ANTLR end "strucLitType"


	// $ANTLR start "aggregate"
	// DataBase.g:345:1: aggregate : BracketCurlyLeft ( strucLitType )? aggregateComponent ( Comma aggregateComponent )* BracketCurlyRight -> ^( Aggregate ( strucLitType )? ( aggregateComponent )+ ) ;
	[GrammarRule("aggregate")]
	private AstParserRuleReturnScope<object, IToken> aggregate()
	{   
		// The aggregate and aggregateComponent rules call each other, so nested braces recurse.
		// The depth of nesting is limited only by the call stack.
		EnterRule("aggregate", 5);
		TraceIn("aggregate", 5);
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);
		object root_0 = null;

		IToken BracketCurlyLeft24=null;
		IToken Comma26=null;
		IToken BracketCurlyRight27=null;
		AstParserRuleReturnScope<object, IToken> strucLitType25 =default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> aggregateComponent28 =default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> aggregateComponent29 =default(AstParserRuleReturnScope<object, IToken>);

		RewriteRuleTokenStream stream_Comma = new RewriteRuleTokenStream(adaptor,"token Comma");
		RewriteRuleTokenStream stream_BracketCurlyLeft = new RewriteRuleTokenStream(adaptor,"token BracketCurlyLeft");
		RewriteRuleTokenStream stream_BracketCurlyRight = new RewriteRuleTokenStream(adaptor,"token BracketCurlyRight");
		RewriteRuleSubtreeStream stream_aggregateComponent = new RewriteRuleSubtreeStream(adaptor,"rule aggregateComponent");
		RewriteRuleSubtreeStream stream_strucLitType = new RewriteRuleSubtreeStream(adaptor,"rule strucLitType");
		try { DebugEnterRule(GrammarFileName, "aggregate");
		DebugLocation(345, 4);
		try 
	    	{
	    	// DataBase.g:346:2: ( BracketCurlyLeft ( strucLitType )? aggregateComponent ( Comma aggregateComponent )* BracketCurlyRight -> ^( Aggregate ( strucLitType )? ( aggregateComponent )+ ) )
	    	DebugEnterAlt(1);
	    	// DataBase.g:346:4: BracketCurlyLeft ( strucLitType )? aggregateComponent ( Comma aggregateComponent )* BracketCurlyRight
	    	{
	    		DebugLocation(346, 4);
	    		// An opening curly bracket must start the aggregate. It is buffered but left out
	    		// of the tree.
	    		BracketCurlyLeft24=(IToken) Match(input,BracketCurlyLeft,Follow._BracketCurlyLeft_in_aggregate5636); 
	    		stream_BracketCurlyLeft.Add(BracketCurlyLeft24);

	    		DebugLocation(347, 3);
	    		// DataBase.g:347:3: ( strucLitType )?
	    		int alt13 = 2;
	    		try { DebugEnterSubRule(13);
	    		try { DebugEnterDecision(13, false);
	    		// The decision uses at most two tokens to tell whether a type prefix is present
	    		// before the first component.
	    		int LA13_0 = input.LA(1);

	    		// Bool, Char, Int, InternalStrucs and Real can only start a type prefix here, so
	    		// any of them commits to strucLitType on one token of lookahead.
	    		if ( (LA13_0 == Bool || LA13_0 == Char || LA13_0 == Int || LA13_0 == InternalStrucs || LA13_0 == Real) )
	    		{
	    		    alt13 = 1;
	    		}
	    		else if ( (LA13_0 == Id) )
	    		{
	    		    // An Id is ambiguous: with a Colon after it, it is read as a type prefix, as
	    		    // in "{ myType: ...". Followed by anything else, it is left for
	    		    // aggregateComponent as the first component's name.
	    		    int LA13_2 = input.LA(2);

	    		    if ( (LA13_2 == Colon) )
	    		    {
	    		        alt13 = 1;
	    		    }
	    		}
	    		} finally { DebugExitDecision(13); }

	    		// alt13 stays 2 when no prefix is predicted, so the switch does nothing and
	    		// parsing moves straight to the first component.
	    		switch ( alt13 ) 
	    		{
	    		    case 1 :
	    		        DebugEnterAlt(1);
	    		        // DataBase.g:0:0: strucLitType
	    		        {
	    		        	DebugLocation(347, 3);
	    		        	PushFollow(Follow._strucLitType_in_aggregate5638);
	    		        	strucLitType25 = strucLitType();
	    		        	PopFollow();

	    		        	stream_strucLitType.Add(strucLitType25.Tree);

	    		        }
	    		        break;

	    		}
	    		} finally {DebugExitSubRule(13);}

	    		DebugLocation(347, 16);
	    		// At least one component is required, so "{}" fails in this call and produces an
	    		// error node.
	    		PushFollow(Follow._aggregateComponent_in_aggregate5641);
	    		aggregateComponent28 = aggregateComponent();
	    		PopFollow();

	    		stream_aggregateComponent.Add(aggregateComponent28.Tree);
	    		DebugLocation(347, 35);
	    		// DataBase.g:347:35: ( Comma aggregateComponent )*
	    		try 
	    		{
	    		    while ( true )
	    		    {
	    		        int alt14 = 2;
	    		        try { DebugEnterDecision(14, false);
	    		        int LA14_0 = input.LA(1);

	    		        // Any Comma continues the loop, on one token of lookahead. A comma just
	    		        // before the closing brace therefore commits to another component, which
	    		        // then fails on the brace.
	    		        if ( (LA14_0 == Comma) )
	    		        {
	    		            alt14 = 1;
	    		        }


	    		        } finally { DebugExitDecision(14); }
	    		        if ( alt14 != 1 )
	    		            break;

	    		        DebugEnterAlt(1);
	    		        // DataBase.g:347:36: Comma aggregateComponent
	    		        {
	    		        	DebugLocation(347, 36);
	    		        	Comma26=(IToken) Match(input,Comma,Follow._Comma_in_aggregate5644); 
	    		        	stream_Comma.Add(Comma26);

	    		        	DebugLocation(347, 42);
	    		        	PushFollow(Follow._aggregateComponent_in_aggregate5646);
	    		        	aggregateComponent29 = aggregateComponent();
	    		        	PopFollow();

	    		        	stream_aggregateComponent.Add(aggregateComponent29.Tree);

	    		        }
	    		    }

	    		} finally {DebugExitSubRule(14);}

	    		DebugLocation(348, 3);
	    		// The closing brace must follow the last component directly. Anything else fails
	    		// here, and the aggregate becomes an error node.
	    		BracketCurlyRight27=(IToken) Match(input,BracketCurlyRight,Follow._BracketCurlyRight_in_aggregate5650); 
	    		stream_BracketCurlyRight.Add(BracketCurlyRight27);



	    		// AST REWRITE
	    		// elements:          aggregateComponent, strucLitType
	    		// rule labels:       retval
	    		{
	    		retval.Tree = root_0;
	    		RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

	    		// The rewrite emits ^(Aggregate strucLitType? aggregateComponent+). Braces and
	    		// commas are dropped, and the optional type prefix, when present, is the first
	    		// child.
	    		root_0 = (object)adaptor.Nil();
	    		// 349:5: -> ^( Aggregate ( strucLitType )? ( aggregateComponent )+ )
	    		{
	    		    DebugLocation(349, 8);
	    		    // DataBase.g:349:8: ^( Aggregate ( strucLitType )? ( aggregateComponent )+ )
	    		    {
	    		    object root_1 = (object)adaptor.Nil();
	    		    DebugLocation(349, 10);
	    		    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(Aggregate, "Aggregate"), root_1);

	    		    DebugLocation(350, 6);
	    		    // DataBase.g:350:6: ( strucLitType )?
	    		    if ( stream_strucLitType.HasNext )
	    		    {
	    		        DebugLocation(350, 6);
	    		        adaptor.AddChild(root_1, stream_strucLitType.NextTree());

	    		    }
	    		    stream_strucLitType.Reset();
	    		    DebugLocation(351, 6);
	    		    // Because one component is always parsed before the loop, this guard only
	    		    // fires if the component stream is empty, which raises
	    		    // RewriteEarlyExitException.
	    		    if ( !(stream_aggregateComponent.HasNext) ) {
	    		        throw new RewriteEarlyExitException();
	    		    }
	    		    while ( stream_aggregateComponent.HasNext )
	    		    {
	    		        DebugLocation(351, 6);
	    		        // Components are appended in source order. Each one is an
	    		        // AggregateComponent subtree, which may itself contain a nested Aggregate.
	    		        adaptor.AddChild(root_1, stream_aggregateComponent.NextTree());

	    		    }
	    		    stream_aggregateComponent.Reset();

	    		    adaptor.AddChild(root_0, root_1);
	    		    }

	    		}

	    		retval.Tree = root_0;
	    		}

	    	}

	    	// Stop is the closing brace when the parse succeeds, so the token boundaries cover the
	    	// whole braced text.
	    	retval.Stop = input.LT(-1);

	    	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
	    	adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
	        }
	        catch (RecognitionException e) 
	    	{
	    	    ReportError(e);
	    	    Recover(input,e);
	    	// On failure, nested calls may already have recovered. This outer error node still
	    	// replaces the entire aggregate tree.
	    	retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);

	        }
		finally 
		{
			TraceOut("aggregate", 5);
			LeaveRule("aggregate", 5);
		}
		DebugLocation(352, 4);
		} finally { DebugExitRule(GrammarFileName, "aggregate"); }
		return retval;

	}
	// $ANTLR end "aggregate"


	// $ANTLR start "aggregateComponent"
	// DataBase.g:354:1: aggregateComponent : idMaybeWithArray ( lit -> ^( AggregateComponent idMaybeWithArray lit ) | aggregate -> ^( AggregateComponent idMaybeWithArray aggregate ) ) ;
	[GrammarRule("aggregateComponent")]
	private AstParserRuleReturnScope<object, IToken> aggregateComponent()
	{   
		// The rule index 6 pairs with the finally block's TraceOut and LeaveRule calls.
		EnterRule("aggregateComponent", 6);
		TraceIn("aggregateComponent", 6);
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);
		object root_0 = null;

		AstParserRuleReturnScope<object, IToken> idMaybeWithArray30 =default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> lit31 =default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> aggregate32 =default(AstParserRuleReturnScope<object, IToken>);

		RewriteRuleSubtreeStream stream_idMaybeWithArray = new RewriteRuleSubtreeStream(adaptor,"rule idMaybeWithArray");
		RewriteRuleSubtreeStream stream_lit = new RewriteRuleSubtreeStream(adaptor,"rule lit");
		RewriteRuleSubtreeStream stream_aggregate = new RewriteRuleSubtreeStream(adaptor,"rule aggregate");
		try { DebugEnterRule(GrammarFileName, "aggregateComponent");
		DebugLocation(354, 4);
		try 
	    	{
	    	// DataBase.g:355:2: ( idMaybeWithArray ( lit -> ^( AggregateComponent idMaybeWithArray lit ) | aggregate -> ^( AggregateComponent idMaybeWithArray aggregate ) ) )
	    	DebugEnterAlt(1);
	    	// DataBase.g:355:4: idMaybeWithArray ( lit -> ^( AggregateComponent idMaybeWithArray lit ) | aggregate -> ^( AggregateComponent idMaybeWithArray aggregate ) )
	    	{
	    		DebugLocation(355, 4);
	    		PushFollow(Follow._idMaybeWithArray_in_aggregateComponent5675);
	    		// Every component starts with idMaybeWithArray. Its subtree is buffered and
	    		// becomes the first child of AggregateComponent in both alternatives.
	    		idMaybeWithArray30 = idMaybeWithArray();
	    		PopFollow();
	    		stream_idMaybeWithArray.Add(idMaybeWithArray30.Tree);
	    		DebugLocation(356, 3);
	    		// DataBase.g:356:3: ( lit -> ^( AggregateComponent idMaybeWithArray lit ) | aggregate -> ^( AggregateComponent idMaybeWithArray aggregate ) )
	    		int alt15 = 2;
	    		try { DebugEnterSubRule(15);
	    		try { DebugEnterDecision(15, false);
	    		int LA15_0 = input.LA(1);

	    		// One token after the name picks the value kind. A token type in the numeric range
	    		// LiteralBin to LiteralString, the two types 196 and 203, or Plus selects lit.
	    		// This range test depends on the numeric order of the token type constants.
	    		if ( ((LA15_0 >= LiteralBin && LA15_0 <= LiteralString) || LA15_0 == 196 || LA15_0 == 203 || LA15_0 == Plus) )
	    		{
	    		    alt15 = 1;
	    		}
	    		else if ( (LA15_0 == BracketCurlyLeft) )
	    		{
	    		    // An opening curly bracket selects a nested aggregate through a recursive
	    		    // call, so "{a {b 1}}" yields an AggregateComponent whose second child is an
	    		    // Aggregate.
	    		    alt15 = 2;
	    		}
	    		else
	    		{
	    		    // Any other token after the name raises NoViableAltException. The catch below
	    		    // turns the whole component into an error node.
	    		    NoViableAltException nvae_d15s0 =
	    		        new NoViableAltException("", 66, 0, input);

	    		    DebugRecognitionException(nvae_d15s0);
	    		    throw nvae_d15s0;
	    		}
	    		} finally { DebugExitDecision(15); }
	    		switch (alt15) 
	    		{
	    		    case 1 :
	    		        DebugEnterAlt(1);
	    		        // DataBase.g:356:5: lit
	    		        {
	    		        	DebugLocation(356, 5);
	    		        	PushFollow(Follow._lit_in_aggregateComponent5678);
	    		        	lit31 = lit();
	    		        	PopFollow();
	    		        	// Each alternative runs its own rewrite immediately after parsing its
	    		        	// value. root_0 is rebuilt inside the branch, not after the switch.
	    		        	stream_lit.Add(lit31.Tree);
	    		        	{ retval.Tree = root_0; RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);root_0 = (object)adaptor.Nil();
	    		        	// 357:7: -> ^( AggregateComponent idMaybeWithArray lit )
	    		        	{
	    		        	    DebugLocation(357, 10);
	    		        	    // DataBase.g:357:10: ^( AggregateComponent idMaybeWithArray lit )
	    		        	    {
	    		        	    object root_1 = (object)adaptor.Nil();
	    		        	    DebugLocation(357, 12);
	    		        	    // Both branches build the same two-child shape: the name subtree
	    		        	    // first, then either the literal subtree or the nested aggregate
	    		        	    // subtree.
	    		        	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(AggregateComponent, "AggregateComponent"), root_1);

	    		        	    DebugLocation(357, 31);
	    		        	    adaptor.AddChild(root_1, stream_idMaybeWithArray.NextTree());
	    		        	    DebugLocation(357, 49);
	    		        	    adaptor.AddChild(root_1, stream_lit.NextTree());

	    		        	    adaptor.AddChild(root_0, root_1);
	    		        	    }

	    		        	}

	    		        	retval.Tree = root_0;
	    		        	}

	    		        }
	    		        break;
	    		    case 2 :
	    		        DebugEnterAlt(2);
	    		        // DataBase.g:358:5: aggregate
	    		        {
	    		        	DebugLocation(358, 5);
	    		        	PushFollow(Follow._aggregate_in_aggregateComponent5682);
	    		        	// This recursive call is where nesting happens. The inner aggregate
	    		        	// consumes its own closing brace before control returns here.
	    		        	aggregate32 = aggregate();
	    		        	PopFollow();
	    		        	stream_aggregate.Add(aggregate32.Tree);
	    		        	{ retval.Tree = root_0; RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);root_0 = (object)adaptor.Nil();
	    		        	// 359:7: -> ^( AggregateComponent idMaybeWithArray aggregate )
	    		        	{
	    		        	    DebugLocation(359, 10);
	    		        	    // DataBase.g:359:10: ^( AggregateComponent idMaybeWithArray aggregate )
	    		        	    {
	    		        	    object root_1 = (object)adaptor.Nil();
	    		        	    DebugLocation(359, 12);
	    		        	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(AggregateComponent, "AggregateComponent"), root_1);

	    		        	    DebugLocation(359, 31);
	    		        	    adaptor.AddChild(root_1, stream_idMaybeWithArray.NextTree());
	    		        	    DebugLocation(359, 49);
	    		        	    adaptor.AddChild(root_1, stream_aggregate.NextTree());

	    		        	    adaptor.AddChild(root_0, root_1);
	    		        	    }

	    		        	}

	    		        	retval.Tree = root_0;
	    		        	}

	    		        }
	    		        break;

	    		}
	    		} finally {DebugExitSubRule(15);}


	    	}

	    	// Stop is the last token of the value, whether that is the literal's last token or the
	    	// nested aggregate's closing brace.
	    	retval.Stop = input.LT(-1);

	    	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
	    	adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
	        }
	        catch (RecognitionException e) 
	    	{
	    	    ReportError(e);
	    	    Recover(input,e);
	    	// The error node spans from the component's name to the last consumed token. The
	    	// enclosing aggregate still adds it as one of its components.
	    	retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);

	        }
		finally 
		{
			TraceOut("aggregateComponent", 6);
			LeaveRule("aggregateComponent", 6);
		}
		DebugLocation(360, 4);
		} finally { DebugExitRule(GrammarFileName, "aggregateComponent"); }
		// The returned tree is the AggregateComponent node after post-processing unwraps the nil
		// root, or the error node on failure.
		return retval;

	}
	// $ANTLR end "aggregateComponent"

}
} // namespace BelneVel.Krl.Parsing
