/*
 * Presents one base or TCP entry of a tool/base list and lets the user edit, paste, link and
 * convert it. Both constructors subscribe OnReferenceChanged to the owner and the holding machine,
 * and then to either the geometric frame or the TCP. OnReferenceChangedOverride then copies
 * Reference.Frame into FrameViewModel. Rename opens a dialog that first updates the external
 * offset driver connection and then the frame through the tool/base service. GetAdditionalLinks
 * lists the connected external offset drivers and tracks them in linkedExternalOffsetDrivers, so
 * Dispose can drop their handlers.
 */
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.UIFramework;
using BelneVel.AFApplicationCore;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.Controls.DragDrop;
using BelneVel.CoreUtil.Windows;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.MadaConfiguration.Helpers;
using BelneVel.ToolBaseManagement.ToolBaseManagementService;
using BelneVel.ToolBaseManagement.View.Dialogs;
using BelneVel.ToolBaseManagement.ViewModel.Dialogs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ICommand = System.Windows.Input.ICommand;

namespace BelneVel.ToolBaseManagement.ViewModel
{
	public class BaseViewModel : ReferenceViewModel, IDropTarget
	{
		private ICommand convertToLinkedBase;
		private ICommand copyToClipboard;
		private IGeometricFrame frame;
		private ICommand pasteFromClipBoard;
		/// <summary>
		/// Holds the drivers that GetAdditionalLinks subscribed to, so they can be unsubscribed on
		/// the next enumeration or on Dispose.
		/// </summary>
		private readonly IList<IExternalOffsetDriver> linkedExternalOffsetDrivers = new List<IExternalOffsetDriver>();
		private ICommand convertToExternalToolCommand;
		private ICommand convertToBaseCommand;
		private ICommand findUsagesCommand;

		public BaseViewModel(INodeReferencesContainer parent, IFrameReference frameReference,
			IToolBaseManagement toolBaseManagementService, ICommonResourceService2 resourceService,
			IUICommandProvider uiCommandProvider, ICommandProvider commandProvider)
			: base(parent, frameReference, toolBaseManagementService, resourceService, uiCommandProvider)
		{
			CommandProvider = commandProvider;

			// When the reference points at no object, the physical root object is watched instead,
			// so changes to either one refresh the view model.
			Owner = Reference.ReferencedObject ?? Reference.PhysicalRootObject;
			if (Owner != null)
			{
				Owner.ObjectChanged += OnReferenceChanged;
			}

			Machine = ToolBaseManagementService.GetHoldingMachine(Reference.PhysicalObject);
			if (Machine != null)
			{
				Machine.ObjectChanged += OnReferenceChanged;
			}

			// Only the frame-reference constructor subscribes to the geometric frame; Dispose
			// unsubscribes this handler.
			frame = frameReference.GeometricFrame;
			if (frame != null)
			{
				frame.ObjectChanged += OnReferenceChanged;
			}

			// Created after the subscriptions and filled from Reference.Frame;
			// OnReferenceChangedOverride keeps it in step afterwards.
			FrameViewModel = new FrameViewModel { Frame = Reference.Frame };
		}

		public BaseViewModel(INodeReferencesContainer parent, ITcpReference tcpReference,
			IToolBaseManagement toolBaseManagementService, ICommonResourceService2 resourceService,
			IUICommandProvider uiCommandProvider, ICommandProvider commandProvider)
			: base(parent, tcpReference, toolBaseManagementService, resourceService, uiCommandProvider)
		{
			CommandProvider = commandProvider;

			// Same owner fallback as the frame constructor: the referenced object, else the
			// physical root object.
			Owner = Reference.ReferencedObject ?? Reference.PhysicalRootObject;
			if (Owner != null)
			{
				Owner.ObjectChanged += OnReferenceChanged;
			}

			Machine = ToolBaseManagementService.GetHoldingMachine(Reference.PhysicalObject);
			if (Machine != null)
			{
				Machine.ObjectChanged += OnReferenceChanged;
			}

			// The TCP takes the place of the geometric frame that the other constructor watches.
			Tcp = tcpReference.Tcp;
			if (Tcp != null)
			{
				Tcp.ObjectChanged += OnReferenceChanged;
			}

			FrameViewModel = new FrameViewModel { Frame = Reference.Frame };
		}

		public ICommandProvider CommandProvider { get; set; }

		public ICommand ConvertToLinkedBase
		{ get { return convertToLinkedBase ?? (convertToLinkedBase = new RelayCommand(o => ConvertToLinked(), o => CanConvertToLinked())); } }
		
