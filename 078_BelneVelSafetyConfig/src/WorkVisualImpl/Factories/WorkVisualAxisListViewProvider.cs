namespace BelneVel.SafetyConfig.WorkVisualImpl.Factories
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Data;

    using BelneVel.Interfaces.Safety;
    using BelneVel.SafetyConfig.Interfaces;
    using BelneVel.SafetyConfig.ViewModel.Interfaces;

    /// <summary>
    /// This class provides <see cref="ListCollectionView"/> for workvisual viewmodels.
    /// </summary>
    public class WorkVisualAxisListViewProvider : IAxisListViewProvider
    {
        /// <summary>
        /// Creates the monitor axes list for the MonitoringAxesTab.
        /// </summary>
        /// <param name="safetyAxes">The safety axes.</param>
        /// <param name="commonSafetyData">The common safety data.</param>
        /// <param name="baseVm">The base view model.</param>
        /// <returns>Returns list of axes that are needed for this tab.</returns>
        public ListCollectionView CreateMonitoredAxesViewmodel(IList<ISafetyAxis> safetyAxes, ICommonSafetyData commonSafetyData, ISafetyConfigBaseVM baseVm)
        {
            // Every provider below follows the same pattern: one view model per axis, grouped by
            // RobotName, sorted by DriveName ascending, and filtered to axes whose IsUsed is true.
            return new ListCollectionView(safetyAxes.Select(a => new MonitoringAxisWorkVisualVm(a, commonSafetyData.SafeOperationEnabled)).ToList())
            {
                // Sorting by DriveName applies inside each RobotName group.
                GroupDescriptions = {
                    new PropertyGroupDescription
                    {
                        PropertyName = "RobotName"
                    }
                },
                Filter = a => ((MonitoringAxisWorkVisualVm)a).IsUsed,
                SortDescriptions =
                {
                    new SortDescription { PropertyName = "DriveName", Direction = ListSortDirection.Ascending }
                }
            };
        }

        /// <summary>
        /// Creates the safety stop axes list.
        /// </summary>
        /// <param name="safetyAxes">The safety axes.</param>
        /// <param name="safetyStopEnabled">Data holding safety stop status.</param>
        /// <param name="baseVm">The base view model.</param>
        /// <returns>Returns list of axes that are needed for this tab.</returns>
        public ListCollectionView CreateSafetyStopAxesViewmodel(IList<ISafetyAxis> safetyAxes, IEnumValueData safetyStopEnabled, ISafetyConfigBaseVM baseVm)
        {
            // baseVm is passed on to each axis view model here, although the monitored-axes list
            // does not use it.
            return new ListCollectionView(
              safetyAxes.Select(a => new SafetyStopAxisWorkVisualVm(a, safetyStopEnabled, baseVm)).ToList())
            {
                GroupDescriptions = {
                    new PropertyGroupDescription
                    {
                        PropertyName = "RobotName"
                    }
                },
                Filter = a => ((SafetyStopAxisWorkVisualVm)a).IsUsed,
                SortDescriptions =
                {
                    new SortDescription { PropertyName = "DriveName", Direction = ListSortDirection.Ascending }
                }
            };
        }

        /// <summary>
        /// Creates the space monitoring axes list.
        /// </summary>
        /// <param name="safetyAxes">The safety axes.</param>
        /// <param name="monitoredSetter">The monitored setter.</param>
        /// <param name="baseViewModel">The base view model.</param>
        /// <returns>Returns list of axes that are needed for this tab.</returns>
        public ListCollectionView CreateSpaceMonitoringAxesViewmodel(
            IList<ISafetyAxis> safetyAxes,
            ISafetyMonitoringSpace monitoredSetter,
            ISafetyConfigBaseVM baseViewModel)
        {
            return new ListCollectionView(
                safetyAxes.Select(a => new SpaceAxisWorkVisualVm(a, (IAxisRangeMonitoring)monitoredSetter, baseViewModel)).ToList())
                       {
                           GroupDescriptions = {
                               new PropertyGroupDescription
                               {
                                   PropertyName =
                                       "RobotName"
                               }
                           },
                           Filter = a => ((SpaceAxisWorkVisualVm)a).IsUsed,
                           SortDescriptions =
                           {
                               new SortDescription
                               {
                                   PropertyName = "DriveName",
                                   Direction = ListSortDirection.Ascending
                               }
                           }
                       };
        }

        /// <summary>
        /// Creates the reference position axes list.
        /// </summary>
        /// <param name="safetyAxes">The safety axes.</param>
        /// <param name="baseVm">The base view model.</param>
        /// <returns>Returns list of axes that are needed for this tab.</returns>
        public ListCollectionView CreateRefPosAxesViewmodel(IList<ISafetyAxis> safetyAxes, ISafetyConfigBaseVM baseVm)
        {
            return new ListCollectionView(safetyAxes.Select(a => new RefPosAxisWorkVisualVm(a)).ToList())
            {
                GroupDescriptions =
                {
                    new PropertyGroupDescription { PropertyName = "RobotName" }
                },
                Filter = a => ((RefPosAxisWorkVisualVm)a).IsUsed,
                SortDescriptions =
                {
                    new SortDescription { PropertyName = "DriveName", Direction = ListSortDirection.Ascending }
                }
            };
        }

        /// <summary>
        /// Creates the braking before restricted areas axes list.
        /// </summary>
        /// <param name="safetyAxes">The safety axes.</param>
        /// <param name="baseVm">The base view model.</param>
        /// <returns>Returns list of axes that are needed for this tab.</returns>
        public ListCollectionView CreateBrakingBeforeRestrictedAreasAxesViewmodel(IList<ISafetyAxis> safetyAxes, ISafetyConfigBaseVM baseVm)
        {
            return new ListCollectionView(
              safetyAxes.Select(a => new BrakingBeforeRestrictedAreasAxisWorkVisualVm((ISafetyAxisInternal)a)).ToList())
            {
                GroupDescriptions =
                {
                    new PropertyGroupDescription { PropertyName = "RobotName" }
                },
                Filter = a => ((BrakingBeforeRestrictedAreasAxisWorkVisualVm)a).IsUsed,
                SortDescriptions =
                {
                    new SortDescription { PropertyName = "DriveName", Direction = ListSortDirection.Ascending }
                }
            };
        }
    }
}
