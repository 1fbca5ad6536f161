/*
 * Merges the PLC project of a source device controller into a target one and builds the view model
 * that shows whether a merge is needed. CreateViewModel reduces each side to a ProconosValues pair
 * of hash and project name, taken either from the used ProConOS option or from the project files
 * in the MP archive folder, and compares the two pairs into a merge action. Merge then works in
 * order: it swaps the target's ProConOS option for a copy of the source's, replaces the target's
 * @MP signal group with the source's, and replaces the target's MP tool repository with a copy of
 * the source's.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.Merge.Implementations
{
    using Syritia.Archive;
    using Syritia.Components;
    using Syritia.ObjectStore;
    using BelneVel.Atoms.Device;
    using BelneVel.AFApplicationCore;
    using BelneVel.AtomsServices;
    using BelneVel.AtomsServices.Commands;
    using BelneVel.AtomsServices.ExtensionMethods;
    using BelneVel.AtomsServices.Interfaces;
    using BelneVel.AtomsServices.OptionHandling.Contracts;
    using BelneVel.AtomsServices.OptionHandling.CommandBehavior;
    using BelneVel.Merge;
    using BelneVel.SignalConnection.Common;
    using BelneVel.SignalConnection.KrcIoAdapter.Merge.Contracts;
    using BelneVel.SignalConnection.KrcIoAdapter.Merge.Interfaces;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;

    public class PlcProjectManager
        : IPlcMergeManager
    {
        /// <summary>
        /// Used as the property name checked on the source controller, as the tool name for
        /// repository lookups, and as the folder name under the controller root path.
        /// </summary>
        private const string MP = "MP";

        [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
        private readonly IArchiveFolderServices archiveFolderServices;

        [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
        private readonly ICommandProvider commandProvider;

        [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
        private readonly ICommonResourceService2 commonResourceService;

        [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
        private readonly IOptionDescriptionDuplicator optionDescriptionDuplicator;
        public PlcProjectManager([JetBrains.Annotations.NotNull] ICommonResourceService2 commonResourceService, [JetBrains.Annotations.NotNull] IOptionDescriptionDuplicator optionDescriptionDuplicator, [JetBrains.Annotations.NotNull] ICommandProvider commandProvider, [JetBrains.Annotations.NotNull] IArchiveFolderServices archiveFolderServices)
        {
            if (commonResourceService == null)
            {
                throw new ArgumentNullException("commonResourceService");
            }

            if (optionDescriptionDuplicator == null)
            {
                throw new ArgumentNullException("optionDescriptionDuplicator");
            }

            if (commandProvider == null)
            {
                throw new ArgumentNullException("commandProvider");
            }

            if (archiveFolderServices == null)
            {
                throw new ArgumentNullException("archiveFolderServices");
            }

            this.commonResourceService = commonResourceService;
            this.optionDescriptionDuplicator = optionDescriptionDuplicator;
            this.commandProvider = commandProvider;
            this.archiveFolderServices = archiveFolderServices;
        }

        /// <summary>
        /// Runs all three steps whatever the view model's merge action is; each step handles a side
        /// that has nothing to copy on its own.
        /// </summary>
        public void Merge(PlcNodeViewModel plcNodeViewModel)
        {
            IDeviceController targetController = plcNodeViewModel.TargetDeviceController;
            IDeviceController sourceController = plcNodeViewModel.SourceDeviceController;

            this.MergeOption(sourceController, targetController);

            MergeSignalGroups(sourceController, targetController);

            this.MergeProject(sourceController, targetController);
        }

        public PlcNodeViewModel CreateViewModel(IDeviceController targetController, IDeviceController sourceController)
        {
            // Each side is read through its own object store, which PrepareProconosOption casts to
            // an archive folder when the option is a ProConOS one.
            ProconosValues targetValues = this.GetProconosInformation(targetController.GetService<IObjectStore>(), targetController);
            ProconosValues sourceValues = this.GetProconosInformation(sourceController.GetService<IObjectStore>(), sourceController);

            string displayString = this.commonResourceService.GetString("MergeNodePlcProject@BelneVel.SignalConnection.KrcIoAdapter.Common");
            var icon = this.commonResourceService.GetIcon("MULTIPROG");

            var mergeAction = this.GetNecessaryMergeAction(targetValues, sourceValues);

            // Display names append the project name in parentheses, for example the resource text
            // followed by (Cell1); a null or empty name shows the no-option text instead.
            return new PlcNodeViewModel
                {
                    MergeAction = mergeAction,
                    TargetDisplayName = displayString + " (" + this.GetProjectNameToDisplay(targetValues.ProjectName) + ")",
                    SourceDisplayName = displayString + " (" + this.GetProjectNameToDisplay(sourceValues.ProjectName) + ")",
                    Icon = icon,
                    TargetDeviceController = targetController,
                    SourceDeviceController = sourceController
                };
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so this is true when both fields are null, as in the
        /// default values of a controller without an option, or when the hash is the NOPROJECT
        /// marker from CreateFallbackValues, whatever the name.
        /// </summary>
        private static bool ValuesAreNull(ProconosValues values)
        {
            return values.ProjectName == null && values.HashCode == null || values.HashCode == "NOPROJECT";
        }

        /// <summary>
        /// The marker hash makes ValuesAreNull treat the result as no project, while the localized
        /// name still gives the view model readable text.
        /// </summary>
        private ProconosValues CreateFallbackValues()
        {
            string noProject = this.commonResourceService.GetString("Merge.NoProject@BelneVel.SignalConnection.KrcIoAdapter.Common");
            return new ProconosValues()
                {
                    HashCode = "NOPROJECT",
                    ProjectName = noProject
                };
        }

        /// <summary>
        /// Presence decides first: no project on either side is Equal, none in the target is Add,
        /// and none in the source is Delete. When both are present, a differing hash or a differing
        /// project name gives Replace; for example, hashes Cell142 and Cell157 give Replace.
        /// </summary>
        private MergeAction GetNecessaryMergeAction(ProconosValues targetValues, ProconosValues sourceValues)
        {
            if (ValuesAreNull(targetValues) && ValuesAreNull(sourceValues))
            {
                return MergeAction.Equal;
            }

            if (ValuesAreNull(targetValues))
            {
                return MergeAction.Add;
            }

            if (ValuesAreNull(sourceValues))
            {
                return MergeAction.Delete;
            }

            if (!targetValues.HashCode.Equals(sourceValues.HashCode))
            {
                return MergeAction.Replace;
            }

            if (!targetValues.ProjectName.Equals(sourceValues.ProjectName))
            {
                return MergeAction.Replace;
            }

            return MergeAction.Equal;
        }

        private ProconosValues GetProconosInformation(IObjectStore objectStore, IDeviceController controller)
        {
            // No used option at all yields default values with both fields null, which
            // ValuesAreNull treats as no project.
            IOptionDescription usedProConOSOption = controller.GetUsedProConOSOption();
            if (usedProConOSOption == null)
            {
                return default(ProconosValues);
            }

            if (!usedProConOSOption.Identifier.IsProConOSIdentifier())
            {
                // For an option whose identifier is not a ProConOS one, the identifier and the
                // data of its first blob file are joined with a comma, and the string hash code of
                // that text is stored as decimal text; First throws InvalidOperationException if
                // the option has no files.
                string combined = usedProConOSOption.Identifier + "," + usedProConOSOption.Files.First<IBlobFile>().Data;
                var hashCode = combined.GetHashCode().ToString();
                return new ProconosValues()
                    {
                        HashCode = hashCode,
                        ProjectName = usedProConOSOption.DisplayName
                    };
            }

            return this.PrepareProconosOption(objectStore, controller);
        }

        private string GetProjectNameToDisplay(string projectName)
        {
            string noOption = this.commonResourceService.GetString("Merge.NoProconosOption@BelneVel.SignalConnection.KrcIoAdapter.Common");

            if (!string.IsNullOrEmpty(projectName))
            {
                return projectName;
            }

            return noOption;
        }

        /// <summary>
        /// Removes the target's used ProConOS option through the delete command, then adds a copy
        /// of the source's option through the add command, with each call passed to
        /// TheApplication.Synchronize. Before it is added, the source option is duplicated over the
        /// clipboard catalog from the source object store. The add behavior is bound to the target
        /// object store with ShouldAddMissingOptions set. If the source has no option, the target
        /// ends up with none.
        /// </summary>
        private void MergeOption(IDeviceController sourceDeviceController, IDeviceController targetDeviceController)
        {
            IOptionDescription proconosOptionFromTargetDeviceController = targetDeviceController.GetUsedProConOSOption();
            IObjectStore targetDeviceObjectStore = targetDeviceController.GetService<IObjectStore>();
            if (proconosOptionFromTargetDeviceController != null)
            {
                IDeleteOptionCommand deleteOptionCommand = this.commandProvider.GetCommand<IDeleteOptionCommand>();
                TheApplication.Synchronize(
                    () =>
                    {
                        deleteOptionCommand.Execute(proconosOptionFromTargetDeviceController);
                    });
            }

            IOptionDescription proConOSOption = sourceDeviceController.GetUsedProConOSOption();
            IObjectStore sourceObjectStore = sourceDeviceController.GetService<IObjectStore>();
            if (proConOSOption != null)
            {
                IAddOptionCommand addOptionCommand = this.commandProvider.GetCommand<IAddOptionCommand>();

                IOptionDescription copiedOption = this.optionDescriptionDuplicator.CopyOptionDescriptionOverClipboardCatalog(proConOSOption, sourceObjectStore);

                var addOptionCommandBehavior = new AddOptionCommandPLCMergeBehavior(targetDeviceObjectStore) { ShouldAddMissingOptions = true };
                TheApplication.Synchronize(
                    () =>
                    {
                        addOptionCommand.Execute(targetDeviceController, copiedOption, addOptionCommandBehavior);
                    });
            }
        }

        /// <summary>
        /// Runs only when the source controller has an MP property; otherwise the target repository
        /// is left as it is. The target object store is cast to IArchiveFolder, so it must
        /// implement that interface.
        /// </summary>
        private void MergeProject(IDeviceController sourceDeviceController, IDeviceController targetDeviceController)
        {
            if (!sourceDeviceController.ContainsProperty(MP))
            {
                return;
            }

            IObjectStore sourceObjectStore = sourceDeviceController.GetService<IObjectStore>();
            IObjectStore targetObjectStore = targetDeviceController.GetService<IObjectStore>();
            using (IArchive targetArchive = ((IArchiveFolder)targetObjectStore).Archive)
            {
                // The removal and the copy happen between BeginUpdate and EndUpdate on the target
                // archive, which the using block disposes afterwards.
                targetArchive.BeginUpdate();

                // Each repository command is obtained for its own object store and executed for
                // tool MP, after which its Repository property holds that side's repository.
                IGetRepositoryForToolCommand getRepositoryForToolCommand = this.commandProvider.GetCommand<IGetRepositoryForToolCommand>(sourceObjectStore);
                getRepositoryForToolCommand.Execute(sourceDeviceController, MP);

                IGetRepositoryForToolCommand getTargetRepositoryForToolCommand = this.commandProvider.GetCommand<IGetRepositoryForToolCommand>(targetObjectStore);
                getTargetRepositoryForToolCommand.Execute(targetDeviceController, MP);

                // The target repository is removed before the source repository is copied into it.
                getTargetRepositoryForToolCommand.Repository.Remove();
                getRepositoryForToolCommand.Repository.Copy(getTargetRepositoryForToolCommand.Repository, true);

                targetArchive.EndUpdate();
            }
        }

        private static void MergeSignalGroups(IDeviceController sourceDeviceController, IDeviceController targetDeviceController)
        {
            const string TitleEditAssistantSignalGroup = "UpdateSignalGroups";
            using (var transaction = new OsTrans(targetDeviceController.GetService<IObjectStore>(), TitleEditAssistantSignalGroup))
            {
                ISignalsGroup signalGroup = targetDeviceController.SignalGroups.FirstOrDefault(sg => sg.Name.Contains("@MP"));
                if (signalGroup != null)
                {
                    targetDeviceController.SignalGroups.Remove(signalGroup);
                }

                ISignalsGroup sourceSignalGroup = sourceDeviceController.SignalGroups.FirstOrDefault(sg => sg.Name.Contains("@MP"));
                if (sourceSignalGroup != null)
                {
                    targetDeviceController.SignalGroups.Add(sourceSignalGroup);
                }

                transaction.EndUpdate();
            }
        }

        /// <summary>
        /// Looks in the MP folder under the controller's root path for the first *.mwt file; a
        /// missing folder or file gives the fallback values. The project name is that file's name
        /// without extension, and the hash is the name followed by a hash built over the folder's
        /// files. For example, Cell1.mwt with a file hash of 42 gives Cell142, so either a rename
        /// or a content change alters it.
        /// </summary>
        private ProconosValues PrepareProconosOption(IObjectStore objectStore, IDeviceController controller)
        {
            IArchiveFolder archiveFolder = (IArchiveFolder)objectStore;
            string rootPath = controller.GetRootPath() + "\\" + MP;

            if (!archiveFolder.FolderExists(rootPath))
            {
                return this.CreateFallbackValues();
            }

            IArchiveFolder folder = archiveFolder.GetFolder(rootPath);

            IArchiveFile mwtFile = folder.GetFiles("*.mwt").FirstOrDefault();
            if (mwtFile == null)
            {
                return this.CreateFallbackValues();
            }

            string projectName = Path.GetFileNameWithoutExtension(mwtFile.Name);
            int hashCode = this.archiveFolderServices.BuildHashCodeOnFiles(folder);
            return new ProconosValues()
                {
                    HashCode = string.Format("{0}{1}", projectName, hashCode), ProjectName = projectName
                };
        }

        /// <summary>
        /// Being a value type, default(ProconosValues) has both fields null; the fields are only
        /// compared and displayed.
        /// </summary>
        private struct ProconosValues
        {
            [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Set by reflection.")]
            internal string HashCode;

            [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Set by reflection.")]
            internal string ProjectName;
        }
    }
}
