/*
 * Lists the names of a domain object list's items and removes the selected ones from it. After
 * each removal the list box is refilled from the list, so list box positions stay equal to list
 * positions, and Remove relies on that.
 */
using System;
using System.Windows.Forms;
using Syritia.ObjectStore.DomainObjects;

namespace Syritia.ObjectStoreUI.Controls
{
    /// <summary>
    /// Shows the objects of a composition or association list; selected objects can be taken out of it.
    /// </summary>
    internal class DomainObjectListForm : Form
    {
        private readonly IDomainObjectList list;
        private readonly ListBox listBox = new ListBox { Dock = DockStyle.Fill, SelectionMode = SelectionMode.MultiExtended };

        public DomainObjectListForm(IDomainObjectList list)
        {
            this.list = list;
            this.Text = list == null ? string.Empty : list.Name;
            this.Size = new System.Drawing.Size(350, 300);
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            Button close = new Button { Text = "Close", DialogResult = DialogResult.OK };
            // With no list, the form shows an empty box and Remove stays disabled, so Remove_Click
            // never runs against a null list.
            Button remove = new Button { Text = "Remove", Enabled = list != null };
            remove.Click += this.Remove_Click;
            buttons.Controls.AddRange(new Control[] { close, remove });
            this.Controls.Add(this.listBox);
            this.Controls.Add(buttons);
            this.AcceptButton = close;
            this.FillList();
        }

        private void FillList()
        {
            this.listBox.Items.Clear();
            if (this.list != null)
            {
                foreach (IDomainObject item in this.list)
                {
                    // A null name becomes an empty row, so each item still gets one row at its own
                    // index.
                    this.listBox.Items.Add(item.Name ?? string.Empty);
                }
            }
        }

        private void Remove_Click(object sender, EventArgs e)
        {
            // Indices go from last to first: with rows 1 and 3 selected, item 3 is removed first,
            // so index 1 still names the same object.
            for (int i = this.listBox.SelectedIndices.Count - 1; i >= 0; i--)
            {
                this.list.Remove(this.list[this.listBox.SelectedIndices[i]]);
            }

            this.FillList();
        }
    }
}
