namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// The SLIN_REL segment of a spline block.
    /// </summary>
    public interface IKrlSplLinRelStatement : IKrlRelativeSplineSegment
    {
    }
}
