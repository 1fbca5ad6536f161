/*
 * Drives the trace's layout adapter through one recording run, using host fakes and a real
 * messenger. The fakes capture the delegates the adapter hands to the world's ComponentAdded, the
 * simulation control's SimulationStateChanged and the simulation's ScheduleCallback. The test then
 * raises them itself, in order: component added, trace enabled, simulation running, and two
 * sampling ticks. StartRecording and ValuesRecorded messages sent on the messenger are collected,
 * then checked for the robot's name, its id, and the axis position and velocity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.KrlInterpreter.MotionExecution.Types;
using CommunityToolkit.Mvvm.Messaging;
using Landalia.Trace.Core.Message;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Debugging;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.Trace.Integration;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using TelveVo.Create3D;
using Xunit;
using F = System.Collections.Generic.Dictionary<string, System.Func<object[], object>>;

namespace AddOns3D.Tests
{
    /// <summary>
    /// 075's trace: its layout adapter (the add-on's link to the host's layout and simulation) finds a robot
    /// added to the cell and, once the trace is on and the simulation starts, records the robot's axes and TCP
    /// every sampling step for the trace core (152's messages, which 107's diagram shows).
    /// </summary>
    public class TraceRecordingTests
    {
        /// <summary>A subscription or callback taken by the host (void members answer nothing).</summary>
        private static object Keep(Delegate handler) => null;

        [Fact]
        public void StartedSimulationRecordsTheRobotsAxisPositionsAndVelocities()
        {
            // Mutable on purpose: the joint's get_Value closure reads it at call time, so changing
            // it between ticks moves axis A1.
            double a1 = 10.0;
            var joint = HostFake<IJoint>.Create(new F
            {
                ["get_Name"] = _ => "A1",
                ["get_Value"] = _ => a1,
                ["get_Dof"] = _ => HostFake<IDegreeOfFreedom>.Create(new F { ["get_JogDegreeOfFreedom"] = _ => DegreeOfFreedom.RotZ }),
            });
            // One controller with the single joint and no external joints or tools; base and TCP
            // are default matrices, so only A1 changes between samples.
            var controller = HostFake<IRobotController>.Create(new F
            {
                ["get_Name"] = _ => "R1",
                ["get_Joints"] = _ => new List<IJoint> { joint },
                ["get_ExternalJoints"] = _ => new List<IJoint>(),
                ["get_Tools"] = _ => new List<IRobotFrame>(),
                ["get_CurrentBaseInWorld"] = _ => new Matrix(),
                ["get_ToolCenterPoint"] = _ => new Matrix(),
            });
            // Debug data reached through the component's behaviours (executor, its debug scope,
            // its robot data): empty tool and base names, IpoMode #BASE and a default position.
            var debugData = HostFake<IRobotDebugData>.Create(new F
            {
                ["get_SimToolName"] = _ => string.Empty,
                ["get_SimBaseName"] = _ => string.Empty,
                ["get_IpoMode"] = _ => "#BASE",
                ["get_Position"] = _ => new E6Pos(),
            });
            var debugScope = HostFake<IRobotDebugScope>.Create(new F { ["get_RobotData"] = _ => debugData });
            var executor = HostFake<IKrlRobotExecutor>.Create(new F { ["get_RobotDebugScope"] = _ => debugScope });
            // Null until assigned below, because component and robot refer to each other and the
            // component's GetRobot closure reads this variable when called.
            IRobot robot = null;
            var component = HostFake<ISimComponent>.Create(new F
            {
                ["get_Name"] = _ => "Robot1",
                ["get_ComponentMetadata"] = _ => HostFake<IComponentMetadata>.Create(new F { ["get_Type"] = _ => "Robots" }),
                ["GetRobot"] = _ => robot,
                ["GetProperty"] = _ => null,
                ["get_Behaviors"] = _ => new List<IBehavior> { executor },
            });
            robot = HostFake<IRobot>.Create(new F
            {
                ["get_Name"] = _ => "Robot1",
                ["get_Component"] = _ => component,
                ["get_RobotController"] = _ => controller,
                ["get_Executor"] = _ => null,
            });

            // Both are set by the fakes when the adapter subscribes or schedules. Calling either
            // while it is still null throws NullReferenceException, so the adapter must be created
            // before they are raised.
            EventHandler<ComponentAddedEventArgs> componentAdded = null;
            Action<double> tick = null;
            // The layout item handed out by CreateLayoutItem; every member set or called on it
            // answers null and does nothing.
            var schema = HostFake<ILayoutSchemaPropertyList>.Create(new F
            {
                ["Clear"] = _ => null,
                ["set_Node"] = _ => null,
                ["CreateSchemaProperty"] = _ => null,
                ["set_LineDisplaySchemaIndex"] = _ => null,
                ["set_LineWidthSchemaIndex"] = _ => null,
                ["set_LineVisibleSchemaIndex"] = _ => null,
                ["set_LineColorSchemaIndex"] = _ => null,
                ["set_IsPersistent"] = _ => null,
                ["Update"] = _ => null,
            });
            var schemaComponent = HostFake<ISimComponent>.Create(new F { ["get_RootNode"] = _ => null });
            // The ComponentAdded subscription is kept in componentAdded. Components already lists
            // the robot component, and CreateComponent returns a component whose RootNode is null.
            var world = HostFake<IWorld>.Create(new F
            {
                ["add_ComponentAdded"] = args => Keep(componentAdded = (EventHandler<ComponentAddedEventArgs>)args[0]),
                ["get_Components"] = _ => new List<ISimComponent> { component },
                ["get_LayoutItems"] = _ => new List<ILayoutItem>(),
                ["CreateLayoutItem"] = _ => schema,
                ["CreateComponent"] = _ => schemaComponent,
            });
            // ScheduleCallback's third argument is kept as tick, which is called below with the
            // simulation time in seconds.
            var simulation = HostFake<ISimulation>.Create(new F
            {
                ["ScheduleCallback"] = args => Keep(tick = (Action<double>)args[2]),
                ["Update"] = _ => null,
            });
            var application = HostFake<IApplication>.Create(new F
            {
                ["get_World"] = _ => world,
                ["get_Simulation"] = _ => simulation,
            });
            EventHandler<SimulationStateChangedEventArgs> stateChanged = null;
            var simulationControl = HostFake<ISimulationControl>.Create(new F
            {
                ["add_SimulationStateChanged"] = args => Keep(stateChanged = (EventHandler<SimulationStateChangedEventArgs>)args[0]),
            });
            // An empty device controller list, with Count 0 and an enumerator that yields nothing,
            // so the cell offers no controllers.
            var noControllers = HostFake<IDomainObjectList<IDeviceController>>.Create(new F
            {
                ["get_Count"] = _ => 0,
                ["GetEnumerator"] = _ => Enumerable.Empty<IDeviceController>().GetEnumerator(),
            });
            var cell = HostFake<ICell>.Create(new F { ["get_DeviceControllers"] = _ => noControllers });
            // The services the framework hands out by type; ICommandProvider is registered with a
            // null instance.
            var services = new Dictionary<Type, object>
            {
                [typeof(IObjectStore)] = HostFake<IObjectStore>.Create(new F { ["get_Solution"] = _ => HostFake<ISolution>.Create(new F()) }),
                [typeof(IAtomsServices)] = HostFake<IAtomsServices>.Create(new F { ["get_TheCell"] = _ => cell }),
                [typeof(ICommandProvider)] = null,
            };
            // GetService indexes the dictionary, so a request for any unlisted type throws
            // KeyNotFoundException.
            var framework = HostFake<ISyritiaComponentFramework>.Create(new F { ["GetService"] = args => services[(Type)args[0]] });

            // A messenger holding strong references, so the handlers registered with this test
            // object stay registered for the whole run.
            var messenger = new StrongReferenceMessenger();
            var started = new List<StartRecording>();
            var recorded = new List<ValuesRecorded>();
            messenger.Register<StartRecording>(this, (r, m) => started.Add(m));
            messenger.Register<ValuesRecorded>(this, (r, m) => recorded.Add(m));

            // The adapter is not kept in a variable. The delegates captured by the fakes are what
            // the remaining steps use.
            new LayoutAdapter(messenger, application, HostFake<IRenderService>.Create(new F()), HostFake<ISelectionManager>.Create(new F()), framework, simulationControl);
            componentAdded(world, new ComponentAddedEventArgs(component));
            TraceEnabled.Send(messenger);
            // Raises the change from Ready to Running, after which exactly one StartRecording for
            // Robot1 is expected.
            stateChanged(simulationControl, new SimulationStateChangedEventArgs(SimulationState.Ready, SimulationState.Running));

            Assert.Equal("Robot1", Assert.Single(started).RobotName);
            // First sample, at 0.012 s with A1 at 10.0.
            tick(0.012);
            a1 = 10.6;
            // Second sample, 0.012 s later with A1 at 10.6, so the velocity is (10.6 - 10.0) /
            // (0.024 - 0.012) = 50.
            tick(0.024);

            // One ValuesRecorded per tick.
            Assert.Equal(2, recorded.Count);
            // Both messages carry the started robot's id, tying the samples to that recording.
            Assert.Equal(started[0].RobotId, recorded[1].RobotId);
            // The first channel is A1's position at the second sample.
            Assert.Equal(10.6, recorded[1].Values[0]);
            // The axis velocity (channel after the positions): 0.6 degrees in one 12 ms step.
            Assert.Equal(50.0, recorded[1].Values[1], 6);
        }
    }
}
