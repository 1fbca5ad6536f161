using System.Collections.ObjectModel;

namespace BelneVel.Interfaces.Safety
{
    /// <summary>
    /// Defines an selectable value for a <see cref="IEnumValueData"/>
    /// </summary>
    public interface IEnumValue
    {
        /// <summary>
        /// Gets the parameters this value disables
        /// </summary>
        ReadOnlyCollection<string> DisableParams { get; }

        /// <summary>
        /// Gets the parameters this value forces enabled
        /// </summary>
        ReadOnlyCollection<string> ForceEnableParams { get; }

        /// <summary>
        /// Gets a value indicating whether this value is the default selection
        /// </summary>
        bool IsDefault { get; }

        /// <summary>
        /// Gets the label displayed for this value
        /// </summary>
        string Label { get; }

        /// <summary>
        /// Gets the tag defining this value
        /// </summary>
        string Tag { get; }

        /// <summary>
        /// Gets the uint value
        /// </summary>
        uint Value { get; }
    }
}
