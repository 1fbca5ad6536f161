/*
 * Lists the domain interfaces found in a chosen assembly and turns each selected one into a new
 * element of the store's working catalog. The Assembly button fills the list box with Type
 * objects, and Add to Catalog later reads those same objects back from the box's selection, so the
 * list box is the only state the two handlers share. Errors from either step go to the store's
 * message handler instead of propagating.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;

namespace Syritia.ObjectStoreUI.Controls
{
    /// <summary>
    /// Loads an assembly of domain types and adds an element of each selected type to the working catalog.
    /// </summary>
    internal class ImportAssemblyForm : Form
    {
        private readonly IObjectStore objectStore;
        /// <summary>
        /// Items are Type objects shown by their FullName. MultiExtended allows shift and control
        /// selection, so several types can go into one import.
        /// </summary>
        private readonly ListBox typesBox = new ListBox { Dock = DockStyle.Fill, SelectionMode = SelectionMode.MultiExtended, DisplayMember = "FullName" };

        public ImportAssemblyForm(IObjectStore objectStore)
        {
            this.objectStore = objectStore ?? throw new ArgumentNullException("objectStore");
            this.Text = "Import Assembly";
            this.Size = new System.Drawing.Size(450, 350);
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            Button close = new Button { Text = "Close" };
            Button add = new Button { Text = "Add to Catalog" };
            Button open = new Button { Text = "Assembly..." };
            close.Click += (s, e) => this.Close();
            add.Click += this.Add_Click;
            open.Click += this.Open_Click;
            // With right-to-left flow the first control added sits rightmost, so the row reads
            // Assembly..., Add to Catalog, Close from left to right.
            buttons.Controls.AddRange(new Control[] { close, add, open });
            this.Controls.Add(this.typesBox);
            // The fill list is added before the bottom panel because WinForms docks the last-added
            // control first: the panel takes its strip and the list fills what is left.
            this.Controls.Add(buttons);
        }

        private void Open_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = "Assemblies (*.dll)|*.dll" })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                try
                {
                    // Keeps interfaces that derive from IDomainObject but are not IDomainObject
                    // itself. A failure to load or read the types is caught below before the list
                    // is cleared, so the previous list stays shown.
                    Type[] types = Assembly.LoadFrom(dialog.FileName).GetTypes()
                        .Where(t => t.IsInterface && t != typeof(IDomainObject) && typeof(IDomainObject).IsAssignableFrom(t)).ToArray();
                    this.typesBox.Items.Clear();
                    this.typesBox.Items.AddRange(types);
                }
                catch (Exception exc)
                {
                    this.objectStore.MessageHandler.WriteError(exc.Message, exc);
                }
            }
        }

        /// <summary>
        /// Each selected type becomes one element (named after the type) in the working catalog, all in one transaction.
        /// </summary>
        private void Add_Click(object sender, EventArgs e)
        {
            IDomainObjectManager manager = this.objectStore.DomainObjectManager;
            IDomainCatalog catalog = manager.WorkingCatalog;
            // Without a working catalog or a selection, the handler returns before any transaction
            // is started.
            if (catalog == null || this.typesBox.SelectedItems.Count == 0)
                return;
            ITransactionDomain domain = this.objectStore.CurrentTransactionDomain;
            // The flag returned here is passed unchanged to whichever of CommitTransaction or
            // RollbackTransaction runs below.
            bool started = domain.StartTransactionIf("ImportAssembly");
            try
            {
                foreach (Type type in this.typesBox.SelectedItems)
                {
                    // The element's name is the type name with leading 'I' characters removed; for
                    // example, IPart gives Part.
                    catalog.Contents.Add(manager.CreateDomainObject(type, catalog, type.Name.TrimStart('I')));
                }
                domain.CommitTransaction(started);
            }
            catch (Exception exc)
            {
                // Any exception from creating, adding or committing ends here, so no exception
                // leaves the click handler.
                domain.RollbackTransaction(started);
                this.objectStore.MessageHandler.WriteError(exc.Message, exc);
            }
        }
    }
}
