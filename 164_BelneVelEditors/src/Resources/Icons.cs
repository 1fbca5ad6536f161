/*
 * Supplies the editors' shared icons as static image sources, each loaded from a pack URI that
 * points into the Resources folder of the BelneVel.Editors assembly. Every property getter reads
 * its own static field and, only while that field is null, builds a BitmapImage and stores it
 * there. Later reads of the same property return that cached instance.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace BelneVel.Editors.Resources
{
    public class Icons
    {
        #region Fields

        /// <summary>
        /// Caches behind the properties below; each stays null until its property is first read,
        /// and no code in this class sets one back to null.
        /// </summary>
        private static BitmapImage baseIcon;
        private static BitmapImage bulbIcon;
        private static BitmapImage errorIcon;
        private static BitmapImage fieldEnumeration;
        private static BitmapImage fieldIcon;
        private static BitmapImage fieldSignal;
        private static BitmapImage informationIcon;
        private static BitmapImage methodIcon;
        /// <summary>
        /// Typed as ImageSource rather than BitmapImage, yet it still holds the BitmapImage that
        /// Struc creates.
        /// </summary>
        private static ImageSource fieldStruc;
        private static BitmapImage toolIcon;
        private static BitmapImage warningIcon;

        #endregion Fields

        #region Properties

        public static ImageSource Base
        {
            // The ?? with assignment builds the image only once: on the first read baseIcon is
            // null, so a BitmapImage is made from the pack URI and stored; later reads return the
            // stored object. The URI names the component assembly, so the file must be built into
            // BelneVel.Editors as a resource.
            get { return baseIcon ?? (baseIcon = new BitmapImage(new System.Uri(@"pack://application:,,,/BelneVel.Editors;component/Resources/Base.ico"))); }
        }

        public static ImageSource Bulb
        {
            get { return bulbIcon ?? (bulbIcon = new BitmapImage(new System.Uri(@"pack://application:,,,/BelneVel.Editors;component/Resources/bulb.png"))); }
        }

        public static ImageSource Enumeration
        {
            // The field name and the file name differ here: Enumeration loads EnumType.png, and
            // Struc below loads SimpleType.png.
            get { return fieldEnumeration ?? (fieldEnumeration = new BitmapImage(new System.Uri(@"pack://application:,,,/BelneVel.Editors;component/Resources/EnumType.png"))); }
        }

        public static ImageSource Struc
        {
            get { return fieldStruc ?? (fieldStruc = new BitmapImage(new System.Uri(@"pack://application:,,,/BelneVel.Editors;component/Resources/SimpleType.png"))); }
        }

        public static ImageSource Error
        {
            get { return errorIcon ?? (errorIcon = new BitmapImage(new System.Uri(@"pack://application:,,,/BelneVel.Editors;component/Resources/Error.ico"))); }
        }

        public static ImageSource Field
        {
            // Field and Signal load lower-case .png names while most others load .ico files, so
            // the URI must match the resource's exact file name and extension.
            get { return fieldIcon ?? (fieldIcon = new BitmapImage(new System.Uri(@"pack://application:,,,/BelneVel.Editors;component/Resources/field.png"))); }
        }

        public static ImageSource Information
        {
            get { return informationIcon ?? (informationIcon = new BitmapImage(new System.Uri(@"pack://application:,,,/BelneVel.Editors;component/Resources/Information.ico"))); }
        }

        public static ImageSource Method
        {
            get { return methodIcon ?? (methodIcon = new BitmapImage(new System.Uri(@"pack://application:,,,/BelneVel.Editors;component/Resources/Method.png"))); }
        }

        public static ImageSource Signal
        {
            get { return fieldSignal ?? (fieldSignal = new BitmapImage(new System.Uri(@"pack://application:,,,/BelneVel.Editors;component/Resources/signal.png"))); }
        }

        public static ImageSource Tool
        {
            get { return toolIcon ?? (toolIcon = new BitmapImage(new System.Uri(@"pack://application:,,,/BelneVel.Editors;component/Resources/Tool.ico"))); }
        }

        public static ImageSource Warning
        {
            get { return warningIcon ?? (warningIcon = new BitmapImage(new System.Uri(@"pack://application:,,,/BelneVel.Editors;component/Resources/Warning.ico"))); }
        }

        #endregion Properties
    }
}
