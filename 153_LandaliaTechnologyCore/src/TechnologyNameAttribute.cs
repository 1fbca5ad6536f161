using System;

namespace Landalia.TechnologyCore
{
    /// <summary>
    /// Represents an attribute which may be used for a <see cref="ITechnology"/> instance to define
    /// its display name.
    /// </summary>
    public class TechnologyNameAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TechnologyNameAttribute"/> class.
        /// </summary>
        /// <param name="technologyName">Name of the technology.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="technologyName"/> is <c>null</c>.
        /// </exception>
        public TechnologyNameAttribute(string technologyName)
        {
            // A null name is rejected, but empty or blank names pass through unchanged.
            TechnologyName = technologyName ?? throw new ArgumentNullException(nameof(technologyName));
        }

        /// <summary>
        /// Gets the display name of a technology.
        /// </summary>
        public string TechnologyName { get; }
    }
}
