/*
 * Builds a read-only tree of folder and document nodes from the entries of a zip archive, and
 * extracts a folder's documents to disk when the folder is dragged. The constructor splits the
 * entries into subfolders and files right away. Every child DocumentFolderNode and DocumentNode
 * shares the same process starter, kop file path, export command and double-click behavior.
 * PrepareFile walks the subtree and lets each document node prepare its file. It then moves the
 * extracted folder to a folder named after the display name, next to the kop file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.ObjectStoreUI.StructureProvider;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.TreeViews.Commands;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.IO.Compression.Zip;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.TreeViews.Nodes.Interfaces;

namespace BelneVel.TreeViews.Nodes.AllOptionsCatalog
{
    /// <summary>
    /// Represents a folder in the plugin tree.
    /// </summary>
    internal class DocumentFolderNode : LandaliaTreeBaseNode, ISupportCustomDrag, IFileDropSupport
    {
        private readonly DocumentFolderNodeWrapper documentFolderNodeWrapper;
        private readonly string folder;
        private readonly IExportDocumentationFolderCommand exportDocumentationFolderCommand;
        private readonly OnDoubleClickBehavior onDoubleClickBehavior;
        private readonly string kopFilePath;
        private readonly IProcessStarter processStarter;

        /// <summary>
        /// Each entry passed in must have a FileName that begins with folder plus "/", because
        /// AddChildren strips that prefix by its length.
        /// </summary>
        internal DocumentFolderNode(IStructureProvider provider, NodeObject parent,
            [NotNull] IProcessStarter processStarter, string kopFilePath, [NotNull] IEnumerable<ZipEntry> entries,
            string displayName, string folder, IExportDocumentationFolderCommand exportDocumentationFolderCommand,
            OnDoubleClickBehavior onDoubleClickBehavior)
            : base(provider, parent)
        {
            if (processStarter == null) throw new ArgumentNullException(nameof(processStarter));
            if (entries == null) throw new ArgumentNullException(nameof(entries));

            this.processStarter = processStarter;
            DisplayName = displayName;

            this.folder = folder;
            this.exportDocumentationFolderCommand = exportDocumentationFolderCommand;
            this.onDoubleClickBehavior = onDoubleClickBehavior;
            AllowDelete = false;

            this.kopFilePath = kopFilePath;
            documentFolderNodeWrapper = new DocumentFolderNodeWrapper {Name = displayName};
            // Runs last because it hands processStarter, kopFilePath, the export command and the
            // double-click behavior down to the child nodes, so those fields must already be set;
            // the whole subtree is built here, once.
            AddChildren(entries, folder);
        }

        /// <summary>
        /// Extracts the documents of this folder.
        /// </summary>
        /// <returns>
        /// Returns the path
        /// </returns>
        public string PrepareFile()
        {
            // Example: kopFilePath "C:\T\a.kop", folder "Docs/Manuals" and DisplayName "Manuals"
            // give extractedFolder "C:\T\Docs\Manuals" and targetFolder "C:\T\Manuals".
            var tempFolder = Path.GetDirectoryName(kopFilePath);
            var extractedFolder = CombineWithinFolder(tempFolder, folder.Replace("/", "\\"));
            var targetFolder = CombineWithinFolder(tempFolder, DisplayName);
            // A target left over from an earlier drag is removed first so the move below does not
            // meet an existing folder; the documents are prepared only after that, and the move
            // comes last.
            DirectoryExtended.DeleteFailSafe(targetFolder, true);
            RecursivelyExtractFiles(this);
            DirectoryExtended.Move(extractedFolder, targetFolder);
            return targetFolder;
        }

        /// <summary>
        /// Gets the data this <see cref="LandaliaTreeBaseNode"/> offers for dragging.
        /// </summary>
        /// <returns><see cref="T:System.Windows.Forms.DataObject" /> with "filename" data.</returns>
        public IDataObject GetDragData()
        {
            // Extraction and the folder move run synchronously when the drag starts, and the
            // resulting folder is offered as a single FileDrop path.
            var preparedFolder = PrepareFile();
            string[] data = {preparedFolder};
            return new DataObject(DataFormats.FileDrop, data);
        }

        public override string DisplayName { get; set; }

        public override object Image => Resources.TreeFolderIcon;

        public override string ImageName => "Resources.TreeFolderIcon";

        public override object Object => documentFolderNodeWrapper;

        /// <summary>
        /// Node cannot handle adding, linking or moving via drag and drop.
        /// </summary>
        public override bool CanAdd(IDataObject dataObject, int index)
        {
            return false;
        }

        /// <summary>
        /// Node cannot handle adding, linking or moving via drag and drop.
        /// </summary>
        public override bool CanLink(IDataObject dataObject, int index)
        {
            return false;
        }

        /// <summary>
        /// Node cannot handle adding, linking or moving via drag and drop.
        /// </summary>
        public override bool CanMove(IDataObject dataObject, int index)
        {
            return false;
        }

        /// <summary>
        /// A new export command is built on each call, sharing this node's process starter.
        /// </summary>
        internal override Command[] GetContextMenuCommands()
        {
            return new Command[]
            {
                new Commands.ExportDocumentationFolderCommand(
                    window => TheApplication.ShowWpfDialog(window),
                    processStarter)
            };
        }

        #region Private

        /// <summary>
        /// Resolves the base and the combined path to full paths and requires the result to start
        /// with the base plus a trailing separator, compared ignoring case; an empty base counts as
        /// the current directory. The separator keeps "C:\T2" from passing as inside "C:\T". For
        /// example, base "C:\T" with "..\X" resolves to "C:\X", which does not start with "C:\T\",
        /// so an InvalidOperationException is thrown; otherwise the unresolved combined path is
        /// returned.
        /// </summary>
        private static string CombineWithinFolder(string baseFolder, string relativePath)
        {
            var combined = Path.Combine(baseFolder, relativePath);
            var fullBase = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            var fullPath = Path.GetFullPath(combined);
            if (!fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidOperationException($"The path '{relativePath}' lies outside of the extraction folder.");
            }

            return combined;
        }

        /// <summary>
        /// Groups entries one level below currentFolderName: with "Docs", entry "Docs/a.pdf" splits
        /// to ["a.pdf"] and becomes a file, while "Docs/Sub/b.pdf" splits to ["Sub", "b.pdf"] and
        /// goes to folder "Sub" with its full name kept, so the child strips "Docs/Sub" in turn.
        /// </summary>
        private void AddChildren(IEnumerable<ZipEntry> entries, string currentFolderName)
        {
            var folders = new Dictionary<string, List<ZipEntry>>();
            var files = new List<ZipEntry>();

            foreach (var entry in entries.OrderBy(entry => entry.FileName))
            {
                var parts = entry.FileName.Substring(currentFolderName.Length + 1).Split('/');
                if (parts.Length == 1)
                {
                    files.Add(entry);
                    continue;
                }

                if (!folders.ContainsKey(parts[0]))
                {
                    folders[parts[0]] = new List<ZipEntry>();
                }

                folders[parts[0]].Add(entry);
            }

            // Subfolders are added before files; folders are sorted by name here, and files keep
            // the FileName order from the loop above. Folder keys are compared case-sensitively,
            // so names differing only in case become separate nodes.
            foreach (var name in folders.Keys.OrderBy(name => name))
            {
                InnerList.Add(
                    new DocumentFolderNode(
                        Provider,
                        this,
                        processStarter,
                        kopFilePath,
                        folders[name],
                        name,
                        currentFolderName + "/" + name,
                        exportDocumentationFolderCommand,
                        onDoubleClickBehavior));
            }

            foreach (var file in files)
            {
                InnerList.Add(
                    new DocumentNode(
                        Provider,
                        this,
                        processStarter,
                        kopFilePath,
                        file,
                        exportDocumentationFolderCommand,
                        onDoubleClickBehavior));
            }
        }

        /// <summary>
        /// Depth-first: the document nodes of a folder are prepared before its subfolders are
        /// visited.
        /// </summary>
        private void RecursivelyExtractFiles(DocumentFolderNode documentFolderNode)
        {
            documentFolderNode.Children.OfType<DocumentNode>().ForEach(x => x.PrepareFile());
            foreach (var documentFolderNode2 in documentFolderNode.Children.OfType<DocumentFolderNode>())
            {
                RecursivelyExtractFiles(documentFolderNode2);
            }
        }

        #endregion
    }

    /// <summary>
    /// Wrapper class for <see cref="DocumentFolderNode" />.
    /// This class is needed for the property grid and the status field.
    /// </summary>
    internal class DocumentFolderNodeWrapper
    {
        /// <summary>
        /// Groups Name under "Details" in a property grid that shows the wrapper returned by
        /// Object.
        /// </summary>
        [System.ComponentModel.Category("Details")]
        public string Name { get; internal set; }
    }
}
