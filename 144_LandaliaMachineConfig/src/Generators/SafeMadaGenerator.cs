/*
 * Copies SAFE MADA XML content from the files catalogs into a "Config/User/Common/Mada" directory
 * tree. The robot's bus topology reference becomes "SafeMaDaBusTopology.xml". Each machine with an
 * existing SAFE MADA file reference yields one "SafeMaDaKinematics_<name>.xml". References whose
 * files are absent in the catalog are skipped without error.
 */
using System;
using System.Linq;
using Google.Protobuf;
using Landalia.MachineConfig.Catalogs;
using Landalia.MachineConfig.Io;
using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Generators
{
    /// <summary>
    /// Generates SAFE MADA files.
    /// </summary>
    internal sealed class SafeMadaGenerator : IMachineConfigFilesGenerator
    {
        /// <inheritdoc/>
        public bool IsGenerationRequired(IControllerGenerationContext generationContext)
        {
            // Generation is needed when any machine references either a SAFE MADA file or a bus
            // topology file, even if the catalog later lacks it.
            return generationContext.AllMachines.Any(machine => machine.CommonProperties.SafeMada != null || machine.CommonProperties.SafeMadaBusTopology != null);
        }

        /// <inheritdoc/>
        public DirectoryData Generate(IControllerGenerationContext generationContext)
        {
            DirectoryData rootDir = new DirectoryData();
            DirectoryData generationDir = rootDir.CreateDirectory("Config/User/Common/Mada");

            // Only the robot's topology reference is read here, not those of other machines.
            GenerateSafeMadaBusTopology(generationContext, generationDir);

            foreach (MachineVariant machine in generationContext.AllMachines)
            {
                FileReference safeMadaReference = machine.CommonProperties.SafeMada;
                IFilesCatalog filesCatalog = generationContext.GetFilesCatalog(machine);
                // Both a reference and an existing catalog entry are needed; a missing file is
                // skipped rather than reported.
                if (safeMadaReference != null && filesCatalog.Exists(safeMadaReference.Id))
                {
                    // Robots use their system name, and other machines use their plain name.
                    // Spaces become underscores first, then leading '#' is removed, so "#Robot A"
                    // gives "Robot_A".
                    string normalizedMachineName = machine.IsRobot() ?
                        machine.GetSystemName().Replace(' ', '_').TrimStart('#') :
                        machine.Name.Replace(' ', '_').TrimStart('#');

                    // For "Robot_A", the file is "SafeMaDaKinematics_Robot_A.xml".
                    string safeMadaFileName = "SafeMaDaKinematics_" + normalizedMachineName + ".xml";
                    FileData safeMadaT = generationDir.CreateFile(safeMadaFileName);
                    // The catalog stream is read from its current position into the file content,
                    // and the id is computed from it next.
                    safeMadaT.Content = ByteString.FromStream(filesCatalog.Open(safeMadaReference.Id));
                    safeMadaT.CalculateId();
                }
            }

            return rootDir;
        }

        /// <summary>
        /// Writes the topology file only when the robot references one and the robot's catalog
        /// holds that id.
        /// </summary>
        private static void GenerateSafeMadaBusTopology(IControllerGenerationContext generationContext, DirectoryData targetDirectory)
        {
            FileReference safetyBusTopologyReference = generationContext.Robot.CommonProperties.SafeMadaBusTopology;
            if (safetyBusTopologyReference != null)
            {
                IFilesCatalog filesCatalog = generationContext.GetFilesCatalog(generationContext.Robot);
                if (filesCatalog.Exists(safetyBusTopologyReference.Id))
                {
                    FileData safeMadaBusTopology = targetDirectory.CreateFile("SafeMaDaBusTopology.xml");
                    safeMadaBusTopology.Content = ByteString.FromStream(filesCatalog.Open(safetyBusTopologyReference.Id));
                    safeMadaBusTopology.CalculateId();
                }
            }
        }
    }
}
