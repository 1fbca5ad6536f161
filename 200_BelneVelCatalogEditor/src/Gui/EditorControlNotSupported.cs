using System.Windows.Forms;
using Syritia.Atom;
using BelneVel.CatalogEditor.ViewModel;

namespace BelneVel.CatalogEditor.Gui
{
    /// <summary>
    /// Control for not suppurted components
    /// </summary>
    public partial class EditorControlNotSupported : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EditorControlNotSupported"/> class.
        /// </summary>
        public EditorControlNotSupported()
        {
            // Shows only a fixed resource label; it has no edited object and no handlers.
            InitializeComponent();
        }
    }
}
