using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.EditorsAdapter.Common.KrlModifications;
using BelneVel.EditorsAdapter.Common.KrlModifications.Jobs.ExtenalAxis;
using BelneVel.EditorsAdapter.Common.KrlModifications.Jobs.PositionTransformation;
using BelneVel.EditorsAdapter.Common.KrlModifications.Jobs.ToolBaseJob;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ErrorHandling;
using ICSharpCode.AvalonEdit.Document;
using Xunit;

namespace Krl.Tests
{
    /// <summary>
    /// The editor adapters' position changes (062) on a module with two points: their items, built from the
    /// selected motions as the commands build them, applied to the data list (the dialogs are WPF).
    /// </summary>
    public class EditorPositionChangeTests
    {
        private const string ConfigPath = @"C:\Project\KRC\R1\System\$config.dat";
        private const string SrcPath = @"C:\Project\KRC\R1\Program\move.src";
        private const string DatPath = @"C:\Project\KRC\R1\Program\move.dat";

        private const string Config =
            "DEFDAT $CONFIG PUBLIC\r\n" +
            "TOOL_DATA[1]={X 0.0,Y 0.0,Z 100.0,A 0.0,B 0.0,C 0.0}\r\n" +
            "TOOL_DATA[2]={X 0.0,Y 0.0,Z 150.0,A 0.0,B 0.0,C 0.0}\r\n" +
            "BASE_DATA[1]={X 0.0,Y 0.0,Z 0.0,A 0.0,B 0.0,C 0.0}\r\n" +
            "BASE_DATA[2]={X 1000.0,Y 0.0,Z 0.0,A 0.0,B 0.0,C 0.0}\r\n" +
            "ENDDAT\r\n";

        private const string Src =
            "DEF move( )\r\n" +
            "FDAT_ACT=FP1\r\n" +
            "PTP XP1\r\n" +
            "FDAT_ACT=FP1\r\n" +
            "LIN XP2\r\n" +
            "END\r\n";

        private const string Dat =
            "DEFDAT move\r\n" +
            "DECL FDAT FP1={TOOL_NO 1,BASE_NO 1,IPO_FRAME #BASE}\r\n" +
            "DECL E6POS XP1={X 100.0,Y 0.0,Z 0.0,A 0.0,B 0.0,C 0.0,E1 10.0}\r\n" +
            "DECL E6POS XP2={X 200.0,Y 0.0,Z 0.0,A 0.0,B 0.0,C 0.0,E1 20.0}\r\n" +
            "ENDDAT\r\n";

        private static IKrlModule Parse(out IList<IKrlMovementStatement> movements)
        {
            var model = new KrlModel(new SwallowErrorsStrategy());
            model.Parse(ConfigPath, Config);
            model.Parse(DatPath, Dat);
            IKrlModule module = model.Parse(SrcPath, Src);
            movements = module.SourceFile.MainFunction.Statements.OfType<IKrlMovementStatement>().ToList();
            return module;
        }

        private static string Apply(IEnumerable<IModificationItemWithChange> items)
        {
            var document = new TextDocument(Dat);
            foreach (ChangeBase change in items.Where(i => i.IsActive && i.IsEnabled).Select(i => i.CreateChange()))
            {
                change.Perform(document);
            }

            return document.Text;
        }

        [Fact]
        public void ChangeToolAndBaseRewritesTheFrameDataAndKeepsTheFlangeOfBothPoints()
        {
            IKrlModule module = Parse(out IList<IKrlMovementStatement> movements);
            var configData = new ConfigDatFrameData(module.Model);
            var factory = new ChangeToolBaseItemFactory(movements, new ToolBaseFinder(configData));

            // As the job does on each change of its options (the job itself holds the refactoring manager,
            // whose dialog member is WPF and does not load under Mono).
            IList<IModificationItem> items = factory.CreateItems();
            foreach (var item in items.OfType<ChangeToolBaseItem>())
            {
                item.Transform = true;
                item.Update(configData.GetTool(2), configData.GetBase(2));
            }

            Assert.Equal(3, items.Count);
            string dat = Apply(items.OfType<IModificationItemWithChange>());
            Assert.Contains("DECL FDAT FP1={TOOL_NO 2,BASE_NO 2,IPO_FRAME #BASE}", dat);
            // The flange stays where it was: 1000 mm further along the new base's X, a tool 50 mm longer.
            Assert.Contains("DECL E6POS XP1={X -900.0,Y 0.0,Z 50", dat);
            Assert.Contains("DECL E6POS XP2={X -800.0,Y 0.0,Z 50", dat);
        }

