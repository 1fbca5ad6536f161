/*
 * Adds catalog-editor maintenance commands for kinematic machines, fieldbus descriptions and
 * custom controller components. Each command pairs an action with a state check; the checks read
 * the open solution's state or the current selection through the lazily cached framework and
 * object-store services. Catalog changes are wrapped in OsTrans transactions that call EndUpdate
 * once the work inside them is finished. Creating a custom component opens an editor window and
 * subscribes to its view model; the created handler adds a new component to the selected folder
 * and closes the frame, and closing the frame removes the subscription.
 */
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.UIFramework;
using BelneVel.AFApplicationCore;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.MadaConfiguration.Atomizers;
using BelneVel.MadaConfiguration.FileGenerators;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Parameters;
using BelneVel.MadaConfiguration.Parsing;
using BelneVel.RuntimeTools.ControllerComponent;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.RuntimeTools
{
    /// <summary>
    /// Component that publishes the runtime-tool commands and lazily resolves the services they
    /// share.
    /// </summary>
    public class CatalogEditorRuntimeToolsComponent : SyritiaComponent
    {
        #region private fields

        /// <summary>
        /// Cached service references, filled on first use by the matching properties below.
        /// </summary>
        private IUIFramework2 framework;
        private IMessageLog2 messageLog;
        private IObjectStore objectStore;
        #endregion

        #region public methods

        /// <summary>
        /// Most entries pair a handler with a state check; RemoveOriginalNameProperties is
        /// registered without one. Handlers have either the (context, parameters) signature or no
        /// parameters.
        /// </summary>
        public override System.Collections.IEnumerable Commands
        {
            get
            {
                return new Command[]
                {
                    new RuntimeToolsCommand("RuntimeTools.CreateCustomComponent", CreateCustomComponent, CanCreateCustomComponent),
                    new RuntimeToolsCommand("RuntimeTools.CreateNewParentDevice", CreateNewParentDevice, CanCreateNewParentDevice),
                    new RuntimeToolsCommand("RuntimeTools.AdjustOffset", AdjustOffset, CanAdjustOffset),
                    new RuntimeToolsCommand("RuntimeTools.SetMissingBrakeBeforeParameters", SetMissingBrakeBeforeParameters, CanSetMissingBrakeBeforeParameters),
                    new RuntimeToolsCommand("RuntimeTools.ConvertSelectedObjectsToLinearUnit", ConvertSelectedObjectsToLinearUnit, CanConvertSelectedObjectsToLinearUnit),
                    new RuntimeToolsCommand("RuntimeTools.ConvertAllObjectsToLinearUnit", ConvertAllObjectsToLinearUnit, CanConvertAllObjectsToLinearUnit),
                    new RuntimeToolsCommand("RuntimeTools.RemoveOriginalNameProperties", RemoveOriginalNameProperties)
                };
            }
        }

        public IUIFramework2 Framework
        {
            // Because of ??, a null lookup result is not cached, so the service is looked up again
            // on the next access.
            get { return framework ?? (framework = GetService(typeof(IUIFramework2)) as IUIFramework2); }
        }

        public IMessageLog2 MessageLog
        {
            // Resolves the message log named "General" through GetServiceSafe; once it is
            // non-null, the same log is reused for every message.
            get { return messageLog ?? (messageLog = this.ComponentFramework.GetServiceSafe<IMessageLogs2>().GetMessageLog("General")); }
        }

        public IObjectStore ObjectStore
        {
            get { return objectStore ?? (objectStore = GetService(typeof(IObjectStore)) as IObjectStore); }
        }

        #endregion

        #region private methods

        public IControllerComponent GetSelectedComponent()
        {
            // The selection is wrapped in ISelectedObject; the result is null when the selection
            // is not wrapped or is not a controller component.
            return (Framework.SelectedObject as ISelectedObject)?.SelectedObject as IControllerComponent;
        }

        public IFolder GetSelectedFolder()
        {
            return (Framework.SelectedObject as ISelectedObject)?.SelectedObject as IFolder;
        }

        /// <summary>
        /// Works on a single machine and relies on the caller to open the transaction. The
        /// access-rights list is applied only to RampStopCustomerApproved; MaxSpeed is set without
        /// it.
        /// </summary>
        private static void SetMissingBrakeBeforeParameters(ParametersFactory parametersFactory, IKinematicMachine kinematic, CatalogEditorEnvironmentContext environment)
        {
            var newParameters = new List<AccessRightEntry>()
            {
                new AccessRightEntry(KnownTools.SmartHMI, AccessRights.Unlocked, AccessRights.FullControl),
                new AccessRightEntry(KnownTools.WorkVisual, AccessRights.Unlocked, AccessRights.FullControl),
                new AccessRightEntry(KnownTools.CatalogEditor, AccessRights.Unlocked, AccessRights.ReadAndWrite)
            };

            // Set brake before parameter if missing.
            var machineFile = parametersFactory.GetParameters<IKinematicMachineParametersKrc>(kinematic, environment);
            // Only a missing value is written, so a flag that is already set, true or false, is
            // left as it is.
            if (!machineFile.RampStopCustomerApproved.Exists)
            {
                machineFile.RampStopCustomerApproved.SetValueAndAccessRights(environment, false, newParameters);
            }
            // Visits every motor expression of every drive on every node, and fills in only the
            // expressions that have no MaxSpeed.
            foreach (var node in kinematic.KinematicNodes)
            {
                foreach (var drive in node.GetDrives())
                {
                    var motorParameters = parametersFactory.GetParameters<IMotorParameters>(drive.Motor, environment);
                    foreach (var expression in motorParameters.Expressions)
                    {
                        if (!expression.MaxSpeed.Exists)
                        {
                            // The maximum speed is derived from the speed-torque data of the motor
                            // XML stored in the expression's OriginalData.
                            var content = MotorFile.ParseContentFromXmlString(expression.OriginalData.Value);
                            expression.MaxSpeed.SetValue(environment, MotorAtomizer.GetMaxMotorSpeed(content.SpeedTorqueData.SpeedTorque));
                        }
                    }
                }
            }
        }

        private void AdjustOffset(object context, object[] parameters)
        {
            // The dialog receives the kinematic machines of the working catalog and takes over
            // from here; nothing is changed in this method.
            var selectKinematicsViewModel = new AdjustOffsetCommand.SelectKinematicsViewModel(ObjectStore.Solution.WorkingCatalog.GetChildrenOfType<IKinematicMachine>(true));
            TheApplication.ShowWpfDialog(new AdjustOffsetCommand.SelectKinematicsView { DataContext = selectKinematicsViewModel });
        }

        private CommandStates CanAdjustOffset(object context, object[] parameters)
        {
            // Enabled only while a solution is open and its type is OnlineContollerTarget.
            if (ObjectStore.Solution.IsOpen && ObjectStore.Solution.SolutionType == SolutionType.OnlineContollerTarget)
            {
                return CommandStates.Enabled;
            }
            return CommandStates.Disabled;
        }

        private CommandStates CanConvertAllObjectsToLinearUnit()
        {
            // Same condition as CanAdjustOffset, but a read-only solution also disables the
            // command, because this one writes to the catalog.
            if (ObjectStore.Solution.IsOpen && ObjectStore.Solution.SolutionType == SolutionType.OnlineContollerTarget && !ObjectStore.Solution.ReadOnly)
            {
                return CommandStates.Enabled;
            }
            return CommandStates.Disabled;
        }

        private CommandStates CanConvertSelectedObjectsToLinearUnit()
        {
            // All() returns true for an empty sequence, so the command is enabled with nothing
            // selected, and disabled once any selected object is not a kinematic machine.
            if (!RuntimeToolsComponent.GetSelectedDomainObjects(Framework).All(o => o is IKinematicMachine))
            {
                return CommandStates.Disabled;
            }
            return CommandStates.Enabled;
        }

        private CommandStates CanCreateCustomComponent()
        {
            // Enabled when either a folder or a controller component is selected. With a folder
            // selected, the editor starts with a null component.
            if (GetSelectedFolder() != null)
            {
                return CommandStates.Enabled;
            }

            if (GetSelectedComponent() != null)
            {
                return CommandStates.Enabled;
            }

            return CommandStates.Disabled;
        }

        private CommandStates CanCreateNewParentDevice()
        {
            // Uses the same selection lookup as CreateNewParentDevice, so the command is enabled
            // exactly when that method can proceed.
            return GetSelectedFieldBusDescription() != null ? CommandStates.Enabled : CommandStates.Disabled;
        }

        private CommandStates CanSetMissingBrakeBeforeParameters()
        {
            if (ObjectStore.Solution.IsOpen && ObjectStore.Solution.SolutionType == SolutionType.OnlineContollerTarget)
            {
                return CommandStates.Enabled;
            }

            return CommandStates.Disabled;
        }

        private void ConvertAllObjectsToLinearUnit()
        {
            // ToList collects the machines before the transaction starts changing them.
            var machines = ObjectStore.Solution.WorkingCatalog.GetChildrenOfType<IKinematicMachine>(true).ToList();
            ConvertObjectsToLinearUnit(machines);
        }

        private void ConvertObjectsToLinearUnit(IEnumerable<IKinematicMachine> machines)
        {
            // A single transaction covers all machines, and EndUpdate is called once after the
            // loop.
            using (var transaction = new AtomsServices.OsTrans(ObjectStore, "DefineAsLinearUnit"))
            {
                foreach (var machine in machines)
                {
                    // The type is assigned before the checks, so a machine that is later skipped
                    // with a warning still has LinearUnit set.
                    machine.KinematikType = KinematicTypeEnum.LinearUnit;
                    var machineName = machine.DisplayName;
                    // Machines with more than one kinematic node get a warning and are left
                    // otherwise unchanged.
                    if (machine.KinematicNodes.Count > 1)
                    {
                        MessageLog.Message(string.Format(RuntimeTools.Resources.RuntimeToolsResources.ConvertToLinearUnitInvalidMachine, machineName), MessageSeverity.Warning);
                        continue;
                    }

                    var node = machine.KinematicNodes.First();
                    // The first geometric state is used; if there is none, a new one is added and
                    // then checked like any other.
                    var geometricState = node.GeometricStates.Any() ? node.GeometricStates.First() : node.GeometricStates.AddNew();
                    if (!geometricState.FrameReferences.Any())
                    {
                        MessageLog.Message(string.Format(RuntimeTools.Resources.RuntimeToolsResources.ConvertToLinearUnitInvalidFrame, machineName), MessageSeverity.Warning);
                        continue;
                    }

                    // The first frame reference of that state gets compatibility mode "RobRoot",
                    // and success is logged for the machine.
                    RuntimeToolsComponent.SetCompatibilityMode(geometricState.FrameReferences.First(), "RobRoot");
                    MessageLog.Message(string.Format(RuntimeTools.Resources.RuntimeToolsResources.ConvertToLinearUnitSuccess, machineName), MessageSeverity.Success);
                }
                transaction.EndUpdate();
            }
        }

        private void ConvertSelectedObjectsToLinearUnit()
        {
            // OfType drops any selected objects that are not kinematic machines.
            var machines = RuntimeToolsComponent.GetSelectedDomainObjects(Framework).OfType<IKinematicMachine>();
            ConvertObjectsToLinearUnit(machines);
        }

        private void CreateCustomComponent()
        {
            var component = GetSelectedComponent();
            var viewModel = new ControllerComponentEditorViewModel(ObjectStore, component);
            var editor = new ControllerComponentEditor(viewModel);
            var frame = Framework.OpenEditorWindow("CustomControllerComponent", editor);
            // The frame is stored on the view model so the created event can hand it back for
            // closing.
            viewModel.Tag = frame;
            frame.Caption = "Edit your component";
            // EndInit is called after the caption is set; the handlers are attached once the
            // window is open.
            frame.EndInit();
            viewModel.ComponentCreated += OnComponentCreated;
            frame.Closed += OnFrameClosed;
        }

        /// <summary>
        /// Repeats the selection check because the command can run without its state check being
        /// consulted.
        /// </summary>
        private void CreateNewParentDevice()
        {
            var deviceDescription = GetSelectedFieldBusDescription();
            if (deviceDescription == null)
            {
                return;
            }

            // The new description copies the bus category value and name, then becomes the parent
            // of the selected description.
            var parentDevice = ObjectStore.DomainObjectManager.CreateDomainObject(typeof(IFieldBusDescription)) as IFieldBusDescription;
            if (parentDevice != null)
            {
                parentDevice.BusCategoryValue = deviceDescription.BusCategoryValue;
                parentDevice.BusCategoryName = deviceDescription.BusCategoryName;
                deviceDescription.ParentDevice = parentDevice;
            }
        }

        private IFieldBusDescription GetSelectedFieldBusDescription()
        {
            return (Framework.SelectedObject as ISelectedObject)?.SelectedObject as IFieldBusDescription;
        }

        /// <summary>
        /// Handles a confirmed component: a new one is added to the folder selected at the moment
        /// the event fires, then the frame is closed.
        /// </summary>
        private void OnComponentCreated(object sender, ConfirmEventArgs e)
        {
            var viewModel = (ControllerComponentEditorViewModel)sender;
            viewModel.ComponentCreated += OnComponentCreated;
            if (viewModel.IsNewComponent)
            {
                var folder = GetSelectedFolder();
                var newObject = (IObject)e.CreatedComponent;
                // The folder insertion runs in its own transaction named AddingNewComponent.
                using (var transaction = new AtomsServices.OsTrans(ObjectStore, "AddingNewComponent"))
                {
                    folder.Add(newObject);
                    transaction.EndUpdate();
                }
            }

            var frame = e.Tag as IEditorFrame2;
            // CloseWithoutCheck skips the frame's usual close checks; if e.Tag is not an
            // IEditorFrame2, nothing is closed.
            frame?.CloseWithoutCheck();
        }

        private void OnFrameClosed(object sender, EventArgs eventArgs)
        {
            // Reaches the view model through the editor's DataContext so the ComponentCreated
            // subscription made when the window opened can be removed.
            var editor = ((IEditorFrame2)sender).Control as ControllerComponentEditor;
            if (editor != null)
            {
                ((ControllerComponentEditorViewModel)editor.DataContext).ComponentCreated -= OnComponentCreated;
            }
        }

        private void RemoveOriginalNameProperties(object context, object[] parameters)
        {
            var rootCatalog = Framework.GetSingleSelectedObject() as ICatalog;

            var objectsInTree = rootCatalog.GetChildren<IDomainObject>();
        }

        /// <summary>
        /// Sets missing brake before parameters.
        /// </summary>
        /// <remarks>The parameters are defined in this method (this is important if more than MaxSpeed will be set).</remarks>
        private void SetMissingBrakeBeforeParameters()
        {
            // The environment and parameters factory are built once and shared by all machines.
            var environment = new CatalogEditorEnvironmentContext();
            var propertiesAccessorFactory = PropertiesAccessorFactory.GetInstance(ObjectStore);
            var parametersFactory = new ParametersFactory(propertiesAccessorFactory, AccessRightsManager.GetInstance(ObjectStore, ComponentFramework) as IAccessRightsManager);
            foreach (var machine in ObjectStore.Solution.WorkingCatalog.GetChildrenOfType<IKinematicMachine>(true))
            {
                // Each machine gets its own transaction, so the machines are committed one at a
                // time.
                using (var transaction = new AtomsServices.OsTrans(ObjectStore, "SetMissingBrakeBeforeParameters"))
                {
                    SetMissingBrakeBeforeParameters(parametersFactory, machine, environment);
                    transaction.EndUpdate();
                }
            }
        }

        #endregion
    }
}
