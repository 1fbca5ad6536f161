// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public interface ILocalizationService
    {
        string CurrentLanguage { get; }

        /// <summary>The translated text of a key given by its parts (e.g. type name, property name, "Name"); null when none.</summary>
        string GetText(params string[] keyParts);
    }
}
