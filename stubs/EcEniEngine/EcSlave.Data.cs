// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
using System;

namespace EcCore
{
    /// <summary>The identity, address and configuration parts the engine keeps for a slave.</summary>
    public partial class EcSlave
    {
        private static uint lastUniqueId;

        private readonly EcSlaveCfgPdo pdosData = new EcSlaveCfgPdo();

        /// <summary>A slave of a device.</summary>
        public EcSlave(EcDevice device, string name, uint vendorId, uint productCode, uint revisionNo)
        {
            this.Device = device;
            this.Name = name;
            this.VendorId = vendorId;
            this.ProductCode = productCode;
            this.RevisionNo = revisionNo;
            this.UniqueId = ++lastUniqueId;
        }

        /// <summary>The device (master) the slave belongs to.</summary>
        public EcDevice Device { get; internal set; }

        /// <summary>An id of the slave that stays the same while the configuration lives.</summary>
        public uint UniqueId { get; }

        /// <summary>The name of the slave.</summary>
        public string Name { get; set; }

        /// <summary>The configured station address.</summary>
        public uint Address { get; set; }

        /// <summary>The vendor id of the slave's ESI device.</summary>
        public uint VendorId { get; }

        /// <summary>The product code of the slave's ESI device.</summary>
        public uint ProductCode { get; }

        /// <summary>The revision number of the slave's ESI device.</summary>
        public uint RevisionNo { get; }

        /// <summary>The PDOs of the slave.</summary>
        public EcSlaveCfgPdo PdosData => this.pdosData;

        /// <summary>The process variables of the slave, built from its assigned PDOs.</summary>
        public EcSlaveCfgVariables VariablesData => this.pdosData.Variables;

        /// <summary>The distributed-clock settings of the slave.</summary>
        public EcSlaveCfgDc DcData { get; } = new EcSlaveCfgDc();
    }
}
