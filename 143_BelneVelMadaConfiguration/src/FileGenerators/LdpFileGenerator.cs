/*
 * For each robot among the device controller's active devices, adds the robot's LDP data unchanged
 * to the file model, with a manifest aimed at the LDP.xml config path. Each robot adds its own
 * file, so two robots give two files with the same target path.
 */
using System;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Parsing;

namespace BelneVel.MadaConfiguration.FileGenerators
{
    public class LdpFileGenerator : MadaFileGenerator
    {
        public LdpFileGenerator(
            IMadaFileGeneratorFactory madaFileGeneratorFactory,
            IMadaFileModel madaFileFileModel,
            IParametersFactory parametersFactory,
            IEnvironmentContext environmentContext)
            : base(madaFileGeneratorFactory, madaFileFileModel, parametersFactory, environmentContext)
        {
        }

        public void GenerateMadaFile()
        {
            foreach (var device in this.DeviceController.ActiveDevices)
            {
                // Active devices that are not kinematic machines have no LDP data and are skipped.
                if (!(device is IKinematicMachine kinematicMachine))
                {
                    continue;
                }

                // Kinematic machines that are not robots add nothing.
                if (MadaServices.GetKinematicMachineServices(kinematicMachine).IsRobot())
                {
                    var kmParameters =
                        this.ParametersFactory.GetParameters<IKinematicMachineParametersKrc>(kinematicMachine,
                            this.EnvironmentContext);
                    // A fresh manifest is built per robot, so no two added files share a manifest
                    // instance.
                    var manifestForLdpInTemp = new ExternalFileManifest()
                    {
                        ElementType = "Config",
                        ActionParameter = "Config:\\User\\Common\\Mada\\LDP.xml",
                        AdditionType = ExternalFileAdditionType.AlwaysJustTemp
                    };
                    var ldPdata = kmParameters.LdpData.Value;
                    // Non-empty data is typed as XML; null or empty data still adds a file, typed
                    // as Ini and with the same manifest.
                    if (!String.IsNullOrEmpty(ldPdata))
                    {
                        UntouchedMadaFile madaFile = new UntouchedMadaFile(ldPdata, FileType.Xml)
                        { 
                            Manifest = manifestForLdpInTemp
                        };
                        this.MadaFileModel.AddFile(madaFile);
                    }
                    else
                    {
                        UntouchedMadaFile madaFile = new UntouchedMadaFile(ldPdata, FileType.Ini)
                        {
                            Manifest = manifestForLdpInTemp
                        };
                        this.MadaFileModel.AddFile(madaFile);
                    }
                }
            }
        }
    }
}
