namespace BelneVel.Atoms.Device
{
    using System.Globalization;

    /// <summary>
    /// Naming of the elements of a resource list.
    /// </summary>
    public static class ResourceListDescriptionExtensions
    {
        /// <summary>
        /// The display name of the element at <paramref name="index"/>: every "%n%" of the display name
        /// pattern (the target name pattern when there is none) replaced by the index.
        /// </summary>
        public static string GetResourceListElementDisplayName(this IResourceListDescription description, int index)
        {
            string pattern = string.IsNullOrEmpty(description.DisplayNamePattern) ? description.TargetNamePattern : description.DisplayNamePattern;
            return (pattern ?? string.Empty).Replace("%n%", index.ToString(CultureInfo.InvariantCulture));
        }
    }
}
