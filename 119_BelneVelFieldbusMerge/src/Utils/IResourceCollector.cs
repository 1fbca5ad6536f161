namespace BelneVel.FieldbusMerge.Utils
{
    using BelneVel.Dtms.Common.Helpers;

    /// <summary>
    /// Turns a localized name attribute into the text shown for a variable.
    /// </summary>
    public interface IResourceCollector
    {
        /// <summary>
        /// Gets the name of the variable localized.
        /// </summary>
        /// <param name="localizedNameInfo">The localized name information.</param>
        string GetVariableLocalizedName(LocalizedNameAttribute localizedNameInfo);
    }
}
