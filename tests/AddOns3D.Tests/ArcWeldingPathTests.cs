using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using Landalia.TechnologyCore;
using Landalia.TechnologyCore.InlineForms;
using LanviTix.Programming.TechnologyCore;
using LanviTix.Programming.TechnologyCore.Implementations;
using LanviTix.Programming.TechnologyCore.Statements;
using LanviTix.Programming.TechnologyCore.TpBasis;
using TelveVo.Create3D;
using UX.LanviTix.ProcessLayer.ArcWelding.ProgramEditorEnhancements.LandaliaSeamPath;
using UX.LanviTix.ProcessLayer.ArcWelding.ProgramEditorEnhancements.PathCreators;
using UX.LanviTix.ProcessLayer.ArcWelding.UnitTests.Extensions;
using Xunit;
using Members = System.Collections.Generic.Dictionary<string, System.Func<object[], object>>;

namespace AddOns3D.Tests
{
    /// <summary>
    /// Arc welding (170): the seam path creator turns a seam's generated motions into the weld process statements
    /// of the controller's arc technology: the first motion arc-on, the last arc-off, the ones between arc-switch.
    /// The arc technology is a controller option that is not here: the test gives the robot one with the weld forms
    /// of a LIN (absolute and relative, as the creator asks by the statement's motion).
    /// </summary>
    public class ArcWeldingPathTests : IDisposable
    {
        private readonly List<string> messages = new List<string>();

        public ArcWeldingPathTests()
        {
            var technologies = new TechnologyManager(
                new ISimTechnologyProvider[] { new TpBasisTechnologyProvider(null, null, null), new ArcTechProvider() }, null);
            var console = HostFake<IMessageService>.Create(new Members
            {
                ["AppendMessage"] = a => { this.messages.Add((string)a[0]); return null; },
            });
            var events = new EventAggregator();
            IoC.GetInstance = (type, key) =>
                type == typeof(ITechnologyManager) ? technologies
                : type == typeof(IMessageService) ? console
                : type == typeof(IEventAggregator) ? (object)events
                : null;
            IoC.GetAllInstances = type => Enumerable.Empty<object>();
        }

        public void Dispose()
        {
            IoC.GetInstance = (type, key) => null;
        }

        [Fact(Skip = "Runs on the path generation (see PathGenerationTests): KrlType under Mono")]
        public void SeamStartsWithArcOnSwitchesBetweenAndEndsWithArcOff()
        {
            var robot = PathGenerationTests.Robot();
            var program = new HostProgram("SeamRcsVisu", robot.Executor);
            var seam = program.MainRoutine.AddStatement<LandaliaSeamPathStatement>();
            var preview = program.MainRoutine.AddStatement<LandaliaSeamPathStatement>();

            using (var creator = new ScopeSeamPathCreator(seam))
            {
                creator.CreatePathPreview(PathGenerationTests.Path(0, 50, 100, 150), preview);
            }

            Assert.Empty(this.messages);
            List<InlineFormMotionStatement> motions = preview.PositionStatments.Cast<InlineFormMotionStatement>().ToList();
            Assert.Equal(4, motions.Count);
            Assert.True(InlineFormMotionStatementExtensionsImplementation.IsArcOn(motions[0]));
            Assert.True(InlineFormMotionStatementExtensionsImplementation.IsArcSwi(motions[1]));
            Assert.True(InlineFormMotionStatementExtensionsImplementation.IsArcSwi(motions[2]));
            Assert.True(InlineFormMotionStatementExtensionsImplementation.IsArcOff(motions[3]));
            // The weld statements keep the seam's points.
            Assert.Equal(new[] { 0.0, 50.0, 100.0, 150.0 }, motions.Select(m => m.GetPoint().TransformationInReference.Px));
        }

        /// <summary>The controller's arc welding technology as far as the seam asks it: weld forms of a LIN.</summary>
        [TechnologyName("ArcTechBasic")]
        public sealed class ArcTechBasic : Technology
        {
            public ArcTechBasic()
            {
                foreach (string command in new[] { "ArcOn", "ArcSwi", "ArcOff" })
                {
                    foreach (Motion motion in new[] { Motion.Lin, Motion.LinRel })
                    {
                        string name = command + (motion == Motion.Lin ? string.Empty : motion.ToString());
                        this.AddInlineForm(name, () => new WeldForm(this, name, motion));
                    }
                }
            }
        }

        private sealed class WeldForm : LinInlineForm
        {
            private readonly string name;

            public WeldForm(ITechnology technology, string name, Motion motion)
                : base(technology)
            {
                this.name = name;
                this.Motion = motion;
            }

            public override Motion Motion { get; }

            public override string Name => this.name;
        }

        private sealed class ArcTechProvider : SimTechnologyProvider<ArcTechBasic>
        {
        }
    }
}
