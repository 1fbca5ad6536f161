/*
 * Parses the arithmetic tail of an expression: one binary operator token followed by an operand,
 * where the operand is any run of unary plus or minus signs in front of a factor. The file also
 * parses two optionally signed literal forms. expressionArithmeticNext matches one of Plus, Minus,
 * Mult, Div or Colon, then calls expressionArithmeticEntity, which collects the signs and calls
 * factor. factor chooses by lookahead between a bracketed expression, a call, an aggregate,
 * literals, an enum literal and a reference. Each rule records its start token, builds its subtree
 * through the shared adaptor and stamps the token span on it, and it turns a RecognitionException
 * into a reported error plus an error node instead of letting it escape. naturalNumber and
 * naturalReal parse an optionally signed number or real and keep only a minus sign in the tree.
 */
using Antlr.Runtime;
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing
{
    public partial class KrlParser : Antlr.Runtime.Parser
    {
        /// <summary>
        /// Reads one operator and its operand and wraps them in an ExpressionArithmeticEntity node.
        /// The operator token is the node's first child and the operand's nodes follow it. For
        /// input "* -x" the result is ExpressionArithmeticEntity with children Mult, Minus and the
        /// factor tree for x, because AddChild splices the operand's nil-rooted list in child by
        /// child. The left operand is not part of this rule.
        /// </summary>
        [GrammarRule("expressionArithmeticNext")]
        private AstParserRuleReturnScope<object, IToken> expressionArithmeticNext()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            // Start is the first token the rule will consume, and it bounds both the token span on
            // success and the error node on failure.
            retval.Start = input.LT(1);

            object root = null;
            IToken plusToken = null;
            IToken minusToken = null;
            IToken multToken = null;
            IToken divToken = null;
            IToken colonToken = null;
            AstParserRuleReturnScope<object, IToken> entity = null;

            // Each rewrite stream buffers a token or subtree matched during recognition so the
            // tree can be built afterwards, and only the stream of the operator actually matched
            // receives an entry.
            RewriteRuleTokenStream streamDiv = new RewriteRuleTokenStream(adaptor, "token Div");
            RewriteRuleTokenStream streamMult = new RewriteRuleTokenStream(adaptor, "token Mult");
            RewriteRuleTokenStream streamColon = new RewriteRuleTokenStream(adaptor, "token Colon");
            RewriteRuleTokenStream streamPlus = new RewriteRuleTokenStream(adaptor, "token Plus");
            RewriteRuleTokenStream streamMinus = new RewriteRuleTokenStream(adaptor, "token Minus");
            RewriteRuleSubtreeStream streamEntity = new RewriteRuleSubtreeStream(adaptor, "rule expressionArithmeticEntity");
            try
            {
                // The choice rests entirely on one token of lookahead, and the second switch only
                // acts on it.
                int alternative = 5;
                switch (input.LA(1))
                {
                    case Plus:
                        alternative = 1;
                        break;
                    case Minus:
                        alternative = 2;
                        break;
                    case Mult:
                        alternative = 3;
                        break;
                    case Div:
                        alternative = 4;
                        break;
                    case Colon:
                        alternative = 5;
                        break;
                    default:
                        // Nothing has been consumed yet when this is thrown, and the catch block
                        // below reports it and replaces the result with an error node.
                        throw new NoViableAltException("", 73, 0, input);
                }

                // Match consumes the predicted token, and if the token does not match, the
                // runtime's recovery either resynchronises or throws a RecognitionException that
                // lands in the catch block.
                switch (alternative)
                {
                    case 1:
                        plusToken = (IToken)Match(input, Plus, Follow._Plus_in_expressionArithmeticNext5929);
                        streamPlus.Add(plusToken);
                        break;
                    case 2:
                        minusToken = (IToken)Match(input, Minus, Follow._Minus_in_expressionArithmeticNext5933);
                        streamMinus.Add(minusToken);
                        break;
                    case 3:
                        multToken = (IToken)Match(input, Mult, Follow._Mult_in_expressionArithmeticNext5937);
                        streamMult.Add(multToken);
                        break;
                    case 4:
                        divToken = (IToken)Match(input, Div, Follow._Div_in_expressionArithmeticNext5941);
                        streamDiv.Add(divToken);
                        break;
                    case 5:
                        colonToken = (IToken)Match(input, Colon, Follow._Colon_in_expressionArithmeticNext5945);
                        streamColon.Add(colonToken);
                        break;
                }

                // PushFollow records what may follow the operand so error recovery inside
                // expressionArithmeticEntity can resynchronise. That rule catches its own
                // recognition errors, so PopFollow is still reached and the follow stack stays
                // balanced.
                PushFollow(Follow._expressionArithmeticEntity_in_expressionArithmeticNext5948);
                entity = expressionArithmeticEntity();
                PopFollow();
                // The operand tree is buffered rather than added directly, because the operator
                // node has to exist as the parent first.
                streamEntity.Add(entity.Tree);

                retval.Tree = root;
                new RewriteRuleSubtreeStream(adaptor, "rule retval", retval != null ? retval.Tree : null);
                // Tree construction begins here, after all input for the rule has been consumed.
                root = adaptor.Nil();
                object operationRoot = adaptor.Nil();
                // ExpressionArithmeticEntity is a node type created without a source token, and it
                // becomes the parent of the operator and the operand.
                operationRoot = adaptor.BecomeRoot(adaptor.Create(ExpressionArithmeticEntity, "ExpressionArithmeticEntity"), operationRoot);
                // The five HasNext checks add whichever operator was matched, and at most one
                // stream holds a token, so the node gets at most one operator child. Reset after
                // each check lets the stream be read again if it is reused.
                if (streamPlus.HasNext)
                {
                    adaptor.AddChild(operationRoot, streamPlus.NextNode());
                }
                streamPlus.Reset();
                if (streamMinus.HasNext)
                {
                    adaptor.AddChild(operationRoot, streamMinus.NextNode());
                }
                streamMinus.Reset();
                if (streamMult.HasNext)
                {
                    adaptor.AddChild(operationRoot, streamMult.NextNode());
                }
                streamMult.Reset();
                if (streamDiv.HasNext)
                {
                    adaptor.AddChild(operationRoot, streamDiv.NextNode());
                }
                streamDiv.Reset();
                if (streamColon.HasNext)
                {
                    adaptor.AddChild(operationRoot, streamColon.NextNode());
                }
                streamColon.Reset();
                // NextTree yields the buffered operand subtree, and adding it after the operator
                // keeps the operator as the first child.
                adaptor.AddChild(operationRoot, streamEntity.NextTree());
                // Wrapping in a nil root and then calling RulePostProcessing lets the adaptor drop
                // the nil wrapper when it holds a single child, which leaves the
                // ExpressionArithmeticEntity node as the result.
                adaptor.AddChild(root, operationRoot);
                retval.Tree = root;

                // Stop is the last token consumed, LT(-1), so the span runs from the operator
                // through the end of the operand.
                retval.Stop = input.LT(-1);
                retval.Tree = adaptor.RulePostProcessing(root);
                adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
            }
            catch (RecognitionException re)
            {
                // ReportError reports the problem and Recover skips tokens to resynchronise. The
                // error node then stands in for the subtree from Start to the last consumed token,
                // so the enclosing rule can keep parsing.
                ReportError(re);
                Recover(input, re);
                retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
            }
            return retval;
        }

        /// <summary>
        /// Matches zero or more leading Plus or Minus signs followed by exactly one factor and
        /// returns them as a flat list. Each sign becomes a sibling placed before the factor's
        /// tree, not a parent of it. For "- + 3" the result is the list Minus, Plus, LiteralNumber,
        /// and with no signs the result is just the factor's tree.
        /// </summary>
        [GrammarRule("expressionArithmeticEntity")]
        private AstParserRuleReturnScope<object, IToken> expressionArithmeticEntity()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);

            object root = null;
            IToken signToken = null;
            AstParserRuleReturnScope<object, IToken> factorResult = null;
            try
            {
                root = adaptor.Nil();
                // Each pass looks at one token and the loop stops at the first token that is not a
                // sign, so any number of signs is accepted, including none.
                while (true)
                {
                    int alternative = 2;
                    int lookahead = input.LA(1);
                    if (lookahead == Minus || lookahead == Plus)
                    {
                        alternative = 1;
                    }
                    if (alternative != 1)
                    {
                        break;
                    }

                    signToken = input.LT(1);
                    if (input.LA(1) == Minus || input.LA(1) == Plus)
                    {
                        // Consume takes the sign, and a node is created straight from the token
                        // without a rewrite stream, since signs are kept in the order they appear.
                        input.Consume();
                        adaptor.AddChild(root, adaptor.Create(signToken));
                        // Clearing errorRecovery after a successful match ends the runtime's
                        // recovery mode so that later errors are reported again.
                        state.errorRecovery = false;
                    }
                    else
                    {
                        throw new MismatchedSetException(null, input);
                    }
                }

                // The factor is required after the signs. If none follows, factor reports its own
                // error and returns an error node, which is added here like a normal tree.
                PushFollow(Follow._factor_in_expressionArithmeticEntity5991);
                factorResult = factor();
                PopFollow();
                // When the factor's result is itself a nil list, AddChild splices its children in,
                // which keeps the result flat.
                adaptor.AddChild(root, factorResult.Tree);

                retval.Stop = input.LT(-1);
                // When only the factor was added, RulePostProcessing returns the factor's tree
                // itself rather than a nil wrapper.
                retval.Tree = adaptor.RulePostProcessing(root);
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
        /// Chooses one of eleven operand forms from lookahead and returns that form's tree, with
        /// any brackets removed. Most alternatives are decided by one token, but token type 165
        /// needs a second token to tell a call, followed by BracketLeft, from a reference.
        /// </summary>
        [GrammarRule("factor")]
        private AstParserRuleReturnScope<object, IToken> factor()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);

            object root = null;
            IToken bracketLeftToken = null;
            IToken bracketRightToken = null;
            IToken literalBoolToken = null;
            IToken literalStringToken = null;
            IToken literalRealToken = null;
            IToken literalNumberToken = null;
            IToken literalBinToken = null;
            IToken literalHexToken = null;
            AstParserRuleReturnScope<object, IToken> expressionResult = null;
            AstParserRuleReturnScope<object, IToken> callStmtResult = null;
            AstParserRuleReturnScope<object, IToken> aggregateResult = null;
            AstParserRuleReturnScope<object, IToken> litEnumResult = null;
            AstParserRuleReturnScope<object, IToken> idReferenceResult = null;
            object literalBoolNode = null;
            object literalStringNode = null;
            object literalRealNode = null;
            object literalNumberNode = null;
            object literalBinNode = null;
            object literalHexNode = null;

            RewriteRuleTokenStream streamBracketLeft = new RewriteRuleTokenStream(adaptor, "token BracketLeft");
            RewriteRuleTokenStream streamBracketRight = new RewriteRuleTokenStream(adaptor, "token BracketRight");
            RewriteRuleSubtreeStream streamExpression = new RewriteRuleSubtreeStream(adaptor, "rule expression");
            try
            {
                // The alternatives are numbered as in the second switch. They are 1 bracketed
                // expression, 2 call, 3 aggregate, 4 and 5 bool and string literals, 6 enum
                // literal, 7 to 10 real, number, binary and hex literals, and 11 reference.
                int alternative = 11;
                switch (input.LA(1))
                {
                    case BracketLeft:
                        alternative = 1;
                        break;
                    // Token type 165 can start both a call and a reference, so the token after it
                    // decides which.
                    case 165:
                        {
                            int secondLookahead = input.LA(2);
                            if (secondLookahead == BracketLeft)
                            {
                                alternative = 2;
                            }
                            else if (secondLookahead == 9
                                || (secondLookahead >= BAnd && secondLookahead <= BExOr)
                                || secondLookahead == BOr
                                || (secondLookahead >= BracketRight && secondLookahead <= BracketSquareRight)
                                || (secondLookahead >= CApx && secondLookahead <= COri)
                                || (secondLookahead >= CSpl && secondLookahead <= CVel)
                                || (secondLookahead >= Colon && secondLookahead <= Comma)
                                || secondLookahead == Delay
                                || (secondLookahead >= Div && secondLookahead <= Do)
                                || (secondLookahead >= ExOr && secondLookahead <= Exec)
                                || secondLookahead == 165
                                || secondLookahead == 170
                                || secondLookahead == Minus
                                || secondLookahead == Mult
                                || secondLookahead == 200
                                || secondLookahead == 203
                                || secondLookahead == 208
                                || secondLookahead == 210
                                || (secondLookahead >= Period && secondLookahead <= Plus)
                                || secondLookahead == RelOp
                                || (secondLookahead >= Then && secondLookahead <= To)
                                || secondLookahead == When)
                            {
                                // Any of the listed second tokens selects idReferenceWithPath. Any
                                // other second token raises NoViableAltException before anything
                                // is consumed.
                                alternative = 11;
                            }
                            else
                            {
                                throw new NoViableAltException("", 75, 2, input);
                            }
                        }
                        break;
                    // Token type 38 leads only into aggregate.
                    case 38:
                        alternative = 3;
                        break;
                    case LiteralBool:
                        alternative = 4;
                        break;
                    case LiteralString:
                        alternative = 5;
                        break;
                    // Token type 203 leads only into litEnum.
                    case 203:
                        alternative = 6;
                        break;
                    case LiteralReal:
                        alternative = 7;
                        break;
                    case LiteralNumber:
                        alternative = 8;
                        break;
                    case LiteralBin:
                        alternative = 9;
                        break;
                    case LiteralHex:
                        alternative = 10;
                        break;
                    default:
                        // A first token outside every alternative also fails before any input is
                        // consumed, and the catch block turns it into a reported error and an
                        // error node.
                        throw new NoViableAltException("", 75, 0, input);
                }

                switch (alternative)
                {
                    // For a bracketed expression both brackets are matched and buffered, but only
                    // the inner expression tree is emitted. "(a)" therefore yields the same tree
                    // as "a", and the grouping survives only as tree structure.
                    case 1:
                        bracketLeftToken = (IToken)Match(input, BracketLeft, Follow._BracketLeft_in_factor6006);
                        streamBracketLeft.Add(bracketLeftToken);
                        PushFollow(Follow._expression_in_factor6008);
                        expressionResult = expression();
                        PopFollow();
                        streamExpression.Add(expressionResult.Tree);
                        bracketRightToken = (IToken)Match(input, BracketRight, Follow._BracketRight_in_factor6010);
                        streamBracketRight.Add(bracketRightToken);

                        retval.Tree = root;
                        new RewriteRuleSubtreeStream(adaptor, "rule retval", retval != null ? retval.Tree : null);
                        root = adaptor.Nil();
                        adaptor.AddChild(root, streamExpression.NextTree());
                        retval.Tree = root;
                        break;
                    // Alternatives 2, 3, 6 and 11 delegate to another rule and add its tree
                    // unchanged under a nil root, which RulePostProcessing later removes.
                    case 2:
                        root = adaptor.Nil();
                        PushFollow(Follow._callStmtWithoutComment_in_factor6020);
                        callStmtResult = callStmtWithoutComment();
                        PopFollow();
                        adaptor.AddChild(root, callStmtResult.Tree);
                        break;
                    case 3:
                        root = adaptor.Nil();
                        PushFollow(Follow._aggregate_in_factor6027);
                        aggregateResult = aggregate();
                        PopFollow();
                        adaptor.AddChild(root, aggregateResult.Tree);
                        break;
                    // Each literal alternative turns the matched token directly into a leaf node,
                    // and the literal text stays on the token without being converted here.
                    case 4:
                        root = adaptor.Nil();
                        literalBoolToken = (IToken)Match(input, LiteralBool, Follow._LiteralBool_in_factor6031);
                        literalBoolNode = adaptor.Create(literalBoolToken);
                        adaptor.AddChild(root, literalBoolNode);
                        break;
                    case 5:
                        root = adaptor.Nil();
                        literalStringToken = (IToken)Match(input, LiteralString, Follow._LiteralString_in_factor6035);
                        literalStringNode = adaptor.Create(literalStringToken);
                        adaptor.AddChild(root, literalStringNode);
                        break;
                    case 6:
                        root = adaptor.Nil();
                        PushFollow(Follow._litEnum_in_factor6039);
                        litEnumResult = litEnum();
                        PopFollow();
                        adaptor.AddChild(root, litEnumResult.Tree);
                        break;
                    case 7:
                        root = adaptor.Nil();
                        literalRealToken = (IToken)Match(input, LiteralReal, Follow._LiteralReal_in_factor6043);
                        literalRealNode = adaptor.Create(literalRealToken);
                        adaptor.AddChild(root, literalRealNode);
                        break;
                    case 8:
                        root = adaptor.Nil();
                        literalNumberToken = (IToken)Match(input, LiteralNumber, Follow._LiteralNumber_in_factor6047);
                        literalNumberNode = adaptor.Create(literalNumberToken);
                        adaptor.AddChild(root, literalNumberNode);
                        break;
                    case 9:
                        root = adaptor.Nil();
                        literalBinToken = (IToken)Match(input, LiteralBin, Follow._LiteralBin_in_factor6054);
                        literalBinNode = adaptor.Create(literalBinToken);
                        adaptor.AddChild(root, literalBinNode);
                        break;
                    case 10:
                        root = adaptor.Nil();
                        literalHexToken = (IToken)Match(input, LiteralHex, Follow._LiteralHex_in_factor6058);
                        literalHexNode = adaptor.Create(literalHexToken);
                        adaptor.AddChild(root, literalHexNode);
                        break;
                    case 11:
                        root = adaptor.Nil();
                        PushFollow(Follow._idReferenceWithPath_in_factor6062);
                        idReferenceResult = idReferenceWithPath();
                        PopFollow();
                        adaptor.AddChild(root, idReferenceResult.Tree);
                        break;
                }

                // The span is set on whichever tree the chosen alternative produced.
                retval.Stop = input.LT(-1);
                retval.Tree = adaptor.RulePostProcessing(root);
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
        /// Parses an integer literal with an optional leading sign and returns the LiteralNumber
        /// node as the root. A minus sign becomes its only child, while a plus sign is consumed but
        /// leaves no node. "-5" gives LiteralNumber 5 with child Minus, and both "+5" and "5" give
        /// a bare LiteralNumber.
        /// </summary>
        [GrammarRule("naturalNumber")]
        private AstParserRuleReturnScope<object, IToken> naturalNumber()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);

            object root = null;
            IToken plusToken = null;
            IToken minusToken = null;
            IToken numberToken = null;

            RewriteRuleTokenStream streamPlus = new RewriteRuleTokenStream(adaptor, "token Plus");
            RewriteRuleTokenStream streamMinus = new RewriteRuleTokenStream(adaptor, "token Minus");
            RewriteRuleTokenStream streamLiteralNumber = new RewriteRuleTokenStream(adaptor, "token LiteralNumber");
            try
            {
                // Alternative 3 means no sign. A missing sign is not an error here, so lookahead
                // other than Plus or Minus simply falls through to the number.
                int alternative = 3;
                int lookahead = input.LA(1);
                if (lookahead == Plus)
                {
                    alternative = 1;
                }
                else if (lookahead == Minus)
                {
                    alternative = 2;
                }

                switch (alternative)
                {
                    case 1:
                        plusToken = (IToken)Match(input, Plus, Follow._Plus_in_naturalNumber6074);
                        streamPlus.Add(plusToken);
                        break;
                    case 2:
                        minusToken = (IToken)Match(input, Minus, Follow._Minus_in_naturalNumber6078);
                        streamMinus.Add(minusToken);
                        break;
                }

                // The number is required after any sign, and if it is absent, the failure is
                // caught below and replaced by an error node.
                numberToken = (IToken)Match(input, LiteralNumber, Follow._LiteralNumber_in_naturalNumber6082);
                streamLiteralNumber.Add(numberToken);

                retval.Tree = root;
                new RewriteRuleSubtreeStream(adaptor, "rule retval", retval != null ? retval.Tree : null);
                root = adaptor.Nil();
                object numberRoot = adaptor.Nil();
                // BecomeRoot makes the number node the parent, so a sign ends up beneath the
                // number rather than above it.
                numberRoot = adaptor.BecomeRoot(streamLiteralNumber.NextNode(), numberRoot);
                // Only the Minus stream is consulted in the rewrite, and the Plus stream is not
                // read there, so a plus sign contributes nothing to the tree.
                if (streamMinus.HasNext)
                {
                    adaptor.AddChild(numberRoot, streamMinus.NextNode());
                }
                streamMinus.Reset();
                adaptor.AddChild(root, numberRoot);
                retval.Tree = root;

                retval.Stop = input.LT(-1);
                retval.Tree = adaptor.RulePostProcessing(root);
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
        /// Works like naturalNumber but for reals: an optional Plus or Minus, then a required
        /// LiteralReal that becomes the root, with a Minus kept as its child and a Plus dropped.
        /// "-1.5" gives LiteralReal with child Minus, while "+1.5" and "1.5" give a bare
        /// LiteralReal.
        /// </summary>
        [GrammarRule("naturalReal")]
        private AstParserRuleReturnScope<object, IToken> naturalReal()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);

            object root = null;
            IToken plusToken = null;
            IToken minusToken = null;
            IToken realToken = null;

            RewriteRuleTokenStream streamPlus = new RewriteRuleTokenStream(adaptor, "token Plus");
            RewriteRuleTokenStream streamMinus = new RewriteRuleTokenStream(adaptor, "token Minus");
            RewriteRuleTokenStream streamLiteralReal = new RewriteRuleTokenStream(adaptor, "token LiteralReal");
            try
            {
                int alternative = 3;
                int lookahead = input.LA(1);
                if (lookahead == Plus)
                {
                    alternative = 1;
                }
                else if (lookahead == Minus)
                {
                    alternative = 2;
                }

                switch (alternative)
                {
                    case 1:
                        plusToken = (IToken)Match(input, Plus, Follow._Plus_in_naturalReal6103);
                        streamPlus.Add(plusToken);
                        break;
                    case 2:
                        minusToken = (IToken)Match(input, Minus, Follow._Minus_in_naturalReal6107);
                        streamMinus.Add(minusToken);
                        break;
                }

                // A sign with no real after it fails at this Match, and the catch block below
                // turns the failure into an error node.
                realToken = (IToken)Match(input, LiteralReal, Follow._LiteralReal_in_naturalReal6111);
                streamLiteralReal.Add(realToken);

                retval.Tree = root;
                new RewriteRuleSubtreeStream(adaptor, "rule retval", retval != null ? retval.Tree : null);
                root = adaptor.Nil();
                object realRoot = adaptor.Nil();
                // The real token becomes the parent, so the value sits at the root and the sign,
                // if any, sits below it.
                realRoot = adaptor.BecomeRoot(streamLiteralReal.NextNode(), realRoot);
                if (streamMinus.HasNext)
                {
                    adaptor.AddChild(realRoot, streamMinus.NextNode());
                }
                streamMinus.Reset();
                adaptor.AddChild(root, realRoot);
                retval.Tree = root;

                retval.Stop = input.LT(-1);
                retval.Tree = adaptor.RulePostProcessing(root);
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
