using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using Syritia.SignalConnection;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.SignalConnection.Common.KrcSpecific;
using BelneVel.Dtms.Common;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Xsl;

namespace BelneVel.SignalConnection.Common
{
    /// <summary>
    /// Helper methods for conversions from and to signal connection
    /// </summary>
    public static class ConnectionHelper
    {
        private const string FdtDataTypesSchema = "x-schema:FDTDataTypesSchema.xml";

        private static readonly System.Xml.Linq.XName FdtSignalTypeName = System.Xml.Linq.XName.Get("signalType", FdtDataTypesSchema);

        private static Dictionary<Guid, FieldbusCategory[]> fieldbusses;

        /// <summary>
        /// Determines the bit size of an IEC type
        /// </summary>
        /// <param name="dataType">type name</param>
        /// <returns>bit size</returns>
        public static int GetBitSizeFromIecType(IecType dataType)
        {
            switch (dataType)
            {
                case IecType.BOOL:
                    return 1;

                case IecType.INT:
                case IecType.UINT:
                case IecType.WORD:
                    return 16;

                case IecType.DINT:
                case IecType.UDINT:
                case IecType.DWORD:
                case IecType.REAL:
                    return 32;

                case IecType.LINT:
                case IecType.ULINT:
                case IecType.LREAL:
                case IecType.LWORD:
                    return 64;

                // Every type not listed, including BOOL-free byte types and NotDefined, counts as
                // one byte of 8 bits.
                default:
                    return 8;
            }
        }

        /// <summary>
        /// Determines the bit width of a signal
        /// </summary>
        /// <param name="signal">the signal</param>
        /// <returns>bit width of signal</returns>
        public static int GetBitWidth(this IIOSignal signal)
        {
            // A used bit width of zero or less means none was set, so the width is taken from the
            // data type; with an undefined type the stored value is returned as it is, which may
            // be zero or negative.
            if (signal.UsedBitWidth <= 0 && signal.DataType != IecType.NotDefined)
            {
                return ConversionHelper.GetBitWidth(signal.DataType);
            }
            else
            {
                return signal.UsedBitWidth;
            }
        }

