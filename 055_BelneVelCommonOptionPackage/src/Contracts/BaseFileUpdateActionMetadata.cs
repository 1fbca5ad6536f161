/*
 * Empty base type that lets one serialized list hold several file update action element types.
 */
namespace BelneVel.Common.OptionPackage.Contracts
{
    public abstract class BaseFileUpdateActionMetadata
    {

    }
}
