/*
 * Shows a crash report window that binds to itself and holds the message text plus the exception's
 * type and stack trace. On load it removes the system menu from the title bar. OnClosing cancels
 * every close that did not come through CancelCommand or CloseCommand. Each command sets
 * forceClose before it ends the dialog, then reports its choice through DialogResult and
 * WantsClose. The Restart and OpenErrorReportDir flags start as true and can be changed through
 * their setters. The cancel path is disabled whenever the dialog was created for a terminating
 * application.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using MessageBox = System.Windows.MessageBox;

namespace BelneVel.AFApplicationCore.Dialogs
{
    /// <summary>
    /// Interaction logic for ExceptionDialog.xaml
    /// </summary>
    public partial class ExceptionDialog : Window
    {
        /// <summary>
        /// Window style index and system-menu style bit passed to GetWindowLong/SetWindowLong in
        /// OnLoaded.
        /// </summary>
        private const int GwlStyle = -16;
        private const int WsSysmenu = 0x80000;

        private readonly bool willTerminate;
        private DelegateCommand cancelCommand;
        private ICommand closeCommand;
        private bool forceClose;
        /// <summary>
        /// Starts as true, so it still reads true if neither command ran.
        /// </summary>
        bool? wantsClose = true;

        public ExceptionDialog(bool willTerminate, string message, Exception exception)
        {
            this.willTerminate = willTerminate;

            InitializeComponent();
            Message = CreateMessage(message, exception);
            Restart = true;
            OpenErrorReportDir = true;
            // None of these properties raise change notifications. They must therefore be set
            // before DataContext is assigned, or the bindings would miss them.
            CancelVisibility = ComputeVisibility(willTerminate);

            DataContext = this;

            Loaded += OnLoaded;
            Closing += OnClosing;
        }

        [DllImport("user32.dll", EntryPoint = "GetWindowLong", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr handle, int index);

        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        private static extern int SetWindowLong(IntPtr handle, int index, int newLong);

        public ICommand CancelCommand
        {
            // Created lazily once. CanCancel disables it while willTerminate is true.
            get { return cancelCommand ?? (cancelCommand = new DelegateCommand(o => CancelExcecute(), o => CanCancel())); }
        }
        public Visibility CancelVisibility { get; set; }
        public ICommand CloseCommand
        {
            // No predicate is given, so closing is always enabled.
            get { return closeCommand ?? (closeCommand = new DelegateCommand(o => CloseExcecute())); }
        }
        public string DialogHeader
        {
            get { return String.Format(Properties.Resources.TheApplicationCrashedHeader, "WorkVisual"); }
        }
        public string DialogTitle
        {
            get
            {
                return "WorkVisual";
            }
        }
        public string Message { get; private set; }
        public bool OpenErrorReportDir { get; set; }
        public string OpenErrorReportDirQuestion
        {
            get
            {
                return Properties.Resources.OpenErrorReportDirQuestion;
            }
        }
        public bool Restart { get; set; }
        public string RestartQuestion
        {
            get
            {
                return Properties.Resources.RestartQuestion;
            }
        }
        public bool? WantsClose
        {
            get
            {
                return wantsClose;
            }
            set
            {
                wantsClose = value;
            }
        }

        /// <summary>
        /// With a null exception, the message is returned unchanged. Otherwise the result is the
        /// message, a newline, a separator, the exception type's full name, another separator, and
        /// the stack trace. The exception's own Message and any inner exceptions are not included.
        /// </summary>
        private static string CreateMessage(string message, Exception exception)
        {
            if (exception == null)
            {
                return message;
            }
            var stringBuilder = new StringBuilder(message);
            stringBuilder.AppendLine();
            stringBuilder.AppendLine("----------------------------------------------------------------------------------------------------------------------");
            stringBuilder.AppendLine(exception.GetType().FullName);
            stringBuilder.AppendLine("----------------------------------------------------------------------------------------------------------------------");
            stringBuilder.AppendLine(exception.StackTrace);
            return stringBuilder.ToString();
        }
        private bool CanCancel()
        {
            return !willTerminate;
        }
        private void CancelExcecute()
        {
            WantsClose = false;
            // forceClose must be true before DialogResult is set, which closes the dialog;
            // otherwise OnClosing cancels the close and the result is dropped.
            forceClose = true;
            DialogResult = false;
            Close();
        }
        private void CloseExcecute()
        {
            forceClose = true;
            // Holding both left Ctrl and left Shift turns Close into a cancel that reports false,
            // even when the cancel button is hidden.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) && Keyboard.IsKeyDown(Key.LeftShift))
            {
                WantsClose = false;
                DialogResult = false;
            }
            else
            {
                WantsClose = true;
                DialogResult = true;
            }
            Close();
        }
        /// <summary>
        /// Terminating always shows the button, although CanCancel then disables it. Otherwise the
        /// button is shown only for a debug build or when left Ctrl is held while the dialog is
        /// constructed.
        /// </summary>
        private Visibility ComputeVisibility(bool terminate)
        {
            if (terminate)
            {
                return Visibility.Visible;
            }
            if (IsDebug() || Keyboard.IsKeyDown(Key.LeftCtrl))
            {
                return System.Windows.Visibility.Visible;
            }
            return Visibility.Collapsed;
        }
        private bool IsDebug()
        {
            // An assembly with no DebuggableAttribute counts as not debug.
            DebuggableAttribute debuggableAttribute = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(DebuggableAttribute), true).OfType<DebuggableAttribute>().FirstOrDefault();
            if (debuggableAttribute != null)
            {
                return debuggableAttribute.IsJITTrackingEnabled;
            }
            return false;
        }
        private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Blocks Alt+F4 and any other close that did not go through the commands.
            if (!forceClose)
            {
                e.Cancel = true;
            }
        }
        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            IntPtr hwnd = new System.Windows.Interop.WindowInteropHelper(this).Handle;
            // Clearing the system-menu bit also removes the title-bar close button. The window
            // handle exists only once the window is created, which is why this runs on Loaded
            // rather than in the constructor.
            SetWindowLong(hwnd, GwlStyle, GetWindowLong(hwnd, GwlStyle) & ~WsSysmenu);
        }


        /// <summary>
        /// A simple implementation of ICommand.
        /// </summary>
        public class DelegateCommand : ICommand
        {
            private readonly Predicate<object> canExecute;
            private readonly Action<object> execute;

            /// <summary>
            /// Chains to the main constructor with a null predicate, so CanExecute is always true.
            /// </summary>
            public DelegateCommand(Action<object> execute)
                : this(execute, null)
            {
            }

            public DelegateCommand(Action<object> execute, Predicate<object> canExecute)
            {
                if (execute == null)
                {
                    throw new ArgumentNullException("execute");
                }

                this.execute = execute;
                this.canExecute = canExecute;
            }

            public event EventHandler CanExecuteChanged
            {
                // Hooking CommandManager.RequerySuggested makes WPF re-query CanExecute on input
                // and focus changes.
                add { CommandManager.RequerySuggested += value; }
                remove { CommandManager.RequerySuggested -= value; }
            }

            [System.Diagnostics.DebuggerStepThrough]
            public bool CanExecute(object parameter)
            {
                return canExecute == null || canExecute(parameter);
            }

            public void Execute(object parameter)
            {
                execute(parameter);
            }

            public void RaiseCanExecuteChanged()
            {
                // Forces that re-query for every command at once, not just this one.
                CommandManager.InvalidateRequerySuggested();
            }
        }
    }
}
