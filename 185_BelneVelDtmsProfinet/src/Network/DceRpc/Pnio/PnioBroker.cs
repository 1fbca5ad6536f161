/*
 * Reads acyclic PNIO blocks from one device through a DceRpcRequestBroker created for the given IP
 * address and role. Each typed read looks up the read index for its block type, sends a
 * ReadImplicit request for slot 0, subslot 1, and filters the blocks of the returned datagram by
 * type. A failed request yields null rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using BelneVel.Dtms.Base.Network;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public class PnioBroker : IPnioBroker
    {
        /// <summary>
        /// A type missing from this map makes the typed reads throw KeyNotFoundException from the
        /// indexer, before any request is sent and outside the try block.
        /// </summary>
        public static readonly Dictionary<Type, PnioObjectIndex> SupportedAcyclicReadIndices =
            new Dictionary<Type, PnioObjectIndex>
            {
                {typeof(IdentificationAndMaintenance0), AcyclicBlockAccess.ReadIndex.IdentificationAndMaintenance0},
                {typeof(IdentificationAndMaintenance1), AcyclicBlockAccess.ReadIndex.IdentificationAndMaintenance1},
                {typeof(IdentificationAndMaintenance2), AcyclicBlockAccess.ReadIndex.IdentificationAndMaintenance2},
                {typeof(IdentificationAndMaintenance3), AcyclicBlockAccess.ReadIndex.IdentificationAndMaintenance3},
                {typeof(IdentificationAndMaintenance4), AcyclicBlockAccess.ReadIndex.IdentificationAndMaintenance4},
                {typeof(IdentificationAndMaintenance5), AcyclicBlockAccess.ReadIndex.IdentificationAndMaintenance5},
                {typeof(RealIdentificationData), AcyclicBlockAccess.ReadIndex.RealIdentificationData},
                {typeof(MultipleBlock), AcyclicBlockAccess.ReadIndex.MultipleBlock},
                {typeof(LogDataBlock), AcyclicBlockAccess.ReadIndex.LogDataBlock},
                {typeof(ARData), AcyclicBlockAccess.ReadIndex.ApplicationRelationData},
                {typeof(ModuleDiffBlock), AcyclicBlockAccess.ReadIndex.ModuleDiffBlock},
                {typeof(DiagnosisData), AcyclicBlockAccess.ReadIndex.DiagnosisData},
                {typeof(PortFoData), AcyclicBlockAccess.ReadIndex.PortFoData}
            };

        private readonly DceRpcRequestBroker requestBroker;

        public PnioBroker(IPAddress ipAddress, DeviceRole deviceRole)
        {
            requestBroker = new DceRpcRequestBroker(ipAddress, deviceRole);
        }

        public async Task<T> ReadAsync<T>() where T : PnioBlock
        {
            var blocks = await ReadMultipleAsync<T>();
            // Null from a failed request passes through, so the result is null both on failure and
            // when no block of type T came back.
            return blocks?.FirstOrDefault();
        }

        public async Task<T> ReadAsync<T>(Guid applicationRelationUuid) where T : PnioBlock
        {
            var blocks = await ReadImplicitlyAsync(SupportedAcyclicReadIndices[typeof(T)], 0, 1, applicationRelationUuid);
            return blocks?.Blocks.OfType<T>().FirstOrDefault();
        }

        public async Task<IEnumerable<T>> ReadMultipleAsync<T>() where T : PnioBlock
        {
            // Guid.Empty is passed as the target UUID when no application relation is given.
            var blocks = await ReadImplicitlyAsync(SupportedAcyclicReadIndices[typeof(T)], 0, 1, Guid.Empty);
            return blocks?.Blocks.OfType<T>();
        }

        public async Task<PnioDatagram> ReadImplicitlyAsync(PnioObjectIndex index, ushort slotNumber, ushort subslotNumber, Guid targetUuid)
        {
            PnioDatagram response = null;
            var readHeader = new ReadHeader(index, slotNumber, subslotNumber, targetUuid);
            try
            {
                response = await requestBroker.SendRequestAsync(PnioOperations.ReadImplicit, readHeader);
            }
            catch (Exception)
            {
                // The exception is discarded and the call waits one second before returning null,
                // so each failure costs at least that delay.
                await Task.Delay(1000);
            }

            return response;
        }
    }
}
