/*
 * Shows a modal window that lists every entry of the container's DTM catalog, sorted by name
 * ignoring case, with one row per type in a details view. Each row keeps its catalog entry in Tag,
 * and a double click with exactly one row selected passes that Tag to DtmProxyInfo.Show. The form
 * and its list exist only while ShowDialog runs and are disposed when it returns.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Syritia.Fdt.Container;

namespace BelneVel.RuntimeTools.DtmCatalogViewer
{
    /// <summary>
    /// Lists the DTM types of the FDT container's DTM catalog (name, vendor, version, date, device type,
    /// ProgId, installed); a double click shows the type's <see cref="DtmProxyInfo"/>.
    /// </summary>
    public static class DtmCatalogWindow
    {
        public static void Show(ISyritiaFdtContainer fdtContainer)
        {
            if (fdtContainer == null)
            {
                throw new ArgumentNullException(nameof(fdtContainer));
            }

            // ToList fixes the order and the count once; the window title shows that count.
            var dtmTypes = fdtContainer.DtmCatalog.DtmTypes.OrderBy(d => d.Name, StringComparer.CurrentCultureIgnoreCase).ToList();
            using (var form = new Form { Text = string.Format("DTM catalog ({0} types)", dtmTypes.Count), Size = new Size(1000, 600), StartPosition = FormStartPosition.CenterParent })
            {
                var list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, GridLines = true };
                foreach (var column in new[] { "Name", "Vendor", "Version", "Date", "Device type", "ProgId", "Installed" })
                {
                    list.Columns.Add(column, 130);
                }

                foreach (var dtmType in dtmTypes)
                {
                    // Tag holds the catalog entry so the double-click handler can reach it
                    // straight from the selected row.
                    var item = new ListViewItem(new[] { dtmType.Name, dtmType.Vendor, dtmType.Version, dtmType.Date, dtmType.DeviceTypeId, dtmType.ProgId, dtmType.IsInstalled ? "yes" : "no" }) { Tag = dtmType };
                    list.Items.Add(item);
                }

                list.DoubleClick += (sender, e) =>
                {
                    // A double click with no row selected does nothing.
                    if (list.SelectedItems.Count == 1)
                    {
                        DtmProxyInfo.Show((IDtmProxy)list.SelectedItems[0].Tag);
                    }
                };
                form.Controls.Add(list);
                form.ShowDialog();
            }
        }
    }
}
