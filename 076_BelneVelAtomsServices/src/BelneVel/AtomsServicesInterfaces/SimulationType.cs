/*
 * Chooses whether simulation progress is measured over time or over path length.
 */
namespace BelneVel.AtomsServicesInterfaces
{
    public enum SimulationType
    {
        Time,
        Length
    }
}
