// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial interface IAppConfigSettings
    {
        T GetValue<T>(string key);

        /// <summary>The application setting of the key, or the default when it is not set.</summary>
        T GetAppValue<T>(string key, T defaultValue);

        /// <summary>The setting of the key, or the default when it is not set.</summary>
        T GetValue<T>(string key, T defaultValue);

        void SetAppValue(string key, string value);
    }
}
