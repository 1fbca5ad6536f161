/*
 * View model for one tool entry under a machine, built on ReferenceViewModel and created from
 * either a TCP reference or a frame reference. When a TCP reference is a remote pin in a
 * cooperation, the cooperation manager's local pin becomes RemoteReference and supplies frame,
 * load data, Ldc and load mode; paste is then disabled and the rename dialog opens read-only.
 * Construction subscribes to change events of the owner object, the holding machine and the TCP,
 * all routed to OnReferenceChanged. OnReferenceChangedOverride then rebuilds the child view
 * models. Renaming runs a dialog and writes the result back through the tool-base management
 * service.
 */
using System.Collections.Generic;
using Syritia.Components;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.UIFramework;
using BelneVel.AFApplicationCore;
using BelneVel.Atoms;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.MadaConfiguration.Helpers;
using BelneVel.ToolBaseManagement.Properties;
using BelneVel.ToolBaseManagement.View.Dialogs;
using BelneVel.ToolBaseManagement.ViewModel.Dialogs;
using System.Windows.Input;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.ToolBaseManagement.ToolBaseManagementService;

namespace BelneVel.ToolBaseManagement.ViewModel
{
    public class ToolViewModel : ReferenceViewModel
    {
        /// <summary>
        /// Decides whether a TCP reference is a remote pin and maps a remote pin to its local pin.
        /// </summary>
        private readonly ICooperationManager cooperationManager;
        private ICommand copyToClipboard;
        private ICommand pasteFromClipBoard;
        private ICommand convertToWorkPieceCommand;
        private ICommand convertToToolCommand;
        private ICommand findUsagesCommand;

        /// <summary>
        /// RemoteReference is resolved first because every later step prefers it over Reference
        /// when it is set.
        /// </summary>
        public ToolViewModel(INodeReferencesContainer parent, ITcpReference tcpReference,
                             IToolBaseManagement toolBaseManagementService, ICommonResourceService2 resourceService, IUICommandProvider uiCommandProvider,
                             ICooperationManager cooperationManager) : base(parent, tcpReference, toolBaseManagementService, resourceService, uiCommandProvider)
        {
            this.cooperationManager = cooperationManager;
            RemoteReference = GetRemoteReference(Reference as ITcpReference);
            if (RemoteReference != null)
            {
                // Owner falls back to the physical root object when the reference has no
                // referenced object; with neither, no owner subscription is made.
                Owner = RemoteReference.ReferencedObject ?? RemoteReference.PhysicalRootObject;
                if (Owner != null)
                {
                    Owner.ObjectChanged += OnReferenceChanged;
                }

                // Machine is the holding machine of the physical object, or the physical object
                // itself when no holding machine is found.
                var physicalObject = ToolBaseManagementService.GetHoldingMachine(RemoteReference.PhysicalObject);
                Machine = physicalObject ?? RemoteReference.PhysicalObject;
                if (Machine != null)
                {
                    Machine.ObjectChanged += OnReferenceChanged;
                }
            }
            else
            {
                Owner = Reference.ReferencedObject ?? Reference.PhysicalRootObject;
                if (Owner != null)
                {
                    Owner.ObjectChanged += OnReferenceChanged;
                }

                var physicalObject = ToolBaseManagementService.GetHoldingMachine(Reference.PhysicalObject);
                Machine = physicalObject ?? Reference.PhysicalObject;
                if (Machine != null)
                {
                    Machine.ObjectChanged += OnReferenceChanged;
                }
            }

            // The TCP comes from the remote pin when there is one, so a cooperation entry tracks
            // changes to the remote side's TCP.
            Tcp = RemoteReference != null ? RemoteReference.Tcp : ((ITcpReference) Reference).Tcp;
            if (Tcp != null)
            {
                Tcp.ObjectChanged += OnReferenceChanged;
            }

            // Paste is prohibited whenever a remote pin is in use, so a cooperation frame cannot
            // be overwritten from the clipboard here.
            FrameViewModel = new FrameViewModel { Frame = ((IFrameTcpBaseReference) RemoteReference ?? Reference).Frame, IsPasteOperationProhibited = RemoteReference != null };
            var deviceController = ViewModelHelper.GetDeviceController(Machine);
            LdcViewModel = new LdcViewModel { Ldc = ((IFrameTcpBaseReference)RemoteReference ?? Reference).Ldc };
            LoadDataViewModel = new LoadDataViewModel { LoadData = ((IFrameTcpBaseReference)RemoteReference ?? Reference).LoadData };
            LoadDataDetermination = new LoadDataDeterminationViewModel
            {
                Mode = ((IFrameTcpBaseReference)RemoteReference ?? Reference).LoadMode,
                IsSupported= ToolBaseHelper.IsExtendedLoadDataSupported(deviceController.GetFirmwareVersion())
            };
        }

