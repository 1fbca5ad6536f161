/*
 * Copies controller parameters from per-drive parameter files into the machine data of each
 * joint's first drive. ImportData loads the drive-tech model once and then, for each channel,
 * resolves and loads the axis model through NextGenAxisImporter.GetPathToAxisFile. It stores that
 * model in the axis field. ReadData depends on that field holding the current channel's model: it
 * picks the tool motor for the wrapper, loads that tool motor's parameter file, and writes global
 * parameters, set-based parameters and default controller gains. Parameter names that the provider
 * cannot resolve are skipped instead of failing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.CodeGeneration;
using BelneVel.MadaConfig.CodeGeneration.ExternalAxisModel;
using BelneVel.MadaConfig.CodeGeneration.Factories;
using BelneVel.MadaConfig.CodeGeneration.Interfaces;
using BelneVel.MadaConfig.FileModel.NextGenDriveTech;
using BelneVel.MadaConfig.FileModel.NGAxis;
using BelneVel.MadaConfig.FileModel.NGCtrl;
using Axis = BelneVel.MadaConfig.FileModel.NGAxis.Axis;

namespace BelneVel.MadaConfig.MadaImport.FileImporter
{
    public class NextGenCtrlImporter : XmlMadaImporter
    {
        private DriveTech driveTechFileModel;
        /// <summary>
        /// Shared with ReadData and replaced for each channel, so ReadData must only run inside the
        /// channel loop of ImportData.
        /// </summary>
        private Axis axis;

        public NextGenCtrlImporter(IDeviceController deviceController, IServiceProvider serviceProvider, IExternalFileProvider externalFileProvider,
            IEnumerable<DriveChannel> axisList)
            : base(deviceController, serviceProvider, externalFileProvider, axisList)
        {
            FilePathProvider = FilePathProviderFactory.GetFilePathProvider(FilePathProviderTypes.Default);
        }

        protected override void ImportData()
        {
            // The drive-tech model is loaded once for all channels here, whereas the axis importer
            // reloads it for each channel.
            TargetFile = FilePathProvider.GetPath(ConfigFiles.NextgenDriveTech);
            driveTechFileModel = GetFileModel<DriveTech>();

            foreach (DriveChannel driveChannel in AxisList) {
                TargetFile = NextGenAxisImporter.GetPathToAxisFile(driveChannel, driveTechFileModel, FilePathProvider);
                axis = GetFileModel<Axis>();
                // A channel whose axis file gives no model is skipped, and its joints keep their
                // current values.
                if (axis == null) {
                    continue;
                }

                foreach (IKinematicNodeWrapper kinematicNodeWrapper in driveChannel) {
                    // Only the joint's first drive receives controller parameters, even if the
                    // joint has more drives.
                    IDrive drive = kinematicNodeWrapper.KinematicNode.Joint.Drives[0];
                    ReadData(kinematicNodeWrapper, drive);
                }
            }
        }

        protected override void PreImportActions()
        {
        }

        /// <summary>
        /// Each of the four gains is written only if the drive's machine data has a parameter of
        /// that name.
        /// </summary>
        private static void ReadDefaultControllerNode(IKinematicNodeWrapper kinematicNodeWrapper, IDrive drive,
            CtrlParam file)
        {
            if (file.DefaultController == null) {
                return;
            }

            IMadaParameter node = kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(drive.MachineData, "DefaultControllerPosGain");
            if (node != null) {
                node.ParameterValue = file.DefaultController.PosGain;
            }
            node = kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(drive.MachineData, "DefaultControllerPosIntTime");
            if (node != null) {
                node.ParameterValue = file.DefaultController.PosIntTime;
            }
            node = kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(drive.MachineData, "DefaultControllerVelGain");
            if (node != null) {
                node.ParameterValue = file.DefaultController.VelGain;
            }
            node = kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(drive.MachineData, "DefaultControllerVelIntTime");
            if (node != null) {
                node.ParameterValue = file.DefaultController.VelIntTime;
            }
        }

        /// <summary>
        /// Parameters found by name are filled through their sub-parameters, one per set, matched
        /// by the text form of the set's name; unknown parameters and unknown sets are skipped.
        /// </summary>
        private static void ReadParameters(IKinematicNodeWrapper kinematicNodeWrapper, IDrive drive,
            CtrlParam file)
        {
            if (file.Parameter == null) {
                return;
            }

            foreach (ParameterType par in file.Parameter) {
                IMadaParameter node = kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(drive.MachineData,
                    par.Name);
                if (node == null) {
                    continue;
                }

                foreach (ParameterSet parameterSet in par.Set) {
                    IMadaParameter subNode = kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(node.SubParameters,
                        parameterSet.Name.ToString());
                    if (subNode != null) {
                        subNode.ParameterValue = parameterSet.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Global parameters map directly by name onto top-level parameters of the drive.
        /// </summary>
        private static void ReadGlobalParameters(IKinematicNodeWrapper kinematicNodeWrapper, IDrive drive,
            CtrlParam file)
        {
            if (file.GlobalParameter == null) {
                return;
            }

            foreach (GlobalParameterType par in file.GlobalParameter) {
                IMadaParameter node = kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(drive.MachineData,
                    par.Name);
                if (node != null) {
                    node.ParameterValue = par.Value;
                }
            }
        }

        private void ReadData(IKinematicNodeWrapper kinematicNodeWrapper, IDrive drive)
        {
            // The tool motors hold one entry per drive of the channel, so this joint's first drive
            // comes after the drives of the wrappers ahead of it.
            int index = NextGenAxisImporter.GetFirstToolMotorIndex(kinematicNodeWrapper);
            if (axis.ToolMotor.Length <= index) {
                // A channel with fewer tool motors than drives cancels the whole import rather
                // than skipping one joint.
                throw new CancelException();
            }

            // The directory part of ParameterFile is discarded, and the file is looked up in the
            // axis file folder under its bare name.
            string ctrlParamFileName = Path.GetFileName(axis.ToolMotor[index].ParameterFile);
            TargetFile = FilePathProvider.GetAxisFilePath() + ctrlParamFileName;

            CtrlParam file = GetFileModel<CtrlParam>();
            // A missing parameter file skips only this joint; the other joints of the channel are
            // still read.
            if (file == null) {
                return;
            }

            // If the same parameter is written by more than one section, the value from the later
            // section is the one that remains.
            ReadGlobalParameters(kinematicNodeWrapper, drive, file);
            ReadParameters(kinematicNodeWrapper, drive, file);
            ReadDefaultControllerNode(kinematicNodeWrapper, drive, file);
        }
    }
}
