/*
 * Hands out icons as static BitmapImage properties built from pack URIs, most in
 * BelneVel.KrcOnline and some in BelneVel.Controls. Each property creates its image on first read
 * and stores it in a static field, so later reads return that same instance. The two URI
 * properties are not cached and return a new Uri each time; the matching Disabled properties build
 * their images from them.
 */
using System;
using System.Windows.Media.Imaging;

namespace BelneVel.KrcOnline
{

    /// <summary>
    /// This class provides properties to get access to centrally defined icons.
    /// </summary>
    public class Icons
    {
        /// <summary>
        /// Each field starts as null and is filled by its property on first access.
        /// </summary>
        private static BitmapImage activate;
        private static BitmapImage cell;
        private static BitmapImage errorImage;
        private static BitmapImage infoImage;
        private static BitmapImage krc4;
        private static BitmapImage krc4Offline;
        private static BitmapImage krc4Unknown;
        /// <summary>
        /// Backs Krc4Disabled, not AssignImage.
        /// </summary>
        private static BitmapImage notAssigned;
        /// <summary>
        /// Backs AssignImage.
        /// </summary>
        private static BitmapImage assigned;
        private static BitmapImage success;
        private static BitmapImage warningImage;
        private static BitmapImage krc5;
        private static BitmapImage krc5Disabled;
        private static BitmapImage krc5Offline;
        private static BitmapImage krc5Unknown;

        public static BitmapImage Activate => activate ?? (activate = new BitmapImage(new Uri("pack://application:,,,/BelneVel.KrcOnline;component/Resources/Activate.ico")));
        public static BitmapImage Cell => cell ?? (cell = new BitmapImage(new Uri("pack://application:,,,/BelneVel.KrcOnline;component/Resources/Cell.ico")));
        /// <summary>
        /// Error, Info, Success and Warning come from the BelneVel.Controls assembly. The other
        /// images come from BelneVel.KrcOnline.
        /// </summary>
        public static BitmapImage Error => errorImage ?? ( errorImage = new BitmapImage( new Uri( "pack://application:,,,/BelneVel.Controls;component/Resources/Error.ico" ) ) );
        /// <summary>
        /// Loads Information.ico from BelneVel.Controls.
        /// </summary>
        public static BitmapImage Info => infoImage ?? ( infoImage = new BitmapImage( new Uri( "pack://application:,,,/BelneVel.Controls;component/Resources/Information.ico" ) ) );
        public static BitmapImage Krc4 => krc4 ?? ( krc4 = new BitmapImage( new Uri( "pack://application:,,,/BelneVel.KrcOnline;component/Resources/KR C4.ico" ) ) );
        public static BitmapImage Krc5 => krc5 ?? (krc5 = new BitmapImage(new Uri("pack://application:,,,/BelneVel.KrcOnline;component/Resources/KR C5 micro.ico")));
        /// <summary>
        /// Exposes the address itself, so callers can load the disabled image from the path instead
        /// of using the shared Krc4Disabled instance.
        /// </summary>
        public static Uri Krc4DisableUri => new Uri("pack://application:,,,/BelneVel.KrcOnline;component/Resources/KR C4 Disabled.ico");
        public static Uri Krc5DisableUri => new Uri("pack://application:,,,/BelneVel.KrcOnline;component/Resources/KR C5 micro Disabled.ico");
        /// <summary>
        /// Built from Krc4DisableUri once and cached in notAssigned.
        /// </summary>
        public static BitmapImage Krc4Disabled => notAssigned ?? (notAssigned = new BitmapImage(Krc4DisableUri));
        /// <summary>
        /// Built from Krc5DisableUri once and cached in krc5Disabled.
        /// </summary>
        public static BitmapImage Krc5Disabled => krc5Disabled ?? (krc5Disabled = new BitmapImage(Krc5DisableUri));

        /// <summary>
        /// The only PNG resource here; all other images are .ico files.
        /// </summary>
        public static BitmapImage AssignImage => assigned ?? (assigned = new BitmapImage(new Uri("pack://application:,,,/BelneVel.KrcOnline;component/Resources/Assign.png")));
        /// <summary>
        /// The offline and unknown images for each controller type are cached in separate fields.
        /// </summary>
        public static BitmapImage Krc4Offline => krc4Offline ?? (krc4Offline = new BitmapImage(new Uri("pack://application:,,,/BelneVel.KrcOnline;component/Resources/KR C4 Offline.ico")));
        public static BitmapImage Krc5Offline => krc5Offline ?? (krc5Offline = new BitmapImage(new Uri("pack://application:,,,/BelneVel.KrcOnline;component/Resources/KR C5 micro Offline.ico")));
        public static BitmapImage Krc4Unknown => krc4Unknown ?? (krc4Unknown = new BitmapImage(new Uri("pack://application:,,,/BelneVel.KrcOnline;component/Resources/KR C4 Unknown.ico")));
        public static BitmapImage Krc5Unknown => krc5Unknown ?? (krc5Unknown = new BitmapImage(new Uri("pack://application:,,,/BelneVel.KrcOnline;component/Resources/KR C5 micro Unknown.ico")));
        public static BitmapImage Success => success ?? ( success = new BitmapImage( new Uri( "pack://application:,,,/BelneVel.Controls;component/Resources/Success.ico" ) ) );
        public static BitmapImage Warning => warningImage ?? ( warningImage = new BitmapImage( new Uri( "pack://application:,,,/BelneVel.Controls;component/Resources/Warning.ico" ) ) );

    }
}
