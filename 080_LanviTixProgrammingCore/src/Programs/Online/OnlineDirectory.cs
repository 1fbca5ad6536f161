/*
 * Builds a read-only in-memory tree that mirrors an IKrlDirectory hierarchy. Each node creates
 * nodes for its subdirectories when it is constructed, and groups its files by base name into
 * OnlineProgram objects. Path lookups split the path with SplitDirectory or SplitProgramPath and
 * then walk the case-insensitive child dictionaries in GetManagedDirectory. Every public mutating
 * member throws NotSupportedException. The tree changes only through the internal CreateProgram,
 * AddProgram, RemoveProgram, CreateDirectory and Remove members. FullPath is rebuilt from the
 * parent chain on each access.
 */
namespace LanviTix.ProgrammingCore.Programs.Online
{
    using BelneVel.Krl2.Io;
    using System.Linq;
    using System;
    using System.Collections.Generic;

    internal class OnlineDirectory : IManagedDirectory
    {
        /// <summary>
        /// These are matched against FullPath with the HashSet's default ordinal, case-sensitive
        /// comparison, so a node is marked as a system directory only when its path has exactly
        /// this spelling.
        /// </summary>
        private static readonly HashSet<string> SystemDirectories = new HashSet<string> { "KRC:", "KRC:\\R1", "KRC:\\R1\\Mada", "KRC:\\R1\\Program", "KRC:\\R1\\System", "KRC:\\R1\\TP", "KRC:\\R1\\TP\\BrakeTest", "KRC:\\STEU", "KRC:\\STEU\\Mada" };
        private readonly OnlineProgramManager manager;

        public OnlineDirectory(OnlineProgramManager manager, IKrlDirectory root)
            : this(manager, null, root)
        {
        }

        /// <summary>
        /// Parent and KrlDirectory must be assigned before IsSystemDirectory is computed, because
        /// FullPath reads both. InitChilds then recurses through the whole subtree, so constructing
        /// the root loads the entire directory tree at once.
        /// </summary>
        private OnlineDirectory(OnlineProgramManager manager, OnlineDirectory? parent, IKrlDirectory krlDirectory)
        {
            this.manager = manager ?? throw new ArgumentNullException(nameof(manager));
            this.Parent = parent;

            this.IsValid = true;
            // Keys ignore case, so "Program" and "PROGRAM" share one key, and Add throws
            // ArgumentException when two children differ only in case.
            this.DirectoriesDictionary = new Dictionary<string, OnlineDirectory>(StringComparer.InvariantCultureIgnoreCase);
            this.ProgramsDictionary = new Dictionary<string, OnlineProgram>(StringComparer.InvariantCultureIgnoreCase);

            KrlDirectory = krlDirectory;
            IsSystemDirectory = SystemDirectories.Contains(this.FullPath);

            InitChilds();
        }

        public IProgramManager Manager => manager;

        IManagedDirectory? IManagedDirectory.Parent => Parent;

        /// <summary>
        /// For example, a root named "KRC:" with child "R1" and grandchild "Program" yields
        /// "KRC:\R1\Program", which appears in SystemDirectories.
        /// </summary>
        public string FullPath => Parent is null ? Name : Parent.FullPath + "\\" + Name;

        public string Name => KrlDirectory.Name;
        public IReadOnlyCollection<IManagedProgram> Programs => ProgramsDictionary.Values;

        public IReadOnlyCollection<IManagedDirectory> Directories => DirectoriesDictionary.Values;

        public void Delete()
        {
            throw new NotSupportedException("Not supported.");
        }

        public IManagedProgram CreateProgram(string name)
        {
            throw new NotSupportedException("Not supported.");
        }

        public IManagedProgram CreateProgram(string name, string? krlSourceContent, string? krlDatContent)
        {
            throw new NotSupportedException("Not supported.");
        }

        public IManagedProgram CreateSubmit(string name)
        {
            throw new NotSupportedException("Not supported.");
        }

        public IManagedProgram CreateSubmit(string name, string? krlSourceContent)
        {
            throw new NotSupportedException("Not supported.");
        }

