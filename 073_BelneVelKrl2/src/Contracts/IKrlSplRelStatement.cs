namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// The SPL_REL spline segment.
    /// </summary>
    public interface IKrlSplRelStatement : IKrlRelativeSplineStatement
    {
    }
}
