/*
 * Shows WPF controls as modal dialogs owned by either a WinForms window or a WPF window, and
 * converts between the message-box answers and the WPF MessageBox types. The owner decides whether
 * a dialog opens centred on the owner or on the screen. GetMessageBoxButtons and BuildAnswer work
 * as a pair: the offered answers choose the buttons, and the pressed button becomes an answer
 * again only if it was offered.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using BelneVel.BrisaLio.ProjectManager;
using BelneVel.Common.WorkVisual;

namespace BelneVel.BrisaLio
{
    public partial class BrisaLioComponent
    {
        private SaveDialog SaveDialog
        {
            get
            {
                // Created on first access and reused afterwards, so the default solution directory
                // is read only at that first access.
                return saveDialog ?? (saveDialog = new SaveDialog(ObjectStore.Configuration.DefaultSolutionDirectory));
            }
        }

        /// <summary>
        ///     Wraps a control that is no window in a window sized to its content.
        /// </summary>
        private static Window GetOrCreateWindow(System.Windows.Controls.Control controlToShow)
        {
            // A control that already is a Window is returned unchanged and keeps its own size and
            // resize mode.
            return controlToShow as Window ?? new Window
            {
                Content = controlToShow,
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize
            };
        }

        private static void SetOwner(Window window, System.Windows.Forms.IWin32Window owner)
        {
            if (owner != null)
            {
                // The WinForms owner is known only by its handle, so ownership goes through the
                // interop helper; with a null owner the window stays unowned.
                new WindowInteropHelper(window).Owner = owner.Handle;
            }
        }

        private void ShowDialogWithWorkVisualOwner(System.Windows.Controls.Control controlToShow, string title)
        {
            ShowDialogWithWinFormsOwner(MainWindow, controlToShow, title);
        }

        private static void ShowDialogWithWinFormsOwner(System.Windows.Forms.IWin32Window owner, System.Windows.Controls.Control controlToShow, string title)
        {
            Window window = GetOrCreateWindow(controlToShow);
            window.Title = title;
            SetOwner(window, owner);
            // Centring on the owner needs an owner, so without one the window is centred on the
            // screen.
            window.WindowStartupLocation = owner != null ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen;
            window.ShowInTaskbar = false;
            // Blocks until the window closes.
            window.ShowDialog();
        }

        private static void ShowDialogWithWpfOwner(Window owner, System.Windows.Controls.Control controlToShow, string title)
        {
            Window window = GetOrCreateWindow(controlToShow);
            window.Title = title;
            window.Owner = owner;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            window.ShowInTaskbar = false;
            window.ShowDialog();
        }

        /// <summary>
        ///     The buttons of a message box for the offered answers; other combinations throw.
        /// </summary>
        private static MessageBoxButton GetMessageBoxButtons(Answer[] answers)
        {
            // Null or empty answers fall back to a plain OK box. The order of answers does not
            // matter below, so Cancel, Ok gives OKCancel just as Ok, Cancel does. A duplicate such
            // as Ok, Ok matches no case and throws.
            if (answers == null || answers.Length == 0 || (answers.Length == 1 && answers[0] == Answer.Ok))
            {
                return MessageBoxButton.OK;
            }

            if (answers.Length == 2 && answers.Contains(Answer.Ok) && answers.Contains(Answer.Cancel))
            {
                return MessageBoxButton.OKCancel;
            }

            if (answers.Length == 2 && answers.Contains(Answer.Yes) && answers.Contains(Answer.No))
            {
                return MessageBoxButton.YesNo;
            }

            if (answers.Length == 3 && answers.Contains(Answer.Yes) && answers.Contains(Answer.No) && answers.Contains(Answer.Cancel))
            {
                return MessageBoxButton.YesNoCancel;
            }

            throw new InvalidOperationException();
        }

        /// <summary>
        /// Pictogram and critical variants share the icon of their family; any type not listed gets
        /// no icon.
        /// </summary>
        private static MessageBoxImage GetMessageBoxImage(MessageType type)
        {
            switch (type)
            {
                case MessageType.Question:
                    return MessageBoxImage.Question;
                case MessageType.Warning:
                case MessageType.PictogramWarning:
                case MessageType.PictogramCriticalWarning:
                    return MessageBoxImage.Warning;
                case MessageType.Error:
                case MessageType.PictogramError:
                case MessageType.PictogramCriticalError:
                    return MessageBoxImage.Error;
                case MessageType.Information:
                case MessageType.PictogramInformation:
                case MessageType.PictogramNote:
                    return MessageBoxImage.Information;
                default:
                    return MessageBoxImage.None;
            }
        }

        /// <summary>
        ///     The offered answer for the pressed button; None when the box was closed otherwise.
        /// </summary>
        private static Answer BuildAnswer(MessageBoxResult result, Answer[] answers)
        {
            Answer answer;
            switch (result)
            {
                case MessageBoxResult.OK:
                    answer = Answer.Ok;
                    break;
                case MessageBoxResult.Cancel:
                    answer = Answer.Cancel;
                    break;
                case MessageBoxResult.Yes:
                    answer = Answer.Yes;
                    break;
                case MessageBoxResult.No:
                    answer = Answer.No;
                    break;
                default:
                    answer = Answer.None;
                    break;
            }

            // A result outside the offered answers also gives None. For example, answers Yes and
            // No with a Cancel result give None, and a null answers array gives None for every
            // result, even though GetMessageBoxButtons shows an OK button for it.
            return answers != null && answers.Contains(answer) ? answer : Answer.None;
        }
    }
}
