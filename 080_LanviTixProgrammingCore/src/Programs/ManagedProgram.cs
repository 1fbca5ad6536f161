/*
 * Tracks one program as a set of KRL files in a managed directory, and keeps its synchronization
 * state and mode in step with the state stored on the underlying IProgram. Each property setter
 * raises PropertyChanged only when the value actually changes. A sync state change after
 * construction also notifies the action handler, clears the cached line map on InSync and, outside
 * a synchronization run, cascades to dependent programs that are in sync. UpdateFromKrl and
 * UpdateFromProgram run after one side changes: they re-read the state, re-resolve the files,
 * write a new state or Conflict back to the IProgram and read it again. File names and program
 * type follow from the name, the parent directory and the submit flag.
 */
using System;
using System.ComponentModel;
using TelveVo.Create3D;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Io;
using IKrlFile = BelneVel.Krl2.Io.IKrlFile;
using LanviTix.ProgrammingCore.Programs.Synchronization;
using Landalia.Logging;

namespace LanviTix.ProgrammingCore.Programs
{
    internal class ManagedProgram : IManagedProgram, INotifyPropertyChanged, INamed
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger<ManagedProgram>();

        private readonly ProgramManager manager;
        private readonly IProgramActionHandler actionHandler;
        /// <summary>
        /// False while the constructor runs, so the first state assignment raises PropertyChanged
        /// but skips OnSynchronizationStateChanged and its cascade.
        /// </summary>
        private readonly bool initialized;
        /// <summary>
        /// Line map for this program. It is cleared whenever the sync state becomes InSync.
        /// </summary>
        private readonly LineResolver lineResolver;
        private string name;
        private IKrlFile krlSourceFile;
        private IKrlFile krlDatFile;
        private ManagedDirectory parent;
        private string fullPath;
        private SynchronizationState synchronizationState;
        private SynchronizationMode synchronizationMode;
        private bool isSynchronizing;
        private IProgram originalProgram;
        private ProgramType programType;

