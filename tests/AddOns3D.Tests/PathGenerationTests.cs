using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Io;
using Caliburn.Micro;
using Landalia.TechnologyCore;
using LanviTix.Programming.TechnologyCore;
using LanviTix.Programming.TechnologyCore.Implementations;
using LanviTix.Programming.TechnologyCore.Statements;
using LanviTix.Programming.TechnologyCore.TpBasis;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.ProgrammingCore.Variables;
using LanviTix.ProgrammingCore.Programs.Observer;
using TelveVo.Create3D;
using TelveVo.UX.PathSnapper;
using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.EditorsAndOptimizers;
using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.LandaliaPathStatement;
using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.PathCreators;
using UX.LanviTix.ProcessLayer.Shared;
using UX.LanviTix.ProcessLayer.Shared.Implementations;
using Xunit;
using Members = System.Collections.Generic.Dictionary<string, System.Func<object[], object>>;

namespace AddOns3D.Tests
{
    /// <summary>
    /// Path generation of the process layer (021 on 013/192): a snapped path of positions, filtered by one of
    /// 021's path filters, becomes motion statements of 074 in a path statement of the host's program model,
    /// through 021's scope path creator as the teach action's preview runs it (a hidden program's path statement).
    /// The robot's technologies come from 074's technology manager with its basis technology provider.
    /// </summary>
    public class PathGenerationTests : IDisposable
    {
        private readonly List<string> messages = new List<string>();

        private readonly HostRobot robot = Robot();

        public PathGenerationTests()
        {
            var technologies = new TechnologyManager(new ISimTechnologyProvider[] { new TpBasisTechnologyProvider(null, null, null) }, null);
            var console = HostFake<IMessageService>.Create(new Members
            {
                ["AppendMessage"] = a => { this.messages.Add((string)a[0]); return null; },
            });
            var events = new EventAggregator();
            var variables = new ProgramVariableManager(this.robot.Application, HostFake<IProgramsObserver>.Create(new Members()));
            IoC.GetInstance = (type, key) =>
                type == typeof(ITechnologyManager) ? technologies
                : type == typeof(IProgramVariableManager) ? variables
                : type == typeof(IMessageService) ? console
                : type == typeof(IEventAggregator) ? (object)events
                : null;
            IoC.GetAllInstances = type => Enumerable.Empty<object>();
        }

        public void Dispose()
        {
            IoC.GetInstance = (type, key) => null;
        }

        /// <summary>The host's robot with a program folder holding one module.</summary>
        internal static HostRobot Robot()
        {
            var files = new MemoryKrlFileSystem();
            IKrlDirectory folder = files.Root.CreateDirectory("R1").CreateDirectory("Program");
            folder.CreateFile("JOB.src").SetKrl("DEF JOB()\r\nEND\r\n");
            folder.CreateFile("JOB.dat").SetKrl("DEFDAT JOB\r\nENDDAT\r\n");
            return new HostRobot(files);
        }

        /// <summary>
        /// The hidden program of the teach action's preview as the robot's executor creates it in the host: its
        /// positions are frames of the host's 3D world (plain ones here, keeping what is set on them).
        /// </summary>
        internal static IProgram HiddenProgram(HostRobot robot, string name)
        {
            IProgram program = null;
            var positions = new List<IPositionFrame>();
            var properties = new Dictionary<string, IProperty>();
            IRoutine main = null;
            program = AutoFake<IProgram>.Create(new Members
            {
                ["get_Name"] = _ => name,
                ["get_Executor"] = _ => robot.Executor,
                ["get_MainRoutine"] = _ => main,
                ["get_Routines"] = _ => new List<IRoutine>(),
                ["get_Positions"] = _ => positions.AsReadOnly(),
                ["get_IsValid"] = _ => true,
                ["CreatePosition"] = a => { IPositionFrame p = Frame((string)a[0], program); positions.Add(p); return p; },
                ["GetProperty"] = a => properties.TryGetValue((string)a[0], out IProperty p) ? p : null,
            });
            main = new HostRoutine(program, name);
            return program;
        }

