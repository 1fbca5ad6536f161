/*
 * Stores an INT structure component as a nullable int, where no value means uninitialized, with a
 * fixed INT data type and a change callback.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.KrlInterpreter.Memory
{
    [DebuggerDisplay("{" + nameof(DebugInfo) + "}")]
    internal sealed class StructureIntComponentValue : IStructureComponentValue
    {
        private int? currentValue;

        public StructureIntComponentValue(string name, int? value = null)
        {
            this.Name = name ?? throw new ArgumentNullException(nameof(name));
            this.currentValue = value;
        }

        public bool IsInitialized => this.currentValue.HasValue;

        public string DebugInfo => $"{this.Name}: {(this.currentValue.HasValue ? this.currentValue.Value.ToString(CultureInfo.InvariantCulture) : "(null)")} [INT]";

        public IKrlDataType DataType => BaseDataType.Int;

        public Action OnValueChanged { get; set; }

        public object GetValue()
        {
            return this.currentValue;
        }

        public void SetValue(object newValue)
        {
            // The boxed int is compared with the raw argument, so boxed 5 against 5 returns early.
            // 5.0 is not equal, so it is converted, stored as 5 and still raises the callback.
            if (Equals(this.currentValue, newValue))
                return;

            // A non-null value goes through KrlConvert.ChangeType<int>; null makes the component
            // uninitialized.
            this.currentValue = newValue != null ? new int?(KrlConvert.ChangeType<int>(newValue)) : new int?();
            this.OnValueChanged?.Invoke();
        }

        private string Name { get; }

        public override string ToString()
        {
            // An int? with a value boxes to an IConvertible int; without one, Nullable's ToString
            // returns an empty string.
            return currentValue is IConvertible convertibleValue
                ? convertibleValue.ToString(CultureInfo.InvariantCulture)
                : currentValue.ToString();
        }
    }
}
