namespace LanviTix.Programming.PropertyEditor.Views
{
    using LanviTix.Programming.PropertyEditor.ViewModels;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// A landalia specific property editor
    /// </summary>
    public partial class LandaliaPropertyEditorView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LandaliaPropertyEditorView"/> class.
        /// </summary>
        public LandaliaPropertyEditorView()
        {
            // The view is only a host; the markup defines no content of its own.
            this.InitializeComponent();
        }
    }
}
