/*
 * Builds WPF collection views of axis slider view models for one controller: one for the overview
 * and one for configuring the ranges of a given space. Both public methods fetch the used master
 * axes through the option proxy, which is resolved from the Caliburn.Micro IoC container. Each
 * axis gets a new AxisSliderViewModel inside the screen-specific wrapper, and the list goes into a
 * ListCollectionView. A shared step then groups the items by robot name and sorts them by axis
 * name, so both screens lay out their axes the same way.
 */
namespace LanviTix.SafetyConfiguration.UI.SpaceMonitoring.AxisSliders
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Data;

    using Caliburn.Micro;

    using LanviTix.SafetyConfiguration.Contracts.AxisMonitoring;
    using LanviTix.SafetyConfiguration.Contracts.Enums;
    using LanviTix.SafetyConfiguration.UI.AxisSliders;
    using LanviTix.SafetyConfiguration.UI.SpaceMonitoring.AxisSliders.SpaceConfiguration;
    using LanviTix.SafetyConfiguration.UI.SpaceMonitoring.AxisSliders.SpaceMonOverview;

    /// <summary>
    /// Defines the factory to create <see cref="ICollectionView"/> instances for slider view model items.
    /// </summary>
    public static class AxisSliderCollectionFactory
    {
        /// <summary>
        /// Creates the overview slider collection.
        /// </summary>
        /// <param name="controllerId">The controller identifier.</param>
        /// <returns>The overview slider collection.</returns>
        public static ICollectionView CreateOverviewSliderCollection(string controllerId)
        {
            // One wrapper per used master axis. ToList materializes the query because
            // ListCollectionView takes an IList; the order from the proxy does not matter once the
            // sort description is applied.
            var sliders =
                GetUsedAxisDtos(controllerId)
                    .Select(
                        axisDto =>
                            new AxisSliderWithRangesViewModel(new AxisSliderViewModel(axisDto.AxisId, controllerId))
                    ).ToList();

            var sliderListView = new ListCollectionView(sliders);
            return GroupAndSortCollection(sliderListView);
        }

        /// <summary>
        /// Creates the range configuration slider collection.
        /// </summary>
        /// <param name="spaceNumber">The space number.</param>
        /// <param name="controllerId">The controller identifier.</param>
        /// <returns>The range configuration slider collection.</returns>
        public static ICollectionView CreateRangeConfigurationSliderCollection(uint spaceNumber, string controllerId)
        {
            // This has the same shape as the overview, but each item also carries the space
            // number, so the slider works on the ranges of that space.
            var sliders =
                GetUsedAxisDtos(controllerId)
                    .Select(
                        axisDto => new AxisSliderRangeConfigurationViewModel(
                            new AxisSliderViewModel(axisDto.AxisId, controllerId),
                            spaceNumber))
                    .ToList();

            var sliderListView = new ListCollectionView(sliders);
            return GroupAndSortCollection(sliderListView);
        }

        /// <summary>
        /// The proxy is resolved from the container on every call, so each collection uses whatever
        /// instance is registered at that moment.
        /// </summary>
        private static IEnumerable<IAxisMonitoringAxisDto> GetUsedAxisDtos(string controllerId) =>
            IoC.Get<IAxisMonitoringAppServiceOptionProxy>().GetUsedMasterAxisDtos(controllerId);

        private static ICollectionView GroupAndSortCollection(ICollectionView axisViewModelListView)
        {
            axisViewModelListView.GroupDescriptions.Add(new PropertyGroupDescription { PropertyName = nameof(AxisSliderViewModel.RobotName) });
            // WPF applies the sort inside each robot group, so axes appear in ascending name order
            // per robot.
            axisViewModelListView.SortDescriptions.Add(new SortDescription(nameof(AxisSliderViewModel.AxisName), ListSortDirection.Ascending));
            return axisViewModelListView;
        }
    }
}
