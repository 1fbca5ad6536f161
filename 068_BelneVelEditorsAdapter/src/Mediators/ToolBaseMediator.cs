/*
 * Keeps KRL program files and tool/base frame names matched in both directions. When a frame
 * changes and dependent-file updating was requested, it picks the tool or base rename refactoring.
 * It then builds a KRL context from the frame controller's model, waiting in a modal dialog until
 * that model has loaded, and runs the refactoring with the old and new number and the name. When
 * editors publish tool or base rename events, it resolves the controller from the model root path,
 * finds the frame with that number and writes the new display name inside an object store
 * transaction.
 */
namespace BelneVel.EditorsAdapter.Mediators
{
    using System;
    using System.Linq;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;
    using Atoms.Device;
    using JetBrains.Annotations;
    using BelneVel.AtomsServices;
    using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
    using BelneVel.Editors.Common.Contracts;
    using BelneVel.Editors.Common.Refactoring;
    using BelneVel.Editors.Events;
    using BelneVel.Editors.Krl.Events;
    using BelneVel.Editors.Krl.Refactoring;
    using Krl2.Contracts;
    using WorkVisualCommonUI.Progress;
    using Atoms.PhysicalObject;

    /// <summary>
    /// Mediates between the <see cref="IToolBaseManagement"/> and the <see cref="IEditor"/>s.
    /// </summary>
    public class ToolBaseMediator : ServiceEventMediatorGeneric<IToolBaseManagement, AtomsServicesInterfaces.IAtomsServices>
    {
        /// <summary>
        /// Supplies both the refactoring manager and the KRL model manager used to build contexts.
        /// </summary>
        private readonly IEditorEnvironment environment;

        private readonly IRefactoringManager refactoringManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolBaseMediator" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="target">The target.</param>
        /// <param name="environment">The <see cref="IEditorEnvironment"/>.</param>
        public ToolBaseMediator([NotNull] IToolBaseManagement source, [NotNull] AtomsServicesInterfaces.IAtomsServices target, IEditorEnvironment environment)
            : base(source, target)
        {
            this.environment = environment;
            // The environment is dereferenced at once, so a null environment fails here in the
            // constructor.
            this.refactoringManager = environment.RefactoringManager;
        }

        /// <summary>
        /// Is run when the target is ready.
        /// </summary>
        protected override void OnRun()
        {
            EditorEvents.GetEvent<ToolRenamedEvent>().Subscribe(this.OnToolRenamed);
            EditorEvents.GetEvent<BaseRenamedEvent>().Subscribe(this.OnBaseRenamed);
            this.Source.FrameChanged += this.OnFrameChanged;
        }

        private IDeviceController FindDeviceController(string rootPath)
        {
            // Drops a trailing \KRC segment (a case-sensitive match) so the object manager is
            // asked for the controller's own path. For example, a root path ending in Cell\KRC
            // becomes one ending in Cell, and any other path is used unchanged.
            var identifier = rootPath.EndsWith(@"\KRC") ? rootPath.Remove(rootPath.Length - 4) : rootPath;
            // Returns null when no object has that identifier or when that object is not a device
            // controller; both rename handlers then do nothing.
            return this.Target.ObjectStore.ObjectManager.GetObject(identifier) as IDeviceController;
        }

        private IKrlContext GenerateContext(IFrameTcpBaseReference tcpReference)
        {
            var controllerPath = tcpReference.Controller.AbsolutePath();
            var krlModelManager = this.environment.KrlModelManager;
            var lazyLoadingModel = krlModelManager.GetModel(controllerPath);

            // An unloaded model is polled every 10 ms inside a modal, non-cancellable progress
            // dialog until it reports loaded. There is no timeout, so the call blocks for as long
            // as loading takes.
            if (!lazyLoadingModel.IsLoaded)
            {
                // if the model is not loaded, wait until it is
                var loadingProgressResult = new ModalProgressReporter(Properties.Resources.LoadingKrlFiles, new ProgressDialogSettings { ShowCancelButton = false, ShowProgressBarIndeterminate = true })
                    .Execute(r =>
                    {
                        while (!lazyLoadingModel.IsLoaded)
                        {
                            System.Threading.Thread.Sleep(10);
                        }

                        return new ProgressResult { Cancelled = false };
                    });
            }

            // Asks the model manager to update the $config.dat module before the context wraps the
            // model.
            UpdateConfigDatModel(lazyLoadingModel, krlModelManager);

            return new KrlContext(lazyLoadingModel.Model);
        }

        private static void UpdateConfigDatModel(ILazyLoadingModel lazyLoadingModel, IKrlModelManager krlModelManager)
        {
            // Takes the first module whose DAT path ends with the r1 system $config.dat path,
            // ignoring case. When no module matches, nothing is updated.
            var pathToUpdate = lazyLoadingModel.Model.GetModules()
                .Where(m => m.DatPath.EndsWith(@"krc\r1\system\$config.dat", StringComparison.InvariantCultureIgnoreCase))
                .Select(x => x.DatPath)
                .FirstOrDefault();

            if (pathToUpdate != null)
            {
                krlModelManager.Update(pathToUpdate);
            }
        }

