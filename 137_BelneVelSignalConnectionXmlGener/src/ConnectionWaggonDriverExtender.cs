/*
 * Produces WaggonDriverOffset entries for the waggon driver with id "107" from the project's
 * signal connections. AddOffsets keeps only connections between the Fdt signal adapter and either
 * KrcIoAdapter or the Rsi IO adapter provider, and only where the Fdt signal sits on the Kcb
 * fieldbus under the expected controller-bus communication DTM. Each entry carries the direction,
 * the parent DTM's vendor id and product code, the signal name, a byte length and that DTM's
 * occurrence index from OccuranceHelper. The sequence is lazy: no connection is examined until a
 * caller enumerates it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Syritia.Fdt.Container;
using Syritia.SignalConnection;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.KrcSpecific;

namespace BelneVel.SignalConnection.XmlGeneration
{
    using IConnection = Syritia.SignalConnection.IConnection;

    public class ConnectionWaggonDriverExtender : IWaggonDriverExtender
    {
        private readonly ISignalConnection signalConnection;

        public ConnectionWaggonDriverExtender(ISignalConnection signalConnection)
        {
            this.signalConnection = signalConnection;
        }

        public IEnumerable<WaggonDriverOffset> AddOffsets(string waggonDriverId)
        {
            // Any other id yields an empty sequence; the comparison is an exact string match.
            if (waggonDriverId != "107")
                yield break;

            // Caches occurrence per parent DTM, so OccuranceHelper's tree walk runs once for each
            // DTM however many of its signals are connected.
            var occurances = new Dictionary<IDtmProxy, int>();
            var occuranceHelper=new OccuranceHelper();
            foreach (var connection in signalConnection.Connections.AllConnections)
            {
                if (!IsFdtToKrcConnection(connection) && !IsFdtToRsiConnection(connection))
                    continue;

                var fdtConnectableSignal = GetFdtSignal(connection);
                if(!IsControllerBusConnection(fdtConnectableSignal))
                    continue;

                // User-defined signals wrap an underlying Fdt signal. Unwrapping makes the name,
                // vendor id and product code come from the device signal itself.
                var udf = fdtConnectableSignal.OriginalSignal as IUserDefinedFdtSignal;
                var fdtSignal = udf != null? udf.OriginalSignal: (IFdtSignal)fdtConnectableSignal.OriginalSignal;
                string name = fdtSignal.Name;
                var type = GetSignalType(fdtConnectableSignal);
                uint vendorId = GetVendorId(fdtSignal);
                uint productcode = GetProductCode(fdtSignal);
                // Integer division rounds down, and the result is at least 1. For example, 16 bits
                // gives 2, 12 bits gives 1, and 4 bits gives 0, raised to 1.
                uint length = (uint)System.Math.Max(fdtConnectableSignal.OriginalSignal.UsedBitWidth / 8, 1);
                var parentDtm = fdtSignal.ParentDtm;
                if(parentDtm==null)
                    throw new System.InvalidOperationException("signal must have an IDtmProxy as parent");

                int occ;
                if (occurances.ContainsKey(parentDtm))
                {
                    occ = occurances[parentDtm];
                }
                else
                {
                    // One helper is shared across the loop; GetOccurance resets its per-call
                    // state, so reuse for different DTMs is intended.
                    occ = occuranceHelper.GetOccurance(parentDtm);
                    occurances[parentDtm] = occ;
                }

                yield return new WaggonDriverOffset
                                 {
                                     Type = type,
                                     VendorID = vendorId,
                                     ProductCode = productcode,
                                     VarName = name,
                                     Occurrence = occ,
                                     Length = length
                                 };
            }
        }

        /// <summary>
        /// Inputs map to AnalogInput and outputs to AnalogOutput; any other IOType falls through to
        /// Unkonwn.
        /// </summary>
        private WaggonDriverOffsetType GetSignalType(ConnectableSignal connectableSignal)
        {
            if(connectableSignal.IOType==IOType.Input)
                return WaggonDriverOffsetType.AnalogInput;
            if(connectableSignal.IOType==IOType.Output)
                return WaggonDriverOffsetType.AnalogOutput;
            
            return WaggonDriverOffsetType.Unkonwn;
        }

        /// <summary>
        /// DeviceTypeId must be decimal text; uint.Parse throws FormatException otherwise.
        /// </summary>
        private uint GetProductCode(IFdtSignal fdtSignal)
        {
            var dtmProxy = fdtSignal.ParentDtm;
            if (dtmProxy == null)
                throw new System.InvalidOperationException("Parent dtm is no IDtmProxy");
            return uint.Parse(dtmProxy.DeviceTypeId);
        }

        /// <summary>
        /// Reads the manufacturerId attribute from the root element of the DTM's XmlDtmInfo. A
        /// missing attribute throws InvalidOperationException, and non-numeric text throws
        /// FormatException from uint.Parse.
        /// </summary>
        private uint GetVendorId(IFdtSignal fdtSignal)
        {
            var dtmProxy = fdtSignal.ParentDtm;
            if (dtmProxy == null)
                throw new System.InvalidOperationException("Parent dtm is no IDtmProxy");
            var atirbute = XElement.Parse(dtmProxy.XmlDtmInfo).Attribute("manufacturerId"); 
            if(atirbute==null)
                throw new System.InvalidOperationException("XmlDtmInfo does not contain the manufacturerId attribute");
            return uint.Parse(atirbute.Value);
        }

        /// <summary>
        /// True only for an IFdtSignal on the Kcb fieldbus whose communication DTM name equals the
        /// expected text exactly; a Kcb signal under any other communication DTM is skipped.
        /// </summary>
        private bool IsControllerBusConnection(ConnectableSignal connectableSignal)
        {
            var fdtSignal = connectableSignal.OriginalSignal as IFdtSignal;
            if(fdtSignal==null)
                return false;

            if (fdtSignal.GetFieldbus() != Fieldbus.Kcb)
                return false;

            if (fdtSignal.CommunicationDtmName == "LANDALIA Controller Bus (KCB)")
                return true;

            return false;
        }

        /// <summary>
        /// Returns whichever end comes from the Fdt adapter, preferring To if both do, and null if
        /// neither does.
        /// </summary>
        private ConnectableSignal GetFdtSignal(IConnection connection)
        {
            ConnectedSignal fieldbusSignal = null;

            if (connection.From.SignalProviderSystemName == "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter")
                fieldbusSignal = connection.From;
            if (connection.To.SignalProviderSystemName == "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter")
                fieldbusSignal = connection.To;

            if (fieldbusSignal == null)
                return null;

            return signalConnection.GetConnectableSignal(fieldbusSignal);
        }

        /// <summary>
        /// Accepts either direction, KrcIoAdapter to Fdt or Fdt to KrcIoAdapter. A null connection
        /// or a null end gives false instead of throwing.
        /// </summary>
        private bool IsFdtToKrcConnection(IConnection connection)
        {
            if(connection==null || connection.From==null || connection.To==null)
                return false;
            const string BusIoAdapterSignalProviderSystemName = "KrcIoAdapter";
            var systemNameFrom = connection.From.SignalProviderSystemName;
            var systemNameTo = connection.To.SignalProviderSystemName;

            if (systemNameFrom == BusIoAdapterSignalProviderSystemName && systemNameTo == "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter")
                return true;

            if (systemNameFrom == "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter" && systemNameTo == BusIoAdapterSignalProviderSystemName)
                return true;

            return false;
        }

        /// <summary>
        /// Same check as IsFdtToKrcConnection, but against the Rsi IO adapter signal provider name.
        /// </summary>
        private bool IsFdtToRsiConnection(IConnection connection)
        {
            if (connection == null || connection.From == null || connection.To == null)
                return false;
            const string BusIoAdapterSignalProviderSystemName = "BelneVel.RsiIoAdapter.SignalProvider.RsiIoAdapterSignalProvider";
            var systemNameFrom = connection.From.SignalProviderSystemName;
            var systemNameTo = connection.To.SignalProviderSystemName;

            if (systemNameFrom == BusIoAdapterSignalProviderSystemName && systemNameTo == "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter")
                return true;

            if (systemNameFrom == "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter" && systemNameTo == BusIoAdapterSignalProviderSystemName)
                return true;

            return false;
        }
    }
}
