/*
 * Declares the contract for a scripting object that exposes settable counts and two reset flags
 * for bases and tools, creates a base or tool by index and name with optional frame and load data,
 * looks them up by index, by name or as a whole sequence, and imports from zero, one or two paths.
 */
using System.Collections.Generic;

namespace Landalia.WorkVisual.Scripting.ToolsAndBases
{
    public interface IToolsAndBases : IScriptingObject
    {
        int NumberOfBases { get; set; }

        int NumberOfTools { get; set; }

        bool IsMessageSuppressedOnToolBaseReset { get; set; }

        bool IsCodeCompletionEnabledOnToolBaseReset { get; set; }

        IScriptingBase CreateBase(int baseIndex, string name);

        IScriptingBase CreateBase(int baseIndex, string name, ScriptingFrame frame);

        IScriptingTool CreateTool(int toolIndex, string name);

        IScriptingTool CreateTool(int toolIndex, string name, ScriptingFrame frame, ScriptingLoadData loadData);

        /// <summary>
        /// The widest tool overload adds a load-data check on top of frame and load data.
        /// </summary>
        IScriptingTool CreateTool(int toolIndex, string name, ScriptingFrame frame, ScriptingLoadData loadData, ScriptingLoadDataCheck loadDataCheck);

        IScriptingBase GetBase(string name);

        IScriptingBase GetBase(int baseIndex);

        IEnumerable<IScriptingBase> GetBases();

        IScriptingTool GetTool(int toolIndex);

        IScriptingTool GetTool(string name);

        IEnumerable<IScriptingTool> GetTools();

        void Import();

        void Import(string path);

        void Import(string configDatPath, string customDatPath);
    }
}
