/*
 * Finds a PROFINET device's PNIO endpoint through the DCE/RPC endpoint mapper over UDP, then sends
 * PNIO requests to that endpoint. The first SendRequestAsync call runs the lookup chain against
 * port 34964: a lookup, an optional continuation and a handle free. It turns the returned entries
 * into endpoint mappers and caches the first PNIO one, which later calls reuse. Every exchange
 * goes through the two SendRequest overloads: the datagram overload serializes and parses, and the
 * byte overload runs a blocking UDP send-and-receive on a worker task with a one-second limit.
 * Timeouts and socket errors come back as null results, not as exceptions.
 */
using BelneVel.Dtms.Profinet.Network.DceRpc.Epm;
using BelneVel.Dtms.Profinet.Network.DceRpc.Pnio;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

using BelneVel.Dtms.Base.Network;
namespace BelneVel.Dtms.Profinet.Network.DceRpc
{
    public class DceRpcRequestBroker
    {
        private readonly IPAddress deviceIpAddress;
        private readonly DeviceRole deviceRole;
        private readonly Guid interfaceUuid ;
        /// <summary>
        /// Created once per broker and reused for every PNIO request it sends, so all of them share
        /// one DCE/RPC activity; lookups use activities of their own.
        /// </summary>
        private readonly Guid requestActivity;
        /// <summary>
        /// Stays null until a lookup finds a PNIO mapper, so after a failed lookup the next
        /// SendRequestAsync call tries again.
        /// </summary>
        private DceRpcEndpointMapper endpointMapper;

        public DceRpcRequestBroker(IPAddress deviceIpAddress,
            DeviceRole deviceRole)
        {
            // get the UDID for this Role
            this.deviceIpAddress = deviceIpAddress;
            this.deviceRole = deviceRole;
            this.requestActivity = Guid.NewGuid();
            // Uses the same role mapping as DceRpcEpmLookupRequest, so the interface that is
            // looked up matches the one placed in PNIO requests; change both together.
            this.interfaceUuid = GetInterfaceUuid(deviceRole);
        }

        /// <summary>
        /// Returns null when no PNIO endpoint is found, when the device does not answer in time, or
        /// when the parsed reply is not a PnioDatagram.
        /// </summary>
        public async Task<PnioDatagram> SendRequestAsync(
            PnioOperations operation,
            PnioBlock pnioBlock)
        {
            if (endpointMapper == null)
            {
                endpointMapper = await this.GetPnioEndpointMapper();
            }

            if (endpointMapper == null)
            {
                return null;
            }

            // The object UUID comes from the mapper entry the device registered, and the interface
            // UUID comes from this broker's role.
            var request = new PnioDatagram(
                endpointMapper.ObjectUuid,
                DceRpcPacketType.Request,
                operation,
                pnioBlock,
                this.requestActivity,
                this.interfaceUuid);

            return (await SendRequest(request, endpointMapper.Endpoint)) as PnioDatagram;
        }
        private const int ProfinetCmPort = 34964;
        /// <summary>
        /// IoSupervisor shares the controller UUID; any role not listed falls back to the device
        /// UUID.
        /// </summary>
        private static Guid GetInterfaceUuid(DeviceRole role)
        {
            switch (role)
            {
                case DeviceRole.IoDevice:
                   return DceRpcDatagram.PnioDeviceUuid;

                case DeviceRole.IoController:
                    return DceRpcDatagram.PnioControllerUuid;

                case DeviceRole.IoSupervisor:
                    return DceRpcDatagram.PnioControllerUuid;

                default:
                    return DceRpcDatagram.PnioDeviceUuid;
            }
        }
        /// <summary>
        /// All steps share one fresh activity. Any exception in the chain is discarded and the last
        /// response obtained, possibly null, is returned, so a failing handle free still yields the
        /// lookup result.
        /// </summary>
        private async Task<DceRpcEpmLookupResponse> GetLookupResponse()
        {
            DceRpcEpmLookupResponse lookupResponse = null;

            var lookupActivity = Guid.NewGuid();
            var requestServer = new IPEndPoint(deviceIpAddress, ProfinetCmPort);
            try
            {
                // start lookupRequest with nil-handle
                lookupResponse = (await SendRequest(
                     new DceRpcEpmLookupRequest(lookupActivity, deviceRole),
                   requestServer)) as DceRpcEpmLookupResponse;

                // Each lookup asks for one entry only. If that entry has no PNIO floor, exactly
                // one more lookup is sent with the returned context handle, and its reply replaces
                // the first even when it is null or also lacks one.
                if (lookupResponse!=null && !lookupResponse.ContainsPnioFloor())
                {
                    // continue lookupRequest                   
                    lookupResponse = (await SendRequest(
                        new DceRpcEpmLookupRequest(lookupResponse.Handle, lookupActivity, deviceRole),
                        requestServer)) as DceRpcEpmLookupResponse;
                }

                // A handle other than EmptyHandle means the mapper still holds lookup context, so
                // it is released; the reply to the free request is not examined.
                if (lookupResponse != null && !lookupResponse.Handle.SequenceEqual(Extensions.EmptyHandle))
                {
                    // free lookupRequest-Handle
                    await SendRequest(
                        new DceRpcEpmLookupHandleFreeRequest(lookupResponse.Handle, lookupActivity),
                        requestServer);
                }
            }
            catch (Exception)
            {
            }
            return lookupResponse;
        }

