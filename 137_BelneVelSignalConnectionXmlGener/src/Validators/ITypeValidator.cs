/*
 * Checks an object against a type rule, using a resource service, and returns the error text
 * through the out parameter.
 */
using Syritia.Components;

namespace BelneVel.SignalConnection.XmlGeneration.Validators
{
    public interface ITypeValidator
    {
        bool IsValid(object domType, ICommonResourceService2 resourceService, out string errorMessage);
    }
}
