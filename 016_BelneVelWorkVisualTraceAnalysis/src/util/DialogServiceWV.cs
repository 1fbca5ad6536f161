using System;
using System.Windows;
using Microsoft.Win32;

using BelneVel.Common.ApplicationServices.Dialogs;
using BelneVel.Common.ResourceAccess;

using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxImage = System.Windows.MessageBoxImage;
using BelneVel.Common.ApplicationServices.Interfaces.Dialogs;

namespace BelneVel.WorkVisual.Trace.Analysis.util
{
    /// <summary>
    ///     The WorkVisual implementation of the dialog service to provide dialogs inside
    ///     WorkVisual. Should in principle only be used internally as a small bridge to the
    ///     WorkVisual dialog service.
    /// </summary>
    public class DialogServiceWV : IDialogService
    {
        #region fields
        /// <summary>
        /// Source of caption and message texts; both are looked up by resource key through its
        /// indexer.
        /// </summary>
        private IndexedAccess<string> stringDictionary;
        /// <summary>
        /// Static, so the count is shared by every instance and IsAnyDialogActive reports boxes
        /// opened through any of them.
        /// </summary>
        private static int dialogCount;
        #endregion //fields

        #region Constructors
        public DialogServiceWV(IndexedAccess<string> stringDictionary)
        {
            this.stringDictionary = stringDictionary;
        }

        #endregion //Constructors

        /// <summary>
        ///     Gets if any dialog is currently open.
        /// </summary>
        public bool IsAnyDialogActive
        {
            get
            {
                return dialogCount > 0;
            }
        }

        /// <summary>
        /// Of the dialog members only the ModalMessageBox overload returning MessageBoxButtons is
        /// implemented. The other dialog overloads always throw NotSupportedException, and the busy
        /// and abort members do nothing.
        /// </summary>
        public IDialogHandler OpenDialog(DialogBase dialog, IResourceAccessor resolver, string captionResourceKey, DialogClosed closedCallback)
        {
            throw new NotSupportedException();
        }

        public object ModalDialog(DialogBase dialog, IResourceAccessor resolver, string captionResourceKey)
        {
            throw new NotSupportedException();
        }

        public DialogAnswer ModalDialog(FileDialog dialog, IResourceAccessor resourceAccessor, string captionResourceKey)
        {
            throw new NotSupportedException();
        }

        public IDialogHandler OpenMessageBox(IResourceAccessor resolver, string captionResourceKey, MessageBoxSymbol symbol, MessageBoxButtons buttons, DialogClosed closedCallback, string messageResourceKey, params object[] messageParams)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        ///     Opens a modal message box.
        /// </summary>
        /// <param name="resolver"> The resource resolver object. </param>
        /// <param name="captionResourceKey"> The caption resource key. </param>
        /// <param name="symbol"> The message symbol. </param>
        /// <param name="buttons"> The possible buttons. </param>
        /// <param name="messageResourceKey"> The message key. </param>
        /// <param name="messageParams"> The message parameters. </param>
        /// <returns> The button which the user clicked. </returns>
        public MessageBoxButtons ModalMessageBox(IResourceAccessor resolver, string captionResourceKey, MessageBoxSymbol symbol, MessageBoxButtons buttons, string messageResourceKey, params object[] messageParams)
        {
            // Raised before the box is shown and lowered after MessageBox.Show returns. Show
            // blocks until the user closes the box, so the count stays above zero for the whole
            // time it is open.
            dialogCount++;

            // get message resources
            string caption = this.stringDictionary[captionResourceKey];
            string message = this.stringDictionary[messageResourceKey];

            // Formatting runs only when parameters are given, so a message without parameters may
            // contain literal braces. With parameters, the looked-up text must be a valid
            // composite format string such as "File {0} not found", or string.Format throws
            // FormatException.
            if ((messageParams != null) && (messageParams.Length > 0))
            {
                message = string.Format(message, messageParams);
            }

            // The service enums are translated to the WPF button and image types before the call,
            // and the WPF result is translated back.
            MessageBoxResult result = MessageBox.Show(message, caption, MBButtonsToMBButton(buttons), MBSymbolToMBImage(symbol));

            dialogCount--;

            return MBResultToMBButtons(result);
        }

        public DialogAnswer ModalMessageBox(IResourceAccessor resourceAccessor, string captionResourceKey, MessageBoxSymbol symbol, DialogAnswer[] dialogAnswers, string messageResourceKey, params object[] messageParams)
        {
            throw new NotSupportedException();
        }

