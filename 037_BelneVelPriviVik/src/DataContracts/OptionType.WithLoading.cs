using BelneVel.CoreUtil.Attributes;

namespace BelneVel.PriviVik.DataContracts
{
    /// <summary>
    /// Option Type enum.
    /// </summary>
    public enum OptionType
    {
        /// <summary>
        /// Manual Option
        /// </summary>
        [LocalizedDescription("OptionTypeManual", typeof(BelneVel.PriviVik.Resources.Resources))]
        Manual,

        /// <summary>
        /// Integrated Option
        /// </summary>
        [LocalizedDescription("OptionTypeIntegrated", typeof(BelneVel.PriviVik.Resources.Resources))]
        Integrated,

        /// <summary>
        /// Hybrid Option
        /// </summary>
        [LocalizedDescription("OptionTypeHybrid", typeof(BelneVel.PriviVik.Resources.Resources))]
        Hybrid,

        /// <summary>
        /// Undefined Option.
        /// </summary>
        [LocalizedDescription("OptionTypeUndefined", typeof(BelneVel.PriviVik.Resources.Resources))]
        Undefined = 98,

        /// <summary>
        /// Loading information text.
        /// </summary>
        [LocalizedDescription("Loading", typeof(BelneVel.PriviVik.Resources.Resources))]
        Loading = 99
    }
}
