namespace BelneVel.UpdateManager.Utils
{
    /// <summary>
    /// Interface used for testability and dependency injection of <see cref="System.IO.Path"/>
    /// </summary>
    public interface IPath
    {
        /// <summary>
        /// Wraps path building and comparison so tests can stand in for them.
        /// </summary>
        string Combine(string firstPath, string secondPath);

        string Combine(params string[] paths);
        
        string GetExtension(string fullName);
        
        string GetFileNameWithoutExtension(string file);

        string GetFullPath(string path);

        /// <summary>
        /// Compares two paths.
        /// </summary>
        bool PathEquals(string path1, string path2);
    }
}
