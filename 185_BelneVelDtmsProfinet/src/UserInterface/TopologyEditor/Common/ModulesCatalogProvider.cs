/*
 * Builds the list of module and submodule descriptions that can be offered for plugging, using
 * data from the GSDML proxy. A device module is kept only when its Id matches a module target
 * among the device access point's useable modules, and the kept modules are mapped by the module
 * mapper. Every device submodule is then appended without filtering, mapped by the submodule
 * mapper, so modules always come before submodules.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Dtms.Base.Interfaces;
using BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;

namespace BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common
{
    public class ModulesCatalogProvider
    {
        private readonly IModuleToViewModelMapper<IModuleItem> gsdmlModulesMapper;

        private readonly IGsdmlProxy gsdmlProxy;

        private readonly IModuleToViewModelMapper<IAnySubmoduleItemBase> gsdmlSubmodulesMapper;

        public ModulesCatalogProvider(IGsdmlProxy gsdmlProxy, IModuleToViewModelMapper<IModuleItem> gsdmlModulesMapper, IModuleToViewModelMapper<IAnySubmoduleItemBase> gsdmlSubmodulesMapper)
        {
            this.gsdmlProxy = gsdmlProxy;
            this.gsdmlModulesMapper = gsdmlModulesMapper;
            this.gsdmlSubmodulesMapper = gsdmlSubmodulesMapper;
        }

        public IEnumerable<ModuleDescriptionViewModel> GetModulesCatalog()
        {
            var modules = new List<ModuleDescriptionViewModel>();

            // This query is deferred, so the Contains call below enumerates it again for each
            // device module. For example, targets "A" and "C" checked against device modules A, B
            // and C keep A and C and drop B.
            var moduleTargets = gsdmlProxy.DeviceAccessPointItem.UseableModules.Select(m => m.ModuleItemTarget);
            var deviceModules = gsdmlProxy.DeviceModules.Where(m => moduleTargets.Contains(m.Id));
            modules.AddRange(deviceModules.Select(gsdmlModulesMapper.MapToModuleViewModel));
            modules.AddRange(gsdmlProxy.DeviceSubmodules.Select(gsdmlSubmodulesMapper.MapToModuleViewModel));

            return modules;
        }
    }
}
