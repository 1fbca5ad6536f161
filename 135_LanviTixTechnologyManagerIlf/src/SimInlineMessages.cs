using System;
using System.Windows;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Rendering;
using Landalia.Logging;
using BelneVel.Common.ApplicationServices.Messaging;
using BelneVel.Common.ResourceAccess;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.CoreUtil.Misc;
using BelneVel.CoreUtil.Windows;
using BelneVel.Editors.Common.ContextActions;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Events;
using BelneVel.Technology;
using BelneVel.Technology.InlineFormHandling;
using TelveVo.Create3D;

namespace LanviTix.TechnologyManager.Ilf
{
    /// <summary>
    ///     Implements the IMessagesTechHandler2 interface using IADE (WPF) specific UI for logging.
    /// </summary>
    public class SimInlineMessages : IMessagesTechHandler2
    {
        private readonly IEditorEnvironment editorEnvironment;
        private readonly IMessageBoxService messageBoxService;

        private readonly DelayInvoker<MessageEventArgs> messageDelayer;

        private readonly ResourceProvider resources;
        private bool formIsOpen;

        /// <summary>
        ///     Initializes a new instance of the <see cref="SimInlineMessages" /> class.
        /// </summary>
        /// <param name="resources">Provides the resource accessors for the message resolution.</param>
        /// <param name="editorEnvironment">The editor environment.</param>
        /// <param name="messageBoxService">Actually shows the message boxes.</param>
        public SimInlineMessages(ResourceProvider resources, IEditorEnvironment editorEnvironment, IMessageBoxService messageBoxService)
        {
            this.resources = resources;
            this.editorEnvironment = editorEnvironment ?? throw new ArgumentNullException(nameof(editorEnvironment));
            this.messageBoxService = messageBoxService;

            // Keeps formIsOpen in step with the editor's open and close events, which chooses the
            // route in LogFromModule.
            EditorEvents.GetEvent<InlineFormOpened>().Subscribe(OnFormOpened);

            this.messageDelayer = new DelayInvoker<MessageEventArgs>(Show, DispatcherProxy.Current, 200d);
        }

        /// <summary>
        ///     Determines whether the specified message number is set.
        /// </summary>
        /// <param name="messageNumber">The message number.</param>
        /// <returns>Always [false].</returns>
        public bool IsMessageSet(int messageNumber)
        {
            return false;
        }

        /// <summary>
        ///     Writes a log window entry holding the message for the given subscription key using the passed parameters. The
        ///     subscription key is
        ///     assumed to be a resource key in the language resources.
        /// </summary>
        /// <param name="logKey">The resources log key.</param>
        /// <param name="severity">The log's severity.</param>
        /// <param name="parameter">Optional parameter array for the log message.</param>
        public void Log(string logKey, LogSeverity severity, params object[] parameter)
        {
            LogFromModule(resources.DefaultModuleName, logKey, severity, parameter);
        }

        /// <summary>
        ///     Writes a log window entry holding the message for the given subscription key using the passed parameters. The
        ///     subscription key is
        ///     assumed to be a resource key in the language resources.
        /// </summary>
        /// <param name="module">A module name to load resources from.</param>
        /// <param name="logKey">The resources log key.</param>
        /// <param name="severity">The log's severity.</param>
        /// <param name="parameter">Optional parameter array for the log message.</param>
        public void LogFromModule(string module, string logKey, LogSeverity severity, params object[] parameter)
        {
            using (var mainAccessor = this.resources.GetResourceAccessor(module))
            {
                // The message text is resolved and formatted while the accessor is still
                // undisposed, before either route is taken.
                var eventArgs = new MessageEventArgs(mainAccessor.GetString(this, logKey, parameter), severity);

                // An open form gets the message at once through the event; otherwise it becomes a
                // delayed hint in the current text editor.
                if (formIsOpen)
                {
                    EditorEvents.GetEvent<InlineFormMessageEvent>().Publish(eventArgs);
                }
                else
                {
                    this.messageDelayer.StartOrReset(eventArgs);
                }
            }
        }

        /// <summary>
        /// User actions take the same path as Log; no separate record is kept.
        /// </summary>
        public void LogUserAction(string logKey, LogSeverity severity, params object[] parameter)
        {
            Log(logKey, severity, parameter);
        }

