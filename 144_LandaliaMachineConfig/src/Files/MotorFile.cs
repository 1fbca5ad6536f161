using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Landalia.MachineConfig.Model;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files
{
    /// <summary>
    /// A motor data file (M_&lt;motor id&gt;_&lt;converter&gt;_&lt;voltage&gt;V_..._V&lt;version&gt;.xml). Besides what its name
    /// tells, the encoder ratio and the maximal speed are read from its content when first asked for.
    /// </summary>
    public class MotorFile : MotorServoDataFile
    {
        private readonly Lazy<XElement> root;

        public MotorFile(string path)
            : this(path, () => File.OpenRead(path))
        {
        }

        public MotorFile(string path, Func<Stream> openRead)
            : base(path, openRead)
        {
            this.root = new Lazy<XElement>(() => XDocument.Load(new MemoryStream(this.GetData())).Root);
        }

        /// <summary>
        /// EncoderData/@RatioMotorEncoder, written "[numerator/denominator]"; null when there is none.
        /// </summary>
        public Fraction RatioMotorEncoder
        {
            get
            {
                var ratio = this.root.Value.Element("EncoderData")?.GetAttributeValue("RatioMotorEncoder", null);
                if (string.IsNullOrWhiteSpace(ratio))
                {
                    return null;
                }

                var parts = ratio.Trim('[', ']', ' ').Split('/', '\\');
                return new Fraction { Numerator = int.Parse(parts[0].Trim()), Denominator = int.Parse(parts[1].Trim()) };
            }
        }

        /// <summary>
        /// The lowest speed of the SpeedTorqueData/SpeedTorque points without torque, or the highest speed of all
        /// points when every point has torque. A file without points throws.
        /// </summary>
        public double MaxSpeed
        {
            get
            {
                var points = this.root.Value.Element("SpeedTorqueData")?.Elements("SpeedTorque")
                    .Select(e => new { Speed = e.GetAttributeValue<double>("Speed"), Torque = e.GetAttributeValue<double>("Torque") })
                    .ToList();
                if (points == null || points.Count == 0)
                {
                    throw new InvalidOperationException($"The motor file {this.Name} holds no speed/torque points.");
                }

                var torqueFree = points.Where(p => Math.Abs(p.Torque) < 0.000001d).ToList();
                return torqueFree.Any() ? torqueFree.Min(p => p.Speed) : points.Max(p => p.Speed);
            }
        }
    }
}
