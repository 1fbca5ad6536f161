namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// A keyword such as DEFDAT or ENDDAT.
    /// </summary>
    public interface IKrlKeyword : IKrlNode
    {
    }
}