        /// <summary>
        ///     Writes a log window entry holding the message for the given subscription key using the passed parameters.
        /// </summary>
        /// <param name="messageKey">The message key.</param>
        /// <param name="parameter">The message parameters.</param>
        public void ShowMessage(string messageKey, params object[] parameter)
        {
            ShowMessageFromModule(resources.DefaultModuleName, messageKey, parameter);
        }


        /// <summary>
        ///     Shows a message box holding the message requested by the given subscription key.
        /// </summary>
        /// <param name="messageKey">The message key.</param>
        public void ShowMessageBox(string messageKey)
        {
            ShowMessageBoxFromModule(resources.DefaultModuleName, messageKey);
        }

        public string ShowMessageBox(
            MessageBoxSymbols symbol,
            string captionKey,
            string[] buttonResourceKeys,
            string messageKey,
            params object[] messageParams)
        {
            // Resolves keys through the default resources rather than a per-module accessor.
            return InlineFormMessageBox.Show(
                         (key, args) => resources.GetString(key, args),
                         symbol,
                         captionKey,
                         buttonResourceKeys,
                         messageKey,
                         messageParams);
        }

        /// <summary>
        ///     Shows a message box.
        /// </summary>
        /// <param name="captionKey">The resource key of the message box's caption, or a <see langword="null" /> reference.</param>
        /// <param name="messageKey">The message key.</param>
        /// <param name="messageParams">The parameters passed to the formatter for the message resource.</param>
        /// <param name="buttons">Contains information about which buttons will be shown on the messagebox.</param>
        /// <param name="symbol">The message box symbol.</param>
        /// <returns>The clicked button.</returns>
        public MessageBoxButtons ShowMessageBox(
            string captionKey,
            string messageKey,
            MessageBoxButtons buttons,
            MessageBoxSymbols symbol,
            params object[] messageParams)
        {
            return ShowMessageBoxFromModule(
                         resources.DefaultModuleName,
                         captionKey,
                         messageKey,
                         buttons,
                         symbol,
                         messageParams);
        }

        /// <summary>
        ///     Shows a message box holding the message requested by the given subscription key.
        /// </summary>
        /// <param name="module">A module name to load resources from.</param>
        /// <param name="messageKey">The message key.</param>
        public void ShowMessageBoxFromModule(string module, string messageKey)
        {
            var accessor = resources.GetResourceAccessor(module);
            // When no accessor is found for the module, null is passed as the message text.
            messageBoxService.Show(accessor?.GetString(this, messageKey));
        }

        /// <summary>
        ///     Shows a message box.
        /// </summary>
        /// <param name="module">A module name to load resources from.</param>
        /// <param name="symbol">Symbol shown on the messagebox.</param>
        /// <param name="captionKey">Key of resource that contains the caption for the messagebox.</param>
        /// <param name="buttonResourceKeys">Keys of resources that contain the buttons' texts.</param>
        /// <param name="messageKey">Message resource key.</param>
        /// <param name="messageParams">The parameters passed to the formatter for the message resource.</param>
        /// <returns>The key of the message resource of the pressed button.</returns>
        public string ShowMessageBoxFromModule(
            string module,
            MessageBoxSymbols symbol,
            string captionKey,
            string[] buttonResourceKeys,
            string messageKey,
            params object[] messageParams)
        {
            return InlineFormMessageBox.Show(
                         (key, args) =>
                         {
                             FrameworkResourceAccessor accessor = resources.GetResourceAccessor(module);
                             // Falls back to showing the raw key when the module has no resource
                             // accessor.
                             return accessor != null ? accessor.GetString(module, key, args) : key;
                         },
                         symbol,
                         captionKey,
                         buttonResourceKeys,
                         messageKey,
                         messageParams);
        }

        /// <summary>
        ///     Shows a message box.
        /// </summary>
        /// <param name="module">A module name to load resources from.</param>
        /// <param name="captionKey">The resource key of the message box's caption, or a <see langword="null" /> reference.</param>
        /// <param name="messageKey">The message key.</param>
        /// <param name="messageParams">The parameters passed to the formatter for the message resource.</param>
        /// <param name="buttons">Contains information about which buttons will be shown on the messagebox.</param>
        /// <param name="symbol">The message box symbol.</param>
        /// <returns>The clicked button.</returns>
        public MessageBoxButtons ShowMessageBoxFromModule(
            string module,
            string captionKey,
            string messageKey,
            MessageBoxButtons buttons,
            MessageBoxSymbols symbol,
            params object[] messageParams)
        {
            using (var mainAccessor = this.resources.GetResourceAccessor(module))
            {
                string strCaption = mainAccessor.GetString(this, captionKey);
                string message = mainAccessor.GetString(this, messageKey, messageParams);
                return this.ShowInternal(strCaption, message, buttons, symbol);
            }
        }

