/*
 * Parses three kinds of external declaration from the token stream into syntax trees: a function
 * with a return type (extFctDeclaration), a procedure with no type (extPDeclaration), and a
 * function whose return type may be an array (extFctPDeclaration). Each method reads the same
 * outline in order: the keyword token, the type where there is one, an optional path that is
 * entered only when the next token is Div, the Id, a bracketed parameter list split by commas, and
 * a newline. Matched tokens and sub-rule results go into rewrite streams. The tree is then built
 * with the keyword as its root, and the brackets and commas are left out. Every call to a sub-rule
 * is wrapped in a PushFollow/PopFollow pair, which keeps the shared follow stack used by error
 * recovery at the right depth. On a RecognitionException a method reports the error,
 * resynchronises the input and returns an error node in place of a tree.
 */
using Antlr.Runtime;
using IList 		= System.Collections.IList;
using ArrayList 	= System.Collections.ArrayList;

using IDictionary	= System.Collections.IDictionary;
using Hashtable 	= System.Collections.Hashtable;

using Antlr.Runtime.Tree;

#pragma warning disable 168, 219
#pragma warning disable 162
#pragma warning disable CS3021
namespace  BelneVel.Krl2.SyntaxTree 
{

	public partial class KrlTreeParser : Parser
	{
	    #region Rules
	    /// <summary>
	    /// Partial hooks that each rule below calls with its name and rule index on entry and exit.
	    /// If no other part of KrlTreeParser implements them, C# removes these calls entirely.
	    /// </summary>
	    partial void EnterRule(string ruleName, int ruleIndex);
	    partial void LeaveRule(string ruleName, int ruleIndex);

