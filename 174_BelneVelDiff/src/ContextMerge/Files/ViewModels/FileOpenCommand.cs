/*
 * A menu command that opens either the source or the target version of a file node through a
 * command supplied from outside, taking its label and icon from a CommandInfo. It can run only
 * when the chosen side has a file. Execute asks the node for a temp copy path and passes a
 * FileInfo for that path to the supplied command.
 */
using System.IO;
using BelneVel.Diff.ContextMerge.Files.Nodes;
using BelneVel.Controls.Imaging;
using BelneVel.Diff.Properties;

using BelneVel.Diff.MergeTools.Execution;
using BelneVel.Merge;
using BelneVel.Merge.UI;

using Syritia.UIFramework;
using JetBrains.Annotations;

namespace BelneVel.Diff.ContextMerge.Files.ViewModels
{
    /// <summary>
    /// Diese Klasse repräsentiert ein Kommando, um eine Datei als platformeigene Datei zu öffnen.
    /// </summary>
    internal class FileOpenCommand : MergeCommand
    {
        private readonly CommandInfo commandInfo;

        private readonly FileMergeNode fileNode;

        private readonly bool sourceSide;

        /// <summary>
        /// The icon is wrapped in an IconSource only when the CommandInfo provides one; otherwise
        /// the command has no icon.
        /// </summary>
        public FileOpenCommand(CommandInfo commandInfo, FileMergeNode fileNode, bool sourceSide)
          : base(commandInfo.DisplayName, commandInfo.Icon != null ? new IconSource(commandInfo.Icon) : null)
        {
            this.commandInfo = commandInfo;
            this.fileNode = fileNode;
            this.sourceSide = sourceSide;
        }

        #region Overrides of MergeCommand

        /// <summary>
        /// Returns false for a missing node, and also when the side picked by sourceSide has no
        /// file.
        /// </summary>
        public override bool CanExecute()
        {
            if (this.fileNode == null)
                return false;
            if (this.sourceSide)
                return this.fileNode.SourceFile != null;
            return this.fileNode.TargetFile != null;
        }

        /// <summary>
        /// Returns silently when the node is missing or no temp path comes back. Otherwise the
        /// supplied command gets null as its first argument and the temp file as its second.
        /// </summary>
        public override void Execute()
        {
            if (this.fileNode == null)
                return;
            string filePath = this.sourceSide ? this.fileNode.GetSourceTempFile() : this.fileNode.GetTargetTempFile();
            if (string.IsNullOrEmpty(filePath))
                return;
            this.commandInfo.Command.Execute(null, new FileInfo(filePath));
        }

        #endregion
    }
}
