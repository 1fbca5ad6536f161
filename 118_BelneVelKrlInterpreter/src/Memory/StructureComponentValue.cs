/*
 * Holds one named structure component and stores assigned values converted to a CLR type derived
 * from its KRL data type. When the value is a nested structure or array, the component subscribes
 * to that child's ValueChanged, so inner edits reach the owner through OnValueChanged. Assigning a
 * structure to a structure, or a non-null value to an array, copies content into the existing
 * instance instead of replacing it.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Memory
{
    [DebuggerDisplay("{" + nameof(DebugInfo) + "}")]
    internal sealed class StructureComponentValue : IStructureComponentValue
    {
        /// <summary>
        /// A null value means the component is uninitialized.
        /// </summary>
        private object currentValue;

        public StructureComponentValue(string name, IKrlDataType dataType, object value)
        {
            this.Name = name ?? throw new ArgumentNullException(nameof(name));
            this.DataType = dataType;
            this.currentValue = value;
            // Resolved once here and reused by every later conversion; when it is null, SetValue
            // stores values exactly as given.
            this.TargetClrType = KrlConvert.GetTargetClrType(dataType);

            this.AttachEvents();
        }

        public bool IsInitialized => this.currentValue != null;

        public string DebugInfo => $"{this.Name}: {(!this.IsInitialized ? "(null)" : (currentValue is IConvertible convertibleValue ? convertibleValue.ToString(CultureInfo.InvariantCulture) : currentValue.ToString()))} [{(this.DataType != null ? this.DataType.GetName() : currentValue?.GetType().Name ?? "Unknown")}]";

        public IKrlDataType DataType { get; }

        public object GetValue()
        {
            return this.currentValue;
        }

        public void SetValue(object newValue)
        {
            // An equal value causes neither a change nor a notification.
            if (Equals(this.currentValue, newValue))
                return;

            // Detaching before the switch and attaching after it leaves the handler subscribed
            // exactly once, on whatever value is current afterwards.
            this.DetachEvents();

            switch (this.currentValue)
            {
                // The existing structure instance keeps its identity and receives the new content,
                // so holders of a reference to it see the new values.
                case IStructure structure when newValue is IStructure newStructure:
                    Structure.ExchangeStructureContent(structure, newStructure);
                    break;
                // Assigning null clears an array component, making it uninitialized.
                case IArray array when newValue == null:
                    this.currentValue = null;
                    break;
                case IArray array:
                    KrlArray.ExchangeArrayContent(array, newValue);
                    break;
                default:
                    this.currentValue = this.ConvertValue(newValue);
                    break;
            }

            this.AttachEvents();
            // OnValueChanged is invoked without a null check, so it must be set before the first
            // change.
            this.OnValueChanged();
        }

        public Action OnValueChanged { get; set; }

        private string Name { get; }

        private Type TargetClrType { get; }

        public override string ToString()
        {
            return currentValue is IConvertible convertibleValue
                ? convertibleValue.ToString(CultureInfo.InvariantCulture)
                : currentValue?.ToString() ?? string.Empty;
        }

        private void AttachEvents()
        {
            switch (this.currentValue)
            {
                case IStructure structure:
                    structure.ValueChanged += this.OnChildValueChanged;
                    break;
                case IArray array:
                    array.ValueChanged += this.OnChildValueChanged;
                    break;
            }
        }

        private object ConvertValue(object newValue)
        {
            return newValue == null || this.TargetClrType == null ? newValue : KrlConvert.ChangeType(newValue, this.TargetClrType);
        }

        private void DetachEvents()
        {
            switch (this.currentValue)
            {
                case IStructure structure:
                    structure.ValueChanged -= this.OnChildValueChanged;
                    break;
                case IArray array:
                    array.ValueChanged -= this.OnChildValueChanged;
                    break;
            }
        }

        private void OnChildValueChanged(object sender, EventArgs e)
        {
            this.OnValueChanged();
        }
    }
}
