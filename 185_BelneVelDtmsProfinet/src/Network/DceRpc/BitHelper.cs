/*
 * Turns a BitArray into an int, reading its last element as the least significant bit; for
 * example, bits [true, false, true, true] give 8 + 2 + 1 = 11.
 */
using System.Collections;

namespace BelneVel.Dtms.Profinet.Network.DceRpc
{
    public static class BitHelper
    {
        public static int GetIntFromBitArray(this BitArray bitArray)
        {
            var value = 0;

            for (int i = 0; i < bitArray.Count; ++i)
            {
                if (bitArray[bitArray.Count - i - 1])
                    value += System.Convert.ToInt32(System.Math.Pow(2, i));
            }
            return value;
        }
    }
}
