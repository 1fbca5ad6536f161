namespace BelneVel.Krl2.Io
{
    /// <summary>
    /// Decides whether a path can be handled.
    /// </summary>
    public interface IAdditionalFileSystemIdHandler
    {
        /// <summary>
        /// Decides by hint path whether this handler takes it.
        /// </summary>
        bool CanHandle(string hintPath);
    }
}
