/*
 * A modal dialog that lists channel proxies so the user can pick one. The constructor builds a
 * fixed-size list box with OK and Cancel buttons. ShowFdtChannelProxySelection refills the list on
 * each call, preselects the first entry and maps the dialog result back to the chosen proxy. Each
 * entry is wrapped so the list shows the parent's name in front of the channel's name.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Syritia.Fdt.Container;

namespace Syritia.Fdt.UI.Controls
{
    /// <summary>
    /// A dialog in which the user chooses the channel a device is added to.
    /// </summary>
    public class FdtChannelProxySelection : Form
    {
        private readonly ListBox channelList;

        public FdtChannelProxySelection()
        {
            this.Text = "Select channel";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ShowInTaskbar = false;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ClientSize = new Size(320, 220);
            this.channelList = new ListBox { Location = new Point(10, 10), Size = new Size(300, 160) };
            // Double-clicking an entry closes the modal dialog with OK, just like the OK button.
            this.channelList.DoubleClick += (sender, e) => this.DialogResult = DialogResult.OK;
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(150, 184), Size = new Size(75, 25) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(235, 184), Size = new Size(75, 25) };
            // Enter triggers OK and Escape triggers Cancel.
            this.AcceptButton = ok;
            this.CancelButton = cancel;
            this.Controls.Add(this.channelList);
            this.Controls.Add(ok);
            this.Controls.Add(cancel);
        }

        /// <summary>
        /// Shows the channels (with their DTM's name) and returns the chosen one; null when the user cancels.
        /// </summary>
        public IFdtChannelProxy ShowFdtChannelProxySelection(IList<IFdtChannelProxy> channels, IWin32Window owner)
        {
            // The list is cleared first, so a dialog shown again holds only the channels passed to
            // this call.
            this.channelList.Items.Clear();
            foreach (IFdtChannelProxy channel in channels)
            {
                this.channelList.Items.Add(new ChannelItem(channel));
            }

            if (this.channelList.Items.Count > 0)
            {
                // With the first entry preselected, OK returns a channel without any click; with
                // no channels nothing is selected and OK yields null.
                this.channelList.SelectedIndex = 0;
            }

            // With no owner given, the dialog is owned by the currently active window.
            DialogResult result = owner == null ? this.ShowDialog() : this.ShowDialog(owner);
            return result == DialogResult.OK ? (this.channelList.SelectedItem as ChannelItem)?.Channel : null;
        }

        private sealed class ChannelItem
        {
            public ChannelItem(IFdtChannelProxy channel)
            {
                this.Channel = channel;
            }

            public IFdtChannelProxy Channel { get; }

            public override string ToString()
            {
                // Example: a channel "Ch1" under a parent "Master" shows as "Master / Ch1";
                // without a parent only "Ch1" is shown.
                return this.Channel.Parent == null ? this.Channel.Name : this.Channel.Parent.Name + " / " + this.Channel.Name;
            }
        }
    }
}
