/*
 * Parses the Lin, LinRel and Circ motion statements into trees rooted at their keyword token. Each
 * rule takes its target from expressionGeometric and then parses its optional parts in a fixed
 * order, each one gated by a single lookahead token. It ends with a Newline that is kept as the
 * last child. IsCartesianBlendingStart is the shared test that decides whether a blending clause
 * follows.
 */
using Antlr.Runtime;

namespace BelneVel.Krl.Parsing
{
    public partial class KrlParser
    {
        // linStmt : Lin expressionGeometric ( cartesianBlending )? Newline -> ^( Lin expressionGeometric ( cartesianBlending )? Newline ) ;
        [GrammarRule("linStmt")]
        private AstParserRuleReturnScope<object, IToken> linStmt()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);
            object root_0 = null;
            try
            {
                root_0 = adaptor.Nil();
                // Unlike most rules, the matched keyword token itself becomes the root here, so
                // all of the statement's parts hang under the Lin node.
                object root_1 = MatchNode(Lin, Follow._Lin_in_linStmt7258);
                adaptor.AddChild(root_1, SubRule(expressionGeometric, Follow._expressionGeometric_in_linStmt7260));
                if (IsCartesianBlendingStart(input.LA(1)))
                    adaptor.AddChild(root_1, SubRule(cartesianBlending, Follow._cartesianBlending_in_linStmt7262));
                // The statement must end at a Newline; any token left over that the optional parts
                // did not accept makes this match fail.
                adaptor.AddChild(root_1, MatchNode(Newline, Follow._Newline_in_linStmt7266));
                adaptor.AddChild(root_0, root_1);
                EndRule(retval, root_0);
            }
            catch (RecognitionException re)
            {
                FailRule(retval, re);
            }
            return retval;
        }

        // linRelStmt : LinRel expressionGeometric ( cartesianBlending )? ( litEnum )? Newline
        //   -> ^( LinRel expressionGeometric ( cartesianBlending )? ( litEnum )? Newline ) ;
        [GrammarRule("linRelStmt")]
        private AstParserRuleReturnScope<object, IToken> linRelStmt()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);
            object root_0 = null;
            try
            {
                root_0 = adaptor.Nil();
                object root_1 = MatchNode(LinRel, Follow._LinRel_in_linRelStmt7290);
                adaptor.AddChild(root_1, SubRule(expressionGeometric, Follow._expressionGeometric_in_linRelStmt7292));
                if (IsCartesianBlendingStart(input.LA(1)))
                    adaptor.AddChild(root_1, SubRule(cartesianBlending, Follow._cartesianBlending_in_linRelStmt7294));
                // The optional parts are accepted only in this order, blending first and then an
                // enum literal starting with NrSign; a blending clause written after the literal
                // is left for the Newline match, which then fails.
                if (input.LA(1) == NrSign)
                    adaptor.AddChild(root_1, SubRule(litEnum, Follow._litEnum_in_linRelStmt7297));
                adaptor.AddChild(root_1, MatchNode(Newline, Follow._Newline_in_linRelStmt7300));
                adaptor.AddChild(root_0, root_1);
                EndRule(retval, root_0);
            }
            catch (RecognitionException re)
            {
                FailRule(retval, re);
            }
            return retval;
        }

        // circStmt : Circ helpPoint= expressionGeometric Comma point= expressionGeometric ( Comma Ca expressionArithmetic )? ( cartesianBlending )? Newline
        //   -> ^( Circ ^( CircHelpPoint $helpPoint ) $point ( expressionArithmetic )? ( cartesianBlending )? Newline ) ;
        [GrammarRule("circStmt")]
        private AstParserRuleReturnScope<object, IToken> circStmt()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);
            object root_0 = null;
            try
            {
                root_0 = adaptor.Nil();
                object root_1 = MatchNode(Circ, Follow._Circ_in_circStmt7328);
                // The first point is wrapped in a CircHelpPoint node while the second point is
                // added directly, so consumers can tell the two apart by node type.
                object root_2 = adaptor.Create(CircHelpPoint, "CircHelpPoint");
                adaptor.AddChild(root_2, SubRule(expressionGeometric, Follow._expressionGeometric_in_circStmt7332));
                adaptor.AddChild(root_1, root_2);
                Match(input, Comma, Follow._Comma_in_circStmt7334);
                adaptor.AddChild(root_1, SubRule(expressionGeometric, Follow._expressionGeometric_in_circStmt7338));
                // A Comma after the end point commits to the angle part, so Ca must follow it, and
                // only the arithmetic expression is kept. For example, "Circ a, b, Ca x" followed
                // by CDis gives Circ(CircHelpPoint(a), b, x, blending, Newline), where a and b
                // stand for their ExpressionGeometric subtrees.
                if (input.LA(1) == Comma)
                {
                    Match(input, Comma, Follow._Comma_in_circStmt7341);
                    Match(input, Ca, Follow._Ca_in_circStmt7343);
                    adaptor.AddChild(root_1, SubRule(expressionArithmetic, Follow._expressionArithmetic_in_circStmt7345));
                }
                if (IsCartesianBlendingStart(input.LA(1)))
                    adaptor.AddChild(root_1, SubRule(cartesianBlending, Follow._cartesianBlending_in_circStmt7352));
                adaptor.AddChild(root_1, MatchNode(Newline, Follow._Newline_in_circStmt7355));
                adaptor.AddChild(root_0, root_1);
                EndRule(retval, root_0);
            }
            catch (RecognitionException re)
            {
                FailRule(retval, re);
            }
            return retval;
        }

        /// <summary>
        /// The tokens cartesianBlending starts with: C_DIS, C_ORI, C_VEL, C_APX.
        /// </summary>
        private static bool IsCartesianBlendingStart(int la)
        {
            // linStmt, linRelStmt and circStmt use this to gate their optional blending; any other
            // token means there is no blending clause, and the rule moves on to its next part.
            return la == CDis || la == COri || la == CVel || la == CApx;
        }
    }
}
