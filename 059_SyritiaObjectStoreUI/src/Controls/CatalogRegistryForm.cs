/*
 * Shows the entries of a catalog registry in a three-column list and edits the registry through
 * it. The constructor builds the layout and fills the list. Add registers each file picked in a
 * file dialog, and Remove unregisters the entries of the selected rows. Both then rebuild the list
 * from the registry, so the view matches the registry after every change made here.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;

namespace Syritia.ObjectStoreUI.Controls
{
    /// <summary>
    /// Lists the registered catalogs; catalog files are added to and removed from the registry here.
    /// </summary>
    internal class CatalogRegistryForm : Form
    {
        private readonly ICatalogRegistry registry;
        private readonly ListView listView = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };

        public CatalogRegistryForm(ICatalogRegistry registry)
        {
            // A null registry fails here with ArgumentNullException, before FillList at the end of
            // the constructor would enumerate it.
            this.registry = registry ?? throw new ArgumentNullException("registry");
            this.Text = "Catalog Registry";
            this.Size = new System.Drawing.Size(600, 300);
            this.listView.Columns.Add("Name", 150);
            this.listView.Columns.Add("File", 300);
            this.listView.Columns.Add("Version", 80);
            // RightToLeft flow puts the first added button on the right, so the order reads
            // Add..., Remove, Close from left to right.
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            // Because Close carries DialogResult.OK, a modal ShowDialog closes with OK, and as
            // AcceptButton, Enter does the same.
            Button close = new Button { Text = "Close", DialogResult = DialogResult.OK };
            Button remove = new Button { Text = "Remove" };
            Button add = new Button { Text = "Add..." };
            remove.Click += this.Remove_Click;
            add.Click += this.Add_Click;
            buttons.Controls.AddRange(new Control[] { close, remove, add });
            this.Controls.Add(this.listView);
            this.Controls.Add(buttons);
            this.AcceptButton = close;
            this.FillList();
        }

        /// <summary>
        /// The Add dialog starts in this folder; while it is null, the dialog picks its own start.
        /// </summary>
        public string InitialDirectory { get; set; }

        private void FillList()
        {
            this.listView.Items.Clear();
            foreach (CatalogRegistryEntry entry in this.registry)
            {
                // Tag keeps the registry entry itself, so Remove unregisters that entry without
                // matching the displayed text.
                this.listView.Items.Add(new ListViewItem(new[] { entry.Name, entry.Filename, Convert.ToString(entry.Version) }) { Tag = entry });
            }
        }

        private void Add_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = FileTypes.FilterCatalog, InitialDirectory = this.InitialDirectory, Multiselect = true })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    foreach (string fileName in dialog.FileNames)
                    {
                        // Each file is registered under its file name without extension, so a
                        // picked file Parts.ext is listed as Parts.
                        this.registry.Register(Path.GetFileNameWithoutExtension(fileName), fileName, null, false, true);
                    }

                    // The list is rebuilt only after OK; a cancelled dialog leaves both the
                    // registry and the view untouched.
                    this.FillList();
                }
            }
        }

        private void Remove_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem item in this.listView.SelectedItems)
            {
                // SelectedItems is stable during the loop because the view is refilled only
                // afterwards; with nothing selected, the list is just refilled.
                this.registry.Unregister((CatalogRegistryEntry)item.Tag);
            }

            this.FillList();
        }
    }
}
