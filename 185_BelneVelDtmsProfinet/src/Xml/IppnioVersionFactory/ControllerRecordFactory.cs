/*
 * Builds the pair of controller records, one for the input direction and one for the output
 * direction, from submodule parameters and a device list. CreateControllerRecords calls
 * CreateControllerRecord once per direction with the same inputs. Each call reads timing values
 * from the first device, adds up the byte lengths of the element descriptions of its direction,
 * and groups slot and subslot pairs by API into IO data and IO consumer status lists. Element
 * description lengths are rewritten from bits to bytes in place, so the call changes the submodule
 * parameters it is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;
using BelneVel.Dtms.Profinet.Infrastructure;
using BelneVel.Dtms.Profinet.Xml.Ippnio1;

namespace BelneVel.Dtms.Profinet.Xml.IppnioVersionFactory
{
    /// <summary>
    /// Responsible for creating ControllerRecords
    /// </summary>
    internal static class ControllerRecordFactory
    {
        /// <summary>
        /// Returns a two-element array with the input record at index 0 and the output record at
        /// index 1; both share controllerRecordId but each gets its own frame ID.
        /// </summary>
        internal static ControllerRecord[] CreateControllerRecords(SubmoduleParameter[] submoduleParameters, DeviceList deviceList, RealTimeClass realTimeClass, uint inputFrameId, uint outputFrameId, ushort controllerRecordId)
        {
            return new[] { CreateControllerRecord(submoduleParameters, DataDescription.Input, deviceList, realTimeClass, inputFrameId, controllerRecordId), CreateControllerRecord(submoduleParameters, DataDescription.Output, deviceList, realTimeClass, outputFrameId, controllerRecordId) };
        }

        private static ControllerRecord CreateControllerRecord(IEnumerable<SubmoduleParameter> submoduleParameters, DataDescription direction, DeviceList deviceList, RealTimeClass realTimeClass, uint frameId, ushort controllerRecordId)
        {
            #region Timing Properties
            // Only the first device, its first reduction ratio and first send clock factor, and
            // the watchdog factor of the first submodule of the first module of the first AR are
            // used; an empty collection at any of these steps throws.
            var device = deviceList.Device[0];
            var network = deviceList.Network;

            var timingProperties = device.TimingProperties;
            var reductionRatio = timingProperties.ReductionRatio[0].reductionRatio;
            var sendClockFactor = timingProperties.SendClockFactor[0].sendClockFactor;
            var watchdogFactor = device.AR[0].ModuleList[0].SubModuleList[0].watchdogFactor;

            #endregion

            #region ApiDictionary

            var ioDataDictionary = new Dictionary<uint, List<RelatedIoData>>();
            var ioCsDictionary = new Dictionary<uint, List<RelatedIoCs>>();
            var apiList = new List<UInt32>();

            // A zero watchdog factor is replaced by a derived value capped at 24. With reduction
            // ratio 1 and send clock factor 32, 61440 / 32 = 1920, so 24 is used; with reduction
            // ratio 128 and factor 32, 61440 / 4096 = 15.
            if (watchdogFactor == 0)
            {
                watchdogFactor = (ushort)Math.Min(24, 61440 / (reductionRatio * sendClockFactor));
            }

            // Byte total of all element descriptions of this record's direction; it becomes the
            // record's DataLength.
            ushort dataLength = 0;
            foreach (SubmoduleParameter submoduleParameter in submoduleParameters)
            {
                foreach (RelatedApiSubModule relatedApimodule in submoduleParameter.RelatedApiSubModules)
                {
                    foreach (Interfaces.ISubmodule submodule in relatedApimodule.Submodules)
                    {
                        foreach (SubmoduleElementDescription elementDescription in submodule.ElementDescriptions)
                        {
                            if (elementDescription.Direction == direction)
                            {
                                // Rounds a bit count up to whole bytes and stores it back: 12 bits
                                // give (12 + 7) >> 3 = 2, 16 give 2, 17 give 3. Only elements of
                                // the current direction are rewritten, so the input and output
                                // passes convert different elements.
                                elementDescription.Length = (ushort)((elementDescription.Length + 7) >> 3);
                                dataLength += elementDescription.Length;
                            }
                        }

                        // NONE counts as an input type and IO counts as both, so an IO submodule
                        // goes into both the IO data list and the IO consumer status list of its
                        // API.
                        var subModuleType = submodule.Properties.SubModuleType;
                        var inputSubModuleType = (subModuleType == SubmoduleType.Input) || (subModuleType == SubmoduleType.NONE) || (subModuleType == SubmoduleType.IO);
                        var outputSubModuleType = (subModuleType == SubmoduleType.Output) || (subModuleType == SubmoduleType.IO);
                        // In the input record, input submodules supply IO data and output
                        // submodules supply consumer status entries.
                        switch (direction)
                        {
                            case DataDescription.Input:
                                {
                                    if (inputSubModuleType)
                                    {
                                        // apiList records which APIs already have dictionary
                                        // entries; without this check Dictionary.Add would throw
                                        // for the second submodule of the same API.
                                        if (!apiList.Contains(relatedApimodule.Api))
                                        {
                                            apiList.Add(relatedApimodule.Api);
                                            ioDataDictionary.Add(relatedApimodule.Api, new List<RelatedIoData>());
                                            ioCsDictionary.Add(relatedApimodule.Api, new List<RelatedIoCs>());
                                        }

                                        ioDataDictionary[relatedApimodule.Api].Add(new RelatedIoData { SlotNumber = relatedApimodule.SlotNumber, SubSlotNumber = submodule.SubslotNumber });
                                    }

                                    if (outputSubModuleType)
                                    {
                                        if (!apiList.Contains(relatedApimodule.Api))
                                        {
                                            apiList.Add(relatedApimodule.Api);
                                            ioDataDictionary.Add(relatedApimodule.Api, new List<RelatedIoData>());
                                            ioCsDictionary.Add(relatedApimodule.Api, new List<RelatedIoCs>());
                                        }

                                        ioCsDictionary[relatedApimodule.Api].Add(new RelatedIoCs { SlotNumber = relatedApimodule.SlotNumber, SubSlotNumber = submodule.SubslotNumber });
                                    }
                                }

                                break;
                            // The output record swaps the roles: output submodules supply IO data
                            // and input submodules supply consumer status entries.
                            case DataDescription.Output:
                                {
                                    if (inputSubModuleType)
                                    {
                                        if (!apiList.Contains(relatedApimodule.Api))
                                        {
                                            apiList.Add(relatedApimodule.Api);
                                            ioDataDictionary.Add(relatedApimodule.Api, new List<RelatedIoData>());
                                            ioCsDictionary.Add(relatedApimodule.Api, new List<RelatedIoCs>());
                                        }

                                        ioCsDictionary[relatedApimodule.Api].Add(new RelatedIoCs { SlotNumber = relatedApimodule.SlotNumber, SubSlotNumber = submodule.SubslotNumber });
                                    }

                                    if (outputSubModuleType)
                                    {
                                        if (!apiList.Contains(relatedApimodule.Api))
                                        {
                                            apiList.Add(relatedApimodule.Api);
                                            ioDataDictionary.Add(relatedApimodule.Api, new List<RelatedIoData>());
                                            ioCsDictionary.Add(relatedApimodule.Api, new List<RelatedIoCs>());
                                        }

                                        ioDataDictionary[relatedApimodule.Api].Add(new RelatedIoData { SlotNumber = relatedApimodule.SlotNumber, SubSlotNumber = submodule.SubslotNumber });
                                    }
                                }

                                break;

                            default:
                                // CreateControllerRecords passes only Input and Output; any other
                                // direction throws.
                                throw new InvalidOperationException();
                        }
                    }
                }
            }

            #region Generate ControllerRecord

            var apiParameters = new List<ApiParameter>();

            // Sorting puts the API parameters in ascending API order, whatever order the
            // submodules were visited in.
            apiList.Sort();
            foreach (var api in apiList)
            {
                apiParameters.Add(new ApiParameter()
                {
                    Api = api,
                    RelatedIoData = ioDataDictionary[api].ToArray(),
                    RelatedIoCs = ioCsDictionary[api].ToArray(),
                });
            }

            #endregion

            // A null MAC address string gives PhysicalAddress.None; otherwise colons become
            // hyphens before PhysicalAddress.Parse. Phase and Reductionratio both take the
            // reduction ratio, Watchdog and DataHold both take the watchdog factor, and the casts
            // of frameId and sendClockFactor drop higher bits.
            return new ControllerRecord
            {
                Header = new ControllerRecordHeader { VLanId = VLanId.NoVlanId, CRPriority = CRPriority.IoCrPriority, },
                MulticastAddress = network.macAddress == null ? PhysicalAddress.None : PhysicalAddress.Parse(network.macAddress.Replace(":", "-")),
                RtClass = realTimeClass,
                FrameOffset = FrameOffset.BestEffort,
                ControllerRecordDirection = direction == DataDescription.Input ? ControllerRecordDirection.Input : ControllerRecordDirection.Output,
                FrameID = (ushort)frameId,
                Phase = reductionRatio,
                SendClock = (byte)sendClockFactor,
                Watchdog = watchdogFactor,
                DataHold = watchdogFactor,
                MediaRedundancy = false,
                BlockVersion = 0x100,
                CrId = controllerRecordId,
                Reductionratio = reductionRatio,
                DataLength = dataLength,
                Sequenze = 0,
                ApiParameters = apiParameters.ToArray(),
            };
            #endregion
        }
    }
}
