/*
 * Mutable integer point with value equality on both coordinates; X and Y raise change
 * notifications only when the value actually differs.
 */
namespace BelneVel.Diagnostics
{
    using System;
    using BelneVel.Common.ViewModel;

    [CLSCompliant(false)]
    public class PointViewModel : PropertyChangedNotifier
    {
        private int x;
        private int y;

        public PointViewModel(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public int X
        {
            get
            {
                return this.x;
            }

            set
            {
                if (this.x == value)
                {
                    return;
                }

                this.x = value;
                this.FirePropertyChanged("X");
            }
        }

        public int Y
        {
            get
            {
                return this.y;
            }

            set
            {
                if (this.y == value)
                {
                    return;
                }

                this.y = value;
                this.FirePropertyChanged("Y");
            }
        }

        /// <summary>
        /// Returns false for null and for objects that are not a PointViewModel; otherwise it
        /// compares the two coordinates.
        /// </summary>
        public override bool Equals(object obj)
        {
            var objectToCompareWith = obj as PointViewModel;
            if (objectToCompareWith == null)
            {
                return false;
            }

            return this.x == objectToCompareWith.x && this.y == objectToCompareWith.y;
        }

        /// <summary>
        /// Equal points give equal hashes, but distinct points can collide: (1,2) and (2,1) both
        /// give 3. The hash follows X and Y, so it changes when they are set.
        /// </summary>
        public override int GetHashCode()
        {
            return this.x ^ this.y;
        }
    }
}
