/*
 * Checks the parser on folds holding motion and output statements. A module file written to a
 * temporary folder is parsed into a tree. A single fold is parsed through FoldParser, and an
 * arithmetic expression is parsed and evaluated. Nodes collects the tree's statements by
 * registering a pre-process callback while the tree is processed. Evaluate walks the expression
 * tokens recursively.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BRAVIDOR.KRC.VW.Design;
using BRAVIDOR.KRC.VW.Parser;
using Xunit;

namespace Technology.Tests
{
    public class VwParserTests
    {
        private const string PtpFold =
            ";FOLD PTP VB=100% VE=0% ACC=100% RobWzg=1 Base=0 SPSTrig=0[1/100s] PUNKT1;%{PE}%MKUKATPVW,%CMOVE,%VPTP,%P 1:PTP, 2:PUNKT1";
        private const string OutputFold = ";FOLD A12=EIN;%{PE}%MKUKATPVW,%CVW_SPS,%VOUT";

        private static List<TreeNode> Nodes(ParseTree tree)
        {
            var nodes = new List<TreeNode>();
            // The callback is registered on ParseTree itself, not on this tree. The finally block
            // clears it so it stops collecting for later trees. Registration, processing and
            // clearing all pass the same 7.
            ParseTree.SetPreProcessStatementCallback(node => nodes.Add(node), 7);
            try
            {
                tree.ProcessTree(7);
            }
            finally
            {
                ParseTree.SetPreProcessStatementCallback(null, 7);
            }
            return nodes;
        }

        [Fact]
        public void ParseTreeOfAVwModuleHoldsItsMotionAndOutput()
        {
            // A folder unique to this run, so the .src file cannot clash with another; the finally
            // block deletes it.
            string folder = Path.Combine(Path.GetTempPath(), "VwParserTests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                string path = Path.Combine(folder, "vwprog.src");
                File.WriteAllLines(path, new[]
                {
                    "&ACCESS RVP", "DEF vwprog( )", PtpFold, "PTP PUNKT1", ";ENDFOLD", OutputFold, "$OUT[12]=TRUE", ";ENDFOLD", "END",
                });

                var nodes = Nodes(new Parser().GenerateParseTree(path));

                var motion = nodes.OfType<PTPMotion>().Single();
                Assert.Equal(100, motion.Velocity);
                Assert.Equal(100, motion.Acceleration);
                Assert.Equal(1, motion.Tool);
                // Line numbers count from 0: &ACCESS is 0, DEF is 1 and the motion fold is 2.
                Assert.Equal(2, motion.LineNumber);
                var output = nodes.OfType<BooleanAssignment>().Single();
                Assert.IsType<DigitalOutput>(output.Target);
                // No line of the module may parse to an ErrorStatement.
                Assert.Empty(nodes.OfType<ErrorStatement>());
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void FoldParserReadsTheFoldOfOneMotion()
        {
            // The fold is passed as lines, and the point number 5 and trigger number 3 passed here
            // must show up on the motion.
            var tree = new FoldParser(new Parser()).GenerateFoldTree("vwprog.src", new[] { PtpFold, "PTP PUNKT1", ";ENDFOLD" }, 5, 0, 3, 0, 0);

            var motion = Nodes(tree).OfType<PTPMotion>().Single();
            Assert.Equal(5, motion.TargetPointNumber);
            Assert.Equal(3, motion.TriggerNumber);
        }

        private static int Evaluate(ExpressionToken token)
        {
            // Only the three token types the test expression uses are evaluated; any other token
            // throws NotSupportedException.
            switch (token)
            {
                case IntegerLiteral literal: return literal.Value;
                case SubtractionOperation sub: return Evaluate(sub.LeftOperand) - Evaluate(sub.RightOperand);
                case MultiplicationOperation mul: return Evaluate(mul.LeftOperand) * Evaluate(mul.RightOperand);
                default: throw new NotSupportedException(token.GetType().Name);
            }
        }

        [Fact]
        public void SubtractionAfterAProductIsGroupedFromTheLeft()
        {
            Expression expression = ExpressionParser.ParseArithmeticExpression("9 - 2 * 3 - 1");

            // Grouping from the left gives (9 - 2*3) - 1 = 2. Grouping the subtractions from the
            // right would give 9 - (6 - 1) = 4.
            Assert.Equal(2, Evaluate(expression.RootToken));
        }
    }
}
