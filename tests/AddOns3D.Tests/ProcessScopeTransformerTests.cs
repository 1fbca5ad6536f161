/*
 * Checks the approach and depart scope transformers in both directions. Writing sends text and
 * children through a context whose output is recorded in order. The count test gives a fold whose
 * EndFold reference points further into the statement list. That list shows how many statements a
 * transformer takes, and that the fold's header must name the statement kind. Reading back takes a
 * fold with a nested parameters fold and checks which statements reach the scope and which data
 * store is looked up.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Contracts;
using LanviTix.ProgrammingCore.Transformation;
using LanviTix.ProgrammingCore.Transformation.KrlToModel;
using LanviTix.ProgrammingCore.Transformation.ModelToKrl;
using Moq;
using TelveVo.Create3D;
using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements;
using UX.LanviTix.ProcessLayer.Common.General.Transformers;
using Xunit;

namespace AddOns3D.Tests
{
    /// <summary>
    /// 013's transformers between the process statements of the host's program model (approach/depart
    /// scopes of a path) and robot code: a scope is written as a fold around its children and read back
    /// from it.
    /// </summary>
    public class ProcessScopeTransformerTests
    {
        [Fact]
        public void ApproachScopeIsWrittenAsAFoldAroundItsChildren()
        {
            // The Title value "P1" is expected after the keyword in the fold header.
            var approach = new ApproachStatement();
            approach.SetPropertyValue("Title", "P1");
            var lines = new List<string>();
            // Append and AppendLine both go into one list, so the test checks the order of output
            // pieces but not where line breaks fall.
            var context = new Mock<ILanviTixStatementTransformationContext>();
            context.Setup(c => c.AppendLine(It.IsAny<string>())).Callback<string>(lines.Add);
            context.Setup(c => c.Append(It.IsAny<string>())).Callback<string>(lines.Add);
            // Each call to transform the children adds one placeholder, so the expected output
            // shows where the children sit between the fold lines.
            context.Setup(c => c.TransformAndAppendLine(It.IsAny<IList<IStatement>>())).Callback(() => lines.Add("<children>"));

            new ApproachStatementTransformer().TransformToKrl(approach, context.Object);

            Assert.Equal(new[] { ";FOLD APPROACH P1", "<children>", ";ENDFOLD APPROACH" }, lines);
        }

        [Fact]
        public void FoldIsClaimedThroughItsEndFoldOnlyWhenItCarriesTheStatementName()
        {
            // The same end-fold object sits at index 2 and is the fold's EndFold, which marks
            // where the claimed range ends.
            var endFold = new Mock<IKrlEndFold>();
            IKrlStatement[] code = { Fold("APPROACH P1", endFold.Object), Mock.Of<IKrlStatement>(), endFold.Object, Mock.Of<IKrlStatement>() };
            var context = new Mock<ITransformationPreparationContext>();
            context.Setup(c => c.Statements).Returns(code);

            // The approach transformer claims three statements: the fold, the one inside it, and
            // its end fold. The trailing statement is not claimed. Depart claims none, because the
            // header names APPROACH.
            Assert.Equal(3, new ApproachStatementTransformer().GetStatementTransformationCount(context.Object));
            Assert.Equal(0, new DepartStatementTransformer().GetStatementTransformationCount(context.Object));
        }

        [Fact]
        public void FoldIsReadBackIntoTheScopeWithoutItsParametersFold()
        {
            var endFold = Mock.Of<IKrlEndFold>();
            var parametersEnd = Mock.Of<IKrlEndFold>();
            // The parameters fold opens the remaining statements, and its own end fold closes it
            // before the child.
            var parameters = Fold("Parameters ;%{h}", parametersEnd);
            // The number after "SimId=" in this comment is expected to be the key passed to
            // GetDataStore.
            var simId = Mock.Of<IKrlStatement>(s => s.Comment == "Params SimId=7");
            var child = Mock.Of<IKrlStatement>();
            var fold = Fold("APPROACH P1", endFold);
            var approach = new ApproachStatement();
            var dataAccess = new Mock<IKrlDataAccess>();
            var context = new Mock<IKrlToLanviTixTransformationContext>();
            context.Setup(c => c.AddStatement<ApproachStatement>()).Returns(approach);
            // The remaining statements run: parameters fold, SimId line, parameters end, child,
            // scope end fold.
            context.Setup(c => c.GetRemainingStatements()).Returns(new[] { parameters, simId, parametersEnd, child, endFold });
            context.Setup(c => c.KrlDataAccess).Returns(dataAccess.Object);
            IKrlStatement[] transformed = null;
            // The callback checks that the children go into the new ApproachStatement as their
            // scope, and keeps them for the final assertion.
            context.Setup(c => c.Transform(It.IsAny<IEnumerable<IKrlStatement>>(), It.IsAny<IStatementScope>()))
                .Callback<IEnumerable<IKrlStatement>, IStatementScope>((statements, scope) => { Assert.Same(approach, scope); transformed = statements.ToArray(); });

            new ApproachStatementTransformer().TransformToSimStatement(fold, context.Object);

            dataAccess.Verify(d => d.GetDataStore("7"));
            // Only the child is passed on. The parameters fold through its end and the scope's end
            // fold are all left out.
            Assert.Equal(new[] { child }, transformed);
        }

        /// <summary>
        /// This builds a fold with only a header text and a link to its end fold.
        /// </summary>
        private static IKrlFold Fold(string value, IKrlEndFold endFold)
        {
            var fold = new Mock<IKrlFold>();
            fold.Setup(f => f.Value).Returns(value);
            fold.Setup(f => f.EndFold).Returns(endFold);
            return fold.Object;
        }
    }
}
