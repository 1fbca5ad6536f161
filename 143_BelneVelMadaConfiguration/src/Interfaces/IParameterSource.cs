/*
 * A named store that reads, checks and writes values addressed by IProperty; SetValue reports
 * success as a bool.
 */
namespace BelneVel.MadaConfiguration.Interfaces
{
    public interface IParameterSource
    {
        string Name { get; }
        T GetValue<T>(IProperty<T> property);
        bool ValueExists<T>(IProperty<T> property);
        bool SetValue<T>(IProperty<T> property, T value);
    }
}
