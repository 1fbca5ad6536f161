/*
 * Backs the export wizard pages: it builds a two-level check tree of ProjectNode objects from the
 * cell's controllers and physical objects, holds the target file path, and exports the checked
 * objects into a catalog file. The filter creates it and passes itself in, and path changes and
 * node check changes call back into the filter's FireStateChanged so the wizard buttons follow the
 * model. InitializeControllers must run before CanDoNext or Export read Nodes. Export records the
 * catalog name that the filter later uses for reloading.
 */
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using BelneVel.AtomsServices.CatalogServices;
using BelneVel.CoreUtil.Windows;
using BelneVel.MadaConfiguration.WorkVisual.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using KINEO = BelneVel.Atoms.KinematicMachine;
using ATOMS = BelneVel.Atoms;
using DEVICE = BelneVel.Atoms.Device;

namespace BelneVel.MadaConfiguration.WorkVisual.KinematicsExport
{
    public class KinematicsExportModel : NotifyPropertyChanged
    {
        /// <summary>
        /// AddMachines walks this collection of the cell, and Controllers exposes it.
        /// </summary>
        private readonly IDomainObjectList<DEVICE.IDeviceController> controllers;
        private readonly IEnumerable<DEVICE.IActiveDevice> notAssignedDevices;
        private readonly IServiceProvider serviceProvider;
        private string exportPath;
        private bool isExpanded;
        private string lastExportPath;
        private IObjectStore objectStore;
        private string resultMessage;

        public KinematicsExportModel(IServiceProvider serviceProvider, KinematicsExportFilter importExportFilter, ATOMS.ICell theCell, ExportTypeFilters filter)
        {
            this.Filter = importExportFilter;
            this.TheCell = theCell;
            this.VisibilityFilter = filter;
            this.serviceProvider = serviceProvider;

            controllers = theCell.DeviceControllers;
            // This is a deferred LINQ query that runs again on each enumeration, so it reflects
            // devices whose Controller is null at that moment, not at construction.
            notAssignedDevices = theCell.PhysicalObjects.OfType<DEVICE.IActiveDevice>().Where(x => x.Controller == null);
            // Filter and serviceProvider must already be set here, because the setter calls
            // Filter.FireStateChanged and the default path reads ObjectStore. In a new instance
            // lastExportPath is null, so the path starts as ExportedKinematicsCatalog.afc in the
            // solution's default directory.
            ExportPath = lastExportPath ?? (lastExportPath = CreateDefaultExportPath());
            ReplaceExistingObjects = true;
        }

        public IEnumerable<DEVICE.IDeviceController> Controllers
        {
            get { return controllers; }
        }

        public string ExportPath
        {
            get
            {
                return exportPath;
            }

            set
            {
                exportPath = value;
                // ShowReplaceExistingObjectsCheckBox is announced as well, because its value
                // depends on whether a file exists at the new path.
                this.FirePropertyChanged("ExportPath", "ShowReplaceExistingObjectsCheckBox");
                Filter.FireStateChanged();
            }
        }

        /// <summary>
        /// Set by Export from the exporter's result and null until an export succeeds.
        /// </summary>
        public string ExportedCatalogName { get; private set; }

        public bool IsExpanded
        {
            get { return isExpanded; }

            set
            {
                isExpanded = value;
                FirePropertyChanged("IsExpanded");
            }
        }

        /// <summary>
        /// Root nodes of the selection tree; null until InitializeControllers runs.
        /// </summary>
        public IList<ProjectNode> Nodes { get; set; }

        public bool ReplaceExistingObjects { get; set; }

        public string ResultMessage
        {
            get
            {
                return resultMessage;
            }

            set
            {
                // No notification is raised when the text is unchanged.
                if (resultMessage == value) return;
                resultMessage = value;
                FirePropertyChanged(() => ResultMessage);
            }
        }

