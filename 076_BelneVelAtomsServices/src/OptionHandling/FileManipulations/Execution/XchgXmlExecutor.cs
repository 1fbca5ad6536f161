/*
 * Builds the command line for an external XML change tool and checks that a manipulation's target
 * file exists. Unlike the file executor it refuses a target override. It quotes the target and
 * control file paths, passes the control file as "/i=" and an optional upgrade file as "/u=". The
 * existence check is a plain file test with no folder or wildcard handling.
 */
using System;
using System.IO;
using JetBrains.Annotations;

using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.Interfaces.OptionHandling;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Contracts;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution
{
    [UsedImplicitly]
    internal class XchgXmlExecutor : XchgExecutor<FileManipulationAction>
	{
        private readonly ITargetFileResolver targetFileResolver;

        [UsedImplicitly]
        internal XchgXmlExecutor([NotNull] ITargetFileResolver targetFileResolver, IFileManipulationToolsLocation toolsLocation)
			: base(toolsLocation.XchgXmlToolLocation, toolsLocation.KitDllLocation)
		{
			if (targetFileResolver == null)
			{
                throw new ArgumentNullException(nameof(targetFileResolver));
			}

            this.targetFileResolver = targetFileResolver;
        }
        
        public override string CreateArguments([NotNull] string actionDirectory, [NotNull] FileManipulationAction fileManipulationAction, string targetFileOverride, XchgExecution xchgExecution)
        {
            if (string.IsNullOrEmpty(actionDirectory))
            {
                throw new ArgumentNullException(nameof(actionDirectory));
            }

            if (fileManipulationAction == null)
            {
                throw new ArgumentNullException(nameof(fileManipulationAction));
            }

            if (targetFileOverride != null)
            {
                // Any override, even an empty string, is rejected, because only null counts as no
                // override.
                throw new NotSupportedException("XchgXmlExecutor does not support overriding of target file.");
            }

            var targetFile = this.targetFileResolver.ResolveAbsolutePath(fileManipulationAction.FileManipulation.TargetFile);
            var actionFile = Path.Combine(actionDirectory, fileManipulationAction.Name);
            var upgradeFile = fileManipulationAction.GetUpgradeFile();

            if (!string.IsNullOrEmpty(upgradeFile))
            {
                upgradeFile = string.Format(@" ""/u={0}""", Path.Combine(actionDirectory, upgradeFile));
            }

            var additionalParameter = fileManipulationAction.GetAdditionalParameter();
            return $@"""{targetFile}"" ""/i={actionFile}""{upgradeFile} {additionalParameter}";
        }

        public override bool TargetFileExists(FileManipulationAction action)
        {
            var resolvedTargetFile = this.targetFileResolver.ResolveAbsolutePath(action.FileManipulation.TargetFile);
            // A folder or a wildcard pattern gives false here, unlike the file executor's check.
            return File.Exists(resolvedTargetFile);
        }
	}
}
