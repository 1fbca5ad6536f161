/*
 * A command that opens the source or the target version of a file node with the system's default
 * program, through an OpenWithExecutor. Its label comes from a resource and it has no icon. It can
 * run only when the chosen side has a file, and it always opens a temp copy, never the file in
 * place.
 */
using BelneVel.Diff.ContextMerge.Files.Nodes;
using BelneVel.Diff.Properties;
using BelneVel.Diff.MergeTools.Execution;
using BelneVel.Merge;
using BelneVel.Merge.UI;

using JetBrains.Annotations;

namespace BelneVel.Diff.ContextMerge.Files.ViewModels
{
    /// <summary>
    /// Diese Klasse repräsentiert ein Kommando, um eine Datei mit dem OpenWith Dialog zu öffnen.
    /// </summary>
    internal class OpenWithStandardCommand : MergeCommand
    {
        private readonly FileMergeNode fileNode;

        private readonly bool sourceSide;

        public OpenWithStandardCommand(FileMergeNode fileNode, bool sourceSide)
          : base(Resources.OpenWithDefaultTool, null)
        {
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
        /// Resolves the temp copy of the chosen side and stops silently if the path is null or
        /// empty. A new executor is created on each call.
        /// </summary>
        public override void Execute()
        {
            if (this.fileNode == null)
                return;
            string filePath = this.sourceSide ? this.fileNode.GetSourceTempFile() : this.fileNode.GetTargetTempFile();
            if (string.IsNullOrEmpty(filePath))
                return;
            OpenWithExecutor openWithExecutor = new OpenWithExecutor();
            openWithExecutor.StartDefaultProcess(filePath);
        }

        #endregion
    }
}
