using System;
using Syritia.Components;
using Syritia.Components.Design;
using Syritia.Components.Internal;
using Syritia.ObjectStoreUI.Views;

namespace Syritia.ObjectStoreViews
{
    /// <summary>
    /// This view shows the objects found in an object store.
    /// </summary>
    /// <remarks>
    /// <para>The view supports a single object store. Use one of the structure providers methods to
    /// set the object store with which the view works.
    /// </para>
    /// <para>The interface <see cref="Syritia.ObjectStoreUI.ISolutionServices"/> must be set with the 
    /// service provider for correct object store handling of the view. This is done by the 
    /// function <see cref="Syritia.ObjectStoreUI.ObjectStoreUIServices.SetSolutionServices"/> . It is 
    /// important, that the right service provider (Syritia.ObjectStore.SYRITIA_ObjectStore) is used. 
    /// Otherwise the catalog view does not show all available object types.
    /// </para>
    /// </remarks>
    [Obsolete("Use Syritia.ObjectStoreUI.Views.CatalogView class.")]
    [SyritiaComponentConfiguration("Syritia.ObjectStoreViews.CatalogViews", typeof(CatalogViewAdvConfiguration))]
    [Syritia.Components.Internal.SyritiaSuppressMessage("Syritia.Localization", "SYRITIA1000:NotLocalizable")]
    public class CatalogViewAdv : CatalogView
    {
        /// <summary>
        /// Creates a new instance of <see cref="Syritia.ObjectStoreViews.CatalogViewAdv"/>-class.
        /// </summary>
        /// <remarks>
        /// Do not use the constructor directly. Use the function <see cref="Syritia.UIFramework.ISyritiaUIFrameworkViews.CreateView"/> 
        /// for object creation.
        /// </remarks>
        public CatalogViewAdv()
        {
        }
    }
}
