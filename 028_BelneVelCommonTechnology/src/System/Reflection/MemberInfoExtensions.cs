namespace System.Reflection
{
    using System.Linq;

    /// <summary>
    ///     Extensions for the <see cref="MemberInfo"/> type.
    /// </summary>
    public static class MemberInfoExtensions
    {
        #region Public Methods and Operators

        /// <summary>
        ///     Gets the specified Attribute from member, or null, if the attribute is not present.
        /// </summary>
        /// <typeparam name="T">
        ///     The type of the attribute to retrieve
        /// </typeparam>
        /// <param name="element">
        ///     The element to search it's attribute in.
        /// </param>
        /// <returns>
        ///     The value of the specified attribute.
        /// </returns>
        public static T GetAttribute<T>(this MemberInfo element) where T : Attribute
        {
            // Passing inherit=true also finds attributes declared on base members. If several
            // attributes match, the first one returned wins.
            return CustomAttributeExtensions.GetCustomAttributes<T>(element, true).FirstOrDefault();
        }

        /// <summary>
        ///     Gets the specified Attribute from member.
        /// </summary>
        /// <typeparam name="T">
        ///     The type of the attribute to retrieve
        /// </typeparam>
        /// <param name="element">
        ///     The element to search it's attribute in.
        /// </param>
        /// <returns>
        ///     The value of the specified attribute.
        /// </returns>
        /// <exception cref="InvalidOperationException">
        ///     If the element does not have the specified attribute.
        /// </exception>
        public static T GetAttributeAndThrowIfNotExisting<T>(this MemberInfo element) where T : Attribute
        {
            var customAttribute = element.GetAttribute<T>();

            if (customAttribute == null)
            {
                // The message names both the attribute type and the member, so the failing
                // declaration can be located.
                throw new InvalidOperationException(
                    "No attribute of type " + typeof(T) + " was found on " + element);
            }

            return customAttribute;
        }

        /// <summary>
        ///     Gets a value indicating whether the member is decorated with the specified attribute (or a derived attribute).
        /// </summary>
        /// <typeparam name="T">
        ///     The type of the attribute to check for.
        /// </typeparam>
        /// <param name="element">The element to search it's attribute in.</param>
        /// <returns>The value indicating whether the member is decorated with the specified attribute.</returns>
        public static bool IsDecoratedWithAttribute<T>(this MemberInfo element) where T : Attribute
        {
            // Attribute.IsDefined also matches attribute types derived from T, and it searches
            // inherited members by default.
            return Attribute.IsDefined(element, typeof(T));
        }

        #endregion
    }
}
