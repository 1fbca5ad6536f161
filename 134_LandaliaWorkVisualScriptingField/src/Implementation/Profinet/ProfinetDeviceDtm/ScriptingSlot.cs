/*
 * Wraps a slot description for scripts and exposes its Index as an int through SlotIndex,
 * converted with an explicit cast on each read.
 */
using Landalia.WorkVisual.Scripting.FieldbusConfiguration.Interfaces.Profinet.ProfinetDeviceDtm;
using BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration.Implementation.Profinet.ProfinetDeviceDtm
{
    public class ScriptingSlot : IScriptingSlot
    {
        public ScriptingSlot(SlotDescription slot)
        {
            this.Slot = slot;
        }

        public SlotDescription Slot { get; }

        public int SlotIndex => (int)this.Slot.Index;
    }
}