        public IDialogHandler OpenDialog(DialogBase dialog, IResourceAccessor resourceAccessor, string captionResourceKey, Action<DialogBase, object> closedCallback)
        {
            throw new NotSupportedException();
        }

        public IDialogHandler OpenMessageBox(IResourceAccessor resourceAccessor, string captionResourceKey, MessageBoxSymbol symbol, MessageBoxButtons buttons, Action<DialogBase, object> closedCallback, string messageResourceKey, params object[] messageParams)
        {
            throw new NotSupportedException();
        }

        public IDialogHandler OpenMessageBox(IResourceAccessor resourceAccessor, string captionResourceKey, MessageBoxSymbol symbol, DialogAnswer[] dialogAnswers, Action<DialogAnswer> closedCallback, string messageResourceKey, params object[] messageParams)
        {
            throw new NotSupportedException();
        }

        public void BeginBusy(bool showBoxImmediately)
        {
            return;
        }

        public void EndBusy()
        {
            return;
        }

        public void AbortAll()
        {
            return;
        }


        #region Localization helpers

        /// <summary>
        ///     Converts a <see cref="System.Windows.MessageBoxResult" /> to a <see
        ///     cref="MessageBoxButtons" />.
        /// </summary>
        /// <param name="button"> The <see cref="System.Windows.MessageBoxResult" /> to convert. </param>
        /// <returns> The converted <see cref="MessageBoxButtons" />. </returns>
        protected static MessageBoxButtons MBResultToMBButtons(MessageBoxResult button)
        {
            // Any result without its own case is reported as Cancel.
            switch (button)
            {
                case MessageBoxResult.Cancel:
                    return MessageBoxButtons.Cancel;
                case MessageBoxResult.No:
                    return MessageBoxButtons.No;
                case MessageBoxResult.None:
                    return MessageBoxButtons.None;
                case MessageBoxResult.OK:
                    return MessageBoxButtons.OK;
                case MessageBoxResult.Yes:
                    return MessageBoxButtons.Yes;
                default:
                    return MessageBoxButtons.Cancel;
            }
        }

        /// <summary>
        ///     Converts a <see cref="MessageBoxButtons" /> to a <see
        ///     cref="System.Windows.MessageBoxButton" />.
        /// </summary>
        /// <param name="button"> The <see cref="MessageBoxButtons" /> to convert. </param>
        /// <returns> The converted <see cref="System.Windows.MessageBoxButton" />. </returns>
        protected static MessageBoxButton MBButtonsToMBButton(MessageBoxButtons button)
        {
            // None and every other value without a case fall through to a plain OK box.
            switch (button)
            {
                case MessageBoxButtons.YesNo:
                    return MessageBoxButton.YesNo;
                case MessageBoxButtons.YesNoCancel:
                    return MessageBoxButton.YesNoCancel;
                case MessageBoxButtons.OK:
                    return MessageBoxButton.OK;
                case MessageBoxButtons.OKCancel:
                    return MessageBoxButton.OKCancel;
            }

            return MessageBoxButton.OK;
        }

        /// <summary>
        ///     Converts a <see cref="MessageBoxSymbol" /> to a <see
        ///     cref="System.Windows.MessageBoxImage" />.
        /// </summary>
        /// <param name="symbol"> The <see cref="MessageBoxSymbol" /> to convert. </param>
        /// <returns> The converted <see cref="System.Windows.MessageBoxImage" />. </returns>
        protected static MessageBoxImage MBSymbolToMBImage(MessageBoxSymbol symbol)
        {
            // In WPF, Hand shares its value with Error and Stop, and Exclamation with Warning. So
            // Stop and Warning show the same icon, as do Error and Critical.
            switch (symbol)
            {
                case MessageBoxSymbol.Stop:
                    return MessageBoxImage.Exclamation;
                case MessageBoxSymbol.Error:
                    return MessageBoxImage.Hand;
                case MessageBoxSymbol.Critical:
                    return MessageBoxImage.Hand;
                case MessageBoxSymbol.Info:
                    return MessageBoxImage.Asterisk;
                case MessageBoxSymbol.None:
                    return MessageBoxImage.None;
                case MessageBoxSymbol.Question:
                    return MessageBoxImage.Question;
                case MessageBoxSymbol.Warning:
                    return MessageBoxImage.Exclamation;
                default:
                    return MessageBoxImage.None;
            }
        }

        #endregion
    }
}
