/*
 * Base view model holding an availability flag. The setter raises a change notification only when
 * the value actually differs, so repeated equal assignments stay silent.
 */
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.Windows;

namespace BelneVel.Debugging
{
    public abstract class DebuggingWindowViewModel : NotifyPropertyChanged
    {
        private bool isAvailable;

        public bool IsAvailable
        {
            get { return isAvailable; }
            set
            {
                if (isAvailable == value)
                {
                    return;
                }

                isAvailable = value;
                FirePropertyChanged(() => IsAvailable);
            }
        }
    }
}
