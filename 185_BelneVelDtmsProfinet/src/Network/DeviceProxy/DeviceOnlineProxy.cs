/*
 * Reads a PROFINET device's online data through a PNIO broker and collects it into a response data
 * object. The constructor creates the broker only when the device role is not None; without a
 * broker, ReadDeviceOnlineDataAsync returns null and UpdateAlarmsAsync does nothing. A full read
 * fetches identification and maintenance records, real identification, multiple blocks, diagnosis
 * for generic device DTMs and AR data, then the module diff block for the AR. UpdateAlarmsAsync
 * clears the alarms and repeats only the diagnosis and module diff steps on an existing response.
 */
using JetBrains.Annotations;
using BelneVel.Dtms.Base.Network;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Profinet.Interfaces;
using BelneVel.Dtms.Profinet.Network.DceRpc.Pnio;
using BelneVel.Dtms.Profinet.Network.DceRpc.PnioResponse;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BelneVel.Dtms.Profinet.Network.DeviceProxy
{
    /// <summary>
    /// Provides the information provided by a device online link.
    /// </summary>
    public class DeviceOnlineProxy : IDeviceOnlineProxy
    {
        /// <summary>
        /// Null when the device role is None; every public read checks it before using the broker.
        /// </summary>
        private readonly IPnioBroker broker;

        [JetBrains.Annotations.NotNull]
        public IOnlineDeviceInformation OnlineDeviceInfo { get; }

        public DeviceOnlineProxy(ProfinetOnlineDeviceInformation onlineDeviceInfo)
        {
            OnlineDeviceInfo = onlineDeviceInfo;

            // The smallest role value among the device's roles decides whether a broker is built.
            var deviceRole = OnlineDeviceInfo.Roles.Min();
                        
            if (deviceRole != DeviceRole.None)
            {
                broker = new PnioBroker(OnlineDeviceInfo.IPAddress, deviceRole);
            }
        }

        public async Task<IDeviceResponseData> ReadDeviceOnlineDataAsync()
        {
            // Built before the broker check, so it is simply dropped when null is returned.
            var pnioResponseData = new PnioResponseData(OnlineDeviceInfo.TypeOfStation);

            if (broker == null)
            {
                return null;
            }
            else
            {
                // Errors inside this call are swallowed, so the returned data may be only partly
                // filled.
                await ReadAcyclicDataFromDevice(pnioResponseData).ConfigureAwait(false);
            }

            return pnioResponseData;
        }

        public async Task UpdateAlarmsAsync(IDeviceResponseData responseData)
        {
            if (broker == null)
            {
                return;
            }
            else
            {
                // Alarms are cleared before the type checks, so a non-PNIO response or a
                // non-generic device ends with an empty alarm list.
                responseData.Alarms.Clear();

                var pnioResponseData = responseData as IPnioResponseData;

                if (pnioResponseData != null
                    && ProfinetDevice is IGenericProfinetDeviceDtm)
                {
                    pnioResponseData.ReadData(await ReadAsync<DiagnosisData>().ConfigureAwait(false), (ProfinetDevice as IProfinetDeviceDtm)?.GsdmlProxy);

                    await UpdatePullAndPlugAlarms(pnioResponseData).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Only subclasses can set this; while it is null, the diagnosis reads are skipped.
        /// </summary>
        public virtual INamedDeviceDtm ProfinetDevice { get; protected set; }

        /// <summary>
        /// Any failed read ends the sequence; blocks read before it stay in the response data.
        /// </summary>
        private async Task ReadAcyclicDataFromDevice(PnioResponseData pnioResponseData)
        {
            try
            {
                var im0 =  ReadAsync<IdentificationAndMaintenance0>();

                pnioResponseData.ReadData(await im0.ConfigureAwait(false));

                // The I&M0 task has already completed, so the continuation runs with its result;
                // its inner task is unwrapped and awaited, so the supported I&M1 to I&M4 reads have
                // completed after this line.
                await im0.ContinueWith(im => 
                ReadSupportedIdentificationAndMaintenance(im.Result, pnioResponseData)).Unwrap().ConfigureAwait(false);

                pnioResponseData.ReadData(await ReadAsync<RealIdentificationData>().ConfigureAwait(false));
                pnioResponseData.ReadData(await ReadMultipleAsync<MultipleBlock>().ConfigureAwait(false));

                if (ProfinetDevice is IGenericProfinetDeviceDtm)
                {
                    pnioResponseData.ReadData(await ReadAsync<DiagnosisData>().ConfigureAwait(false), (ProfinetDevice as IProfinetDeviceDtm)?.GsdmlProxy);
                }

                // Unlike the other reads, this one blocks the calling thread until the AR data
                // arrives.
                var arData = ReadAsync<ARData>().GetAwaiter().GetResult();

                pnioResponseData.ReadData(arData);

                await UpdatePullAndPlugAlarms(pnioResponseData).ConfigureAwait(false);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// These are thin pass-throughs to the broker; they assume broker is set, which the public
        /// methods ensure.
        /// </summary>
        [ItemNotNull]
        private async Task<T> ReadAsync<T>() where T : PnioBlock
        {
            return await broker.ReadAsync<T>().ConfigureAwait(false);
        }

        [ItemNotNull]
        private async Task<T> ReadAsync<T>(Guid arUuid) where T : PnioBlock
        {
            return await broker.ReadAsync<T>(arUuid).ConfigureAwait(false);
        }

        [ItemNotNull]
        private async Task<IEnumerable<T>> ReadMultipleAsync<T>() where T : PnioBlock
        {
            return await broker.ReadMultipleAsync<T>().ConfigureAwait(false);
        }

        /// <summary>
        /// Reads I&amp;M1 to I&amp;M4 up to the level given by IM_Supported and stops at the first
        /// unsupported level; for example, IM_Supported 2 reads I&amp;M1 and I&amp;M2 and then
        /// returns. The same response data object is returned in every case.
        /// </summary>
        private async Task<IPnioResponseData> ReadSupportedIdentificationAndMaintenance(IdentificationAndMaintenance0 im0, PnioResponseData pnioResponseData)
        {
            if (im0 == null)
            {
                return pnioResponseData;
            }

            if (im0.IM_Supported >= 1)
            {
                pnioResponseData.ReadData(await ReadAsync<IdentificationAndMaintenance1>().ConfigureAwait(false));
            }
            else
            {
                return pnioResponseData;
            }
            if (im0.IM_Supported >= 2)
            {
                pnioResponseData.ReadData(await ReadAsync<IdentificationAndMaintenance2>().ConfigureAwait(false));
            }
            else
            {
                return pnioResponseData;
            }
            if(im0.IM_Supported >= 3)
            {
                pnioResponseData.ReadData(await ReadAsync<IdentificationAndMaintenance3>().ConfigureAwait(false));
            }
            else
            {
                return pnioResponseData;
            }
            if (im0.IM_Supported >= 4)
            {
                pnioResponseData.ReadData(await ReadAsync<IdentificationAndMaintenance4>().ConfigureAwait(false));
            }
            else
            {
                return pnioResponseData;
            }

            return pnioResponseData;
        }

        private async Task UpdatePullAndPlugAlarms(IPnioResponseData pnioResponseData)
        {
            // Guid.Empty means no AR is known, so the module diff read is skipped.
            if (pnioResponseData.ArUuid != Guid.Empty)
            {
                pnioResponseData.ReadData(await ReadAsync<ModuleDiffBlock>(pnioResponseData.ArUuid).ConfigureAwait(false));
            }
        }
    }
}
