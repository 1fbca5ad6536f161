namespace BelneVel.TreeViews.EditCommands
{
    using Syritia.ObjectStoreUI.StructureProvider;
    using StructureViews;
    using System.Collections;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Windows.Forms.Integration;

    /// <summary>
    /// Tab page hosting a catalog tree.
    /// </summary>
    public class OptionCatalogTabPage : TabPage
    {
        private IContainer components;

        private ElementHost elementHost;

        /// <summary>
        /// A WPF control shown inside elementHost. The public properties forward to it.
        /// </summary>
        private CatalogTree catalogTree;

        /// <summary>
        /// Initializes a new instance of the <see cref="OptionCatalogTabPage"/> class.
        /// </summary>
        public OptionCatalogTabPage()
        {
            // Must run first, because every property reads catalogTree, which exists only after
            // this call.
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the root object.
        /// </summary>
        /// <value>
        /// The root object.
        /// </value>
        public object RootObject
        {
            get { return this.catalogTree.RootObject; }
            set { this.catalogTree.RootObject = value; }
        }

        /// <summary>
        /// Gets or sets the selected object.
        /// </summary>
        /// <value>
        /// The selected object.
        /// </value>
        public object SelectedObject
        {
            get { return this.catalogTree.SelectedObject; }
            set { this.catalogTree.SelectedObject = value; }
        }

        /// <summary>
        /// Gets the selected objects.
        /// </summary>
        /// <value>
        /// The selected objects.
        /// </value>
        public IEnumerable SelectedObjects
        {
            get { return this.catalogTree.SelectedObjects; }
        }

        /// <summary>
        /// Gets or sets the structure provider.
        /// </summary>
        /// <value>
        /// The structure provider.
        /// </value>
        public IStructureProvider StructureProvider
        {
            get { return this.catalogTree.StructureProvider; }
            set { this.catalogTree.StructureProvider = value; }
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control" /> and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the components container is disposed here. elementHost is in Controls and is
            // disposed by base.Dispose.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Component initialization.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.elementHost = new ElementHost();
            this.catalogTree = new StructureViews.CatalogTree();
            this.SuspendLayout();
            //// 
            //// elementHost
            //// 
            this.elementHost.Dock = DockStyle.Fill;
            this.elementHost.Location = new System.Drawing.Point(0, 0);
            this.elementHost.Name = "elementHost";
            this.elementHost.Size = new System.Drawing.Size(319, 261);
            this.elementHost.TabIndex = 0;
            this.elementHost.Text = "elementHost1";
            this.elementHost.Child = this.catalogTree;
            //// 
            //// OptionCatalogTabPage
            //// 
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.elementHost);
            this.Name = "CatalogStructureView";
            this.Size = new System.Drawing.Size(319, 261);
            this.ResumeLayout(false);
        }
    }
}
