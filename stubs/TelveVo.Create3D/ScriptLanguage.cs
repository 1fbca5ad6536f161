// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>The script languages of the host's script engine.</summary>
    public enum ScriptLanguage
    {
        Python3,
    }
}
