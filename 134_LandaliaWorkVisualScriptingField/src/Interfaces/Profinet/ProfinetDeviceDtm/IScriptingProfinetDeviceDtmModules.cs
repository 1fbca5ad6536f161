/*
 * Module configuration of a Profinet device for scripts: a module catalog, the current slots, and
 * parameter access addressed by slot and subslot. The indexes chain: GetCategoryIndex yields the
 * category index that GetParameterIndex takes, and both indexes then address GetValueObject and
 * SetValue.
 */
using BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel;
using System.Collections.Generic;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration.Interfaces.Profinet.ProfinetDeviceDtm
{
    public interface IScriptingProfinetDeviceDtmModules
    {
        IEnumerable<IScriptingModule> ModulesCatalog { get; }

        IEnumerable<IScriptingSlot> ScriptingSlots { get; }

        int GetCategoryIndex(int slotInd, int subSlotInd, string catName);

        IScriptingModule GetModuleFromCatalog(string moduleIdent);

        int GetParameterIndex(int slotInd, int subSlotInd, int catInd, string propName);

        object GetValueObject(int slotInd, int subSlotInd, int catInd, int paramInd, string propName);

        /// <summary>
        /// Takes a module id string, while SetModuleInSlot takes a module object from the catalog.
        /// </summary>
        bool IsModuleCanBePluggedInSlot(int slotInd, int subSlotInd, string moduleId);

        void SetModuleInSlot(int slotInd, int subSlotInd, IScriptingModule module);

        void SetValue(int slotInd, int subSlotInd, int catInd, int paramInd, object value);
    }
}
