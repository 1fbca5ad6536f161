using System;
using System.Windows.Forms;
using BelneVel.CatalogEditor.Properties;
using BelneVel.CatalogEditor.ViewModel;

namespace BelneVel.CatalogEditor.Gui
{
    /// <summary>
    /// Edit control for a physical object (also an active device or a machine): its name, its visual
    /// representation (a CAD file, or a component of the catalog folder set in the editor's settings)
    /// and its default load data.
    /// </summary>
    public class EditorControlPhysicalObject : PropertyRowsControl
    {
        private readonly ErrorProvider errorProvider = new ErrorProvider();
        private readonly TextBox pathBox;
        private VMPhysicalObject obj;

        public EditorControlPhysicalObject(Configuration config)
        {
            // Catalog component paths ("ecat:Local Components\...") are checked below the configured folder.
            ValidationHelperHelper.EcatPath = config?.Settings?.ECatPath;

            this.AddTextRow(Resources.DisplayName, () => this.obj.DisplayName, v => this.obj.DisplayName = v);

            this.pathBox = new TextBox { Dock = DockStyle.Fill };
            this.pathBox.Leave += (s, e) => this.SetPath(this.pathBox.Text);
            var browse = new Button { Text = "...", AutoSize = true, Dock = DockStyle.Right };
            browse.Click += this.OnBrowse;
            var pathPanel = new Panel { Dock = DockStyle.Fill, Height = this.pathBox.Height };
            pathPanel.Controls.Add(this.pathBox);
            pathPanel.Controls.Add(browse);
            this.AddRow(Resources.TxtFile, pathPanel, () =>
            {
                this.pathBox.Text = this.obj.Path ?? string.Empty;
                this.errorProvider.SetError(this.pathBox, string.Empty);
            });

            this.AddNumberRow("Mass", () => this.obj.LoadData.Mass, v => this.obj.LoadData.Mass = v);
            this.AddNumberRow("X", () => this.obj.LoadData.X, v => this.obj.LoadData.X = v);
            this.AddNumberRow("Y", () => this.obj.LoadData.Y, v => this.obj.LoadData.Y = v);
            this.AddNumberRow("Z", () => this.obj.LoadData.Z, v => this.obj.LoadData.Z = v);
            this.AddNumberRow("A", () => this.obj.LoadData.A, v => this.obj.LoadData.A = v);
            this.AddNumberRow("B", () => this.obj.LoadData.B, v => this.obj.LoadData.B = v);
            this.AddNumberRow("C", () => this.obj.LoadData.C, v => this.obj.LoadData.C = v);
            this.AddNumberRow("JX", () => this.obj.LoadData.JX, v => this.obj.LoadData.JX = v);
            this.AddNumberRow("JY", () => this.obj.LoadData.JY, v => this.obj.LoadData.JY = v);
            this.AddNumberRow("JZ", () => this.obj.LoadData.JZ, v => this.obj.LoadData.JZ = v);
        }

        /// <summary>
        /// Gets or sets the edited object
        /// </summary>
        public VMPhysicalObject Object
        {
            get { return this.obj; }
            set { this.obj = value; this.SetSource(value); }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.errorProvider.Dispose();
            }

            base.Dispose(disposing);
        }

        private void OnBrowse(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog { Filter = Resources.TxtAllFilesFilter })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    this.pathBox.Text = dialog.FileName;
                    this.SetPath(dialog.FileName);
                }
            }
        }

        /// <summary>
        /// A file outside the catalog is imported as the visual representation; a catalog component path
        /// is kept as it is. A path the checks refuse is shown as an error and not taken.
        /// </summary>
        private void SetPath(string path)
        {
            if (this.obj == null || path == (this.obj.Path ?? string.Empty))
            {
                return;
            }

            var error = ValidationHelperHelper.ValidateIsSupportedCadFormat(path);
            this.errorProvider.SetError(this.pathBox, error ?? string.Empty);
            if (error != null)
            {
                return;
            }

            if (path.StartsWith("ecat:", StringComparison.OrdinalIgnoreCase) || path.Length == 0)
            {
                this.obj.Path = path;
            }
            else
            {
                this.obj.SetVisualRepresentation(path);
            }
        }
    }
}
