namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// The DEF or DEFFCT keyword of a function.
    /// </summary>
    public interface IKrlDef : IKrlNode
    {
    }
}
