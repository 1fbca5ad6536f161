/*
 * Exposes the controller identifier a brake test element belongs to.
 */
namespace LanviTix.BrakeTest.Interfaces
{
    internal interface IBrakeTestDesignator
    {
        string ControllerId { get; }
    }
}
