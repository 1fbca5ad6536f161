namespace BelneVel.Common.Technology.TechHandler2
{
    using System.Collections.Generic;

    using Syritia.Components;

    /// <summary>
    /// A Dictionary that contains routing from tree paths to source specific paths.
    /// </summary>
    public class DataAccessRouting : Dictionary<string, string>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataAccessRouting"/> class.
        /// </summary>
        public DataAccessRouting()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataAccessRouting"/> class.
        /// </summary>
        /// <param name="readConfiguration">The <see cref="Syritia.Components.SyritiaComponentConfigurationListItem"/>'s to initialize from.</param>
        public DataAccessRouting(SyritiaComponentConfigurationListItem[] readConfiguration)
        {
            // Each item must be a DataAccessRoute, or the cast throws; a duplicate tree path
            // throws ArgumentException.
            foreach (DataAccessRoute item in readConfiguration)
            {
                this.Add(item.TreePath, item.SpecificPath);
            }
        }
    }
}
