using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.Algorithms.Topology
{
    /// <summary>
    ///     Represents an EtherCAT topology node. Multiple levels of abstraction are possible.
    /// </summary>
    [SuppressMessage("ReSharper", "UnusedMember.Global")]
    public class TopologyNode : IEtherCatTopologyNode
    {
        /// <summary>
        ///     The TOPALIAS address of a disconnectable device; can be null.
        /// </summary>
        private string atAddress;

        /// <summary>
        ///     The occurrence counter of the device in the field bus
        /// </summary>
        private int occurrence;

        /// <summary>
        ///     The occurrence counter of the device family (one device family can contain more than one device, e.g.
        ///     EK1100/EK1501/EK1914) in the field bus
        /// </summary>
        private int familyOccurrence;

        /// <summary>
        /// Non-disconnectable devices have a null Alias. A disconnectable device without an "Alias"
        /// property causes InvalidDataException. A non-bool "Disconnectable" value or a non-string
        /// "Alias" value makes the cast throw.
        /// </summary>
        public TopologyNode(IFieldBusNode device)
        {
            Device = device;
            IPropertyDescription disconnectablePropertyDescription = device.PropertiesRoot.GetProperty("Disconnectable");
            if (disconnectablePropertyDescription != null)
            {
                Disconnectable = (bool) disconnectablePropertyDescription.Value;
                if (Disconnectable)
                {
                    IPropertyDescription aliasPropertyDescription = device.PropertiesRoot.GetProperty("Alias");
                    if (aliasPropertyDescription == null)
                        throw new System.IO.InvalidDataException("Alias has to be defined for disconnectable devices");
                    Alias = (string) aliasPropertyDescription.Value;
                }
            }
            else
            {
                Disconnectable = false;
            }
        }

        /// <summary>
        ///     Gets the TOPALIAS address of a disconnectable device.
        /// </summary>
        /// <value>
        ///     The alias.
        /// </value>
        public string Alias
        {
            [UsedImplicitly]
            get { return atAddress; }
            private set { atAddress = value; }
        }

        /// <summary>
        ///     Gets or sets the auto increment address.
        /// </summary>
        /// <value>
        ///     The auto increment address.
        /// </value>
        public ushort AutoIncrementAddress { get; internal set; }

        /// <summary>
        ///     Gets or sets child B.
        /// </summary>
        /// <value>
        ///     The child at port B. Can be null.
        /// </value>
        public IEtherCatTopologyNode ChildB { get; set; }

        /// <summary>
        ///     Gets or sets child C.
        /// </summary>
        /// <value>
        ///     The child at port C. Can be null.
        /// </value>
        public IEtherCatTopologyNode ChildC { get; set; }

        /// <summary>
        ///     Gets or sets child D.
        /// </summary>
        /// <value>
        ///     The child at port D. Can be null.
        /// </value>
        public IEtherCatTopologyNode ChildD { get; set; }

        /// <summary>
        ///     Gets a value indicating whether this <see cref="TopologyNode" /> is disconnectable.
        /// </summary>
        /// <value>
        ///     <c>true</c> if disconnectable; otherwise, <c>false</c>.
        /// </value>
        public bool Disconnectable { get; private set; }

        /// <summary>
        ///     If several instances of the same device are present, a counter counts from zero.
        /// </summary>
        /// <value>
        ///     The occurrence.
        /// </value>
        public int Occurrence
        {
            [UsedImplicitly]
            get { return occurrence; }
            internal set { occurrence = value; }
        }

        /// <summary>
        ///     If several devices of the same device family are present, a counter counts from zero.
        /// </summary>
        /// <value>
        ///     The family occurrence.
        /// </value>
        public int FamilyOccurrence
        {
            [UsedImplicitly]
            get { return familyOccurrence; }
            internal set { familyOccurrence = value; }
        }

        /// <summary>
        ///     Gets or sets the parent port.
        /// </summary>
        /// <value>
        ///     The parent.
        /// </value>
        public IEtherCatTopologyNode Parent { get; set; }

        /// <summary>
        ///     Gets a value indicating where this device is connected to the parent topology node.
        /// </summary>
        /// <value>
        ///     The parent port as stored in the device properties, or an empty string if not defined.
        /// </value>
        public string ParentPort
        {
            // This value is read live from the device properties on every call and is not cached.
            get
            {
                if (Device.PropertiesRoot.ContainsProperty("ParentPort"))
                    return Device.PropertiesRoot.GetValue<string>("ParentPort");
                return string.Empty;
            }
        }

        /// <summary>
        ///     Gets the product code.
        /// </summary>
        /// <value>
        ///     The product code.
        /// </value>
        public uint ProductCode
        {
            get { return Device.FieldBusDescription.ProductCode; }
        }

        /// <summary>
        ///     Gets the system tag the topology node.
        /// </summary>
        /// <value>
        ///     The deviceguid.
        /// </value>
        public string SystemTag
        {
            get { return Device.SystemTag; }
        }

        /// <summary>
        ///     Gets the vendor Id.
        /// </summary>
        /// <value>
        ///     The vendor Id.
        /// </value>
        public uint VendorId
        {
            get { return Device.FieldBusDescription.VendorId; }
        }

        /// <summary>
        ///     Gets the children which are not null.
        /// </summary>
        /// <value>
        ///     The children.
        /// </value>
        public IEnumerable<IEtherCatTopologyNode> Children
        {
            // Children are yielded in port order B, C, D and empty ports are skipped. Addressing
            // walks the ports in the same order.
            get
            {
                if (ChildB != null)
                {
                    yield return ChildB;
                }
                if (ChildC != null)
                {
                    yield return ChildC;
                }
                if (ChildD != null)
                {
                    yield return ChildD;
                }
            }
        }

        /// <summary>
        ///     Gets the device.
        /// </summary>
        /// <value>
        ///     The device.
        /// </value>
        public IFieldBusNode Device { get; private set; }

        /// <summary>
        ///     Gets the topology parent device node
        /// </summary>
        /// <returns>Returns the topology device node of the specified device node</returns>
        internal static IFieldBusNode GetTopologyParent(
            [NotNull] IEnumerable<IFieldBusNode> fieldBusDevices,
            [NotNull] IFieldBusNode fieldBusNode)
        {
            // A device is its topology parent's child only when it has a ParentGuid that matches
            // another device's SystemTag, ignoring case, and it also has a non-null ParentPort.
            // Otherwise null is returned and the device is treated as a root.
            if (null == fieldBusDevices)
                throw new ArgumentNullException("fieldBusDevices");

            if (null == fieldBusNode)
                throw new ArgumentNullException("fieldBusNode");

            IPropertyDescription parentGuid = fieldBusNode.PropertiesRoot.GetProperty("ParentGuid");
            if (null == parentGuid || null == parentGuid.Value) return null;

            // The first match wins if several devices share a tag.
            IFieldBusNode parent = fieldBusDevices.FirstOrDefault(d => d.SystemTag.Equals(parentGuid.Value.ToString(), StringComparison.InvariantCultureIgnoreCase));
            if (parent == null) return null;

            IPropertyDescription parentPort = fieldBusNode.PropertiesRoot.GetProperty("ParentPort");
            // A missing port makes the device count as a root even when its parent exists. This
            // keeps it consistent with CreateTopology, which needs the port to attach the device.
            if (null == parentPort || null == parentPort.Value) return null;

            return parent;
        }

        /// <summary>
        ///     Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        ///     A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // When Device is null, SystemTag would dereference it as well.
            if (Device != null)
                return Device.DisplayName;
            return SystemTag;
        }
    }
}
