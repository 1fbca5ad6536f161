using System;
using System.Xml.Serialization;
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Base.Attributes
{
    /// <summary>
    /// Description:<P />
    /// This attribute is used to define a field bus protocol for a fieldbus coupler / controller.<P />
    /// Documents:<P />
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    [CLSCompliant(false)]
    public sealed class BusProtocolAttribute : Attribute
    {
        #region ctor
        /// <summary>
        /// Without an explicit layer the physical layer is Undefined.
        /// </summary>
        public BusProtocolAttribute(BusProtocols protocol)
        {
            Protocol = protocol;
            PhysicalLayer = PhysicalLayers.Undefined;
        }

        /// <summary>
        /// Needed when one protocol exists on several physical layers and the two must be told
        /// apart.
        /// </summary>
        public BusProtocolAttribute(BusProtocols protocol, PhysicalLayers physicalLayer)
        {
            Protocol = protocol;
            PhysicalLayer = physicalLayer;
        }
        #endregion
        #region public properties
        /// <summary> Bus Protocol which should be supported by an FDT device. </summary>
        [XmlIgnore]
        public BusProtocols Protocol { get; private set; }

        /// <summary> The physical layer given in combination to allow differentiation. </summary>
        [XmlIgnore]
        public PhysicalLayers PhysicalLayer { get; private set; }
        #endregion
    }
}
