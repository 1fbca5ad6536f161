/*
 * Assembles the robot info sheet data for one controller. It waits for the controller's KRL model,
 * loads $config.dat read-only, and then asks section providers for the header, bases, tools, load
 * data, options, programs, interrupts and calibrations. The config.dat data provider and one
 * tool/base usage provider are built once per call and shared by the sections that read them.
 * Apart from the injected logger and path provider, the only state is the static lock, which all
 * instances share.
 */
using Syritia.ObjectStore;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Inspection.RobotInfo.Contracts.Data;
using BelneVel.Inspection.RobotInfo.Contracts.Operation;
using BelneVel.Inspection.RobotInfo.Logic;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;
using BelneVel.Krl;
using BelneVel.Krl.CodeGeneration;
using BelneVel.Krl2.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace BelneVel.Inspection.RobotInfo
{
    public class RobotInfoDataProvider : IRobotInfoDataProvider
    {
        public RobotInfoDataProvider(IInspectionLogger inspectionLogger, IPathProvider pathProvider)
        {
            this.inspectionLogger = inspectionLogger;
            this.pathProvider = pathProvider;
        }

        public RobotInfoData ProvideRobotInfoData(IObjectStore objectStore, IFileAccess fileAccess, IKrlModelManager krlModelManager,
            IContainer runTimeContainer, IDeviceController deviceController, ProjectInfo projectInfo)
        {
            // Polls every 100 ms with no timeout, blocking the calling thread until the model is
            // loaded.
            var krlModelWrapper = krlModelManager.GetModel(deviceController.AbsolutePath());
            while (!krlModelWrapper.IsLoaded) Thread.Sleep(100);
            KrlModuleModelWrapper configDatKrlModuleModelWrapper;

            // The lock is static, so loads of $config.dat run one at a time across all instances
            // and threads. Reading the loaded model afterwards happens outside the lock.
            lock (LockObject)
            {
                configDatKrlModuleModelWrapper = LoadConfigDatModuleModelWrapper(objectStore, deviceController);
            }

            var configDatDataProvider = new ConfigDatDataProvider(configDatKrlModuleModelWrapper);
            // The same usage provider instance is handed to both the base and the tool sections.
            var toolBaseUsageProvider = new ToolBaseUsageProvider(configDatDataProvider, krlModelManager, deviceController, fileAccess);
            var robotInfoData = new RobotInfoData
            {
                Header = new HeaderInformationDataProvider(inspectionLogger, deviceController, krlModelManager, objectStore, pathProvider, projectInfo).GetData(),
                Bases = new BaseInformationDataProvider(configDatDataProvider, inspectionLogger, toolBaseUsageProvider).GetData().ToList(),
                Tools = new ToolInformationDataProvider(configDatDataProvider, inspectionLogger, toolBaseUsageProvider).GetData().ToList(),
                AdditionalLoadDataInformation = new LoadDataInformationDataProvider(configDatDataProvider, inspectionLogger).GetData().ToList(),
                InstalledOptions = new OptionInformationDataProvider(deviceController, inspectionLogger).GetData().ToList()
            };
            // One provider call yields both the main-program and the sub-program lists.
            var programInformationContainer = new ProgramInformationDataProvider(deviceController, krlModelManager).GetData();
            robotInfoData.MainPrograms = programInformationContainer.UsedMainPrograms;
            robotInfoData.SubPrograms = programInformationContainer.UsedSubPrograms;

            // This provider looks up the model by the same path and waits for it again.
            robotInfoData.InterruptInformations = new InterruptInformationDataProvider(deviceController, krlModelManager).GetData().ToList();
            robotInfoData.Calibrations = new List<CalibrationInformation>();

            // SingleOrDefault gives null when no external file ends in ".cal", compared
            // case-insensitively, and throws InvalidOperationException when more than one does.
            var calFile = deviceController.ExternalFiles.SingleOrDefault(x => x.ArchiveFolderPath.EndsWith(".cal", StringComparison.InvariantCultureIgnoreCase));
            var calibrationProvider = new CalibrationInformationDataProvider(configDatDataProvider, calFile, objectStore);
            robotInfoData.Calibrations = calibrationProvider.GetData().ToList();
            return robotInfoData;
        }

        private static readonly object LockObject = new object();
        private const string ConfigDatPath = @"KRC:\R1\System\$config.dat";
        private readonly IInspectionLogger inspectionLogger;
        private readonly IPathProvider pathProvider;

        /// <summary>
        /// Creates a read-only wrapper for the fixed config.dat path and tries to load it. On any
        /// exception it logs the error and still returns the wrapper, so callers receive a wrapper
        /// whose model may not have loaded rather than an exception.
        /// </summary>
        private KrlModuleModelWrapper LoadConfigDatModuleModelWrapper(IObjectStore objectStore, IDeviceController deviceController)
        {
            var configDatKrlModuleModelWrapper = new KrlModuleModelWrapper
            {
                ObjectStore = objectStore,
                DeviceController = deviceController,
                Path = ConfigDatPath,
                ReadOnlyMode = true
            };
            try
            {
                configDatKrlModuleModelWrapper.LoadModel();
            }
            catch (Exception ex)
            {
                inspectionLogger.WriteError(ex, @"While generating the robot info sheet, the file 'KRC\R1\System\$config.dat' caused an error, " +
                                                "because it is either corrupt or does not exist.");
            }
            return configDatKrlModuleModelWrapper;
        }
    }
}
