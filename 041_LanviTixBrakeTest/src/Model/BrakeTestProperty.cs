/*
 * Holds an edited value (Current) and an applied value (Active). Activate copies edited to applied
 * and Reset copies applied to edited, each through a notifying setter.
 */
using BelneVel.CoreUtil.Windows;
using LanviTix.BrakeTest.Interfaces;

namespace LanviTix.BrakeTest.Model
{
    public class BrakeTestProperty<T> : NotifyPropertyChanged, IBrakeTestProperty<T>
    {
        private T current;
        private T active;

        public T Current
        {
            get => current;
            set
            {
                current = value;
                FirePropertyChanged(nameof(Current));
            }
        }

        public T Active
        {
            get => active;
            set
            {
                active = value;
                FirePropertyChanged(nameof(Active));
            }
        }

        /// <summary>
        /// Fields are set directly so that construction raises no change notification.
        /// </summary>
        public BrakeTestProperty(T value)
        {
            active = value;
            current = value;
        }

        public void Reset()
        {
            Current = active;
        }

        public void Activate()
        {
            Active = current;
        }
    }
}
