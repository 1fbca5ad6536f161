/*
 * Presents a WPF window as the application's main window. It re-raises the window's Closed,
 * Closing and Loaded events as its own, runs a nested dispatcher loop until the window closes, and
 * makes itself the owner of dialogs. As an ISynchronizeInvoke it sends calls from other threads to
 * the window's dispatcher.
 */
namespace BelneVel.AFApplicationCore.MainWindows
{
    using System;
    using System.ComponentModel;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Interop;
    using System.Windows.Threading;
    using BelneVel.AFApplicationCore.Contracts;

    /// <summary>
    /// Main window of the application given by a WPF window. Calls from other threads are marshalled to the
    /// window's dispatcher.
    /// </summary>
    internal class WpfMainWindow : IApplicationMainWindow, ISynchronizeInvoke
    {
        private readonly Window window;

        public WpfMainWindow(Window window)
        {
            this.window = window ?? throw new ArgumentNullException(nameof(window));
            window.Closed += (s, e) => this.Closed?.Invoke(this, EventArgs.Empty);
            // The same CancelEventArgs is passed on, so a subscriber that sets Cancel stops the
            // window from closing.
            window.Closing += (s, e) => this.Closing?.Invoke(this, e);
            window.Loaded += (s, e) => this.Loaded?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler<EventArgs> Closed;

        public event EventHandler<CancelEventArgs> Closing;

        public event EventHandler<EventArgs> Loaded;

        /// <summary>
        /// This is IntPtr.Zero until the window's native handle exists, which happens when it is
        /// first shown.
        /// </summary>
        public IntPtr Handle => new WindowInteropHelper(this.window).Handle;

        public object Window => this.window;

        public bool InvokeRequired => !this.window.Dispatcher.CheckAccess();

        public void Configure(ApplicationConfiguration configuration)
        {
            // A hidden window is still shown by Run, but minimised and absent from the taskbar.
            if (configuration.HideMainWindow)
            {
                this.window.ShowInTaskbar = false;
                this.window.WindowState = WindowState.Minimized;
            }
        }

        public ISynchronizeInvoke GetSynchronizeInvoke()
        {
            return this;
        }

        /// <summary>
        /// Shows the window and runs the dispatcher until the window is closed. The WPF application stays alive
        /// (explicit shutdown), the application core shuts it down afterwards.
        /// </summary>
        public void Run()
        {
            var frame = new DispatcherFrame();
            // The handler is attached before Show, so a close at any point ends the frame.
            this.window.Closed += (s, e) => frame.Continue = false;
            this.window.Show();
            // Blocks the calling thread in a message loop until the window is closed. It must be
            // called on the window's dispatcher thread.
            Dispatcher.PushFrame(frame);
        }

        public bool? ShowDialog(Window dialog)
        {
            // WPF does not let a window own itself, so the owner is set only for other windows.
            if (!ReferenceEquals(dialog, this.window))
            {
                dialog.Owner = this.window;
            }

            return dialog.ShowDialog();
        }

        public IAsyncResult BeginInvoke(Delegate method, object[] args)
        {
            // The dispatcher operation's Task is a Task<object> holding DynamicInvoke's result,
            // which is what EndInvoke casts back to.
            return this.window.Dispatcher.InvokeAsync(() => method.DynamicInvoke(args)).Task;
        }

        public object EndInvoke(IAsyncResult result)
        {
            // Result blocks until the call finishes and wraps any exception in an
            // AggregateException.
            return ((Task<object>)result).Result;
        }

        public object Invoke(Delegate method, object[] args)
        {
            // Blocks until the delegate has run on the dispatcher thread.
            return this.window.Dispatcher.Invoke(method, args);
        }
    }
}
