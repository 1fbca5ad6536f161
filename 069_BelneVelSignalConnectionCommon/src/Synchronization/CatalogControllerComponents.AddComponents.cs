using System.Collections.Generic;
using Syritia.ObjectStore.Model;
using BelneVel.Atoms.Device;

namespace BelneVel.SignalConnection.Common.Synchronization
{
    internal partial class CatalogControllerComponents
    {
        /// <summary>
        /// Collects the controller components of a catalog tree in catalog order, descending into folders.
        /// </summary>
        private void AddComponents(IList<IObject> children)
        {
            foreach (var child in children)
            {
                var component = child as IControllerComponent;
                if (component != null)
                {
                    this.catalogControllerComponents.Add(component);
                }

                var composite = child as IComposite;
                if (composite != null && composite.Children != null)
                {
                    this.AddComponents(composite.Children);
                }
            }
        }
    }
}
