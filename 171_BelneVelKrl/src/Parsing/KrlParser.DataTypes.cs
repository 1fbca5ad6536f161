/*
 * Parses KRL import lines, data type names with an optional array suffix, user-named types and
 * declarations of variables with a preset value into ANTLR AST nodes. Each rule method records its
 * first token, matches tokens or calls sub-rules, builds a tree, then sets the token boundaries of
 * that tree from the first and last consumed tokens. importDecl and dataType add nodes straight to
 * a nil root, which gives a flat node list. dataTypeOrArray, dataTypeCustom and
 * declarationVariableWithPreset first collect the matched pieces in rewrite streams and then
 * assemble the output tree from them. declarationVariableWithPreset uses dataType, which uses
 * dataTypeCustom, and every rule catches its own RecognitionException and returns an error node
 * instead of throwing.
 */
namespace BelneVel.Krl.Parsing  {
using Antlr.Runtime;
using IToken = Antlr.Runtime.IToken;
using Antlr.Runtime.Tree;
using ITree = Antlr.Runtime.Tree.ITree;

using System;
using Antlr.Runtime.Misc;
using DFA = Antlr.Runtime.DFA;

public partial class KrlParser : Parser {
    /// <summary>
    /// Parses an import line. It needs the Import token, then a Bool, Char, Id, Int or Real token,
    /// then two Id tokens, then zero or more Div-plus-Id pairs, then a Newline. All matched tokens
    /// become siblings in one flat list, and the Newline is kept. For example, the tokens Import
    /// Int Id(n) Id(mod) Div Id(a) Div Id(b) Newline produce nine sibling nodes in that order.
    /// </summary>
    [GrammarRule("importDecl")]
    private AstParserRuleReturnScope<object, IToken> importDecl() {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        // The first token is captured before anything is consumed, because both the token
        // boundaries on success and the error node on failure begin at this token.
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken K_Import8 = null;
        IToken set9 = null;
        IToken Id_Name10 = null;
        IToken Id_Module = null;
        IToken Div11 = null;
        IToken Id_Arg12 = null;
        IToken Newline13 = null;
        object K_Import8_tree = null;
        object set9_tree = null;
        object Id_Name10_tree = null;
        object Id_Module_tree = null;
        object Div11_tree = null;
        object Id_Arg12_tree = null;
        object Newline13_tree = null;

        try {

            {
                // A nil root acts as a list holder, so every AddChild below adds a sibling and
                // nothing is nested under Import.
                root_0 = (object)adaptor.Nil();

                K_Import8 = (IToken)Match(input, Import, Follow._Import_in_importDecl4583);
                K_Import8_tree = (object)adaptor.Create(K_Import8);
                adaptor.AddChild(root_0, K_Import8_tree);


                // The token is read before the set test, because the test consumes it and the node
                // for it must be built from this reference.
                set9 = input.LT(1);
                if (input.LA(1) == Bool || input.LA(1) == Char || input.LA(1) == Id || input.LA(1) == Int || input.LA(1) == Real) {
                    input.Consume();
                    adaptor.AddChild(root_0, (object)adaptor.Create(set9));
                    // Clearing the recovery flag after a successful match lets later syntax errors
                    // be reported again, just as a normal Match does.
                    state.errorRecovery = false;
                } else {
                    // Any token outside the five accepted kinds is rejected here, before anything
                    // is consumed, and the catch block at the end of the method turns it into an
                    // error node.
                    throw new MismatchedSetException(null, input);
                }

                Id_Name10 = (IToken)Match(input, Id, Follow._Id_in_importDecl4605);
                Id_Name10_tree = (object)adaptor.Create(Id_Name10);
                adaptor.AddChild(root_0, Id_Name10_tree);


                Id_Module = (IToken)Match(input, Id, Follow._Id_in_importDecl4607);
                Id_Module_tree = (object)adaptor.Create(Id_Module);
                adaptor.AddChild(root_0, Id_Module_tree);


                // Loops while the next token is Div. Each pass consumes exactly one Div and one
                // Id, so a Div with no Id after it fails inside the loop instead of ending it.
                while (true) {
                    int alt1 = 2;
                    int LA1_0 = input.LA(1);

                    if ((LA1_0 == Div)) { alt1 = 1; }

                    if (alt1 != 1) {
                        break;
                    }

                    // The local token variables are overwritten on each pass, but every token has
                    // already been added to the tree, so no path segment is lost.
                    Div11 = (IToken)Match(input, Div, Follow._Div_in_importDecl4610);
                    Div11_tree = (object)adaptor.Create(Div11);
                    adaptor.AddChild(root_0, Div11_tree);


                    Id_Arg12 = (IToken)Match(input, Id, Follow._Id_in_importDecl4612);
                    Id_Arg12_tree = (object)adaptor.Create(Id_Arg12);
                    adaptor.AddChild(root_0, Id_Arg12_tree);
                }


                // The import must end with a Newline, and that Newline stays in the tree as the
                // last sibling.
                Newline13 = (IToken)Match(input, Newline, Follow._Newline_in_importDecl4616);
                Newline13_tree = (object)adaptor.Create(Newline13);
                adaptor.AddChild(root_0, Newline13_tree);



                // LT(-1) is the last token this rule consumed, so the recorded span runs from the
                // Import token to the Newline.
                retval.Stop = input.LT(-1);

                // RulePostProcessing reduces a nil root that holds exactly one child to that
                // child. Here there are always several children, so the caller gets the flat list
                // and splices it in.
                retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);

            }
        } catch (RecognitionException re) {
            // The error is reported and recovery skips input. The rule then returns an error node
            // spanning the tokens consumed so far, so the caller continues parsing instead of
            // getting an exception.
            ReportError(re);
            Recover(input, re);
            retval.Tree = (object)adaptor.ErrorNode(input, (IToken)retval.Start, input.LT(-1), re);

        } finally {
        }
        return retval;
    }
    /// <summary>
    /// Parses one type name and then an optional array suffix. The type name is one of four single
    /// tokens, a user-named type from dataTypeCustom, or an InternalStrucs token, and the suffix is
    /// an arrayConst that starts with a square bracket. The output is the type node alone, or the
    /// type node followed by the arrayConst subtree as a sibling.
    /// </summary>
    [GrammarRule("dataTypeOrArray")]
    private AstParserRuleReturnScope<object, IToken> dataTypeOrArray() {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken Bool14 = null;
        IToken Int15 = null;
        IToken Real16 = null;
        IToken Char17 = null;
        IToken InternalStrucs19 = null;
        AstParserRuleReturnScope<object, IToken> dataTypeCustom18 = null;

        AstParserRuleReturnScope<object, IToken> arrayConst20 = null;

        // Matched pieces are collected in these streams first. The rewrite section below reads
        // from them to build the output, so nothing is added to a tree while matching.
        RewriteRuleTokenStream stream_Bool = new RewriteRuleTokenStream(adaptor, "token Bool");
        RewriteRuleTokenStream stream_Char = new RewriteRuleTokenStream(adaptor, "token Char");
        RewriteRuleTokenStream stream_Real = new RewriteRuleTokenStream(adaptor, "token Real");
        RewriteRuleTokenStream stream_Int = new RewriteRuleTokenStream(adaptor, "token Int");
        RewriteRuleTokenStream stream_InternalStrucs = new RewriteRuleTokenStream(adaptor, "token InternalStrucs");
        RewriteRuleSubtreeStream stream_dataTypeCustom = new RewriteRuleSubtreeStream(adaptor, "rule dataTypeCustom");
        RewriteRuleSubtreeStream stream_arrayConst = new RewriteRuleSubtreeStream(adaptor, "rule arrayConst");
        try {

            {
                // The first switch only chooses an alternative number from the numeric type of the
                // next token. The second switch does the matching, and Match throws if the token
                // does not have the expected type.
                int alt2 = 6;
                switch (input.LA(1)) {
                    case 37: {
                            alt2 = 1;
                        }
                        break;
                    case 172: {
                            alt2 = 2;
                        }
                        break;
                    case 228: {
                            alt2 = 3;
                        }
                        break;
                    case 62: {
                            alt2 = 4;
                        }
                        break;
                    case 165: {
                            alt2 = 5;
                        }
                        break;
                    case 174: {
                            alt2 = 6;
                        }
                        break;
                    default:
                        // If the next token starts none of the six alternatives, the exception is
                        // thrown before anything is consumed and is handled by the catch block of
                        // this method.
                        NoViableAltException nvae_d2s0 = new NoViableAltException("", BExOr, 0, input);

                        throw nvae_d2s0;
                }

                // Exactly one of the six branches runs, so exactly one of the six type streams
                // holds an entry when the rewrite starts.
                switch (alt2) {
                    case 1:

                        Bool14 = (IToken)Match(input, Bool, Follow._Bool_in_dataTypeOrArray4625);
                        stream_Bool.Add(Bool14);


                        break;
                    case 2:

                        Int15 = (IToken)Match(input, Int, Follow._Int_in_dataTypeOrArray4629);
                        stream_Int.Add(Int15);


                        break;
                    case 3:

                        Real16 = (IToken)Match(input, Real, Follow._Real_in_dataTypeOrArray4633);
                        stream_Real.Add(Real16);


                        break;
                    case 4:

                        Char17 = (IToken)Match(input, Char, Follow._Char_in_dataTypeOrArray4637);
                        stream_Char.Add(Char17);


                        break;
                    case 5:

                        PushFollow(Follow._dataTypeCustom_in_dataTypeOrArray4641);
                        dataTypeCustom18 = dataTypeCustom();
                        PopFollow();

                        stream_dataTypeCustom.Add(dataTypeCustom18.Tree);

                        break;
                    case 6:

                        InternalStrucs19 = (IToken)Match(input, InternalStrucs, Follow._InternalStrucs_in_dataTypeOrArray4645);
                        stream_InternalStrucs.Add(InternalStrucs19);


                        break;

                }

                // The array suffix is taken only when the very next token is BracketSquareLeft.
                // Otherwise the rule ends right after the type.
                int alt3 = 2;
                int LA3_0 = input.LA(1);

                if ((LA3_0 == BracketSquareLeft)) { alt3 = 1; }
                switch (alt3) {
                    case 1:

                        PushFollow(Follow._arrayConst_in_dataTypeOrArray4648);
                        arrayConst20 = arrayConst();
                        PopFollow();

                        stream_arrayConst.Add(arrayConst20.Tree);

                        break;

                }



                // root_0 is still null at this point, because the matching phase built no tree.
                retval.Tree = root_0;
                RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval != null ? retval.Tree : null);

                // The output is rebuilt from a fresh nil root, in a fixed order: the single type
                // node first and the optional arrayConst last.
                root_0 = (object)adaptor.Nil();

                // Each stream is tested before it is read. Only one type stream has an entry, so
                // at most one of these type checks adds a node.
                if (stream_Bool.HasNext) {
                    adaptor.AddChild(root_0, stream_Bool.NextNode());
                }
                // Each stream is reset after it is checked, so the rewrite reads each collected
                // element at most once.
                stream_Bool.Reset();
                if (stream_Int.HasNext) {
                    adaptor.AddChild(root_0, stream_Int.NextNode());
                }
                stream_Int.Reset();
                if (stream_Real.HasNext) {
                    adaptor.AddChild(root_0, stream_Real.NextNode());
                }
                stream_Real.Reset();
                if (stream_Char.HasNext) {
                    adaptor.AddChild(root_0, stream_Char.NextNode());
                }
                stream_Char.Reset();
                if (stream_dataTypeCustom.HasNext) {
                    adaptor.AddChild(root_0, stream_dataTypeCustom.NextTree());
                }
                stream_dataTypeCustom.Reset();
                if (stream_InternalStrucs.HasNext) {
                    adaptor.AddChild(root_0, stream_InternalStrucs.NextNode());
                }
                stream_InternalStrucs.Reset();
                if (stream_arrayConst.HasNext) {
                    adaptor.AddChild(root_0, stream_arrayConst.NextTree());
                }
                stream_arrayConst.Reset();

                retval.Tree = root_0;
                retval.Stop = input.LT(-1);

                // Without an array suffix the nil root has one child, so post-processing returns
                // the type node itself. With the suffix, two siblings are returned, for example an
                // Int node followed by the arrayConst subtree for an input like Int [5].
                retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);

            }
        } catch (RecognitionException re) {
            ReportError(re);
            Recover(input, re);
            retval.Tree = (object)adaptor.ErrorNode(input, (IToken)retval.Start, input.LT(-1), re);

        } finally {
        }
        return retval;
    }
    /// <summary>
    /// Parses a type name without an array suffix. It accepts the same six alternatives as
    /// dataTypeOrArray, but adds the token or subtree straight to a nil root instead of going
    /// through rewrite streams.
    /// </summary>
    [GrammarRule("dataType")]
    private AstParserRuleReturnScope<object, IToken> dataType() {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken Bool21 = null;
        IToken Int22 = null;
        IToken Real23 = null;
        IToken Char24 = null;
        IToken InternalStrucs26 = null;
        AstParserRuleReturnScope<object, IToken> dataTypeCustom25 = null;

        object Bool21_tree = null;
        object Int22_tree = null;
        object Real23_tree = null;
        object Char24_tree = null;
        object InternalStrucs26_tree = null;

        try {

            {
                // The first switch picks an alternative number from the next token, and the
                // matching is done in the second switch. Unknown tokens throw before anything is
                // consumed.
                int alt4 = 6;
                switch (input.LA(1)) {
                    case 37: {
                            alt4 = 1;
                        }
                        break;
                    case 172: {
                            alt4 = 2;
                        }
                        break;
                    case 228: {
                            alt4 = 3;
                        }
                        break;
                    case 62: {
                            alt4 = 4;
                        }
                        break;
                    case 165: {
                            alt4 = 5;
                        }
                        break;
                    case 174: {
                            alt4 = 6;
                        }
                        break;
                    default:
                        NoViableAltException nvae_d4s0 = new NoViableAltException("", BOr, 0, input);

                        throw nvae_d4s0;
                }

                switch (alt4) {
                    case 1:

                        // Every branch makes its own nil root with a single child. Post-processing
                        // then gives the caller the bare token node, or for alternative five the
                        // DataTypeCustom subtree.
                        root_0 = (object)adaptor.Nil();

                        Bool21 = (IToken)Match(input, Bool, Follow._Bool_in_dataType4687);
                        Bool21_tree = (object)adaptor.Create(Bool21);
                        adaptor.AddChild(root_0, Bool21_tree);




                        break;
                    case 2:

                        root_0 = (object)adaptor.Nil();

                        Int22 = (IToken)Match(input, Int, Follow._Int_in_dataType4691);
                        Int22_tree = (object)adaptor.Create(Int22);
                        adaptor.AddChild(root_0, Int22_tree);




                        break;
                    case 3:

                        root_0 = (object)adaptor.Nil();

                        Real23 = (IToken)Match(input, Real, Follow._Real_in_dataType4695);
                        Real23_tree = (object)adaptor.Create(Real23);
                        adaptor.AddChild(root_0, Real23_tree);




                        break;
                    case 4:

                        root_0 = (object)adaptor.Nil();

                        Char24 = (IToken)Match(input, Char, Follow._Char_in_dataType4699);
                        Char24_tree = (object)adaptor.Create(Char24);
                        adaptor.AddChild(root_0, Char24_tree);




                        break;
                    case 5:

                        root_0 = (object)adaptor.Nil();

                        PushFollow(Follow._dataTypeCustom_in_dataType4703);
                        dataTypeCustom25 = dataTypeCustom();
                        PopFollow();

                        // The subtree returned by dataTypeCustom is already rooted at
                        // DataTypeCustom and is added as is.
                        adaptor.AddChild(root_0, dataTypeCustom25.Tree);

                        break;
                    case 6:

                        root_0 = (object)adaptor.Nil();

                        InternalStrucs26 = (IToken)Match(input, InternalStrucs, Follow._InternalStrucs_in_dataType4707);
                        InternalStrucs26_tree = (object)adaptor.Create(InternalStrucs26);
                        adaptor.AddChild(root_0, InternalStrucs26_tree);




                        break;

                }
                retval.Stop = input.LT(-1);

                // Because the nil root has one child, the result is a single node and not a list.
                retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);

            }
        } catch (RecognitionException re) {
            ReportError(re);
            Recover(input, re);
            retval.Tree = (object)adaptor.ErrorNode(input, (IToken)retval.Start, input.LT(-1), re);

        } finally {
        }
        return retval;
    }
    /// <summary>
    /// Parses a user-named type made of one Id token. It wraps that Id under an imaginary
    /// DataTypeCustom node, so later stages can tell a named type apart from the built-in type
    /// tokens, which stay bare.
    /// </summary>
    [GrammarRule("dataTypeCustom")]
    private AstParserRuleReturnScope<object, IToken> dataTypeCustom() {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken Id27 = null;

        RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor, "token Id");
        try {

            {
                // If the next token is not an Id, Match throws, the catch block below handles it,
                // and the rewrite section never runs.
                Id27 = (IToken)Match(input, Id, Follow._Id_in_dataTypeCustom4716);
                stream_Id.Add(Id27);



                retval.Tree = root_0;
                RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval != null ? retval.Tree : null);

                root_0 = (object)adaptor.Nil();

                // -> ^( DataTypeCustom Id )
                {

                    object root_1 = (object)adaptor.Nil();
                    // BecomeRoot makes a fresh DataTypeCustom node, created from the token type
                    // with its name as text, the root of an otherwise empty subtree.
                    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(DataTypeCustom, "DataTypeCustom"), root_1);

                    adaptor.AddChild(root_1, stream_Id.NextNode());

                    // The finished subtree is the only child of the nil list, so post-processing
                    // returns the DataTypeCustom node itself.
                    adaptor.AddChild(root_0, root_1);
                }



                retval.Tree = root_0;
                retval.Stop = input.LT(-1);

                retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);

            }
        } catch (RecognitionException re) {
            ReportError(re);
            Recover(input, re);
            retval.Tree = (object)adaptor.ErrorNode(input, (IToken)retval.Start, input.LT(-1), re);

        } finally {
        }
        return retval;
    }
    /// <summary>
    /// Parses a declaration with an initial value. It accepts optional Decl, Global and Const
    /// keywords, then a data type, a name, an equals sign, a literal or an aggregate, and a
    /// Newline. For example, Decl Int Id(x) Equal 5 Newline becomes a DeclarationWithPreset node
    /// with children Decl, Int, Id(x), the lit subtree and Newline. The Equal token is matched but
    /// not copied into the tree.
    /// </summary>
    [GrammarRule("declarationVariableWithPreset")]
    private AstParserRuleReturnScope<object, IToken> declarationVariableWithPreset() {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken Decl28 = null;
        IToken Global29 = null;
        IToken Const30 = null;
        IToken Id32 = null;
        IToken Equal33 = null;
        IToken Newline35 = null;
        AstParserRuleReturnScope<object, IToken> dataType31 = null;

        AstParserRuleReturnScope<object, IToken> lit34 = null;

        AstParserRuleReturnScope<object, IToken> aggregate36 = null;

        RewriteRuleTokenStream stream_Equal = new RewriteRuleTokenStream(adaptor, "token Equal");
        RewriteRuleTokenStream stream_Const = new RewriteRuleTokenStream(adaptor, "token Const");
        RewriteRuleTokenStream stream_Decl = new RewriteRuleTokenStream(adaptor, "token Decl");
        RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor, "token Id");
        RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor, "token Newline");
        RewriteRuleTokenStream stream_Global = new RewriteRuleTokenStream(adaptor, "token Global");
        RewriteRuleSubtreeStream stream_lit = new RewriteRuleSubtreeStream(adaptor, "rule lit");
        RewriteRuleSubtreeStream stream_dataType = new RewriteRuleSubtreeStream(adaptor, "rule dataType");
        RewriteRuleSubtreeStream stream_aggregate = new RewriteRuleSubtreeStream(adaptor, "rule aggregate");
        try {

            {
                // Each modifier is optional and tested exactly once, in the order Decl, Global,
                // Const. A modifier in another order, such as Global before Decl, leaves a keyword
                // in front of dataType, which none of its alternatives accepts.
                int alt5 = 2;
                int LA5_0 = input.LA(1);

                if ((LA5_0 == Decl)) { alt5 = 1; }
                switch (alt5) {
                    case 1:

                        Decl28 = (IToken)Match(input, Decl, Follow._Decl_in_declarationVariableWithPreset4734);
                        stream_Decl.Add(Decl28);


                        break;

                }

                int alt6 = 2;
                int LA6_0 = input.LA(1);

                if ((LA6_0 == Global)) { alt6 = 1; }
                switch (alt6) {
                    case 1:

                        Global29 = (IToken)Match(input, Global, Follow._Global_in_declarationVariableWithPreset4737);
                        stream_Global.Add(Global29);


                        break;

                }

                int alt7 = 2;
                int LA7_0 = input.LA(1);

                if ((LA7_0 == Const)) { alt7 = 1; }
                switch (alt7) {
                    case 1:

                        Const30 = (IToken)Match(input, Const, Follow._Const_in_declarationVariableWithPreset4740);
                        stream_Const.Add(Const30);


                        break;

                }

                // dataType is used here, not dataTypeOrArray, so this rule accepts no array suffix
                // directly after the type.
                PushFollow(Follow._dataType_in_declarationVariableWithPreset4743);
                dataType31 = dataType();
                PopFollow();

                stream_dataType.Add(dataType31.Tree);

                Id32 = (IToken)Match(input, Id, Follow._Id_in_declarationVariableWithPreset4745);
                stream_Id.Add(Id32);


                // The equals sign is required, so a declaration without a preset value fails here.
                // Its stream is filled but never read by the rewrite below.
                Equal33 = (IToken)Match(input, Equal, Follow._Equal_in_declarationVariableWithPreset4747);
                stream_Equal.Add(Equal33);



                // The value kind is chosen from the next token. LiteralBin, LiteralString, Plus
                // and the other listed token types choose lit, an opening curly bracket chooses
                // aggregate, and anything else throws before the value is consumed.
                int alt8 = 2;
                switch (input.LA(1)) {

                    case LiteralBin:
                    case 185:
                    case 186:
                    case 187:
                    case 188:
                    case LiteralString:
                    case 196:
                    case 203:
                    case Plus: {
                            alt8 = 1;
                        }
                        break;
                    case BracketCurlyLeft: {
                            alt8 = 2;
                        }
                        break;
                    default:
                        // The exception is created with the current input and thrown at once, and
                        // the catch block of this method turns it into an error node.
                        NoViableAltException nvae_d8s0 = new NoViableAltException("", BlendingParameterFirstCPtp, 0, input);

                        throw nvae_d8s0;
                }

                switch (alt8) {
                    case 1:

                        PushFollow(Follow._lit_in_declarationVariableWithPreset4750);
                        lit34 = lit();
                        PopFollow();

                        stream_lit.Add(lit34.Tree);

                        break;
                    case 2:

                        PushFollow(Follow._aggregate_in_declarationVariableWithPreset4754);
                        aggregate36 = aggregate();
                        PopFollow();

                        stream_aggregate.Add(aggregate36.Tree);

                        break;

                }

                // The declaration must end with a Newline, which is kept as the last child of the
                // output node.
                Newline35 = (IToken)Match(input, Newline, Follow._Newline_in_declarationVariableWithPreset4757);
                stream_Newline.Add(Newline35);




                retval.Tree = root_0;
                RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval != null ? retval.Tree : null);

                root_0 = (object)adaptor.Nil();

                // -> ^( DeclarationWithPreset ( Decl )? ( Global )? ( Const )? dataType Id ( lit )? ( aggregate )? Newline )
                {

                    // All parts become children of one imaginary DeclarationWithPreset node, in
                    // source order, with the modifiers first.
                    object root_1 = (object)adaptor.Nil();
                    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(DeclarationWithPreset, "DeclarationWithPreset"), root_1);

                    if (stream_Decl.HasNext) {
                        adaptor.AddChild(root_1, stream_Decl.NextNode());
                    }
                    stream_Decl.Reset();
                    if (stream_Global.HasNext) {
                        adaptor.AddChild(root_1, stream_Global.NextNode());
                    }
                    stream_Global.Reset();
                    if (stream_Const.HasNext) {
                        adaptor.AddChild(root_1, stream_Const.NextNode());
                    }
                    stream_Const.Reset();
                    // The data type and the name are read without a HasNext test, because the
                    // matching phase always filled these streams when no exception was thrown.
                    adaptor.AddChild(root_1, stream_dataType.NextTree());
                    adaptor.AddChild(root_1, stream_Id.NextNode());
                    // Only one of lit and aggregate was filled, so exactly one value subtree is
                    // added between the name and the Newline.
                    if (stream_lit.HasNext) {
                        adaptor.AddChild(root_1, stream_lit.NextTree());
                    }
                    stream_lit.Reset();
                    if (stream_aggregate.HasNext) {
                        adaptor.AddChild(root_1, stream_aggregate.NextTree());
                    }
                    stream_aggregate.Reset();
                    // The Newline is added last, after the value subtree.
                    adaptor.AddChild(root_1, stream_Newline.NextNode());

                    adaptor.AddChild(root_0, root_1);
                }



                retval.Tree = root_0;
                retval.Stop = input.LT(-1);

                retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);

            }
        } catch (RecognitionException re) {
            // A failure anywhere in this rule, including a required token that is missing, ends
            // with one error node that covers the tokens consumed so far. Errors inside dataType,
            // lit or aggregate are handled in those rules and do not reach this block.
            ReportError(re);
            Recover(input, re);
            retval.Tree = (object)adaptor.ErrorNode(input, (IToken)retval.Start, input.LT(-1), re);

        } finally {
        }
        // The caller always gets a return scope with Tree set, whether the parse worked or failed.
        return retval;
    }
}
}
