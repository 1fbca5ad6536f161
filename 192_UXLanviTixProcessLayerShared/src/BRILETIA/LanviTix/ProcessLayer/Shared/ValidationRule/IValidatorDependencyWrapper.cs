/*
 * Declares a wrapper that exposes a single double Value, which can be read and written.
 */
namespace UX.LanviTix.ProcessLayer.Shared.ValidationRule
{
    public interface IValidatorDependencyWrapper
    {
        double Value { get; set; }
    }
}
