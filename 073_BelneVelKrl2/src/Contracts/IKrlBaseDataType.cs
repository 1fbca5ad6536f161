/*
 * Data type contract that identifies its type through a single BaseTypeEnum value.
 */
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlBaseDataType : IKrlDataType
    {
        BaseTypeEnum Type { get; }
    }
}
