/*
 * Bit length and display text; DataTypeFactory matches display text case-insensitively.
 */
namespace LanviTix.FieldBus.Interfaces
{
    public interface IDataType
    {
        uint BitLength { get; }
        string DisplayText { get; }
    }
}
