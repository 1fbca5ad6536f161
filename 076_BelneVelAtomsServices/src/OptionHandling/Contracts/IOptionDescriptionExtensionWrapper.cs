using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.OptionHandling.Contracts
{
    /// <summary>
    /// Wraps two per-option checks: whether it has a code generator and whether project activation
    /// ignores it.
    /// </summary>
    public interface IOptionDescriptionExtensionWrapper
    {
        bool HasCodeGenerator(IOptionDescription option);
        bool CheckIfOptionShouldBeIgnoredOnProjectActivation(IOptionDescription optionDescription);
    }
}
