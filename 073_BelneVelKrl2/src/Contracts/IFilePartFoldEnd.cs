namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// The end of a fold at file level.
    /// </summary>
    public interface IFilePartFoldEnd : IKrlFilePart
    {
    }
}
