using System;
using Syritia.Fdt.Services.FdtNodes;
using Syritia.Fdt.Container;
using Syritia.ObjectStoreUI.StructureProvider;
using Syritia.Components.Design;
using Syritia.Components;

namespace Syritia.Fdt.Services {
    /// <summary>
    /// This class is a structure provider, also called a children provider.
    /// This class return Fdt tree's Root node and manage it's children.
    /// </summary>
    [SyritiaComponentService(typeof (IStructureProvider))]
    [SyritiaComponentService(typeof (IFdtService))]
    public class StructureProvider : SyritiaComponent, IServiceProvider {
       #region IServiceProvider Members

        /// <summary>
        /// Both service types resolve to the same provider instance; any other type yields null.
        /// </summary>
        object IServiceProvider.GetService(Type serviceType) {
            object result = null;
            if (serviceType == typeof(IStructureProvider)) {
                result = FdtStructureProvider;
            }
            if (serviceType == typeof(IFdtService)) {
                result = FdtStructureProvider;
            }
            return result;
        }

        #endregion

        //holds the created structure provider until the last reference to this class is removed
        private IStructureProvider sp;

        //this property may be used by other components (a reference to this object is acquired from the object store )
        public IStructureProvider FdtStructureProvider {
            // Created once on first access, and the Site is copied only then, so a later change of
            // this component's Site does not reach the provider.
            get {
                if (sp == null) {
                    sp = new FDTStructureProvider();
                    //here it has the site from this IServiceProvider 
                    sp.Site = Site;                   
                }
                return sp;
            }
        }
    }
}
