/*
 * Wraps one IKrlDirectory node as a managed directory in a tree of directories and programs, each
 * keyed by name without regard to case. Every create, get, move and delete call is forwarded to
 * the owning ProgramManager through its IProgramActionHandler role, with this directory passed
 * along. The child dictionaries are exposed as mutable public properties, and nothing in this
 * class adds to them. Full paths are built on each access by walking up the parents and joining
 * names with backslashes. The system flag is fixed once at construction by an exact lookup of that
 * path.
 */
using System;
using System.Collections.Generic;
using TelveVo.Create3D;
using BelneVel.Krl2.Io;

namespace LanviTix.ProgrammingCore.Programs
{
    internal class ManagedDirectory : IManagedDirectory, INamed
    {
        /// <summary>
        /// HashSet&lt;string&gt; without a comparer uses ordinal, case-sensitive matching. A path
        /// that differs only in case from an entry is therefore not flagged as a system directory.
        /// </summary>
        private static readonly HashSet<string> SystemDirectories = new HashSet<string>
        {
            "KRC:",
            "KRC:\\R1",
            "KRC:\\R1\\Mada",
            "KRC:\\R1\\Program",
            "KRC:\\R1\\System",
            "KRC:\\R1\\TP",
            "KRC:\\R1\\TP\\BrakeTest",
            "KRC:\\STEU",
            "KRC:\\STEU\\Mada"
        };

        private readonly ProgramManager manager;
        private readonly IProgramActionHandler actionHandler;

        /// <summary>
        /// Root constructor: there is no parent, so FullPath is just the Name of the file system
        /// root.
        /// </summary>
        public ManagedDirectory(ProgramManager manager)
            : this(manager, null, manager.KrlFileSystem.Root)
        {
        }

        public ManagedDirectory(ProgramManager manager, ManagedDirectory parent, IKrlDirectory krlDirectory)
        {
            this.manager = manager ?? throw new ArgumentNullException(nameof(manager));
            // The same manager instance serves as the action handler, so ProgramManager must
            // implement IProgramActionHandler.
            actionHandler = manager;

            Parent = parent;
            IsValid = true;
            DirectoriesDictionary = new Dictionary<string, ManagedDirectory>(StringComparer.InvariantCultureIgnoreCase);
            ProgramsDictionary = new Dictionary<string, ManagedProgram>(StringComparer.InvariantCultureIgnoreCase);
            KrlDirectory = krlDirectory;
            // FullPath reads Parent and KrlDirectory, so both must be assigned before this line.
            // The flag is computed only here and does not follow later changes.
            IsSystemDirectory = SystemDirectories.Contains(FullPath);
        }

        public ManagedDirectory Parent { get; }

        public Dictionary<string, ManagedDirectory> DirectoriesDictionary { get; }

        public IProgramManager Manager => manager;

        IManagedDirectory IManagedDirectory.Parent => Parent;

        /// <summary>
        /// Recomputed on every access. For example, a root named "KRC:" with child "R1" gives
        /// "KRC:\R1".
        /// </summary>
        public string FullPath => Parent != null ? Parent.FullPath + "\\" + Name : Name;

        public string Name => KrlDirectory.Name;

        public IKrlDirectory KrlDirectory { get; }

        public Dictionary<string, ManagedProgram> ProgramsDictionary { get; }

        /// <summary>
        /// Live views over the dictionary values, so they reflect later additions and removals.
        /// </summary>
        public IReadOnlyCollection<IManagedProgram> Programs => ProgramsDictionary.Values;

        public IReadOnlyCollection<IManagedDirectory> Directories => DirectoriesDictionary.Values;

        public void Delete()
        {
            actionHandler.DeleteDirectory(this);
        }

        public IManagedProgram CreateProgram(string name)
        {
            return actionHandler.CreateProgram(this, name);
        }

        public IManagedProgram CreateProgram(string name, string krlSourceContent, string krlDatContent)
        {
            return actionHandler.CreateProgram(this, name, krlSourceContent, krlDatContent);
        }

        public IManagedProgram CreateSubmit(string name)
        {
            return actionHandler.CreateSubmit(this, name);
        }

        public IManagedProgram CreateSubmit(string name, string krlSourceContent)
        {
            return actionHandler.CreateSubmit(this, name, krlSourceContent);
        }

        public IManagedProgram GetProgram(string name)
        {
            return actionHandler.GetProgram(this, name);
        }

        public void DeleteProgram(string name)
        {
            actionHandler.DeleteProgram(this, name);
        }

        public void MoveProgram(string name, string newFullPath)
        {
            actionHandler.MoveProgram(this, name, newFullPath);
        }

        public IManagedDirectory CreateDirectory(string name)
        {
            return actionHandler.CreateDirectory(this, name);
        }

        public IManagedDirectory GetDirectory(string name)
        {
            return actionHandler.GetDirectory(this, name);
        }

        public void DeleteDirectory(string name)
        {
            actionHandler.DeleteDirectory(this, name);
        }

        public bool IsValid { get; private set; }

        public bool IsSystemDirectory { get; }

        public bool IsReadOnly => false;

        string TelveVo.Create3D.INamed.Name
        {
            get => Name;
            // Renaming through INamed always throws.
            set => throw new NotSupportedException("Setting the name this way is not supported.");
        }

        public override string ToString()
        {
            // Chooses singular or plural wording. For example, 1 program and 3 subdirectories give
            // "KRC:\R1 (3 Subdirectories, 1 Program)".
            var programString = ProgramsDictionary.Count == 1 ? "1 Program" : $"{ProgramsDictionary.Count} Programs";
            var directoryString = DirectoriesDictionary.Count == 1 ? "1 Subdirectory" : $"{DirectoriesDictionary.Count} Subdirectories";
            return FullPath + " (" + directoryString + ", " + programString + ")";
        }

        /// <summary>
        /// Only clears IsValid. No property change notification is raised here.
        /// </summary>
        internal void SetDeletedFlag()
        {
            IsValid = false;
        }
    }
}
