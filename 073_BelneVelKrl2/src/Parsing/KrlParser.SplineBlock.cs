/*
 * Parses one spline statement and builds its syntax tree: either a Spline header, a body of spline
 * elements and an EndSpline line, or a single SPl, SLin or SCirc line. One token of lookahead
 * picks the form, or two tokens for SCirc. Each branch consumes keywords with Match, calls the
 * sibling rule methods (withStmt, noPoint, geometricExpression, addition, singleBlendingParameter,
 * splineBlockElements) for the nested parts, and collects their tokens and subtrees in per-call
 * rewrite streams. Once the closing Newline is matched, those streams are assembled into a tree
 * rooted at the leading keyword token. A recognition error anywhere is reported and recovered
 * here, and the caller receives an error node instead of an exception.
 */
using Antlr.Runtime;
using IList       = System.Collections.IList;
using ArrayList   = System.Collections.ArrayList;

using IDictionary = System.Collections.IDictionary;
using Hashtable   = System.Collections.Hashtable;
using Antlr.Runtime.Tree;

namespace BelneVel.Krl2.Parsing
{
#pragma warning disable 168
#pragma warning disable 219
    public partial class KrlParser : Parser {

    // $ANTLR start "splineBlockStatement"
    // Krl2.g:342:1: splineBlockStatement : ( Spline ( withStmt )? Newline ( splineBlockElements )* EndSpline ( singleBlendingParameter )? Newline -> ^( Spline ( withStmt )? behindSpline ( splineBlockElements )* ( singleBlendingParameter )? ^( EndSpline behindEndSpline ) ) | SPl ( geometricExpression | noPoint ) ( withStmt )? ( singleBlendingParameter )? Newline -> ^( SPl ( geometricExpression )? ( noPoint )? ( withStmt )? ( singleBlendingParameter )? Newline ) | SLin ( geometricExpression | noPoint ) ( withStmt )? ( singleBlendingParameter )? Newline -> ^( SLin ( geometricExpression )? ( noPoint )? ( withStmt )? ( singleBlendingParameter )? Newline ) | SCirc geometricExpression Comma geometricExpression ( Comma Id addition )? ( withStmt )? ( singleBlendingParameter )? Newline -> ^( SCirc ^( CircHelpPoint helpPoint ) point ( ca )? ( addition )? ( withStmt )? ( singleBlendingParameter )? Newline ) | SCirc noPoint ( Comma Id addition )? ( withStmt )? ( singleBlendingParameter )? Newline -> ^( SCirc noPoint ( ca )? ( addition )? ( withStmt )? ( singleBlendingParameter )? Newline ) );
    [GrammarRule("splineBlockStatement")]
    public AstParserRuleReturnScope<object, IToken> splineBlockStatement()
    {   
        // Carries the rule's result back to the caller: Start and Stop mark the token span and
        // Tree holds the rewritten subtree, or an error node if parsing failed.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        // LT(1) peeks at the first token without consuming it. It is recorded before any branch
        // runs so that both the success path and the error path below can anchor the tree's token
        // boundaries at the statement's first token.
        retval.Start = input.LT(1);
        // Stays null while tokens are matched. Each branch's rewrite block replaces it with a nil
        // list node holding the one finished subtree.
        object root_0 = null;

        // Each matched token is kept in its own local, so the rewrite can refer to a particular
        // occurrence. For example, the two Newlines of the block form are told apart as Newline135
        // and Newline140, and an SCirc's optional Id is Id160 or Id168 depending on the branch.
        IToken Spline131 = null;
        IToken Newline135 = null;
        IToken EndSpline137 = null;
        IToken Newline140 = null;
        IToken SPl141 = null;
        IToken Newline147 = null;
        IToken SLin148 = null;
        IToken Newline154 = null;
        IToken SCirc155 = null;
        IToken Comma157 = null;
        IToken Comma159 = null;
        IToken Id160 = null;
        IToken Newline164 = null;
        IToken SCirc165 = null;
        IToken Comma167 = null;
        IToken Id168 = null;
        IToken Newline172 = null;
        // Results of sub-rule calls. Each is assigned only when its optional part is actually
        // present. The rewrite reads only the Tree of each, except geometricExpression156 and 158,
        // whose trees feed the dedicated help-point and end-point streams of the SCirc branch.
        AstParserRuleReturnScope<object, IToken> withStmt132 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> splineBlockElements136 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> singleBlendingParameter138 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> geometricExpression142 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> noPoint143 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> withStmt144 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> singleBlendingParameter145 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> geometricExpression149 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> noPoint150 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> withStmt151 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> singleBlendingParameter152 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> geometricExpression156 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> geometricExpression158 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> addition161 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> withStmt162 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> singleBlendingParameter163 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> noPoint166 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> addition169 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> withStmt170 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> singleBlendingParameter171 = default(AstParserRuleReturnScope<object, IToken>);


        // Token streams collect matched tokens in order for the rewrite step. They are created
        // fresh on every call, so after one branch runs they hold only that branch's tokens; the
        // rewrite can therefore take a token without checking which branch produced it.
        RewriteRuleTokenStream stream_Comma = new RewriteRuleTokenStream(adaptor,"token Comma");
        RewriteRuleTokenStream stream_SLin = new RewriteRuleTokenStream(adaptor,"token SLin");
        RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor,"token Newline");
        RewriteRuleTokenStream stream_SCirc = new RewriteRuleTokenStream(adaptor,"token SCirc");
        RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");
        RewriteRuleTokenStream stream_EndSpline = new RewriteRuleTokenStream(adaptor,"token EndSpline");
        RewriteRuleTokenStream stream_Spline = new RewriteRuleTokenStream(adaptor,"token Spline");
        RewriteRuleTokenStream stream_SPl = new RewriteRuleTokenStream(adaptor,"token SPl");
        // Subtree streams do the same for the trees returned by sub-rule calls. The optional ones
        // stay empty when their part is absent, and the rewrite tests HasNext before emitting
        // them.
        RewriteRuleSubtreeStream stream_splineBlockElements = new RewriteRuleSubtreeStream(adaptor,"rule splineBlockElements");
        RewriteRuleSubtreeStream stream_withStmt = new RewriteRuleSubtreeStream(adaptor,"rule withStmt");
        RewriteRuleSubtreeStream stream_singleBlendingParameter = new RewriteRuleSubtreeStream(adaptor,"rule singleBlendingParameter");
        RewriteRuleSubtreeStream stream_geometricExpression = new RewriteRuleSubtreeStream(adaptor,"rule geometricExpression");
        RewriteRuleSubtreeStream stream_noPoint = new RewriteRuleSubtreeStream(adaptor,"rule noPoint");
        RewriteRuleSubtreeStream stream_addition = new RewriteRuleSubtreeStream(adaptor,"rule addition");
        // The outer try only guarantees the debug exit notification. It runs even if the inner
        // handler rethrows something that is not a RecognitionException.
        try 
    	{
    	    // The Debug calls mark entry to the rule, its decisions and its positions for a debug
    	    // listener. Matching and consumption are done only by Match and the sub-rule calls.
    	    DebugEnterRule(GrammarFileName, "splineBlockStatement");
    	    DebugLocation(342, 2);
    	    // The inner try lets the catch below turn any RecognitionException, including the
    	    // NoViableAltException thrown by the decisions, into an error report, a recovery step
    	    // and an error node.
    	    try
    	    {
    	    	// Any starting value is overwritten: every path through the decision below either
    	    	// assigns an alternative from 1 to 5 or throws before the switch is reached.
    	    	int alt103 = 5;
    	    	try 
    	    	{
    	    	    DebugEnterDecision(103, decisionCanBacktrack[103]);
    	    	    // LA returns only the token type and consumes nothing. The chosen branch then
    	    	    // matches this same token again with Match.
    	    	    int LA103_1 = input.LA(1);
    	    	    
    	    	    // A Spline keyword can begin only the block form, so one token is enough to
    	    	    // decide.
    	    	    if ((LA103_1 == Spline))
    	    	    {
    	    	        alt103 = 1;
    	    	    }
    	    	    else if ((LA103_1 == SPl))
    	    	    {
    	    	        // SPl alone selects the single-line SPl form. Whether a point or a noPoint
    	    	        // follows is decided later, inside that branch.
    	    	        alt103 = 2;
    	    	    }
    	    	    else if ((LA103_1 == SLin))
    	    	    {
    	    	        // SLin is decided the same way as SPl, by its keyword alone.
    	    	        alt103 = 3;
    	    	    }
    	    	    else if ((LA103_1 == SCirc))
    	    	    {
    	    	        // Both SCirc forms start with the same keyword, so the token after it is
    	    	        // inspected to choose between them.
    	    	        int LA103_4 = input.LA(2);
    	    	        
    	    	        // BracketCurlyLeft or Id is a token that can begin geometricExpression, so
    	    	        // it selects the two-point circular form. For instance, SCirc followed by
    	    	        // Id goes to alternative 4.
    	    	        if ((LA103_4 == BracketCurlyLeft || LA103_4 == Id))
    	    	        {
    	    	            alt103 = 4;
    	    	        }
    	    	        else if ((LA103_4 == ExclamationMark))
    	    	        {
    	    	            // ExclamationMark is the token that begins noPoint here, so it selects
    	    	            // the SCirc noPoint form (alternative 5).
    	    	            alt103 = 5;
    	    	        }
    	    	        else 
    	    	        {
    	    	            // Raised when SCirc is followed by anything else. The location values
    	    	            // passed identify decision 103 at state 4, which is the SCirc state,
    	    	            // and the handler at the end of the method catches the exception.
    	    	            NoViableAltException nvae_d103s4 =
    	    	                new NoViableAltException("", 103, 4, input);

    	    	            DebugRecognitionException(nvae_d103s4);
    	    	            throw nvae_d103s4;
    	    	        }
    	    	    }
    	    	    else 
    	    	    {
    	    	        // Raised when the first token is none of the four keywords. This happens
    	    	        // before anything is consumed, so the error node spans only from Start.
    	    	        NoViableAltException nvae_d103s0 =
    	    	            new NoViableAltException("", 103, 0, input);

    	    	        DebugRecognitionException(nvae_d103s0);
    	    	        throw nvae_d103s0;
    	    	    }
    	    	} 
    	    	finally 
    	    	{
    	    	    // Runs whether the decision chose an alternative or threw, so the debug
    	    	    // listener always sees the decision closed.
    	    	    DebugExitDecision(103);
    	    	}
    	    	// Exactly one branch runs per call. Each branch ends by setting retval.Tree to its
    	    	// own rewritten tree.
    	    	switch (alt103) 
    	    	{
    	    	    case 1 :
    	    	        DebugEnterAlt(1);
    	    	        // Krl2.g:343:2: Spline ( withStmt )? Newline ( splineBlockElements )* EndSpline ( singleBlendingParameter )? Newline
    	    	        {
    	    	        	DebugLocation(343, 2);
    	    	        	// Match consumes the expected token and returns it. On a different
    	    	        	// token it attempts single-token recovery or throws, which ends up in
    	    	        	// the catch below.
    	    	        	Spline131 = (IToken)Match(input,Spline,Follow._Spline_in_splineBlockStatement9459); 
    	    	        	// Adds the matched token to its stream, which is what lets the rewrite
    	    	        	// place Spline as the root node.
    	    	        	stream_Spline.Add(Spline131);

    	    	        	DebugLocation(343, 9);
    	    	        	// Krl2.g:0:0: ( withStmt )?
    	    	        	int alt104 = 2;
    	    	        	try 
    	    	        	{
    	    	        	    DebugEnterSubRule(104);
    	    	        	    try 
    	    	        	    {
    	    	        	    	DebugEnterDecision(104, decisionCanBacktrack[104]);
    	    	        	    	int LA104_1 = input.LA(1);
    	    	        	    	
    	    	        	    	// Id is the only token tested as a start of withStmt. With any
    	    	        	    	// other token, such as the Newline, the optional part is
    	    	        	    	// skipped.
    	    	        	    	if ((LA104_1 == Id))
    	    	        	    	{
    	    	        	    	    alt104 = 1;
    	    	        	    	}
    	    	        	    } 
    	    	        	    finally 
    	    	        	    {
    	    	        	    	DebugExitDecision(104);
    	    	        	    }
    	    	        	    switch (alt104) 
    	    	        	    {
    	    	        	        case 1 :
    	    	        	            DebugEnterAlt(1);
    	    	        	            // Krl2.g:0:0: withStmt
    	    	        	            {
    	    	        	            	DebugLocation(343, 10);
    	    	        	            	// Pushes the follow set for this call site, so that
    	    	        	            	// recovery inside withStmt knows which tokens may
    	    	        	            	// legally come next. PopFollow restores the follow
    	    	        	            	// stack afterwards.
    	    	        	            	PushFollow(Follow._withStmt_in_splineBlockStatement9461);
    	    	        	            	withStmt132 = withStmt();
    	    	        	            	PopFollow();
    	    	        	            	// Only the subtree is kept; the rewrite places it
    	    	        	            	// right after the Spline root.
    	    	        	            	stream_withStmt.Add(withStmt132.Tree);

    	    	        	            }
    	    	        	            break;
    	    	        	    
    	    	        	    }
    	    	        	}
    	    	        	finally 
    	    	        	{
    	    	        	    DebugExitSubRule(104);
    	    	        	}

    	    	        	DebugLocation(343, 20);
    	    	        	// The header line must end with a Newline. This token is later
    	    	        	// re-emitted as the behindSpline child rather than through
    	    	        	// stream_Newline.
    	    	        	Newline135 = (IToken)Match(input,Newline,Follow._Newline_in_splineBlockStatement9466); 
    	    	        	stream_Newline.Add(Newline135);

    	    	        	DebugLocation(344, 5);
    	    	        	// Krl2.g:345:5: ( splineBlockElements )*
    	    	        	try 
    	    	        	{
    	    	        	    DebugEnterSubRule(105);
    	    	        	    while (true)
    	    	        	    {
    	    	        	        // Reset to 2 (stop) on every pass, so that the loop ends as
    	    	        	        // soon as the lookahead leaves the accepted set.
    	    	        	        int alt105 = 2;
    	    	        	        try 
    	    	        	        {
    	    	        	            DebugEnterDecision(105, decisionCanBacktrack[105]);
    	    	        	            int LA105_1 = input.LA(1);
    	    	        	            
    	    	        	            // This is the set of token types that can begin an element
    	    	        	            // of the block body. Newline is included, so blank lines
    	    	        	            // inside the block are handed to splineBlockElements as
    	    	        	            // well. The two range tests depend on those token types
    	    	        	            // being numbered contiguously.
    	    	        	            if (((LA105_1 >= ConstVelEnd && LA105_1 <= ConstVelStart) || LA105_1 == Newline || (LA105_1 >= SCirc && LA105_1 <= SPlRel) || LA105_1 == 232 || LA105_1 == 244 || (LA105_1 >= TimeBlockEnd && LA105_1 <= TimeBlockStart) || LA105_1 == Trigger))
    	    	        	            {
    	    	        	                alt105 = 1;
    	    	        	            }
    	    	        	            
    	    	        	        }
    	    	        	        finally 
    	    	        	        {
    	    	        	            DebugExitDecision(105);
    	    	        	        }
    	    	        	    	// Any token outside the set ends the body. A correctly formed
    	    	        	    	// block then presents EndSpline next.
    	    	        	    	if (alt105 != 1)
    	    	        	    	    break;

    	    	        	    	DebugEnterAlt(1);
    	    	        	    	// Krl2.g:0:0: splineBlockElements
    	    	        	    	{
    	    	        	    	    DebugLocation(345, 5);
    	    	        	    	    PushFollow(Follow._splineBlockElements_in_splineBlockStatement9469);
    	    	        	    	    // Each body element is parsed and stored in order, so the
    	    	        	    	    // rewrite keeps the elements in source order under the
    	    	        	    	    // Spline node.
    	    	        	    	    splineBlockElements136 = splineBlockElements();
    	    	        	    	    PopFollow();
    	    	        	    	    stream_splineBlockElements.Add(splineBlockElements136.Tree);

    	    	        	    	}
    	    	        	    }

    	    	        	} 
    	    	        	finally 
    	    	        	{
    	    	        	    DebugExitSubRule(105);
    	    	        	}

    	    	        	DebugLocation(346, 2);
    	    	        	// The body loop stops on any token outside its set. If that token is
    	    	        	// not EndSpline, this Match fails and the whole statement falls
    	    	        	// through to error handling.
    	    	        	EndSpline137 = (IToken)Match(input,EndSpline,Follow._EndSpline_in_splineBlockStatement9472); 
    	    	        	stream_EndSpline.Add(EndSpline137);

    	    	        	DebugLocation(346, 11);
    	    	        	// Krl2.g:0:0: ( singleBlendingParameter )?
    	    	        	int alt106 = 2;
    	    	        	try 
    	    	        	{
    	    	        	    DebugEnterSubRule(106);
    	    	        	    try 
    	    	        	    {
    	    	        	    	DebugEnterDecision(106, decisionCanBacktrack[106]);
    	    	        	    	int LA106_1 = input.LA(1);
    	    	        	    	
    	    	        	    	// The CApx through CVel range relies on those token types
    	    	        	    	// being numbered consecutively. A token outside the range
    	    	        	    	// skips the optional blending parameter.
    	    	        	    	if (((LA106_1 >= CApx && LA106_1 <= CVel)))
    	    	        	    	{
    	    	        	    	    alt106 = 1;
    	    	        	    	}
    	    	        	    } 
    	    	        	    finally 
    	    	        	    {
    	    	        	    	DebugExitDecision(106);
    	    	        	    }
    	    	        	    switch (alt106) 
    	    	        	    {
    	    	        	        case 1 :
    	    	        	            DebugEnterAlt(1);
    	    	        	            // Krl2.g:0:0: singleBlendingParameter
    	    	        	            {
    	    	        	            	DebugLocation(346, 12);
    	    	        	            	PushFollow(Follow._singleBlendingParameter_in_splineBlockStatement9474);
    	    	        	            	singleBlendingParameter138 = singleBlendingParameter();
    	    	        	            	PopFollow();
    	    	        	            	stream_singleBlendingParameter.Add(singleBlendingParameter138.Tree);

    	    	        	            }
    	    	        	            break;
    	    	        	    
    	    	        	    }
    	    	        	}
    	    	        	finally 
    	    	        	{
    	    	        	    DebugExitSubRule(106);
    	    	        	}

    	    	        	DebugLocation(346, 38);
    	    	        	// The EndSpline line must also end with a Newline. The rewrite keeps
    	    	        	// this token as the only child of the EndSpline node.
    	    	        	Newline140 = (IToken)Match(input,Newline,Follow._Newline_in_splineBlockStatement9479); 
    	    	        	stream_Newline.Add(Newline140);



    	    	        	// AST REWRITE
    	    	        	{
    	    	        	retval.Tree = root_0;
    	    	        	// Wraps the specific first Newline token as a stream, so the rewrite
    	    	        	// can emit it under the name behindSpline regardless of what else
    	    	        	// stream_Newline holds.
    	    	        	RewriteRuleTokenStream stream_behindSpline = new RewriteRuleTokenStream(adaptor, "token behindSpline", Newline135);
    	    	        	// Wraps the Newline that closes the EndSpline line in the same way,
    	    	        	// for use inside the nested EndSpline subtree.
    	    	        	RewriteRuleTokenStream stream_behindEndSpline = new RewriteRuleTokenStream(adaptor, "token behindEndSpline", Newline140);
    	    	        	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	    	        	// A nil node serves as a temporary list root. RulePostProcessing later
    	    	        	// reduces it to its single child.
    	    	        	root_0 = (object)adaptor.Nil();
    	    	        	// 347:8: -> ^( Spline ( withStmt )? behindSpline ( splineBlockElements )* ( singleBlendingParameter )? ^( EndSpline behindEndSpline ) )
    	    	        	{
    	    	        	    // Krl2.g:348:7: ^( Spline ( withStmt )? behindSpline ( splineBlockElements )* ( singleBlendingParameter )? ^( EndSpline behindEndSpline ) )
    	    	        	    {
    	    	        	    object root_1 = (object)adaptor.Nil();
    	    	        	    // BecomeRoot makes the Spline token's node the parent of
    	    	        	    // everything added to root_1 afterwards.
    	    	        	    root_1 = (object)adaptor.BecomeRoot(stream_Spline.NextNode(), root_1);

    	    	        	    // Krl2.g:349:9: ( withStmt )?
    	    	        	    if (stream_withStmt.HasNext)
    	    	        	    {
    	    	        	        // Emitted only if the header actually had a withStmt, because
    	    	        	        // the stream is empty otherwise.
    	    	        	        adaptor.AddChild(root_1, stream_withStmt.NextTree());

    	    	        	    }
    	    	        	    // Reset rewinds the stream cursor after its element has been
    	    	        	    // taken.
    	    	        	    stream_withStmt.Reset();
    	    	        	    // Added unconditionally, because the header Newline is always
    	    	        	    // matched before this point. It sits after withStmt and before the
    	    	        	    // body elements.
    	    	        	    adaptor.AddChild(root_1, stream_behindSpline.NextNode());
    	    	        	    // Krl2.g:351:9: ( splineBlockElements )*
    	    	        	    while ( stream_splineBlockElements.HasNext )
    	    	        	    {
    	    	        	        // Drains every collected body element. An empty body adds
    	    	        	        // nothing, so for a block with no withStmt, no elements and no
    	    	        	        // blending parameter the result is ^(Spline Newline
    	    	        	        // ^(EndSpline Newline)).
    	    	        	        adaptor.AddChild(root_1, stream_splineBlockElements.NextTree());

    	    	        	    }
    	    	        	    stream_splineBlockElements.Reset();
    	    	        	    // ( singleBlendingParameter )?
    	    	        	    if (stream_singleBlendingParameter.HasNext)
    	    	        	    {
    	    	        	        // The blending parameter that followed EndSpline is attached
    	    	        	        // to the Spline node, not to the EndSpline subtree.
    	    	        	        adaptor.AddChild(root_1, stream_singleBlendingParameter.NextTree());

    	    	        	    }
    	    	        	    stream_singleBlendingParameter.Reset();
    	    	        	    // Krl2.g:352:9: ^( EndSpline behindEndSpline )
    	    	        	    {
    	    	        	    object root_2 = (object)adaptor.Nil();
    	    	        	    // Builds a separate EndSpline subtree whose only child is the
    	    	        	    // closing Newline. This subtree is the last child of the Spline
    	    	        	    // node.
    	    	        	    root_2 = (object)adaptor.BecomeRoot(stream_EndSpline.NextNode(), root_2);

    	    	        	    adaptor.AddChild(root_2, stream_behindEndSpline.NextNode());

    	    	        	    adaptor.AddChild(root_1, root_2);
    	    	        	    }

    	    	        	    // The finished Spline subtree becomes the single child of the nil
    	    	        	    // list root.
    	    	        	    adaptor.AddChild(root_0, root_1);
    	    	        	    }

    	    	        	}

    	    	        	// Publishes the rewritten tree. It is adjusted once more after the
    	    	        	// switch.
    	    	        	retval.Tree = root_0;}
    	    	        }
    	    	        break;
    	    	    case 2 :
    	    	        DebugEnterAlt(2);
    	    	        // Krl2.g:355:4: SPl ( geometricExpression | noPoint ) ( withStmt )? ( singleBlendingParameter )? Newline
    	    	        {
    	    	        	DebugLocation(355, 4);
    	    	        	// The SPl keyword is consumed and becomes the root of this branch's
    	    	        	// subtree.
    	    	        	SPl141 = (IToken)Match(input,SPl,Follow._SPl_in_splineBlockStatement9523); 
    	    	        	stream_SPl.Add(SPl141);

    	    	        	DebugLocation(355, 7);
    	    	        	// Krl2.g:0:0: ( geometricExpression | noPoint )
    	    	        	int alt107 = 2;
    	    	        	try 
    	    	        	{
    	    	        	    DebugEnterSubRule(107);
    	    	        	    try 
    	    	        	    {
    	    	        	    	DebugEnterDecision(107, decisionCanBacktrack[107]);
    	    	        	    	// One token decides between a point and a noPoint:
    	    	        	    	// BracketCurlyLeft or Id selects geometricExpression, and
    	    	        	    	// ExclamationMark selects noPoint.
    	    	        	    	int LA107_1 = input.LA(1);
    	    	        	    	
    	    	        	    	if ((LA107_1 == BracketCurlyLeft || LA107_1 == Id))
    	    	        	    	{
    	    	        	    	    alt107 = 1;
    	    	        	    	}
    	    	        	    	else if ((LA107_1 == ExclamationMark))
    	    	        	    	{
    	    	        	    	    alt107 = 2;
    	    	        	    	}
    	    	        	    	else 
    	    	        	    	{
    	    	        	    	    // Thrown when SPl is followed by something that starts
    	    	        	    	    // neither a point nor a noPoint. The catch below turns it
    	    	        	    	    // into an error node.
    	    	        	    	    NoViableAltException nvae_d107s0 =
    	    	        	    	        new NoViableAltException("", 107, 0, input);

    	    	        	    	    DebugRecognitionException(nvae_d107s0);
    	    	        	    	    throw nvae_d107s0;
    	    	        	    	}
    	    	        	    } 
    	    	        	    finally 
    	    	        	    {
    	    	        	    	DebugExitDecision(107);
    	    	        	    }
    	    	        	    switch (alt107) 
    	    	        	    {
    	    	        	        case 1 :
    	    	        	            DebugEnterAlt(1);
    	    	        	            // Krl2.g:0:9: geometricExpression
    	    	        	            {
    	    	        	            	DebugLocation(355, 9);
    	    	        	            	PushFollow(Follow._geometricExpression_in_splineBlockStatement9526);
    	    	        	            	// Parsed as a geometric point expression. Its subtree
    	    	        	            	// goes into stream_geometricExpression, and the
    	    	        	            	// noPoint stream stays empty.
    	    	        	            	geometricExpression142 = geometricExpression();
    	    	        	            	PopFollow();
    	    	        	            	stream_geometricExpression.Add(geometricExpression142.Tree);

    	    	        	            }
    	    	        	            break;
    	    	        	        case 2 :
    	    	        	            DebugEnterAlt(2);
    	    	        	            // Krl2.g:0:31: noPoint
    	    	        	            {
    	    	        	            	DebugLocation(355, 31);
    	    	        	            	PushFollow(Follow._noPoint_in_splineBlockStatement9530);
    	    	        	            	// With the noPoint option, stream_geometricExpression
    	    	        	            	// stays empty instead. The rewrite emits whichever of
    	    	        	            	// the two streams holds an element.
    	    	        	            	noPoint143 = noPoint();
    	    	        	            	PopFollow();
    	    	        	            	stream_noPoint.Add(noPoint143.Tree);

    	    	        	            }
    	    	        	            break;
    	    	        	    
    	    	        	    }
    	    	        	}
    	    	        	finally 
    	    	        	{
    	    	        	    DebugExitSubRule(107);
    	    	        	}

    	    	        	DebugLocation(356, 3);
    	    	        	// Krl2.g:0:0: ( withStmt )?
    	    	        	int alt108 = 2;
    	    	        	try 
    	    	        	{
    	    	        	    DebugEnterSubRule(108);
    	    	        	    try 
    	    	        	    {
    	    	        	    	DebugEnterDecision(108, decisionCanBacktrack[108]);
    	    	        	    	int LA108_1 = input.LA(1);
    	    	        	    	
    	    	        	    	// The same Id test as in the block header decides whether a
    	    	        	    	// withStmt follows the point.
    	    	        	    	if ((LA108_1 == Id))
    	    	        	    	{
    	    	        	    	    alt108 = 1;
    	    	        	    	}
    	    	        	    } 
    	    	        	    finally 
    	    	        	    {
    	    	        	    	DebugExitDecision(108);
    	    	        	    }
    	    	        	    switch (alt108) 
    	    	        	    {
    	    	        	        case 1 :
    	    	        	            DebugEnterAlt(1);
    	    	        	            // Krl2.g:0:0: withStmt
    	    	        	            {
    	    	        	            	DebugLocation(356, 4);
    	    	        	            	PushFollow(Follow._withStmt_in_splineBlockStatement9533);
    	    	        	            	withStmt144 = withStmt();
    	    	        	            	PopFollow();
    	    	        	            	stream_withStmt.Add(withStmt144.Tree);

    	    	        	            }
    	    	        	            break;
    	    	        	    
    	    	        	    }
    	    	        	}
    	    	        	finally 
    	    	        	{
    	    	        	    DebugExitSubRule(108);
    	    	        	}

    	    	        	DebugLocation(357, 3);
    	    	        	// Krl2.g:0:0: ( singleBlendingParameter )?
    	    	        	int alt109 = 2;
    	    	        	try 
    	    	        	{
    	    	        	    DebugEnterSubRule(109);
    	    	        	    try 
    	    	        	    {
    	    	        	    	DebugEnterDecision(109, decisionCanBacktrack[109]);
    	    	        	    	int LA109_1 = input.LA(1);
    	    	        	    	
    	    	        	    	// The same CApx to CVel range test decides whether a blending
    	    	        	    	// parameter follows.
    	    	        	    	if (((LA109_1 >= CApx && LA109_1 <= CVel)))
    	    	        	    	{
    	    	        	    	    alt109 = 1;
    	    	        	    	}
    	    	        	    } 
    	    	        	    finally 
    	    	        	    {
    	    	        	    	DebugExitDecision(109);
    	    	        	    }
    	    	        	    switch (alt109) 
    	    	        	    {
    	    	        	        case 1 :
    	    	        	            DebugEnterAlt(1);
    	    	        	            // Krl2.g:0:0: singleBlendingParameter
    	    	        	            {
    	    	        	            	DebugLocation(357, 4);
    	    	        	            	PushFollow(Follow._singleBlendingParameter_in_splineBlockStatement9536);
    	    	        	            	singleBlendingParameter145 = singleBlendingParameter();
    	    	        	            	PopFollow();
    	    	        	            	stream_singleBlendingParameter.Add(singleBlendingParameter145.Tree);

    	    	        	            }
    	    	        	            break;
    	    	        	    
    	    	        	    }
    	    	        	}
    	    	        	finally 
    	    	        	{
    	    	        	    DebugExitSubRule(109);
    	    	        	}

    	    	        	DebugLocation(358, 5);
    	    	        	// In this branch the Newline is the only token added to
    	    	        	// stream_Newline, so the single NextNode call in the rewrite returns
    	    	        	// it.
    	    	        	Newline147 = (IToken)Match(input,Newline,Follow._Newline_in_splineBlockStatement9539); 
    	    	        	stream_Newline.Add(Newline147);



    	    	        	// AST REWRITE
    	    	        	{
    	    	        	retval.Tree = root_0;
    	    	        	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	    	        	// Starts a new nil list root for this branch's rewrite.
    	    	        	root_0 = (object)adaptor.Nil();
    	    	        	// 359:5: -> ^( SPl ( geometricExpression )? ( noPoint )? ( withStmt )? ( singleBlendingParameter )? Newline )
    	    	        	{
    	    	        	    // Krl2.g:360:7: ^( SPl ( geometricExpression )? ( noPoint )? ( withStmt )? ( singleBlendingParameter )? Newline )
    	    	        	    {
    	    	        	    object root_1 = (object)adaptor.Nil();
    	    	        	    // The SPl node becomes the root. Its children follow the order:
    	    	        	    // point or noPoint, withStmt, blending parameter, Newline.
    	    	        	    root_1 = (object)adaptor.BecomeRoot(stream_SPl.NextNode(), root_1);

    	    	        	    // ( geometricExpression )?
    	    	        	    if (stream_geometricExpression.HasNext)
    	    	        	    {
    	    	        	        // Exactly one of this stream and the noPoint stream has an
    	    	        	        // element, because the subrule above took exactly one of the
    	    	        	        // two options.
    	    	        	        adaptor.AddChild(root_1, stream_geometricExpression.NextTree());

    	    	        	    }
    	    	        	    stream_geometricExpression.Reset();
    	    	        	    // Krl2.g:361:13: ( noPoint )?
    	    	        	    if (stream_noPoint.HasNext)
    	    	        	    {
    	    	        	        adaptor.AddChild(root_1, stream_noPoint.NextTree());

    	    	        	    }
    	    	        	    stream_noPoint.Reset();
    	    	        	    // Krl2.g:362:13: ( withStmt )?
    	    	        	    if (stream_withStmt.HasNext)
    	    	        	    {
    	    	        	        adaptor.AddChild(root_1, stream_withStmt.NextTree());

    	    	        	    }
    	    	        	    stream_withStmt.Reset();
    	    	        	    // Krl2.g:363:13: ( singleBlendingParameter )?
    	    	        	    if (stream_singleBlendingParameter.HasNext)
    	    	        	    {
    	    	        	        adaptor.AddChild(root_1, stream_singleBlendingParameter.NextTree());

    	    	        	    }
    	    	        	    stream_singleBlendingParameter.Reset();
    	    	        	    // Unlike the block form, the single-line forms keep their
    	    	        	    // terminating Newline as the last child of the keyword node.
    	    	        	    adaptor.AddChild(root_1, stream_Newline.NextNode());

    	    	        	    // Attaches the SPl subtree to the list root, which post-processing
    	    	        	    // reduces to this single subtree.
    	    	        	    adaptor.AddChild(root_0, root_1);
    	    	        	    }

    	    	        	}

    	    	        	retval.Tree = root_0;}
    	    	        }
    	    	        break;
    	    	    case 3 :
    	    	        DebugEnterAlt(3);
    	    	        // Krl2.g:366:4: SLin ( geometricExpression | noPoint ) ( withStmt )? ( singleBlendingParameter )? Newline
    	    	        {
    	    	        	DebugLocation(366, 4);
    	    	        	// The SLin branch has the same structure as the SPl branch; only the
    	    	        	// root keyword differs.
    	    	        	SLin148 = (IToken)Match(input,SLin,Follow._SLin_in_splineBlockStatement9571); 
    	    	        	stream_SLin.Add(SLin148);

    	    	        	DebugLocation(366, 9);
    	    	        	// Krl2.g:0:0: ( geometricExpression | noPoint )
    	    	        	int alt110 = 2;
    	    	        	try 
    	    	        	{
    	    	        	    DebugEnterSubRule(110);
    	    	        	    try 
    	    	        	    {
    	    	        	    	DebugEnterDecision(110, decisionCanBacktrack[110]);
    	    	        	    	int LA110_1 = input.LA(1);
    	    	        	    	
    	    	        	    	// The same one-token choice between a point and a noPoint as
    	    	        	    	// in the SPl branch, with the same token sets.
    	    	        	    	if ((LA110_1 == BracketCurlyLeft || LA110_1 == Id))
    	    	        	    	{
    	    	        	    	    alt110 = 1;
    	    	        	    	}
    	    	        	    	else if ((LA110_1 == ExclamationMark))
    	    	        	    	{
    	    	        	    	    alt110 = 2;
    	    	        	    	}
    	    	        	    	else 
    	    	        	    	{
    	    	        	    	    // Raised when the token after SLin can start neither
    	    	        	    	    // option; handled by the catch below like every other
    	    	        	    	    // recognition error.
    	    	        	    	    NoViableAltException nvae_d110s0 =
    	    	        	    	        new NoViableAltException("", 110, 0, input);

    	    	        	    	    DebugRecognitionException(nvae_d110s0);
    	    	        	    	    throw nvae_d110s0;
    	    	        	    	}
    	    	        	    } 
    	    	        	    finally 
    	    	        	    {
    	    	        	    	DebugExitDecision(110);
    	    	        	    }
    	    	        	    switch (alt110) 
    	    	        	    {
    	    	        	        case 1 :
    	    	        	            DebugEnterAlt(1);
    	    	        	            // Krl2.g:0:16: geometricExpression
    	    	        	            {
    	    	        	            	DebugLocation(366, 16);
    	    	        	            	PushFollow(Follow._geometricExpression_in_splineBlockStatement9574);
    	    	        	            	geometricExpression149 = geometricExpression();
    	    	        	            	PopFollow();
    	    	        	            	stream_geometricExpression.Add(geometricExpression149.Tree);

    	    	        	            }
    	    	        	            break;
    	    	        	        case 2 :
    	    	        	            DebugEnterAlt(2);
    	    	        	            // Krl2.g:0:38: noPoint
    	    	        	            {
    	    	        	            	DebugLocation(366, 38);
    	    	        	            	PushFollow(Follow._noPoint_in_splineBlockStatement9578);
    	    	        	            	noPoint150 = noPoint();
    	    	        	            	PopFollow();
    	    	        	            	stream_noPoint.Add(noPoint150.Tree);

    	    	        	            }
    	    	        	            break;
    	    	        	    
    	    	        	    }
    	    	        	}
    	    	        	finally 
    	    	        	{
    	    	        	    DebugExitSubRule(110);
    	    	        	}

    	    	        	DebugLocation(367, 6);
    	    	        	// Krl2.g:0:0: ( withStmt )?
    	    	        	int alt111 = 2;
    	    	        	try 
    	    	        	{
    	    	        	    DebugEnterSubRule(111);
    	    	        	    try 
    	    	        	    {
    	    	        	    	DebugEnterDecision(111, decisionCanBacktrack[111]);
    	    	        	    	int LA111_1 = input.LA(1);
    	    	        	    	
    	    	        	    	// Id again marks an optional withStmt after the point or
    	    	        	    	// noPoint.
    	    	        	    	if ((LA111_1 == Id))
    	    	        	    	{
    	    	        	    	    alt111 = 1;
    	    	        	    	}
    	    	        	    } 
    	    	        	    finally 
    	    	        	    {
    	    	        	    	DebugExitDecision(111);
    	    	        	    }
    	    	        	    switch (alt111) 
    	    	        	    {
    	    	        	        case 1 :
    	    	        	            DebugEnterAlt(1);
    	    	        	            // Krl2.g:0:0: withStmt
    	    	        	            {
    	    	        	            	DebugLocation(367, 7);
    	    	        	            	PushFollow(Follow._withStmt_in_splineBlockStatement9581);
    	    	        	            	withStmt151 = withStmt();
    	    	        	            	PopFollow();
    	    	        	            	stream_withStmt.Add(withStmt151.Tree);

    	    	        	            }
    	    	        	            break;
    	    	        	    
    	    	        	    }
    	    	        	}
    	    	        	finally 
    	    	        	{
    	    	        	    DebugExitSubRule(111);
    	    	        	}

    	    	        	DebugLocation(368, 6);
    	    	        	// Krl2.g:0:0: ( singleBlendingParameter )?
    	    	        	int alt112 = 2;
    	    	        	try 
    	    	        	{
    	    	        	    DebugEnterSubRule(112);
    	    	        	    try 
    	    	        	    {
    	    	        	    	DebugEnterDecision(112, decisionCanBacktrack[112]);
    	    	        	    	int LA112_1 = input.LA(1);
    	    	        	    	
    	    	        	    	// The blending-parameter test uses the same token range as the
    	    	        	    	// other branches.
    	    	        	    	if (((LA112_1 >= CApx && LA112_1 <= CVel)))
    	    	        	    	{
    	    	        	    	    alt112 = 1;
    	    	        	    	}
    	    	        	    } 
    	    	        	    finally 
    	    	        	    {
    	    	        	    	DebugExitDecision(112);
    	    	        	    }
    	    	        	    switch (alt112) 
    	    	        	    {
    	    	        	        case 1 :
    	    	        	            DebugEnterAlt(1);
    	    	        	            // Krl2.g:0:0: singleBlendingParameter
    	    	        	            {
    	    	        	            	DebugLocation(368, 7);
    	    	        	            	PushFollow(Follow._singleBlendingParameter_in_splineBlockStatement9584);
    	    	        	            	singleBlendingParameter152 = singleBlendingParameter();
    	    	        	            	PopFollow();
    	    	        	            	stream_singleBlendingParameter.Add(singleBlendingParameter152.Tree);

    	    	        	            }
    	    	        	            break;
    	    	        	    
    	    	        	    }
    	    	        	}
    	    	        	finally 
    	    	        	{
    	    	        	    DebugExitSubRule(112);
    	    	        	}

    	    	        	DebugLocation(369, 5);
    	    	        	// This is the only Newline matched in the SLin branch, so the
    	    	        	// rewrite's single NextNode takes it.
    	    	        	Newline154 = (IToken)Match(input,Newline,Follow._Newline_in_splineBlockStatement9587); 
    	    	        	stream_Newline.Add(Newline154);



    	    	        	// AST REWRITE
    	    	        	{
    	    	        	retval.Tree = root_0;
    	    	        	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	    	        	root_0 = (object)adaptor.Nil();
    	    	        	// 370:5: -> ^( SLin ( geometricExpression )? ( noPoint )? ( withStmt )? ( singleBlendingParameter )? Newline )
    	    	        	{
    	    	        	    // Krl2.g:371:7: ^( SLin ( geometricExpression )? ( noPoint )? ( withStmt )? ( singleBlendingParameter )? Newline )
    	    	        	    {
    	    	        	    object root_1 = (object)adaptor.Nil();
    	    	        	    // SLin becomes the root, with the same child order as SPl.
    	    	        	    root_1 = (object)adaptor.BecomeRoot(stream_SLin.NextNode(), root_1);

    	    	        	    // Krl2.g:372:13: ( geometricExpression )?
    	    	        	    if (stream_geometricExpression.HasNext)
    	    	        	    {
    	    	        	        // Emitted only when the point form was parsed; for a noPoint,
    	    	        	        // the next block emits that subtree instead.
    	    	        	        adaptor.AddChild(root_1, stream_geometricExpression.NextTree());

    	    	        	    }
    	    	        	    stream_geometricExpression.Reset();
    	    	        	    // Krl2.g:373:13: ( noPoint )?
    	    	        	    if (stream_noPoint.HasNext)
    	    	        	    {
    	    	        	        adaptor.AddChild(root_1, stream_noPoint.NextTree());

    	    	        	    }
    	    	        	    stream_noPoint.Reset();
    	    	        	    // Krl2.g:374:13: ( withStmt )?
    	    	        	    if (stream_withStmt.HasNext)
    	    	        	    {
    	    	        	        adaptor.AddChild(root_1, stream_withStmt.NextTree());

    	    	        	    }
    	    	        	    stream_withStmt.Reset();
    	    	        	    // Krl2.g:375:13: ( singleBlendingParameter )?
    	    	        	    if (stream_singleBlendingParameter.HasNext)
    	    	        	    {
    	    	        	        adaptor.AddChild(root_1, stream_singleBlendingParameter.NextTree());

    	    	        	    }
    	    	        	    stream_singleBlendingParameter.Reset();
    	    	        	    // The terminating Newline is again kept as the last child.
    	    	        	    adaptor.AddChild(root_1, stream_Newline.NextNode());

    	    	        	    adaptor.AddChild(root_0, root_1);
    	    	        	    }

    	    	        	}

    	    	        	retval.Tree = root_0;}
    	    	        }
    	    	        break;
    	    	    case 4 :
    	    	        DebugEnterAlt(4);
    	    	        // Krl2.g:378:4: SCirc geometricExpression Comma geometricExpression ( Comma Id addition )? ( withStmt )? ( singleBlendingParameter )? Newline
    	    	        {
    	    	        	DebugLocation(378, 4);
    	    	        	// Reached only when the token after SCirc can start a geometric
    	    	        	// expression, as the second-token check in the top decision ensures.
    	    	        	SCirc155 = (IToken)Match(input,SCirc,Follow._SCirc_in_splineBlockStatement9627); 
    	    	        	stream_SCirc.Add(SCirc155);

    	    	        	DebugLocation(378, 10);
    	    	        	PushFollow(Follow._geometricExpression_in_splineBlockStatement9631);
    	    	        	// The first point is kept under its own label, because the rewrite
    	    	        	// wraps it in a CircHelpPoint node instead of emitting it in order.
    	    	        	geometricExpression156 = geometricExpression();
    	    	        	PopFollow();
    	    	        	stream_geometricExpression.Add(geometricExpression156.Tree);
    	    	        	DebugLocation(378, 31);
    	    	        	// A Comma must separate the two points. If it is missing, Match fails
    	    	        	// and error handling takes over.
    	    	        	Comma157 = (IToken)Match(input,Comma,Follow._Comma_in_splineBlockStatement9633); 
    	    	        	stream_Comma.Add(Comma157);

    	    	        	DebugLocation(378, 37);
    	    	        	PushFollow(Follow._geometricExpression_in_splineBlockStatement9637);
    	    	        	// The second point is also labelled; the rewrite places it directly
    	    	        	// under SCirc, after the help-point subtree.
    	    	        	geometricExpression158 = geometricExpression();
    	    	        	PopFollow();
    	    	        	stream_geometricExpression.Add(geometricExpression158.Tree);
    	    	        	DebugLocation(379, 38);
    	    	        	// Krl2.g:0:0: ( Comma Id addition )?
    	    	        	int alt113 = 2;
    	    	        	try 
    	    	        	{
    	    	        	    DebugEnterSubRule(113);
    	    	        	    try 
    	    	        	    {
    	    	        	    	DebugEnterDecision(113, decisionCanBacktrack[113]);
    	    	        	    	int LA113_1 = input.LA(1);
    	    	        	    	
    	    	        	    	// A Comma after the second point opens the optional Comma Id
    	    	        	    	// addition clause. Without a Comma, Id160 and addition161 stay
    	    	        	    	// unassigned.
    	    	        	    	if ((LA113_1 == Comma))
    	    	        	    	{
    	    	        	    	    alt113 = 1;
    	    	        	    	}
    	    	        	    } 
    	    	        	    finally 
    	    	        	    {
    	    	        	    	DebugExitDecision(113);
    	    	        	    }
    	    	        	    switch (alt113) 
    	    	        	    {
    	    	        	        case 1 :
    	    	        	            DebugEnterAlt(1);
    	    	        	            // Krl2.g:380:6: Comma Id addition
    	    	        	            {
    	    	        	            	DebugLocation(380, 6);
    	    	        	            	Comma159 = (IToken)Match(input,Comma,Follow._Comma_in_splineBlockStatement9640); 
    	    	        	            	stream_Comma.Add(Comma159);

    	    	        	            	DebugLocation(381, 6);
    	    	        	            	// This Id is later emitted under the name ca. The
    	    	        	            	// Comma tokens themselves are not placed in the tree.
    	    	        	            	Id160 = (IToken)Match(input,Id,Follow._Id_in_splineBlockStatement9644); 
    	    	        	            	stream_Id.Add(Id160);

    	    	        	            	DebugLocation(381, 9);
    	    	        	            	PushFollow(Follow._addition_in_splineBlockStatement9646);
    	    	        	            	// The addition subtree that follows the Id is kept for
    	    	        	            	// the rewrite, which places it after ca.
    	    	        	            	addition161 = addition();
    	    	        	            	PopFollow();
    	    	        	            	stream_addition.Add(addition161.Tree);

    	    	        	            }
    	    	        	            break;
    	    	        	    
    	    	        	    }
    	    	        	}
    	    	        	finally 
    	    	        	{
    	    	        	    DebugExitSubRule(113);
    	    	        	}

    	    	        	DebugLocation(382, 6);
    	    	        	// Krl2.g:0:0: ( withStmt )?
    	    	        	int alt114 = 2;
    	    	        	try 
    	    	        	{
    	    	        	    DebugEnterSubRule(114);
    	    	        	    try 
    	    	        	    {
    	    	        	    	DebugEnterDecision(114, decisionCanBacktrack[114]);
    	    	        	    	int LA114_1 = input.LA(1);
    	    	        	    	
    	    	        	    	// This is checked only after the optional Comma clause, so an
    	    	        	    	// Id here is read as the start of withStmt and not as the
    	    	        	    	// clause's Id.
    	    	        	    	if ((LA114_1 == Id))
    	    	        	    	{
    	    	        	    	    alt114 = 1;
    	    	        	    	}
    	    	        	    } 
    	    	        	    finally 
    	    	        	    {
    	    	        	    	DebugExitDecision(114);
    	    	        	    }
    	    	        	    switch (alt114) 
    	    	        	    {
    	    	        	        case 1 :
    	    	        	            DebugEnterAlt(1);
    	    	        	            // Krl2.g:0:0: withStmt
    	    	        	            {
    	    	        	            	DebugLocation(382, 7);
    	    	        	            	PushFollow(Follow._withStmt_in_splineBlockStatement9650);
    	    	        	            	withStmt162 = withStmt();
    	    	        	            	PopFollow();
    	    	        	            	stream_withStmt.Add(withStmt162.Tree);

    	    	        	            }
    	    	        	            break;
    	    	        	    
    	    	        	    }
    	    	        	}
    	    	        	finally 
    	    	        	{
    	    	        	    DebugExitSubRule(114);
    	    	        	}

    	    	        	DebugLocation(383, 6);
    	    	        	// Krl2.g:0:0: ( singleBlendingParameter )?
    	    	        	int alt115 = 2;
    	    	        	try 
    	    	        	{
    	    	        	    DebugEnterSubRule(115);
    	    	        	    try 
    	    	        	    {
    	    	        	    	DebugEnterDecision(115, decisionCanBacktrack[115]);
    	    	        	    	int LA115_1 = input.LA(1);
    	    	        	    	
    	    	        	    	if (((LA115_1 >= CApx && LA115_1 <= CVel)))
    	    	        	    	{
    	    	        	    	    alt115 = 1;
    	    	        	    	}
    	    	        	    } 
    	    	        	    finally 
    	    	        	    {
    	    	        	    	DebugExitDecision(115);
    	    	        	    }
    	    	        	    switch (alt115) 
    	    	        	    {
    	    	        	        case 1 :
    	    	        	            DebugEnterAlt(1);
    	    	        	            // Krl2.g:0:0: singleBlendingParameter
    	    	        	            {
    	    	        	            	DebugLocation(383, 7);
    	    	        	            	PushFollow(Follow._singleBlendingParameter_in_splineBlockStatement9653);
    	    	        	            	singleBlendingParameter163 = singleBlendingParameter();
    	    	        	            	PopFollow();
    	    	        	            	stream_singleBlendingParameter.Add(singleBlendingParameter163.Tree);

    	    	        	            }
    	    	        	            break;
    	    	        	    
    	    	        	    }
    	    	        	}
    	    	        	finally 
    	    	        	{
    	    	        	    DebugExitSubRule(115);
    	    	        	}

    	    	        	DebugLocation(384, 5);
    	    	        	// The SCirc line ends with its single Newline, which is the one the
    	    	        	// rewrite appends last.
    	    	        	Newline164 = (IToken)Match(input,Newline,Follow._Newline_in_splineBlockStatement9656); 
    	    	        	stream_Newline.Add(Newline164);



    	    	        	// AST REWRITE
    	    	        	{
    	    	        	retval.Tree = root_0;
    	    	        	// Built from the clause's Id token. Id160 stays null when the clause
    	    	        	// did not match, and the HasNext test below then decides whether ca is
    	    	        	// emitted.
    	    	        	RewriteRuleTokenStream stream_ca = new RewriteRuleTokenStream(adaptor, "token ca", Id160);
    	    	        	// Takes the first point's subtree directly from its label rather than
    	    	        	// from the shared geometricExpression stream, so the two points can be
    	    	        	// placed in different positions.
    	    	        	RewriteRuleSubtreeStream stream_helpPoint = new RewriteRuleSubtreeStream(adaptor, "rule helpPoint", geometricExpression156!=null ? geometricExpression156.Tree : null);
    	    	        	// Takes the second point's subtree, which becomes the end point child.
    	    	        	RewriteRuleSubtreeStream stream_point = new RewriteRuleSubtreeStream(adaptor, "rule point", geometricExpression158!=null ? geometricExpression158.Tree : null);
    	    	        	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	    	        	root_0 = (object)adaptor.Nil();
    	    	        	// 385:5: -> ^( SCirc ^( CircHelpPoint helpPoint ) point ( ca )? ( addition )? ( withStmt )? ( singleBlendingParameter )? Newline )
    	    	        	{
    	    	        	    // Krl2.g:386:7: ^( SCirc ^( CircHelpPoint helpPoint ) point ( ca )? ( addition )? ( withStmt )? ( singleBlendingParameter )? Newline )
    	    	        	    {
    	    	        	    object root_1 = (object)adaptor.Nil();
    	    	        	    // SCirc becomes the root of this branch's subtree.
    	    	        	    root_1 = (object)adaptor.BecomeRoot(stream_SCirc.NextNode(), root_1);

    	    	        	    // Krl2.g:389:13: ^( CircHelpPoint helpPoint )
    	    	        	    {
    	    	        	    object root_2 = (object)adaptor.Nil();
    	    	        	    // Create makes an imaginary CircHelpPoint node that has no source
    	    	        	    // token. It becomes the parent of the first point, so that for
    	    	        	    // SCirc A, B the tree is ^(SCirc ^(CircHelpPoint A) B Newline).
    	    	        	    root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(CircHelpPoint, "CircHelpPoint"), root_2);

    	    	        	    // The help point is required in this form, so it is taken without
    	    	        	    // a HasNext test.
    	    	        	    adaptor.AddChild(root_2, stream_helpPoint.NextTree());

    	    	        	    adaptor.AddChild(root_1, root_2);
    	    	        	    }
    	    	        	    // The end point is likewise required; it follows the help-point
    	    	        	    // subtree directly.
    	    	        	    adaptor.AddChild(root_1, stream_point.NextTree());
    	    	        	    // Krl2.g:391:13: ( ca )?
    	    	        	    if (stream_ca.HasNext)
    	    	        	    {
    	    	        	        // ca and addition appear only together, because both come from
    	    	        	        // the same optional clause.
    	    	        	        adaptor.AddChild(root_1, stream_ca.NextNode());

    	    	        	    }
    	    	        	    stream_ca.Reset();
    	    	        	    // ( addition )?
    	    	        	    if (stream_addition.HasNext)
    	    	        	    {
    	    	        	        // The addition subtree follows ca, in the order they were
    	    	        	        // written.
    	    	        	        adaptor.AddChild(root_1, stream_addition.NextTree());

    	    	        	    }
    	    	        	    stream_addition.Reset();
    	    	        	    // Krl2.g:392:13: ( withStmt )?
    	    	        	    if (stream_withStmt.HasNext)
    	    	        	    {
    	    	        	        adaptor.AddChild(root_1, stream_withStmt.NextTree());

    	    	        	    }
    	    	        	    stream_withStmt.Reset();
    	    	        	    // Krl2.g:393:13: ( singleBlendingParameter )?
    	    	        	    if (stream_singleBlendingParameter.HasNext)
    	    	        	    {
    	    	        	        adaptor.AddChild(root_1, stream_singleBlendingParameter.NextTree());

    	    	        	    }
    	    	        	    stream_singleBlendingParameter.Reset();
    	    	        	    // The terminating Newline is appended after all optional parts.
    	    	        	    adaptor.AddChild(root_1, stream_Newline.NextNode());

    	    	        	    adaptor.AddChild(root_0, root_1);
    	    	        	    }

    	    	        	}

    	    	        	retval.Tree = root_0;}
    	    	        }
    	    	        break;
    	    	    case 5 :
    	    	        DebugEnterAlt(5);
    	    	        // Krl2.g:396:4: SCirc noPoint ( Comma Id addition )? ( withStmt )? ( singleBlendingParameter )? Newline
    	    	        {
    	    	        	DebugLocation(396, 4);
    	    	        	// Reached when the token after SCirc is ExclamationMark. This form
    	    	        	// replaces the two points with a single noPoint.
    	    	        	SCirc165 = (IToken)Match(input,SCirc,Follow._SCirc_in_splineBlockStatement9709); 
    	    	        	stream_SCirc.Add(SCirc165);

    	    	        	DebugLocation(396, 10);
    	    	        	PushFollow(Follow._noPoint_in_splineBlockStatement9711);
    	    	        	// noPoint is required in this branch and is parsed directly, without a
    	    	        	// choice.
    	    	        	noPoint166 = noPoint();
    	    	        	PopFollow();
    	    	        	stream_noPoint.Add(noPoint166.Tree);
    	    	        	DebugLocation(397, 3);
    	    	        	// Krl2.g:0:0: ( Comma Id addition )?
    	    	        	int alt116 = 2;
    	    	        	try 
    	    	        	{
    	    	        	    DebugEnterSubRule(116);
    	    	        	    try 
    	    	        	    {
    	    	        	    	DebugEnterDecision(116, decisionCanBacktrack[116]);
    	    	        	    	int LA116_1 = input.LA(1);
    	    	        	    	
    	    	        	    	// The same Comma test as in alternative 4 opens the optional
    	    	        	    	// Comma Id addition clause.
    	    	        	    	if ((LA116_1 == Comma))
    	    	        	    	{
    	    	        	    	    alt116 = 1;
    	    	        	    	}
    	    	        	    } 
    	    	        	    finally 
    	    	        	    {
    	    	        	    	DebugExitDecision(116);
    	    	        	    }
    	    	        	    switch (alt116) 
    	    	        	    {
    	    	        	        case 1 :
    	    	        	            DebugEnterAlt(1);
    	    	        	            // Krl2.g:398:6: Comma Id addition
    	    	        	            {
    	    	        	            	DebugLocation(398, 6);
    	    	        	            	Comma167 = (IToken)Match(input,Comma,Follow._Comma_in_splineBlockStatement9714); 
    	    	        	            	stream_Comma.Add(Comma167);

    	    	        	            	DebugLocation(399, 6);
    	    	        	            	// This Id becomes the ca child, just like Id160 in the
    	    	        	            	// two-point form.
    	    	        	            	Id168 = (IToken)Match(input,Id,Follow._Id_in_splineBlockStatement9718); 
    	    	        	            	stream_Id.Add(Id168);

    	    	        	            	DebugLocation(399, 9);
    	    	        	            	PushFollow(Follow._addition_in_splineBlockStatement9720);
    	    	        	            	addition169 = addition();
    	    	        	            	PopFollow();
    	    	        	            	stream_addition.Add(addition169.Tree);

    	    	        	            }
    	    	        	            break;
    	    	        	    
    	    	        	    }
    	    	        	}
    	    	        	finally 
    	    	        	{
    	    	        	    DebugExitSubRule(116);
    	    	        	}

    	    	        	DebugLocation(400, 6);
    	    	        	// Krl2.g:0:0: ( withStmt )?
    	    	        	int alt117 = 2;
    	    	        	try 
    	    	        	{
    	    	        	    DebugEnterSubRule(117);
    	    	        	    try 
    	    	        	    {
    	    	        	    	DebugEnterDecision(117, decisionCanBacktrack[117]);
    	    	        	    	int LA117_1 = input.LA(1);
    	    	        	    	
    	    	        	    	// The withStmt test comes after the Comma clause, as in the
    	    	        	    	// other SCirc form.
    	    	        	    	if ((LA117_1 == Id))
    	    	        	    	{
    	    	        	    	    alt117 = 1;
    	    	        	    	}
    	    	        	    } 
    	    	        	    finally 
    	    	        	    {
    	    	        	    	DebugExitDecision(117);
    	    	        	    }
    	    	        	    switch (alt117) 
    	    	        	    {
    	    	        	        case 1 :
    	    	        	            DebugEnterAlt(1);
    	    	        	            // Krl2.g:0:0: withStmt
    	    	        	            {
    	    	        	            	DebugLocation(400, 7);
    	    	        	            	PushFollow(Follow._withStmt_in_splineBlockStatement9724);
    	    	        	            	withStmt170 = withStmt();
    	    	        	            	PopFollow();
    	    	        	            	stream_withStmt.Add(withStmt170.Tree);

    	    	        	            }
    	    	        	            break;
    	    	        	    
    	    	        	    }
    	    	        	}
    	    	        	finally 
    	    	        	{
    	    	        	    DebugExitSubRule(117);
    	    	        	}

    	    	        	DebugLocation(401, 3);
    	    	        	// Krl2.g:0:0: ( singleBlendingParameter )?
    	    	        	int alt118 = 2;
    	    	        	try 
    	    	        	{
    	    	        	    DebugEnterSubRule(118);
    	    	        	    try 
    	    	        	    {
    	    	        	    	DebugEnterDecision(118, decisionCanBacktrack[118]);
    	    	        	    	int LA118_1 = input.LA(1);
    	    	        	    	
    	    	        	    	// Same blending-parameter range test as the other branches.
    	    	        	    	if (((LA118_1 >= CApx && LA118_1 <= CVel)))
    	    	        	    	{
    	    	        	    	    alt118 = 1;
    	    	        	    	}
    	    	        	    } 
    	    	        	    finally 
    	    	        	    {
    	    	        	    	DebugExitDecision(118);
    	    	        	    }
    	    	        	    switch (alt118) 
    	    	        	    {
    	    	        	        case 1 :
    	    	        	            DebugEnterAlt(1);
    	    	        	            // Krl2.g:0:0: singleBlendingParameter
    	    	        	            {
    	    	        	            	DebugLocation(401, 4);
    	    	        	            	PushFollow(Follow._singleBlendingParameter_in_splineBlockStatement9727);
    	    	        	            	singleBlendingParameter171 = singleBlendingParameter();
    	    	        	            	PopFollow();
    	    	        	            	stream_singleBlendingParameter.Add(singleBlendingParameter171.Tree);

    	    	        	            }
    	    	        	            break;
    	    	        	    
    	    	        	    }
    	    	        	}
    	    	        	finally 
    	    	        	{
    	    	        	    DebugExitSubRule(118);
    	    	        	}

    	    	        	DebugLocation(402, 5);
    	    	        	// The only Newline of this branch, later appended last under SCirc.
    	    	        	Newline172 = (IToken)Match(input,Newline,Follow._Newline_in_splineBlockStatement9730); 
    	    	        	stream_Newline.Add(Newline172);



    	    	        	// AST REWRITE
    	    	        	{
    	    	        	retval.Tree = root_0;
    	    	        	// Uses Id168; when the optional clause was skipped, the HasNext test
    	    	        	// below leaves ca out.
    	    	        	RewriteRuleTokenStream stream_ca = new RewriteRuleTokenStream(adaptor, "token ca", Id168);
    	    	        	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	    	        	root_0 = (object)adaptor.Nil();
    	    	        	// 403:5: -> ^( SCirc noPoint ( ca )? ( addition )? ( withStmt )? ( singleBlendingParameter )? Newline )
    	    	        	{
    	    	        	    // Krl2.g:404:7: ^( SCirc noPoint ( ca )? ( addition )? ( withStmt )? ( singleBlendingParameter )? Newline )
    	    	        	    {
    	    	        	    object root_1 = (object)adaptor.Nil();
    	    	        	    // SCirc is again the root, this time with noPoint as its first
    	    	        	    // child instead of a CircHelpPoint subtree.
    	    	        	    root_1 = (object)adaptor.BecomeRoot(stream_SCirc.NextNode(), root_1);

    	    	        	    // Taken unconditionally because noPoint was parsed before any
    	    	        	    // optional part.
    	    	        	    adaptor.AddChild(root_1, stream_noPoint.NextTree());
    	    	        	    // ( ca )?
    	    	        	    if (stream_ca.HasNext)
    	    	        	    {
    	    	        	        adaptor.AddChild(root_1, stream_ca.NextNode());

    	    	        	    }
    	    	        	    stream_ca.Reset();
    	    	        	    // ( addition )?
    	    	        	    if (stream_addition.HasNext)
    	    	        	    {
    	    	        	        adaptor.AddChild(root_1, stream_addition.NextTree());

    	    	        	    }
    	    	        	    stream_addition.Reset();
    	    	        	    // Krl2.g:407:13: ( withStmt )?
    	    	        	    if (stream_withStmt.HasNext)
    	    	        	    {
    	    	        	        adaptor.AddChild(root_1, stream_withStmt.NextTree());

    	    	        	    }
    	    	        	    stream_withStmt.Reset();
    	    	        	    // Krl2.g:408:13: ( singleBlendingParameter )?
    	    	        	    if (stream_singleBlendingParameter.HasNext)
    	    	        	    {
    	    	        	        adaptor.AddChild(root_1, stream_singleBlendingParameter.NextTree());

    	    	        	    }
    	    	        	    stream_singleBlendingParameter.Reset();
    	    	        	    // As in the other single-line forms, the Newline is the last
    	    	        	    // child.
    	    	        	    adaptor.AddChild(root_1, stream_Newline.NextNode());

    	    	        	    adaptor.AddChild(root_0, root_1);
    	    	        	    }

    	    	        	}

    	    	        	retval.Tree = root_0;}
    	    	        }
    	    	        break;
    	    	
    	    	}
    	    	// LT(-1) is the last token consumed, normally the final Newline. Together with
    	    	// Start it gives the statement's token span.
    	    	retval.Stop = input.LT(-1);

    	        // RulePostProcessing reduces the nil list root, so the caller receives the
    	        // keyword-rooted subtree itself.
    	        retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    	        // Records the Start and Stop token span on the resulting tree.
    	        adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
    	    }
    		catch (RecognitionException re) 
    	    {
    	        // Reports the error through the parser's error reporting. It is not rethrown, so
    	        // the caller's parse continues.
    	        ReportError(re);
    	        // Recover resynchronises the input using the follow stack that PushFollow built,
    	        // so the enclosing rule can resume after the faulty statement.
    	        Recover(input,re);
    	    // In place of a partial tree, the result becomes an error node spanning from the
    	    // statement's first token to the last token consumed before or during recovery.
    	    retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
    	    
    	    }
    	    finally 
    	    {
            // Trace and rule-exit hooks run on both the success and the failure path.
            TraceOut("splineBlockStatement", 102);
            LeaveRule("splineBlockStatement", 102);
    	    }
    	}
    	finally
    	{
    	    // Closes the debug notification opened at rule entry, even when an exception escapes
    	    // the inner handler.
    	    DebugExitRule(GrammarFileName, "splineBlockStatement");
    	}
    	// The caller always receives retval: a tree on success or an error node after a
    	// recognition error.
    	return retval;

    }
}
}
