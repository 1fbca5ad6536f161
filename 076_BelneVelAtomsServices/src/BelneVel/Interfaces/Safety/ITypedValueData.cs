/*
 * Adds a typed Value, its default and a formatter to IValueData.
 */
namespace BelneVel.Interfaces.Safety
{
    public interface ITypedValueData<T> : IValueData
    {
        T DefaultValue { get; }
        T Value { get; set; }

        string FormatValue(T value);
    }
}
