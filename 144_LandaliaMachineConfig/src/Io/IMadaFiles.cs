/*
 * Declares internal access to the files of a machine data set. Some files are exposed as
 * MadaFile<T>, typed by their document class, such as axis data, chain data in two forms, eko
 * data, motion modes or the robcor dat. Others come back as plain IFileInfo handles, which a
 * caller opens as a stream through OpenRead. Per-component files such as motor, servo, axis,
 * supply and ctrl files are not fixed properties but are fetched on demand by a path argument.
 */
using Landalia.MachineConfig.Files;
using Landalia.MachineConfig.Files.AxisData;
using Landalia.MachineConfig.Files.CFCore;
using Landalia.MachineConfig.Files.ChainData.GeneratedClasses;
using Landalia.MachineConfig.Files.CtrlFile;
using Landalia.MachineConfig.Files.EkoData;
using Landalia.MachineConfig.Files.KrcAxes;
using Landalia.MachineConfig.Files.MachineInformation;
using Landalia.MachineConfig.Files.MMAxisAdapter;
using Landalia.MachineConfig.Files.MotionModes;
using Landalia.MachineConfig.Files.NextGenDriveTech;
using Landalia.MachineConfig.Files.PropertiesXml;

namespace Landalia.MachineConfig.Io
{
    internal interface IMadaFiles
    {
        MadaFile<AxisDataDocument> AxisData { get; }
        MadaFile<CFCoreFile> CfCore { get; }
        MadaFile<ChainDataFile> ChainData { get; }
        /// <summary>
        /// Second chain data form, typed by the V9 file class, offered alongside ChainData so a
        /// caller can pick the one present.
        /// </summary>
        MadaFile<ChainDataFileV9> ChainDataV9 { get; }
        IFileInfo CtrlGainTab { get; }
        IFileInfo DampTab { get; }
        IFileInfo DhParamters { get; }
        IFileInfo DynamicTransformationFile { get; }
        MadaFile<EkoDataDocument> EkoData { get; }
        IFileInfo ExperimentalFile { get; }
        MadaFile<KrcAxesFile> KrcAxes { get; }
        IFileInfo LdpFile { get; }
        MadaFile<LinearUnitMetadataFile> LinearUnitMetadata { get; }
        MadaFile<IMachineDat> MachineDat { get; }
        MadaFile<IMachineInformationFile> MachineInformation { get; }
        IFileInfo MdlCtlDataDrvIni { get; }
        MadaFile<MdrBrakeTestIni> MdrBrakeTestIni { get; }
        MadaFile<MMAxisAdapterFile> MmAxisAdapter { get; }
        IFileInfo MotiondrvIni { get; }
        MadaFile<MotionModesDocument> MotionModes { get; }
        MadaFile<NextGenDriveTechFile> NextGenDriveTech { get; }
        MadaFile<PropertiesXmlFile> PropertiesXml { get; }
        MadaFile<IRobcorDat> RobcorDat { get; }
        IFileInfo StiffTab { get; }
        IFileInfo RobotStructureMonitoring { get; }
        IFileInfo ModelIntegratedController { get; }
        IFileInfo SafeMadaBusTopology { get; }
        IFileInfo SafeMadaKinematics { get; }

        Files.CtrlAdditionalFunctionsFile.NGCtrlAdditionalFunctionsFile GetAdditionalFunctionsFile(string path);

        Files.AxisFile.AxisFile GetAxisFile(string path);

        Files.MotorFile GetMotorFile(string path);

        NGCtrlFile GetNgCtrlFile(string path);

        NGCtrlHdFtcFile GetNgCtrlHdFtcFile(string path);

        /// <summary>
        /// Unlike the other getters, sensor files are looked up by a numeric sensor id rather than
        /// by a path.
        /// </summary>
        Files.NGSensorFile GetSensorFile(int sensorId);

        Files.ServoFile GetServoFile(string path);

        Files.SupplyFile.ISupplyFile GetSupplyFile(string path);
    }
}
