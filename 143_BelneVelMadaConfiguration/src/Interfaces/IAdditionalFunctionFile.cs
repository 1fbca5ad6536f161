/*
 * An additional function file exposed as three properties: content, active flag and name.
 */
using BelneVel.AtomsServices.Interfaces;

namespace BelneVel.MadaConfiguration.Interfaces
{
    public interface IAdditionalFunctionFile
    {
        IProperty<string> Content { get; }
        IProperty<bool> IsActive { get; }
        IProperty<string> Name { get; }
    }
}
