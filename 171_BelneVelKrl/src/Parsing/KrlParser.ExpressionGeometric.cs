/*
 * Parses a geometric expression: one or more simple operands separated by colons, each of which is
 * an identifier path, an aggregate or a call. expressionGeometric builds an ExpressionGeometric
 * node around the first operand and recurses once per colon, so the chain nests to the right.
 * expressionGeometricSimple chooses the operand kind from up to two lookahead tokens.
 */
using Antlr.Runtime;

namespace BelneVel.Krl.Parsing
{
    public partial class KrlParser
    {
        // expressionGeometric : expressionGeometricSimple ( Colon expressionGeometric )?
        //   -> ^( ExpressionGeometric expressionGeometricSimple ( expressionGeometric )? ) ;
        [GrammarRule("expressionGeometric")]
        private AstParserRuleReturnScope<object, IToken> expressionGeometric()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);
            object root_0 = null;
            try
            {
                root_0 = adaptor.Nil();
                // root_1 is created before any parsing so that the operand and any nested tail
                // become its children; the colon is matched but not kept. For "a:b:c" the tree is
                // ExpressionGeometric(simple a, ExpressionGeometric(simple b,
                // ExpressionGeometric(simple c))).
                object root_1 = adaptor.Create(ExpressionGeometric, "ExpressionGeometric");
                adaptor.AddChild(root_1, SubRule(expressionGeometricSimple, Follow._expressionGeometricSimple_in_expressionGeometric6801));
                if (input.LA(1) == Colon)
                {
                    Match(input, Colon, Follow._Colon_in_expressionGeometric6804);
                    adaptor.AddChild(root_1, SubRule(expressionGeometric, Follow._expressionGeometric_in_expressionGeometric6806));
                }
                adaptor.AddChild(root_0, root_1);
                EndRule(retval, root_0);
            }
            catch (RecognitionException re)
            {
                FailRule(retval, re);
            }
            return retval;
        }

        // expressionGeometricSimple : idReferenceWithPath -> ^( ExpressionGeometricSimpleId idReferenceWithPath )
        //   | aggregate -> ^( ExpressionGeometricSimpleAggregate aggregate )
        //   | callStmtWithoutComment -> ^( ExpressionGeometricSimpleCall callStmtWithoutComment ) ;
        [GrammarRule("expressionGeometricSimple")]
        private AstParserRuleReturnScope<object, IToken> expressionGeometricSimple()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);
            object root_0 = null;
            try
            {
                root_0 = adaptor.Nil();
                object root_1;
                int la1 = input.LA(1);
                // The call test must come before the plain Id test because both start with Id: an
                // Id followed by BracketLeft is a call, and any other Id is an identifier
                // reference.
                if (la1 == Id && input.LA(2) == BracketLeft)
                {
                    root_1 = adaptor.Create(ExpressionGeometricSimpleCall, "ExpressionGeometricSimpleCall");
                    adaptor.AddChild(root_1, SubRule(callStmtWithoutComment, Follow._callStmtWithoutComment_in_expressionGeometricSimple6859));
                }
                else if (la1 == Id)
                {
                    root_1 = adaptor.Create(ExpressionGeometricSimpleId, "ExpressionGeometricSimpleId");
                    adaptor.AddChild(root_1, SubRule(idReferenceWithPath, Follow._idReferenceWithPath_in_expressionGeometricSimple6830));
                }
                else if (la1 == BracketCurlyLeft)
                {
                    root_1 = adaptor.Create(ExpressionGeometricSimpleAggregate, "ExpressionGeometricSimpleAggregate");
                    adaptor.AddChild(root_1, SubRule(aggregate, Follow._aggregate_in_expressionGeometricSimple6845));
                }
                else
                {
                    // A token other than Id or BracketCurlyLeft cannot start an operand; the
                    // exception is caught below and passed to FailRule.
                    throw new NoViableAltException("", 101, 0, input);
                }
                adaptor.AddChild(root_0, root_1);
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
