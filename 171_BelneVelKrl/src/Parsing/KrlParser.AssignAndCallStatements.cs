/*
 * Parses assignment and call statements into AST nodes with the ANTLR 3 runtime.
 * assignStmtWithoutComment reads a target path, an Equal token and an expression, and rewrites
 * them into an AssignStmt node. callStmt looks at up to three tokens to pick one of three forms:
 * an empty argument list, a list whose first argument is an expression, or a list whose first
 * argument is left out. It then builds a CallStmt node from the results of callId, expression and
 * callParameter. Each rule records its start and stop tokens. On a RecognitionException, each rule
 * reports it, recovers and returns an error node instead of passing the exception on.
 */
using Antlr.Runtime;
using IList 		= System.Collections.IList;

using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing
{
public partial class KrlParser : Parser
{
    /// <summary>
    /// Matches target = value and yields an AssignStmt node whose two children are the
    /// idReferenceWithPath tree and then the expression tree. The Equal token is consumed but never
    /// appears in the resulting tree.
    /// </summary>
    [GrammarRule("assignStmtWithoutComment")]
    private AstParserRuleReturnScope<object, IToken> assignStmtWithoutComment()
    {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        // Start is captured before anything is consumed, so both the recorded token span and any
        // error node begin at the statement's first token.
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken Equal1 = null;
        AstParserRuleReturnScope<object, IToken> target = null;
        AstParserRuleReturnScope<object, IToken> value = null;

        RewriteRuleTokenStream stream_Equal = new RewriteRuleTokenStream(adaptor, "token Equal");
        RewriteRuleSubtreeStream stream_expression = new RewriteRuleSubtreeStream(adaptor, "rule expression");
        RewriteRuleSubtreeStream stream_idReferenceWithPath = new RewriteRuleSubtreeStream(adaptor, "rule idReferenceWithPath");
        try
        {
            // PushFollow records which tokens may follow this subrule so that Recover inside
            // idReferenceWithPath can resynchronise. Each push is paired with the PopFollow after
            // the call returns.
            PushFollow(Follow._idReferenceWithPath_in_assignStmtWithoutComment8420);
            target = idReferenceWithPath();
            PopFollow();
            stream_idReferenceWithPath.Add(target.Tree);

            // If the next token is not Equal, Match either repairs the input by inserting or
            // deleting a single token or throws, which lands in the catch below.
            Equal1 = (IToken)Match(input, Equal, Follow._Equal_in_assignStmtWithoutComment8422);
            stream_Equal.Add(Equal1);

            PushFollow(Follow._expression_in_assignStmtWithoutComment8424);
            value = expression();
            PopFollow();
            stream_expression.Add(value.Tree);

            retval.Tree = root_0;
            // The rewrite starts from a nil list root, and the AssignStmt node is attached beneath
            // it.
            root_0 = adaptor.Nil();
            {
                object root_1 = adaptor.Nil();
                // BecomeRoot makes a new imaginary AssignStmt node the parent, so the children
                // added next hang below it in the order they are added.
                root_1 = adaptor.BecomeRoot(adaptor.Create(AssignStmt, "AssignStmt"), root_1);
                adaptor.AddChild(root_1, stream_idReferenceWithPath.NextTree());
                adaptor.AddChild(root_1, stream_expression.NextTree());
                adaptor.AddChild(root_0, root_1);
            }
            retval.Tree = root_0;

            retval.Stop = input.LT(-1);
            // RulePostProcessing collapses a nil root holding a single child into that child, so
            // retval.Tree ends up as the AssignStmt node itself.
            retval.Tree = adaptor.RulePostProcessing(root_0);
            // Stores the first and last token of the statement on the tree, so later stages can
            // map nodes back to their source span.
            adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
        }
        catch (RecognitionException re)
        {
            // The exception is not rethrown. ReportError emits the message, Recover skips ahead to
            // a token in the follow sets pushed by callers, and the caller receives an error node
            // covering the tokens seen, so the enclosing rule keeps parsing.
            ReportError(re);
            Recover(input, re);
            retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
        }
        return retval;
    }

    /// <summary>
    /// Parses callId, a bracketed argument list and a Newline. All three forms emit a CallStmt
    /// whose first child is the callId and whose last child is the Newline token. The brackets are
    /// dropped, and between the callId and the Newline sits one CallParameter node per argument
    /// position.
    /// </summary>
    [GrammarRule("callStmt")]
    private AstParserRuleReturnScope<object, IToken> callStmt()
    {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken BracketLeft1 = null;
        IToken BracketRight1 = null;
        IToken Newline1 = null;
        IToken BracketLeft2 = null;
        IToken BracketRight2 = null;
        IToken Newline2 = null;
        IToken BracketLeft3 = null;
        IToken BracketRight3 = null;
        IToken Newline3 = null;
        System.Collections.Generic.List<object> list_parameters = null;
        AstParserRuleReturnScope<object, IToken> first = null;
        AstParserRuleReturnScope<object, IToken> callId1 = null;
        AstParserRuleReturnScope<object, IToken> callId2 = null;
        AstParserRuleReturnScope<object, IToken> callId3 = null;
        AstParserRuleReturnScope<object, IToken> parameters = null;

        RewriteRuleTokenStream stream_BracketLeft = new RewriteRuleTokenStream(adaptor, "token BracketLeft");
        RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor, "token Newline");
        RewriteRuleTokenStream stream_BracketRight = new RewriteRuleTokenStream(adaptor, "token BracketRight");
        RewriteRuleSubtreeStream stream_callId = new RewriteRuleSubtreeStream(adaptor, "rule callId");
        RewriteRuleSubtreeStream stream_expression = new RewriteRuleSubtreeStream(adaptor, "rule expression");
        RewriteRuleSubtreeStream stream_callParameter = new RewriteRuleSubtreeStream(adaptor, "rule callParameter");
        try
        {
            int alt = 3;
            int la1 = input.LA(1);
            // The first token must be one that callId accepts, and this is the same set callId
            // tests. The range checks depend on the numeric order of the token type constants.
            if ((la1 >= Cast_From && la1 <= Cclose) || (la1 >= Copen && la1 <= Cwrite) || la1 == Id || la1 == Pulse || la1 == Sread || la1 == Swrite)
            {
                // The second token must be BracketLeft, and the third token alone decides the
                // form: BracketRight means no arguments, Comma means the first argument is
                // omitted, and the listed tokens mean it is an expression.
                if (input.LA(2) == BracketLeft)
                {
                    switch (input.LA(3))
                    {
                    // An empty list such as "f()" takes alternative 1.
                    case BracketRight:
                        alt = 1;
                        break;
                    // These token types select alternative 2, which parses an expression as the
                    // first argument, as in "f(x, y)".
                    case 25:
                    case 38:
                    case BracketLeft:
                    case Id:
                    case LiteralBin:
                    case 185:
                    case 186:
                    case 187:
                    case 188:
                    case LiteralString:
                    case Minus:
                    case Not:
                    case NrSign:
                    case Plus:
                        alt = 2;
                        break;
                    // A comma directly after the opening bracket, as in "f(, y)", means the first
                    // argument is empty and selects alternative 3.
                    case Comma:
                        alt = 3;
                        break;
                    default:
                        // Any other third token fits none of the forms. The two throws below cover
                        // a second token that is not BracketLeft and a first token that is not
                        // callable.
                        throw new NoViableAltException("", 169, 2, input);
                    }
                }
                else
                {
                    throw new NoViableAltException("", 169, 1, input);
                }
            }
            else
            {
                throw new NoViableAltException("", 169, 0, input);
            }

            switch (alt)
            {
            // Alternative 1 produces CallStmt(callId, Newline) with no CallParameter children.
            case 1:
                {
                    PushFollow(Follow._callId_in_callStmt8445);
                    callId1 = callId();
                    PopFollow();
                    stream_callId.Add(callId1.Tree);

                    BracketLeft1 = (IToken)Match(input, BracketLeft, Follow._BracketLeft_in_callStmt8447);
                    stream_BracketLeft.Add(BracketLeft1);

                    BracketRight1 = (IToken)Match(input, BracketRight, Follow._BracketRight_in_callStmt8449);
                    stream_BracketRight.Add(BracketRight1);

                    Newline1 = (IToken)Match(input, Newline, Follow._Newline_in_callStmt8451);
                    stream_Newline.Add(Newline1);

                    retval.Tree = root_0;
                    root_0 = adaptor.Nil();
                    {
                        object root_1 = adaptor.Nil();
                        root_1 = adaptor.BecomeRoot(adaptor.Create(CallStmt, "CallStmt"), root_1);
                        adaptor.AddChild(root_1, stream_callId.NextTree());
                        adaptor.AddChild(root_1, stream_Newline.NextNode());
                        adaptor.AddChild(root_0, root_1);
                    }
                    retval.Tree = root_0;
                }
                break;
            // Alternative 2 parses the first argument directly with expression. Each later
            // argument is parsed by callParameter, which consumes its own leading comma.
            case 2:
                {
                    PushFollow(Follow._callId_in_callStmt8466);
                    callId2 = callId();
                    PopFollow();
                    stream_callId.Add(callId2.Tree);

                    BracketLeft2 = (IToken)Match(input, BracketLeft, Follow._BracketLeft_in_callStmt8468);
                    stream_BracketLeft.Add(BracketLeft2);

                    PushFollow(Follow._expression_in_callStmt8472);
                    first = expression();
                    PopFollow();
                    stream_expression.Add(first.Tree);

                    // Zero iterations are allowed, so for "f(x)" callParameter is never called and
                    // list_parameters stays null.
                    while (input.LA(1) == Comma)
                    {
                        PushFollow(Follow._callParameter_in_callStmt8476);
                        parameters = callParameter();
                        PopFollow();
                        stream_callParameter.Add(parameters.Tree);
                        if (list_parameters == null)
                            list_parameters = new System.Collections.Generic.List<object>();
                        list_parameters.Add(parameters.Tree);
                    }

                    BracketRight2 = (IToken)Match(input, BracketRight, Follow._BracketRight_in_callStmt8479);
                    stream_BracketRight.Add(BracketRight2);

                    Newline2 = (IToken)Match(input, Newline, Follow._Newline_in_callStmt8481);
                    stream_Newline.Add(Newline2);

                    retval.Tree = root_0;
                    // first gets its own stream so the rewrite can wrap it in a new CallParameter
                    // node, giving it the same shape as the nodes callParameter returns.
                    RewriteRuleSubtreeStream stream_first = new RewriteRuleSubtreeStream(adaptor, "rule first", first != null ? first.Tree : null);
                    // If list_parameters is still null, this stream has no elements and the while
                    // loop below adds nothing.
                    RewriteRuleSubtreeStream stream_parameters = new RewriteRuleSubtreeStream(adaptor, "token parameters", (IList)list_parameters);
                    root_0 = adaptor.Nil();
                    {
                        object root_1 = adaptor.Nil();
                        root_1 = adaptor.BecomeRoot(adaptor.Create(CallStmt, "CallStmt"), root_1);
                        adaptor.AddChild(root_1, stream_callId.NextTree());
                        {
                            object root_2 = adaptor.Nil();
                            // For example, "f(a, b)" yields CallStmt(f, CallParameter(a),
                            // CallParameter(b), Newline).
                            root_2 = adaptor.BecomeRoot(adaptor.Create(CallParameter, "CallParameter"), root_2);
                            adaptor.AddChild(root_2, stream_first.NextTree());
                            adaptor.AddChild(root_1, root_2);
                        }
                        while (stream_parameters.HasNext)
                        {
                            adaptor.AddChild(root_1, stream_parameters.NextTree());
                        }
                        stream_parameters.Reset();
                        adaptor.AddChild(root_1, stream_Newline.NextNode());
                        adaptor.AddChild(root_0, root_1);
                    }
                    retval.Tree = root_0;
                }
                break;
            // Alternative 3 parses no leading expression and goes straight to one or more
            // callParameter calls, each starting at a comma.
            case 3:
                {
                    PushFollow(Follow._callId_in_callStmt8507);
                    callId3 = callId();
                    PopFollow();
                    stream_callId.Add(callId3.Tree);

                    BracketLeft3 = (IToken)Match(input, BracketLeft, Follow._BracketLeft_in_callStmt8509);
                    stream_BracketLeft.Add(BracketLeft3);

                    // count holds the number of completed callParameter iterations, so the loop
                    // can require at least one.
                    int count = 0;
                    while (true)
                    {
                        if (input.LA(1) == Comma)
                        {
                            PushFollow(Follow._callParameter_in_callStmt8513);
                            parameters = callParameter();
                            PopFollow();
                            stream_callParameter.Add(parameters.Tree);
                            if (list_parameters == null)
                                list_parameters = new System.Collections.Generic.List<object>();
                            list_parameters.Add(parameters.Tree);
                        }
                        else
                        {
                            // The loop stops at the first token that is not a comma once at least
                            // one parameter has been read. If none has been read,
                            // EarlyExitException reports the empty repetition and is handled by
                            // the catch.
                            if (count >= 1)
                                break;
                            throw new EarlyExitException(168, input);
                        }
                        count++;
                    }

                    BracketRight3 = (IToken)Match(input, BracketRight, Follow._BracketRight_in_callStmt8516);
                    stream_BracketRight.Add(BracketRight3);

                    Newline3 = (IToken)Match(input, Newline, Follow._Newline_in_callStmt8518);
                    stream_Newline.Add(Newline3);

                    retval.Tree = root_0;
                    RewriteRuleSubtreeStream stream_parameters = new RewriteRuleSubtreeStream(adaptor, "token parameters", (IList)list_parameters);
                    root_0 = adaptor.Nil();
                    {
                        object root_1 = adaptor.Nil();
                        root_1 = adaptor.BecomeRoot(adaptor.Create(CallStmt, "CallStmt"), root_1);
                        adaptor.AddChild(root_1, stream_callId.NextTree());
                        {
                            // A CallParameter with no children marks the omitted first argument,
                            // so argument positions line up with alternative 2. For example, "f(,
                            // b)" yields CallStmt(f, CallParameter(), CallParameter(b), Newline).
                            object root_2 = adaptor.Nil();
                            root_2 = adaptor.BecomeRoot(adaptor.Create(CallParameter, "CallParameter"), root_2);
                            adaptor.AddChild(root_1, root_2);
                        }
                        if (!stream_parameters.HasNext)
                        {
                            throw new RewriteEarlyExitException();
                        }
                        while (stream_parameters.HasNext)
                        {
                            adaptor.AddChild(root_1, stream_parameters.NextTree());
                        }
                        stream_parameters.Reset();
                        adaptor.AddChild(root_1, stream_Newline.NextNode());
                        adaptor.AddChild(root_0, root_1);
                    }
                    retval.Tree = root_0;
                }
                break;
            }

            retval.Stop = input.LT(-1);
            // Whichever alternative ran, the nil root is collapsed into its single CallStmt child
            // here, and the token span is recorded on it.
            retval.Tree = adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
        }
        catch (RecognitionException re)
        {
            ReportError(re);
            Recover(input, re);
            retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
        }
        return retval;
    }

    /// <summary>
    /// Accepts exactly one token from the callable set and returns it as a leaf node. Unlike the
    /// other rules, it adds the node directly instead of using rewrite streams.
    /// </summary>
    [GrammarRule("callId")]
    private AstParserRuleReturnScope<object, IToken> callId()
    {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken set1 = null;
        try
        {
            root_0 = adaptor.Nil();

            // LT(1) is read before Consume so the node is created from the matched token.
            set1 = input.LT(1);
            int la1 = input.LA(1);
            if ((la1 >= Cast_From && la1 <= Cclose) || (la1 >= Copen && la1 <= Cwrite) || la1 == Id || la1 == Pulse || la1 == Sread || la1 == Swrite)
            {
                input.Consume();
                adaptor.AddChild(root_0, adaptor.Create(set1));
                // Clearing errorRecovery after a successful match lets ReportError emit messages
                // again after an earlier recovery. ANTLR suppresses reports while this flag is
                // set.
                state.errorRecovery = false;
            }
            else
            {
                // No single-token repair is attempted for a set, so any other token goes straight
                // to the catch.
                throw new MismatchedSetException(null, input);
            }

            retval.Stop = input.LT(-1);
            retval.Tree = adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
        }
        catch (RecognitionException re)
        {
            ReportError(re);
            Recover(input, re);
            retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
        }
        return retval;
    }

    /// <summary>
    /// Parses a comma followed by an optional expression and returns a CallParameter node. The node
    /// holds the expression when one is present and has no child otherwise, and the Comma token is
    /// not kept. In "f(a, , c)", the middle comma gives an empty CallParameter and the last one
    /// gives CallParameter(c).
    /// </summary>
    [GrammarRule("callParameter")]
    private AstParserRuleReturnScope<object, IToken> callParameter()
    {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken Comma1 = null;
        AstParserRuleReturnScope<object, IToken> expression1 = null;

        RewriteRuleTokenStream stream_Comma = new RewriteRuleTokenStream(adaptor, "token Comma");
        RewriteRuleSubtreeStream stream_expression = new RewriteRuleSubtreeStream(adaptor, "rule expression");
        try
        {
            Comma1 = (IToken)Match(input, Comma, Follow._Comma_in_callParameter8589);
            stream_Comma.Add(Comma1);

            // alt stays 2, which skips the expression, unless the next token is one of those
            // listed here that lead into expression. The range checks depend on the numeric order
            // of the token constants.
            int alt = 2;
            int la1 = input.LA(1);
            switch (la1)
            {
            case 25:
            case 38:
            case BracketLeft:
            case Id:
                alt = 1;
                break;
            default:
                if ((la1 >= LiteralBin && la1 <= LiteralString) || la1 == Minus || (la1 >= Not && la1 <= NrSign) || la1 == Plus)
                {
                    alt = 1;
                }
                break;
            }
            if (alt == 1)
            {
                PushFollow(Follow._expression_in_callParameter8591);
                expression1 = expression();
                PopFollow();
                stream_expression.Add(expression1.Tree);
            }

            retval.Tree = root_0;
            root_0 = adaptor.Nil();
            {
                object root_1 = adaptor.Nil();
                root_1 = adaptor.BecomeRoot(adaptor.Create(CallParameter, "CallParameter"), root_1);
                // HasNext is false when the expression was skipped, which leaves the CallParameter
                // node with no children.
                if (stream_expression.HasNext)
                {
                    adaptor.AddChild(root_1, stream_expression.NextTree());
                }
                stream_expression.Reset();
                adaptor.AddChild(root_0, root_1);
            }
            retval.Tree = root_0;

            retval.Stop = input.LT(-1);
            retval.Tree = adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
        }
        catch (RecognitionException re)
        {
            ReportError(re);
            Recover(input, re);
            retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
        }
        return retval;
    }
}
}
