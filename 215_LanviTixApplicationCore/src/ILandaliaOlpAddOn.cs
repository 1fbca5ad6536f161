/*
 * Exposes a read-only flag telling whether an implementing add-on can be used.
 */
namespace LanviTix.ApplicationCore
{
    public interface ILandaliaOlpAddOn
    {
        bool CanBeUsed { get; }
    }
}
