// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
using System.Linq;

namespace EcCore
{
    /// <summary>The process image of a device: the slaves' inputs and outputs one after the other.</summary>
    public partial class EcDevice
    {
        /// <summary>The name of the device (master) as written into the ENI.</summary>
        public string Name { get; set; } = "Master";

        /// <summary>The size of the input image in bytes.</summary>
        public uint InputByteSize { get; private set; }

        /// <summary>The size of the output image in bytes.</summary>
        public uint OutputByteSize { get; private set; }

        /// <summary>
        /// Lays the slaves out in the process image in bus order, each slave's inputs and outputs
        /// starting on a byte boundary, and gives each slave's variables their image offset.
        /// </summary>
        public void UpdateProcessImage()
        {
            uint inputBits = 0;
            uint outputBits = 0;
            foreach (var slave in this.slaves)
            {
                var variables = slave.VariablesData;
                variables.InputImageOffset = inputBits;
                variables.OutputImageOffset = outputBits;
                inputBits += RoundToByte((uint)variables.Variables.Where(v => v.IsInput).Sum(v => v.Size));
                outputBits += RoundToByte((uint)variables.Variables.Where(v => !v.IsInput).Sum(v => v.Size));
            }

            this.InputByteSize = inputBits / 8;
            this.OutputByteSize = outputBits / 8;
        }

        private static uint RoundToByte(uint bits)
        {
            return (bits + 7) / 8 * 8;
        }
    }
}