        /// <summary>
        /// RemoteReference is never set here and stays null, so the casts below always fall back to
        /// Reference, and no TCP change subscription is made.
        /// </summary>
        public ToolViewModel(INodeReferencesContainer parent, IFrameReference frameReference,
                             IToolBaseManagement toolBaseManagementService, ICommonResourceService2 resourceService, IUICommandProvider uiCommandProvider,
                             ICooperationManager cooperationManager) : base(parent, frameReference, toolBaseManagementService, resourceService, uiCommandProvider)
        {
            this.cooperationManager = cooperationManager;
            Owner = frameReference.ReferencedObject ?? Reference.PhysicalRootObject;
            if (Owner != null)
            {
                Owner.ObjectChanged += OnReferenceChanged;
            }

            var physicalObject = ToolBaseManagementService.GetHoldingMachine(Reference.PhysicalObject);
            Machine = physicalObject ?? Reference.PhysicalObject;
            if (Machine != null)
            {
                Machine.ObjectChanged += OnReferenceChanged;
            }

            FrameViewModel = new FrameViewModel { Frame = ((IFrameTcpBaseReference) RemoteReference ?? Reference).Frame, IsPasteOperationProhibited = RemoteReference != null };
            var deviceController = ViewModelHelper.GetDeviceController(Machine);
            LdcViewModel = new LdcViewModel { Ldc = frameReference.Ldc };
            LoadDataViewModel = new LoadDataViewModel { LoadData = frameReference.LoadData };
            LoadDataDetermination = new LoadDataDeterminationViewModel
            {                
                Mode = frameReference.LoadMode,
                IsSupported = ToolBaseHelper.IsExtendedLoadDataSupported(deviceController.GetFirmwareVersion())
            };
        }

        public ICommand CopyToClipboard
        {
            get
            {
                // Bundles the current frame, load data, Ldc and load mode into one clipboard
                // entry, all read when the command runs.
                return copyToClipboard ?? (copyToClipboard = new RelayCommand(
                    obj =>
                    ClipboardHelper.CopyMeasurementDataToClipboard(new MadaConfiguration.Helpers.MeasurementData(FrameViewModel.Frame, LoadDataViewModel.LoadData, LdcViewModel.Ldc, LoadDataDetermination.Mode))));
            }
        }

        public override bool HasError
        {
            get
            {
                // The && binds tighter than ||, so the tool-count check applies only to
                // non-external tools. With 16 tools, index 17 is an error unless the tool is
                // external, while index 0 is always an error.
                return Parent == null ||
                       Index <= 0 || Index > ToolBaseManagementService.GetToolsCount(Parent.Machine.Controller) && !ToolBaseManagementService.IsExternalTool(Reference as ITcpReference);
            }
        }

        public LoadDataViewModel LoadDataViewModel { get; private set; }

        public LdcViewModel LdcViewModel { get; private set; }

        public LoadDataDeterminationViewModel LoadDataDetermination { get; private set; }

        public ICommand PasteFromClipBoard
        {
            get
            {
                return pasteFromClipBoard ?? (pasteFromClipBoard = new RelayCommand(
                    FillFrameDataFromClipboard, CanFillFrameDataFromClipboard));
            }
        }

