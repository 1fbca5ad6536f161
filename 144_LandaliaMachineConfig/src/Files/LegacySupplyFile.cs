/*
 * Describes a supply file on disk: its electrical settings come from the file name, its servo file
 * and version from its XML content read at construction, and its raw bytes are read on first
 * request.
 */
namespace Landalia.MachineConfig.Files
{
    using System;
    using System.IO;
    using System.Xml.Linq;

    using Files.SupplyFile;

    using Tools;

    internal class LegacySupplyFile : ISupplyFile
    {
        private readonly Lazy<byte[]> loadData;

        public LegacySupplyFile(string filePath)
        {
            this.loadData = new Lazy<byte[]>(() => File.ReadAllBytes(filePath));

            this.BallastPower = SupplyFileNameParser.GetBallastResistorPackPower(filePath);
            this.Type = SupplyFileNameParser.GetSupplyType(filePath);
            this.PrimaryVoltage = SupplyFileNameParser.GetSupplyVoltage(filePath);
            this.ClockingVoltage = SupplyFileNameParser.GetClockingVoltage(filePath);

            // The XML is parsed eagerly, so a missing or malformed file makes the constructor
            // throw.
            var document = XDocument.Load(filePath);

            if (document.Root != null)
            {
                // Missing elements or attributes leave these values null rather than failing.
                this.SupplyServoFile = document.Root.Element("Config")?.Attribute("ServoFile")?.Value;

                this.Version = document.Root.Element("Version")?.Element("Info")?.Attribute("Version")?.Value;
            }
        }

        public int BallastPower { get; }

        public string ClockingVoltage { get; }

        public string SupplyServoFile { get; }

        public string Type { get; }

        public int PrimaryVoltage { get; }

        public string Version { get; set; }

        /// <summary>
        /// False when Version is null, empty or whitespace only.
        /// </summary>
        public bool HasVersion => !string.IsNullOrWhiteSpace(this.Version);

        public byte[] GetData()
        {
            return this.loadData.Value;
        }
    }
}
