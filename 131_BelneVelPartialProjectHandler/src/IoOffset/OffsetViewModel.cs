/*
 * Drives the IO offset dialog. It builds editable KRC entries for the source and target projects
 * from their connections and KRC groups, then groups the source entries so each group's start
 * index can be edited. Every edit, and the validate command, re-runs conflict detection against
 * the target, and any item at Error level blocks Import. Import writes the new offsets into the
 * source project, merges resources from the source into the target controller and sets DoImport to
 * true.
 */
namespace BelneVel.PartialProjectHandler.IoOffset
{
    using Atoms.Device;
    using CoreUtil.ExtensionMethods;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;

    using AtomsServices.ExtensionMethods;

    using ConflictItem;
    using ConflictItem.ConflictHandler;

    using CoreUtil.Misc;
    using CoreUtil.Windows;
    using CoreUtil.Windows.Input;

    using Enums;

    using KrcGroup;


    using Properties;

    using VisualConfigProjectsHandler;
    using VisualConfigProjectsHandler.Contracts;

    public class OffsetViewModel : NotifyPropertyChanged
    {
        private const int MaxKrcOutConnectionsFor86 = 5;

        private const int MaxKrcOutConnectionsForLessAs86 = 1;

        private ObservableCollection<IConflictItem> conflictItems = new ObservableCollection<IConflictItem>();

        /// <summary>
        /// Stays null until a finished Import sets it to true, which raises a DoImport change
        /// notification.
        /// </summary>
        private bool? doImport;

        private ICommand validateCommand;

        /// <summary>
        /// Keeps a second Import call from starting while one is underway.
        /// </summary>
        private bool isRunning;

        public OffsetViewModel(
        IProjectsHandler targetConfig,
            IProjectsHandler sourceConfig,
            IDeviceController sourceController,
            IDeviceController targetController)
        {
           this.TargetConfig = targetConfig;
           this.SourceConfig = sourceConfig;
           this.SourceController = sourceController;
           this.TargetController = targetController;
           // The limit comes from the target controller's firmware, not the source's.
           this.MaxKrcOutConnections = GetMaxKrcOutConnections(targetController);
           this.ImportCommand = new RelayCommand(_ => this.Import(), _ => this.CanImport);

            // Source and target entries are built the same way, but only source entries become
            // editable groups; target entries stay fixed for the conflict checks.
            this.SourceSignalsList = this.CreateKrcSignals(sourceConfig);
            this.TargetSignalsList = this.CreateKrcSignals(targetConfig);

            this.KrcGroups = this.CreateKrcSignalGroups(this.SourceSignalsList);
        }        

        public bool CanImport
        {
            get
            {
                return !this.HasErrors;
            }
        }

        public ObservableCollection<IConflictItem> ConflictItems
        {
            get
            {
                return this.conflictItems;
            }

            set
            {
                this.conflictItems = value;
                this.FirePropertyChanged("ConflictItems");
            }
        }

        /// <summary>
        /// Errors outrank warnings, and source and target warnings share the target-warning icon.
        /// </summary>
        public string ConflictOrErrorIcon
        {
            get
            {
                if (this.HasErrors)
                {
                    return IconNameAttribute.Get(ErrorLevel.Error);
                }

                if (this.HasSourceWarning || this.HasTargetWarning)
                {
                    return IconNameAttribute.Get(ErrorLevel.TargetWarning);
                }

                return IconNameAttribute.Get(ErrorLevel.NoError);
            }
        }

        /// <summary>
        /// Source and target warnings show the same message; with no conflict items the message is
        /// null.
        /// </summary>
        public string ConflictOrErrorMessage
        {
            get
            {
                if (this.HasErrors)
                {
                    return Resources.OffsetControl_ButtonErrorMessage;
                }

                if (this.HasTargetWarning)
                {
                    return Resources.OffsetControl_ButtonWarningMessage;
                }

                if (this.HasSourceWarning)
                {
                    return Resources.OffsetControl_ButtonWarningMessage;
                }

                return null;
            }
        }

        /// <summary>
        /// True for warnings as well as errors, whereas CanImport only looks at errors.
        /// </summary>
        public bool HasConflictsOrErrors
        {
            get
            {
                return this.HasSourceWarning || this.HasTargetWarning || this.HasErrors;
            }
        }

