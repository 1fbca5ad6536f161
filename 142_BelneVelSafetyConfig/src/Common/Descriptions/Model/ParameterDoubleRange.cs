using LANDALIA_SDIOParamLib;

namespace BelneVel.SafetyConfig.Common.Descriptions.Model
{
    /// <summary>
    ///     The ParameterDoubleRange class represents a parameter with a double range parameter type in a SAFEGRID safety device
    ///     description.
    /// </summary>
    public class ParameterDoubleRange : Parameter
    {
        /// <summary>
        /// Accuracy is stored as passed in and is not checked against the struct.
        /// </summary>
        internal ParameterDoubleRange(Group owner, SDIODEVICE_PARAM paramStruct,
            SDIODEVICE_PARAM_DOUBLE doubleStruct, int accuracy)
            : base(owner, paramStruct)
        {
            DoubleStruct = doubleStruct;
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
            // Boxed in the type of dDefault, so callers must unbox to that exact type.
            get { return DoubleStruct.dDefault; }
        }

        /// <summary>
        ///     Gets the underlying SDIO struct for this ParameterDoubleRange object.
        /// </summary>
        public SDIODEVICE_PARAM_DOUBLE DoubleStruct { get; private set; }
    }
}