	    #region extFctDeclaration
	    // KrlTree.g:495:1: extFctDeclaration : Extfct dataType ( path )? Id BracketLeft (p= paramElemExt )? ( Comma p= paramElemExt )* BracketRight newline -> ^( Extfct dataType ( path )? Id ( paramElemExt )* newline ) ;
	    [GrammarRule("extFctDeclaration")]
	    public AstParserRuleReturnScope<object, IToken> extFctDeclaration()
	    {
	        // The same name and index 74 go to TraceOut and LeaveRule in the finally block, so
	        // entry and exit hooks stay paired even when the rule fails part-way.
	        EnterRule("extFctDeclaration", 74);
	        TraceIn("extFctDeclaration", 74);
	        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
	        // LT(1) is the first token not yet consumed, which is this declaration's keyword. It
	        // becomes the left bound of the tree's token range and of any error node built in the
	        // catch block.
	        retval.Start = input.LT(1);
	        // Stays null until the rewrite step replaces it with a nil list node that holds the
	        // finished subtree.
	        object root_0 = null;

	        IToken Extfct49 = null;
	        IToken Id50 = null;
	        IToken BracketLeft51 = null;
	        IToken Comma52 = null;
	        IToken BracketRight53 = null;
	        // One variable serves every parameter. Each result is added to stream_paramElemExt
	        // right after its call, so overwriting p on the next parameter loses nothing.
	        AstParserRuleReturnScope<object, IToken> p = default(AstParserRuleReturnScope<object, IToken>);
	        AstParserRuleReturnScope<object, IToken> dataType48 = default(AstParserRuleReturnScope<object, IToken>);
	        AstParserRuleReturnScope<object, IToken> path47 = default(AstParserRuleReturnScope<object, IToken>);
	        AstParserRuleReturnScope<object, IToken> newline54 = default(AstParserRuleReturnScope<object, IToken>);

	        object Extfct49_tree=null;
	        object Id50_tree=null;
	        object BracketLeft51_tree=null;
	        object Comma52_tree=null;
	        object BracketRight53_tree=null;
	        // Each rewrite stream gathers the tokens or subtrees of one grammar element in the
	        // order they were matched, and the rewrite below draws from them to assemble the tree.
	        // The Comma and bracket streams are filled but never read by the rewrite, so those
	        // tokens are absent from the result.
	        RewriteRuleTokenStream stream_Comma = new RewriteRuleTokenStream(adaptor,"token Comma");
	        RewriteRuleTokenStream stream_BracketLeft = new RewriteRuleTokenStream(adaptor,"token BracketLeft");
	        RewriteRuleTokenStream stream_Extfct = new RewriteRuleTokenStream(adaptor,"token Extfct");
	        RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");
	        RewriteRuleTokenStream stream_BracketRight = new RewriteRuleTokenStream(adaptor,"token BracketRight");
	        RewriteRuleSubtreeStream stream_path = new RewriteRuleSubtreeStream(adaptor,"rule path");
	        RewriteRuleSubtreeStream stream_newline = new RewriteRuleSubtreeStream(adaptor,"rule newline");
	        RewriteRuleSubtreeStream stream_dataType = new RewriteRuleSubtreeStream(adaptor,"rule dataType");
	        RewriteRuleSubtreeStream stream_paramElemExt = new RewriteRuleSubtreeStream(adaptor,"rule paramElemExt");
	        try { DebugEnterRule(GrammarFileName, "extFctDeclaration");
	        	DebugLocation(495, 1);
	        	try 
	    		{
	            // KrlTree.g:496:2: ( Extfct dataType ( path )? Id BracketLeft (p= paramElemExt )? ( Comma p= paramElemExt )* BracketRight newline -> ^( Extfct dataType ( path )? Id ( paramElemExt )* newline ) )
	            DebugEnterAlt(1);
	            // KrlTree.g:497:3: Extfct dataType ( path )? Id BracketLeft (p= paramElemExt )? ( Comma p= paramElemExt )* BracketRight newline
	            {
	            	DebugLocation(497, 3);
	            	// Match checks that the next token has type Extfct, consumes it and returns
	            	// it. A mismatch that cannot be recovered inline ends up in the catch block
	            	// below.
	            	Extfct49=(IToken)Match(input,Extfct,Follow._Extfct_in_extFctDeclaration6140);  
	            	stream_Extfct.Add(Extfct49);

	            	DebugLocation(498, 3);
	            	// The pushed follow set tells recovery inside dataType which tokens may
	            	// legally come after it. PopFollow right after the call keeps the follow stack
	            	// depth equal to the rule nesting.
	            	PushFollow(Follow._dataType_in_extFctDeclaration6142);
	            	dataType48 = dataType();
	            	PopFollow();

	            	// Added unconditionally, so by the rewrite this stream holds exactly one
	            	// subtree for its single NextTree call.
	            	stream_dataType.Add(dataType48.Tree);
	            	DebugLocation(499, 3);
	            	// Starts at 2, the skip choice. One token of lookahead switches to 1 only when
	            	// the next token is Div; in every other case the parser goes straight on to
	            	// the Id.
	            	int alt16 = 2;
	            	try { DebugEnterSubRule(16);
	            	try { DebugEnterDecision(16, false);
	            	int LA16_0 = input.LA(1);

	            	if ( (LA16_0 == Div) )
	            	{
	            	    alt16 = 1;
	            	}
	            	} finally { DebugExitDecision(16); }
	            	switch (alt16) 
	            	{
	            	    case 1:
	            	        DebugEnterAlt(1);
	            	        // KrlTree.g:499:4: path
	            	        {
	            	        	DebugLocation(499, 4);
	            	        	PushFollow(Follow._path_in_extFctDeclaration6144);
	            	        	path47 = path();
	            	        	PopFollow();

	            	        	// After this decision stream_path holds zero or one subtree. The
	            	        	// rewrite tests HasNext to decide whether to add it.
	            	        	stream_path.Add(path47.Tree);

	            	        }
	            	        break;

	            	}
	            	} finally { DebugExitSubRule(16); }

	            	DebugLocation(500, 3);
	            	// The declared name is required; anything else here fails the rule.
	            	Id50=(IToken)Match(input,Id,Follow._Id_in_extFctDeclaration6147);  
	            	stream_Id.Add(Id50);

	            	DebugLocation(501, 3);
	            	// The opening bracket is matched so that the input is in place, but the
	            	// rewrite does not keep it.
	            	BracketLeft51=(IToken)Match(input,BracketLeft,Follow._BracketLeft_in_extFctDeclaration6149);  
	            	stream_BracketLeft.Add(BracketLeft51);

	            	DebugLocation(502, 3);
	            	// Decides whether a first parameter is present. The next token type must be
	            	// 46, 70, Id, any type numbered from Int through InternalStrucs, or Real. Any
	            	// other token, such as BracketRight for an empty list, skips the first
	            	// parameter.
	            	int alt17 = 2;
	            	try { DebugEnterSubRule(17);
	            	try { DebugEnterDecision(17, false);
	            	int LA17_0 = input.LA(1);

	            	if ( (LA17_0 == 46 || LA17_0 == 70 || LA17_0 == Id || (LA17_0 >= Int && LA17_0 <= InternalStrucs) || LA17_0 == Real) )
	            	{
	            	    alt17 = 1;
	            	}
	            	} finally { DebugExitDecision(17); }
	            	switch (alt17) 
	            	{
	            	    case 1:
	            	        DebugEnterAlt(1);
	            	        // KrlTree.g:502:5: p= paramElemExt
	            	        {
	            	        	DebugLocation(502, 6);
	            	        	PushFollow(Follow._paramElemExt_in_extFctDeclaration6151);
	            	        	p = paramElemExt();
	            	        	PopFollow();

	            	        	stream_paramElemExt.Add(p.Tree);

	            	        }
	            	        break;

	            	}
	            	} finally { DebugExitSubRule(17); }

	            	DebugLocation(503, 3);
	            	// KrlTree.g:503:3: ( Comma p= paramElemExt )*
	            	try { DebugEnterSubRule(18);
	            	// Each pass looks at one token. A Comma means another parameter follows; any
	            	// other token leaves the loop through goto loop18. Example: for a, b, c the
	            	// first parameter comes from decision 17, the loop runs twice, the third pass
	            	// sees BracketRight and exits, and the stream holds three subtrees.
	            	while (true)
	            	{
	            	    int alt18 = 2;
	            	    try { DebugEnterDecision(18, false);
	            	    int LA18_0 = input.LA(1);

	            	    if ( (LA18_0 == Comma) )
	            	    {
	            	        alt18 = 1;
	            	    }


	            	    } finally { DebugExitDecision(18); }
	            	    switch ( alt18 ) 
	            		{
	            			case 1:
	            			    DebugEnterAlt(1);
	            			    // KrlTree.g:503:4: Comma p= paramElemExt
	            			    {
	            			    	DebugLocation(503, 4);
	            			    	// The comma is consumed here so the next paramElemExt starts
	            			    	// on its first token.
	            			    	Comma52=(IToken)Match(input,Comma,Follow._Comma_in_extFctDeclaration6155);  
	            			    	stream_Comma.Add(Comma52);

	            			    	DebugLocation(503, 12);
	            			    	// KrlTree.g:0:0
	            			    	PushFollow(Follow._paramElemExt_in_extFctDeclaration6157);
	            			    	p = paramElemExt();
	            			    	PopFollow();

	            			    	// Appending keeps source order, which the rewrite loop
	            			    	// reproduces as child order.
	            			    	stream_paramElemExt.Add(p.Tree);

	            			    }
	            			    break;

	            			default:
	            			    goto loop18;
	            	    }
	            	}

	            	loop18:
	            		;

	            	} finally { DebugExitSubRule(18); }

	            	DebugLocation(505, 3);
	            	// After the last parameter the list must close here. A token that is neither
	            	// Comma nor BracketRight fails this match.
	            	BracketRight53=(IToken)Match(input,BracketRight,Follow._BracketRight_in_extFctDeclaration6161);  
	            	stream_BracketRight.Add(BracketRight53);

	            	DebugLocation(506, 3);
	            	// The newline sub-rule ends the declaration, and its subtree is kept as the
	            	// last child of the result.
	            	PushFollow(Follow._newline_in_extFctDeclaration6163);
	            	newline54 = newline();
	            	PopFollow();

	            	stream_newline.Add(newline54.Tree);


	            	// AST REWRITE
	            	// elements:          path, paramElemExt, Id, dataType, Extfct, newline
	            	// token labels:      
	            	// rule labels:       retval
	            	// token list labels: 
	            	// rule list labels:  
	            	// wildcard labels: 
	            	retval.Tree = root_0;
	            	var stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

	            	// A nil list node whose only child will be root_1, which lets post-processing
	            	// reduce it to that subtree.
	            	root_0 = (object)adaptor.Nil();
	            	// 509:3: -> ^( Extfct dataType ( path )? Id ( paramElemExt )* newline )
	            	{
	            	    DebugLocation(509, 6);
	            	    // KrlTree.g:509:6: ^( Extfct dataType ( path )? Id ( paramElemExt )* newline )
	            	    {
	            	    object root_1 = (object)adaptor.Nil();
	            	    DebugLocation(510, 5);
	            	    // BecomeRoot makes a new node from the single Extfct token the root of
	            	    // root_1. Children added after this hang under it in the order written
	            	    // below.
	            	    root_1 = (object)adaptor.BecomeRoot(stream_Extfct.NextNode(), root_1);

	            	    DebugLocation(510, 14);
	            	    // The return type is always child 0.
	            	    adaptor.AddChild(root_1, stream_dataType.NextTree());
	            	    DebugLocation(511, 5);
	            	    // KrlTree.g:511:5: ( path )?
	            	    if (stream_path.HasNext)
	            	    {
	            	        // Added only when decision 16 parsed a path, which shifts the children
	            	        // that follow by one. Without a path the Id is child 1; with a path it
	            	        // is child 2.
	            	        DebugLocation(512, 7);
	            	        adaptor.AddChild(root_1, stream_path.NextTree());

	            	    }
	            	    // Rewinds the stream's read position once the optional element has been
	            	    // handled.
	            	    stream_path.Reset();
	            	    DebugLocation(514, 5);
	            	    // NextNode makes a fresh node from the matched Id token, holding the
	            	    // declared name.
	            	    adaptor.AddChild(root_1, stream_Id.NextNode());
	            	    DebugLocation(515, 5);
	            	    // KrlTree.g:515:5: ( paramElemExt )*
	            	    while ( stream_paramElemExt.HasNext )
	            	    {
	            	        DebugLocation(516, 7);
	            	        // Adds the parameter subtrees in source order. With no parameters the
	            	        // loop body never runs and no child is added.
	            	        adaptor.AddChild(root_1, stream_paramElemExt.NextTree());

	            	    }
	            	    // Rewinds the parameter stream after the loop has drained it.
	            	    stream_paramElemExt.Reset();
	            	    DebugLocation(518, 5);
	            	    // Worked case: two parameters and no path give an Extfct root with five
	            	    // children: dataType, Id, parameter, parameter, newline.
	            	    adaptor.AddChild(root_1, stream_newline.NextTree());

	            	    adaptor.AddChild(root_0, root_1);
	            	    }

	            	}

	            	// Holds the nil list whose only child is the Extfct subtree, until
	            	// post-processing below.
	            	retval.Tree = root_0;
	            }

	            // LT(-1) is the last token consumed, the end of the newline, and it sets the right
	            // bound of the token range.
	            retval.Stop = input.LT(-1);

	            	// With the standard CommonTreeAdaptor, a nil root with one child collapses to
	            	// that child, so the caller receives the Extfct-rooted subtree itself.
	            	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
	            	// Records the first and last token of the declaration on the tree, linking
	            	// each node back to its span of source tokens.
	            	adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
	        }
	    	
	        catch (RecognitionException e)
	    	{
	            // The error is reported first, while the input still sits at the token that caused
	            // it.
	            ReportError(e);
	            // Recover skips tokens until one fits the follow sets on the follow stack, so the
	            // calling rule can go on parsing after this declaration.
	            Recover(input, e);
	            // The error node covers the span from the declaration's first token to the last
	            // token consumed before or during recovery. retval.Stop stays unset on this path.
	            retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);
	    	}
	        finally
	    	{

	            // Runs on success and failure alike, closing the trace and rule hooks opened at
	            // entry.
	            TraceOut("extFctDeclaration", 74);
	        	LeaveRule("extFctDeclaration", 74);
	            // Calls the per-rule exit hook declared just below this method.
	            Leave_extFctDeclaration();
	        }
	        DebugLocation(519, 2);
	        } finally { DebugExitRule(GrammarFileName, "extFctDeclaration"); }
	        return retval;
	    }
	    /// <summary>
	    /// Per-rule partial hooks. Leave_extFctDeclaration is called from the finally block above,
	    /// and without an implementation its call is removed.
	    /// </summary>
	    partial void Enter_extFctDeclaration();
	    partial void Leave_extFctDeclaration();
	    #endregion