        public ICommand ConvertToWorkPieceCommand
        {
            get
            {
                return convertToWorkPieceCommand ?? (convertToWorkPieceCommand = new RelayCommand(
                    o => ConvertToWorkPiece(),p=>CanConvertToWorkPiece()));
            }
        }

        public ICommand FindUsagesCommand
        {
            get
            {
                // The command parameter is passed on but FindUsage does not use it.
                return findUsagesCommand ?? (findUsagesCommand = new RelayCommand(o=>FindUsage(o)));
            }
        }

        private void FindUsage(object o)
        {
            // Looks up a named command through the reference's command manager and runs it with
            // this reference as the target.
            Reference.GetService<ISyritiaCommandManager>().GetCommandInfo("KrlEditor.FindUsages").Command.Execute(null, Reference);
        }

        public ICommand ConvertToToolCommand
        {
            get
            {
                return convertToToolCommand ?? (convertToToolCommand = new RelayCommand(
                    o => ConvertToTool(),p=>CanConvertToTool()));
            }
        }

        public ITcpReference RemoteReference { get; private set; }
        public bool IsUndefinedObject { get { return ToolBaseHelper.IsUndefinedObject(Reference); } }

        /// <summary>
        /// RemoteReference is recomputed only for TCP references; for a frame reference it keeps
        /// its current value.
        /// </summary>
        protected override void OnReferenceChangedOverride()
        {
            if (Reference is ITcpReference reference)
            {
                RemoteReference = GetRemoteReference(reference);
            }

            FrameViewModel = new FrameViewModel { Frame = ((IFrameTcpBaseReference)RemoteReference ?? Reference).Frame, IsPasteOperationProhibited = RemoteReference != null };
            LoadDataViewModel = new LoadDataViewModel { LoadData = RemoteReference != null ? RemoteReference.LoadData : Reference.LoadData };
            LdcViewModel = new LdcViewModel { Ldc = RemoteReference != null ? RemoteReference.Ldc : Reference.Ldc };
            LoadDataDetermination = new LoadDataDeterminationViewModel
            {
                Mode = ((IFrameTcpBaseReference)RemoteReference ?? Reference).LoadMode,
                IsSupported = LoadDataDetermination.IsSupported
            };
        }

        protected override void OnRenameOverride()
        {
            // The dialog header names the path from the reference's physical object up to its
            // machine.
            var toolHeader = string.Format(Resources.EditTcpReferenceHeader,
                                           ViewModelHelper.GetParentPathToMachine(Reference.PhysicalObject));

            // The dialog shows the remote pin's values when one exists, so the user sees the data
            // that really applies.
            var tcpReference = RemoteReference ?? Reference;
            // Free numbers are fetched with the current index so the dialog can offer it along
            // with the unused ones.
            var viewModel = new TcpReferenceDialogViewModel(toolHeader, Parent.GetFreeNumbers(Index))
            {
                Frame = tcpReference.Frame,
                Index = Index,
                OriginalIndex = Index,
                LoadData = tcpReference.LoadData, 
                Ldc = tcpReference.Ldc,
                LoadMode = tcpReference.LoadMode,
                FrameName = Reference.DisplayName,
                IsReadOnly = RemoteReference != null,
                IsLoadDataDeterminationVisible = ToolBaseHelper.IsExtendedLoadDataSupported(Reference.Controller.GetFirmwareVersion())
            };
            viewModel.LoadDataViewModel.ComputeChecksum();

            // ShowWpfDialog returns a nullable bool; only an explicit true applies the changes,
            // while cancel or close leaves everything as it was.
            if (TheApplication.ShowWpfDialog(new TcpReferenceDialog(viewModel)) == true)
            {
                var frameChangeDescription = new FrameChangeDescription
                                             {
                                                 DisplayName = viewModel.FrameName,
                                                 Index = viewModel.Index,
                                                 UserDefinedName = true,
                                                 Frame = viewModel.Frame,
                                                 LoadData = viewModel.LoadData,
                                                 Ldc = viewModel.Ldc,
                                                 LoadMode = viewModel.LoadMode
                                             };

                // For a remote pin, frame and load data are reset to the remote values so the
                // dialog cannot change them. Name, index, Ldc and load mode still come from the
                // dialog, and the update is written to Reference.
                if (RemoteReference != null)
                {
                    frameChangeDescription.Frame = RemoteReference.Frame;
                    frameChangeDescription.LoadData = RemoteReference.LoadData;
                }

                // Silent is always set; whether dependent files are adjusted follows the dialog's
                // choice.
                var updateParams = new FrameChangeParameters { UpdateDependantFiles = viewModel.AdjustDependantFiles, Silent = true };
                ToolBaseManagementService.UpdateFrame(Reference, frameChangeDescription, updateParams);
                // Index may have changed in the dialog, and HasError depends on Index, so both are
                // announced.
                FirePropertyChanged(() => Index);
                FirePropertyChanged(() => HasError);
            }
        }

