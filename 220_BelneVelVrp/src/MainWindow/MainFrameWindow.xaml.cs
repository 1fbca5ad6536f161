/*
 * Hosts the application's main window and acts as the registry of logical displays. The three
 * panels from the XAML and a modal dialog display are stored by string id, and callers get them
 * through the ILogicalDisplayProvider members. The window draws its own caption: dragging the
 * caption moves the window, and a double-click or the maximize button switches between maximized
 * and normal. It tracks whether it is active in ShowWindowActive, which raises change
 * notification. The resource accessor is created before InitializeComponent and is disposed when
 * the window closes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BelneVel.Common.Controls;
using BelneVel.Common.ResourceAccess;
using BelneVel.Common.LogicalDisplays;
using BelneVel.Vrp.MainWindow;

namespace BelneVel.Vrp.MainWindow
{
    /// <summary>
    /// Class of main frame window.
    /// </summary>
    public partial class MainFrameWindow : WindowsMessageMonitoringWindow, ILogicalDisplayProvider
    {       
        /// <summary>
        /// Holds displays keyed by id string; entries are stored with indexer assignment, so
        /// registering the same key again replaces the earlier display.
        /// </summary>
        private readonly Dictionary<string, LogicalDisplay> displaysById = new Dictionary<string, LogicalDisplay>();
        private const int captionHeight = 20;
        private FrameworkResourceAccessor resources;
        private bool showWindowActive;

        /// <summary>
        /// Initializes a new instance of the <see cref="MainFrameWindow"/> class.
        /// </summary>
        public MainFrameWindow()
        {
            this.resources = new FrameworkResourceAccessor("VrpApplication");

            this.InitializeComponent();

            this.AddPermanentDisplay(DisplayId.Main, this.panelMainDisplay);
            this.AddPermanentDisplay(DisplayId.Left, this.panelLeftDisplay);
            this.AddPermanentDisplay(DisplayId.Menu, this.panelMenuDisplay);

            // Registered under its own ID property rather than a DisplayId name.
            var modalDialogDisplay = new ModalDialogDisplay(this);
            this.displaysById[modalDialogDisplay.ID] = modalDialogDisplay;
        }

        /// <inheritdoc/>
        public int CaptionHeight
        {
            get
            {
                return captionHeight;
            }
        }

        /// <summary>
        /// Gets the framework resource accessor of this instance.
        /// </summary>
        public FrameworkResourceAccessor Resources
        {
            get
            {
                return this.resources;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the window is active.
        /// </summary>
        public bool ShowWindowActive
        {
            get
            {
                return this.showWindowActive;
            }

            private set
            {
                // Returns early when the value is unchanged, so OnPropertyChanged only fires on a
                // real change between active and inactive.
                if (this.showWindowActive == value)
                {
                    return;
                }

                this.showWindowActive = value;
                this.OnPropertyChanged("ShowWindowActive");
            }
        }

        /// <inheritdoc/>
        public IEnumerable<LogicalDisplay> AvailableDisplays
        {
          get
          {
            // The iterator reads the dictionary when it is enumerated, not when the property is
            // read.
            foreach (LogicalDisplay display in this.displaysById.Values)
            {
              yield return display;
            }
          }
        }

        /// <inheritdoc/>
        public LogicalDisplay GetDisplay(string id)
        {
            // An unknown id throws KeyNotFoundException instead of returning null; valid ids are
            // the DisplayId names, such as "Main", plus the modal display's ID.
            return this.displaysById[id];
        }

        /// <inheritdoc/>
        public event EventHandler<DisplayClosedItselfEventArgs> DisplayClosedItself;

        /// <inheritdoc/>
        protected override void OnClosed(EventArgs e)
        {
            // The field is set to null after disposal, so the accessor is disposed at most once.
            if (this.resources != null)
            {
                this.resources.Dispose();
                this.resources = null;
            }
        
            base.OnClosed(e);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Sets the initial value once the window is loaded; OnActivated and OnDeactivated keep
            // it current after that.
            this.UpdateShowWindowActive();
        }

        private void mainPanel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void MinimizeButton_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        private void MaximizeButton_Click(object sender, RoutedEventArgs e)
        {
            this.ToggleWindowState();
        }

        private void CaptionMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A single click starts a drag move and a double click toggles the window state. Other
            // click counts are ignored. The first click of a double click has already run
            // DragMove.
            switch (e.ClickCount)
            {
                case 1:
                    this.DragMove();
                    break;

                case 2:
                    this.ToggleWindowState();
                    break;
            }
        }

        /// <inheritdoc />
        protected override void OnActivated(EventArgs e)
        {
          base.OnActivated(e);
          this.UpdateShowWindowActive();
        }

        /// <inheritdoc />
        protected override void OnDeactivated(EventArgs e)
        {
          base.OnDeactivated(e);
          this.UpdateShowWindowActive();
        }

        /// <summary>
        /// Raises DisplayClosedItself for the given display; when nothing is subscribed, nothing
        /// happens.
        /// </summary>
        internal void OnDisplayClosed(LogicalDisplay display)
        {
            this.DisplayClosedItself?.Invoke(this, new DisplayClosedItselfEventArgs(display));
        }

        private void AddPermanentDisplay(DisplayId id, ContentControl panel)
        {
            // The enum name becomes the key, for example DisplayId.Left becomes "Left", which is
            // the form GetDisplay expects.
            string stringId = id.ToString();

            this.displaysById[stringId] = new ContentControlLogicalDisplay(stringId, panel);
        }

        private void ToggleWindowState()
        {
            // Any state other than Maximized, including Minimized, goes to Maximized; Maximized
            // goes back to Normal.
            this.WindowState = (this.WindowState == WindowState.Maximized) ? WindowState.Normal : WindowState.Maximized;
        }

        private void UpdateShowWindowActive()
        {
          this.ShowWindowActive = this.IsActive;
        }
    }
}
