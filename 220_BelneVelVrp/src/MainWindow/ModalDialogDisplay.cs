/*
 * Shows caller-set Content and Caption in a modal DialogWindow owned by the main frame window, as
 * a non-permanent logical display. Open creates the window and defers ShowDialog to application
 * idle. Close tears the window down, whether called directly or after the user closes it, then
 * clears content and caption and notifies the owner.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using BelneVel.Common.LogicalDisplays;


namespace BelneVel.Vrp.MainWindow
{
    public class ModalDialogDisplay : LogicalDisplay
    {
        #region Private members

        private readonly MainFrameWindow owner;

        private DialogWindow dialogWindow;
        
        private UIElement content;
        
        private string caption;

        private bool windowClosed;

        #endregion

        #region Constructor

        internal ModalDialogDisplay(MainFrameWindow owner)
        {
            this.owner = owner;
        }   // ctor

        #endregion
        #region LogicalDisplay overrides

        public override string ID => DisplayId.ModalDialog.ToString();

        public override bool IsPermanent => false;

        public override void Open(object displayParameters)
        {
            // A repeated Open while a dialog exists is ignored.
            if (dialogWindow != null)
                return;

            dialogWindow = new DialogWindow(owner, content, caption);
            dialogWindow.Closed += OnDialogWindowClosed;

            // ShowDialog blocks until the window closes, so it is queued rather than run inside
            // Open.
            owner.Dispatcher?.BeginInvoke((Action)DoModalDialog,
                DispatcherPriority.ApplicationIdle);
        }   // Open

        public override void Close()
        {
            if (dialogWindow == null)
                return;

            var window = dialogWindow;
            // Detaching the handler first keeps window.Close() below from re-entering through
            // OnDialogWindowClosed.
            dialogWindow.Closed -= OnDialogWindowClosed;
            dialogWindow = null;

            content = null;
            caption = null;

            // When reached from OnDialogWindowClosed the window is already closed, so it is not
            // closed twice; the flag is then reset for the next Open.
            if (!windowClosed)
                window.Close();
            windowClosed = false;
            
            owner.OnDisplayClosed(this);
        }   // Close

        public override bool IsOpen => dialogWindow != null;

        public override bool IsVisibleWhenOpen => true;

        public override UIElement Content
        {
            get { return content; }
            set { content = value; }
        }

        public override bool HasCaption => true;

        public override string Caption
        {
            get { return caption; }
            set { caption = value; }
        }

        #endregion
        #region Private methods

        private void OnDialogWindowClosed(object sender, EventArgs e)
        {
            windowClosed = true;
            Close();
        }   // OnDialogWindowClosed

        private void DoModalDialog()
        {
            dialogWindow?.ShowDialog();
        }   // DoModalDialog

        #endregion
    }
}
