/*
 * Builds the argument string for one exchange tool run that applies a file update action, using
 * the tool and kit library locations handed to the base executor. The arguments join three
 * absolute paths with " | ": the destination file, the upgrade file in the action directory, and
 * the action's first source file.
 */
using System;
using System.IO;
using JetBrains.Annotations;
using BelneVel.AtomsServices.Interfaces.OptionHandling;
using BelneVel.AtomsServices.Interfaces.FileUpdate;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Contracts;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.AtomsServices.OptionHandling.FileUpdate
{
    internal class XchgFileFileUpdateExecutor : XchgExecutor<FileUpdateAction>
    {
        private readonly ITargetFileResolver destinationFileResolver;
        private readonly ITargetFileResolver sourceFileResolver;

        internal XchgFileFileUpdateExecutor(
            [NotNull] ITargetFileResolver sourceFileResolver,
            [NotNull] ITargetFileResolver destinationFileResolver,
            IFileManipulationToolsLocation toolsLocation)
            : base(toolsLocation.XChgFileToolLocation, toolsLocation.KitDllLocation)
        {
            if (sourceFileResolver == null)
            {
                throw new ArgumentNullException(nameof(sourceFileResolver));
            }
            if (destinationFileResolver == null)
            {
                throw new ArgumentNullException(nameof(destinationFileResolver));
            }

            this.sourceFileResolver = sourceFileResolver;
            this.destinationFileResolver = destinationFileResolver;
        }

        public override string CreateArguments(string actionDirectory, FileUpdateAction action, string targetFileOverride, XchgExecution xchgExecution)
        {
            // The destination comes from the destination resolver and the source from the source
            // resolver, so the two may resolve against different roots.
            string destinationFileName = destinationFileResolver.ResolveAbsolutePath(action.TargetFile);
            // This matches where ExtractUpgradeFiles wrote the content when actionDirectory is
            // that working directory.
            string updateFileName = Path.Combine(actionDirectory, action.Name);
            // Only the first source file is passed; an action with no source files makes this
            // indexing throw.
            string file = sourceFileResolver.ResolveAbsolutePath(action.SourceFiles[0]);
            // For example, destination D, update file U and source S give "D | U | S".
            return "{0} | {1} | {2}".FormatInvariant(destinationFileName, updateFileName, file);
        }

        public override bool TargetFileExists(FileUpdateAction action)
        {
            return true;
        }
    }
}
