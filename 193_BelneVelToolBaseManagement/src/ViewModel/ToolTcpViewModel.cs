/*
 * Presents one geometric TCP to the tool and base view, with its offset and load data mirrored
 * into a FrameViewModel and a LoadDataViewModel, and commands that copy, paste, edit or delete it.
 * Data flows both ways. The constructor seeds both child view models from the TCP, and edits to
 * the frame view model's Frame property are written back to ToolTcp.Offset. Every ObjectChanged
 * raised by the TCP pushes the current Offset and DefaultLoadData back into the children and
 * refreshes Header. The ObjectChanged subscription stays attached to the TCP until Dispose is
 * called.
 */
using System;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using Syritia.Components;
using Syritia.ObjectStore.Model;
using BelneVel.AFApplicationCore;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.CoreUtil.Windows;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.MadaConfiguration.Helpers;
using BelneVel.ToolBaseManagement.Properties;
using BelneVel.ToolBaseManagement.View.Dialogs;
using BelneVel.ToolBaseManagement.ViewModel.Dialogs;
using BelneVel.WorkVisualCommonUI.UICommands.Commands;

namespace BelneVel.ToolBaseManagement.ViewModel
{
    public class ToolTcpViewModel : NotifyPropertyChanged, IDisposable
    {
        private ICommand copyToClipboard;

        private ICommand deleteToolTcpCommand;

        private FrameViewModel frameViewModel;

        private ICommand pasteFromClipBoard;

        /// <summary>
        /// Frame is assigned inside the object initializer, before the FrameViewModel setter
        /// attaches its PropertyChanged handler, so seeding the frame does not write the offset
        /// back to the TCP.
        /// </summary>
        public ToolTcpViewModel(IGeometricTcp toolTcp, ICommonResourceService2 resourceService,
            IToolBaseManagement toolBaseManagement, IUICommandProvider uiCommandProvider)
        {
            ToolTcp = toolTcp;
            ResourceService = resourceService;
            ToolBaseManagementService = toolBaseManagement;
            UiCommandProvider = uiCommandProvider;
            ToolTcp.ObjectChanged += OnToolTcpObjectChanged;
            FrameViewModel = new FrameViewModel
                             {
                                 Frame = ToolTcp.Offset
                             };
            LoadDataViewModel = new LoadDataViewModel
                                {
                                    LoadData = ToolTcp.DefaultLoadData
                                };
        }

        /// <summary>
        /// Detaches from the TCP, so later changes to it no longer update Header or the child view
        /// models.
        /// </summary>
        public void Dispose()
        {
            ToolTcp.ObjectChanged -= OnToolTcpObjectChanged;
        }

        /// <summary>
        /// Measurement pins are the only TCPs reported as not deletable. This is separate from
        /// DeleteToolTcpCommand, whose CanDelete returns true for every TCP, so the command itself
        /// does not block measurement pins.
        /// </summary>
        public bool AllowDelete => !ToolBaseManagementService.IsMeasurementPin(ToolTcp);

        /// <summary>
        ///     Command to copy pose data to the clipboard.
        /// </summary>
        public ICommand CopyToClipboard => copyToClipboard ?? (copyToClipboard = new RelayCommand(obj =>
        {
            // The current frame and load data are copied together as one MeasurementData, which
            // PasteDataFromClipboard prefers over plain frame data when reading back.
            ClipboardHelper.CopyMeasurementDataToClipboard(new MeasurementData(FrameViewModel.Frame, LoadDataViewModel.LoadData));
        }));

        public ICommand DeleteToolTcpCommand => deleteToolTcpCommand
                                                ?? (deleteToolTcpCommand =
                                                    new RelayCommand(DeleteToolTcpWithDialog, CanDelete));

        public FrameViewModel FrameViewModel
        {
            get { return frameViewModel; }
            // Each assigned frame view model gets a handler that writes Frame changes to
            // ToolTcp.Offset.
            protected set
            {
                frameViewModel = value;
                frameViewModel.PropertyChanged += FrameViewModelOnPropertyChanged;
            }
        }

        /// <summary>
        /// Example: for a TCP named "Tool1" where IsMultiTrafoKinematic and IsExternalTool are both
        /// false, the header is just "Tool1". Otherwise a second line in parentheses is appended.
        /// </summary>
        public string Header => ToolTcp.DisplayName + GetHeaderDescription();

        public object ImageSource => ViewModelHelper.GetImage(ToolTcp, ResourceService);

        public LoadDataViewModel LoadDataViewModel { get; }

        /// <summary>
        ///     Command to paste pose data from the clipboard.
        /// </summary>
        public ICommand PasteFromClipBoard => pasteFromClipBoard ?? (pasteFromClipBoard = new RelayCommand(PasteDataFromClipboard, CanPasteFromClipboard));

        public ICommonResourceService2 ResourceService { get; set; }

        public IToolBaseManagement ToolBaseManagementService { get; set; }

        public IGeometricTcp ToolTcp { get; }

        public IUICommandProvider UiCommandProvider { get; set; }

