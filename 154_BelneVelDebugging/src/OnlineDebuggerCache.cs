namespace BelneVel.Debugging
{
    /// <summary>
    /// Builds entries instead of storing them. Any non-empty path succeeds, so with this cache the
    /// ".src" and ".sub" fallbacks in KrcInterpreter are never reached.
    /// </summary>
    public class OnlineDebuggerCache : IDebuggerCache
    {
        #region Implementation of IDebuggerCache

        /// <summary>
        /// Tries to get debugger info with given <paramref name="interpreterPath"/>.
        /// </summary>
        /// <param name="interpreterPath">The program path as it is reported by interpreter.</param>
        /// <param name="debuggerInfo">The debugger info.</param>
        /// <returns>
        /// True if data is in cache
        /// </returns>
        public bool TryGet(string interpreterPath, out DebuggerInfo debuggerInfo)
        {
            debuggerInfo = null;
            if (string.IsNullOrEmpty(interpreterPath))
            {
                return false;
            }

            // For example, "R1/Prog" becomes "KRC:R1/Prog". That value is used as both the local
            // and the repository path, with no line offset.
            string path = string.Format("KRC:{0}", interpreterPath);
            debuggerInfo = new DebuggerInfo
            {
                LineOffset = 0,
                Path = path,
                RepositoryPath = path,
            };

            return true;
        }

        #endregion
    }
}
