using System;
using System.Linq;

namespace LanviTix.Utils.Reflection
{
    /// <summary>
    /// Extension methods for <see cref="System.Type"/>.
    /// </summary>
    public static class TypeExtensions
    {
        /// <summary>
        /// Returns <c>true</c> if the type is the same type,
        /// subclass of <paramref name="ofType"/>,
        /// or implements the interface <paramref name="ofType"/>.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="ofType">Check if the type is of this type.</param>
        /// <returns><c>true</c> if the type is the same, subclass or implements the interface of provided type.</returns>
        /// <exception cref="ArgumentNullException">When <paramref name="type" /> or <paramref name="ofType" /> is null.</exception>
        public static bool IsTypeOrSubTypeOf(this Type type, Type ofType)
        {
            // Both arguments are required; no null is treated as a match.
            if (type is null)
            {
                throw new ArgumentNullException(nameof(type));
            }

            if (ofType is null)
            {
                throw new ArgumentNullException(nameof(ofType));
            }

            if (type == ofType)
            {
                return true;
            }

            // Interfaces are checked against the implemented interface list, since IsSubclassOf is
            // false for them; generic type definitions do not match constructed types.
            return ofType.IsInterface ? type.GetInterfaces().Contains(ofType) : type.IsSubclassOf(ofType);
        }
    }
}
