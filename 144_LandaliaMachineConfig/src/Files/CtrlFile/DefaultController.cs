using Landalia.MachineConfig.Tools;
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.CtrlFile
{
    /// <summary>
    /// Represents the element <c>DefaultController</c> in <c>ctrlname.xml</c>.<br/>
    /// Is corresponding to the following element type: "Controller"
    /// </summary>
    public class DefaultController
    {
        /// <summary>
        /// This is a read-only view with no setters. PosGain and PosIntTime pass 0.0 as the
        /// default, while the Vel values are read without one.
        /// </summary>
        private readonly XElement element;

        /// <summary>
        /// Keeps the passed element without copying it.
        /// </summary>
        public DefaultController( XElement element ) => this.element = element;

        /// <summary>
        /// The position control's "Kp" gain [1/s]
        /// </summary>
        public double PosGain { get => element.GetAttributeValue<double>( "PosGain", 0.0 ); }

        /// <summary>
        /// The position control's "Tn" gain [s], a setting of "0.0" means that there is no integral component.
        /// </summary>
        public double PosIntTime { get => element.GetAttributeValue<double>( "PosIntTime", 0.0 ); }

        /// <summary>
        /// The velocity control's "Kp" gain [s]
        /// </summary>
        public double VelGain { get => element.GetAttributeValue<double>( "VelGain" ); }

        /// <summary>
        /// The velocity control's "Tn" gain [Nms/rad]
        /// </summary>
        public double VelIntTime { get => element.GetAttributeValue<double>( "VelIntTime" ); }
    }
}
