namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// The SLIN_REL spline motion.
    /// </summary>
    public interface IKrlSLinRelStatement : IKrlRelativeSplineStatement
    {
    }
}
