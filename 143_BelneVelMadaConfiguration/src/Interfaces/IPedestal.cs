/*
 * A pedestal with int height, float weight and a list of double positions, plus read-only text for
 * the positions and the series.
 */
using BelneVel.AtomsServices.Interfaces;

namespace BelneVel.MadaConfiguration.Interfaces
{
    public interface IPedestal
    {
        IProperty<int> Height { get; }
        IProperty<float> Weight { get; }
        IPropertiesList<IProperty<double>> Positions { get; }
        string PositionsText { get; }
        string Series { get; }
    }
}
