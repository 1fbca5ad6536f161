/*
 * Stops the build when a directory in a controller's external file paths contains any character
 * from InvalidPathChars. Run walks the controller and platform-model pairs in the build context.
 * For each controller, CollectInvalidCharactersInList gathers at most one result per directory,
 * using IsDirectoryNameValid, which splits the directory part into segments and returns the first
 * offending segment. Each result is logged as an error linking to its archive path, and a
 * CancelException then ends the build at the first controller with any result.
 */
namespace BelneVel.CodeGeneration
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Syritia.Components;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;
    using Contracts;
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices;
    using BelneVel.AtomsServices.Commands;

    internal class InvalidDirectoryNameCheckStep : IBuildStep
    {
        private readonly IServiceProvider serviceProvider;

        public InvalidDirectoryNameCheckStep(IServiceProvider serviceProvider)
        {
            this.serviceProvider = serviceProvider ?? throw new ArgumentNullException("serviceProvider");
        }

        public int PrecentualWeight
        {
            get { return 0; }
        }

        public BuildContext Context { get; set; }

        public string Title
        {
            get { return Properties.Resources.AuthorizationTitle; }
        }

        public string Message
        {
            get { return Properties.Resources.AuthorizationMessage; }
        }

        public void Run(IBuildRun buildRun)
        {
            foreach (KeyValuePair<IDeviceController, IPlatformModel> controller in this.Context.Pairs<IDeviceController, IPlatformModel>())
            {
                List<DirectoryNameResult> invalidList = CollectInvalidCharactersInList(controller.Key.ExternalFiles);

                if (invalidList.Count > 0)
                {
                    foreach (DirectoryNameResult directoryNameResult in invalidList)
                    {
                        Uri rawFileUri = new Uri(new Uri("filejump://"), ExternalFilesUtilities.CreateArchiveFileUri(directoryNameResult.AbsolutPath));

                        this.MessageLog.GetMessageLog("General").Message(string.Format(Properties.Resources.ErrorInvalidPathName, directoryNameResult.InvalidCharacter, directoryNameResult.AbsolutPath), new[] { string.Empty }, rawFileUri, MessageSeverity.Error);
                    }

                    // Thrown only after all of this controller's errors are logged, so controllers
                    // later in the context are not checked.
                    throw new CancelException();
                }
            }
        }

        private static List<DirectoryNameResult> CollectInvalidCharactersInList(IDomainObjectList<IExternalFile> externalFiles)
        {
            var pathResults = new List<DirectoryNameResult>();
            foreach (IExternalFile externalFile in externalFiles)
            {
                string absolutePath = externalFile.ArchiveFolderPath;
                // Only directories are tested; the file name itself is also dropped inside
                // IsDirectoryNameValid.
                string absolutPathDir = Path.GetDirectoryName(absolutePath);
                if (!IsDirectoryNameValid(absolutePath, out string invalidValue))
                {
                    if (invalidValue == null)
                    {
                        throw new CancelException();
                    }

                    var dirResult = new DirectoryNameResult(absolutPathDir, invalidValue);
                    // Several files in one bad directory give a single result; directories are
                    // compared with ordinal equality.
                    if (!pathResults.Any(x => x.AbsolutPath.Equals(dirResult.AbsolutPath)))
                    {
                        pathResults.Add(dirResult);
                    }
                }
            }

            return pathResults;
        }

        public IMessageLogs2 MessageLog
        {
            // Resolved on first use and cached.
            get { return this.messageLog ?? (this.messageLog = this.serviceProvider.GetService<IMessageLogs2>()); }
        }

        private static readonly char[] InvalidPathChars =
                                           {
                                               '\"', '.', '<', '>', '|',
                                               '\0', (char)1, (char)2, (char)3, (char)4, (char)5, (char)6, '\a', '\b', '\t', '\n', (char)11, '\f', '\r', (char)14, (char)15, (char)16, (char)17, (char)18, (char)19, (char)20, (char)21, (char)22, (char)23, (char)24, (char)25, (char)26, (char)27, (char)28, (char)29, (char)30, (char)31
                                           };
        private IMessageLogs2 messageLog;

        private static bool IsDirectoryNameValid(string path, out string invalidValue)
        {
            string[] pathSplitter = new[] { @"\", @":\" };
            // For example, R1\my.dir\a.src gives the directory R1\my.dir, which splits into R1 and
            // my.dir, and my.dir is returned as the invalid value.
            path = Path.GetDirectoryName(path);
            if (path != null)
            {
                // Splitting on ":\" as well separates a drive letter: C:\R1 gives C and R1.
                string[] splittedPath = path.Split(pathSplitter, StringSplitOptions.RemoveEmptyEntries).ToArray();
                for (int i = 0; i < splittedPath.Length; i++)
                {
                    if (splittedPath[i].IndexOfAny(InvalidPathChars) >= 0)
                    {
                        invalidValue = splittedPath[i];
                        return false;
                    }
                }
            }

            // A path with no directory part counts as valid.
            invalidValue = null;
            return true;
        }
    }
}
