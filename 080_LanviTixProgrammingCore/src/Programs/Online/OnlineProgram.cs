/*
 * Models one program in a controller directory as a read-only, automatically synchronized view
 * over its KRL files: a source file, a data file or both, sharing one base name. The constructor
 * sorts the given files by extension and derives the program type. Later, UpdateKrlFiles looks the
 * files up again by name in the parent's KRL directory after a move or a KRL change. Property
 * setters raise PropertyChanged only when the value actually changes. A change of
 * SynchronizationState also informs the manager and, outside a synchronization run, pushes
 * KrlIsNewer to dependent programs that are in sync; Synchronize and Activate hand the work to the
 * owning manager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using Landalia.Logging;
using LanviTix.ProgrammingCore.Programs.Synchronization;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Io;
using IKrlFile = BelneVel.Krl2.Io.IKrlFile;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Programs.Online
{
    internal class OnlineProgram : IManagedProgram, INotifyPropertyChanged
    {
        /// <summary>
        /// One logger is shared by all instances and is used only for the debug messages written on
        /// synchronization state changes.
        /// </summary>
        private static readonly ILogger Logger = LoggerFactory.GetLogger<OnlineProgram>();

        private readonly OnlineProgramManager manager;
        /// <summary>
        /// Created once per instance and reset each time the state becomes InSync.
        /// </summary>
        private readonly LineResolver lineResolver;

        /// <summary>
        /// Not readonly because UpdateNameAndParent moves the program to another directory.
        /// </summary>
        private OnlineDirectory parent;
        private string fullPath;
        private string name;
        private ProgramType programType;

        /// <summary>
        /// After construction at least one of these two is set, because the file list may not be
        /// empty; UpdateKrlFiles may later leave both null if neither file is found by name.
        /// </summary>
        private IKrlFile krlSourceFile;
        private IKrlFile krlDatFile;

        private SynchronizationState synchronizationState;
        private bool isSynchronizing;
        private bool isSelected;
        private bool isActive;
        private bool isValid;

        /// <summary>
        /// Set the first time the state reaches InSync and never cleared in the shown code.
        /// </summary>
        private bool hasBeenSynchronizedBefore;
        /// <summary>
        /// Cache for the lazily created volatile program returned by OriginalProgram.
        /// </summary>
        private IProgram originalProgram;

        public OnlineProgram(OnlineProgramManager manager, OnlineDirectory parent, IList<IKrlFile> files)
        {
            if (files == null)
            {
                throw new ArgumentNullException("files");
            }

            if (files.Count == 0)
            {
                throw new ArgumentException("Value cannot be an empty collection.", "files");
            }
            
            this.manager = manager ?? throw new ArgumentNullException(nameof(manager));
            this.parent = parent ?? throw new ArgumentNullException(nameof(parent));

            // The name comes from the first file only, so the files are expected to share a base
            // name; for example "a.src" and "a.dat" give "a".
            name = Path.GetFileNameWithoutExtension(files[0].FullPath);
            // Reads Parent, which is already assigned above, so this order matters; for example
            // parent path "R1" and name "a" give "R1\a".
            fullPath = this.Parent.FullPath + @"\" + this.Name;
            isSelected = false;
            isActive = false;
            isValid = true;
            // Assigned to the field directly, so construction raises no PropertyChanged, sends no
            // manager notification and causes no dependent cascade.
            synchronizationState = SynchronizationState.KrlIsNewer;
            lineResolver = new LineResolver(this);

            // Every file that is not a .dat counts as the source; if several are given, the last
            // one wins.
            foreach (IKrlFile file in files)
            {
                // The comparison ignores case, so ".DAT" also counts as a data file.
                if (".dat".Equals(Path.GetExtension(file.Name), StringComparison.InvariantCultureIgnoreCase))
                {
                    this.KrlDatFile = file;
                }
                else
                {
                    this.KrlSourceFile = file;
                }
            }

            // Must run after both file slots are filled, because the type depends on which of them
            // are set.
            UpdateProgramType();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public IProgramManager Manager
        {
            get
            {
                return manager;
            }
        }

        public IManagedDirectory Parent
        {
            get
            {
                return parent;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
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

        public string FullPath
        {
            get
            {
                return fullPath;
            }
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

        public bool IsValid
        {
            get
            {
                return isValid;
            }
            set
            {
                if (isValid == value)
                {
                    return;
                }

                isValid = value;
                OnPropertyChanged(nameof(IsValid));
            }
        }

        public bool IsDefaultProgram
        {
            get
            { 
                return false; 
            }
        }

        public bool IsSystemProgram
        {
            get
            { 
                return true;
            }
        }

        public bool IsReadOnly
        {
            get
            { 
                return true;
            }
        }

        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            internal set
            {
                if (isSelected == value)
                {
                    return;
                }

                isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        public IProgram OriginalProgram
        {
            get
            {
                if (this.originalProgram != null)
                {
                    return this.originalProgram;
                }

                // The KRL directory is taken from the source file when there is one, otherwise
                // from the data file.
                string kdnrPath = this.KrlSourceFile != null
                    ? this.KrlSourceFile.Parent.FullPath
                    : this.KrlDatFile.Parent.FullPath;

                // Created only on the first access and then cached for later calls.
                this.originalProgram = manager.Executor.CreateVolatileProgram(Name);
                this.originalProgram.SetKrlDirectory(kdnrPath);

                return this.originalProgram;
            }
        }

        public ProgramType ProgramType
        {
            get
            {
                return programType;
            }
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
            get
            {
                return krlSourceFile;
            }
            private set
            {
                // Compares references, so a different object for the same file still counts as a
                // change and raises PropertyChanged.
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
            get
            {
                return krlDatFile;
            }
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
            get
            {
                return synchronizationState;
            }
            // Order: store the value, raise PropertyChanged, then run the state change handling
            // with the old value so the manager can compare the two states.
            internal set
            {
                if (synchronizationState == value)
                {
                    return;
                }

                SynchronizationState oldState = synchronizationState;
                synchronizationState = value;

                OnPropertyChanged(nameof(SynchronizationState));
                OnSynchronizationStateChanged(oldState, synchronizationState);
            }
        }

        public SynchronizationMode SynchronizationMode
        {
            get
            {
                return SynchronizationMode.Automatic;
            }
        }

        public bool IsSynchronizing
        {
            get
            {
                return isSynchronizing;
            }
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

        public bool IsActive
        {
            get
            {
                return isActive;
            }
            internal set
            {
                if (isActive == value)
                {
                    return;
                }

                isActive = value;
                OnPropertyChanged(nameof(IsActive));
            }
        }

        public bool IsHidden
        {
            get
            {
                // Reading this property may create the volatile program through OriginalProgram; a
                // null result counts as not hidden.
                return this.OriginalProgram?.IsHidden() == true;
            }
        }

        public ILineResolver LineResolver
        {
            get
            {
                return this.lineResolver;
            }
        }

        public void Delete()
        {
            throw new NotSupportedException("Not supported.");
        }

        public void Move(string newFullPath)
        {
            throw new NotSupportedException("Not supported.");
        }

        /// <summary>
        /// The resolution argument is ignored; every resolution ends in KrlIsNewer, which through
        /// the setter can cascade to dependent programs.
        /// </summary>
        public void ResolveConflict(ConflictResolution conflictResolution)
        {
            SynchronizationState = SynchronizationState.KrlIsNewer;
        }

        public IKrlModule GetKrlModule()
        {
            return this.GetKrlModule(true);
        }

        /// <summary>
        /// Prefers the module of the source file and falls back to the data file's module when the
        /// program is data only.
        /// </summary>
        public IKrlModule GetKrlModule(bool ensureParsedModule)
        {
            return this.KrlSourceFile == null
                ? this.KrlDatFile.GetModule(manager.KrlModelManager, ensureParsedModule)
                : this.KrlSourceFile.GetModule(manager.KrlModelManager, ensureParsedModule);
        }

        public void Synchronize()
        {
            // Sends a one-element batch through the manager, so a single program goes through the
            // same path as a bulk synchronization.
            manager.Synchronize(new[] { this });
        }

        public void ForceKrlIsNewer()
        {
            SynchronizationState = SynchronizationState.KrlIsNewer;
        }

        public void ForceProgramIsNewer()
        {
            throw new NotSupportedException("Not supported.");
        }

        public void Activate()
        {
            manager.ActivateProgram(this);
        }

        public bool IsIgnoredOnControllerSync
        {
            get
            { 
                return false;
            }
            set
            {
                throw new NotSupportedException();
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
            UpdateKrlFiles();
            // The files are refreshed first, so listeners of the state change already see the
            // current files and program type.
            SynchronizationState = SynchronizationState.KrlIsNewer;
        }

        internal void Remove()
        {
            // Marked invalid before it leaves the parent, so observers of IsValid see the change
            // while the program is still listed there.
            IsValid = false;
            parent.RemoveProgram(this);
        }

        /// <summary>
        /// True only when the given file is the only file still attached; for example, a program
        /// with source "a.src" and no data file returns true for "a.src".
        /// </summary>
        internal bool IsLastFileForProgram(IKrlFile file)
        {
            if (ReferenceEquals(this.KrlSourceFile, file) && this.KrlDatFile == null)
            {
                return true;
            }

            if (ReferenceEquals(this.KrlDatFile, file) && this.KrlSourceFile == null)
            {
                return true;
            }

            return false;
        }

        internal void UpdateNameAndParent(OnlineDirectory newParent, string programName)
        {
            // Removed from the old parent before the name and path change, and added to the new
            // parent only afterwards, so each directory sees a consistent name.
            parent.RemoveProgram(this);

            parent = newParent;
            Name = programName;
            FullPath = Parent == null ? Name : Parent.FullPath + @"\" + Name;

            newParent.AddProgram(this);
            // Looks up the files again under the new name and directory, which may also change the
            // program type.
            UpdateKrlFiles();
        }

        internal bool HasBeenSynchronizedBefore()
        {
            return hasBeenSynchronizedBefore;
        }

        private void OnSynchronizationStateChanged(SynchronizationState oldState, SynchronizationState newState)
        {
            // Reaching InSync clears the line resolver and records that at least one
            // synchronization has succeeded.
            if (newState == SynchronizationState.InSync)
            {
                lineResolver.Reset();
                hasBeenSynchronizedBefore = true;
            }

            // Within a synchronization run the manager is still told about the change, but the
            // return skips the dependent cascade below.
            if (IsSynchronizing)
            {
                Logger.Debug("Synchronization state of program '{0}' changed from '{1}' to '{2}' within the current synchronization run.", Name, oldState, newState);
                manager.SynchronizationStateChanged(this, oldState);
                return;
            }

            Logger.Debug("Synchronization state of program '{0}' changed from '{1}' to '{2}'.", Name, oldState, newState);
            manager.SynchronizationStateChanged(this, oldState);

            // Only a change into KrlIsNewer outside a run makes dependent programs stale as well.
            if (newState == SynchronizationState.KrlIsNewer)
            {
                ForceKrlIsNewerForDependentPrograms();
            }
        }

        private void UpdateProgramType()
        {
            // The .sub check comes first, so a submit source is classified as Submit whether or
            // not a data file is present.
            if (this.KrlSourceFile != null && ".sub".Equals(Path.GetExtension(this.KrlSourceFile.Name), StringComparison.InvariantCultureIgnoreCase))
            {
                this.ProgramType = ProgramType.Submit;
            }
            else if (this.KrlSourceFile != null && this.KrlDatFile != null)
            {
                this.ProgramType = ProgramType.NormalProgram;
            }
            else if (this.KrlSourceFile == null && this.KrlDatFile != null)
            {
                this.ProgramType = ProgramType.DataOnly;
            }
            else if (this.KrlSourceFile != null && this.KrlDatFile == null)
            {
                this.ProgramType = ProgramType.SourceOnly;
            }
            else
            {
                this.ProgramType = ProgramType.NormalProgram;
            }
        }

        private void UpdateKrlFiles()
        {
            // A .sub file takes precedence; when it is found, the data file is cleared even if a
            // .dat with the same name exists.
            IKrlFile krc = Parent.KrlDirectory.GetFile(Name + ".sub");
            if (krc != null)
            {
                KrlSourceFile = krc;
                KrlDatFile = null;
            }
            else
            {
                // Either lookup may return null, which UpdateProgramType turns into SourceOnly or
                // DataOnly.
                KrlSourceFile = Parent.KrlDirectory.GetFile(Name + ".src");
                KrlDatFile = Parent.KrlDirectory.GetFile(Name + ".dat");
            }

            UpdateProgramType();
        }

        private void ForceKrlIsNewerForDependentPrograms()
        {
            // Only dependents that are currently InSync are forced; each of them goes through its
            // own setter, so the cascade can continue through its dependents when that program is
            // not synchronizing.
            IEnumerable<OnlineProgram> dependentPrograms = ProgramDependencyResolver.GetDependentPrograms(this);
            foreach (OnlineProgram dependentProgram in dependentPrograms)
            {
                if (dependentProgram.SynchronizationState == SynchronizationState.InSync)
                {
                    dependentProgram.ForceKrlIsNewer();
                }
            }
        }
    }
}
