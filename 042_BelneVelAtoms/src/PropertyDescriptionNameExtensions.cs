namespace BelneVel.Atoms
{
    /// <summary>
    /// Names of properties that are addressed by a path ("Node/Sub/Name").
    /// </summary>
    public static class PropertyDescriptionNameExtensions
    {
        /// <summary>
        /// The last part of the property's name (the name without its node path).
        /// </summary>
        public static string SimpleName(this IPropertyDescription property)
        {
            var name = property.Name ?? string.Empty;
            var index = name.LastIndexOfAny(new[] { '/', '\\' });
            return index < 0 ? name : name.Substring(index + 1);
        }
    }
}
