using System.Windows.Forms;
using Syritia.UIFramework.Implementation;

namespace Syritia.StandardUI
{
    /// <summary>
    /// An editor of the WinForms user interface: a tab of the main window's document area holding the editor
    /// control, with the editor's own status bar below it.
    /// </summary>
    public class StandardEditor : EditorFrame
    {
        private readonly TabControl tabs;
        private readonly TabPage page;

        public StandardEditor(string documentType, Control editorControl, Framework parent)
            : base(documentType, editorControl, parent)
        {
            this.tabs = ((StandardUIFramework)parent).EditorTabs;
            var statusStrip = new StatusStrip { SizingGrip = false };
            this.page = new TabPage(documentType) { Tag = this };
            editorControl.Dock = DockStyle.Fill;
            this.page.Controls.Add(editorControl);
            this.page.Controls.Add(statusStrip);
            this.StatusBarPanels = new StatusStripPanelCollection(statusStrip);
        }

        /// <summary>
        /// Gets the editor control.
        /// </summary>
        public new Control Control
        {
            get
            {
                return (Control)base.Control;
            }
        }

        /// <summary>
        /// Gets or sets whether the editor has its tab in the document area.
        /// </summary>
        public override bool Visible
        {
            get
            {
                return this.tabs.TabPages.Contains(this.page);
            }

            set
            {
                if (value)
                {
                    this.ShowFrame(false);
                }
                else
                {
                    this.tabs.TabPages.Remove(this.page);
                }
            }
        }

        protected override void ShowCaption(string text)
        {
            this.page.Text = text;
        }

        protected override void ShowFrame(bool activate)
        {
            if (!this.tabs.TabPages.Contains(this.page))
            {
                this.tabs.TabPages.Add(this.page);
            }

            if (activate && this.tabs.SelectedTab != this.page)
            {
                this.tabs.SelectedTab = this.page;
            }
        }

        protected override void RemoveFrame()
        {
            this.tabs.TabPages.Remove(this.page);
            this.page.Dispose();
        }
    }
}
