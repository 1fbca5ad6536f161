/*
 * Provides the variables of the KRL model for the currently active device controller and raises
 * DataChanged when that set changes. A controller switch reaches RefreshModel either through the
 * context's event or lazily through CheckForRefresh on each read. RefreshModel gets a loader from
 * the model manager and registers ModelLoaded as its callback. While a load runs, IsLoading is
 * true and LoadingWaitHandle stays unsignaled. Model changes that arrive between the code
 * generation start and finish events are held back and replayed once afterwards.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.KrcVariablesAdapter
{
    using Syritia.ObjectStore;
    using JetBrains.Annotations;
    using BelneVel.AtomsServices;
    using BelneVel.Krl2;
    using BelneVel.Krl2.Contracts;
    using BelneVel.SignalConnection.Common;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using ITransformationService = BelneVel.TransformationService.ITransformationService;
    using TransformationFinishedEventArgs = BelneVel.TransformationService.TransformationFinishedEventArgs;

    public class KrlModelProvider2 : IKrlModelProvider
    {
        private readonly IDeviceControllerContext deviceControllerContext;
        private readonly IKrlModelManager krlModelManager;
        /// <summary>
        /// Null while a load is pending or when no controller is active. Its Changed event is
        /// subscribed only while it is the current model.
        /// </summary>
        private KrlModel currentModel;
        private bool isLoading;
        /// <summary>
        /// Unsignaled only while a load is pending; ModelLoaded, or a switch to no controller, sets
        /// it.
        /// </summary>
        private ManualResetEvent loadingWaitHandle;
        private readonly object suppressLock = new object();
        /// <summary>
        /// Set when a model change arrives while suppressRefresh is on, so that exactly one
        /// RefreshModel runs when generation finishes.
        /// </summary>
        private bool refreshAfterCodeGeneration;
        private bool suppressRefresh;
        /// <summary>
        /// The controller the current state was built for; CheckForRefresh compares it by reference
        /// with the context's active controller.
        /// </summary>
        private BelneVel.Atoms.Device.IDeviceController usedActiveDeviceController;
        public KrlModelProvider2(
            [NotNull] IDeviceControllerContext deviceControllerContext,
            [NotNull] IKrlModelManager krlModelManager,
            ITransformationService codeGeneration)
        {
            if (deviceControllerContext == null)
            {
                throw new ArgumentNullException(nameof(deviceControllerContext));
            }

            if (krlModelManager == null)
            {
                throw new ArgumentNullException(nameof(krlModelManager));
            }

            this.deviceControllerContext = deviceControllerContext;
            this.krlModelManager = krlModelManager;

            if (codeGeneration != null)
            {
                codeGeneration.TransformationStarted += OnCodegenerationStarted;
                codeGeneration.TransformationFinished += OnCodegenerationFinished;
            }

            this.deviceControllerContext.ActiveDeviceControllerChanged += (o, args) => RefreshDeviceController();

            // With no active controller this leaves an empty state with a signaled handle;
            // otherwise a load starts.
            RefreshDeviceController();
        }

        public event EventHandler DataChanged;

        public bool HasData => CurrentModel != null;

        public bool IsLoading
        {
            get
            {
                CheckForRefresh();
                return isLoading;
            }
        }

        public WaitHandle LoadingWaitHandle
        {
            get
            {
                CheckForRefresh();
                return loadingWaitHandle;
            }
        }

        public IEnumerable<IKrlModelVariable> GetVariables()
        {
            // The model is read once, when enumeration begins, and ToArray snapshots its modules,
            // so a refresh during iteration does not switch models partway through.
            var model = CurrentModel;
            if (model == null)
            {
                yield break;
            }

            foreach (var module in model.GetModules().ToArray())
            {
                var name = Path.GetFileName(module.Path);
                if (string.IsNullOrEmpty(name))
                {
                    continue;
                }

                // System modules count as system. Otherwise a file name starting with $config
                // marks a config module and any other $ name marks a system module. For example,
                // $config.dat is config, $abc.dat is system and abc.src is neither. StartsWith
                // here is case- and culture-sensitive.
                var isConfig = false;
                var isSystem = false;
                if (module.ModuleType == BelneVel.Krl2.ObjectModel.ModuleType.SystemModule)
                {
                    isSystem = true;
                }
                else if (name.StartsWith("$"))
                {
                    if (name.StartsWith("$config"))
                    {
                        isConfig = true;
                    }
                    else
                    {
                        isSystem = true;
                    }
                }

                foreach (var curDeclaration in module.DeclarationList)
                {
                    // Only declarations that both carry a data type and declare an identifier
                    // become variables; all others are skipped.
                    if (curDeclaration is IKrlDeclarationWithDataType &&
                        curDeclaration is IIdentifierDeclaration typedDeclaration)
                    {
                        yield return new KrlModelVariable2(module.Path, name, isConfig, isSystem, typedDeclaration);
                    }
                }
            }
        }

        private KrlModel CurrentModel
        {
            get
            {
                CheckForRefresh();
                return currentModel;
            }
        }

        protected virtual void OnDataChanged()
        {
            var handler = DataChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Picks up controller switches that happened without the event, which is why every public
        /// read calls this first.
        /// </summary>
        private void CheckForRefresh()
        {
            if (usedActiveDeviceController != deviceControllerContext.ActiveDeviceController)
            {
                RefreshDeviceController();
            }
        }

        /// <summary>
        /// Suppression is lifted first, and then one refresh runs if any model change was recorded
        /// during generation.
        /// </summary>
        private void OnCodegenerationFinished(object sender, TransformationFinishedEventArgs e)
        {
            lock (suppressLock)
            {
                suppressRefresh = false;
            }

            if (refreshAfterCodeGeneration)
            {
                RefreshModel();
            }
        }

        private void OnCodegenerationStarted(object sender, EventArgs e)
        {
            lock (suppressLock)
            {
                // Clearing the pending flag here means changes from earlier generation runs are
                // not replayed.
                refreshAfterCodeGeneration = false;
                suppressRefresh = true;
            }
        }

        private void RefreshDeviceController()
        {
            usedActiveDeviceController = deviceControllerContext.ActiveDeviceController;
            if (usedActiveDeviceController == null)
            {
                // Unsubscribes before dropping the model, then sets the old handle to release any
                // waiting threads. A signaled handle is installed because nothing is loading.
                AttachModelEvents(currentModel, false);
                currentModel = null;
                isLoading = false;
                loadingWaitHandle?.Set();
                loadingWaitHandle = new ManualResetEvent(true);
                OnDataChanged();
            }
            else
            {
                RefreshModel();
            }
        }

        private void RefreshModel()
        {
            if (deviceControllerContext.ActiveDeviceController is not BelneVel.Atoms.Device.IDeviceController activeController)
            {
                RefreshDeviceController();
                return;
            }

            // The loader is looked up first by the controller's absolute path, then by a key made
            // of the ###ARCHIVEFILE### prefix, the path relative to the parent and \ExternalFiles.
            // If neither key yields a loader, the method throws.
            var loader = krlModelManager.GetModel(activeController.AbsolutePath()) ??
                         krlModelManager.GetModel(
                             "###ARCHIVEFILE###" + activeController.Parent.RelativePath(activeController) + "\\ExternalFiles");

            if (loader == null)
            {
                throw new InvalidOperationException("Cannot get KrlModel for controller '" + activeController.DisplayName + "'");
            }

            if (!loader.IsLoaded)
            {
                AttachModelEvents(currentModel, false);
                currentModel = null;
                // An unsignaled handle from a load still pending is kept, so threads already
                // waiting on it are released by the same Set in ModelLoaded.
                loadingWaitHandle = isLoading && loadingWaitHandle != null ? loadingWaitHandle : new ManualResetEvent(false);
                isLoading = true;
                OnDataChanged();
            }

            // Registered whether or not IsLoaded is set; ModelLoaded is the only place that
            // installs a new currentModel.
            loader.RegisterLoadedCallback(ModelLoaded, activeController);
        }

        private void ModelLoaded(ILazyLoadingModel loader, object controller)
        {
            // Callbacks for a controller that is no longer active are dropped, so a slow load
            // cannot overwrite a newer selection.
            if (!Equals(controller, deviceControllerContext.ActiveDeviceController))
            {
                return;
            }

            isLoading = false;
            if (loadingWaitHandle == null)
            {
                loadingWaitHandle = new ManualResetEvent(true);
            }
            else
            {
                loadingWaitHandle.Set();
            }

            // Moves the Changed subscription from the old model to the new one, so only the
            // current model can raise DataChanged.
            AttachModelEvents(currentModel, false);
            currentModel = loader.Model;
            AttachModelEvents(currentModel, true);
            OnDataChanged();
        }

        private void AttachModelEvents(KrlModel model, bool attach)
        {
            if (model == null)
            {
                return;
            }

            if (attach)
            {
                model.Changed += OnModelChanged;
            }
            else
            {
                model.Changed -= OnModelChanged;
            }
        }

        private void OnModelChanged(object sender, ModelChangedEventArgs e)
        {
            if (currentModel != sender)
            {
                return;
            }

            lock (suppressLock)
            {
                // During code generation the change is only recorded, and OnCodegenerationFinished
                // performs the refresh.
                if (suppressRefresh)
                {
                    refreshAfterCodeGeneration = true;
                    return;
                }
            }

            OnDataChanged();
        }
    }
}
