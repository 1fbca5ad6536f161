using LANDALIA_SDIOParamLib;

namespace BelneVel.SafetyConfig.Common.Descriptions.Model
{
    /// <summary>
    ///     The ParameterURange class represents a parameter with an unsigned range parameter type in a SAFEGRID safety
    ///     device description.
    /// </summary>
    public class ParameterURange : Parameter
    {
        internal ParameterURange(Group owner, SDIODEVICE_PARAM paramStruct,
            SDIODEVICE_PARAM_URANGE unsignedRangeStruct)
            : base(owner, paramStruct)
        {
            // Only the unsigned-range struct is kept beside the base struct; this type has no
            // accuracy.
            URangeStruct = unsignedRangeStruct;
        }

        /// <summary>
        ///     Gets the default value of the parameter.
        /// </summary>
        public override object DefaultValue
        {
            // Boxed in the type of ulDefault, so callers must unbox to that exact type.
            get { return URangeStruct.ulDefault; }
        }

        /// <summary>
        ///     Gets the underlying SDIO struct for this ParameterURange object.
        /// </summary>
        public SDIODEVICE_PARAM_URANGE URangeStruct { get; private set; }
    }
}
