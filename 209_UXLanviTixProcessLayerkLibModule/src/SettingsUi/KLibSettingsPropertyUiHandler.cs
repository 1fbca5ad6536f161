/*
 * Builds the property-grid entries for a settings panel. A lazily created list of named UxProperty
 * values holds the editable settings, and GetProperties wraps them, together with action buttons
 * for benchmarking, scene conversion, serialization, the listener and the planner, into
 * categorized descriptors. Each button's read-only state is computed while the properties are
 * enumerated, so the grid only picks up a change when it re-reads the collection.
 * PropertyCollectionChanged asks for that re-read and is raised on the UI thread, either by a
 * refresh message or by edits to the detector name or file path. The planner buttons share the
 * _planner field, so Add Via Position has to run before Start Planning does anything.
 */
using Caliburn.Micro;
using global::LanviTix.Programming.Commands;
using global::LanviTix.ProgrammingCore.Conversion;
using LANDALIA.klib.kdisplay;
using LANDALIA.klib.kkin;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading;
using UX.LanviTix.ProcessLayer.kLibModules.DistanceCalculator.Manager;
using UX.LanviTix.ProcessLayer.kLibModules.DistanceCalculator.VC;
using UX.LanviTix.ProcessLayer.kLibModules.Extensions;
using UX.LanviTix.ProcessLayer.kLibModules.Planner;
using UX.LanviTix.ProcessLayer.kLibModules.Planner.SettingsUi;
using UX.LanviTix.ProcessLayer.kLibModules.Scene;
using UX.LanviTix.ProcessLayer.kLibModules.Utilities;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using TelveVo.UX.Shared.MenuCommands.CollisionDetection;
using PropertySetup = global::LanviTix.Properties.PropertySetup;
using static global::LanviTix.Properties.AdaptablePropertyDescriptorExtensions;
using static global::LanviTix.Properties.PropertyDescriptorMetadata;

