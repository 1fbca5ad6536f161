/*
 * Recognizes the blending-parameter tokens that can follow a motion target and turns each one into
 * a tree of imaginary nodes. Each rule reads one lookahead token with input.LA(1) and picks an
 * alternative. It consumes the keyword with Match and adds a newly created node in its place, so
 * the keyword token itself never appears in the tree. ptpBlending may add a second part parsed by
 * a sub-rule, while the two cartesian rules always produce exactly one node. A
 * RecognitionException raised inside a rule is caught and handed to FailRule, and every rule
 * returns its scope either way.
 */
using Antlr.Runtime;

namespace BelneVel.Krl.Parsing
{
    public partial class KrlParser
    {
        // ptpBlending : CDis ( ptpBlendingSecondDis )? -> ^( BlendingParameterFirstCDis ) ( ptpBlendingSecondDis )?
        //             | CPtp ( ptpBlendingSecondPtpt )? -> ^( BlendingParameterFirstCPtp ) ( ptpBlendingSecondPtpt )?
        //             | CApx ( ptpBlendingSecondAapx )? -> ^( BlendingParameterFirstCApx ) ( ptpBlendingSecondAapx )? ;
        [GrammarRule("ptpBlending")]
        private AstParserRuleReturnScope<object, IToken> ptpBlending()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);
            object root_0 = null;
            try
            {
                // root_0 is a nil list node, so children added to it form a flat sequence:
                // ptpBlending returns the first-parameter node and the optional second subtree as
                // siblings, not nested one under the other.
                root_0 = adaptor.Nil();
                switch (input.LA(1))
                {
                    case CDis:
                        Match(input, CDis, Follow._CDis_in_ptpBlending6877);
                        // The matched CDis token is dropped and only an imaginary node of type
                        // BlendingParameterFirstCDis, created from the token type and a fixed
                        // text, is kept.
                        adaptor.AddChild(root_0, adaptor.Create(BlendingParameterFirstCDis, "BlendingParameterFirstCDis"));
                        // The second part is parsed only when the next token can start it, which
                        // after CDis means COri or CVel; in "CDis CDis" the second CDis is left
                        // unconsumed for the caller.
                        if (input.LA(1) == COri || input.LA(1) == CVel)
                            adaptor.AddChild(root_0, SubRule(ptpBlendingSecondDis, Follow._ptpBlendingSecondDis_in_ptpBlending6879));
                        break;
                    case CPtp:
                        Match(input, CPtp, Follow._CPtp_in_ptpBlending6894);
                        adaptor.AddChild(root_0, adaptor.Create(BlendingParameterFirstCPtp, "BlendingParameterFirstCPtp"));
                        // After CPtp, and likewise after CApx, a second part may start with CDis,
                        // COri or CVel; any other next token ends the rule after a single node.
                        if (input.LA(1) == CDis || input.LA(1) == COri || input.LA(1) == CVel)
                            adaptor.AddChild(root_0, SubRule(ptpBlendingSecondPtpt, Follow._ptpBlendingSecondPtpt_in_ptpBlending6896));
                        break;
                    case CApx:
                        Match(input, CApx, Follow._CApx_in_ptpBlending6912);
                        adaptor.AddChild(root_0, adaptor.Create(BlendingParameterFirstCApx, "BlendingParameterFirstCApx"));
                        if (input.LA(1) == CDis || input.LA(1) == COri || input.LA(1) == CVel)
                            adaptor.AddChild(root_0, SubRule(ptpBlendingSecondAapx, Follow._ptpBlendingSecondAapx_in_ptpBlending6914));
                        break;
                    default:
                        // No token other than CDis, CPtp or CApx can start this rule; the
                        // exception is caught below and passed to FailRule.
                        throw new NoViableAltException("", 104, 0, input);
                }
                EndRule(retval, root_0);
            }
            catch (RecognitionException re)
            {
                FailRule(retval, re);
            }
            return retval;
        }

        // cartesianBlendingFirst : CDis -> BlendingParameterFirstCDis | COri -> BlendingParameterFirstCOri
        //                        | CVel -> BlendingParameterFirstCVel | CApx -> BlendingParameterFirstCApx ;
        [GrammarRule("cartesianBlendingFirst")]
        private AstParserRuleReturnScope<object, IToken> cartesianBlendingFirst()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);
            object root_0 = null;
            try
            {
                root_0 = adaptor.Nil();
                // One token of lookahead picks among four alternatives, and each one consumes its
                // keyword and emits only the matching First node; unlike ptpBlending, no second
                // part is parsed here.
                switch (input.LA(1))
                {
                    case CDis:
                        Match(input, CDis, Follow._CDis_in_cartesianBlendingFirst7181);
                        adaptor.AddChild(root_0, adaptor.Create(BlendingParameterFirstCDis, "BlendingParameterFirstCDis"));
                        break;
                    case COri:
                        Match(input, COri, Follow._COri_in_cartesianBlendingFirst7192);
                        adaptor.AddChild(root_0, adaptor.Create(BlendingParameterFirstCOri, "BlendingParameterFirstCOri"));
                        break;
                    case CVel:
                        Match(input, CVel, Follow._CVel_in_cartesianBlendingFirst7203);
                        adaptor.AddChild(root_0, adaptor.Create(BlendingParameterFirstCVel, "BlendingParameterFirstCVel"));
                        break;
                    case CApx:
                        Match(input, CApx, Follow._CApx_in_cartesianBlendingFirst7214);
                        adaptor.AddChild(root_0, adaptor.Create(BlendingParameterFirstCApx, "BlendingParameterFirstCApx"));
                        break;
                    default:
                        throw new NoViableAltException("", 109, 0, input);
                }
                EndRule(retval, root_0);
            }
            catch (RecognitionException re)
            {
                FailRule(retval, re);
            }
            return retval;
        }

        // cartesianBlendingSecond : CDis -> BlendingParameterSecondCDis | CPtp -> BlendingParameterSecondCPtp ;
        [GrammarRule("cartesianBlendingSecond")]
        private AstParserRuleReturnScope<object, IToken> cartesianBlendingSecond()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);
            object root_0 = null;
            try
            {
                root_0 = adaptor.Nil();
                // Only CDis is tested, and every other token falls through to the CPtp branch, so
                // a wrong token surfaces as a mismatch from Match rather than as a
                // NoViableAltException.
                if (input.LA(1) == CDis)
                {
                    Match(input, CDis, Follow._CDis_in_cartesianBlendingSecond7230);
                    // The Second node types differ from the First ones, so a consumer can tell
                    // from the node type which position a CDis token came from.
                    adaptor.AddChild(root_0, adaptor.Create(BlendingParameterSecondCDis, "BlendingParameterSecondCDis"));
                }
                else
                {
                    Match(input, CPtp, Follow._CPtp_in_cartesianBlendingSecond7242);
                    adaptor.AddChild(root_0, adaptor.Create(BlendingParameterSecondCPtp, "BlendingParameterSecondCPtp"));
                }
                EndRule(retval, root_0);
            }
            catch (RecognitionException re)
            {
                FailRule(retval, re);
            }
            return retval;
        }
    }
}
