/*
 * Derives a target identifier as the text before the first ';' of its connection string; for
 * example, "a;b" gives "a", and a string without ';' is returned whole.
 */
using JetBrains.Annotations;

using BelneVel.WorkOnline.Contracts;

namespace BelneVel.WorkOnline.Connections
{
    public static class ConnectionTargetExtensions
    {
        [NotNull]
        public static string GetIdentifier(this IConnectionTarget target)
        {
            return target.GetConnectionDescription().ConnectionString.Split(new char[]{';'})[0];
        }
    }
}
