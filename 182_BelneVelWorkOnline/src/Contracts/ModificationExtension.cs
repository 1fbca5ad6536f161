using System;
using JetBrains.Annotations;

namespace BelneVel.WorkOnline.Contracts
{
    /// <summary>
    /// Extension for <see cref="Modification"/> objects.
    /// Delivers methods that query specific Calculation based on the information delivered by the specific modification.
    /// </summary>
    public static class ModificationExtension
    {
        /// <summary>
        /// Query the connection target path of the specific modification.
        /// </summary>
        /// <param name="modification">The modification that contains the information to calculate the connection target path.</param>
        /// <returns>
        /// The absolute path on the data provider.
        /// </returns>
        public static string ConnectionTargetPath([NotNull] this Modification modification)
        {
            if (modification == null)
            {
                throw new ArgumentNullException("modification");
            }

            if (modification.Parent == null)
            {
                throw new ArgumentException("Modification must have a parent!");
            }

            // Joins the parent's OriginalPath, not its current path, with the item's current name.
            // KnownMirrors.Combine puts a separator after a bare mirror root such as KRC:.
            return KnownMirrors.Combine(modification.Parent.OriginalPath, modification.CurrentName);
        }
    }
}
