/*
 * Provides the technology handler's logging and message-box services inside the editor. Logged
 * texts are looked up as resources by key. While an inline form is open, they are published at
 * once as an InlineFormMessageEvent. Otherwise they are handed to a delay invoker that later shows
 * them as an info, warning or error hint in the current editor's text area. The open state comes
 * from the InlineFormOpened editor event, subscribed to in the constructor. Message boxes either
 * go through InlineFormMessageBox with a string lookup callback, or through the injected message
 * box, whose result is mapped back to MessageBoxButtons.
 */
using System;
using Syritia.UIFramework;
using Syritia.UIFramework.Dialogs;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Misc;
using BelneVel.CoreUtil.Windows;
using BelneVel.Common.ApplicationServices.Messaging;
using BelneVel.Common.ResourceAccess;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Editors.Common.ContextActions;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Events;
using BelneVel.Technology.InlineFormHandling;
using IMessageBox = Syritia.UIFramework.Dialogs.IMessageBox;

namespace BelneVel.Technology
{
    class WorkVisualInlineMessages : IMessagesTechHandler2
    {
        private readonly IEditorEnvironment editorEnvironment;
        private readonly IMessageBox messageBox;
        private readonly DelayInvoker<MessageEventArgs> messageDelayer;
        private readonly ResourceProvider resources;
        /// <summary>
        /// Changed only by OnFormOpened. It decides whether log messages go to the open form or to
        /// the delayed editor hint.
        /// </summary>
        private bool formIsOpen;

        public WorkVisualInlineMessages(ResourceProvider resources, [NotNull] IEditorEnvironment editorEnvironment, [NotNull] IMessageBox messageBox)
        {
            this.resources = resources;
            this.editorEnvironment = editorEnvironment ?? throw new ArgumentNullException("editorEnvironment");
            this.messageBox = messageBox ?? throw new ArgumentNullException("messageBox");

            EditorEvents.GetEvent<InlineFormOpened>().Subscribe(OnFormOpened);
            // Built with Show as callback, the current dispatcher and a delay of 200.
            // LogFromModule passes each message on through StartOrReset.
            messageDelayer = new DelayInvoker<MessageEventArgs>(Show, DispatcherProxy.Current, 200d);
        }

        public bool IsMessageSet(int messageNumber)
        {
            // Always returns false for any message number.
            return false;
        }

        public void Log(string logKey, LogSeverity severity, params object[] parameter)
        {
            LogFromModule(resources.DefaultModuleName, logKey, severity, parameter);
        }

        public void LogFromModule(string module, string logKey, LogSeverity severity, params object[] parameter)
        {
            // The accessor is disposed once the formatted text has been copied into the event
            // arguments.
            using (FrameworkResourceAccessor resourceAccessor = resources.GetResourceAccessor(module))
            {
                MessageEventArgs arg = new MessageEventArgs(resourceAccessor.GetString(this, logKey, parameter), severity);
                if (formIsOpen)
                {
                    EditorEvents.GetEvent<InlineFormMessageEvent>().Publish(arg);
                }
                else
                {
                    messageDelayer.StartOrReset(arg);
                }
            }
        }

        public void LogUserAction(string logKey, LogSeverity severity, params object[] parameter)
        {
            // User actions take the same path as Log, with no separate handling.
            Log(logKey, severity, parameter);
        }

        public void ShowMessage(string messageKey, params object[] parameter)
        {
            ShowMessageFromModule(resources.DefaultModuleName, messageKey, parameter);
        }

        public void ShowMessageBox(string messageKey)
        {
            ShowMessageBoxFromModule(resources.DefaultModuleName, messageKey);
        }

        public string ShowMessageBox(MessageBoxSymbols symbol, string captionKey, string[] buttonResourceKeys, string messageKey, params object[] messageParams)
        {
            // The lookup uses the default resources directly rather than a module-specific
            // accessor.
            return InlineFormMessageBox.Show((key, args) => resources.GetString(key, args), symbol, captionKey, buttonResourceKeys, messageKey, messageParams);
        }

        public MessageBoxButtons ShowMessageBox(string captionKey, string messageKey, MessageBoxButtons buttons, MessageBoxSymbols symbol, params object[] messageParams)
        {
            return ShowMessageBoxFromModule(resources.DefaultModuleName, captionKey, messageKey, buttons, symbol, messageParams);
        }

        public void ShowMessageBoxFromModule(string module, string messageKey)
        {
            // If no accessor exists for the module, null is passed to the message box as its text.
            messageBox.Show(resources.GetResourceAccessor(module)?.GetString(this, messageKey));
        }

        public string ShowMessageBoxFromModule(string module, MessageBoxSymbols symbol, string captionKey, string[] buttonResourceKeys, string messageKey, params object[] messageParams)
        {
            FrameworkResourceAccessor resourceAccessor = resources.GetResourceAccessor(module);
            // When no accessor exists for the module, each key is shown as its own text. This
            // lookup passes the module name, not this, as the first argument to GetString.
            return InlineFormMessageBox.Show((key, args) =>
                    resourceAccessor != null
                        ? resourceAccessor.GetString(module, key, args)
                        : key
                , symbol, captionKey, buttonResourceKeys, messageKey, messageParams);
        }

