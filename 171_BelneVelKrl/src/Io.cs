/*
 * Writes an I/O variable as "$", then "AN" if analog, then "IN" or "OUT", then "_C" if C is set,
 * then the index in brackets. An analog input with index 2 gives "$ANIN[2]"; a digital output with
 * C set and index 7 gives "$OUT_C[7]".
 */
using System;
using System.Linq;
using System.Text;

namespace BelneVel.Krl
{
    public class Io : KrlElement
    {
        public bool Analog { get; set; }

        public bool In { get; set; }

        public uint Index { get; set; }

        public override string ToKrl(Version version, Serialization.IndentationCounter indentationCounter)
        {
            var sb = new StringBuilder();
            sb.Append("$");
            if (Analog)
            {
                sb.Append("AN");
            }
            if (In)
            {
                sb.Append("IN");
            }
            else
            {
                sb.Append("OUT");
            }
            if (C)
            {
                sb.Append("_C");
            }
            sb.Append("[");
            // The invariant culture keeps the digits the same on every system culture.
            sb.Append(Index.ToString(System.Globalization.CultureInfo.InvariantCulture));
            sb.Append("]");
            return sb.ToString();
        }

        /// <summary>
        /// Can be set only from inside this assembly.
        /// </summary>
        public bool C { get; internal set; }
    }
}
