// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using TelveVo.Create3D;

namespace TelveVo.UX.Shared
{
    /// <summary>The host's python script editor.</summary>
    public static class PythonEditorViewModel
    {
        /// <summary>The script last opened in the editor.</summary>
        public static IPythonScript EditedScript { get; private set; }

        /// <summary>Opens the script in the host's editor.</summary>
        public static void Edit(IPythonScript script)
        {
            EditedScript = script;
        }
    }
}
