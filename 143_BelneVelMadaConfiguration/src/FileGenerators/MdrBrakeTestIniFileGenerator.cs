/*
 * Produces the brake-test INI file from the controller's first robot and its kinematic node
 * sequence. GenerateMadaFile fills one BRAKE_TEST section with per-axis velocity and travel-angle
 * entries, an optional robot-wide safety factor, and a bitfield of axes whose brake test is
 * active. It then writes the INI into memory, reads it back as text and registers it under a
 * copy-and-overwrite manifest.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.CoreUtil.IniParser;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Parameters;
using BelneVel.MadaConfiguration.Parsing;

namespace BelneVel.MadaConfiguration.FileGenerators
{
    public class MdrBrakeTestIniFileGenerator : MadaFileGenerator
    {
        public MdrBrakeTestIniFileGenerator(IMadaFileGeneratorFactory madaFileGeneratorFactory, IMadaFileModel madaFileFileModel, IParametersFactory parametersFactory, IEnvironmentContext environmentContext) :
            base(madaFileGeneratorFactory, madaFileFileModel, parametersFactory, environmentContext)
        {
        }

        public void GenerateMadaFile()
        {
            using (var memStream = new MemoryStream())
            {
                using (var writer = new IniFileWriter(memStream))
                {
                    var iniFile = new IniFile();
                    var brakeTestSection = iniFile["BRAKE_TEST"];

                    var robot = MadaServices.GetRobotsFromDeviceController(DeviceController).FirstOrDefault();
                    var krcRobotParams = ParametersFactory.GetParameters<IKinematicMachineParametersKrc>(robot, EnvironmentContext);

                    var kinematicNodes = new List<IKinematicNode>(MadaServices.GetKinematicNodeSequence(DeviceController));
                    // Bit i stands for node i in sequence order, so bits stay aligned even for
                    // nodes skipped below; a skipped node keeps bit 0.
                    var axesActivated = new BitArray(kinematicNodes.Count);

                    for (var i = 0; i < kinematicNodes.Count; i++)
                    {
                        var kinematicNode = kinematicNodes[i];
                        if (kinematicNode.MasterDrive == null)
                        {
                            // skip non existing drives
                            continue;
                        }

                        var identifier = kinematicNode.GetIdentifier();
                        var nodeParams = ParametersFactory.GetParameters<IKinematicNodeParametersKrc>(kinematicNode, EnvironmentContext);
                        // A node whose interpolator is set to anything but KRC gets no entries and
                        // no active bit; a node with no interpolator value is treated as KRC.
                        if (nodeParams.Interpolator.Exists && nodeParams.Interpolator.Value != "KRC")
                        {
                            continue;
                        }

                        var maxVelocityFactor = nodeParams.BrakeTestAxisVel.Value;
                        // With an identifier of 1, the keys become AxisVel1 and TravAngle1; values
                        // are formatted in invariant culture so decimals use a dot.
                        brakeTestSection[string.Format(CultureInfo.InvariantCulture, "AxisVel{0}", identifier)] = maxVelocityFactor.ToString(CultureInfo.InvariantCulture);

                        var maxTravAngle = nodeParams.BrakeTestTravAngle.Value;
                        brakeTestSection[string.Format(CultureInfo.InvariantCulture, "TravAngle{0}", identifier)] = maxTravAngle.ToString(CultureInfo.InvariantCulture);

                        var driveParams = ParametersFactory.GetParameters<IDriveParameters>(kinematicNode.MasterDrive, EnvironmentContext);

                        // Only the Motion simulation mode counts as a real drive, and a simulated
                        // axis never gets its bit even when its brake test is enabled.
                        var isSimulated = driveParams.MotionDriverSimulation.Value != DriveSimulationMode.Motion;
                        axesActivated[i] = nodeParams.BrakeTestActivated.Value && !isSimulated;
                    }

                    if (krcRobotParams.BrakeTestMaxSafetyFactor.Exists)
                    {
                        var maxSafetyFactor = krcRobotParams.BrakeTestMaxSafetyFactor.Value;

                        brakeTestSection["MaxSafetyFactor"] = maxSafetyFactor;
                    }

                    // Example: active nodes 0 and 2 give 1 + 4 = 5.
                    brakeTestSection["BitfieldAxesActivated"] = GetIntFromBitArray(axesActivated).ToString(CultureInfo.InvariantCulture);

                    iniFile.Save(writer);
                    writer.Flush();

                    // The writer is flushed first so every byte reaches the stream, then the
                    // stream is rewound; reading from its end would yield an empty string, and the
                    // method would return without adding the file.
                    memStream.Position = 0;
                    var iniFileContent = (new StreamReader(memStream)).ReadToEnd();

                    if (string.IsNullOrEmpty(iniFileContent))
                    {
                        return;
                    }

                    var mdrBrakeTestIniFile = new MdrBrakeTestIniFile(iniFileContent);
                    const ExternalFileAdditionType fileAdditionTypeOfTheMdrBrakeTestIni = ExternalFileAdditionType.CopyAndOverwrite;
                    var pathProvider = new FilePathProvider();
                    var mdrBrakeTestIniLocation = pathProvider.GetPath(ConfigFiles.MdrBrakeTestIni);
                    var manifest = new ExternalFileManifest
                    {
                        ElementType = "Config",
                        ActionParameter = mdrBrakeTestIniLocation,
                        AdditionType = fileAdditionTypeOfTheMdrBrakeTestIni
                    };
                    mdrBrakeTestIniFile.Manifest = manifest;
                    MadaFileModel.AddFile(mdrBrakeTestIniFile);
                }
            }
        }

        /// <summary>
        /// Sets bit i of the result for each true entry i. Because 1 &lt;&lt; i is an int shift and
        /// C# masks the count to five bits, only the first 32 entries map to distinct bits.
        /// </summary>
        private int GetIntFromBitArray(BitArray bitArray)
        {
            var value = 0;

            for (int i = 0; i < bitArray.Count; ++i)
            {
                if (bitArray[i])
                    value |= 1 << i;
            }
            return value;
        }
    }
}
