using System;
using System.ComponentModel;
using BelneVel.AtomsServices.Interfaces.KinematicMachineServices;

namespace BelneVel.KinematicTransformations
{
    /// <summary>
    /// One editable value of a motion specifier (e.g. the status or turn of a six-axis posture);
    /// writing it hands the value to the specifier.
    /// </summary>
    internal class MotionSpecifierProperty : IMotionSpecifierProperty
    {
        private readonly Action<object> setter;
        private object value;

        public MotionSpecifierProperty(string displayName, Type type, object value, Action<object> setter)
        {
            DisplayName = displayName;
            Type = type;
            this.value = value;
            this.setter = setter;
        }

        public object Value
        {
            get { return value; }
            set
            {
                this.value = value;
                setter?.Invoke(value);
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value)));
            }
        }

        public Type Type { get; set; }

        public string DisplayName { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