        /// <summary>
        /// The name may carry a directory path relative to this node, and the extension is
        /// stripped, so on the root "KRC:/R1/Program/Foo.src" finds program "Foo" in R1\Program. An
        /// empty or whitespace-only name leaves no segments, and indexing the last segment then
        /// throws IndexOutOfRangeException.
        /// </summary>
        public IManagedProgram? GetProgram(string name)
        {
            SplitProgramPath(name, Parent is null, out IList<string> directoryParts, out string programName);
            OnlineDirectory? directory = GetManagedDirectory(directoryParts);
            if (directory is null)
            {
                return null;
            }

            if (directory.ProgramsDictionary.TryGetValue(programName, out OnlineProgram? program))
            {
                return program;
            }

            return null;
        }

        public void DeleteProgram(string name)
        {
            throw new NotSupportedException("Not supported.");
        }

        public void MoveProgram(string name, string newFullPath)
        {
            throw new NotSupportedException("Not supported.");
        }

        public IManagedDirectory CreateDirectory(string name)
        {
            throw new NotSupportedException("Not supported.");
        }

        /// <summary>
        /// An empty path yields no segments, so this node itself is returned; on the root, "KRC:"
        /// alone also returns the root.
        /// </summary>
        public IManagedDirectory? GetDirectory(string name)
        {
            SplitDirectory(name, Parent is null, out IList<string> directoryParts);
            return GetManagedDirectory(directoryParts);
        }

        public void DeleteDirectory(string name)
        {
            throw new NotSupportedException("Not supported.");
        }

        public bool IsValid { get; private set; }
        public bool IsSystemDirectory { get; }

        public IKrlDirectory KrlDirectory { get; }

        public bool IsReadOnly => true;

        private OnlineDirectory? Parent { get; }

        private Dictionary<string, OnlineDirectory> DirectoriesDictionary { get; }

        private Dictionary<string, OnlineProgram> ProgramsDictionary { get; }

        public override string ToString()
        {
            // Example output: "KRC:\R1 (3 Subdirectories, 1 Program)".
            string programsCount = ProgramsDictionary.Count == 1 ? "1 Program" : $"{ProgramsDictionary.Count} Programs";
            string subdirectoriesCount = DirectoriesDictionary.Count == 1 ? "1 Subdirectory" : $"{DirectoriesDictionary.Count} Subdirectories";

            return FullPath + " (" + subdirectoriesCount + ", " + programsCount + ")";
        }

        /// <summary>
        /// The program is built from a single file, and Add throws if a program with the same name
        /// already exists, unlike AddProgram, which overwrites.
        /// </summary>
        internal OnlineProgram CreateProgram(IKrlFile file)
        {
            var onlineProgram = new OnlineProgram(manager, this, new List<IKrlFile>() { file });
            this.ProgramsDictionary.Add(onlineProgram.Name, onlineProgram);
            return onlineProgram;
        }

        /// <summary>
        /// The lookup is by name only, so whatever program is registered under that name is
        /// removed.
        /// </summary>
        internal void RemoveProgram(OnlineProgram onlineProgram)
        {
            if (this.ProgramsDictionary.ContainsKey(onlineProgram.Name))
            {
                this.ProgramsDictionary.Remove(onlineProgram.Name);
            }
        }

        internal void AddProgram(OnlineProgram onlineProgram)
        {
            this.ProgramsDictionary[onlineProgram.Name] = onlineProgram;
        }

        internal OnlineDirectory CreateDirectory(IKrlDirectory krlDirectory)
        {
            OnlineDirectory onlineDirectory = new OnlineDirectory(manager, this, krlDirectory);
            this.DirectoriesDictionary.Add(onlineDirectory.Name, onlineDirectory);
            return onlineDirectory;
        }

