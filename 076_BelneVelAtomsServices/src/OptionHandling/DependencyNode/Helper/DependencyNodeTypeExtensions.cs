using System;

namespace BelneVel.AtomsServices.OptionHandling.DependencyNode.Helper
{
    public static class DependencyNodeTypeExtensions
    {
        /// <summary>
        /// Helper method to check if an enum has certain flag.
        /// </summary>
        /// <param name="item">Enum to check</param>
        /// <param name="flag">Flag to check for</param>
        /// <returns>True, if the enum has the specified flag, otherwise - False</returns>
        public static bool HasFlag(this DependencyNodeType item, DependencyNodeType flag)
        {
            // A zero flag always counts as present, since any value masked with zero equals zero.
            return (item & flag) == flag;
        }
    }
}
