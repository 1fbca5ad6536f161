/*
 * Parses the parameter declarations of external functions, and slash-separated paths, into AST
 * nodes. It reads the shared token stream input and builds trees through adaptor. extFctpParameter
 * and paramElemExt each pick one of two forms by peeking ahead without consuming tokens. They then
 * call dataType and, for the array form, arrayConst, and wrap the results in an
 * ExtParameterDefinition node. path calls pathPart while the next three tokens are Div, Id, Div,
 * then consumes one closing Div, and each pathPart becomes a Path node. Every rule records its
 * start and stop tokens, and on a recognition error it reports, resynchronises and returns an
 * error node instead of throwing.
 */
namespace BelneVel.Krl.Parsing {
    using Antlr.Runtime;
    using Antlr.Runtime.Tree;

    public partial class KrlParser : Parser {
        // $ANTLR start "extFctpParameter"
        [GrammarRule("extFctpParameter")]
        private AstParserRuleReturnScope<object, IToken> extFctpParameter() {
            // The return scope carries the built tree plus the first and last tokens the rule
            // covers; Start is read before anything is consumed, so it marks the rule's first
            // token.
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);

            object root_0 = null;

            IToken Colon45 = null;
            IToken Colon46 = null;
            IToken v = null;
            IToken inout = null;
            AstParserRuleReturnScope<object, IToken> dataType44 = null;
            AstParserRuleReturnScope<object, IToken> dataType47 = null;
            AstParserRuleReturnScope<object, IToken> arrayConst48 = null;

