/*
 * Builds the explorer tree node for one managed directory: its constructor recursively creates
 * child nodes for the subdirectories and the programs, each group ordered by name, with all
 * directories before all programs. Later insertions keep that layout by scanning the children for
 * the first entry of the same kind whose name sorts after the new one. Renames, expansion and
 * collapse are handed to the owning explorer, which keeps expansion state by full path; the
 * constructor reads it back for the same path. Dispose walks the children and disposes each one
 * that implements IDisposable, so program nodes detach from their programs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using LanviTix.Programming.Editor.Ui.Controls;
using LanviTix.Programming.Icons;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.Programming.Ui;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.Editor.Ui.Nodes.Explorer
{
    /// <summary>
    /// Represents a directory node.
    /// </summary>
    public sealed class DirectoryNode : TreeNodeEx, IDisposable
    {
        /// <summary>
        /// Set on the first Dispose call, so later calls do not dispose the children again.
        /// </summary>
        private bool disposed;
        /// <summary>
        /// Backing field for IsEditingName; PropertyChanged is raised only when the value actually
        /// changes.
        /// </summary>
        private bool isEditingName;

        /// <summary>
        /// Initializes a new instance of the <see cref="DirectoryNode"/> class.
        /// </summary>
        /// <param name="owner">The program explorer owner.</param>
        /// <param name="directory">The given directory.</param>
        /// <exception cref="ArgumentNullException"><paramref name="directory"/> is <c>null</c>.</exception>
        public DirectoryNode(ProgramExplorer owner, IManagedDirectory directory)
        {
            Owner = owner;
            Directory = directory ?? throw new ArgumentNullException(nameof(directory));
            Content = this;
            // The lambda reads Owner and Directory when validation runs; a null or empty message
            // from the owner means the edited name is accepted.
            NameValidator = new CallbackValidator(arg => Owner.ValidateNewDirectoryName(Directory, (string)arg)); ;

            // Only a directory with at least one subdirectory or program gets an expander;
            // InsertProgram and InsertDirectory switch it on once a child is added.
            IsExpandable = directory.Directories.Count > 0 || directory.Programs.Count > 0;

            // Prevent drag drop support for directories
            AllowsNodeReorder = false;
            // System directories, and every directory in a read-only explorer, cannot be removed.
            IsRemovable = !directory.IsSystemDirectory && !owner.IsReadOnly;

            Icon = IconNames.ClosedFolderProgramIcon;
            ExpandedIcon = IconNames.OpenFolderProgramIcon;

            // Init our children
            InitChildren();

            // Expansion is restored from the owner's per-path state after the children exist, so
            // an expanded node opens with its full content.
            IsExpanded = Owner.IsExpanded(directory.FullPath);

            // Every explorer node uses the owner's context menu list; OnContextMenuOpening asks
            // the owner to refresh it first.
            ContextMenu = (IList)owner.ContextMenuItems;
        }

        /// <summary>
        /// Gets the program explorer.
        /// </summary>
        public ProgramExplorer Owner { get; }

        /// <summary>
        /// Gets the directory.
        /// </summary>
        public IManagedDirectory Directory { get; }
        
        /// <inheritdoc />
        public string Hint => string.Empty;

        /// <inheritdoc />
        public IValidator NameValidator { get; }

        /// <inheritdoc />
        public string Name
        {
            get => Directory.Name;
            set
            {
                // Assigning the current name is a no-op; no move happens.
                if (Directory.Name == value)
                {
                    return;
                }
                // The target is the parent's full path plus the new name, e.g. parent "R1\Program"
                // and "Tools" gives "R1\Program\Tools"; the owner performs the move.
                Owner.MoveDirectory(this, System.IO.Path.Combine(Directory.Parent.FullPath, value));
            }
        }

        /// <inheritdoc />
        public bool IsEditingName
        {
            get => isEditingName;
            set
            {
                if (isEditingName == value)
                {
                    return;
                }
                isEditingName = value;
                RaisePropertyChanged(nameof(IsEditingName));
            }
        }

        /// <inheritdoc />
        public override void OnExpanded()
        {
            // Records this path as expanded, so a node rebuilt later for the same path starts
            // expanded.
            Owner.SetExpanded(Directory.FullPath);
        }

        /// <inheritdoc />
        public override void OnCollapsed()
        {
            Owner.SetCollapsed(Directory.FullPath);
        }

        /// <inheritdoc />
        public override void OnContextMenuOpening(ContextMenuEventArgs e)
        {
            Owner.RefreshContextMenu();
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return $"Directory: {Directory}";
        }

        internal void InsertProgram(IManagedProgram program)
        {
            // GetProgramInsertIndex keeps programs sorted by name after the directories;
            // IsExpandable is set because the directory now has content.
            Children.Insert(GetProgramInsertIndex(program.Name), new ProgramNode(Owner, program));
            IsExpandable = true;
        }

        internal DirectoryNode InsertDirectory(IManagedDirectory directory)
        {
            // The new node builds its own subtree in its constructor before it is inserted among
            // the directories.
            var dirNode = new DirectoryNode(Owner, directory);
            Children.Insert(GetDirectoryInsertIndex(directory.Name), dirNode);
            IsExpandable = true;
            return dirNode;
        }
        
        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            // Children are disposed only once and only from Dispose; ToArray takes a copy first,
            // so the loop does not run over Children while it is being changed.
            if (!disposed & disposing)
            {
                foreach (var ch in Children.OfType<IDisposable>().ToArray())
                {
                    ch.Dispose();
                }
            }
            disposed = true;
        }

        private void InitChildren()
        {
            // Directories go in first and programs after, each ordered by name, which is the
            // layout both insert helpers depend on.
            foreach (var dir in Directory.Directories.OrderBy(d => d.Name))
            {
                Children.Add(new DirectoryNode(Owner, dir));
            }

            foreach (var program in Directory.Programs.OrderBy(d => d.Name))
            {
                Children.Add(new ProgramNode(Owner, program));
            }
        }

        // Returns the index where the new program should be inserted, sorted by name
        // among the programs that follow the directories.
        private int GetProgramInsertIndex(string programName)
        {
            for (var i = 0; i < Children.Count; i++)
            {
                // Directory nodes are skipped, and every other child is cast to ProgramNode.
                // Example: programs "A" and "C" after the directories; inserting "B" returns the
                // index of "C", and inserting "D" returns Children.Count.
                if (!(Children[i] is DirectoryNode) &&
                    string.Compare(((ProgramNode)Children[i]).Program.Name, programName, StringComparison.CurrentCulture) > 0)
                {
                    return i;
                }
            }
            return Children.Count;
        }

        // Returns the index where the new directory should be inserted, sorted by name
        // among the directories and before the first program.
        private int GetDirectoryInsertIndex(string dirName)
        {
            for (var i = 0; i < Children.Count; i++)
            {
                // Reaching the first program means every directory name sorts before the new one.
                // Example: directories "Alpha" and "Gamma", then program "Main"; "Beta" returns 1,
                // and "Zeta" returns 2, the index of "Main".
                if (Children[i] is ProgramNode)
                {
                    return i;
                }

                if (string.Compare(((DirectoryNode)Children[i]).Directory.Name, dirName, StringComparison.CurrentCulture) > 0)
                {
                    return i;
                }
            }
            return Children.Count;
        }
    }
}
