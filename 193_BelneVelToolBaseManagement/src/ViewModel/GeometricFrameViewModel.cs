/*
 * Edits a single geometric frame and keeps it in two-way sync with a FrameViewModel. Edits in
 * FrameViewModel are written to GeometricFrame.Offset, and ObjectChanged on the frame pushes
 * Offset back and refreshes Header. Dispose removes the ObjectChanged handler, so it must run when
 * the view model is dropped. Copy and paste go through ClipboardHelper, and delete goes through a
 * UI command.
 */
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using BelneVel.AFApplicationCore;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.CoreUtil.Windows;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.MadaConfiguration.Helpers;
using BelneVel.ToolBaseManagement.View.Dialogs;
using BelneVel.ToolBaseManagement.ViewModel.Dialogs;
using BelneVel.WorkVisualCommonUI.UICommands.Commands;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using ICommand = System.Windows.Input.ICommand;

namespace BelneVel.ToolBaseManagement.ViewModel
{
	public class GeometricFrameViewModel : NotifyPropertyChanged, IDisposable
	{
		private ICommand copyToClipboard;
		private ICommand deleteGeometricFrameObjectCommand;
		private FrameViewModel frameViewModel;
		private ICommand pasteFromClipBoard;

		public GeometricFrameViewModel(IGeometricFrame geometricFrame, IToolBaseManagement toolBaseManagement, IUICommandProvider uiCommandProvider)
		{
			ToolBaseManagement = toolBaseManagement;
			GeometricFrame = geometricFrame;
			UiCommandProvider = uiCommandProvider;
			FrameViewModel = new FrameViewModel { Frame = GeometricFrame.Offset };
			GeometricFrame.ObjectChanged += OnGeometricFrameChanged;
		}

		public void Dispose()
		{
			GeometricFrame.ObjectChanged -= OnGeometricFrameChanged;
		}

		/// <summary>
		/// Flange bases cannot be deleted; the delete command itself stays enabled, because
		/// CanDelete always returns true.
		/// </summary>
		public bool AllowDelete { get { return !ToolBaseManagement.IsFlangeBase(GeometricFrame); } }

		public ICommand CopyToClipboard
		{
			get { return copyToClipboard ?? (copyToClipboard = new RelayCommand(o => OnCopyToClipboard())); }
		}

		public ICommand DeleteGeometricFrameObjectCommand
		{
			get
			{
				return deleteGeometricFrameObjectCommand ??
						(deleteGeometricFrameObjectCommand = new RelayCommand(DeleteGeometricFrameObject, CanDelete));
			}
		}

		public FrameViewModel FrameViewModel
		{
			get { return frameViewModel; }
			// Each assignment hooks FrameViewModelOnPropertyChanged, which is what writes user
			// edits back into the geometric frame.
			protected set
			{
				frameViewModel = value;
				frameViewModel.PropertyChanged += FrameViewModelOnPropertyChanged;
			}
		}

		public IGeometricFrame GeometricFrame { get; private set; }

		public string Header
		{ get { return GeometricFrame.DisplayName + GetHeaderDescription(); } }

		public object ImageSource { get { return DefaultImageAttribute.GetValue(GeometricFrame); } }

		public ICommand PasteFromClipBoard
		{
			get
			{
				return pasteFromClipBoard ??
						(pasteFromClipBoard = new RelayCommand(o => PasteDataFromClipboard(), o => CanPasteFromClipboard()));
			}
		}

		public IToolBaseManagement ToolBaseManagement { get; set; }

		public IUICommandProvider UiCommandProvider { get; set; }

		/// <summary>
		/// Used for both mouse and keyboard events: key events other than Return are ignored, and
		/// all other event types open the dialog.
		/// </summary>
		public void EditGeometricFrame(object sender, RoutedEventArgs e)
		{
			var eKeyboardEventArgs = e as KeyEventArgs;
			if (eKeyboardEventArgs != null && eKeyboardEventArgs.Key != Key.Return)
			{
				return;
			}

			String editDialogDisplayName = GetEditDialogDisplayName(GeometricFrame.PhysicalObject);
			var viewModel = new GeometricFrameDialogViewModel(
					String.Format(Properties.Resources.EditGeometricFrame, editDialogDisplayName))
			{
				Frame = GeometricFrame.Offset,
				FrameName = GeometricFrame.DisplayName
			};

			var dialog = new GeometricFrameDialog(viewModel);
			// The name and offset are written only when the dialog is confirmed.
			if (TheApplication.ShowWpfDialog(dialog) == true)
			{
				GeometricFrame.DisplayName = viewModel.FrameName;
				GeometricFrame.Offset = viewModel.Frame;
			}
		}

