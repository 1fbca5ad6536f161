using Syritia.Atom;
using BelneVel.CatalogEditor.Properties;
using BelneVel.CatalogEditor.ViewModel;

namespace BelneVel.CatalogEditor.Gui
{
    /// <summary>
    /// Edit control for a signal declaration: name, address, IEC type, I/O direction and whether it
    /// is predefined.
    /// </summary>
    public class SignalDeclarationEditor : PropertyRowsControl
    {
        private SignalDeclarationModel model;

        public SignalDeclarationEditor()
        {
            this.AddTextRow(Resources.DisplayName, () => this.model.DisplayName, v => this.model.DisplayName = v);
            this.AddTextRow("Address", () => this.model.Address, v => this.model.Address = v);
            this.AddEnumRow("IEC type", () => this.model.IecType, v => this.model.IecType = v);
            this.AddEnumRow("I/O type", () => this.model.IOType, v => this.model.IOType = v);
            this.AddCheckRow("Predefined", () => this.model.Predefined, v => this.model.Predefined = v);
        }

        /// <summary>
        /// Gets or sets the edited signal declaration (set by its tree node)
        /// </summary>
        public SignalDeclarationModel Model
        {
            get { return this.model; }
            set { this.model = value; this.SetSource(value); }
        }

        /// <summary>
        /// Gets or sets the edited signal declaration (set by the editor window's form factory)
        /// </summary>
        public SignalDeclarationModel Object
        {
            get { return this.Model; }
            set { this.Model = value; }
        }
    }
}
