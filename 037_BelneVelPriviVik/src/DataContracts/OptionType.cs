using System.ComponentModel;

namespace BelneVel.PriviVik.DataContracts
{
    /// <summary>
    /// Represents the installation types option.
    /// </summary>
    public enum OptionType
    {
        /// <summary>
        /// Manual.
        /// </summary>
        [Description(@"Resources.Resources.OptionTypeManual")]
        Manual = 0,

        /// <summary>
        /// Integrated.
        /// </summary>
        [Description(@"Resources.Resources.OptionTypeIntegrated")]
        Integrated = 1,

        /// <summary>
        /// Hybrid.
        /// </summary>
        [Description(@"Resources.Resources.OptionTypeHybrid")]
        Hybrid = 2,

        /// <summary>
        /// Undefined.
        /// </summary>
        [Description(@"Resources.Resources.OptionTypeUndefined")]
        Undefined = 99
    }
}
