/*
 * Builds the command line for running the Xchg XML tool on one file update action. The action's
 * target file and its first source file are resolved to absolute paths through two separate
 * resolvers. The tool and kit locations from the tools location are handed to the base
 * XchgExecutor.
 */
using System;
using System.IO;

using JetBrains.Annotations;

using BelneVel.AtomsServices.Interfaces.FileUpdate;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Contracts;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces.OptionHandling;

namespace BelneVel.AtomsServices.OptionHandling.FileUpdate
{
    internal class XchgXmlFileUpdateExecutor : XchgExecutor<FileUpdateAction>
    {
        private readonly ITargetFileResolver destinationFileResolver;
        private readonly ITargetFileResolver sourceFileResolver;

        #region constructor

        internal XchgXmlFileUpdateExecutor([NotNull] ITargetFileResolver sourceFileResolver,
                                           [NotNull] ITargetFileResolver destinationFileResolver,
                                           IFileManipulationToolsLocation toolsLocation)
            : base(toolsLocation.XchgXmlToolLocation, toolsLocation.KitDllLocation)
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

        #endregion constructor

        public override string CreateArguments(string actionDirectory, FileUpdateAction action,
                                               string targetFileOverride, XchgExecution xchgExecution)
        {
            var destinationFilePath = destinationFileResolver.ResolveAbsolutePath(action.TargetFile);
            var xcgFilePath = Path.Combine(actionDirectory, action.Name);
            // Only the first source file is passed to the tool, so an action with no source files
            // throws here.
            var sourceFilePath = sourceFileResolver.ResolveAbsolutePath(action.SourceFiles[0]);

            return @"""{0}"" /i=""{1}"" /u=""{2}""".FormatInvariant(destinationFilePath, xcgFilePath, sourceFilePath);
        }

        public override bool TargetFileExists(FileUpdateAction action)
        {
            // Reports the target as present for every action without checking the file system.
            return true;
        }
    }
}
