/*
 * Signal kind with implicit values Analog = 0 and Digital = 1.
 */
namespace BelneVel.Krl.CodeGeneration.PredefinedDataTypes
{
    public enum SignalType
    {
        Analog,
        Digital
    }
}
