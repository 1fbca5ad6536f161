/*
 * Maps a GSDML module item straight to a view model. The item is its own GSDML source, its
 * subslots are the default submodules the proxy reports for it, and no stored parameter values
 * exist for it.
 */
using System.Collections.Generic;
using BelneVel.Dtms.Profinet.Interfaces;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Data;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;
using BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel;
using BelneVel.Dtms.Common.UserInterface.ModuleEditor;

namespace BelneVel.Dtms.Profinet.UserInterface.Mappers
{
    public class GsdmlModuleToViewModelMapper : ModuleToViewModelMapper<IModuleItem>
    {
        public GsdmlModuleToViewModelMapper(IGsdmlProxy gsdmlProxy, IParametersProvider parametersProvider)
            : base(gsdmlProxy, parametersProvider)
        {
        }

        protected override IModuleItem GetGsdmlModule(IModuleItem moduleToMap)
        {
            return moduleToMap;
        }

        protected override object[][] GetParameterValues(IModuleItem moduleToMap, ushort subslotNumber, IAnySubmoduleItemBase gsdmlSubmodule, ICollection<ParameterCategory> parameterCategories)
        {
            // An empty array makes the base leave every subslot's Values unset, because it assigns
            // values only when the result is not empty.
            return new object[0][];
        }

        protected override IDictionary<ushort, IAnySubmoduleItemBase> GetSubmodulesBySubslotNumber(IModuleItem moduleToMap)
        {
            return this.GsdmlProxy.GetDefaultSubmoduleItems(moduleToMap);
        }
    }
}
