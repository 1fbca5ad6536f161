/*
 * Parses three kinds of one-line external declaration, each opened by its own keyword token
 * (Extfct, ExtP or ExtfctP), and turns each into a tree rooted at that keyword. All three follow
 * one pattern: the keyword, a return type (not for ExtP), an optional path taken only when the
 * next token is Div, the Id, a bracketed comma-separated parameter list, and a Newline. Each
 * matched token or subtree goes into a rewrite stream. Once the whole line is consumed, the
 * streams are drained in a fixed order to build the output tree, and brackets and commas are left
 * out. The methods share the parser's input, tree adaptor and follow-set stack. On a
 * RecognitionException, each method reports the error, resynchronizes and returns an error node
 * instead of throwing.
 */
using Antlr.Runtime;
using Stack = System.Collections.Generic.Stack<object>;
using IList = System.Collections.IList;
using ArrayList = System.Collections.ArrayList;
using Antlr.Runtime.Tree;
using RewriteRuleITokenStream = Antlr.Runtime.Tree.RewriteRuleTokenStream;


#pragma warning disable 168, 219
#pragma warning disable 162

namespace BelneVel.Krl.Parsing 
{
public partial class KrlParser : Parser
{
    // $ANTLR start "declarationExtFct"
    // KRL.g:3368:1: declarationExtFct : Extfct dataType ( path )? Id BracketLeft ( paramElemExt )? ( Comma paramElemExt )* BracketRight Newline -> ^( Extfct dataType ( path )? Id ( paramElemExt )* Newline ) ;
    [GrammarRule("declarationExtFct")]
    private AstParserRuleReturnScope<object, IToken> declarationExtFct()
    {   
        // The return scope carries Start, Stop and the finished tree back to the caller. Start is
        // the first unconsumed token, so both the tree's token span and any error node begin at
        // the Extfct keyword.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        // root_0 stays null until the rewrite section replaces it with a nil root. The tree is
        // built only after every token of the line has matched, so a failure midway goes straight
        // to the catch and yields an error node.
        object root_0 = null;

        IToken Extfct37 = null;
        IToken Id39 = null;
        IToken BracketLeft40 = null;
        IToken Comma41 = null;
        IToken BracketRight42 = null;
        IToken Newline43 = null;
        AstParserRuleReturnScope<object, IToken> firstParamElemExt = null;

        AstParserRuleReturnScope<object, IToken> dataType38 = null;
        AstParserRuleReturnScope<object, IToken> path10 = null;

        AstParserRuleReturnScope<object, IToken> paramElemExt44 = null;

        // One stream per token type or subrule collects what the match phase sees. The rewrite
        // reads only the keyword, type, path, Id, parameter and Newline streams, in output order,
        // so brackets and commas never appear in the tree.
        RewriteRuleTokenStream stream_Comma = new RewriteRuleTokenStream(adaptor,"token Comma");
        RewriteRuleTokenStream stream_BracketLeft = new RewriteRuleTokenStream(adaptor,"token BracketLeft");
        RewriteRuleTokenStream stream_Extfct = new RewriteRuleTokenStream(adaptor,"token Extfct");
        RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");
        RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor,"token Newline");
        RewriteRuleTokenStream stream_BracketRight = new RewriteRuleTokenStream(adaptor,"token BracketRight");
        RewriteRuleSubtreeStream stream_path = new RewriteRuleSubtreeStream(adaptor,"rule path");
        RewriteRuleSubtreeStream stream_dataType = new RewriteRuleSubtreeStream(adaptor,"rule dataType");
        RewriteRuleSubtreeStream stream_paramElemExt = new RewriteRuleSubtreeStream(adaptor,"rule paramElemExt");
        try { DebugEnterRule(GrammarFileName, "declarationExtFct");
        try 
    	{
            // KRL.g:3369:1: ( Extfct dataType ( path )? Id BracketLeft ( paramElemExt )? ( Comma paramElemExt )* BracketRight Newline -> ^( Extfct dataType ( path )? Id ( paramElemExt )* Newline ) )
            // KRL.g:3370:3: Extfct dataType ( path )? Id BracketLeft ( paramElemExt )? ( Comma paramElemExt )* BracketRight Newline
            {
            	// Match consumes the expected token or throws RecognitionException into the catch
            	// below. The follow set passed with it is what recovery uses to find a place to
            	// resume.
            	Extfct37=(IToken)Match(input,Extfct,Follow._Extfct_in_declarationExtFct4989);  
            	stream_Extfct.Add(Extfct37);

            	// PushFollow records what may follow this subrule, so an error inside dataType can
            	// recover against the tokens expected here. PopFollow must follow every call to
            	// keep the follow stack balanced across nested rules.
            	PushFollow(Follow._dataType_in_declarationExtFct4991);
            	dataType38 = dataType();
            	PopFollow();

            	// Only the subtree is kept; this rule sets its own token boundaries at the end.
            	stream_dataType.Add(dataType38.Tree);
            	// KRL.g:3370:22: ( path )?
            	int alt42 = 2;
            	// The path is optional and chosen on one token of lookahead: alt42 stays 2 (skip)
            	// unless the next token is Div. Example: with Div after the type, path() runs;
            	// with Id after the type, control goes straight to the name.
            	try { DebugEnterSubRule(42);
            	try { DebugEnterDecision(42, false);
            	int LA42_1 = input.LA(1);

            	if ((LA42_1 == Div))
            	{
            	    alt42 = 1;
            	}
            	} finally { DebugExitDecision(42); }
            	// Case 2 has no body, so skipping the path consumes nothing and leaves stream_path
            	// empty; the rewrite later tests this with HasNext.
            	switch (alt42) 
            	{
            	case 1:
            	    DebugEnterAlt(1);
            	    // KRL.g:0:0: path
            	    {
            	    	PushFollow(Follow._path_in_declarationExtFct4993);
            	    	path10 = path();
            	    	PopFollow();

            	    	stream_path.Add(path10.Tree);

            	    }
            	    break;

            	}
            	} finally { DebugExitSubRule(42); }

            	DebugLocation(3370, 49);
            	// The Id is required. If the path was skipped and the next token is not Id, Match
            	// throws here.
            	Id39=(IToken)Match(input,Id,Follow._Id_in_declarationExtFct4996);  
            	stream_Id.Add(Id39);

            	DebugLocation(3370, 60);
            	// The opening bracket must be present, but it is kept only in its stream and does
            	// not reach the output tree.
            	BracketLeft40=(IToken)Match(input,BracketLeft,Follow._BracketLeft_in_declarationExtFct4998);  
            	stream_BracketLeft.Add(BracketLeft40);

            	// KRL.g:3370:75: ( paramElemExt )?
            	int alt43 = 2;
            	try { DebugEnterSubRule(43);
            	try { DebugEnterDecision(43, false);
            	int LA43_1 = input.LA(1);

            	// The first parameter is parsed only when the next token is one of these listed
            	// types, Id or Real. Any other token, such as BracketRight in an empty list "()",
            	// skips this branch without consuming input.
            	if ((LA43_1 == 37 || LA43_1 == 62 || LA43_1 == Id || LA43_1 == 172 || LA43_1 == 174 || LA43_1 == Real))
            	{
            	    alt43 = 1;
            	}
            	} finally { DebugExitDecision(43); }
            	// firstParamElemExt stays null when the branch is skipped. The parameters that
            	// reach the tree come only from stream_paramElemExt.
            	switch (alt43) 
            	{
            	case 1:
            	    DebugEnterAlt(1);
            	    // KRL.g:0:0: paramElemExt
            	    {
            	    	PushFollow(Follow._paramElemExt_in_declarationExtFct5000);
            	    	firstParamElemExt = paramElemExt();
            	    	PopFollow();

            	    	stream_paramElemExt.Add(firstParamElemExt.Tree);

            	    }
            	    break;

            	}
            	} finally { DebugExitSubRule(43); }

            	DebugLocation(3370, 92);
            	// KRL.g:3370:91: ( Comma paramElemExt )*
            	try { DebugEnterSubRule(44);
            	// Each pass checks one token: a Comma means another parameter follows, and
            	// anything else ends the list. The check does not depend on whether a first
            	// parameter was parsed. Example: for "(a, b, c)", a is parsed above and b and c in
            	// two passes here, so the stream ends with three subtrees.
            	while (true)
            	{
            	    int alt44 = 2;
            	    try { DebugEnterDecision(44, false);
            	    int LA44_1 = input.LA(1);

            	    if ((LA44_1 == Comma))
            	    {
            	        alt44 = 1;
            	    }
            	    } finally { DebugExitDecision(44); }

            	    if (alt44 != 1)
            	        break;

            	    DebugEnterAlt(1);
            	    // KRL.g:3370:92: Comma paramElemExt
            	    {
            	    	DebugLocation(3370, 92);
            	    	Comma41=(IToken)Match(input,Comma,Follow._Comma_in_declarationExtFct5004);  
            	    	stream_Comma.Add(Comma41);

            	    	DebugLocation(3370, 98);
            	    	PushFollow(Follow._paramElemExt_in_declarationExtFct5006);
            	    	// paramElemExt44 is overwritten on each pass; the stream keeps every
            	    	// parameter subtree in source order.
            	    	paramElemExt44 = paramElemExt();
            	    	PopFollow();

            	    	stream_paramElemExt.Add(paramElemExt44.Tree);

            	    }
            	}
            	} finally { DebugExitSubRule(44); }

            	DebugLocation(3370, 119);
            	// After the loop, the list must close with BracketRight and the line must end with
            	// Newline. If either is missing, Match throws into the catch.
            	BracketRight42=(IToken)Match(input,BracketRight,Follow._BracketRight_in_declarationExtFct5010);  
            	stream_BracketRight.Add(BracketRight42);

            	DebugLocation(3370, 131);
            	// Unlike the brackets, the Newline is carried into the tree as its last child.
            	Newline43=(IToken)Match(input,Newline,Follow._Newline_in_declarationExtFct5012);  
            	stream_Newline.Add(Newline43);



            	{
            	// AST REWRITE
            	// elements:          paramElemExt, Id, path, dataType, Extfct, Newline
            	// rule labels:       retval
            	retval.Tree = root_0;

            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	// A fresh nil root holds the rewrite result, replacing the null that retval.Tree
            	// held only until this point.
            	root_0 = (object)adaptor.Nil();
            	// 3371:3: -> ^( Extfct dataType ( path )? Id ( paramElemExt )* Newline )
            	{
            	    DebugLocation(3371, 6);
            	    // KRL.g:3371:6: ^( Extfct dataType ( path )? Id ( paramElemExt )* Newline )
            	    {
            	    object root_1 = (object)adaptor.Nil();
            	    DebugLocation(3371, 8);
            	    // BecomeRoot makes a node from the Extfct token the parent of the empty nil
            	    // root_1, so every later AddChild hangs under the keyword.
            	    root_1 = (object)adaptor.BecomeRoot(stream_Extfct.NextNode(), root_1);

            	    DebugLocation(3371, 12);
            	    // Children go in a fixed order: type, optional path, Id, parameters, Newline.
            	    // Example: a line with a path and two parameters gives Extfct six children
            	    // [dataType, path, Id, param, param, Newline]. With no path and "()", it has
            	    // three children [dataType, Id, Newline].
            	    adaptor.AddChild(root_1, stream_dataType.NextTree());
            	    DebugLocation(3371, 21);
            	    // KRL.g:3371:21: ( path )?
            	    if ( stream_path.HasNext )
            	    {
            	        DebugLocation(3371, 21);
            	        adaptor.AddChild(root_1, stream_path.NextTree());

            	    }
            	    // Reset rewinds the stream's cursor after the optional read, whether or not a
            	    // path was present.
            	    stream_path.Reset();
            	    DebugLocation(3371, 27);
            	    adaptor.AddChild(root_1, stream_Id.NextNode());
            	    DebugLocation(3371, 30);
            	    // KRL.g:3371:30: ( paramElemExt )*
            	    while ( stream_paramElemExt.HasNext )
            	    {
            	        DebugLocation(3371, 30);
            	        // Parameters are added in the order they were parsed, so argument order in
            	        // the tree matches the source.
            	        adaptor.AddChild(root_1, stream_paramElemExt.NextTree());

            	    }
            	    stream_paramElemExt.Reset();
            	    DebugLocation(3371, 44);
            	    adaptor.AddChild(root_1, stream_Newline.NextNode());

            	    // root_1 becomes the only child of the nil root_0. RulePostProcessing below
            	    // collapses a nil root with a single child, so the returned tree is the Extfct
            	    // node itself.
            	    adaptor.AddChild(root_0, root_1);
            	    }

            	}

            	retval.Tree = root_0;
            	}
            }

            // LT(-1) is the last consumed token, which is the Newline on success, so Start..Stop
            // covers the whole declaration line.
            retval.Stop = input.LT(-1);

            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            // The Start..Stop token span is recorded on the final tree node.
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }
        catch (RecognitionException e) 
    	{
            // ReportError records the problem, and Recover skips input until a token in the
            // current follow set. The error node, spanning Start to the last consumed token,
            // replaces the tree, so callers get an error node instead of a declaration tree.
            ReportError(e);
            Recover(input,e);
            retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);

        }
        finally 
    	{
        }
        DebugLocation(3372, 1);
        } finally { DebugExitRule(GrammarFileName, "declarationExtFct"); }
        // The method returns in both the success and error paths; DebugExitRule has already run in
        // the enclosing finally.
        return retval;

    }
    // $ANTLR end "declarationExtFct"

    // $ANTLR start "declarationExtP"
    // KRL.g:3374:1: declarationExtP : ExtP ( path )? Id BracketLeft ( extFctpParameter )? ( Comma extFctpParameter )* BracketRight Newline -> ^( ExtP ( path )? Id ( extFctpParameter )* Newline ) ;
    [GrammarRule("declarationExtP")]
    private AstParserRuleReturnScope<object, IToken> declarationExtP()
    {   
        // Same scheme as declarationExtFct but without a return type. The keyword is followed
        // directly by the optional path, and parameters are parsed by extFctpParameter instead of
        // paramElemExt.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken ExtP45 = null;
        IToken Id46 = null;
        IToken BracketLeft47 = null;
        IToken Comma48 = null;
        IToken BracketRight49 = null;
        IToken Newline50 = null;
        AstParserRuleReturnScope<object, IToken> firstExtFctpParameter = null;

        AstParserRuleReturnScope<object, IToken> path13 = null;

        AstParserRuleReturnScope<object, IToken> extFctpParameter51 = null;

        RewriteRuleTokenStream stream_Comma = new RewriteRuleTokenStream(adaptor,"token Comma");
        RewriteRuleTokenStream stream_BracketLeft = new RewriteRuleTokenStream(adaptor,"token BracketLeft");
        RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");
        RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor,"token Newline");
        RewriteRuleTokenStream stream_BracketRight = new RewriteRuleTokenStream(adaptor,"token BracketRight");
        RewriteRuleTokenStream stream_ExtP = new RewriteRuleTokenStream(adaptor,"token ExtP");
        RewriteRuleSubtreeStream stream_extFctpParameter = new RewriteRuleSubtreeStream(adaptor,"rule extFctpParameter");
        RewriteRuleSubtreeStream stream_path = new RewriteRuleSubtreeStream(adaptor,"rule path");
        try { DebugEnterRule(GrammarFileName, "declarationExtP");
        try 
    	{
            // KRL.g:3375:1: ( ExtP ( path )? Id BracketLeft ( extFctpParameter )? ( Comma extFctpParameter )* BracketRight Newline -> ^( ExtP ( path )? Id ( extFctpParameter )* Newline ) )
            // KRL.g:3376:3: ExtP ( path )? Id BracketLeft ( extFctpParameter )? ( Comma extFctpParameter )* BracketRight Newline
            {
            	DebugLocation(3376, 3);
            	// The ExtP keyword is matched first. The DebugLocation calls around it mark
            	// grammar positions and take no part in matching.
            	ExtP45=(IToken)Match(input,ExtP,Follow._ExtP_in_declarationExtP5045);  
            	stream_ExtP.Add(ExtP45);

            	DebugLocation(3376, 8);
            	// KRL.g:3376:8: ( path )?
            	int alt45 = 2;
            	try { DebugEnterSubRule(45);
            	try { DebugEnterDecision(45, false);
            	// With no type in between, this lookahead reads the token right after ExtP: Div
            	// enters path(), and anything else must then be the Id.
            	int LA45_1 = input.LA(1);

            	if ((LA45_1 == Div))
            	{
            	    alt45 = 1;
            	}
            	} finally { DebugExitDecision(45); }
            	switch (alt45) 
            	{
            	case 1:
            	    DebugEnterAlt(1);
            	    // KRL.g:0:0: path
            	    {
            	    	DebugLocation(3376, 8);
            	    	PushFollow(Follow._path_in_declarationExtP5047);
            	    	path13 = path();
            	    	PopFollow();

            	    	// stream_path holds at most one subtree, because the optional branch runs
            	    	// once or not at all.
            	    	stream_path.Add(path13.Tree);

            	    }
            	    break;

            	}
            	} finally { DebugExitSubRule(45); }

            	DebugLocation(3376, 15);
            	// The Id is required whether or not a path came before it.
            	Id46=(IToken)Match(input,Id,Follow._Id_in_declarationExtP5050);  
            	stream_Id.Add(Id46);

            	DebugLocation(3376, 26);
            	BracketLeft47=(IToken)Match(input,BracketLeft,Follow._BracketLeft_in_declarationExtP5052);  
            	stream_BracketLeft.Add(BracketLeft47);

            	// KRL.g:3376:41: ( extFctpParameter )?
            	int alt46 = 2;
            	try { DebugEnterSubRule(46);
            	try { DebugEnterDecision(46, false);
            	int LA46_1 = input.LA(1);

            	// The first parameter is attempted on the same set of start tokens as in
            	// declarationExtFct. On any other token, such as BracketRight for "()", it is
            	// skipped.
            	if ((LA46_1 == 37 || LA46_1 == 62 || LA46_1 == Id || LA46_1 == 172 || LA46_1 == 174 || LA46_1 == Real))
            	{
            	    alt46 = 1;
            	}
            	} finally { DebugExitDecision(46); }
            	switch (alt46) 
            	{
            	case 1:
            	    DebugEnterAlt(1);
            	    // KRL.g:0:0: extFctpParameter
            	    {
            	    	DebugLocation(3376, 44);
            	    	PushFollow(Follow._extFctpParameter_in_declarationExtP5054);
            	    	firstExtFctpParameter = extFctpParameter();
            	    	PopFollow();

            	    	stream_extFctpParameter.Add(firstExtFctpParameter.Tree);

            	    }
            	    break;

            	}
            	} finally { DebugExitSubRule(46); }

            	DebugLocation(3376, 68);
            	// KRL.g:3376:67: ( Comma extFctpParameter )*
            	try { DebugEnterSubRule(47);
            	// A Comma starts another extFctpParameter, and any other token ends the list. Each
            	// parsed subtree is appended to stream_extFctpParameter after the first.
            	while (true)
            	{
            	    int alt47 = 2;
            	    try { DebugEnterDecision(47, false);
            	    int LA47_1 = input.LA(1);

            	    if ((LA47_1 == Comma))
            	    {
            	        alt47 = 1;
            	    }
            	    } finally { DebugExitDecision(47); }

            	    if (alt47 != 1)
            	        break;

            	    DebugEnterAlt(1);
            	    // KRL.g:3376:68: Comma extFctpParameter
            	    {
            	    	DebugLocation(3376, 68);
            	    	Comma48=(IToken)Match(input,Comma,Follow._Comma_in_declarationExtP5058);  
            	    	stream_Comma.Add(Comma48);

            	    	DebugLocation(3376, 74);
            	    	PushFollow(Follow._extFctpParameter_in_declarationExtP5060);
            	    	extFctpParameter51 = extFctpParameter();
            	    	PopFollow();

            	    	stream_extFctpParameter.Add(extFctpParameter51.Tree);

            	    }
            	}
            	} finally { DebugExitSubRule(47); }

            	DebugLocation(3376, 97);
            	// The closing bracket and Newline are both mandatory; a missing one throws into
            	// the catch below.
            	BracketRight49=(IToken)Match(input,BracketRight,Follow._BracketRight_in_declarationExtP5064);  
            	stream_BracketRight.Add(BracketRight49);

            	DebugLocation(3376, 109);
            	Newline50=(IToken)Match(input,Newline,Follow._Newline_in_declarationExtP5067);  
            	stream_Newline.Add(Newline50);



            	{
            	// AST REWRITE
            	// elements:          path, Newline, ExtP, extFctpParameter, Id
            	// rule labels:       retval
            	retval.Tree = root_0;

            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	root_0 = (object)adaptor.Nil();
            	// 3377:3: -> ^( ExtP ( path )? Id ( extFctpParameter )* Newline )
            	{
            	    DebugLocation(3377, 6);
            	    // KRL.g:3377:6: ^( ExtP ( path )? Id ( extFctpParameter )* Newline )
            	    {
            	    object root_1 = (object)adaptor.Nil();
            	    DebugLocation(3377, 8);
            	    // The ExtP node becomes the root. Because there is no type child, its first
            	    // child is the path if one was parsed, otherwise the Id. Example: ExtP Id ( a
            	    // , b ) Newline gives children [Id, a, b, Newline].
            	    root_1 = (object)adaptor.BecomeRoot(stream_ExtP.NextNode(), root_1);

            	    DebugLocation(3377, 14);
            	    // KRL.g:3377:14: ( path )?
            	    if ( stream_path.HasNext )
            	    {
            	        DebugLocation(3377, 14);
            	        adaptor.AddChild(root_1, stream_path.NextTree());

            	    }
            	    stream_path.Reset();
            	    DebugLocation(3377, 20);
            	    adaptor.AddChild(root_1, stream_Id.NextNode());
            	    DebugLocation(3377, 23);
            	    // KRL.g:3377:23: ( extFctpParameter )*
            	    while ( stream_extFctpParameter.HasNext )
            	    {
            	        DebugLocation(3377, 23);
            	        // Parameters are drained in parse order, so their position in the tree
            	        // matches their position in the source.
            	        adaptor.AddChild(root_1, stream_extFctpParameter.NextTree());

            	    }
            	    stream_extFctpParameter.Reset();
            	    DebugLocation(3377, 40);
            	    adaptor.AddChild(root_1, stream_Newline.NextNode());

            	    // The single child under the nil root is what RulePostProcessing later returns
            	    // as the rule's tree.
            	    adaptor.AddChild(root_0, root_1);
            	    }

            	}

            	retval.Tree = root_0;
            	}
            }

            // Stop is the last consumed token, normally the Newline, and bounds the tree's token
            // span together with Start.
            retval.Stop = input.LT(-1);

            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }
        catch (RecognitionException e) 
    	{
            // On a syntax error, the same report, recover and error-node sequence as in
            // declarationExtFct runs, so callers always get a tree object back.
            ReportError(e);
            Recover(input,e);
            retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);

        }
        finally 
    	{
        }
        DebugLocation(3378, 1);
        } finally { DebugExitRule(GrammarFileName, "declarationExtP"); }
        return retval;

    }
    // $ANTLR end "declarationExtP"

    // $ANTLR start "declarationExtFctP"
    // KRL.g:3380:1: declarationExtFctP : ExtfctP dataTypeOrArray ( path )? Id BracketLeft ( extFctpParameter )? ( Comma extFctpParameter )* BracketRight Newline -> ^( ExtfctP dataTypeOrArray ( path )? Id ( extFctpParameter )* Newline ) ;
    [GrammarRule("declarationExtFctP")]
    private AstParserRuleReturnScope<object, IToken> declarationExtFctP()
    {   
        // Like declarationExtFct, but the type after the keyword is parsed by dataTypeOrArray and
        // parameters by extFctpParameter. The resulting tree has the same shape, rooted at
        // ExtfctP.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken ExtfctP52 = null;
        IToken Id54 = null;
        IToken BracketLeft55 = null;
        IToken Comma56 = null;
        IToken BracketRight57 = null;
        IToken Newline58 = null;
        AstParserRuleReturnScope<object, IToken> firstExtFctpParameter = null;

        AstParserRuleReturnScope<object, IToken> dataTypeOrArray53 = null;
        AstParserRuleReturnScope<object, IToken> path15 = null;

        AstParserRuleReturnScope<object, IToken> extFctpParameter59 = null;

        RewriteRuleTokenStream stream_Comma = new RewriteRuleTokenStream(adaptor,"token Comma");
        RewriteRuleTokenStream stream_BracketLeft = new RewriteRuleTokenStream(adaptor,"token BracketLeft");
        RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");
        RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor,"token Newline");
        RewriteRuleTokenStream stream_ExtfctP = new RewriteRuleTokenStream(adaptor,"token ExtfctP");
        RewriteRuleTokenStream stream_BracketRight = new RewriteRuleTokenStream(adaptor,"token BracketRight");
        RewriteRuleSubtreeStream stream_extFctpParameter = new RewriteRuleSubtreeStream(adaptor,"rule extFctpParameter");
        RewriteRuleSubtreeStream stream_path = new RewriteRuleSubtreeStream(adaptor,"rule path");
        RewriteRuleSubtreeStream stream_dataTypeOrArray = new RewriteRuleSubtreeStream(adaptor,"rule dataTypeOrArray");
        try { DebugEnterRule(GrammarFileName, "declarationExtFctP");
        try 
    	{
            // KRL.g:3381:1: ( ExtfctP dataTypeOrArray ( path )? Id BracketLeft ( extFctpParameter )? ( Comma extFctpParameter )* BracketRight Newline -> ^( ExtfctP dataTypeOrArray ( path )? Id ( extFctpParameter )* Newline ) )
            // KRL.g:3382:3: ExtfctP dataTypeOrArray ( path )? Id BracketLeft ( extFctpParameter )? ( Comma extFctpParameter )* BracketRight Newline
            {
            	DebugLocation(3382, 3);
            	// The ExtfctP keyword must come first; Match throws here if the rule was entered
            	// on any other token.
            	ExtfctP52=(IToken)Match(input,ExtfctP,Follow._ExtfctP_in_declarationExtFctP5094);  
            	stream_ExtfctP.Add(ExtfctP52);

            	DebugLocation(3382, 11);
            	// The type subrule is mandatory and runs between PushFollow and PopFollow, so an
            	// error inside it recovers against what this rule expects next.
            	PushFollow(Follow._dataTypeOrArray_in_declarationExtFctP5096);
            	dataTypeOrArray53 = dataTypeOrArray();
            	PopFollow();

            	stream_dataTypeOrArray.Add(dataTypeOrArray53.Tree);
            	DebugLocation(3382, 27);
            	// KRL.g:3382:27: ( path )?
            	int alt48 = 2;
            	try { DebugEnterSubRule(48);
            	try { DebugEnterDecision(48, false);
            	// The path decision comes after the type: Div selects path(), and any other token
            	// leaves stream_path empty.
            	int LA48_1 = input.LA(1);

            	if ((LA48_1 == Div))
            	{
            	    alt48 = 1;
            	}
            	} finally { DebugExitDecision(48); }
            	switch (alt48) 
            	{
            	case 1:
            	    DebugEnterAlt(1);
            	    // KRL.g:0:0: path
            	    {
            	    	DebugLocation(3382, 27);
            	    	PushFollow(Follow._path_in_declarationExtFctP5098);
            	    	path15 = path();
            	    	PopFollow();

            	    	stream_path.Add(path15.Tree);

            	    }
            	    break;

            	}
            	} finally { DebugExitSubRule(48); }

            	DebugLocation(3382, 34);
            	// The Id and opening bracket are both required. Only the Id is carried into the
            	// tree.
            	Id54=(IToken)Match(input,Id,Follow._Id_in_declarationExtFctP5101);  
            	stream_Id.Add(Id54);

            	DebugLocation(3382, 45);
            	BracketLeft55=(IToken)Match(input,BracketLeft,Follow._BracketLeft_in_declarationExtFctP5103);  
            	stream_BracketLeft.Add(BracketLeft55);

            	// KRL.g:3382:60: ( extFctpParameter )?
            	int alt49 = 2;
            	try { DebugEnterSubRule(49);
            	try { DebugEnterDecision(49, false);
            	int LA49_1 = input.LA(1);

            	// The first parameter is parsed only on one of these start tokens. An empty list
            	// goes straight on to the Comma loop and then to BracketRight.
            	if ((LA49_1 == 37 || LA49_1 == 62 || LA49_1 == Id || LA49_1 == 172 || LA49_1 == 174 || LA49_1 == Real))
            	{
            	    alt49 = 1;
            	}
            	} finally { DebugExitDecision(49); }
            	switch (alt49) 
            	{
            	case 1:
            	    DebugEnterAlt(1);
            	    // KRL.g:0:0: extFctpParameter
            	    {
            	    	DebugLocation(3382, 63);
            	    	PushFollow(Follow._extFctpParameter_in_declarationExtFctP5105);
            	    	firstExtFctpParameter = extFctpParameter();
            	    	PopFollow();

            	    	stream_extFctpParameter.Add(firstExtFctpParameter.Tree);

            	    }
            	    break;

            	}
            	} finally { DebugExitSubRule(49); }

            	DebugLocation(3382, 87);
            	// KRL.g:3382:86: ( Comma extFctpParameter )*
            	try { DebugEnterSubRule(50);
            	// The loop keeps parsing ", extFctpParameter" while the next token is Comma.
            	// Example: "(x, y)" adds x before the loop and y in one pass, and the loop stops
            	// at BracketRight.
            	while (true)
            	{
            	    int alt50 = 2;
            	    try { DebugEnterDecision(50, false);
            	    int LA50_1 = input.LA(1);

            	    if ((LA50_1 == Comma))
            	    {
            	        alt50 = 1;
            	    }
            	    } finally { DebugExitDecision(50); }

            	    if (alt50 != 1)
            	        break;

            	    DebugEnterAlt(1);
            	    // KRL.g:3382:87: Comma extFctpParameter
            	    {
            	    	DebugLocation(3382, 87);
            	    	Comma56=(IToken)Match(input,Comma,Follow._Comma_in_declarationExtFctP5109);  
            	    	stream_Comma.Add(Comma56);

            	    	DebugLocation(3382, 93);
            	    	PushFollow(Follow._extFctpParameter_in_declarationExtFctP5111);
            	    	extFctpParameter59 = extFctpParameter();
            	    	PopFollow();

            	    	stream_extFctpParameter.Add(extFctpParameter59.Tree);

            	    }
            	}
            	} finally { DebugExitSubRule(50); }

            	DebugLocation(3382, 116);
            	// BracketRight and Newline close the declaration; only the Newline is kept for the
            	// tree.
            	BracketRight57=(IToken)Match(input,BracketRight,Follow._BracketRight_in_declarationExtFctP5115);  
            	stream_BracketRight.Add(BracketRight57);

            	DebugLocation(3382, 128);
            	Newline58=(IToken)Match(input,Newline,Follow._Newline_in_declarationExtFctP5117);  
            	stream_Newline.Add(Newline58);



            	{
            	// AST REWRITE
            	// elements:          dataTypeOrArray, Newline, path, ExtfctP, extFctpParameter, Id
            	// rule labels:       retval
            	retval.Tree = root_0;

            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	root_0 = (object)adaptor.Nil();
            	// 3383:3: -> ^( ExtfctP dataTypeOrArray ( path )? Id ( extFctpParameter )* Newline )
            	{
            	    DebugLocation(3383, 6);
            	    // KRL.g:3383:6: ^( ExtfctP dataTypeOrArray ( path )? Id ( extFctpParameter )* Newline )
            	    {
            	    object root_1 = (object)adaptor.Nil();
            	    DebugLocation(3383, 8);
            	    // The ExtfctP token becomes the root node, and everything below is added as
            	    // its children.
            	    root_1 = (object)adaptor.BecomeRoot(stream_ExtfctP.NextNode(), root_1);

            	    DebugLocation(3383, 16);
            	    // The type subtree is always the first child, followed by the optional path,
            	    // the Id, each parameter and the Newline. Example: no path and one parameter
            	    // gives [dataTypeOrArray, Id, param, Newline].
            	    adaptor.AddChild(root_1, stream_dataTypeOrArray.NextTree());
            	    DebugLocation(3383, 34);
            	    // KRL.g:3383:34: ( path )?
            	    if ( stream_path.HasNext )
            	    {
            	        DebugLocation(3383, 34);
            	        adaptor.AddChild(root_1, stream_path.NextTree());

            	    }
            	    // The path stream is rewound after its optional read, as in the other two
            	    // rules.
            	    stream_path.Reset();
            	    DebugLocation(3383, 40);
            	    adaptor.AddChild(root_1, stream_Id.NextNode());
            	    DebugLocation(3383, 43);
            	    // KRL.g:3383:43: ( extFctpParameter )*
            	    while ( stream_extFctpParameter.HasNext )
            	    {
            	        DebugLocation(3383, 43);
            	        // Parameters are added in parse order; with none parsed, the loop body
            	        // never runs and the Id is followed directly by the Newline.
            	        adaptor.AddChild(root_1, stream_extFctpParameter.NextTree());

            	    }
            	    stream_extFctpParameter.Reset();
            	    DebugLocation(3383, 60);
            	    adaptor.AddChild(root_1, stream_Newline.NextNode());

            	    // Attaching root_1 under the nil root_0 gives a single-child nil root, which
            	    // RulePostProcessing reduces to the ExtfctP node.
            	    adaptor.AddChild(root_0, root_1);
            	    }

            	}

            	retval.Tree = root_0;
            	}
            }

            // Stop is taken from the last consumed token before the tree's token boundaries are
            // set.
            retval.Stop = input.LT(-1);

            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }
        catch (RecognitionException e) 
    	{
            // Errors are reported, the input is resynchronized using the follow stack, and an
            // error node spanning the consumed tokens is returned in place of the declaration
            // tree.
            ReportError(e);
            Recover(input,e);
            retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);

        }
        finally 
    	{
        }
        DebugLocation(3384, 1);
        } finally { DebugExitRule(GrammarFileName, "declarationExtFctP"); }
        return retval;

    }
    // $ANTLR end "declarationExtFctP"

}
}
