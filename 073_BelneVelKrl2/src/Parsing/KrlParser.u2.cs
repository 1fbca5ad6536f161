/*
 * Parses the type part of a declaration into AST nodes for KrlParser. dataType and dataTypeOrArray
 * each choose an alternative from one token of lookahead. The keyword tokens Bool, Int, Real, Char
 * and InternalStrucs each become a single node, while an Id is passed to dataTypeCustom, which
 * wraps it under a DataTypeCustom node. dataTypeOrArray also parses an arrayConst when the next
 * token is BracketSquareLeft and places it after the type node. Each rule records its start and
 * stop tokens and pushes a follow set around every sub-rule call; on a RecognitionException it
 * reports, resynchronizes and returns an error node instead of throwing.
 */
namespace BelneVel.Krl2.Parsing
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.CodeDom.Compiler;
    using Antlr.Runtime;
    using Stack = System.Collections.Generic.Stack<object>;
    using IList = System.Collections.IList;
    using ArrayList = System.Collections.ArrayList;
    using Antlr.Runtime.Tree;

    public partial class KrlParser : Parser
    {
        /// <summary>
        /// Parses one type and an optional array part and returns them as siblings under a nil
        /// root. Without an array part, RulePostProcessing collapses the root to the lone type
        /// node, so Int alone yields just an Int node. When Int is followed by '[', the result is a
        /// two-node list that a parent receives as flattened children.
        /// </summary>
        [GrammarRule("dataTypeOrArray")]
        private AstParserRuleReturnScope<object, IToken> dataTypeOrArray()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            // The first lookahead token marks where this rule begins; it bounds the finished tree
            // and is the start of the error node if parsing fails.
            retval.Start = input.LT(1);

            object root_0 = null;

            // Each of these holders is set only in its own branch, so at most one of the six type
            // holders is non-null after the choice.
            IToken Bool1 = null;
            IToken Int2 = null;
            IToken Real3 = null;
            IToken Char4 = null;
            IToken InternalStrucs7 = null;
            AstParserRuleReturnScope<object, IToken> dataTypeCustom6 = null;

            AstParserRuleReturnScope<object, IToken> arrayConst8 = null;


            // These streams collect matched elements for the rewrite below; only the stream of the
            // chosen alternative, and possibly stream_arrayConst, ever receive an element.
            RewriteRuleTokenStream stream_Bool = new RewriteRuleTokenStream(adaptor, "token Bool");
            RewriteRuleTokenStream stream_Char = new RewriteRuleTokenStream(adaptor, "token Char");
            RewriteRuleTokenStream stream_Real = new RewriteRuleTokenStream(adaptor, "token Real");
            RewriteRuleTokenStream stream_Int = new RewriteRuleTokenStream(adaptor, "token Int");
            RewriteRuleTokenStream stream_InternalStrucs = new RewriteRuleTokenStream(adaptor, "token InternalStrucs");
            RewriteRuleSubtreeStream stream_dataTypeCustom = new RewriteRuleSubtreeStream(adaptor, "rule dataTypeCustom");
            RewriteRuleSubtreeStream stream_arrayConst = new RewriteRuleSubtreeStream(adaptor, "rule arrayConst");
            try
            {
                // ( Bool | Int | Real | Char | dataTypeCustom | InternalStrucs ) ( arrayConst )?
                int alt20 = 6;
                try
                {

                    // A single token decides the alternative; an Id always means a custom type
                    // name and is routed to dataTypeCustom.
                    switch (((IIntStream)input).LA(1))
                    {
                        case Bool:
                            {
                                alt20 = 1;
                                break;
                            }
                        case Int:
                            {
                                alt20 = 2;
                                break;
                            }
                        case Real:
                            {
                                alt20 = 3;
                                break;
                            }
                        case Char:
                            {
                                alt20 = 4;
                                break;
                            }
                        case Id:
                            {
                                alt20 = 5;
                                break;
                            }
                        case InternalStrucs:
                            {
                                alt20 = 6;
                                break;
                            }
                        default:
                            {
                                // No other token can start a type. Nothing has been consumed yet,
                                // and the handler at the end of the method catches this and
                                // returns an error node.
                                NoViableAltException nvae =
                                    new NoViableAltException("", Axis, 0, (IIntStream)input);

                                throw nvae;

                            }
                    }

                }
                finally { }
                switch (alt20)
                {
                    case 1:
                        // Bool
                        {
                            // Match checks the next token against the expected type and consumes
                            // it; a mismatch goes through the parser's recovery, which may raise a
                            // RecognitionException.
                            Bool1 = (IToken)Match(input, Bool, KrlParser.Follow._Bool_in_dataTypeOrArray5142);
                            // The token is held in its stream rather than added to a tree, because
                            // the rewrite below decides where it goes.
                            stream_Bool.Add(Bool1);


                        }
                        break;
                    case 2:
                        // Int
                        {
                            Int2 = (IToken)Match(input, Int, KrlParser.Follow._Int_in_dataTypeOrArray5146);
                            stream_Int.Add(Int2);


                        }
                        break;
                    case 3:
                        // Real
                        {
                            Real3 = (IToken)Match(input, Real, KrlParser.Follow._Real_in_dataTypeOrArray5150);
                            stream_Real.Add(Real3);


                        }
                        break;
                    case 4:
                        // Char
                        {
                            Char4 = (IToken)Match(input, Char, KrlParser.Follow._Char_in_dataTypeOrArray5154);
                            stream_Char.Add(Char4);


                        }
                        break;
                    case 5:
                        // dataTypeCustom
                        {
                            // The pushed follow set tells the callee's error recovery which tokens
                            // may come after it.
                            PushFollow(KrlParser.Follow._dataTypeCustom_in_dataTypeOrArray5158);
                            dataTypeCustom6 = dataTypeCustom();

                            // Popping right after the call keeps the follow stack balanced;
                            // dataTypeCustom catches its own RecognitionException, so a syntax
                            // error inside it still returns here.
                            state._fsp--;
                            // The callee's finished subtree, not a token, is stored, so the
                            // rewrite uses NextTree for this stream.
                            stream_dataTypeCustom.Add(dataTypeCustom6.Tree);

                        }
                        break;
                    case 6:
                        // InternalStrucs
                        {
                            InternalStrucs7 = (IToken)Match(input, InternalStrucs, KrlParser.Follow._InternalStrucs_in_dataTypeOrArray5162);
                            stream_InternalStrucs.Add(InternalStrucs7);

                        }
                        break;
                }

                // ( arrayConst )?
                int alt21 = 2;
                try
                {

                    int LA21_0 = ((IIntStream)input).LA(1);
                    // The array part is taken only when the next token is BracketSquareLeft; any
                    // other token leaves alt21 at 2 and the rule ends with the type alone.
                    if ((LA21_0 == BracketSquareLeft))
                    {
                        alt21 = 1;
                    }
                }
                finally { }
                switch (alt21)
                {
                    case 1:
                        // arrayConst
                        {
                            PushFollow(KrlParser.Follow._arrayConst_in_dataTypeOrArray5165);
                            arrayConst8 = arrayConst();

                            // Pops the follow set pushed for arrayConst, mirroring the
                            // dataTypeCustom call above.
                            state._fsp--;
                            stream_arrayConst.Add(arrayConst8.Tree);

                        }
                        break;
                }



                // AST REWRITE
                // elements:          InternalStrucs, arrayConst, Real, Bool, Int, dataTypeCustom, Char
                // rule labels:       retval
                {
                    retval.Tree = root_0;
                    RewriteRuleSubtreeStream stream_retval =
                        new RewriteRuleSubtreeStream(adaptor, "rule retval", retval != null ? retval.Tree : null);

                    // The rewrite starts from a fresh nil root and appends whatever each stream
                    // holds, in a fixed order.
                    root_0 = (object)adaptor.Nil();
                    // -> Bool Int Real Char dataTypeCustom InternalStrucs arrayConst
                    {
                        // At most one of the six type streams holds an element, so these checks
                        // together emit just the matched type; NextNode builds a node from the
                        // collected token.
                        if (stream_Bool.HasNext)
                        {
                            adaptor.AddChild(root_0, stream_Bool.NextNode());
                        }
                        // Reset rewinds the stream's cursor after its single use.
                        stream_Bool.Reset();

                        if (stream_Int.HasNext)
                        {
                            adaptor.AddChild(root_0, stream_Int.NextNode());
                        }
                        stream_Int.Reset();

                        if (stream_Real.HasNext)
                        {
                            adaptor.AddChild(root_0, stream_Real.NextNode());
                        }
                        stream_Real.Reset();

                        if (stream_Char.HasNext)
                        {
                            adaptor.AddChild(root_0, stream_Char.NextNode());
                        }
                        stream_Char.Reset();

                        if (stream_dataTypeCustom.HasNext)
                        {
                            adaptor.AddChild(root_0, stream_dataTypeCustom.NextTree());
                        }
                        stream_dataTypeCustom.Reset();

                        if (stream_InternalStrucs.HasNext)
                        {
                            adaptor.AddChild(root_0, stream_InternalStrucs.NextNode());
                        }
                        stream_InternalStrucs.Reset();

                        if (stream_arrayConst.HasNext)
                        {
                            // The array subtree, when present, is appended last, so it always
                            // follows the type node in the result.
                            adaptor.AddChild(root_0, stream_arrayConst.NextTree());
                        }
                        stream_arrayConst.Reset();

                    }

                    retval.Tree = root_0;
                }

                // LT(-1) is the last token consumed, so Start and Stop together cover everything
                // this rule read.
                retval.Stop = input.LT(-1);

                {
                    // Post-processing turns a nil root with one child into that child. The
                    // boundaries then let later stages map the node back to its source tokens.
                    retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                    adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
                }
            }
            catch (RecognitionException e)
            {

                // ReportError records the problem, and Recover skips tokens toward one that may
                // follow this rule. The error node spanning from the start token to the last
                // consumed token replaces the tree, so a syntax error yields a result rather than
                // an exception.
                ReportError(e);
                Recover(input, e);
                retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);

            }
            finally
            {
            }
            return retval;
        }


        /// <summary>
        /// Makes the same one-token choice as dataTypeOrArray, but with no array part and no
        /// rewrite. Each branch adds its node directly under a nil root, which post-processing
        /// collapses, so a Real token yields a lone Real node and an Id yields the DataTypeCustom
        /// subtree.
        /// </summary>
        [GrammarRule("dataType")]
        private AstParserRuleReturnScope<object, IToken> dataType()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);

            object root_0 = null;

            IToken Bool10 = null;
            IToken Int11 = null;
            IToken Real12 = null;
            IToken Char13 = null;
            IToken InternalStrucs14 = null;
            AstParserRuleReturnScope<object, IToken> dataTypeCustom9 = null;

            // These hold nodes that adaptor.Create builds from the matched tokens; each is filled
            // only in its own branch.
            object Bool10_tree = null;
            object Int11_tree = null;
            object Real12_tree = null;
            object Char13_tree = null;
            object InternalStrucs14_tree = null;

            try
            {
                // ( Bool | Int | Real | Char | dataTypeCustom | InternalStrucs )
                int alt18 = 6;
                try
                {

                    // The same lookahead mapping as in dataTypeOrArray; it must stay in step with
                    // that rule so both accept the same type tokens.
                    switch (((IIntStream)input).LA(1))
                    {
                        case Bool:
                            {
                                alt18 = 1;
                                break;
                            }
                        case Int:
                            {
                                alt18 = 2;
                                break;
                            }
                        case Real:
                            {
                                alt18 = 3;
                                break;
                            }
                        case Char:
                            {
                                alt18 = 4;
                                break;
                            }
                        case Id:
                            {
                                alt18 = 5;
                                break;
                            }
                        case InternalStrucs:
                            {
                                alt18 = 6;
                                break;
                            }
                        default:
                            {
                                // An unexpected first token is raised before anything is consumed,
                                // and the catch below turns it into an error node.
                                NoViableAltException nvae =
                                    new NoViableAltException("", BAnd, 0, (IIntStream)input);

                                throw nvae;

                            }
                    }

                }
                finally { }
                switch (alt18)
                {
                    case 1:
                        // Bool
                        {
                            // Each branch makes its own nil root, so the single child added next
                            // becomes the rule's whole tree after post-processing.
                            root_0 = (object)adaptor.Nil();

                            // Match either consumes the Bool token or goes through recovery, which
                            // may throw before the node below is built.
                            Bool10 = (IToken)Match(input, Bool, KrlParser.Follow._Bool_in_dataType5208);
                            {
                                Bool10_tree = (object)adaptor.Create(Bool10);
                                adaptor.AddChild(root_0, Bool10_tree);
                            }

                        }
                        break;
                    case 2:
                        // Int
                        {
                            root_0 = (object)adaptor.Nil();

                            Int11 = (IToken)Match(input, Int, KrlParser.Follow._Int_in_dataType5212);
                            {
                                Int11_tree = (object)adaptor.Create(Int11);
                                adaptor.AddChild(root_0, Int11_tree);
                            }

                        }
                        break;
                    case 3:
                        // Real
                        {
                            root_0 = (object)adaptor.Nil();

                            Real12 = (IToken)Match(input, Real, KrlParser.Follow._Real_in_dataType5216);
                            {
                                Real12_tree = (object)adaptor.Create(Real12);
                                adaptor.AddChild(root_0, Real12_tree);
                            }

                        }
                        break;
                    case 4:
                        // Char
                        {
                            root_0 = (object)adaptor.Nil();

                            Char13 = (IToken)Match(input, Char, KrlParser.Follow._Char_in_dataType5220);
                            {
                                Char13_tree = (object)adaptor.Create(Char13);
                                adaptor.AddChild(root_0, Char13_tree);
                            }

                        }
                        break;
                    case 5:
                        // dataTypeCustom
                        {
                            root_0 = (object)adaptor.Nil();

                            PushFollow(KrlParser.Follow._dataTypeCustom_in_dataType5224);
                            // dataTypeCustom returns a finished subtree, which is attached as-is
                            // instead of being built from a token.
                            dataTypeCustom9 = dataTypeCustom();

                            // Pops the follow set pushed just before the call, keeping the follow
                            // stack balanced.
                            state._fsp--;
                            adaptor.AddChild(root_0, dataTypeCustom9.Tree);

                        }
                        break;
                    case 6:
                        // InternalStrucs
                        {
                            root_0 = (object)adaptor.Nil();

                            InternalStrucs14 = (IToken)Match(input, InternalStrucs, KrlParser.Follow._InternalStrucs_in_dataType5228);
                            {
                                InternalStrucs14_tree = (object)adaptor.Create(InternalStrucs14);
                                adaptor.AddChild(root_0, InternalStrucs14_tree);
                            }

                        }
                        break;
                }
                // The stop token is the last one consumed, here the single type token or the end
                // of the custom type.
                retval.Stop = input.LT(-1);

                {
                    // With exactly one child under the nil root, post-processing returns that
                    // child as the rule's tree.
                    retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                    adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
                }
            }
            catch (RecognitionException e)
            {

                // On failure the rule reports, resynchronizes and returns an error node covering
                // the consumed tokens, so callers get a tree either way.
                ReportError(e);
                Recover(input, e);
                retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);

            }
            finally
            {
            }
            return retval;
        }


        // dataTypeCustom : Id -> ^( DataTypeCustom Id ) ;
        [GrammarRule("dataTypeCustom")]
        private AstParserRuleReturnScope<object, IToken> dataTypeCustom()
        {
            // Wraps a single Id under a DataTypeCustom node, so an Id spelled Foo becomes the tree
            // (DataTypeCustom Foo). This keeps custom type names apart from the plain keyword type
            // nodes.
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);

            object root_0 = null;

            IToken Id15 = null;

            object Id15_tree = null;
            RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor, "token Id");
            try
            {
                // ( Id -> ^( DataTypeCustom Id ) )
                {
                    // Any token other than Id goes through Match's recovery, which may raise the
                    // exception caught at the end of the method.
                    Id15 = (IToken)Match(input, Id, KrlParser.Follow._Id_in_dataTypeCustom5239);
                    stream_Id.Add(Id15);



                    // AST REWRITE
                    // elements:          Id
                    // rule labels:       retval
                    {
                        retval.Tree = root_0;
                        RewriteRuleSubtreeStream stream_retval =
                            new RewriteRuleSubtreeStream(adaptor, "rule retval", retval != null ? retval.Tree : null);

                        // The rewrite builds the result from a fresh nil root; the stream holds
                        // exactly one Id, matched just above.
                        root_0 = (object)adaptor.Nil();
                        // -> ^( DataTypeCustom Id )
                        {
                            {
                                object root_1 = (object)adaptor.Nil();
                                // BecomeRoot makes the new node, created with token type
                                // DataTypeCustom and text "DataTypeCustom", the root of the empty
                                // root_1, so later children hang beneath it.
                                root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(DataTypeCustom, "DataTypeCustom"), root_1);

                                // The Id becomes the only child of the DataTypeCustom node.
                                adaptor.AddChild(root_1, stream_Id.NextNode());

                                // Attaching root_1 to the nil root_0 leaves root_0 with one child,
                                // which post-processing unwraps.
                                adaptor.AddChild(root_0, root_1);
                            }

                        }

                        retval.Tree = root_0;
                    }
                }

                // The stop token is the Id just consumed, so the tree's boundaries cover exactly
                // that token.
                retval.Stop = input.LT(-1);

                {
                    // Because root_0 has a single child, the returned tree is the DataTypeCustom
                    // subtree itself and not a nil list.
                    retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                    adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
                }
            }
            catch (RecognitionException e)
            {

                ReportError(e);
                Recover(input, e);
                // A mismatched token yields an error node from the start token to the last
                // consumed one instead of the DataTypeCustom subtree.
                retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);

            }
            finally
            {
            }
            return retval;
        }

    }
}
