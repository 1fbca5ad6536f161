/*
 * Builds the command line for an external file-change tool and decides whether a file
 * manipulation's target can be found before the tool runs. CreateArguments takes the target path
 * from an override or from the resolver, and the control file from the action directory joined
 * with the action name. It then adds a text or INI mode switch and a recursive flag.
 * TargetFileExists resolves the same path but counts folders and wildcard patterns as present
 * without looking at the disk; otherwise it searches the target's directory. The tool path and kit
 * DLL path from the tools location go to the base executor.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using JetBrains.Annotations;

using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.Interfaces.OptionHandling;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Contracts;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution
{
    [UsedImplicitly]
    internal class XchgFileExecutor : XchgExecutor<FileManipulationAction>
    {
        /// <summary>
        /// Turns the configured target file of a manipulation into an absolute path; used by both
        /// CreateArguments and TargetFileExists.
        /// </summary>
        private readonly ITargetFileResolver targetFileResolver;

        [UsedImplicitly]
        internal XchgFileExecutor([NotNull] ITargetFileResolver targetFileResolver, IFileManipulationToolsLocation toolsLocation)
            : base(toolsLocation.XChgFileToolLocation, toolsLocation.KitDllLocation) 
        {
            if (targetFileResolver == null)
            {
                throw new ArgumentNullException(nameof(targetFileResolver));
            }

            this.targetFileResolver = targetFileResolver;
        }
        
        public override string CreateArguments([NotNull] string actionDirectory, [NotNull] FileManipulationAction fileManipulationAction, [CanBeNull]string targetFileOverride, XchgExecution xchgExecution)
        {
            if (string.IsNullOrEmpty(actionDirectory))
            {
                throw new ArgumentNullException(nameof(actionDirectory));
            }

            if (fileManipulationAction == null)
            {
                throw new ArgumentNullException(nameof(fileManipulationAction));
            }

            // A non-null override replaces the configured target entirely, so the resolver is not
            // called in that case.
            var targetFile = targetFileOverride ?? this.targetFileResolver.ResolveAbsolutePath(fileManipulationAction.FileManipulation.TargetFile);
            var actionFile = Path.Combine(actionDirectory, fileManipulationAction.Name);

            // Stays empty for any XchgExecution value other than Text and Ini, so no mode switch
            // is appended.
            var shouldFileBeTreatedAsText = string.Empty;
            switch (xchgExecution)
            {
                case XchgExecution.Text:
                    shouldFileBeTreatedAsText = " /TXT";
                    break;

                case XchgExecution.Ini:
                    shouldFileBeTreatedAsText = " /INI";
                    break;
            }

            // && binds tighter than ?:, so "/R " is used only when the action asks for recursion
            // and no override is given.
            var recursiveSearch = fileManipulationAction.GetIsRecursiveSearch() && (targetFileOverride == null) ? "/R " : string.Empty;
            var additionalParameter = fileManipulationAction.GetAdditionalParameter();
            // Example: target C:\t\a.txt, recursion on, action file D:\act\x1, Text mode and no
            // extra parameter give "C:\t\a.txt /R | D:\act\x1 /TXT " with a trailing space;
            // without recursion the middle becomes " | ".
            return string.Format(CultureInfo.InvariantCulture,"{0} {1}| {2}{3} {4}", targetFile, recursiveSearch, actionFile, shouldFileBeTreatedAsText, additionalParameter);
        }

        public override bool TargetFileExists(FileManipulationAction action)
        {
            var fileManipulation = action.FileManipulation;
            // The path is resolved before the folder and wildcard checks, although those two
            // checks look at the unresolved TargetFile.
            var resolvedTargetFile = this.targetFileResolver.ResolveAbsolutePath(fileManipulation.TargetFile);
            var pathToTargetFiles = Path.GetDirectoryName(resolvedTargetFile);
            var targetFileName = Path.GetFileName(resolvedTargetFile);

            // targetFile is a folder, no check for file manipulation possible -> always return true
            if (TargetFileIsFolder(fileManipulation.TargetFile))
            {
                return true;
            }

            // targetFile contains wildcard which could be resolved at runtime by XCHG_FILE helper tool
            if (fileManipulation.TargetFile.IndexOfAny(new[] { '*', '?' }) >= 0)
            {
                return true;
            }
            // GetDirectoryName returns null or empty for a root or bare path, leaving no directory
            // to search.
            if (string.IsNullOrEmpty(pathToTargetFiles))
            {
                return false;
            }
            if (!Directory.Exists(pathToTargetFiles))
            {
                return false;
            }

            // Recursion is taken from any action of the whole manipulation, not only from the
            // action passed in.
            var isRecursive = fileManipulation.Actions.Any(a => a.GetIsRecursiveSearch());
            // The file name is used as the search pattern, so with recursion a match in any
            // subdirectory counts as existing.
            var targetFilesInPath = Directory.GetFiles(pathToTargetFiles, targetFileName, isRecursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
            return targetFilesInPath.Any();
        }

        private static bool TargetFileIsFolder(string targetFile)
        {
            // Path.GetFileName is empty when the path ends in a separator: "C:\data\" counts as a
            // folder, "C:\data" does not.
            return string.IsNullOrEmpty(Path.GetFileName(targetFile));
        }
    }
}