        /// <summary>
        /// The root has no parent and is never detached or invalidated. Any other node is unlinked
        /// from its parent and marked invalid, while its own child dictionaries are left untouched.
        /// </summary>
        internal void Remove()
        {
            if (Parent is null)
            {
                return;
            }

            if (Parent.DirectoriesDictionary.ContainsKey(this.Name))
            {
                Parent.DirectoriesDictionary.Remove(this.Name);
            }

            IsValid = false;
        }

        /// <summary>
        /// Both slash kinds separate segments and empty segments are dropped, so
        /// "KRC:\R1//Program\" on the root yields R1, Program. The drive prefix is stripped only
        /// for a root search.
        /// </summary>
        private static void SplitDirectory(string path, bool isRootSearch, out IList<string> directoryParts)
        {
            string[] parts = path.Trim().Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries);

            if (isRootSearch && parts.Length > 0 && ("KRC:".Equals(parts[0], StringComparison.InvariantCultureIgnoreCase) || "KRC".Equals(parts[0], StringComparison.InvariantCultureIgnoreCase)))
            {
                directoryParts = parts.Skip(1).ToList();
            }
            else
            {
                directoryParts = parts.ToList();
            }
        }

        /// <summary>
        /// The last segment names the program file and the rest are directories. On the root,
        /// "KRC:/R1/Program/Foo.src" gives [KRC:, R1, Program, Foo.src]; taking all but the last
        /// gives [KRC:, R1, Program]; skipping the prefix gives [R1, Program]; and the program name
        /// is "Foo".
        /// </summary>
        private static void SplitProgramPath(string path, bool isRootSearch, out IList<string> directoryParts, out string programName)
        {
            string[] parts = path.Trim().Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries);

            if (isRootSearch && parts.Length > 0 && ("KRC:".Equals(parts[0], StringComparison.InvariantCultureIgnoreCase) || "KRC".Equals(parts[0], StringComparison.InvariantCultureIgnoreCase)))
            {
                directoryParts = parts.Take(parts.Length - 1).Skip(1).ToList();
            }
            else
            {
                directoryParts = parts.Take(parts.Length - 1).ToList();
            }

            programName = System.IO.Path.GetFileNameWithoutExtension(parts[parts.Length - 1]);
        }

        /// <summary>
        /// Subdirectories are built first, and each constructor recurses into its own children.
        /// </summary>
        private void InitChilds()
        {
            foreach (var directory in KrlDirectory.Directories)
            {
                OnlineDirectory onlineDirectory = new OnlineDirectory(manager, this, directory);
                this.DirectoriesDictionary.Add(onlineDirectory.Name, onlineDirectory);
            }

            // Files are grouped case-insensitively by name without extension, so "Foo.src" and
            // "Foo.dat" become one OnlineProgram holding both files. The initial list capacity of
            // 2 fits such a pair.
            Dictionary<string, List<IKrlFile>> programFiles = new(KrlDirectory.Files.Count, StringComparer.InvariantCultureIgnoreCase);
            foreach (var file in KrlDirectory.Files)
            {
                string programName = System.IO.Path.GetFileNameWithoutExtension(file.Name);

                if (!programFiles.TryGetValue(programName, out var programFilesForSingleProgram))
                {
                    programFilesForSingleProgram = new List<IKrlFile>(2);
                    programFiles.Add(programName, programFilesForSingleProgram);
                }

                programFilesForSingleProgram.Add(file);
            }

            foreach (var files in programFiles.Values)
            {
                OnlineProgram program = new OnlineProgram(manager, this, files);
                this.ProgramsDictionary.Add(program.Name, program);
            }
        }

        /// <summary>
        /// Descends one segment at a time and returns null at the first segment with no matching
        /// child; an empty sequence returns this node.
        /// </summary>
        private OnlineDirectory? GetManagedDirectory(IEnumerable<string> directoryParts)
        {
            OnlineDirectory onlineDirectory = this;
            foreach (var directoryPart in directoryParts)
            {
                if (onlineDirectory.DirectoriesDictionary.TryGetValue(directoryPart, out OnlineDirectory? child))
                {
                    onlineDirectory = child;
                }
                else
                {
                    return null;
                }
            }

            return onlineDirectory;
        }
    }
}
