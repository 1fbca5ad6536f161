/*
 * Builds the subsystem descriptions handed to a TCI tool, and moves a tool's project data between
 * an ITciStorage and a directory on disk. CreateProfibusSubsystem and CreateProfinetSubsystem both
 * go through CreateSubsystem. It walks the child DTMs under one channel, reads each child's
 * parameter document and turns it into a Device using the per-bus callbacks passed in.
 * ExportTciProject unpacks the bytes stored under a tool's id into a directory before a tool runs.
 * UpdateTciProject zips that directory back into the same slot afterwards, so the two work as a
 * pair around a tool run. Both return without doing anything when storage is null or the tool's
 * conformance class is below 2.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Jigfdt.Fdt100;
using BelneVel.Dtms.Base.HelperClasses;
using BelneVel.Dtms.Base.Persistency;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Tci.Tpf;
using BelneVel.Dtms.Common.Xml.DTMParameterSchema;
using Module = BelneVel.Dtms.Common.Tci.Tpf.Module;

namespace BelneVel.Dtms.Base.EngineeringInterfaces
{
    [CLSCompliant(false)]
    public static partial class TciExtensions
    {
        /// <summary>
        /// Each child DTM becomes one unselected Device whose reference and name are both the
        /// child's key. Its parameters and modules come from the two callbacks, fed with the
        /// child's parameter document. The resulting Subsystem is identified by the channel path.
        /// </summary>
        private static Subsystem CreateSubsystem(this IFdtTopology container, IFdtChannel commChannel, string busCategory, Func<DTMParameterRoot, Parameter[]> parameterCallBack, Func<DTMParameterRoot, Module[]> moduleCallback)
        {
            var childs = new List<Device>();
            foreach (var keyValue in FdtHelper.GetChildDtms(container, commChannel))
            {
                var doc = FdtHelper.GetParameters(keyValue.Value);
                childs.Add(new Device
                {
                    DeviceReference = keyValue.Key,
                    IsSelected = false,
                    ModuleList = moduleCallback(doc),
                    Name = keyValue.Key,
                    ParameterList = parameterCallBack(doc)
                });
            }
            // Name drops everything up to and including the first '/': a path "A/B/C" gives "B/C".
            // A path without '/' gives IndexOf -1, so the whole path is kept.
            var path = commChannel.GetChannelPath();
            return new Subsystem
            {
                ID = path,
                Name = path.Substring(path.IndexOf('/') + 1),
                BusCategory = busCategory,
                Devices = childs.ToArray(),
            };
        }

        internal static Subsystem CreateProfibusSubsystem(this IFdtContainer container, IFdtChannel channel)
        {
            // The bus category is a fixed GUID string per bus, and the Profinet variant uses a
            // different one. It is written into the Subsystem unchanged.
            return CreateSubsystem(container, channel, "036D1499-387B-11D4-86E1-00E0987270B9", CreateProfibusParameters, CreateProfibusModules);
        }

        internal static Subsystem CreateProfinetSubsystem(this IFdtContainer container, IFdtChannel channel)
        {
            return CreateSubsystem(container, channel, "DFC98364-DAB8-493B-BB92-23B3F92FEBCD", CreateProfinetParameters, CreateProfinetModules);
        }

        /// <summary>
        /// Only the first bus information entry, its first device and that device's first AR are
        /// read, so each of these lists must hold at least one element or indexing throws. Every
        /// module yields a Module with IdentNumber and Slot parameters. Each submodule yields a
        /// Submodule with IdentNumber, Subslot and API, then one RecordDataObject per record data
        /// set.
        /// </summary>
        private static Module[] CreateProfinetModules(DTMParameterRoot parameters)
        {
            var array = parameters.DtmDevice.BusInformation[0].UserDefinedBus.pnio_DeviceList.Device[0].AR[0].ModuleList.ToArray();
            var result = new Module[array.Length];
            for (var i = 0; i < result.Length; i++)
            {
                var module = array[i];
                var submodules = new Submodule[module.SubModuleList.Count];
                // l counts filled submodule slots; the array was sized from SubModuleList.Count,
                // so the loop fills each slot once.
                var l = 0;
                foreach (var submodule in module.SubModuleList)
                {
                    var list = new List<Parameter>();
                    list.Add(new Parameter
                    {
                        Name = "IdentNumber",
                        Value = string.Format(CultureInfo.InvariantCulture, "0x{0:X4}", submodule.subModuleIdentNumber)
                    });
                    list.Add(new Parameter {Name = "Subslot", Value = (submodule.subSlotNumber).ToString(CultureInfo.InvariantCulture)});
                    list.Add(new Parameter {Name = "API", Value = (submodule.api).ToString(CultureInfo.InvariantCulture)});
                    foreach (var recordDataParam in submodule.RecordParamDataList)
                    {
                        // The record value is the index as at least four uppercase hex digits
                        // followed by each data byte as two. For example, index 0x8001 with bytes
                        // 01 and FF gives "800101FF".
                        var builder = new System.Text.StringBuilder(string.Format(CultureInfo.InvariantCulture, "{0:X4}", recordDataParam.index));
                        foreach (var b in recordDataParam.recordData)
                        {
                            builder.Append(string.Format(CultureInfo.InvariantCulture, "{0:X2}", b));
                        }
                        list.Add(new Parameter {Name = "RecordDataObject", Value = builder.ToString()});
                    }
                    submodules[l++] = new Submodule
                    {
                        IsSelected = false,
                        Name = null,
                        ParameterList = list.ToArray(),
                        SubmoduleReference = null,
                    };
                }
                result[i] = new Module
                {
                    IsSelected = false,
                    ModuleReference = null,
                    Name = null,
                    ParameterList =
                        new[]
                        {
                            new Parameter
                            {
                                // Ident numbers get a 0x prefix and at least four hex digits, so
                                // 0x1A gives "0x001A".
                                Name = "IdentNumber",
                                Value = string.Format(CultureInfo.InvariantCulture, "0x{0:X4}", module.moduleIdentNumber)
                            },
                            new Parameter {Name = "Slot", Value = (module.slotNumber).ToString(CultureInfo.InvariantCulture)}
                        },
                    SubmoduleList = submodules,
                };
            }
            return result;
        }

        /// <summary>
        /// Station name and IP settings are copied as strings from the device list's network, and
        /// the AR UUID comes from the first AR of the first device. Vendor and device type ids are
        /// formatted as 0x plus four hex digits.
        /// </summary>
        private static Parameter[] CreateProfinetParameters(this DTMParameterRoot document)
        {
            var deviceType = document.fdt_DtmDeviceType;
            var devList = document.DtmDevice.BusInformation[0].UserDefinedBus.pnio_DeviceList;
            var network = devList.Network;
            return new[]
            {
                new Parameter() {Name = "VendorID", Value = string.Format(CultureInfo.InvariantCulture, "0x{0:X4}", deviceType.manufacturerId)},
                new Parameter() {Name = "NameOfStation", Value = network.nameOfStation},
                new Parameter() {Name = "IPAddress", Value = network.ipAddress},
                new Parameter() {Name = "SubnetMask", Value = network.ipSubnetMask},
                new Parameter() {Name = "DefaultGateway", Value = network.ipDefaultGateway},
                new Parameter() {Name = "ObjectUUID_LocalIndex", Value = devList.Device[0].AR[0].arUUID.ToString()},
                new Parameter() {Name = "IdentNumber", Value = string.Format(CultureInfo.InvariantCulture, "0x{0:X4}", deviceType.deviceTypeId)},
                new Parameter() {Name = "UsedConfigFile", Value = deviceType.deviceTypeInformation}
            };
        }

        /// <summary>
        /// Exports the tci project from the specified tci device to a specific directory.
        /// </summary>
        /// <param name="storage">The tci storage.</param>
        /// <param name="tool">The tci tool.</param>
        /// <param name="directory">The directory to be exported to.</param>
        public static void ExportTciProject(this ITciStorage storage, TciTool tool, string directory)
        {
            if (storage == null)
            {
                return;
            }
            // Tools below conformance class 2 keep no project data, so nothing is exported for
            // them.
            if (tool.ConformanceClass < 2)
            {
                return;
            }
            // When data is stored for this tool id, the archive is unpacked into the directory.
            // Otherwise an empty directory is created so the tool still has a place to work.
            if (storage.TciData != null && storage.TciData.ContainsKey(tool.Id))
            {
                using (var stream = new MemoryStream(storage.TciData[tool.Id]))
                {
                    CompressionHelper.UnzipDirectory(stream, directory);
                    stream.Close();
                }
            }
            else if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
        }

        /// <summary>
        /// Updates the tci project to the specified tci device from a specific directory.
        /// </summary>
        /// <param name="storage">The tci storage.</param>
        /// <param name="tool">The tci tool.</param>
        /// <param name="directory">The directory to be imported from.</param>
        public static void UpdateTciProject(this ITciStorage storage, TciTool tool, string directory)
        {
            // The argument checks run before the storage and conformance checks, so a null tool or
            // an empty directory throws even when storage is null.
            if (tool == null)
            {
                throw new ArgumentNullException(nameof(tool));
            }
            if (string.IsNullOrEmpty(directory))
            {
                throw new ArgumentNullException(nameof(directory));
            }
            if (storage == null)
            {
                return;
            }
            if (tool.ConformanceClass < 2)
            {
                return;
            }
            byte[] data;
            // The directory is zipped into memory. Disposing the writer first flushes everything
            // into the stream, and ToArray still returns the bytes after the MemoryStream is
            // closed.
            using (var stream = new MemoryStream())
            {
                using (var writer = new BinaryWriter(stream))
                {
                    CompressionHelper.ZipDirectory(directory, writer);
                }
                stream.Close();
                data = stream.ToArray();
            }
            // The dictionary is created on first use, then the tool's slot is added or
            // overwritten, so each tool id holds one archive: the latest.
            if (storage.TciData == null)
            {
                storage.TciData = new Dictionary<Guid, byte[]>();
            }
            if (!storage.TciData.ContainsKey(tool.Id))
            {
                storage.TciData.Add(tool.Id, data);
                return;
            }
            storage.TciData[tool.Id] = data;
        }
    }
}
