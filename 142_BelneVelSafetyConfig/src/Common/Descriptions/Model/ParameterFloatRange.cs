using LANDALIA_SDIOParamLib;

namespace BelneVel.SafetyConfig.Common.Descriptions.Model
{
    /// <summary>
    ///     The ParameterFloatRange class represents a parameter with a float range parameter type in a SAFEGRID safety device
    ///     description.
    /// </summary>
    public class ParameterFloatRange : Parameter
    {
        /// <summary>
        /// Accuracy is stored as passed in and is not checked against the struct.
        /// </summary>
        internal ParameterFloatRange(Group owner, SDIODEVICE_PARAM paramStruct,
            SDIODEVICE_PARAM_FLOAT floatStruct, int accuracy)
            : base(owner, paramStruct)
        {
            FloatStruct = floatStruct;
            Accuracy = accuracy;
        }

        /// <summary>
        ///     Gets the accuracy of the parameter.
        /// </summary>
        public int Accuracy { get; private set; }

        /// <summary>
        ///     Gets the default value of the parameter.
        /// </summary>
        public override object DefaultValue
        {
            // Boxed in the type of fDefault, so callers must unbox to that exact type.
            get { return FloatStruct.fDefault; }
        }

        /// <summary>
        ///     Gets the underlying SDIO struct for this ParameterFloatRange object.
        /// </summary>
        public SDIODEVICE_PARAM_FLOAT FloatStruct { get; private set; }
    }
}
