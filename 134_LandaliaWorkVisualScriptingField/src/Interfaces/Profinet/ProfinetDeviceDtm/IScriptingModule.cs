/*
 * A catalog module as scripts see it: its view-model description and an identifier string.
 */
using BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration.Interfaces.Profinet.ProfinetDeviceDtm
{
    public interface IScriptingModule
    {
        ModuleDescriptionViewModel ModuleDescription { get; }

        string ModuleDescriptionId { get; }
    }
}
