/*
 * Parses a function definition and the statements inside it, building an abstract syntax tree
 * through the ANTLR runtime's tree adaptor. The function method reads a signature, then calls
 * programStmt repeatedly while the next token's type is in a fixed set of accepted types, and
 * finally requires an EndFct token. Each programStmt call asks the prediction DFA dfa18 which of
 * its 54 alternatives applies. It then hands off to the matching sub-rule, or matches a bare
 * Newline token itself. Both methods share the parser's input token stream, tree adaptor and
 * follow-set stack, and every sub-rule call is bracketed by PushFollow and PopFollow so error
 * recovery stays balanced. On a recognition error each method reports it, resynchronises the token
 * stream and returns an error node in place of a normal tree.
 */
namespace BelneVel.Krl2.Parsing {
using System;
using System.Collections.Generic;
using Antlr.Runtime;
using IList = System.Collections.IList;
using ArrayList = System.Collections.ArrayList;

using IDictionary = System.Collections.IDictionary;
using Hashtable = System.Collections.Hashtable;

using Antlr.Runtime.Tree;


public partial class KrlParser : Parser {

    // $ANTLR start "function"
    // Krl.g:346:1: function : functionSignature ( programStmt )* EndFct -> ^( Function functionSignature ( programStmt )* EndFct ) ;
    [GrammarRule("function")]
    public AstParserRuleReturnScope<object, IToken> function() // throws RecognitionException [1]
    {   
        // The return scope carries the rule's start token, stop token and finished tree. Callers
        // read its Tree property, and every nested rule call used here returns the same shape, so
        // results can be chained without conversion.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        // Start is the first token the rule will consume, read by lookahead before anything is
        // matched. Both the error node and the final token boundaries span from this token, so it
        // must be captured before any sub-rule runs.
        retval.Start = input.LT(1);

        // root_0 stays null until the rewrite step. The function tree is assembled only after the
        // signature, the statements and EndFct have all been consumed, so a failure part way
        // through never leaves a half-built tree in it.
        object root_0 = null;

        IToken EndFct3 = null;
        // Holds the signature rule's whole result; only its Tree is used later, as the first child
        // of the Function node.
        AstParserRuleReturnScope<object, IToken> functionSignature1 = default(AstParserRuleReturnScope<object, IToken>);

        // Holds only the most recent statement result and is overwritten on each loop pass.
        // Earlier results are not lost, because each tree is pushed into stream_programStmt as
        // soon as it is parsed.
        AstParserRuleReturnScope<object, IToken> programStmt2 = default(AstParserRuleReturnScope<object, IToken>);


        // The rewrite streams collect matched pieces in the order they were parsed, so the rewrite
        // step can rebuild them under a new root. The description strings only label the streams
        // in runtime error messages and do not affect the tree.
        RewriteRuleTokenStream stream_EndFct = new RewriteRuleTokenStream(adaptor,"token EndFct");
        RewriteRuleSubtreeStream stream_programStmt = new RewriteRuleSubtreeStream(adaptor,"rule programStmt");
        RewriteRuleSubtreeStream stream_functionSignature = new RewriteRuleSubtreeStream(adaptor,"rule functionSignature");
        try 
    	{
            // Krl.g:347:4: ( functionSignature ( programStmt )* EndFct -> ^( Function functionSignature ( programStmt )* EndFct ) )
            // Krl.g:348:4: functionSignature ( programStmt )* EndFct
            {
            	// Pushing this follow set before the sub-rule tells recovery inside
            	// functionSignature which tokens may validly come next at this point. The matching
            	// PopFollow must run right after the call, or later recovery would consult a stale
            	// set.
            	PushFollow(Follow._functionSignature_in_function4545);
            	functionSignature1 = functionSignature();
            	PopFollow();

            	// Only the subtree is stored; the signature's token span is not kept separately.
            	// It becomes the first child of the Function node during the rewrite.
            	stream_functionSignature.Add(functionSignature1.Tree);
            	// Krl.g:348:22: ( programStmt )*
            	while (true) 
            	{
            	    // alt19 starts at 2, meaning leave the loop, and becomes 1 only when the next
            	    // token's type passes the membership test below. One token of lookahead
            	    // decides whether another statement starts; which kind of statement it is, is
            	    // left to programStmt.
            	    int alt19 = 2;
            	    // LA(1) returns the type of the next token without consuming it, so the test
            	    // below can be repeated on each pass without moving the stream.
            	    int LA19_0 = input.LA(1);

            	    // The test mixes named token-type constants, as ranges and single values, with
            	    // literal token-type numbers. Any type outside all of them ends the statement
            	    // list. Newline is in the set, so a blank line inside the body is parsed as a
            	    // statement and does not end the function.
            	    if ( (LA19_0 >= 8 && LA19_0 <= 9) || (LA19_0 >= AsyCancel && LA19_0 <= AsyStop) || LA19_0 == 33 || LA19_0 == 40 || (LA19_0 >= Cast_From && LA19_0 <= Channel) || (LA19_0 >= Char && LA19_0 <= Circ) || LA19_0 == CircRel || (LA19_0 >= Confirm && LA19_0 <= Continue) || (LA19_0 >= Copen && LA19_0 <= Cwrite) || LA19_0 == 79 || LA19_0 == 87 || LA19_0 == 106 || LA19_0 == 114 || (LA19_0 >= Ext && LA19_0 <= ExtP) || (LA19_0 >= Extfct && LA19_0 <= ExtfctP) || LA19_0 == For || (LA19_0 >= Global && LA19_0 <= Goto) || LA19_0 == 147 || LA19_0 == 151 || (LA19_0 >= If && LA19_0 <= Interrupt) || (LA19_0 >= Lin && LA19_0 <= LinRel) || LA19_0 == 177 || LA19_0 == 183 || LA19_0 == Newline || LA19_0 == 197 || LA19_0 == 210 || (LA19_0 >= PtpRel && LA19_0 <= Ptp_Spline) || LA19_0 == Pulse || (LA19_0 >= Real && LA19_0 <= Return) || (LA19_0 >= SCirc && LA19_0 <= SPtpRel) || LA19_0 == 234 || LA19_0 == 238 || LA19_0 == 242 || (LA19_0 >= Stop && LA19_0 <= Struc) || (LA19_0 >= Switch && LA19_0 <= Swrite) || (LA19_0 >= TimeBlockEnd && LA19_0 <= TimeBlockStart) || LA19_0 == 255 || LA19_0 == 268 || LA19_0 == While )
            	    {
            	        alt19 = 1;
            	    }

            	    // Breaking here passes control to the EndFct match. For example, a body of two
            	    // statements followed by EndFct runs the loop body twice; on the third check
            	    // the lookahead is EndFct, alt19 stays 2 and the loop exits.
            	    if (alt19 != 1)
            	        break;

            	    // Krl.g:348:24: programStmt
            	    PushFollow(Follow._programStmt_in_function4547);
            	    // programStmt makes its own, possibly multi-token, decision among its
            	    // alternatives. This loop only guarantees that the first token belongs to the
            	    // accepted set.
            	    programStmt2 = programStmt();
            	    PopFollow();

            	    // Statement trees build up in source order. An empty body leaves the stream
            	    // empty, which the rewrite handles by adding no statement children rather than
            	    // failing.
            	    stream_programStmt.Add(programStmt2.Tree);
            	}

            	// If the next token is not EndFct, Match either recovers in place or throws a
            	// RecognitionException. A throw sends control to the catch block, which skips the
            	// rewrite entirely.
            	EndFct3 = (IToken)Match(input,EndFct,Follow._EndFct_in_function4550); 
            	stream_EndFct.Add(EndFct3);



            	// AST REWRITE
            	// elements:          functionSignature, EndFct, programStmt
            	// rule labels:       retval
            	retval.Tree = root_0;
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	// A nil root is a placeholder list node with no token of its own.
            	// RulePostProcessing removes it at the end when it holds exactly one child.
            	root_0 = (object)adaptor.Nil();
            	// 349:4: -> ^( Function functionSignature ( programStmt )* EndFct )
            	{
            	    // Krl.g:349:7: ^( Function functionSignature ( programStmt )* EndFct )
            	    {
            	    // root_1 will become the Function node that heads the whole result.
            	    object root_1 = (object)adaptor.Nil();
            	    // BecomeRoot makes a new Function node the parent of the empty nil list. The
            	    // call returns that Function node, so root_1 now refers to it and the children
            	    // below attach under it.
            	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(Function, "Function"), root_1);

            	    // NextTree takes the single signature tree collected earlier. It is always
            	    // present here, because reaching this point means functionSignature returned
            	    // and its tree was added to the stream.
            	    adaptor.AddChild(root_1, stream_functionSignature.NextTree());
            	    // Krl.g:350:7: ( programStmt )*
            	    while ( stream_programStmt.HasNext )
            	    {
            	        // Each statement tree is appended after the signature in the order it was
            	        // parsed, so the child order mirrors the source order of the body.
            	        adaptor.AddChild(root_1, stream_programStmt.NextTree());

            	    }
            	    // Reset only moves the stream's read cursor back to the start; the collected
            	    // trees stay in the stream.
            	    stream_programStmt.Reset();
            	    // EndFct gets its own subtree. BecomeRoot on an empty nil list with the EndFct
            	    // token node returns just that node, which is then appended as the last child.
            	    // For a body of two statements the finished tree is Function(signature, stmt1,
            	    // stmt2, EndFct).
            	    object root_2 = (object)adaptor.Nil();
            	    root_2 = (object)adaptor.BecomeRoot(stream_EndFct.NextNode(), root_2);

            	    adaptor.AddChild(root_1, root_2);

            	    // After this, root_0 is a nil list with exactly one child, the Function node,
            	    // which is what lets post-processing collapse it.
            	    adaptor.AddChild(root_0, root_1);
            	    }

            	}

            	// This assignment is provisional; the tree is replaced by the post-processed
            	// version once the stop token is known.
            	retval.Tree = root_0;
            }

            // LT(-1) is the last token consumed, which on a clean parse is EndFct. The rule's
            // token span therefore runs from the signature's first token through EndFct.
            retval.Stop = input.LT(-1);

            // RulePostProcessing collapses a nil root that has a single child into that child. The
            // returned tree is therefore rooted at the Function node itself rather than at an
            // unlabelled list.
            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            // Recording the start and stop tokens on the tree lets later consumers map the
            // Function node back to its source token range.
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

        }
        catch (RecognitionException e)
    	{
            // ReportError emits the diagnostic. Recover then skips input until it reaches a token
            // in the current follow set, so the caller can continue parsing after the malformed
            // function.
            ReportError(e);
            Recover(input, e);
    	    // The error node spans from the rule's first token to the last token consumed during
    	    // recovery and replaces any tree built so far. Callers therefore receive an error node
    	    // rather than a partial Function tree.
    	    retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);
        }
        finally 
    	{
        }
        // The same scope is returned on the success path and the error path; the empty finally
        // block does no cleanup.
        return retval;
    }
    // $ANTLR end "function"

    // $ANTLR start "programStmt"
    // Krl.g:479:1: programStmt : ( linStatement | linRelStatement | ptpStatement | asyPtpStatement | ptpRelStatement | circStatement | circRelStatement | haltStatement | splineBlockStatement | ptpSplineBlockStatement | splineRelStmt | ifStatement | forStatement | loopStmt | repeatStatement | switchStatement | whileStatement | gotoStatement | gotoLabel | assignStmt | brakeStatement | callStmt | continueStatement | onErrorProceedStatement | moveEmiStmt | waitForStatement | waitSecStatement | confirmStatement | trigger | interruptStmt | interruptDecl | resumeStmt | analogOutStmt | analogInStmt | digInStmt | variableDeclaration | importDecl | strucDeclaration | enumDeclaration | channelDeclaration | signalDeclaration | returnStatement | extDeclaration | extFctDeclaration | extPDeclaration | extFctPDeclaration | constVelStatement | stopWhenStmt | asyStopStatement | asyCancelStatement | asyContStatement | timeBlockStatement | exitStatement | Newline );
    [GrammarRule("programStmt")]
    private AstParserRuleReturnScope<object, IToken> programStmt() // throws RecognitionException [1]
    {   
        // Same return-scope pattern as function: the start token is captured first, and the tree
        // and stop token are filled in once the chosen alternative finishes.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        // root_0 is set only inside a switch case, so each alternative starts from a fresh nil
        // root.
        object root_0 = null;

        IToken Newline77 = null;
        // There is one result variable per alternative. During a call only the variable for the
        // predicted alternative is assigned, and the rest keep their default value.
        AstParserRuleReturnScope<object, IToken> linStatement4 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> linRelStatement5 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> ptpStatement6 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> asyPtpStatement7 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> ptpRelStatement8 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> circStatement9 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> circRelStatement10 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> haltStatement11 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> splineBlockStatement12 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> ptpSplineBlockStatement13 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> splineRelStmt14 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> ifStatement15 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> forStatement16 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> loopStmt17 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> repeatStatement18 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> switchStatement19 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> whileStatement20 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> gotoStatement21 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> gotoLabel22 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> assignStmt23 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> brakeStatement24 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> callStmt25 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> continueStatement26 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> onErrorProceedStatement27 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> moveEmiStmt28 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> waitForStatement29 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> waitSecStatement30 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> confirmStatement31 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> trigger32 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> interruptStmt33 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> interruptDecl34 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> resumeStmt35 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> analogOutStmt36 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> analogInStmt37 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> digInStmt38 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> variableDeclaration39 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> importDecl40 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> strucDeclaration41 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> enumDeclaration42 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> channelDeclaration43 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> signalDeclaration44 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> returnStatement45 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> extDeclaration46 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> extFctDeclaration47 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> extPDeclaration48 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> extFctPDeclaration49 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> constVelStatement50 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> stopWhenStmt51 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> asyStopStatement52 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> asyCancelStatement53 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> asyContStatement54 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> timeBlockStatement55 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> exitStatement56 = default(AstParserRuleReturnScope<object, IToken>);


        // Newline is the only alternative matched here as a raw token, not through a sub-rule. It
        // alone needs a token variable and a separately created tree node; every other alternative
        // returns its tree ready-made.
        object Newline77_tree=null;

        try 
    	{
            // The initial 54 is overwritten at once by the prediction, so it never selects a case
            // by itself.
            int alt20 = 54;
            // The DFA may examine more than one token to return an alternative number from 1 to
            // 54. If no alternative fits the input, the runtime raises a recognition error, which
            // is handled by the catch block below.
            alt20 = dfa18.Predict(input);
            // Case numbers must match the alternative numbers the DFA returns. Reordering or
            // removing a case without changing the DFA would send input to the wrong sub-rule.
            switch (alt20) 
            {
                case 1:
                    // Krl.g:481:4: linStatement
                    {
                    	// Every case follows one pattern: create a nil root, parse one sub-rule
                    	// under its own follow set, and add that rule's tree as the nil root's
                    	// only child.
                    	root_0 = (object)adaptor.Nil();

                    	// Each call site pushes its own follow set, so recovery inside the
                    	// sub-rule resynchronises on tokens that may follow a statement at this
                    	// point.
                    	PushFollow(Follow._linStatement_in_programStmt4590);
                    	linStatement4 = linStatement();
                    	PopFollow();

                    	// With one child under the nil root, post-processing returns that child
                    	// unchanged. programStmt therefore adds no wrapper node: a lin statement
                    	// reaches the caller as exactly the tree linStatement built.
                    	adaptor.AddChild(root_0, linStatement4.Tree);

                    }
                    break;
                // Relative motions, the spline blocks and the circular-move variants each have
                // their own alternative and sub-rule; the DFA, not the order of these cases,
                // decides among them.
                case 2:
                    // Krl.g:482:5: linRelStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._linRelStatement_in_programStmt4593);
                    	linRelStatement5 = linRelStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, linRelStatement5.Tree);

                    }
                    break;
                case 3:
                    // Krl.g:483:4: ptpStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._ptpStatement_in_programStmt4598);
                    	ptpStatement6 = ptpStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, ptpStatement6.Tree);

                    }
                    break;
                case 4:
                    // Krl.g:484:4: asyPtpStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._asyPtpStatement_in_programStmt4602);
                    	asyPtpStatement7 = asyPtpStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, asyPtpStatement7.Tree);

                    }
                    break;
                case 5:
                    // Krl.g:485:4: ptpRelStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._ptpRelStatement_in_programStmt4606);
                    	ptpRelStatement8 = ptpRelStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, ptpRelStatement8.Tree);

                    }
                    break;
                case 6:
                    // Krl.g:486:5: circStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._circStatement_in_programStmt4611);
                    	circStatement9 = circStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, circStatement9.Tree);

                    }
                    break;
                case 7:
                    // Krl.g:487:5: circRelStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._circRelStatement_in_programStmt4615);
                    	circRelStatement10 = circRelStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, circRelStatement10.Tree);

                    }
                    break;
                case 8:
                    // Krl.g:488:4: haltStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._haltStatement_in_programStmt4619);
                    	haltStatement11 = haltStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, haltStatement11.Tree);

                    }
                    break;
                case 9:
                    // Krl.g:489:5: splineBlockStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._splineBlockStatement_in_programStmt4623);
                    	splineBlockStatement12 = splineBlockStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, splineBlockStatement12.Tree);

                    }
                    break;
                case 10:
                    // Krl.g:490:5: ptpSplineBlockStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._ptpSplineBlockStatement_in_programStmt4627);
                    	ptpSplineBlockStatement13 = ptpSplineBlockStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, ptpSplineBlockStatement13.Tree);

                    }
                    break;
                case 11:
                    // Krl.g:491:5: splineRelStmt
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._splineRelStmt_in_programStmt4631);
                    	splineRelStmt14 = splineRelStmt();
                    	PopFollow();

                    	adaptor.AddChild(root_0, splineRelStmt14.Tree);

                    }
                    break;
                case 12:
                    // Krl.g:493:4: ifStatement
                    {
                    	// Control-flow forms are just further alternatives here. Any statements
                    	// nested inside them are parsed by their own sub-rules, not by this
                    	// switch.
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._ifStatement_in_programStmt4641);
                    	ifStatement15 = ifStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, ifStatement15.Tree);

                    }
                    break;
                case 13:
                    // Krl.g:494:4: forStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._forStatement_in_programStmt4645);
                    	forStatement16 = forStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, forStatement16.Tree);

                    }
                    break;
                case 14:
                    // Krl.g:495:4: loopStmt
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._loopStmt_in_programStmt4649);
                    	loopStmt17 = loopStmt();
                    	PopFollow();

                    	adaptor.AddChild(root_0, loopStmt17.Tree);

                    }
                    break;
                case 15:
                    // Krl.g:496:4: repeatStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._repeatStatement_in_programStmt4653);
                    	repeatStatement18 = repeatStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, repeatStatement18.Tree);

                    }
                    break;
                case 16:
                    // Krl.g:497:4: switchStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._switchStatement_in_programStmt4657);
                    	switchStatement19 = switchStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, switchStatement19.Tree);

                    }
                    break;
                case 17:
                    // Krl.g:498:4: whileStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._whileStatement_in_programStmt4661);
                    	whileStatement20 = whileStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, whileStatement20.Tree);

                    }
                    break;
                case 18:
                    // Krl.g:499:4: gotoStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._gotoStatement_in_programStmt4665);
                    	gotoStatement21 = gotoStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, gotoStatement21.Tree);

                    }
                    break;
                case 19:
                    // Krl.g:500:4: gotoLabel
                    {
                    	// A goto label is accepted anywhere a statement is, so labels and
                    	// statements can be mixed freely within the list function builds.
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._gotoLabel_in_programStmt4669);
                    	gotoLabel22 = gotoLabel();
                    	PopFollow();

                    	adaptor.AddChild(root_0, gotoLabel22.Tree);

                    }
                    break;
                case 20:
                    // Krl.g:505:4: assignStmt
                    {
                    	// Assignments are one alternative among many. The DFA has to tell them
                    	// apart from other statements that begin with the same kind of token,
                    	// which is why this method predicts with a DFA rather than with function's
                    	// one-token test.
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._assignStmt_in_programStmt4679);
                    	assignStmt23 = assignStmt();
                    	PopFollow();

                    	adaptor.AddChild(root_0, assignStmt23.Tree);

                    }
                    break;
                case 21:
                    // Krl.g:506:4: brakeStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._brakeStatement_in_programStmt4684);
                    	brakeStatement24 = brakeStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, brakeStatement24.Tree);

                    }
                    break;
                case 22:
                    // Krl.g:507:4: callStmt
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._callStmt_in_programStmt4688);
                    	callStmt25 = callStmt();
                    	PopFollow();

                    	adaptor.AddChild(root_0, callStmt25.Tree);

                    }
                    break;
                case 23:
                    // Krl.g:508:4: continueStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._continueStatement_in_programStmt4692);
                    	continueStatement26 = continueStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, continueStatement26.Tree);

                    }
                    break;
                case 24:
                    // Krl.g:509:4: onErrorProceedStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._onErrorProceedStatement_in_programStmt4696);
                    	onErrorProceedStatement27 = onErrorProceedStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, onErrorProceedStatement27.Tree);

                    }
                    break;
                case 25:
                    // Krl.g:510:4: moveEmiStmt
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._moveEmiStmt_in_programStmt4700);
                    	moveEmiStmt28 = moveEmiStmt();
                    	PopFollow();

                    	adaptor.AddChild(root_0, moveEmiStmt28.Tree);

                    }
                    break;
                case 26:
                    // Krl.g:512:4: waitForStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._waitForStatement_in_programStmt4710);
                    	waitForStatement29 = waitForStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, waitForStatement29.Tree);

                    }
                    break;
                case 27:
                    // Krl.g:513:4: waitSecStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._waitSecStatement_in_programStmt4714);
                    	waitSecStatement30 = waitSecStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, waitSecStatement30.Tree);

                    }
                    break;
                case 28:
                    // Krl.g:514:4: confirmStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._confirmStatement_in_programStmt4718);
                    	confirmStatement31 = confirmStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, confirmStatement31.Tree);

                    }
                    break;
                case 29:
                    // Krl.g:516:4: trigger
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._trigger_in_programStmt4729);
                    	trigger32 = trigger();
                    	PopFollow();

                    	adaptor.AddChild(root_0, trigger32.Tree);

                    }
                    break;
                case 30:
                    // Krl.g:517:4: interruptStmt
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._interruptStmt_in_programStmt4733);
                    	interruptStmt33 = interruptStmt();
                    	PopFollow();

                    	adaptor.AddChild(root_0, interruptStmt33.Tree);

                    }
                    break;
                case 31:
                    // Krl.g:518:4: interruptDecl
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._interruptDecl_in_programStmt4738);
                    	interruptDecl34 = interruptDecl();
                    	PopFollow();

                    	adaptor.AddChild(root_0, interruptDecl34.Tree);

                    }
                    break;
                case 32:
                    // Krl.g:519:4: resumeStmt
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._resumeStmt_in_programStmt4742);
                    	resumeStmt35 = resumeStmt();
                    	PopFollow();

                    	adaptor.AddChild(root_0, resumeStmt35.Tree);

                    }
                    break;
                case 33:
                    // Krl.g:521:4: analogOutStmt
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._analogOutStmt_in_programStmt4746);
                    	analogOutStmt36 = analogOutStmt();
                    	PopFollow();

                    	adaptor.AddChild(root_0, analogOutStmt36.Tree);

                    }
                    break;
                case 34:
                    // Krl.g:522:5: analogInStmt
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._analogInStmt_in_programStmt4750);
                    	analogInStmt37 = analogInStmt();
                    	PopFollow();

                    	adaptor.AddChild(root_0, analogInStmt37.Tree);

                    }
                    break;
                case 35:
                    // Krl.g:523:5: digInStmt
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._digInStmt_in_programStmt4754);
                    	digInStmt38 = digInStmt();
                    	PopFollow();

                    	adaptor.AddChild(root_0, digInStmt38.Tree);

                    }
                    break;
                case 36:
                    // Krl.g:530:4: variableDeclaration
                    {
                    	// Declarations share the statement list with executable statements. This
                    	// method applies no ordering, so a declaration may follow executable
                    	// statements within the same body.
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._variableDeclaration_in_programStmt4764);
                    	variableDeclaration39 = variableDeclaration();
                    	PopFollow();

                    	adaptor.AddChild(root_0, variableDeclaration39.Tree);

                    }
                    break;
                case 37:
                    // Krl.g:531:4: importDecl
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._importDecl_in_programStmt4774);
                    	importDecl40 = importDecl();
                    	PopFollow();

                    	adaptor.AddChild(root_0, importDecl40.Tree);

                    }
                    break;
                case 38:
                    // Krl.g:532:4: strucDeclaration
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._strucDeclaration_in_programStmt4778);
                    	strucDeclaration41 = strucDeclaration();
                    	PopFollow();

                    	adaptor.AddChild(root_0, strucDeclaration41.Tree);

                    }
                    break;
                case 39:
                    // Krl.g:533:4: enumDeclaration
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._enumDeclaration_in_programStmt4782);
                    	enumDeclaration42 = enumDeclaration();
                    	PopFollow();

                    	adaptor.AddChild(root_0, enumDeclaration42.Tree);

                    }
                    break;
                case 40:
                    // Krl.g:534:4: channelDeclaration
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._channelDeclaration_in_programStmt4786);
                    	channelDeclaration43 = channelDeclaration();
                    	PopFollow();

                    	adaptor.AddChild(root_0, channelDeclaration43.Tree);

                    }
                    break;
                case 41:
                    // Krl.g:535:5: signalDeclaration
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._signalDeclaration_in_programStmt4796);
                    	signalDeclaration44 = signalDeclaration();
                    	PopFollow();

                    	adaptor.AddChild(root_0, signalDeclaration44.Tree);

                    }
                    break;
                case 42:
                    // Krl.g:536:5: returnStatement
                    {
                    	// Parsing a return statement does not end the statement list in function.
                    	// Only the lookahead test there stops the loop.
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._returnStatement_in_programStmt4800);
                    	returnStatement45 = returnStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, returnStatement45.Tree);

                    }
                    break;
                case 43:
                    // Krl.g:538:4: extDeclaration
                    {
                    	// The Ext, ExtFct, ExtP and ExtFctP declaration forms each have their own
                    	// alternative, matching the separate token ranges accepted by function's
                    	// lookahead test.
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._extDeclaration_in_programStmt4811);
                    	extDeclaration46 = extDeclaration();
                    	PopFollow();

                    	adaptor.AddChild(root_0, extDeclaration46.Tree);

                    }
                    break;
                case 44:
                    // Krl.g:539:4: extFctDeclaration
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._extFctDeclaration_in_programStmt4815);
                    	extFctDeclaration47 = extFctDeclaration();
                    	PopFollow();

                    	adaptor.AddChild(root_0, extFctDeclaration47.Tree);

                    }
                    break;
                case 45:
                    // Krl.g:540:4: extPDeclaration
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._extPDeclaration_in_programStmt4819);
                    	extPDeclaration48 = extPDeclaration();
                    	PopFollow();

                    	adaptor.AddChild(root_0, extPDeclaration48.Tree);

                    }
                    break;
                case 46:
                    // Krl.g:541:4: extFctPDeclaration
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._extFctPDeclaration_in_programStmt4822);
                    	extFctPDeclaration49 = extFctPDeclaration();
                    	PopFollow();

                    	adaptor.AddChild(root_0, extFctPDeclaration49.Tree);

                    }
                    break;
                case 47:
                    // Krl.g:543:5: constVelStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._constVelStatement_in_programStmt4832);
                    	constVelStatement50 = constVelStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, constVelStatement50.Tree);

                    }
                    break;
                case 48:
                    // Krl.g:545:4: stopWhenStmt
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._stopWhenStmt_in_programStmt4836);
                    	stopWhenStmt51 = stopWhenStmt();
                    	PopFollow();

                    	adaptor.AddChild(root_0, stopWhenStmt51.Tree);

                    }
                    break;
                case 49:
                    // Krl.g:546:4: asyStopStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._asyStopStatement_in_programStmt4841);
                    	asyStopStatement52 = asyStopStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, asyStopStatement52.Tree);

                    }
                    break;
                case 50:
                    // Krl.g:547:5: asyCancelStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._asyCancelStatement_in_programStmt4845);
                    	asyCancelStatement53 = asyCancelStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, asyCancelStatement53.Tree);

                    }
                    break;
                case 51:
                    // Krl.g:548:6: asyContStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._asyContStatement_in_programStmt4849);
                    	asyContStatement54 = asyContStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, asyContStatement54.Tree);

                    }
                    break;
                case 52:
                    // Krl.g:549:4: timeBlockStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._timeBlockStatement_in_programStmt4853);
                    	timeBlockStatement55 = timeBlockStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, timeBlockStatement55.Tree);

                    }
                    break;
                case 53:
                    // Krl.g:551:4: exitStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._exitStatement_in_programStmt4863);
                    	exitStatement56 = exitStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, exitStatement56.Tree);

                    }
                    break;
                case 54:
                    // Krl.g:554:4: Newline
                    {
                    	// The nil root is still created here so that this case, like all the
                    	// others, produces a tree post-processing can collapse.
                    	root_0 = (object)adaptor.Nil();

                    	// Match consumes the Newline token. Create wraps it in a single tree node,
                    	// so a blank line yields a one-node tree in the same position as any other
                    	// statement's subtree.
                    	Newline77 = (IToken)Match(input,Newline,Follow._Newline_in_programStmt4875); 
                    	Newline77_tree = (object)adaptor.Create(Newline77);
                    	adaptor.AddChild(root_0, Newline77_tree);

                    }
                    break;

            }
            // LT(-1) is the last token the chosen alternative consumed. In the Newline case that
            // is the Newline token itself, so Start and Stop are the same token.
            retval.Stop = input.LT(-1);

            // Collapsing the nil root turns its single child into the result. The caller then sees
            // the sub-rule's tree, or the Newline node, with no extra list node around it.
            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            // Token boundaries are set on the collapsed tree, so the recorded span belongs to the
            // returned node and not to the nil placeholder.
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

        }
        catch (RecognitionException e)
    	{
            // Prediction failures and a mismatched Newline land here. After reporting, Recover
            // skips tokens up to the current follow set so function's loop can keep going.
            ReportError(e);
            Recover(input, e);
    	    // The error node spans from the statement's first token to the last one consumed
    	    // during recovery, and function stores it as an ordinary statement child.
    	    retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);
        }
        finally 
    	{
        }
        // Returned on both paths; the empty finally block performs no cleanup.
        return retval;
    }
    // $ANTLR end "programStmt"
    }
    }
