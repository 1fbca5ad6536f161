/*
 * A named variation with a series and a list of pedestals, each of which carries its own series
 * text.
 */
using BelneVel.AtomsServices.Interfaces;

namespace BelneVel.MadaConfiguration.Interfaces
{
    public interface IVariation
    {
        IProperty<string> Name { get; }
        IPropertiesNodeList<IPedestal> Pedestals { get; }
        IProperty<string> Series { get; }
    }
}
