using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Interfaces
{
    /// <summary>
    /// An item with a KRL data type.
    /// </summary>
    public interface IDataTypedItem
    {
        /// <summary>
        /// KRL data type of the item, read-only to callers.
        /// </summary>
        IKrlDataType Type { get; }
    }
}
