using System;

namespace BelneVel.Contracts.FileHandling
{
    /// <summary>
    /// Default file IO mirror. Maps the CONFIG: prefix to its local mirror directory.
    /// </summary>
    public class DefaultMirrors : IMirrors
    {
        private static readonly IMirrors instance = new DefaultMirrors();
        private const string config = @"CONFIG:";
        private const string configMirror = @"C:\KRC\ROBOTER\CONFIG";

        /// <exclude/>
        public string Collapse(string path)
        {
            // Case-insensitive prefix test. Paths outside the mirror are returned unchanged.
            if (path.StartsWith(configMirror, StringComparison.InvariantCultureIgnoreCase))
            {
                // Example: "C:\KRC\ROBOTER\CONFIG\a.xml" becomes "CONFIG:\\a.xml". Leading slashes
                // are trimmed first, so "CONFIG\/a.xml" gives the same result.
                return string.Format(@"CONFIG:\\{0}", path.Remove(0, configMirror.Length).TrimStart('\\', '/'));
            }
            return path;
        }

        /// <exclude/>
        public string Expand(string path)
        {
            if (path.StartsWith(config, StringComparison.InvariantCultureIgnoreCase))
            {
                // Example: "config:/a.xml" becomes "C:\KRC\ROBOTER\CONFIG\\a.xml". The format is
                // verbatim, so both backslashes stay.
                return string.Format(@"{0}\\{1}", configMirror, path.Remove(0, config.Length).TrimStart('\\', '/'));
            }
            return path;
        }

        /// <summary>
        /// Singleton implementation. Access exiting mirrors instance.
        /// </summary>
        public static IMirrors Instance 
        {
            // One shared instance; the class holds no state.
            get { return instance; }
        }
    }
}
