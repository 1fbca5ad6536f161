using System.Collections.ObjectModel;
using LANDALIA_SDIOParamLib;
using BelneVel.Interfaces.Safety;

namespace BelneVel.SafetyConfig.Common.Descriptions.Model
{
    /// <summary>
    ///     The EnumValue class represents a single enum value for an EnumParameter in a safety device description.
    /// </summary>
    public class EnumValue : IEnumValue
    {
        /// <summary>
        ///     List of strings with parameter IDs of parameters that must be disabled for this EnumValue.
        /// </summary>
        private readonly ReadOnlyCollection<string> disableParams;

        /// <summary>
        ///     List of strings with parameter IDs of parameters that must be forced to enable for this EnumValue.
        /// </summary>
        private readonly ReadOnlyCollection<string> forceEnableParams;

        /// <summary>
        ///     The SDIODEVICE_PARAM_ENUM struct struct belonging to this EnumValue object.
        /// </summary>
        private SDIODEVICE_PARAM_ENUM enumStruct;

        /// <summary>
        ///     Constructs a new EnumValue object.
        /// </summary>
        /// <param name="enumStruct">An SDIODEVICE_PARAM_ENUM struct.</param>
        /// <param name="forceEnableParams">A list of forced enabled ReadOnlyCollection&lt;string&gt; parameters ids.</param>
        /// <param name="disableParams">A list of disabled ReadOnlyCollection&lt;string&gt; parameters ids.</param>
        /// <param name="tag">Tag belonging to this enum element.</param>
        internal EnumValue(SDIODEVICE_PARAM_ENUM enumStruct, ReadOnlyCollection<string> forceEnableParams,
            ReadOnlyCollection<string> disableParams, string tag)
        {
            // The collections are stored as passed in; a null argument makes the matching property
            // return null.
            this.enumStruct = enumStruct;
            this.forceEnableParams = forceEnableParams;
            this.disableParams = disableParams;
            // EnumValue declares its own Tag because it does not derive from DescriptionElement.
            Tag = tag;
        }

        /// <summary>
        ///     Gets a list of strings with parameter IDs of parameters that must be disabled for this EnumValue.
        /// </summary>
        public ReadOnlyCollection<string> DisableParams
        {
            get { return disableParams; }
        }

        /// <summary>
        ///     Gets a list of strings with parameter IDs of parameters that must be forced to enable for this EnumValue.
        /// </summary>
        public ReadOnlyCollection<string> ForceEnableParams
        {
            get { return forceEnableParams; } 
        }

        /// <summary>
        ///     Gets a value whether this EnumValue is the default value of the EnumParameter.
        /// </summary>
        public bool IsDefault
        {
            // Any nonzero bDefault counts as default, not only 1.
            get { return enumStruct.bDefault != 0; }
        }

        /// <summary>
        ///     Gets the label belonging to this EnumValue.
        /// </summary>
        public string Label
        {
            // May be null; ToString prints "null" in that case.
            get { return enumStruct.szLabel; }
        }

        /// <summary>
        ///     Gets the tag affiliated with this object if any.
        /// </summary>
        public string Tag { get; internal set; }

        /// <summary>
        ///     Gets the value belonging to this EnumValue.
        /// </summary>
        public uint Value
        {
            get { return enumStruct.ulValue; }
        }

        /// <summary>
        ///     Gets the underlying SDIO struct for this EnumValue object.
        /// </summary>
        public SDIODEVICE_PARAM_ENUM EnumStruct
        {
            get { return enumStruct; }
        }

        /// <summary>
        ///     Gets a string that represents the current EnumValue object.
        /// </summary>
        /// <returns>String representation of the EnumValue object.</returns>
        public override string ToString()
        {
            // Example: Value 2 with label "Off" gives "Value=2, Label=Off"; with a null label it
            // gives "Value=2, Label=null".
            return string.Format("Value={0}, Label={1}", Value, Label ?? "null");
        }
    }
}
