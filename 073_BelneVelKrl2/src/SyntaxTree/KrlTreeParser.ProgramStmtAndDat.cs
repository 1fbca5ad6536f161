/*
 * Parses two kinds of input for the KrlTree grammar with the ANTLR 3 runtime: a single program
 * statement, and a whole data file made of entries. Each rule method first records the first
 * lookahead token. It then chooses an alternative by lookahead and calls sub-rule methods between
 * a push and a pop of the follow-set stack, gathering their trees under a nil root built by the
 * shared tree adaptor. datFile is the public entry point: it loops over datEntry, which dispatches
 * to file-attribute, comment or declaration rules, and then rewrites the collected entries and an
 * optional trailing comment into one DatFile node. Every rule catches RecognitionException itself,
 * reports it and recovers, and returns an error node spanning the consumed tokens rather than
 * letting the exception escape.
 */
namespace BelneVel.Krl2.SyntaxTree
{
    using Antlr.Runtime;
using Antlr.Runtime.Tree;
public partial class KrlTreeParser : Parser
{
    #region Rule ProgramStmt

    /// <summary>
    /// Parses one statement or declaration of a program body and returns its subtree. Each of the
    /// 57 alternatives below is a single sub-rule call or a single token, so the result is just
    /// that child's tree once post-processing removes the wrapping nil root.
    /// </summary>
    [GrammarRule("programStmt")]
    private AstParserRuleReturnScope<object,IToken> programStmt() // throws RecognitionException [1]
    {   
        // The return scope carries Start, Stop and Tree. It is returned on the error path too,
        // with Tree replaced by an error node.
        AstParserRuleReturnScope<object,IToken> retval = new AstParserRuleReturnScope<object,IToken>();
        // LT(1) is the first token not yet consumed, so Start marks where this statement begins.
        // Both SetTokenBoundaries and the error node below rely on it.
        retval.Start = input.LT(1);

        // Stays null until an alternative runs. Each alternative replaces it with a fresh nil node
        // that acts as a list container for the one child it adds.
        object root_0 = null;

        // Holders for each alternative's token or sub-rule result. Only the holder belonging to
        // the chosen alternative is assigned during a call.
        IToken Exit130 = null;
        AstParserRuleReturnScope<object,IToken> linStatement39 = null;
        AstParserRuleReturnScope<object,IToken> linRelStatement40 = null;
        AstParserRuleReturnScope<object,IToken> ptpStatement41 = null;
        AstParserRuleReturnScope<object,IToken> asyPtpStmt42 = null;
        AstParserRuleReturnScope<object,IToken> ptpRelStatement43 = null;
        AstParserRuleReturnScope<object,IToken> circStatement44 = null;
        AstParserRuleReturnScope<object,IToken> circRelStatement45 = null;
        AstParserRuleReturnScope<object,IToken> haltStatement46 = null;
        AstParserRuleReturnScope<object,IToken> splineBlockStatement47 = null;
        AstParserRuleReturnScope<object,IToken> ptpSplineBlockStatement48 = null;
        AstParserRuleReturnScope<object,IToken> splineRelStmt49 = null;
        AstParserRuleReturnScope<object,IToken> ifStatement50 = null;
        AstParserRuleReturnScope<object,IToken> forStatement51 = null;
        AstParserRuleReturnScope<object,IToken> loopStmt52 = null;
        AstParserRuleReturnScope<object,IToken> repeatStatement53 = null;
        AstParserRuleReturnScope<object,IToken> switchStatement54 = null;
        AstParserRuleReturnScope<object,IToken> whileStatement55 = null;
        AstParserRuleReturnScope<object,IToken> gotoStatement56 = null;
        AstParserRuleReturnScope<object,IToken> gotoLabel57 = null;
        AstParserRuleReturnScope<object,IToken> assignStatement60 = null;
        AstParserRuleReturnScope<object,IToken> brakeStatement61 = null;
        AstParserRuleReturnScope<object,IToken> brakeFStatement62 = null;
        AstParserRuleReturnScope<object,IToken> callStatement63 = null;
        AstParserRuleReturnScope<object,IToken> continueStatement64 = null;
        AstParserRuleReturnScope<object,IToken> onErrorProceedStatement65 = null;
        AstParserRuleReturnScope<object,IToken> moveEmiStmt66 = null;
        AstParserRuleReturnScope<object,IToken> waitForStatement69 = null;
        AstParserRuleReturnScope<object,IToken> waitSecStatement70 = null;
        AstParserRuleReturnScope<object,IToken> confirmStatement71 = null;
        AstParserRuleReturnScope<object,IToken> trigger72 = null;
        AstParserRuleReturnScope<object,IToken> interruptStmt73 = null;
        AstParserRuleReturnScope<object,IToken> interruptDecl74 = null;
        AstParserRuleReturnScope<object,IToken> resumeStmt75 = null;
        AstParserRuleReturnScope<object,IToken> anOutOnStmt76 = null;
        AstParserRuleReturnScope<object,IToken> anOutOffStmt77 = null;
        AstParserRuleReturnScope<object,IToken> anInOffStmt78 = null;
        AstParserRuleReturnScope<object,IToken> anInOnStmt79 = null;
        AstParserRuleReturnScope<object,IToken> digInStmt80 = null;
        AstParserRuleReturnScope<object,IToken> variableDeclaration81 = null;
        AstParserRuleReturnScope<object,IToken> importDecl82 = null;
        AstParserRuleReturnScope<object,IToken> strucDeclaration83 = null;
        AstParserRuleReturnScope<object,IToken> enumDeclaration84 = null;
        AstParserRuleReturnScope<object,IToken> channelDeclaration85 = null;
        AstParserRuleReturnScope<object,IToken> signalDeclaration86 = null;
        AstParserRuleReturnScope<object,IToken> returnStatement87 = null;
        AstParserRuleReturnScope<object,IToken> extDeclaration88 = null;
        AstParserRuleReturnScope<object,IToken> extFctDeclaration89 = null;
        AstParserRuleReturnScope<object,IToken> extPDeclaration90 = null;
        AstParserRuleReturnScope<object,IToken> extFctPDeclaration91 = null;
        AstParserRuleReturnScope<object,IToken> constVelStatement92 = null;
        AstParserRuleReturnScope<object,IToken> stopWhenStmt93 = null;
        AstParserRuleReturnScope<object,IToken> timeBlockStatement94 = null;
        AstParserRuleReturnScope<object,IToken> asyStopStatement95 = null;
        AstParserRuleReturnScope<object,IToken> asyCancelStatement96 = null;
        AstParserRuleReturnScope<object,IToken> asyContStatement97 = null;
        AstParserRuleReturnScope<object,IToken> newline98 = null;

        // Tree node built from the Exit token; only alternative 56 sets it.
        object Exit130_tree=null;

        try 
    	{
            // This initial value is overwritten by the prediction below before the switch reads
            // it.
            int alt27 = 57;
            try 
            {
                // dfa27 inspects as many lookahead tokens as it needs without consuming any, and
                // returns an alternative number from 1 to 57 that matches a switch case. When no
                // alternative fits, it throws NoViableAltException.
                alt27 = dfa27.Predict(input);
            }
            catch (NoViableAltException nvae) 
            {
            	// Rethrowing passes the prediction failure to the outer RecognitionException
            	// handler, which reports it and returns an error node. In the ANTLR 3 runtime,
            	// NoViableAltException is a RecognitionException.
            	throw;
            }
            // Case order gives no priority: dfa27 has already picked the alternative. Every case
            // follows one pattern: a new nil root, push the follow set, call the sub-rule, pop the
            // follow set, then attach the sub-rule's tree.
            switch (alt27) 
            {
                case 1 :
                    // KrlTree.g:509:4: linStatement
                    {
                    	// A nil root is a childless list node. Adding the sub-rule tree to it and
                    	// post-processing at the end leave the sub-rule tree itself as this rule's
                    	// result, so a linStatement subtree comes back unwrapped.
                    	root_0 = (object)adaptor.Nil();

                    	// The pushed follow set tells error recovery inside the sub-rule which
                    	// tokens may legally come after it at this point, so a resync can stop
                    	// there. PopFollow must run after every such call to keep the follow stack
                    	// balanced.
                    	PushFollow(Follow._linStatement_in_programStmt5031);
                    	linStatement39 = linStatement();
                    	PopFollow();

                    	// The child may be an error node if the sub-rule recovered from a syntax
                    	// error. It is attached like any other tree, so the caller keeps parsing.
                    	adaptor.AddChild(root_0, linStatement39.Tree);

                    }
                    break;
                case 2 :
                    // KrlTree.g:510:4: linRelStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._linRelStatement_in_programStmt5034);
                    	linRelStatement40 = linRelStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, linRelStatement40.Tree);

                    }
                    break;
                case 3 :
                    // KrlTree.g:511:4: ptpStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._ptpStatement_in_programStmt5039);
                    	ptpStatement41 = ptpStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, ptpStatement41.Tree);

                    }
                    break;
                case 4 :
                    // KrlTree.g:512:4: asyPtpStmt
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._asyPtpStmt_in_programStmt5043);
                    	asyPtpStmt42 = asyPtpStmt();
                    	PopFollow();

                    	adaptor.AddChild(root_0, asyPtpStmt42.Tree);

                    }
                    break;
                case 5 :
                    // KrlTree.g:513:4: ptpRelStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._ptpRelStatement_in_programStmt5047);
                    	ptpRelStatement43 = ptpRelStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, ptpRelStatement43.Tree);

                    }
                    break;
                case 6 :
                    // KrlTree.g:514:4: circStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._circStatement_in_programStmt5052);
                    	circStatement44 = circStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, circStatement44.Tree);

                    }
                    break;
                case 7 :
                    // KrlTree.g:515:4: circRelStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._circRelStatement_in_programStmt5056);
                    	circRelStatement45 = circRelStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, circRelStatement45.Tree);

                    }
                    break;
                case 8 :
                    // KrlTree.g:516:4: haltStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._haltStatement_in_programStmt5060);
                    	haltStatement46 = haltStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, haltStatement46.Tree);

                    }
                    break;
                case 9 :
                    // KrlTree.g:517:4: splineBlockStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._splineBlockStatement_in_programStmt5064);
                    	splineBlockStatement47 = splineBlockStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, splineBlockStatement47.Tree);

                    }
                    break;
                case 10 :
                    // KrlTree.g:518:4: ptpSplineBlockStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._ptpSplineBlockStatement_in_programStmt5068);
                    	ptpSplineBlockStatement48 = ptpSplineBlockStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, ptpSplineBlockStatement48.Tree);

                    }
                    break;
                case 11 :
                    // KrlTree.g:519:4: splineRelStmt
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._splineRelStmt_in_programStmt5072);
                    	splineRelStmt49 = splineRelStmt();
                    	PopFollow();

                    	adaptor.AddChild(root_0, splineRelStmt49.Tree);

                    }
                    break;
                case 12 :
                    // KrlTree.g:521:4: ifStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._ifStatement_in_programStmt5082);
                    	ifStatement50 = ifStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, ifStatement50.Tree);

                    }
                    break;
                case 13 :
                    // KrlTree.g:522:4: forStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._forStatement_in_programStmt5086);
                    	forStatement51 = forStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, forStatement51.Tree);

                    }
                    break;
                case 14 :
                    // KrlTree.g:523:4: loopStmt
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._loopStmt_in_programStmt5090);
                    	loopStmt52 = loopStmt();
                    	PopFollow();

                    	adaptor.AddChild(root_0, loopStmt52.Tree);

                    }
                    break;
                case 15 :
                    // KrlTree.g:524:4: repeatStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._repeatStatement_in_programStmt5094);
                    	repeatStatement53 = repeatStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, repeatStatement53.Tree);

                    }
                    break;
                case 16 :
                    // KrlTree.g:525:4: switchStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._switchStatement_in_programStmt5098);
                    	switchStatement54 = switchStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, switchStatement54.Tree);

                    }
                    break;
                case 17 :
                    // KrlTree.g:526:4: whileStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._whileStatement_in_programStmt5102);
                    	whileStatement55 = whileStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, whileStatement55.Tree);

                    }
                    break;
                case 18 :
                    // KrlTree.g:527:4: gotoStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._gotoStatement_in_programStmt5106);
                    	gotoStatement56 = gotoStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, gotoStatement56.Tree);

                    }
                    break;
                case 19 :
                    // KrlTree.g:528:4: gotoLabel
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._gotoLabel_in_programStmt5110);
                    	gotoLabel57 = gotoLabel();
                    	PopFollow();

                    	adaptor.AddChild(root_0, gotoLabel57.Tree);

                    }
                    break;
                case 20 :
                    // KrlTree.g:534:4: assignStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	// The sub-rule is entered without re-checking lookahead; it relies on
                    	// dfa27's choice, and any mismatch inside it is handled by that rule's own
                    	// error handling.
                    	PushFollow(Follow._assignStatement_in_programStmt5120);
                    	assignStatement60 = assignStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, assignStatement60.Tree);

                    }
                    break;
                case 21 :
                    // KrlTree.g:535:4: brakeStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._brakeStatement_in_programStmt5125);
                    	brakeStatement61 = brakeStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, brakeStatement61.Tree);

                    }
                    break;
                case 22 :
                    // KrlTree.g:536:4: brakeFStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._brakeFStatement_in_programStmt5129);
                    	brakeFStatement62 = brakeFStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, brakeFStatement62.Tree);

                    }
                    break;
                case 23 :
                    // KrlTree.g:537:4: callStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._callStatement_in_programStmt5133);
                    	callStatement63 = callStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, callStatement63.Tree);

                    }
                    break;
                case 24 :
                    // KrlTree.g:538:4: continueStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._continueStatement_in_programStmt5137);
                    	continueStatement64 = continueStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, continueStatement64.Tree);

                    }
                    break;
                case 25 :
                    // KrlTree.g:539:4: onErrorProceedStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._onErrorProceedStatement_in_programStmt5141);
                    	onErrorProceedStatement65 = onErrorProceedStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, onErrorProceedStatement65.Tree);

                    }
                    break;
                case 26 :
                    // KrlTree.g:540:4: moveEmiStmt
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._moveEmiStmt_in_programStmt5145);
                    	moveEmiStmt66 = moveEmiStmt();
                    	PopFollow();

                    	adaptor.AddChild(root_0, moveEmiStmt66.Tree);

                    }
                    break;
                case 27 :
                    // KrlTree.g:543:4: waitForStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._waitForStatement_in_programStmt5155);
                    	waitForStatement69 = waitForStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, waitForStatement69.Tree);

                    }
                    break;
                case 28 :
                    // KrlTree.g:544:4: waitSecStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._waitSecStatement_in_programStmt5159);
                    	waitSecStatement70 = waitSecStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, waitSecStatement70.Tree);

                    }
                    break;
                case 29 :
                    // KrlTree.g:545:4: confirmStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._confirmStatement_in_programStmt5163);
                    	confirmStatement71 = confirmStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, confirmStatement71.Tree);

                    }
                    break;
                case 30 :
                    // KrlTree.g:547:4: trigger
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._trigger_in_programStmt5174);
                    	trigger72 = trigger();
                    	PopFollow();

                    	adaptor.AddChild(root_0, trigger72.Tree);

                    }
                    break;
                case 31 :
                    // KrlTree.g:548:4: interruptStmt
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._interruptStmt_in_programStmt5178);
                    	interruptStmt73 = interruptStmt();
                    	PopFollow();

                    	adaptor.AddChild(root_0, interruptStmt73.Tree);

                    }
                    break;
                case 32 :
                    // KrlTree.g:549:4: interruptDecl
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._interruptDecl_in_programStmt5183);
                    	interruptDecl74 = interruptDecl();
                    	PopFollow();

                    	adaptor.AddChild(root_0, interruptDecl74.Tree);

                    }
                    break;
                case 33 :
                    // KrlTree.g:550:4: resumeStmt
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._resumeStmt_in_programStmt5187);
                    	resumeStmt75 = resumeStmt();
                    	PopFollow();

                    	adaptor.AddChild(root_0, resumeStmt75.Tree);

                    }
                    break;
                case 34 :
                    // KrlTree.g:552:4: anOutOnStmt
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._anOutOnStmt_in_programStmt5191);
                    	anOutOnStmt76 = anOutOnStmt();
                    	PopFollow();

                    	adaptor.AddChild(root_0, anOutOnStmt76.Tree);

                    }
                    break;
                case 35 :
                    // KrlTree.g:553:4: anOutOffStmt
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._anOutOffStmt_in_programStmt5195);
                    	anOutOffStmt77 = anOutOffStmt();
                    	PopFollow();

                    	adaptor.AddChild(root_0, anOutOffStmt77.Tree);

                    }
                    break;
                case 36 :
                    // KrlTree.g:555:4: anInOffStmt
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._anInOffStmt_in_programStmt5199);
                    	anInOffStmt78 = anInOffStmt();
                    	PopFollow();

                    	adaptor.AddChild(root_0, anInOffStmt78.Tree);

                    }
                    break;
                case 37 :
                    // KrlTree.g:556:4: anInOnStmt
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._anInOnStmt_in_programStmt5202);
                    	anInOnStmt79 = anInOnStmt();
                    	PopFollow();

                    	adaptor.AddChild(root_0, anInOnStmt79.Tree);

                    }
                    break;
                case 38 :
                    // KrlTree.g:557:4: digInStmt
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._digInStmt_in_programStmt5206);
                    	digInStmt80 = digInStmt();
                    	PopFollow();

                    	adaptor.AddChild(root_0, digInStmt80.Tree);

                    }
                    break;
                case 39 :
                    // KrlTree.g:563:4: variableDeclaration
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._variableDeclaration_in_programStmt5216);
                    	// Declarations share this dispatch with executable statements, so any
                    	// place that accepts programStmt also accepts a variable declaration.
                    	variableDeclaration81 = variableDeclaration();
                    	PopFollow();

                    	adaptor.AddChild(root_0, variableDeclaration81.Tree);

                    }
                    break;
                case 40 :
                    // KrlTree.g:568:4: importDecl
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._importDecl_in_programStmt5226);
                    	importDecl82 = importDecl();
                    	PopFollow();

                    	adaptor.AddChild(root_0, importDecl82.Tree);

                    }
                    break;
                case 41 :
                    // KrlTree.g:569:4: strucDeclaration
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._strucDeclaration_in_programStmt5230);
                    	strucDeclaration83 = strucDeclaration();
                    	PopFollow();

                    	adaptor.AddChild(root_0, strucDeclaration83.Tree);

                    }
                    break;
                case 42 :
                    // KrlTree.g:570:4: enumDeclaration
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._enumDeclaration_in_programStmt5234);
                    	enumDeclaration84 = enumDeclaration();
                    	PopFollow();

                    	adaptor.AddChild(root_0, enumDeclaration84.Tree);

                    }
                    break;
                case 43 :
                    // KrlTree.g:571:4: channelDeclaration
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._channelDeclaration_in_programStmt5238);
                    	channelDeclaration85 = channelDeclaration();
                    	PopFollow();

                    	adaptor.AddChild(root_0, channelDeclaration85.Tree);

                    }
                    break;
                case 44 :
                    // KrlTree.g:572:4: signalDeclaration
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._signalDeclaration_in_programStmt5248);
                    	signalDeclaration86 = signalDeclaration();
                    	PopFollow();

                    	adaptor.AddChild(root_0, signalDeclaration86.Tree);

                    }
                    break;
                case 45 :
                    // KrlTree.g:573:4: returnStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._returnStatement_in_programStmt5252);
                    	returnStatement87 = returnStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, returnStatement87.Tree);

                    }
                    break;
                case 46 :
                    // KrlTree.g:580:4: extDeclaration
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._extDeclaration_in_programStmt5263);
                    	extDeclaration88 = extDeclaration();
                    	PopFollow();

                    	adaptor.AddChild(root_0, extDeclaration88.Tree);

                    }
                    break;
                case 47 :
                    // KrlTree.g:581:4: extFctDeclaration
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._extFctDeclaration_in_programStmt5267);
                    	extFctDeclaration89 = extFctDeclaration();
                    	PopFollow();

                    	adaptor.AddChild(root_0, extFctDeclaration89.Tree);

                    }
                    break;
                case 48 :
                    // KrlTree.g:582:4: extPDeclaration
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._extPDeclaration_in_programStmt5271);
                    	extPDeclaration90 = extPDeclaration();
                    	PopFollow();

                    	adaptor.AddChild(root_0, extPDeclaration90.Tree);

                    }
                    break;
                case 49 :
                    // KrlTree.g:583:4: extFctPDeclaration
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._extFctPDeclaration_in_programStmt5274);
                    	extFctPDeclaration91 = extFctPDeclaration();
                    	PopFollow();

                    	adaptor.AddChild(root_0, extFctPDeclaration91.Tree);

                    }
                    break;
                case 50 :
                    // KrlTree.g:586:4: constVelStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._constVelStatement_in_programStmt5284);
                    	constVelStatement92 = constVelStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, constVelStatement92.Tree);

                    }
                    break;
                case 51 :
                    // KrlTree.g:587:4: stopWhenStmt
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._stopWhenStmt_in_programStmt5288);
                    	stopWhenStmt93 = stopWhenStmt();
                    	PopFollow();

                    	adaptor.AddChild(root_0, stopWhenStmt93.Tree);

                    }
                    break;
                case 52 :
                    // KrlTree.g:588:4: timeBlockStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._timeBlockStatement_in_programStmt5292);
                    	timeBlockStatement94 = timeBlockStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, timeBlockStatement94.Tree);

                    }
                    break;
                case 53 :
                    // KrlTree.g:589:4: asyStopStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._asyStopStatement_in_programStmt5296);
                    	asyStopStatement95 = asyStopStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, asyStopStatement95.Tree);

                    }
                    break;
                case 54 :
                    // KrlTree.g:590:4: asyCancelStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._asyCancelStatement_in_programStmt5300);
                    	asyCancelStatement96 = asyCancelStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, asyCancelStatement96.Tree);

                    }
                    break;
                case 55 :
                    // KrlTree.g:591:4: asyContStatement
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._asyContStatement_in_programStmt5304);
                    	asyContStatement97 = asyContStatement();
                    	PopFollow();

                    	adaptor.AddChild(root_0, asyContStatement97.Tree);

                    }
                    break;
                case 56 :
                    // KrlTree.g:593:4: Exit
                    {
                    	root_0 = (object)adaptor.Nil();

                    	// Exit is matched as a bare token, with no sub-rule call. Match consumes
                    	// it when it is the current token and uses the given follow set for its
                    	// mismatch recovery when it is not.
                    	Exit130=(IToken)Match(input,Exit,Follow._Exit_in_programStmt5314); 
                    	// adaptor.Create wraps the token in a tree node so it can be attached like
                    	// a sub-rule tree. This alternative's result is a single Exit leaf.
                    	Exit130_tree = (object)adaptor.Create(Exit130);
                    	adaptor.AddChild(root_0, Exit130_tree);


                    }
                    break;
                case 57 :
                    // KrlTree.g:594:4: newline
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._newline_in_programStmt5326);
                    	// The newline rule is one of the statement alternatives. Whatever it
                    	// matches yields a statement result of its own and appears in the caller's
                    	// tree like any other statement.
                    	newline98 = newline();
                    	PopFollow();

                    	adaptor.AddChild(root_0, newline98.Tree);

                    }
                    break;

            }
            // LT(-1) is the last token consumed, so Start through Stop spans exactly the tokens of
            // the chosen alternative.
            retval.Stop = input.LT(-1);


        	// RulePostProcessing collapses a nil root that has a single child into that child.
        	// That is the case for every alternative here, because each adds exactly one child.
        	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
        	// Stores the token index range on the result tree, so the node carries the span of
        	// source tokens it came from.
        	adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

        }

        catch (RecognitionException e) 
    	{
            // ReportError passes the problem to the recognizer's error reporting. Recover then
            // consumes tokens until it reaches one in the combined follow sets; if the last error
            // happened at the same input position, it first consumes one token, so a repeating
            // failure cannot loop forever.
            ReportError(e);
            Recover(input,e);
    		// The error node covers the tokens from Start to the last one consumed, including
    		// those skipped during recovery. It replaces Tree so the caller still receives a node
    		// to attach.
    		retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);	
        }
        finally 
    	{
        }
        // Returned on both paths. Callers read Tree and must expect an error node when the input
        // did not match.
        return retval;
    }
    #endregion
    #region Rule DatFile

    /// <summary>
    /// Parses a complete data file: zero or more datEntry items, then an optional final Comment not
    /// followed by a Newline, then EOF. It rewrites them into one DatFile node whose children are
    /// the entries in order, followed by the comment if there is one. Callers start data-file
    /// parsing at this public method.
    /// </summary>
    [GrammarRule("datFile")]
    public AstParserRuleReturnScope<object,IToken> datFile() // throws RecognitionException [1]
    {   
        AstParserRuleReturnScope<object,IToken> retval = new AstParserRuleReturnScope<object,IToken>();
        // Start is the file's first token, so on success the DatFile node's token range covers the
        // whole token stream up to EOF.
        retval.Start = input.LT(1);

        object root_0 = null;

        // Holds the optional trailing Comment token. It stays null when the file ends without one,
        // and the rewrite then adds no comment child.
        IToken c = null;
        IToken EOF132 = null;
        AstParserRuleReturnScope<object,IToken> datEntry133 = null;

        // Rewrite streams buffer the matched tokens and sub-rule trees so the rewrite step can
        // rebuild them under a new DatFile root. The string argument only names the stream in the
        // runtime's error messages.
        RewriteRuleTokenStream stream_Comment = new RewriteRuleTokenStream(adaptor,"token Comment");
        // EOF is collected here, but the rewrite never reads this stream, so the end-of-file token
        // does not appear in the DatFile tree.
        RewriteRuleTokenStream stream_EOF = new RewriteRuleTokenStream(adaptor,"token EOF");
        RewriteRuleSubtreeStream stream_datEntry = new RewriteRuleSubtreeStream(adaptor,"rule datEntry");
        try 
    	{
            // KrlTree.g:669:3: ( ( datEntry )* (c= Comment )? EOF -> ^( DatFile ( datEntry )* ( $c)? ) )
            // KrlTree.g:670:3: ( datEntry )* (c= Comment )? EOF
            {
            	// KrlTree.g:670:3: ( datEntry )*
            	while (true) 
            	{
            	    // Decides for each iteration whether another datEntry follows: 1 continues the
            	    // loop and 2 ends it.
            	    int alt28 = 2;
            	    try 
            	    {
            	        // Peeks at one token without consuming it.
            	        int LA28_0 = input.LA(1);

            	        // The loop continues on a file-attribute token, Defdat, Newline, or a
            	        // Comment whose next token is a Newline. The attribute test uses the
            	        // numeric range FileAttribAccess..FileAttribParam, so it depends on those
            	        // token types being numbered together. A Comment followed by anything
            	        // else, for example Comment then EOF, stops the loop so that Comment can
            	        // be taken as the trailing comment below.
            	        if ( ((LA28_0 >= FileAttribAccess && LA28_0 <= FileAttribParam) || LA28_0 == FileAttribRel || LA28_0 == FileAttribUser || LA28_0 == Defdat || LA28_0 == Newline || (LA28_0 == Comment && input.LA(2) == Newline)) )
            	        {
            	            alt28 = 1;
            	        }


            	    }
            		finally 	
            		{
            	    }
            	    // Any other token leaves the loop. It must then be a Comment or EOF, otherwise
            	    // the EOF match below reports a mismatch.
            	    if (alt28 != 1) 
            		{
            	        break;
            	    }

            	    // KrlTree.g:0:0: datEntry
            	    PushFollow(Follow._datEntry_in_datFile5345);
            	    // datEntry handles its own syntax errors and returns an error node. A bad
            	    // entry therefore becomes an error tree in the buffered list rather than
            	    // ending the loop.
            	    datEntry133 = datEntry();
            	    PopFollow();

            	    // Entry trees are buffered in parse order; the rewrite replays them as DatFile
            	    // children.
            	    stream_datEntry.Add(datEntry133.Tree);
            	}

            	// KrlTree.g:672:3: (c= Comment )?
            	int alt29 = 2;
            	try 
            	{
            	    int LA29_0 = input.LA(1);

            	    // After the loop, a Comment here can only be one whose next token is not a
            	    // Newline, because the loop already passed every Comment followed by a Newline
            	    // to datEntry.
            	    if ( (LA29_0 == Comment) )
            	    {
            	        alt29 = 1;
            	    }
            	}
            	finally 	
            	{
            	}
            	switch (alt29) 
            	{
            	    case 1 :
            	        // KrlTree.g:0:0: c= Comment
            	        {
            	        	// Matching consumes the token and binds it to label c; adding it to
            	        	// the stream makes it available to the rewrite.
            	        	c=(IToken)Match(input,Comment,Follow._Comment_in_datFile5348);  
            	        	stream_Comment.Add(c);


            	        }
            	        break;

            	}

            	// The file must end here. Any other token, such as a second Comment after the
            	// trailing one or a token outside the datEntry set, is a mismatch that Match
            	// reports, either recovering or throwing to the handler below.
            	EOF132=(IToken)Match(input,EOF,Follow._EOF_in_datFile5351);  
            	stream_EOF.Add(EOF132);



            									// AST REWRITE
            									// elements:          datEntry, c
            									// token labels:      c
            									// rule labels:       retval
            									retval.Tree = root_0;
            									RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            									// A fresh nil root receives the rebuilt tree. The
            									// trees built during matching are reached only
            									// through the rewrite streams.
            									root_0 = (object)adaptor.Nil();
            									// 674:4: -> ^( DatFile ( datEntry )* ( $c)? )
            									{
            									    // KrlTree.g:675:5: ^( DatFile ( datEntry )* ( $c)? )
            									    {
            									    // BecomeRoot makes an imaginary DatFile node, which
            									    // has no source token, only the DatFile type and the
            									    // given text, the root of the new subtree.
            									    object root_1 = (object)adaptor.Nil();
            									    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(DatFile, "DatFile"), root_1);

            									    // KrlTree.g:675:15: ( datEntry )*
            									    while ( stream_datEntry.HasNext )
            									    {
            									        // Adds every buffered entry tree in parse order. For
            									        // entries A and B plus trailing comment C, the
            									        // result is DatFile(A, B, C). With no entries and no
            									        // comment, DatFile has no children at all.
            									        adaptor.AddChild(root_1, stream_datEntry.NextTree());

            									    }
            									    // Reset rewinds the stream cursor, so a later read
            									    // in the same rewrite would see the entries again.
            									    stream_datEntry.Reset();
            									    // KrlTree.g:675:25: ( $c)?
            									    if (stream_Comment.HasNext)
            									    {
            									        // NextNode makes a new node from the buffered
            									        // Comment token and places it after all the entries.
            									        adaptor.AddChild(root_1, stream_Comment.NextNode());

            									    }
            									    stream_Comment.Reset();

            									    // Attaching DatFile to the nil root lets the
            									    // post-processing below reduce the result to the
            									    // DatFile node itself.
            									    adaptor.AddChild(root_0, root_1);
            									    }

            									}

            									retval.Tree = root_0;

            }

            retval.Stop = input.LT(-1);


            	// With a single DatFile child under the nil root, RulePostProcessing returns
            	// DatFile as the rule's tree.
            	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            	adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

        }

        catch (RecognitionException e) 
    	{
            // A RecognitionException from the loop, the comment match or the EOF match ends up
            // here. The whole result becomes one error node, and the entries collected so far are
            // not used, because the rewrite never ran.
            ReportError(e);
            Recover(input,e);
    		retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);	
        }
        finally 
    	{
        }
        return retval;
    }

    #endregion
    #region Rule DatEntry

    // $ANTLR start "datEntry"
    // KrlTree.g:678:1: datEntry : ( fileAttrib | comment | declarationList );
    [GrammarRule("datEntry")]
    private AstParserRuleReturnScope<object,IToken> datEntry() // throws RecognitionException [1]
    {   
        AstParserRuleReturnScope<object,IToken> retval = new AstParserRuleReturnScope<object,IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        AstParserRuleReturnScope<object,IToken> fileAttrib99 = null;
        AstParserRuleReturnScope<object,IToken> comment100 = null;
        AstParserRuleReturnScope<object,IToken> declarationList101 = null;


        try 
    	{
            // Chosen from the first token alone: 1 for file attributes, 2 for Comment or Newline,
            // and 3 for Defdat.
            int alt31 = 3;
            try 
            {
                int LA31_1 = input.LA(1);

                // This attribute test mirrors the one in datFile's loop, including the
                // FileAttribAccess..FileAttribParam range. The two must stay in step, or datFile
                // could enter its loop on a token that datEntry rejects.
                if ( ((LA31_1 >= FileAttribAccess && LA31_1 <= FileAttribParam) || LA31_1 == FileAttribRel || LA31_1 == FileAttribUser) )
                {
                    alt31 = 1;
                }
                else if ( (LA31_1 == Comment || LA31_1 == Newline) )
                {
                    // A lone Newline or any Comment goes to the comment rule. datFile only calls
                    // this method on a Comment when a Newline follows it.
                    alt31 = 2;
                }
                else if ( (LA31_1 == Defdat) )
                {
                    alt31 = 3;
                }
                else 
                {
                    // Raised when the current token is outside all three sets. Within datFile this
                    // cannot happen, because the loop guard checks the same tokens first.
                    NoViableAltException nvae_d30s0 =
                        new NoViableAltException("", 30, 0, input);

                    throw nvae_d30s0;
                }
            }
            catch (NoViableAltException nvae) 
            {
            	// Rethrown to the outer handler, which reports it and returns an error node.
            	throw;
            }
            switch (alt31) 
            {
                case 1 :
                    // KrlTree.g:679:3: fileAttrib
                    {
                    	// Each alternative wraps one sub-rule tree in a nil root that
                    	// post-processing removes. datEntry's tree is therefore the fileAttrib,
                    	// comment or declarationList tree itself.
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._fileAttrib_in_datEntry5382);
                    	fileAttrib99 = fileAttrib();
                    	PopFollow();

                    	adaptor.AddChild(root_0, fileAttrib99.Tree);

                    }
                    break;
                case 2 :
                    // KrlTree.g:680:4: comment
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._comment_in_datEntry5386);
                    	comment100 = comment();
                    	PopFollow();

                    	adaptor.AddChild(root_0, comment100.Tree);

                    }
                    break;
                case 3 :
                    // KrlTree.g:681:4: declarationList
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._declarationList_in_datEntry5390);
                    	// Prediction only peeks, so Defdat is still the current token when
                    	// declarationList is called.
                    	declarationList101 = declarationList();
                    	PopFollow();

                    	adaptor.AddChild(root_0, declarationList101.Tree);

                    }
                    break;

            }
            // LT(-1) is the last token the chosen sub-rule consumed, which closes this entry's
            // token range.
            retval.Stop = input.LT(-1);


        	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
        	adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

        }

        catch (RecognitionException e) 
    	{
            // Reports the error and resyncs using the follow set that datFile pushed, so the
            // datFile loop can continue with the next entry.
            ReportError(e);
            Recover(input,e);
    		retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);	
        }
        finally 
    	{
        }
        // The returned Tree is either the single sub-rule tree or an error node covering the
        // tokens consumed for this entry.
        return retval;
    }
    #endregion
}
}
