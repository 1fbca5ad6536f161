/*
 * Configuration editor that reports whether it can handle an object, loads that object and unloads
 * again.
 */
namespace LanviTix.Properties.Screens.Configuration
{
    public interface IConfigurationEditor
    {
        bool CanHandle(object obj);

        void Load(object obj);

        void Unload();
    }
}