        public MessageBoxButtons ShowMessageBoxFromModule(string module, string captionKey, string messageKey, MessageBoxButtons buttons, MessageBoxSymbols symbol, params object[] messageParams)
        {
            using (FrameworkResourceAccessor resourceAccessor = resources.GetResourceAccessor(module))
            {
                // The accessor is used here without a null check, unlike the two other module
                // overloads.
                string caption = resourceAccessor.GetString(this, captionKey);
                string message = resourceAccessor.GetString(this, messageKey, messageParams);

                return ShowInternal(caption, message, buttons, symbol);
            }
        }

        public void ShowMessageFromModule(string module, string messageKey, params object[] parameter)
        {
            LogFromModule(module, messageKey, LogSeverity.Information, parameter);
        }

        /// <summary>
        /// Maps the flag combination to a button set. Ok with Cancel gives OKCancel, and Ok without
        /// Cancel gives OK. Without Ok, Cancel gives YesNoCancel, and anything else, including
        /// None, gives YesNo. For example, Yes|No|Cancel gives YesNoCancel.
        /// </summary>
        private MessageBoxButton GetButtons(MessageBoxButtons buttons)
        {
            if ((buttons & MessageBoxButtons.Ok) == MessageBoxButtons.Ok)
            {
                if ((buttons & MessageBoxButtons.Cancel) == MessageBoxButtons.Cancel)
                {
                    return MessageBoxButton.OKCancel;
                }
                return MessageBoxButton.OK;
            }

            if ((buttons & MessageBoxButtons.Cancel) == MessageBoxButtons.Cancel)
            {
                return MessageBoxButton.YesNoCancel;
            }
            return MessageBoxButton.YesNo;
        }

        /// <summary>
        /// Exclamation becomes Warning. Asterisk, Hand and any unlisted value fall back to
        /// Information.
        /// </summary>
        private MessageBoxImage GetImage(MessageBoxSymbols symbol)
        {
            switch (symbol)
            {
                case MessageBoxSymbols.None:
                    return MessageBoxImage.None;
                case MessageBoxSymbols.Information:
                    return MessageBoxImage.Information;
                case MessageBoxSymbols.Question:
                    return MessageBoxImage.Question;
                case MessageBoxSymbols.Exclamation:
                    return MessageBoxImage.Warning;
                case MessageBoxSymbols.Error:
                    return MessageBoxImage.Error;
                case MessageBoxSymbols.Asterisk:
                    return MessageBoxImage.Information;
                case MessageBoxSymbols.Hand:
                    return MessageBoxImage.Information;
                default:
                    return MessageBoxImage.Information;
            }
        }

        /// <summary>
        /// Handler for the InlineFormOpened event; its payload is the new open state.
        /// </summary>
        private void OnFormOpened(bool isOpen)
        {
            formIsOpen = isOpen;
        }

        private void Show(MessageEventArgs obj)
        {
            // Severities other than Warning and Error are shown as info hints. Each branch casts
            // the current editor to an AvalonEdit TextEditor to reach its TextArea.
            switch (obj.Severity)
            {
                case LogSeverity.Information:
                    InsightMessage.ShowInfo(((ICSharpCode.AvalonEdit.TextEditor)editorEnvironment.CurrentEditor).TextArea, obj.Message);
                    break;
                case LogSeverity.Warning:
                    InsightMessage.ShowWarning(((ICSharpCode.AvalonEdit.TextEditor)editorEnvironment.CurrentEditor).TextArea, obj.Message);
                    break;
                case LogSeverity.Error:
                    InsightMessage.ShowError(((ICSharpCode.AvalonEdit.TextEditor)editorEnvironment.CurrentEditor).TextArea, obj.Message);
                    break;
                default:
                    InsightMessage.ShowInfo(((ICSharpCode.AvalonEdit.TextEditor)editorEnvironment.CurrentEditor).TextArea, obj.Message);
                    break;
            }
        }

        private MessageBoxButtons ShowInternal(string caption, string message, MessageBoxButtons buttons, MessageBoxSymbols symbol)
        {
            var result = messageBox.Show(message, caption, GetButtons(buttons), GetImage(symbol));
            // Maps the dialog result back to the button flags. None yields MessageBoxButtons.None,
            // and any result other than the five listed throws ArgumentOutOfRangeException.
            switch (result)
            {
                case MessageBoxResult.Cancel:
                    return MessageBoxButtons.Cancel;
                case MessageBoxResult.No:
                    return MessageBoxButtons.No;
                case MessageBoxResult.OK:
                    return MessageBoxButtons.Ok;
                case MessageBoxResult.Yes:
                    return MessageBoxButtons.Yes;
                case MessageBoxResult.None:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            return MessageBoxButtons.None;
        }
    }
}