        /// <summary>
        ///     Shows a string message in the main window of the Sim Editor.
        /// </summary>
        /// <param name="module">A module name to load resources from.</param>
        /// <param name="messageKey">The message key.</param>
        /// <param name="parameter">The message parameters.</param>
        public void ShowMessageFromModule(string module, string messageKey, params object[] parameter)
        {
            LogFromModule(module, messageKey, LogSeverity.Info, parameter);
        }
        
        /// <summary>
        /// Ok wins: Ok with Cancel gives OKCancel and Ok alone gives OK. Without Ok, Cancel gives
        /// YesNoCancel and anything else gives YesNo, even when Yes is not requested.
        /// </summary>
        private MessageBoxButton GetButtons(MessageBoxButtons buttons)
        {
            if ((buttons & MessageBoxButtons.Ok) == MessageBoxButtons.Ok)
            {
                return (buttons & MessageBoxButtons.Cancel) == MessageBoxButtons.Cancel ? MessageBoxButton.OKCancel : MessageBoxButton.OK;
            }

            return (buttons & MessageBoxButtons.Cancel) == MessageBoxButtons.Cancel ? MessageBoxButton.YesNoCancel : MessageBoxButton.YesNo;
        }
        /// <summary>
        /// ERROR and any unknown symbol map to Asterisk, the same as INFORMATION.
        /// </summary>
        private MessageBoxImage GetImage(MessageBoxSymbols symbol)
        {
            switch (symbol)
            {
                case MessageBoxSymbols.NONE:
                    return MessageBoxImage.None;
                case MessageBoxSymbols.INFORMATION:
                    return MessageBoxImage.Asterisk;
                case MessageBoxSymbols.QUESTION:
                    return MessageBoxImage.Question;
                case MessageBoxSymbols.WARNING:
                    return MessageBoxImage.Exclamation;
                case MessageBoxSymbols.CRITICAL:
                    return MessageBoxImage.Hand;
                case MessageBoxSymbols.ASTERISK:
                    return MessageBoxImage.Asterisk;
                case MessageBoxSymbols.ERROR:
                    return MessageBoxImage.Asterisk;
                default:
                    return MessageBoxImage.Asterisk;
            }
        }

        private void OnFormOpened(bool isOpen)
        {
            this.formIsOpen = isOpen;
        }

        /// <summary>
        /// Runs through the delayer on the dispatcher. CurrentEditor is cast to TextEditor, so it
        /// must be one when the delay ends.
        /// </summary>
        private void Show(MessageEventArgs obj)
        {
            switch (obj.Severity)
            {
                case LogSeverity.Info:
                    InsightMessage.ShowInfo(this.editorEnvironment.CurrentEditor.TextArea, obj.Message);
                    break;
                case LogSeverity.Warning:
                    InsightMessage.ShowWarning(this.editorEnvironment.CurrentEditor.TextArea, obj.Message);
                    break;
                case LogSeverity.Error:
                    InsightMessage.ShowError(this.editorEnvironment.CurrentEditor.TextArea, obj.Message);
                    break;
                default:
                    InsightMessage.ShowInfo(this.editorEnvironment.CurrentEditor.TextArea, obj.Message);
                    break;
            }
        }

        private MessageBoxButtons ShowInternal(
            string caption,
            string message,
            MessageBoxButtons buttons,
            MessageBoxSymbols symbol)
        {
            var result = this.messageBoxService.Show(
                                               message,
                                               caption,
                                               GetButtons(buttons),
                                               GetImage(symbol));
            
            // Any result outside these five throws.
            switch (result)
            {
                case MessageBoxResult.None:
                    return MessageBoxButtons.None;
                case MessageBoxResult.OK:
                    return MessageBoxButtons.Ok;
                case MessageBoxResult.Cancel:
                    return MessageBoxButtons.Cancel;
                case MessageBoxResult.Yes:
                    return MessageBoxButtons.Yes;
                case MessageBoxResult.No:
                    return MessageBoxButtons.No;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
