/*
 * Merges the safety configuration of one device controller into another. ComputePreview stores the
 * target and source controllers and checks that both share a safety configuration revision. It
 * then builds SafetyConfigNodes: one base node comparing activation code, checksum and safety IDs,
 * followed by one node per parameter group comparing parameter values read from each controller's
 * archive. The option and filter members read and write flags across those nodes, so
 * ComputePreview must run before them. CompleteMerge copies the source's archive files into the
 * target's repository when the first node is set to take the source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Controls;
using Syritia.Archive;
using Syritia.Components;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.Windows;
using BelneVel.Merge;
using BelneVel.Merge.UI;
using BelneVel.Diff.Service.Safety;
using BelneVel.Diff.Properties;
using BelneVel.SafetyConfig.ParameterService.ParameterValue;
using BelneVel.SafetyConfig.ViewModel;
using BelneVel.SafetyConfig.ViewModel.Model;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.AtomsServices.Commands;
using ISafetyParameterValue = BelneVel.SafetyConfig.Repositories.ParameterValueRepositories.IParameterValue;
using ParameterValue = BelneVel.SafetyConfig.Repositories.ParameterValueRepositories.ParameterValue;
using SafeGridParameters = BelneVel.SafetyConfig.SafeGridParameters;
using SafetyConfigParameterComparator = BelneVel.SafetyConfig.ViewModel.SafetyConfigParameterComparator;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.DirectoryResource;

namespace BelneVel.Diff.ContextMerge.Safety
{
    [View(typeof(SafetyConfigMergeView))]
    [UsedImplicitly]
    public class SafetyConfigMergeContext : NotifyPropertyChanged, IMergeContext, IMergeOptions, IMergeFilters
    {
        private readonly ICommonResourceService2 commonResourceService;
        private readonly ISafetyPersistenceProvider safetyPersistenceProvider;
        private readonly IUIFramework2 uiFramework;
        private IMergeNode selectedNode;
        private IDeviceController targetController;
        private IDeviceController sourceController;
        /// <summary>
        /// Group name shared by the base node and by every row built in
        /// GetBaseSafetyConfigParameterData, which keeps those rows under one header.
        /// </summary>
        private readonly string safetyBaseParameterGroupName = "Safety configuration";
        /// <summary>
        /// Firmware threshold that decides whether a controller shows an activation code or a
        /// checksum in the base node. Version comparison puts 8.6 below 8.6.0, so controllers
        /// reporting either 8.6 or 8.6.0 pass.
        /// </summary>
        private readonly Version referenceVersion = new Version(8, 6);
        /// <summary>
        /// Key of the UI framework context that holds the active controller; IsAvailable refuses
        /// merges into that controller.
        /// </summary>
        private const string ActiveDeviceControllerContextName = "BelneVel.ActiveDeviceController";

        /// <summary>
        /// Null until ComputePreview runs; after that the first entry is the base-configuration
        /// node, followed by one node per parameter group.
        /// </summary>
        public List<SafetyConfigMergeNodeViewModel> SafetyConfigNodes { get; set; }

        public SafetyConfigMergeContext([NotNull]ICommonResourceService2 commonResourceService,
                                        [NotNull]IUIFramework2 uiFramework)
        {
            this.commonResourceService = commonResourceService ?? throw new ArgumentNullException(nameof(commonResourceService));
            this.uiFramework = uiFramework ?? throw new ArgumentNullException(nameof(uiFramework));
            // The persistence provider is created here rather than passed in. It reads safety
            // descriptions, activation codes and checksums for both controllers.
            this.safetyPersistenceProvider = new SafetyPeristenceProvider();
        }

        public IMergeNode SelectedNode
        {
            get
            {
                return selectedNode;
            }
            set
            {
                // Returning on an equal value avoids a change notification when the selection is
                // set to the node it already holds.
                if (Equals(value, selectedNode))
                {
                    return;
                }
                selectedNode = value;
                FirePropertyChanged(() => SelectedNode);
            }
        }

        public string Description
        {
            get { return Resources.SafetyConfigMergeContextDescription; }
        }

        public string DisplayName
        {
            get { return Resources.SafetyConfigMergeContextDisplayName; }
        }

        public object Icon
        {
            get { return Resources.WindowSafetyConfig; }
        }

        /// <summary>
        /// Completion is never blocked here; CompleteMerge itself decides from the node selection
        /// whether anything is written.
        /// </summary>
        public bool CanCompleteMerge()
        {
            return true;
        }

        public void CompleteMerge()
        {
            // The first node is the base-configuration node added by ComputePreview; this call
            // throws if ComputePreview has not yet set SafetyConfigNodes.
            SafetyConfigMergeNodeViewModel safetyConfigMergeNode = this.SafetyConfigNodes.FirstOrDefault();
            // Proceeds when the base node takes the source, and also when the list is empty,
            // because a null node makes the comparison null != false, which is true.
            if (safetyConfigMergeNode?.SourceSelected != false)
            {
                // Repositories are looked up from the controllers stored by ComputePreview, so
                // that call must come before this one.
                IArchiveFolder targetRepository = this.GetRepository(this.targetController);
                IArchiveFolder sourceRepository = this.GetRepository(this.sourceController);
                using (IDirectoryResource targetDir = new TemporaryDirectoryResource())
                using (IDirectoryResource sourceDir = new TemporaryDirectoryResource())
                {
                    // SaveTargetProject reads its files from the source folder, so this copy must
                    // finish first, and the write must happen before the using blocks dispose the
                    // folders.
                    targetRepository.Copy(new DirectoryInfo(targetDir.DirectoryPath));
                    sourceRepository.Copy(new DirectoryInfo(sourceDir.DirectoryPath));
                    this.SaveTargetProject(targetRepository, sourceDir);
                }
            }
        }

        public PreviewData ComputePreview([NotNull] object target, [NotNull] object source)
        {
            // Because of the as-cast, any object that is not an IDeviceController raises
            // ArgumentNullException, not only null. The stored controllers are reused later by
            // CompleteMerge.
            this.targetController = target as IDeviceController ?? throw new ArgumentNullException(nameof(target));
            this.sourceController = source as IDeviceController ?? throw new ArgumentNullException(nameof(source));
            return this.ComputePreview();
        }

        public void DiscardMerge()
        {
        }

        public AvailabilityData IsAvailable(object target, object source)
        {
            // Returns unavailable when either argument is not a controller or has no firmware
            // version; the base node later parses both versions.
            IDeviceController targetController = target as IDeviceController;
            IDeviceController sourceController = source as IDeviceController;

            if (targetController == null || targetController.FirmwareVersion == null || sourceController == null || sourceController.FirmwareVersion == null)
            {
                return new AvailabilityData
                {
                    Available = false,
                    NotAvailableReason = Merge.Properties.Resources.AvailabilityNoControllers
                };
            }

            // Merging into the controller that is active in the UI is refused, compared by
            // reference; the source controller may be the active one.
            bool isActive = ReferenceEquals(this.uiFramework.GetContext(ActiveDeviceControllerContextName).Value, targetController);
            return new AvailabilityData
            {
                Available = !isActive,
                NotAvailableReason = isActive ? Merge.Properties.Resources.AvailabilityControllerShouldNotBeActive : string.Empty
            };
        }

        public void PrepareMerge(object target, object source)
        {
        }

        public bool ShowOnlyChanges { get; set; }

        public bool SupportsSelectSource
        {
            get { return true; }
        }

        public bool SupportsSelectTarget
        {
            get { return true; }
        }

        public bool SupportsShowOnlyChanges
        {
            get { return true; }
        }

        public void SelectSource()
        {
            this.UpdateSelection(true);
        }

        public void SelectTarget()
        {
            this.UpdateSelection(false);
        }

        public bool CanShowAdd
        {
            get
            {
                // True if any node offers this filter. Like the other flags, it needs
                // SafetyConfigNodes to have been set by ComputePreview.
                return this.SafetyConfigNodes.Any(fn => fn.CanShowAdd);
            }
        }

        public bool CanShowChange
        {
            get
            {
                return this.SafetyConfigNodes.Any(fn => fn.CanShowChange);
            }
        }

        public bool CanShowDelete
        {
            get
            {
                return this.SafetyConfigNodes.Any(fn => fn.CanShowDelete);
            }
        }

        public bool CanShowNone
        {
            get
            {
                return this.SafetyConfigNodes.Any(fn => fn.CanShowNone);
            }
        }

        public bool ShowAdd
        {
            get
            {
                return this.SafetyConfigNodes.Any(fn => fn.ShowAdd);
            }
            set
            {
                // Pushes the value to every node and raises the change for SafetyConfigNodes, not
                // for ShowAdd itself; the other three setters do the same.
                this.SafetyConfigNodes.ForEach(fn => fn.ShowAdd = value);
                this.FirePropertyChanged(() => this.SafetyConfigNodes);
            }
        }

        public bool ShowChange
        {
            get
            {
                return this.SafetyConfigNodes.Any(fn => fn.ShowChange);
            }
            set
            {
                this.SafetyConfigNodes.ForEach(fn => fn.ShowChange = value);
                this.FirePropertyChanged(() => this.SafetyConfigNodes);
            }
        }

        public bool ShowDelete
        {
            get
            {
                return this.SafetyConfigNodes.Any(fn => fn.ShowDelete);
            }
            set
            {
                this.SafetyConfigNodes.ForEach(fn => fn.ShowDelete = value);
                this.FirePropertyChanged(() => this.SafetyConfigNodes);
            }
        }

        public bool ShowNone
        {
            get
            {
                return this.SafetyConfigNodes.Any(fn => fn.ShowNone);
            }
            set
            {
                this.SafetyConfigNodes.ForEach(fn => fn.ShowNone = value);
                this.FirePropertyChanged(() => this.SafetyConfigNodes);
            }
        }

        private PreviewData ComputePreview()
        {
            // Controllers whose safety configuration revisions differ are rejected with
            // MergeContextException before any node is built.
            if (SafeGridParameters.DeviceDescriptionRevision.GetSafetyConfigRevision(this.targetController) != SafeGridParameters.DeviceDescriptionRevision.GetSafetyConfigRevision(this.sourceController))
            {
                throw new MergeContextException(Resources.SafetyConfigComparerError);
            }

            // The list is replaced on every preview, so selections made in an earlier preview are
            // dropped.
            this.SafetyConfigNodes = new List<SafetyConfigMergeNodeViewModel>();

            var safetyDeviceBaseConfigNode = this.CreateSafetyDeviceBaseConfiguration();            
            var safetyConfigParameterData = this.CreateSafetyConfigParameterDifferenceList();
           
            this.SafetyConfigNodes.Add(safetyDeviceBaseConfigNode);
            this.SafetyConfigNodes.AddRange(safetyConfigParameterData);


            // The preview result depends only on the base node. If the base node has no merge
            // action, the preview reports no changes, even when parameter-group nodes differ.
            MergeChangeType state = safetyDeviceBaseConfigNode.MergeAction == MergeAction.None ? MergeChangeType.None : MergeChangeType.Changes;
            return new PreviewData
            {
                ChangeType = state,
                Text = safetyDeviceBaseConfigNode.MergeAction == MergeAction.None ? BelneVel.Merge.Properties.Resources.PreviewNoModifications : BelneVel.Merge.Properties.Resources.PreviewHasModifications
            };
        }

        /// <summary>
        /// Builds one node per safety parameter group. For each target parameter it finds the
        /// source parameter with the same ParameterId (null when absent). It adds the pair under
        /// the group node whose TargetName equals the parameter's group name, creating that node
        /// first when the group is new. Only parameters in TargetSafetyConfigParameters drive the
        /// loop.
        /// </summary>
        private IList<SafetyConfigMergeNodeViewModel> CreateSafetyConfigParameterDifferenceList()
        {
            var safetyConfigMergeNodeViewModels = new List<SafetyConfigMergeNodeViewModel>();

            using (IDirectoryResource targetDir = new TemporaryDirectoryResource())
            using (IDirectoryResource sourceDir = new TemporaryDirectoryResource())
            {
                // Same revision check as ComputePreview, made here before any archive file is
                // copied.
                if (SafeGridParameters.DeviceDescriptionRevision.GetSafetyConfigRevision(this.targetController) != SafeGridParameters.DeviceDescriptionRevision.GetSafetyConfigRevision(this.sourceController))
                {
                    throw new MergeContextException(Resources.SafetyConfigComparerError);
                }
                // Each controller gets its own temporary folder, because both copies use the same
                // safety file name.
                ParameterValueService targetParameterValueService = LoadSafetyParameterValueService(this.targetController, targetDir);
                ParameterValueService sourceParameterValueService = LoadSafetyParameterValueService(this.sourceController, sourceDir);

                IList<ISafetyParameterValue> targetSafetyParameterValues = targetParameterValueService.GetAllParameters();
                IList<ISafetyParameterValue> sourceSafetyParameterValues = sourceParameterValueService.GetAllParameters();
                // The target revision stands for both controllers, since the check above ensured
                // the two revisions are equal.
                SafetyConfigParameterComparator.SafetyConfigParameterComparer safetyConfigParameterComparer = new SafetyConfigParameterComparator.SafetyConfigParameterComparer(
                    SafeGridParameters.DeviceDescriptionRevision.GetSafetyConfigRevision(this.targetController),
                    targetSafetyParameterValues,
                    sourceSafetyParameterValues);

                foreach (ISafetyConfigParameterData targetSafetyConfigParameter in safetyConfigParameterComparer.TargetSafetyConfigParameters)
                {
                    var sourceConfigParameter = safetyConfigParameterComparer.SourceSafetyConfigParameters.FirstOrDefault(x => x.ParameterValue.ParameterId == targetSafetyConfigParameter.ParameterValue.ParameterId);

                    // Group nodes are matched by TargetName. For example, parameters in groups A,
                    // A, B give two nodes: A with two children and B with one.
                    SafetyConfigMergeNodeViewModel safetyConfigMergeNodeViewModel = safetyConfigMergeNodeViewModels.FirstOrDefault(x => x.TargetName.Equals(targetSafetyConfigParameter.SafetyParameterGroupName));
                    if (safetyConfigMergeNodeViewModel != null)
                    {
                        safetyConfigMergeNodeViewModel.AddChildrenList(targetSafetyConfigParameter, sourceConfigParameter);
                    }
                    else
                    {
                        // A new group's header node is built from the first parameter met in that
                        // group, which is then also added as its first child.
                        safetyConfigMergeNodeViewModel = new SafetyConfigMergeNodeViewModel(new SafetyConfigMergeNode(null, targetSafetyConfigParameter, sourceConfigParameter));
                        safetyConfigMergeNodeViewModel.AddChildrenList(targetSafetyConfigParameter, sourceConfigParameter);

                        safetyConfigMergeNodeViewModels.Add(safetyConfigMergeNodeViewModel);
                    }
                }
            }

            return safetyConfigMergeNodeViewModels;
        }

        /// <summary>
        /// Builds the expanded node that lists device-level data side by side. Depending on
        /// firmware, it shows the activation code, the checksum or both, followed by the EtherCAT
        /// and PROFINET safety IDs. The text of the NotAvailable resource is passed as a fallback
        /// when reading activation codes and checksums.
        /// </summary>
        private SafetyConfigMergeNodeViewModel CreateSafetyDeviceBaseConfiguration()
        {
            SafetyConfigParameterData baseParameterData = new SafetyConfigParameterData() { SafetyParameterGroupName = this.safetyBaseParameterGroupName };
            var safetyConfigMergeNodeViewModel = new SafetyConfigMergeNodeViewModel(new SafetyConfigMergeNode(null, baseParameterData, baseParameterData)) { IsExpanded = true };

            ISafetyPersistence targetSafetyPersistence = this.safetyPersistenceProvider.GetSafetyPersistence(this.targetController);
            ISafetyPersistence sourceSafetyPersistence = this.safetyPersistenceProvider.GetSafetyPersistence(this.sourceController);

            ISafetyDescription targetSafetyDeviceDescription = targetSafetyPersistence.LoadSafetyDeviceDescription();
            ISafetyDescription sourceSafetyDeviceDescription = sourceSafetyPersistence.LoadSafetyDeviceDescription();

            string notAvailableString = this.commonResourceService.GetString("NotAvailable");

            SafetyConfigParameterData activationCodeTargetItem = this.GetBaseSafetyConfigParameterData(Resources.ActivationCode, targetSafetyPersistence.GetActivationCode(notAvailableString));
            SafetyConfigParameterData activationCodeSourceItem = this.GetBaseSafetyConfigParameterData(Resources.ActivationCode, sourceSafetyPersistence.GetActivationCode(notAvailableString));
            // Empty placeholder paired against an activation code when the other controller's
            // firmware is below the reference version.
            SafetyConfigParameterData emptyActivationCodeItem = this.GetBaseSafetyConfigParameterData(Resources.ActivationCode, string.Empty);

            SafetyConfigParameterData targetCrc = this.GetBaseSafetyConfigParameterData(Resources.Checksum, targetSafetyPersistence.GetFormattedCrc(notAvailableString));
            SafetyConfigParameterData sourceCrc = this.GetBaseSafetyConfigParameterData(Resources.Checksum, sourceSafetyPersistence.GetFormattedCrc(notAvailableString));

            // new Version throws on a firmware string it cannot parse; IsAvailable only checks
            // that the string is not null.
            Version targetControllerVersion = new Version(this.targetController.FirmwareVersion);
            Version sourceControllerVersion = new Version(this.sourceController.FirmwareVersion);

            // Worked cases with reference 8.6: if both controllers are at 8.7, only activation
            // codes are shown. If the target is 8.7 and the source is 8.5, the target code is
            // shown against an empty entry, plus both checksums. If both are at 8.5, only
            // checksums are shown.
            if ((targetControllerVersion >= this.referenceVersion) && (sourceControllerVersion >= this.referenceVersion))
            {
                safetyConfigMergeNodeViewModel.AddChildrenList(activationCodeTargetItem, activationCodeSourceItem);
            }
            else if ((targetControllerVersion >= this.referenceVersion) && (sourceControllerVersion < this.referenceVersion))
            {
                safetyConfigMergeNodeViewModel.AddChildrenList(activationCodeTargetItem, emptyActivationCodeItem);
                safetyConfigMergeNodeViewModel.AddChildrenList(targetCrc, sourceCrc);
            }
            else if ((targetControllerVersion < this.referenceVersion) && (sourceControllerVersion >= this.referenceVersion))
            {
                safetyConfigMergeNodeViewModel.AddChildrenList(emptyActivationCodeItem, activationCodeSourceItem);
                safetyConfigMergeNodeViewModel.AddChildrenList(targetCrc, sourceCrc);
            }
            else
            {
                safetyConfigMergeNodeViewModel.AddChildrenList(targetCrc, sourceCrc);
            }

            SafetyConfigParameterData targetEtherCatSafetyId = GetBaseSafetyConfigParameterData(Resources.EtherCatSafetyId, this.GetFormattedSafetyId(SafetyConfigConstants.FsoeDeviceGuid, targetSafetyDeviceDescription));
            SafetyConfigParameterData sourceEtherCatSafetyId = GetBaseSafetyConfigParameterData(Resources.EtherCatSafetyId, this.GetFormattedSafetyId(SafetyConfigConstants.FsoeDeviceGuid, sourceSafetyDeviceDescription));

            SafetyConfigParameterData targetProfinetSafetyId = GetBaseSafetyConfigParameterData(Resources.ProfinetSafetyId, this.GetFormattedSafetyId(SafetyConfigConstants.ProfiNetSafetyDeviceGuid, targetSafetyDeviceDescription));
            SafetyConfigParameterData sourceProfinetSafetyId = GetBaseSafetyConfigParameterData(Resources.ProfinetSafetyId, this.GetFormattedSafetyId(SafetyConfigConstants.ProfiNetSafetyDeviceGuid, sourceSafetyDeviceDescription));

            safetyConfigMergeNodeViewModel.AddChildrenList(targetEtherCatSafetyId, sourceEtherCatSafetyId);
            safetyConfigMergeNodeViewModel.AddChildrenList(targetProfinetSafetyId, sourceProfinetSafetyId);

            return safetyConfigMergeNodeViewModel;
        }

        /// <summary>
        /// Each base row uses the shared group name, the given label as variable name, and a
        /// ParameterValue built from an empty string and the value.
        /// </summary>
        private SafetyConfigParameterData GetBaseSafetyConfigParameterData(string variable, string value)
        {
            return new SafetyConfigParameterData
            {
                SafetyParameterGroupName = this.safetyBaseParameterGroupName,
                SafetyParameterVariableName = variable,
                ParameterValue = new ParameterValue(string.Empty, value)
            };
        }

        /// <summary>
        /// Finds the device entry with the given GUID and returns its SafetyId text. It returns the
        /// SafetyIdMissing resource when no entry matches or the text is empty.
        /// </summary>
        private string GetFormattedSafetyId(Guid safetyDeviceGuid, ISafetyDescription description)
        {
            ISafetyDeviceData safetyDeviceData = description.SafetyDeviceData.FirstOrDefault(device => device.DeviceGuid == safetyDeviceGuid);
            string safetyId = safetyDeviceData == null ? string.Empty : safetyDeviceData.SafetyId.ToString();

            if (safetyId != string.Empty)
            {
                return safetyId;
            }
            return Resources.SafetyIdMissing;
        }

        /// <summary>
        /// Copies the controller's safe grid file into the working folder, then initialises a
        /// parameter service from that copy; the file must exist before Initialize reads the path.
        /// </summary>
        private ParameterValueService LoadSafetyParameterValueService(IDeviceController deviceController, IDirectoryResource workingDir)
        {
            IArchiveFolder repository = this.GetRepository(deviceController);
            this.CopySafeGridArchiveFileToProjectDir(repository, workingDir);

            var safetyParameterValueService = new ParameterValueService();
            safetyParameterValueService.Initialize(Path.Combine(workingDir.DirectoryPath, BelneVel.SafetyConfig.Common.SafetyConfigConstants.SafeGridFileName));

            return safetyParameterValueService;
        }

        private void CopySafeGridArchiveFileToProjectDir(IArchiveFolder archiveFolder, IDirectoryResource projectDirectoryResource)
        {
            string safetyConfigProfileName = BelneVel.SafetyConfig.Common.SafetyConfigConstants.SafeGridFileName;
            string targetFileName = Path.Combine(projectDirectoryResource.DirectoryPath, safetyConfigProfileName);
            FileInfo targetFile = new FileInfo(targetFileName);
            // A file left in the folder is deleted so that the archive copy is written fresh. The
            // two branches differ only in the trace message.
            if (targetFile.Exists)
            {
                SCHelpers.TraceVerbose("Replace archive safety file '{0}'", targetFileName);
                targetFile.Delete();
            }
            else
            {
                SCHelpers.TraceVerbose("Copy archive safety file '{0}'", targetFileName);
            }

            // Polls until the file system no longer reports the file, so the copy below starts
            // only after the name is free.
            do
            {
                targetFile.Refresh();
            }
            while (targetFile.Exists);

            archiveFolder.GetFile(safetyConfigProfileName).Copy(new FileInfo(targetFileName), false, false);
        }

        /// <summary>
        /// Sets SourceSelected on every node that has a merge action; unchanged nodes keep their
        /// current selection.
        /// </summary>
        private void UpdateSelection(bool sourceSelected)
        {
            foreach (SafetyConfigMergeNodeViewModel vm in this.SafetyConfigNodes.Where(x => x.MergeAction != MergeAction.None))
            {
                vm.SourceSelected = sourceSelected;
            }
        }

        /// <summary>
        /// Runs GetRepositoryForToolCommand with the controller's object store and the tool name
        /// "SafetyConfig". The repository is read only after Execute returns.
        /// </summary>
        private IArchiveFolder GetRepository(IDeviceController deviceController)
        {
            var getRepositoryCommand = new GetRepositoryForToolCommand(
                deviceController.GetService<Syritia.ObjectStore.IObjectStore>(),
                deviceController,
                "SafetyConfig");
            getRepositoryCommand.Execute();
            return getRepositoryCommand.Repository;
        }

        /// <summary>
        /// Overwrites the safe grid file and the safety config data file in the target repository
        /// with the same-named files from the working folder.
        /// </summary>
        private void SaveTargetProject(IArchiveFolder repository, IDirectoryResource workingDir)
        {
            List<string> fileNames = new List<string>
            {
                SafetyConfigConstants.SafeGridFileName,
                SafetyConfigConstants.SafetyConfigDataFileName
            };
            foreach (string fileName in fileNames)
            {
                // If the repository has no file of that name, the stream is null. The copy then
                // throws NullReferenceException after the working-folder file has been opened.
                using (Stream archiveFileStream = repository.Files.FirstOrDefault(x => x.Name == fileName)?.OpenWrite())
                using (var sourceStream = new FileStream(Path.Combine(workingDir.DirectoryPath, fileName), FileMode.Open))
                {
                    sourceStream.CopyTo(archiveFileStream ?? throw new NullReferenceException());
                }
            }
        }
    }
}