        /// <summary>
        /// determine bit width of a signal.
        /// </summary>
        /// <param name="signal">the signal</param>
        /// <returns>bit width of signal</returns>
        public static int GetBitWidth(this ConnectableSignal signal)
        {
            switch (signal.SignalKind)
            {
                case SignalKind.Variable:
                    return ConversionHelper.GetBitWidth(signal.DataType);

                case SignalKind.Group:
                case SignalKind.Array:
                    // A group or array is as wide as the sum of its members; for example eight
                    // BOOL members with no used width set give 8 bits.
                    var length = 0;
                    // GetOriginalSignals may return the OriginalSignals list itself, so a signal
                    // with neither OriginalSignal nor OriginalSignals set would fail here.
                    foreach (IIOSignal giv in signal.GetOriginalSignals())
                    {
                        length += giv.GetBitWidth();
                    }
                    return length;

                default:
                    // Only variables, groups and arrays have a defined width; any other kind
                    // throws.
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Determines the size in byte for a given IEC type
        /// </summary>
        /// <param name="dataType">type name</param>
        /// <returns>byte size</returns>
        public static int GetByteSizeFromIecType(IecType dataType)
        {
            switch (dataType)
            {
                case IecType.INT:
                case IecType.UINT:
                case IecType.WORD:
                    return 2;

                case IecType.DINT:
                case IecType.UDINT:
                case IecType.DWORD:
                case IecType.REAL:
                    return 4;

                case IecType.LINT:
                case IecType.ULINT:
                case IecType.LREAL:
                case IecType.LWORD:
                    return 8;

                // BOOL falls into the default here and takes a full byte, although its bit size
                // above is 1.
                default:
                    return 1;
            }
        }

        /// <summary>
        /// Returns all communication DTMs on highest level
        /// </summary>
        /// <param name="container">SyritiaFdtContainer to look at</param>
        /// <returns>enumerable of IDtmProxy</returns>
        public static IEnumerable<IDtmProxy> GetCommunicationDtms(this ISyritiaFdtContainer container)
        {
            var communicationDtms = new List<IDtmProxy>();
            if (container.Project != null)
            {
                foreach (var dtm in container.Project.Children.OfType<IDtmProxy>())
                {
                    if (dtm != null)
                    {
                        communicationDtms.Add(dtm);
                    }
                }
            }

            return communicationDtms;
        }

        /// <summary>
        /// Returns the KRC data type for a given length
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public static IecType GetDataTypeFromByteLength(int length)
        {
            // The length is in bytes and is mapped to the smallest unsigned type that holds it;
            // for example 3 bytes are 24 bits and give UDINT, and zero or negative lengths give
            // USINT.
            int size = length * 8;

            if (size <= 8)
            {
                return IecType.USINT;
            }
            else if (size <= 16)
            {
                return IecType.UINT;
            }
            else if (size <= 32)
            {
                return IecType.UDINT;
            }
            else if (size <= 64)
            {
                return IecType.ULINT;
            }
            else
            {
                // Lengths over 8 bytes have no single matching type.
                return IecType.NotDefined;
            }
        }

        /// <summary>
        /// Returns the name this element gets in the active I/O map
        /// </summary>
        /// <param name="resourceList"></param>
        /// <param name="element"></param>
        /// <returns></returns>
        public static string GetDisplayName(this IResourceListDescription resourceList, IResourceListElement element)
        {
            // The display pattern is optional; when it is null or empty the target pattern is used
            // instead, so both names follow the same index rule.
            return GetName(string.IsNullOrEmpty(resourceList.DisplayNamePattern) ? resourceList.TargetNamePattern : resourceList.DisplayNamePattern, element);
        }

        /// <summary>
        /// Returns the DTM on which a signal resides
        /// </summary>
        /// <param name="signal"></param>
        /// <returns></returns>
        public static IDtmProxy GetDtm(this IDtmSignal signal)
        {
            return signal.ParentDtm;
        }

        /// <summary>
        /// Returns the DTMs that cannot be initialized.
        /// </summary>
        /// <param name="container">the container</param>
        /// <returns>list of DTMs that cannot be initialized</returns>
        public static List<IDtmProxy> GetDtmsThatCannotInitialize(this ISyritiaFdtContainer container)
        {
            var result = new List<IDtmProxy>();
            foreach (var child in GetCommunicationDtms(container))
            {
                if (child != null)
                {
                    result.AddRange(GetDtmsThatCannotInitialize(container, child));
                }
            }

            return result;
        }

        public static Fieldbus GetFieldbus(Guid busCategory, string classId)
        {
            if (fieldbusses == null)
            {
                // The table is built lazily on first call and never rebuilt; a bus category may
                // list several fieldbusses, told apart by the driver class id, and an entry built
                // without a class id keeps the empty Guid and serves as the fallback for its
                // category.
                fieldbusses = new Dictionary<Guid, FieldbusCategory[]>
                {
                    { BusProtocolDescription.EtherCAT, new[] { new FieldbusCategory(Fieldbus.EthercatMaster) } },
                    { new Guid("2E3D0A49-FCB0-4664-8B57-0F9CD2A9D668"), new[] { new FieldbusCategory(Fieldbus.EthercatSlave) } },
                    { new Guid("91E46089-95D0-448D-99CF-E0234DC06E13"),
                        new[] 
                        {
                            new FieldbusCategory(Fieldbus.ProfinetIoMasterFs),
                            new FieldbusCategory(Fieldbus.ProfinetIoMasterRs),
                            new FieldbusCategory(Fieldbus.ProfinetIoMasterSrs),
                            new FieldbusCategory(Fieldbus.ProfinetIoMasterXFc),
                        }
                    },
                    { BusProtocolDescription.ProfinetIO, new[] { new FieldbusCategory(Fieldbus.ProfinetIoSlave) } },
                    { BusProtocolDescription.InterbusPcp, new[] { new FieldbusCategory(Fieldbus.InterbusMaster) } },
                    { BusProtocolDescription.ProfibusDpV1CP5614, new[] { new FieldbusCategory(Fieldbus.ProfibusMasterCp5614) } },
                    { BusProtocolDescription.ProgrammableFocusing, new[] { new FieldbusCategory(Fieldbus.Cc204) } },
                    { BusProtocolDescription.ArcLinkXT, new[] { new FieldbusCategory(Fieldbus.ArclinkMaster) } },
                    { new Guid("036d1497-387b-11d4-86e1-00e0987270b9"), new[] { new FieldbusCategory(Fieldbus.ProfibusMaster, "49A54986-8A00-48e6-8A31-4A83E36D86DA"), new FieldbusCategory(Fieldbus.ProfibusSlave, "BE8B4A88-847F-48f7-B724-B86DBDB9712A"), new FieldbusCategory(Fieldbus.ProfibusMaster19244) } },
                    { BusProtocolDescription.ProfibusDpV1, new[] { new FieldbusCategory(Fieldbus.ProfibusMaster, "49A54986-8A00-48e6-8A31-4A83E36D86DA"), new FieldbusCategory(Fieldbus.ProfibusSlave, "BE8B4A88-847F-48f7-B724-B86DBDB9712A"), new FieldbusCategory(Fieldbus.ProfibusMaster19244) } },
                    { BusProtocolDescription.DeviceNet, new[] { new FieldbusCategory(Fieldbus.DevicenetMaster, "82F4B5CD-2A22-4B28-94AD-799AC67718F8"), new FieldbusCategory(Fieldbus.DevicenetSlave, "9A3939F6-2A6D-4BCB-849A-CDA7FAF80AE8") } },
                    { BusProtocolDescription.EtherNetIP, new[] { new FieldbusCategory(Fieldbus.Ppi) } },
                    { BusProtocolDescription.DevIO, new[] { new FieldbusCategory(Fieldbus.Devio) } },
                    { BusProtocolDescription.EtherCATEni, new[] { new FieldbusCategory(Fieldbus.EthercatEni) } },
                };
            }
            
            if (fieldbusses.ContainsKey(busCategory))
            {
                // classId must be a parseable Guid string; a null or malformed value throws here,
                // but only when the bus category is in the table.
                var guid = new Guid(classId);
                // An exact class id match wins over the fallback entry, so a Profibus slave driver
                // maps to ProfibusSlave rather than ProfibusMaster19244.
                var fieldbus = fieldbusses[busCategory].FirstOrDefault(f => f.ClassId.Equals(guid));
                if (fieldbus != null)
                    return fieldbus.Fieldbus;

                // Not found with classId. Try with default
                fieldbus = fieldbusses[busCategory].FirstOrDefault(f => f.ClassId.Equals(default(Guid)));
                if (fieldbus != null)
                    return fieldbus.Fieldbus;
            }

            return Fieldbus.Unknown;
        }

        public static Fieldbus GetFieldbus(this IDtmSignal signal)
        {
            return signal.ParentDtm.GetFieldbus();
        }

        public static Fieldbus GetFieldbus(this IDtmProxy dtm)
        {
            // A category the driver supports is preferred over one it requires, so a driver that
            // both serves one bus and needs another is classified by the bus it serves.
            var supportedCategory = dtm.BusCategories.FirstOrDefault(bc => bc.Supported);
            if (supportedCategory != null)
            {
                return GetFieldbus(supportedCategory.BusCategoryValue, dtm.ClassId);
            }
            var requiredCategory = dtm.BusCategories.FirstOrDefault(bc => bc.Required);
            if (requiredCategory != null)
            {
                return GetFieldbus(requiredCategory.BusCategoryValue, dtm.ClassId);
            }

            return Fieldbus.Unknown;
        }

        public static IIOSignal GetFirstOriginalSiganl(this ConnectableSignal signal)
        {
            if (signal == null)
            {
                return null;
            }
            else if (signal.OriginalSignal != null)
            {
                // A single original signal takes precedence; the list is only looked at when it is
                // null.
                return signal.OriginalSignal;
            }
            else if (signal.OriginalSignals == null || signal.OriginalSignals.Count == 0)
            {
                return null;
            }
            else
            {
                return signal.OriginalSignals[0];
            }
        }

        /// <summary>
        /// Returns the first signal of a group.
        /// </summary>
        /// <param name="originalSignals"></param>
        /// <returns></returns>
        public static ConnectableSignal GetFirstOriginalSignal(this IEnumerable<ConnectableSignal> originalSignals)
        {
            foreach (var signal in originalSignals)
            {
                return signal;
            }
            return null;
        }

        public static IOType GetIOType(System.Xml.Linq.XElement channelDescription)
        {
            // The signal type attribute must be present in the FDT data types namespace; a missing
            // attribute throws a null reference and any value other than "input" or "output"
            // throws.
            switch (channelDescription.Attribute(FdtSignalTypeName).Value)
            {
                case "input":
                    return IOType.Input;

                case "output":
                    return IOType.Output;

                default:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Returns all original signals of a given list of connected signals
        /// </summary>
        /// <param name="originalSignals"></param>
        /// <returns></returns>
        public static List<IIOSignal> GetIoSignals(this IEnumerable<ConnectableSignal> originalSignals)
        {
            var signals = new List<IIOSignal>();
            foreach (var s in originalSignals)
            {
                // A signal may carry both a single original signal and a list; both are added, so
                // the result can hold more entries than the input.
                if (s.OriginalSignal != null)
                {
                    signals.Add(s.OriginalSignal);
                }
                if (s.OriginalSignals != null)
                {
                    signals.AddRange(s.OriginalSignals);
                }
            }

            return signals;
        }

        public static T GetOriginalSignal<T>(this ConnectableSignal signal)
            where T : class, IIOSignal
        {
            if (signal == null)
            {
                return null;
            }
            else if (signal.OriginalSignal != null)
            {
                // A signal of another type gives null instead of throwing, as does a null or empty
                // list.
                return signal.OriginalSignal as T;
            }
            else if (signal.OriginalSignals != null && signal.OriginalSignals.Count > 0)
            {
                return signal.OriginalSignals[0] as T;
            }
            else
            {
                return null;
            }
        }

        public static IList<IIOSignal> GetOriginalSignals(this ConnectableSignal signal)
        {
            if (signal == null)
            {
                // A null signal gives an empty array, not null; with no single original signal the
                // list is returned as stored, so the caller may get null or a list it then shares.
                return new IIOSignal[0];
            }
            else if (signal.OriginalSignal != null)
            {
                var result = new List<IIOSignal>();
                result.Add(signal.OriginalSignal);
                return result;
            }
            else
            {
                return signal.OriginalSignals;
            }
        }

        public static IResourceListDescription GetResourceList(this IDeviceController controller, PredefinedResourceList list)
        {
            return controller.Resources[list.ToString()];
        }

        public static IResourceListDescription GetResourceList(this IDeviceController controller, SignalType signalType, IOType direction)
        {
            return controller.GetResourceList(ConversionHelper.GetPredefinedResourceList(direction, signalType));
        }

        public static IResourceListElement GetResourceListElement(this IDeviceController controller, IIOSignal signal)
        {
            foreach (var resourceList in controller.Resources)
            {
                foreach (var loopElement in resourceList.Items)
                {
                    // Elements are matched by display name against the signal name, and the first
                    // match in resource list order wins.
                    if (loopElement.DisplayName == signal.Name)
                    {
                        return loopElement;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// returns the signal provider system name of the original signals of the given connection end point.
        /// </summary>
        /// <param name="connectionEndPoint">the connection end point from which to get the data.</param>
        /// <returns>the signal provider system name.</returns>
        public static string GetSignalProviderSystemName(this IConnectionEndPoint connectionEndPoint)
        {
            // Only the first original signal is read; the others are taken to share its provider
            // system name, and an empty end point gives an empty string.
            foreach (var signal in connectionEndPoint.OriginalSignals)
            {
                return signal.SignalProviderSystemName;
            }
            return string.Empty;
        }

        /// <summary>
        /// parses the source from a given signal.
        /// </summary>
        /// <param name="signal">the signal from which to parse the source.</param>
        /// <returns>the parsed source.</returns>
        public static SignalSource GetSource(this IIOSignal signal)
        {
            // A KRC signal must be digital, analog or binary; any other KRC signal throws rather
            // than falling through to Unknown.
            if (signal is IKrcSignal)
            {
                if (signal is IDigitalKrcSignal)
                {
                    return SignalSource.DigitalIos;
                }
                else if (signal is IAnalogKrcSignal)
                {
                    return SignalSource.AnalogIos;
                }
                else if (signal is IBinaryKrcSignal)
                {
                    return SignalSource.BinaryIos;
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
            else if (signal is IFieldbusSignal)
            {
                return SignalSource.Fieldbus;
            }
            else if (signal.SignalProviderSystemName == "Syritia.SignalConnection.Adapter.MP.MPSignalAdapter")
            {
                return SignalSource.Multiprog;
            }
            else
            {
                return SignalSource.Unknown;
            }
        }

        /// <summary>
        /// parses the source from a given signal.
        /// </summary>
        /// <param name="signal">the signal from which to parse the source.</param>
        /// <returns>the parsed source.</returns>
        public static SignalSource GetSource(this ConnectableSignal signal)
        {
            // With no single original signal the list must hold at least one entry, or this
            // throws; the same holds for the Is checks below.
            return (signal.OriginalSignal ?? signal.OriginalSignals[0]).GetSource();
        }

        /// <summary>
        /// returns the system name of the original signals of the given connection end point.
        /// </summary>
        /// <param name="connectionEndPoint">the connection end point from which to get the data.</param>
        /// <returns>the system name.</returns>
        public static string GetSystemName(this IConnectionEndPoint connectionEndPoint)
        {
            foreach (var signal in connectionEndPoint.OriginalSignals)
            {
                return signal.SystemName;
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns the name this element gets in the IOx file
        /// </summary>
        /// <param name="resourceList"></param>
        /// <param name="element"></param>
        /// <returns></returns>
        public static string GetTargetName(this IResourceListDescription resourceList, IResourceListElement element)
        {
            return GetName(resourceList.TargetNamePattern, element);
        }

        /// <summary>
        /// Determines if a signal is an analog KRC IO signal.
        /// </summary>
        /// <param name="signal">the signal to examine</param>
        /// <returns>true if the signal is an analog KRC IO signal</returns>
        public static bool IsAnalogKrcIOSignal(this ConnectableSignal signal)
        {
            // Every original signal must be analog; an empty set of originals counts as analog.
            foreach (var connectableSignal in signal.GetOriginalSignals())
            {
                if (!(connectableSignal is IAnalogKrcSignal))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Binary and fieldbus sources never count as application signals; variables count only
        /// when asked for.
        /// </summary>
        public static bool IsApplication(SignalSource source, bool countVariables)
        {
            switch (source)
            {
                case SignalSource.Multiprog:
                case SignalSource.DigitalIos:
                case SignalSource.AnalogIos:
                    return true;

                case SignalSource.Variable:
                    return countVariables;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Determines if a signal is a digital KRC IO signal.
        /// </summary>
        /// <param name="signal">the signal to examine</param>
        /// <returns>true if the signal is a digital KRC IO signal</returns>
        public static bool IsDigitalKrcIOSignal(this ConnectableSignal signal)
        {
            foreach (var connectableSignal in signal.GetOriginalSignals())
            {
                if (!(connectableSignal is IDigitalKrcSignal))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// determines if the signal is a KRC signal, meaning one of the standard variables.
        /// </summary>
        /// <param name="signal">the signal to examine</param>
        /// <returns>true if the signal is a KRC signal.</returns>
        public static bool IsKrcVariablesSignal(this ConnectableSignal signal)
        {
            return (signal.OriginalSignal ?? signal.OriginalSignals[0]) is IKrcVariable;
        }

        /// <summary>
        /// determines if the signal is a Proconos signal.
        /// </summary>
        /// <param name="signal">the signal to examine</param>
        /// <returns>true if the signal is a Proconos signal.</returns>
        public static bool IsProconosSignal(this ConnectableSignal signal)
        {
            return (signal.OriginalSignal ?? signal.OriginalSignals[0]) is IMpVariable;
        }

        /// <summary>
        /// determines if the signal is a fixed Proconos signal.
        /// </summary>
        /// <param name="signal">the signal to examine</param>
        /// <returns>true if the signal is a fixed Proconos signal.</returns>
        public static bool IsProconosSignalFixed(this ConnectableSignal signal)
        {
            var mpVariable = (signal.OriginalSignal ?? signal.OriginalSignals[0]) as IMpVariable;
            return mpVariable != null && mpVariable.IsFixed;
        }

        public static bool Overlaps(this IFdtSignal signal1, IFdtSignal signal2)
        {
            // The upper bound is offset plus bit width, which makes it exclusive; a 16 bit signal
            // at offset 32 covers bits 32 to 47 and gives the range [32,48).
            long min1 = signal1.Address.TotalBitOffset;
            long max1 = (signal1.Address.TotalBitOffset + signal1.GetBitWidth());
            long min2 = signal2.Address.TotalBitOffset;
            long max2 = (signal2.Address.TotalBitOffset + signal2.GetBitWidth());
            return Overlaps(min1, max1, min2, max2);
        }

        public static bool Overlaps(long min1, long max1, long min2, long max2)
        {
            // Both intervals are half-open [min, max); they overlap when either one starts inside
            // the other. Example: [0,8) and [8,16) do not overlap, [0,8) and [7,9) do.
            return Overlaps(min1, max1, min2) || Overlaps(min2, max2, min1);
        }

        public static IEnumerable<IIOSignal> RecursivelyGetAllSignals(this ISignalProvider adapter)
        {
            var result = new List<IIOSignal>();
            foreach (var node in adapter.TreeItems)
            {
                // Signals are collected depth first, each node before its sub items, into one
                // shared list.
                adapter.RecursivelyGetAllSignals(node, result);
            }
            return result;
        }

        /// <summary>
        /// Returns the DTMs that cannot be initialized.
        /// </summary>
        /// <param name="container">the container</param>
        /// <param name="root">the root to search in</param>
        /// <returns>list of DTMs that cannot be initialized</returns>
        private static IEnumerable<IDtmProxy> GetDtmsThatCannotInitialize(this ISyritiaFdtContainer container, IDtmProxy root)
        {
            var result = new List<IDtmProxy>();
            foreach (var child in root.DtmChildren)
            {
                if (child != null)
                {
                    result.AddRange(GetDtmsThatCannotInitialize(container, child));
                }
            }

            // Children are checked before their parent, so the list is ordered from the deepest
            // drivers up to the root; every node is asked to initialize even when a child already
            // failed.
            if (!container.EnsureIsInitialized(root))
            {
                result.Add(root);
            }

            return result;
        }

        private static string GetName(string namePattern, IResourceListElement element)
        {
            // Every "%n%" in the pattern is replaced by the element index written with invariant
            // culture, so "Out%n%" with index 12 gives "Out12" on any locale.
            return namePattern.Replace("%n%", element.TargetIndex.ToString(CultureInfo.InvariantCulture));
        }

        private static bool Overlaps(long min1, long max1, long min2)
        {
            // max1 is exclusive, so a signal starting exactly at the end of the other one is not
            // counted as overlapping.
            return ((min1 <= min2) && (min2 < max1));
        }

        private static void RecursivelyGetAllSignals(this ISignalProvider adapter, ITreeItem node, List<IIOSignal> result)
        {
            result.AddRange(adapter.GetIOSignals(node));
            foreach (var child in node.SubItems)
            {
                adapter.RecursivelyGetAllSignals(child, result);
            }
        }

        private class FieldbusCategory
        {
            public FieldbusCategory(Fieldbus fieldbus, string classId)
                : this(fieldbus, new Guid(classId))
            {
            }

            /// <summary>
            /// The empty Guid default marks the fallback entry of a bus category.
            /// </summary>
            public FieldbusCategory(Fieldbus fieldbus, Guid classId = new Guid())
            {
                this.Fieldbus = fieldbus;
                ClassId = classId;
            }

            public Guid ClassId { get; private set; }
            public Fieldbus Fieldbus { get; private set; }
        }
    }
}
