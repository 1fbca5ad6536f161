/*
 * Extends ListView with SelectedIndexChanged2, which is raised only when the first selected item
 * changes. When the selection becomes empty, the report is put off by the 25 ms timer. If another
 * item is selected before the tick, the empty state is never reported.
 */
using System;
using System.Windows.Forms;

namespace BelneVel.BrisaLio.Controls
{
    public partial class BaseListView : ListView
    {
        /// <summary>
        /// First selected item at the last check; a repeat of it raises nothing.
        /// </summary>
        private ListViewItem oldSelectedItem;

        public BaseListView()
        {
            this.InitializeComponent();
        }

        public event System.EventHandler SelectedIndexChanged2;

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);

            // A new selection change cancels any empty-selection report still waiting on the
            // timer.
            this.timerReactOnSelItemChanged.Enabled = false;

            if (this.SelectedItems.Count == 0)
            {
                this.timerReactOnSelItemChanged.Enabled = true;
                return;
            }

            this.FireSelectedIndexChanged2Event();
        }

        private void FireSelectedIndexChanged2Event()
        {
            ListViewItem selItem = null;
            if (this.SelectedItems.Count != 0)
            {
                selItem = this.SelectedItems[0];
            }

            if (this.Enabled && this.SelectedIndexChanged2 != null && selItem != this.oldSelectedItem)
            {
                this.SelectedIndexChanged2(this, EventArgs.Empty);
            }

            // Updated even when no event was raised, e.g. while the control is disabled.
            this.oldSelectedItem = selItem;
        }

        private void TimerReactOnSelItemChangedTick(object sender, EventArgs e)
        {
            this.timerReactOnSelItemChanged.Enabled = false;
            this.FireSelectedIndexChanged2Event();
        }
    }
}
