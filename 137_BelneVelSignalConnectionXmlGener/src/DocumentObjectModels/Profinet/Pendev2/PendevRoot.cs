/*
 * Builds the PROFINET device configuration document, a Driver element with a Pndev list of modules
 * and submodules. Initialize reads name, firmware version, controller kind, IO count and
 * ProfiSafeMode from a device DTM, checks them with Validate and hands them to
 * GenerateProfinetDeviceModules, which fills Modules. WriteXml writes the root attributes and,
 * only when Modules exists, the Version element, the device name as a comment and each module.
 */
using Syritia.Fdt.Container;
using BelneVel.Dtms.Common.Enums;
using BelneVel.SignalConnection.Common;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet.Pendev2
{
    internal class PendevRoot : IConfigurationDom, IXmlSerializable
    {
        private const int SchemaVersion = 100;

        /// <summary>
        /// Firmware threshold 8.5.0, used both to reject older firmware in Validate and to choose
        /// the ident number of module 0.
        /// </summary>
        private readonly System.Version controllerVersion850;

        /// <summary>
        /// Set by Initialize before Validate runs, because Validate compares this field, not a
        /// parameter, against the name sets; WriteXml also emits it as an XML comment.
        /// </summary>
        private string deviceName;

        /// <summary>
        /// The name sets decide the submodule layout of module 0, and a name must appear in at
        /// least one set to pass Validate; a name may sit in more than one set.
        /// </summary>
        private readonly List<string> deviceNameSet81 = new List<string>
        { "LANDALIA KRC nexxt Device V8.1", "LANDALIA VKRC nexxt Device V8.1" };

        private readonly List<string> deviceNameSet82And83 = new List<string>
        {
            "LANDALIA KRC nexxt Device V8.2", "LANDALIA VKRC nexxt Device V8.2", "KRC4 Device V8.3, PNet 3.0",
            "VKRC4 Device V8.3, PNet 3.0", "KRC4 Device V8.3", "VKRC4 Device V8.3"
        };

        private readonly List<string> deviceNameSet83And85 = new List<string>
        {
            "KRC4-ProfiNet 2.3", "VKRC4-ProfiNet 2.3", "KRC4-ProfiNet 3.2", "VKRC4-ProfiNet 3.2",
            "KRC4-ProfiNet 3.3", "VKRC4-ProfiNet 3.3", "KRC4-ProfiNet 4.1"
        };

        private readonly List<string> deviceNameSet86 = new List<string> { "KRC4-ProfiNet 4.1", "KRC4-ProfiNet 5.0" };

        private readonly List<string> deviceNameSet87 = new List<string> { "KRC5-ProfiNet 6.0" };

        public PendevRoot() { controllerVersion850 = new System.Version("8.5.0"); }

        [XmlIgnore]
        internal int LandaliaVersion { get; set; }

        [XmlIgnore]
        internal List<PnModule> Modules { get; set; }

        [XmlIgnore]
        internal Version Version { get; set; }

        /// <summary>
        /// Reads the device settings from the device DTM and builds the modules
        /// </summary>
        public void Initialize(IXmlGenerationContext context, object target)
        {
            // A null target throws ArgumentException here, and a non-null target that is not an
            // IDtmProxy makes the cast throw InvalidCastException.
            if (target == null)
                throw new ArgumentException("target");

            var deviceDtm = (IDtmProxy)target;

            // Without the device stack, Modules, Version and LandaliaVersion stay unset, so
            // WriteXml writes only an empty Driver element with landaliaVersion 0.
            if (!deviceDtm.UseDeviceStack())
                return;

            deviceName = deviceDtm.DeviceName();

            if (!Validate(deviceDtm))
                throw new XmlGenerationException("pndev1.xml");

            var version = new System.Version(deviceDtm.FirmwareVersion());
            var isVkrc = deviceDtm.IsVKRC();
            var numberOfIOs = deviceDtm.NumberOfIOs();
            var profiSaveModus = deviceDtm.ProfiSaveModus();

            LandaliaVersion = 1;
            Version = new Version(string.Empty, string.Empty, SchemaVersion);

            GenerateProfinetDeviceModules(deviceName, version, isVkrc, numberOfIOs, profiSaveModus);
        }

        public XmlSchema GetSchema() { return null; }

        public void ReadXml(XmlReader reader) { throw new NotSupportedException(); }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Driver");
            writer.WriteAttributeString("landaliaVersion", LandaliaVersion.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("xsi", "noNamespaceSchemaLocation",
                "http://www.w3.org/2001/XMLSchema-instance", "/Roboter/Config/System/Common/Schemes/pndev1.xsd");

            // Version is written inside this check and assumes Initialize set it together with
            // Modules; calling GenerateProfinetDeviceModules alone leaves Version null.
            if (Modules != null)
            {
                Version.WriteXml(writer);
                writer.WriteComment(deviceName);

                writer.WriteStartElement("Pndev");

                foreach (var module in Modules)
                    module.WriteXml(writer);

                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Rebuilds Modules from scratch on each call: module 0 with its submodules, an optional
        /// module 1 chosen by profiSafeMode, and an optional module 2 sized from numberOfIOs.
        /// Example: a name from deviceNameSet87, SingleProfiSafe and 64 IOs give module 0 with six
        /// submodules, module 1 with ident 655 and 13 bytes each way, and module 2 with ident 1024
        /// and 8 bytes each way.
        /// </summary>
        internal void GenerateProfinetDeviceModules(string device, System.Version controllerVersion, bool isVkrc,
            uint numberOfIOs, ProfiSafeMode profiSafeMode)
        {
            Modules = new List<PnModule>();

            var module1 = new PnModule
            {
                Number = 0,
                Submodules = new List<PnSubmodule> { new PnSubmodule { Number = 1, SubmoduleIdentNumber = 1, InDataLen = 0, OutDataLen = 0 } }
            };

            // Ident 769 is chosen only when isVkrc is true and the version is below 8.5.0; through
            // Initialize, Validate already rejects such firmware, so there the ident is always
            // 768.
            if (isVkrc && controllerVersion < controllerVersion850)
            {
                module1.ModuleIdentNumber = 769;
            }
            else
            {
                module1.ModuleIdentNumber = 768;
            }

            // Names in deviceNameSet81 keep only submodule 1; every other name adds submodules
            // 32768 and 32769, with idents 1 and 1 for deviceNameSet82And83 and 2 and 3 for all
            // others.
            if (!deviceNameSet81.Contains(device))
            {
                var submodule1 = new PnSubmodule { Number = 32768, InDataLen = 0, OutDataLen = 0 };
                var submodule2 = new PnSubmodule { Number = 32769, InDataLen = 0, OutDataLen = 0 };

                if (deviceNameSet82And83.Contains(device))
                {
                    submodule1.SubmoduleIdentNumber = 1;
                    submodule2.SubmoduleIdentNumber = 1;
                }
                else
                {
                    submodule1.SubmoduleIdentNumber = 2;
                    submodule2.SubmoduleIdentNumber = 3;
                }

                if (deviceNameSet87.Contains(device))
                {
                    var submodule3 = new PnSubmodule { Number = 32770, InDataLen = 0, OutDataLen = 0, SubmoduleIdentNumber = 4 };
                    module1.Submodules.Add(submodule3);

                    var submodule4 = new PnSubmodule { Number = 32771, InDataLen = 0, OutDataLen = 0, SubmoduleIdentNumber = 5 };
                    module1.Submodules.Add(submodule4);

                    var submodule5 = new PnSubmodule { Number = 32772, InDataLen = 0, OutDataLen = 0, SubmoduleIdentNumber = 6 };
                    module1.Submodules.Add(submodule5);
                }

                module1.Submodules.Add(submodule1);
                module1.Submodules.Add(submodule2);
                // Submodules 32770 to 32772 are added before 32768 and 32769, so sorting by ident
                // restores numeric order; OrderBy is stable, so with deviceNameSet82And83 the
                // equal idents keep the order 1, 32768, 32769.
                module1.Submodules = module1.Submodules.OrderBy(x => x.SubmoduleIdentNumber).ToList();
            }

            Modules.Add(module1);

            // Each ProfiSafeMode case adds one module numbered 1 with a single submodule, 12 bytes
            // each way for the ring modes and 13 for the single modes; any other mode adds no
            // module 1.
            switch (profiSafeMode)
            {
                case ProfiSafeMode.RingPortProfiSafe:
                    var module1Ring = new PnModule
                    {
                        Number = 1,
                        ModuleIdentNumber = 143,
                        Submodules = new List<PnSubmodule> { new PnSubmodule { Number = 1, SubmoduleIdentNumber = 1, InDataLen = 12, OutDataLen = 12 } }
                    };
                    Modules.Add(module1Ring);
                    break;
                case ProfiSafeMode.RingPortFdOnly:
                    var module1RingFd = new PnModule
                    {
                        Number = 1,
                        ModuleIdentNumber = 399,
                        Submodules = new List<PnSubmodule> { new PnSubmodule { Number = 1, SubmoduleIdentNumber = 1, InDataLen = 12, OutDataLen = 12 } }
                    };
                    Modules.Add(module1RingFd);
                    break;
                case ProfiSafeMode.SingleProfiSafe:
                    var module1Block = new PnModule
                    {
                        Number = 1,
                        ModuleIdentNumber = 655,
                        Submodules = new List<PnSubmodule> { new PnSubmodule { Number = 1, SubmoduleIdentNumber = 1, InDataLen = 13, OutDataLen = 13 } }
                    };
                    Modules.Add(module1Block);
                    break;
                case ProfiSafeMode.SingleFdonly:
                    var module1BlockFd = new PnModule
                    {
                        Number = 1,
                        ModuleIdentNumber = 911,
                        Submodules = new List<PnSubmodule> { new PnSubmodule { Number = 1, SubmoduleIdentNumber = 1, InDataLen = 13, OutDataLen = 13 } }
                    };
                    Modules.Add(module1BlockFd);
                    break;
            }

            // Module 2 appears only for a non-zero IO count. Its ident is numberOfIOs times 16 and
            // its data length numberOfIOs / 8 with integer division: 64 IOs give ident 1024 and 8
            // bytes, while 12 IOs give ident 192 and 1 byte.
            if (numberOfIOs != 0)
            {
                var module2 = new PnModule
                {
                    Number = 2,
                    ModuleIdentNumber = numberOfIOs * 2 * 8,
                    Submodules = new List<PnSubmodule> { new PnSubmodule { Number = 1, SubmoduleIdentNumber = 1, InDataLen = numberOfIOs / 8, OutDataLen = numberOfIOs / 8 } }
                };
                Modules.Add(module2);
            }
        }

        /// <summary>
        /// Rejects a missing firmware version or one below 8.5.0, then accepts only a device name
        /// found in the union of all five name sets; a version string that System.Version cannot
        /// parse throws instead of returning false.
        /// </summary>
        private bool Validate(IDtmProxy communicationDtm)
        {
            var version = communicationDtm.FirmwareVersion();

            if (version == null || new System.Version(version) < controllerVersion850)
                return false;

            var dtmDeviceNameSet = deviceNameSet81.Union(deviceNameSet82And83).Union(deviceNameSet83And85).Union(deviceNameSet86).Union(deviceNameSet87);

            return dtmDeviceNameSet.Contains(deviceName);
        }
    }
}
