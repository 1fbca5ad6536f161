namespace Landalia.MachineConfig.Model
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Security.Cryptography;

    /// <summary>Provides extension methods for the machine configuration model.</summary>
    public static class ModelExtensions
    {
        private static readonly char[] PathSeparators = { '/', '\\' };

        /// <summary>Gets the identifier of a machine variant.</summary>
        public static MachineVariantIdentifier GetIdentifier(this MachineVariant variant)
        {
            return new MachineVariantIdentifier(variant.Name, variant.ControllerGeneration, variant.FirmwareType, variant.FirmwareVersion, variant.SupplyVoltage);
        }

        /// <summary>Gets the identifier of a machine variant.</summary>
        public static MachineVariantIdentifier GetIdentifier(this MachineVariantInformation variant)
        {
            return new MachineVariantIdentifier(variant.Name, variant.ControllerGeneration, variant.FirmwareType, variant.FirmwareVersion, variant.SupplyVoltage);
        }

        /// <summary>Gets the target that selects exactly this variant's controller values.</summary>
        public static TargetIdentifier GetTargetIdentifier(this MachineVariant variant)
        {
            return TargetIdentifier.For(variant.ControllerGeneration, variant.FirmwareType, variant.FirmwareVersion, variant.SupplyVoltage);
        }

        /// <summary>Gets the summary of a variant (its values without properties, axes and resources).</summary>
        public static MachineVariantInformation ToMachineVariantInformation(this MachineVariant variant)
        {
            return new MachineVariantInformation
            {
                Name = variant.Name,
                VariantDisplayName = variant.VariantDisplayName,
                VariantVersion = variant.VariantVersion,
                Experimental = variant.Experimental,
                ControllerGeneration = variant.ControllerGeneration,
                FirmwareType = variant.FirmwareType,
                FirmwareVersion = variant.FirmwareVersion,
                SupplyVoltage = variant.SupplyVoltage
            };
        }

        /// <summary>Gets the summary of a machine: its values and its variants' summaries.</summary>
        public static MachineInformation ToMachineInformation(this Machine machine)
        {
            var information = new MachineInformation
            {
                Name = machine.Name,
                DisplayName = machine.DisplayName,
                MachineVersion = machine.MachineVersion,
                Type = machine.Type,
                ProductInfo = machine.ProductInfo?.Clone(),
                ProductMetadata = machine.ProductMetadata?.Clone()
            };
            information.ProductInfoExtended.AddRange(machine.ProductInfoExtended.Select(p => p.Clone()));
            information.Variants.AddRange(machine.Variants.Select(ToMachineVariantInformation));
            return information;
        }

        /// <summary>A variant with robot properties is a robot; any other is an external kinematic.</summary>
        public static bool IsRobot(this MachineVariant variant) => variant.RobotProperties != null;

        /// <summary>An external kinematic with linear unit metadata or configuration is a linear unit.</summary>
        public static bool IsLinearUnit(this MachineVariant variant)
        {
            return variant.ExternalKinematicProperties?.LinearUnitMetadata != null
                   || variant.ExternalKinematicProperties?.LinearUnitConfiguration != null;
        }

        /// <summary>Gets the name the controller knows the machine by: a robot's trafo name, else the variant name.</summary>
        public static string GetSystemName(this MachineVariant variant)
        {
            return string.IsNullOrEmpty(variant.RobotProperties?.TrafoName) ? variant.Name : variant.RobotProperties.TrafoName;
        }

        /// <summary>Gets the main transformation (when set) followed by the additional ones.</summary>
        public static IEnumerable<MachineTransformation> GetAllTransformations(this MachineVariant variant)
        {
            return (variant.Transformation == null ? Enumerable.Empty<MachineTransformation>() : new[] { variant.Transformation })
                .Concat(variant.AdditionalTransformations);
        }

        public static bool IsSunrise(this Controller controller) => controller.FirmwareType == FirmwareType.Sunrise;

        /// <summary>True for a KSS (or VSS) controller with firmware version 9 or later.</summary>
        public static bool IsKss9(this Controller controller, Version firmwareVersion)
        {
            return (controller.FirmwareType == FirmwareType.Kss || controller.FirmwareType == FirmwareType.Vss)
                   && firmwareVersion != null && firmwareVersion.Major >= 9;
        }

        /// <summary>Gets the master drive followed by its slave drives, depth first.</summary>
        public static IEnumerable<Drive> GetAllDrives(this Axis axis)
        {
            return axis.MasterDrive == null ? Enumerable.Empty<Drive>() : GetSelfAndSlaveDrives(axis.MasterDrive);
        }

        /// <summary>Sets the id to the SHA-1 of the content (40 lowercase hex characters), as the files catalog does.</summary>
        public static void CalculateId(this FileData fileData)
        {
            using (SHA1 sha1 = SHA1.Create())
            {
                fileData.Id = string.Concat(sha1.ComputeHash(fileData.Content.ToByteArray()).Select(b => b.ToString("x2")));
            }
        }

        /// <summary>Creates a file; a path before the name ('/' or '\' separated) creates the directories on the way.
        /// A file of the same name in that directory is replaced.</summary>
        public static FileData CreateFile(this DirectoryData directory, string path)
        {
            string[] parts = path.Split(PathSeparators, StringSplitOptions.RemoveEmptyEntries);
            DirectoryData parent = directory.CreateDirectory(parts.Take(parts.Length - 1).ToArray());
            FileData file = new FileData { Name = parts[parts.Length - 1] };
            ReplaceFile(parent, file);
            return file;
        }

        /// <summary>Gets or creates the directory at a '/' or '\' separated path.</summary>
        public static DirectoryData CreateDirectory(this DirectoryData directory, string path)
        {
            return directory.CreateDirectory(path.Split(PathSeparators, StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>Gets or creates nested directories; names compare case-insensitively, as controller paths do.
        /// No names give the directory itself.</summary>
        public static DirectoryData CreateDirectory(this DirectoryData directory, string[] names)
        {
            foreach (string name in names)
            {
                DirectoryData child = directory.Directories.FirstOrDefault(d => NameEquals(d.Name, name));
                if (child == null)
                {
                    child = new DirectoryData { Name = name };
                    directory.Directories.Add(child);
                }

                directory = child;
            }

            return directory;
        }

        /// <summary>Merges another tree into a directory: directories of the same name are merged; a file of the same
        /// name gets the other's content appended when <paramref name="combineFiles"/> is set, else it is replaced.</summary>
        public static void Combine(this DirectoryData directory, DirectoryData other, bool combineFiles)
        {
            foreach (DirectoryData otherChild in other.Directories)
            {
                directory.CreateDirectory(new[] { otherChild.Name }).Combine(otherChild, combineFiles);
            }

            foreach (FileData otherFile in other.Files)
            {
                FileData existing = directory.Files.FirstOrDefault(f => NameEquals(f.Name, otherFile.Name));
                if (existing != null && combineFiles)
                {
                    existing.Content = Google.Protobuf.ByteString.CopyFrom(existing.Content.Concat(otherFile.Content).ToArray());
                    existing.CalculateId();
                }
                else
                {
                    ReplaceFile(directory, otherFile.Clone());
                }
            }
        }

        /// <summary>Gets the variant with the given motor data and servo data names, or null.</summary>
        public static MotorVariant GetVariant(this Motor motor, string motorDataName, string servoDataName)
        {
            return motor.Variants.FirstOrDefault(v => v.MotorDataName == motorDataName && v.ServoDataName == servoDataName);
        }

        /// <summary>Gets the text that names a motor variant in messages, e.g. "M1 (M1.xml, S1.xml)".</summary>
        public static string GetVariantIdentifier(this MotorVariant variant)
        {
            return $"{variant.MotorId} ({variant.MotorDataName}, {variant.ServoDataName})";
        }

        public static MotorInformation ToMotorInformation(this Motor motor) => new MotorInformation { MotorId = motor.MotorId };

        /// <summary>Gets the variant for a firmware version, or null.</summary>
        public static SupplyVariant GetVariant(this Supply supply, string firmwareVersion)
        {
            return supply.Variants.FirstOrDefault(v => v.FirmwareVersion == firmwareVersion);
        }

        private static IEnumerable<Drive> GetSelfAndSlaveDrives(Drive drive)
        {
            return new[] { drive }.Concat(drive.SlaveDrives.SelectMany(GetSelfAndSlaveDrives));
        }

        private static void ReplaceFile(DirectoryData directory, FileData file)
        {
            int index = directory.Files.ToList().FindIndex(f => NameEquals(f.Name, file.Name));
            if (index < 0)
            {
                directory.Files.Add(file);
            }
            else
            {
                directory.Files[index] = file;
            }
        }

        private static bool NameEquals(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
    }
}