        /// <summary>
        /// Tool entries contribute no links beyond those of the base class.
        /// </summary>
        protected override IEnumerable<LinkedObject> GetAdditionalLinks()
        {
            yield break;
        }

        private bool CanFillFrameDataFromClipboard(object obj)
        {
            // Paste works only on non-remote entries and only when the clipboard holds measurement
            // data.
            return RemoteReference == null && ClipboardHelper.ClipboardContainsMeasurementData();
        }

        /// <summary>
        /// Each part of the measurement data is applied only if present, so partial clipboard data
        /// leaves the other fields unchanged. The values go straight onto Reference.
        /// </summary>
        private void FillFrameDataFromClipboard(object obj)
        {
            var measurementData = ClipboardHelper.GetMeasurementDataFromClipboard();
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

                if (measurementData.LoadDataReaction.HasValue)
                {
                    Reference.Ldc = measurementData.LoadDataReaction.Value;
                }

                if (measurementData.LoadMode.HasValue)
                {
                    Reference.LoadMode = measurementData.LoadMode.Value;
                }
            }
        }

        /// <summary>
        /// Returns null for anything that is not a remote pin; otherwise returns the local pin that
        /// stands for it.
        /// </summary>
        private ITcpReference GetRemoteReference(ITcpReference reference)
        {
            if (!cooperationManager.IsRemoteReferencePin(reference))
            {
                return null;
            }

            return cooperationManager.GetLocalReferencePin(reference);
        }

        /// <summary>
        /// Only TCP references can become workpieces. One without a TCP is allowed, and one whose
        /// TCP is a reference pin or measurement pin is not.
        /// </summary>
        private bool CanConvertToWorkPiece()
        {
            var tcpReference = Reference as ITcpReference;
            if (tcpReference == null)
            {
                return false;
            }

            if (tcpReference.Tcp == null)
            {
                return true;
            }

            return !tcpReference.Tcp.IsRefPin() && !tcpReference.Tcp.IsMeasurementPin();
        }

        /// <summary>
        /// Requires the parent to be a NodeTcpReferencesViewModel, since the cast throws for any
        /// other parent.
        /// </summary>
        private void ConvertToWorkPiece()
        {
            ((NodeTcpReferencesViewModel)Parent).ConvertToWorkpiece(Reference);
        }

        private bool CanConvertToTool()
        {
            // Allowed for every non-TCP reference, and for a TCP reference only when it is an
            // undefined object.
            return !(Reference is ITcpReference tcpReference) || ToolBaseHelper.IsUndefinedObject(tcpReference);
        }

        /// <summary>
        /// Like ConvertToWorkPiece, relies on the parent being a NodeTcpReferencesViewModel.
        /// </summary>
        private void ConvertToTool()
        {
            ((NodeTcpReferencesViewModel)Parent).ConvertToTool(Reference);
        }
    }
}
