/*
 * Provides the debugger's sidebar and line icons as shared bitmaps. Each image is created once in
 * a static field initializer from a pack URI. A matching read-only static property returns it, so
 * every caller gets the same BitmapImage instance rather than a fresh load. The yellow up and down
 * arrows mark a run position outside the visible lines. The yellow, buckled and mixed right arrows
 * mark a visible one. The grey right arrow marks call stack entries, and Flash marks interrupted
 * call stack lines.
 */
namespace BelneVel.Editors.Common.Debugging
{
    using System;
    using System.Windows.Media.Imaging;

    /// <summary>
    ///     Contains icons used by the debugger.
    /// </summary>
    public class DebuggerIcons
    {
        /// <summary>
        /// Each image is loaded once per AppDomain from a pack URI into the BelneVel.Editors
        /// assembly, so the resource must be compiled with build action Resource or loading fails
        /// when the class is first used.
        /// </summary>
        private static readonly BitmapImage ArrowDownGreyInstance = new BitmapImage(
            new Uri("pack://application:,,,/BelneVel.Editors;component/Resources/ArrowDownGrey.png"));

        /// <summary>
        /// All eleven images are created together when the type is initialised, not lazily per
        /// property.
        /// </summary>
        private static readonly BitmapImage ArrowDownYellowInstance = new BitmapImage(
            new Uri("pack://application:,,,/BelneVel.Editors;component/Resources/ArrowDownYellow.png"));

        private static readonly BitmapImage ArrowRightGreyInstance = new BitmapImage(
            new Uri("pack://application:,,,/BelneVel.Editors;component/Resources/ArrowRightGrey.png"));

        private static readonly BitmapImage ArrowRightYellowInstance = new BitmapImage(
            new Uri("pack://application:,,,/BelneVel.Editors;component/Resources/ArrowRightYellow.png"));

        private static readonly BitmapImage ArrowUpGreyInstance = new BitmapImage(
            new Uri("pack://application:,,,/BelneVel.Editors;component/Resources/ArrowUpGrey.png"));

        private static readonly BitmapImage ArrowUpYellowInstance = new BitmapImage(
            new Uri("pack://application:,,,/BelneVel.Editors;component/Resources/ArrowUpYellow.png"));

        private static readonly BitmapImage ArrowRightGreenInstance = new BitmapImage(
            new Uri("pack://application:,,,/BelneVel.Editors;component/Resources/ArrowRightGreen.png"));

        private static readonly BitmapImage ArrowRightMixedInstance = new BitmapImage(
            new Uri("pack://application:,,,/BelneVel.Editors;component/Resources/ArrowRightMixed.png"));

        /// <summary>
        /// DebuggerPositionElement picks the buckled variants when PointArrived is false, and the
        /// mixed variants when the run line equals the advance line.
        /// </summary>
        private static readonly BitmapImage ArrowRightBuckledInstance = new BitmapImage(
            new Uri("pack://application:,,,/BelneVel.Editors;component/Resources/ArrowRightBuckled.png"));

        private static readonly BitmapImage ArrowRightMixedBuckledInstance = new BitmapImage(
            new Uri(
                "pack://application:,,,/BelneVel.Editors;component/Resources/ArrowRightMixedBuckled.png"));

        /// <summary>
        /// Flash is an .ico file loaded through the same BitmapImage path as the PNGs. The renderer
        /// draws it into a 7 by 7 rectangle beside an interrupted call stack line.
        /// </summary>
        private static readonly BitmapImage FlashInstance = new BitmapImage(
            new Uri("pack://application:,,,/BelneVel.Editors;component/Resources/Flash.ico"));

        #region Flash

        /// <summary>
        /// Each property only returns the cached instance, so nothing here can be reassigned after
        /// type initialisation.
        /// </summary>
        public static BitmapImage Flash => FlashInstance;

        #endregion Flash

        #region ArrowRightBuckled

        public static BitmapImage ArrowRightBuckled => ArrowRightBuckledInstance;

        #endregion ArrowRightBuckled

        #region ArrowDownGrey

        public static BitmapImage ArrowDownGrey => ArrowDownGreyInstance;

        #endregion ArrowDownGrey

        #region ArrowRightGreen

        public static BitmapImage ArrowRightGreen => ArrowRightGreenInstance;

        #endregion ArrowRightGreen

        #region ArrowRightMixed

        public static BitmapImage ArrowRightMixed => ArrowRightMixedInstance;

        #endregion ArrowRightMixed

        #region ArrowRightMixedBuckled

        public static BitmapImage ArrowRightMixedBuckled => ArrowRightMixedBuckledInstance;

        #endregion ArrowRightMixedBuckled

        #region ArrowDownYellow

        public static BitmapImage ArrowDownYellow => ArrowDownYellowInstance;

        #endregion ArrowDownYellow

        #region ArrowRightGrey

        /// <summary>
        /// CallStackElement uses this grey arrow for every call stack entry.
        /// </summary>
        public static BitmapImage ArrowRightGrey => ArrowRightGreyInstance;

        #endregion ArrowRightGrey

        #region ArrowRightYellow

        public static BitmapImage ArrowRightYellow => ArrowRightYellowInstance;

        #endregion ArrowRightYellow

        #region ArrowUpGrey

        public static BitmapImage ArrowUpGrey => ArrowUpGreyInstance;

        #endregion ArrowUpGrey

        #region ArrowUpYellow

        public static BitmapImage ArrowUpYellow => ArrowUpYellowInstance;

        #endregion ArrowUpYellow
    }
}
