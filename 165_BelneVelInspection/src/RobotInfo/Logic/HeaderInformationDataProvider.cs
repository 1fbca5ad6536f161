using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Inspection.RobotInfo.Contracts.Data;
using BelneVel.Inspection.RobotInfo.Contracts.Operation;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;

namespace BelneVel.Inspection.RobotInfo.Logic
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Xml;

    using Syritia.Components;
    using Syritia.ObjectStore;

    using BelneVel.AtomsServices.Commands;
    using BelneVel.Inspection.Properties;

    /// <summary>
    /// Version Independent implementation for the header data provider.
    /// </summary>
    public class HeaderInformationDataProvider : IDataProvider<HeaderInformation>
    {
        private readonly IDeviceController deviceController;
        private readonly IKrlModelManager krlModelManager;
        private readonly IInspectionLogger logger;
        private readonly IObjectStore objectStore;
        private readonly IPathProvider pathProvider;
        private readonly ProjectInfo projectInfo;

        /// <summary>
        /// Initializes a new instance of the <see cref="HeaderInformationDataProvider" /> class.
        /// </summary>
        /// <param name="logger">The inspection logger.</param>
        /// <param name="deviceController">The device controller data provider.</param>
        /// <param name="krlModelManager">The krl model manager.</param>
        /// <param name="objectStore">The object store.</param>
        /// <param name="pathProvider">The path provider.</param>
        /// <param name="projectInfo">The project info data provider.</param>
        /// <exception cref="System.ArgumentNullException">
        /// logger or deviceController or krlModelManager or objectStore or pathProvider or projectInfo
        /// </exception>
        public HeaderInformationDataProvider(
            [NotNull] IInspectionLogger logger,
            [NotNull] IDeviceController deviceController,
            [NotNull] IKrlModelManager krlModelManager,
            [NotNull] IObjectStore objectStore,
            [NotNull] IPathProvider pathProvider,
            [NotNull] ProjectInfo projectInfo)
        {
            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            if (deviceController == null)
            {
                throw new ArgumentNullException("deviceController");
            }

            if (krlModelManager == null)
            {
                throw new ArgumentNullException("krlModelManager");
            }

            if (objectStore == null)
            {
                throw new ArgumentNullException("objectStore");
            }

            if (pathProvider == null)
            {
                throw new ArgumentNullException("pathProvider");
            }

            if (projectInfo == null)
            {
                throw new ArgumentNullException("projectInfo");
            }

            this.deviceController = deviceController;
            this.krlModelManager = krlModelManager;
            this.objectStore = objectStore;
            this.projectInfo = projectInfo;
            this.pathProvider = pathProvider;
            this.logger = logger;
        }

        /// <summary>
        /// Gets the data.
        /// </summary>
        /// <returns>An object containing the header data.</returns>
        public HeaderInformation GetData()
        {
            var cellName = this.GetCellName();
            // The robot name is the cell name joined to the controller name with an underscore,
            // for example "Cell1" and "KRC1" give "Cell1_KRC1".
            var robotName = cellName + @"_" + this.deviceController.DisplayName;
            var trafoName = this.GetTrafoName();
            var activationCode = this.GetActivationCode();
            var safeRobot = this.GetIsSafeRobot();
            var projectCreatedOn = this.GetProjectCreatedOn();

            return new HeaderInformation
                       {
                           CellName = cellName,
                           RobotName = robotName,
                           TrafoName = trafoName,
                           ActivationCode = activationCode,
                           ProjectName = this.projectInfo.ProjectName,
                           SafeRobot = safeRobot,
                           ProjectCreatedOn = projectCreatedOn
                       };
        }

        /// <summary>
        /// Gets the activation code.
        /// </summary>
        /// <returns>The activation code.</returns>
        private string GetActivationCode()
        {
            // Bytes 0 to 3 of the payload (file bytes 32 to 35) are rendered by BitConverter as
            // "AA-BB-CC-DD"; removing the dashes leaves eight hex digits, or an empty string when
            // the file is missing or too short.
            return this.ReadSctlParaSafByte(0, 4).Replace("-", string.Empty);
        }

        /// <summary>
        /// Gets the name of the cell.
        /// </summary>
        /// <returns>The cell name.</returns>
        private string GetCellName()
        {
            // The controller's parent is expected to be a cell; any other parent makes the cast
            // yield null and this line throw.
            return (this.deviceController.Parent as ICell).DisplayName;
        }

        /// <summary>
        /// Determines whether the robot is a safe one or not.
        /// </summary>
        /// <returns>Yes if the robot is a safe one, No if not, empty if unknown.</returns>
        private string GetIsSafeRobot()
        {
            // The safe-robot flag needs three lookups in order: the revision from the safety
            // config, the bit offset for that revision from a device description, then the byte in
            // the parameter file. Any lookup that fails gives an empty result, meaning unknown.
            var targetRevisionHex = this.GetTargetSafetyRevisionHex();
            if (string.IsNullOrEmpty(targetRevisionHex))
            {
                return string.Empty;
            }

            var safeOperationEnabledBitOffset = this.GetSafeOperationEnabledBitOffset(targetRevisionHex);
            if (string.IsNullOrEmpty(safeOperationEnabledBitOffset))
            {
                return string.Empty;
            }

            // The bit offset counts from the start of the payload, so 32 bits (the 4 activation
            // code bytes) are added before dividing by 8. For example, offset 5 gives (5 + 32) / 8
            // = byte 4.
            var byteIndex = (Convert.ToInt32(safeOperationEnabledBitOffset) + 32) / 8;
            var bitIndex = (Convert.ToInt32(safeOperationEnabledBitOffset) + 32) % 8;
            int sctlByte;
            // The byte comes back as two hex digits, such as "01", and is parsed as hex. The bit
            // at the offset's position within that byte decides Yes or No; a missing byte gives
            // an empty result.
            if (int.TryParse(this.ReadSctlParaSafByte(byteIndex, 1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out sctlByte))
            {
                return ((sctlByte >> bitIndex) & 1) != 1 ? Resources.No : Resources.Yes;
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the project created on.
        /// </summary>
        /// <returns>The project creation date.</returns>
        private string GetProjectCreatedOn()
        {
            var metadata = (this.objectStore.Solution as ISolutionInfoService)?.GetMetadata();
            if (metadata == null)
            {
                return string.Empty;
            }

            // The creation value is stored XML-name-encoded, so escape sequences such as "_x0020_"
            // are turned back into their characters.
            return System.Xml.XmlConvert.DecodeName(metadata.Created);
        }

        /// <summary>
        /// Gets the safe operation enabled bit offset.
        /// </summary>
        /// <returns>The safe operation enabled bit offset.</returns>
        private string GetSafeOperationEnabledBitOffset(string targetRevisionHex)
        {
            var devDescrDir = this.pathProvider.GetSafeDevDescrDirectoryPath();
            if (string.IsNullOrEmpty(devDescrDir) || !Directory.Exists(devDescrDir))
            {
                return string.Empty;
            }

            // Every matching description file in the tree is searched; the first one whose
            // revision matches and has the parameter wins.
            var devDescrFiles = Directory.GetFiles(devDescrDir, "Dev_UserSettings*.xml", SearchOption.AllDirectories);
            foreach (var devDescrFile in devDescrFiles)
            {
                var devDescrDoc = new XmlDocument();
                try
                {
                    devDescrDoc.LoadXml(File.ReadAllText(devDescrFile));
                }
                catch
                {
                    this.logger.WriteError("While generating the robot info sheet, the file " + devDescrFile + " caused an error, because it corrupt.");
                    // One unreadable description file stops the whole search rather than skipping
                    // to the next file.
                    return string.Empty;
                }

                var revisionNode = devDescrDoc.SelectSingleNode("//LandaliaDeviceDescription/Device/Type/@revision");
                // A substring match is used, so the hex revision only has to appear somewhere in
                // the attribute value.
                if (revisionNode != null && revisionNode.Value.Contains(targetRevisionHex))
                {
                    var safeOperationEnabledNode = devDescrDoc.SelectSingleNode("//LandaliaDeviceDescription/Device/Parameters/Group[@id='SOPGlobal']/Parameter[@id='SOPGlobal\\safeOperationEnabled']/@bitOffset");
                    if (safeOperationEnabledNode != null)
                    {
                        return safeOperationEnabledNode.Value;
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the target safety revision as a hexadecimal string.
        /// </summary>
        /// <returns>The target safety revision as a hexadecimal string.</returns>
        private string GetTargetSafetyRevisionHex()
        {
            var safetyConfigFile = this.deviceController.ExternalFiles.FirstOrDefault(
                x => x.ArchiveFolderPath.EndsWith(@"Config\User\Common\SafetyConfigData.xml", StringComparison.InvariantCultureIgnoreCase));
            if (safetyConfigFile == null)
            {
                return string.Empty;
            }

            var safetyConfigFileArchiveFile = safetyConfigFile.GetArchiveFile(this.objectStore);
            using (var fileStream = safetyConfigFileArchiveFile.OpenRead())
            {
                var safetyConfigDoc = new XmlDocument();
                try
                {
                    safetyConfigDoc.Load(fileStream);
                }
                catch
                {
                    this.logger.WriteError("While generating the robot info sheet, the file Config\\User\\Common\\SafetyConfigData.xml caused an error, because it is corrupt.");
                    return string.Empty;
                }

                var safetyConfigDataNode = safetyConfigDoc.SelectSingleNode("//SafetyConfigData/DevDescrRevision");
                if (safetyConfigDataNode == null)
                {
                    return string.Empty;
                }

                // The decimal revision is turned into uppercase hex without padding, for example
                // 26 becomes "1A", to match the revision attribute in the device description
                // files.
                return int.Parse(safetyConfigDataNode.InnerText).ToString("X");
            }
        }

        /// <summary>
        /// Gets the name of the trafo.
        /// </summary>
        /// <returns>The trafo name.</returns>
        private string GetTrafoName()
        {
            var trafoNameFile = this.deviceController.ExternalFiles.FirstOrDefault(
                x =>
                    x.ArchiveFolderPath.EndsWith(
                        @"KRC\R1\Mada\$machine.dat",
                        StringComparison.InvariantCultureIgnoreCase));
            if (trafoNameFile == null)
            {
                return string.Empty;
            }

            var manager = this.krlModelManager.GetModel(trafoNameFile.ArchiveFolderPath);
            // The model loads asynchronously; this polls every 100 ms and has no timeout, so a
            // model that never loads blocks this thread forever.
            while (!manager.IsLoaded)
            {
                Thread.Sleep(100);
            }

            var trafoNameModule = manager.Model.Modules.FirstOrDefault(
                x =>
                    x.Path.EndsWith(
                        @"KRC\R1\Mada\$machine",
                        StringComparison.InvariantCultureIgnoreCase));

            // Only the first array initialization of $TRAFONAME is used; a missing module or
            // declaration gives an empty name.
            var trafoNameDeclaration =
                trafoNameModule?.DeclarationList.GetArrayInitializations("$TRAFONAME").FirstOrDefault();
            if (trafoNameDeclaration == null)
            {
                return string.Empty;
            }

            return trafoNameDeclaration.Constant.GetValue().ToString();
        }

        /// <summary>
        /// Reads the data model's safety configuration.
        /// </summary>
        /// <param name="startIndex">The start index without the offset (since the relevant data resides later in the file, see offset calc).</param>
        /// <param name="length">The length of the data.</param>
        /// <returns>The result of the read operation.</returns>
        private string ReadSctlParaSafByte(int startIndex, int length)
        {
            var sctlParaSafFile = this.deviceController.ExternalFiles.FirstOrDefault(
                x =>
                x.ArchiveFolderPath.EndsWith(
                    @"Config\User\Common\SCTLPARA.SAF",
                    StringComparison.InvariantCultureIgnoreCase));
            if (sctlParaSafFile == null)
            {
                return string.Empty;
            }

            var sctlParaSafArchiveFile = sctlParaSafFile.GetArchiveFile(this.objectStore);
            // The first 32 bytes of the parameter file come before the payload, so callers pass
            // indices relative to the payload.
            const int FileOffset = 32;
            var requestedIndex = startIndex + FileOffset;
            using (var stream = sctlParaSafArchiveFile.OpenRead())
            {
                // The whole file is copied into memory in 32 KB chunks, then indexed once the
                // stream reaches its end.
                var buffer = new byte[1024 * 32];
                using (var ms = new MemoryStream())
                {
                    while (true)
                    {
                        var read = stream.Read(buffer, 0, buffer.Length);
                        if (read <= 0)
                        {
                            var fileContent = ms.ToArray();
                            // Only the start index is checked against the file length; a read of
                            // more than one byte near the end can still make BitConverter throw.
                            return fileContent.Length - 1 < requestedIndex ? string.Empty : BitConverter.ToString(fileContent, requestedIndex, length);
                        }

                        ms.Write(buffer, 0, read);
                    }
                }
            }
        }
    }
}