        public bool HasErrors
        {
            get
            {
                // Only items at Error level block import; warnings alone keep CanImport true.
                return this.ConflictItems.Any(x => x.ErrorLevel == ErrorLevel.Error);
            }
        }

        public RelayCommand ImportCommand { get; }

        public ObservableCollection<IKrcGroup> KrcGroups { get; }

        public int MaxKrcOutConnections { get; }

        public List<IEditableIndex> SourceSignalsList { get; }

        public IList<IEditableIndex> TargetSignalsList { get; }        

        public bool? DoImport
        {
            get
            {
                return this.doImport;
            }

            set
            {
                if (this.doImport == value)
                {
                    return;
                }

                this.doImport = value;
                this.FirePropertyChanged(() => this.DoImport);
            }
        }

        private bool HasSourceWarning
        {
            get
            {
                return this.ConflictItems.Any(x => x.ErrorLevel == ErrorLevel.SourceWarning);
            }
        }

        public ICommand ValidateCommand
        {
            get
            {
                // Built on first read and reused afterwards.
                return this.validateCommand ?? (this.validateCommand = new RelayCommand(o => this.Validate()));
            }
        }

        private bool HasTargetWarning
        {
            get
            {
                return this.ConflictItems.Any(x => x.ErrorLevel == ErrorLevel.TargetWarning);
            }
        }

        private IDeviceController SourceController { get; }

        private IProjectsHandler TargetConfig { get; }

        public IProjectsHandler SourceConfig { get; }

        private IDeviceController TargetController { get; }
                
        /// <summary>
        /// A firmware version inside the range "[8.6;" allows 5 KRC output connections; a null
        /// version or one outside that range allows 1.
        /// </summary>
        private static int GetMaxKrcOutConnections(IDeviceController targetController)
        {
            Version version = targetController.GetFirmwareVersion();

            if (version != null)
            {
                VersionRangeParser parser = new VersionRangeParser();
                if (parser.IsInRange(version, "[8.6;"))
                {
                    return MaxKrcOutConnectionsFor86;
                }
            }

            return MaxKrcOutConnectionsForLessAs86;
        }

        /// <summary>
        /// Each pass starts from scratch: all groups are reset to NoError and the list is emptied,
        /// so nothing from an earlier edit lingers.
        /// </summary>
        private void CheckKrcGroupsForErrorAndWarning()
        {
            this.KrcGroups.ForEach(x => x.ErrorLevel = ErrorLevel.NoError);
            this.ConflictItems.Clear();

            // Three checks run in turn and append to one list: source groups among themselves,
            // source groups against target entries, then errors of single groups; each is given
            // the target controller's connection count.
            ConflictsForSourceKrcGroupsHandler conflictsForSourceKrcGroupsHandler =
                new ConflictsForSourceKrcGroupsHandler(
                    this.KrcGroups,
                    MaxCountConnections.CountConnections(this.TargetController),
                    this.MaxKrcOutConnections);

            conflictsForSourceKrcGroupsHandler.DetectConflictItems().ForEach(x => this.ConflictItems.Add(x));

            ConflictsSourceGroupsAgainstTargetKrcGroupsHandler conflictsSourceGroupsAgainstTargetKrcGroupsHandler =
                new ConflictsSourceGroupsAgainstTargetKrcGroupsHandler(
                    this.KrcGroups,
                    this.TargetSignalsList,
                    MaxCountConnections.CountConnections(this.TargetController),
                    this.MaxKrcOutConnections);

            conflictsSourceGroupsAgainstTargetKrcGroupsHandler.DetectConflictItems().ForEach(x => this.ConflictItems.Add(x));


            DetectErrorsForKrcGroups detectErrorsForKrcGroups = new DetectErrorsForKrcGroups(
                this.KrcGroups,
                MaxCountConnections.CountConnections(this.TargetController));
            detectErrorsForKrcGroups.DetectConflictItems().ForEach(x => this.ConflictItems.Add(x));

            // UI-Refresh
            this.FirePropertyChanged("HasConflictsOrErrors");
            // These properties are computed from ConflictItems and have no setters, so their
            // change has to be announced here for the view to refresh.
            this.FirePropertyChanged("ConflictOrErrorIcon");
            this.FirePropertyChanged("ConflictOrErrorMessage");

            // Makes the import command re-query CanImport after the conflict list changed.
            this.ImportCommand?.RaiseCanExecuteChanged();
        }

