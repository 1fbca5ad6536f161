/*
 * Converts one supply XML file into a SupplyVariant, choosing the conversion by the file type that
 * SupplyFileFactory returns. The modern path registers the supply file and each mode's servo file
 * in the files catalog and keeps only references. The legacy path also registers the supply file
 * but embeds the supply and servo bytes in the variant. In both paths, the supply id is the file
 * name without extension and the firmware version comes from a KSS..._PF part of the path.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Google.Protobuf;
using Landalia.MachineConfig.Files;
using Landalia.MachineConfig.Files.SupplyFile;
using Landalia.MachineConfig.Io;
using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Catalogs.Supply
{
    internal static class SupplyVariantExtension
    {
        /// <summary>
        /// The file is parsed once by SupplyFileFactory and dispatched on its runtime type.
        /// </summary>
        internal static SupplyVariant GetSupplyVariant(string supplyFilePath, IFilesCatalogBuilder filesCatalog)
        {
            var fileInfo = new FileInfoProxy(supplyFilePath);
            var supplyFile = SupplyFileFactory.GetSupplyFile(fileInfo);
            if (supplyFile is SupplyFile supplyMode)
            {
                return GetSupplyVariant(supplyMode, fileInfo, filesCatalog);
            }

            if (supplyFile is LegacySupplyFile supply)
            {
                return GetSupplyVariant(supply, fileInfo, filesCatalog);
            }

            // Any other file type is rejected.
            throw new ArgumentOutOfRangeException(nameof(supplyFilePath), "SupplyFile type is out of range");
        }

        private static SupplyVariant GetSupplyVariant(SupplyFile supplyFile, IFileInfo fileInfo, IFilesCatalogBuilder filesCatalog)
        {
            // Registering the supply file by content means identical files across variants share
            // one stored copy.
            var modernVariant = new SupplyVariant
                  {
                      Voltage = supplyFile.PrimaryVoltage,
                      SupplyType = supplyFile.Type,
                      Current = supplyFile.BallastPower,
                      SupplyFile = filesCatalog.Add(fileInfo.Name, fileInfo.OpenRead),
                      SupplyId = Path.GetFileNameWithoutExtension(fileInfo.FullName)
                  };
                  // Modern files require the version in the path; without it the whole directory
                  // scan fails.
                  modernVariant.FirmwareVersion = TryGetVersionFromPath(fileInfo.FullName, out var version) ? version : throw new InvalidOperationException("No KSS version provided for supply file " + fileInfo.FullName);

            // A blank clocking voltage leaves the variant's default value.
            if (!string.IsNullOrWhiteSpace(supplyFile.ClockingVoltage))
            {
                modernVariant.ClockingVoltage = supplyFile.ClockingVoltage;
            }

            var directory = new DirectoryInfoProxy(Path.GetDirectoryName(fileInfo.FullName));

            foreach (var mode in supplyFile.Modes.Modes)
            {
                // Only the file name of the configured servo path is kept, and it is looked up in
                // the supply file's own directory.
                var servoFilePath = Path.GetFileName(mode.Config.ServoFile);
                var servoFile = directory.GetFile(servoFilePath);
                var supplyMode = new Model.SupplyMode
                                 {
                                     SetupId = mode.Setup,
                                     ServoFile = filesCatalog.Add(servoFile.Name, servoFile.OpenRead)
                                 };
                modernVariant.Modes.Add(supplyMode);
            }

            return modernVariant;
        }

        private static SupplyVariant GetSupplyVariant(LegacySupplyFile supplyFile, IFileInfo fileInfo, IFilesCatalogBuilder filesCatalog)
        {
            var variant = new SupplyVariant
                          {
                              Voltage = supplyFile.PrimaryVoltage,
                              SupplyType = supplyFile.Type,
                              Current = supplyFile.BallastPower,
                          };


            if (!string.IsNullOrWhiteSpace(supplyFile.ClockingVoltage))
            {
                variant.ClockingVoltage = supplyFile.ClockingVoltage;
            }

            var fileInfoProxy = new System.IO.FileInfo(fileInfo.FullName);

            variant.ServoDataName = supplyFile.SupplyServoFile;
            variant.SupplyDataName = Path.GetFileName(fileInfo.FullName);
            variant.SupplyData = ByteString.CopyFrom(supplyFile.GetData());
            variant.SupplyFile = filesCatalog.Add(fileInfo.Name, fileInfoProxy.OpenRead);
            variant.SupplyId = Path.GetFileNameWithoutExtension(fileInfo.FullName);
            // Legacy files fall back to the version stored in the file when the path has none.
            variant.FirmwareVersion = TryGetVersionFromPath(fileInfo.FullName, out var version) ? version : supplyFile.Version;

            var fileName = Path.GetFileName(supplyFile.SupplyServoFile);
            // The servo file is resolved by name next to the supply file and its bytes are
            // embedded.
            var (name, byteString) = GetServoData(Path.GetDirectoryName(fileInfo.FullName), fileName);
            variant.ServoData = byteString;
            variant.ServoDataName = name;
            return variant;
        }

        private static (string Name, ByteString ByteString) GetServoData(string directory, string fileName)
        {
            var servoFile = new ServoFile(Path.Combine(directory, fileName));
            // Returns the bare file name, not the combined path, as the name.
            return (fileName, ByteString.CopyFrom(servoFile.GetData()));
        }

        private static bool TryGetVersionFromPath(string supplyFilePath, out string version)
        {
            version = null;
            if (!string.IsNullOrWhiteSpace(supplyFilePath))
            {
                // The greedy group runs from the first KSS to the last _PF in the path:
                // C:\cfg\KSS8.3.1_PF\A.xml gives 8.3.1, while KSS1_PF\KSS2_PF\A.xml gives
                // 1_PF\KSS2.
                var regex = new Regex(@"KSS((?<kssVersion>.+))_PF");
                var match = regex.Match(supplyFilePath);
                if (match.Success)
                {
                    version = match.Groups["kssVersion"].Value;
                    return true;
                }
            }

            return false;
        }
    }
}
