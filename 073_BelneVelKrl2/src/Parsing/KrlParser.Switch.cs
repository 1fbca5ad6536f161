/*
 * Parses a SWITCH block and its CASE arms from the token stream and builds an AST for each.
 * switchStatement consumes the Switch keyword, an expression and a newline, then any further
 * newlines, then calls switchCaseStmt once for each leading Case token, then an optional Default
 * arm with its statements, and finally EndSwitch and a newline. switchCaseStmt consumes Case, a
 * comma-separated list of one or more values, a newline and the statements of that arm. Both
 * methods first collect the matched tokens and subtrees into rewrite streams, and only after the
 * whole rule has matched do they assemble the tree from those streams. On a recognition error
 * either rule reports it, recovers, and returns an error node instead of its tree.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using Antlr.Runtime;
using Hashtable = System.Collections.Hashtable;
using Antlr.Runtime.Tree;

namespace BelneVel.Krl2.Parsing
{
public partial class KrlParser : Parser
{
    #region RULE switchStatement

    /// <summary>
    /// Returns a scope holding the SWITCH subtree and the first and last tokens it covers; on a
    /// recognition error the tree is an error node instead.
    /// </summary>
    [GrammarRule("switchStatement")]
    public AstParserRuleReturnScope<object, IToken> switchStatement()
    {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        // LT(1) is the next unconsumed token, so Start marks the Switch keyword before anything is
        // matched; both the error node and the token boundaries use it.
        retval.Start = input.LT(1);
        // Stays null until the rewrite replaces it with a nil root; no tree is built while
        // matching.
        object root_0 = null;

        // The Newline tokens are kept in separate variables because the rewrite places each one at
        // a fixed position in the tree, while stream_Newline below gathers all of them together.
        IToken switchNewline = null;
        IToken defaultNewline = null;
        IToken afterSwitchNewline = null;
        IToken Switch5 = null;
        IToken Default9 = null;
        IToken endswitchNewline = null;
        IToken EndSwitch10 = null;
        // Created only when the first default statement is parsed, so it stays null when there is
        // no Default arm or the arm has no statements.
        List<object> defaultStmts = null;
        // Collects, in source order, each newline that follows the first newline after the switch
        // expression, for use by the rewrite.
        List<object> afterSwitchNewlines = new List<object>();
        AstParserRuleReturnScope<object, IToken> expression6 = null;

        AstParserRuleReturnScope<object, IToken> switchCaseStmt7 = null;

        AstParserRuleReturnScope<object, IToken> programStmt11 = null;


        // Each rewrite stream buffers what the matching code adds to it, so the tree can be
        // assembled after the full statement has been recognized; the string labels the stream.
        RewriteRuleTokenStream stream_Switch = new RewriteRuleTokenStream(adaptor, "token Switch");
        RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor, "token Newline");
        RewriteRuleTokenStream stream_Default = new RewriteRuleTokenStream(adaptor, "token Default");
        RewriteRuleTokenStream stream_EndSwitch = new RewriteRuleTokenStream(adaptor, "token EndSwitch");
        RewriteRuleSubtreeStream stream_expression = new RewriteRuleSubtreeStream(adaptor, "rule expression");
        RewriteRuleSubtreeStream stream_switchCaseStmt = new RewriteRuleSubtreeStream(adaptor,
            "rule switchCaseStmt");
        RewriteRuleSubtreeStream stream_programStmt = new RewriteRuleSubtreeStream(adaptor, "rule programStmt");
        try
        {
            {
                // Match consumes the next token when its type is Switch; the follow set passed
                // with it is what error recovery uses to resynchronize.
                Switch5 = (IToken) Match(input, Switch, Follow._Switch_in_switchStatement7721);
                stream_Switch.Add(Switch5);

                // The follow set is pushed around the nested call so that recovery inside
                // expression knows which tokens may come next in this rule.
                PushFollow(Follow._expression_in_switchStatement7723);
                expression6 = expression();
                PopFollow();

                // Only the expression's tree is kept; it becomes the first child of the SWITCH
                // node.
                stream_expression.Add(expression6.Tree);
                // The switch header line must end in a newline token before any blank lines or
                // cases.
                switchNewline = (IToken) Match(input, Newline, Follow._Newline_in_switchStatement7727);
                stream_Newline.Add(switchNewline);

                // Consumes blank lines between the header and the first case: the loop runs while
                // the next token is a Newline and exits on any other token without consuming it.
                // For example, two empty lines after the header put two tokens into
                // afterSwitchNewlines.
                while (true)
                {
                    int alt108 = 2;
                    try
                    {
                        // LA(1) peeks at the type of the next token without consuming it; alt108
                        // stays 2, meaning exit, unless that type is Newline.
                        int LA108_0 = input.LA(1);

                        if ((LA108_0 == Newline))
                        {
                            alt108 = 1;
                        }

                    }
                    finally
                    {
                    }
                    if (alt108 != 1)
                    {
                        break;
                    }

                    afterSwitchNewline =
                        (IToken) Match(input, Newline, Follow._Newline_in_switchStatement7731);
                    stream_Newline.Add(afterSwitchNewline);
                    // The token goes into both stream_Newline and afterSwitchNewlines; the rewrite
                    // reads the extra newlines from afterSwitchNewlines, which keeps them apart
                    // from the header and closing newlines.
                    afterSwitchNewlines.Add(afterSwitchNewline);
                }

                // Parses zero or more CASE arms; only a Case token enters the loop, so a switch
                // with no arms goes straight to the Default check.
                while (true)
                {
                    int alt109 = 2;
                    try
                    {
                        int LA109_0 = input.LA(1);

                        if ((LA109_0 == Case))
                        {
                            alt109 = 1;
                        }

                    }
                    finally
                    {
                    }
                    if (alt109 != 1)
                    {
                        break;
                    }

                    PushFollow(Follow._switchCaseStmt_in_switchStatement7734);
                    switchCaseStmt7 = switchCaseStmt();
                    PopFollow();

                    // Each case subtree is queued in the order it was parsed, and the rewrite adds
                    // the subtrees as children in that same order.
                    stream_switchCaseStmt.Add(switchCaseStmt7.Tree);
                }

                // The Default arm is optional: alt113 becomes 1 only when the next token is
                // Default; otherwise parsing moves on to EndSwitch.
                int alt113 = 2;
                try
                {
                    int LA113_0 = input.LA(1);

                    if ((LA113_0 == Default))
                    {
                        alt113 = 1;
                    }
                }
                finally
                {
                }
                if (alt113 == 1)
                {
                    Default9 = (IToken) Match(input, Default, Follow._Default_in_switchStatement7738);
                    stream_Default.Add(Default9);

                    // Default must be followed by its own newline before any of its statements.
                    defaultNewline = (IToken) Match(input, Newline, Follow._Newline_in_switchStatement7743);
                    stream_Newline.Add(defaultNewline);

                    // Parses the Default arm's statements one programStmt at a time. The loop
                    // continues while the next token type is in this set of statement-starting
                    // types. The set includes Newline, so blank lines are handed to programStmt as
                    // well. Any other type leaves alt112 at 2 and ends the arm.
                    while (true)
                    {
                        int alt112 = 2;
                        try
                        {
                            switch (input.LA(1))
                            {
                                case 8:
                                case 9:
                                case AsyCancel:
                                case 24:
                                case 25:
                                case AsyStop:
                                case 33:
                                case 40:
                                case Cast_From:
                                case 53:
                                case 54:
                                case Channel:
                                case Char:
                                case Circ:
                                case CircRel:
                                case Confirm:
                                case 68:
                                case 69:
                                case 70:
                                case Continue:
                                case Copen:
                                case 74:
                                case Cwrite:
                                case 79:
                                case 87:
                                case 106:
                                case 114:
                                case Ext:
                                case ExtP:
                                case Extfct:
                                case ExtfctP:
                                case For:
                                case Global:
                                case Goto:
                                case 147:
                                case Id:
                                case If:
                                case 157:
                                case 158:
                                case 159:
                                case Interrupt:
                                case Lin:
                                case LinRel:
                                case 177:
                                case 183:
                                case Newline:
                                case 197:
                                case 210:
                                case PtpRel:
                                case Ptp_Spline:
                                case Pulse:
                                case Real:
                                case 220:
                                case 221:
                                case Return:
                                case SCirc:
                                case 226:
                                case 227:
                                case 228:
                                case 229:
                                case 230:
                                case 231:
                                case SPtpRel:
                                case 234:
                                case 238:
                                case 242:
                                case Stop:
                                case Struc:
                                case Switch:
                                case Swrite:
                                case TimeBlockEnd:
                                case 252:
                                case TimeBlockStart:
                                case 255:
                                case 268:
                                case While:
                                    {
                                        alt112 = 1;
                                    }
                                    break;
                            }

                        }
                        finally
                        {
                        }
                        // The token that ended the arm is left unconsumed, so the EndSwitch match
                        // below starts from it.
                        if (alt112 != 1)
                        {
                            break;
                        }

                        PushFollow(Follow._programStmt_in_switchStatement7747);
                        programStmt11 = programStmt();
                        PopFollow();

                        // Each statement tree goes into both stream_programStmt and defaultStmts;
                        // the rewrite reads the default statements from defaultStmts.
                        stream_programStmt.Add(programStmt11.Tree);

                        if (defaultStmts == null)
                        {
                            defaultStmts = new List<object>();
                        }
                        defaultStmts.Add(programStmt11.Tree);
                    }
                }

                // EndSwitch and the newline after it close the statement; both are required
                // whether or not a Default arm was present.
                EndSwitch10 = (IToken) Match(input, EndSwitch, Follow._EndSwitch_in_switchStatement7752);
                stream_EndSwitch.Add(EndSwitch10);

                endswitchNewline = (IToken) Match(input, Newline, Follow._Newline_in_switchStatement7756);
                stream_Newline.Add(endswitchNewline);



                // AST REWRITE
                retval.Tree = root_0;

                // These streams each wrap one saved token, except the extra-newline stream, which
                // wraps every token matched by that loop in source order.
                RewriteRuleTokenStream stream_afterSwitchNewline =
                    new RewriteRuleTokenStream(adaptor, "token afterSwitchNewline", afterSwitchNewlines);
                RewriteRuleTokenStream stream_switchNewline =
                    new RewriteRuleTokenStream(adaptor, "token switchNewline", switchNewline);
                RewriteRuleTokenStream stream_defaultNewline =
                    new RewriteRuleTokenStream(adaptor, "token defaultNewline", defaultNewline);
                RewriteRuleTokenStream stream_endswitchNewline =
                    new RewriteRuleTokenStream(adaptor, "token endswitchNewline", endswitchNewline);
                RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval",
                    retval != null ? retval.Tree : null);
                RewriteRuleSubtreeStream stream_defaultStmts =
                    new RewriteRuleSubtreeStream(adaptor, "token defaultStmts", defaultStmts);

                // root_0 is a nil list node that will hold the single SWITCH subtree, shaped as
                // SWITCH(expression, newline, extra newlines..., cases..., optional DEFAULT(...),
                // ENDSWITCH(newline)).
                root_0 = adaptor.Nil();
                {
                    object root_1 = adaptor.Nil();
                    // BecomeRoot on a nil root makes the Switch token's node the root of this
                    // subtree, so every AddChild below attaches to it.
                    root_1 = adaptor.BecomeRoot(stream_Switch.NextNode(), root_1);

                    // The expression tree and then the header newline become the first two
                    // children.
                    adaptor.AddChild(root_1, stream_expression.NextTree());
                    adaptor.AddChild(root_1, stream_switchNewline.NextNode());
                    // Adds every extra newline in source order; the Reset afterwards rewinds the
                    // stream's cursor.
                    while (stream_afterSwitchNewline.HasNext)
                    {
                        adaptor.AddChild(root_1, stream_afterSwitchNewline.NextNode());
                    }
                    stream_afterSwitchNewline.Reset();

                    while (stream_switchCaseStmt.HasNext)
                    {
                        adaptor.AddChild(root_1, stream_switchCaseStmt.NextTree());
                    }
                    stream_switchCaseStmt.Reset();
                    // The DEFAULT subtree is emitted only when at least one of the three default
                    // streams has an element; it is placed after all CASE children.
                    if (stream_Default.HasNext || stream_defaultStmts.HasNext || stream_defaultNewline.HasNext)
                    {
                        object root_2 = adaptor.Nil();
                        root_2 = adaptor.BecomeRoot(stream_Default.NextNode(), root_2);

                        // Inside DEFAULT the newline after the keyword comes first, followed by
                        // each statement in source order.
                        adaptor.AddChild(root_2, stream_defaultNewline.NextNode());
                        while (stream_defaultStmts.HasNext)
                        {
                            adaptor.AddChild(root_2, stream_defaultStmts.NextTree());
                        }
                        stream_defaultStmts.Reset();

                        adaptor.AddChild(root_1, root_2);
                    }
                    // These resets run whether or not the DEFAULT subtree was built, and they
                    // rewind all three default streams.
                    stream_Default.Reset();
                    stream_defaultStmts.Reset();
                    stream_defaultNewline.Reset();
                    {
                        // ENDSWITCH is always the last child, and its trailing newline is its only
                        // child.
                        object root_2 = adaptor.Nil();
                        root_2 = adaptor.BecomeRoot(stream_EndSwitch.NextNode(), root_2);

                        adaptor.AddChild(root_2, stream_endswitchNewline.NextNode());
                        adaptor.AddChild(root_1, root_2);
                    }

                    adaptor.AddChild(root_0, root_1);
                }


                // LT(-1) is the last token consumed, the newline after EndSwitch, so Start and
                // Stop together span the whole statement.
                retval.Tree = root_0;
                retval.Stop = input.LT(-1);



                // RulePostProcessing normalizes the nil-rooted result, and SetTokenBoundaries
                // records the token range from Start to Stop on the tree.
                retval.Tree = adaptor.RulePostProcessing(root_0);
                adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
            }

        }
        catch (RecognitionException re)
        {
            // On a recognition error the error is reported, Recover skips input to resynchronize,
            // and the tree becomes an error node covering Start up to the last consumed token, so
            // the caller still gets a result scope.
            ReportError(re);
            Recover(input, re);
            retval.Tree = (object) adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }
        finally
        {
        }
        // The same scope object is returned on both the success path and the error path.
        return retval;
    }

    #endregion

    #region RULE switchCaseStmt

    /// <summary>
    /// Parses one CASE arm and returns its subtree; being private, it is reached only from within
    /// this class, for example from the case loop in switchStatement.
    /// </summary>
    [GrammarRule("switchCaseStmt")]
    private AstParserRuleReturnScope<object, IToken> switchCaseStmt()
    {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        // Start is the Case token this method is entered on.
        retval.Start = input.LT(1);
        object root_0 = null;

        // Each kind of value has two variables, one for the first value and one for values after a
        // comma; only the stream contents are used when building the tree.
        IToken Case12 = null;
        IToken LiteralBin13 = null;
        IToken LiteralHex14 = null;
        IToken LiteralString16 = null;
        IToken Id17 = null;
        IToken char_literal18 = null;
        IToken LiteralBin19 = null;
        IToken LiteralHex20 = null;
        IToken LiteralString22 = null;
        IToken Id23 = null;
        IToken Newline24 = null;
        AstParserRuleReturnScope<object, IToken> litEnum15 = null;

        AstParserRuleReturnScope<object, IToken> naturalNumber21 = null;

        AstParserRuleReturnScope<object, IToken> litEnum22 = null;

        AstParserRuleReturnScope<object, IToken> naturalNumber25 = null;

        AstParserRuleReturnScope<object, IToken> programStmt25 = null;


        RewriteRuleTokenStream stream_Comma = new RewriteRuleTokenStream(adaptor, "token Comma");
        RewriteRuleTokenStream stream_LiteralHex = new RewriteRuleTokenStream(adaptor, "token LiteralHex");
        RewriteRuleTokenStream stream_LiteralString = new RewriteRuleTokenStream(adaptor, "token LiteralString");
        RewriteRuleTokenStream stream_LiteralBin = new RewriteRuleTokenStream(adaptor, "token LiteralBin");
        RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor, "token Id");
        RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor, "token Newline");
        RewriteRuleTokenStream stream_Case = new RewriteRuleTokenStream(adaptor, "token Case");
        RewriteRuleSubtreeStream stream_programStmt = new RewriteRuleSubtreeStream(adaptor, "rule programStmt");
        RewriteRuleSubtreeStream stream_litEnum = new RewriteRuleSubtreeStream(adaptor, "rule litEnum");
        RewriteRuleSubtreeStream stream_naturalNumber = new RewriteRuleSubtreeStream(adaptor, "rule naturalNumber");
        try
        {
            {
                // The Case keyword becomes the root of this arm's subtree.
                Case12 = (IToken) Match(input, Case, Follow._Case_in_switchCaseStmt7818);
                stream_Case.Add(Case12);

                // Chooses how to parse the first value from the next token type alone. One type
                // leads to litEnum and three types lead to naturalNumber. LiteralBin, LiteralHex,
                // LiteralString and Id are each taken as a single token. Any other type throws
                // NoViableAltException, which the catch block below handles as a recognition
                // error, so an arm with no value fails there.
                int alt114 = 6;
                try
                {
                    switch (input.LA(1))
                    {
                        case 193:
                            {
                                alt114 = 1;
                            }
                            break;
                        case LiteralBin:
                            {
                                alt114 = 2;
                            }
                            break;
                        case LiteralHex:
                            {
                                alt114 = 3;
                            }
                            break;
                        case 172:
                        case 182:
                        case 205:
                            {
                                alt114 = 4;
                            }
                            break;
                        case LiteralString:
                            {
                                alt114 = 5;
                            }
                            break;
                        case Id:
                            {
                                alt114 = 6;
                            }
                            break;
                        default:
                            NoViableAltException nvae114 =
                                new NoViableAltException("", 98, 0, input);

                            throw nvae114;
                    }

                }
                finally
                {
                }
                // Exactly one of the six branches runs for each value, and it adds its token or
                // subtree to the stream for that kind of value.
                switch (alt114)
                {
                    case 1:
                        {
                            {
                                PushFollow(Follow._litEnum_in_switchCaseStmt7822);
                                litEnum15 = litEnum();
                                PopFollow();

                                stream_litEnum.Add(litEnum15.Tree);

                            }
                            break;
                        }
                    case 2:
                        {
                            {
                                LiteralBin13 = (IToken) Match(input, LiteralBin, Follow._LiteralBin_in_switchCaseStmt7826);
                                stream_LiteralBin.Add(LiteralBin13);


                            }
                            break;
                        }
                    case 3:
                        {
                            {
                                LiteralHex14 = (IToken) Match(input, LiteralHex, Follow._LiteralHex_in_switchCaseStmt7830);
                                stream_LiteralHex.Add(LiteralHex14);


                            }
                            break;
                        }
                    case 4:
                        {
                            {
                                PushFollow(Follow._naturalNumber_in_switchCaseStmt7833);
                                naturalNumber21 = naturalNumber();
                                PopFollow();

                                stream_naturalNumber.Add(naturalNumber21.Tree);

                            }
                            break;
                        }
                    case 5:
                        {
                            {
                                LiteralString16 =
                                    (IToken) Match(input, LiteralString, Follow._LiteralString_in_switchCaseStmt7837);
                                stream_LiteralString.Add(LiteralString16);


                            }
                            break;
                        }
                    case 6:
                        {
                            {
                                Id17 = (IToken) Match(input, Id, Follow._Id_in_switchCaseStmt7841);
                                stream_Id.Add(Id17);


                            }
                            break;
                        }

                }

                // Reads further values while the next token is a Comma. Each Comma must be
                // followed by exactly one value, chosen by the same six-way lookahead as the first
                // value. For example, three Id values separated by two commas run this loop twice.
                while (true)
                {
                    int alt116 = 2;
                    try
                    {
                        int LA116_0 = input.LA(1);

                        if ((LA116_0 == Comma))
                        {
                            alt116 = 1;
                        }

                    }
                    finally
                    {
                    }
                    if (alt116 != 1)
                    {
                        break;
                    }

                    // The rewrite below never reads stream_Comma, so commas do not appear in the
                    // arm's subtree.
                    char_literal18 = (IToken) Match(input, Comma, Follow._Comma_in_switchCaseStmt7845);
                    stream_Comma.Add(char_literal18);

                    int alt115 = 6;
                    try
                    {
                        switch (input.LA(1))
                        {
                            case 193:
                                {
                                    alt115 = 1;
                                }
                                break;
                            case LiteralBin:
                                {
                                    alt115 = 2;
                                }
                                break;
                            case LiteralHex:
                                {
                                    alt115 = 3;
                                }
                                break;
                            case 172:
                            case 182:
                            case 205:
                                {
                                    alt115 = 4;
                                }
                                break;
                            case LiteralString:
                                {
                                    alt115 = 5;
                                }
                                break;
                            case Id:
                                {
                                    alt115 = 6;
                                }
                                break;
                            default:
                                // As with the first value, a token after a comma that starts none
                                // of the six value kinds ends the rule through the catch block.
                                NoViableAltException nvae115 =
                                    new NoViableAltException("", 99, 0, input);

                                throw nvae115;
                        }

                    }
                    finally
                    {
                    }
                    switch (alt115)
                    {
                        case 1:
                            {
                                {
                                    PushFollow(Follow._litEnum_in_switchCaseStmt7848);
                                    litEnum22 = litEnum();
                                    PopFollow();

                                    stream_litEnum.Add(litEnum22.Tree);

                                }
                                break;
                            }
                        case 2:
                            {
                                {
                                    LiteralBin19 =
                                        (IToken)
                                        Match(input, LiteralBin, Follow._LiteralBin_in_switchCaseStmt7852);
                                    stream_LiteralBin.Add(LiteralBin19);


                                }
                                break;
                            }
                        case 3:
                            {
                                {
                                    LiteralHex20 =
                                        (IToken)
                                        Match(input, LiteralHex, Follow._LiteralHex_in_switchCaseStmt7856);
                                    stream_LiteralHex.Add(LiteralHex20);


                                }
                                break;
                            }
                        case 4:
                            {
                                {
                                    PushFollow(Follow._naturalNumber_in_switchCaseStmt7860);
                                    naturalNumber25 = naturalNumber();
                                    PopFollow();

                                    stream_naturalNumber.Add(naturalNumber25.Tree);

                                }
                                break;
                            }
                        case 5:
                            {
                                {
                                    LiteralString22 =
                                        (IToken)
                                        Match(input, LiteralString,
                                            Follow._LiteralString_in_switchCaseStmt7864);
                                    stream_LiteralString.Add(LiteralString22);


                                }
                                break;
                            }
                        case 6:
                            {
                                {
                                    Id23 = (IToken) Match(input, Id, Follow._Id_in_switchCaseStmt7868);
                                    stream_Id.Add(Id23);


                                }
                                break;
                            }

                    }
                }

                // The value list must end with a newline before the arm's statements.
                Newline24 = (IToken) Match(input, Newline, Follow._Newline_in_switchCaseStmt7874);
                stream_Newline.Add(Newline24);

                // Parses the arm's statements with the same start set as the Default body in
                // switchStatement, so blank lines count as statements too. The first token outside
                // the set ends the arm without being consumed, and control returns to the caller
                // with that token still next.
                while (true)
                {
                    int alt117 = 2;
                    try
                    {
                        switch (input.LA(1))
                        {
                            case 8:
                            case 9:
                            case AsyCancel:
                            case 24:
                            case 25:
                            case AsyStop:
                            case 33:
                            case 40:
                            case Cast_From:
                            case 53:
                            case 54:
                            case Channel:
                            case Char:
                            case Circ:
                            case CircRel:
                            case Confirm:
                            case 68:
                            case 69:
                            case 70:
                            case Continue:
                            case Copen:
                            case 74:
                            case Cwrite:
                            case 79:
                            case 87:
                            case 106:
                            case 114:
                            case Ext:
                            case ExtP:
                            case Extfct:
                            case ExtfctP:
                            case For:
                            case Global:
                            case Goto:
                            case 147:
                            case Id:
                            case If:
                            case 157:
                            case 158:
                            case 159:
                            case Interrupt:
                            case Lin:
                            case LinRel:
                            case 177:
                            case 183:
                            case Newline:
                            case 197:
                            case 210:
                            case PtpRel:
                            case Ptp_Spline:
                            case Pulse:
                            case Real:
                            case 220:
                            case 221:
                            case Return:
                            case SCirc:
                            case 226:
                            case 227:
                            case 228:
                            case 229:
                            case 230:
                            case 231:
                            case SPtpRel:
                            case 234:
                            case 238:
                            case 242:
                            case Stop:
                            case Struc:
                            case Switch:
                            case Swrite:
                            case TimeBlockEnd:
                            case 252:
                            case TimeBlockStart:
                            case 255:
                            case 268:
                            case While:
                                {
                                    alt117 = 1;
                                }
                                break;
                        }

                    }
                    finally
                    {
                    }
                    if (alt117 != 1)
                    {
                        break;
                    }

                    PushFollow(Follow._programStmt_in_switchCaseStmt7876);
                    programStmt25 = programStmt();
                    PopFollow();

                    // Statement trees are queued in parse order and become the last children of
                    // the CASE node.
                    stream_programStmt.Add(programStmt25.Tree);
                }



                // AST REWRITE
                retval.Tree = root_0;

                RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval",
                    retval != null ? retval.Tree : null);

                // Builds CASE(values..., newline, statements...) under a nil root_0.
                root_0 = adaptor.Nil();
                {
                    object root_1 = adaptor.Nil();
                    root_1 = adaptor.BecomeRoot(stream_Case.NextNode(), root_1);

                    // Values are added grouped by kind, not in source order: all litEnum subtrees
                    // first, then the LiteralBin, LiteralHex, naturalNumber, LiteralString and Id
                    // values. For example, a list with an Id followed by a LiteralBin yields the
                    // LiteralBin child before the Id child. Within one kind, source order is kept.
                    while (stream_litEnum.HasNext)
                    {
                        adaptor.AddChild(root_1, stream_litEnum.NextTree());
                    }
                    stream_litEnum.Reset();

                    while (stream_LiteralBin.HasNext)
                    {
                        adaptor.AddChild(root_1, stream_LiteralBin.NextNode());
                    }
                    stream_LiteralBin.Reset();
                    while (stream_LiteralHex.HasNext)
                    {
                        adaptor.AddChild(root_1, stream_LiteralHex.NextNode());
                    }
                    stream_LiteralHex.Reset();
                    while (stream_naturalNumber.HasNext)
                    {
                        adaptor.AddChild(root_1, stream_naturalNumber.NextTree());
                    }
                    stream_naturalNumber.Reset();

                    while (stream_LiteralString.HasNext)
                    {
                        adaptor.AddChild(root_1, stream_LiteralString.NextNode());
                    }
                    stream_LiteralString.Reset();
                    while (stream_Id.HasNext)
                    {
                        adaptor.AddChild(root_1, stream_Id.NextNode());
                    }
                    stream_Id.Reset();

                    // Exactly one newline sits between the values and the statements, matching the
                    // single Newline matched after the list.
                    adaptor.AddChild(root_1, stream_Newline.NextNode());
                    // Statements follow in parse order; an arm with no statements ends with the
                    // newline child.
                    while (stream_programStmt.HasNext)
                    {
                        adaptor.AddChild(root_1, stream_programStmt.NextTree());
                    }
                    stream_programStmt.Reset();

                    adaptor.AddChild(root_0, root_1);
                }


                retval.Tree = root_0;
                // Stop is the last consumed token: the last token of the final statement, or the
                // newline after the values when the arm has no statements.
                retval.Stop = input.LT(-1);



                // Normalizes the nil-rooted tree and records the Start-to-Stop token span on it.
                retval.Tree = adaptor.RulePostProcessing(root_0);
                adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
            }

        }
        catch (RecognitionException re)
        {
            // Same recovery as in switchStatement: report the error, resynchronize, and return an
            // error node spanning Case up to the last consumed token; switchStatement then queues
            // that error node as one of its case children.
            ReportError(re);
            Recover(input, re);
            retval.Tree = (object) adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }
        finally
        {
        }
        return retval;
    }

    #endregion

}
}
