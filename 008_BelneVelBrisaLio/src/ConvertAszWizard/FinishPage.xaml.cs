using System.CodeDom.Compiler;
using System.Windows.Controls;

namespace BelneVel.BrisaLio.ConvertAszWizard
{
    /// <summary>
    /// diese Klasse ist die Endseite des Asz-Importassistenten, die den Status des Imports anzeigt.
    /// </summary>
    public partial class FinishPage : UserControl
    {
        /// <summary>
        /// Der Konstruktor.
        /// </summary>
        public FinishPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Ein zweiter Konstruktor mit einem Viewmodel.
        /// </summary>
        /// <param name="vm">das gewünschte Viewmodel.</param>
        internal FinishPage(ConvertAszViewModel vm) : this()
        {
            tblInput.Text = vm.SourceFileName;
            tblOutput.Text = vm.TargetFileName;
        }
    }
}