	    #region extPDeclaration
	    // KrlTree.g:521:1: extPDeclaration : ExtP ( path )? Id BracketLeft (p= extFctpParameter )? ( Comma p= extFctpParameter )* BracketRight newline -> ^( ExtP ( path )? Id ( extFctpParameter )* newline ) ;
	    [GrammarRule("extPDeclaration")]
	    public AstParserRuleReturnScope<object, IToken> extPDeclaration()
	    {
	        // Rule index 75 is passed again to TraceOut and LeaveRule on exit.
	        EnterRule("extPDeclaration", 75);
	        TraceIn("extPDeclaration", 75);
	        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
	        // The first unconsumed token, the ExtP keyword, marks the start of the declaration's
	        // token range.
	        retval.Start = input.LT(1);
	        object root_0 = null;

	        IToken ExtP55 = null;
	        IToken Id56 = null;
	        IToken BracketLeft57 = null;
	        IToken Comma58 = null;
	        IToken BracketRight59 = null;
	        // Shared by the first parameter and every parameter after a comma. Each result is
	        // stored in stream_extFctpParameter before p is overwritten.
	        AstParserRuleReturnScope<object, IToken> p = default(AstParserRuleReturnScope<object, IToken>);
	        AstParserRuleReturnScope<object, IToken> path60 = default(AstParserRuleReturnScope<object, IToken>);
	        AstParserRuleReturnScope<object, IToken> newline61 = default(AstParserRuleReturnScope<object, IToken>);

	        object ExtP55_tree=null;
	        object Id56_tree=null;
	        object BracketLeft57_tree=null;
	        object Comma58_tree=null;
	        object BracketRight59_tree=null;
	        // Streams for the pieces of the rewrite. There is no type stream, because this
	        // declaration has no return type.
	        RewriteRuleTokenStream stream_Comma = new RewriteRuleTokenStream(adaptor,"token Comma");
	        RewriteRuleTokenStream stream_BracketLeft = new RewriteRuleTokenStream(adaptor,"token BracketLeft");
	        RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");
	        RewriteRuleTokenStream stream_BracketRight = new RewriteRuleTokenStream(adaptor,"token BracketRight");
	        RewriteRuleTokenStream stream_ExtP = new RewriteRuleTokenStream(adaptor,"token ExtP");
	        RewriteRuleSubtreeStream stream_extFctpParameter = new RewriteRuleSubtreeStream(adaptor,"rule extFctpParameter");
	        RewriteRuleSubtreeStream stream_path = new RewriteRuleSubtreeStream(adaptor,"rule path");
	        RewriteRuleSubtreeStream stream_newline = new RewriteRuleSubtreeStream(adaptor,"rule newline");
	        try { DebugEnterRule(GrammarFileName, "extPDeclaration");
	        	DebugLocation(521, 1);
	        	try 
	    		{
	            // KrlTree.g:522:2: ( ExtP ( path )? Id BracketLeft (p= extFctpParameter )? ( Comma p= extFctpParameter )* BracketRight newline -> ^( ExtP ( path )? Id ( extFctpParameter )* newline ) )
	            DebugEnterAlt(1);
	            // KrlTree.g:523:3: ExtP ( path )? Id BracketLeft (p= extFctpParameter )? ( Comma p= extFctpParameter )* BracketRight newline
	            {
	            	DebugLocation(523, 3);
	            	// The ExtP keyword is consumed and becomes the root of the result tree.
	            	ExtP55=(IToken)Match(input,ExtP,Follow._ExtP_in_extPDeclaration6209);  
	            	stream_ExtP.Add(ExtP55);

	            	DebugLocation(524, 3);
	            	// Unlike the function rules, the optional path comes right after the keyword.
	            	// It is entered only when the next token is Div, and otherwise the parser
	            	// moves on to the Id.
	            	int alt19 = 2;
	            	try { DebugEnterSubRule(19);
	            	try { DebugEnterDecision(19, false);
	            	int LA19_0 = input.LA(1);

	            	if ( (LA19_0 == Div) )
	            	{
	            	    alt19 = 1;
	            	}
	            	} finally { DebugExitDecision(19); }
	            	switch (alt19) 
	            	{
	            	    case 1:
	            	        DebugEnterAlt(1);
	            	        // KrlTree.g:524:4: path
	            	        {
	            	        	DebugLocation(524, 4);
	            	        	PushFollow(Follow._path_in_extPDeclaration6211);
	            	        	path60 = path();
	            	        	PopFollow();

	            	        	// Zero or one path subtree ends up in the stream, and the rewrite
	            	        	// checks HasNext for it.
	            	        	stream_path.Add(path60.Tree);

	            	        }
	            	        break;

	            	}
	            	} finally { DebugExitSubRule(19); }

	            	DebugLocation(525, 3);
	            	// The procedure name, which is required.
	            	Id56=(IToken)Match(input,Id,Follow._Id_in_extPDeclaration6214);  
	            	stream_Id.Add(Id56);

	            	DebugLocation(526, 3);
	            	BracketLeft57=(IToken)Match(input,BracketLeft,Follow._BracketLeft_in_extPDeclaration6216);  
	            	stream_BracketLeft.Add(BracketLeft57);

	            	DebugLocation(527, 3);
	            	// Uses the same first-token set as the function rule: 46, 70, Id, Int through
	            	// InternalStrucs, or Real. Any other token, such as BracketRight, means an
	            	// empty parameter list.
	            	int alt20 = 2;
	            	try { DebugEnterSubRule(20);
	            	try { DebugEnterDecision(20, false);
	            	int LA20_0 = input.LA(1);

	            	if ( (LA20_0 == 46 || LA20_0 == 70 || LA20_0 == Id || (LA20_0 >= Int && LA20_0 <= InternalStrucs) || LA20_0 == Real) )
	            	{
	            	    alt20 = 1;
	            	}
	            	} finally { DebugExitDecision(20); }
	            	switch (alt20) 
	            	{
	            	    case 1:
	            	        DebugEnterAlt(1);
	            	        // KrlTree.g:527:5: p= extFctpParameter
	            	        {
	            	        	DebugLocation(527, 6);
	            	        	PushFollow(Follow._extFctpParameter_in_extPDeclaration6218);
	            	        	p = extFctpParameter();
	            	        	PopFollow();

	            	        	stream_extFctpParameter.Add(p.Tree);

	            	        }
	            	        break;

	            	}
	            	} finally { DebugExitSubRule(20); }

	            	DebugLocation(528, 3);
	            	// KrlTree.g:528:3: ( Comma p= extFctpParameter )*
	            	try { DebugEnterSubRule(21);
	            	// Runs once for each Comma that follows a parameter and stops at the first
	            	// other token. For a, b the stream ends with two subtrees.
	            	while (true)
	            	{
	            	    int alt21 = 2;
	            	    try { DebugEnterDecision(21, false);
	            	    int LA21_0 = input.LA(1);

	            	    if ( (LA21_0 == Comma) )
	            	    {
	            	        alt21 = 1;
	            	    }


	            	    } finally { DebugExitDecision(21); }
	            	    switch ( alt21 ) 
	            		{
	            			case 1:
	            			    DebugEnterAlt(1);
	            			    // KrlTree.g:528:4: Comma p= extFctpParameter
	            			    {
	            			    	DebugLocation(528, 4);
	            			    	Comma58=(IToken)Match(input,Comma,Follow._Comma_in_extPDeclaration6222);  
	            			    	stream_Comma.Add(Comma58);

	            			    	DebugLocation(528, 12);
	            			    	// KrlTree.g:0:0
	            			    	PushFollow(Follow._extFctpParameter_in_extPDeclaration6224);
	            			    	// Each parameter after a comma is parsed by extFctpParameter,
	            			    	// the same rule used for the first one.
	            			    	p = extFctpParameter();
	            			    	PopFollow();

	            			    	stream_extFctpParameter.Add(p.Tree);

	            			    }
	            			    break;

	            			default:
	            			    goto loop21;
	            	    }
	            	}

	            	loop21:
	            		;

	            	} finally { DebugExitSubRule(21); }

	            	DebugLocation(530, 3);
	            	// Closes the parameter list. A token other than Comma or BracketRight after a
	            	// parameter fails here.
	            	BracketRight59=(IToken)Match(input,BracketRight,Follow._BracketRight_in_extPDeclaration6228);  
	            	stream_BracketRight.Add(BracketRight59);

	            	DebugLocation(531, 3);
	            	PushFollow(Follow._newline_in_extPDeclaration6231);
	            	// The newline ends the declaration and becomes the last child.
	            	newline61 = newline();
	            	PopFollow();

	            	stream_newline.Add(newline61.Tree);


	            	// AST REWRITE
	            	// elements:          newline, ExtP, path, extFctpParameter, Id
	            	// token labels:      
	            	// rule labels:       retval
	            	// token list labels: 
	            	// rule list labels:  
	            	// wildcard labels: 
	            	retval.Tree = root_0;
	            	var stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

	            	// A nil list that will hold the single ExtP subtree.
	            	root_0 = (object)adaptor.Nil();
	            	// 533:3: -> ^( ExtP ( path )? Id ( extFctpParameter )* newline )
	            	{
	            	    DebugLocation(533, 6);
	            	    // KrlTree.g:533:6: ^( ExtP ( path )? Id ( extFctpParameter )* newline )
	            	    {
	            	    object root_1 = (object)adaptor.Nil();
	            	    DebugLocation(534, 5);
	            	    // The ExtP token node becomes the root. With no type child, the children
	            	    // start with the path or the Id.
	            	    root_1 = (object)adaptor.BecomeRoot(stream_ExtP.NextNode(), root_1);

	            	    DebugLocation(535, 5);
	            	    // KrlTree.g:535:5: ( path )?
	            	    if (stream_path.HasNext)
	            	    {
	            	        // Added only when a path was parsed. Without a path the Id is child 0;
	            	        // with one it is child 1.
	            	        DebugLocation(536, 7);
	            	        adaptor.AddChild(root_1, stream_path.NextTree());

	            	    }
	            	    stream_path.Reset();
	            	    DebugLocation(538, 5);
	            	    // The name node comes before the parameters.
	            	    adaptor.AddChild(root_1, stream_Id.NextNode());
	            	    DebugLocation(539, 5);
	            	    // KrlTree.g:539:5: ( extFctpParameter )*
	            	    while ( stream_extFctpParameter.HasNext )
	            	    {
	            	        DebugLocation(540, 7);
	            	        // Parameters are added in source order, and none are added for an
	            	        // empty list.
	            	        adaptor.AddChild(root_1, stream_extFctpParameter.NextTree());

	            	    }
	            	    stream_extFctpParameter.Reset();
	            	    DebugLocation(542, 5);
	            	    // Worked case: one parameter and no path give an ExtP root with three
	            	    // children: Id, parameter, newline.
	            	    adaptor.AddChild(root_1, stream_newline.NextTree());

	            	    adaptor.AddChild(root_0, root_1);
	            	    }

	            	}

	            	retval.Tree = root_0;
	            }

	            // Marks the last consumed token as the right bound of the declaration's range.
	            retval.Stop = input.LT(-1);

	            	// With the standard CommonTreeAdaptor, the single-child nil list collapses to
	            	// the ExtP subtree.
	            	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
	            	adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
	        }
	    	
	        catch (RecognitionException e)
	    	{
	            // As in the function rule, the error is reported, the input resynchronised against
	            // the follow stack, and an error node returned.
	            ReportError(e);
	            Recover(input, e);
	            // Spans from the ExtP token to the last token consumed.
	            retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);
	    	}
	        finally
	    	{

	            // Exit hooks that run whether or not parsing succeeded.
	            TraceOut("extPDeclaration", 75);
	        	LeaveRule("extPDeclaration", 75);
	            Leave_extPDeclaration();
	        }
	        DebugLocation(543, 2);
	        } finally { DebugExitRule(GrammarFileName, "extPDeclaration"); }
	        return retval;
	    }
	    /// <summary>
	    /// Partial hooks for this rule. Only the Leave variant is called, from the finally block
	    /// above.
	    /// </summary>
	    partial void Enter_extPDeclaration();
	    partial void Leave_extPDeclaration();
	    #endregion

	    #region extFctPDeclaration
	    // KrlTree.g:545:1: extFctPDeclaration : ExtfctP dataTypeOrArray ( path )? Id BracketLeft (p= extFctpParameter )? ( Comma p= extFctpParameter )* BracketRight newline -> ^( ExtfctP dataTypeOrArray ( path )? Id ( extFctpParameter )* newline ) ;
	    [GrammarRule("extFctPDeclaration")]
	    public AstParserRuleReturnScope<object, IToken> extFctPDeclaration()
	    {
	        // Rule index 76 is passed again to TraceOut and LeaveRule in the finally block.
	        EnterRule("extFctPDeclaration", 76);
	        TraceIn("extFctPDeclaration", 76);
	        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
	        // The ExtfctP keyword token begins the declaration's token range.
	        retval.Start = input.LT(1);
	        object root_0 = null;

	        IToken ExtfctP62 = null;
	        IToken Id63 = null;
	        IToken BracketLeft64 = null;
	        IToken Comma65 = null;
	        IToken BracketRight66 = null;
	        // Reused for every parameter. Each result goes into stream_extFctpParameter right
	        // after its call.
	        AstParserRuleReturnScope<object, IToken> p = default(AstParserRuleReturnScope<object, IToken>);
	        AstParserRuleReturnScope<object, IToken> dataTypeOrArray67 = default(AstParserRuleReturnScope<object, IToken>);
	        AstParserRuleReturnScope<object, IToken> path68 = default(AstParserRuleReturnScope<object, IToken>);
	        AstParserRuleReturnScope<object, IToken> newline69 = default(AstParserRuleReturnScope<object, IToken>);

	        object ExtfctP62_tree=null;
	        object Id63_tree=null;
	        object BracketLeft64_tree=null;
	        object Comma65_tree=null;
	        object BracketRight66_tree=null;
	        // The type stream here is dataTypeOrArray rather than dataType, so the return type may
	        // take the array form that rule accepts.
	        RewriteRuleTokenStream stream_Comma = new RewriteRuleTokenStream(adaptor,"token Comma");
	        RewriteRuleTokenStream stream_BracketLeft = new RewriteRuleTokenStream(adaptor,"token BracketLeft");
	        RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");
	        RewriteRuleTokenStream stream_ExtfctP = new RewriteRuleTokenStream(adaptor,"token ExtfctP");
	        RewriteRuleTokenStream stream_BracketRight = new RewriteRuleTokenStream(adaptor,"token BracketRight");
	        RewriteRuleSubtreeStream stream_extFctpParameter = new RewriteRuleSubtreeStream(adaptor,"rule extFctpParameter");
	        RewriteRuleSubtreeStream stream_path = new RewriteRuleSubtreeStream(adaptor,"rule path");
	        RewriteRuleSubtreeStream stream_newline = new RewriteRuleSubtreeStream(adaptor,"rule newline");
	        RewriteRuleSubtreeStream stream_dataTypeOrArray = new RewriteRuleSubtreeStream(adaptor,"rule dataTypeOrArray");
	        try { DebugEnterRule(GrammarFileName, "extFctPDeclaration");
	        	DebugLocation(545, 1);
	        	try 
	    		{
	            // KrlTree.g:546:2: ( ExtfctP dataTypeOrArray ( path )? Id BracketLeft (p= extFctpParameter )? ( Comma p= extFctpParameter )* BracketRight newline -> ^( ExtfctP dataTypeOrArray ( path )? Id ( extFctpParameter )* newline ) )
	            DebugEnterAlt(1);
	            // KrlTree.g:547:3: ExtfctP dataTypeOrArray ( path )? Id BracketLeft (p= extFctpParameter )? ( Comma p= extFctpParameter )* BracketRight newline
	            {
	            	DebugLocation(547, 3);
	            	// Consumes the ExtfctP keyword, which roots the result tree.
	            	ExtfctP62=(IToken)Match(input,ExtfctP,Follow._ExtfctP_in_extFctPDeclaration6266);  
	            	stream_ExtfctP.Add(ExtfctP62);

	            	DebugLocation(548, 3);
	            	// The follow set is pushed so that error recovery inside dataTypeOrArray can
	            	// resynchronise, and it is popped right after the call.
	            	PushFollow(Follow._dataTypeOrArray_in_extFctPDeclaration6268);
	            	dataTypeOrArray67 = dataTypeOrArray();
	            	PopFollow();

	            	stream_dataTypeOrArray.Add(dataTypeOrArray67.Tree);
	            	DebugLocation(549, 3);
	            	// An optional path between the return type and the name, entered only when the
	            	// next token is Div.
	            	int alt22 = 2;
	            	try { DebugEnterSubRule(22);
	            	try { DebugEnterDecision(22, false);
	            	int LA22_0 = input.LA(1);

	            	if ( (LA22_0 == Div) )
	            	{
	            	    alt22 = 1;
	            	}
	            	} finally { DebugExitDecision(22); }
	            	switch (alt22) 
	            	{
	            	    case 1:
	            	        DebugEnterAlt(1);
	            	        // KrlTree.g:549:4: path
	            	        {
	            	        	DebugLocation(549, 4);
	            	        	PushFollow(Follow._path_in_extFctPDeclaration6270);
	            	        	path68 = path();
	            	        	PopFollow();

	            	        	stream_path.Add(path68.Tree);

	            	        }
	            	        break;

	            	}
	            	} finally { DebugExitSubRule(22); }

	            	DebugLocation(550, 3);
	            	// The name follows the type, or the path when one was parsed.
	            	Id63=(IToken)Match(input,Id,Follow._Id_in_extFctPDeclaration6273);  
	            	stream_Id.Add(Id63);

	            	DebugLocation(551, 3);
	            	BracketLeft64=(IToken)Match(input,BracketLeft,Follow._BracketLeft_in_extFctPDeclaration6275);  
	            	stream_BracketLeft.Add(BracketLeft64);

	            	DebugLocation(552, 3);
	            	// Decides whether a first parameter exists, using the same first-token set as
	            	// the other two rules. BracketRight here leaves the list empty.
	            	int alt23 = 2;
	            	try { DebugEnterSubRule(23);
	            	try { DebugEnterDecision(23, false);
	            	int LA23_0 = input.LA(1);

	            	if ( (LA23_0 == 46 || LA23_0 == 70 || LA23_0 == Id || (LA23_0 >= Int && LA23_0 <= InternalStrucs) || LA23_0 == Real) )
	            	{
	            	    alt23 = 1;
	            	}
	            	} finally { DebugExitDecision(23); }
	            	switch (alt23) 
	            	{
	            	    case 1:
	            	        DebugEnterAlt(1);
	            	        // KrlTree.g:552:5: p= extFctpParameter
	            	        {
	            	        	DebugLocation(552, 6);
	            	        	PushFollow(Follow._extFctpParameter_in_extFctPDeclaration6277);
	            	        	p = extFctpParameter();
	            	        	PopFollow();

	            	        	stream_extFctpParameter.Add(p.Tree);

	            	        }
	            	        break;

	            	}
	            	} finally { DebugExitSubRule(23); }

	            	DebugLocation(553, 3);
	            	// KrlTree.g:553:3: ( Comma p= extFctpParameter )*
	            	try { DebugEnterSubRule(24);
	            	// One pass for each Comma, leaving at the first other token. For a, b, c the
	            	// loop runs twice after the first parameter.
	            	while (true)
	            	{
	            	    int alt24 = 2;
	            	    try { DebugEnterDecision(24, false);
	            	    int LA24_0 = input.LA(1);

	            	    if ( (LA24_0 == Comma) )
	            	    {
	            	        alt24 = 1;
	            	    }


	            	    } finally { DebugExitDecision(24); }
	            	    switch ( alt24 ) 
	            		{
	            			case 1:
	            			    DebugEnterAlt(1);
	            			    // KrlTree.g:553:4: Comma p= extFctpParameter
	            			    {
	            			    	DebugLocation(553, 4);
	            			    	Comma65=(IToken)Match(input,Comma,Follow._Comma_in_extFctPDeclaration6281);  
	            			    	stream_Comma.Add(Comma65);

	            			    	DebugLocation(553, 12);
	            			    	// KrlTree.g:0:0
	            			    	PushFollow(Follow._extFctpParameter_in_extFctPDeclaration6283);
	            			    	// The tree of the previous parameter was already stored, so
	            			    	// reassigning p is harmless.
	            			    	p = extFctpParameter();
	            			    	PopFollow();

	            			    	stream_extFctpParameter.Add(p.Tree);

	            			    }
	            			    break;

	            			default:
	            			    goto loop24;
	            	    }
	            	}

	            	loop24:
	            		;

	            	} finally { DebugExitSubRule(24); }

	            	DebugLocation(555, 3);
	            	// The closing bracket must follow the last parameter.
	            	BracketRight66=(IToken)Match(input,BracketRight,Follow._BracketRight_in_extFctPDeclaration6287);  
	            	stream_BracketRight.Add(BracketRight66);

	            	DebugLocation(556, 3);
	            	PushFollow(Follow._newline_in_extFctPDeclaration6289);
	            	// The trailing newline becomes the last child of the ExtfctP tree.
	            	newline69 = newline();
	            	PopFollow();

	            	stream_newline.Add(newline69.Tree);


	            	// AST REWRITE
	            	// elements:          ExtfctP, extFctpParameter, dataTypeOrArray, path, Id, newline
	            	// token labels:      
	            	// rule labels:       retval
	            	// token list labels: 
	            	// rule list labels:  
	            	// wildcard labels: 
	            	retval.Tree = root_0;
	            	var stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

	            	// A nil list that will hold only the ExtfctP subtree.
	            	root_0 = (object)adaptor.Nil();
	            	// 559:3: -> ^( ExtfctP dataTypeOrArray ( path )? Id ( extFctpParameter )* newline )
	            	{
	            	    DebugLocation(559, 6);
	            	    // KrlTree.g:559:6: ^( ExtfctP dataTypeOrArray ( path )? Id ( extFctpParameter )* newline )
	            	    {
	            	    object root_1 = (object)adaptor.Nil();
	            	    DebugLocation(560, 5);
	            	    // The ExtfctP token node becomes the root, and the return type is added
	            	    // next as child 0.
	            	    root_1 = (object)adaptor.BecomeRoot(stream_ExtfctP.NextNode(), root_1);

	            	    DebugLocation(560, 18);
	            	    // The dataTypeOrArray subtree is always child 0 of the root.
	            	    adaptor.AddChild(root_1, stream_dataTypeOrArray.NextTree());
	            	    DebugLocation(561, 5);
	            	    // KrlTree.g:561:5: ( path )?
	            	    if (stream_path.HasNext)
	            	    {
	            	        // Present only when a path was parsed, which puts the Id at child 2
	            	        // instead of child 1.
	            	        DebugLocation(562, 7);
	            	        adaptor.AddChild(root_1, stream_path.NextTree());

	            	    }
	            	    stream_path.Reset();
	            	    DebugLocation(564, 5);
	            	    // Adds the name node after the optional path.
	            	    adaptor.AddChild(root_1, stream_Id.NextNode());
	            	    DebugLocation(565, 5);
	            	    // KrlTree.g:565:5: ( extFctpParameter )*
	            	    while ( stream_extFctpParameter.HasNext )
	            	    {
	            	        DebugLocation(566, 7);
	            	        // Adds parameters in the order they were parsed.
	            	        adaptor.AddChild(root_1, stream_extFctpParameter.NextTree());

	            	    }
	            	    stream_extFctpParameter.Reset();
	            	    DebugLocation(568, 5);
	            	    // Worked case: a path and two parameters give six children: type, path,
	            	    // Id, parameter, parameter, newline.
	            	    adaptor.AddChild(root_1, stream_newline.NextTree());

	            	    adaptor.AddChild(root_0, root_1);
	            	    }

	            	}

	            	retval.Tree = root_0;
	            }

	            // Records the last consumed token as the end of the declaration.
	            retval.Stop = input.LT(-1);

	            	// With the standard CommonTreeAdaptor, the one-child nil list is reduced to
	            	// the ExtfctP subtree before it is returned.
	            	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
	            	adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
	        }
	    	
	        catch (RecognitionException e)
	    	{
	            ReportError(e);
	            Recover(input, e);
	            // On failure the caller receives an error node spanning the tokens consumed so
	            // far, in place of the declaration tree.
	            retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);
	    	}
	        finally
	    	{

	            // Exit hooks with the same name and index as at entry, run on every path out of
	            // the rule.
	            TraceOut("extFctPDeclaration", 76);
	        	LeaveRule("extFctPDeclaration", 76);
	            Leave_extFctPDeclaration();
	        }
	        DebugLocation(569, 2);
	        } finally { DebugExitRule(GrammarFileName, "extFctPDeclaration"); }
	        return retval;
	    }
	    /// <summary>
	    /// Partial hooks for this rule. Leave_extFctPDeclaration runs from the finally block, and
	    /// the call disappears if nothing implements it.
	    /// </summary>
	    partial void Enter_extFctPDeclaration();
	    partial void Leave_extFctPDeclaration();
	    #endregion

		#endregion


	}
}
#pragma warning restore 168, 219
#pragma warning restore 162
#pragma warning restore CS3021
