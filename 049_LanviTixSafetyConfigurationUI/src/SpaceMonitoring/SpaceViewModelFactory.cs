/*
 * Builds the two view models shown for one space of one controller and hands them the services
 * this factory receives from MEF, so the view models do not resolve those services themselves. The
 * detailed configuration view model gets the space, Cartesian and range app services plus the
 * message box service. The overview view model gets only the space app service. Each call returns
 * a new instance, and nothing is cached between calls.
 */
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;
using LanviTix.SafetyConfiguration.UI.SpaceMonitoring.SpaceConfiguration;
using LanviTix.SafetyConfiguration.UI.SpaceMonitoring.SpaceMonitoringOverview;
using System.ComponentModel.Composition;
using TelveVo.Create3D;

namespace LanviTix.SafetyConfiguration.UI.SpaceMonitoring
{
    [Export(typeof(ISpaceViewModelFactory))]
    public class SpaceViewModelFactory : ISpaceViewModelFactory
    {
        private readonly ISpaceMonitoringCartesianAppServiceOptionProxy cartesianSpaceAppService;
        private readonly IMessageBoxService messageBoxService;
        private readonly IRangeMonitoringAppServiceOptionProxy rangeAppService;
        private readonly ISpaceMonitoringAppServiceOptionProxy spaceAppService;

        [ImportingConstructor]
        public SpaceViewModelFactory([Import] ISpaceMonitoringCartesianAppServiceOptionProxy cartesianSpaceAppService,
            [Import] IMessageBoxService messageBoxService,
            [Import] IRangeMonitoringAppServiceOptionProxy rangeAppService,
            [Import] ISpaceMonitoringAppServiceOptionProxy spaceAppService)
        {
            this.cartesianSpaceAppService = cartesianSpaceAppService;
            this.messageBoxService = messageBoxService;
            this.rangeAppService = rangeAppService;
            this.spaceAppService = spaceAppService;
        }

        public SpaceDataViewModel CreateSpaceViewModel(uint spaceNumber, string controllerId)
        {
            return new SpaceDataViewModel(spaceNumber, controllerId, spaceAppService, cartesianSpaceAppService,
                rangeAppService, messageBoxService);
        }

        /// <summary>
        /// Overview rows need only the space data, so the range, Cartesian and message box services
        /// are not passed here.
        /// </summary>
        public SpaceDataOverviewViewModel CreateSpaceViewModelForOverview(uint spaceNumber, string controllerId)
        {
            return new SpaceDataOverviewViewModel(spaceNumber, controllerId, spaceAppService);
        }
    }
}
