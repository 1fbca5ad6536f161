/*
 * Finds and caches the configuration files of a robot controller's machine-data folder through an
 * injected IKrcFileSystem. Files that occur once are looked up on the first read of their
 * property. The resulting IFileInfo or MadaFile wrapper is stored in a field, and later reads
 * reuse it. Files requested by path or id are cached in dictionaries that fill on first request
 * and are never cleared. Sensor files depend on the NextGenDriveTech data, which maps a sensor id
 * to its configuration file, and machine information falls back to an embedded resource when no
 * configuration file exists. The caches are plain fields and dictionaries with no locking.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Landalia.Logging;
using Landalia.MachineConfig.Files;
using Landalia.MachineConfig.Files.AxisData;
using Landalia.MachineConfig.Files.AxisFile;
using Landalia.MachineConfig.Files.CFCore;
using Landalia.MachineConfig.Files.ChainData.GeneratedClasses;
using Landalia.MachineConfig.Files.CtrlFile;
using Landalia.MachineConfig.Files.CtrlAdditionalFunctionsFile;
using Landalia.MachineConfig.Files.EkoData;
using Landalia.MachineConfig.Files.KrcAxes;
using Landalia.MachineConfig.Files.MachineInformation;
using Landalia.MachineConfig.Files.MMAxisAdapter;
using Landalia.MachineConfig.Files.MotionModes;
using Landalia.MachineConfig.Files.NextGenDriveTech;
using Landalia.MachineConfig.Files.PropertiesXml;
using Landalia.MachineConfig.Files.Robcor;
using Landalia.MachineConfig.Files.SupplyFile;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Io
{
    /// <summary>
    /// Provides access to the directory structure of MADA folder.
    /// </summary>
    internal class MadaFiles : IMadaFiles
    {
        /// <summary>
        /// Keyed by a KrcPath built from the caller's string, so a cache hit depends on KrcPath
        /// equality rather than on the exact string passed in.
        /// </summary>
        private readonly Dictionary<KrcPath, NGCtrlAdditionalFunctionsFile> additionalFunctionFiles;
        private readonly Dictionary<KrcPath, AxisFile> axisFiles;
        private readonly IKrcFileSystem fileSystem;
        /// <summary>
        /// Only used when $machine.dat is parsed, where it is passed on to the MachineDat
        /// constructor.
        /// </summary>
        private readonly bool isExternalMachine;
        private readonly Dictionary<KrcPath, MotorFile> motorFiles;
        private readonly Dictionary<KrcPath, NGCtrlFile> ngCtrlFiles;

        private readonly Dictionary<KrcPath, NGCtrlHdFtcFile> ngCtrlHdFtcFiles;

        /// <summary>
        /// Keyed by sensor id rather than path, because the file path is taken from the sensor
        /// entry in the NextGenDriveTech configuration.
        /// </summary>
        private readonly Dictionary<int, NGSensorFile> sensorFiles;
        private readonly Dictionary<KrcPath, ServoFile> servoFiles;
        /// <summary>
        /// Holds only files that existed when first requested; a path whose file was missing gets
        /// no entry and is looked up again on the next call.
        /// </summary>
        private readonly Dictionary<KrcPath, ISupplyFile> supplyFiles;
        
        /// <summary>
        /// Used only to report that a MachineInformation.xml in the configuration folder overrides
        /// the embedded one.
        /// </summary>
        private readonly static Landalia.Logging.ILogger Logger = LoggerFactory.GetLogger<MadaFiles>();
        
        /// <summary>
        /// Static, so once it has been created it is shared by every MadaFiles instance and is
        /// never rebuilt.
        /// </summary>
        static EmbeddedFileInfo embeddedMachineInfoFile;

        /// <summary>
        /// Each MadaFile field stays null until its property is first read, and keeps the wrapper
        /// from then on.
        /// </summary>
        private MadaFile<AxisDataDocument> axisData;
        private MadaFile<CFCoreFile> cfCore;
        private MadaFile<ChainDataFile> chainDataFile;
        private MadaFile<ChainDataFileV9> chainDataFileV9;
        /// <summary>
        /// Plain IFileInfo fields cache the handle returned by the file system; reading and parsing
        /// are left to the caller.
        /// </summary>
        private IFileInfo ctrlGainTab;
        private IFileInfo dampTab;
        private IFileInfo dhParamters;
        private IFileInfo dynamicTransformation;
        private MadaFile<EkoDataDocument> ekoData;
        private IFileInfo experimentalFile;
        private MadaFile<KrcAxesFile> krcAxes;
        private IFileInfo ldpFile;
        private MadaFile<LinearUnitMetadataFile> linearUnitMetadata;
        private MadaFile<IMachineDat> machineDat;
        private MadaFile<IMachineInformationFile> machineInformationFile;
        private IFileInfo mdlCtlDataDrvIni;
        private MadaFile<MdrBrakeTestIni> mdrBrakeTestIni;
        private IFileInfo micMada;
        private IFileInfo safeMadaBusTopology;
        private IFileInfo safeMadaKinematics;
        private MadaFile<MMAxisAdapterFile> mmAxisAdapter;
        private IFileInfo motiondrvIni;
        private MadaFile<MotionModesDocument> motionModes;
        private MadaFile<NextGenDriveTechFile> nextGenDriveTech;
        private MadaFile<PropertiesXmlFile> propertiesXml;
        private MadaFile<IRobcorDat> robcorDat;
        private IFileInfo robotStrucutreMonitoring;
        private IFileInfo stiffTab;

        /// <summary>
        /// Validates the file system and creates empty caches; no file is touched until a property
        /// or getter is used.
        /// </summary>
        public MadaFiles(IKrcFileSystem fileSystem, bool isExternalMachine)
        {
            if (fileSystem == null)
            {
                throw new ArgumentNullException("fileSystem");
            }

            this.fileSystem = fileSystem;

            this.axisFiles = new Dictionary<KrcPath, AxisFile>();
            this.additionalFunctionFiles = new Dictionary<KrcPath, NGCtrlAdditionalFunctionsFile>();
            
            this.isExternalMachine = isExternalMachine;

            this.ngCtrlFiles = new Dictionary<KrcPath, NGCtrlFile>();
            this.ngCtrlHdFtcFiles = new Dictionary<KrcPath, NGCtrlHdFtcFile>();

            this.sensorFiles = new Dictionary<int, NGSensorFile>();
            this.motorFiles = new Dictionary<KrcPath, MotorFile>();
            this.servoFiles = new Dictionary<KrcPath, ServoFile>();
            this.supplyFiles = new Dictionary<KrcPath, ISupplyFile>();
        }

        /// <summary>
        /// The first read resolves the fixed path through GetFile and stores the result. Later
        /// reads return that same object, and checking whether the file exists is left to the
        /// caller.
        /// </summary>
        public IFileInfo MotiondrvIni
        {
            get {
                if (motiondrvIni == null)
                {
                    motiondrvIni = this.fileSystem.GetFile("CONFIG:/Mada/MotionDrivers/motiondrv.ini");
                }

                return motiondrvIni;
            }
        }

        public IFileInfo MdlCtlDataDrvIni
        {
            get {
                if (mdlCtlDataDrvIni == null)
                {
                    mdlCtlDataDrvIni = this.fileSystem.GetFile("CONFIG:/Mada/MotionDrivers/MdlCtlDataDrv.ini");
                }

                return mdlCtlDataDrvIni;
            }
        }

        /// <summary>
        /// The ?? form keeps the same caching: the assignment expression yields the stored
        /// IFileInfo, so the first read both caches and returns it.
        /// </summary>
        public IFileInfo StiffTab =>
            this.stiffTab ?? (this.stiffTab = this.fileSystem.GetFile("CONFIG:/Mada/StiffTab.bin"));

        public IFileInfo DampTab =>
            this.dampTab ?? (this.dampTab = this.fileSystem.GetFile("CONFIG:/Mada/DampTab.bin"));

        public IFileInfo LdpFile =>
            this.ldpFile ?? (this.ldpFile = this.fileSystem.GetFile("CONFIG:/Mada/LDP.xml"));

        /// <summary>
        /// Unlike its neighbours, this path has no Mada segment and no file extension.
        /// </summary>
        public IFileInfo ExperimentalFile =>
            this.experimentalFile ?? (this.experimentalFile = this.fileSystem.GetFile("CONFIG:/Experimental"));

        public IFileInfo CtrlGainTab =>
            this.ctrlGainTab ?? (this.ctrlGainTab = fileSystem.GetFile("CONFIG:/Mada/CtrlGainTab.bin"));

        /// <summary>
        /// Returns one AxisFile per path. On a miss, the file is resolved with GetRequiredFile
        /// using the original string, while the cache key is the KrcPath. Calling twice with the
        /// same path returns the same instance.
        /// </summary>
        public AxisFile GetAxisFile(string path)
        {
            var krcPath = new KrcPath(path);
            AxisFile axisFile;
            if (axisFiles.TryGetValue(krcPath, out axisFile) == false)
            {
                axisFile = new AxisFile(fileSystem.GetRequiredFile(path));
                axisFiles.Add(krcPath, axisFile);
            }

            return axisFile;
        }

        /// <summary>
        /// Follows the same cache-on-first-request pattern as GetAxisFile, resolving the file
        /// through GetRequiredFile.
        /// </summary>
        public NGCtrlAdditionalFunctionsFile GetAdditionalFunctionsFile(string path)
        {
            var krcPath = new KrcPath(path);
            NGCtrlAdditionalFunctionsFile addiditonalFunctions;
            if (additionalFunctionFiles.TryGetValue(krcPath, out addiditonalFunctions) == false)
            {
                addiditonalFunctions = new NGCtrlAdditionalFunctionsFile(this.fileSystem.GetRequiredFile(path));
                additionalFunctionFiles.Add(krcPath, addiditonalFunctions);
            }

            return addiditonalFunctions;
        }

        /// <summary>
        /// On a cache miss, reads NextGenDriveTech.Data, which may load NextGenDriveTech.xml at
        /// that point. It then finds the sensor entry with this id and wraps its ConfigFile. For
        /// example, sensorId 3 with only sensors 1 and 2 configured throws
        /// InvalidMachineConfigException naming that file. Failures are not cached, so a repeated
        /// call throws again.
        /// </summary>
        public NGSensorFile GetSensorFile(int sensorId)
        {
            NGSensorFile file;
            if (sensorFiles.TryGetValue(sensorId, out file) == false)
            {
                // If several sensors share an id, the first one in configuration order wins.
                var sensor = NextGenDriveTech.Data.SensorConfig.Sensor.FirstOrDefault(s => s.Id == sensorId);
                if (sensor == null)
                {
                    throw new InvalidMachineConfigException(string.Format("A sensor with the id {0} is not configured in the {1}.", sensorId, NextGenDriveTech.File.FullName));
                }

                file = new NGSensorFile(fileSystem.GetRequiredFile(sensor.ConfigFile));
                sensorFiles.Add(sensorId, file);
            }

            return file;
        }

        public MotorFile GetMotorFile(string path)
        {
            var krcPath = new KrcPath(path);
            MotorFile motorFile;
            if (motorFiles.TryGetValue(krcPath, out motorFile) == false)
            {
                var motorFileInfo = this.fileSystem.GetRequiredFile(path);
                // MotorFile receives the name and the OpenRead method as a delegate, so opening
                // the stream is left to MotorFile itself.
                motorFile = new MotorFile(motorFileInfo.FullName, motorFileInfo.OpenRead);
                motorFiles.Add(krcPath, motorFile);
            }

            return motorFile;
        }

        public ServoFile GetServoFile(string path)
        {
            var krcPath = new KrcPath(path);
            ServoFile servoFile;
            if (servoFiles.TryGetValue(krcPath, out servoFile) == false)
            {
                // Resolves through GetFile rather than GetRequiredFile; the ServoFile is built
                // from its name and OpenRead delegate and cached whether or not the file exists.
                var servoFileInfo = fileSystem.GetFile(path);
                servoFile = new ServoFile(servoFileInfo.FullName, servoFileInfo.OpenRead);
                servoFiles.Add(krcPath, servoFile);
            }

            return servoFile;
        }

        /// <summary>
        /// Returns null when the file does not exist; the out variable is left null by the failed
        /// TryGetValue. Missing paths are not cached, so each call for them queries the file system
        /// again.
        /// </summary>
        public ISupplyFile GetSupplyFile(string path)
        {
            var krcPath = new KrcPath(path);
            ISupplyFile supplyFile;
            if (supplyFiles.TryGetValue(krcPath, out supplyFile) == false)
            {
                // Passes the KrcPath rather than the raw string to GetFile.
                IFileInfo supplyFileInfo = this.fileSystem.GetFile(krcPath);
                if (supplyFileInfo.Exists)
                {
                    // SupplyFileFactory chooses the concrete ISupplyFile implementation from the
                    // file info.
                    supplyFile = SupplyFileFactory.GetSupplyFile(supplyFileInfo);
                    supplyFiles.Add(krcPath, supplyFile);
                }
            }

            return supplyFile;
        }

        public NGCtrlFile GetNgCtrlFile(string path)
        {
            var krcPath = new KrcPath(path);
            NGCtrlFile ngCtrlFile;
            if (ngCtrlFiles.TryGetValue(krcPath, out ngCtrlFile) == false)
            {
                // Cached on first request without any existence check, unlike the HdFtc and supply
                // getters.
                ngCtrlFile = new NGCtrlFile(this.fileSystem.GetFile(path));
                ngCtrlFiles.Add(krcPath, ngCtrlFile);
            }

            return ngCtrlFile;
        }

        /// <summary>
        /// Returns null for a missing file and does not cache that result, mirroring GetSupplyFile.
        /// </summary>
        public NGCtrlHdFtcFile GetNgCtrlHdFtcFile(string path)
        {
            var krcPath = new KrcPath(path);
            NGCtrlHdFtcFile ngCtrlHdFtcFile;
            if (ngCtrlHdFtcFiles.TryGetValue(krcPath, out ngCtrlHdFtcFile) == false)
            {
                IFileInfo ngCtrlHdFtcFileInfo = this.fileSystem.GetFile(path);
                if (ngCtrlHdFtcFileInfo.Exists)
                {
                    ngCtrlHdFtcFile = new NGCtrlHdFtcFile(ngCtrlHdFtcFileInfo);
                    ngCtrlHdFtcFiles.Add(krcPath, ngCtrlHdFtcFile);
                }
            }

            return ngCtrlHdFtcFile;
        }

        public IFileInfo DynamicTransformationFile =>
            this.dynamicTransformation ??
            (this.dynamicTransformation = this.fileSystem.GetFile("CONFIG:/Mada/DynamicTransformation.json"));

        /// <summary>
        /// ChainData.xml can follow two document models. On the first read, an existing file is
        /// loaded whole, decoded with Encoding.Default and searched case-insensitively for the
        /// "ChainInWorld" marker. Without the marker the property returns null and caches nothing,
        /// so every later read repeats the file read. A missing file skips the check and still gets
        /// a cached wrapper.
        /// </summary>
        public MadaFile<ChainDataFile> ChainData
        {
            get
            {
                if (this.chainDataFile == null)
                {
                    var fileInfo = this.fileSystem.GetFile("CONFIG:/Mada/ChainData.xml");

                    if (fileInfo.Exists)
                    {
                        byte[] fileBytes = fileInfo.ReadAllBytes();
                        //check if chaindata xml matches chaindata documentmodel
                        var chaindataString = Encoding.Default.GetString(fileBytes);
                        // Lowercasing both sides makes the substring test case-insensitive, so
                        // "chaininworld" in the text also matches.
                        if (!chaindataString.ToLowerInvariant().Contains("ChainInWorld".ToLowerInvariant()))
                        {
                            return null;
                        }
                    }

                    this.chainDataFile = new MadaFile<ChainDataFile>(fileInfo, fi => new ChainDataFile(fi));
                }

                return this.chainDataFile;
            }
        }

        /// <summary>
        /// Same detection as ChainData, but keyed on the "ReferenceToChain" marker. A file
        /// containing both markers makes both properties non-null.
        /// </summary>
        public MadaFile<ChainDataFileV9> ChainDataV9
        {
            get
            {
                if (this.chainDataFileV9 == null)
                {
                    var fileInfo = this.fileSystem.GetFile("CONFIG:/Mada/ChainData.xml");

                    if (fileInfo.Exists)
                    {
                        byte[] fileBytes = fileInfo.ReadAllBytes();
                        //check if chaindata xml matches chaindatav9 documentmodel
                        var chaindataString = Encoding.Default.GetString(fileBytes);
                        if (!chaindataString.ToLowerInvariant().Contains("ReferenceToChain".ToLowerInvariant()))
                        {
                            return null;
                        }
                    }

                    this.chainDataFileV9 = new MadaFile<ChainDataFileV9>(fileInfo, fi => new ChainDataFileV9(fi));
                }

                return this.chainDataFileV9;
            }
        }

        /// <summary>
        /// Resolved with GetRequiredFile from the robot folder; the factory forwards
        /// isExternalMachine to MachineDat.
        /// </summary>
        public MadaFile<IMachineDat> MachineDat
        {
            get
            {
                if (this.machineDat == null)
                {
                    IFileInfo fileInfo = fileSystem.GetRequiredFile("KRC:/R1/$machine.dat");

                    this.machineDat = new MadaFile<IMachineDat>(fileInfo, fi => new MachineDat(fi, isExternalMachine));
                }

                return this.machineDat;
            }
        }

        /// <summary>
        /// These names carry no CONFIG: or KRC: prefix, so their location depends on how the file
        /// system resolves a bare file name.
        /// </summary>
        public IFileInfo DhParamters =>
            this.dhParamters ?? (this.dhParamters = fileSystem.GetFile("dh_parameters.json"));

        public IFileInfo RobotStructureMonitoring =>
            this.robotStrucutreMonitoring ?? (this.robotStrucutreMonitoring = fileSystem.GetFile("RobotStructureMonitoring.xml"));
        
        public IFileInfo ModelIntegratedController =>
            this.micMada ?? (this.micMada = fileSystem.GetFile("MICMada.json"));

        public IFileInfo SafeMadaBusTopology =>
            this.safeMadaBusTopology ?? (this.safeMadaBusTopology = fileSystem.GetFile("SafeMadaBusTopology.xml"));

        public IFileInfo SafeMadaKinematics =>
            this.safeMadaKinematics ?? (this.safeMadaKinematics = fileSystem.GetFile("SafeMadaKinematics.xml"));

        /// <summary>
        /// The wrapper is created and cached even if the ini file does not exist; when the factory
        /// runs is decided by MadaFile.
        /// </summary>
        public MadaFile<MdrBrakeTestIni> MdrBrakeTestIni
        {
            get
            {
                if (mdrBrakeTestIni == null)
                {
                    var file = this.fileSystem.GetFile("CONFIG:/Mada/MotionDrivers/mdrBrakeTest.ini");
                    mdrBrakeTestIni = new MadaFile<MdrBrakeTestIni>(file, fi => new MdrBrakeTestIni(fi));
                }

                return mdrBrakeTestIni;
            }
        }

        public MadaFile<IRobcorDat> RobcorDat
        {
            get
            {
                if (this.robcorDat == null)
                {
                    IFileInfo fileInfo = fileSystem.GetRequiredFile("KRC:/R1/$robcor.dat");

                    this.robcorDat = new MadaFile<IRobcorDat>(fileInfo, fi => new RobcorDat(fi));
                }

                return this.robcorDat;
            }
        }

        /// <summary>
        /// The factory lambda ignores its fi parameter and builds KrcAxesFile from the captured
        /// local fileInfo.
        /// </summary>
        public MadaFile<KrcAxesFile> KrcAxes
        {
            get
            {
                if (this.krcAxes == null)
                {
                    IFileInfo fileInfo = fileSystem.GetFile("CONFIG:/Mada/KrcAxes.xml");

                    this.krcAxes = new MadaFile<KrcAxesFile>(fileInfo, fi => new KrcAxesFile(fileInfo));
                }

                return this.krcAxes;
            }
        }

        public MadaFile<CFCoreFile> CfCore
        {
            get
            {
                if (this.cfCore == null)
                {
                    var file = this.fileSystem.GetFile("CONFIG:/Mada/CFCore.xml");
                    this.cfCore = new MadaFile<CFCoreFile>(file, fi => new CFCoreFile(fi));
                }

                return this.cfCore;
            }
        }

        /// <summary>
        /// Resolved with GetRequiredFile. GetSensorFile reads its Data to map sensor ids to
        /// configuration files, and the factory uses the captured fileInfo rather than its
        /// parameter.
        /// </summary>
        public MadaFile<NextGenDriveTechFile> NextGenDriveTech
        {
            get
            {
                if (this.nextGenDriveTech == null)
                {
                    IFileInfo fileInfo = fileSystem.GetRequiredFile("CONFIG:/Mada/NextGenDriveTech.xml");
                    this.nextGenDriveTech = new MadaFile<NextGenDriveTechFile>(fileInfo, fi => new NextGenDriveTechFile(fileInfo));
                }

                return this.nextGenDriveTech;
            }
        }

        public MadaFile<MMAxisAdapterFile> MmAxisAdapter
        {
            get
            {
                if (this.mmAxisAdapter == null)
                {
                    var file = this.fileSystem.GetFile("CONFIG:/Mada/MMAxisAdapter.xml");
                    this.mmAxisAdapter = new MadaFile<MMAxisAdapterFile>(file, fi => new MMAxisAdapterFile(fi));
                }

                return this.mmAxisAdapter;
            }
        }

        /// <summary>
        /// For a missing AxisData.xml, the factory yields an empty AxisDataDocument instead of
        /// trying to open the file.
        /// </summary>
        public MadaFile<AxisDataDocument> AxisData
        {
            get
            {
                if (this.axisData == null)
                {
                    var file = this.fileSystem.GetFile("CONFIG:/Mada/AxisData.xml");

                    this.axisData = new MadaFile<AxisDataDocument>(file, f => f.Exists ? AxisDataDocument.Load(f.OpenRead()) : new AxisDataDocument());
                }

                return this.axisData;
            }
        }

        public MadaFile<PropertiesXmlFile> PropertiesXml
        {
            get
            {
                if (this.propertiesXml == null)
                {
                    var file = this.fileSystem.GetFile("CONFIG:/Mada/Properties.xml");

                    this.propertiesXml = new MadaFile<PropertiesXmlFile>(file, fi => new PropertiesXmlFile(fi));
                }

                return this.propertiesXml;
            }
        }

        public MadaFile<LinearUnitMetadataFile> LinearUnitMetadata
        {
            get
            {
                if (this.linearUnitMetadata == null)
                {
                    var file = this.fileSystem.GetFile("CONFIG:/Mada/Metadata.xml");

                    this.linearUnitMetadata = new MadaFile<LinearUnitMetadataFile>(file, fi => new LinearUnitMetadataFile(fi));
                }

                return this.linearUnitMetadata;
            }
        }

        /// <summary>
        /// The factory opens the file with OpenRead and passes the stream to EkoDataDocument.Load,
        /// with no existence check.
        /// </summary>
        public MadaFile<EkoDataDocument> EkoData
        {
            get
            {
                if (this.ekoData == null)
                {
                    var file = this.fileSystem.GetFile("CONFIG:/Mada/EKOData.xml");

                    this.ekoData = new MadaFile<EkoDataDocument>(file, fi => EkoDataDocument.Load(fi.OpenRead()));
                }

                return this.ekoData;
            }
        }

        /// <summary>
        /// Loaded the same way as EkoData, through MotionModesDocument.Load on an OpenRead stream.
        /// </summary>
        public MadaFile<MotionModesDocument> MotionModes
        {
            get
            {
                if (this.motionModes == null)
                {
                    var file = this.fileSystem.GetFile("CONFIG:/Mada/MotionModes.xml");

                    this.motionModes = new MadaFile<MotionModesDocument>(file, fi => MotionModesDocument.Load(fi.OpenRead()));
                }

                return this.motionModes;
            }
        }

        /// <summary>
        /// Prefers MachineInformation.xml from the configuration folder and logs at debug level
        /// when it is found. Otherwise it uses the embedded copy. Whichever source is chosen on the
        /// first read is cached for the life of this instance.
        /// </summary>
        public MadaFile<IMachineInformationFile> MachineInformation
        {
            get
            {
                if (this.machineInformationFile == null)
                {
                    var _fileInfo = this.fileSystem.GetFile("CONFIG:/Mada/MachineInformation.xml");
                    if (_fileInfo.Exists)
                    {
                        Logger.Debug("Using CONFIG:/Mada/MachineInformation.xml instead of embedded MachineInformation.xml");
                    }
                    else
                    {
                        _fileInfo = GetEmbeddedMachineInfoFile();
                    }
                    
                    this.machineInformationFile = new MadaFile<IMachineInformationFile>(_fileInfo, fi => new MachineInformationFile(fi));
                }

                return this.machineInformationFile;
            }
        }

#region "EmbeddedFiles"
        /// <summary>
        /// Creates the embedded-resource file info on first use and keeps it in the static field,
        /// so all instances share a single EmbeddedFileInfo.
        /// </summary>
        private static IFileInfo GetEmbeddedMachineInfoFile()
        {
            return MadaFiles.embeddedMachineInfoFile ?? (MadaFiles.embeddedMachineInfoFile = new EmbeddedFileInfo("Landalia.MachineConfig.MachineInformation.xml"));
        }
#endregion
    }
}
