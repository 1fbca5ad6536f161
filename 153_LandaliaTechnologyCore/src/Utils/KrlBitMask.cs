/*
 * Wraps an integer bit mask, converts between it and 1-based bit positions, and renders it as a
 * quoted binary literal prefixed with B.
 */
using System;
using System.Collections.Generic;

namespace Landalia.TechnologyCore.Utils
{
    public class KrlBitMask
    {
        public KrlBitMask()
            : this(0)
        {
        }

        public KrlBitMask(int value)
        {
            Value = value;
        }

        public int Value { get; set; }

        /// <summary>
        /// Positions are 1-based and produced lazily on each enumeration: Value 5 (binary 101)
        /// yields 1, then 3.
        /// </summary>
        public IEnumerable<int> GetBitIndexes()
        {
            const int maximumPossibleBits = 32;
            for (var i = 0; i < maximumPossibleBits; i++)
            {
                if ((1 << i & Value) > 0)
                {
                    yield return i + 1;
                }
            }
        }

        public override string ToString()
        {
            // Pads to at least four digits, and to eight once the value needs five or more: 5
            // gives 'B0101' and 20 gives 'B00010100'.
            var bitMask = Convert.ToString(Value, 2).PadLeft(4, '0');
            if (Value >= 16)
            {
                bitMask = bitMask.PadLeft(8, '0');
            }

            return $"'B{bitMask}'";
        }

        /// <summary>
        /// Inverse of GetBitIndexes: indexes 1 and 3 give 1 | 4 = 5. A repeated index changes
        /// nothing because the bits are ORed.
        /// </summary>
        public static KrlBitMask FromBitIndexes(IEnumerable<int> indexes)
        {
            var bitMask = 0;
            foreach (var index in indexes)
            {
                bitMask |= 1 << (index - 1);
            }

            return new KrlBitMask(bitMask);
        }
    }
}
