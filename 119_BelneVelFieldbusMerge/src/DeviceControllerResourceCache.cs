using System.Collections.Generic;
using System.Linq;

using BelneVel.Atoms.Device;

namespace BelneVel.FieldbusMerge
{
    /// <summary>
    /// Caches each key's resource list for the life of this instance. Later changes on the
    /// controller are not picked up.
    /// </summary>
    class DeviceControllerResourceCache
    {
        private readonly IDeviceController controller;
        private readonly Dictionary<string, IList<IResourceListElement>> dic;

        public DeviceControllerResourceCache(IDeviceController controller)
        {
            this.controller = controller;
            this.dic = new Dictionary<string, IList<IResourceListElement>>();
        }

        public IList<IResourceListElement> GetResources(string key)
        {
            IList<IResourceListElement> result;
            // A key that has not been cached yet must exist in controller.Resources.
            if (this.dic.TryGetValue(key, out result))
            {
                return result;
            }
            else
            {
                // retrieve the resources from the CONTROLLER, i.e the entire app scope includes switch scope AND
                // data set scope ( and removes duplicates ) instead of calling 
                // IssignalsSelectionViewModel.GetResourceSelectionCollection which returns the concatenation of
                // these two scopes where the data set ones shadow the switch ones if the same name exists in both
                result = this.controller.Resources[key].Items.ToList();
                            
                this.dic.Add(key, result);

                return result;
            }
            

        }
    }
}
