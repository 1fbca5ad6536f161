/*
 * Accepts a catalog only if its runtime type has a non-empty ConnectionString property and its
 * ContentType matches a fixed marker.
 */
using System.Reflection;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreUI.StructureProvider;

namespace BelneVel.TreeViews.StructureProviders
{
    public class MachineCatalogCheck : ICatalogCheck
    {
        public bool CanHandle(ICatalog catalog)
        {
            return IsProtoMachineCatalog(catalog);
        }

        private bool IsProtoMachineCatalog(ICatalog catalog)
        {
            // GetProperty returns null when the runtime type has no public property of this name.
            PropertyInfo property = (catalog.GetType()).GetProperty("ConnectionString");
            if (property == null)
            {
                return false;
            }
            // Formatting turns a null value into an empty string, so null and empty both reject.
            if (string.IsNullOrEmpty(string.Format("{0}", property.GetValue(catalog))))
            {
                return false;
            }
            return catalog.ContentType == "#KCAT#";
        }
    }
}
