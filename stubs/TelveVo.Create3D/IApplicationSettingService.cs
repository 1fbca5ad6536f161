// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial interface IApplicationSettingService
    {
        T GetSection<T>() where T : ISection;

        ISection RefreshSection(ISection section);

        void RefreshSections();

        string UserConfigFolder { get; }

        T GetAppValue<T>(string key);

        /// <summary>The folder the application writes its log files to.</summary>
        string AppLogFolder { get; }
    }
}
