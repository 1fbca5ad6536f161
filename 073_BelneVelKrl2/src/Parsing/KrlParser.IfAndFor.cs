/*
 * Parses an If…EndIf block and a For…EndFor loop with the ANTLR 3 runtime, and rewrites each into
 * an AST whose keyword tokens are the roots of subtrees. Both methods take the same path: they
 * match tokens from input in order and call expression, addition, assignStmtWithoutComment and
 * programStmt for the nested parts. They collect every matched token and subtree in rewrite
 * streams, then build the output tree from those streams through the shared adaptor. Bodies are
 * parsed in loops that go on while one token of lookahead can start a programStmt, so a body may
 * be empty. Each method returns a scope holding the tree plus its first and last tokens; on a
 * RecognitionException the tree is an error node instead.
 */
using System.Collections.Generic;
using Antlr.Runtime;
using Antlr.Runtime.Tree;

namespace BelneVel.Krl2.Parsing {
public partial class KrlParser {
    // $ANTLR start "ifStatement"
    // Krl2.g:211:1: ifStatement : If expression Then Newline ( programStmt )* ( Else Newline ( programStmt )* )? EndIf Newline -> ^( If expression ^( Then $firstNewline thenstmts ) ( ^( Else $secondNewline elseStmts ) )? ^( EndIf $lastNewline ) ) ;
    [GrammarRule("ifStatement")]
    public AstParserRuleReturnScope<object, IToken> ifStatement() {
        // Start is read before anything is consumed; together with Stop it sets the token span of
        // the returned tree, or of the error node built in the catch block.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        // The three Newline tokens are labeled one by one so the rewrite can place each under its
        // own keyword subtree (Then, Else, EndIf), rather than drawing them in order from the
        // shared stream_Newline.
        IToken firstNewline = null;
        IToken secondNewline = null;
        IToken lastNewline = null;
        IToken If119 = null;
        IToken Then121 = null;
        IToken Else129 = null;
        IToken EndIf131 = null;
        // These split the statement trees by branch; each stays null until the first statement of
        // its branch is parsed, so an empty branch leaves it null.
        List<object> thenstmts = null;
        List<object> elseStmts = null;
        AstParserRuleReturnScope<object, IToken> expression120 = null;
        AstParserRuleReturnScope<object, IToken> programStmt122 = null;
        AstParserRuleReturnScope<object, IToken> programStmt130 = null;

        // Each rewrite stream collects what was matched for one grammar element; the rewrite below
        // pulls from them with NextNode or NextTree to assemble the tree.
        RewriteRuleTokenStream stream_EndIf = new RewriteRuleTokenStream(adaptor, "token EndIf");
        RewriteRuleTokenStream stream_Else = new RewriteRuleTokenStream(adaptor, "token Else");
        RewriteRuleTokenStream stream_Then = new RewriteRuleTokenStream(adaptor, "token Then");
        RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor, "token Newline");
        RewriteRuleTokenStream stream_If = new RewriteRuleTokenStream(adaptor, "token If");
        RewriteRuleSubtreeStream stream_expression = new RewriteRuleSubtreeStream(adaptor, "rule expression");
        RewriteRuleSubtreeStream stream_programStmt = new RewriteRuleSubtreeStream(adaptor, "rule programStmt");
        try {
            // Krl2.g:212:5: ( If expression Then Newline ( programStmt )* ( Else Newline ( programStmt )* )? EndIf Newline -> ^( If expression ^( Then $firstNewline thenstmts ) ( ^( Else $secondNewline elseStmts ) )? ^( EndIf $lastNewline ) ) )
            // Krl2.g:213:9: If expression Then Newline ( programStmt )* ( Else Newline ( programStmt )* )? EndIf Newline
            {
                // Match consumes the expected token type; the Follow set passed with it is what
                // the recognizer uses to resynchronize if the token doesn't match.
                If119 = (IToken)this.Match(input, KrlParser.If, KrlParser.Follow._If_in_ifStatement7281);
                stream_If.Add(If119);

                // PushFollow and PopFollow bracket the nested call, so that error recovery inside
                // expression knows which tokens may legally follow it here.
                PushFollow(KrlParser.Follow._expression_in_ifStatement7283);
                expression120 = expression();
                PopFollow();

                stream_expression.Add(expression120.Tree);
                Then121 = (IToken)this.Match(input, KrlParser.Then, KrlParser.Follow._Then_in_ifStatement7285);
                stream_Then.Add(Then121);

                // A Newline right after Then is required, so a statement written on the same line
                // as Then doesn't match this rule.
                firstNewline = (IToken)this.Match(input, KrlParser.Newline, KrlParser.Follow._Newline_in_ifStatement7290);
                stream_Newline.Add(firstNewline);

                // Krl2.g:217:18: ( programStmt )*
                while (true) {
                    // alt31 is 1 when another statement follows and 2 when the loop should stop.
                    int alt31 = 2;
                    try {
                        int LA31_0 = input.LA(1);

                        // The condition lists every token type that can start a programStmt, as
                        // named constants, single type numbers and ranges. Newline is included, so
                        // blank lines inside the body parse as statements; If and For are
                        // included, so nested blocks are parsed recursively.
                        if (((LA31_0 >= 8 && LA31_0 <= 9) || (LA31_0 >= AsyCancel && LA31_0 <= AsyStop) || LA31_0 == 33 || LA31_0 == 40 || (LA31_0 >= Cast_From && LA31_0 <= Channel) || (LA31_0 >= Char && LA31_0 <= Circ) || LA31_0 == CircRel || (LA31_0 >= Confirm && LA31_0 <= Continue) || (LA31_0 >= Copen && LA31_0 <= Cwrite) || LA31_0 == 79 || LA31_0 == 87 || LA31_0 == 106 || LA31_0 == 114 || (LA31_0 >= Ext && LA31_0 <= ExtP) || (LA31_0 >= Extfct && LA31_0 <= ExtfctP) || LA31_0 == For || (LA31_0 >= Global && LA31_0 <= Goto) || LA31_0 == 147 || LA31_0 == Id || (LA31_0 >= If && LA31_0 <= Interrupt) || (LA31_0 >= Lin && LA31_0 <= LinRel) || LA31_0 == 177 || LA31_0 == 183 || LA31_0 == Newline || LA31_0 == 197 || LA31_0 == 210 || (LA31_0 >= PtpRel && LA31_0 <= Ptp_Spline) || LA31_0 == Pulse || (LA31_0 >= Real && LA31_0 <= Return) || (LA31_0 >= SCirc && LA31_0 <= SPtpRel) || LA31_0 == 234 || LA31_0 == 238 || LA31_0 == 242 || (LA31_0 >= Stop && LA31_0 <= Struc) || (LA31_0 >= Switch && LA31_0 <= Swrite) || (LA31_0 >= TimeBlockEnd && LA31_0 <= TimeBlockStart) || LA31_0 == 255 || LA31_0 == 268 || LA31_0 == While)) {
                            alt31 = 1;
                        }
                    } finally {
                        ;
                    }
                    // Any other token, such as Else or EndIf, ends the then-branch and is dealt
                    // with by the steps below.
                    if (alt31 != 1) {
                        break;
                    }
                    // Krl2.g:217:19: programStmt
                    {
                        PushFollow(KrlParser.Follow._programStmt_in_ifStatement7294);
                        programStmt122 = programStmt();
                        PopFollow();

                        // Each tree goes into the shared programStmt stream and into thenstmts;
                        // the rewrite reads only thenstmts, which keeps then-statements apart from
                        // the else-statements that also land in the shared stream.
                        stream_programStmt.Add(programStmt122.Tree);
                        if (thenstmts == null) {
                            thenstmts = new List<object>();
                        }
                        thenstmts.Add(programStmt122.Tree);
                    }
                }

                // Krl2.g:217:32: ( Else Newline ( programStmt )* )?
                int alt34 = 2;
                try {
                    int LA34_0 = input.LA(1);

                    // The Else branch is entered only when the very next token is Else; otherwise
                    // parsing goes straight to matching EndIf.
                    if ((LA34_0 == Else)) {
                        alt34 = 1;
                    }
                } finally {
                    ;
                }
                switch (alt34) {
                    case 1:
                        // Krl2.g:217:33: Else Newline ( programStmt )*
                        {
                            Else129 = (IToken)this.Match(input, KrlParser.Else, KrlParser.Follow._Else_in_ifStatement7298);
                            stream_Else.Add(Else129);

                            // secondNewline is assigned only here, so it stays null when the block
                            // has no Else.
                            secondNewline = (IToken)this.Match(input, KrlParser.Newline, KrlParser.Follow._Newline_in_ifStatement7302);
                            stream_Newline.Add(secondNewline);

                            // Krl2.g:217:61: ( programStmt )*
                            while (true) {
                                int alt33 = 2;
                                try {
                                    int LA33_0 = input.LA(1);

                                    // Same start set as the then-loop, so both branches accept the
                                    // same statements.
                                    if (((LA33_0 >= 8 && LA33_0 <= 9) || (LA33_0 >= AsyCancel && LA33_0 <= AsyStop) || LA33_0 == 33 || LA33_0 == 40 || (LA33_0 >= Cast_From && LA33_0 <= Channel) || (LA33_0 >= Char && LA33_0 <= Circ) || LA33_0 == CircRel || (LA33_0 >= Confirm && LA33_0 <= Continue) || (LA33_0 >= Copen && LA33_0 <= Cwrite) || LA33_0 == 79 || LA33_0 == 87 || LA33_0 == 106 || LA33_0 == 114 || (LA33_0 >= Ext && LA33_0 <= ExtP) || (LA33_0 >= Extfct && LA33_0 <= ExtfctP) || LA33_0 == For || (LA33_0 >= Global && LA33_0 <= Goto) || LA33_0 == 147 || LA33_0 == Id || (LA33_0 >= If && LA33_0 <= Interrupt) || (LA33_0 >= Lin && LA33_0 <= LinRel) || LA33_0 == 177 || LA33_0 == 183 || LA33_0 == Newline || LA33_0 == 197 || LA33_0 == 210 || (LA33_0 >= PtpRel && LA33_0 <= Ptp_Spline) || LA33_0 == Pulse || (LA33_0 >= Real && LA33_0 <= Return) || (LA33_0 >= SCirc && LA33_0 <= SPtpRel) || LA33_0 == 234 || LA33_0 == 238 || LA33_0 == 242 || (LA33_0 >= Stop && LA33_0 <= Struc) || (LA33_0 >= Switch && LA33_0 <= Swrite) || (LA33_0 >= TimeBlockEnd && LA33_0 <= TimeBlockStart) || LA33_0 == 255 || LA33_0 == 268 || LA33_0 == While)) {
                                        alt33 = 1;
                                    }
                                } finally {
                                    ;
                                }
                                if (alt33 != 1) {
                                    break;
                                }
                                // Krl2.g:217:62: programStmt
                                {
                                    PushFollow(KrlParser.Follow._programStmt_in_ifStatement7306);
                                    programStmt130 = programStmt();
                                    PopFollow();

                                    // As in the then-loop, the tree is also kept in elseStmts so
                                    // the rewrite can put it under the Else node.
                                    stream_programStmt.Add(programStmt130.Tree);
                                    if (elseStmts == null) {
                                        elseStmts = new List<object>();
                                    }
                                    elseStmts.Add(programStmt130.Tree);
                                }
                            }

                        }
                        break;
                }

                // EndIf must follow either body; if it is missing, the mismatch ends up in the
                // catch block below.
                EndIf131 = (IToken)this.Match(input, KrlParser.EndIf, KrlParser.Follow._EndIf_in_ifStatement7311);
                stream_EndIf.Add(EndIf131);

                lastNewline = (IToken)this.Match(input, KrlParser.Newline, KrlParser.Follow._Newline_in_ifStatement7315);
                stream_Newline.Add(lastNewline);

                // AST REWRITE
                // elements:          Else, Newline, Else, expression, EndIf, Newline, Then, If, programStmt, programStmt
                // token labels:      firstNewline, secondNewline, lastNewline
                // rule labels:       retval
                // rule list labels:  elseStmts, thenstmts
                retval.Tree = root_0;
                // Each labeled stream is built from a single token. A null token, as secondNewline
                // is when there was no Else, yields an empty stream, and the optional Else check
                // below relies on that.
                RewriteRuleTokenStream stream_secondNewline = new RewriteRuleTokenStream(adaptor, "token secondNewline", secondNewline);
                RewriteRuleTokenStream stream_firstNewline = new RewriteRuleTokenStream(adaptor, "token firstNewline", firstNewline);
                RewriteRuleTokenStream stream_lastNewline = new RewriteRuleTokenStream(adaptor, "token lastNewline", lastNewline);
                RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval != null ? retval.Tree : null);
                // These streams wrap the branch lists; a null list, meaning a branch with no
                // statements, yields a stream with nothing to hand out.
                RewriteRuleSubtreeStream stream_elseStmts = new RewriteRuleSubtreeStream(adaptor, "token elseStmts", elseStmts);
                RewriteRuleSubtreeStream stream_thenstmts = new RewriteRuleSubtreeStream(adaptor, "token thenstmts", thenstmts);

                // A nil node serves as a list root; RulePostProcessing later collapses it when it
                // holds a single child.
                root_0 = (object)adaptor.Nil();
                // 218:9: -> ^( If expression ^( Then $firstNewline thenstmts ) ( ^( Else $secondNewline elseStmts ) )? ^( EndIf $lastNewline ) )
                {
                    // Krl2.g:219:13: ^( If expression ^( Then $firstNewline thenstmts ) ( ^( Else $secondNewline elseStmts ) )? ^( EndIf $lastNewline ) )
                    {
                        // Worked example: If e Then Newline s1 Else Newline EndIf Newline, with
                        // one statement tree s1, gives (If e (Then Newline s1) (Else Newline)
                        // (EndIf Newline)).
                        object root_1 = (object)adaptor.Nil();
                        // BecomeRoot makes the If token's node the root, so every child added
                        // afterwards hangs directly under it.
                        root_1 = (object)adaptor.BecomeRoot(stream_If.NextNode(), root_1);

                        adaptor.AddChild(root_1, stream_expression.NextTree());
                        // Krl2.g:219:29: ^( Then $firstNewline thenstmts )
                        {
                            object root_2 = (object)adaptor.Nil();
                            root_2 = (object)adaptor.BecomeRoot(stream_Then.NextNode(), root_2);

                            adaptor.AddChild(root_2, stream_firstNewline.NextNode());
                            // Then-statements are added in parse order; with none, the Then node
                            // holds only its newline.
                            while (stream_thenstmts.HasNext) {
                                adaptor.AddChild(root_2, stream_thenstmts.NextTree());
                            }
                            // Reset rewinds the stream's cursor so it could be read again.
                            stream_thenstmts.Reset();

                            adaptor.AddChild(root_1, root_2);
                        }
                        // Krl2.g:220:15: ( ^( Else $secondNewline elseStmts ) )?
                        if (stream_elseStmts.HasNext || stream_secondNewline.HasNext || stream_Else.HasNext) {
                            // Krl2.g:220:16: ^( Else $secondNewline elseStmts )
                            {
                                object root_2 = (object)adaptor.Nil();
                                root_2 = (object)adaptor.BecomeRoot(stream_Else.NextNode(), root_2);

                                adaptor.AddChild(root_2, stream_secondNewline.NextNode());
                                while (stream_elseStmts.HasNext) {
                                    adaptor.AddChild(root_2, stream_elseStmts.NextTree());
                                }
                                stream_elseStmts.Reset();

                                adaptor.AddChild(root_1, root_2);
                            }

                        }
                        stream_elseStmts.Reset();
                        stream_secondNewline.Reset();
                        stream_Else.Reset();
                        // Krl2.g:221:13: ^( EndIf $lastNewline )
                        {
                            // The EndIf subtree keeps only the closing newline, so the position of
                            // the closing line stays in the tree.
                            object root_2 = (object)adaptor.Nil();
                            root_2 = (object)adaptor.BecomeRoot(stream_EndIf.NextNode(), root_2);

                            adaptor.AddChild(root_2, stream_lastNewline.NextNode());

                            adaptor.AddChild(root_1, root_2);
                        }

                        adaptor.AddChild(root_0, root_1);
                    }

                }

                // Set before post-processing so retval holds the built tree even while Stop is
                // still being recorded.
                retval.Tree = root_0;

                // LT(-1) is the last consumed token, which is the Newline after EndIf when parsing
                // succeeds.
                retval.Stop = input.LT(-1);

                // RulePostProcessing collapses the nil list root, which here holds the single If
                // subtree, so the caller receives the If subtree itself.
                retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);

            }

        } catch (RecognitionException re) {
            // The error is reported and tokens are skipped to a resync point; the error node spans
            // from Start to the last consumed token, so the caller still gets a non-null result.
            ReportError(re);
            Recover(input, re);
            retval.Tree = (object)adaptor.ErrorNode(input, (IToken)retval.Start, input.LT(-1), re);
        } finally {
        }
        return retval;
    }
    // $ANTLR end "ifStatement"

    // $ANTLR start "forStatement"
    // Krl2.g:229:1: forStatement : For assignStmtWithoutComment To addition ( Id ( Plus | Minus ) LiteralNumber )? Newline ( programStmt )* EndFor Newline -> ^( For ^( ForFrom forFrom ) addition ( ^( Id LiteralNumber ( Minus )? ) )? forNewline programStmt * ^( EndFor lastNewline ) ) ;
    [GrammarRule("forStatement")]
    public AstParserRuleReturnScope<object, IToken> forStatement() {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken forNewline = null;
        IToken lastNewline = null;
        IToken For133 = null;
        IToken To135 = null;
        // Id137 and tmp0 to tmp2 hold the optional step clause; tmp1 (Plus) is matched but never
        // placed in the output tree.
        IToken Id137 = null;
        IToken tmp0 = null;
        IToken tmp1 = null;
        IToken tmp2 = null;
        IToken EndFor138 = null;
        AstParserRuleReturnScope<object, IToken> assignStmtWithoutComment134 = null;
        AstParserRuleReturnScope<object, IToken> addition136 = null;
        AstParserRuleReturnScope<object, IToken> programStmt139 = null;

        RewriteRuleTokenStream stream_EndFor = new RewriteRuleTokenStream(adaptor, "token EndFor");
        RewriteRuleTokenStream stream_For = new RewriteRuleTokenStream(adaptor, "token For");
        RewriteRuleTokenStream stream_To = new RewriteRuleTokenStream(adaptor, "token To");
        RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor, "token Id");
        RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor, "token Newline");
        RewriteRuleTokenStream stream_Plus = new RewriteRuleTokenStream(adaptor, "token Plus");
        RewriteRuleTokenStream stream_Minus = new RewriteRuleTokenStream(adaptor, "token Minus");
        RewriteRuleTokenStream stream_LiteralNumber = new RewriteRuleTokenStream(adaptor, "token LiteralNumber");
        RewriteRuleSubtreeStream stream_assignStmtWithoutComment = new RewriteRuleSubtreeStream(adaptor, "rule assignStmtWithoutComment");
        RewriteRuleSubtreeStream stream_programStmt = new RewriteRuleSubtreeStream(adaptor, "rule programStmt");
        RewriteRuleSubtreeStream stream_addition = new RewriteRuleSubtreeStream(adaptor, "rule addition");
        try {
            // Krl2.g:230:5: ( For assignStmtWithoutComment To addition ( Id ( Plus | Minus ) LiteralNumber )? Newline ( programStmt )* EndFor Newline -> ^( For ^( ForFrom forFrom ) addition ( ^( Id LiteralNumber ( Minus )? ) )? forNewline programStmt * ^( EndFor lastNewline ) ) )
            // Krl2.g:231:9: For assignStmtWithoutComment To addition ( Id ( Plus | Minus ) LiteralNumber )? Newline ( programStmt )* EndFor Newline
            {
                For133 = (IToken)this.Match(input, KrlParser.For, KrlParser.Follow._For_in_forStatement7391);
                stream_For.Add(For133);

                // The start-value assignment is parsed without a trailing comment, since To must
                // follow it; its tree later becomes the only child of a ForFrom node.
                PushFollow(KrlParser.Follow._assignStmtWithoutComment_in_forStatement7395);
                assignStmtWithoutComment134 = assignStmtWithoutComment();
                PopFollow();

                stream_assignStmtWithoutComment.Add(assignStmtWithoutComment134.Tree);
                To135 = (IToken)this.Match(input, KrlParser.To, KrlParser.Follow._To_in_forStatement7397);
                stream_To.Add(To135);

                PushFollow(KrlParser.Follow._addition_in_forStatement7399);
                // addition parses the end bound that follows To.
                addition136 = addition();
                PopFollow();

                stream_addition.Add(addition136.Tree);
                // Krl2.g:234:18: ( Id ( Plus | Minus ) LiteralNumber )?
                int alt36 = 2;
                try {
                    int LA36_0 = input.LA(1);

                    // The step clause is recognized only by an Id token right after the bound; any
                    // other token goes straight to matching the Newline.
                    if ((LA36_0 == Id)) {
                        alt36 = 1;
                    }
                } finally {
                    ;
                }
                switch (alt36) {
                    case 1:
                        // Krl2.g:234:19: Id ( Plus | Minus ) LiteralNumber
                        {
                            Id137 = (IToken)this.Match(input, KrlParser.Id, KrlParser.Follow._Id_in_forStatement7402);
                            stream_Id.Add(Id137);

                            // Krl2.g:234:22: ( Plus | Minus )
                            int alt35 = 3;
                            // One token of lookahead picks between the Plus branch and the Minus
                            // branch.
                            int LA35_0 = input.LA(1);
                            if (LA35_0 == Plus) {
                                alt35 = 1;
                            } else if (LA35_0 == Minus) {
                                alt35 = 2;
                            }
                            switch (alt35) {
                                case 1:
                                    // Krl2.g:234:23: Plus
                                    {
                                        tmp1 = (IToken)this.Match(input, KrlParser.Plus, KrlParser.Follow._Plus_in_forStatement7405);
                                        // The Plus token is stored, but the rewrite never reads
                                        // stream_Plus; a step with no Minus child in the tree is
                                        // therefore positive.
                                        stream_Plus.Add(tmp1);

                                    }
                                    break;
                                case 2:
                                    // Krl2.g:234:29: Minus
                                    {
                                        tmp2 = (IToken)this.Match(input, KrlParser.Minus, KrlParser.Follow._Minus_in_forStatement7407);
                                        stream_Minus.Add(tmp2);

                                    }
                                    break;

                            }

                            // LiteralNumber is the step's magnitude; the sign is kept as a
                            // separate token and is never folded into the number.
                            tmp0 = (IToken)this.Match(input, KrlParser.LiteralNumber, KrlParser.Follow._LiteralNumber_in_forStatement7411);
                            stream_LiteralNumber.Add(tmp0);

                        }
                        break;
                }

                // forNewline ends the header; it becomes a direct child of For and is not placed
                // under a keyword subtree as in ifStatement.
                forNewline = (IToken)this.Match(input, KrlParser.Newline, KrlParser.Follow._Newline_in_forStatement7417);
                stream_Newline.Add(forNewline);

                // Krl2.g:236:18: ( programStmt )*
                while (true) {
                    int alt37 = 2;
                    try {
                        int LA37_0 = input.LA(1);

                        // Same start set as in ifStatement; any other token ends the body and must
                        // then be EndFor.
                        if (((LA37_0 >= 8 && LA37_0 <= 9) || (LA37_0 >= AsyCancel && LA37_0 <= AsyStop) || LA37_0 == 33 || LA37_0 == 40 || (LA37_0 >= Cast_From && LA37_0 <= Channel) || (LA37_0 >= Char && LA37_0 <= Circ) || LA37_0 == CircRel || (LA37_0 >= Confirm && LA37_0 <= Continue) || (LA37_0 >= Copen && LA37_0 <= Cwrite) || LA37_0 == 79 || LA37_0 == 87 || LA37_0 == 106 || LA37_0 == 114 || (LA37_0 >= Ext && LA37_0 <= ExtP) || (LA37_0 >= Extfct && LA37_0 <= ExtfctP) || LA37_0 == For || (LA37_0 >= Global && LA37_0 <= Goto) || LA37_0 == 147 || LA37_0 == Id || (LA37_0 >= If && LA37_0 <= Interrupt) || (LA37_0 >= Lin && LA37_0 <= LinRel) || LA37_0 == 177 || LA37_0 == 183 || LA37_0 == Newline || LA37_0 == 197 || LA37_0 == 210 || (LA37_0 >= PtpRel && LA37_0 <= Ptp_Spline) || LA37_0 == Pulse || (LA37_0 >= Real && LA37_0 <= Return) || (LA37_0 >= SCirc && LA37_0 <= SPtpRel) || LA37_0 == 234 || LA37_0 == 238 || LA37_0 == 242 || (LA37_0 >= Stop && LA37_0 <= Struc) || (LA37_0 >= Switch && LA37_0 <= Swrite) || (LA37_0 >= TimeBlockEnd && LA37_0 <= TimeBlockStart) || LA37_0 == 255 || LA37_0 == 268 || LA37_0 == While)) {
                            alt37 = 1;
                        }
                    } finally {
                        ;
                    }
                    if (alt37 != 1) {
                        break;
                    }
                    // Krl2.g:236:19: programStmt
                    {
                        PushFollow(KrlParser.Follow._programStmt_in_forStatement7419);
                        programStmt139 = programStmt();
                        PopFollow();

                        // A loop has only one body, so the shared stream is enough here, while
                        // ifStatement has to keep separate per-branch lists.
                        stream_programStmt.Add(programStmt139.Tree);
                    }
                }

                EndFor138 = (IToken)this.Match(input, KrlParser.EndFor, KrlParser.Follow._EndFor_in_forStatement7422);
                stream_EndFor.Add(EndFor138);

                lastNewline = (IToken)this.Match(input, KrlParser.Newline, KrlParser.Follow._Newline_in_forStatement7426);
                stream_Newline.Add(lastNewline);

                // AST REWRITE
                // elements:          LiteralNumber, Minus, EndFor, Id, addition, programStmt, For, assignStmtWithoutComment
                // token labels:      forNewline, lastNewline
                // rule labels:       retval
                retval.Tree = root_0;
                RewriteRuleTokenStream stream_forNewline = new RewriteRuleTokenStream(adaptor, "token forNewline", forNewline);
                RewriteRuleTokenStream stream_lastNewline = new RewriteRuleTokenStream(adaptor, "token lastNewline", lastNewline);
                // The assignment tree is wrapped under the label forFrom, and the rewrite pulls it
                // from this stream under that name.
                RewriteRuleSubtreeStream stream_forFrom = new RewriteRuleSubtreeStream(adaptor, "rule forFrom", assignStmtWithoutComment134 != null ? assignStmtWithoutComment134.Tree : null);
                RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval != null ? retval.Tree : null);

                root_0 = (object)adaptor.Nil();
                // 238:9: -> ^( For ^( ForFrom forFrom ) addition ( ^( Id LiteralNumber ( Minus )? ) )? forNewline programStmt * ^( EndFor lastNewline ) )
                {
                    // Krl2.g:240:13: ^( For ^( ForFrom forFrom ) addition ( ^( Id LiteralNumber ( Minus )? ) )? forNewline programStmt * ^( EndFor lastNewline ) )
                    {
                        // Worked example: For a To b Newline s1 EndFor Newline, with no step,
                        // gives (For (ForFrom a) b Newline s1 (EndFor Newline)).
                        object root_1 = (object)adaptor.Nil();
                        root_1 = (object)adaptor.BecomeRoot(stream_For.NextNode(), root_1);

                        // Krl2.g:241:17: ^( ForFrom forFrom )
                        {
                            object root_2 = (object)adaptor.Nil();
                            // ForFrom is created from its token type and not from input, so the
                            // node has no source token and only marks the start-value assignment.
                            root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(ForFrom, "ForFrom"), root_2);

                            adaptor.AddChild(root_2, stream_forFrom.NextTree());

                            adaptor.AddChild(root_1, root_2);
                        }
                        adaptor.AddChild(root_1, stream_addition.NextTree());
                        // Krl2.g:243:17: ( ^( Id LiteralNumber ( Minus )? ) )?
                        if (stream_Minus.HasNext || stream_Id.HasNext || stream_LiteralNumber.HasNext) {
                            // Krl2.g:243:18: ^( Id LiteralNumber ( Minus )? )
                            {
                                object root_2 = (object)adaptor.Nil();
                                root_2 = (object)adaptor.BecomeRoot(stream_Id.NextNode(), root_2);

                                adaptor.AddChild(root_2, stream_LiteralNumber.NextNode());
                                // Krl2.g:243:29: ( Minus )?
                                if (stream_Minus.HasNext) {
                                    adaptor.AddChild(root_2, stream_Minus.NextNode());

                                }
                                stream_Minus.Reset();

                                adaptor.AddChild(root_1, root_2);
                            }

                        }
                        stream_Minus.Reset();
                        stream_Id.Reset();
                        stream_LiteralNumber.Reset();
                        adaptor.AddChild(root_1, stream_forNewline.NextNode());
                        // Krl2.g:245:17: ( programStmt )*
                        while (stream_programStmt.HasNext) {
                            adaptor.AddChild(root_1, stream_programStmt.NextTree());
                        }
                        stream_programStmt.Reset();
                        // Krl2.g:246:13: ^( EndFor lastNewline )
                        {
                            object root_2 = (object)adaptor.Nil();
                            root_2 = (object)adaptor.BecomeRoot(stream_EndFor.NextNode(), root_2);

                            // As in ifStatement, the closing newline is kept under the EndFor
                            // node.
                            adaptor.AddChild(root_2, stream_lastNewline.NextNode());

                            adaptor.AddChild(root_1, root_2);
                        }

                        adaptor.AddChild(root_0, root_1);
                    }

                }

                retval.Tree = root_0;

                // After a successful parse this is the Newline after EndFor, giving the full span
                // of the loop.
                retval.Stop = input.LT(-1);

                retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);

            }

        } catch (RecognitionException re) {
            // As in ifStatement, the parse recovers and returns an error node spanning the tokens
            // consumed so far.
            ReportError(re);
            Recover(input, re);
            retval.Tree = (object)adaptor.ErrorNode(input, (IToken)retval.Start, input.LT(-1), re);
        } finally {
        }
        return retval;
    }
    // $ANTLR end "forStatement"

}
}
