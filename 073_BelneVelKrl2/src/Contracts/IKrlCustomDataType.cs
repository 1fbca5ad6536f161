namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// A data type declared by an ENUM or STRUC.
    /// </summary>
    public interface IKrlCustomDataType : IKrlDataType
    {
    }
}
