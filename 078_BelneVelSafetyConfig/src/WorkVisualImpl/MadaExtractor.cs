using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.CodeGeneration;
using BelneVel.CodeGeneration;
using BelneVel.CoreUtil.Attributes;
using BelneVel.DeploymentPackage;
using BelneVel.Krl.CodeGeneration;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.SafetyConfig.CodeGeneration;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.DirectoryResource;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.MadaConfiguration.FileGenerators;

namespace BelneVel.SafetyConfig.WorkVisualImpl
{
    /// <summary>
    /// This static class extracts the mada files and provide them in a temporary directory.
    /// </summary>
    public static class MadaExtractor
    {
        /// <summary>
        /// Creates the temporary mada directory for the project.
        /// </summary>
        /// <remarks> The caller is responsible to delete the temporary directory. </remarks>
        /// <param name="buildResults">the build results of the device controller.</param>
        /// <param name="mediator">The mediator for work visual functionality.</param>
        /// <param name="fileModelWrapperProvider">The file model wrapper provider.</param>
        /// <returns>The temporary mada directory.</returns>
        public static IDirectoryResource CreateAndFillTemporaryMadaDirectory(ISafetyConfigMediator mediator, [CanBeNull] IEnumerable<IBuildResult> buildResults, IFileModelWrapperProvider fileModelWrapperProvider)
        {
            if (mediator == null)
            {
                throw new ArgumentNullException("mediator");
            }

            if (fileModelWrapperProvider == null)
            {
                throw new ArgumentNullException("fileModelWrapperProvider");
            }

            // ExtractMada may return null; in that case the directory is built only from build
            // results and file models, otherwise those are merged into the extracted directory.
            var madaDirectory = mediator.ExtractMada();

            if (madaDirectory == null)
            {
                // This path creates its own temporary directory and returns null when neither
                // source contributed a file, which leads to the exception below.
                madaDirectory = CreateMadaFilesFromGeneratedFiles(buildResults, mediator.DeviceController, fileModelWrapperProvider);
            }
            else
            {
                // Without build results the extracted directory is used as is; the file model dats
                // are only written alongside generated files.
                if (buildResults != null)
                {
                    AddGeneratedMadaFiles(madaDirectory.DirectoryPath, buildResults);
                    AddDatsFromFileModelProvider(madaDirectory.DirectoryPath, mediator.DeviceController, fileModelWrapperProvider);
                }
            }

            // Reached only when the extracted directory was null and nothing could be generated
            // either.
            if (madaDirectory == null)
            {
                throw new SafetyConfigException(SafetyConfigExceptionType.Failed_MadaCreation);
            }

            // Motor files must be moved before the schema export so the common Config tree is
            // complete when returned.
            CreateMotorDirectories(madaDirectory);

            AddSchemaFiles(mediator.DeviceController, madaDirectory);

            return madaDirectory;
        }

        /// <summary>
        /// Creates the motor directories with the legacy motor folder as base.
        /// </summary>
        /// <param name="madaDir">The mada directory.</param>
        public static void CreateMotorDirectories(IDirectoryResource madaDir)
        {
            if (madaDir == null)
            {
                throw new ArgumentNullException("madaDir");
            }

            // Files found in the top level Motor folder are moved, not copied, into the common
            // motor folder; the old folder stays behind, emptied of files.
            var currentMotorDir = new DirectoryInfo(Path.Combine(madaDir.DirectoryPath, "Motor"));
            var commonMotorDir = Path.Combine(madaDir.DirectoryPath, "Config\\System\\Common\\Motor");
            // Created even when no Motor folder exists, so the common motor path is always present
            // afterwards.
            Directory.CreateDirectory(commonMotorDir);

            if (currentMotorDir.Exists)
            {
                foreach (var motorFile in currentMotorDir.GetFiles())
                {
                    // File.Move throws if a file with the same name already exists in the target,
                    // so a second call on the same directory fails when both folders hold the same
                    // file.
                    File.Move(motorFile.FullName, Path.Combine(commonMotorDir, Path.GetFileName(motorFile.FullName)));
                }
            }
        }

