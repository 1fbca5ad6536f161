using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;

namespace BelneVel.PropertyGridWrappers.Common.SafetyId
{
    public partial class SafetyIdProvider
    {
        /// <summary>
        /// The store the controller lives in; null for a controller outside any store.
        /// </summary>
        private IObjectStore ObjectStore => (this.deviceController as IObject)?.Root?.ObjectManager as IObjectStore;
    }
}