        private ObservableCollection<IKrcGroup> CreateKrcSignalGroups(IEnumerable<IEditableIndex> signalsList)
        {
            ObservableCollection<IKrcGroup> groups = new ObservableCollection<IKrcGroup>();
            // Passing Validate as the callback makes every start index edit re-run the checks.
            KrcGroupHandler.GroupKrcSignalsToGroups(signalsList, this.Validate).ForEach(x => groups.Add(x));
            return groups;
        }

        private List<IEditableIndex> CreateKrcSignals(IProjectsHandler projectsHandler)
        {
            // Connection-derived entries come first, and KRC group entries are appended after
            // them.
            var signalsList = this.ExtractKrcSignals(projectsHandler.ConnectionsList).ToList();
            var groups = this.GetConnectedGroups(projectsHandler);

            this.MergeGroupsIntoSignalsList(groups, signalsList);
            return signalsList;
        }

        private IEnumerable<IEditableIndex> ExtractKrcSignals(
            IEnumerable<IConnection<ISignal>> connectionsList)
        {
            foreach (IConnection<ISignal> group in connectionsList)
            {
                // A connection whose ends are both KRC signals yields two entries, each pairing
                // one KRC signal with the opposite end.
                if (group.Signal1.IsKrcSignal)
                {
                     yield return new EditableIndexKrcSignalVm(group.Signal1, group.Signal2);
                }

                if (group.Signal2.IsKrcSignal)
                {
                    var krcSignal = new EditableIndexKrcSignalVm(group.Signal2, group.Signal1);
                    yield return krcSignal;
                }
            }
        }

        private IEnumerable<IEditableIndex> GetConnectedGroups(IProjectsHandler project)
        {
            IEnumerable<IGroup> groups = project.GroupsList;
            IList<IConnection<ISignal>> connections = project.ConnectionsList;

            foreach (IGroup group in groups)
            {
                foreach (IConnection<ISignal> connection in connections)
                {
                    if (group.IsKrcGroup)
                    {
                        // A KRC group is matched by name prefix: if its display name starts with
                        // one end's display name, the entry pairs the group with the other end; a
                        // group can match several connections, or both ends of one, and so yield
                        // several entries.
                        if (group.DisplayName.StartsWith(connection.Signal1.DisplayName))
                        {
                            yield return new EditableIndexKrcGroupVm(group, connection.Signal2);
                        }

                        if (group.DisplayName.StartsWith(connection.Signal2.DisplayName))
                        {
                            yield return new EditableIndexKrcGroupVm(group, connection.Signal1);
                        }
                    }
                }
            }
        }

        private void MergeGroupsIntoSignalsList(
            IEnumerable<IEditableIndex> groupsToMerge,
            ICollection<IEditableIndex> signalsList)
        {
            // The lazy sequence from GetConnectedGroups is only enumerated here, so its entries
            // are created while being appended.
            foreach (IEditableIndex group in groupsToMerge)
            {
                signalsList.Add(group);
            }
        }

        public void Import()
        {
            // Does nothing while errors exist or a run is underway.
            if (!this.CanImport || this.isRunning)
            {
                return;
            }

            this.isRunning = true;

            // Offsets go into the source project before resources are merged, and both steps use
            // the same groups.
            this.SourceConfig.AdaptNewKrcOffsets(this.KrcGroups);
            MergeResourcesHandler mergeResourcesHandler = new MergeResourcesHandler(
                this.SourceController,
                this.TargetController,
                this.KrcGroups);
            mergeResourcesHandler.MergeResources();

            // Marks the import as done; the guard is released only afterwards.
            this.DoImport = true;
            this.isRunning = false;
        }

        /// <summary>
        /// Serves both as the groups' callback and as the action behind ValidateCommand.
        /// </summary>
        private void Validate()
        {
            this.CheckKrcGroupsForErrorAndWarning();
        }
    }
}
