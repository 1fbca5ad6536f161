namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// A part of a TIME_BLOCK inside a spline block.
    /// </summary>
    public interface IKrlTimeBlock : IKrlNode
    {
    }
}
