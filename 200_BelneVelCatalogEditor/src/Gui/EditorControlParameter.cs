using System.Windows.Forms;
using BelneVel.CatalogEditor.Properties;
using BelneVel.CatalogEditor.ViewModel;

namespace BelneVel.CatalogEditor.Gui
{
    /// <summary>
    /// Edit control for a parameter description of a device interface: name, delays and the value
    /// (its type and default value in the parameter row used by the command editor).
    /// </summary>
    public class EditorControlParameter : PropertyRowsControl
    {
        private readonly ControlEditLittleParameter valueControl;
        private VMParameter obj;

        public EditorControlParameter()
        {
            this.AddTextRow(Resources.DisplayName, () => this.obj.DisplayName, v => this.obj.DisplayName = v);
            this.AddTextRow("Up delay", () => this.obj.UpDelay, v => this.obj.UpDelay = v);
            this.AddTextRow("Down delay", () => this.obj.DownDelay, v => this.obj.DownDelay = v);
            this.valueControl = new ControlEditLittleParameter { Dock = DockStyle.Fill };
            this.AddRow("Value", this.valueControl, null);
        }

        /// <summary>
        /// Gets or sets the edited object
        /// </summary>
        public VMParameter Object
        {
            get { return this.obj; }
            set
            {
                this.obj = value;
                if (value?.Value != null)
                {
                    this.valueControl.Object = value.Value;
                }

                this.SetSource(value);
            }
        }
    }
}
