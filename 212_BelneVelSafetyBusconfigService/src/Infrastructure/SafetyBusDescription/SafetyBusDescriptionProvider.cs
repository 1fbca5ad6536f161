/*
 * Loads the safety bus description XML file selected by the firmware version, validates it against
 * an XSD embedded in the assembly, and parses it into a SafetyBusDescriptionRoot. The constructor
 * only checks that the directory exists and that a version is given. The file is read on the first
 * access to Buses or OwnController, and the result is cached in busDescriptionRoot for both.
 */
namespace BelneVel.SafetyBusconfigService.Infrastructure.SafetyBusDescription
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;
    using System.Xml.Schema;
    using BelneVel.CoreUtil.ExtensionMethods;
    using Model;

    public class SafetyBusDescriptionProvider : ISafetyBusDescriptionProvider
    {
        #region Fields

        private readonly Version firmwareVersion;

        /// <summary>
        /// Stays null until Buses or OwnController is first read; if loading throws, it stays null
        /// and the next access tries again.
        /// </summary>
        private SafetyBusDescriptionRoot busDescriptionRoot;
        #endregion Fields

        #region Constructors

        public SafetyBusDescriptionProvider(
            string busDescriptionFileDirectory,
            Version firmwareVersion)
        {
            SBCHelpers.CheckDirParam(busDescriptionFileDirectory, "busDescriptionFileDirectory");
            if (firmwareVersion == null)
            {
                throw new ArgumentNullException("firmwareVersion");
            }

            this.Directory = busDescriptionFileDirectory;
            this.firmwareVersion = firmwareVersion;
        }


        #endregion Constructors

        #region Properties

        public IEnumerable<ISafetyBusDescriptionBus> Buses
        {
            get
            {
                if (this.busDescriptionRoot == null)
                {
                    this.busDescriptionRoot = this.CreateBusDescriptionRoot();
                }

                return this.busDescriptionRoot.BusInstances;
            }
        }
        public ISafetyBusDescriptionDevice OwnController
        {
            get
            {
                if (this.busDescriptionRoot == null)
                {
                    this.busDescriptionRoot = this.CreateBusDescriptionRoot();
                }

                return this.busDescriptionRoot.OwnController;
            }
        }

        public string Directory { get; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// ToArray parses every bus element once, but each bus's device list is still built lazily.
        /// </summary>
        private static IEnumerable<ISafetyBusDescriptionBus> ParseBusInstances(XContainer documentRoot)
        {
            return documentRoot
                .Elements("BusInstance")
                .Select(busInstance => ParseSafetyBusDescriptionBusInstance(busInstance))
                .ToArray();
        }

        private static ISafetyBusDescriptionDevice ParseOwnController(XContainer documentRoot)
        {
            // Only top-level DeviceInstance elements count, and only the first is parsed; if there
            // is none, the result is null and the SafetyBusDescriptionRoot constructor throws
            // ArgumentNullException.
            return documentRoot.Elements("DeviceInstance")
                .Select(deviceInstance => ParseSafetyBusDescriptionDeviceInstance(deviceInstance)).FirstOrDefault();
        }

        private static ISafetyBusDescriptionBus ParseSafetyBusDescriptionBusInstance(XElement xelement)
        {
            // Missing string attributes become empty strings, which pass the bus constructor; an
            // empty BusDriver fails only later, in BusDriverId.
            var busDriverName = xelement.GetAttributeValue("BusDriver", string.Empty);
            var sharedMemoryName = xelement.GetAttributeValue("SharedMemoryName", string.Empty);
            var userConfigFileName = xelement.GetAttributeValue("UserConfigFile", string.Empty);
            var systemConfigFileName = xelement.GetAttributeValue("SystemConfigFile", string.Empty);
            // A missing UserConfigFlag attribute defaults to NONE.
            var userConfigFlag = xelement.GetAttributeValue("UserConfigFlag", BusInstanceUserConfigFlag.NONE);
            // Left unmaterialized, so device parse errors, such as a bad DeviceId, appear when
            // Devices is enumerated rather than here.
            var devices = xelement.Elements("DeviceInstance")
                .Select(deviceInstance => ParseSafetyBusDescriptionDeviceInstance(deviceInstance));

            return new SafetyBusDescriptionBus(busDriverName, sharedMemoryName, userConfigFileName, systemConfigFileName, userConfigFlag, devices);
        }

        private static ISafetyBusDescriptionDevice ParseSafetyBusDescriptionDeviceInstance(XElement xelement)
        {
            var addControllerId = xelement.GetAttributeValue("AddControllerId", false);
            var safetyId = xelement.GetAttributeValue("SafetyId", 0U);
            var description = xelement.GetAttributeValue("Description");
            var deviceId = xelement.GetAttributeValue("DeviceId");
            var deviceTypeIndex = xelement.GetAttributeValue<uint>("DeviceTypeIndex");
            var productId = xelement.GetAttributeValue<uint>("ProductId");
            var vendorId = xelement.GetAttributeValue<uint>("VendorId");
            // new Guid throws if the DeviceId text is not in a Guid format.
            var deviceGuid = new Guid(deviceId);

            return new SafetyBusDescriptionDevice(
                addControllerId,
                safetyId,
                description,
                deviceGuid,
                deviceTypeIndex,
                productId,
                vendorId);
        }

        private static SafetyBusDescriptionRoot ParseSafetyBusDescriptionRoot(XDocument xdocument)
        {
            var root = xdocument.Root;
            return new SafetyBusDescriptionRoot(ParseBusInstances(root), ParseOwnController(root));
        }

        private SafetyBusDescriptionRoot CreateBusDescriptionRoot()
        {
            string xmlFileName;
            // Example: version 8.2 selects the 82 file, 8.3 and 8.4 select the 8384 file, and 8.5,
            // 9.0 or 7.1 fall through to the default file.
            if (this.firmwareVersion.Major == 8 && this.firmwareVersion.Minor < 3)
            {
                xmlFileName = SafetyBusconfigConstants.SafetyBusDescriptionFileName82;
            }
            else if (this.firmwareVersion.Major == 8 && this.firmwareVersion.Minor <= 4)
            {
                xmlFileName = SafetyBusconfigConstants.SafetyBusDescriptionFileName8384;
            }
            else
            {
                xmlFileName = SafetyBusconfigConstants.SafetyBusDescriptionFileName;
            }

            // XDocument.Load throws if the chosen file is missing from the directory.
            var file = XDocument.Load(Path.Combine(this.Directory, xmlFileName));
            // Validation runs before parsing, so a document that breaks the schema throws before
            // any model object is built.
            this.ValidateBusDescription(file);

            return ParseSafetyBusDescriptionRoot(file);
        }

        private void ValidateBusDescription(XDocument doc)
        {
            var schemaSet = new XmlSchemaSet();
            // GetManifestResourceStream returns null when no embedded resource has this exact
            // name.
            var schemaStream = this.GetType().Assembly.GetManifestResourceStream(
                SafetyBusconfigConstants.SchemaSafetyBusDescription);

            // Supplying a handler replaces the default behaviour of throwing on invalid input, so
            // the handler must throw itself; it rethrows every event that carries an exception,
            // warnings included.
            ValidationEventHandler vehdlr = (sender, e) =>
            {
                if (e.Exception != null)
                {
                    throw e.Exception;
                }
            };

            schemaSet.Add(XmlSchema.Read(schemaStream, vehdlr));
            // The same handler covers errors in the schema itself and in the document.
            doc.Validate(schemaSet, vehdlr);
        }

        #endregion Methods
    }
}
