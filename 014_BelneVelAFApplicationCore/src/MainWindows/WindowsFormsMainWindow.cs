namespace BelneVel.AFApplicationCore.MainWindows
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Windows.Interop;
    using BelneVel.AFApplicationCore.Contracts;

    /// <summary>
    /// Main window of the application given by a Windows Forms form (e.g. the form of the standard or console UI).
    /// </summary>
    internal class WindowsFormsMainWindow : IApplicationMainWindow
    {
        private readonly Form form;

        public WindowsFormsMainWindow(Form form)
        {
            this.form = form ?? throw new ArgumentNullException(nameof(form));
            form.FormClosed += (s, e) => this.Closed?.Invoke(this, EventArgs.Empty);
            // The form's own arguments are passed on, so a handler that cancels keeps the form open.
            form.FormClosing += (s, e) => this.Closing?.Invoke(this, e);
            form.Load += (s, e) => this.Loaded?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler<EventArgs> Closed;

        public event EventHandler<CancelEventArgs> Closing;

        public event EventHandler<EventArgs> Loaded;

        public IntPtr Handle => this.form.Handle;

        public object Window => this.form;

        public void Configure(ApplicationConfiguration configuration)
        {
            if (configuration.HideMainWindow)
            {
                this.form.ShowInTaskbar = false;
                this.form.WindowState = FormWindowState.Minimized;
            }
        }

        public ISynchronizeInvoke GetSynchronizeInvoke()
        {
            return this.form;
        }

        /// <summary>
        /// Runs the message loop until the form is closed.
        /// </summary>
        public void Run()
        {
            Application.Run(this.form);
        }

        public bool? ShowDialog(System.Windows.Window window)
        {
            new WindowInteropHelper(window).Owner = this.form.Handle;
            return window.ShowDialog();
        }
    }
}
