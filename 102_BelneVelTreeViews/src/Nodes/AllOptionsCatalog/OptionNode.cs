/*
 * Shows one option description from a catalog, with a label of its name and minimum version and a
 * tooltip of its main details. If the option's package archive exists, the constructor opens it
 * once and adds documentation children. These are one folder node per non-empty group of
 * documents, licences and extra files, plus a direct leaf for each release-notes file. Document
 * and folder nodes receive the process starter and export command so they can open or export files
 * later.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Syritia.ObjectStoreUI.StructureProvider;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.IO.Compression.Zip;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.TreeViews.Nodes.Interfaces;
using BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper;
using IDataObject = System.Windows.Forms.IDataObject;

namespace BelneVel.TreeViews.Nodes.AllOptionsCatalog
{
    internal class OptionNode : LandaliaTreeBaseNode
    {
        private readonly IExportDocumentationFolderCommand exportDocumentationFolderCommand;
        private readonly IOptionDescription optionDescription;
        private readonly IProcessStarter processStarter;
        /// <summary>
        /// Supplies the formatted values shown in the tooltip.
        /// </summary>
        private readonly OptionDescriptionWrapper wrapper;
                
        public OptionNode(IStructureProvider structureProvider,
                          [NotNull] IOptionDescription optionDescription,
                          [NotNull] IProcessStarter processStarter,
                          [NotNull] IExportDocumentationFolderCommand exportDocumentationFolderCommand,
                          string kopFilePath)
                                 : base(structureProvider)
        {
            if (optionDescription == null)
            {
                throw new ArgumentNullException("optionDescription");
            }

            if (processStarter == null)
            {
                throw new ArgumentNullException("processStarter");
            }

            if (exportDocumentationFolderCommand == null)
            {
                throw new ArgumentNullException("exportDocumentationFolderCommand");
            }

            this.optionDescription = optionDescription;
            this.processStarter = processStarter;
            this.exportDocumentationFolderCommand = exportDocumentationFolderCommand;

            wrapper = new OptionDescriptionWrapper(optionDescription);

            // Children are built in the constructor, so the archive is read every time a node is
            // created.
            AddChildren(kopFilePath);
        }

        public override string DisplayName
        {
            get
            {
                // ToString(3) keeps three version parts, as in "Option (V1.2.3)".
                return optionDescription.DisplayName + " (V" + optionDescription.MinVersion.NormalizeVersion().ToString(3) + ")";
            }
            set
            {
                // Not supported.
            }
        }

        public override object Object
        {
            get
            {
                return optionDescription;
            }
        }

        public override string ToolTipText
        {
            get
            {
                var builder = new StringBuilder();

                AppendNotEmptyArgs(builder, true, TreeViews.Resources.OptionNodeToolTipName, wrapper.Name);
                AppendNotEmptyArgs(builder, true, TreeViews.Resources.OptionNodeToolTipVersion, wrapper.Version);
                AppendNotEmptyArgs(builder, true, TreeViews.Resources.OptionNodeToolTipKrcVersion, wrapper.SupportedKrcVersion);
                AppendNotEmptyArgs(builder, true, TreeViews.Resources.OptionNodeToolTipDate, wrapper.Date);
                // The last detail is appended without a line break so the tooltip does not end in
                // an empty line. If Size is null, the break after the previous line remains.
                AppendNotEmptyArgs(builder, false, TreeViews.Resources.OptionNodeToolTipSize, wrapper.Size);

                return builder.ToString();
            }
        }

        public override bool CanAdd(IDataObject dataObject, int index)
        {
            return false;
        }

        public override bool CanLink(IDataObject dataObject, int index)
        {
            return false;
        }

        public override bool CanMove(IDataObject dataObject, int index)
        {
            return true;
        }
        
        /// <summary>
        /// Writes one formatted detail, with the argument filling {0} in the format string. Only a
        /// null argument is skipped, so an empty string still appears with its label.
        /// </summary>
        internal static void AppendNotEmptyArgs(StringBuilder stringBuilder,
                                                bool newLine,
                                                string format,
                                                object argument)
        {
            if (argument == null)
            {
                return;
            }

            string newString = string.Format(format, argument);
            if (newLine)
            {
                stringBuilder.AppendLine(newString);
            }
            else
            {
                stringBuilder.Append(newString);
            }
        }

        private void AddChildren(string kopFilePath)
        {
            // If there is no archive on disk, the option gets no document children.
            if (!File.Exists(kopFilePath))
            {
                return;
            }

            using (var file = new ZipFile(kopFilePath))
            {
                // Documents and licences open directly on double-click, while the extra files open
                // the export dialog instead.
                AddDocumentEntries(file, kopFilePath, "krcsetup/doc", TreeViews.Resources.OptionNodeDocuments, OnDoubleClickBehavior.OpenFile);
                AddDocumentEntries(file, kopFilePath, "krcsetup/license", TreeViews.Resources.OptionNodeLicenses, OnDoubleClickBehavior.OpenFile);
                AddDocumentEntries(file, kopFilePath, "WoV-Extras", TreeViews.Resources.OptionNodeWorkVisualExtraFiles, OnDoubleClickBehavior.OpenExportDialog);

                // All entries in the krcsetup subdirectory having a name containing 'ReleaseNotes'.
                foreach (ZipEntry entry in file.Entries.Where(entry => !entry.IsDirectory &&
                                                                       entry.FileName.StartsWith("krcsetup", StringComparison.InvariantCultureIgnoreCase) &&
                                                                       entry.FileName.Contains("ReleaseNotes", StringComparison.InvariantCultureIgnoreCase)))
                {
                    InnerList.Add(new DocumentNode(Provider, this, processStarter, kopFilePath, entry, exportDocumentationFolderCommand, OnDoubleClickBehavior.OpenFile));
                }
            }
        }

        private void AddDocumentEntries(ZipFile zipFile,
                                        string kopFilePath,
                                        string folderPath,
                                        string displayName,
                                        OnDoubleClickBehavior onDoubleClickBehavior)
        {
            // Prefix match on the raw entry name, ignoring case and skipping directory entries. As
            // a result, "krcsetup/doc" also takes entries whose path continues as
            // "krcsetup/docs/...".
            var zipEntries = zipFile.Entries.Where(entry => !entry.IsDirectory && entry.FileName.StartsWith(folderPath, StringComparison.InvariantCultureIgnoreCase))
                                    .ToList();

            // A group with no matching entries gets no folder node.
            if (zipEntries.Any())
            {
                InnerList.Add(new DocumentFolderNode(Provider, this, processStarter, kopFilePath, zipEntries, displayName, folderPath, exportDocumentationFolderCommand, onDoubleClickBehavior));
            }
        }
    }
}