        public string SelectInstructionText
        {
            get
            {
                // Uses the same flag order as the filter's FormatName: All first, then Machines,
                // then Tools; a filter with none of these throws.
                if ((VisibilityFilter & ExportTypeFilters.All) == ExportTypeFilters.All)
                    return Resources.SelectGenericElementsInstructions;
                if ((VisibilityFilter & ExportTypeFilters.Machines) == ExportTypeFilters.Machines)
                    return Resources.SelectElementsInstructions;
                if ((VisibilityFilter & ExportTypeFilters.Tools) == ExportTypeFilters.Tools)
                    return Resources.SelectToolElementsInstructions;

                throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// True when a file already exists at the path, so the page can offer to replace existing
        /// objects.
        /// </summary>
        public bool ShowReplaceExistingObjectsCheckBox => File.Exists(ExportPath);

        /// <summary>
        /// Taken from the service provider on first use and cached after that.
        /// </summary>
        internal IObjectStore ObjectStore => objectStore ?? (objectStore = (IObjectStore) serviceProvider.GetService(typeof (IObjectStore)));

        protected KinematicsExportFilter Filter { get; set; }
        protected ATOMS.ICell TheCell { get; set; }

        protected ExportTypeFilters VisibilityFilter { get; set; }

        public bool CanDoFinish()
        {
            try
            {
                // GetDirectoryName returns null for a null path or a root path and can throw for a
                // malformed one; both cases give false here.
                string directory = Path.GetDirectoryName(ExportPath);
                return directory != null && Directory.Exists(directory);
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool CanDoNext()
        {
            // True when any root node has at least one checked child.
            return Nodes != null && Nodes.Any(node => node.HasCheckedNodes);
        }

        public bool Export()
        {
            try
            {
                // Stored before the export runs, so it is kept even if the export fails.
                lastExportPath = ExportPath;
                IObjectStoreManager objectStoreManager = (IObjectStoreManager) serviceProvider.GetService(typeof (IObjectStoreManager));
                DomainObjectCatalogExporter domainObjectCatalogExporter = new DomainObjectCatalogExporter(
                    (IObjectStore) serviceProvider.GetService(typeof (IObjectStore)), objectStoreManager, ExportPath, ReplaceExistingObjects);
                IEnumerable<ATOMS.INamedDomainObject> namedDomainObjects = GetSelectedNamedDomainObjects();
                ExportedCatalogName = domainObjectCatalogExporter.ExportDomainObjects(namedDomainObjects);
            }
            catch (Exception e)
            {
                // Only this result code is turned into an exception with the localized permission
                // message; every other exception is rethrown unchanged.
                if (e.HResult == unchecked((int) 0x80040E09)) // permission denied: catalog is protected against overwriting
                    throw new Exception(Resources.PermissionDenied);
                
                throw;
            }
            // Failure is reported only by throwing, so reaching this line means the export
            // succeeded.
            ResultMessage = string.Format(Resources.KineamticsExportResultMessage, Resources.SuccessFullString, Environment.NewLine, ExportPath);
            return true;
        }

        public void InitializeControllers()
        {
            Nodes = new List<ProjectNode>();
            // Machines add one node per controller plus an unassigned-devices node; Tools add one
            // node for the cell's other physical objects. With both flags set, both groups appear.
            if ((VisibilityFilter & ExportTypeFilters.Machines) == ExportTypeFilters.Machines)
            {
                AddMachines();
                AddNotAssignedMachines();
            }

            if ((VisibilityFilter & ExportTypeFilters.Tools) == ExportTypeFilters.Tools)
            {
                AddPhysicalObjects();
            }
        }

        public void InitializeControllers(object[] parameters)
        {
            // Rebuilds the whole tree, and every node starts checked because ProjectNode starts
            // checked.
            InitializeControllers();
            if (parameters != null)
            {
                foreach (object parsObject in parameters)
                {
                    ATOMS.INamedDomainObject selectedObject = parsObject as ATOMS.INamedDomainObject;
                    if (selectedObject != null)
                    {
                        foreach (ProjectNode controllerNode in this.Nodes)
                        {
                            if (controllerNode.Nodes != null)
                            {
                                foreach (ProjectNode deviceNode in controllerNode.Nodes)
                                {
                                    ATOMS.INamedDomainObject deviceObject = deviceNode.Tag as ATOMS.INamedDomainObject;
                                    if (deviceObject != null)
                                    {
                                        // Each INamedDomainObject in parameters resets every
                                        // device node by name, so when several are given the last
                                        // one decides. For example, parameters [A, B] leave only
                                        // the nodes named B checked, and A's node ends unchecked.
                                        deviceNode.Checked = deviceObject.Name == selectedObject.Name;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private void AddMachines()
        {
            foreach (DEVICE.IDeviceController controller in controllers)
            {
                // Controllers without active devices get no node, while a controller whose active
                // devices are not kinematic machines still gets a node with no children.
                if (controller.ActiveDevices.Count > 0)
                {
                    ProjectNode controllerNode = new ProjectNode(null)
                    {
                        Nodes = new List<ProjectNode>(),
                        NodeName = controller.DefaultName(),
                        Icon = DefaultImageAttribute.GetValue(controller)
                    };
                    // Check changes on the controller node reach the filter, so Next is evaluated
                    // again.
                    controllerNode.PropertyChanged += KinematicsExportModelPropertyChanged;

                    foreach (ProjectNode node in controller.ActiveDevices.OfType<KINEO.IKinematicMachine>().Select(device => new ProjectNode(controllerNode)
                    {
                        Icon = DefaultImageAttribute.GetValue(device),
                        NodeName = device.DefaultName(),
                        Tag = device
                    }))
                    {
                        controllerNode.Nodes.Add(node);
                    }
                    Nodes.Add(controllerNode);
                }
            }
        }

        private void AddNotAssignedMachines()
        {

            // The group is added when any device lacks a controller, but only kinematic machines
            // among those devices become children.
            if (notAssignedDevices.Any())
            {
                ProjectNode notAssignedNode = new ProjectNode(null)
                {
                    Nodes = new List<ProjectNode>(),
                    NodeName = Resources.UnassignedActiveDevices,
                    Icon = Resources.UnassignedActiveDevicesIcon,                    
                };

                foreach (ProjectNode node in notAssignedDevices.OfType<KINEO.IKinematicMachine>()
                    .Select(notAssignedDevice => new ProjectNode(notAssignedNode)
                    {
                        Icon = DefaultImageAttribute.GetValue(notAssignedDevice),
                        NodeName = notAssignedDevice.DefaultName(),
                        Tag = notAssignedDevice
                    }))
                {
                    notAssignedNode.Nodes.Add(node);
                }
                Nodes.Add(notAssignedNode);
            }
        }

        private void AddPhysicalObjects()
        {
            ProjectNode cellNode = new ProjectNode(null)
            {
                Nodes = new List<ProjectNode>(),
                NodeName = TheCell.DefaultName(),
                Icon = DefaultImageAttribute.GetValue(TheCell)
            };
            // Every physical object of the cell except kinematic machines is listed under the cell
            // node.
            foreach (ATOMS.PhysicalObject.IPhysicalObject physObj in TheCell.PhysicalObjects.Where(o => !(o is KINEO.IKinematicMachine)))
            {
                ProjectNode node = new ProjectNode(cellNode)
                {
                    Icon = DefaultImageAttribute.GetValue(physObj),
                    NodeName = physObj.DefaultName(),
                    Tag = physObj
                };

                cellNode.PropertyChanged += KinematicsExportModelPropertyChanged;
                cellNode.Nodes.Add(node);
            }
            // The cell node is added even when the cell has no such objects.
            Nodes.Add(cellNode);
        }



        private string CreateDefaultExportPath()
        {
            string fileName = String.Format("{0}{1}", "ExportedKinematicsCatalog", ".afc");
            return Path.Combine(ObjectStore.Configuration.DefaultSolutionDirectory, fileName);
        }

        private IEnumerable<ATOMS.INamedDomainObject> GetSelectedNamedDomainObjects()
        {
            List<ATOMS.INamedDomainObject> selectedObject = new List<ATOMS.INamedDomainObject>();
            foreach (ProjectNode controllerNode in Nodes.Where(node => node.HasCheckedNodes))
            {
                // Only children whose Checked is true are taken, and a null state counts as
                // unchecked; each Tag is cast to INamedDomainObject.
                selectedObject.AddRange(controllerNode.Nodes.Where(deviceNode => deviceNode.Checked.GetValueOrDefault(false)).Select(deviceNode => (ATOMS.INamedDomainObject) deviceNode.Tag));
            }
            return selectedObject;
        }

        private void KinematicsExportModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Which property changed is not checked; any change raises StateChanged.
            Filter.FireStateChanged();
            
        }
    }
}
