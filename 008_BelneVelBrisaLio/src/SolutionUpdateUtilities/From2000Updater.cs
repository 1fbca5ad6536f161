using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Threading;
using System.Xml.Linq;
using Syritia.Atom;
using Syritia.Fdt.Container;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.CoreUtil.Logging;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.Enums;
using IoCategory = BelneVel.SignalConnection.Common.Enums.IoCategory;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStore;

namespace BelneVel.BrisaLio.SolutionUpdateUtilities
{
    /// <summary>
    ///     Updates WorkVisual 2.0 solutions.
    /// </summary>
    internal class From2000Updater : SolutionUpdaterBase
    {
        #region Constants

        /// <summary>
        /// Name under which the catalog is removed, re-added from the Catalogs folder and looked up
        /// when searching for a replacement controller.
        /// </summary>
        private const string controllersCatalogName = "LandaliaControllers";

        #endregion


        #region Overrides of SolutionUpdaterBase

        public override UpdateResult UpdateSolution()
        {
            // Any other version, older or newer, returns NotUpdated without running the base
            // update.
            var ret = SolutionVersion == new Version(2, 0, 0, 0) ? base.UpdateSolution() : UpdateResult.NotUpdated;
            return ret;
        }

        #endregion


        #region Private Methods
        #region Signal Connections

        protected override void ProcessSignals(IDeviceController oldController, IDeviceController newController, XElement oldConnections, XElement newConnections,
            XElement oldGroups, XElement newGroups, XElement oldSplits, XElement newSplits)
        {
            // Resource list types the new controller lacks get no entry, and ProcessSignal uses
            // that absence to skip signals of that type.
            var newControllerResources = new Dictionary<PredefinedResourceList, IDomainObjectList<IResourceListElement>>();
            foreach (PredefinedResourceList resourceListType in Enum.GetValues(typeof(PredefinedResourceList)))
            {
                var list = newController.GetResourceList(resourceListType);
                if (list != null)
                {
                    newControllerResources[resourceListType] = list.Items;
                }
            }

            var unknownSignals = new StringCollection();
            var signals = oldController.Signals;
            // With no signals the divisor becomes 1, avoiding division by zero; integer division
            // gives, e.g., 7 per signal for 10 signals and 0 for 100 or more.
            int signalsCount = signals.Count == 0 ? 1 : signals.Count;
            int maxProgress = 75 / signalsCount;
            foreach (var ioSignal in signals)
            {
                // A failure on one signal, such as a start index beyond the new resource list, is
                // logged and the loop goes on with the next signal.
                try
                {
                    ReportProgress(maxProgress, $"Processing signal {ioSignal.GetObjectLogName()}");
                    ProcessSignal(ioSignal, oldConnections, newConnections, newGroups, newControllerResources, unknownSignals);
                }
                catch (Exception e)
                {
                    DebugLogger.WriteError(e);
                }
            }
        }
        #endregion


        #region Auto Updates
        protected override UpdateResult UpdateCell(ICell theCell)
        {
            // The catalog is replaced first; if it is still not present afterwards, the cell fails
            // without calling the base update.
            if (!UpdateControllersCatalog())
            {
                Logger.WriteWarning($"Controllers catalog with name \"{controllersCatalogName}\" cannot be found in the solution.");
                return UpdateResult.UpdateFailed;
            }

            return base.UpdateCell(theCell);
        }

        protected override IDeviceController UpdateDeviceController(IDeviceController deviceController)
        {
            IDeviceController controller = deviceController;
            // if the controller contains Resources, no need to replace it, otherwise look for the newer version of the controller
            if (controller.Resources.Count > 0)
            {
                Logger.WriteInfo("No need to update. Controller already contains Resources.");
                ReportProgress(20, "Done.");
            }
            else
            {
                // Only a controller without resources is replaced; if the catalog has no match,
                // the original controller is kept and returned.
                var newController = AddNewVersionOfController(deviceController);
                if (newController == null)
                {
                    Logger.WriteWarning($"No controller found in new catalog matching \"{deviceController.GetObjectLogName()}\". No update.");
                }
                else
                {
                    controller = newController;
                }
            }

            // Applies to whichever controller is returned, the kept one or the new one: an empty
            // firmware version with language 8.1 becomes 8.1.0.
            if (string.IsNullOrEmpty(controller.FirmwareVersion) && controller.Language == "8.1")
            {
                controller.FirmwareVersion = "8.1.0";
            }
            return controller;
        }

        protected override void UpdateFdtProject(Syritia.Fdt.Container.IProject fdtProject, IDeviceController newController)
        {
            // Moves DTM ProgIDs from the ProfinetWrapper namespace to the Profinet one, for the
            // wrapper DTM and for the generic device DTM.
            fdtProject.UpdateProgIdOfDtm("BelneVel.Dtms.ProfinetWrapper.ProfinetWrapperDtm", "BelneVel.Dtms.Profinet.ProfinetWrapperDtm");
            fdtProject.UpdateProgIdOfDtm("BelneVel.Dtms.ProfinetWrapper.GenericProfinetDeviceDtm", "BelneVel.Dtms.Profinet.GenericProfinetDeviceDtm");
        }

