/*
 * Supplies go-to targets for KRL functions, variables and array-index initializations, taken from
 * a KRL model chosen by the active workspace. In the programming workspace the model is keyed by a
 * device controller's absolute path. That controller is either the cell's only controller or the
 * one owning the current editor's external file. In the administration workspace the model is
 * keyed by a file repository's root path, again either the only repository or the current
 * editor's. Provide blocks until the lazy model reports loaded, then returns a lazily built
 * sequence. Jump converts a chosen target into a TextEditorJumpUri and hands it, together with the
 * target's model, to the UI framework.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.UIFramework;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces.GoTo;
using BelneVel.AtomsServices.Interfaces.TextEditor;
using BelneVel.Atoms.Device;
using BelneVel.EditorsAdapter.Common.Documents;
using BelneVel.EditorsAdapter.EditorHandling;
using BelneVel.EditorsAdapter.Properties;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.WorkOnline.Contracts;

namespace BelneVel.EditorsAdapter.GoToProviders
{
    /// <summary>
    /// Provides the IKrlModel, IKrlFunctions and IKrlVariables to the GoToOverlay
    /// </summary>
    public class KrlModelGoToProvider : IGotoProvider
    {
        /// <summary>
        /// Workspace names are compared with string.Equals, an exact case-sensitive match.
        /// </summary>
        private const string workspaceProgramming =
            "WorkspaceProgramming";

        private const string workspaceAdministration =
            "WorkspaceAdministration";

        private readonly AtomsServicesInterfaces.IAtomsServices
            atomsServices;

        private readonly CaptionProvider captionProvider;

        private readonly IKrlModelManager krlModelManager;

        private readonly IRepositoryManager repositoryManager;

        private readonly IUIFramework2 uiFramework;

        private readonly IWorkspaceManagement workspaceManagement;

        private string name;

        /// <summary>
        /// Initializes a new instance of the <see cref="KrlModelGoToProvider"/> class.
        /// </summary>
        /// <param name="krlModelManager">The krl model manager.</param>
        /// <param name="repositoryManager">The repository manager.</param>
        /// <param name="atomsServices">The atoms services.</param>
        /// <param name="uiFramework">The ui framework.</param>
        /// <param name="workspaceManagement">The workspace management.</param>
        public KrlModelGoToProvider(IKrlModelManager krlModelManager,
            IRepositoryManager repositoryManager,
            AtomsServicesInterfaces.IAtomsServices atomsServices,
            IUIFramework2 uiFramework,
            IWorkspaceManagement workspaceManagement)
        {
            this.krlModelManager = krlModelManager;
            this.repositoryManager = repositoryManager;
            this.atomsServices = atomsServices;
            this.uiFramework = uiFramework;
            this.workspaceManagement = workspaceManagement;
            // The caption provider shares this instance's atoms services and repository manager
            // and is used only to format target subtitles.
            captionProvider = new CaptionProvider(atomsServices, repositoryManager);
        }

        /// <summary>
        /// Gets the gotoprovider name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            // The runtime type name is computed once and cached, so a subclass reports its own
            // name.
            get { return name ?? (name = GetType().Name); }
        }

        /// <summary>
        /// Determines whether this instance can provide IKrlFunctions or IKrlVariables.
        /// </summary>
        /// <returns></returns>
        public bool CanProvide()
        {
            IWorkspace activeWorkspace = workspaceManagement.ActiveWorkspace;
            if (activeWorkspace != null)
            {
                // CanProvide applies the same workspace selection as Provide. It returns true only
                // when Provide would find a controller or repository; for no workspace or any
                // other workspace name it returns false.
                if (activeWorkspace.SystemName.Equals(workspaceProgramming))
                {
                    return GetDeviceController() != null;
                }
                if (activeWorkspace.SystemName.Equals(workspaceAdministration))
                {
                    return GetRepository() != null;
                }
            }

            return false;
        }

        /// <summary>
        /// Jumps to jumpTarget (is of type KrlFunction or KrlVariable) in the TextEditor.
        /// </summary>
        /// <param name="jumpTarget">The jump target.</param>
        public void Jump(IGotoTarget jumpTarget)
        {
            // The direct cast throws InvalidCastException for a target that is not a
            // KrlGotoTarget.
            KrlGotoTarget target = (KrlGotoTarget)jumpTarget;
            TextEditorJumpUri jumpUri = new TextEditorJumpUri(
                target.Path, target.Line, target.Column, target.Length);
            uiFramework.Jump(jumpUri, target.Model);
        }

        /// <summary>
        /// Provides this instance.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<IGotoTarget> Provide()
        {
            IWorkspace activeWorkspace = workspaceManagement.ActiveWorkspace;
            if (activeWorkspace != null)
            {
                if (activeWorkspace.SystemName.Equals(workspaceProgramming))
                {
                    return ProvideProjectGotoTargets();
                }
                if (activeWorkspace.SystemName.Equals(workspaceAdministration))
                {
                    return ProvideRepositoryGotoTargets();
                }
            }
            // An empty list is returned when there is no active workspace or its name matches
            // neither workspace.
            return new List<IGotoTarget>();
        }

        /// <summary>
        /// The CaptionProvider has problems for absolute pathes of programs,
        /// but for IExternalFile and others he works.
        /// So we only want to get the name of external files and repositories
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns></returns>
        protected string GetUserfriendlyName(string path)
        {
            // isReadOnly is false, so no read-only suffix is added to the caption.
            return captionProvider.GetFrameCaption(path, false);
        }

        private IDeviceController GetDeviceController()
        {
            // Without a cell there are no controllers, and no fallback to the current editor is
            // tried.
            if (atomsServices.TheCell == null)
            {
                return null;
            }

            IDomainObjectList<IDeviceController> controllers = atomsServices.TheCell.DeviceControllers;
            // Only a cell with exactly one controller picks it directly. With none or several,
            // e.g. two controllers, the controller owning the current editor's file is used
            // instead.
            IDeviceController controller =
                controllers.Count == 1
                    ? controllers[0]
                    : null;

            return controller ?? GetDeviceControllerOfCurrentEditor();
        }

        private IDeviceController GetDeviceControllerOfCurrentEditor()
        {
            if (uiFramework.CurrentEditor == null)
            {
                return null;
            }

            // Only an editor whose document is an ExternalFileDocument can name a controller. The
            // archive parent is returned only if it is an IDeviceController, otherwise null.
            ExternalFileDocument externalFileDocument = uiFramework.CurrentEditor.Document as ExternalFileDocument;
            if (externalFileDocument == null)
            {
                return null;
            }

            return ExternalFilesUtilities.GetArchiveFileParent(atomsServices,
                externalFileDocument.Uri) as IDeviceController;
        }

        private IFileRepository GetRepository()
        {
            // The list is materialised so it can be counted. A single repository is returned
            // whatever editor is open; otherwise the repository is looked up from the current
            // document's URI string.
            List<IFileRepository> allRepositories = repositoryManager.GetAllRepositories().ToList();
            if (allRepositories.Count == 1)
            {
                return allRepositories[0];
            }

            if (uiFramework.CurrentEditor != null
                && uiFramework.CurrentEditor.Document != null
                && uiFramework.CurrentEditor.Document.Uri != null)
            {
                return repositoryManager.GetRepository(uiFramework.CurrentEditor.Document.Uri.OriginalString);
            }

            return null;
        }

        private IEnumerable<IGotoTarget> LoadVariables(KrlModel krlModel)
        {
            if (krlModel == null)
            {
                yield break;
            }
            // Each module yields its function targets first, then its declaration targets. Nothing
            // runs until the caller enumerates.
            foreach (IKrlModule module in krlModel.Modules)
            {
                // Subtitles are computed once per module and shared by all targets from that
                // module.
                string sourcePath = GetUserfriendlyName(module.SourcePath);
                string datPath = GetUserfriendlyName(module.DatPath);

                Bitmap functionIcon = Resources.Method;
                foreach (IKrlFunction fct in module.SourceFile.GetFunctions())
                {
                    yield return new FunctionGotoTarget(fct)
                    {
                        SubTitle = sourcePath,
                        Icon = functionIcon
                    };
                }

                Bitmap variableIcon = Resources.field;

                //arrayDeclarations.Key = arrayName   arrayDeclarations.Value = first declaration appearing in DAT 
                Dictionary<string, IIdentifierDeclaration> arrayDeclarations =
                    new Dictionary<string, IIdentifierDeclaration>();

                //arrayIndexGotoTargets.Key = arrayName   arrayIndexGotoTargets.Value = IdentifierGoToTarget with IndexCollectionToolTip
                Dictionary<string, ArrayIndexGotoTarget> arrayIndexGotoTargets =
                    new Dictionary<string, ArrayIndexGotoTarget>();

                // The two as-casts below are independent, so a declaration that is both kinds
                // passes through both branches.
                foreach (IKrlDeclaration declaration in module.DeclarationList)
                {
                    IIdentifierDeclaration identifierDeclaration = declaration as IIdentifierDeclaration;
                    if (identifierDeclaration != null)
                    {
                        if (identifierDeclaration.Identifier.HasIndexer())
                        {
                            // Array names are lower-cased so initializations match regardless of
                            // case. A later declaration with the same name replaces the earlier
                            // one.
                            string arrayName = identifierDeclaration.Identifier.Name.ToLowerInvariant();
                            arrayDeclarations[arrayName] = identifierDeclaration;
                        }

                        // Every identifier declaration, arrays included, yields a variable target
                        // pointing into the module's DAT path.
                        yield return new VariableGotoTarget(identifierDeclaration, module.DatPath)
                        {
                            SubTitle = datPath,
                            Icon = variableIcon
                        };
                    }

                    IKrlArrayInitialization arrayInitialization = declaration as IKrlArrayInitialization;
                    if (arrayInitialization != null)
                    {
                        // The initialization's name is lower-cased to match the keys stored for
                        // declarations.
                        string arrayName = arrayInitialization.ArrayName.ToLower();
                        IIdentifierDeclaration arrayDeclaration;
                        // Only arrays with a known declaration in this module get jump entries
                        if (arrayDeclarations.TryGetValue(arrayName, out arrayDeclaration))
                        {
                            ArrayIndexGotoTarget gotoTarget;
                            // Only the first initialization of an array yields a target, and later
                            // ones add their index to that already-yielded target. For example,
                            // ARR[1]=… followed by ARR[2]=… produces one target holding two
                            // indexes, and its list grows as enumeration continues.
                            if (arrayIndexGotoTargets.TryGetValue(arrayName, out gotoTarget))
                            {
                                gotoTarget.AddIndex(arrayInitialization);
                            }
                            else
                            {
                                // arrayDeclaration was found by TryGetValue, so the target is
                                // anchored on the declaration; the initialization is only the ??
                                // fallback.
                                gotoTarget = new ArrayIndexGotoTarget((IKrlNode)arrayDeclaration ?? arrayInitialization,
                                    arrayInitialization.ArrayName,
                                    module.DatPath)
                                {
                                    SubTitle = datPath,
                                    Icon = variableIcon
                                };
                                gotoTarget.AddIndex(arrayInitialization);
                                arrayIndexGotoTargets.Add(arrayName, gotoTarget);
                                yield return gotoTarget;
                            }
                        }
                    }
                }
            }
        }

        private IEnumerable<IGotoTarget> ProvideProjectGotoTargets()
        {
            IDeviceController controller = GetDeviceController();
            if (controller == null)
            {
                return new List<IGotoTarget>();
            }

            // get krl model
            string path = controller.AbsolutePath();
            // The controller's absolute path is the key for the model manager.
            ILazyLoadingModel lazyModel = krlModelManager.GetModel(path);
            // The loop has no time limit, so this call returns only after the model reports
            // loaded. It blocks the calling thread in 100 ms steps.
            while (!lazyModel.IsLoaded)
            {
                // give the framework some time to load the model
                Thread.Sleep(100);
            }

            // The model is read once here; its modules are walked only as the caller enumerates
            // the result.
            return LoadVariables(lazyModel.Model);
        }

        private IEnumerable<IGotoTarget> ProvideRepositoryGotoTargets()
        {
            // get krl model
            IFileRepository repository = GetRepository();
            if (repository == null)
            {
                return new List<IGotoTarget>();
            }

            // The repository's root path, not the editor's file path, selects the model, so
            // targets cover the whole repository.
            string rootPath = repository.RootPath;

            ILazyLoadingModel lazyModel = krlModelManager.GetModel(rootPath);
            // Same unbounded 100 ms polling as in the project case.
            while (!lazyModel.IsLoaded)
            {
                // give the framework some time to load the model
                Thread.Sleep(100);
            }

            return LoadVariables(lazyModel.Model);
        }
    }
}
