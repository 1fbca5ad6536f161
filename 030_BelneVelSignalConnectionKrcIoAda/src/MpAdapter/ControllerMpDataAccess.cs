namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using Syritia.Atom;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;
    using Syritia.ObjectStore.Model;
    using Atoms.Device;
    using DataProvider;
    using Common;
    using BelneVel.Atoms;
    using BelneVel.AtomsServices.ExtensionMethods;

    /// <summary>
    /// Type for managing Multiprog Atoms on <see cref="IDeviceController"/>.
    /// </summary>
    public class ControllerMpDataAccess
    {
        /// <summary>
        /// Name of the <see cref="ISignalsGroup"/>, where <see cref="SaveDataInDeviceController(IObjectStore,IDeviceController,IMpProjectData,bool,bool?)"/>
        /// saves the multiprog projektdata and <see cref="LoadDataFromDeviceController"/> reads it.
        /// </summary>
        public const string DefaultSignalsGroupStorageName = "@MP";

        /// <summary>
        /// Name of the <see cref="ISignalsGroup"/>, where <see cref="SaveDataInDeviceController(IObjectStore,IDeviceController,IMpProjectData,bool,bool?)"/>
        /// saves the multiprog segment data and <see cref="LoadDataFromDeviceController"/> reads it.
        /// </summary>
        public const string SegmentsSignalsGroupStorageName = "@MPSegments";

        /// <summary>
        /// Name of the flag indicating that the multiprog project is compiled in the file MpIsCompiledFlag under 
        /// <code>DefaultSignalsGroupStorageName</code>.
        /// </summary>
        public const string MpIsCompiledFlag = "IsMPProjectCompiled";

        /// <summary>
        /// Name of the flag indicating that the project stored in the controller is in sync with the project
        /// currently reported by the project provider.
        /// </summary>
        public const string MpIsProjectSynchronizedFlag = "IsMPProjectSynchronized";

        /// <summary>
        /// Name of the flag indicating that a project containing new types has been transfered to the controller 
        /// and the next compile needs to be performed as a full rebuild.
        /// </summary>
        public const string MpIsAFullRebuildRequiredFlag = "IsMPProjectFullRebuildRequired";

        private readonly IObjectStore objectStore;
        private readonly IDeviceController controller;

        private ControllerMpDataAccess(IObjectStore objectStore, IDeviceController controller)
        {
            this.objectStore = objectStore;
            this.controller = controller;
        }

        /// <summary>
        /// Saves the specified <paramref name="data"/> in the specified <paramref name="controller"/>.
        /// </summary>
        /// <remarks>If the controller already contains a signal group with the name of <see cref="DefaultSignalsGroupStorageName"/>
        /// the data of the group are overwritten otherwise a new group with the specified name will be created.</remarks>
        /// <param name="objectStore">The object store containing the specified <paramref name="controller"/>.</param>
        /// <param name="controller">The controller in which the data are saved.</param>
        /// <param name="data">The projectdata describing the multiprog.</param>
        /// <param name="isCompiled">true: controller contains tpf i if sync with current project available for further compile operations.</param>
        /// <param name="nextFullRebuildRequired">
        /// If a value is passed for the parameter, the information about the previous project is updated to indicate whether
        /// it will require a full rebuild when the next compilation is performed. In the case of passing null, the information
        /// is stored unmodified in the controller.
        /// </param>
        public static void SaveDataInDeviceController(IObjectStore objectStore, IDeviceController controller, IMpProjectData data, bool isCompiled, bool? nextFullRebuildRequired)
        {
            // Each call builds a fresh accessor bound to this store and controller, so no state
            // carries over between saves.
            ControllerMpDataAccess manager = new ControllerMpDataAccess(objectStore, controller);
            manager.SaveDataInDeviceController(data, isCompiled, nextFullRebuildRequired);
        }

        /// <summary>
        /// Loads the multiprog project data from the specified <paramref name="controller"/>.
        /// </summary>
        /// <param name="controller">The controller providing the data.</param>
        /// <returns>A object containing the multiprog project data, or <c>null</c> if the containing controller does not contain multiprog project data.</returns>
        public static StoredProjectData LoadDataFromDeviceController(IDeviceController controller)
        {
            // Always returns an object; whether the controller actually held project data is for
            // StoredProjectData to report, as this call does no check.
            return new StoredProjectData(controller, DefaultSignalsGroupStorageName, SegmentsSignalsGroupStorageName);
        }

        /// <summary>
        /// Determines whether the flag with the specified <paramref name="name"/> is set on the specified <paramref name="controller"/>.
        /// </summary>
        /// <remarks>
        /// If the controller does not contain any project data <c>false</c> is returned.
        /// </remarks>
        /// <param name="controller">Device controller to have its flag checked.</param>
        /// <param name="name">The name of the flag to retrieve.</param>
        /// <returns><c>true</c> if the corresponding flag contained in the <see cref="IDeviceController"/> is set; otherwise <c>false</c>.</returns>
        public static bool GetFlagFromController(IDeviceController controller, string name)
        {
            // A null controller or one without the "@MP" group counts as unset, so every flag
            // reads false before the first save.
            if (controller != null && controller.SignalGroups.Contains(DefaultSignalsGroupStorageName))
            {
                ISignalsGroup group = controller.SignalGroups[DefaultSignalsGroupStorageName];
                // The ContainsProperty check comes first so a flag from an older save that never
                // wrote it reads false instead of being fetched.
                return group.ContainsProperty(name) && group.GetPropertyValue<bool>(name);
            }

            return false;
        }

        /// <summary>
        /// Determines whether the specified <paramref name="controller"/> is tagged with a tpf file for the 
        /// <see cref="StoredProjectData"/> that are stored on the controller.
        /// </summary>
        /// <remarks>
        /// If the controller does not contain any project data <c>false</c> is returned.
        /// </remarks>
        /// <param name="controller">Device controller to have its flag checked.</param>
        /// <returns><c>true</c> if the corresponding flag contained in the <see cref="IDeviceController"/> is set; otherwise <c>false</c>.</returns>
        public static bool GetIsCompiledFlagFromController(IDeviceController controller)
        {
            return GetFlagFromController(controller, MpIsCompiledFlag);
        }

        /// <summary>
        /// Determines whether the specified <paramref name="controller"/> is requiring a full-rebuild compilation.
        /// </summary>
        /// <param name="controller">Device controller to have its flag checked.</param>
        /// <returns><c>true</c> if the corresponding flag contained in the <see cref="IDeviceController"/> is set; otherwise <c>false</c>.</returns>
        public static bool GetFullRebuildRequiredFlagFromController(IDeviceController controller)
        {
            return GetFlagFromController(controller, MpIsAFullRebuildRequiredFlag);
        }

        /// <summary>
        /// Determines whether the specified <paramref name="controller"/> is tagged as holding a project that is
        /// synchronized with the current project.
        /// </summary>
        /// <param name="controller">The device controller to have its flag checked.</param>
        /// <returns><c>true</c> if the corresponding flag contained in the <see cref="IDeviceController"/> is set; otherwise <c>false</c>.</returns>
        public static bool GetIsProjectSynchronizedFlagFromController(IDeviceController controller)
        {
            return GetFlagFromController(controller, MpIsProjectSynchronizedFlag);
        }

        private static void SaveIOConfigurationInSignalGroup(ISignalsGroup signalsGroup, string name, IList<IMpIOConfiguration> ioConfigurations)
        {
            if (ioConfigurations == null)
            {
                // A null list is still stored, as a null array, so a reload sees the property as
                // present but empty instead of keeping the previous value.
                signalsGroup.CreateProperty(name, (string[])null);
            }
            else
            {
                IList<string> xmlSegments = new List<string>(ioConfigurations.Count);

                foreach (IMpIOConfiguration ioConfiguration in ioConfigurations)
                {
                    var sb = new System.Text.StringBuilder();
                    // The XML declaration is omitted so each entry is one bare IOConfiguration
                    // element, one array item per configuration.
                    using (XmlWriter writer = XmlWriter.Create(sb, new XmlWriterSettings { Encoding = System.Text.Encoding.Unicode, OmitXmlDeclaration = true }))
                    {
                        writer.WriteStartElement("IOConfiguration");
                        writer.WriteAttributeString("ResourceName", ioConfiguration.ResourceName);
                        writer.WriteAttributeString("GroupName", ioConfiguration.GroupName);
                        writer.WriteAttributeString("Comment", ioConfiguration.Comment);
                        // Numbers are written with the current culture's ToString; a reader
                        // parsing them must use the same culture.
                        writer.WriteAttributeString("SegmentId", ioConfiguration.SegmentId.ToString());
                        writer.WriteAttributeString("StartByte", ioConfiguration.StartByte.ToString());
                        writer.WriteAttributeString("Length", ioConfiguration.Length.ToString());
                        writer.WriteAttributeString("TaskName", ioConfiguration.TaskName);
                        writer.WriteEndElement();
                    }

                    xmlSegments.Add(sb.ToString());
                }

                signalsGroup.CreateProperty(name, xmlSegments.ToArray());
            }
        }

        private static void SaveList(IDomainObject parent, string name, IEnumerable<string> lst)
        {
            // A null list writes nothing; because CreateGroup has already cleared the group's
            // properties, the name is then absent after the save.
            if (lst != null)
            {
                parent.CreateProperty(name, lst.ToArray());
            }
        }

        private void SaveDataInDeviceController(IMpProjectData data, bool isCompiled, bool? nextFullRebuildRequired)
        {
            // With no open solution there is nothing to attach the groups to, so the save is
            // silently skipped and the flags keep their old values.
            if (this.objectStore.Solution.State == SolutionStates.Empty)
            {
                // solution closed - e.g. empty project is going to be saved
                return;
            }

            // StartTransactionIf joins an outer transaction if one is running; the reference
            // returned is passed to commit or rollback so only the transaction opened here is
            // ended.
            bool transactionReference = this.objectStore.CurrentTransactionDomain.StartTransactionIf("SaveDataInDeviceController");

            try
            {
                // CreateGroup empties an existing group first, so every save rewrites the whole
                // tree and no nodes from an earlier project remain.
                bool previousFullRebuildRequired = GetFullRebuildRequiredFlagFromController(this.controller);
                ISignalsGroup signalsGroup = this.CreateGroup(DefaultSignalsGroupStorageName);
                SaveList(signalsGroup, "TaskNames", data.TaskNames);
                SaveList(signalsGroup, "UsedLibraries", data.UsedLibraries);
                SaveIOConfigurationInSignalGroup(signalsGroup, "InputConfigurations", data.IOConfiguration == null ? null : data.IOConfiguration.InputConfigurations);
                SaveIOConfigurationInSignalGroup(signalsGroup, "OutputConfigurations", data.IOConfiguration == null ? null : data.IOConfiguration.OutputConfigurations);
                // The stored project is marked as synchronized on every save; only other code can
                // clear this flag.
                signalsGroup.CreateProperty(MpIsProjectSynchronizedFlag, true);
                signalsGroup.CreateProperty(MpIsCompiledFlag, isCompiled);
                // CreateGroup has just cleared all properties, so a null value here restores the
                // rebuild flag read before the reset.
                signalsGroup.CreateProperty(MpIsAFullRebuildRequiredFlag, nextFullRebuildRequired ?? previousFullRebuildRequired);

                IDomainObjectList<ISignalsGroup> childList = signalsGroup.SignalGroups;
                // Variables.Nodes is read without a null check, so data.Variables must be set,
                // unlike Segments below.
                foreach (IMpNode node in data.Variables.Nodes)
                {
                    this.SaveNodeInSignalGroup(childList, node);
                }

                // The segments group is always reset, even when data.Segments is null, so stale
                // segments never outlive a save.
                ISignalsGroup segmentSignalsGroup = this.CreateGroup(SegmentsSignalsGroupStorageName);

                // segments could be null because no MSV
                if (data.Segments != null)
                {
                    IDomainObjectList<ISignalsGroup> childListSegments = segmentSignalsGroup.SignalGroups;
                    foreach (IMpNode node in data.Segments.Nodes)
                    {
                        this.SaveNodeInSignalGroup(childListSegments, node);
                    }
                }

                this.objectStore.CurrentTransactionDomain.CommitTransaction(transactionReference);
            }
            catch
            {
                // Any failure undoes both groups together, so the controller never holds a
                // half-written project; the exception is then rethrown.
                this.objectStore.CurrentTransactionDomain.RollbackTransaction(transactionReference);
                throw;
            }
        }

        private ISignalsGroup CreateGroup(string name)
        {
            ISignalsGroup isg;
            if (this.controller.SignalGroups.Contains(name))
            {
                isg = this.controller.SignalGroups[name];

                // reset old structure if there is any
                isg.SignalGroups.Clear();
                // PropertiesRoot may not exist yet on a group that never got properties.
                if (isg.PropertiesRoot != null && isg.PropertiesRoot.Properties != null)
                {
                    isg.PropertiesRoot.Properties.Clear();
                }
            }
            else
            {
                isg = (ISignalsGroup)this.objectStore.DomainObjectManager.CreateDomainObject(typeof(ISignalsGroup), name);
                this.controller.SignalGroups.Add(isg);
            }

            return isg;
        }

        private void SaveNodeInSignalGroup(IDomainObjectList<ISignalsGroup> parentList, IMpNode node)
        {
            // Node groups are created without a name; the display name is set on the object and
            // also saved as a property for reading back.
            ISignalsGroup isg = (ISignalsGroup)this.objectStore.DomainObjectManager.CreateDomainObject(typeof(ISignalsGroup));
            isg.DisplayName = node.DisplayName;
            isg.CreateProperty("DisplayName", node.DisplayName);
            isg.CreateProperty("LogicalName", node.LogicalName);
            isg.CreateProperty("IconName", node.IconName);
            isg.CreateProperty("SignalTypes", ConversionHelper.ToSyritia(node.SignalTypes));
            // The group is added before its children are filled in, so child groups keep the order
            // of SubNodes.
            parentList.Add(isg);

            if (node.SubNodes != null)
            {
                IDomainObjectList<ISignalsGroup> childList = isg.SignalGroups;
                foreach (IMpNode subnode in node.SubNodes)
                {
                    this.SaveNodeInSignalGroup(childList, subnode);
                }
            }

            // Variables are saved only when the node declares SupportVariables; a variable list on
            // a node without it is dropped.
            if (node.SupportVariables && node.Variables != null)
            {
                IDomainObjectList<ISignalDeclaration> childList = isg.Signals;
                foreach (IMpVariable variable in node.Variables)
                {
                    this.SaveVariablesInSignalGroup(childList, variable);
                }
            }
        }

        private void SaveVariablesInSignalGroup(IDomainObjectList<ISignalDeclaration> groupSignals, IMpVariable variable)
        {
            ISignalDeclaration isd = (ISignalDeclaration)this.objectStore.DomainObjectManager.CreateDomainObject(typeof(ISignalDeclaration));

            isd.DisplayName = variable.Name;
            isd.Description = variable.Description;
            isd.IecType = ConversionHelper.ToSyritia(variable.DataType);
            isd.IOType = ConversionHelper.ToSyritia(variable.IOType);
            isd.Address = variable.Address;
            // Fields with no native slot on the signal declaration go into named properties; the
            // reader must use the same names.
            isd.CreateProperty("FullName", variable.FullName);
            isd.CreateProperty("UsedBitWidth", variable.UsedBitWidth);
            isd.CreateProperty("IsSafeSignal", variable.IsSafeSignal);
            isd.CreateProperty("Id", variable.Id);
            isd.CreateProperty("Disabled", variable.Disabled);
            isd.CreateProperty("TypeName", variable.TypeName);
            isd.CreateProperty("IsArray", variable.IsArray);
            isd.CreateProperty("ArrayElementType", variable.ArrayElementType);
            isd.CreateProperty("ArrayIndices", variable.ArrayIndices);
            isd.CreateProperty("PddFlag", variable.PddFlag);
            isd.CreateProperty("ProConOSName", variable.ProConOSName);
            isd.CreateProperty("SegmentId", variable.SegmentId);
            isd.CreateProperty("BitOffset", variable.BitOffset);
            isd.CreateProperty("IsFixed", variable.IsFixed);

            groupSignals.Add(isd);
        }
    }
}
