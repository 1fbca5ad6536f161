namespace LanviTix.Properties
{
    /// <summary>
    /// Provides translated names for properties and categories.
    /// </summary>
    public class PropertyTranslation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyTranslation"/> class.
        /// </summary>
        public PropertyTranslation()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyTranslation"/> class.
        /// </summary>
        public PropertyTranslation(string displayName)
        {
            // Group, category and description stay null unless set later.
            DisplayName = displayName;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyTranslation"/> class.
        /// </summary>
        public PropertyTranslation(string displayName, string group, string category)
        {
            DisplayName = displayName;
            Group = group;
            Category = category;
        }

        /// <summary>
        /// Gets or sets the display name of the property.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the group.
        /// </summary>
        public string Group { get; set; }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        public string Category { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets if the property should be hidden
        /// </summary>
        public bool IsHidden { get; set; }
    }
}
