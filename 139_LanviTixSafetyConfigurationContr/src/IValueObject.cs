/*
 * A value paired with its unit string; out T makes the interface covariant.
 */
namespace LanviTix.SafetyConfiguration.Contracts
{
    public interface IValueObject<out T>
    {
        string Unit { get; }

        T Value { get; }
    }
}
