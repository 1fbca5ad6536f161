/*
 * Holds one REAL component of a structure as a nullable double, where null means not initialized.
 * SetValue converts incoming values to double and calls OnValueChanged only when the stored value
 * changes.
 */
namespace BelneVel.KrlInterpreter.Memory
{
    using BelneVel.Krl2.Contracts;
    using BelneVel.Krl2.ObjectModel;
    using System;
    using System.Diagnostics;
    using System.Globalization;

    [DebuggerDisplay("{DebugInfo}")]
    internal sealed class StructureRealComponentValue : IStructureComponentValue
    {
        private double? currentValue;

        public StructureRealComponentValue(string name, double? value = null)
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));
            currentValue = value;
        }

        public bool IsInitialized => currentValue.HasValue;

        public string DebugInfo
        {
            get
            {
                string value = currentValue.HasValue ? currentValue.Value.ToString(CultureInfo.InvariantCulture) : "(null)";


                return Name + ": " + value + " [REAL]";
            }
        }

        public IKrlDataType DataType => BaseDataType.Real;

        public Action OnValueChanged { get; set; }

        public object GetValue()
        {
            return currentValue;
        }

        public void SetValue(object newValue)
        {
            // The comparison is made between boxed values before conversion: storing 1.0 over 1.0
            // returns early, but an int 1 over 1.0 does not match, so it converts to the same
            // number and still calls back.
            if (object.Equals(currentValue, newValue))
            {
                return;
            }

            // Passing null clears the value, so IsInitialized becomes false again.
            currentValue = newValue != null ? KrlConvert.ChangeType<double>(newValue) : null;
            OnValueChanged?.Invoke();
        }

        private string Name { get; }

        public override string ToString()
        {
            return currentValue?.ToString(CultureInfo.InvariantCulture) ?? currentValue.ToString();
        }
    }
}
