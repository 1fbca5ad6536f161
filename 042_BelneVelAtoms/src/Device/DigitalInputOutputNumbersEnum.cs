/*
 * Gives the two sizes of digital I/O range, 4096 and 8192, each under several alias names.
 */
namespace BelneVel.Atoms.Device
{
    public enum DigitalInputOutputNumbersEnum
    {
        SmallInputOutputRange = 4096,
        ExtendedInputOutputRange = 8192,
        /// <summary>
        /// Because aliases share values, Enum.ToString on 8192 may return ExtendedInputOutputRange,
        /// All or Extended, so code should compare values rather than names.
        /// </summary>
        All = ExtendedInputOutputRange,
        IO4096 = SmallInputOutputRange,
        // Names used by the scripting API.
        Normal = SmallInputOutputRange,
        Extended = ExtendedInputOutputRange
    }
}