        private RefactoringParameters GenerateParameters(string displayName, int index, int newIndex, bool silent)
        {
            var parameter = new RefactoringParameters();
            parameter.AddParameter(@"Number", index);
            // newNumber is added only when the index changed, so a pure rename carries only
            // Number, Name and Silent. For example, old index 3 and new index 5 give Number 3 and
            // newNumber 5.
            if (index != newIndex)
            {
                parameter.AddParameter(@"newNumber", newIndex);
            }

            parameter.AddParameter(@"Name", displayName);
            parameter.AddParameter(@"Silent", silent);

            return parameter;
        }

        private IFrameTcpBaseReference GetReference(IDeviceController controller, ToolRenamedEventArgs args)
        {
            // Returns the first tool of the controller whose index equals the event's tool number,
            // or null if there is none.
            return this.Source.GetTools(controller).FirstOrDefault(t => t.Index == args.ToolNumber);
        }

        private IFrameTcpBaseReference GetReference(IDeviceController controller, BaseRenamedEventArgs args)
        {
            return this.Source.GetBases(controller).FirstOrDefault(t => t.Index == args.BaseNumber);
        }

        private bool IsBase(IFrameTcpBaseReference reference)
        {
            return this.Source.IsBase(reference);
        }

        private bool IsTool(IFrameTcpBaseReference reference)
        {
            return this.Source.IsTool(reference);
        }

        /// <summary>
        /// Any exception is logged and swallowed, so a failed rename does not propagate back to the
        /// event publisher. A missing controller or base is skipped without logging.
        /// </summary>
        private void OnBaseRenamed(BaseRenamedEventArgs args)
        {
            try
            {
                var controller = this.FindDeviceController(args.ModelRootPath);
                if (controller != null)
                {
                    var reference = this.GetReference(controller, args);
                    if (reference != null)
                    {
                        this.UpdateName(reference, args.NewName);
                    }
                }
            }
            catch (Exception ex)
            {
                CoreUtil.Logging.DebugLogger.WriteError(ex);
            }
        }

        private void OnFrameChanged(object sender, FrameChangedEventArgs e)
        {
            // Nothing happens unless the change asked for dependent files to be updated.
            if (!e.Parameters.UpdateDependantFiles)
            {
                return;
            }

            var frameObject = e.FrameObject;

            // ignore same name and index
            if (e.OldData.DisplayName == frameObject.DisplayName && e.OldData.Index == frameObject.Index)
            {
                return;
            }

            // Tool is checked first and returns, so a frame that counts as both tool and base gets
            // only the tool refactoring. A frame that is neither is ignored.
            if (this.IsTool(frameObject))
            {
                this.Update<IToolRenameRefactoring>(e, frameObject);
                return;
            }

            if (this.IsBase(frameObject))
            {
                this.Update<IBaseRenameRefactoring>(e, frameObject);
            }
        }

        /// <summary>
        /// Works like OnBaseRenamed, but looks the frame up among the controller's tools by tool
        /// number.
        /// </summary>
        private void OnToolRenamed(ToolRenamedEventArgs args)
        {
            try
            {
                var controller = this.FindDeviceController(args.ModelRootPath);
                if (controller != null)
                {
                    var reference = this.GetReference(controller, args);
                    if (reference != null)
                    {
                        this.UpdateName(reference, args.NewName);
                    }
                }
            }
            catch (Exception ex)
            {
                CoreUtil.Logging.DebugLogger.WriteError(ex);
            }
        }

        private void Update<T>(FrameChangedEventArgs e, IFrameTcpBaseReference reference)
            where T : class, IRefactoring<IKrlContext>
        {
            var context = this.GenerateContext(reference);

            // The old index comes from the event's old data, and the new index and name come from
            // the reference, so the refactoring receives the before and after numbers.
            var parameters = this.GenerateParameters(reference.DisplayName, e.OldData.Index, reference.Index, e.Parameters.Silent);
            // A new refactoring of type T is created for each change and executed with the context
            // and parameters.
            var renamer = this.refactoringManager.CreateRefactoring<T, IKrlContext>();
            renamer.Execute(context, parameters);
        }

        private void UpdateName(IFrameTcpBaseReference reference, string displayName)
        {
            // The name change is wrapped in an object store transaction and closed with EndUpdate.
            // If the assignment throws, EndUpdate is skipped and the using block only disposes the
            // transaction.
            using (var osTrans = new OsTrans(reference))
            {
                reference.DisplayName = displayName;
                osTrans.EndUpdate();
            }
        }
    }
}
