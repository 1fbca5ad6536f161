using System.Diagnostics.CodeAnalysis;

namespace BelneVel.Dtms.Base.UserInterface.DisplaySettings
{
    /// <summary>
    /// Windows screen scale settings
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1615:ElementReturnValueMustBeDocumented", Justification = "Reviewed.")]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Reviewed.")]
    public enum WindowsScreenSettings
    {
        /// <summary>
        /// Small display 96 Dpi
        /// </summary>
        Small = 96,

        /// <summary>
        /// Medium display 120 Dpi
        /// </summary>
        Medium = 120,

        /// <summary>
        /// Large display 144 Dpi
        /// </summary>
        Large = 144,

        /// <summary>
        /// Custom display higher than large (144 Dpi) 
        /// </summary>
        Custom = 0
    }
}
