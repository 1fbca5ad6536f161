/*
 * Collects the MADA files of one device controller by running a fixed chain of generators. The
 * generator factory is given this model, so generators add their output through AddFile. The drive
 * numbering from the axes generator feeds the drive technology and core generators, and the
 * supplies from the drive technology generator feed the core generator. Files appear in MadaFiles
 * in the order they were added, and nothing here clears the list.
 */
using System;
using System.Collections.Generic;
using BelneVel.Atoms.Device;
using BelneVel.CodeGeneration;
using BelneVel.MadaConfiguration.FileGenerators.MachineDat;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Model;
using BelneVel.MadaConfiguration.Parsing;

namespace BelneVel.MadaConfiguration.FileGenerators
{
    /// <summary>
    /// The MADA files of one controller: the generators add their files here while GenerateFiles runs them.
    /// </summary>
    public class MadaFileModel : IMadaFileModel
    {
        private readonly List<MadaFile> madaFiles = new List<MadaFile>();
        private readonly MadaFileGeneratorFactory generatorFactory;
        private readonly IPlatformModel platformModel;

        public MadaFileModel(IServiceProvider serviceProvider, IDeviceController deviceController, IParametersFactory parametersFactory,
            IEnvironmentContext environmentContext, IPlatformModel platformModel)
        {
            this.platformModel = platformModel;
            // The factory receives this model, which is how each generator adds its files.
            this.generatorFactory = new MadaFileGeneratorFactory(deviceController, environmentContext, serviceProvider, this, parametersFactory);
        }

        public IEnumerable<MadaFile> MadaFiles => this.madaFiles;

        public void AddFile(MadaFile madaFile)
        {
            this.madaFiles.Add(madaFile);
        }

        /// <summary>
        /// Runs the top-level generators; the axis and drive files come first, because the supply and core
        /// files are built from the drive numbering and supplies they return.
        /// </summary>
        public void GenerateFiles(ContextInfo contextInfo)
        {
            var factory = this.generatorFactory;
            factory.GetMadaFileGenerator<MachineDatFileGenerator>().GenerateMadaFile();
            // The drive dictionary returned here is what the next two generators number their
            // drives and supplies by.
            var driveDict = factory.GetMadaFileGenerator<KrcAxesFileGenerator>().GenerateMadaFile();
            // Needs the dictionary from the axes generator and returns the supplies that the core
            // generator consumes.
            var supplyList = factory.GetMadaFileGenerator<NextGenDriveTechFileGenerator>().GenerateMadaFile(driveDict);
            // Runs only after both earlier results exist; it also gets the platform model, as does
            // the waggon driver generator below.
            factory.GetMadaFileGenerator<CfCoreFileGenerator>().GenerateMadaFile(driveDict, supplyList, this.platformModel);
            factory.GetMadaFileGenerator<EAWaggonDriverFileGenerator>().GenerateMadaFile(this.platformModel);
            factory.GetMadaFileGenerator<CabControlFileGenerator>().GenerateMadaFile();
            // From here on the generators take no input from this method, and their order only
            // fixes the order in which their files are added.
            factory.GetMadaFileGenerator<CustomDatFileGenerator>().GenerateMadaFile();
            factory.GetMadaFileGenerator<RobCorFileGenerator>().GenerateMadaFile();
            factory.GetMadaFileGenerator<SAppServicesFileGenerator>().GenerateMadaFile();
            factory.GetMadaFileGenerator<NgSharedOFileGenerator>().GenerateMadaFile();
            factory.GetMadaFileGenerator<NgDecoupleFileGenerator>().GenerateFile();
            factory.GetMadaFileGenerator<CtrlGainTabBinFileGenerator>().GenerateFile();
            factory.GetMadaFileGenerator<MdrBrakeTestIniFileGenerator>().GenerateMadaFile();
            factory.GetMadaFileGenerator<MdlCtlDataDrvIniFileGenerator>().GenerateMadaFile();
            factory.GetMadaFileGenerator<MotiondrvIniCommonFileGenerator>().GenerateMadaFile();
            factory.GetMadaFileGenerator<MotiondrvIniFileGenerator>().GenerateMadaFile();
            factory.GetMadaFileGenerator<LdpFileGenerator>().GenerateMadaFile();
            factory.GetMadaFileGenerator<AxisDataFileGenerator>().GenerateMadaFile();
            factory.GetMadaFileGenerator<ChainDataFileGenerator>().GenerateMadaFile();
            factory.GetMadaFileGenerator<EkoDataFileGenerator>().GenerateMadaFile();
            factory.GetMadaFileGenerator<MotionModesFileGenerator>().GenerateMadaFile();
            factory.GetMadaFileGenerator<JntPositionCtrlFileGenerator>().GenerateMadaFile();
            factory.GetMadaFileGenerator<StiffTabFileGenerator>().GenerateMadaFile();
            factory.GetMadaFileGenerator<DampTabFileGenerator>().GenerateMadaFile();
            // These two generators can add several files each.
            factory.GetMadaFileGenerator<ModelGenerator>().GenerateMadaFiles();
            factory.GetMadaFileGenerator<SafetyKinematicsGenerator>().GenerateMadaFiles();
            factory.GetMadaFileGenerator<SafetyBusTopologyGenerator>().GenerateMadaFile();
        }
    }
}
