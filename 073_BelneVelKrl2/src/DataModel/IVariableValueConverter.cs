/*
 * Converts a held value to T, reporting success through a bool.
 */
namespace BelneVel.Krl2.DataModel
{
    internal interface IVariableValueConverter
    {
        bool TryConvertValue<T>(out T value);
    }
}
