/*
 * Checks that the condition parser reads an IF condition whose operand name contains the letters
 * OR without losing the AND operators stored for the operands that follow it.
 */
using BelneVel.BasisTech.InlineForms.ControlStructure;
using BelneVel.BasisTech.InlineForms.ParamsParser;
using Xunit;

namespace Technology.Tests
{
    public class BasisTechConditionParserTests
    {
        [Fact]
        public void OperandNamedWithOrKeepsTheOperatorsOfTheFollowingOperands()
        {
            // Term 1 holds operands 2, 3 and 4; DOOR_CLOSED holds the letters OR.
            var parser = new BasisTechParamsParser("IF ( $IN[1] AND DOOR_CLOSED AND $IN[2] ) THEN");

            // Operator keys join the shared prefix, the operand number and the term, so operand 3
            // (DOOR_CLOSED) and operand 4 must both keep their AND.
            Assert.Equal("AND", parser[CtrlParamIdentifiers.CtrlStructOpParamIdentifier + "3.Term1"]);
            Assert.Equal("AND", parser[CtrlParamIdentifiers.CtrlStructOpParamIdentifier + "4.Term1"]);
        }
    }
}
