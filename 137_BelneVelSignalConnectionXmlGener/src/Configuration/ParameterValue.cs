/*
 * Holds one candidate value for a DTM parameter, keyed by controller and device instance, and
 * compiles the value into a regular expression on demand.
 */
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.XmlGeneration.Configuration
{
    public class ParameterValue
    {
        private Regex valueExpression;
        [XmlAttribute("controllerInstance")]
        public string ControllerInstance { get; set; }
        [XmlAttribute("deviceInstance")]
        public string DeviceInstance { get; set; }
        [XmlAttribute("value")]
        public string Value { get; set; }

        /// <summary>
        /// Compiled from Value on first access and then cached, so later changes to Value are
        /// ignored. A null Value or an invalid pattern makes the Regex constructor throw.
        /// </summary>
        internal Regex ValueExpression
        {
            get
            {
                if (valueExpression == null)
                {
                    valueExpression = new Regex(Value);
                }
                return valueExpression;
            }
        }
    }
}
