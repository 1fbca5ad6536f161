namespace BelneVel.Common.Technology.TechHandler2
{
    using System.Collections.Generic;
    using System.Linq;

    using BelneVel.Common.ApplicationServices.Dialogs;
    using BelneVel.Common.ApplicationServices.Interfaces.Dialogs;
    using BelneVel.Common.ApplicationServices.Messaging;
    using BelneVel.Common.ResourceAccess;
    using BelneVel.Common.Technology.Core;
    using BelneVel.Common.Technology.TechHandler2;

    /// <summary>
    ///     Implements a set of functionalities for message handling.
    /// </summary>
    public class MessagesImpl : IMessagesTechHandler2
    {
        private readonly IDialogService dialogService;
        private readonly IMessageService messageService;
        private readonly ILogBookService logBookService;
        private readonly ResourceProvider resources;

        /// <summary>
        /// Initializes a new instance of the <see cref="MessagesImpl"/> class.
        /// </summary>
        public MessagesImpl()
        {
            // This constructor only passes when called from a test; all fields stay null, so any
            // message, dialog or log call on such an instance throws.
            TestHelper.ThrowIfMethodIsNotCalledFromTest();
        }

        // ReSharper disable once MemberCanBeProtected.Global
        /// <summary>
        /// Initializes a new instance of the <see cref="MessagesImpl"/> class.
        /// </summary>
        /// <param name="dialogService">
        /// The dialog Service.
        /// </param>
        /// <param name="messageService">
        /// The <see cref="IMessageService"/> to send messages to
        /// </param>
        /// <param name="logBookService">
        /// The <see cref="ILogBookService"/> for handling log book entries in the framework
        /// </param>
        /// <param name="resources">
        /// The currently assigned <see cref="ResourceProvider"/>.
        /// </param>
        public MessagesImpl(
            IDialogService dialogService,
            IMessageService messageService,
            ILogBookService logBookService,
            ResourceProvider resources)
        {
            // The dependencies are stored as given, with no null check; a null service shows up
            // only at the first call that uses it.
            this.dialogService = dialogService;
            this.logBookService = logBookService;
            this.resources = resources;
            this.messageService = messageService;
        }

        /// <summary>
        ///     Opens a message box. Buttons: Ok. Message body symbol: none.
        /// </summary>
        /// <param name="module">
        ///     The module name
        /// </param>
        /// <param name="messageKey">
        ///     The message to be displayed
        /// </param>
        public void ShowMessageBoxFromModule(string module, string messageKey)
        {
            // The caption resource key is always "Info" here, looked up in the given module.
            this.ShowMessageBoxFromModule(module, "Info", messageKey, MessageBoxButtons.Ok, MessageBoxSymbols.None);
        }

        /// <summary>
        ///     Opens a message box. Buttons: Ok. Message body symbol: none.
        /// </summary>
        /// <param name="messageKey">
        ///     The message to be displayed
        /// </param>
        public void ShowMessageBox(string messageKey)
        {
            // The caption key "Info" is resolved against the default module, since this overload
            // forwards to the module-less path.
            this.ShowMessageBox("Info", messageKey, MessageBoxButtons.Ok, MessageBoxSymbols.None);
        }

        /// <summary>
        ///     Shows a message box.
        /// </summary>
        /// <param name="symbol">
        ///     The body symbol of the message box.
        /// </param>
        /// <param name="captionKey">
        ///     The resource key of the caption-text to use.
        /// </param>
        /// <param name="buttonResourceKeys">
        ///     The resource keys of the button-texts.
        /// </param>
        /// <param name="messageKey">
        ///     The resource key of the message text.
        /// </param>
        /// <param name="messageParams">
        ///     The message parameters, so that within the message % can be resolved with the object[messageParams(0..)] values.
        /// </param>
        /// <returns>
        ///     The resource key of the button-text that was used to close the message box.
        /// </returns>
        public string ShowMessageBox(
            MessageBoxSymbols symbol,
            string captionKey,
            string[] buttonResourceKeys,
            string messageKey,
            params object[] messageParams)
        {
            // Forwards with the provider's default module, so captions, messages and button texts
            // are all looked up there.
            return this.ShowMessageBoxFromModule(
                this.resources.DefaultModuleName,
                symbol,
                captionKey,
                buttonResourceKeys,
                messageKey,
                messageParams);
        }

                /// <summary>
        ///     Shows a message box.
        /// </summary>
        /// <param name="module">
        /// The Module
        /// </param>
        /// <param name="symbol">
        ///     The body symbol of the message box.
        /// </param>
        /// <param name="captionKey">
        ///     The resource key of the caption-text to use.
        /// </param>
        /// <param name="buttonResourceKeys">
        ///     The resource keys of the button-texts.
        /// </param>
        /// <param name="messageKey">
        ///     The resource key of the message text.
        /// </param>
        /// <param name="messageParams">
        ///     The message parameters, so that within the message % can be resolved with the object[messageParams(0..)] values.
        /// </param>
        /// <returns>
        ///     The resource key of the button-text that was used to close the message box.
        /// </returns>
        public string ShowMessageBoxFromModule(
            string module,
            MessageBoxSymbols symbol,
            string captionKey,
            string[] buttonResourceKeys,
            string messageKey,
            params object[] messageParams)
        {
            // Each resource key becomes both the answer key and its text key, so the returned Key
            // is exactly one of the keys passed in. A null array throws here; an empty array shows
            // a box with no buttons.
            List<DialogAnswer> buttons = new List<DialogAnswer>(buttonResourceKeys.Length);
            foreach (string key in buttonResourceKeys)
            {
                buttons.Add(new DialogAnswer(key, key));
            }

            // A fresh accessor is made for each box and disposed once the modal call returns, so
            // it must not be kept by the dialog.
            using (FrameworkResourceAccessor resourceAccessor = this.resources.GetResourceAccessor(module))
            {
                return this.dialogService.ModalMessageBox(resourceAccessor, captionKey, (MessageBoxSymbol)symbol, buttons.ToArray(), messageKey, messageParams).Key;
            }
        }

        /// <summary>
        /// Shows a message in a message box that is modal for the parent window
        /// </summary>
        /// <param name="captionKey">
        ///     The resource key of the caption-text to use.
        /// </param>
        /// <param name="messageKey">
        ///     The resource key of the message text.
        /// </param>
        /// <param name="buttons">
        ///     The buttons to display in the message box.
        /// </param>
        /// <param name="symbol">
        ///     The symbol to display in the message box.
        /// </param>
        /// <param name="messageParams">
        ///     The message parameters, so that within the message % can be resolved with the object[messageParams(0..)] values.
        /// </param>
        /// <returns>
        /// Shows the message in the message box.
        /// </returns>
        public MessageBoxButtons ShowMessageBox(
            string captionKey,
            string messageKey,
            MessageBoxButtons buttons,
            MessageBoxSymbols symbol,
            params object[] messageParams)
        {
            return this.ShowMessageBoxFromModule(
                this.resources.DefaultModuleName,
                captionKey,
                messageKey,
                buttons,
                symbol,
                messageParams);
        }

        /// <summary>
        /// Shows a message in a message box that is modal for the parent window
        /// </summary>
        /// <param name="module">
        /// The module to load the message from
        /// </param>
        /// <param name="captionKey">
        ///     The resource key of the caption-text to use.
        /// </param>
        /// <param name="messageKey">
        ///     The resource key of the message text.
        /// </param>
        /// <param name="buttons">
        ///     The buttons to display in the message box.
        /// </param>
        /// <param name="symbol">
        ///     The symbol to display in the message box.
        /// </param>
        /// <param name="messageParams">
        ///     The message parameters, so that within the message % can be resolved with the object[messageParams(0..)] values.
        /// </param>
        /// <returns>
        /// Shows the message in the message box.
        /// </returns>
        public MessageBoxButtons ShowMessageBoxFromModule(
            string module,
            string captionKey,
            string messageKey,
            MessageBoxButtons buttons,
            MessageBoxSymbols symbol,
            params object[] messageParams)
        {
            // The accessor lives only for the modal call; the box must be closed before it is
            // disposed.
            using (FrameworkResourceAccessor resourceAccessor = this.resources.GetResourceAccessor(module))
            {
                return (MessageBoxButtons)this.dialogService.ModalMessageBox(resourceAccessor, captionKey, (MessageBoxSymbol)symbol, (ApplicationServices.Dialogs.MessageBoxButtons)buttons, messageKey, messageParams);
            }
        }

        /// <summary>
        /// Shows a message in the the messages pane
        /// </summary>
        /// <param name="messageKey">
        ///     The resource key of the message text.
        /// </param>
        /// <param name="parameter">
        ///     The message parameters, so that within the message % can be resolved with the object[messageParams(0..)] values.
        /// </param>
        public void ShowMessage(string messageKey, params object[] parameter)
        {
            // Uses the default module of the resource provider for the message pane.
            this.ShowMessageFromModule(this.resources.DefaultModuleName, messageKey, parameter);
        }

        /// <summary>
        /// Shows a message in the the messages pane
        /// </summary>
        /// <param name="module">
        /// The module to load the message from
        /// </param>
        /// <param name="messageKey">
        ///     The resource key of the message text.
        /// </param>
        /// <param name="parameter">
        ///     The message parameters, so that within the message % can be resolved with the object[messageParams(0..)] values.
        /// </param>
        public void ShowMessageFromModule(string module, string messageKey, params object[] parameter)
        {
            // The module name is passed through unchanged; the message service does the text
            // lookup.
            this.messageService.Show(module, messageKey, parameter);
        }

        /// <summary>
        ///     Writes an Entry in the log book.
        /// </summary>
        /// <param name="module">
        ///     The package Name
        /// </param>
        /// <param name="logKey">
        ///     The log Key.\  If you prefix the log key with a "PackageName#" then you can log from
        ///     another package, prefixing it with the name of the other package.  Example - Package is KF and you
        ///     call LogFromModule with KF#LogKey to write a KF message,   even though your package is not KF.
        /// </param>
        /// <param name="severity">
        ///     The severity of the message
        /// </param>
        /// <param name="parameter">
        ///     The parameter to be transferred to the message.
        /// </param>
        public void LogFromModule(string module, string logKey, LogSeverity severity, params object[] parameter)
        {
            // Entries written here are tagged with the Technology source; user actions use the
            // User source instead.
            this.WriteLogBookEntry(LogSource.Technology, severity, module, logKey, parameter);
        }

        /// <summary>
        ///     Writes an entry in the log book.
        /// </summary>
        /// <param name="logKey">
        ///     The log Key.  If you prefix the log key with a "PackageName#" then you can log from another package. \  eg -
        ///     Package is KF and you call LogFromModule with KF#LogKey to write a KF message,   even though your
        ///     package is not KF.
        /// </param>
        /// <param name="severity">
        ///     The severity.
        /// </param>
        /// <param name="parameter">
        ///     The parameter to be transferred to the message.
        /// </param>
        public void Log(string logKey, LogSeverity severity, params object[] parameter)
        {
            // The module only applies when the key has no "Package#" prefix; a prefix overrides
            // it.
            this.LogFromModule(this.resources.DefaultModuleName, logKey, severity, parameter);
        }

        /// <summary>
        /// Logs an user action
        /// </summary>
        /// <param name="logKey">
        /// The log Key.  If you prefix the log key with a "PackageName#" then you can log from another package. \  eg -
        ///     Package is KF and you call LogFromModule with KF#LogKey to write a KF message,   even though your
        ///     package is not KF.
        /// </param>
        /// <param name="severity">
        /// The severity.
        /// </param>
        /// <param name="parameter">
        ///     The parameter to be transferred to the message.
        /// </param>
        public void LogUserAction(string logKey, LogSeverity severity, params object[] parameter)
        {
            // Same "Package#" prefix rule as Log, but the entry is tagged with the User source.
            this.WriteLogBookEntry(
                LogSource.User,
                severity,
                this.resources.DefaultModuleName,
                logKey,
                parameter);
        }

        /// <summary>
        /// Returns true, if a specific robot controller message with the "messageNumber" is set
        /// </summary>
        /// <param name="messageNumber">
        /// the message number.
        /// </param>
        /// <returns>
        /// value whether the message ist set
        /// </returns>
        public bool IsMessageSet(int messageNumber)
        {
            // The number is passed straight to the kernel message query; no range check is made
            // here.
            return this.messageService.IsKernelSystemMessageSet(messageNumber);
        }

        /// <summary>
        /// Writes a entry in the log book
        /// </summary>
        /// <param name="source">
        /// the source of the log
        /// </param>
        /// <param name="severity">
        /// the severity of the log
        /// </param>
        /// <param name="module">
        /// the module of the log
        /// </param>
        /// <param name="logKey">
        /// the log key
        /// </param>
        /// <param name="parameter">
        /// the log parameter
        /// </param>
        private void WriteLogBookEntry(LogSource source, LogSeverity severity, string module, string logKey, object[] parameter)
        {
            ////extension of the original service to log external packages possible via '#' in the logkey
            string logModule;
            // A "Package#Key" key is split so the entry goes to that package. Example: "KF#Start"
            // logs key "Start" under module "KF". Only the first two parts are used, so "A#B#C"
            // logs "B" under "A". A null key throws.
            string[] arr = logKey.Split('#');
            if (arr.Length > 1)
            {
                logModule = arr[0];
                logKey = arr[1];
            }
            else
            {
                // Without a '#', the given module is used as it is.
                logModule = module;
            }

            this.logBookService.Write(source, severity, logModule, logKey, parameter);
        }
    }
}
