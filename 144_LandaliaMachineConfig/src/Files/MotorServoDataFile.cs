using System;
using System.IO;
using Landalia.MachineConfig.Model;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files
{
    /// <summary>
    /// A motor or servo data file. What identifies it (motor id, servo type, current, voltage, special variant,
    /// version) comes from its name; its content is read on the first <see cref="GetData"/> and kept.
    /// </summary>
    public abstract class MotorServoDataFile
    {
        private readonly Lazy<byte[]> data;

        protected MotorServoDataFile(string path, Func<Stream> openRead)
        {
            this.Name = Path.GetFileName(path);
            var parts = MotorFileNameParser.Parse(this.Name);
            this.Id = parts.Id;
            this.ServoType = parts.ServoType;
            this.Current = parts.Current;
            this.Voltage = parts.Voltage;
            this.SpecialVariant = parts.SpecialVariant;
            this.Version = parts.Version;
            this.data = new Lazy<byte[]>(() => Read(openRead));
        }

        public string Name { get; }

        public string FileName => this.Name;

        public string Id { get; }

        public ServoType ServoType { get; }

        public int Current { get; }

        public int Voltage { get; }

        public string SpecialVariant { get; }

        /// <summary>
        /// -1 when the name ends without a version (V&lt;number&gt;).
        /// </summary>
        public int Version { get; }

        public byte[] GetData() => this.data.Value;

        private static byte[] Read(Func<Stream> openRead)
        {
            // A reader without content (null stream) gives an empty file.
            using (var stream = openRead())
            using (var memory = new MemoryStream())
            {
                stream?.CopyTo(memory);
                return memory.ToArray();
            }
        }
    }
}