        /// <summary>
        /// Adds the dats from file model provider.
        /// </summary>
        /// <param name="directory">The directory.</param>
        /// <param name="controller">The device controller.</param>
        /// <param name="fileModelProvider">The file model provider.</param>
        /// <returns>True if the dat files could be added otherwise false.</returns>
        private static bool AddDatsFromFileModelProvider(string directory, IDeviceController controller, IFileModelWrapperProvider fileModelProvider)
        {
            if (fileModelProvider == null)
            {
                return false;
            }

            // The trailing false argument is passed to both model lookups; a null model from
            // either lookup means nothing is written.
            IFileModelWrapper machineDatModel = fileModelProvider.GetFileModel<KrlModuleModelWrapper>(controller, new FilePathProvider().GetPath(ConfigFiles.MachineDat), false);

            if (machineDatModel == null)
            {
                return false;
            }

            IFileModelWrapper robCorDatModel = fileModelProvider.GetFileModel<KrlModuleModelWrapper>(controller, new FilePathProvider().GetPath(ConfigFiles.RobCorDat), false);

            if (robCorDatModel == null)
            {
                return false;
            }

            // Both models must contain their key variable and neither may be broken; otherwise no
            // dat file is written, so the pair is never written half.
            if (!((KrlModuleModelWrapper)machineDatModel).VariableExists("$TRAFONAME") || !((KrlModuleModelWrapper)robCorDatModel).VariableExists("$EXT_DYN_DAT")
                || (machineDatModel.State == FileModelState.Broken) || (robCorDatModel.State == FileModelState.Broken))
            {
                return false;
            }

            var r1Folder = Path.Combine(directory, "R1");
            if (!Directory.Exists(r1Folder))
            {
                Directory.CreateDirectory(r1Folder);
            }

            // FileMode.Create overwrites a dat file that a generated build result may already have
            // placed at this path, so the model content wins.
            using (var machineDatFile = new FileStream(Path.Combine(r1Folder, "$machine.dat"),
                FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
            {
                machineDatModel.WriteConfig(machineDatFile);
            }

            using (var robCorDatFile = new FileStream(Path.Combine(r1Folder, "$robcor.dat"),
                FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
            {
                robCorDatModel.WriteConfig(robCorDatFile);
            }

            return true;
        }

        /// <summary>
        /// Adds the generated mada files.
        /// </summary>
        /// <param name="dir">The directory.</param>
        /// <param name="buildResults">the build results of the device controller.</param>
        /// <returns>True if the generated files could be added otherwise false.</returns>
        private static bool AddGeneratedMadaFiles(string dir, IEnumerable<IBuildResult> buildResults)
        {
            if (buildResults == null)
            {
                return false;
            }

            var genDatsUsed = false;

            // All three prefixes go through the same normalization as the action parameter so
            // StartsWith compares like with like.
            var relConfigPath = SafetyConfigAction.NormalizePath("Config:/User/Common/Mada");
            var relRPath = SafetyConfigAction.NormalizePath("Krc:/R1/Mada");
            var relSteuPath = SafetyConfigAction.NormalizePath("Krc:/Steu/Mada");

            foreach (var buildResult in buildResults)
            {
                var unit = buildResult.DeploymentDescription;
                // Only successful deploy units with a target parameter under one of the three mada
                // roots are copied; everything else is skipped silently.
                if (!buildResult.BuildSucceeded)
                {
                    continue;
                }

                if (!BelneVel.DeploymentPackage.Action.Deploy.ToString().Equals(unit.Action, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                if (unit.ActionParameter == null)
                {
                    continue;
                }

                var relMachinePath = SafetyConfigAction.NormalizePath(unit.ActionParameter);

                if (!relMachinePath.StartsWith(relConfigPath)
                    && !relMachinePath.StartsWith(relRPath)
                    && !relMachinePath.StartsWith(relSteuPath))
                {
                    continue;
                }

                // Strips the four character "KRC\" root so Krc paths land directly under the mada
                // directory, e.g. "KRC\R1\Mada\x.dat" becomes "R1\Mada\x.dat".
                if (relMachinePath.StartsWith("KRC\\"))
                {
                    // Config paths keep their leading segment and end up under a Config folder.
                    relMachinePath = relMachinePath.Substring(4);
                }

                var target = Path.Combine(dir, relMachinePath);
                var targetDir = Path.GetDirectoryName(target);
                if (string.IsNullOrEmpty(targetDir))
                {
                    continue;
                }

                if (!Directory.Exists(targetDir))
                {
                    Directory.CreateDirectory(targetDir);
                }

                // Set before the copy, so a failing copy still throws rather than returning false.
                genDatsUsed = true;
                // Overwrites an existing file with the same relative path; a later build result
                // for the same target wins.
                File.Copy(buildResult.TargetPath, target, true);
            }

            return genDatsUsed;
        }

        /// <summary>
        /// Creates the mada files from generated files. Uses fall backs for missing dat files.
        /// </summary>
        /// <param name="buildResults">the build results of the device controller.</param>
        /// <param name="controller">The device controller.</param>
        /// <param name="fileModelProvider">The file model provider.</param>
        /// <returns>The mada directory with the necessary files.</returns>
        private static IDirectoryResource CreateMadaFilesFromGeneratedFiles(IEnumerable<IBuildResult> buildResults, IDeviceController controller, IFileModelWrapperProvider fileModelProvider)
        {
            var madaDirectory = new TemporaryDirectoryResource();

            try
            {
                // The non-short-circuit | makes sure the file model dats are written even when
                // generated files were already added.
                if (AddGeneratedMadaFiles(madaDirectory.DirectoryPath, buildResults) | AddDatsFromFileModelProvider(madaDirectory.DirectoryPath, controller, fileModelProvider))
                {
                    return madaDirectory;
                }

                // Disposing removes the empty temporary directory; the caller only receives null.
                madaDirectory.Dispose();
            }
            catch (Exception)
            {
                // The temporary directory is released before rethrowing so a failure leaves no
                // folder behind.
                madaDirectory.Dispose();
                throw;
            }

            return null;
        }

        /// <summary>
        /// Adds the Xsd files to the mada directory
        /// </summary>
        /// <param name="deviceController">the device controller.</param>
        /// <param name="madaDir">The mada directory</param>
        private static void AddSchemaFiles(IDeviceController deviceController, IDirectoryResource madaDir)
        {
            // avoid unit test cases that use this creator
            if (System.Reflection.Assembly.GetEntryAssembly() == null)
            {
                // Without an entry assembly, as in a test host, no schema files are added.
                return;
            }

            var dir = Directory.CreateDirectory(Path.Combine(madaDir.DirectoryPath, @"Config\System\Common\Schemes"));

            // The exporter is disposed after writing the two schema files for the controller's
            // type and firmware version.
            using (var exporter = deviceController.GetService<IDefaultFileProvider>().CreateSchemaFileExporter(deviceController.ControllerType, deviceController.FirmwareVersion))
            {
                exporter.Export(dir.FullName, new[] { "AxisData.xsd", "ChainData.xsd" });
            }
        }
    }
}
