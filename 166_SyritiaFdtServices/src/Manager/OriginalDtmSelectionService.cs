namespace Syritia.Fdt.Services.Manager
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Syritia.Fdt.Container;
    using Syritia.Fdt.Mediator;

    /// <summary>
    /// The frame's own DTM selection: the DTMs of the catalog that fit below the node; one is taken as it is, from
    /// several the user chooses in a list.
    /// </summary>
    internal class OriginalDtmSelectionService : IDtmSelectionService
    {
        /// <summary>
        /// The catalog's DTM types that <paramref name="projectNode"/> (or one of its channels) takes.
        /// </summary>
        public IDtmProxy SelectDtm(ISyritiaFdtContainer fdtContainer, IProjectNode projectNode)
        {
            if (fdtContainer == null || fdtContainer.DtmCatalog == null || projectNode == null)
            {
                return null;
            }

            string reason = string.Empty;
            return this.SelectDtm(fdtContainer.DtmCatalog.DtmTypes.Where(d => d.IsInstalled && projectNode.CanAdd(d, ref reason)));
        }

        /// <summary>
        /// The only device, or the one the user chooses; null when there is none or the user cancels.
        /// </summary>
        public IDtmProxy SelectDtm(IEnumerable<IDtmProxy> devices)
        {
            List<IDtmProxy> candidates = devices == null ? new List<IDtmProxy>() : devices.ToList();
            if (candidates.Count <= 1)
            {
                return candidates.FirstOrDefault();
            }

            using (var form = new Form())
            using (var listBox = new ListBox { Location = new Point(10, 10), Size = new Size(380, 230) })
            {
                form.Text = "Add device";
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterParent;
                form.ShowInTaskbar = false;
                form.ClientSize = new Size(400, 285);
                foreach (IDtmProxy candidate in candidates)
                {
                    listBox.Items.Add(new DtmItem(candidate));
                }

                listBox.SelectedIndex = 0;
                listBox.DoubleClick += (sender, e) => form.DialogResult = DialogResult.OK;
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(230, 252), Size = new Size(75, 25) };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(315, 252), Size = new Size(75, 25) };
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                form.Controls.Add(listBox);
                form.Controls.Add(ok);
                form.Controls.Add(cancel);
                return form.ShowDialog() == DialogResult.OK ? (listBox.SelectedItem as DtmItem)?.Dtm : null;
            }
        }

        private sealed class DtmItem
        {
            public DtmItem(IDtmProxy dtm)
            {
                this.Dtm = dtm;
            }

            public IDtmProxy Dtm { get; }

            public override string ToString()
            {
                return string.IsNullOrEmpty(this.Dtm.Vendor) ? this.Dtm.Name : this.Dtm.Name + " (" + this.Dtm.Vendor + " " + this.Dtm.Version + ")";
            }
        }
    }
}