		public ICommand CopyToClipboard
		{
			get
			{
				return copyToClipboard ??
						(copyToClipboard = new RelayCommand(obj => ClipboardHelper.CopyFrameDataToClipboard(FrameViewModel.Frame)));
			}
		}

		public override bool HasError
		{
			get
			{
				if (Parent == null)
				{
					return true;
				}

				// Valid indices run from 1 to the controller's base count; with 32 bases, Index 0
				// or 33 is an error and 1 to 32 is not. A reference with no parent always counts
				// as an error.
				return Index <= 0 || Index > ToolBaseManagementService.GetBasesCount(Parent.Machine.Controller);
			}
		}

		public ICommand PasteFromClipBoard
		{
			get
			{
				return pasteFromClipBoard ??
						(pasteFromClipBoard = new RelayCommand(FillFrameDataFromClipboard, o => CanFillFrameDataFromClipboard()));
			}
		}

		public bool IsUndefinedObject { get { return ToolBaseHelper.IsUndefinedObject(Reference); } }

		public ICommand ConvertToExternalToolCommand
		{
			get
			{
				return convertToExternalToolCommand ?? (convertToExternalToolCommand =
					new RelayCommand(o => ConvertToExternalTool(), p => CanConvertToExternalTool()));
			}
		}

		public ICommand ConvertToBaseCommand
		{
			get
			{
				return convertToBaseCommand ?? (convertToBaseCommand =
					new RelayCommand(o => ConvertToBase(), p => CanConvertToBase()));
			}
		}

		public ICommand FindUsagesCommand
		{
			get
			{
				return findUsagesCommand ??
						(findUsagesCommand =
						new RelayCommand(o => FindUsage(o)));
			}
		}

		public bool AllowDrop(DragDropInfo dragDropInfo)
		{
			ExternalOffsetDriverViewModel externalOffsetDriverViewModel = dragDropInfo.DraggedObject as ExternalOffsetDriverViewModel;

			if (externalOffsetDriverViewModel == null)
			{
				return false;
			}

			// Drivers from another controller are refused: the dragged driver's machine controller
			// must equal the controller of this reference's physical object.
			if (!externalOffsetDriverViewModel.ExternalOffsetDriver.KinematicNode.KinematicMachine.Controller.Equals(ViewModelHelper.GetDeviceController(Reference.PhysicalObject)))
			{
				return false;
			}

			// Only frame references accept a driver; a TCP entry refuses even a matching driver.
			return Reference is IFrameReference;
		}

		public void Drop(DragDropInfo dragDropInfo)
		{
			ExternalOffsetDriverViewModel externalOffsetDriverViewModel = dragDropInfo.DraggedObject as ExternalOffsetDriverViewModel;

			if (externalOffsetDriverViewModel != null)
			{
				IFrameReference frameReference = Reference as IFrameReference;

				if (frameReference != null)
				{
					// The connection is made by the dragged item, not by this view model.
					externalOffsetDriverViewModel.ConnectBaseToOffsetDriver(
						frameReference, externalOffsetDriverViewModel.ExternalOffsetDriver);

					if (Parent != null)
					{
						// The parent rebuilds its children so the new connection shows up.
						Parent.RefreshChildren();
					}
				}
			}
		}

		/// <summary>
		/// The frame and linked driver subscriptions are removed here; the base class removes the
		/// Owner, Machine and Tcp handlers.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (frame != null)
				{
					frame.ObjectChanged -= OnReferenceChanged;
					frame = null;
				}

				foreach (var linkedDriver in linkedExternalOffsetDrivers)
				{
					linkedDriver.ObjectChanged -= OnExternalOffsetDriverChanged;
				}

				linkedExternalOffsetDrivers.Clear();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Runs after any change on the owner, machine, frame or TCP, and pulls the current frame
		/// into the editor.
		/// </summary>
		protected override void OnReferenceChangedOverride()
		{
			FrameViewModel.Frame = Reference.Frame;
		}

