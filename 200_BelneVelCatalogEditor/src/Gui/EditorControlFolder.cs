using BelneVel.CatalogEditor.Properties;
using BelneVel.CatalogEditor.ViewModel;

namespace BelneVel.CatalogEditor.Gui
{
    /// <summary>
    /// Edit control for a folder (or signal group): its name.
    /// </summary>
    public class EditorControlFolder : PropertyRowsControl
    {
        private VMFolder obj;

        public EditorControlFolder()
        {
            this.AddTextRow(Resources.DisplayName, () => this.obj.DisplayName, v => this.obj.DisplayName = v);
        }

        /// <summary>
        /// Gets or sets the edited object
        /// </summary>
        public VMFolder Object
        {
            get { return this.obj; }
            set { this.obj = value; this.SetSource(value); }
        }
    }
}
