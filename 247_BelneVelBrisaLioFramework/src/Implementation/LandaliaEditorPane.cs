/*
 * Shows an editor in a dock manager content pane whose content puts the hosted editor control
 * above the editor's own status bar. The pane is built at once but added to the dock manager only
 * on the first ShowFrame. The added flag keeps it from being added twice. After that, hiding
 * collapses the pane rather than removing it, and RemoveFrame collapses it and drops its content.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Infragistics.Windows.DockManager;
using Syritia.UIFramework.Implementation;

namespace BelneVel.BrisaLioFramework.Implementation
{
    /// <summary>
    /// An editor of the WPF user interface: a content pane of the main window's dock manager holding the editor
    /// control (a WinForms control is hosted), with the editor's own status bar below it.
    /// </summary>
    public class LandaliaEditorPane : EditorFrame
    {
        private readonly XamDockManager dockManager;
        private bool added;

        public LandaliaEditorPane(string documentType, object editorControl, Framework parent, XamDockManager dockManager)
            : base(documentType, editorControl, parent)
        {
            this.dockManager = dockManager;
            var statusBar = new StatusBar();
            var content = new DockPanel { LastChildFill = true };
            // The status bar is docked to the bottom and added first, so the editor, as last
            // child, fills the remaining space through LastChildFill.
            DockPanel.SetDock(statusBar, Dock.Bottom);
            content.Children.Add(statusBar);
            content.Children.Add(WpfHosting.Host(editorControl));
            // Tag points back to this frame, so code holding only the pane can reach its editor
            // frame.
            this.Pane = new ContentPane { Header = documentType, Content = content, Tag = this };
            this.StatusBarPanels = new StatusBarItemCollection(statusBar);
        }

        /// <summary>
        /// Gets the pane the editor shows in.
        /// </summary>
        public ContentPane Pane { get; }

        public override bool Visible
        {
            get
            {
                // Before the first ShowFrame the pane is not in the dock manager, so it reports
                // invisible whatever its Visibility says.
                return this.added && this.Pane.Visibility == Visibility.Visible;
            }

            set
            {
                if (value)
                {
                    // Showing goes through ShowFrame without activating, which also adds the pane
                    // on first use.
                    this.ShowFrame(false);
                }
                else
                {
                    this.Pane.Visibility = Visibility.Collapsed;
                }
            }
        }

        protected override void ShowCaption(string text)
        {
            this.Pane.Header = text;
        }

        protected override void ShowFrame(bool activate)
        {
            if (!this.added)
            {
                this.dockManager.AddPane(this.Pane);
                this.added = true;
            }

            this.Pane.Visibility = Visibility.Visible;
            // Activate is skipped when the pane is already the active one.
            if (activate && this.dockManager.ActivePane != this.Pane)
            {
                this.Pane.Activate();
            }
        }

        protected override void RemoveFrame()
        {
            this.Pane.Visibility = Visibility.Collapsed;
            // Clearing the content detaches the hosted editor from the pane; the pane stays in the
            // dock manager, collapsed.
            this.Pane.Content = null;
        }
    }
}