        /// <summary>
        /// For a key event, only Return opens the dialog. Any other routed event always opens it.
        /// </summary>
        public void EditTcp(object sender, RoutedEventArgs e)
        {
            // If e was a key event ignore it if the key is not Return or Enter
            var keyEventArgument = e as KeyEventArgs;
            if (keyEventArgument != null && keyEventArgument.Key != Key.Return)
            {
                return;
            }

            var physicalObjectDisplayName = GetEditTcpDisplayName(ToolTcp.PhysicalObject);
            // The dialog is seeded with the TCP's current offset, name and load data. The TCP
            // changes only when the dialog returns true, so cancelling leaves it as it was.
            var viewModel = new TcpDialogViewModel(string.Format(Resources.EditTcpHeader, physicalObjectDisplayName))
                            {
                                Frame = ToolTcp.Offset,
                                FrameName = ToolTcp.DisplayName,
                                LoadData = ToolTcp.DefaultLoadData
                            };

            if (TheApplication.ShowWpfDialog(new TcpDialog(viewModel)) == true)
            {
                ToolTcp.Offset = viewModel.Frame;
                ToolTcp.DisplayName = viewModel.FrameName;
                ToolTcp.DefaultLoadData = viewModel.LoadData;
            }
        }

        /// <summary>
        /// Only Header is re-announced. Frame and load data are refreshed through
        /// OnToolTcpObjectChanged.
        /// </summary>
        public void Refresh()
        {
            FirePropertyChanged(() => Header);
        }

        private static string GetEditTcpDisplayName(IPhysicalObject physicalObject)
        {
            var node = physicalObject as IKinematicNode;
            // For a kinematic node, the machine's name is used, falling back to the node's own
            // name when it has no machine. A null physical object yields null, which string.Format
            // renders as empty text.
            return node == null ? physicalObject?.DisplayName : node.KinematicMachine?.DisplayName ?? node.DisplayName;
        }

        private bool CanDelete(object obj)
        {
            return true;
        }

        private bool CanPasteFromClipboard(object obj)
        {
            // Either clipboard format enables paste. PasteDataFromClipboard tries measurement data
            // first.
            return ClipboardHelper.ClipboardContainsFrameData() ||
                   ClipboardHelper.ClipboardContainsMeasurementData();
        }

        private void DeleteToolTcpWithDialog(object obj)
        {
            // Deletion is delegated to the IDeleteTcpCommand obtained from the command provider,
            // with the TCP as its parameter.
            UiCommandProvider.GetCommand<IDeleteTcpCommand>().Execute(ToolTcp);
        }

        private void FrameViewModelOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Only a change of the Frame property is written back to the TCP. Other notifications
            // from the frame view model are ignored.
            if (propertyChangedEventArgs.PropertyName == nameof(FrameViewModel.Frame))
            {
                ToolTcp.Offset = FrameViewModel.Frame;
            }
        }

        private void OnToolTcpObjectChanged(object sender, ObjectChangedEventArgs e)
        {
            FirePropertyChanged(() => Header);
            // Both child view models are overwritten with the TCP's values. Load data edited in
            // LoadDataViewModel is never written to the TCP by this class, so such edits are
            // replaced here.
            FrameViewModel.Frame = ToolTcp.Offset;
            LoadDataViewModel.LoadData = ToolTcp.DefaultLoadData;
        }

        /// <summary>
        ///     Pastes data from the clipboard into the tcp.
        /// </summary>
        /// <param name="obj"></param>
        private void PasteDataFromClipboard(object obj)
        {
            // Measurement data wins over plain frame data. A missing Offset becomes Frame.Zero and
            // missing load data becomes LoadData.Empty, so a measurement paste always overwrites
            // both. When neither format is present, nothing changes.
            var measurementData = ClipboardHelper.GetMeasurementDataFromClipboard();
            if (measurementData == null)
            {
                var frame = ClipboardHelper.GetFrameDataFromClipboard();
                if (frame != null)
                {
                    // A frame-only paste changes the offset and keeps the existing load data.
                    ToolTcp.Offset = frame.GetValueOrDefault(Frame.Zero);
                }
            }
            else
            {
                ToolTcp.Offset = measurementData.Offset.GetValueOrDefault(Frame.Zero);
                ToolTcp.DefaultLoadData = measurementData.LoadData.GetValueOrDefault(Atoms.PhysicalObject.LoadData.Empty);
            }
        }

        private string GetHeaderDescription()
        {
            // The IsMultiTrafoKinematic check runs first, so an owner description takes precedence
            // over the external tool label.
            if (ToolBaseManagementService.IsMultiTrafoKinematic(ToolTcp))
            {
                return $"\n({ToolBaseManagementService.GetOwnerDescription(ToolTcp)})";
            }
            return IsExternalTool() ? "\n(" + Resources.ExternalTool + ")" : string.Empty;
        }

        private bool IsExternalTool()
        {
            // Ref pins, measurement pins and TCPs without a physical object are never labelled
            // external.
            if (ToolTcp.PhysicalObject == null || ToolTcp.IsRefPin() || ToolTcp.IsMeasurementPin())
            {
                return false;
            }
            var kinematic = ToolBaseManagementService.GetHoldingMachine(ToolTcp.PhysicalObject);
            // Any other TCP counts as external when no machine holds its physical object or the
            // holding machine is not a robot.
            return kinematic == null || !kinematic.IsRobot;
        }
    }
}