        /// <summary>
        /// Drops any loaded catalog of this name and adds it again from Catalogs\ with the
        /// configured extension; the result tells whether the add succeeded.
        /// </summary>
        private bool UpdateControllersCatalog()
        {
            if (HelperStore.Solution.Catalogs.ContainsKey(controllersCatalogName))
            {
                var oldController = HelperStore.Solution.Catalogs[controllersCatalogName];
                HelperStore.Solution.RemoveCatalog(oldController);
            }
            HelperStore.Solution.AddCatalog(@"Catalogs\" + controllersCatalogName + OriginalStore.Configuration.CatalogExtension);
            return HelperStore.Solution.Catalogs.ContainsKey(controllersCatalogName);
        }

        private IDeviceController AddNewVersionOfController(IDeviceController controllerInSolution)
        {
            ICatalog catalog = HelperStore.Solution.Catalogs[controllersCatalogName];
            // A default name starting with V or v selects "VKR C4", any other name "KR C4".
            string name = Syritia.ObjectStore.DefaultNameAttribute.GetValue(controllerInSolution).StartsWith("V", StringComparison.InvariantCultureIgnoreCase)
                ? "VKR C4"
                : "KR C4";

            var commandProvider = ((IServiceProvider)AtomsServices).GetService(typeof(ICommandProvider)) as ICommandProvider;
            foreach (var controller in catalog.Children)
            {
                // The first catalog child that is a device controller with exactly that name is
                // added to the cell via the command, and the controller it created is returned; no
                // match gives null.
                if (controller is IDeviceController cont && cont.Name == name)
                {
                    var createCommand = commandProvider.GetCommand<IAddDeviceControllerToCellCommand>(HelperStore);
                    createCommand.Execute(cont);
                    return createCommand.DeviceController;
                }
            }
            return null;
        }

        private void ProcessSignal(IIOSignal ioSignal, XElement oldConnections, XElement newConnections, XElement newGroups,
            IDictionary<PredefinedResourceList, IDomainObjectList<IResourceListElement>> newControllerResources, StringCollection unknownSignals)
        {
            Logger.WriteInfo("Processing signal " + ioSignal.GetObjectLogName());
            PredefinedResourceList resourceListType = ConversionHelper.GetPredefinedResourceList(ConversionHelper.ToSignalConnection(ioSignal.IOType),
                ConversionHelper.GetSignalType(ConversionHelper.ToSignalConnection(ioSignal.IecType)));
            if (!newControllerResources.ContainsKey(resourceListType))
            {
                Logger.WriteWarning("New controller does not contain resources of type \"" + resourceListType + "\" signal ignored.");
                return;
            }
            // KrcStartIndex is 1-based, hence index - 1 when reading the new resource list.
            int index = AtomsServices.GetPropertyValue<int>(ioSignal, "KrcStartIndex");
            string oldSignalSystemName;
            string newSignalSystemName;
            string smartPadType = GetStringIoType(ioSignal.IecType, ioSignal.IOType);
            var newList = newControllerResources[resourceListType];
            // Bool and analog signals map one to one: start index 5 gives an old name ending
            // $IN[5] (for an input) and the new name of the fifth resource.
            if (ioSignal.IecType == IecType.Bool || ConversionHelper.IsAnalog(ConversionHelper.ToSignalConnection(ioSignal.IecType)))
            {
                oldSignalSystemName = $"{SignalProviderId}/{smartPadType}/{smartPadType}[{index}]";
                newSignalSystemName = GetSignalSystemName(resourceListType, newList[index - 1].Name);
            }
            else
            {
                var groupSignal = new XElement("GroupSignal");
                // Multi-bit signals become a new group signal whose system name ends in a fresh
                // 32-hex-digit GUID.
                newSignalSystemName = $"#G#0#{Guid.NewGuid():N}";
                groupSignal.SetElementValue("SystemName", newSignalSystemName);
                groupSignal.SetElementValue("SignalProviderSystemName", SignalProviderId);
                groupSignal.SetElementValue("DataType", ioSignal.IecType.ToString());
                groupSignal.SetElementValue("DisplayName", $"{newList[index - 1].DisplayName}#G");
                var memberNames = new XElement("GroupMemberSystemNames");
                // One member per bit of consecutive resources: start 9 with bit width 8 uses
                // zero-based resources 8 to 15, and the old name below ends [9..16].
                for (var i = 0; i < ConversionHelper.GetBitWidth(ioSignal.IecType); ++i)
                {
                    memberNames.Add(new XElement("string", GetSignalSystemName(resourceListType, newList[index - 1 + i].Name)));
                }
                groupSignal.Add(memberNames);
                Logger.WriteInfo(Environment.NewLine + groupSignal);
                newGroups.Add(groupSignal);
                oldSignalSystemName = $"{SignalProviderId}/{smartPadType}/{smartPadType}[{index}..{index + ConversionHelper.GetBitWidth(ioSignal.IecType) - 1}]";
            }
            // replace Connections to new system
            foreach (var connection in GetAffectedConnections(oldConnections, oldSignalSystemName, newSignalSystemName, unknownSignals))
            {
                newConnections.Add(connection);
                connection.Remove();
            }
        }

        /// <summary>
        /// Renames matching adapter ends in place and returns the connections ready to move. A
        /// connection whose two ends both belong to the adapter is held back the first time: the
        /// other end's old name goes into unknownSignals. When a later signal renames that end, its
        /// name is found there and removed, and only then is the connection returned.
        /// </summary>
        private static IEnumerable<XElement> GetAffectedConnections(XElement connections, string oldSignalSystemName, string newSignalSystemName,
            StringCollection unknownSignals)
        {
            var list = new List<XElement>();
            foreach (var connection in connections.Elements("Connection"))
            {
                var signal1 = connection.Element("Signal1");
                var signal2 = connection.Element("Signal2");
                // Connections lacking either signal, either system name or either provider name
                // are ignored.
                if (signal1 == null || signal2 == null)
                {
                    continue;
                }
                var systemName1Attribute = signal1.Attribute("SignalSystemName");
                var systemName2Attribute = signal2.Attribute("SignalSystemName");
                if (systemName1Attribute == null || systemName2Attribute == null)
                {
                    continue;
                }
                var providerId1 = signal1.Attribute("SignalProviderSystemName");
                var providerId2 = signal2.Attribute("SignalProviderSystemName");
                if (providerId1 == null || providerId2 == null)
                {
                    continue;
                }
                bool isSmartPadSignal1 = SignalProviderId.Equals(providerId1.Value);
                bool isSmartPadSignal2 = SignalProviderId.Equals(providerId2.Value);
                // Only connections with at least one adapter end are considered.
                if (!isSmartPadSignal1 && !isSmartPadSignal2)
                {
                    continue;
                }
                // This end is renamed even when the connection is then held back.
                if (oldSignalSystemName.Equals(systemName1Attribute.Value))
                {
                    signal1.SetAttributeValue("SignalSystemName", newSignalSystemName);
                    if (unknownSignals.Contains(oldSignalSystemName))
                    {
                        unknownSignals.Remove(oldSignalSystemName);
                    }
                    else if (isSmartPadSignal2)
                    {
                        if (unknownSignals.Contains(systemName2Attribute.Value))
                        {
                            continue;
                        }
                        unknownSignals.Add(systemName2Attribute.Value);
                        continue;
                    }
                    list.Add(connection);
                }
                // Mirror of the Signal1 case for the second end.
                if (oldSignalSystemName.Equals(systemName2Attribute.Value))
                {
                    signal2.SetAttributeValue("SignalSystemName", newSignalSystemName);
                    if (unknownSignals.Contains(oldSignalSystemName))
                    {
                        unknownSignals.Remove(oldSignalSystemName);
                    }
                    else if (isSmartPadSignal1)
                    {
                        if (unknownSignals.Contains(systemName1Attribute.Value))
                        {
                            continue;
                        }
                        unknownSignals.Add(systemName1Attribute.Value);
                        continue;
                    }
                    list.Add(connection);
                }
            }
            return list;
        }

        private static string GetSignalSystemName(PredefinedResourceList resourceListType, string resourceName)
        {
            // TrimEnd removes every trailing 's' from the list type's name, not just one.
            return $"{SignalProviderId}/{resourceListType.ToString().TrimEnd('s')}/{resourceName}";
        }

        private static string GetStringIoType(IecType iecType, IOType type)
        {
            // Only the four plain and analog input/output categories have a prefix; any other
            // category throws, and ProcessSignals logs that signal's failure.
            switch (ConversionHelper.GetIoCategory(ConversionHelper.GetSignalType(ConversionHelper.ToSignalConnection(iecType)), ConversionHelper.ToSignalConnection(type)))
            {
                case IoCategory.Input:
                    return "$IN";
                case IoCategory.Output:
                    return "$OUT";
                case IoCategory.AnalogInput:
                    return "$ANIN";
                case IoCategory.AnalogOutput:
                    return "$ANOUT";
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Provider name that marks a connection end as an adapter signal and prefixes every old
        /// and new signal system name.
        /// </summary>
        private const string SignalProviderId = "KrcIoAdapter";
        #endregion
        #endregion
    }
}
