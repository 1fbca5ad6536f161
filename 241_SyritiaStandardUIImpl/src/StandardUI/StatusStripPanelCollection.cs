/*
 * Backs each status bar panel with a WinForms status strip item inserted at the panel's index, so
 * panel and strip positions line up. A panel starts as a text label. Giving it a control swaps in
 * a host item at the same position, and clearing the control swaps a label back.
 */
using System.Windows.Forms;
using Syritia.UIFramework;
using Syritia.UIFramework.Implementation;

namespace Syritia.StandardUI
{
    /// <summary>
    /// The panels of a status strip: a panel shows its text in a label, or the control it is given.
    /// </summary>
    public class StatusStripPanelCollection : StatusBarPanelCollection
    {
        private readonly StatusStrip statusStrip;

        public StatusStripPanelCollection(StatusStrip statusStrip)
        {
            this.statusStrip = statusStrip;
        }

        protected override ISyritiaStatusBarPanel2 CreatePanelAt(int index)
        {
            var panel = new StatusStripPanel(this.statusStrip);
            this.statusStrip.Items.Insert(index, panel.Item);
            return panel;
        }

        private sealed class StatusStripPanel : ISyritiaStatusBarPanel2
        {
            private readonly StatusStrip statusStrip;
            /// <summary>
            /// Kept exactly as given, even when the strip shows a host that wraps it.
            /// </summary>
            private object control;

            public StatusStripPanel(StatusStrip statusStrip)
            {
                this.statusStrip = statusStrip;
                this.Item = new ToolStripStatusLabel();
            }

            /// <summary>
            /// Replaced whenever Control is set, so an item read earlier may no longer be in the
            /// strip.
            /// </summary>
            public ToolStripItem Item { get; private set; }

            /// <summary>
            /// Gets or sets the control the panel shows in place of its text.
            /// </summary>
            public object Control
            {
                get
                {
                    return this.control;
                }

                set
                {
                    this.control = value;
                    // Controls are hosted directly, and other objects go through
                    // WpfElementHost.Host first.
                    ToolStripItem item = value == null
                        ? new ToolStripStatusLabel()
                        : new ToolStripControlHost(value as Control ?? WpfElementHost.Host(value));
                    // The text is copied before the swap so the panel keeps it; setting the same
                    // control again still builds a new item.
                    item.Text = this.Item.Text;
                    int index = this.statusStrip.Items.IndexOf(this.Item);
                    this.statusStrip.Items.Remove(this.Item);
                    this.statusStrip.Items.Insert(index, item);
                    this.Item = item;
                }
            }

            public string Text
            {
                get
                {
                    return this.Item.Text;
                }

                set
                {
                    this.Item.Text = value;
                }
            }
        }
    }
}