        public ManagedProgram(ProgramManager manager, ManagedDirectory parent, IProgram program)
        {
            this.manager = manager ?? throw new ArgumentNullException(nameof(manager));
            actionHandler = manager;
            Parent = parent;
            OriginalProgram = program;
            Name = ((INamed)program).Name;
            // UpdateKrlFiles needs Parent and Name, and UpdateSynchronization reads Name and
            // FullPath through IsSystemFile, so this order must be kept.
            FullPath = Parent == null ? Name : Parent.FullPath + "\\" + Name;
            IsDefaultProgram = OriginalProgram.IsKrlDefaultFile();
            IsSystemProgram = OriginalProgram.IsSystem;
            IsValid = true;
            IsSelected = false;
            lineResolver = new LineResolver(this);
            UpdateKrlFiles();
            UpdateSynchronization();
            // Set last, so only state changes after construction reach the action handler.
            initialized = true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public IProgramManager Manager => manager;

        IManagedDirectory IManagedProgram.Parent => Parent;

        public string FullPath
        {
            get => fullPath;
            private set
            {
                if (fullPath == value)
                {
                    return;
                }
                fullPath = value;
                OnPropertyChanged(nameof(FullPath));
            }
        }

        public string Name
        {
            get => name;
            private set
            {
                if (name == value)
                {
                    return;
                }
                name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        public IProgram OriginalProgram
        {
            get => originalProgram;
            private set
            {
                // Compares by reference, so assigning an equal but distinct program object still
                // raises the notification.
                if (ReferenceEquals(originalProgram, value))
                {
                    return;
                }
                originalProgram = value;
                OnPropertyChanged(nameof(OriginalProgram));
            }
        }

        public ProgramType ProgramType
        {
            get => programType;
            set
            {
                if (programType == value)
                {
                    return;
                }
                programType = value;
                OnPropertyChanged(nameof(ProgramType));
            }
        }

        public IKrlFile KrlSourceFile
        {
            get => krlSourceFile;
            private set
            {
                if (ReferenceEquals(krlSourceFile, value))
                {
                    return;
                }
                krlSourceFile = value;
                OnPropertyChanged(nameof(KrlSourceFile));
            }
        }

        public IKrlFile KrlDatFile
        {
            get => krlDatFile;
            private set
            {
                if (ReferenceEquals(krlDatFile, value))
                {
                    return;
                }
                krlDatFile = value;
                OnPropertyChanged(nameof(KrlDatFile));
            }
        }

        public SynchronizationState SynchronizationState
        {
            get => synchronizationState;
            private set
            {
                if (synchronizationState == value)
                {
                    return;
                }

                // The old state is captured before the overwrite so the change handler receives
                // both values.
                var oldState = synchronizationState;
                synchronizationState = value;
                OnPropertyChanged(nameof(SynchronizationState));

                if (initialized)
                {
                    OnSynchronizationStateChanged(oldState, synchronizationState);
                }
            }
        }

        public SynchronizationMode SynchronizationMode
        {
            get => synchronizationMode;
            private set
            {
                if (synchronizationMode == value)
                {
                    return;
                }
                synchronizationMode = value;
                OnPropertyChanged(nameof(SynchronizationMode));
            }
        }

        public bool IsSynchronizing
        {
            get => isSynchronizing;
            internal set
            {
                if (isSynchronizing == value)
                {
                    return;
                }
                isSynchronizing = value;
                OnPropertyChanged(nameof(IsSynchronizing));
            }
        }

        public bool IsValid { get; private set; }

        public bool IsDefaultProgram { get; }

        public bool IsSystemProgram { get; }

        public bool IsReadOnly => false;

        public bool IsActive { get; private set; }

        public bool IsSelected { get; private set; }

        /// <summary>
        /// False when OriginalProgram is null or when IsHidden returns false.
        /// </summary>
        public bool IsHidden => OriginalProgram?.IsHidden() == true;

        public ILineResolver LineResolver => lineResolver;

        public void Delete()
        {
            // Delete and Move go through the parent directory by name, which forwards to the
            // action handler, so Parent must not be null.
            Parent.DeleteProgram(Name);
        }

        public void Move(string newFullPath)
        {
            Parent.MoveProgram(Name, newFullPath);
        }

        public void ResolveConflict(ConflictResolution conflictResolution)
        {
            // Re-reads the state the handler stored, which can raise OnSynchronizationStateChanged
            // and its cascade.
            actionHandler.ResolveConflict(this, conflictResolution);
            UpdateSynchronization();
        }

        public IKrlModule GetKrlModule()
        {
            return GetKrlModule(ensureParsedModule: true);
        }

        public IKrlModule GetKrlModule(bool ensureParsedModule)
        {
            // Falls back to the dat file when there is no source file, as with DataOnly programs.
            if (KrlSourceFile == null)
            {
                return KrlDatFile.GetModule(Manager.KrlModelManager, ensureParsedModule);
            }

            return KrlSourceFile.GetModule(Manager.KrlModelManager, ensureParsedModule);
        }

        public void Synchronize()
        {
            // A single program is sent through the batch API as a one-item array.
            actionHandler.Synchronize(new[] { this });
        }

        public void ForceKrlIsNewer()
        {
            ResolveConflict(ConflictResolution.UseKrl);
        }

        public void ForceProgramIsNewer()
        {
            ResolveConflict(ConflictResolution.UseProgram);
        }

        public void Activate()
        {
            actionHandler.ActivateProgram(this);
        }

        public bool IsIgnoredOnControllerSync
        {
            // Stored on the original program, not here, and changing it raises no PropertyChanged.
            get => originalProgram.IsIgnoredOnControllerSync();
            set => originalProgram.SetIsIgnoredOnControllerSync(value);
        }


        string TelveVo.Create3D.INamed.Name
        {
            get => Name;
            set => throw new NotSupportedException("Setting the name this way is not supported.");
        }

        public ManagedDirectory Parent
        {
            get => parent;
            private set
            {
                if (ReferenceEquals(parent, value))
                {
                    return;
                }
                parent = value;
                OnPropertyChanged(nameof(Parent));
            }
        }

        public override string ToString()
        {
            return FullPath;
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        internal void UpdateFromKrl()
        {
            UpdateSynchronization();
            UpdateKrlFiles();

            // If the program side was already newer or in conflict, a KRL change means both sides
            // changed, so the result is Conflict with manual synchronization required.
            if (SynchronizationState == SynchronizationState.ProgramIsNewer || SynchronizationState == SynchronizationState.Conflict)
            {
                OriginalProgram.SetKrlSynchronizationState(SynchronizationState.Conflict);
                OriginalProgram.SetKrlManualSynchronizationRequired(true);
            }
            else
            {
                // A missing file contributes an empty checksum. Both checksums are compared with
                // those stored at the last sync: if both match the result is InSync, otherwise
                // KrlIsNewer. For example, a matching source checksum with a different dat
                // checksum gives KrlIsNewer.
                var sourceCheckSum = KrlSourceFile?.GetSha1() ?? string.Empty;
                var datCheckSum = KrlDatFile?.GetSha1() ?? string.Empty;
                var syncState = OriginalProgram.GetKrlSynchronizationSourceChecksum() == sourceCheckSum && OriginalProgram.GetKrlSynchronizationDatChecksum() == datCheckSum ? SynchronizationState.InSync : SynchronizationState.KrlIsNewer;
                OriginalProgram.SetKrlSynchronizationState(syncState);
            }

            // Re-reads the state just written so the properties match it. This may fire the change
            // handler.
            UpdateSynchronization();
        }

        internal void UpdateFromProgram()
        {
            UpdateSynchronization();
            UpdateKrlFiles();

            // Mirror of UpdateFromKrl: a program change while KRL is newer, or while already in
            // conflict, becomes a Conflict.
            if (SynchronizationState == SynchronizationState.KrlIsNewer || SynchronizationState == SynchronizationState.Conflict)
            {
                OriginalProgram.SetKrlSynchronizationState(SynchronizationState.Conflict);
                OriginalProgram.SetKrlManualSynchronizationRequired(true);
            }
            else
            {
                OriginalProgram.SetKrlSynchronizationState(SynchronizationState.ProgramIsNewer);
            }

            UpdateSynchronization();
        }

        internal void UpdateNameAndParent(ManagedDirectory newParent, string programName)
        {
            Parent = newParent;
            Name = programName;
            // FullPath is rebuilt from the new parent, and the KRL files are then looked up in the
            // new directory.
            FullPath = Parent == null ? Name : Parent.FullPath + "\\" + Name;
            UpdateSynchronization();
            UpdateKrlFiles();
        }

        internal void UpdateOriginalProgram(IProgram program)
        {
            OriginalProgram = program;
            // Re-evaluates the type for the new program object. The KRL files are not looked up
            // again.
            UpdateProgramType();
        }

        internal void SetDeletedFlag()
        {
            IsValid = false;
            OnPropertyChanged(nameof(IsValid));
        }

        internal void SetIsActive(bool value)
        {
            if (IsActive == value)
            {
                return;
            }
            IsActive = value;
            OnPropertyChanged(nameof(IsActive));
        }

        internal void SetIsSelected(bool value)
        {
            if (IsSelected == value)
            {
                return;
            }
            IsSelected = value;
            OnPropertyChanged(nameof(IsSelected));
        }

        private void UpdateProgramType()
        {
            // The submit flag takes precedence over which files exist. If neither file exists, the
            // type falls through to NormalProgram.
            if (OriginalProgram.IsKrlSubmit())
            {
                ProgramType = ProgramType.Submit;
            }
            else if (KrlSourceFile != null && KrlDatFile != null)
            {
                ProgramType = ProgramType.NormalProgram;
            }
            else if (KrlSourceFile == null && KrlDatFile != null)
            {
                ProgramType = ProgramType.DataOnly;
            }
            else if (KrlSourceFile != null && KrlDatFile == null)
            {
                ProgramType = ProgramType.SourceOnly;
            }
            else
            {
                ProgramType = ProgramType.NormalProgram;
            }
        }

        private void UpdateKrlFiles()
        {
            // Submit programs look up only a .sub file, and KrlDatFile is left as it was.
            if (OriginalProgram.IsKrlSubmit())
            {
                KrlSourceFile = Parent.KrlDirectory.GetFile(Name + ".sub");
            }
            else
            {
                KrlSourceFile = Parent.KrlDirectory.GetFile(Name + ".src");
                KrlDatFile = Parent.KrlDirectory.GetFile(Name + ".dat");
            }

            UpdateProgramType();
        }

        private void UpdateSynchronization()
        {
            // Checked in order: Conflict forces Manual; a program synced before is Automatic; a
            // never-synced system file is NotAllowed; otherwise the stored manual-required flag
            // decides.
            SynchronizationState = OriginalProgram.GetKrlSynchronizationState();

            if (SynchronizationState == SynchronizationState.Conflict)
            {
                SynchronizationMode = SynchronizationMode.Manual;
            }
            else if (OriginalProgram.HasBeenSynchronizedBefore())
            {
                SynchronizationMode = SynchronizationMode.Automatic;
            }
            else if (IsSystemFile())
            {
                SynchronizationMode = SynchronizationMode.NotAllowed;
            }
            else
            {
                SynchronizationMode = OriginalProgram.IsKrlManualSynchronizationRequired() ? SynchronizationMode.Manual : SynchronizationMode.Automatic;
            }
        }

        /// <summary>
        /// Returns true unless the program is a submit, is named Global_points or $config (ignoring
        /// case), or has a path that starts with KRC:\R1\Program. For example, KRC:\R1\System\foo
        /// gives true. The prefix test also matches any longer name that begins with "Program".
        /// </summary>
        private bool IsSystemFile()
        {
            if (originalProgram.IsKrlSubmit())
            {
                return false;
            }
            if ("Global_points".Equals(Name, StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }
            if ("$config".Equals(Name, StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }
            if (FullPath.StartsWith("KRC:\\R1\\Program", StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }

            return true;
        }

        private void OnSynchronizationStateChanged(SynchronizationState oldState, SynchronizationState newState)
        {
            // A fresh InSync state invalidates the cached line map, so the next lookup rebuilds
            // it.
            if (newState == SynchronizationState.InSync)
            {
                lineResolver.Reset();
            }

            // During a synchronization run the handler is only notified. Dependents are not forced
            // while the batch is in progress.
            if (IsSynchronizing)
            {
                Logger.Debug(
                    "Synchronization state of program '{0}' changed from '{1}' to '{2}' within the current synchronization run.",
                    Name,
                    oldState,
                    newState);

                actionHandler.SynchronizationStateChanged(this, oldState);
                return;
            }

            Logger.Debug("Synchronization state of program '{0}' changed from '{1}' to '{2}'.",
                Name,
                oldState,
                newState);

            actionHandler.SynchronizationStateChanged(this, oldState);

            // Outside a run, the new direction is pushed to dependent programs.
            if (newState == SynchronizationState.KrlIsNewer)
            {
                ForceKrlIsNewerForDependentPrograms();
            }
            else if (newState == SynchronizationState.ProgramIsNewer)
            {
                ForceProgramIsNewerForDependentPrograms();
            }
        }

        private void ForceProgramIsNewerForDependentPrograms()
        {
            // Only in-sync dependents are forced. Each one goes through ResolveConflict and
            // UpdateSynchronization, which can change its state and cascade further through its
            // own handler. The foreach cast throws if a dependent is not a ManagedProgram.
            foreach (ManagedProgram program in ProgramDependencyResolver.GetDependentPrograms(this))
            {
                if (program.SynchronizationState == SynchronizationState.InSync)
                {
                    program.ForceProgramIsNewer();
                }
            }
        }

        private void ForceKrlIsNewerForDependentPrograms()
        {
            foreach (ManagedProgram program in ProgramDependencyResolver.GetDependentPrograms(this))
            {
                if (program.SynchronizationState == SynchronizationState.InSync)
                {
                    program.ForceKrlIsNewer();
                }
            }
        }
    }
}
