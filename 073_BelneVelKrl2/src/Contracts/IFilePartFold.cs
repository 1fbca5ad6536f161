namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// A fold opened at file level.
    /// </summary>
    public interface IFilePartFold : IKrlFilePart
    {
    }
}
