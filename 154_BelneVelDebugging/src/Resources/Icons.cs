/*
 * Provides the debugging icons as static properties. Each property creates a BitmapImage from a
 * pack URI into the Resources folder of the BelneVel.Debugging assembly the first time it is read.
 * After that it returns the same instance.
 */
using System;
using System.Windows.Media.Imaging;

namespace BelneVel.Debugging.Resources
{
    /// <summary>
    /// The debugging icons, each loaded from the assembly's packed resources on first access and reused afterwards.
    /// </summary>
    public class Icons
    {
        /// <summary>
        /// Each field stays null until its property is first read; the property then stores the
        /// loaded image here for later reads.
        /// </summary>
        private static BitmapImage error;
        private static BitmapImage expression;
        private static BitmapImage field;
        private static BitmapImage overlayNotSelected;
        private static BitmapImage overlaySelectedBlack;
        private static BitmapImage overlaySelectedGreen;
        private static BitmapImage overlaySelectedRed;
        private static BitmapImage overlaySelectedYellow;
        private static BitmapImage signal;
        private static BitmapImage submit;

        public static BitmapImage Error => error ?? (error = Load("Error.png"));

        public static BitmapImage Expression => expression ?? (expression = Load("Expression.png"));

        public static BitmapImage Field => field ?? (field = Load("Field.png"));

        public static BitmapImage OverlayNotSelected => overlayNotSelected ?? (overlayNotSelected = Load("OverlayNotSelected.png"));

        public static BitmapImage OverlaySelectedBlack => overlaySelectedBlack ?? (overlaySelectedBlack = Load("OverlaySelectedBlack.png"));

        public static BitmapImage OverlaySelectedGreen => overlaySelectedGreen ?? (overlaySelectedGreen = Load("OverlaySelectedGreen.png"));

        public static BitmapImage OverlaySelectedRed => overlaySelectedRed ?? (overlaySelectedRed = Load("OverlaySelectedRed.png"));

        public static BitmapImage OverlaySelectedYellow => overlaySelectedYellow ?? (overlaySelectedYellow = Load("OverlaySelectedYellow.png"));

        public static BitmapImage Signal => signal ?? (signal = Load("Signal.png"));

        public static BitmapImage Submit => submit ?? (submit = Load("Submit.png"));

        private static BitmapImage Load(string fileName)
        {
            // The pack URI names the assembly explicitly, so the image resolves from
            // BelneVel.Debugging even when the reading code lives in another assembly. An unknown
            // file name surfaces only when its property is first read.
            return new BitmapImage(new Uri("pack://application:,,,/BelneVel.Debugging;component/Resources/" + fileName));
        }
    }
}
