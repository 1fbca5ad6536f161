/*
 * Checks two parts of machine-data handling. The first test builds machine information with three
 * controller variants and sends it through protobuf bytes and back. It then checks the description
 * text line by line, after line endings are normalized. The second test writes a $machine.dat into
 * a temporary pack folder and points a controller at that folder through a member table. It runs
 * the update against an in-memory KRL file system and reads the target file back to confirm the
 * pack's text was copied.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BelneVel.Krl2.Io;
using Google.Protobuf;
using Landalia.MachineConfig.Model;
using LanviTix.MadaService;
using TelveVo.Create3D;
using Xunit;

namespace AddOns3D.Tests
{
    /// <summary>
    /// 009's text of the machine data a cell embeds: the machine information (177's model, stored as
    /// protobuf bytes) is read back and described line by line for the property box.
    /// </summary>
    public class MadaServiceTests
    {
        [Fact]
        public void MachineDataReadBackIsDescribedWithItsControllersAndSkipsMissingValues()
        {
            // The product info gives the axes, drives, payload and range lines, and its zero
            // weight tests the skip rule. The description's first line is DisplayName, and its
            // product-name line is Name.
            var stored = new MachineInformation
            {
                DisplayName = "KR 10 R1100",
                Name = "KR10R1100",
                MachineVersion = "2",
                ProductInfo = new MachineProductInfo { AxesCount = 6, DrivesCount = 6, Payload = 10, Range = 1101, Weight = 0 },
            };
            // The first two variants differ only in supply voltage, so they test the merging of
            // variants that share a controller, firmware type and version.
            stored.Variants.Add(new MachineVariantInformation { ControllerGeneration = ControllerGeneration.Krc4, FirmwareType = FirmwareType.V831, FirmwareVersion = "8.3", SupplyVoltage = SupplyVoltage.N400 });
            stored.Variants.Add(new MachineVariantInformation { ControllerGeneration = ControllerGeneration.Krc4, FirmwareType = FirmwareType.V831, FirmwareVersion = "8.3", SupplyVoltage = SupplyVoltage.N680 });
            stored.Variants.Add(new MachineVariantInformation { ControllerGeneration = ControllerGeneration.Krc5, FirmwareType = FirmwareType.Kss, FirmwareVersion = "8.7", SupplyVoltage = SupplyVoltage.N400 });

            // Serializing and parsing again means the description is built from the values
            // protobuf actually carries.
            MachineInformation machine = MachineInformation.Parser.ParseFrom(stored.ToByteArray());
            // Trailing whitespace is trimmed, '\r' is dropped and the text is split on '\n', so
            // the check holds whether the text uses CRLF or LF. The "5" argument and
            // MachineVersion "2" together give the "Version: 5.2" line.
            string[] lines = machine.ToMachineDescription("5").TrimEnd().Replace("\r", string.Empty).Split('\n');

            Assert.Equal(new[]
            {
                "KR 10 R1100",
                "   Product name: KR10R1100",
                "   Version: 5.2",
                "   Axes (Drives): 6 (6)",
                "   Payload: 10 kg",
                "   Range: 1101 mm",
                // The weight of 0 is left out; the two 8.3 variants are one controller line with both voltages.
                "   KRC4 8.3/8.5/8.6: N400V, N680V",
                "   KRC5 Kss 8.7: N400V",
            }, lines);
        }

        [Fact]
        public void MachineDatFromThePackIsCopiedIntoTheControllerFileSystem()
        {
            // A fresh GUID folder under the temp path keeps runs from seeing each other's files.
            string packFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            // The backslash-separated relative path only becomes nested KRC, R1 and Mada folders
            // where '\' is the directory separator.
            string packFile = Path.Combine(packFolder, @"KRC\R1\Mada\$machine.dat");
            Directory.CreateDirectory(Path.GetDirectoryName(packFile));
            File.WriteAllText(packFile, "DEFDAT $MACHINE");
            try
            {
                var fileSystem = new MemoryKrlFileSystem();
                // The target file must exist under R1\Mada before the update runs, because the
                // result is read back through this handle.
                IKrlFile machineDat = fileSystem.Root.CreateDirectory("R1").CreateDirectory("Mada").CreateFile("$machine.dat");
                // Members are keyed by their CLR accessor names, so "get_PackFolderLocalPath"
                // answers reads of the PackFolderLocalPath property.
                IPackFolder pack = HostFake<IPackFolder>.Create(
                    new Dictionary<string, Func<object[], object>> { ["get_PackFolderLocalPath"] = a => packFolder });
                // The controller only answers RobotDataPackFolder, which is the route by which the
                // update finds the pack folder on disk.
                IRrsRobotController controller = HostFake<IRrsRobotController>.Create(
                    new Dictionary<string, Func<object[], object>> { ["get_RobotDataPackFolder"] = a => pack });

                // The file system has no $config.dat, so only the copy from the pack runs.
                MadaFilePatcher.UpdateKrlMadaFiles(controller, fileSystem, null);

                // This reads the in-memory file and not the pack file, so a match proves the
                // content was copied.
                using (var reader = new StreamReader(machineDat.OpenRead()))
                {
                    Assert.Equal("DEFDAT $MACHINE", reader.ReadToEnd());
                }
            }
            finally
            {
                // A recursive delete in finally removes the temporary pack even when an assertion
                // fails.
                Directory.Delete(packFolder, true);
            }
        }
    }
}
