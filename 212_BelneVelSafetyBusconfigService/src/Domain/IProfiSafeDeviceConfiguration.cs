/*
 * Read-only view of a device's PROFIsafe data layout: input and output lengths and offsets, plus
 * its mode and revision.
 */
namespace BelneVel.SafetyBusconfigService.Domain
{
    internal interface IProfiSafeDeviceConfiguration
    {
        int InputLength { get; }
        int InputOffset { get; }
        int OutputLength { get; }
        int OutputOffset { get; }

        ProfiSafeMode ProfiSafeMode { get; }
        int Revision { get; }
    }
}
