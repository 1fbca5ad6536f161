/*
 * Loads three icon bitmaps from pack URIs in the BelneVel.Technology assembly the first time the
 * class is used and exposes them as object values for binding or assignment.
 */
using System.Windows;
using System.Windows.Media.Imaging;

namespace BelneVel.Technology.Resources
{
    public static class TechnologyContextActionImages
    {
        /// <summary>
        /// A pack URI that cannot be resolved throws here, which surfaces as a type initialization
        /// failure on first access.
        /// </summary>
        static TechnologyContextActionImages()
        {
            InlineFormAdd = new BitmapImage(new System.Uri("pack://application:,,,/BelneVel.Technology;component/Resources/Images/InlineFormAdd.ico"));
            InlineFormEdit = new BitmapImage(new System.Uri("pack://application:,,,/BelneVel.Technology;component/Resources/Images/InlineFormEdit.ico"));
            InlineForms = new BitmapImage(new System.Uri("pack://application:,,,/BelneVel.Technology;component/Resources/Images/InlineForms.ico"));
        }

        /// <summary>
        /// The private setter means only the static constructor assigns these values.
        /// </summary>
        public static object InlineFormEdit { get; private set; }

        public static object InlineFormAdd { get; private set; }

        public static object InlineForms { get; private set; }
    }
}
