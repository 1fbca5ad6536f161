using System.Windows;
using System.Windows.Threading;
using ICSharpCode.AvalonEdit;

namespace BelneVel.RuntimeTools.ProjectGenerator
{
    /// <summary>
    ///   Interaktionslogik für ProjectGeneratorView.xaml
    /// </summary>
    public partial class ProjectGeneratorView
    {
        #region Constructors and Destructors

        /// <summary>
        ///   Initializes a new instance of the <see cref="ProjectGeneratorView" /> class.
        /// </summary>
        /// <param name="viewmodel"> The viewmodel. </param>
        public ProjectGeneratorView(ProjectGeneratorViewmodel viewmodel)
        {
            InitializeComponent();
            // DataContext is set after InitializeComponent, so any bindings declared in the XAML
            // resolve against the given view model.
            DataContext = viewmodel;
        }

        #endregion

        #region Properties

        protected DispatcherTimer FoldingUpdateTimer { get; set; }
        #endregion
    }
}