        private async Task<DceRpcEndpointMapper> GetPnioEndpointMapper()
        {
            var mappers = await this.LookUpEndpointMappers();
            
            return mappers.GetPnioMapper();
        }
       
        /// <summary>
        /// Returns an empty list when the lookup fails; otherwise it creates one mapper per entry
        /// across all entry groups, each bound to the device address.
        /// </summary>
        private async Task<IEnumerable<DceRpcEndpointMapper>> LookUpEndpointMappers()
        {
            var endpointMappers = new List<DceRpcEndpointMapper>();

            var lookupResponse = await GetLookupResponse();

            if (lookupResponse == null)
            {
                return endpointMappers;
            }

            // EntriesList parses the response again on each access, and an
            // InvalidOperationException for counts that do not fit the packet propagates to the
            // caller.
            foreach (var entry in lookupResponse.EntriesList.SelectMany(e => e.Entry))
            {
                endpointMappers.Add(new DceRpcEndpointMapper(entry, this.deviceIpAddress));
            }

            return endpointMappers.ToArray();
        }

        /// <summary>
        /// The concrete type of the result is decided by DceRpcDatagram.Parse; callers check it
        /// with as-casts, which yield null on a mismatch.
        /// </summary>
        private async Task<DceRpcDatagram> SendRequest(
            DceRpcDatagram requestDatagram,
            IPEndPoint endpoint)
        {
            byte[] responseBytes = await SendRequest(requestDatagram.Bytes, endpoint);

            return responseBytes != null ?
                DceRpcDatagram.Parse(responseBytes) :
                null;
        }

        private async Task<byte[]> SendRequest(
            byte[] requestBytes,
            IPEndPoint endpoint)
        {
            var taskRequest = Task.Factory.StartNew(() =>
            {
                return SendRequestToUdpClient(requestBytes, endpoint);
            });

            // Blocks for at most 1000 ms. On timeout it returns null while the worker task keeps
            // running until its own receive timeout ends it.
            return taskRequest.Wait(1000)
                 ? await taskRequest
                : null;
        }

        private byte[] SendRequestToUdpClient(
            byte[] requestBytes,
            IPEndPoint endpoint)
        {
            try
            {
                using (var udpClient = new UdpClient())
                {
                    // Without this timeout, Receive would block forever on a silent device; with
                    // it, the device gets one second and then a SocketException is thrown, which
                    // becomes null below.
                    udpClient.Client.ReceiveTimeout = 1000;
                    udpClient.Connect(endpoint);
                    udpClient.Send(requestBytes, requestBytes.Length);

                    // Receive overwrites endpoint with the sender's address; only the payload is
                    // returned.
                    return udpClient.Receive(ref endpoint);
                }
            }
            catch(SocketException)
            {
                return null;
            }
        }

    }

    public static class Extensions
    {
        /// <summary>
        /// Twenty zero bytes, the size of a context handle; compared against a lookup handle to
        /// decide whether it must be freed.
        /// </summary>
        public static byte[] EmptyHandle = new byte[20];

        /// <summary>
        /// Returns the first mapper marked as PNIO in enumeration order, or null for a null or
        /// empty sequence or when none is marked.
        /// </summary>
        public static DceRpcEndpointMapper GetPnioMapper(
            this IEnumerable<DceRpcEndpointMapper> mappers)
        {
            if (mappers != null)
            {
                foreach (var mapper in mappers)
                {
                    if (mapper.IsPnioMapper)
                    {
                        return mapper;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// For inputs of 3 and 2 bytes the result has 5 bytes, with the second array starting at
        /// index 3; neither argument may be null.
        /// </summary>
        public static byte[] Combine(byte[] first, byte[] second)
        {
            byte[] combined = new byte[first.Length + second.Length];
            Buffer.BlockCopy(first, 0, combined, 0, first.Length);
            Buffer.BlockCopy(second, 0, combined, first.Length, second.Length);

            return combined;
        }

    }
}
