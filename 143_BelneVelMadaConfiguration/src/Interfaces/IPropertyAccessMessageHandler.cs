/*
 * Receives info and warning messages named by a key, with format parameters.
 */
namespace BelneVel.MadaConfiguration.Interfaces
{
    public interface IPropertyAccessMessageHandler
    {
        void Info(string key, params object[] parameters);

        void Warning(string key, params object[] parameters);
    }
}
