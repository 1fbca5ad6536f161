/*
 * Keeps one technology handler per lazy-loading KRL model and uses those handlers to open inline
 * forms in text editors. A handler is built the first time an editor path asks for one, is cached
 * by model instance, and is disposed and removed when that model raises Disposed. The constructor
 * subscribes to the static InlineFormRenderer change and open-new events. Both event handlers
 * resolve the editor's file path to a handler, insert an inline-form element generator at the
 * front of that editor's generator list, and mark the request handled. All handlers share one
 * lazily created Messages instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;

using LanviTix.ProgrammingCore.Programs;
using BelneVel.Contracts.DeviceInfo;
using LanviTix.TechnologyManager.Ilf.Ui;

using BelneVel.Common.ApplicationServices.CodeEdit;
using BelneVel.Common.ApplicationServices.Commands;
using BelneVel.Common.ApplicationServices.Interfaces.SoftKeyBar;
using BelneVel.Common.ApplicationServices.Interfaces.VariableProvider;
using BelneVel.Common.ApplicationServices.Popups;
using BelneVel.Common.ApplicationServices.ViewManager;
using BelneVel.Common.Technology.Common.Injection;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.EditorsAdapter.Common;
using BelneVel.Krl2.Contracts;
using BelneVel.Technology;
using BelneVel.Technology.InlineFormHandling;

using TelveVo.Create3D;

namespace LanviTix.TechnologyManager.Ilf
{
    [Export(typeof(ITechnologyHandlerManager))]
    public class SimTechnologyHandlerManager : ITechnologyHandlerManager
    {
        private readonly Programming.Editor.ISimEditorEnvironment editorEnvironment;
        private readonly IPopupManager popupManager;

        private readonly ISimGlobalContextManager contextManager;
        private readonly IViewManager viewManager;
        private readonly ICommandManager commandManager;
        private readonly ISoftkeyBarProvider softkeyBarProvider;
        private readonly IKrlModelManager krlModelManager;
        private readonly ICodeEditor codeEditor;
        private readonly IWorkVisualFileEdit fileEdit;
        private readonly IControllerInfoProvider controllerInfoProvider;
        private readonly IMessageBoxService messageBoxService;
        private readonly ISimIlfServiceProvider ilfServiceProvider;
        private readonly IProgramManagerProvider programManagerProvider;
        /// <summary>
        /// With PublicationOnly, concurrent first reads may each run CreateInlineMessages, but only
        /// one result is stored and every caller then gets that same instance.
        /// </summary>
        private readonly Lazy<Messages> lazyMessages;
        /// <summary>
        /// Keyed by model instance, not by path. GetTechnologyHandler adds entries and
        /// OnLazyLoadingModelDisposed removes them.
        /// </summary>
        private readonly Dictionary<ILazyLoadingModel, ITechnologyHandler> technologyHandlers;

        [ImportingConstructor]
        public SimTechnologyHandlerManager(
            [Import] IProgramManagerProvider programManagerProvider,
            [Import] Programming.Editor.ISimEditorEnvironment editorEnvironment,
            [Import] IKrlModelManager krlModelManager,
            [Import] IPopupManager popupManager,
            [Import] ICodeEditor codeEditor,
            [Import] IWorkVisualFileEdit fileEdit,
            [Import] IControllerInfoProvider controllerInfoProvider,
            [Import] IMessageBoxService messageBoxService,
            [Import] ISimGlobalContextManager contextManager,
            [Import] IViewManager viewManager,
            [Import] ICommandManager commandManager,
            [Import] ISoftkeyBarProvider softkeyBarProvider,
            [Import] ISimIlfServiceProvider ilfServiceProvider)
        {
            this.programManagerProvider = programManagerProvider;
            this.editorEnvironment = editorEnvironment;
            this.krlModelManager = krlModelManager;
            this.popupManager = popupManager;
            this.codeEditor = codeEditor;
            this.fileEdit = fileEdit;
            this.controllerInfoProvider = controllerInfoProvider;
            this.messageBoxService = messageBoxService;
            this.contextManager = contextManager;
            this.viewManager = viewManager;
            this.commandManager = commandManager;
            this.softkeyBarProvider = softkeyBarProvider;
            this.ilfServiceProvider = ilfServiceProvider;
            lazyMessages = new Lazy<Messages>(CreateInlineMessages, System.Threading.LazyThreadSafetyMode.PublicationOnly);
            technologyHandlers = new Dictionary<ILazyLoadingModel, ITechnologyHandler>();

            // The renderer events are static, so this instance receives render requests from any
            // editor from construction onward.
            InitRenderingHookup();
        }

        public ITechnologyHandler GetTechnologyHandler(string path)
        {
            // Several paths that resolve to the same model share one cached handler.
            var lazyLoadingModel = krlModelManager.GetModel(path);
            if (technologyHandlers.TryGetValue(lazyLoadingModel, out var technologyHandler))
            {
                return technologyHandler;
            }

            // A null handler is returned without being cached or subscribed to, so the next call
            // for that path tries to create one again.
            technologyHandler = CreateHandler(lazyLoadingModel);
            if (technologyHandler == null)
            {
                return null;
            }

            // Subscribing here ties the cache entry's lifetime to the model. When the model is
            // disposed, its handler is disposed and the entry is dropped.
            lazyLoadingModel.Disposed += OnLazyLoadingModelDisposed;
            technologyHandlers.Add(lazyLoadingModel, technologyHandler);

            return technologyHandler;
        }

        private void OnLazyLoadingModelDisposed(object sender, EventArgs e)
        {
            // Senders that are not models are ignored.
            if (!(sender is ILazyLoadingModel lazyLoadingModel))
            {
                return;
            }

            // Detaches before the lookup so the model no longer references this manager, even when
            // no handler is cached for it.
            lazyLoadingModel.Disposed -= OnLazyLoadingModelDisposed;
            // Without a cached handler there is nothing to dispose. Otherwise the handler is
            // disposed if it implements IDisposable, and is then removed.
            if (!technologyHandlers.TryGetValue(lazyLoadingModel, out var technologyHandler))
            {
                return;
            }

            (technologyHandler as IDisposable)?.Dispose();
            technologyHandlers.Remove(lazyLoadingModel);
        }

        /// <summary>
        /// Builds a fresh variable provider over the model, plus data access, soft key bar, inline
        /// form provider and injection managers, for each handler. Only the imported services and
        /// Messages are shared between handlers.
        /// </summary>
        private ITechnologyHandler CreateHandler(ILazyLoadingModel lazyLoadingModel)
        {
            IVariableProvider variableProvider = new WorkVisualVariableProvider(lazyLoadingModel, new WorkVisualDataPathProvider(editorEnvironment), editorEnvironment.RefactoringManager);
            IDataAccessProvider dataAccessProvider = new DataAccessProvider(ilfServiceProvider.ConfigService, variableProvider);
            var softKeyBarManager = new SoftKeyBarManager(softkeyBarProvider, viewManager, commandManager, ilfServiceProvider);
            IInlineFormProviderManager inlineFormProviderManager = new SimInlineFormProvidersManager(ilfServiceProvider, ilfServiceProvider.ConfigService);
            InjectionManager injectionManager = new InjectionManager(ilfServiceProvider.ResourceAccessorComponent, ilfServiceProvider.ConfigService);
            var techHandler = new SimTechnologyHandler(variableProvider, fileEdit, codeEditor, dataAccessProvider, softKeyBarManager, Messages, inlineFormProviderManager, injectionManager, ilfServiceProvider, lazyLoadingModel, editorEnvironment.RefactoringManager, popupManager, programManagerProvider, ilfServiceProvider.ResourceAccessorComponent);
            techHandler.CurrentProviderChanged += OnCurrentProviderChanged;

            // Line selection is always off. CustomerIsVW is true only for a VSS controller, and
            // module parameter generation is its negation: a VSS controller gives CustomerIsVW
            // true and generation false, and any other type gives the reverse.
            techHandler.LineSelectEnabled = false;
            techHandler.CustomerIsVW = IsVssController(lazyLoadingModel);
            techHandler.ModuleParameterGenerationEnabled = !techHandler.CustomerIsVW;

            return techHandler;
        }

        /// <summary>
        /// The first read runs CreateInlineMessages through the lazy field.
        /// </summary>
        public Messages Messages => lazyMessages.Value;

        private Messages CreateInlineMessages()
        {
            // Message texts come from the "TechHandler" resources, and dialogs go through the
            // message box service.
            IMessagesTechHandler2 messagesTechHandler2 = new SimInlineMessages(new SimResourceProvider("TechHandler", ilfServiceProvider.ResourceAccessorComponent), editorEnvironment, messageBoxService);

            return new Messages(messagesTechHandler2);
        }

        private void InitRenderingHookup()
        {
            InlineFormRenderer.ChangeCalled += OnInlineFormRenderChangeCalled;
            InlineFormRenderer.OpenNewCalled += OnInlineFormRenderOpenNewCalled;
        }

        private bool IsVssController(ILazyLoadingModel lazyLoadingModel)
        {
            // With no controller info provider, the conditional access yields null, the comparison
            // is false and the model is handled as non-VSS.
            return controllerInfoProvider?.GetControllerInfo(lazyLoadingModel.Path).Type == ControllerType.VSS;
        }

        private void OnCurrentProviderChanged(object sender, InlineFormProviderChangedEventArgs e)
        {
        }

        /// <summary>
        /// Handles a request to edit existing code. It acts only for a LandaliaTextEditor with a
        /// creation callback and a handler that CanExecute accepts. Otherwise it leaves the request
        /// unhandled.
        /// </summary>
        private void OnInlineFormRenderChangeCalled(object sender, InlineFormRendererCallEventArgs e)
        {
            if (!(e.Editor is BelneVel.Editors.Common.LandaliaTextEditor kte))
            {
                return;
            }

            if (e.CreationCallback == null)
            {
                return;
            }

            // This may create and cache a handler for the file as a side effect.
            var technHandler = GetTechnologyHandler(kte.FilePath);
            if (technHandler == null || !e.CanExecute(technHandler))
            {
                return;
            }

            // Passing true selects change mode: the generator puts the form over the enclosing
            // fold or caret line instead of inserting it at the caret.
            var elementGenerator = new SimInlineFormElementGenerator(kte.CaretOffset, technHandler, e.CreationCallback, true, contextManager, e.ClosedCallback);
            // Inserting at index 0 places this generator ahead of the editor's existing
            // generators.
            kte.TextArea.TextView.ElementGenerators.Insert(0, elementGenerator);

            e.IsHandled = true;
        }

        /// <summary>
        /// Same checks as OnInlineFormRenderChangeCalled, but passes false, so the form is inserted
        /// as a zero-width element at the caret.
        /// </summary>
        private void OnInlineFormRenderOpenNewCalled(object sender, InlineFormRendererCallEventArgs e)
        {
            if (!(e.Editor is BelneVel.Editors.Common.LandaliaTextEditor kte))
            {
                return;
            }

            if (e.CreationCallback == null)
            {
                return;
            }

            var technHandler = GetTechnologyHandler(kte.FilePath);
            if (technHandler == null || !e.CanExecute(technHandler))
            {
                return;
            }

            var elementGenerator = new SimInlineFormElementGenerator(kte.CaretOffset, technHandler, e.CreationCallback, false, contextManager, e.ClosedCallback);
            kte.TextArea.TextView.ElementGenerators.Insert(0, elementGenerator);

            e.IsHandled = true;
        }
    }
}