		public void Refresh()
		{
			FirePropertyChanged(() => Header);
		}

		private static string GetEditDialogDisplayName(IPhysicalObject physicalObject)
		{
			// For a kinematic node, the machine's name is used when the node has a machine, and
			// otherwise the node's own name. Other objects use their own name, and a null object
			// gives an empty string.
			var eKinematicNode = physicalObject as IKinematicNode;
			if (eKinematicNode == null)
			{
				return physicalObject != null ? physicalObject.DisplayName : string.Empty;
			}

			return eKinematicNode.KinematicMachine?.DisplayName ?? eKinematicNode.DisplayName;
		}

		private bool CanDelete(object obj)
		{
			return true;
		}

		private bool CanPasteFromClipboard()
		{
			return ClipboardHelper.ClipboardContainsFrameData() ||
					ClipboardHelper.ClipboardContainsMeasurementData();
		}

		private void DeleteGeometricFrameObject(object obj)
		{
			UiCommandProvider.GetCommand<IDeleteGeometricFrameCommand>().Execute(GeometricFrame);
		}

		private void FrameViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
		{
			// Only the Frame property is mirrored back; other FrameViewModel notifications are
			// ignored.
			if (propertyChangedEventArgs.PropertyName == "Frame")
			{
				GeometricFrame.Offset = FrameViewModel.Frame;
			}
		}

		private void OnCopyToClipboard()
		{
			if (GeometricFrame.PhysicalObject == null)
			{
				// Ist die Base anders gebunden wie ein PhysicalObject, dann einfach die
				// Daten in die Zwishenablage kopieren.
				ClipboardHelper.CopyFrameDataToClipboard(FrameViewModel.Frame);
				return;
			}

			// With a physical object, the clipboard gets measurement data that pairs the frame
			// with that object's default load data.
			ClipboardHelper.CopyMeasurementDataToClipboard(
					new MeasurementData(FrameViewModel.Frame,
						GeometricFrame.PhysicalObject.DefaultLoadData));
		}

		private void OnGeometricFrameChanged(object sender, ObjectChangedEventArgs e)
		{
			FirePropertyChanged(() => Header);
			FrameViewModel.Frame = GeometricFrame.Offset;
		}

		private void PasteDataFromClipboard()
		{
			IMeasurementData measurementData = ClipboardHelper.GetMeasurementDataFromClipboard();

			if (measurementData == null)
			{
				Frame? frameData = ClipboardHelper.GetFrameDataFromClipboard();
				// Unlike the base entry's paste, missing data is not skipped: the offset resets to
				// Frame.Zero. Measurement data is preferred when it is present.
				GeometricFrame.Offset = frameData ?? Frame.Zero;
			}
			else
			{
				GeometricFrame.Offset = measurementData.Offset ?? Frame.Zero;
			}
		}

		private string GetHeaderDescription()
		{
			// A multi-transformation owner description takes precedence over the workpiece label.
			if (ToolBaseManagement.IsMultiTrafoKinematic(GeometricFrame))
			{
				return "\n(" + ToolBaseManagement.GetOwnerDescription(GeometricFrame) + ")";
			}
			if (IsWorkpiece())
			{
				return "\n(" + Properties.Resources.WorkPiece + ")";
			}
			return string.Empty;
		}

		/// <summary>
		/// A frame counts as a workpiece only when it has a physical object, is not a flange base,
		/// and that object is held by a machine flagged as a robot.
		/// </summary>
		private bool IsWorkpiece()
		{
			if (GeometricFrame.PhysicalObject == null ||
				GeometricFrame.IsFlangeBase())
			{
				return false;
			}

			IKinematicMachine machine = ToolBaseManagement.GetHoldingMachine(GeometricFrame.PhysicalObject);

			if (machine != null && machine.IsRobot)
			{
				return true;
			}
			return false;
		}
	}
}
