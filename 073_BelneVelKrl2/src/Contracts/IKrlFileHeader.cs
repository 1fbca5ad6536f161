namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// A header line (&ACCESS, &REL ...) of a KRL file.
    /// </summary>
    public interface IKrlFileHeader : IKrlFilePart
    {
    }
}
