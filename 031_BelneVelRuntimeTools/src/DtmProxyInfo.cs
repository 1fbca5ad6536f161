using System;
using System.Drawing;
using System.Windows.Forms;
using Syritia.Fdt.Container;

namespace BelneVel.RuntimeTools
{
    /// <summary>
    /// Shows every property of a DTM proxy (name, ProgId, vendor, version, device type, state, bus
    /// address, hash key ...) in a property grid.
    /// </summary>
    public static class DtmProxyInfo
    {
        public static void Show(IDtmProxy dtmProxy)
        {
            if (dtmProxy == null)
            {
                throw new ArgumentNullException(nameof(dtmProxy));
            }

            using (var form = new Form { Text = "DTM info: " + dtmProxy.Name, Size = new Size(600, 700), StartPosition = FormStartPosition.CenterParent })
            {
                form.Controls.Add(new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = dtmProxy, ToolbarVisible = false });
                form.ShowDialog();
            }
        }
    }
}
