/*
 * Looks up a catalog in the solution by the Catalog name, then searches it depth-first for the
 * object whose name equals Source. Only device controllers are added, through
 * AddDeviceControllerToCellCommand into the cell of a new AtomsServicesComponent. A missing
 * catalog, a missing object or any other object type is logged at info level, and the step returns
 * without an error.
 */
using System;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands.Implementation;
using BelneVel.CoreUtil.Logging;
using System.Xml.Serialization;

namespace BelneVel.AtomsServices.ProjectTemplatesHandling
{
    [Serializable]
    [XmlInclude(typeof(AddObjectFromCatalogAction))]
    public class AddObjectFromCatalogAction : Action
    {
        [XmlAttribute]
        public string Catalog { get; set; }

        public override void Execute(IObjectStore objectStore, IServiceProvider serviceProvider)
        {
            ICatalog catalog = null;

            // Catalog keys are compared with the invariant culture, ignoring case, and the first
            // matching key wins.
            foreach (var item in objectStore.Solution.Catalogs)
            {
                if (item.Key.Equals(Catalog, StringComparison.InvariantCultureIgnoreCase))
                {
                    catalog = item.Value;
                    break;
                }
            }

            if (catalog == null)
            {
                DebugLogger.WriteInfo("General", "Catalog " + Catalog + " was not found in the solution");
                return;
            }

            var obj = GetObject(catalog, Source);

            if (obj == null)
            {
                DebugLogger.WriteInfo("General", "The object " + Source + " was not found in the catalog " + catalog.Name);
                return;
            }

            if (obj is IDeviceController)
            {
                var addControllerCmd = new AddDeviceControllerToCellCommand(objectStore);

                // The command receives a clipboard descriptor of the found object, not the object
                // itself, and its parent cell is set before Execute runs.
                addControllerCmd.ObjectDescriptor = objectStore.ClipboardManager.GetDescriptor(obj);
                addControllerCmd.ParentCell = new AtomsServicesComponent(objectStore).TheCell;
                addControllerCmd.Execute();
            }
            else
            {
                DebugLogger.WriteInfo("General", "Objects Of Type " + obj.InterfaceType + " cannot be added to project!");
                return;
            }
        }

        /// <summary>
        /// Each child's name is checked before the search descends into that child when it is a
        /// folder, so the first match in walk order wins. For example, with children [folder A
        /// containing X, X], the X inside A is returned.
        /// </summary>
        static IObject GetObject(IFolder folder, string objectName)
        {
            IObject res = null;
            foreach (var item in folder.Children)
            {
                // CompareTo is case-sensitive and culture-aware, unlike the case-insensitive
                // catalog key match above.
                if (item.Name.CompareTo(objectName) == 0)
                {
                    return item;
                }

                if (item is IFolder)
                {
                    res = GetObject(item as IFolder, objectName);
                    if (res != null)
                    {
                        return res;
                    }
                }
            }

            return res;
        }
    }
}
