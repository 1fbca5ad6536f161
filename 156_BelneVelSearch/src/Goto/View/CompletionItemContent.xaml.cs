namespace BelneVel.Search.Goto.View
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for CompletionItemContent.xaml
    /// </summary>
    public partial class CompletionItemContent : UserControl
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CompletionItemContent"/> class.
        /// </summary>
        public CompletionItemContent(string text, string hintPath)
        {
            // Both values are set before InitializeComponent so the XAML bindings read them on
            // their first evaluation.
            this.Text = text;
            this.HintPath = hintPath;
            // The control binds to itself; the two properties raise no change notification, so
            // later assignments do not reach the view.
            this.DataContext = this;

            this.InitializeComponent();
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the Hintpath property.
        /// </summary>
        /// <value>
        /// The Hintpath property.
        /// </value>
        public string HintPath { get; set; }

        /// <summary>
        /// Gets or sets the Text property.
        /// </summary>
        /// <value>
        /// The Text property.
        /// </value>
        public string Text { get; set; }
        #endregion
    }
}
