using System;
using System.Windows.Media.Imaging;

namespace BelneVel.Debugging
{
    /// <summary>
    /// Class containing all program pointer images
    /// </summary>
    public class ProgramPointerIcons
    {
        #region Private static read-only member

        /// <summary>
        /// All five images load once, when the class is first used, from Resource items in the
        /// BelneVel.Debugging assembly. If any image fails to load, every property here throws
        /// TypeInitializationException. The instances are never frozen, so they stay bound to the
        /// thread that first touched this class. Every caller gets the same shared object.
        /// </summary>
        private static readonly BitmapImage ArrowRightBuckledInstance = new BitmapImage(new Uri("pack://application:,,,/BelneVel.Debugging;component/Resources/ArrowRightBuckled.png"));
        private static readonly BitmapImage ArrowRightGreenInstance = new BitmapImage(new Uri("pack://application:,,,/BelneVel.Debugging;component/Resources/ArrowRightGreen.png"));
        private static readonly BitmapImage ArrowRightMixedBuckledInstance = new BitmapImage(new Uri("pack://application:,,,/BelneVel.Debugging;component/Resources/ArrowRightMixedBuckled.png"));
        private static readonly BitmapImage ArrowRightMixedInstance = new BitmapImage(new Uri("pack://application:,,,/BelneVel.Debugging;component/Resources/ArrowRightMixed.png"));
        private static readonly BitmapImage ArrowRightYellowInstance = new BitmapImage(new Uri("pack://application:,,,/BelneVel.Debugging;component/Resources/ArrowRightYellow.png"));

        #endregion Private static read-only member

        #region Public static properties

        /// <summary>
        /// Gets the arrow right buckled image.
        /// </summary>
        /// <value>
        /// <see cref="BitmapImage"/> with arrow buckled image.
        /// </value>
        public static BitmapImage ArrowRightBuckled
        {
            get
            {
                return ArrowRightBuckledInstance;
            }
        }

        /// <summary>
        /// Gets the arrow right green image.
        /// </summary>
        /// <value>
        /// <see cref="BitmapImage"/> with green arrow image.
        /// </value>
        public static BitmapImage ArrowRightGreen
        {
            get
            {
                return ArrowRightGreenInstance;
            }
        }

        /// <summary>
        /// Gets the arrow right mixed image.
        /// </summary>
        /// <value>
        /// <see cref="BitmapImage"/> with mixed arrow image.
        /// </value>
        public static BitmapImage ArrowRightMixed
        {
            get
            {
                return ArrowRightMixedInstance;
            }
        }

        /// <summary>
        /// Gets the arrow right mixed buckled image.
        /// </summary>
        /// <value>
        /// <see cref="BitmapImage"/> with mixed buckled arrow image.
        /// </value>
        public static BitmapImage ArrowRightMixedBuckled
        {
            get
            {
                return ArrowRightMixedBuckledInstance;
            }
        }

        /// <summary>
        /// Gets the arrow right yellow image.
        /// </summary>
        /// <value>
        /// <see cref="BitmapImage"/> with yellow arrow image.
        /// </value>
        public static BitmapImage ArrowRightYellow
        {
            get
            {
                return ArrowRightYellowInstance;
            }
        }
        #endregion Public static properties
    }
}
