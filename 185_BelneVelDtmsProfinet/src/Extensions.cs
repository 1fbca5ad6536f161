/*
 * Static extension helpers for a PROFINET driver layer. They load the driver configuration from a
 * file beside the assembly and create, find or remove parameter records on submodules. They look
 * up modules, submodules and ports by slot, subslot or ident number, and read device-description
 * data such as graphics, module entries and timing properties. They also decode parameter values
 * from byte buffers and write big-endian integers to streams. One serializer instance and one
 * whitespace regex, both created in the static constructor, are shared by every call. The
 * port-record setters assemble a byte record with the stream write helpers and then store it
 * through EnforceRecordParamData, which reuses GetRecordParamData to avoid adding a duplicate
 * index.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Network;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.UserInterface;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using BelneVel.Dtms.Common.Xml.FDTProfinetIOCommunicationSchema;
using BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema;
using BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;
using BelneVel.Dtms.Profinet.Configuration;
using BelneVel.Dtms.Profinet.Infrastructure;
using BelneVel.Dtms.Profinet.Interfaces;
using BelneVel.Dtms.Profinet.Network.DceRpc.Pnio;
using BelneVel.Dtms.Profinet.Types;
using BelneVel.Dtms.Profinet.Xml.Gsdml;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Data;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;

// ReSharper disable once CheckNamespace
namespace BelneVel.Dtms.Profinet
{
    internal static class Extensions
    {
        /// <summary>
        /// Shared by GetData, both byte-based parse methods and ParseObject, so every decode and
        /// encode goes through this single instance.
        /// </summary>
        private static readonly IProfinetParameterSerializer ProfinetParameterSerializer;

        /// <summary>
        /// Matches runs of one or more space characters only; tabs and other whitespace are not
        /// matched.
        /// </summary>
        private static readonly Regex RegexRemoveRedundantWhitespaces;

        static Extensions()
        {
            RegexRemoveRedundantWhitespaces = new Regex(" +");

            ProfinetParameterSerializer = new ProfinetParameterSerializer(); 

            // The directory of the assembly file, from which ProfinetConfigurationFile is built.
            WorkingDirectory = Path.GetDirectoryName(typeof(Extensions).Assembly.Location);
        }

        public static string WorkingDirectory { get; }

        /// <summary>
        /// Recombined on each access from the assembly directory and a fixed file name.
        /// </summary>
        public static string ProfinetConfigurationFile => Path.Combine(WorkingDirectory, "BelneVel.Dtms.Profinet.config");

        /// <summary>
        /// A missing file is not an error: a new ConfigurationRoot with MaxSupportedDevices set to
        /// 64 is returned instead of reading anything.
        /// </summary>
        public static ConfigurationRoot GetConfigurationRoot(string filename)
        {
            if (!File.Exists(filename))
            {
                return new ConfigurationRoot
                {
                    MaxSupportedDevices = 64
                };
            }

            ConfigurationRoot result;

            using (var fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read))
            {
                result = fileStream.Read<ConfigurationRoot>();
                fileStream.Close();
            }

            // A stored zero is replaced by the same default of 64 that a missing file gets, so
            // callers never see 0 here.
            if (result.MaxSupportedDevices == 0)
            {
                result.MaxSupportedDevices = 64;
            }

            return result;
        }

        /// <summary>
        /// Works on a copy of the list and assigns the copy back only when a match is removed, so
        /// the submodule's list instance is replaced only then. A null submodule or null list does
        /// nothing.
        /// </summary>
        public static void DeleteRecordParamData(this SubModule subModule, PnioObjectIndex pnioIndex)
        {
            if (subModule?.RecordParamDataList == null)
                return;

            var index = (ushort)pnioIndex;

            var parameterRecords = new List<RecordParamData>(subModule.RecordParamDataList);
            // Scans from the end and returns after the first match, so only the last record with
            // this index is removed; earlier duplicates stay.
            for (var i = parameterRecords.Count - 1; i >= 0; i--)
            {
                if (parameterRecords[i].index != index)
                    continue;

                parameterRecords.RemoveAt(i);
                subModule.RecordParamDataList = parameterRecords;
                return;
            }
        }

        /// <summary>
        /// Returns the existing record for the index or appends a new one, creating the list if
        /// needed. A new record carries only its index, so callers such as the port-record setters
        /// fill recordData afterwards.
        /// </summary>
        public static RecordParamData EnforceRecordParamData(this SubModule subModule, PnioObjectIndex pnioIndex)
        {
            if (subModule == null)
                throw new ArgumentNullException("subModule");

            var parameterRecord = subModule.GetRecordParamData(pnioIndex);
            if (parameterRecord != null)
                return parameterRecord;

            parameterRecord = new RecordParamData
            {
                index = (ushort)pnioIndex
            };
            if (subModule.RecordParamDataList == null)
                subModule.RecordParamDataList = new List<RecordParamData>();
            subModule.RecordParamDataList.Add(parameterRecord);

            return parameterRecord;
        }

        public static AR GetAr(this IDtmBase dtm)
        {
            // Takes the first AR of the first device, so it throws if the device list, device or
            // AR collection is null or empty.
            return dtm.UserDefinedBus.pnio_DeviceList.Device[0].AR[0];
        }

        /// <summary>
        /// Length is in bytes and is shifted left by 3 to get bits, e.g. Length 4 gives 32. Without
        /// a length, the data type's default bit length is used.
        /// </summary>
        public static int GetBitLength(this IDataItem dataItem)
        {
            return !dataItem.LengthSpecified
                ? dataItem.DataType.GetDefaultBitLength()
                : dataItem.Length << 3;
        }

        /// <summary>
        /// Linear search returning the first access point whose ModuleIdentNumber matches, or null.
        /// </summary>
        public static IDeviceAccessPointItem GetByDeviceTypeId(this IEnumerable<IDeviceAccessPointItem> list, uint deviceTypeId)
        {
            foreach (var dap in list)
            {
                if (dap.ModuleIdentNumber != deviceTypeId)
                    continue;

                return dap;
            }

            return null;
        }

        /// <summary>
        /// A connect request gets a fresh Guid as a new reference, while disconnect and read
        /// requests reuse the reference they carry. Connect is checked first, and any other frame
        /// kind throws NotImplementedException.
        /// </summary>
        public static Guid GetCommunicationReference(this FDTProfinetIOCommunicationRoot frame)
        {
            if (frame.ConnectRequest != null)
                return Guid.NewGuid();
            if (frame.DisconnectRequest != null)
                return frame.DisconnectRequest.communicationReference;
            if (frame.ReadRequest != null)
                return frame.ReadRequest.communicationReference;

            throw new NotImplementedException();
        }

        /// <summary>
        /// Builds a record's default bytes: a zero-filled buffer of Length bytes, constants copied
        /// at their byte offsets, then each Ref's default value serialized into it. Refs are
        /// written after constants, so they overwrite any overlap. Consts may be null but Refs must
        /// not be.
        /// </summary>
        public static Byte[] GetData(this IParameterRecordDataItem recordDataItem)
        {
            var result = new Byte[recordDataItem.Length];

            if (recordDataItem.Consts != null)
            {
                foreach (var constant in recordDataItem.Consts)
                {
                    // Array.Copy throws if a constant's offset plus length runs past Length.
                    Array.Copy(constant.Data, 0, result, constant.ByteOffset, constant.Data.Length);
                }
            }

            foreach (var reference in recordDataItem.Refs)
            {
                ProfinetParameterSerializer.Serialize(result, reference.DefaultValue, reference);
            }

            return result;
        }

        public static ProfinetDataType GetDataType(this IDataItem dataItem)
        {
            // An unspecified data type is treated as BitArea.
            return dataItem.DataTypeSpecified
                ? dataItem.DataType
                : ProfinetDataType.BitArea;
        }

        /// <summary>
        /// Two-step lookup: the access point's graphic entry of the requested type yields a target
        /// id, which the profile's graphic list maps to a file name. Either step failing returns
        /// null.
        /// </summary>
        public static string GetImageFile(this IISO15745Profile deviceDescription, IDeviceAccessPointItem device, GraphicItemType graphicType)
        {
            var target = device.Graphics?.FirstOrDefault(graph => graph.Type == graphicType)?.GraphicItemTarget;
            if (target == null)
                return null;

            var graphic = deviceDescription.ProfileBody.ApplicationProcess.Graphics?.FirstOrDefault(graph => graph.Id == target);
            if (graphic == null)
                return null;

            var filename = graphic.GraphicFile;
            // An extension is added only when the name has none, e.g. "dev1" as DeviceSymbol
            // becomes "dev1.bmp". Unknown keeps the bare name, and any other enum value throws.
            if (string.IsNullOrEmpty(Path.GetExtension(filename)))
            {
                switch (graphicType)
                {
                    case GraphicItemType.Unknown:
                        break;
                    case GraphicItemType.DeviceIcon:
                        filename = string.Format("{0}.ico", filename);
                        break;
                    case GraphicItemType.DeviceSymbol:
                        filename = string.Format("{0}.bmp", filename);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(graphicType), graphicType, null);
                }
            }
            return filename;
        }

        public static IModuleItem GetModuleDescription(this IISO15745Profile deviceDescription, uint moduleId)
        {
            // Null if ProfileBody, ApplicationProcess or ModuleList is missing, as well as when no
            // module has the ident number.
            var moduleList = deviceDescription.ProfileBody?.ApplicationProcess?.ModuleList;
            if (moduleList == null)
                return null;

            return moduleList.FirstOrDefault(candidate => candidate.ModuleIdentNumber == moduleId);
        }

        /// <summary>
        /// First module in the array with the slot number, or null; the array itself must not be
        /// null.
        /// </summary>
        public static Module GetModuleInSlot(this Module[] modules, int slotNumber)
        {
            foreach (var x in modules)
            {
                if (x.slotNumber != slotNumber)
                    continue;

                return x;
            }

            return null;
        }

        /// <summary>
        /// Same search as the array overload, but over the AR's ModuleList.
        /// </summary>
        public static Module GetModuleInSlot(this AR ar, UInt16 slotNumber)
        {
            foreach (var x in ar.ModuleList)
            {
                if (x.slotNumber != slotNumber)
                    continue;

                return x;
            }

            return null;
        }

        /// <summary>
        /// The text after the first '-' is parsed as a subslot number and offset by 0x8000, e.g.
        /// "port-002" gives 2, which becomes 0x8002.
        /// </summary>
        public static IPortSubmoduleItemBuiltin GetPortSubmoduleByPortId(this ISystemDefinedSubModuleList submoduleList, string portId)
        {
            if (submoduleList == null || string.IsNullOrEmpty(portId))
                return null;

            var separator = portId.IndexOf('-');
            // Without a '-', IndexOf gives -1 and the whole string is parsed, so "3" becomes
            // 0x8003. A trailing '-' returns null here, and text such as "port-1-2" fails to parse
            // and also returns null.
            if (separator >= (portId.Length - 1))
                return null;

            ushort subslotNumber;
            if (!ushort.TryParse(portId.Substring(separator + 1), out subslotNumber))
                return null;

            subslotNumber += 0x8000;

            return submoduleList.GetPortSubmoduleBySubslotNumber(subslotNumber);
        }

        /// <summary>
        /// Linear search over PortSubmodules; a null list or no match returns null.
        /// </summary>
        public static IPortSubmoduleItemBuiltin GetPortSubmoduleBySubslotNumber(this ISystemDefinedSubModuleList submoduleList, UInt16 subslotNumber)
        {
            if (submoduleList?.PortSubmodules != null)
            {
                foreach (var portSubmodule in submoduleList.PortSubmodules)
                {
                    if (portSubmodule.SubslotNumber != subslotNumber)
                        continue;

                    return portSubmodule;
                }
            }

            return null;
        }

        public static RecordParamData GetRecordParamData(this SubModule subModule, PnioObjectIndex pnioIndex)
        {
            // Delegates to the numeric overload with the enum's ushort value.
            return subModule.GetRecordParamData((ushort)pnioIndex);
        }

        /// <summary>
        /// First record with the index, or null for a null submodule, null list or no match.
        /// </summary>
        public static RecordParamData GetRecordParamData(this SubModule subModule, UInt16 index)
        {
            if (subModule?.RecordParamDataList == null)
                return null;

            foreach (var parameterRecord in subModule.RecordParamDataList)
            {
                if (parameterRecord.index != index)
                    continue;

                return parameterRecord;
            }

            return null;
        }

        /// <summary>
        /// Chooses the reduction-ratio range that matches the send clock, falling back to the
        /// general range and finally to a fixed list of powers of two from 1 to 512.
        /// </summary>
        public static IList<ushort> GetReductionRatios(this IDeviceAccessPointItem deviceAccessPointItem, UInt16 sendClock)
        {
            var timingProperties = deviceAccessPointItem.GetTimingProperties();
            if (timingProperties != null)
            {
                var isPow2 = false;

                // Tests the 16 single-bit values 1, 2, 4 … 0x8000; shifting 0x8000 wraps the
                // ushort to 0 and ends the loop. Thus 32 counts as a power of two, while 24 and 0
                // do not.
                for (ushort value = 1; value != 0; value = (ushort)(value << 1))
                {
                    if (value == sendClock)
                    {
                        isPow2 = true;
                        break;
                    }
                }

                Range<ushort> reductionRatio;
                if (isPow2)
                {
                    reductionRatio = timingProperties.ReductionRatioPow2;
                }
                else
                {
                    reductionRatio = timingProperties.ReductionRatioNonPow2;
                }

                // A missing pow2 or non-pow2 range falls back to the general ReductionRatio.
                if (reductionRatio == null)
                {
                    reductionRatio = timingProperties.ReductionRatio;
                }

                if (reductionRatio != null)
                {
                    return reductionRatio.Values;
                }
            }

            return new ushort[] { 1, 2, 4, 8, 16, 32, 64, 128, 256, 512 };
        }

        /// <summary>
        /// Unlike GetSubModuleInSubSlot, this does not check for a null module.
        /// </summary>
        public static SubModule GetSubModule(this Module module, uint identNumber)
        {
            foreach (var x in module.SubModuleList)
            {
                if (x.subModuleIdentNumber != identNumber)
                    continue;

                return x;
            }

            return null;
        }

        public static SubModule GetSubModuleInSubSlot(this Module module, UInt16 subSlotNumber)
        {
            if (module == null)
                return null;

            foreach (var submodule in module.SubModuleList)
            {
                if (submodule.subSlotNumber != subSlotNumber)
                    continue;

                return submodule;
            }

            return null;
        }

        /// <summary>
        /// Null-propagating chain: any missing link yields null, which GetReductionRatios answers
        /// with its fixed list.
        /// </summary>
        public static ITimingProperties GetTimingProperties(this IDeviceAccessPointItem deviceAccessPointItem)
        {
            var systemDefinedSubmoduleList = deviceAccessPointItem?.SystemDefinedSubmoduleList;
            var interfaceSubmoduleItem = systemDefinedSubmoduleList?.InterfaceSubmoduleItem;
            var applicationRelations = interfaceSubmoduleItem?.ApplicationRelations;
            return applicationRelations?.TimingProperties;
        }

        /// <summary>
        /// Interface submodules are checked first, then port submodules. Either is allowed unless
        /// its ParameterizationDisallowed is set, and any other submodule kind is allowed.
        /// </summary>
        public static bool IsParameterizationAllowed(this IAnySubmoduleItemBase submoduleItem)
        {
            var interfaceSubmoduleItemBase = submoduleItem as IInterfaceSubmoduleItem;
            if (interfaceSubmoduleItemBase != null)
                return !interfaceSubmoduleItemBase.ParameterizationDisallowed;

            var portSubmoduleItemBase = submoduleItem as IPortSubmoduleItemBase;
            return portSubmoduleItemBase == null || !portSubmoduleItemBase.ParameterizationDisallowed;
        }

        public static bool IsProfiSafeDataType(this IDataItem dataItem)
        {
            // Only the two ProfiSafe versions count; every other type returns false.
            switch (dataItem.DataType)
            {
                case ProfinetDataType.ProfiSafeV1:
                case ProfinetDataType.ProfiSafeV2:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// The bit position is ByteOffset times 8 plus BitOffset, e.g. byte 2, bit 3 gives bit 19.
        /// A BitLength of 0 takes the type's default length.
        /// </summary>
        public static EnumerationValue ParseEnumerationValue(this byte[] value, IEnumerable<EnumerationValue> values, IRef reference)
        {
            var bitLength = reference.BitLength;
            if (bitLength == 0)
            {
                bitLength = reference.DataType.GetDefaultBitLength();
            }

            var type = reference.DataType.ToType();

            var bitOffset = reference.ByteOffset * 8 + reference.BitOffset;
            var content = ProfinetParameterSerializer.Deserialize(value, reference.DataType, type, bitOffset, bitLength);
            // Compared with object Equals, so the deserialized value must have the same runtime
            // type as Content to match. If nothing matches, the result is null.
            return values.FirstOrDefault(enumValue => enumValue.Content.Equals(content));
        }

        public static EnumerationValue ParseEnumerationValue(this int value, IEnumerable<EnumerationValue> values)
        {
            // Matches on the integer Value rather than on decoded content.
            return values.FirstOrDefault(candidate => candidate.Value == value);
        }

        public static object ParseObject(this byte[] value, Type type, IRef reference)
        {
            var bitLength = reference.BitLength;
            // Unlike ParseEnumerationValue, a specified byte Length is tried before the type
            // default, e.g. Length 2 gives 16 bits.
            if ((bitLength == 0) && reference.LengthSpecified)
            {
                bitLength = reference.Length << 3;
            }

            if (bitLength == 0)
            {
                bitLength = reference.DataType.GetDefaultBitLength();
            }

            var bitOffset = reference.ByteOffset * 8 + reference.BitOffset;
            return ProfinetParameterSerializer.Deserialize(value, reference.DataType, type, bitOffset, bitLength);
        }

        public static int ReadProfinetInt(this Byte[] data, int startIndex)
        {
            // Big-endian: bytes 00 00 01 02 give 258. Four bytes must exist from startIndex.
            var identifier =
                ((data[startIndex + 0] & 255) << 24) +
                ((data[startIndex + 1] & 255) << 16) +
                ((data[startIndex + 2] & 255) << 8) +
                ((data[startIndex + 3] & 255) << 0);
            return identifier;
        }

        public static short ReadProfinetShort(this Byte[] data, int startIndex)
        {
            // Big-endian 16-bit read; FF FE gives 0xFFFE, which the short cast turns into -2.
            return (short) (((data[startIndex] & 255) << 8) + ((data[startIndex + 1] & 255) << 0));
        }

        public static string RemoveRedundantWhitespaces(this string s)
        {
            if (string.IsNullOrEmpty(s))
                return s;

            // Inner runs of spaces collapse to one before trimming, e.g. "  a   b " becomes "a b";
            // Trim also strips other whitespace at the ends only.
            return RegexRemoveRedundantWhitespaces.Replace(s, " ").Trim();
        }

        /// <summary>
        /// Writes a 24-byte record: an 8-byte fixed header, then slot and subslot as big-endian
        /// 16-bit values. After that come a second 8-byte fixed block, the MAU type and two zero
        /// bytes. The write order defines the layout.
        /// </summary>
        public static void SetPortDataAdjust(this SubModule subModule, UInt16 slotNo, UInt16 subslotNo, UInt16 mauType)
        {
            using (var stream = new MemoryStream())
            {
                stream.Write(new byte[] { 0x02, 0x02, 0x00, 0x14, 0x01, 0x00, 0x00, 0x00 });
                stream.WriteProfinet(slotNo);
                stream.WriteProfinet(subslotNo);
                stream.Write(new byte[] { 0x02, 0x0E, 0x00, 0x08, 0x01, 0x00, 0x00, 0x00 });
                stream.WriteProfinet(mauType);
                stream.Write(new Byte[2]);
                // MemoryStream.ToArray still returns the contents after Close.
                stream.Close();

                // Replaces any earlier data stored under this index on the submodule.
                subModule.EnforceRecordParamData(PnioObjectIndex.SubslotPDPortDataAdjust).recordData = stream.ToArray();
            }
        }

        /// <summary>
        /// Writes a 16-byte record: an 8-byte fixed header followed by the two values as big-endian
        /// 32-bit integers.
        /// </summary>
        public static void SetPortFoDataAdjust(this SubModule subModule, uint fibreOpticType, uint cableType)
        {
            using (var stream = new MemoryStream())
            {
                stream.Write(new byte[] { 0x02, 0x22, 0x00, 0x0C, 0x01, 0x00, 0x00, 0x00 });
                stream.WriteProfinet(fibreOpticType);
                stream.WriteProfinet(cableType);
                stream.Close();

                subModule.EnforceRecordParamData(PnioObjectIndex.SubslotPDPortFODataAdjust).recordData = stream.ToArray();
            }
        }

        /// <summary>
        /// Writes a 20-byte record: an 8-byte fixed header and three big-endian 32-bit values. When
        /// disabled, all three values are zero.
        /// </summary>
        public static void SetPortFoDataCheck(this SubModule subModule, bool enable)
        {
            using (var stream = new MemoryStream())
            {
                stream.Write(new byte[] { 0x02, 0x23, 0x00, 0x10, 0x01, 0x00, 0x00, 0x00 });
                stream.WriteProfinet(enable ? 0x80000014 : 0x00000000);
                stream.WriteProfinet(enable ? 0x80000000 : 0x00000000);
                stream.WriteProfinet(0x00000000);

                subModule.EnforceRecordParamData(PnioObjectIndex.SubslotPDPortFODataCheck).recordData = stream.ToArray();
            }
        }

        /// <summary>
        /// Sorts the dictionary by the keys
        /// </summary>
        /// <typeparam name="TKey">type of the key</typeparam>
        /// <typeparam name="TValue">type of the value</typeparam>
        /// <param name="dictionary">the dictionary</param>
        /// <returns>the sorted dictionary</returns>
        public static IDictionary<TKey, TValue> Sort<TKey, TValue>(this IDictionary<TKey, TValue> dictionary)
        {
            // Keys are ordered with the default comparer, so List.Sort throws
            // InvalidOperationException if TKey has none. The input dictionary is left unchanged
            // and a new one is returned.
            var sortedKeys = new List<TKey>(dictionary.Keys);
            sortedKeys.Sort();
            return sortedKeys.ToDictionary(key => key, key => dictionary[key]);
        }

        public static CommunicationError ToCommunicationError(this communicationError error)
        {
            // noError maps to null rather than to an error object.
            if (error == communicationError.noError)
            {
                return null;
            }

            return new CommunicationError
            {
                communicationError = error
            };
        }

        public static deviceRole ToPnioDeviceRole(this DeviceRole value)
        {
            // Flags are tested in a fixed priority, so a combined value returns the first match.
            // For example, PnDevice together with PnController gives Device.
            if ((value & DeviceRole.PnDeviceSupervisor) == DeviceRole.PnDeviceSupervisor)
                return deviceRole.Supervisor;

            if ((value & DeviceRole.PnIoSupervisor) == DeviceRole.PnIoSupervisor)
                return deviceRole.IOSupervisor;

            if ((value & DeviceRole.PnDevice) == DeviceRole.PnDevice)
                return deviceRole.Device;

            if ((value & DeviceRole.PnController) == DeviceRole.PnController)
                return deviceRole.Controller;

            return deviceRole.Undefined;
        }

        public static void Write(this Stream stream, byte[] data)
        {
            // Writes the whole array at the stream's current position.
            stream.Write(data, 0, data.Length);
        }

        public static void WriteProfinet(this Stream stream, int value)
        {
            // Emits four big-endian bytes, most significant first.
            Write(stream, value.WriteToBigEndian());
        }

        public static void WriteProfinet(this Stream stream, uint value)
        {
            // Reuses the int overload, so the same four bytes are written for the uint's bit
            // pattern.
            WriteProfinet(stream, (int)value);
        }

        public static byte[] WriteToBigEndian(this UInt16 number)
        {
            // High byte first, e.g. 0x1234 gives 12 34.
            return new[] { (Byte)(number >> 8), (Byte)number };
        }

        public static byte[] WriteToBigEndian(this int value)
        {
            // Most significant byte first, e.g. 258 gives 00 00 01 02.
            return new[]
            {
                (Byte) (value >> 24),
                (Byte) (value >> 16),
                (Byte) (value >> 8),
                (Byte) value
            };
        }

        public static void WriteProfinet(this Stream stream, UInt16 value)
        {
            // Produces the same two big-endian bytes as WriteToBigEndian for UInt16; it is used
            // for slot, subslot and MAU type values.
            stream.Write(new[]
            {
                (Byte)(value >> 8),
                (Byte)value
            });
        }
    }
}