        [Fact]
        public void ExternalAxisMacrosOfferTheirFormulasAndRecogniseThemAgain()
        {
            var options = new AdjustExternalAxisOptions();

            IMacro exchange = options.Makros.Single(m => m.DisplayName == "Exchange E1 and E2");

            Assert.Equal("E1 = OldE2; E2 = OldE1", exchange.Expression);
            Assert.True(exchange.Corresponds(" E1 = OldE2 ;E2 = OldE1; "));
            Assert.False(exchange.Corresponds("E1 = OldE1"));
        }

        /// <summary>
        /// Adjusting the external axis of both points as the job's update does (the job itself holds the
        /// refactoring manager, which Mono cannot load): the formula compiled in the sandbox domain and run on each
        /// point within the job's time box; a formula that does not compile gives the compiler's message.
        /// </summary>
        [Fact]
        public void AdjustExternalAxisRunsTheFormulaOnBothPoints()
        {
            Parse(out IList<IKrlMovementStatement> movements);
            IList<IModificationItem> items = new AdjustExternalAxisItemFactory(movements, null).CreateItems();

            using (var sandbox = new Sandbox())
            {
                var compiler = sandbox.Create<ExpressionCompiler>();
                CompilationResult formula = compiler.Compile("E1 = OldE1 + 5");
                Assert.Null(formula.Error);
                new TimeboxedExecutor(1000).Execute<ExternalAxisData>(
                    f => items.OfType<IAdjustExternalAxisItem>().ToList().ForEach(i => i.Update(f)), formula.Execute);
                Assert.NotNull(compiler.Compile("E1 = ").Error);
            }

            string dat = Apply(items.OfType<IModificationItemWithChange>());
            Assert.Matches(@"DECL E6POS XP1=\{X 100[^}]*E1 15\b", dat);
            Assert.Matches(@"DECL E6POS XP2=\{X 200[^}]*E1 25\b", dat);
        }

        /// <summary>
        /// An E3AXIS point that is given a fourth external axis is widened to E6AXIS (an axis type, not E6POS).
        /// </summary>
        [Fact]
        public void AnE3AxisPointGivenAFourthExternalAxisBecomesAnE6AxisPoint()
        {
            var model = new KrlModel(new SwallowErrorsStrategy());
            model.Parse(DatPath, "DEFDAT move\r\nDECL E3AXIS XP1={A1 0.0,A2 -90.0,A3 90.0,A4 0.0,A5 0.0,A6 0.0,E1 10.0}\r\nENDDAT\r\n");
            IKrlModule module = model.Parse(SrcPath, "DEF move( )\r\nPTP XP1\r\nEND\r\n");
            var movements = module.SourceFile.MainFunction.Statements.OfType<IKrlMovementStatement>().ToList();
            var item = new AdjustExternalAxisItemFactory(movements, null).CreateItems().OfType<IAdjustExternalAxisItem>().Single();

            item.Update(old => new ExternalAxisData { E1 = old.E1, E4 = 5 });

            Assert.StartsWith("DECL E6AXIS XP1={A1 0", item.ModifiedKrl);
        }

        [Fact]
        public void AMotionToAnUndeclaredPointIsShownWithItsReasonAndNotApplied()
        {
            var model = new KrlModel(new SwallowErrorsStrategy());
            model.Parse(DatPath, Dat);
            IKrlModule module = model.Parse(SrcPath, Src.Replace("LIN XP2", "LIN XP9"));
            var movements = module.SourceFile.MainFunction.Statements.OfType<IKrlMovementStatement>().ToList();

            IList<IModificationItem> items = new AdjustExternalAxisItemFactory(movements, null).CreateItems();

            IModificationItem unhandled = items.Single(i => i.OriginalKrl.Contains("XP9"));
            Assert.False(unhandled.IsEnabled);
            Assert.Equal("Variable declaration not found", unhandled.Errors.Single());
        }
    }
}
