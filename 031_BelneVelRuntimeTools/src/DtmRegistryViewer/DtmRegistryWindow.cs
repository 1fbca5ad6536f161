using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Syritia.Fdt.Container;

namespace BelneVel.RuntimeTools.DtmRegistryViewer
{
    /// <summary>
    /// Lists the DTM catalog's registry of DTM types by hash key (the key the project's DTMs refer to
    /// their type with), with the ProgId and whether the DTM is installed here.
    /// </summary>
    public static class DtmRegistryWindow
    {
        public static void Show(ISyritiaFdtContainer fdtContainer)
        {
            if (fdtContainer == null)
            {
                throw new ArgumentNullException(nameof(fdtContainer));
            }

            var table = fdtContainer.DtmCatalog.DtmHashKeyToDtmProxyTable;
            using (var form = new Form { Text = string.Format("DTM registry ({0} entries)", table.Count), Size = new Size(1000, 600), StartPosition = FormStartPosition.CenterParent })
            {
                var list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, GridLines = true };
                list.Columns.Add("Hash key", 420);
                list.Columns.Add("ProgId", 300);
                list.Columns.Add("Installed", 80);
                foreach (var pair in table.OrderBy(p => p.Key, StringComparer.Ordinal))
                {
                    list.Items.Add(new ListViewItem(new[] { pair.Key, pair.Value?.ProgId ?? string.Empty, pair.Value != null && pair.Value.IsInstalled ? "yes" : "no" }));
                }

                form.Controls.Add(list);
                form.ShowDialog();
            }
        }
    }
}