namespace UX.LanviTix.ProcessLayer.kLibModules.SettingsUi
{
    [ExcludeFromCodeCoverage]
    internal partial class KLibSettingsPropertyUiHandler :
        global::LanviTix.Properties.IPropertyBox,
        global::LanviTix.Properties.IPropertyProvider,
        global::LanviTix.Properties.INotifyPropertyCollectionChanged,
        IDisposable,
        IHandle<KLibSettingsRefreshMessage>
    {
        /// <summary>
        /// Unsubscribing first means this instance ends up registered with the aggregator once,
        /// even if it had been subscribed before.
        /// </summary>
        public KLibSettingsPropertyUiHandler(IKLibSettingsActionItem actionItem)
        {
            IoC.Get<IEventAggregator>().Unsubscribe(this);
            IoC.Get<IEventAggregator>().Subscribe(this);

            _actionItem = actionItem;
            // Reading KLibSettingsProperties here creates the settings list. Each entry is cast to
            // INotifyPropertyChanged, and the cast throws for an entry that does not implement it.
            // Removing the handler before adding it keeps one KeepMenueOpen handler per entry.
            foreach (var item in KLibSettingsProperties)
            {
                var p = (INotifyPropertyChanged)item;
                p.PropertyChanged -= KeepMenueOpen;
                p.PropertyChanged += KeepMenueOpen;
            }
        }

        /// <summary>
        /// Listeners react by calling GetProperties again, which also recomputes every read-only
        /// flag and the allowed detector names.
        /// </summary>
        public event EventHandler PropertyCollectionChanged;

        /// <summary>
        /// The event is raised through Execute.OnUIThread, so its handlers run on the UI thread
        /// whichever thread published the message.
        /// </summary>
        public void Handle(KLibSettingsRefreshMessage message)
        {
            Execute.OnUIThread(() => { PropertyCollectionChanged?.Invoke(this, EventArgs.Empty); });
        }

        /// <summary>
        /// This is an iterator, so each enumeration builds new descriptors and re-queries services
        /// and selection. Every First lookup throws if no setting has exactly that name, spaces
        /// included.
        /// </summary>
        public IEnumerable<global::LanviTix.Properties.IPropertyDescriptor> GetProperties()
        {
            // The allowed values come from IDetectorManager. A change re-raises
            // PropertyCollectionChanged because CanHandleBenchmark reads this name to decide
            // whether Start Benchmark is enabled.
            yield return
                     PropertySetup.For(KLibSettingsProperties.First(x => x.Name == "CollisionDetectorName"))
                        .WithDisplayName("VC Detector Name")
                        .SetAllowedValues(AllCollisionDetectorNames())
                        .OnPropertyValueChanged(UpdateSettingsUI)
                        .WithCategory("Common Settings");

            // The setting is locked whenever the world holds no components, the same condition
            // that locks the conversion button.
            yield return
                PropertySetup.For(KLibSettingsProperties.First(x => x.Name == "Convert Expressions"))
                    .WithCategory("Common Settings")
                    .SetIsReadOnly(!CanHandleMoveJoints());

            // The benchmark group is only emitted when the app setting ShowKLibBenchmark is true.
            // The setting falls back to false when absent.
            var app = IoC.Get<IAppConfigSettings>();
            if (app.GetValue("ShowKLibBenchmark", false))
            {
                // The robot name is a read-only snapshot of the selection taken when the
                // collection is enumerated.
                yield return PropertySetup.For("Robot Name", SelectedRobot()).WithCategory("CollChecker Benchmark")
                    .SetIsReadOnly(true);

                yield return PropertySetup.For(KLibSettingsProperties.First(x => x.Name == "AxisIndex"))
                        .WithDisplayName("Axis Index")
                        .WithCategory("CollChecker Benchmark");

                yield return PropertySetup.For(KLibSettingsProperties.First(x => x.Name == "AxisSteps"))
                        .WithDisplayName("Axis Steps")
                        .WithCategory("CollChecker Benchmark");

                yield return PropertySetup.For(KLibSettingsProperties.First(x => x.Name == "OnlyCollisionChecks"))
                        .WithDisplayName("Only Collision")
                        .WithCategory("CollChecker Benchmark");

                yield return PropertySetup.For(KLibSettingsProperties.First(x => x.Name == "Tolerance"))
                        .WithDisplayName("Tolerance")
                        .SetUnit("mm")
                        .WithCategory("CollChecker Benchmark");

                yield return PropertySetup.For(KLibSettingsProperties.First(x => x.Name == "MaxDistance"))
                        .WithDisplayName("VC Max Distance")
                        .SetUnit("mm")
                        .WithCategory("CollChecker Benchmark");

                yield return PropertySetup.For(KLibSettingsProperties.First(x => x.Name == "AskForContinue"))
                        .WithDisplayName("Show MessageBox")
                        .WithCategory("CollChecker Benchmark");

                // The button reads every setting at click time, and each cast must match the
                // UxProperty's generic type: MaxDistance is int, Tolerance is double.
                yield return PropertySetup.For("Start Benchmark", false)
                    .UseButton(() =>
                    {
                        // The robot is read from the selection again at click time, so it can
                        // differ from the displayed Robot Name if the selection changed without a
                        // refresh.
                        KLibBenchmark.BenchmarkKLibVsVcCollisionDetectors(
                        (string)KLibSettingsProperties.First(x => x.Name == "CollisionDetectorName").Value,
                        SelectedRobot(),
                        (int)KLibSettingsProperties.First(x => x.Name == "AxisIndex").Value,
                        (int)KLibSettingsProperties.First(x => x.Name == "AxisSteps").Value,
                        (bool)KLibSettingsProperties.First(x => x.Name == "OnlyCollisionChecks").Value,
                        (double)KLibSettingsProperties.First(x => x.Name == "Tolerance").Value,
                        (bool)KLibSettingsProperties.First(x => x.Name == "AskForContinue").Value,
                        (int)KLibSettingsProperties.First(x => x.Name == "MaxDistance").Value
                    );
                    })
                    .SetIsReadOnly(!CanHandleBenchmark())
                    .WithCategory("CollChecker Benchmark");
            }


            // The click blocks its thread for two seconds, then converts the world's components
            // into a new scene, honouring the Convert Expressions flag, and calls MoveJoints(5) on
            // it.
            yield return PropertySetup.For("Convert scene and move all joints", false)
                .UseButton(() =>
                {
                    Thread.Sleep(2000);
                    var scene = IoC.Get<Converter.IKLibConverter>().ConvertSimComponents(
                        IoC.Get<IApplication>().World.Components,
                        (bool)KLibSettingsProperties.First(x => x.Name == "Convert Expressions").Value);

                    scene.MoveJoints(5);
                })
                .WithCategory("Converter")
                .SetIsReadOnly(!CanHandleMoveJoints());

            // Changing the path re-raises PropertyCollectionChanged so that CanHandleSerialization
            // re-evaluates the Execute Serialization button against the new path.
            yield return PropertySetup.For(KLibSettingsProperties.FirstOrDefault(x => x.Name == "FullFilePath"))
                .WithDisplayName("File Path")
                .WithDescription("E.g. D:/Test/test.txt")
                .WithCategory("Serialization")
                .OnPropertyValueChanged(UpdateSettingsUI);

            yield return PropertySetup.For("Execute Serialization", false)
                    .UseButton(() =>
                    {
                        // A fresh scene is converted on every click instead of reusing the
                        // IKLibScene instance, and it is written to the path entered in File Path.
                        var scene = IoC.Get<Converter.IKLibConverter>().ConvertSimComponents(
                            IoC.Get<IApplication>().World.Components,
                            (bool)KLibSettingsProperties.First(x => x.Name == "Convert Expressions").Value);
                        string path = (string)KLibSettingsProperties.First(x => x.Name == "FullFilePath").Value;
                        PhysicsSceneRefSerializer.serializeToTextFile(scene, path);
                    })
                    .WithCategory("Serialization")
                    .SetIsReadOnly(!CanHandleSerialization());

            // Joints of all kinematic structures are flattened, rounded to three decimals and
            // joined with semicolons. For example, values 0.12345 and 1.5 give 0.123;1.5, with the
            // decimal separator following the current culture.
            yield return PropertySetup.Button("PrintJointConfig", "Print joint config", () =>
            {
                var scene = IoC.Get<Converter.IKLibConverter>().ConvertSimComponents(
                            IoC.Get<IApplication>().World.Components,
                            (bool)KLibSettingsProperties.First(x => x.Name == "Convert Expressions").Value);

                var jointLine = string.Join(";", scene.getKinematicsStructures().Select(x => x.getJoints()).SelectMany(x => x).Select(x => Math.Round(x.getValue(), 3)));
                IoC.Get<IMessageService>().AppendMessage(jointLine);
            });

            // This writes two lines: all names from the pairs' first sides, then all names from
            // their second sides. Positions in the two lines only line up pair by pair when each
            // side holds a single name.
            yield return PropertySetup.Button("PrintCollisionListA", "Print collision list", () =>
            {
                var testPairs = IoC.Get<IKLibDistanceCalculatorManager>().CalculatorForAll.getTestPairSet();
                var firstNames = testPairs.Select(x => x.getFirst().Select(y => y.getID().getName()));
                var firstLine = string.Join(";", firstNames.SelectMany(x => x));
                IoC.Get<IMessageService>().AppendMessage(firstLine);

                var secondNames = testPairs.Select(x => x.getSecond().Select(y => y.getID().getName()));
                var secondLine = string.Join(";", secondNames.SelectMany(x => x));
                IoC.Get<IMessageService>().AppendMessage(secondLine);
            });

            // Each click creates a new Display showing the root of the current IKLibScene scene
            // and stores it in _display, replacing the previous reference.
            yield return PropertySetup.For("Start Listener", false)
                .UseButton(() =>
                {
                    var scne = IoC.Get<IKLibScene>().Scene;
                    _display = Display.createRef();
                    _display.display(scne.getRoot());
                })
                .WithCategory("Listener")
                .SetIsReadOnly(!CanHandleListener());

            // On change, the value is read back from the setting and forwarded to the scene
            // listener's SetAutoUpdate.
            yield return PropertySetup.For(KLibSettingsProperties.First(x => x.Name == "Auto Update"))
                .WithCategory("Listener")
                .SetIsReadOnly(!CanHandleListener())
                .OnPropertyValueChanged(() => IoC.Get<IKLibScene>().Listener.SetAutoUpdate((bool)KLibSettingsProperties.First(x => x.Name == "Auto Update").Value));

            yield return PropertySetup.For("Update Listener", false)
                .UseButton(() => IoC.Get<IKLibScene>().Listener.UpdateScene())
                .WithCategory("Listener")
                .SetIsReadOnly(!CanHandleListener());

            yield return PropertySetup.For("Edit Planner", false)
                .UseButton(() => IoC.Get<IKLibPlannerSettingsViewModel>().Open(null))
                .WithCategory("Planner");

            // The planner is resolved from IoC on the first click after construction or after
            // Reset Planner, and later clicks reuse it.
            yield return PropertySetup.For("Add Via Position", false)
                .UseButton(() =>
                {
                    _planner ??= IoC.Get<IKLibPlanner>();
                    _planner.AddViaPositionSnapShot();
                })
                .WithCategory("Planner");

            yield return PropertySetup.For("Start Planning", false)
                .UseButton(() =>
                {
                    // The null-conditional call makes this a no-op until Add Via Position has
                    // resolved a planner. PlannedPositionIsShown receives the planned joints.
                    _planner?.StartPlanning(IoC.Get<IKLibPlannerSettings>(), PlannedPositionIsShown);
                })
                .WithCategory("Planner");

            yield return PropertySetup.For("Reset Planner", false)
                .UseButton(() =>
                {
                    // This only drops the reference. The next Add Via Position resolves a planner
                    // from IoC again.
                    _planner = null;
                })
                .WithCategory("Planner");
        }

        /// <summary>
        /// Dispose(true) only sets disposedValue. The aggregator subscription and the
        /// PropertyChanged handlers are not touched here.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private readonly IKLibSettingsActionItem _actionItem;
        private Display _display = null;
        private IList<TelveVo.Create3D.IProperty> _properties;
        private IKLibPlanner _planner = null;

        /// <summary>
        /// The list is built on first access and reused afterwards. The Name strings are the lookup
        /// keys used throughout, and the generic types fix the casts needed when reading Value.
        /// </summary>
        private IList<TelveVo.Create3D.IProperty> KLibSettingsProperties => _properties ??= new List<TelveVo.Create3D.IProperty>
        {
            new TelveVo.UX.Shared.UxProperty<string> { Name = "CollisionDetectorName", Value = "", NotifyOnChanges = true },
            new TelveVo.UX.Shared.UxProperty<int> { Name = "AxisIndex", Value = 0, NotifyOnChanges = true },
            new TelveVo.UX.Shared.UxProperty<int> { Name = "AxisSteps", Value = 10, NotifyOnChanges = true },
            new TelveVo.UX.Shared.UxProperty<bool> { Name = "OnlyCollisionChecks", Value = false, NotifyOnChanges = true },
            new TelveVo.UX.Shared.UxProperty<double> { Name = "Tolerance", Value = 0.00, NotifyOnChanges = true },
            new TelveVo.UX.Shared.UxProperty<int> { Name = "MaxDistance", Value = 1000, NotifyOnChanges = true },
            new TelveVo.UX.Shared.UxProperty<bool> { Name = "AskForContinue", Value = true, NotifyOnChanges = true },
            new TelveVo.UX.Shared.UxProperty<string> { Name = "FullFilePath", Value = "", NotifyOnChanges = true },
            new TelveVo.UX.Shared.UxProperty<bool> { Name = "Convert Expressions", Value = true, NotifyOnChanges = true },
            new TelveVo.UX.Shared.UxProperty<bool> { Name = "Auto Update", Value = false, NotifyOnChanges = true },
        };

        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        /// <summary>
        /// One allowed value is produced per detector, with the detector name used both as the
        /// value and as its display text.
        /// </summary>
        private IEnumerable<global::LanviTix.Properties.AllowedValue> AllCollisionDetectorNames()
        {
            var values = new List<global::LanviTix.Properties.AllowedValue>();

            IoC.Get<IDetectorManager>().AllDetectors.ForEach(x => values.Add(new global::LanviTix.Properties.AllowedValue(x.Name, x.Name)));

            return values;
        }

        /// <summary>
        /// Returns true only when a detector from IKLibDetectorManager has the chosen name and the
        /// selection resolves to a robot.
        /// </summary>
        private bool CanHandleBenchmark()
        {
            string detectorName = (string)KLibSettingsProperties.First(x => x.Name == "CollisionDetectorName").Value;
            var activeDetect = IoC.Get<IKLibDetectorManager>().AllDetectors.FirstOrDefault(x => x.Name == detectorName) != null;
            var canSetRobot = !SelectedRobot().IsNullOrEmpty();

            return activeDetect && canSetRobot;
        }

        /// <summary>
        /// The listener buttons are enabled only while the world has at least one component.
        /// </summary>
        private bool CanHandleListener() => !IoC.Get<IApplication>().World.Components.IsNullOrEmpty();

        private bool CanHandleMoveJoints() => !IoC.Get<IApplication>().World.Components.IsNullOrEmpty();

        /// <summary>
        /// Returns false for a null or empty path. Otherwise the folder part of the path must
        /// exist, for example D:/Test for the described D:/Test/test.txt. The file itself need not
        /// exist.
        /// </summary>
        private bool CanHandleSerialization()
        {
            string path = (string)KLibSettingsProperties.First(x => x.Name == "FullFilePath").Value;
            if (path.IsNullOrEmpty())
                return false;

            var dirPath = Path.GetDirectoryName(path);

            return Directory.Exists(dirPath);
        }

        /// <summary>
        /// Any edit to any setting sets the action item's IsOpen, so the menu stays open while
        /// values are changed.
        /// </summary>
        private void KeepMenueOpen(object sender, PropertyChangedEventArgs e)
        {
            _actionItem.IsOpen = true;
        }

        /// <summary>
        /// Duplicate component IDs are collapsed. Each component is found by its root node ID, and
        /// First throws if none matches. The component is then selected, because the statement
        /// command executed next follows that selection. The first registered PTP command is used
        /// for KRL-activated robots and the joint-motion command for all others.
        /// </summary>
        private void PlannedPositionIsShown(IList<IKLibPlannerJoint> plannedPosition)
        {
            foreach (var componentId in plannedPosition.Select(x => x.JointComponentID).ToHashSet())
            {
                var comp = IoC.Get<IApplication>().World.Components.First(x => x.RootNode.ToGNodeID() == componentId);
                IoC.Get<ISelectionManager>().SetSelection(comp);

                if (comp.GetRobot().IsKrlActivated())
                {
                    IoC.GetAll<IActionItem>().First(x => x is CreatePtpStatementActionItemCommand).Execute();
                }
                else
                {
                    IoC.GetAll<IActionItem>().First(x => x is CreateJointMotionStatement).Execute();
                }
            }
        }

        /// <summary>
        /// Returns the name of the robot of the selected component, or an empty string when nothing
        /// is selected or the component yields no robot.
        /// </summary>
        private string SelectedRobot()
        {
            var selectedRobot = IoC.Get<ISelectionManager>().GetSelected<ISimComponent>()?.GetRobot();
            return selectedRobot == null ? "" : selectedRobot.Name;
        }

        /// <summary>
        /// The same UI-thread raise as in Handle, used as the value-changed callback for the
        /// detector name and the file path.
        /// </summary>
        private void UpdateSettingsUI()
        {
            Execute.OnUIThread(() => { PropertyCollectionChanged?.Invoke(this, EventArgs.Empty); });
        }
    }
}
