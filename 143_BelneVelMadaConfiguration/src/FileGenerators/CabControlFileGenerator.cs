/*
 * Builds the cabinet-control XML configuration for one robot controller and adds it to the file
 * model. GenerateMadaFile loads the controller's existing file, or a default document if none
 * comes back, and keeps it in the document field. The Configure methods then each find one element
 * by local name and set an attribute on it. The cabinet kind is written for every target version,
 * while the fan, retrofit and climate switches are written only for versions below 9.0. The
 * Configure methods read the document field, so they only work after GenerateMadaFile has loaded
 * it.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.MadaConfiguration.Exceptions;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Parsing;

namespace BelneVel.MadaConfiguration.FileGenerators
{
    /// <summary>
    /// Fills the element attributes of the cabinet-control file from the controller type and its
    /// boolean parameters.
    /// </summary>
    public class CabControlFileGenerator : MadaFileGenerator
    {
        private const string CabinetInformationNode = "Cabinet";
        private const string ClimateDeviceNode = "ClimateDevice";
        private const string MonitoringAttribute = "monitoring";
        private const string RetroFitNode = "Retrofit";
        private const string TrafoTempNode = "TrafoTemp";

        private readonly IDefaultXmlCreator defaultXmlCreator;
        private readonly IPropertyAccess propertyAccess;
        private readonly IServiceProvider serviceProvider;
        /// <summary>
        /// State shared between GenerateMadaFile and the Configure methods. It is replaced on each
        /// generation, so it holds only the most recently loaded document.
        /// </summary>
        private XDocument document;
        /// <summary>
        /// Backing field for FilePathProvider. It is filled lazily, so code should read the
        /// property and not this field.
        /// </summary>
        private IFilePathProvider filePathProvider;
        private IExternalFileProvider fileProvider;

        public CabControlFileGenerator(
            IMadaFileGeneratorFactory fileGeneratorFactory,
            IMadaFileModel madaFileModel,
            IParametersFactory parametersFactory,
            IEnvironmentContext environmentContext,
            IPropertyAccess propertyAccess,
            IServiceProvider serviceProvider,
            IDefaultXmlCreator defaultXmlCreator)
            : base(fileGeneratorFactory, madaFileModel, parametersFactory, environmentContext)
        {
            this.propertyAccess = propertyAccess;
            this.serviceProvider = serviceProvider;
            this.defaultXmlCreator = defaultXmlCreator;
        }

        /// <summary>
        /// The first access resolves the provider from the service provider and caches it. If
        /// GetService returns null, the field stays null and the lookup is repeated on the next
        /// access.
        /// </summary>
        private IExternalFileProvider ExternalFileProvider
        {
            get { return fileProvider ?? (fileProvider = serviceProvider.GetService<IExternalFileProvider>()); }
        }

        private IFilePathProvider FilePathProvider
        {
            get { return filePathProvider ?? (filePathProvider = serviceProvider.GetService<IFilePathProvider>()); }
        }

        public void GenerateMadaFile()
        {
            var filePath = FilePathProvider.GetPath(ConfigFiles.CabCtrl);

            // Whitespace-only nodes are dropped while reading. The default XML is used only when
            // the provider returns null, so an existing file keeps the elements these methods do
            // not touch.
            document = ExternalFileProvider.GetXmlDocument(
                           DeviceController, filePath, new XmlReaderSettings { IgnoreWhitespace = true }) ??
                       defaultXmlCreator.CreateDefaultXml();

            var parameters = ParametersFactory.GetParameters<IControllerParametersKrc>(DeviceController,
                EnvironmentContext);

            ConfigureCabinetInformation();
            // Versions compare major first, then minor. A target of 8.6 gets all three extra
            // elements configured, while 9.0 or any later version gets only the cabinet kind.
            if(VersionToGenerateFor < new Version(9, 0))
            {
                ConfigureControlOuterFan(parameters);
                ConfigureRetroFit(parameters);
                ConfigureClimateDevice(parameters);
            }

            // The manifest places the document as a Config element at the same path it was read
            // from, with one copy per robot controller.
            var cabCtrlFile = new CabCtrlFile(document)
            {
                Manifest =
                    new ExternalFileManifest
                    {
                        ElementType = "Config",
                        ActionParameter = filePath,
                        AdditionType = ExternalFileAdditionType.UniquePerRobotController
                    }
            };

            MadaFileModel.AddFile(cabCtrlFile);
        }

        private void ConfigureCabinetInformation()
        {
            // Matching on LocalName ignores any XML namespace. SingleOrDefault returns null when
            // no Cabinet element exists, and it throws if more than one exists.
            var cabinetInformation = document.Descendants()
                                             .SingleOrDefault(e => e.Name.LocalName
                                                                   == CabinetInformationNode);

            if(cabinetInformation == null)
            {
                throw ExceptionHelper.GetMadaConfigException("CabControl.xml is invalid.", (Exception)null);
            }

            // SetAttributeValue adds the kind attribute or overwrites an existing one.
            cabinetInformation.SetAttributeValue("kind", GetCabinetType(DeviceController.ControllerType));
        }

        private void ConfigureClimateDevice(IControllerParametersKrc controllerParametersKrc)
        {
            // The same lookup rule applies as for Cabinet: exactly one ClimateDevice element may
            // exist anywhere in the document.
            var climateDevice = document.Descendants()
                                        .SingleOrDefault(e => e.Name.LocalName
                                                              == ClimateDeviceNode);

            if(climateDevice == null)
            {
                throw ExceptionHelper.GetMadaConfigException("CabControl.xml is invalid.", (Exception)null);
            }

            // A true ClimateDeviceMonitoring property becomes "on" and false becomes "off". The
            // same mapping is used for TrafoTemp and Retrofit.
            var monitoring = propertyAccess.GetPropertyValue<bool>(controllerParametersKrc.ClimateDeviceMonitoring)
                                 ? "on"
                                 : "off";
            climateDevice.SetAttributeValue(MonitoringAttribute, monitoring);
        }

        /// <summary>
        /// Despite the outer-fan name, this writes the monitoring switch of the TrafoTemp element
        /// from TrafoTempMonitoring.
        /// </summary>
        private void ConfigureControlOuterFan(IControllerParametersKrc controllerParametersKrc)
        {
            var trafoTemp = document.Descendants()
                                    .SingleOrDefault(e => e.Name.LocalName
                                                          == TrafoTempNode);

            if(trafoTemp == null)
            {
                throw ExceptionHelper.GetMadaConfigException("CabControl.xml is invalid.", (Exception)null);
            }

            var monitoring = propertyAccess.GetPropertyValue<bool>(controllerParametersKrc.TrafoTempMonitoring)
                                 ? "on"
                                 : "off";
            trafoTemp.SetAttributeValue(MonitoringAttribute, monitoring);
        }

        /// <summary>
        /// Writes the activated attribute of the single Retrofit element. A missing element raises
        /// the same invalid-file exception as the other methods.
        /// </summary>
        private void ConfigureRetroFit(IControllerParametersKrc controllerParametersKrc)
        {
            var retroFit = document.Descendants()
                                   .SingleOrDefault(e => e.Name.LocalName
                                                         == RetroFitNode);

            if(retroFit == null)
            {
                throw ExceptionHelper.GetMadaConfigException("CabControl.xml is invalid.", (Exception)null);
            }

            var activated = propertyAccess.GetPropertyValue<bool>(controllerParametersKrc.RetroFitActivated)
                                ? "on"
                                : "off";
            retroFit.SetAttributeValue("activated", activated);
        }

        /// <summary>
        /// Tries the KRC names first, then the VKRC names, and falls back to a standard cabinet.
        /// For example, "VKRC4 SR" matches nothing in the KRC list but gives "KRC4_COMPACT_SR" from
        /// the VKRC list. An unlisted or null type gives "KRC4_STANDARD".
        /// </summary>
        private string GetCabinetType(string controllerType)
        {
            string cabinetType;
            if(TryGetKrcCabinetType(controllerType, out cabinetType))
            {
                return cabinetType;
            }

            string vrcCabinetType;
            if(TryGetVrcCabinetType(controllerType, out vrcCabinetType))
            {
                return vrcCabinetType;
            }

            return "KRC4_STANDARD";
        }

        /// <summary>
        /// The checks are separate if statements, not else-if, so if more than one matched, the
        /// last assignment would win. The result is true only when some branch set a value.
        /// </summary>
        private bool TryGetKrcCabinetType(string controllerType, out string cabinetType)
        {
            // The out value is reset first, so the return value reflects only matches found in
            // this call.
            cabinetType = null;
            if(controllerType == "KRC4 extended")
            {
                cabinetType = "KRC4_EXTENDED";
            }

            if(controllerType == "KRC4 SR")
            {
                cabinetType = "KRC4_COMPACT_SR";
            }

            if(controllerType == "KRC4 LBR")
            {
                cabinetType = "KRC4_COMPACT_LBR";
            }

            // For the small-size, micro and KRC5 types, both the name to match and the cabinet
            // string come from DeviceControllerTypeValue and are not literal strings here.
            if(controllerType == DeviceControllerTypeValue.GetValue(DeviceControllerType.KRC4_SMALLSIZE))
            {
                cabinetType = DeviceControllerTypeValue.GetCabCtrlValue(DeviceControllerType.KRC4_SMALLSIZE);
            }

            if(controllerType == DeviceControllerTypeValue.GetValue(DeviceControllerType.KRC4_SMALLSIZE2))
            {
                cabinetType = DeviceControllerTypeValue.GetCabCtrlValue(DeviceControllerType.KRC4_SMALLSIZE2);
            }

            if(controllerType == DeviceControllerTypeValue.GetValue(DeviceControllerType.KRC5_MICRO))
            {
                cabinetType = DeviceControllerTypeValue.GetCabCtrlValue(DeviceControllerType.KRC5_MICRO);
            }

            if(controllerType == DeviceControllerTypeValue.GetValue(DeviceControllerType.KRC5))
            {
                cabinetType = DeviceControllerTypeValue.GetCabCtrlValue(DeviceControllerType.KRC5);
            }

            return cabinetType != null;
        }

        /// <summary>
        /// Mirrors the KRC lookup for the V-prefixed controller names. The three literal VKRC4
        /// names map to the same cabinet strings as their KRC4 counterparts.
        /// </summary>
        private bool TryGetVrcCabinetType(string controllerType, out string cabinetType)
        {
            cabinetType = null;
            if(controllerType == "VKRC4 extended")
            {
                cabinetType = "KRC4_EXTENDED";
            }

            if(controllerType == "VKRC4 SR")
            {
                cabinetType = "KRC4_COMPACT_SR";
            }

            if(controllerType == "VKRC4 LBR")
            {
                cabinetType = "KRC4_COMPACT_LBR";
            }

            if(controllerType == DeviceControllerTypeValue.GetValue(DeviceControllerType.VKRC4_SMALLSIZE))
            {
                cabinetType = DeviceControllerTypeValue.GetCabCtrlValue(DeviceControllerType.VKRC4_SMALLSIZE);
            }

            if(controllerType == DeviceControllerTypeValue.GetValue(DeviceControllerType.VKRC4_SMALLSIZE2))
            {
                cabinetType = DeviceControllerTypeValue.GetCabCtrlValue(DeviceControllerType.VKRC4_SMALLSIZE2);
            }

            if(controllerType == DeviceControllerTypeValue.GetValue(DeviceControllerType.VKRC5_MICRO))
            {
                cabinetType = DeviceControllerTypeValue.GetCabCtrlValue(DeviceControllerType.VKRC5_MICRO);
            }

            if(controllerType == DeviceControllerTypeValue.GetValue(DeviceControllerType.VKRC5))
            {
                cabinetType = DeviceControllerTypeValue.GetCabCtrlValue(DeviceControllerType.VKRC5);
            }

            // A false result lets GetCabinetType fall through to the standard cabinet value.
            return cabinetType != null;
        }
    }
}
