/*
 * Adds a global command that opens a brake-test settings editor for the device controller behind
 * the current selection, or activates the editor already showing that controller. The editor's
 * view model holds one kinematic node adapter per axis of the controller's kinematic machines,
 * each with a machine index. Open view models are kept in a dictionary keyed by controller, which
 * the event handlers use to find the view model to update. Services are registered in a private
 * container only after framework startup, and the solution, object-store and property
 * subscriptions are made at that point too. Device-list, property and geometry changes then shift
 * adapter indices, update adapter flags, recompute the checksum and refresh the collection view.
 * Closing an editor undoes its subscriptions and removes its dictionary entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using JetBrains.Annotations;
using Syritia.Components;
using Syritia.Documents;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.UIFramework;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.DocumentProviders;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces.CellServices;
using BelneVel.AtomsServices.Interfaces.DeviceControllerServices;
using BelneVel.AtomsServices.PropertiesRootNotification;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.AFApplicationCore;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Windows;
using BelneVel.MadaConfiguration.BrakeTest;
using BelneVel.MadaConfiguration.ViewModel;
using BelneVel.MadaConfiguration.BrakeTestChecksum;
using BelneVel.MadaConfiguration.FileGenerators;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Parameters;
using BelneVel.MadaConfiguration.Tracing;
using BelneVel.MadaConfiguration.WorkVisual.Contracts.BrakeTestSettings.ViewModel;
using BelneVel.MadaConfiguration.WorkVisual.View.BrakeTestSettings;
using BelneVel.MadaConfiguration.WorkVisual.ViewModel.BrakeTestSettings;
using Container = BelneVel.CoreUtil.DependencyInjection.Container;
using IContainer = BelneVel.CoreUtil.DependencyInjection.IContainer;

namespace BelneVel.MadaConfiguration.WorkVisual
{
	public class BrakeTestSettingsComponent : SyritiaComponent, IServiceProvider, IEditorFactory2
	{
		/// <summary>
		/// Holds one entry per controller with an open editor. OpenEditor adds the entry after the
		/// editor opens, and OnEditorClosing removes it. Most handlers check ContainsKey first.
		/// OnActiveDevicesChanged and OnKinematicNodeAdapterIsDirtyChanged use the indexer
		/// directly, so they rely on the entry being present; their subscriptions are made and
		/// removed together with the entry.
		/// </summary>
		private readonly Dictionary<IDeviceController, BrakeTestSettingsEditorViewModel> brakeTestViewModels = new Dictionary<IDeviceController, BrakeTestSettingsEditorViewModel>();

		/// <summary>
		/// Set lazily by the AtomsServices property from TypeLoader, so it needs the registration
		/// made in RegisterComponents at startup.
		/// </summary>
		private IAtomsServices atomsServices;

		/// <summary>
		/// This and the other three tokens come from PropertiesRootChanged.Register at startup and
		/// are kept so that termination can unregister exactly those four handlers.
		/// </summary>
		private RegistrationToken brakeTestActivatedRegistrationToken;

		/// <summary>
		/// Set in OnSolutionOpened and cleared in OnSolutionClosed, so it is non-null only while
		/// GeometricChanged is hooked for an open solution.
		/// </summary>
		private BelneVel.AtomsServices.Interfaces.CellServices.ICellServices cellServices;

		private RegistrationToken couplingGroupIdRegistrationToken;

		private RegistrationToken interpolatorRegistrationToken;

		private RegistrationToken motionDriverSimulationRegistrationToken;

		private IObjectStore objectStore;

		private IUIFramework2 uiFramework;

		private IList<IDeviceController> cachedDeviceControllers;

		public IAtomsServices AtomsServices
		{
			get
			{
				// Resolves on first use and caches the result. If the container returns null, the
				// next access resolves again.
				return this.atomsServices ?? (this.atomsServices = this.TypeLoader.Resolve<IAtomsServices>());
			}
		}

		public override IEnumerable Commands
		{
			get
			{
				// A new array is built on each read. The command id binds OpenEditor as the action
				// and OpenEditorCommandState as the enablement check.
				return new Command[] { new GlobalSyritiaCommand("BelneVel.MadaConfiguration.WorkVisual.BrakeTestSettingsComponent.OpenBrakeTestSettingsEditor", this.OpenEditor, this.OpenEditorCommandState) };
			}
		}

		public IObjectStore ObjectStore
		{
			get
			{
				return this.objectStore ?? (this.objectStore = this.TypeLoader.Resolve<IObjectStore>());
			}
		}

		/// <summary>
		/// Created in Initialize. Before that it is null, and GetService then goes straight to the
		/// base implementation.
		/// </summary>
		public IContainer TypeLoader { get; private set; }

		public IUIFramework2 UiFramework
		{
			get
			{
				return this.uiFramework ?? (this.uiFramework = this.TypeLoader.Resolve<IUIFramework2>());
			}
		}

		/// <summary>
		/// Only accepts a GenericDocument whose ViewModel is a BrakeTestSettingsEditorViewModel, as
		/// OpenEditor builds. Any other document raises NotSupportedException.
		/// </summary>
		public IEditorFrame2 CreateEditor(string documentType, IDocument2 document)
		{
			GenericDocument generic = document as GenericDocument;
			if (generic == null)
			{
				throw new NotSupportedException("only generic documents are supported.");
			}

			BrakeTestSettingsEditorViewModel viewModel = generic.ViewModel as BrakeTestSettingsEditorViewModel;

			if (viewModel == null)
			{
				throw new NotSupportedException("ViewModel of document is not a BrakeTestSettingsEditorViewModel");
			}

			var editor = new BrakeTestSettingsEditor(viewModel)
			{
				Name = "brakeTestSettingsEditor"
			};
			// Marks the solution dirty when the editor reports a modification; see
			// OnIsModifiedChanged.
			editor.IsModifiedChanged += this.OnIsModifiedChanged;
			var editorWindow = this.UiFramework.OpenEditorWindow("braketestsettingseditor", editor);
			// The document is set on the frame because TryActivateEditor, UpdateEditorCaption,
			// OnIdentifierObjectChanged and OnSolutionSaving all find editors through
			// Editor.Document.
			editorWindow.Document = document;

			return editorWindow;
		}

		public IEditorFrame2 CreateEditor(string documentType)
		{
			throw new NotSupportedException("only editor creation with a generic document is supported");
		}

		/// <summary>
		/// Left empty because the editor is bound to the document's view model, and
		/// OnSolutionSaving saves that view model.
		/// </summary>
		public void UpdateDocument(IEditorFrame2 editorFrame)
		{
		}

		public void EndInit(IEditorFrame2 editorFrame)
		{
			// GetCaption is called without an argument here, so the caption names the controller
			// behind the current single selection.
			editorFrame.Caption = this.GetCaption();
			editorFrame.IconName = "BrakeTestEditor";
		}

		/// <summary>
		/// Looks in the private container first and falls back to the base provider when the
		/// container does not exist yet or returns null.
		/// </summary>
		public object GetService(Type serviceType)
		{
			if (this.TypeLoader != null)
			{
				object serviceStoredInComponent = this.TypeLoader.Resolve(serviceType);

				if (serviceStoredInComponent != null)
				{
					return serviceStoredInComponent;
				}
			}

			return base.GetService(serviceType);
		}

		public override void Initialize()
		{
			base.Initialize();
			// Only the container is built here. Registrations and event subscriptions wait for
			// StartupCompleted, when the framework's services can be fetched.
			this.TypeLoader = new Container(this.ComponentFramework);
			this.ComponentFramework.StartupCompleted += this.OnComponentFrameworkStartupCompleted;
			this.ComponentFramework.Terminated += this.OnComponentFrameworkTerminated;
		}

		/// <summary>
		/// Handles a robot placed on a frame that belongs to a node of a non-robot kinematic
		/// machine with a controller, for example a robot mounted on a linear unit. When the
		/// current transaction is named "Edit.Add", it sets BrakeTestActivated to true on every
		/// node of the carrying machine. If an editor is open for that controller, it also marks
		/// the carrying machine's adapters as enabled and recomputes the checksum. Geometric states
		/// that do not match this shape return without any change.
		/// </summary>
		internal static void SetBrakeTestOnRobRootKinematic([NotNull] IGeometricState geometricState, [CanBeNull] Dictionary<IDeviceController, BrakeTestSettingsEditorViewModel> brakeTestViewModels)
		{
			if (geometricState.Parent == null || !(geometricState.Parent is IKinematicMachine))
			{
				return;
			}

			if ((geometricState.Parent as IKinematicMachine).KinematikType != KinematicTypeEnum.Robot)
			{
				return;
			}

			if (geometricState.ParentFrame == null ||
			    !(geometricState.ParentFrame.PhysicalObject is IKinematicNode))
			{
				return;
			}

			IKinematicNode kinematicNode = (IKinematicNode)geometricState.ParentFrame.PhysicalObject;
			IKinematicMachine kinematicMachine = kinematicNode.KinematicMachine;

			// The carrying machine must not itself be a robot. Its Controller must be set because
			// it is the key into the view-model dictionary.
			if (kinematicMachine == null || kinematicMachine.KinematikType == KinematicTypeEnum.Robot ||
			    kinematicMachine.Controller == null)
			{
				return;
			}

			// Any exception while reading the object store or its current transaction ends the
			// method, so the view model is not touched either.
			try
			{
				IObjectStore objectStore = kinematicMachine.GetService<IObjectStore>();

				// Outside an "Edit.Add" transaction the properties are left as they are, but the
				// open view model's adapters are still updated below.
				if (objectStore != null && objectStore.CurrentTransactionDomain.CurrentTransaction.Name.Equals("Edit.Add"))
				{
					foreach (IKinematicNode node in kinematicMachine.KinematicNodes)
					{
						node.PropertiesRoot.SetValue("Mada/Krc/BrakeTestActivated", true);
					}
				}
			}
			catch (Exception)
			{
				return;
			}

			if (brakeTestViewModels == null || !brakeTestViewModels.ContainsKey(kinematicMachine.Controller))
			{
				return;
			}

			BrakeTestSettingsEditorViewModel brakeTestViewModel = brakeTestViewModels[kinematicMachine.Controller];

			// UpdateChecksum runs once for each matching adapter. When no adapter of the carrying
			// machine is present, the checksum is not recomputed.
			foreach (
				KinematicNodeAdapter affectedKinematicNodeAdapter in
					brakeTestViewModels[kinematicMachine.Controller].KinematicNodes.Where(
						kna => kna.KinematicNode.KinematicMachine == kinematicMachine))
			{
				affectedKinematicNodeAdapter.UpdateIsBrakeTestEnabled(true);
				brakeTestViewModel.UpdateChecksum();
			}
		}

		/// <summary>
		/// External-axis adapters are those whose Identifier starts with "E". Returns true only if
		/// nodeToRemove is one of them, there is more than one, and an external axis with a higher
		/// machine index has brake test enabled. Example: E1 at index 2 and E2 at index 3 with
		/// brake test enabled; removing E1 returns true.
		/// </summary>
		private static bool HasExternalAxisBrakeTestEnabledFollowers(BrakeTestSettingsEditorViewModel brakeTestViewModel, KinematicNodeAdapter nodeToRemove)
		{
			List<KinematicNodeAdapter> externalAxisAdapters = brakeTestViewModel.KinematicNodes.Where(n => n.Identifier.StartsWith("E")).ToList();
			
			return externalAxisAdapters.Contains(nodeToRemove) && externalAxisAdapters.Count > 1 &&
			       externalAxisAdapters.Any(a => a.KinematicMachineIndex > nodeToRemove.KinematicMachineIndex && a.IsBrakeTestEnabled);
		}

		/// <summary>
		/// A null or empty version counts as too old. Otherwise the string is parsed by
		/// System.Version, which throws on text it cannot parse. Example: "8.4.2" gives true and
		/// "8.6.1" gives false.
		/// </summary>
		private static bool IsVersionSmallerThan850(string deviceControllerVersion)
		{
			if (string.IsNullOrEmpty(deviceControllerVersion))
			{
				return true;
			}

			var controllerVersion = new Version(deviceControllerVersion);
			var minimalSupportedVersion = new Version(8, 5, 0);

			if (controllerVersion < minimalSupportedVersion)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Sets every adapter of the given machine to the same index, so all axes of one machine
		/// always share a KinematicMachineIndex.
		/// </summary>
		private static void MoveNode(BrakeTestSettingsEditorViewModel brakeTestViewModel, IKinematicMachine kinematicMachine, int newIndex)
		{
			brakeTestViewModel.KinematicNodes.Where(kna => kna.KinematicNode.KinematicMachine == kinematicMachine).ForEach(kna => kna.KinematicMachineIndex = newIndex);
		}

        /// <summary>
        /// Each adapter gets its IsDirtyChanged subscription before it joins the list.
        /// RemoveNodeAdapters and OnEditorClosing remove that subscription again.
        /// </summary>
        private void AddNodeAdapters(BrakeTestSettingsEditorViewModel brakeTestViewModel, IEnumerable<KinematicNodeAdapter> kinematicNodeAdapters)
        {
            foreach (var kinematicNodeAdapter in kinematicNodeAdapters)
            {
                kinematicNodeAdapter.IsDirtyChanged += this.OnKinematicNodeAdapterIsDirtyChanged;
                brakeTestViewModel.KinematicNodes.Add(kinematicNodeAdapter);
            }
        }

		/// <summary>
		/// Reads the controller's current brake-test cycle time and enabled flag through
		/// BrakeTestConfigurator. The view model starts with no adapters; InitializeViewModel fills
		/// them in afterwards.
		/// </summary>
		private BrakeTestSettingsEditorViewModel CreateBrakeTestViewModel(IDeviceController deviceController, IDeviceControllerServices deviceControllerServices)
		{
			BrakeTestConfigurator brakeTestConfigurator = new BrakeTestConfigurator();
			BrakeTestConfiguration btConfig = brakeTestConfigurator.GetBrakeTestConfiguration(deviceController, false, false);

			var testTime = btConfig.BrakeTestCycleTime;
			bool btActivated = btConfig.BrakeTestEnabled;

			var envContext = new WorkVisualEnvironmentContext(deviceController);

			return new BrakeTestSettingsEditorViewModel(
				deviceController,
				deviceControllerServices,
				this.ObjectStore,
				this.TypeLoader.Resolve<IChecksumCalculator>(),
				envContext,
				this.TypeLoader.Resolve<IMadaLogger>(),
				testTime,
				btActivated
				);
		}

		/// <summary>
		/// The base caption is a resource looked up under the full type name plus ".Caption". When
		/// a controller is known, it is prefixed with its display name. Example: display name
		/// "Ctrl1" gives "[Ctrl1] - " followed by the resource text.
		/// </summary>
		private string GetCaption(INamedDomainObject domainObject = null)
		{
			string defaultCaption = this.CommonResourceService.GetString(this.GetType().FullName + ".Caption");

			var currentDeviceController = domainObject ?? this.GetDeviceControllerFromSingleSelectedObject();

			if (currentDeviceController != null)
			{
				return string.Format("[{0}] - {1}", currentDeviceController.DisplayName, defaultCaption);
			}

			return defaultCaption;
		}

		/// <summary>
		/// Maps the single selected object to a controller. A controller is used directly, a
		/// kinematic machine gives its Controller, and a kinematic node gives its machine's
		/// Controller. Any other selection, or no single selection, yields null.
		/// </summary>
		private IDeviceController GetDeviceControllerFromSingleSelectedObject()
		{
			var node = this.GetSingleSelectedObject();

            IDeviceController deviceController = null;
            if (node is IDeviceController)
            {
                deviceController = (IDeviceController)node;
            }
            else if (node is IKinematicMachine)
            {
                deviceController = ((IKinematicMachine)node).Controller;
            }
            else
            {
                var kinematicNode = node as IKinematicNode;
                if ((kinematicNode?.KinematicMachine) != null)
                {
                    deviceController = kinematicNode.KinematicMachine.Controller;
                }
            }
            
			return deviceController;
		}

		/// <summary>
		/// Returns the object itself when it is a kinematic node, else the nearest kinematic node
		/// among its parents, else null. The argument must not be null because its Parent is read.
		/// </summary>
		private IKinematicNode GetKinematicNode(IDomainObject domainObject)
		{
			var parentKinNode = domainObject as IKinematicNode;

			if (parentKinNode != null)
			{
				return parentKinNode;
			}

			for (IDomainObject domainObj = domainObject.Parent; domainObj != null; domainObj = domainObj.Parent)
			{
				if (domainObj is IKinematicNode)
				{
					return (IKinematicNode)domainObj;
				}
			}

			return null;
		}

		private INamedDomainObject GetSingleSelectedObject()
		{
			return this.UiFramework.GetSingleSelectedObject() as INamedDomainObject;
		}

		/// <summary>
		/// Devices that are not kinematic machines are ignored. Adapters at or after the insertion
		/// index move up by one to make room before the new ones are created there. Example:
		/// machines at 0, 1 and 2 with an insertion at 1 become 0, 2 and 3, and the new machine's
		/// adapters get index 1.
		/// </summary>
		private void HandleActiveDeviceAdded(BrakeTestSettingsEditorViewModel brakeTestViewModel, IActiveDevice activeDevice, int kinematicMachineIndex)
		{
			IKinematicMachine kinematicMachine = activeDevice as IKinematicMachine;

			if (kinematicMachine == null)
			{
				return;
			}

			// update indizies of existing kinematic nodes
			brakeTestViewModel.KinematicNodes.Where(kna => kna.KinematicMachineIndex >= kinematicMachineIndex).ForEach(kna => kna.KinematicMachineIndex++);

			IEnumerable<KinematicNodeAdapter> kinematicNodeAdapters = this.TypeLoader.Resolve<IKinematicNodeAdapterCreator>()
				.CreateKinematicNodeAdapters(kinematicMachine, kinematicMachineIndex);

            this.AddNodeAdapters(brakeTestViewModel, kinematicNodeAdapters);

			// Only an added robot triggers a checksum update. Other machine types are added
			// without recomputing the checksum.
			if (kinematicMachine.KinematikType == KinematicTypeEnum.Robot)
			{
				brakeTestViewModel.UpdateChecksum();
			}

			this.RefreshCollectionView(brakeTestViewModel);
		}

		private void HandleActiveDeviceChanged(BrakeTestSettingsEditorViewModel brakeTestViewModel, IActiveDevice activeDevice)
		{
			IKinematicMachine kinematicMachine = activeDevice as IKinematicMachine;

			if (kinematicMachine == null)
			{
				return;
			}

			// ToList takes a snapshot of the affected adapters. A change only re-announces
			// DisplayName; it does not touch the checksum.
			IEnumerable<KinematicNodeAdapter> affectedNodesAdapters =
				brakeTestViewModel.KinematicNodes.Where(kn => kn.KinematicNode.KinematicMachine == kinematicMachine).ToList();

			foreach (KinematicNodeAdapter affectedKinematicNodeAdapter in affectedNodesAdapters)
			{
				affectedKinematicNodeAdapter.FirePropertyChanged(() => affectedKinematicNodeAdapter.DisplayName);
			}
		}

		private void HandleActiveDeviceDeleted(BrakeTestSettingsEditorViewModel brakeTestViewModel, IActiveDevice activeDevice)
		{
			IKinematicMachine kinematicMachine = activeDevice as IKinematicMachine;

			if (kinematicMachine == null)
			{
				return;
			}

			// If the deleted machine has no adapters in this view model, nothing is shifted or
			// recomputed.
			List<KinematicNodeAdapter> nodesToRemove =
				brakeTestViewModel.KinematicNodes.Where(kn => kn.KinematicNode.KinematicMachine == kinematicMachine).ToList();

            if (!nodesToRemove.Any())
			{
				return;
			}

			// This check runs before indices shift and adapters are removed, because it compares
			// machine indices and looks for nodeToRemove in the list.
			var externalAxisFollowersHaveBtActive = HasExternalAxisBrakeTestEnabledFollowers(brakeTestViewModel, nodesToRemove[0]);

            // All adapters of one machine share an index through MoveNode and the creators, so the
            // first adapter gives the machine's index. Example: deleting index 1 of 0 to 3 moves 2
            // and 3 down to 1 and 2.
            var indexAfterNodesToDelete = nodesToRemove[0].KinematicMachineIndex;

            brakeTestViewModel.KinematicNodes.Where(kna => kna.KinematicMachineIndex > indexAfterNodesToDelete).ForEach(kna => kna.KinematicMachineIndex--);

            this.RemoveNodeAdapters(brakeTestViewModel, nodesToRemove);

            // The checksum is recomputed if a removed axis was enabled or if an enabled
            // external-axis follower's index has just shifted.
            if (nodesToRemove.Any(node => node.IsBrakeTestEnabled) || externalAxisFollowersHaveBtActive)
            {
                brakeTestViewModel.UpdateChecksum();
            }

            this.RefreshCollectionView(brakeTestViewModel);
        }

		private void HandleActiveDeviceMoved(BrakeTestSettingsEditorViewModel brakeTestViewModel, IActiveDevice activeDevice, int oldIndex, int newIndex)
		{
			IKinematicMachine kinematicMachine = activeDevice as IKinematicMachine;

			if (kinematicMachine == null)
			{
				return;
			}

			// A lower new index means the machine moved toward the front. In both cases the
			// checksum is recomputed afterwards.
			if (oldIndex > newIndex)
			{
				this.NodeMovedUp(brakeTestViewModel, kinematicMachine, oldIndex, newIndex);
			}
			else
			{
				this.NodeMovedDown(brakeTestViewModel, kinematicMachine, oldIndex, newIndex);
			}

			brakeTestViewModel.UpdateChecksum();

			this.RefreshCollectionView(brakeTestViewModel);
		}

		private void HandleActiveDeviceReset(BrakeTestSettingsEditorViewModel brakeTestViewModel, IDeviceController deviceController)
		{
			if (deviceController == null)
			{
				return;
			}

			// The adapters are rebuilt from the controller's machines in list order with indices
			// 0, 1, 2 and so on. They are built in a temporary list before the old ones are
			// cleared.
			List<IKinematicMachine> kinematicMachines = deviceController.GetKinematicMachines();
			IKinematicNodeAdapterCreator kinematicNodeAdapterCreator = this.TypeLoader.Resolve<IKinematicNodeAdapterCreator>();

            var tempKinematicNodeAdapters = new List<KinematicNodeAdapter>();
            var kinematicMachineIndex = 0;

		    foreach (IKinematicMachine kinematicMachine in kinematicMachines)
		    {
                IEnumerable<KinematicNodeAdapter> kinematicNodeAdapters = kinematicNodeAdapterCreator.CreateKinematicNodeAdapters(kinematicMachine, deviceController, kinematicMachineIndex);
                tempKinematicNodeAdapters.AddRange(kinematicNodeAdapters);
                kinematicMachineIndex++;
            }

			brakeTestViewModel.KinematicNodes.Clear();

            this.AddNodeAdapters(brakeTestViewModel, tempKinematicNodeAdapters);

			this.RefreshCollectionView(brakeTestViewModel);

			brakeTestViewModel.UpdateChecksum();
		}

		/// <summary>
		/// Fills the adapters, then builds a node-to-enabled map ordered by machine index.
		/// ToDictionary requires each kinematic node to appear only once. The activated-axes value,
		/// active flag and cycle time give SavedChecksum. Save then records the initial state.
		/// </summary>
		private void InitializeViewModel(IKinematicNodeAdapterCreator adapterCreator, IChecksumCalculator checksumCalculator, IEnumerable<IKinematicMachine> kinematicMachines, BrakeTestSettingsEditorViewModel brakeTestViewModel)
		{
			// fill viewmodel with data
			IEnumerable<KinematicNodeAdapter> kinematicNodeAdapters =
				adapterCreator.CreateKinematicNodeAdapters(kinematicMachines);

            this.AddNodeAdapters(brakeTestViewModel, kinematicNodeAdapters);

			Dictionary<IKinematicNode, bool> kinematicNodes =
				brakeTestViewModel.KinematicNodes.OrderBy(x => x.KinematicMachineIndex).ToDictionary(x => x.KinematicNode, x => x.IsBrakeTestEnabled);

			var activedAxesValue = checksumCalculator.CalculateActivatedAxesValue(kinematicNodes, brakeTestViewModel.EnvironmentContext);

			brakeTestViewModel.SavedChecksum = checksumCalculator.CalculateBrakeTestChecksum(
				brakeTestViewModel.IsBrakeTestActive, activedAxesValue, brakeTestViewModel.TestCycleTime);

			brakeTestViewModel.Save();
		}

		/// <summary>
		/// Example: oldIndex 1 and newIndex 3. The machines at 2 and 3 move to 1 and 2, and
		/// MoveNode puts the moved machine at 3. The moved machine is excluded so its own adapters
		/// are not shifted before MoveNode sets them.
		/// </summary>
		private void NodeMovedDown(BrakeTestSettingsEditorViewModel brakeTestViewModel, IKinematicMachine affectedKinematicMachine, int oldIndex, int newIndex)
		{
			var nodesToMove =
				brakeTestViewModel.KinematicNodes.Where(
					kna => kna.KinematicMachineIndex > oldIndex && kna.KinematicMachineIndex <= newIndex && kna.KinematicNode.KinematicMachine != affectedKinematicMachine);

			nodesToMove.ForEach(kna => kna.KinematicMachineIndex--);

			MoveNode(brakeTestViewModel, affectedKinematicMachine, newIndex);
		}

		/// <summary>
		/// Example: oldIndex 3 and newIndex 1. The machines at 1 and 2 move to 2 and 3, and the
		/// moved machine's adapters get index 1.
		/// </summary>
		private void NodeMovedUp(BrakeTestSettingsEditorViewModel brakeTestViewModel, IKinematicMachine affectedKinematicMachine, int oldIndex, int newIndex)
		{
			var nodesToMove =
				brakeTestViewModel.KinematicNodes.Where(
					kna => kna.KinematicMachineIndex < oldIndex && kna.KinematicMachineIndex >= newIndex && kna.KinematicNode.KinematicMachine != affectedKinematicMachine);

			nodesToMove.ForEach(kna => kna.KinematicMachineIndex++);

			MoveNode(brakeTestViewModel, affectedKinematicMachine, newIndex);
		}

		/// <summary>
		/// Dispatches a change in the controller's active-device list to the matching handler.
		/// Property-descriptor changes are ignored, and any other change type throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		private void OnActiveDevicesChanged(object sender, BelneVel.AtomsServices.Interfaces.DeviceControllerServices.ControllerChildsChangedEventArgs<IActiveDevice> e)
		{
			if (e.DeviceController == null)
			{
				return;
			}

			BrakeTestSettingsEditorViewModel brakeTestViewModel = this.brakeTestViewModels[e.DeviceController];

			switch (e.ListChangedType)
			{
				case ListChangedType.ItemAdded:

					IActiveDevice addedActiveDevice = e.CurrentValues[e.NewIndex];
					this.HandleActiveDeviceAdded(brakeTestViewModel, addedActiveDevice, e.NewIndex);
					break;

				case ListChangedType.ItemDeleted:

					// For a deletion the device is read from OldValues, because it is no longer in
					// CurrentValues.
					IActiveDevice deletedActiveDevice = e.OldValues[e.NewIndex];
					this.HandleActiveDeviceDeleted(brakeTestViewModel, deletedActiveDevice);
					break;

				case ListChangedType.ItemMoved:

					IActiveDevice movedActiveDevice = e.CurrentValues[e.NewIndex];
					this.HandleActiveDeviceMoved(brakeTestViewModel, movedActiveDevice, e.OldIndex, e.NewIndex);
					break;

				case ListChangedType.ItemChanged:

					IActiveDevice changedActiveDevice = e.CurrentValues[e.NewIndex];
					this.HandleActiveDeviceChanged(brakeTestViewModel, changedActiveDevice);
					break;

				case ListChangedType.Reset:

					this.HandleActiveDeviceReset(brakeTestViewModel, e.DeviceController);
					break;

				case ListChangedType.PropertyDescriptorAdded:
				case ListChangedType.PropertyDescriptorDeleted:
				case ListChangedType.PropertyDescriptorChanged:
					break;

				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Copies the node's BrakeTestActivated value into its adapter. The checksum is recomputed
		/// even when the node has no adapter in the view model.
		/// </summary>
		private void OnAxisBrakeTestActivatedChanged(IPropertyDescription propertyDescription, PropertyChangeType propertyChangeType)
		{
			if (propertyDescription == null)
			{
				return;
			}

			IKinematicNode kinematicNode = this.GetKinematicNode(propertyDescription);

			if (kinematicNode?.KinematicMachine.Controller == null)
			{
				return;
			}

			if (!this.brakeTestViewModels.ContainsKey(kinematicNode.KinematicMachine.Controller))
			{
				return;
			}

			BrakeTestSettingsEditorViewModel brakeTestViewModel = this.brakeTestViewModels[kinematicNode.KinematicMachine.Controller];
			KinematicNodeAdapter adapter = brakeTestViewModel.KinematicNodes.FirstOrDefault(kna => kna.KinematicNode == kinematicNode);

			adapter?.UpdateIsBrakeTestEnabled(kinematicNode.PropertiesRoot.GetValue<bool>("Mada/Krc/BrakeTestActivated"));

			brakeTestViewModel.UpdateChecksum();
		}

		private void OnComponentFrameworkStartupCompleted(object sender, EventArgs e)
		{
			// Startup fails with ServiceNotFoundException when the configuration service is
			// missing.
			if (!(this.GetService(typeof(ISyritiaConfigurationService)) is ISyritiaConfigurationService))
			{
				throw new ServiceNotFoundException("ISyritiaConfigurationService");
			}

            // This must run before the lazy properties below are first read, because they resolve
            // their values from this container.
            this.RegisterComponents();

            ObjectStore.Solution.SolutionOpened += this.OnSolutionOpened;
            ObjectStore.Solution.SolutionClosed += this.OnSolutionClosed;
            ObjectStore.Solution.SolutionSaving += this.OnSolutionSaving;

            this.ObjectStore.ObjectStoreChanging += this.OnObjectStoreChanging;

			this.motionDriverSimulationRegistrationToken = this.AtomsServices.PropertiesRootChanged.Register<IPropertyDescription>(
					"Mada/MotionDriverSimulation", this.OnMotionDriverSimulationChanged);

			this.interpolatorRegistrationToken = this.AtomsServices.PropertiesRootChanged.Register<IPropertyDescription>(
					"Mada/Interpolator", this.OnInterpolatorChanged);

			this.couplingGroupIdRegistrationToken = this.AtomsServices.PropertiesRootChanged.Register<IPropertyDescription>(
					"CouplingGroupId", this.OnCouplingGroupIdChanged);

			this.brakeTestActivatedRegistrationToken = this.AtomsServices.PropertiesRootChanged.Register<IPropertyDescription>(
					"Mada/Krc/BrakeTestActivated", this.OnAxisBrakeTestActivatedChanged);
		}

		/// <summary>
		/// Detaches the saving and changing handlers and unregisters the four tokens stored at
		/// startup.
		/// </summary>
		private void OnComponentFrameworkTerminated(object sender, EventArgs e)
		{
			this.ObjectStore.Solution.SolutionSaving -= this.OnSolutionSaving;
			this.ObjectStore.ObjectStoreChanging -= this.OnObjectStoreChanging;

			this.AtomsServices.PropertiesRootChanged.Unregister(this.motionDriverSimulationRegistrationToken);
			this.AtomsServices.PropertiesRootChanged.Unregister(this.brakeTestActivatedRegistrationToken);
			this.AtomsServices.PropertiesRootChanged.Unregister(this.interpolatorRegistrationToken);
			this.AtomsServices.PropertiesRootChanged.Unregister(this.couplingGroupIdRegistrationToken);
		}

        /// <summary>
        /// Takes an IDomainObject so that OnObjectStoreChanging can also pass any changed object.
        /// GetKinematicNode then walks up to the owning node.
        /// </summary>
        private void OnCouplingGroupIdChanged(IDomainObject propertyDescription, PropertyChangeType propertyChangeType)
        {
            var kinematicNode = this.GetKinematicNode(propertyDescription);

            if (kinematicNode?.KinematicMachine.Controller == null)
            {
                return;
            }

            if (!this.brakeTestViewModels.ContainsKey(kinematicNode.KinematicMachine.Controller))
            {
                return;
            }

            var btViewModel = this.brakeTestViewModels[kinematicNode.KinematicMachine.Controller];
            var kna = btViewModel.KinematicNodes.FirstOrDefault(k => k.KinematicNode == kinematicNode);

            if (kna == null)
            {
                return;
            }

            kna.IsDecouplingPossible = kinematicNode.DecouplingPossible;

            // This value is read from the BrakeTestActivated property, despite the variable's
            // name. The adapter is assigned only when it differs.
            var couplingGroupId = kinematicNode.PropertiesRoot.GetValue<bool>("Mada/Krc/BrakeTestActivated");

            if (kna.IsBrakeTestEnabled != couplingGroupId)
            {
                kna.IsBrakeTestEnabled = couplingGroupId;
            }

            btViewModel.UpdateChecksum();
            this.RefreshCollectionView(btViewModel);
        }

		/// <summary>
		/// Undoes what OpenEditor set up for this controller: the adapter dirty handlers, the
		/// device-list handler and the dictionary entry. The editor control is then disposed.
		/// </summary>
		private void OnEditorClosing(object sender, CancelEventArgs e)
		{
			IEditorFrame2 editor = sender as IEditorFrame2;
			if (editor?.Control is BrakeTestSettingsEditor)
			{
				var editorControl = ((IFrameworkWindow2)editor).Control as BrakeTestSettingsEditor;
				if (editorControl != null)
				{
					BrakeTestSettingsEditorViewModel viewModel = editorControl.BrakeTestSettingsEditorViewModel;

					foreach (KinematicNodeAdapter kna in viewModel.KinematicNodes)
					{
						kna.IsDirtyChanged -= this.OnKinematicNodeAdapterIsDirtyChanged;
					}

					viewModel.DeviceControllerServices.ActiveDevicesChanged -= this.OnActiveDevicesChanged;
					this.brakeTestViewModels.Remove(editorControl.BrakeTestSettingsEditorViewModel.DeviceController);
					editorControl.Dispose();
				}
			}
		}

		/// <summary>
		/// On any change to a list of geometric states, every state in it is checked again by
		/// SetBrakeTestOnRobRootKinematic.
		/// </summary>
		private void OnGeometricChanged(object sender, ListChangedEventArgs listChangedEventArgs)
		{
			if (sender is IDomainObjectList<IGeometricState>)
			{
				foreach (IGeometricState geometric in (IDomainObjectList<IGeometricState>)sender)
				{
					SetBrakeTestOnRobRootKinematic(geometric, this.brakeTestViewModels);
				}
			}
		}

		/// <summary>
		/// Subscribed on the controller in OpenEditor. An attribute change refreshes captions and
		/// is marshalled to the UI thread when called from another thread. A deletion closes,
		/// without checks, every editor whose document identifier is the deleted object.
		/// </summary>
		private void OnIdentifierObjectChanged(object sender, ObjectChangedEventArgs e)
		{
            if (e.AlterationType == AlterationType.AttributeChanged)
            {
                if (TheApplication.SynchronizeInvoke.InvokeRequired)
                {
                    TheApplication.Synchronize(() => this.UpdateEditorCaption(sender));
                }
                else
                {
                    this.UpdateEditorCaption(sender);
                }
            }

			if (e.AlterationType == AlterationType.ObjectDeleted)
			{
				foreach (IEditorFrame2 btEditor in this.UiFramework.Editors.Where(ed => ed.Document is GenericDocument))
				{
					GenericDocument doc = (GenericDocument)btEditor.Document;

					if (doc != null && doc.DocumentIdentifier.Equals(sender))
					{
						btEditor.CloseWithoutCheck();
					}
				}
			}
		}

		/// <summary>
		/// Recomputes whether the axis counts as simulated under the editor's environment context.
		/// Because that can change the checksum input, UpdateChecksum follows.
		/// </summary>
		private void OnInterpolatorChanged(IPropertyDescription propertyDescription, PropertyChangeType propertyChangeType)
		{
			IKinematicNode kinematicNode = this.GetKinematicNode(propertyDescription);

			if (kinematicNode?.KinematicMachine.Controller == null)
			{
				return;
			}

			if (!this.brakeTestViewModels.ContainsKey(kinematicNode.KinematicMachine.Controller))
			{
				return;
			}

			BrakeTestSettingsEditorViewModel brakeTestViewModel = this.brakeTestViewModels[kinematicNode.KinematicMachine.Controller];
			KinematicNodeAdapter adapter = brakeTestViewModel.KinematicNodes.FirstOrDefault(kna => kna.KinematicNode == kinematicNode);

			if (adapter == null)
			{
				return;
			}

			var checksumCalculator = this.TypeLoader.Resolve<IChecksumCalculator>();
			adapter.IsSimulated = checksumCalculator.AxisIsSimulated(kinematicNode, brakeTestViewModel.EnvironmentContext);

			brakeTestViewModel.UpdateChecksum();
			this.RefreshCollectionView(brakeTestViewModel);
		}

		/// <summary>
		/// Only sets the solution dirty and never clears it. Saving resets the view models through
		/// OnSolutionSaving.
		/// </summary>
		private void OnIsModifiedChanged(object sender, EventArgs e)
		{
			var editor = sender as BrakeTestSettingsEditor;

			if (editor == null)
			{
				return;
			}

			if (editor.BrakeTestSettingsEditorViewModel.IsDirty)
			{
				this.ObjectStore.Solution.IsDirty = true;
			}
		}

		/// <summary>
		/// The lookup goes from the adapter through its node and machine to the controller key.
		/// </summary>
		private void OnKinematicNodeAdapterIsDirtyChanged(object sender, EventArgs e)
		{
			KinematicNodeAdapter kinematicNodeAdapter = sender as KinematicNodeAdapter;

			if (kinematicNodeAdapter == null)
			{
				return;
			}

			this.brakeTestViewModels[kinematicNodeAdapter.KinematicNode.KinematicMachine.Controller].UpdateChecksum();
		}

		/// <summary>
		/// Same steps as OnInterpolatorChanged, but only IsSimulated and the view are refreshed;
		/// the checksum is not recomputed here.
		/// </summary>
		private void OnMotionDriverSimulationChanged(IPropertyDescription propertyDescription, PropertyChangeType propertyChangeType)
		{
			IKinematicNode kinematicNode = this.GetKinematicNode(propertyDescription);

			if (kinematicNode?.KinematicMachine.Controller == null)
			{
				return;
			}

			if (!this.brakeTestViewModels.ContainsKey(kinematicNode.KinematicMachine.Controller))
			{
				return;
			}

			BrakeTestSettingsEditorViewModel brakeTestViewModel = this.brakeTestViewModels[kinematicNode.KinematicMachine.Controller];
			KinematicNodeAdapter adapter = brakeTestViewModel.KinematicNodes.FirstOrDefault(kna => kna.KinematicNode == kinematicNode);

			if (adapter == null)
			{
				return;
			}

			var checksumCalculator = this.TypeLoader.Resolve<IChecksumCalculator>();
			adapter.IsSimulated = checksumCalculator.AxisIsSimulated(kinematicNode, brakeTestViewModel.EnvironmentContext);

			this.RefreshCollectionView(brakeTestViewModel);
		}

		private void OnObjectStoreChanging(object sender, ObjectStoreChangeEventArgs e)
		{
			// Unsaved deletion of a coupling group can only be detected through the OnObjectStoreChanging event.
			// Since it's the only way to resolve, it gets a special treatment.
			if(e.RemovedDomainObjects.Any(domainObject => domainObject.Name.EndsWith("#CouplingGroupId")))
			{
				// When any removed object's name ends with "#CouplingGroupId", every changed
				// object is treated as a coupling-group change and resolved to its kinematic node.
				e.ChangedDomainObjects.ForEach(domainObject => this.OnCouplingGroupIdChanged(domainObject, PropertyChangeType.PropertyRemoved));
			}
		}

		private void OnSolutionClosed(object sender, EventArgs e)
		{
			// Closes, without checks, every editor whose document type matches
			// "braketestsettingseditor" regardless of case.
			foreach (IEditorFrame2 btEditor in this.UiFramework.Editors.Where(ed => string.Equals(ed.DocumentType, "braketestsettingseditor", StringComparison.InvariantCultureIgnoreCase)))
			{
				btEditor.CloseWithoutCheck();
			}

			if (this.cellServices != null)
			{
				this.cellServices.GeometricChanged -= this.OnGeometricChanged;
				this.cellServices = null;
			}
		}

		private void OnSolutionOpened(object sender, EventArgs eventArgs)
		{
			// Geometry changes are watched only while a solution is open. OnSolutionClosed
			// detaches this handler.
			this.cellServices = this.AtomsServices.GetCellServices(this.AtomsServices.TheCell);
			this.cellServices.GeometricChanged += this.OnGeometricChanged;
		}

		private void OnSolutionSaving(object sender, SolutionCancelEventArgs solutionCancelEventArgs)
		{
			// Each editor that shows a BrakeTestSettingsEditor has a GenericDocument wrapping a
			// BrakeTestSettingsEditorViewModel, so the cast below holds. Only dirty view models
			// are saved.
			var icolDocs = this.UiFramework.Editors.Where(f => f.Control is BrakeTestSettingsEditor).Select(f => f.Document);
            foreach (var doc in icolDocs)
            {
				var genDoc = doc as GenericDocument;
				if (genDoc != null)
				{
					var viewModel = (BrakeTestSettingsEditorViewModel)genDoc.ViewModel;

					if (viewModel.IsDirty)
					{
						viewModel.Save();
					}
				}
            }
		}

		/// <summary>
		/// Reuses an existing editor for the controller when there is one. Otherwise it hooks
		/// device-list changes, builds and initializes the view model, and opens a GenericDocument
		/// keyed by the controller. It then adds the dictionary entry, hooks Closing and calls
		/// EndInit, which sets the caption.
		/// </summary>
		private void OpenEditor(object context, object[] parameters)
		{
			IDeviceController deviceController = this.GetDeviceControllerFromSingleSelectedObject();

			if (deviceController == null)
			{
				return;
			}

			if (this.TryActivateEditor(deviceController))
			{
				return;
			}

			IDeviceControllerServices deviceControllerServices = this.AtomsServices.GetDeviceControllerServices(deviceController);
			deviceControllerServices.ActiveDevicesChanged += this.OnActiveDevicesChanged;

			var brakeTestViewModel = this.CreateBrakeTestViewModel(deviceController, deviceControllerServices);

			this.InitializeViewModel(
				this.TypeLoader.Resolve<IKinematicNodeAdapterCreator>(),
				this.TypeLoader.Resolve<IChecksumCalculator>(),
				deviceController.GetKinematicMachines(),
				brakeTestViewModel);

			var btDocument = new GenericDocument(brakeTestViewModel, deviceController);

			var brakeTestEditor = this.UiFramework.OpenEditor("braketestsettingseditor", btDocument);

			deviceController.ObjectChanged += this.OnIdentifierObjectChanged;

			// Dictionary.Add throws on a duplicate controller. TryActivateEditor above returns
			// early while an editor for this controller is open.
			this.brakeTestViewModels.Add(deviceController, brakeTestViewModel);

			brakeTestEditor.Closing += this.OnEditorClosing;
			brakeTestEditor.EndInit();
		}

		/// <summary>
		/// Enabled only with an open solution, a controller behind the single selection, and
		/// firmware of at least 8.5.0.
		/// </summary>
		private CommandStates OpenEditorCommandState(object context, object[] parameters)
		{
			// nothing to do if solution is not open
			if (this.ObjectStore.Solution == null || !this.ObjectStore.Solution.IsOpen)
			{
				return CommandStates.Disabled;
			}

			IDeviceController deviceController = this.GetDeviceControllerFromSingleSelectedObject();

			if (deviceController == null)
			{
				return CommandStates.Disabled;
			}

			if (IsVersionSmallerThan850(deviceController.FirmwareVersion))
			{
				return CommandStates.Disabled;
			}

			return CommandStates.Enabled;
		}

		private void RefreshCollectionView(BrakeTestSettingsEditorViewModel brakeTestViewModel)
		{
			// Refreshes the default collection view of the adapter list so bound views re-read
			// changed adapter values such as indices and flags.
			CollectionViewSource.GetDefaultView(brakeTestViewModel.KinematicNodes).Refresh();
		}

		private void RegisterComponents()
		{
			// Platform services are fetched through base.GetService rather than this class's
			// override, which would ask this same container again.
			this.TypeLoader.Register<IAtomsServices>(container => base.GetService(typeof(IAtomsServices)) as IAtomsServices).WithLifetime(Lifetime.Singleton);
			this.TypeLoader.Register<IUIFramework2>(container => base.GetService(typeof(IUIFramework2)) as IUIFramework2).WithLifetime(Lifetime.Singleton);
			this.TypeLoader.Register<IObjectStore>(container => base.GetService(typeof(IObjectStore)) as IObjectStore).WithLifetime(Lifetime.Singleton);
			this.TypeLoader.Register<IAccessRightsManager>(container => base.GetService(typeof(IAccessRightsManager)) as IAccessRightsManager).WithLifetime(Lifetime.Singleton);

			// Built from the object store and access-rights manager resolved from this container,
			// so those two registrations must exist first.
			this.TypeLoader.Register<IParametersFactory>(container => new ParametersFactory(PropertiesAccessorFactory.GetInstance(container.Resolve<IObjectStore>()), container.Resolve<IAccessRightsManager>()))
				.WithLifetime(Lifetime.Singleton);

			this.TypeLoader.Register<IChecksumCalculator, ChecksumCalculator>().WithLifetime(Lifetime.Singleton);
			this.TypeLoader.Register<IMessageLogger>(container => new MessageLogger("General", "BelneVel.MadaConfig.Properties.Resources")).WithLifetime(Lifetime.Singleton);
			this.TypeLoader.Register<IMadaLogger>(container => MadaLogger.GetInstance()).WithLifetime(Lifetime.Singleton);
			
			this.TypeLoader.Register<IKinematicNodeAdapterCreator, KinematicNodeAdapterCreator>().WithLifetime(Lifetime.Singleton);
		}

        /// <summary>
        /// Removes each adapter's dirty handler together with the adapter itself, mirroring
        /// AddNodeAdapters.
        /// </summary>
        private void RemoveNodeAdapters(BrakeTestSettingsEditorViewModel brakeTestViewModel, List<KinematicNodeAdapter> nodesToRemove)
        {
			foreach (KinematicNodeAdapter kinematicNodeAdapter in nodesToRemove)
			{
				kinematicNodeAdapter.IsDirtyChanged -= this.OnKinematicNodeAdapterIsDirtyChanged;
				brakeTestViewModel.KinematicNodes.Remove(kinematicNodeAdapter);
			}
		}

		/// <summary>
		/// Matches any editor whose GenericDocument identifier equals the controller, activates the
		/// first match and returns true.
		/// </summary>
		private bool TryActivateEditor(IDeviceController deviceController)
		{
			foreach (IEditorFrame2 btEditor in this.UiFramework.Editors)
			{
				GenericDocument doc = btEditor.Document as GenericDocument;

				if (doc != null && Equals(doc.DocumentIdentifier, deviceController))
				{
					btEditor.Activate();
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Only device-controller senders matter. Every editor whose document identifier is that
		/// controller gets a caption built from it.
		/// </summary>
		private void UpdateEditorCaption(object sender)
		{
			var deviceController = sender as IDeviceController;
			if (deviceController != null)
			{
				foreach (var editor in UiFramework.Editors.Where(ed => ed.Document != null))
				{
					var doc = editor.Document as GenericDocument;
					if (doc != null && Equals(doc.DocumentIdentifier, deviceController))
					{
						editor.Caption = GetCaption(deviceController);
					}
				}
			}
		}
	}
}
