/*
 * Decorates a print-list strategy and reworks several sections of the printout. Overrides that
 * call base let the wrapped strategy write first. The other overrides write their own items and
 * never reach the wrapped strategy. Product info decides how many safety-stop axis groups are
 * printed, and the resources supply the section headings. Most sections print a switch item and
 * add the dependent values only while that switch is on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.SafeGridParameters;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.Common.ResourceAccess;

namespace BelneVel.SafetyConfig.WorkVisualImpl.Print.Model.Factories.Decorator
{
    public class PrintListFactoryStrategy82 : PrintListFactoryStrategyDecorator
    {
        /// <summary>
        /// Supplies the interface type and option flags that decide how many safety-stop axis
        /// groups AddSafetyStop prints.
        /// </summary>
        private readonly ISafetyConfigBaseVM productInfo;
        private readonly IIndexedResourceAccessor resources;

        public PrintListFactoryStrategy82(IPrintListFactoryStrategy strategy, ISafetyConfigBaseVM productInfo, IIndexedResourceAccessor resources)
            : base(strategy)
        {
            if (productInfo == null)
            {
                throw new ArgumentNullException("productInfo");
            }

            if (resources == null)
            {
                throw new ArgumentNullException("resources");
            }


            this.productInfo = productInfo;
            this.resources = resources;
        }

        /// <summary>
        /// Null axis data adds nothing. Otherwise the wrapped strategy writes the section
        /// unchanged.
        /// </summary>
        public override void AddAxisMonitoring(ISafetyAxisData axisData, ref List<PrintItem> printList)
        {
            if (axisData == null)
            {
                return;
            }

            base.AddAxisMonitoring(axisData, ref printList);
        }

        /// <summary>
        /// Replaces the wrapped strategy's output. For each axis in AxesView it adds the name and
        /// the monitoring switch. Both reduced velocities follow only when monitoring is on.
        /// </summary>
        public override void AddAxisMonitoringData(ISafetyAxisData axisData, ref List<PrintItem> printList)
        {
            if (axisData == null)
            {
                return;
            }
            foreach (ISafetyAxis axis in axisData.AxesView)
            {
                printList.Add(new PrintItem(axis.Name, false));
                printList.Add(new PrintItem(axis.MonitoringEnabled));
                if (axis.MonitoringEnabled.CurrentBoolValue)
                {
                    printList.Add(new PrintItem(axis.ReducedVelocity));
                    printList.Add(new PrintItem(axis.ReducedVelocityT1));
                }
            }
        }

        /// <summary>
        /// The cell polygon is printed only while cell-space monitoring is on. Each node gives its
        /// name and Active flag, and X and Y follow only for active nodes.
        /// </summary>
        public override void AddCellSpacePolygon(ISafetySpaceData spaceData, ref List<PrintItem> printList)
        {
            if (spaceData.CellSpaceMonitoringEnabled.CurrentBoolValue)
            {
                foreach (var point in spaceData.CellSpacePolygonNodes)
                {
                    printList.Add(new PrintItem(point.Name, false));
                    printList.Add(new PrintItem(point.Active));
                    if (point.Active.CurrentBoolValue)
                    {
                        printList.Add(new PrintItem(point.X));
                        printList.Add(new PrintItem(point.Y));
                    }
                }
            }
        }

        public override void AddGlobalParameters(ICommonSafetyData commonData, ref List<PrintItem> printList)
        {
            printList.Add(new PrintItem(resources.Strings["GlobalParameters"]));
            printList.Add(new PrintItem(commonData.SafeOperationEnabled));
        }

        /// <summary>
        /// Null machine data adds nothing, not even the heading.
        /// </summary>
        public override void AddMachineData(ISafetyMachineData machineData, ref List<PrintItem> printList)
        {
            if (machineData == null)
            {
                return;
            }
            printList.Add(new PrintItem(resources.Strings["MachineData"]));
            foreach (var machineDatum in machineData.Values)
            {
                printList.Add(new PrintItem(machineDatum));
            }
        }

        public override void AddMonitoringSpaces(ISafetySpaceData spaceData, RangeMonitoringParameter rangeMonitoringParameter, ref List<PrintItem> printList)
        {
            printList.Add(new PrintItem(resources.Strings["MonitoringSpacesCaption"]));

            // Counter handed over with each space name, so the spaces are passed numbered 1, 2, 3…
            // in the order of MonitoringSpaces.
            var captionNumber = 1;
            foreach (var space in spaceData.MonitoringSpaces)
            {
                printList.Add(new PrintItem(space.Name,false,captionNumber++));
                printList.Add(new PrintItem(space.Activation));
                // A space whose activation equals the disabled value prints only its name and
                // activation; all further settings are skipped.
                if (space.Activation.Value != rangeMonitoringParameter.DisabledSpaceValue)
                {
                    printList.Add(new PrintItem(space.RangeType));
                    printList.Add(new PrintItem(space.IsProtectedSpace));
                    printList.Add(new PrintItem(space.StopAtBoundaries));
                    printList.Add(new PrintItem(space.StopOnMissingMasteringTest));
                    printList.Add(new PrintItem(space.MaximumVelocityValidIf));
                    // The maximum velocity is printed only when its validity setting differs from
                    // the disabled value.
                    if (space.MaximumVelocityValidIf.Value != rangeMonitoringParameter.DisabledMaximumVelocity)
                    {
                        printList.Add(new PrintItem(space.MaximumVelocity));
                    }

                    // Cartesian spaces go through the virtual AddCartesianSpaceData, which by
                    // default forwards to the wrapped strategy. Spaces that are not Cartesian are
                    // printed here with their per-axis ranges.
                    if (space.IsCartesianSpace)
                    {
                        AddCartesianSpaceData(space, ref printList);
                    }
                    else
                    {
                        AddAxisRangeData(space, ref printList);
                    }
                }
            }
        }

        /// <summary>
        /// When the safety stop is off, nothing is printed, not even the heading.
        /// </summary>
        public override void AddSafetyStop(ISafetyAxisData axisData, ref List<PrintItem> printList)
        {
            if (!axisData.SafetyStopEnabled.CurrentBoolValue)
            {
                return;
            }

            printList.Add(new PrintItem(resources.Strings["SafetyStop"]));
            // Tolerances come from every axis in Axes, while the group rows below list the axes of
            // AxesView.
            printList.AddRange(axisData.Axes.Select(axis => new PrintItem(axis.Tolerance)));

            // Six axis groups with a ProfiSafe interface plus the safe-operation option, two
            // otherwise. This keeps axisGroup within 1 to 6, the only numbers GetAxisGroupValue
            // maps.
            var max = productInfo.CommonData.IsProfiSafeInterface && productInfo.SafeOperationOption ? 6 : 2;
            for (var axisGroup = 1; axisGroup <= max; axisGroup++)
            {
                printList.Add(new PrintItem(string.Format(CultureInfo.InvariantCulture, resources.Strings["AxisGroupName"], axisGroup), false));
                // A group counts as used if any axis in Axes has its flag set. In that case every
                // axis in AxesView gets a row with its label, even axes whose flag is off.
                // Otherwise a single Deactivated row stands for the whole group. Example: with two
                // groups and only axis A1 set in group 1, group 1 lists all axes and group 2 shows
                // Deactivated.
                if (axisData.Axes.Any(axis => GetAxisGroupValue(axis, axisGroup).CurrentBoolValue))
                {
                    foreach (ISafetyAxis axis in axisData.AxesView)
                    {
                        var monitoringEnabled = GetAxisGroupValue(axis, axisGroup);
                        printList.Add(new PrintItem(axis.Name, monitoringEnabled.CurrentEnumValue.Label));
                    }
                }
                else
                {
                    printList.Add(new PrintItem(string.Empty, resources.Strings["Deactivated"]));
                }
            }
        }

        /// <summary>
        /// For each axis in the space, prints the monitoring switch and, only while it is on, the
        /// lower and upper bound.
        /// </summary>
        private static void AddAxisRangeData(ISafetyMonitoringSpace space, ref List<PrintItem> printList)
        {
            foreach (ISafetySingleAxisRange axis in space.AxesView)
            {
                printList.Add(new PrintItem(axis.MonitoringEnabled));
                if (!axis.MonitoringEnabled.CurrentBoolValue)
                {
                    continue;
                }
                printList.Add(new PrintItem(axis.LowerBound));
                printList.Add(new PrintItem(axis.UpperBound));
            }
        }

        /// <summary>
        /// Maps group numbers 1 to 6 to the matching per-axis property. Any other number returns
        /// null, which AddSafetyStop would dereference, so callers must stay within 1 to 6.
        /// </summary>
        private static IEnumValueData GetAxisGroupValue(ISafetyAxis axis, int axisGroup)
        {
            switch (axisGroup)
            {
                case 1:
                    return axis.MonitorSafetyStopAxisGroup1;

                case 2:
                    return axis.MonitorSafetyStopAxisGroup2;

                case 3:
                    return axis.MonitorSafetyStopAxisGroup3;

                case 4:
                    return axis.MonitorSafetyStopAxisGroup4;

                case 5:
                    return axis.MonitorSafetyStopAxisGroup5;

                case 6:
                    return axis.MonitorSafetyStopAxisGroup6;

                default:
                    return null;
            }
        }
    }
}