        private static IPositionFrame Frame(string name, IProgram program)
        {
            var properties = new Dictionary<string, IProperty>();
            IProperty Ensure(string n)
            {
                if (!properties.TryGetValue(n, out IProperty p))
                {
                    p = AutoFake<IProperty>.Create(new Members { ["get_Name"] = _ => n });
                    properties.Add(n, p);
                }

                return p;
            }

            var external = new List<double>();
            var statements = new List<IStatement>();
            return AutoFake<IPositionFrame>.Create(new Members
            {
                ["get_Name"] = _ => name,
                ["get_Program"] = _ => program,
                ["get_IsValid"] = _ => true,
                ["get_Statements"] = _ => statements,
                ["get_ExternalJointValues"] = _ => external,
                ["SetExternalJoints"] = a => { external.Clear(); external.AddRange((IEnumerable<double>)a[0]); return null; },
                ["get_Properties"] = _ => new List<IProperty>(properties.Values),
                ["GetProperty"] = a => properties.TryGetValue((string)a[0], out IProperty p) ? p : null,
                ["CreateProperty"] = a => Ensure((string)a[2]),
                ["SetPropertyValue"] = a => { IProperty p = Ensure((string)a[0]); p.Value = a[1]; return p; },
                ["RemoveProperty"] = a => { properties.Remove((string)a[0]); return null; },
            });
        }

        /// <summary>A path of one segment: positions along X (mm), each with the velocity and approximation the teach view gives.</summary>
        internal static SnapperPath Path(params double[] xs)
        {
            var path = new SnapperPath();
            var segment = new SnapperSegment(path);
            foreach (double x in xs)
            {
                var position = new SnapperPosition { Position = Matrix.Identity };
                position.Position.Px = x;
                position.Properties.Add(new SnapperProperty { Name = SnapperPropertyNames.VELOCITY, Value = 0.25, IsVisible = true });
                position.Properties.Add(new SnapperProperty { Name = SnapperPropertyNames.APPROXIMATION, Value = 5.0, IsVisible = true });
                segment.Positions.Add(position);
            }

            path.OriginalSegments.Add(segment);
            path.Restore();
            return path;
        }

        private static object Value(IStatement statement, string name) => ((IPropertyContainer)statement).GetProperty(name)?.Value;

        [Fact(Skip = "Mono: the LIN form's point variables are made through 073's KrlType, whose type initializer meets ResultInfo.Brush (PresentationCore); the preview program must also be one the robot's program manager manages (module variables)")]
        public void FilteredPathBecomesLinMotionsWithTheTaughtProperties()
        {
            IProgram program = HiddenProgram(this.robot, "PathRcsVisu");
            var taught = program.MainRoutine.AddStatement<LandaliaPathStatement>();
            var preview = program.MainRoutine.AddStatement<LandaliaPathStatement>();
            SnapperPath path = Path(0, 100, 200);
            path.Properties.Add(new SnapperProperty { Name = SnapperPropertyNames.INVERTDIRECTION, Value = true });

            new InvertPath().Filter(path, null);
            using (var creator = new ScopePathCreator(taught))
            {
                creator.CreatePathPreview(path, preview);
            }

            Assert.Empty(this.messages);
            List<InlineFormMotionStatement> motions = preview.PositionStatments.Cast<InlineFormMotionStatement>().ToList();
            Assert.Equal(new[] { "LIN", "LIN", "LIN" }, motions.Select(m => m.MotionIdentifier));
            // The filter turned the path round: the first motion goes to the last position given.
            Assert.Equal(new[] { 200.0, 100.0, 0.0 }, motions.Select(m => m.GetPoint().TransformationInReference.Px));
            Assert.All(motions, m => Assert.Equal(5.0, Value(m, "ApproximationDistance")));
            // Blending only between the ends; the ends are the path's reference positions.
            Assert.Equal(new object[] { false, true, false }, motions.Select(m => Value(m, "IsBlendingEnabled")));
            Assert.True(motions[0].GetPoint().IsReference);
            Assert.Empty(taught.Statements);
        }
    }
}
