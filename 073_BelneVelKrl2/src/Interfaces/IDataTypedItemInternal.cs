/*
 * Internal write access to the data type IDataTypedItem only reads.
 */
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Interfaces
{
    internal interface IDataTypedItemInternal : IDataTypedItem
    {
        void SetType(IKrlDataType dataType);
    }
}