		protected override void OnRenameOverride()
		{
			string header = string.Format(Properties.Resources.EditFrameReferenceHeader,
				ViewModelHelper.GetParentPathToMachine(Reference.PhysicalObject));

			IDeviceController deviceController = ViewModelHelper.GetDeviceController(Reference.PhysicalObject);

			IList<IExternalOffsetDriver> allExternalOffsetDrivers =
				ViewModelHelper.GetAllExternalOffsetDrivers(deviceController);

			IExternalOffsetDriverConnection externalOffsetDriverConnection =
				Reference.GetConnections<IExternalOffsetDriverConnection>()
				.FirstOrDefault();

			// Free numbers are computed with the current Index, so the dialog can keep the entry
			// at its own number; OriginalIndex records the number it started from.
			FrameReferenceDialogViewModel viewModel = new FrameReferenceDialogViewModel(
				header, Parent.GetFreeNumbers(Index), allExternalOffsetDrivers)
			{
				Index = Index,
				OriginalIndex = Index,
				Frame = Reference.Frame,
				FrameName = Reference.DisplayName,
				ExternalOffsetDriverConnection = externalOffsetDriverConnection,
				IsExternalOffsetDriverVisible = ViewModelHelper.IsCompatibleVersion(
						"8.5.0", deviceController.FirmwareVersion, true)
			};

			FrameReferenceDialog dialog = new FrameReferenceDialog(viewModel);
			if (AFApplicationCore.TheApplication.ShowWpfDialog(dialog) == true)
			{
				// The driver connection is changed before the frame update, and only when the
				// dialog is confirmed; cancelling changes neither.
				UpdateExternalOffsetDriver(viewModel, externalOffsetDriverConnection);

				// Change base.
				FrameChangeDescription origin = new FrameChangeDescription
				{
					DisplayName = viewModel.FrameName,
					Index = viewModel.Index,
					UserDefinedName = true,
					Frame = viewModel.Frame
				};

				FrameChangeParameters parameters = new FrameChangeParameters
				{
					UpdateDependantFiles = viewModel.AdjustDependantFiles,
					Silent = true
				};
				// Silent is set, and the name is marked user-defined, so the typed name is kept.
				ToolBaseManagementService.UpdateFrame(Reference, origin, parameters);
			}
		}

		/// <summary>
		/// Reconciles the dialog's chosen driver with the existing connection. A different driver
		/// retargets the connection and sets its offset. A driver with no connection creates one by
		/// command. No driver deletes the existing connection and refreshes the parent. The same
		/// driver only updates the offset. With neither a connection nor a driver, nothing happens.
		/// </summary>
		private void UpdateExternalOffsetDriver(FrameReferenceDialogViewModel viewModel,
			IExternalOffsetDriverConnection externalOffsetDriverConnection)
		{
			IExternalOffsetDriver externalOffsetDriver = viewModel.DriverViewModel.SelectedDriver;

			if (externalOffsetDriverConnection != null
				&& externalOffsetDriver != null
				&& !object.Equals(externalOffsetDriverConnection.Sink, externalOffsetDriver))
			{
				externalOffsetDriverConnection.Sink = externalOffsetDriver;
				externalOffsetDriverConnection.Offset = viewModel.DriverViewModel.Offset;
			}
			else if (externalOffsetDriverConnection == null && externalOffsetDriver != null)
			{
				Reference.GetService<ICommandProvider>()
					.GetCommand<IConnectBaseToExternalOffsetDriverCommand>()
					.Execute(Reference as IFrameReference, externalOffsetDriver, viewModel.DriverViewModel.Offset);
			}
			else if (externalOffsetDriverConnection != null && externalOffsetDriver == null)
			{
				Reference.GetService<ICommandProvider>()
					.GetCommand<IDeleteExternalOffsetDriverConnection>()
					.Execute(Reference as IFrameReference,
					externalOffsetDriverConnection.Sink as IExternalOffsetDriver);

				if (Parent != null)
				{
					Parent.RefreshChildren();
				}
			}
			else if (externalOffsetDriverConnection != null && object.Equals(externalOffsetDriverConnection.Sink, externalOffsetDriver))
			{
				externalOffsetDriverConnection.Offset = viewModel.DriverViewModel.Offset;
			}
		}

		/// <summary>
		/// Being an iterator, none of this runs until the result is enumerated. Each enumeration
		/// first drops all earlier driver subscriptions, then subscribes only the drivers it has
		/// reached; a partial enumeration leaves the rest unsubscribed.
		/// </summary>
		protected override IEnumerable<LinkedObject> GetAdditionalLinks()
		{
			foreach (var linkedDriver in linkedExternalOffsetDrivers)
			{
				linkedDriver.ObjectChanged -= OnExternalOffsetDriverChanged;
			}

			linkedExternalOffsetDrivers.Clear();

			IEnumerable<IExternalOffsetDriver> drivers = Reference.GetConnectionOpposites<IExternalOffsetDriver, IExternalOffsetDriverConnection>();

			foreach (var driver in drivers)
			{
				driver.ObjectChanged += OnExternalOffsetDriverChanged;

				linkedExternalOffsetDrivers.Add(driver);
				// Static drivers get a fixed image; the others use the image from their
				// DefaultImage attribute. The owner fields describe the driver's kinematic machine
				// and its controller.
				yield return new LinkedObject
				{
					Name = driver.DefaultName(),
					Image = driver.IsStatic
						? Properties.Resources.StaticExternalOffsetDriver
						: DefaultImageAttribute.GetValue(driver),
					OwnerImage = ViewModelHelper.GetImage(driver.KinematicNode.KinematicMachine),
					OwnerName = driver.KinematicNode.KinematicMachine.DefaultName(),
					OwnerControllerName = string.Format("({0})", driver.KinematicNode.KinematicMachine.Controller.DefaultName())
				};
			}
		}

