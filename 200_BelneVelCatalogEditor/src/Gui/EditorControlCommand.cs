using System.Windows.Forms;
using BelneVel.CatalogEditor.Properties;
using BelneVel.CatalogEditor.ViewModel;

namespace BelneVel.CatalogEditor.Gui
{
    /// <summary>
    /// Edit control for a command subroutine of a device interface: its name and its parameters (one
    /// row each), with buttons adding a parameter and removing the selected one.
    /// </summary>
    public class EditorControlCommand : PropertyRowsControl
    {
        private readonly ControlEditLittleParameterCollection parameters;
        private VMCommand obj;

        public EditorControlCommand()
        {
            this.AddTextRow(Resources.DisplayName, () => this.obj.DisplayName, v => this.obj.DisplayName = v);

            var buttons = new FlowLayoutPanel { AutoSize = true, Dock = DockStyle.Fill };
            var add = new Button { Text = "+", AutoSize = true };
            add.Click += (s, e) => this.parameters.AddNew();
            var remove = new Button { Text = "-", AutoSize = true };
            remove.Click += (s, e) => this.parameters.RemoveSelected();
            buttons.Controls.Add(add);
            buttons.Controls.Add(remove);
            this.AddRow(Resources.TxtFolderParameterDescriptions, buttons, null);

            this.parameters = new ControlEditLittleParameterCollection { Dock = DockStyle.Fill };
            this.Controls.Add(this.parameters);
            this.parameters.BringToFront();
        }

        /// <summary>
        /// Gets or sets the edited object
        /// </summary>
        public VMCommand Object
        {
            get { return this.obj; }
            set
            {
                this.obj = value;
                this.parameters.Object = value;
                this.SetSource(value);
            }
        }
    }
}
