using LANDALIA_SDIOParamLib;

namespace BelneVel.SafetyConfig.Common.Descriptions.Model
{
    /// <summary>
    ///     The ParameterSRange class represents a parameter with a signed range parameter type in a SAFEGRID safety device
    ///     description.
    /// </summary>
    public class ParameterSRange : Parameter
    {
        internal ParameterSRange(Group owner, SDIODEVICE_PARAM paramStruct,
            SDIODEVICE_PARAM_SRANGE signedRangeStruct)
            : base(owner, paramStruct)
        {
            // Only the signed-range struct is kept beside the base struct; this type has no
            // accuracy.
            SRangeStruct = signedRangeStruct;
        }

        /// <summary>
        ///     Gets the default value of the parameter.
        /// </summary>
        public override object DefaultValue
        {
            // Boxed in the type of lDefault, so callers must unbox to that exact type.
            get { return SRangeStruct.lDefault; }
        }

        /// <summary>
        ///     Gets the underlying SDIO struct for this ParameterSRange object.
        /// </summary>
        public SDIODEVICE_PARAM_SRANGE SRangeStruct { get; private set; }
    }
}
