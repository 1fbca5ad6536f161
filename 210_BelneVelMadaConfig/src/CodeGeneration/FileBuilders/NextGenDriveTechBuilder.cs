/*
 * Updates an existing drive-technology XML file so that it lists the robot axes already in it plus
 * one entry for each non-simulated external drive. DoPreBuildActions loads the file model into a
 * field and drops every axis whose ConfigFile does not match the robot-axis pattern. Build then
 * appends the new axes, empties the sensor list and saves the model back to the same target file.
 * Build reads the field set by DoPreBuildActions, so it must run after it.
 */
using System.Collections.Generic;
using BelneVel.Atoms.Device;
using BelneVel.CodeGeneration;
using BelneVel.MadaConfig.CodeGeneration.ExternalAxisModel;
using BelneVel.MadaConfig.CodeGeneration.Factories;
using BelneVel.MadaConfig.CodeGeneration.Interfaces;
using BelneVel.MadaConfig.FileModel.NextGenDriveTech;
using DriveTech = BelneVel.MadaConfig.FileModel.NextGenDriveTech.DriveTech;
using System.Text.RegularExpressions;
using System;

namespace BelneVel.MadaConfig.CodeGeneration.FileBuilders
{
    /// <summary>
    /// Building driveTech.xml for the next generation of MADA.
    /// </summary>
    public class NextGenDriveTechBuilder : XmlFileBuilder
    {
        /// <summary>
        /// Robot axes are marked with a prefix
        /// </summary>
        internal const string RobotAxisPattern = "[A a]{1}[1-9]{1}[0-9]*[.][X x][M m][L l]?";
        private readonly IEnumerable<DriveChannel> axisList;
        private readonly Regex regex;
        /// <summary>
        /// This field is null until DoPreBuildActions loads it; both DoPreBuildActions and Build
        /// then replace its arrays.
        /// </summary>
        private DriveTech driveTechFileModel;

        /// <inheritdoc />
        public NextGenDriveTechBuilder(IDeviceController deviceController,
            IServiceProvider serviceProvider, IExternalFileProvider externalFileProvider, IEnumerable<DriveChannel> axisList) :
            base(deviceController, externalFileProvider, serviceProvider)
        {
            this.axisList = axisList;
            this.FilePathProvider = FilePathProviderFactory.GetFilePathProvider(FilePathProviderTypes.Default);
            this.TargetFile = this.FilePathProvider.GetPath(ConfigFiles.NextgenDriveTech);
            // IsMatch is unanchored, so the pattern may occur anywhere in the path. For example,
            // "axes/A12.XML" matches on "A12.XML", while "A0.xml" does not, because the first
            // digit must be 1 to 9.
            this.regex = new Regex(RobotAxisPattern);
        }

        /// <inheritdoc/>
        public override IPlausibilityCheckResult CheckPlausibility()
        {
            var plausibilityCheckResult = this.CheckFilePresence<DriveTech>(true);
            return plausibilityCheckResult;
        }

        /// <inheritdoc/>
        public override void Build(IPlatformModel model)
        {
            var axisConfig = new List<Axis>(this.driveTechFileModel.AxisConfig);

            foreach (DriveChannel drive in this.axisList)
            {
                // Simulated drives get no axis entry.
                if(drive.Simulation)
                    continue;

                // SupplyChannel is fixed to 1, and the relative config path is derived from the
                // drive's ExternalAxisStartIndex.
                var axis = new Axis
                {
                    ID = drive.DriveChannelId,
                    SupplyChannel = 1,
                    ConfigFile = this.FilePathProvider.GetRelativeAxisFilePath(drive.ExternalAxisStartIndex, ConfigFiles.NextgenDriveTech)
                };
                axisConfig.Add(axis);
            }

            this.driveTechFileModel.AxisConfig = axisConfig.ToArray();
            // Any sensor channels in the loaded file are replaced by an empty array and are not
            // written back.
            this.driveTechFileModel.SensorConfig = new SensorChannel[0];

            var buildResults = new List<IBuildResult>
            {
                this.ExternalFileProvider.SaveExternalFile(this.driveTechFileModel, this.TargetFile,
                    ExternalFileAdditionType.Build)
            };

            model.AddBuildResults(buildResults);
        }

        /// <inheritdoc />
        public override void DoPreBuildActions(IPlatformModel model)
        {
            this.driveTechFileModel = this.GetFileModel<DriveTech>();

            // The non-matching axes are collected first and removed afterwards, because removing
            // from newAxisConfig inside the foreach over it would throw InvalidOperationException.
            var axesToDelete = new List<Axis>();
            var newAxisConfig = new List<Axis>(this.driveTechFileModel.AxisConfig);

            foreach (Axis axis in newAxisConfig)
            {
                if (!this.IsRobotAxis(axis))
                {
                    axesToDelete.Add(axis);
                }
            }

            foreach (Axis axis in axesToDelete)
            {
                newAxisConfig.Remove(axis);
            }

            this.driveTechFileModel.AxisConfig = newAxisConfig.ToArray();
        }

        /// <summary>
        /// Checks whether the given axis is a robot axis, examined by its config file name.
        /// </summary>
        /// <param name="axis">the axis to examine.</param>
        /// <returns>true, if the config file path contains a special axis pattern which makes the axis to a robot axis, else false.</returns>
        private bool IsRobotAxis(Axis axis)
        {
            return this.regex.IsMatch(axis.ConfigFile);
        }
    }
}
