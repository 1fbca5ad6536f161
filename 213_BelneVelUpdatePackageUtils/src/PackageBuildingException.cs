/*
 * Signals a package or job build that the logic refuses to carry out, such as an existing output
 * without the overwrite option.
 */
using System;

namespace BelneVel.Update.PackageUtils
{
    [Serializable]
    public class PackageBuildingException : Exception
    {
        public PackageBuildingException(string message)
            : base(message)
        {
        }
    }
}
