using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.CodeGeneration;
using BelneVel.MadaConfig.CodeGeneration.ExternalAxisModel;
using BelneVel.MadaConfig.CodeGeneration.Factories;
using BelneVel.MadaConfig.CodeGeneration.Interfaces;
using BelneVel.MadaConfig.FileHelper;
using BelneVel.MadaConfig.FileModel.SimuAxes;

namespace BelneVel.MadaConfig.CodeGeneration.FileBuilders
{
    using Axis = BelneVel.MadaConfig.FileModel.SimuAxes.Axis;
    using Version = BelneVel.MadaConfig.FileHelper.Version;

    /// <summary>
    /// Class for the creation of a simuaxes(KRC) or simuaxis(NexGen) file.
    /// SimuAxes/SimuAxis saves the meta data for simulated axes.
    /// In contrast to the krc simuaxes, nextgen requires a definition for all axes. So the code builder for controller nextgen has to write all axes
    /// in SimuAxis1.xml.
    /// </summary>
    public class SimuAxesBuilder : XmlFileBuilder
    {
        // Contains all moveable axis of the robot e.g. Drive axis, KRL axis or C-Axis.
        private readonly IEnumerable<DriveChannel> axisGroups;
        /// <summary>
        /// True selects the KRC simuaxes file, where only simulated axes are listed. False selects
        /// the NextGen file, which must list every axis.
        /// </summary>
        private readonly bool krc;
        /// <summary>
        /// This is set in DoPreBuildActions, which therefore has to run before Build.
        /// </summary>
        private SimuAxes simuAxisFileModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="SimuAxesBuilder"/> class.
        /// </summary>
        /// <param name="deviceController">Represents the DeviceController which contains every object of the platform model.</param>
        /// <param name="serviceProvider">The ServiceProvider.</param>
        /// <param name="externalFileProvider">The ExternalFileProvider.</param>
        /// <param name="axisGroups">All axis groups.</param>
        /// <param name="krc">Determines whether the controller is krc or nextgen.</param>
        public SimuAxesBuilder(IDeviceController deviceController, IServiceProvider serviceProvider, IExternalFileProvider externalFileProvider, IEnumerable<DriveChannel> axisGroups, bool krc)
            : base(deviceController, externalFileProvider, serviceProvider)
        {
            this.axisGroups = axisGroups;
            this.krc = krc;

            this.FilePathProvider = FilePathProviderFactory.GetFilePathProvider(FilePathProviderTypes.SimuAxes);
            // The target file is fixed per controller type at construction.
            this.TargetFile = this.FilePathProvider.GetPath(krc ? ConfigFiles.KrcSimuAxes : ConfigFiles.NextgenSimuAxes);
        }

        /// <summary>
        /// Writes the simuaxes file.
        /// </summary>
        /// <param name="model">The platform model.</param>
        public override void Build(IPlatformModel model)
        {
            // Build starts from the entries loaded and filtered in DoPreBuildActions, so existing
            // axes that are not in axisGroups are kept.
            var axes = new List<Axis>(this.simuAxisFileModel.Axes);

            foreach (var driveChannel in this.axisGroups)
            {
                // The ID is the drive channel id formatted with the invariant culture. The config
                // path always uses NextgenDriveTech, even for KRC.
                var simuAxis = new Axis { ID = driveChannel.DriveChannelId.ToString(CultureInfo.InvariantCulture), ConfigFile = this.FilePathProvider.GetRelativeAxisFilePath(driveChannel.ExternalAxisStartIndex, ConfigFiles.NextgenDriveTech) };

                // Add new entries only, when the simulation is set to true.
                if (this.krc == false || driveChannel.Simulation)
                {
                    // An entry counts as a duplicate only when both the ID and the config path
                    // (ignoring case) match. Re-running Build therefore does not add the same axis
                    // twice.
                    if (this.ListContains(axes, simuAxis) < 0)
                    {
                        axes.Add(simuAxis);
                    }
                }

                // For KRC, an axis that is no longer simulated is removed. A matching entry is
                // found only if its path and ID are unchanged.
                if (this.krc && !driveChannel.Simulation)
                {
                    var index = this.ListContains(axes, simuAxis);
                    if (index >= 0)
                    {
                        axes.RemoveAt(index);
                    }
                }
            }

            this.simuAxisFileModel.Axes = axes.ToArray();

            if (!this.krc)
            {
                // NextGen updates the existing file found by the default search, while KRC always
                // writes a new one.
                model.AddBuildResults(new List<IBuildResult> { this.ExternalFileProvider.SaveExternalFile(this.simuAxisFileModel, this.TargetFile, ExternalFileAdditionType.DefaultSearchForFile) });
            }
            else
            {
                model.AddBuildResults(new List<IBuildResult> { this.ExternalFileProvider.SaveToNewExternalFile(this.simuAxisFileModel, this.TargetFile) });
            }
        }

