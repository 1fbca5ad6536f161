/*
 * Copies two data files from the controller's robot data pack folder into its virtual KRL file
 * system and then patches $config.dat. UpdateKrlMadaFiles first remaps the pack folder if it is
 * not present locally, copies $machine.dat and $robcor.dat only when the folder exists, and always
 * ends with PatchKrlConfigDat. Files absent from the pack or from the file system are skipped
 * without error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using Landalia.MachineConfig;
using Landalia.MachineConfig.Model;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Io;
using TelveVo.Create3D;

namespace LanviTix.MadaService
{
    /// <summary>
    /// Copies $machine.dat and $robcor.dat from the robot data pack into the controller's file system
    /// and patches $config.dat.
    /// </summary>
    public static class MadaFilePatcher
    {
        /// <summary>
        /// ConfigDatPatcher edits the cloned dat file, which is then written back as KRL text; if
        /// $config.dat is absent nothing happens.
        /// </summary>
        public static void PatchKrlConfigDat(IRrsRobotController rrsRobotController, IKrlFileSystem krlFileSystem, IKrlModelManager krlModelManager)
        {
            var configDat = krlFileSystem.Root.GetFile(@"R1\System\$config.dat");
            if (configDat == null)
            {
                return;
            }

            var robotController = rrsRobotController.InternalController;
            var datFileClone = (IDatFile)configDat.GetModule(krlModelManager).DatFile.Clone();
            var configDatPatcher = new ConfigDatPatcher(datFileClone);
            configDatPatcher.Patch(robotController, rrsRobotController);
            configDat.SetKrl(datFileClone.ToKrl());
        }

        public static void UpdateKrlMadaFiles(IRrsRobotController controller, IKrlFileSystem krlFileSystem, IKrlModelManager krlModelManager)
        {
            // Runs before PackFolderLocalPath is read so the copy step sees the path after any
            // remapping.
            EnsureRobotDataFolder(controller);

            var packFolder = controller.RobotDataPackFolder.PackFolderLocalPath;
            // Even when the folder is still missing after remapping, $config.dat is patched.
            if (!string.IsNullOrEmpty(packFolder) && Directory.Exists(packFolder))
            {
                CopyFile(Path.Combine(packFolder, @"KRC\R1\Mada\$machine.dat"), krlFileSystem.Root.GetFile(@"R1\Mada\$machine.dat"));
                CopyFile(Path.Combine(packFolder, @"KRC\R1\Mada\$robcor.dat"), krlFileSystem.Root.GetFile(@"R1\Mada\$robcor.dat"));
            }

            PatchKrlConfigDat(controller, krlFileSystem, krlModelManager);
        }

        [UsedImplicitly]
        private static void CopyFile(string source, BelneVel.Krl2.Io.IKrlFile destination)
        {
            if (destination == null)
            {
                return;
            }

            if (!File.Exists(source))
            {
                return;
            }

            using (var sourceStream = File.OpenRead(source))
            using (var destinationStream = destination.OpenWrite())
            {
                sourceStream.CopyTo(destinationStream);
            }
        }

        /// <summary>
        /// MapFolder(null) is requested when the local path is empty or does not exist on disk.
        /// </summary>
        private static void EnsureRobotDataFolder(IRrsRobotController rrsRobotController)
        {
            // Remap the controller's robot data folder if it is not available locally.
            if (string.IsNullOrEmpty(rrsRobotController.RobotDataPackFolder.PackFolderLocalPath) ||
                !Directory.Exists(rrsRobotController.RobotDataPackFolder.PackFolderLocalPath))
                rrsRobotController.RobotDataPackFolder.MapFolder(null);
        }
    }
}
