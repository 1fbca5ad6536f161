using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace BelneVel.Editors.Common.ContextActions
{
    /// <summary>
    /// Images of the context actions, loaded from the component's resources on first use.
    /// </summary>
    public static class ContextActionImages
    {
        private static ImageSource refactoring;

        private static ImageSource suppression;

        /// <summary>
        /// Image of refactoring actions.
        /// </summary>
        public static ImageSource Refactoring =>
            refactoring ?? (refactoring = new BitmapImage(new System.Uri(@"pack://application:,,,/BelneVel.Editors;component/Resources/Refactoring.png")));

        /// <summary>
        /// Image of actions that suppress a warning.
        /// </summary>
        public static ImageSource Suppression =>
            suppression ?? (suppression = new BitmapImage(new System.Uri(@"pack://application:,,,/BelneVel.Editors;component/Resources/Suppression.png")));
    }
}
