/*
 * Immutable pairing of a value with its unit string. As a readonly struct, copies always carry
 * both fields together.
 */
using LanviTix.SafetyConfiguration.Contracts;

namespace LanviTix.SafetyConfiguration
{
    internal readonly struct ValueObject<T> : IValueObject<T>
    {
        public ValueObject(T value, string unit)
        {
            Value = value;
            Unit = unit;
        }

        public string Unit { get; }

        public T Value { get; }
    }
}
