namespace BelneVel.WorkVisual.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Strongly typed access to the strings of Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get { return resourceMan ?? (resourceMan = new ResourceManager("BelneVel.WorkVisual.Properties.Resources", typeof(Resources).Assembly)); }
        }

        /// <summary>
        /// Null: the current UI culture is used.
        /// </summary>
        internal static CultureInfo Culture { get; }

        internal static string ErrorUserCategoryNotDefined
        {
            get { return ResourceManager.GetString("ErrorUserCategoryNotDefined", Culture); }
        }
    }
}
