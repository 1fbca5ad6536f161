/*
 * Base contract for constant nodes: their data type and their value returned as object.
 */
namespace BelneVel.Krl2.Contracts
{
    public interface IKrlConstant : IKrlNode
    {
        IKrlDataType GetDataType();

        object GetValue();
    }
}
