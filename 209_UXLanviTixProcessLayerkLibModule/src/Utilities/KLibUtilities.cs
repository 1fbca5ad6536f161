using System;
using System.Security.Cryptography;

namespace UX.LanviTix.ProcessLayer.kLibModules.Utilities
{
    public static class KLibUtilities
    {
        /// <summary>
        /// Generates a secure random number based on RandomNumberGenerator
        /// </summary>
        /// <returns> uint: secure random number </returns>
        public static uint GenerateSecureRandomNumberUint()
        {
            // Each call creates a new generator and does not dispose it.
            RandomNumberGenerator rng = RandomNumberGenerator.Create();
            byte[] bytes = new byte[4];
            rng.GetBytes(bytes, 0, 4);
            // The four random bytes are read in the machine's byte order; every 32-bit value can
            // come out.
            return BitConverter.ToUInt32(bytes, 0);
        }
    }
}