            // Rewrite streams collect matched tokens and subtrees so the rewrite further down can
            // reassemble them in an order different from the parse order.
            RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor, "token Id");
            RewriteRuleTokenStream stream_Colon = new RewriteRuleTokenStream(adaptor, "token Colon");
            RewriteRuleSubtreeStream stream_arrayConst = new RewriteRuleSubtreeStream(adaptor, "rule arrayConst");
            RewriteRuleSubtreeStream stream_dataType = new RewriteRuleSubtreeStream(adaptor, "rule dataType");
            try {
                // The choice is made purely by lookahead, which consumes nothing. The first token
                // must be one of six listed types, the second must be Id, and the third picks the
                // form. For example, first token, Id, Colon selects form 1, while first token, Id,
                // BracketSquareLeft selects form 2.
                int alt37 = 2;
                try {
                    int LA37_0 = input.LA(1);
                    int LA37_state;
                    switch (LA37_0) {
                    case 37:
                        // The state value only feeds the exceptions thrown below, so an error
                        // report shows which first-token case was seen.
                        LA37_state = 1;
                        break;
                    case 172:
                        LA37_state = 2;
                        break;
                    case 228:
                        LA37_state = 3;
                        break;
                    case 62:
                        LA37_state = 4;
                        break;
                    case Id:
                        LA37_state = 5;
                        break;
                    case 174:
                        LA37_state = 6;
                        break;
                    default:
                        // Any other first token fails at once, reporting state 0, before any token
                        // is consumed.
                        throw new NoViableAltException("", 51, 0, input);
                    }

                    if (input.LA(2) != Id) {
                        throw new NoViableAltException("", 51, LA37_state, input);
                    }

                    // The third token decides; anything other than Colon or BracketSquareLeft
                    // fails here, still without consuming input.
                    int LA37_7 = input.LA(3);
                    if (LA37_7 == Colon) {
                        alt37 = 1;
                    } else if (LA37_7 == BracketSquareLeft) {
                        alt37 = 2;
                    } else {
                        throw new NoViableAltException("", 51, 7, input);
                    }
                } finally {
                }
                switch (alt37) {
                case 1:
                    {
                    // PushFollow and PopFollow must bracket each subrule call so error recovery
                    // inside dataType knows which tokens may follow it.
                    PushFollow(Follow._dataType_in_extFctpParameter5147);
                    dataType44 = dataType();

                    PopFollow();

                    stream_dataType.Add(dataType44.Tree);
                    // Form 1 reads dataType, name, Colon, then a second Id kept as inout; the
                    // Colon is matched but left out of the tree.
                    v = (IToken)Match(input, Id, Follow._Id_in_extFctpParameter5151);
                    	stream_Id.Add(v);

                    Colon45 = (IToken)Match(input, Colon, Follow._Colon_in_extFctpParameter5153);
                    	stream_Colon.Add(Colon45);

                    inout = (IToken)Match(input, Id, Follow._Id_in_extFctpParameter5157);
                    	stream_Id.Add(inout);

                    // AST REWRITE
                    retval.Tree = root_0;
                    // Single-element streams for the labelled tokens let the rewrite place name
                    // and inout separately, even though both were also added to stream_Id.
                    RewriteRuleTokenStream stream_v = new RewriteRuleTokenStream(adaptor, "token name", v);
                    RewriteRuleTokenStream stream_inout = new RewriteRuleTokenStream(adaptor, "token inout", inout);
                    RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

                    root_0 = (object)adaptor.Nil();
                    {
                        object root_1 = (object)adaptor.Nil();
                        // Builds ExtParameterDefinition(dataType, name, inout), always three
                        // children in this form.
                        root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(ExtParameterDefinition, "ExtParameterDefinition"), root_1);

                        adaptor.AddChild(root_1, stream_dataType.NextTree());
                        adaptor.AddChild(root_1, stream_v.NextNode());
                        adaptor.AddChild(root_1, stream_inout.NextNode());

                        adaptor.AddChild(root_0, root_1);
                    }

                    retval.Tree = root_0;
                    }
                    break;
                case 2:
                    {
                    // Form 2 reads dataType, name and arrayConst, then an optional Colon followed
                    // by an Id.
                    PushFollow(Follow._dataType_in_extFctpParameter5178);
                    dataType47 = dataType();

                    PopFollow();

                    stream_dataType.Add(dataType47.Tree);
                    v = (IToken)Match(input, Id, Follow._Id_in_extFctpParameter5182);
                    	stream_Id.Add(v);

                    PushFollow(Follow._arrayConst_in_extFctpParameter5184);
                    arrayConst48 = arrayConst();

                    PopFollow();

                    stream_arrayConst.Add(arrayConst48.Tree);
                    // The optional part is taken only when the very next token is Colon; otherwise
                    // inout stays null and nothing more is consumed.
                    int alt34 = 2;
                    try {
                        int LA34_0 = input.LA(1);

                        if ( (LA34_0 == Colon) ) {
                            alt34 = 1;
                        }
                    } finally {
                    }
                    switch (alt34) {
                        case 1:
                            {
                            Colon46 = (IToken)Match(input, Colon, Follow._Colon_in_extFctpParameter5187);
                            	stream_Colon.Add(Colon46);

                            inout = (IToken)Match(input, Id, Follow._Id_in_extFctpParameter5191);
                            	stream_Id.Add(inout);

                            }
                            break;

                    }

                    // AST REWRITE
                    retval.Tree = root_0;
                    RewriteRuleTokenStream stream_v = new RewriteRuleTokenStream(adaptor, "token name", v);
                    RewriteRuleTokenStream stream_inout = new RewriteRuleTokenStream(adaptor, "token inout", inout);
                    RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

                    root_0 = (object)adaptor.Nil();
                    {
                        object root_1 = (object)adaptor.Nil();
                        root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(ExtParameterDefinition, "ExtParameterDefinition"), root_1);

                        adaptor.AddChild(root_1, stream_dataType.NextTree());
                        // Child order differs from form 1: arrayConst sits between dataType and
                        // name, so code reading this node cannot assume name is always the second
                        // child.
                        adaptor.AddChild(root_1, stream_arrayConst.NextTree());
                        adaptor.AddChild(root_1, stream_v.NextNode());
                    	// The HasNext check keeps the inout child optional, so the node has three
                    	// or four children; Reset then rewinds the stream's cursor.
                    	if (stream_inout.HasNext) {
                            adaptor.AddChild(root_1, stream_inout.NextNode());
                        }
                    	stream_inout.Reset();

                        adaptor.AddChild(root_0, root_1);
                    }

                    retval.Tree = root_0;
                    }
                    break;

                }
                // Stop is the last consumed token; together with Start it becomes the token range
                // stored on the finished tree.
                retval.Stop = input.LT(-1);

                // RulePostProcessing unwraps the nil root, so the caller receives the single
                // ExtParameterDefinition node itself.
                retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

            }
            catch (RecognitionException Error) {
                // On a mismatch the error is reported, Recover skips tokens to resynchronise, and
                // an error node spanning the consumed range replaces the tree, so callers get a
                // result rather than an exception.
                ReportError(Error);
                Recover(input,Error);
                retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), Error);
            }
            finally {
            }
            return retval;
        }
        // $ANTLR end "extFctpParameter"
        // $ANTLR start "paramElemExt"
        [GrammarRule("paramElemExt")]
        private AstParserRuleReturnScope<object, IToken> paramElemExt() {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);

            object root_0 = null;

            IToken Colon49 = null;
            IToken Colon50 = null;
            IToken v = null;
            IToken inout = null;
            AstParserRuleReturnScope<object, IToken> dataType48 = null;
            AstParserRuleReturnScope<object, IToken> dataType51 = null;
            AstParserRuleReturnScope<object, IToken> arrayConst52 = null;

            RewriteRuleTokenStream stream_Colon = new RewriteRuleTokenStream(adaptor, "token Colon");
            RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor, "token Id");
            RewriteRuleSubtreeStream stream_dataType = new RewriteRuleSubtreeStream(adaptor, "rule dataType");
            RewriteRuleSubtreeStream stream_arrayConst = new RewriteRuleSubtreeStream(adaptor, "rule arrayConst");
            try {
                // The first token accepts the same six types as extFctpParameter, but here the
                // second token alone decides. First token then Colon gives form 1; first token
                // then BracketSquareLeft gives form 2.
                int alt40 = 2;
                try {
                    int LA40_0 = input.LA(1);
                    int LA40_state;
                    switch (LA40_0) {
                    case 37:
                        LA40_state = 1;
                        break;
                    case 172:
                        LA40_state = 2;
                        break;
                    case 228:
                        LA40_state = 3;
                        break;
                    case 62:
                        LA40_state = 4;
                        break;
                    case Id:
                        LA40_state = 5;
                        break;
                    case 174:
                        LA40_state = 6;
                        break;
                    default:
                        throw new NoViableAltException("", 53, 0, input);
                    }

                    int LA40_1 = input.LA(2);
                    if (LA40_1 == Colon) {
                        alt40 = 1;
                    } else if (LA40_1 == BracketSquareLeft) {
                        alt40 = 2;
                    } else {
                        // The reported state reflects which first-token case matched before the
                        // second token failed.
                        throw new NoViableAltException("", 53, LA40_state, input);
                    }
                } finally {
                }
                switch (alt40) {
                case 1:
                    {
                    PushFollow(Follow._dataType_in_paramElemExt5221);
                    dataType48 = dataType();

                    PopFollow();

                    stream_dataType.Add(dataType48.Tree);
                    // Form 1 is dataType, Colon, Id, with the colon before the name, unlike
                    // extFctpParameter; the colon is left out of the tree.
                    Colon49 = (IToken)Match(input, Colon, Follow._Colon_in_paramElemExt5223);
                    	stream_Colon.Add(Colon49);

                    v = (IToken)Match(input, Id, Follow._Id_in_paramElemExt5225);
                    	stream_Id.Add(v);

                    // AST REWRITE
                    retval.Tree = root_0;
                    RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

                    root_0 = (object)adaptor.Nil();
                    {
                        object root_1 = (object)adaptor.Nil();
                        // Produces ExtParameterDefinition(dataType, Id), two children.
                        root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(ExtParameterDefinition, "ExtParameterDefinition"), root_1);

                        adaptor.AddChild(root_1, stream_dataType.NextTree());
                        adaptor.AddChild(root_1, stream_Id.NextNode());

                        adaptor.AddChild(root_0, root_1);
                    }

                    retval.Tree = root_0;
                    }
                    break;
                case 2:
                    {
                    PushFollow(Follow._dataType_in_paramElemExt5241);
                    dataType51 = dataType();

                    PopFollow();

                    stream_dataType.Add(dataType51.Tree);
                    // Form 2 is dataType followed directly by arrayConst with no name token, then
                    // an optional Colon and Id.
                    PushFollow(Follow._arrayConst_in_paramElemExt5243);
                    arrayConst52 = arrayConst();

                    PopFollow();

                    stream_arrayConst.Add(arrayConst52.Tree);
                    int alt38 = 2;
                    try {
                        int LA38_0 = input.LA(1);

                        if ( (LA38_0 == Colon) ) {
                            alt38 = 1;
                        }
                    } finally {
                    }
                    switch (alt38) {
                        case 1:
                            {
                            Colon50 = (IToken)Match(input, Colon, Follow._Colon_in_paramElemExt5246);
                            	stream_Colon.Add(Colon50);

                            inout = (IToken)Match(input, Id, Follow._Id_in_paramElemExt5248);
                            	stream_Id.Add(inout);

                            }
                            break;

                    }

                    // AST REWRITE
                    retval.Tree = root_0;
                    RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

                    root_0 = (object)adaptor.Nil();
                    {
                        object root_1 = (object)adaptor.Nil();
                        root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(ExtParameterDefinition, "ExtParameterDefinition"), root_1);

                        adaptor.AddChild(root_1, stream_dataType.NextTree());
                        adaptor.AddChild(root_1, stream_arrayConst.NextTree());
                    	// In this branch stream_Id holds only the Id after the colon, so the node
                    	// has two children, or three when the optional part was present.
                    	if (stream_Id.HasNext) {
                            adaptor.AddChild(root_1, stream_Id.NextNode());
                        }
                    	stream_Id.Reset();

                        adaptor.AddChild(root_0, root_1);
                    }

                    retval.Tree = root_0;
                    }
                    break;

                }
                retval.Stop = input.LT(-1);

                retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

            }
            catch (RecognitionException Error) {
                // Same recovery as extFctpParameter: the caller receives an error node, not an
                // exception.
                ReportError(Error);
                Recover(input,Error);
                retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), Error);
            }
            finally {
            }
            return retval;
        }
        // $ANTLR end "paramElemExt"
        // $ANTLR start "path"
        [GrammarRule("path")]
        private AstParserRuleReturnScope<object, IToken> path() {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);

            object root_0 = null;

            IToken Div54 = null;
            AstParserRuleReturnScope<object, IToken> pathPart53 = null;

            object Div54_tree=null;

            try {
                // root_0 starts as a nil node, so each pathPart tree and the closing Div are added
                // as siblings in one flat list.
                root_0 = (object)adaptor.Nil();

                {
                try {
                    // Three-token lookahead: a segment is parsed only when Div, Id, Div follow,
                    // which ensures a Div is still left for the closing Match. Trace for Div a Div
                    // b Div: two passes each take one pathPart. The third pass sees the last Div
                    // not followed by Id and Div, and stops.
                    for ( ; ; ) {
                        int alt41 = 2;
                        try {
                            int LA41_0 = input.LA(1);

                            if ( (LA41_0 == Div) ) {
                                int LA41_1 = input.LA(2);

                                if ( (LA41_1 == Id) ) {
                                    int LA41_2 = input.LA(3);

                                    if ( (LA41_2 == Div) ) {
                                        alt41 = 1;
                                    }


                                }


                            }


                        } finally {
                        }

                        // Any other lookahead ends the loop, including Div then Id with no further
                        // Div; in that case only the Div is matched below and the Id is left for
                        // the caller.
                        if ( alt41 != 1 ) {
                            break;
                        }

                        PushFollow(Follow._pathPart_in_path5273);
                        pathPart53 = pathPart();

                        PopFollow();

                        adaptor.AddChild(root_0, pathPart53.Tree);
                    }

                } finally {
                }
                // Exactly one closing Div is required and zero segments are allowed, so a lone Div
                // is a complete path.
                Div54 = (IToken)Match(input, Div, Follow._Div_in_path5276);
                // The closing Div stays in the tree as a bare token node, whereas pathPart places
                // its Div under a Path node.
                Div54_tree = (object)adaptor.Create(Div54);
                adaptor.AddChild(root_0, Div54_tree);



                retval.Stop = input.LT(-1);

                // With several children the nil root stays a flat list that a parent's AddChild
                // splices in; with only the closing Div, that node is returned on its own.
                retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

                }

            }
            catch (RecognitionException Error) {
                // A failed closing Div match ends here, returning an error node over the tokens
                // consumed so far, including any segments already parsed.
                ReportError(Error);
                Recover(input,Error);
                retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), Error);
            }
            finally {
            }
            return retval;
        }
        // $ANTLR end "path"



        // $ANTLR start "pathPart"
        [GrammarRule("pathPart")]
        private AstParserRuleReturnScope<object, IToken> pathPart() {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);

            object root_0 = null;

            IToken Div55 = null;
            IToken Id56 = null;

            RewriteRuleTokenStream stream_Div = new RewriteRuleTokenStream(adaptor, "token Div");
            RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor, "token Id");
            try {
                {
                // Requires Div then Id next; path checks both, plus a following Div, before
                // calling.
                Div55 = (IToken)Match(input, Div, Follow._Div_in_pathPart5285);
                	stream_Div.Add(Div55);

                Id56 = (IToken)Match(input, Id, Follow._Id_in_pathPart5287);
                	stream_Id.Add(Id56);



                // AST REWRITE
                // elements:          Id, Div
                // rule labels:       retval
                retval.Tree = root_0;
                RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

                root_0 = (object)adaptor.Nil();
                {
                    {
                    object root_1 = (object)adaptor.Nil();
                    // Each segment becomes Path(Div, Id), keeping the slash token as the first
                    // child.
                    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(Path, "Path"), root_1);

                    adaptor.AddChild(root_1, stream_Div.NextNode());
                    adaptor.AddChild(root_1, stream_Id.NextNode());

                    adaptor.AddChild(root_0, root_1);
                    }

                }

                retval.Tree = root_0;

                }

                // The range recorded on the tree covers exactly the two consumed tokens, Div and
                // Id.
                retval.Stop = input.LT(-1);

                retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

            }
            catch (RecognitionException Error) {
                ReportError(Error);
                Recover(input,Error);
                retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), Error);
            }
            finally {
            }
            return retval;
        }
        // $ANTLR end "pathPart"
    }
}