        /// <summary>
        /// Actions before the prebuild step.
        /// </summary>
        /// <param name="model">The platform model.</param>
        public override void DoPreBuildActions(IPlatformModel model)
        {
            // For NextGen the loaded model is used without a null check. If the file cannot be
            // loaded, reading Axes fails. The plausibility check below requires the file to be
            // present.
            this.simuAxisFileModel = this.GetFileModel<SimuAxes>();

            // Remove old entries which are no longer needed.
            if (!this.krc)
            {
                // This keeps entries whose config path contains something like "A1.xml" or
                // "a12.XML": an "A", a digit from 1 to 9, more digits, a dot and "xm", optionally
                // followed by "l". The spaces inside the brackets also match a space character.
                // Entries that do not match are dropped.
                var regex = new Regex("[A a]{1}[1-9]{1}[0-9]*[.][X x][M m][L l]?");

                var list = new List<Axis>(this.simuAxisFileModel.Axes);
                var toDelete = new List<Axis>();

                foreach (var element in list)
                {
                    if (!regex.IsMatch(element.ConfigFile))
                    {
                        toDelete.Add(element);
                    }
                }

                // RemoveAll with Contains uses reference equality against the collected elements,
                // which matches here because toDelete holds the same objects.
                list.RemoveAll(toDelete.Contains);
                this.simuAxisFileModel.Axes = list.ToArray();
            }
            else
            {
                if (this.simuAxisFileModel == null)
                {
                    // The KRC file may not exist yet, so it starts out empty, with no axes and no
                    // fast-measuring channels.
                    this.simuAxisFileModel = new SimuAxes
                    {
                        Axes = new Axis[0],
                        FastMeasuring = new Channel[0]
                    };
                }
            }

            // The header is rewritten on every run, so the controller version always follows the
            // profile. The schema version is "1".
            this.RewriteHeader(model);
        }

        /// <summary>
        /// Executes actions before the plausibility check.
        /// </summary>
        /// <returns>A <see cref="IPlausibilityCheckResult"/>.</returns>
        public override IPlausibilityCheckResult CheckPlausibility()
        {
            var result = new PlausibilityCheck.PlausibilityCheckResult { ResultName = "SimuAxesBuilderCheck" };

            if (!this.krc)
            {
                // Only NextGen requires the simuaxis file to exist beforehand.
                result.Add(this.CheckFilePresence<SimuAxes>(true));
            }

            return result;
        }

        /// <summary>
        /// Writes the version header.
        /// </summary>
        /// <param name="model">The active device.</param>
        private void RewriteHeader(IPlatformModel model)
        {
            var version = new Version
            {
                Label = " ",
                Info = new Info
                {
                    Version = model.Profile.ControllerVersion
                },
                Schema = new Schema
                {
                    Version = "1"
                }
            };

            this.simuAxisFileModel.Version = version;
        }

        /// <summary>
        /// Returns the index of the entry.
        /// </summary>
        /// <param name="tempList">The list of type SimuAxes.Axis.</param>
        /// <param name="axis">The axis.</param>
        /// <returns>The index of the entry. -1 if the list does not contain the axis.</returns>
        private int ListContains(IList<Axis> tempList, Axis axis)
        {
            // Entries with a null ConfigFile or ID would throw here.
            var test = tempList.FirstOrDefault(item => item.ConfigFile.Equals(axis.ConfigFile, StringComparison.InvariantCultureIgnoreCase) && item.ID.Equals(axis.ID));

            // This returns the index of the first match, or -1 when there is none, which matches
            // the convention of List.IndexOf.
            return test == null ? -1 : tempList.IndexOf(test);
        }
    }
}
