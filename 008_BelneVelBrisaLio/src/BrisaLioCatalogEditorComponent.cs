namespace BelneVel.BrisaLio
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Interop;
    using Syritia.Components;
    using Syritia.ObjectStore;
    using Syritia.UIFramework;
    using BelneVel.Atoms;
    using BelneVel.AtomsServices;
    using BelneVel.Common.ApplicationServices.Dialogs;
    using BelneVel.Common.ApplicationServices.Interfaces.Dialogs;
    using BelneVel.Common.ResourceAccess;
    using BelneVel.Common.WorkVisual;
    using BelneVel.CoreUtil.Logging;
    using BelneVel.BrisaLio.Catalogs.Resources;
    using BelneVel.BrisaLio.Catalogs.ViewModels;
    using BelneVel.BrisaLio.Catalogs.Views;
    using Microsoft.Win32;
    using Form = System.Windows.Forms.Form;
    using IWin32Window = System.Windows.Forms.IWin32Window;

    /// <summary>
    /// BrisaLioCatalogEditorComponent class
    /// </summary>
    public class BrisaLioCatalogEditorComponent : SyritiaComponent, IMessageLogs2, IDialogManager, IDialogService
    {
        /// <summary>
        /// Constant for output window
        /// </summary>
        internal const string AllMessages = "AllMessages";

        /// <summary>
        /// Variable for message handler
        /// </summary>
        private Syritia.Components.IMessageLogs2 originalLogs2Implementation;

        /// <summary>
        /// Variable for ObjectStore
        /// </summary>
        private IObjectStore objectStore;

        /// <summary>
        /// Variable for UIFramework
        /// </summary>
        private IUIFramework2 uiFramework2;

        /// <summary>
        /// Default title for dialogs and message boxes
        /// </summary>
        private const string defaultTitle = "WorkVisual";

        /// <summary>
        /// Clears the message log.
        /// </summary>
        /// <param name="category">The category.</param>
        public void ClearMessageLog(string category)
        {
            // The shared category passes straight through, and only names that do not map onto it
            // go through the mapping below.
            if (category != AllMessages)
            {
                // The names "General", "FDT", "CodeGeneration" and "Online" all map to
                // AllMessages.
                category = GetMappedMessageCategory(category);

                // A category that maps onto the shared log returns without clearing anything. For
                // example, clearing "General" leaves the shared log untouched, and only a direct
                // AllMessages request clears it.
                if (category == AllMessages)
                {
                    return;
                }
            }

            // Stays null until framework startup completes, so a clear request before then does
            // nothing.
            if (this.originalLogs2Implementation != null)
            {
                this.originalLogs2Implementation.ClearMessageLog(category);
            }
        }

        /// <summary>
        /// Gets the message log.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <returns>IMessageLog2</returns>
        public Syritia.Components.IMessageLog2 GetMessageLog(string category)
        {
            // Before startup has completed no underlying log exists, and callers get null.
            if (this.originalLogs2Implementation != null)
            {
                // Only one message log for all of WorkVisual. To keep compatibility with other components, return a proxy doing the mapping.
                category = GetMappedMessageCategory(category);
                // Proxies are cached per mapped category, so "General" and "Online" receive the
                // same proxy instance.
                if (!this.messageLogs.ContainsKey(category))
                {
                    var originalMessageLog = this.originalLogs2Implementation.GetMessageLog(category);

                    // A missing log is not cached, so the next request for the same category asks
                    // the underlying service again.
                    if (originalMessageLog == null)
                    {
                        return null;
                    }

                    // The proxy is built from the mapped name. Its translated display name and its
                    // debug-log check both derive from that name.
                    this.messageLogs.Add(category, new MessageLog2Implementation(originalMessageLog, category, this.CommonResourceService));
                }

                return this.messageLogs[category];
            }

            return null;
        }

        /// <summary>
        /// Shows this instance.
        /// </summary>
        public void Show()
        {
            // The show request is queued and this call returns without waiting for the window.
            this.AsyncShow(AllMessages);
        }

        /// <summary>
        /// Shows the specified category.
        /// </summary>
        /// <param name="category">The category.</param>
        public void Show(string category)
        {
            // Workaround, because the output window needs some special handling
            category = GetMappedMessageCategory(category);

            // Mapped names such as "FDT" show the shared AllMessages log instead of a separate
            // pane.
            this.AsyncShow(category);
        }

        /// <summary>
        /// Gets the <see cref="Syritia.Components.Command"/> proxies that this component provides. Can be null or empty for a component that provides no commands.
        /// </summary>
        /// <value>
        /// The commands.
        /// </value>
        public override IEnumerable Commands => new List<Command>(15)
            {
                new GlobalSyritiaCommand("BrisaLio.HandleCatalogs", this.AddCatalog, this.CanAddCatalog)
            };

        /// <summary>
        /// Property for accessing the Object Store member
        /// </summary>
        public IObjectStore ObjectStore
        {
            // The service is cached once found. If the lookup returns null, the lookup is repeated
            // on every access.
            get { return this.objectStore ?? (this.objectStore = this.GetService(typeof(IObjectStore)) as IObjectStore); }
        }

        /// <summary>
        /// Property for accessing the UI Framework
        /// </summary>
        public IUIFramework2 UIFramework2
        {
            // Cached the same way as ObjectStore: a null result is retried on the next access.
            get { return this.uiFramework2 ?? (this.uiFramework2 = this.GetService(typeof(IUIFramework2)) as IUIFramework2); }
        }

        /// <summary>
        /// Maps a category name to the message category that is used
        /// </summary>
        /// <returns>Correctly mapped string</returns>
        private static string GetMappedMessageCategory(string category)
        {
            // Exact, case-sensitive comparison, so "general" is not mapped.
            if (category == "General" || category == "FDT" || category == "CodeGeneration" || category == "Online")
            {
                return AllMessages;
            }

            return category;
        }

        /// <summary>
        /// Async method
        /// </summary>
        /// <param name="category">Output category that is filtered</param>
        private void AsyncShow(string category)
        {
            // No output window has been obtained yet, so there is nothing to show.
            if (this.originalLogs2Implementation == null)
            {
                return;
            }

            // BeginInvoke runs the delegate on a thread-pool thread, and the caller never waits
            // for it. Nothing calls EndInvoke, so a failure inside Show is not reported back to
            // the caller.
            new Action<string>(s =>
             {
                 this.originalLogs2Implementation.Show(s);
             }).BeginInvoke(category, null, null);
        }

        /// <summary>
        /// Initializes this component.
        /// </summary>
        public override void Initialize()
        {
            // The output window service is looked up only when startup completes, because other
            // components may not be available during Initialize.
            this.ComponentFramework.StartupCompleting += this.OnComponentFrameworkStartupCompleting;
        }

        /// <summary>
        /// Method for adding a catalog
        /// </summary>
        private void AddCatalog()
        {
            // The dialog manager is taken from the service container rather than assumed to be
            // this instance. If none is registered, the command does nothing.
            var myDialogManager = this.GetService(typeof(IDialogManager)) as IDialogManager;

            if (myDialogManager != null)
            {
                // The view model receives this component's site and resolves its services from it.
                var catalogsView = new CatalogsView(new CatalogsViewModel(this.Site));
                myDialogManager.ShowDialog(catalogsView, CatalogsViewResources.catalogsTitle);
            }
        }

        /// <summary>
        /// Check whether add catalog can be executed
        /// </summary>
        /// <returns>Returns whether add catalog can be executed</returns>
        private CommandStates CanAddCatalog()
        {
            // Throws if the object store service cannot be found, because ObjectStore would be
            // null here.
            if (!this.ObjectStore.Solution.IsOpen)
            {
                // None rather than a disabled state is returned while no solution is open.
                return CommandStates.None;
            }

            return CommandStates.Enabled;
        }

        /// <summary>
        /// Method for starting the storage
        /// </summary>
        /// <param name="sender">Object which starts OnComponentFrameworkStartupCompleting</param>
        /// <param name="e">OnComponentFrameworkStartupCompleting arguments</param>
        private void OnComponentFrameworkStartupCompleting(object sender, EventArgs e)
        {
            // The lookup is by component name. If that component does not provide the service, the
            // field stays null and every logging entry point becomes a no-op or returns null.
            this.originalLogs2Implementation = AtomsServicesComponent.GetServiceFromComponent<IMessageLogs2>(this.ComponentFramework, "Syritia.Views.OutputWindowComponent");
        }

        #region IDialogManager

        /// <summary>
        /// Gets a value indicating whether WorkVisual is showing at least one modal dialog.
        /// Modal dialogs are placed in the stack and can block the modality of the whole application.
        /// Be carefull when using this method, and use it only when really needed.
        /// </summary>
        public bool IsAnyDialogActive
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Gets the windows for host the dialog.
        /// </summary>
        /// <value>
        /// The windows for host the dialog.
        /// </value>
        public Form MainWindow
        {
            get
            {
                // Null if the UI parent is not a Windows Forms form. Callers that pass this value
                // on as an owner must be able to handle null.
                var window = this.UIFramework2.UIParent as Form;
                // When the UI parent is itself owned, its owner is used, so dialogs attach to the
                // top-level window.
                if (window != null && window.Owner != null)
                {
                    return window.Owner;
                }

                return window;
            }
        }

        /// <summary>
        /// Gets a IWin32Window for use when WorkVisual is hosted in a winnforms environment. Used as valid owner for Wpf actions
        /// </summary>
        /// <returns>
        /// Important! @see MainWindow has a defect, this is a fix for wpf controls
        /// </returns>
        public IWin32Window WorkVisualAsOwner
        {
            get
            {
                // Unlike MainWindow, this uses direct casts, so it throws InvalidCastException
                // when the UI parent is not a Form.
                return ((Form)this.UIFramework2.UIParent).Owner ?? (Form)this.UIFramework2.UIParent;
            }
        }

        /// <summary>
        /// Aborts all.
        /// </summary>
        public void AbortAll()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Asks the question.
        /// </summary>
        /// <param name="question">The question.</param>
        /// <param name="answers">Possible answers defining the available buttons.</param>
        /// <returns>the answere on the question</returns>
        public Answer AskQuestion(string question, params Answer[] answers)
        {
            // The default title is used when the caller gives none.
            return this.AskQuestion(question, defaultTitle, answers);
        }

        /// <summary>
        /// Asks the question.
        /// </summary>
        /// <param name="question">The question.</param>
        /// <param name="title">The title.</param>
        /// <param name="answers">Possible answers defining the available buttons.</param>
        /// <returns>the answere on the question</returns>
        /// <remarks>
        /// Enables atoms to ask the user a question and get his answer.
        /// Since this method blocks the calling thread ask question only if the thread is an UI thread.
        /// </remarks>.
        public Answer AskQuestion(string question, string title, params Answer[] answers)
        {
            // Every question overload ends in ShowMessage with Pictogram_None, which
            // GetMessageBoxImage turns into the question icon.
            return this.ShowMessage(null, question, title, MessageType.Pictogram_None, answers);
        }

        /// <summary>
        /// Asks the question on message base with an indexed resourceaccessor and a messageKey
        /// </summary>
        /// <param name="resourceAccessor">The resource accessor.</param>
        /// <param name="messageKey">The message key.</param>
        /// <param name="answers">Possible answers defining the available buttons.</param>
        /// <returns>
        /// the answer on the question
        /// </returns>
        public Answer AskQuestion(IIndexedResourceAccessor resourceAccessor, string messageKey, params Answer[] answers)
        {
            // The message is resolved with this component as the context argument.
            var message = resourceAccessor.GetString(this, messageKey);
            return this.ShowMessage(null, message, defaultTitle, MessageType.Pictogram_None, answers);
        }

        /// <summary>
        /// Asks the question on message base with an indexed resourceaccessor and a messageKey
        /// </summary>
        /// <param name="resourceAccessor">The resource accessor.</param>
        /// <param name="messageKey">The message key.</param>
        /// <param name="parameters">The message parameters.</param>
        /// <param name="answers">Possible answers defining the available buttons.</param>
        /// <returns>
        /// the answer on the question
        /// </returns>
        public Answer AskQuestion(IIndexedResourceAccessor resourceAccessor, string messageKey, object[] parameters, params Answer[] answers)
        {
            var message = resourceAccessor.GetString(this, messageKey, parameters);
            return this.ShowMessage(null, message, defaultTitle, MessageType.Pictogram_None, answers);
        }

        /// <summary>
        /// Asks the question.
        /// </summary>
        /// <param name="resourceAccessor">The resource accessor.</param>
        /// <param name="messageKey">The message key.</param>
        /// <param name="titleKey">The title key.</param>
        /// <param name="answers">Possible answers defining the available buttons.</param>
        /// <returns>the answere on the question.</returns>
        public Answer AskQuestion(IIndexedResourceAccessor resourceAccessor, string messageKey, string titleKey, params Answer[] answers)
        {
            // Null parameter arrays are passed for both the message and the title.
            return this.AskQuestion(resourceAccessor, messageKey, null, titleKey, null, answers);
        }

        /// <summary>
        /// Asks the question with message and title parameters.
        /// </summary>
        /// <param name="resourceAccessor">The resource accessor.</param>
        /// <param name="messageKey">The message key.</param>
        /// <param name="messageParameters">The message parameters.</param>
        /// <param name="titleKey">The title key.</param>
        /// <param name="titleParameters">The title parameters.</param>
        /// <param name="answers">Possible answers defining the available buttons.</param>
        /// <returns>the answere on the question.</returns>
        public Answer AskQuestion(IIndexedResourceAccessor resourceAccessor, string messageKey, object[] messageParameters, string titleKey, object[] titleParameters, params Answer[] answers)
        {
            // Message and title are resolved separately, each with its own parameter array.
            var message = resourceAccessor.GetString(this, messageKey, messageParameters);
            var title = resourceAccessor.GetString(this, titleKey, titleParameters);
            return this.ShowMessage(null, message, title, MessageType.Pictogram_None, answers);
        }

        /// <summary>
        /// Asks the question.
        /// </summary>
        /// <param name="owner">The owner is the window where it is shown.</param>
        /// <param name="question">The question.</param>
        /// <param name="title">The title.</param>
        /// <param name="answers">Possible answers defining the available buttons.</param>
        /// <returns>the answere on the question</returns>
        /// <remarks>
        /// Enables atoms to ask the user a question and get his answer.
        /// Since this method blocks the calling thread ask question only if the thread is an UI thread.
        /// </remarks>.
        public Answer AskQuestion(Window owner, string question, string title, params Answer[] answers)
        {
            return this.ShowMessage(owner, question, title, MessageType.Pictogram_None, answers);
        }

        /// <summary>
        /// Begin a busy state. The cursor is set to a wait cursor until @see EndBusy is called.
        /// showBoxImmediately is given as paramter for compatibility to WorkVisual 10. Impl in Wv11 done so.
        /// </summary>
        /// <param name="showBoxImmediately">defines whether the box is to be show or not</param>
        public void BeginBusy(bool showBoxImmediately)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// close the busy state
        /// </summary>
        public void EndBusy()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Creates a  ModelD Dialog containing the given Dialog.
        /// </summary>
        /// <param name="dialog">dialog to host in the window</param>
        /// <param name="resolver">resolver for the title</param>
        /// <param name="captionResourceKey">captionResourceKey for the title</param>
        /// <returns>the dialog result</returns>
        public object ModalDialog(DialogBase dialog, IResourceAccessor resolver, string captionResourceKey)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Opens the dialog centered on the parent window.
        /// </summary>
        /// <param name="dialog">file dialog</param>
        /// <param name="resourceAccessor">the resource accessor</param>
        /// <param name="captionResourceKey">the captionResourceKey</param>
        /// <returns>the result of the dialog</returns>
        public DialogAnswer ModalDialog(FileDialog dialog, IResourceAccessor resourceAccessor, string captionResourceKey)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Opens the modal message box and returns the chosen button.
        /// </summary>
        /// <param name="resolver">The resolver.</param>
        /// <param name="captionResourceKey">The caption resource key.</param>
        /// <param name="symbol">The symbol.</param>
        /// <param name="buttons">The buttons.</param>
        /// <param name="messageResourceKey">The message resource key.</param>
        /// <param name="messageParams">The message parameters.</param>
        /// <returns>the result of the messagebox</returns>
        public MessageBoxButtons ModalMessageBox(IResourceAccessor resolver, string captionResourceKey, MessageBoxSymbol symbol, MessageBoxButtons buttons, string messageResourceKey, params object[] messageParams)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Opens the message box modal.
        /// Example: ModalMessageBox(resourceAccessor, "TextResources.MyCaption", MessageBoxSymbol.Info, new DialogAnswer[] { DialogAnswer.YES(ResultTypes.Accept), DialogAnswer.NO(ResultTypes.Decline) }, "TextResources.alert");.
        /// </summary>
        /// <param name="resourceAccessor">The resource accessor.</param>
        /// <param name="captionResourceKey">The caption resource key.</param>
        /// <param name="symbol">The symbol.</param>
        /// <param name="dialogAnswers">The dialog answers.</param>
        /// <param name="messageResourceKey">The message resource key.</param>
        /// <param name="messageParams">The message parameters.</param>
        /// <returns>
        /// the result of the messagebox
        /// </returns>
        public DialogAnswer ModalMessageBox(IResourceAccessor resourceAccessor, string captionResourceKey, MessageBoxSymbol symbol, DialogAnswer[] dialogAnswers, string messageResourceKey, params object[] messageParams)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Creates a  ModelD Dialog containing the given Dialog.
        /// </summary>
        /// <param name="dialog">dialog to host in the window</param>
        /// <param name="resourceAccessor">resolver for the title</param>
        /// <param name="captionResourceKey">The caption resource key for the title</param>
        /// <param name="closedCallback">The closed callback.</param>
        /// <returns>
        /// the dialog result
        /// </returns>
        public IDialogHandler OpenDialog(DialogBase dialog, IResourceAccessor resourceAccessor, string captionResourceKey, Action<DialogBase, object> closedCallback)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Opens the message box modeless.
        /// </summary>
        /// <param name="resourceAccessor">The resource accessor.</param>
        /// <param name="captionResourceKey">The caption resource key.</param>
        /// <param name="symbol">The symbol.</param>
        /// <param name="buttons">The buttons.</param>
        /// <param name="closedCallback">The closed callback.</param>
        /// <param name="messageResourceKey">The message resource key.</param>
        /// <param name="messageParams">The message parameters.</param>
        /// <returns>returns the DialogHandler</returns>
        public IDialogHandler OpenMessageBox(IResourceAccessor resourceAccessor, string captionResourceKey, MessageBoxSymbol symbol, MessageBoxButtons buttons, Action<DialogBase, object> closedCallback, string messageResourceKey, params object[] messageParams)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Opens the message box modeless.
        /// Example: ModalMessageBox(resourceAccessor, "TextResources.MyCaption", MessageBoxSymbol.Info, new DialogAnswer[] { DialogAnswer.YES(ResultTypes.Accept), DialogAnswer.NO(ResultTypes.Decline) }, "TextResources.alert");.
        /// </summary>
        /// <param name="resourceAccessor">The resource accessor.</param>
        /// <param name="captionResourceKey">The caption resource key.</param>
        /// <param name="symbol">The symbol.</param>
        /// <param name="dialogAnswers">The dialog answers.</param>
        /// <param name="closedCallback">The closed callback.</param>
        /// <param name="messageResourceKey">The message resource key.</param>
        /// <param name="messageParams">The message parameters.</param>
        /// <returns>
        /// returns the DialogHandler
        /// </returns>
        public IDialogHandler OpenMessageBox(IResourceAccessor resourceAccessor, string captionResourceKey, MessageBoxSymbol symbol, DialogAnswer[] dialogAnswers, Action<DialogAnswer> closedCallback, string messageResourceKey, params object[] messageParams)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Creates a  ModelD Dialog containing the given Dialog.
        /// </summary>
        /// <param name="dialog">dialog to host in the window</param>
        /// <param name="resolver">resolver for the title</param>
        /// <param name="captionResourceKey">captionResourceKey for the title</param>
        /// <param name="closedCallback">The closed callback.</param>
        /// <returns>the dialog result</returns>
        public IDialogHandler OpenDialog(DialogBase dialog, IResourceAccessor resolver, string captionResourceKey, DialogClosed closedCallback)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Opens the message box modeless.
        /// </summary>
        /// <param name="resolver">The resolver.</param>
        /// <param name="captionResourceKey">The caption resource key.</param>
        /// <param name="symbol">The symbol.</param>
        /// <param name="buttons">The buttons.</param>
        /// <param name="closedCallback">The closed callback.</param>
        /// <param name="messageResourceKey">The message resource key.</param>
        /// <param name="messageParams">The message parameters.</param>
        /// <returns>returns the DialogHandler</returns>
        public IDialogHandler OpenMessageBox(IResourceAccessor resolver, string captionResourceKey, MessageBoxSymbol symbol, MessageBoxButtons buttons, DialogClosed closedCallback, string messageResourceKey, params object[] messageParams)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Shows the dialog windows.
        /// </summary>
        /// <param name="dialogToShow">The dialog to show.</param>
        /// <returns>
        /// The answer <see langword="true "/>or <see langword="false "/>whether the window is handled.
        /// </returns>
        public bool? ShowDialog(FileDialog dialogToShow)
        {
            return this.ShowDialog(this.MainWindow, dialogToShow);
        }

        /// <summary>
        /// Shows the dialog.
        /// </summary>
        /// <param name="dialogToShow">The dialog to show.</param>
        /// <param name="title">The title.</param>
        /// <returns>
        /// The answer <see langword="true "/>or <see langword="false "/>whether the window is handled.
        /// </returns>
        public bool? ShowDialog(FileDialog dialogToShow, string title)
        {
            // Sets the title on the caller's dialog object, so the title is still set after this
            // call returns.
            dialogToShow.Title = title;
            return this.ShowDialog(dialogToShow);
        }

        /// <summary>
        /// Shows the dialog with a given owner.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="dialogToShow">The dialog to show.</param>
        /// <param name="title">The title.</param>
        /// <returns>
        /// The answer <see langword="true "/>or <see langword="false "/>whether the window is handled.
        /// </returns>
        public bool? ShowDialog(object owner, FileDialog dialogToShow, string title)
        {
            dialogToShow.Title = title;

            // A Forms owner is checked first, then a WPF window. Any other owner, including null,
            // falls back to the main window.
            if (owner as Form != null)
            {
                return this.ShowDialog(owner as Form, dialogToShow);
            }

            if (owner as Window != null)
            {
                return this.ShowDialog(owner as Window, dialogToShow);
            }

            return this.ShowDialog(dialogToShow);
        }

        /// <summary>
        /// Shows the dialog with a given owner.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="dialogToShow">The dialog to show.</param>
        /// <returns>
        /// The answer <see langword="true "/>or <see langword="false "/>whether the window is handled.
        /// </returns>
        public bool? ShowDialog(object owner, FileDialog dialogToShow)
        {
            // Routes through the three-argument overload, so the default title replaces any title
            // already set on the dialog.
            return this.ShowDialog(owner, dialogToShow, defaultTitle);
        }

        /// <summary>
        /// Shows the dialog.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="dialogToShow">The dialog to show.</param>
        /// <param name="title">The title.</param>
        /// <returns>
        /// The answer <see langword="true "/>or <see langword="false "/>whether the window is handled.
        /// </returns>
        public bool? ShowDialog(Window owner, FileDialog dialogToShow, string title)
        {
            dialogToShow.Title = title;
            // The WPF owner is passed to the dialog directly.
            return dialogToShow.ShowDialog(owner);
        }

        /// <summary>
        /// Shows the control in a Hosting Window
        /// </summary>
        /// <param name="controlToShow">The control to be shown modal.</param>
        /// <param name="startupLocation">The startup location.</param>
        public void ShowDialog(Control controlToShow, WindowStartupLocation startupLocation)
        {
            // Throws InvalidCastException when the UI parent is not a Form (see
            // WorkVisualAsOwner).
            this.ShowDialog(this.WorkVisualAsOwner, controlToShow, startupLocation);
        }

        /// <summary>
        /// Shows the dialog.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="controlToShow">The control to be shown modal.</param>
        /// <param name="startupLocation">The startup location.</param>
        public void ShowDialog(IWin32Window owner, Control controlToShow, WindowStartupLocation startupLocation)
        {
            Window window;

            // A control that is already a Window is shown itself; any other control is wrapped in
            // a new Window.
            if (controlToShow as Window != null)
            {
                window = controlToShow as Window;
            }
            else
            {
                window = GetOrCreateWindow(controlToShow);
            }

            // The owner is set through its native handle, so a WPF window can be owned by a Forms
            // window. Must happen before ShowDialog.
            SetOwner(window, owner);

            window.WindowStartupLocation = startupLocation;
            window.ShowInTaskbar = false;
            // Blocks until the window closes.
            window.ShowDialog();
        }

        /// <summary>
        /// Show a dialog with a control and the WorkVisual owner
        /// </summary>
        /// <param name="controlToShow">The control to to show.</param>
        public void ShowDialog(Control controlToShow)
        {
            this.ShowDialogWithWorkVisualOwner(controlToShow, defaultTitle);
        }

        /// <summary>
        /// Shows the dialog.
        /// </summary>
        /// <param name="controlToShow">The control to show.</param>
        /// <param name="title">The title.</param>
        public void ShowDialog(Control controlToShow, string title)
        {
            this.ShowDialogWithWorkVisualOwner(controlToShow, title);
        }

        /// <summary>
        /// Shows the dialog.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="controlToShow">The control to show.</param>
        public void ShowDialog(object owner, Control controlToShow)
        {
            this.ShowDialog(owner, controlToShow, defaultTitle);
        }

        /// <summary>
        /// Show a dialog with a control, title and a owner.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="controlToShow">The control to be shown modal.</param>
        /// <param name="title">The title.</param>
        public void ShowDialog(object owner, Control controlToShow, string title)
        {
            // Same dispatch order as the FileDialog overload: Form, then Window, then the
            // main-window fallback.
            if (owner is Form)
            {
                this.ShowDialogWithWinformsOwner(owner as Form, controlToShow, title);
                return;
            }

            if (owner is Window)
            {
                this.ShowDialogWithWpfOwner(owner as Window, controlToShow, title);
                return;
            }

            this.ShowDialogWithWorkVisualOwner(controlToShow, title);
        }

        /// <summary>
        /// Shows the message.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="question">The question.</param>
        /// <param name="title">The title.</param>
        /// <param name="type">The message type.</param>
        /// <param name="answers">The answers.</param>
        /// <returns>The QuestionMark </returns>
        public Answer ShowMessage(Window owner, string question, string title, MessageType type, params Answer[] answers)
        {
            MessageBoxButton buttons;
            MessageBoxImage image;
            try
            {
                // Both conversions throw for combinations or types they do not support. The
                // InvalidOperationException is replaced below with one that lists the answers.
                buttons = GetMessageBoxButtons(answers);
                image = GetMessageBoxImage(type);
            }
            catch (InvalidOperationException)
            {
                // Builds a listing such as "Yes, Ok, " that ends in a separator; the message text
                // follows it directly.
                StringBuilder builder = new StringBuilder();
                foreach (var a in answers)
                {
                    builder.Append(a.Value);
                    builder.Append(", ");
                }

                throw new InvalidOperationException("The combination " + builder + "is not allowed/implemented at the moment");
            }

            // Without an owner the box is shown without an owner window. The default result None
            // is passed in both branches.
            MessageBoxResult result = owner == null ? MessageBox.Show(question, title, buttons, image, MessageBoxResult.None) : MessageBox.Show(owner, question, title, buttons, image, MessageBoxResult.None);

            // Converts the system result back into one of the requested answers.
            return this.BuildAnswer(result, answers);
        }

        /// <summary>
        /// Gets correct message box button.
        /// </summary>
        /// <param name="answers">Set of answers from which to chose the correct combination.</param>
        /// <returns>Button Types to display</returns>
        private static MessageBoxButton GetMessageBoxButtons(Answer[] answers)
        {
            // Answer sets must match exactly, in any order. For example {No, Yes} gives YesNo,
            // while {Yes, No, Ok} or an empty array throws.
            if (answers.Contains(Answer.Yes) && answers.Contains(Answer.No) && answers.Contains(Answer.Cancel) && answers.Length == 3)
            {
                return MessageBoxButton.YesNoCancel;
            }

            if (answers.Contains(Answer.Yes) && answers.Contains(Answer.No) && answers.Length == 2)
            {
                return MessageBoxButton.YesNo;
            }

            if (answers.Contains(Answer.Ok) && answers.Contains(Answer.Cancel) && answers.Length == 2)
            {
                return MessageBoxButton.OKCancel;
            }

            // A single Ok is the only one-button set accepted.
            if (answers.Contains(Answer.Ok) && answers.Length == 1)
            {
                return MessageBoxButton.OK;
            }

            throw new InvalidOperationException("Combination is not allowed");
        }

        /// <summary>
        /// Convert BelneVel.Common.WorkVisual.MessageType to System.Windows.MessageBoxImage
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>Image displayed in the MessageBox.</returns>
        private static MessageBoxImage GetMessageBoxImage(MessageType type)
        {
            // Every listed type has an image; any other value throws ArgumentOutOfRangeException.
            switch (type)
            {
                case MessageType.PictogramAdmin:
                    return MessageBoxImage.Asterisk;
                case MessageType.PictogramCriticalError:
                    return MessageBoxImage.Error;
                case MessageType.PictogramCriticalWarning:
                    return MessageBoxImage.Exclamation;
                case MessageType.PictogramCustom1:
                    return MessageBoxImage.Error;
                case MessageType.PictogramError:
                    return MessageBoxImage.Asterisk;
                case MessageType.PictogramInformation:
                    return MessageBoxImage.None;
                case MessageType.Pictogram_None:
                    return MessageBoxImage.Question;
                case MessageType.PictogramNote:
                    return MessageBoxImage.Error;
                case MessageType.PictogramWarning:
                    return MessageBoxImage.Exclamation;
                default:
                    throw new ArgumentOutOfRangeException("type");
            }
        }

        /// <summary>
        /// Gets the current or create window.
        /// </summary>
        /// <param name="controlToShow">The control to show.</param>
        /// <returns>The window</returns>
        private static Window GetOrCreateWindow(Control controlToShow)
        {
            if (controlToShow as Window != null)
            {
                return controlToShow as Window;
            }

            // The new window has default size and no title. Callers set the title, owner and
            // placement.
            return new Window { Content = controlToShow };
        }

        /// <summary>
        /// Sets the owner.
        /// </summary>
        /// <param name="window">The window.</param>
        /// <param name="owner">The owner.</param>
        private static void SetOwner(Window window, IWin32Window owner)
        {
            var helper = new WindowInteropHelper(window);
            // Throws NullReferenceException when owner is null, e.g. when MainWindow found no
            // Form.
            helper.Owner = owner.Handle;
        }

        /// <summary>
        /// Builds an answer from a system result and the available answers.
        /// </summary>
        /// <param name="result">The system result of the messagebox <see cref="System.Windows.MessageBoxResult"/>.</param>
        /// <param name="answers">The available answers <see cref="BelneVel.Common.WorkVisual.Answer"/>.</param>
        /// <returns>the buils answer</returns>
        private Answer BuildAnswer(MessageBoxResult result, Answer[] answers)
        {
            // A result counts only if that answer was offered. Anything unmatched ends in the
            // exception below.
            if (result == MessageBoxResult.Yes && answers.Contains(Answer.Yes))
            {
                return Answer.Yes;
            }

            if (result == MessageBoxResult.No && answers.Contains(Answer.No))
            {
                return Answer.No;
            }

            if (result == MessageBoxResult.Cancel && answers.Contains(Answer.Cancel))
            {
                return Answer.Cancel;
            }

            if (result == MessageBoxResult.OK && answers.Contains(Answer.Ok))
            {
                return Answer.Ok;
            }

            if (result == MessageBoxResult.None && answers.Contains(Answer.None))
            {
                return Answer.No;
            }

            // Reached when the box returns a result that is not among the offered answers.
            throw new InvalidOperationException("Could not find the correct answer");
        }

        /// <summary>
        /// Shows the Dialog.
        /// ShowDialog cannot be called from the Landalia Atom, but from Workvisual dlls.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="dialogToShow">The dialog to show.</param>
        /// <returns>
        /// The Answer <see langword="true "/>or <see langword="false "/>whether the window is handled.
        /// </returns>
        private bool? ShowDialog(System.Windows.Forms.Form owner, FileDialog dialogToShow)
        {
            return dialogToShow.ShowDialog();
        }

        /// <summary>
        /// Shows the Dialog
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="dialogToShow">The dialog to show.</param>
        /// <returns>
        /// The answer <see langword="true "/>or <see langword="false "/>whether the window is handled.
        /// </returns>
        private bool? ShowDialog(Window owner, FileDialog dialogToShow)
        {
            return dialogToShow.ShowDialog(owner);
        }

        /// <summary>
        /// Shows the dialog with a winforms owner.
        /// </summary>
        /// <param name="winformsOwner">The owner.</param>
        /// <param name="controlToShow">The control to show.</param>
        /// <param name="title">The title.</param>
        private void ShowDialogWithWinformsOwner(System.Windows.Forms.Form winformsOwner, Control controlToShow, string title)
        {
            // A Window passed in is reused rather than wrapped, and its title is overwritten
            // below.
            var parent = GetOrCreateWindow(controlToShow);
            // The native owner must be set before ShowDialog, or the window opens unowned.
            SetOwner(parent, winformsOwner);

            parent.ShowInTaskbar = false;
            // Always centered on the screen, unlike the overload that takes a startup location.
            parent.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            parent.Title = title;

            parent.ShowDialog();
        }

        /// <summary>
        /// Shows a dialog with the WorkVisual owner.
        /// </summary>
        /// <param name="controlToShow">The control to show.</param>
        /// <param name="title">The title.</param>
        private void ShowDialogWithWorkVisualOwner(Control controlToShow, string title)
        {
            // MainWindow may be null here, in which case SetOwner throws.
            this.ShowDialogWithWinformsOwner(this.MainWindow, controlToShow, title);
        }

        /// <summary>
        /// Shows the dialog with WPF owner.
        /// </summary>
        /// <param name="wpfOwner">The owner.</param>
        /// <param name="controlToShow">The control to show.</param>
        /// <param name="title">The title.</param>
        private void ShowDialogWithWpfOwner(Window wpfOwner, Control controlToShow, string title)
        {
            var parent = GetOrCreateWindow(controlToShow);
            // A WPF owner can be assigned directly, without an interop handle.
            parent.Owner = wpfOwner;

            parent.ShowInTaskbar = false;
            parent.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            parent.Title = title;

            parent.ShowDialog();
        }

        #endregion

        /// <summary>
        /// Variable for caching msg loggers
        /// </summary>
        private readonly IDictionary<string, Syritia.Components.IMessageLog2> messageLogs
            = new Dictionary<string, Syritia.Components.IMessageLog2>(5);

        /// <summary>
        /// MessageLogProxy class
        /// </summary>
        private class MessageLog2Implementation : Syritia.Components.IMessageLog2
        {
            /// <summary>
            /// Category name of the logger
            /// </summary>
            private readonly string category;

            /// <summary>
            /// Service for getting logger resources
            /// </summary>
            private readonly ICommonResourceService2 commonResourceService;

            /// <summary>
            /// Original category name passt as argument while constructing a new instance
            /// </summary>
            private readonly string originalCategory;

            /// <summary>
            /// Original messagelogger that this proxy handles
            /// </summary>
            private readonly Syritia.Components.IMessageLog2 originalImplementation;

            /// <summary>
            /// Initializes a new instance of the <see cref="MessageLog2Implementation"/> class.
            /// </summary>
            /// <param name="originalImplementation">The original implementation.</param>
            /// <param name="category">The category.</param>
            /// <param name="commonResourceService">The common resource service.</param>
            public MessageLog2Implementation(Syritia.Components.IMessageLog2 originalImplementation, string category, Syritia.Components.ICommonResourceService2 commonResourceService)
            {
                // The proxy forwards every call to this log; it only adds filtering and debug
                // logging.
                this.originalImplementation = originalImplementation;
                this.commonResourceService = commonResourceService;

                // Stores the mapped name, so a proxy built from a mapped name carries AllMessages
                // and also writes to the debug log.
                this.originalCategory = GetMappedMessageCategory(category);
                // Display name only. The debug-log checks use originalCategory instead.
                this.category = this.GetTranslatedCategoryName(category);
            }

            #region IMessageLog Members

            /// <summary>
            /// Sends a system log message.
            /// </summary>
            /// <param name="messageText">The message text.</param>
            /// <param name="tag">The tag.</param>
            /// <param name="jumpUri">The jump URI.</param>
            /// <param name="helpUri">The help URI.</param>
            /// <param name="severity">The severity.</param>
            /// <param name="parameters">The parameters.</param>
            public void FormattedMessage(string messageText, object tag, Uri jumpUri, Uri helpUri, Syritia.Components.MessageSeverity severity, params object[] parameters)
            {
                // Only proxies of the shared category write to the debug log. Every message is
                // still forwarded below.
                if (this.originalCategory == AllMessages)
                {
                    // Formatted messages are not passed through SuppressMessage, unlike the
                    // localizable and plain overloads.
                    this.LogFormattedMessage(messageText, tag, severity, parameters);
                }

                this.originalImplementation.FormattedMessage(messageText, tag, jumpUri, helpUri, severity, parameters);
            }

            /// <summary>
            /// Sends a formatted system log message.
            /// </summary>
            /// <param name="messageText">The message enumerable.</param>
            /// <param name="severity">The severity.</param>
            /// <param name="parameters">The parameters.</param>
            public void FormattedMessage(string messageText, Syritia.Components.MessageSeverity severity, params object[] parameters)
            {
                this.FormattedMessage(messageText, null, null, null, severity, parameters);
            }

            /// <summary>
            /// Sends a formatted system log message.
            /// </summary>
            /// <param name="messageText">The message.</param>
            /// <param name="parameters">The parameters.</param>
            public void FormattedMessage(string messageText, params object[] parameters)
            {
                this.FormattedMessage(messageText, null, null, null, Syritia.Components.MessageSeverity.None, parameters);
            }

            /// <summary>
            /// Sends a system log message.
            /// </summary>
            /// <param name="resourceIdentifier">The resource identifier.</param>
            /// <param name="tag">The tag.</param>
            /// <param name="jumpUri">The jump URI.</param>
            /// <param name="helpUri">The help URI.</param>
            /// <param name="severity">The severity.</param>
            /// <param name="parameters">The parameters.</param>
            public void LocalizableMessage(string resourceIdentifier, object tag, Uri jumpUri, Uri helpUri, Syritia.Components.MessageSeverity severity, params object[] parameters)
            {
                // Suppression applies to the debug log and the forwarded log alike. A null
                // identifier throws here.
                if (SuppressMessage(resourceIdentifier))
                {
                    return;
                }

                if (this.originalCategory == AllMessages)
                {
                    // Resolved in the invariant culture, so the debug log does not depend on the
                    // UI language.
                    this.LogLocalizableMessage(resourceIdentifier, tag, severity, parameters);
                }

                this.originalImplementation.LocalizableMessage(resourceIdentifier, tag, jumpUri, helpUri, severity, parameters);
            }

            /// <summary>
            /// Sends a system log message.
            /// </summary>
            /// <param name="resourceIdentifier">The resource identifier.</param>
            /// <param name="severity">The severity.</param>
            /// <param name="parameters">The parameters.</param>
            public void LocalizableMessage(string resourceIdentifier, Syritia.Components.MessageSeverity severity, params object[] parameters)
            {
                this.LocalizableMessage(resourceIdentifier, null, null, null, severity, parameters);
            }

            /// <summary>
            /// Sends a system log message.
            /// </summary>
            /// <param name="resourceIdentifier">The resource identifier.</param>
            /// <param name="parameters">The parameters.</param>
            public void LocalizableMessage(string resourceIdentifier, params object[] parameters)
            {
                this.LocalizableMessage(resourceIdentifier, null, null, null, Syritia.Components.MessageSeverity.None, parameters);
            }

            /// <summary>
            /// Sends a system log message.
            /// </summary>
            /// <param name="messageText">The message text.</param>
            /// <param name="tag">The tag.</param>
            /// <param name="jumpUri">The jump URI.</param>
            /// <param name="helpUri">The help URI.</param>
            /// <param name="severity">The severity.</param>
            public void Message(string messageText, object tag, Uri jumpUri, Uri helpUri, Syritia.Components.MessageSeverity severity)
            {
                // A null message text throws here, before anything is forwarded.
                if (SuppressMessage(messageText))
                {
                    return;
                }

                if (this.originalCategory == AllMessages)
                {
                    this.LogMessage(messageText, tag, severity);
                }

                this.originalImplementation.Message(messageText, tag, jumpUri, helpUri, severity);
            }

            /// <summary>
            /// Sends a system log message.
            /// </summary>
            /// <param name="messageText">The message text.</param>
            /// <param name="tag">The tag.</param>
            /// <param name="jumpUri">The jump URI.</param>
            /// <param name="severity">The severity.</param>
            public void Message(string messageText, object tag, Uri jumpUri, Syritia.Components.MessageSeverity severity)
            {
                this.Message(messageText, tag, jumpUri, null, severity);
            }

            /// <summary>
            /// Sends a system log message.
            /// </summary>
            /// <param name="messageText">The message text.</param>
            /// <param name="tag">The tag.</param>
            /// <param name="severity">The severity.</param>
            public void Message(string messageText, object tag, Syritia.Components.MessageSeverity severity)
            {
                this.Message(messageText, tag, null, null, severity);
            }

            /// <summary>
            /// Sends a system log message.
            /// </summary>
            /// <param name="messageText">The message text.</param>
            /// <param name="tag">The tag.</param>
            /// <param name="jumpUri">The jump URI.</param>
            public void Message(string messageText, object tag, Uri jumpUri)
            {
                this.Message(messageText, tag, jumpUri, null, Syritia.Components.MessageSeverity.None);
            }

            /// <summary>
            /// Sends a system log message.
            /// </summary>
            /// <param name="messageText">The message text.</param>
            /// <param name="tag">The tag.</param>
            public void Message(string messageText, object tag)
            {
                this.Message(messageText, tag, null, null, Syritia.Components.MessageSeverity.None);
            }

            /// <summary>
            /// Sends a system log message.
            /// </summary>
            /// <param name="messageText">The message text.</param>
            /// <param name="jumpUri">The jump URI.</param>
            /// <param name="severity">The severity.</param>
            public void Message(string messageText, Uri jumpUri, Syritia.Components.MessageSeverity severity)
            {
                this.Message(messageText, null, jumpUri, null, severity);
            }

            /// <summary>
            /// Sends a system log message.
            /// </summary>
            /// <param name="messageText">The message text.</param>
            /// <param name="severity">The severity.</param>
            public void Message(string messageText, Syritia.Components.MessageSeverity severity)
            {
                this.Message(messageText, null, null, null, severity);
            }

            /// <summary>
            /// Sends a system log message.
            /// </summary>
            /// <param name="messageText">The message text.</param>
            /// <param name="jumpUri">The jump URI.</param>
            public void Message(string messageText, Uri jumpUri)
            {
                this.Message(messageText, null, jumpUri, null, Syritia.Components.MessageSeverity.None);
            }

            /// <summary>
            /// Sends a system log message.
            /// </summary>
            /// <param name="messageText">The message text.</param>
            public void Message(string messageText)
            {
                this.Message(messageText, null, null, null, Syritia.Components.MessageSeverity.None);
            }

            #endregion

            #region private methods

            /// <summary>
            /// Suppress some log messages from the object store
            /// </summary>
            /// <param name="resourceIdentifier">Resource string that you are sending to the ObjectStore Log</param>
            /// <returns>Listed Exceptions from the ObjectStore?</returns>
            private static bool SuppressMessage(string resourceIdentifier)
            {
                // Both conditions must hold. For example "SyritiaFdtContainer.Project.Success" is
                // suppressed, but "X.Project.Success" is not.
                if (resourceIdentifier.StartsWith("SyritiaFdtContainer") && resourceIdentifier.Contains("Project.Success"))
                {
                    return true;
                }

                // Matches anywhere in the string, not only at the start.
                return resourceIdentifier.Contains("Syritia.Internal.ObjectStore.Model.GlobalStringPool");
            }

            /// <summary>
            /// Gets the name of the translated category.
            /// </summary>
            /// <param name="originalCategoryName">Name of the original category.</param>
            /// <returns>The translated category name</returns>
            private string GetTranslatedCategoryName(string originalCategoryName)
            {
                // The prefixed key is tried first. For "Online" the service is asked for
                // "OutputWindow.Online".
                string cat = this.commonResourceService.GetString("OutputWindow." + originalCategoryName);
                // When the service returns the key text itself (compared ignoring case), it is
                // taken as unresolved, and the unprefixed name is tried instead.
                if (string.Compare(cat, "OutputWindow." + originalCategoryName, System.StringComparison.OrdinalIgnoreCase) == 0)
                {
                    cat = this.commonResourceService.GetString(originalCategoryName);
                }

                return cat;
            }

            /// <summary>
            /// Logs the formatted message for the debug logger
            /// </summary>
            /// <param name="messageText">String that is send to the objectstore</param>
            /// <param name="tag">Tag</param>
            /// <param name="severity">Severity</param>
            /// <param name="parameters">Parameters for the string.Format</param>
            private void LogFormattedMessage(string messageText, object tag, Syritia.Components.MessageSeverity severity, params object[] parameters)
            {
                try
                {
                    // A null template is logged as "<null>". A format error, such as a placeholder
                    // without a matching parameter, lands in the catch below.
                    string finalText = messageText == null ? "<null>" : string.Format(messageText, parameters);
                    this.LogMessage(finalText, tag, severity);
                }
                catch (Exception caughtException)
                {
                    // Debug logging must never break the forwarding that follows in the caller, so
                    // any failure is only recorded.
                    DebugLogger.WriteError(caughtException);
                }
            }

            /// <summary>
            /// Logs the localizable message for the the debug logger
            /// </summary>
            /// <param name="resourceIdentifier">Identifier for getting the string</param>
            /// <param name="tag">Tag</param>
            /// <param name="severity">Severity</param>
            /// <param name="parameters">Parameters for a formatted string</param>
            private void LogLocalizableMessage(string resourceIdentifier, object tag, Syritia.Components.MessageSeverity severity, params object[] parameters)
            {
                // Repeats the caller's check, so a direct call from another category logs nothing.
                if (this.originalCategory != AllMessages)
                {
                    return;
                }

                try
                {
                    // The identifier is passed twice: once as the key and once as the second
                    // argument.
                    string messageText = this.commonResourceService.GetString(resourceIdentifier, resourceIdentifier, CultureInfo.InvariantCulture);

                    this.LogFormattedMessage(messageText, tag, severity, parameters);
                }
                catch (Exception caughtException)
                {
                    DebugLogger.WriteError(caughtException);
                }
            }

            /// <summary>
            /// Logs a message
            /// </summary>
            /// <param name="messageText">String that was sent to the objectstore</param>
            /// <param name="tag">Tag</param>
            /// <param name="severity">Severity</param>
            private void LogMessage(string messageText, object tag, Syritia.Components.MessageSeverity severity)
            {
                // originalCategory is already mapped, so this holds only for proxies of the shared
                // category.
                if (GetMappedMessageCategory(this.originalCategory) != AllMessages)
                {
                    return;
                }

                var sb = new StringBuilder();
                // Produces, for example, ` - Message: "Done" - Tag: ""`. A null tag formats as an
                // empty string.
                sb.AppendFormat(" - Message: \"{0}\" - Tag: \"{1}\"", messageText, tag);

                // Critical, Error and Severe go to the error log; Warning and Serious to the
                // warning log; everything else, including unknown values, to the info log.
                switch (severity)
                {
                    case Syritia.Components.MessageSeverity.Critical:
                    case Syritia.Components.MessageSeverity.Error:
                    case Syritia.Components.MessageSeverity.Severe:
                        DebugLogger.WriteError(this.originalCategory, sb.ToString());
                        break;
                    case Syritia.Components.MessageSeverity.Warning:
                    case Syritia.Components.MessageSeverity.Serious:
                        DebugLogger.WriteWarning(this.originalCategory, sb.ToString());
                        break;
                    case Syritia.Components.MessageSeverity.None:
                    case Syritia.Components.MessageSeverity.Confirmation:
                    default:
                        DebugLogger.WriteInfo(this.originalCategory, sb.ToString());
                        break;
                }
            }
            #endregion
        }
    }
}
