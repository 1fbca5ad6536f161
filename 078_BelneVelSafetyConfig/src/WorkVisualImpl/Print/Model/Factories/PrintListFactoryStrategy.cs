/*
 * Turns the safety configuration view-model data into print rows, with one public method per
 * report section, each appending captions and value rows to the list it is given. Section headings
 * come from the indexed resource strings. Value rows mostly take their label, value and unit from
 * the parameter objects through PrintItem. Many sections check an enable flag first and then
 * either skip themselves or print a shortened entry. The methods keep no state besides the
 * resource accessor, so the calling factory alone decides the order of sections.
 */
namespace BelneVel.SafetyConfig.WorkVisualImpl.Print.Model.Factories
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using Syritia.ObjectStore;
    using BelneVel.AtomsServices;
    using BelneVel.Common.ResourceAccess;
    using BelneVel.Interfaces.Safety;
    using BelneVel.SafetyConfig.Common;
    using BelneVel.SafetyConfig.Resources;
    using BelneVel.SafetyConfig.SafeGridParameters;
    using BelneVel.SafetyConfig.ViewModel.Interfaces;
    using BelneVel.SafetyConfig.ViewModel.MachineDataModel;

    public class PrintListFactoryStrategy : IPrintListFactoryStrategy
    {
        /// <summary>
        /// Source of every caption and label text, looked up by key through Strings. It is set once
        /// in the constructor, which rejects null.
        /// </summary>
        private readonly IIndexedResourceAccessor resources;

        public PrintListFactoryStrategy(IIndexedResourceAccessor resources)
        {
            if (resources == null)
            {
                throw new ArgumentNullException("resources");
            }

            this.resources = resources;
        }

        /// <summary>
        /// Adds the section caption and then the two global axis velocity limits, rotational first,
        /// with no enable check.
        /// </summary>
        public void AddAxisMonitoring(ISafetyAxisData axisData, ref List<PrintItem> printList)
        {
            // Axis monitoring
            printList.Add(new PrintItem(this.resources.Strings["AxisMonitoringCaption"]));
            printList.Add(new PrintItem(axisData.GlobalAxisVelocityRotational));
            printList.Add(new PrintItem(axisData.GlobalAxisVelocityLinear));
        }

        /// <summary>
        /// Prints nothing, not even a caption, when reduced cartesian velocity is off. When it is
        /// on, the three limits carry no heading of their own.
        /// </summary>
        public void AddCartesianVelocityMonitoring(ICommonSafetyData commonData, ref List<PrintItem> printList)
        {
            // Reduced cartesian velocity
            if (commonData.ReducedCartesianVelocityEnabled.CurrentBoolValue)
            {
                printList.Add(new PrintItem(commonData.CartesianVelocityGlobal));
                printList.Add(new PrintItem(commonData.CartesianVelocityTcp));
                printList.Add(new PrintItem(commonData.CartesianVelocityTcpT1));
            }
        }

        /// <summary>
        /// Shares its enable flag with AddCellSpacePolygon. When cell space monitoring is on, this
        /// caption and the Z limits head the polygon node rows that the factories add next.
        /// </summary>
        public void AddCellConfiguration(ISafetySpaceData spaceData, ref List<PrintItem> printList)
        {
            // Cell space
            if (spaceData.CellSpaceMonitoringEnabled.CurrentBoolValue)
            {
                printList.Add(new PrintItem(this.resources.Strings["CellConfiguration"]));
                printList.Add(new PrintItem(spaceData.ZMin));
                printList.Add(new PrintItem(spaceData.ZMax));
            }
        }

        /// <summary>
        /// Closes the report. The declaration is a main caption that starts a new page, and the
        /// bool overload is picked here rather than the int one. Serial number and activation code
        /// get a dotted line in place of a value, with empty rows between them as spacing. The
        /// checksum is the same formatted worksheet CRC that AddSafetyConfigData prints.
        /// </summary>
        public void AddDocumentFinals(ISafetyConfigData projectData, ref List<PrintItem> printList)
        {
            printList.Add(new PrintItem(this.resources.Strings["DeclarationCaption"], true, true));

            printList.Add(new PrintItem(this.resources.Strings["SerialNumber"], "..............................."));
            printList.Add(new PrintItem(string.Empty, string.Empty));
            printList.Add(new PrintItem(this.resources.Strings["Checksum"], projectData.WorksheetCrcFormatted));

            printList.Add(new PrintItem(string.Empty, string.Empty));
            printList.Add(new PrintItem(this.resources.Strings["ActivationCode"], "..............................."));
        }

        /// <summary>
        /// The product row joins the installed option and its version with one space, so "X" and
        /// "1.0" give "X 1.0". The project name row relies on GetWorkVisualProjectName, which
        /// accepts a null provider.
        /// </summary>
        public void AddGeneralProjectInformation(IServiceProvider objectStoreProvider, ISafetyConfigBaseVM productData, ref List<PrintItem> printList)
        {
            printList.AddRange(new List<PrintItem>
            {
                new PrintItem(this.resources.Strings["WorkVisualProjectNameCaption"], GetWorkVisualProjectName(objectStoreProvider)),
                new PrintItem(this.resources.Strings["SafetyProductCaption"], productData.SafetyOptionInstalled + " " + productData.SafetyOptionVersion),
                new PrintItem(this.resources.Strings["DeviceControllerCaption"], productData.ControllerName)
            });
        }

        public void AddGlobalParameters(ICommonSafetyData commonData, ref List<PrintItem> printList)
        {
            printList.Add(new PrintItem(this.resources.Strings["GlobalParameters"]));
            // The cartesian monitoring flag may be null and is then left out. The safe operation
            // flag is always printed; it is the same flag the factories test to decide whether the
            // report ends early.
            if (commonData.CartesianMonitoringEnabled != null)
            {
                printList.Add(new PrintItem(commonData.CartesianMonitoringEnabled));
            }

            printList.Add(new PrintItem(commonData.SafeOperationEnabled));
        }

        public void AddHardwareOptions(ICommonSafetyData commonData, ref List<PrintItem> printList)
        {
            printList.Add(new PrintItem(this.resources.Strings["HardwareOptions"]));
            printList.Add(new PrintItem(commonData.CustomerInterface));
            printList.Add(new PrintItem(commonData.PeripheralContactor));
            printList.Add(new PrintItem(commonData.OperatorSafetyAcknowledge));
        }

        /// <summary>
        /// Adds one row per display value, in the order DisplayValues yields them. An empty
        /// collection leaves just the caption.
        /// </summary>
        public void AddMachineData(ISafetyMachineData machineData, ref List<PrintItem> printList)
        {
            printList.Add(new PrintItem(this.resources.Strings["MachineData"]));
            foreach (MachineDataDisplayValue displayValue in machineData.DisplayValues)
            {
                printList.Add(new PrintItem(displayValue));
            }
        }

        public void AddMasteringParameter(ICommonSafetyData commonData, ref List<PrintItem> printList)
        {
            printList.Add(new PrintItem(commonData.MasteringInput));
        }

        /// <summary>
        /// Each space gets a number starting at 1 that advances for every space, deactivated ones
        /// included. With space A disabled and space B active, A prints as 1 and B as 2.
        /// </summary>
        public void AddMonitoringSpaces(
            ISafetySpaceData spaceData,
            RangeMonitoringParameter rangeMonitoringParameter,
            ref List<PrintItem> printList)
        {
            printList.Add(new PrintItem(this.resources.Strings["MonitoringSpacesCaption"]));

            var index = 1;
            foreach (var monitoringSpace in spaceData.MonitoringSpaces)
            {
                // A deactivated space prints as one numbered sub-caption whose value is the
                // activation's label, and none of its parameters follow.
                if (monitoringSpace.Activation.Value == rangeMonitoringParameter.DisabledSpaceValue)
                {
                    printList.Add(new PrintItem(monitoringSpace.Name, false, index++, monitoringSpace.Activation.CurrentEnumValue.Label));
                    continue;
                }

                printList.Add(new PrintItem(monitoringSpace.Name, false, index++));

                printList.Add(new PrintItem(monitoringSpace.Activation));
                printList.Add(new PrintItem(monitoringSpace.RangeType));

                printList.Add(new PrintItem(monitoringSpace.IsProtectedSpace));
                printList.Add(new PrintItem(monitoringSpace.StopAtBoundaries));
                printList.Add(new PrintItem(monitoringSpace.StopOnMissingMasteringTest));
                printList.Add(new PrintItem(monitoringSpace.MaximumVelocityValidIf));
                // The validity row is always shown. The maximum velocity itself is printed only
                // when that validity setting differs from the disabled value.
                if (monitoringSpace.MaximumVelocityValidIf.Value != rangeMonitoringParameter.DisabledMaximumVelocity)
                {
                    printList.Add(new PrintItem(monitoringSpace.MaximumVelocity));
                }

                // Cartesian spaces print their frame and box limits. Axis-specific spaces instead
                // print lower and upper bounds per axis, skipping entries with no axis assigned.
                if (monitoringSpace.IsCartesianSpace)
                {
                    this.AddCartesianSpaceData(monitoringSpace, ref printList);
                }
                else
                {
                    foreach (var singleAxisRange in monitoringSpace.Axes.Where(ax => ax.AxisRef != null))
                    {
                        printList.Add(new PrintItem(singleAxisRange.AxisRef.Name, false));
                        printList.Add(new PrintItem(this.resources.Strings["LowerBound"], singleAxisRange.LowerBound));
                        printList.Add(new PrintItem(this.resources.Strings["UpperBound"], singleAxisRange.UpperBound));
                    }
                }
            }
        }
        /// <summary>
        /// Prints the cartesian reference point first. Then, for each axis in AxesView, it adds a
        /// sub-caption with the axis's reference group and adjustment position.
        /// </summary>
        public void AddReferencePosition(ISafetyAxisData axisData, ref List<PrintItem> printList)
        {
            printList.Add(new PrintItem(this.resources.Strings["ReferencePosition"]));
            printList.Add(new PrintItem(axisData.CartesianReferencePositionX));
            printList.Add(new PrintItem(axisData.CartesianReferencePositionY));
            printList.Add(new PrintItem(axisData.CartesianReferencePositionZ));

            foreach (ISafetyAxis axis in axisData.AxesView)
            {
                printList.Add(new PrintItem(axis.Name, false));
                printList.Add(new PrintItem(axis.ReferenceGroup));
                printList.Add(new PrintItem(axis.ReferenceAdjustmentPosition));
            }
        }

        /// <summary>
        /// Version is formatted with the invariant culture so the printed number does not depend on
        /// the user's locale.
        /// </summary>
        public void AddSafetyConfigData(ISafetyConfigData projectData, ref List<PrintItem> printList)
        {
            printList.Add(new PrintItem(this.resources.Strings["SafetyConfigurationCaption"]));
            printList.AddRange(new List<PrintItem>
            {
                new PrintItem(this.resources.Strings["DescriptionCaption"], projectData.ProjectName),
                new PrintItem(this.resources.Strings["Checksum"], projectData.WorksheetCrcFormatted),
                new PrintItem(this.resources.Strings["LastChanged"], projectData.LastModifiedFormatted),
                new PrintItem(this.resources.Strings["Version"], projectData.Version.ToString(CultureInfo.InvariantCulture))
            });
        }

        /// <summary>
        /// The whole section, caption included, is left out when safety stop is off.
        /// </summary>
        public void AddSafetyStop(ISafetyAxisData axisData, ref List<PrintItem> printList)
        {
            if (!axisData.SafetyStopEnabled.CurrentBoolValue)
            {
                return;
            }

            printList.Add(new PrintItem(this.resources.Strings["SafetyStop"]));

            // Tolerances are listed only for axes marked as used. They come from Axes, not the
            // AxesView used by the other axis sections.
            foreach (var axis in axisData.Axes.Where(ax => ax.IsUsed))
            {
                printList.Add(new PrintItem(axis.Name, axis.Tolerance));
            }

            foreach (var group in axisData.StopGroups)
            {
                // The group heading uses the AxisGroupName resource as a format string, with the
                // group number filled in.
                printList.Add(new PrintItem(string.Format(
                    CultureInfo.InvariantCulture,
                    this.resources.Strings["AxisGroupName"],
                    group.GroupNumber), false));
                // Tracks whether any slot in the group has an axis assigned; slots with a null
                // AxisRef are skipped. A group with none prints a single Deactivated row instead
                // of an empty heading.
                var noAxes = true;
                foreach (var axis in group.Axes)
                {
                    if (axis.AxisRef != null)
                    {
                        printList.Add(new PrintItem(string.Empty, axis.AxisRef.Name));
                        noAxes = false;
                    }
                }

                if (noAxes)
                {
                    printList.Add(new PrintItem(string.Empty, this.resources.Strings["Deactivated"]));
                }
            }
        }

        /// <summary>
        /// Tools are numbered from 1 in list order. Every tool shows its number and monitoring
        /// state, but an inactive tool stops there.
        /// </summary>
        public void AddTools(ISafetyToolData toolData, ref List<PrintItem> printList)
        {
            printList.Add(new PrintItem(this.resources.Strings["Tools"]));
            var index = 1;
            foreach (var tool in toolData.Tools)
            {
                printList.Add(new PrintItem(tool.Name, false, index++));
                printList.Add(new PrintItem(this.resources.Strings["Monitoring"], tool.Activation));

                if (!tool.Activation.CurrentBoolValue)
                {
                    continue;
                }

                printList.Add(new PrintItem(tool.TcpX));
                printList.Add(new PrintItem(tool.TcpY));
                printList.Add(new PrintItem(tool.TcpZ));

                // Each sphere prints its enable flag; centre and radius follow only for enabled
                // spheres.
                foreach (var sphere in tool.Spheres)
                {
                    printList.Add(new PrintItem(sphere.MonitoringEnabled));
                    if (sphere.MonitoringEnabled.CurrentBoolValue)
                    {
                        printList.Add(new PrintItem(sphere.CenterX));
                        printList.Add(new PrintItem(sphere.CenterY));
                        printList.Add(new PrintItem(sphere.CenterZ));
                        printList.Add(new PrintItem(sphere.Radius));
                    }
                }
            }
        }

        /// <summary>
        /// Called by AddMonitoringSpaces for cartesian spaces. It prints the workspace reference,
        /// the six origin values OriginX to OriginC, and then the min and max limits along X, Y and
        /// Z.
        /// </summary>
        public void AddCartesianSpaceData(ISafetyMonitoringSpace space, ref List<PrintItem> printList)
        {
            printList.Add(new PrintItem(space.WorkspaceReference));
            printList.Add(new PrintItem(space.OriginX));
            printList.Add(new PrintItem(space.OriginY));
            printList.Add(new PrintItem(space.OriginZ));
            printList.Add(new PrintItem(space.OriginA));
            printList.Add(new PrintItem(space.OriginB));
            printList.Add(new PrintItem(space.OriginC));
            printList.Add(new PrintItem(space.XMin));
            printList.Add(new PrintItem(space.XMax));
            printList.Add(new PrintItem(space.YMin));
            printList.Add(new PrintItem(space.YMax));
            printList.Add(new PrintItem(space.ZMin));
            printList.Add(new PrintItem(space.ZMax));
        }

        /// <summary>
        /// For each axis it prints a sub-caption with the name, then the brake time and T1
        /// velocity. A reduced velocity row appears only when reduced velocity is enabled globally.
        /// It shows the axis's limit if monitoring is on for that axis, otherwise the axis's
        /// monitoring setting under the same label.
        /// </summary>
        public void AddAxisMonitoringData(ISafetyAxisData axisData, ref List<PrintItem> printList)
        {
            foreach (ISafetyAxis axis in axisData.AxesView)
            {
                printList.Add(new PrintItem(axis.Name, false));
                printList.Add(new PrintItem(this.resources.Strings["BreakTime"], axis.BrakeTime));
                printList.Add(new PrintItem(this.resources.Strings["MaxVelocityT1"], axis.ReducedVelocityT1));

                if (axisData.ReducedVelocityEnabled.CurrentBoolValue)
                {
                    if (axis.MonitoringEnabled.CurrentBoolValue)
                    {
                        printList.Add(new PrintItem(this.resources.Strings["ReducedVelocity"], axis.ReducedVelocity));
                    }
                    else
                    {
                        printList.Add(new PrintItem(this.resources.Strings["ReducedVelocity"], axis.MonitoringEnabled));
                    }
                }
            }
        }

        /// <summary>
        /// Each node is a sub-caption whose value is the label of its Active setting. X and Y
        /// follow only when that same setting reads as true.
        /// </summary>
        public void AddCellSpacePolygon(ISafetySpaceData spaceData, ref List<PrintItem> printList)
        {
            if (!spaceData.CellSpaceMonitoringEnabled.CurrentBoolValue)
            {
                return;
            }

            foreach (var point in spaceData.CellSpacePolygonNodes)
            {
                printList.Add(new PrintItem(point.Name, false, point.Active.CurrentEnumValue.Label));
                if (point.Active.CurrentBoolValue)
                {
                    printList.Add(new PrintItem(point.X));
                    printList.Add(new PrintItem(point.Y));
                }
            }
        }

        /// <summary>
        /// A null provider, a provider without an IObjectStore, or a closed solution all give the
        /// not-available text. Otherwise the result is the connection string's file name without
        /// extension, then the solution version in brackets. For example, "Cell.ext" with version v
        /// gives "Cell [v]".
        /// </summary>
        private string GetWorkVisualProjectName(IServiceProvider serviceProvider)
        {
            var objectStore = (serviceProvider != null ? serviceProvider.GetService(typeof(IObjectStore)) : null) as IObjectStore;
            if (objectStore == null || !objectStore.Solution.IsOpen)
            {
                return SafetyConfig.NotAvailable;
            }
            else
            {
                var solutionVersionString = SolutionMetadataManager.GetSolutionVersion(objectStore.Solution).ToString();
                return string.Format(CultureInfo.InvariantCulture, "{0} [{1}]", Path.GetFileNameWithoutExtension(objectStore.Solution.ConnectionString), solutionVersionString);
            }
        }
    }
}
