/*
 * Acts as a component and service provider that creates and caches one technology handler per
 * lazily loaded KRL model. Each handler is wired with file editing, code editing, soft key,
 * message and inline form services. Most dependencies are resolved or built on first access and
 * kept in fields. GetService hands out this instance or those cached adapters before falling back
 * to the base component. A handler is removed and disposed when its model raises Disposed. After
 * startup, an inline form completion provider is added to KRL source editors as they become
 * current, and the file edit cache is cleared when the solution closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.UIFramework;
using Syritia.UIFramework.Dialogs;
using JetBrains.Annotations;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.Common.ApplicationServices.CodeEdit;
using BelneVel.Common.ApplicationServices.Commands;
using BelneVel.Common.ApplicationServices.Interfaces.SoftKeyBar;
using BelneVel.Common.ApplicationServices.Popups;
using BelneVel.Common.ApplicationServices.ViewManager;
using BelneVel.Common.Technology.Common.Injection;
using BelneVel.Common.Technology.Core;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.Editors.Common;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Krl;
using BelneVel.EditorsAdapter;
using BelneVel.EditorsAdapter.Common;
using BelneVel.EditorsAdapter.Common.Documents;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.KRCModel.Language;
using IMessageBox = Syritia.UIFramework.Dialogs.IMessageBox;

namespace BelneVel.Technology
{
  public class TechnologyHandlerManger : SyritiaComponent, ITechnologyHandlerManager, IServiceProvider
  {
    #region Private fields

    /// <summary>
    /// One handler per model. An entry lives from the first GetTechnologyHandler call for that
    /// model until the model raises Disposed.
    /// </summary>
    private readonly Dictionary<ILazyLoadingModel, TechnologyHandler> handlers = new Dictionary<ILazyLoadingModel, TechnologyHandler>();
    private ISyritiaCommandManager syritiaCommandManager;
    private IAtomsServices atomsServices;
    private WorkVisualCodeEditor codeEditor;
    private IFileAccess combinedFileAccess;
    private ICommandManager commandManager;
    private IEnumerable commands;
    private ISyritiaContextMenuManager2 contextMenuManager;
    private IEditorEnvironment editorEnvironment;
    private WorkVisualFileEdit fileEdit;
    private FileSystemFileAccess fileSystemFileAccess;
    private IInlineFormManager inlineFormManager;
    private IKrlModelManager krlModelManager;
    private IMessageBox messageBox;
    private IMessageLogs2 messageLogs;
    private Messages messages;
    private IObjectStore objectStore;
    private ObjectStoreFileAccess objectStoreFileAccess;
    private IPopupManager popupManager;
    private ISoftkeyBarProvider softkeyBarProvider;
    private IUIFramework2 uIFramework;
    private IUserText userText;
    private IViewManager viewManager;

    #endregion

    #region Public methods

    /// <summary>
    /// Requested types are checked in order. The first match returns this instance or a lazily
    /// created adapter; any other type goes to the base component.
    /// </summary>
    public object GetService(Type serviceType)
    {
      if (serviceType == typeof(ITechnologyHandlerManager))
      {
        return this;
      }
      if (serviceType == typeof(IInlineFormManager))
      {
        return InlineFormManager;
      }
      if (serviceType == typeof(IFileEdit) || serviceType == typeof(IWorkVisualFileEdit))
      {
        return FileEdit;
      }
      if (serviceType == typeof(ICodeEditor))
      {
        return CodeEditor;
      }
      if (serviceType == typeof(ISoftkeyBarProvider))
      {
        // This adapter and the next four are created on first request and reused afterwards, so
        // every caller shares one instance of each.
        return softkeyBarProvider ?? (softkeyBarProvider = new WorkVisualSoftKeyBarProvider(ConfigurationService));
      }
      if (serviceType == typeof(IViewManager))
      {
        return viewManager ?? (viewManager = new WorkVisualViewManager(ComponentFramework));
      }
      if (serviceType == typeof(ICommandManager))
      {
        return commandManager ?? (commandManager = new WorkVisualCommandManager(SyritiaCommandManager));
      }
      if (serviceType == typeof(IPopupManager))
      {
        return popupManager ?? (popupManager = new WorkVisualPopupManager());
      }
      if (serviceType == typeof(IUserText))
      {
        return userText ?? (userText = new WorkVisualUserText(AtomsServices, MessageLogs));
      }

      return base.GetService(serviceType);
    }

    /// <summary>
    /// Maps the path to its model and returns the cached handler. On a miss it creates one, caches
    /// it, and subscribes to the model's Disposed event. The subscription happens only on a miss,
    /// so each model is subscribed once.
    /// </summary>
    public ITechnologyHandler GetTechnologyHandler(string path)
    {
      var lazyLoadingModel = KrlModelManager.GetModel(path);
      TechnologyHandler result;
      if (!handlers.TryGetValue(lazyLoadingModel, out result))
      {
        result = CreateHandler(lazyLoadingModel);
        // A null handler is neither cached nor subscribed, so the next call for the same path
        // tries to create it again.
        if (result == null)
        {
          return null;
        }

        lazyLoadingModel.Disposed += OnLazyLoadingModelDisposed;
        handlers[lazyLoadingModel] = result;
      }

      return result;
    }

    /// <summary>
    /// Drops the handler of a disposed model, unhooks the event, and then disposes the handler. The
    /// entry is removed before disposal, so a later lookup for that model never returns a disposed
    /// handler.
    /// </summary>
    private void OnLazyLoadingModelDisposed(object sender, EventArgs e)
    {
      var model = sender as ILazyLoadingModel;
      if (model != null && handlers.TryGetValue(model, out var technologyHandler))
      {
        handlers.Remove(model);
        model.Disposed -= OnLazyLoadingModelDisposed;
        technologyHandler.Dispose();
      }
    }

    #endregion

    #region Public properties

    public override IEnumerable Commands => commands;

    /// <summary>
    /// The lazy properties in this file cache only non-null results. If a service is missing, the
    /// lookup is repeated on every access.
    /// </summary>
    public IEditorEnvironment EditorEnvironment => editorEnvironment ?? (editorEnvironment = this.GetService<IEditorEnvironment>());

    public IMessageBox MessageBox => messageBox ?? (messageBox = GetService(typeof(IMessageBox)) as IMessageBox);

    public Messages Messages
    {
      get
      {
        if (messages == null)
        {
          // Messages are built once, from a resource provider keyed "TechHandler", the editor
          // environment and the message box.
          var inlineMessages = new WorkVisualInlineMessages(new ResourceProviderImpl("TechHandler", this), EditorEnvironment, MessageBox);
          messages = new Messages(inlineMessages);
        }

        return messages;
      }
    }

    #endregion

    #region Protected properties

    protected ISyritiaCommandManager SyritiaCommandManager => syritiaCommandManager ?? (syritiaCommandManager = GetService(typeof(ISyritiaCommandManager)) as ISyritiaCommandManager);

    protected IAtomsServices AtomsServices => atomsServices ?? (atomsServices = this.GetService<IAtomsServices>());

    /// <summary>
    /// Code editor and file edit both use the same combined file access, which merges object store
    /// and file system access.
    /// </summary>
    protected WorkVisualCodeEditor CodeEditor => codeEditor ?? (codeEditor = new WorkVisualCodeEditor(EditorEnvironment, CombinedFileAccess));

    protected IFileAccess CombinedFileAccess => combinedFileAccess ?? (combinedFileAccess = new CombinedFileAccess(ObjectStoreFileAccess, FileSystemFileAccess));

    protected ISyritiaContextMenuManager2 ContextMenuManager => contextMenuManager ?? (contextMenuManager = this.GetService<ISyritiaContextMenuManager2>());

    protected IWorkVisualFileEdit FileEdit => fileEdit ?? (fileEdit = new WorkVisualFileEdit(CombinedFileAccess, EditorEnvironment));

    protected FileSystemFileAccess FileSystemFileAccess => fileSystemFileAccess ?? (fileSystemFileAccess = new FileSystemFileAccess(EditorEnvironment));

    protected IInlineFormManager InlineFormManager => inlineFormManager ?? (inlineFormManager = new InlineFormManager(ConfigurationService, this.GetService<IControllerInfoProvider>()));

    protected IKrlModelManager KrlModelManager => krlModelManager ?? (krlModelManager = GetService(typeof(IKrlModelManager)) as IKrlModelManager);

    protected IMessageLogs2 MessageLogs => messageLogs ?? (messageLogs = GetService(typeof(IMessageLogs2)) as IMessageLogs2);

    protected IObjectStore ObjectStore => objectStore ?? (objectStore = GetService(typeof(IObjectStore)) as IObjectStore);

    protected ObjectStoreFileAccess ObjectStoreFileAccess => objectStoreFileAccess ?? (objectStoreFileAccess = new ObjectStoreFileAccess(UIFramework, ObjectStore, KrlModelManager));

    protected IUIFramework2 UIFramework => uIFramework ?? (uIFramework = GetService(typeof(IUIFramework2)) as IUIFramework2);

    #endregion

    #region Public methods

    /// <summary>
    /// Only StartupCompleted is hooked here. The editor-change and solution-close handlers are
    /// attached later, in OnStartupCompleted.
    /// </summary>
    public override void Initialize()
    {
      ComponentFramework.StartupCompleted += OnStartupCompleted;
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Builds a handler for one model. It uses a variable provider over that model, the shared file
    /// edit and messages, the site's code editor, and a soft key bar manager that is null when a
    /// service is missing. It then sets the handler's flags from the controller type.
    /// </summary>
    private WorkVisualTechnologyHandler CreateHandler(ILazyLoadingModel lazyLoadingModel)
    {
      var controllerInfo = GetControllerInfo(lazyLoadingModel);

      var configurationService = this.GetService<ISyritiaConfigurationService>();
      var softKeyBarManager = GetSoftKeyBarManager();
      var editorEnvironment = this.GetService<IEditorEnvironment>();

      // The variable provider and the handler below both get the refactoring manager of the editor
      // environment.
      var wvProvider = new WorkVisualVariableProvider(lazyLoadingModel, new WorkVisualDataPathProvider(editorEnvironment), editorEnvironment.RefactoringManager);
      var handler = new WorkVisualTechnologyHandler(wvProvider, FileEdit, Site.GetEssentialService<ICodeEditor>(), new DataAccessProvider(configurationService, wvProvider),
                                                    softKeyBarManager, Messages, new WorkVisualInlineFormProvidersManager(Site, configurationService),
                                                    new InjectionManager(this, configurationService), Site, lazyLoadingModel, EditorEnvironment.RefactoringManager);
      handler.CurrentProviderChanged += OnCurrentProviderChanged;

      handler.LineSelectEnabled = false;

      // Only a VKRC4 controller sets the MELLETOR customer flag; an unknown controller counts as
      // not MELLETOR.
      handler.CustomerIsVW = controllerInfo != null && controllerInfo.Type == ControllerType.VKRC4;

      // Module parameter generation is the inverse of the MELLETOR flag.
      handler.ModuleParameterGenerationEnabled = !handler.CustomerIsVW;

      return handler;
    }

    private IControllerInfo GetControllerInfo(ILazyLoadingModel lazyLoadingModel)
    {
      // Returns null when no controller info provider is registered.
      return this.GetService<IControllerInfoProvider>()?.GetControllerInfo(lazyLoadingModel.Path);
    }

    /// <summary>
    /// A direct cast of GetService's result. An object of another type throws InvalidCastException;
    /// null passes through for reference types.
    /// </summary>
    private T GetService<T>()
    {
      return (T) GetService(typeof(T));
    }

    /// <summary>
    /// Resolves the three services through the site rather than through this class. It returns null
    /// as soon as any of them is missing, so the handler then gets no soft key bar manager.
    /// </summary>
    private SoftKeyBarManager GetSoftKeyBarManager()
    {
      var softKeyBarProvider = Site.GetService(typeof(ISoftkeyBarProvider)) as ISoftkeyBarProvider;
      if (softKeyBarProvider == null)
      {
        return null;
      }

      var viewManager = Site.GetService(typeof(IViewManager)) as IViewManager;
      if (viewManager == null)
      {
        return null;
      }

      var commandManager = Site.GetService(typeof(ICommandManager)) as ICommandManager;
      if (commandManager == null)
      {
        return null;
      }

      return new SoftKeyBarManager(softKeyBarProvider, viewManager, commandManager, Site);
    }

    private void OnCurrentProviderChanged(object sender, InlineFormProviderChangedEventArgs e)
    {
    }

    /// <summary>
    /// Runs whenever the current editor changes. The provider is added only for a KRL editor whose
    /// file is a source or sub file.
    /// </summary>
    private void OnEditorChanged(object sender, EventArgs e)
    {
      var fileEditor = (UIFramework.CurrentEditor as IFrameworkWindow2)?.Control as EditorControlBase;
      var krlEditor = fileEditor?.Editor as KrlEditor;
      if (krlEditor == null || !krlEditor.FilePath.IsSrcOrSubFile())
      {
        return;
      }

      // An editor can become current many times. This check keeps it from getting a second
      // completion provider.
      if (krlEditor.CompletionDataProviders.OfType<InlineFormCompletonProvider>().Any())
      {
        return;
      }

      krlEditor.CompletionDataProviders.Add(new InlineFormCompletonProvider(InlineFormManager));
    }

    /// <summary>
    /// The null-conditional call clears the cache only if the file edit has been created.
    /// </summary>
    private void OnSolutionlClosed(object sender, EventArgs e)
    {
      fileEdit?.Clear();
    }

    private void OnStartupCompleted(object sender, EventArgs e)
    {
      // Hooked only after startup, when UIFramework and ObjectStore are first resolved through
      // this handler.
      UIFramework.CurrentEditorChanged += OnEditorChanged;

      // listen to close to be able to clean up cache
      ObjectStore.Solution.SolutionClosed += OnSolutionlClosed;
    }

    #endregion
  }
}
