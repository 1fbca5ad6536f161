/*
 * Wires host fakes for one robot so that ProgramManagerProvider can manage its programs. The robot
 * is a component named Robot whose only behaviour is a KRL executor, and behind that executor is a
 * plain robot executor that keeps its programs and active program in this class. The provider is
 * built with these fakes, a message service that records texts, a file system provider that
 * returns the given KRL file system, and empty fakes that throw on any use. After Initialize the
 * constructor requires a program manager for the component.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using BelneVel.Krl2.Io;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Online;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.ProgrammingCore.Programs.Krl;
using LanviTix.ProgrammingCore.Transformation;
using TelveVo.Create3D;
using Members = System.Collections.Generic.Dictionary<string, System.Func<object[], object>>;

namespace AddOns3D.Tests
{
    /// <summary>
    /// The host's side of one robot in the layout, as far as 080's program management reads it: a component whose
    /// KRL executor behaviour stands in front of the host's robot executor, which creates and holds the host's
    /// programs (named objects with properties and an empty main routine). The programs themselves are managed by
    /// 080's ProgramManagerProvider over the given KRL file system, as in the host.
    /// </summary>
    internal sealed class HostRobot
    {
        /// <summary>
        /// Shared by all instances and incremented atomically, so program and routine pointers stay
        /// unique and start at 1.
        /// </summary>
        private static long lastPointer;

        private readonly List<IProgram> programs = new List<IProgram>();

        private readonly List<string> messages = new List<string>();

        private IProgram activeProgram;

        public HostRobot(IKrlFileSystem files)
        {
            // Declared null first because the node, configuration and executor delegates capture
            // it before the component fake exists. They read it at call time, after it is assigned
            // further down.
            ISimComponent component = null;
            ISimNode node = HostFake<ISimNode>.Create(new Members { ["get_Component"] = _ => component });
            IRobotExecutor robotExecutor = null;
            // Assigned after declaration so the CreateProgram delegate can pass this executor to
            // the programs it creates. get_Programs hands out a copy, so later creates or deletes
            // do not change a list a caller already holds.
            robotExecutor = HostFake<IRobotExecutor>.Create(new Members
            {
                ["get_Programs"] = _ => this.programs.ToList(),
                ["CreateProgram"] = a => this.CreateProgram((string)a[0], robotExecutor),
                ["DeleteProgram"] = a => { this.programs.Remove((IProgram)a[0]); return null; },
                ["get_ActiveProgram"] = _ => this.activeProgram,
                ["set_ActiveProgram"] = a => { this.activeProgram = (IProgram)a[0]; return null; },
                ["get_Node"] = _ => node,
            });
            // No program module name and no start submits: the configuration offers nothing beyond
            // the component.
            var configuration = HostFake<ISimulationConfiguration>.Create(new Members
            {
                ["get_Component"] = _ => component,
                ["get_ProgramModuleName"] = _ => null,
                ["get_StartSubmits"] = _ => new List<ISimulationSubmitConfiguration>(),
            });
            // Null until it is constructed below. The KRL executor's manager getters read it only
            // when they are called.
            ProgramManagerProvider provider = null;
            IKrlRobotExecutor krlExecutor = HostFake<IKrlRobotExecutor>.Create(new Members
            {
                ["get_ActiveProgramManager"] = _ => provider.GetProgramManager(component),
                ["get_ProgramManager"] = _ => provider.GetProgramManager(component),
                ["get_OriginalExecutor"] = _ => robotExecutor,
                ["get_Configuration"] = _ => configuration,
                ["get_IsEnabled"] = _ => true,
                ["get_Node"] = _ => node,
                ["get_RobotComponent"] = _ => component,
            });
            component = HostFake<ISimComponent>.Create(new Members
            {
                ["get_Name"] = _ => "Robot",
                ["get_Behaviors"] = _ => new List<IBehavior> { krlExecutor },
            });
            var world = HostFake<IWorld>.Create(new Members { ["get_Components"] = _ => new List<ISimComponent> { component } });
            this.Application = HostFake<IApplication>.Create(new Members
            {
                ["get_World"] = _ => world,
                ["get_IsClosingLayout"] = _ => false,
            });

            var messageService = HostFake<IMessageService>.Create(new Members
            {
                ["AppendMessage"] = a => { this.messages.Add((string)a[0]); return null; },
            });
            // Every request returns the same file system passed to the constructor, and closing
            // does nothing.
            var fileSystems = HostFake<IKrlFileSystemProvider>.Create(new Members
            {
                ["CreateKrlFileSystem"] = _ => files,
                ["CloseFileSystem"] = _ => null,
            });
            // Services that should stay untouched are empty fakes, so any call into them throws
            // NotSupportedException.
            provider = new ProgramManagerProvider(
                this.Application,
                messageService,
                HostFake<ITransformer>.Create(new Members()),
                new SimKrlModelManager(),
                HostFake<IOnlineConnectionManager>.Create(new Members()),
                new Lazy<ISimulationControl>(() => HostFake<ISimulationControl>.Create(new Members())),
                new Lazy<IRobotConverter>(() => HostFake<IRobotConverter>.Create(new Members())),
                HostFake<IKrlFormatter>.Create(new Members()),
                HostFake<IDefaultProgramProvider>.Create(new Members()),
                fileSystems);
            provider.Initialize();
            // A missing program manager after Initialize means setup failed, so the recorded
            // messages become the exception text.
            if (provider.GetProgramManager(component) == null)
            {
                throw new InvalidOperationException(string.Join(Environment.NewLine, this.messages));
            }

            this.Provider = provider;
        }

        public IApplication Application { get; }

        public ProgramManagerProvider Provider { get; }

        private static IntPtr NextPointer() => new IntPtr(Interlocked.Increment(ref lastPointer));

        /// <summary>
        /// Builds a property bag over the given dictionary. Ensure creates a property fake with its
        /// own captured value the first time a name is used and returns that same fake afterwards.
        /// CreateProperty takes the name from its third argument. GetPropertyValue returns its
        /// second argument when the property is missing or null, so GetPropertyValue("X", 5) gives
        /// 5 until SetPropertyValue("X", 7) is called.
        /// </summary>
        private static Members Properties(Dictionary<string, IProperty> properties)
        {
            IProperty Ensure(string name)
            {
                if (!properties.TryGetValue(name, out IProperty property))
                {
                    object value = null;
                    property = HostFake<IProperty>.Create(new Members
                    {
                        ["get_Name"] = _ => name,
                        ["get_Value"] = _ => value,
                        ["set_Value"] = a => { value = a[0]; return null; },
                    });
                    properties.Add(name, property);
                }

                return property;
            }

            return new Members
            {
                ["get_Properties"] = _ => properties.Values.ToList(),
                ["GetProperty"] = a => properties.TryGetValue((string)a[0], out IProperty p) ? p : null,
                ["EnsureProperty"] = a => Ensure((string)a[0]),
                ["CreateProperty"] = a => Ensure((string)a[2]),
                ["GetPropertyValue"] = a => properties.TryGetValue((string)a[0], out IProperty p) && p.Value != null ? p.Value : a[1],
                ["SetPropertyValue"] = a => { IProperty p = Ensure((string)a[0]); p.Value = a[1]; return p; },
                ["RemoveProperty"] = a => { properties.Remove((string)a[0]); return null; },
            };
        }

        /// <summary>
        /// Builds a program and its main routine, each with its own property bag and a fresh
        /// pointer, and the routine starts with the program's name. Name setters write to captured
        /// locals, so renames show through the getters. The routine's Program getter reads the
        /// program variable at call time, so it returns the program assigned below. The program
        /// joins this robot's list before it is returned.
        /// </summary>
        private IProgram CreateProgram(string name, IExecutor executor)
        {
            IProgram program = null;
            var routineName = name;
            IntPtr routinePointer = NextPointer();
            Members routineMembers = Properties(new Dictionary<string, IProperty>());
            routineMembers["get_Name"] = _ => routineName;
            routineMembers["set_Name"] = a => { routineName = (string)a[0]; return null; };
            routineMembers["get_Program"] = _ => program;
            routineMembers["get_Statements"] = _ => new ReadOnlyCollection<IStatement>(new List<IStatement>());
            routineMembers["get_Pointer"] = _ => routinePointer;
            routineMembers["get_IsValid"] = _ => true;
            IRoutine mainRoutine = HostFake<IRoutine>.Create(routineMembers);

            var programName = name;
            IntPtr pointer = NextPointer();
            Members members = Properties(new Dictionary<string, IProperty>());
            members["get_Name"] = _ => programName;
            members["set_Name"] = a => { programName = (string)a[0]; return null; };
            members["get_IsSystem"] = _ => false;
            members["get_IsValid"] = _ => true;
            members["get_Executor"] = _ => executor;
            members["get_MainRoutine"] = _ => mainRoutine;
            members["get_Routines"] = _ => new List<IRoutine>();
            members["get_Positions"] = _ => new List<IPositionFrame>();
            members["get_Pointer"] = _ => pointer;
            program = HostFake<IProgram>.Create(members);
            this.programs.Add(program);
            return program;
        }
    }
}