		/// <summary>
		/// Enabled only for a frame reference that has no geometric frame yet, whose owner is a
		/// kinematic machine with a controller in a team, and which has at least one motion master
		/// to link to.
		/// </summary>
		private bool CanConvertToLinked()
		{
			IFrameReference frameReference = Reference as IFrameReference;
			if (frameReference == null)
			{
				return false;
			}

			if (frameReference.GeometricFrame != null)
			{
				return false;
			}

			IKinematicMachine machine = ToolBaseManagementService.GetOwner(Reference) as IKinematicMachine;
			if (machine == null ||
				machine.Controller == null ||
				machine.Controller.Team == null)
			{
				return false;
			}

			return machine.MotionMasters.Any();
		}

		private bool CanFillFrameDataFromClipboard()
		{
			return ClipboardHelper.ClipboardContainsFrameData() || ClipboardHelper.ClipboardContainsMeasurementData();
		}

		/// <summary>
		/// Repeats the frame-reference and controller checks because the command can be executed
		/// directly. It does not recheck the geometric frame or the motion masters.
		/// </summary>
		private void ConvertToLinked()
		{
			IFrameReference frameReference = Reference as IFrameReference;
			if (frameReference == null)
			{
				return;
			}

			IKinematicMachine machine = ToolBaseManagementService.GetOwner(Reference) as IKinematicMachine;
			if (machine == null ||
				machine.Controller == null ||
				machine.Controller.Team == null)
			{
				return;
			}

			var command = CommandProvider.GetCommand<IAddLkBaseCommand>();

			var viewModel = new MachineSelectionViewModel(machine.MotionMasters);
			var dialog = new MachineSelectionDialog(viewModel);

			if (TheApplication.ShowWpfDialog(dialog) == true)
			{
				IKinematicMachine motionMaster = viewModel.SelectedMachine;

				// The command returns an existing linked base for the chosen motion master or
				// creates one, and it becomes this reference's geometric frame.
				frameReference.GeometricFrame =
					command.GetOrCreateLinkedBase(motionMaster);
			}
		}

		/// <summary>
		/// Measurement data takes precedence over plain frame data. Only the parts that are present
		/// are written, so a measurement without load data leaves Reference.LoadData unchanged.
		/// </summary>
		private void FillFrameDataFromClipboard(object obj)
		{
			IMeasurementData measurementData = ClipboardHelper.GetMeasurementDataFromClipboard();

			if (measurementData != null)
			{
				if (measurementData.Offset.HasValue)
				{
					Reference.Frame = measurementData.Offset.Value;
				}

				if (measurementData.LoadData.HasValue)
				{
					Reference.LoadData = measurementData.LoadData.Value;
				}
			}
			else
			{
				Frame? frameData = ClipboardHelper.GetFrameDataFromClipboard();
				if (frameData.HasValue)
				{
					Reference.Frame = frameData.Value;
				}
			}
		}

		/// <summary>
		/// Any change on a linked driver re-raises IsLinked and LinkedObjects, so bound views query
		/// them again.
		/// </summary>
		private void OnExternalOffsetDriverChanged(object sender, ObjectChangedEventArgs e)
		{
			FirePropertyChanged(() => IsLinked);
			FirePropertyChanged(() => LinkedObjects);
		}

		private bool CanConvertToExternalTool()
		{
			return Reference is IFrameReference;
		}

		private void ConvertToExternalTool()
		{
			((NodeFrameReferencesViewModel)Parent).ConvertToExternalTool(Reference);
		}

		private bool CanConvertToBase()
		{
			IFrameReference frameReference = Reference as IFrameReference;
			// True for every non-frame reference, such as a TCP, and for frame references that
			// ToolBaseHelper considers undefined.
			return frameReference == null || ToolBaseHelper.IsUndefinedObject(frameReference);
		}

		private void ConvertToBase()
		{
			((NodeFrameReferencesViewModel)Parent).ConvertToBase(Reference);
		}

		private void FindUsage(object o)
		{
			// Looks up the editor command by its registered name and runs it with this reference
			// as the target.
			Reference.GetService<ISyritiaCommandManager>().GetCommandInfo("KrlEditor.FindUsages").Command.Execute(null, Reference);
		}
	}
}
