namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// A constant after CASE in a SWITCH statement.
    /// </summary>
    public interface IKrlSwitchConstant : IKrlNode
    {
    }
}
