/*
 * Creates view models for a given tool number and controller, passing along the tool, sphere and
 * safety option services this factory receives from MEF. CreateToolViewModel builds the full
 * editable view model, which subscribes to service events and is IDisposable.
 * CreateToolViewModelForOverview builds the lighter overview model, which receives only the tool
 * app service.
 */
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using System.ComponentModel.Composition;

namespace LanviTix.SafetyConfiguration.UI.Tools
{
    [Export(typeof(IToolViewModelFactory))]
    internal class ToolViewModelFactory : IToolViewModelFactory
    {
        private readonly ISafetyOptionProvider safetyOptionProvider;
        private readonly Contracts.ToolMonitoring.IToolMonitoringSpheresAppServiceOptionProxy spheresAppService;
        private readonly Contracts.ToolMonitoring.IToolMonitoringAppServiceOptionProxy toolsAppService;

        [ImportingConstructor]
        public ToolViewModelFactory([Import] Contracts.ToolMonitoring.IToolMonitoringAppServiceOptionProxy toolsAppService,
            [Import] Contracts.ToolMonitoring.IToolMonitoringSpheresAppServiceOptionProxy spheresAppService, [Import] ISafetyOptionProvider safetyOptionProvider)
        {
            this.toolsAppService = toolsAppService;
            this.spheresAppService = spheresAppService;
            this.safetyOptionProvider = safetyOptionProvider;
        }

        public ToolViewModel CreateToolViewModel(uint toolNumber, string controllerId)
        {
            // The ToolViewModel constructor throws for tool number 0 or a null controller ID, and
            // those exceptions pass through this call.
            return new ToolViewModel(toolNumber, controllerId, toolsAppService, spheresAppService, safetyOptionProvider);
        }

        public ToolOverviewViewModel CreateToolViewModelForOverview(uint toolNumber, string controllerId)
        {
            // The overview model is given neither the sphere service nor the safety option
            // provider.
            return new ToolOverviewViewModel(toolNumber, controllerId, toolsAppService);
        }
    }
}
