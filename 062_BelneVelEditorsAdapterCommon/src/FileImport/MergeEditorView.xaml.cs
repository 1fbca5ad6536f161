namespace BelneVel.EditorsAdapter.Common.FileImport
{
    using System.Windows.Controls;

    /// <summary>
    ///     Interaction logic for MergeEditorView.xaml
    /// </summary>
    public partial class MergeEditorView : UserControl
    {
        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="MergeEditorView" /> class.
        /// </summary>
        public MergeEditorView()
        {
            // This loads the XAML-defined content of the control.
            this.InitializeComponent();
        }

        #endregion
    }
}
