/*
 * Carries the settings for updating one controller. The constructor fixes the controller and its
 * update handler, while device info, project, downloaded file and helper strategies are filled in
 * later through public setters. UpdateWorkflowData keeps a list of these, and MergeUpdateHandler
 * reads ControllerToUpdate and FileInfo from it.
 */
using System;
using System.IO;
using BelneVel.Atoms.Device;
using BelneVel.CellConfiguration.Contracts;
using BelneVel.Contracts;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.WorkVisualCommonUI.OnlineAccess;
using BelneVel.WorkVisualCommonUI.Progress;

namespace BelneVel.CellConfiguration.UpdateLogic
{
    public class ControllerUpdateInformation
    {
        /// <summary>
        /// Neither argument is checked for null, and both setters are private, so outside code
        /// cannot replace these two values later.
        /// </summary>
        public ControllerUpdateInformation(IDeviceController controller, IUpdateHandler updateHandler)
        {
            this.ControllerToUpdate = controller;
            this.UpdateHandler = updateHandler;
        }

        public IDeviceController ControllerToUpdate { get; private set; }

        public IProgressReporter ProgressReporter { get; set; }

        public DeviceInfo DeviceInfo { get; set; }

        public IDeviceInfoBuilder DeviceInfoBuilder { get; set; }

        [Obsolete]
        public Func<DeviceInfo, ProjectInfo, FileInfo> DownloadFunction { get; set; }

        public IDownloadManager DownloadManager { get; set; }

        public Func<FileInfo, IDeviceController> ExtractFunction { get; set; }

        /// <summary>
        /// Passed on unchanged, even when null, as the value stored under ControllerToUpdate in the
        /// merge command's dictionary.
        /// </summary>
        public FileInfo FileInfo { get; set; }

        public IProjectInfoSelectionStrategy ProjectInfoSelectionStrategy { get; set; }

        public IUpdateHandler UpdateHandler { get; private set; }

        public ProjectInfo ProjectInfo { get; set; }
    }
}
