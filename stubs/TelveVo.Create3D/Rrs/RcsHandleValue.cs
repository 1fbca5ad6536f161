// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;

namespace TelveVo.Create3D.Rrs
{
    /// <summary>A 64-bit handle of the controller, as two halves.</summary>
    public partial class RcsHandleValue
    {
        public RcsHandleValue(uint part1, uint part2)
        {
            this.Part1 = part1;
            this.Part2 = part2;
        }

        public uint Part1 { get; }

        public uint Part2 { get; }

        /// <summary>True once the controller gave a handle (either half not zero).</summary>
        public bool IsValid => this.Part1 != 0 || this.Part2 != 0;
    }
}
