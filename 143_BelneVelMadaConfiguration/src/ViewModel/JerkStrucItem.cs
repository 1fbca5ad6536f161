using JetBrains.Annotations;
using BelneVel.CoreUtil.Misc;
using BelneVel.CoreUtil.Windows;
using BelneVel.MadaConfiguration.KrcTypes;
using System;

namespace BelneVel.MadaConfiguration.ViewModel
{
    /// <summary>
    /// ViewModel of the JerkStruc-Item
    /// </summary>
    public class JerkStrucItem : NotifyPropertyChanged
    {
        // private fields
        private readonly JerkStrucParameterViewModel _jerkStrucParameterViewModel;
        private readonly string _name;
        private object _originalValue;

        // constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="JerkStrucItem"/> class.
        /// </summary>
        /// <param name="jerkStrucParameterViewModel">The jerk structure parameter view model.</param>
        /// <param name="name">The name.</param>
        public JerkStrucItem(JerkStrucParameterViewModel jerkStrucParameterViewModel, string name)
        {
            _jerkStrucParameterViewModel = jerkStrucParameterViewModel;
            _name = name;
            // The value at construction becomes the baseline for IsDirty, so the parent's Value
            // must already be readable.
            ResetDirtyState();
        }

        // public Events
        public event EventHandler IsDirtyChanged;

        // public properties
        /// <summary>
        /// Determines whether the value is dirty.
        /// </summary>
        public bool IsDirty
        {
            // Compares the boxed values exactly, while SetValue skips writes within the
            // DoubleUtil.AreClose tolerance.
            get { return !Value.Equals(_originalValue); }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public object Value
        {
            get { return GetValue(); }
            set { SetValue(value); }
        }

        // public methods
        /// <summary>
        /// Raise the IsDirtyChanged event
        /// </summary>
        public void RaiseIsDirtyChanged()
        {
            // SetValue fires only PropertyChanged. IsDirtyChanged goes out only through this
            // method.
            EventHandler handler = IsDirtyChanged;
            handler?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Resets the dirty state.
        /// </summary>
        public void ResetDirtyState()
        {
            _originalValue = GetValue();
            FirePropertyChanged(() => IsDirty);
        }

        // private methods
        private object GetValue()
        {
            // The name chooses which field of the parent's JerkStruc this item stands for.
            switch (_name)
            {
                case "Cp": return _jerkStrucParameterViewModel.Value.Cp;
                case "Ori": return _jerkStrucParameterViewModel.Value.Ori;
                case "Ax": return _jerkStrucParameterViewModel.Value.Ax;
                default:
                    throw new System.IO.InvalidDataException("Name must be Cp, ORI1 or ORI2");
            }
        }

        private void SetValue(object value)
        {
            JerkStruc jerkStruc = _jerkStrucParameterViewModel.Value;
            switch (_name)
            {
                case "Cp":
                    // value must be a boxed double. Any other numeric type fails with
                    // InvalidCastException when it is unboxed.
                    if (DoubleUtil.AreClose(jerkStruc.Cp, (double)value))
                    {
                        // A value close enough to the current one is ignored, with no write and no
                        // notification.
                        return;
                    }
                    jerkStruc.Cp = (double)value;
                    break;
                case "Ori":
                    if (DoubleUtil.AreClose(jerkStruc.Ori, (double)value))
                    {
                        return;
                    }
                    jerkStruc.Ori = (double)value;
                    break;
                case "Ax":
                    if (jerkStruc.Ax.Equals(value))
                    {
                        return;
                    }
                    jerkStruc.Ax = (E6Axis)value;
                    break;
            }
            // The whole JerkStruc is written back through the parent's Value setter so that the
            // parent records the change.
            _jerkStrucParameterViewModel.Value = jerkStruc;

            FirePropertyChanged(() => Value);
            FirePropertyChanged(() => IsDirty);
        }
    }
}
