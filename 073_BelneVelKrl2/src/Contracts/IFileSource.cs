namespace BelneVel.Krl2.Contracts
{
    using System.IO;

    /// <summary>
    /// Abstract file source; content is read through OpenRead rather than straight from FullPath.
    /// </summary>
    public interface IFileSource
    {
        string FullPath { get; }

        // HINT: so we are independent from the source, may be embedded, not static  
        Stream OpenRead();
    }
}
