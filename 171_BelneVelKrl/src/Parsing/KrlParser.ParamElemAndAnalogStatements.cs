/*
 * Parses parameter elements and four analog input/output statements, turning each into a small
 * tree under a fixed root node (ParamElement, AnoutOn, AnoutOff, AninOn or AninOff). Each rule
 * method records its start token, matches tokens with Match and sub-rules between
 * PushFollow/PopFollow, and drops each matched piece into a rewrite stream. A rewrite step then
 * pulls from those streams in a set order to build the tree; anything not pulled, such as
 * keywords, brackets, colons and equals signs, is left out. The methods share the parser's input
 * stream, tree adaptor and follow-set stack, so every PushFollow must be matched by a PopFollow
 * around the sub-rule call. A RecognitionException is reported and recovered from inside each
 * method, which then returns an error node instead of throwing.
 */
using Antlr.Runtime;
using Hashtable = System.Collections.Hashtable;
using IList		= System.Collections.IList;
using ArrayList = System.Collections.ArrayList;

using IDictionary	= System.Collections.IDictionary;
using Dictionary	= System.Collections.Generic.Dictionary<object, object>;
using List			= System.Collections.Generic.List<object>;

using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing
{
    public partial class KrlParser : Parser
    {
        /// <summary>
        /// Picks between two shapes by looking at the first two tokens: Id followed by '[' is the
        /// indexed form, while Id followed by a token type numbered from Colon through Comma, or by
        /// BracketRight, is the plain form. Both produce ParamElement with the name Id first and an
        /// optional trailing Id taken from a ": Id" suffix. Any other start throws
        /// NoViableAltException, which the catch below turns into an error node.
        /// </summary>
        [GrammarRule("paramElem")]
        private Antlr.Runtime.AstParserRuleReturnScope<object, IToken> paramElem()
        {
            // retval carries the start and stop tokens and the finished tree back to the caller.
            Antlr.Runtime.AstParserRuleReturnScope<object, IToken> retval = new Antlr.Runtime.AstParserRuleReturnScope<object, IToken>();
            retval.Start = this.input.LT(1);
            // root_0 stays null until a rewrite branch replaces it with a nil list node.
            object root_0 = default(object);
            IToken Id1 = default(IToken);
            IToken Colon2 = default(IToken);
            IToken Id3 = default(IToken);
            IToken Id4 = default(IToken);
            IToken BracketSquareLeft5 = default(IToken);
            IToken BracketSquareRight7 = default(IToken);
            IToken Colon8 = default(IToken);
            IToken Id9 = default(IToken);
            AstParserRuleReturnScope<object, IToken> arrayIndexWithoutNumbers6 = default(AstParserRuleReturnScope<object, IToken>);
            // Every matched token goes into one of these streams; only streams the rewrite reads
            // from reach the tree, so the brackets and colons are consumed but not kept.
            RewriteRuleTokenStream stream_BracketSquareLeft = new RewriteRuleTokenStream(adaptor, "token BracketSquareLeft");
            RewriteRuleTokenStream stream_BracketSquareRight = new RewriteRuleTokenStream(adaptor, "token BracketSquareRight");
            RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor, "token Id");
            RewriteRuleTokenStream stream_Colon = new RewriteRuleTokenStream(adaptor, "token Colon");
            RewriteRuleSubtreeStream stream_arrayIndexWithoutNumbers = new RewriteRuleSubtreeStream(adaptor, "rule arrayIndexWithoutNumbers");
            try
            {
                // The default of 2 is never used as is: each path below either sets alt98 or
                // throws.
                int alt98 = 2;
                int LA98_0 = this.input.LA(1);

                // The first token must be Id for both alternatives, so anything else fails here
                // with the first lookahead position recorded in the exception.
                if (LA98_0 == Id)
                {
                    // A second lookahead token is needed because both alternatives begin with the
                    // same Id.
                    int LA98_1 = this.input.LA(2);

                    if (LA98_1 == BracketSquareLeft)
                    {
                        alt98 = 2;
                    }
                    else if ((LA98_1 >= Colon && LA98_1 <= Comma) || LA98_1 == BracketRight)
                    {
                        alt98 = 1;
                    }
                    else
                    {
                        // The second token fits neither alternative, so the exception is built for
                        // the second lookahead position.
                        NoViableAltException nvae = new NoViableAltException("", 190, 1, this.input);
                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae = new NoViableAltException("", 190, 0, this.input);
                    throw nvae;
                }

                switch (alt98)
                {
                case 1 :
                    {
                        // The Follow set tells Match which tokens may come next, which the
                        // recovery in Match uses if the Id is missing.
                        Id1 = (IToken)this.Match(this.input, Id, KrlParser.Follow._Id_in_paramElem9227); 
                        stream_Id.Add(Id1);
                        // The ": Id" suffix is optional and is taken only when the very next token
                        // is Colon.
                        int alt96 = 2;
                        int LA96_0 = this.input.LA(1);

                        if (LA96_0 == Colon)
                        {
                            alt96 = 1;
                        }
                        switch (alt96)
                        {
                        case 1 :
                            {
                                Colon2 = (IToken)this.Match(this.input, Colon, KrlParser.Follow._Colon_in_paramElem9230); 
                                stream_Colon.Add(Colon2);
                                // The second Id goes into the same stream as the first, so the
                                // stream then holds one or two Ids in source order and the rewrite
                                // reads them back in that order.
                                Id3 = (IToken)this.Match(this.input, Id, KrlParser.Follow._Id_in_paramElem9232); 
                                stream_Id.Add(Id3);

                            }
                            break;

                        }

                        // AST REWRITE
                        // elements:          Id, Id
                        // rule labels:       retval
                        retval.Tree = root_0;
                        RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

                        // The nil node is a temporary list holder; RulePostProcessing later
                        // unwraps it when it has a single child.
                        root_0 = (object)adaptor.Nil();
                        // -> ^( ParamElement Id ( Id )? )
                        {
                            object root_1 = (object)adaptor.Nil();
                            // BecomeRoot on an empty nil node makes the new ParamElement node the
                            // root of this subtree.
                            root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(ParamElement, "ParamElement"), root_1);

                            // The first Id pulled is the parameter name. For input "a : b" the
                            // tree is ParamElement(a, b); for "a" alone it is ParamElement(a).
                            adaptor.AddChild(root_1, stream_Id.NextNode());
                            // HasNext is true only when the colon branch added a second Id.
                            if (stream_Id.HasNext)
                            {
                                adaptor.AddChild(root_1, stream_Id.NextNode());

                            }
                            // Reset rewinds the stream cursor so the stream can be read again.
                            stream_Id.Reset();

                            adaptor.AddChild(root_0, root_1);
                        }

                        retval.Tree = root_0;

                    }
                    break;
                case 2 :
                    {
                        // Indexed form: the name Id and '[' are required, then zero or more index
                        // parts, then ']'.
                        Id4 = (IToken)this.Match(this.input, Id, KrlParser.Follow._Id_in_paramElem9253); 
                        stream_Id.Add(Id4);
                        BracketSquareLeft5 = (IToken)this.Match(this.input, BracketSquareLeft, KrlParser.Follow._BracketSquareLeft_in_paramElem9255); 
                        stream_BracketSquareLeft.Add(BracketSquareLeft5);
                        // Each pass calls arrayIndexWithoutNumbers only while the next token is
                        // Comma; any other token ends the loop, so "a[]" is accepted with no index
                        // subtrees.
                        while (true)
                        {
                            int alt97 = 2;
                            int LA97_0 = this.input.LA(1);

                            if (LA97_0 == Comma)
                            {
                                alt97 = 1;
                            }

                            // Each index subtree is appended to the subtree stream in order, so
                            // the rewrite replays them left to right.
                            if ( alt97 == 1 )
                            {
                                base.PushFollow(KrlParser.Follow._arrayIndexWithoutNumbers_in_paramElem9257);
                                arrayIndexWithoutNumbers6 = this.arrayIndexWithoutNumbers();
                                base.PopFollow();

                                stream_arrayIndexWithoutNumbers.Add(arrayIndexWithoutNumbers6.Tree);

                            }
                            else
                            {
                                break;
                            }
                        }
                        // After the loop the closing ']' is required; a token other than Comma or
                        // ']' fails here.
                        BracketSquareRight7 = (IToken)this.Match(this.input, BracketSquareRight, KrlParser.Follow._BracketSquareRight_in_paramElem9260); 
                        stream_BracketSquareRight.Add(BracketSquareRight7);
                        int alt99 = 2;
                        int LA99_0 = this.input.LA(1);

                        // Same optional ": Id" suffix as the plain form, again chosen by a single
                        // Colon lookahead.
                        if (LA99_0 == Colon)
                        {
                            alt99 = 1;
                        }
                        switch (alt99)
                        {
                        case 1 :
                            {
                                Colon8 = (IToken)this.Match(this.input, Colon, KrlParser.Follow._Colon_in_paramElem9263); 
                                stream_Colon.Add(Colon8);
                                Id9 = (IToken)this.Match(this.input, Id, KrlParser.Follow._Id_in_paramElem9265); 
                                stream_Id.Add(Id9);

                            }
                            break;

                        }

                        // AST REWRITE
                        // elements:          arrayIndexWithoutNumbers, Id, Id
                        // rule labels:       retval
                        retval.Tree = root_0;
                        RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

                        root_0 = (object)adaptor.Nil();
                        // -> ^( ParamElement Id ( arrayIndexWithoutNumbers )* ( Id )? )
                        {
                            object root_1 = (object)adaptor.Nil();
                            root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(ParamElement, "ParamElement"), root_1);

                            // The tree is the name Id, then every index subtree in source order,
                            // then the optional suffix Id. For "a[] : b" the result is
                            // ParamElement(a, b), with the brackets and colon dropped.
                            adaptor.AddChild(root_1, stream_Id.NextNode());
                            // The loop drains all collected index subtrees, so a repeated index
                            // list appears as that many separate children.
                            while (stream_arrayIndexWithoutNumbers.HasNext)
                            {
                                adaptor.AddChild(root_1, stream_arrayIndexWithoutNumbers.NextTree());

                            }
                            stream_arrayIndexWithoutNumbers.Reset();

                            // The name Id was pulled first, so anything left in the stream can
                            // only be the suffix Id.
                            if (stream_Id.HasNext)
                            {
                                adaptor.AddChild(root_1, stream_Id.NextNode());

                            }
                            stream_Id.Reset();

                            adaptor.AddChild(root_0, root_1);
                        }

                        retval.Tree = root_0;

                    }
                    break;

                }
                // LT(-1) is the last token consumed, so Start through Stop covers the whole
                // matched element.
                retval.Stop = (IToken)input.LT(-1);
                // RulePostProcessing unwraps the nil holder so the caller receives the
                // ParamElement node directly.
                retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                // The token boundaries let later code map the tree back to its span in the source
                // token stream.
                adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

            }
            catch (RecognitionException re)
            {
                // The error is reported, then Recover skips tokens to resynchronise, and the error
                // node covers the tokens from the start of the rule to the last one consumed, so
                // parsing of the enclosing rule can continue.
                ReportError(re);
                Recover(input,re);
                retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
            }
            finally
            {
            }
            return retval;
        }

        /// <summary>
        /// Matches AnOut, an on-keyword sub-rule, the target Id, '=', a first arithmetic
        /// expression, an optional Delay '=' second expression, and a required Newline. The tree is
        /// AnoutOn(Id, first, optional Delay(second), Newline); the AnOut token, the on-keyword
        /// subtree and both '=' tokens are left out.
        /// </summary>
        [GrammarRule("anOutOnStmt")]
        private Antlr.Runtime.AstParserRuleReturnScope<object, IToken> anOutOnStmt()
        {
            Antlr.Runtime.AstParserRuleReturnScope<object, IToken> retval = new Antlr.Runtime.AstParserRuleReturnScope<object, IToken>();
            retval.Start = this.input.LT(1);
            object root_0 = default(object);
            IToken AnOut1 = default(IToken);
            IToken Id3 = default(IToken);
            IToken Equal4 = default(IToken);
            IToken Delay5 = default(IToken);
            IToken Equal6 = default(IToken);
            IToken Newline7 = default(IToken);
            // Labels first and second keep the two expression results apart so each can be placed
            // in its own position in the tree.
            AstParserRuleReturnScope<object, IToken> first = default(AstParserRuleReturnScope<object, IToken>);
            AstParserRuleReturnScope<object, IToken> second = default(AstParserRuleReturnScope<object, IToken>);
            AstParserRuleReturnScope<object, IToken> onKey2 = default(AstParserRuleReturnScope<object, IToken>);
            RewriteRuleTokenStream stream_Equal = new RewriteRuleTokenStream(adaptor, "token Equal");
            RewriteRuleTokenStream stream_AnOut = new RewriteRuleTokenStream(adaptor, "token AnOut");
            RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor, "token Id");
            RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor, "token Newline");
            RewriteRuleTokenStream stream_Delay = new RewriteRuleTokenStream(adaptor, "token Delay");
            RewriteRuleSubtreeStream stream_expressionArithmetic = new RewriteRuleSubtreeStream(adaptor, "rule expressionArithmetic");
            RewriteRuleSubtreeStream stream_onKey = new RewriteRuleSubtreeStream(adaptor, "rule onKey");
            try
            {
                AnOut1 = (IToken)this.Match(this.input, AnOut, KrlParser.Follow._AnOut_in_anOutOnStmt9295); 
                stream_AnOut.Add(AnOut1);
                // The follow set is pushed so that error recovery inside onKey knows which tokens
                // may follow it; PopFollow must come right after the call returns.
                base.PushFollow(KrlParser.Follow._onKey_in_anOutOnStmt9297);
                onKey2 = onKey();
                base.PopFollow();

                stream_onKey.Add(onKey2.Tree);
                Id3 = (IToken)this.Match(this.input, Id, KrlParser.Follow._Id_in_anOutOnStmt9299); 
                stream_Id.Add(Id3);
                // Both '=' tokens go into one stream that the rewrite never reads.
                Equal4 = (IToken)this.Match(this.input, Equal, KrlParser.Follow._Equal_in_anOutOnStmt9301); 
                stream_Equal.Add(Equal4);
                base.PushFollow(KrlParser.Follow._expressionArithmetic_in_anOutOnStmt9305);
                first = expressionArithmetic();
                base.PopFollow();

                stream_expressionArithmetic.Add(first.Tree);
                // The delay clause is optional and is taken only when the next token is Delay.
                int alt99 = 2;
                int LA99_0 = this.input.LA(1);

                if (LA99_0 == Delay)
                {
                    alt99 = 1;
                }
                switch (alt99)
                {
                case 1 :
                    {
                        Delay5 = (IToken)this.Match(this.input, Delay, KrlParser.Follow._Delay_in_anOutOnStmt9308); 
                        stream_Delay.Add(Delay5);
                        Equal6 = (IToken)this.Match(this.input, Equal, KrlParser.Follow._Equal_in_anOutOnStmt9310); 
                        stream_Equal.Add(Equal6);
                        base.PushFollow(KrlParser.Follow._expressionArithmetic_in_anOutOnStmt9314);
                        second = expressionArithmetic();
                        base.PopFollow();

                        // The second expression is added to the shared expression stream too, but
                        // the rewrite reads it through its own labelled stream.
                        stream_expressionArithmetic.Add(second.Tree);

                    }
                    break;

                }

                // Newline is required to end the statement and, unlike in the off statements, is
                // kept as the last child of the tree.
                Newline7 = (IToken)this.Match(this.input, Newline, KrlParser.Follow._Newline_in_anOutOnStmt9318); 
                stream_Newline.Add(Newline7);

                // AST REWRITE
                // elements:          Id, first, Delay, second, Newline
                // rule labels:       retval, first, second
                retval.Tree = root_0;
                // Each labelled stream wraps exactly one subtree, or none when the label is null,
                // so first and second cannot be swapped when read back.
                RewriteRuleSubtreeStream stream_first = new RewriteRuleSubtreeStream(adaptor, "rule first", first!=null ? first.Tree : null);
                RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);
                RewriteRuleSubtreeStream stream_second = new RewriteRuleSubtreeStream(adaptor, "rule second", second!=null ? second.Tree : null);

                root_0 = (object)adaptor.Nil();
                // -> ^( AnoutOn Id first ( ^( Delay second ) )? Newline )
                {
                    object root_1 = (object)adaptor.Nil();
                    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(AnoutOn, "AnoutOn"), root_1);

                    adaptor.AddChild(root_1, stream_Id.NextNode());
                    adaptor.AddChild(root_1, stream_first.NextTree());
                    // The delay branch is built only if the Delay token or second expression was
                    // captured; the Delay token becomes the root of a nested subtree with the
                    // second expression as its only child. With a delay present the children read
                    // Id, first, Delay(second), Newline; without it, Id, first, Newline.
                    if ( stream_Delay.HasNext || stream_second.HasNext )
                    {
                        object root_2 = (object)adaptor.Nil();
                        root_2 = (object)adaptor.BecomeRoot(stream_Delay.NextNode(), root_2);

                        adaptor.AddChild(root_2, stream_second.NextTree());

                        adaptor.AddChild(root_1, root_2);

                    }
                    // Both streams are rewound after the optional part whether or not it was used.
                    stream_Delay.Reset();
                    stream_second.Reset();
                    adaptor.AddChild(root_1, stream_Newline.NextNode());

                    adaptor.AddChild(root_0, root_1);
                }

                retval.Tree = root_0;
                // Stop is the Newline just matched, so the statement's span includes its line end.
                retval.Stop = (IToken)input.LT(-1);
                retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

            }
            catch (RecognitionException re)
            {
                ReportError(re);
                Recover(input,re);
                // On failure the whole statement becomes one error node and the exception does not
                // reach the caller.
                retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
            }
            finally
            {
            }
            return retval;
        }

        /// <summary>
        /// Matches AnOut, an off-keyword sub-rule and the target Id, with no expression and no
        /// Newline, and builds AnoutOff(Id); the AnOut token and the off-keyword subtree are
        /// consumed but left out of the tree.
        /// </summary>
        [GrammarRule("anOutOffStmt")]
        private Antlr.Runtime.AstParserRuleReturnScope<object, IToken> anOutOffStmt()
        {
            Antlr.Runtime.AstParserRuleReturnScope<object, IToken> retval = new Antlr.Runtime.AstParserRuleReturnScope<object, IToken>();
            retval.Start = this.input.LT(1);
            object root_0 = default(object);
            IToken AnOut1 = default(IToken);
            IToken Id3 = default(IToken);
            AstParserRuleReturnScope<object, IToken> offKey2 = default(AstParserRuleReturnScope<object, IToken>);
            RewriteRuleTokenStream stream_AnOut = new RewriteRuleTokenStream(adaptor, "token AnOut");
            RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor, "token Id");
            RewriteRuleSubtreeStream stream_offKey = new RewriteRuleSubtreeStream(adaptor, "rule offKey");
            try
            {
                AnOut1 = (IToken)this.Match(this.input, AnOut, KrlParser.Follow._AnOut_in_anOutOffStmt9355); 
                stream_AnOut.Add(AnOut1);
                // The follow set stays pushed only for the duration of the offKey call.
                base.PushFollow(KrlParser.Follow._offKey_in_anOutOffStmt9357);
                offKey2 = offKey();
                base.PopFollow();

                stream_offKey.Add(offKey2.Tree);
                // The Id is the only piece that reaches the tree, so this statement's tree has
                // exactly one child.
                Id3 = (IToken)this.Match(this.input, Id, KrlParser.Follow._Id_in_anOutOffStmt9359); 
                stream_Id.Add(Id3);

                // AST REWRITE
                // elements:          Id
                // rule labels:       retval
                retval.Tree = root_0;
                RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

                root_0 = (object)adaptor.Nil();
                // -> ^( AnoutOff Id )
                {
                    object root_1 = (object)adaptor.Nil();
                    // The AnoutOff root node is created fresh here rather than taken from a
                    // matched token.
                    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(AnoutOff, "AnoutOff"), root_1);

                    adaptor.AddChild(root_1, stream_Id.NextNode());

                    adaptor.AddChild(root_0, root_1);
                }

                retval.Tree = root_0;
                // Stop is the Id token, since nothing is matched after it.
                retval.Stop = (IToken)input.LT(-1);
                retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

            }
            catch (RecognitionException re)
            {
                ReportError(re);
                Recover(input,re);
                // The error node spans from the AnOut token to the last token consumed before or
                // during recovery.
                retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
            }
            finally
            {
            }
            return retval;
        }

        /// <summary>
        /// Same shape as the AnOut off statement but starting with AnIn: it matches AnIn, an
        /// off-keyword sub-rule and the target Id, and builds AninOff(Id) with no Newline.
        /// </summary>
        [GrammarRule("anInOffStmt")]
        private Antlr.Runtime.AstParserRuleReturnScope<object, IToken> anInOffStmt()
        {
            Antlr.Runtime.AstParserRuleReturnScope<object, IToken> retval = new Antlr.Runtime.AstParserRuleReturnScope<object, IToken>();
            retval.Start = this.input.LT(1);
            object root_0 = default(object);
            IToken AnIn1 = default(IToken);
            IToken Id3 = default(IToken);
            AstParserRuleReturnScope<object, IToken> offKey2 = default(AstParserRuleReturnScope<object, IToken>);
            RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor, "token Id");
            RewriteRuleTokenStream stream_AnIn = new RewriteRuleTokenStream(adaptor, "token AnIn");
            RewriteRuleSubtreeStream stream_offKey = new RewriteRuleSubtreeStream(adaptor, "rule offKey");
            try
            {
                AnIn1 = (IToken)this.Match(this.input, AnIn, KrlParser.Follow._AnIn_in_anInOffStmt9376); 
                stream_AnIn.Add(AnIn1);
                // The follow set stays pushed only for the duration of the offKey call.
                base.PushFollow(KrlParser.Follow._offKey_in_anInOffStmt9378);
                offKey2 = offKey();
                base.PopFollow();

                stream_offKey.Add(offKey2.Tree);
                // Only this Id is kept in the tree; the AnIn token and the off-keyword subtree are
                // dropped.
                Id3 = (IToken)this.Match(this.input, Id, KrlParser.Follow._Id_in_anInOffStmt9380); 
                stream_Id.Add(Id3);

                // AST REWRITE
                // elements:          Id
                // rule labels:       retval
                retval.Tree = root_0;
                RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

                root_0 = (object)adaptor.Nil();
                // -> ^( AninOff Id )
                {
                    object root_1 = (object)adaptor.Nil();
                    // The AninOff root is a new node, so its text is the fixed label and not the
                    // source keyword.
                    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(AninOff, "AninOff"), root_1);

                    adaptor.AddChild(root_1, stream_Id.NextNode());

                    adaptor.AddChild(root_0, root_1);
                }

                retval.Tree = root_0;
                // Stop is the Id token, so the span ends at the statement's last matched token.
                retval.Stop = (IToken)input.LT(-1);
                retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

            }
            catch (RecognitionException re)
            {
                ReportError(re);
                Recover(input,re);
                // Errors are absorbed here and an error node is returned in place of the tree.
                retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
            }
            finally
            {
            }
            return retval;
        }

        /// <summary>
        /// Matches AnIn, an on-keyword sub-rule, the target Id, '=', one arithmetic expression and
        /// a required Newline, and builds AninOn(Id, expression, Newline). Unlike the AnOut on
        /// statement there is no optional delay clause, so the tree has exactly three children.
        /// </summary>
        [GrammarRule("anInOnStmt")]
        private Antlr.Runtime.AstParserRuleReturnScope<object, IToken> anInOnStmt()
        {
            Antlr.Runtime.AstParserRuleReturnScope<object, IToken> retval = new Antlr.Runtime.AstParserRuleReturnScope<object, IToken>();
            retval.Start = this.input.LT(1);
            object root_0 = default(object);
            IToken AnIn1 = default(IToken);
            IToken Id3 = default(IToken);
            IToken Equal4 = default(IToken);
            IToken Newline6 = default(IToken);
            AstParserRuleReturnScope<object, IToken> onKey2 = default(AstParserRuleReturnScope<object, IToken>);
            AstParserRuleReturnScope<object, IToken> expressionArithmetic5 = default(AstParserRuleReturnScope<object, IToken>);
            RewriteRuleTokenStream stream_Equal = new RewriteRuleTokenStream(adaptor, "token Equal");
            RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor, "token Id");
            RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor, "token Newline");
            RewriteRuleTokenStream stream_AnIn = new RewriteRuleTokenStream(adaptor, "token AnIn");
            RewriteRuleSubtreeStream stream_expressionArithmetic = new RewriteRuleSubtreeStream(adaptor, "rule expressionArithmetic");
            RewriteRuleSubtreeStream stream_onKey = new RewriteRuleSubtreeStream(adaptor, "rule onKey");
            try
            {
                AnIn1 = (IToken)this.Match(this.input, AnIn, KrlParser.Follow._AnIn_in_anInOnStmt9398); 
                stream_AnIn.Add(AnIn1);
                // The follow set is pushed for onKey and popped straight after it returns.
                base.PushFollow(KrlParser.Follow._onKey_in_anInOnStmt9400);
                onKey2 = onKey();
                base.PopFollow();

                stream_onKey.Add(onKey2.Tree);
                Id3 = (IToken)this.Match(this.input, Id, KrlParser.Follow._Id_in_anInOnStmt9402); 
                stream_Id.Add(Id3);
                // The '=' token is required between the Id and the expression but is not kept in
                // the tree.
                Equal4 = (IToken)this.Match(this.input, Equal, KrlParser.Follow._Equal_in_anInOnStmt9404); 
                stream_Equal.Add(Equal4);
                base.PushFollow(KrlParser.Follow._expressionArithmetic_in_anInOnStmt9406);
                expressionArithmetic5 = expressionArithmetic();
                base.PopFollow();

                stream_expressionArithmetic.Add(expressionArithmetic5.Tree);
                // A missing Newline fails the whole statement and sends control to the catch
                // block.
                Newline6 = (IToken)this.Match(this.input, Newline, KrlParser.Follow._Newline_in_anInOnStmt9408); 
                stream_Newline.Add(Newline6);

                // AST REWRITE
                // elements:          expressionArithmetic, Newline, Id
                // rule labels:       retval
                retval.Tree = root_0;
                RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

                root_0 = (object)adaptor.Nil();
                // -> ^( AninOn Id expressionArithmetic Newline )
                {
                    object root_1 = (object)adaptor.Nil();
                    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(AninOn, "AninOn"), root_1);

                    // Children are added in the order Id, expression, Newline, whatever order the
                    // elements were collected in.
                    adaptor.AddChild(root_1, stream_Id.NextNode());
                    adaptor.AddChild(root_1, stream_expressionArithmetic.NextTree());
                    adaptor.AddChild(root_1, stream_Newline.NextNode());

                    adaptor.AddChild(root_0, root_1);
                }

                retval.Tree = root_0;
                // Stop is the Newline, so the recorded span runs from AnIn to the line end.
                retval.Stop = (IToken)input.LT(-1);
                retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

            }
            catch (RecognitionException re)
            {
                ReportError(re);
                Recover(input,re);
                // As in the other rules, the error node replaces the tree and the failure does not
                // reach the caller.
                retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
            }
            finally
            {
            }
            return retval;
        }
    }
}
