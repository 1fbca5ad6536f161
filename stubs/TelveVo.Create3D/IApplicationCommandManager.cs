// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>The host's command manager: runs script files in the host's script engine.</summary>
    public interface IApplicationCommandManager
    {
        void ExecutePythonFile(string fileName, ScriptLanguage language);
    }
}
