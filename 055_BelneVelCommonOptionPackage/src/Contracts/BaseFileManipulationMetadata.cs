/*
 * Empty base type that lets one serialized list hold several file manipulation element types.
 */
namespace BelneVel.Common.OptionPackage.Contracts
{
    public abstract class BaseFileManipulationMetadata
    {
    }
}
