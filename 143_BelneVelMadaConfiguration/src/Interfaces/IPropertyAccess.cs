/*
 * Reads, checks and writes IProperty values. Only the write takes an IEnvironmentContext, and it
 * returns a success flag.
 */
namespace BelneVel.MadaConfiguration.Interfaces
{
    public interface IPropertyAccess
    {
        T GetPropertyValue<T>(IProperty<T> property);

        bool PropertyExists<T>(IProperty<T> property);

        bool SetPropertyValue<T>(IProperty<T> property, T value, IEnvironmentContext context);
    }
}
