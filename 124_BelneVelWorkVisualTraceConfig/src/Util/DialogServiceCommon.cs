/*
 * Shows message boxes for the trace configuration and drives the program's wait cursor. Both
 * ModalMessageBox overloads map the caller's button choice to a WPF MessageBoxButton, call Show,
 * and map the WPF result back. Show resolves caption and message through Lookup, formats the
 * message only when parameters are given, and owns the box to the UI framework's window when there
 * is one. BeginBusy and EndBusy share the waitCursor field. Repeated BeginBusy calls therefore
 * keep a single cursor, and one EndBusy removes it.
 */
using System;
using System.Linq;
using System.Windows;
using BelneVel.Common.ApplicationServices.Dialogs;
using BelneVel.Common.ApplicationServices.Interfaces.Dialogs;
using BelneVel.Common.ResourceAccess;
using Syritia.UIFramework;

namespace BelneVel.WorkVisual.Trace.Config.Util
{
    /// <summary>
    /// The dialog service of the trace configuration inside the program: message boxes with
    /// texts looked up by resource key, and the wait cursor of the program's UI while busy.
    /// </summary>
    public class DialogServiceCommon : IDialogService
    {
        /// <summary>
        /// May be null; Lookup then shows every key as given.
        /// </summary>
        private readonly IndexedAccess<string> strings;
        private readonly IUIFramework2 uiFramework;
        /// <summary>
        /// The handle from DisplayWaitCursor; it is non-null only between BeginBusy and EndBusy.
        /// </summary>
        private IDisposable waitCursor;

        /// <summary>Initializes a new instance of the <see cref="DialogServiceCommon" /> class.</summary>
        /// <param name="strings">The texts of the trace configuration, by resource key.</param>
        /// <param name="uiFramework">The program's UI.</param>
        public DialogServiceCommon(IndexedAccess<string> strings, IUIFramework2 uiFramework)
        {
            this.strings = strings;
            this.uiFramework = uiFramework;
        }

        /// <inheritdoc />
        public MessageBoxButtons ModalMessageBox(IResourceAccessor resourceAccessor, string shortCaptionKey, MessageBoxSymbol messageSymbol, MessageBoxButtons messageButtons, string shortMessageKey, params object[] messageKeyParameters)
        {
            // Any value other than YesNo, YesNoCancel and OKCancel, including Ok, gets a plain OK
            // button.
            MessageBoxButton button = messageButtons == MessageBoxButtons.YesNo ? MessageBoxButton.YesNo
                : messageButtons == MessageBoxButtons.YesNoCancel ? MessageBoxButton.YesNoCancel
                : messageButtons == MessageBoxButtons.OKCancel ? MessageBoxButton.OKCancel
                : MessageBoxButton.OK;
            MessageBoxResult result = this.Show(shortCaptionKey, shortMessageKey, messageKeyParameters, button, ToImage(messageSymbol));
            // Cancel and None (box closed without a button) both come back as Cancel.
            switch (result)
            {
                case MessageBoxResult.Yes:
                    return MessageBoxButtons.Yes;
                case MessageBoxResult.No:
                    return MessageBoxButtons.No;
                case MessageBoxResult.OK:
                    return MessageBoxButtons.Ok;
                default:
                    return MessageBoxButtons.Cancel;
            }
        }

        /// <inheritdoc />
        public DialogAnswer ModalMessageBox(IResourceAccessor resourceAccessor, string shortCaptionKey, MessageBoxSymbol messageSymbol, DialogAnswer[] dialogAnswers, string shortMessageKey, params object[] messageKeyParameters)
        {
            // The answers are offered as OK (the first) and Cancel (the last).
            MessageBoxButton button = dialogAnswers != null && dialogAnswers.Length > 1 ? MessageBoxButton.OKCancel : MessageBoxButton.OK;
            // The box is shown even when no answers are given; the null return only follows
            // afterwards.
            MessageBoxResult result = this.Show(shortCaptionKey, shortMessageKey, messageKeyParameters, button, ToImage(messageSymbol));
            if (dialogAnswers == null || dialogAnswers.Length == 0)
            {
                return null;
            }

            // Example: with answers {Save, Discard, Abort}, OK returns Save and Cancel returns
            // Abort, so a middle answer cannot be returned. With a single answer, only OK is shown
            // and that answer is returned.
            return result == MessageBoxResult.OK ? dialogAnswers.First() : dialogAnswers.Last();
        }

        /// <inheritdoc />
        public void BeginBusy(bool showBoxImmediately)
        {
            // Ignores the call if a cursor is already shown or there is no UI framework.
            if (this.waitCursor == null && this.uiFramework != null)
            {
                this.waitCursor = this.uiFramework.DisplayWaitCursor();
            }
        }

        /// <inheritdoc />
        public void EndBusy()
        {
            // Does nothing if no cursor is shown. Clearing the field lets the next BeginBusy show
            // a new one.
            this.waitCursor?.Dispose();
            this.waitCursor = null;
        }

        private MessageBoxResult Show(string captionKey, string messageKey, object[] parameters, MessageBoxButton button, MessageBoxImage image)
        {
            string caption = this.Lookup(captionKey);
            string message = this.Lookup(messageKey);
            // Without parameters the text is not formatted, so braces in it are shown as they are.
            // With parameters, a text with malformed placeholders makes string.Format throw
            // FormatException.
            if (parameters != null && parameters.Length > 0)
            {
                message = string.Format(message, parameters);
            }

            // The framework's UIParent is used as owner only when it is a WPF Window; otherwise
            // the box is shown without an owner.
            return this.uiFramework?.UIParent is Window owner
                ? MessageBox.Show(owner, message, caption, button, image)
                : MessageBox.Show(message, caption, button, image);
        }

        private string Lookup(string key)
        {
            // A text that is no resource key (e.g. a message already read from the resources) is shown as it is.
            string text = key == null || this.strings == null ? null : this.strings[key];
            // Example: if the lookup for "Msg_Saved" yields "Saved.", that text is shown. If it
            // yields null or empty, the key itself is shown. A null key gives an empty string.
            return string.IsNullOrEmpty(text) ? key ?? string.Empty : text;
        }

        private static MessageBoxImage ToImage(MessageBoxSymbol symbol)
        {
            // Any symbol other than these four gets no icon.
            switch (symbol)
            {
                case MessageBoxSymbol.Error:
                    return MessageBoxImage.Error;
                case MessageBoxSymbol.Warning:
                    return MessageBoxImage.Warning;
                case MessageBoxSymbol.Question:
                    return MessageBoxImage.Question;
                case MessageBoxSymbol.Information:
                    return MessageBoxImage.Information;
                default:
                    return MessageBoxImage.None;
            }
        }
    }
}
