/*
 * Reads and writes a controller's safety configuration: per-device safety IDs held in the
 * controller's safety description, plus values read from an XML file in the "SafetyConfig" tool
 * repository. Loading asks the bus description parser for the PROFINET and FSoE safety devices,
 * lets any safety ID already stored on the controller override the parsed one, and hands the
 * result to the factory. Saving reverses this inside an object store transaction: it updates or
 * creates one entry per device and deletes entries absent from the description. The activation
 * code and worksheet CRC come from the same XML file and are returned as hex text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.XPath;
using System.Text;
using Syritia.Archive;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.Descriptions;

namespace BelneVel.Diff.Service.Safety
{
    internal class SafetyPersistence : ISafetyPersistence
    {
        public SafetyPersistence(
            [NotNull] IDeviceController controller,
            [NotNull] IBusDescriptionParser busDescriptionParser,
            [NotNull] ISafetyDescriptionFactory safetyDescriptionFactory)
        {
            if (controller == null)
            {
                throw new ArgumentNullException(nameof(controller));
            }

            if (busDescriptionParser == null)
            {
                throw new ArgumentNullException(nameof(busDescriptionParser));
            }

            if (safetyDescriptionFactory == null)
            {
                throw new ArgumentNullException(nameof(safetyDescriptionFactory));
            }

            this.busDescriptionParser = busDescriptionParser;
            this.safetyDescriptionFactory = safetyDescriptionFactory;
            this.DeviceController = controller;
        }

        public IDeviceController DeviceController { get; }

        /// <summary>
        /// Gives notAvailableText when the tool has no data, the file is missing, or the node is
        /// absent or not an unsigned 32-bit number.
        /// </summary>
        public string GetActivationCode(string notAvailableText)
        {
            return this.GetUIntValueFromSafetyConfigData("SafetyConfigData/ActivationCode", notAvailableText);
        }

        /// <summary>
        /// Each call builds and runs a new command, so callers needing the folder several times may
        /// hold on to the result.
        /// </summary>
        public IArchiveFolder GetRepository()
        {
            GetRepositoryForToolCommand command = new GetRepositoryForToolCommand(
                this.DeviceController.GetService<IObjectStore>(),
                this.DeviceController,
                "SafetyConfig");

            command.Execute();
            return command.Repository;
        }

        public ISafetyDescription LoadSafetyDeviceDescription()
        {
            IEnumerable<ISafetyDeviceData> deviceData = this.LoadSafetyDeviceData();
            return this.safetyDescriptionFactory.CreateSafetyDescription(this.DeviceController, deviceData);
        }

        public void SaveSafetyDeviceDescription(ISafetyDescription safetyDescription)
        {
            if (safetyDescription == null)
            {
                throw new ArgumentNullException(nameof(safetyDescription));
            }

            IObjectStore objectStore = this.DeviceController.GetService<IObjectStore>();
            // The flag returned by StartTransactionIf is passed back unchanged to
            // CommitTransaction below, so both calls see the same state.
            bool transactionStarted = objectStore.CurrentTransactionDomain.StartTransactionIf("MergeSafetyId");

            // Updates existing entries or adds new ones by device GUID before the cleanup pass, so
            // the cleanup sees the complete new set.
            foreach (ISafetyDeviceData safetyDeviceData in safetyDescription.SafetyDeviceData)
            {
                this.SaveSafetyDevice(safetyDeviceData);
            }

            // Cleanup of old devices
            foreach (ISafetyDeviceDescription device in this.DeviceController.SafetyDescription.SafetyDevices.ToList())
            {
                if (!safetyDescription.SafetyDeviceData.Any(data => data.DeviceGuid == device.DeviceGuid))
                {
                    this.DeviceController.SafetyDescription.SafetyDevices.Remove(device);
                }
            }

            objectStore.CurrentTransactionDomain.CommitTransaction(transactionStarted);
        }

        public string GetFormattedCrc(string notAvailableText)
        {
            return this.GetUIntValueFromSafetyConfigData("SafetyConfigData/WorksheetCrc", notAvailableText);
        }

        /// <summary>
        /// Writes two lowercase hex digits per byte and uppercases the result, so { 0x0A, 0xFF }
        /// gives "0AFF".
        /// </summary>
        private string ConvertToHexString(byte[] byteArray)
        {
            var stringBuilder = new StringBuilder(byteArray.Length * 2);

            foreach (byte byteValue in byteArray)
            {
                stringBuilder.Append(string.Format("{0:x2}", byteValue));
            }

            return stringBuilder.ToString().ToUpperInvariant();
        }

        /// <summary>
        /// Only the first node matching the XPath is used. BitConverter.GetBytes follows the
        /// platform byte order, so on a little-endian machine the value 1 becomes "01000000". It
        /// does not become "00000001".
        /// </summary>
        private string GetUIntValueFromSafetyConfigData(string xpath, string notAvailableText)
        {
            // Checked before GetRepository so that asking for a value does not run the repository
            // command for a controller without safety config data.
            if (!GetRepositoryForToolCommand.ContainsDataForTool(this.DeviceController, "SafetyConfig"))
            {
                return notAvailableText;
            }

            IArchiveFolder safetyConfigRepository = this.GetRepository();

            if (!safetyConfigRepository.FileExists(SafetyConfigDataFileName))
            {
                return notAvailableText;
            }

            using (Stream fileStream = safetyConfigRepository.GetFile(SafetyConfigDataFileName).OpenRead())
            {
                var doc = new XPathDocument(fileStream);
                XPathNavigator docNav = doc.CreateNavigator();
                XPathNodeIterator it = docNav.Select(docNav.Compile(xpath));
                if (it.MoveNext())
                {
                    uint xPathResult;

                    // InnerXml must parse as a uint. Text such as "-1" or "4294967296" falls
                    // through to notAvailableText.
                    if (uint.TryParse(it.Current.InnerXml, out xPathResult))
                    {
                        return this.ConvertToHexString(BitConverter.GetBytes(xPathResult));
                    }
                }
            }

            return notAvailableText;
        }

        /// <summary>
        /// Returns zero, one or two entries, with PROFINET first and FSoE second. A device the
        /// parser does not know is skipped.
        /// </summary>
        private IEnumerable<ISafetyDeviceData> LoadSafetyDeviceData()
        {
            IList<ISafetyDeviceData> safetyDeviceData = new List<ISafetyDeviceData>();

            ISafetyDeviceData profinetData = this.TryGetSafetyDevice(ProfiNetSafetyDeviceGuid);
            if (profinetData != null)
            {
                safetyDeviceData.Add(profinetData);
            }

            ISafetyDeviceData fsoeData = this.TryGetSafetyDevice(FsoeDeviceGuid);
            if (fsoeData != null)
            {
                safetyDeviceData.Add(fsoeData);
            }

            return safetyDeviceData;
        }

        /// <summary>
        /// Matches by device GUID and creates the entry if none exists. The uint to int cast and
        /// the int to uint cast in TryGetSafetyDevice round-trip the same 32 bits in an unchecked
        /// context.
        /// </summary>
        private void SaveSafetyDevice(ISafetyDeviceData safetyDeviceData)
        {
            ISafetyDeviceDescription description = this.DeviceController.SafetyDescription.SafetyDevices.FirstOrDefault(
                device => device.DeviceGuid.Equals(safetyDeviceData.DeviceGuid));

            if (description == null)
            {
                description = this.DeviceController.SafetyDescription.SafetyDevices.AddNew();
                description.DeviceGuid = safetyDeviceData.DeviceGuid;
            }

            description.SafetyId = (int)safetyDeviceData.SafetyId;
        }

        private ISafetyDeviceData TryGetSafetyDevice(Guid deviceGuid)
        {
            SafetyDevice safetyDevice = this.busDescriptionParser.GetSafetyDevice(deviceGuid);

            // Device not part of this description
            if (safetyDevice == null)
            {
                return null;
            }

            // The list is null-checked here, while SaveSafetyDevice and the cleanup loop use it
            // without a check.
            IDomainObjectList<ISafetyDeviceDescription> safetyDevices = this.DeviceController.SafetyDescription.SafetyDevices;

            if (safetyDevices != null)
            {
                ISafetyDeviceDescription description = safetyDevices.FirstOrDefault(
                    device => device.DeviceGuid.Equals(deviceGuid));

                // Device already has an entry in the device description
                if (description != null)
                {
                    // A stored safety ID wins over the parsed one. This overwrites the SafetyId on
                    // the object returned by the parser.
                    safetyDevice.SafetyId = (uint)description.SafetyId;
                }
            }

            return new SafetyDeviceData(safetyDevice.SafetyId, safetyDevice.DeviceGuid);
        }

        private static readonly Guid FsoeDeviceGuid = SafetyConfigConstants.FsoeDeviceGuid;
        private static readonly Guid ProfiNetSafetyDeviceGuid = SafetyConfigConstants.ProfiNetSafetyDeviceGuid;
        private readonly IBusDescriptionParser busDescriptionParser;
        private readonly ISafetyDescriptionFactory safetyDescriptionFactory;
        private const string SafetyConfigDataFileName = "SafetyConfigData.xml";
    }
}
