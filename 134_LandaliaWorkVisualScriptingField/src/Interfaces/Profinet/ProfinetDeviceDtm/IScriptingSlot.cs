/*
 * A slot as scripts see it: its description and its index.
 */
using BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration.Interfaces.Profinet.ProfinetDeviceDtm
{
    public interface IScriptingSlot
    {
        SlotDescription Slot { get; }

        int SlotIndex { get; }
    }
}
