namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// The equal sign of an assignment or initialisation.
    /// </summary>
    public interface IKrlEqualSign : IKrlNode
    {
    }
}
