using System.Collections.ObjectModel;

namespace BelneVel.Interfaces.Safety
{
    /// <summary>
    /// Safety value chosen from a fixed list of options. The underlying value is the selected
    /// option's uint value.
    /// </summary>
    public interface IEnumValueData : ITypedValueData<uint>
    {
        #region Properties

        /// <summary>
        /// The selection seen as a boolean, for two-state settings.
        /// </summary>
        bool CurrentBoolValue { get; set; }

        /// <summary>
        /// Gets and sets the current selection
        /// </summary>
        IEnumValue CurrentEnumValue { get; set; }

        /// <summary>
        /// Gets the default selection
        /// </summary>
        IEnumValue DefaultEnumValue { get; }

        /// <summary>
        /// Gets a list of all <see cref="IEnumValue"/> this type can represent
        /// </summary>
        ReadOnlyCollection<IEnumValue> EnumValues { get; }
        
        #endregion Properties

    }
}
