/*
 * Energy modes stored as unsigned integers with explicit numeric values.
 */
namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet.PnioDriver8
{
    enum ProfiEnergyMode : uint
    {
        DriveBusOff = 1,
        BrakeApplied = 2,
        Hibernate = 254
    }
}
