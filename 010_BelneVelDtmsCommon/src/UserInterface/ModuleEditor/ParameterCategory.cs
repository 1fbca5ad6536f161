namespace BelneVel.Dtms.Common.UserInterface.ModuleEditor
{
    /// <summary>
    /// Represents a category of parameters.
    /// </summary>
    public class ParameterCategory
    {
        /// <summary>
        /// Provides a display name for this category.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Specifies whether the category shall be visible in the GUI.
        /// </summary>
        public bool Hidden { get; set; }

        /// <summary>
        /// Provides a unique identification for this category.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Specifies the rendering order of categories. Categories with an small index will be displayed first.
        /// </summary>
        public uint Index { get; set; }

        /// <summary>
        /// Provides the paramaters associated with this category.
        /// </summary>
        public Parameter[] Parameters { get; set; }

        /// <summary>
        /// Provides an application dependend data that can be used to compare categories.
        /// </summary>
        public object Tag { get; set; }
    }
}
