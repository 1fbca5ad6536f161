namespace BelneVel.WorkOnline.FileOperationsUtil
{
    /// <summary>
    /// Path comparison on strings, as <see cref="Normalize.ArePathsEqual"/> does it.
    /// </summary>
    public static class PathExtensions
    {
        /// <summary>
        /// True when both paths name the same place, ignoring case and trailing separators.
        /// </summary>
        public static bool ArePathsEqual(this string path1, string path2)
        {
            return Normalize.ArePathsEqual(path1, path2);
        }
    }
}
