/*
 * Gives read access to project data saved on a device controller instead of a live project. The
 * constructor reads task names, used libraries and IO configurations once from the signal group
 * named by defaultStorageName. If that group does not exist, all three stay null. Variables and
 * segments are each wrapped on first access in a StoredConnectionData, one for each storage name,
 * and the same instance is returned later. Data types are not available from this source.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.DataProvider
{
    using System;
    using Syritia.ObjectStore.DomainObjects;
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices.ExtensionMethods;
    using BelneVel.SignalConnection.Common;
    using BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Nodes;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;
    using XElement = System.Xml.Linq.XElement;

    public class StoredProjectData : IMpProjectData
    {
        private readonly IDeviceController controller;
        private readonly string defaultStorageName;
        private readonly string segmentsStorageName;
        
        private string[] taskNames;
        private IOConfigurations ioConfigurations;
        private string[] usedLibraries;

        private IMpConnectionData variablesConnectionData;
        private IMpConnectionData segmentsConnectionData;

        public StoredProjectData(IDeviceController controller, string defaultStorageName, string segmentsStorageName)
        {
            this.controller = controller;
            this.defaultStorageName = defaultStorageName;
            this.segmentsStorageName = segmentsStorageName;
            LoadGlobalDataFromController();
        }

        /// <summary>
        /// Part of the project-data contract; nothing in this class raises it, because the stored
        /// data is read only once.
        /// </summary>
        public event EventHandler TaskNamesChanged;

        /// <summary>
        /// Created lazily and cached; the segments property does the same with segmentsStorageName.
        /// </summary>
        public IMpConnectionData Variables { get { return variablesConnectionData ?? (variablesConnectionData = new StoredConnectionData(this, controller, defaultStorageName)); } }
        public IMpConnectionData Segments { get { return segmentsConnectionData ?? (segmentsConnectionData = new StoredConnectionData(this, controller, segmentsStorageName)); } }

        /// <summary>
        /// Throws on every read, so callers must not rely on data types from stored data.
        /// </summary>
        public IDictionary<string, IMpDataType> DataTypes { get { throw new NotSupportedException(); } }

        /// <summary>
        /// Gets the defined task names in the krc robot project 
        /// </summary>
        public IList<string> TaskNames { get { return taskNames; } }

        /// <summary>
        /// Gets the used libraries in the krc robot project 
        /// </summary>
        public IList<string> UsedLibraries { get { return usedLibraries; } }


        /// <summary>
        /// Gets the defined io configurations in the krc robot project 
        /// </summary>
        public IMpIOConfigurations IOConfiguration { get { return ioConfigurations; } }

        /// <summary>
        /// Gets the device controller of the stored data
        /// </summary>
        public IDeviceController Controller { get { return controller; } }

        /// <summary>
        /// Returns null when the property is absent or its value is null. Otherwise each string is
        /// parsed as XML, and only documents whose root element is IOConfiguration add an entry. If
        /// the StartByte, Length or SegmentId attribute is missing, int.Parse receives null and
        /// throws.
        /// </summary>
        private static IList<IMpIOConfiguration> GetIOConfigurationFromGroup(ISignalsGroup group, string name)
        {
            if (!group.ContainsProperty(name))
            {
                return null;
            }

            var xmlConfigurations = group.GetPropertyValue<string[]>(name);
            if (xmlConfigurations == null)
            {
                return null;
            }

            IList<IMpIOConfiguration> result = new List<IMpIOConfiguration>(xmlConfigurations.Length);
            foreach (var xmlConfiguration in xmlConfigurations)
            {
                var rootElem = XDocument.Parse(xmlConfiguration).Element("IOConfiguration");
                if (rootElem != null)
                {
                    result.Add(new MpIOConfiguration(GetAttribute(rootElem, "ResourceName"), 
                        GetAttribute(rootElem, "GroupName"),
                        GetAttribute(rootElem, "Comment"),
                        int.Parse(GetAttribute(rootElem, "StartByte")),
                        int.Parse(GetAttribute(rootElem, "Length")),
                        int.Parse(GetAttribute(rootElem, "SegmentId")), 
                        GetAttribute(rootElem, "TaskName")));
                }    
            }

            return result;
        }

        /// <summary>
        /// Returns null for a missing attribute rather than throwing, so optional text fields such
        /// as Comment can be absent.
        /// </summary>
        private static string GetAttribute(XElement element, string name)
        {
            var attr = element.Attribute(name);
            if (attr == null)
            {
                return null;
            }

            return attr.Value;
        }

        private void LoadGlobalDataFromController()
        {
            if (!controller.SignalGroups.Contains(defaultStorageName))
            {
                return;
            }

            var group = controller.SignalGroups[defaultStorageName];

            if (group.ContainsProperty("TaskNames"))
            {
                taskNames = group.GetPropertyValue<string[]>("TaskNames");
            }
            else
            {
                taskNames = null;
            }

            if (group.ContainsProperty("UsedLibraries"))
            {
                usedLibraries = group.GetPropertyValue<string[]>("UsedLibraries");
            }
            else
            {
                usedLibraries = null;
            }

            var inputConfigurations = GetIOConfigurationFromGroup(group, "InputConfigurations");
            var outputConfigurations = GetIOConfigurationFromGroup(group, "OutputConfigurations");

            // Built even when both lists are null, so IOConfiguration is non-null whenever the
            // storage group exists.
            ioConfigurations = new IOConfigurations(inputConfigurations, outputConfigurations);
        }
    }
}
