/*
 * Reads and writes named properties on the root of the controller's working object-store project,
 * which is looked up again on every call. The reader returns null when there is no working
 * project, the property is absent, or its value's text is empty. The writer extends the reader and
 * reports whether a working project was there to write to.
 */
#region Using Directives

using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.FieldbusMerge.ModelConnections;

#endregion Using Directives

namespace BelneVel.FieldbusMerge
{
    class ObjectStorePropertyReaderWriter
        : ObjectStorePropertyReader, IPropertyReaderWriter
    {
        private readonly IDeviceController controller;

        public ObjectStorePropertyReaderWriter(IDeviceController controller)
            : base(controller)
        {
            this.controller = controller;
        }

        #region IPropertyReaderWriter Members

        /// <summary>
        /// The result only says whether a working project was present; it is true once
        /// SetPropertyValue on the root has returned.
        /// </summary>
        public bool SetPropertyValue(string propertyName, string propertyValue)
        {
            var workingProject = this.controller.GetService<Syritia.ObjectStore.IObjectStore>().Solution.WorkingProject;
            if (workingProject != null)
            {
                workingProject.Root.SetPropertyValue(propertyName, propertyValue);
                return true;
            }
            return false;
        }

        #endregion
    }

    class ObjectStorePropertyReader : IPropertyReader
    {
        private readonly IDeviceController controller;

        public ObjectStorePropertyReader(IDeviceController controller)
        {
            this.controller = controller;
        }

        #region IPropertyReader Members

        public string GetPropertyValue(string propertyName)
        {
            var workingProject = this.controller.GetService<Syritia.ObjectStore.IObjectStore>().Solution.WorkingProject;
            if (workingProject != null)
            {
                var workingProjectRoot = workingProject.Root;
                if (!workingProjectRoot.ContainsProperty(propertyName))
                {
                    return null;
                }

                // Empty text becomes null, so callers see an empty property the same way as an
                // absent one.
                string result = workingProjectRoot.GetProperty(propertyName).Value.ToString();
                if (!string.IsNullOrEmpty(result))
                {
                    return result;
                }
            }
            return null;
        }

        #endregion
    }
}
