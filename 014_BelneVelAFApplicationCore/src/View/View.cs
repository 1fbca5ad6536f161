using System;
using System.ComponentModel;
using System.Windows;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.CoreUtil.Windows;

namespace BelneVel.AFApplicationCore.View
{
    /// <summary>
    ///     Implements an view.
    /// </summary>
    /// <typeparam name="TWindow">The type of the window.</typeparam>
    /// <seealso cref="BelneVel.AFApplicationCore.Contracts.IView" />
    public class View<TWindow> : IView
        where TWindow : Window
    {
        /// <summary>
        ///     Provides the application.
        /// </summary>
        protected readonly ITheApplication TheApplication;
        
        /// <summary>
        ///     Provides access to ui dispatcher.
        /// </summary>
        protected readonly IUiDispatcher UiDispatcher;
        
        /// <summary>
        ///     The view window
        /// </summary>
        private readonly TWindow viewWindow;

        /// <summary>
        ///     Initializes a new instance of the <see cref="View{TWindow}" /> class.
        /// </summary>
        /// <param name="theApplication">The application.</param>
        /// <param name="uiDispatcher">The ui dispatcher.</param>
        /// <param name="view">The view window.</param>
        /// <param name="name">The name of the view.</param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="theApplication" /> - <br />
        ///     <paramref name="uiDispatcher" /> - <br />
        ///     <paramref name="view" /> - <br />
        ///     <paramref name="name" /> -
        /// </exception>
        public View([NotNull] ITheApplication theApplication, [NotNull] IUiDispatcher uiDispatcher, [NotNull] TWindow view, [NotNull] string name)
        {
            // All four arguments are required. The first null one throws before the later fields
            // are set.
            TheApplication = theApplication ?? throw new ArgumentNullException(nameof(theApplication));
            UiDispatcher = uiDispatcher ?? throw new ArgumentNullException(nameof(uiDispatcher));
            viewWindow = view ?? throw new ArgumentNullException(nameof(view));
            // The name is stored as given. It is not checked here for uniqueness or emptiness.
            Name = name ?? throw new ArgumentNullException(nameof(name));
        }

        /// <summary>
        ///     Occurs when the window becomes the active window.
        /// </summary>
        public event EventHandler Activated
        {
            // Event subscriptions go straight to the window without the dispatcher, unlike the
            // properties and methods below.
            add => viewWindow.Activated += value;
            remove => viewWindow.Activated -= value;
        }

        /// <summary>
        ///     Occurs when the window has closed.
        /// </summary>
        public event EventHandler Closed
        {
            add => viewWindow.Closed += value;
            remove => viewWindow.Closed -= value;
        }

        /// <summary>
        ///     Occurs when the window is about to close.
        /// </summary>
        public event CancelEventHandler Closing
        {
            add => viewWindow.Closing += value;
            remove => viewWindow.Closing -= value;
        }

        /// <summary>
        ///     Occurs when the window stops being the active window.
        /// </summary>
        public event EventHandler Deactivated
        {
            add => viewWindow.Deactivated += value;
            remove => viewWindow.Deactivated -= value;
        }

        
        /// <summary>
        ///     Occurs when the window is unloaded.
        /// </summary>
        public event RoutedEventHandler Unloaded
        {
            add => viewWindow.Unloaded += value;
            remove => viewWindow.Unloaded -= value;
        }

        /// <summary>
        ///     Occurs when the value of the <see cref="P:System.Windows.Window.WindowState" /> property changes.
        /// </summary>
        public event EventHandler StateChanged
        {
            add => viewWindow.StateChanged += value;
            remove => viewWindow.StateChanged -= value;
        }

        /// <summary>
        ///     Occurs when the window is loaded.
        /// </summary>
        public event RoutedEventHandler Loaded
        {
            add => viewWindow.Loaded += value;
            remove => viewWindow.Loaded -= value;
        }

        /// <summary>
        ///     Gets the name of the <see cref="IView" />.
        /// </summary>
        /// <value>
        ///     The name.
        /// </value>
        /// <remarks>
        ///     The name does not need to be the class type name but it should be unique on an single instance of this
        ///     application.
        /// </remarks>
        public string Name { get; }

        /// <summary>
        ///     Gets or sets the title of the window.
        /// </summary>
        /// <value>
        ///     The title.
        /// </value>
        public string Title
        {
            // WPF window properties may only be used on the thread that owns the window, so every
            // read and write goes through the dispatcher helpers.
            get => ExecuteOperation(() => viewWindow.Title);
            set => ExecuteOperation(() => viewWindow.Title = value);
        }

        /// <summary>
        ///     Gets or sets the visibility of the <see cref="IView" />.
        /// </summary>
        /// <value>
        ///     The visibility.
        /// </value>
        public Visibility Visibility
        {
            get => ExecuteOperation(() => viewWindow.Visibility);
            set => ExecuteOperation(() => viewWindow.Visibility = value);
        }

        /// <summary>
        ///     Gets or sets the data context.
        /// </summary>
        /// <value>
        ///     The data context.
        /// </value>
        public object DataContext
        {
            get => ExecuteOperation(() => viewWindow.DataContext);
            set => ExecuteOperation(() => viewWindow.DataContext = value);
        }

        /// <summary>
        ///     Closes the window.
        /// </summary>
        public void Close()
        {
            // Close raises Closing, whose handlers can cancel it, and then Closed, for any
            // handlers added through the events above.
            ExecuteOperation(() => viewWindow.Close());
        }

        /// <summary>
        ///     Hides the window.
        /// </summary>
        public void Hide()
        {
            ExecuteOperation(() => viewWindow.Hide());
        }

        /// <summary>
        ///     Opens the window and returns without waiting for the newly opened window to close.
        /// </summary>
        public void Show()
        {
            // Returns once the window is shown, without waiting for it to close.
            ExecuteOperation(() => viewWindow.Show());
        }

        /// <summary>
        ///     Shows the window as a dialog.
        /// </summary>
        public bool? ShowDialog()
        {
            // The dialog is shown by TheApplication rather than the window itself. Its nullable
            // result is returned as is, and the caller waits for it.
            return ExecuteOperation(() => TheApplication.ShowDialog(viewWindow));
        }

        /// <summary>
        ///     Helper method for executing code within the context of UI Dispatcher.
        /// </summary>
        /// <typeparam name="T">The type of the return value</typeparam>
        /// <param name="operation">The operation.</param>
        private T ExecuteOperation<T>(Func<T> operation)
        {
            // A caller already on the UI thread runs the operation inline, with no dispatcher
            // round trip.
            if (UiDispatcher.CheckAccess())
            {
                return operation();
            }

            // Returning the value means waiting until the operation has run on the UI thread.
            return UiDispatcher.Invoke(operation);
        }

        /// <summary>
        ///     Helper method for executing code within the context of UI Dispatcher.
        /// </summary>
        /// <param name="operation">The operation.</param>
        private void ExecuteOperation(Action operation)
        {
            // Same thread check as the generic overload, for operations that return nothing.
            if (UiDispatcher.CheckAccess())
            {
                operation();
            }
            else
            {
                UiDispatcher.Invoke(operation);
            }
        }
    }
}
