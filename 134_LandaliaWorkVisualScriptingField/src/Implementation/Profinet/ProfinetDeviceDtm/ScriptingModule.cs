/*
 * Wraps a module description view model for scripts and exposes its Id as ModuleDescriptionId,
 * which is read from the wrapped model on every access.
 */
using Landalia.WorkVisual.Scripting.FieldbusConfiguration.Interfaces.Profinet.ProfinetDeviceDtm;
using BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration.Implementation.Profinet.ProfinetDeviceDtm
{
    public class ScriptingModule : IScriptingModule
    {
        public ScriptingModule(ModuleDescriptionViewModel module)
        {
            ModuleDescription = module;
        }

        public ModuleDescriptionViewModel ModuleDescription { get; }

        public string ModuleDescriptionId => ModuleDescription.Id;
    }
}
