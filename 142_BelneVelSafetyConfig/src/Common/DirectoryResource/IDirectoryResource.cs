namespace BelneVel.SafetyConfig.Common.DirectoryResource
{
    using System;

    /// <summary>
    /// A directory that is released on dispose.
    /// </summary>
    public interface IDirectoryResource : IDisposable
    {
        /// <summary>
        /// Valid only until Dispose releases the directory.
        /// </summary>
        string DirectoryPath { get; }
    }
}
