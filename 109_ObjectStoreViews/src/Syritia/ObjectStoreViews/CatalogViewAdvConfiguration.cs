namespace Syritia.ObjectStoreViews
{
    using System;
    using System.Xml.Serialization;

    using Syritia.ObjectStoreUI.Views;

    /// <summary>
    /// This view shows the objects found in a SYRITIA_ObjectStore.
    /// </summary>
    /// <remarks>
    /// <para>The view supports a single SYRITIA_Objectsstore.  Use one of the structure 
    /// providers methods to set the object store with which the view works.
    /// </para>
    /// <para>The interface <see cref="ISolutionServices"/> must be set with
    /// the service proviver for correct object store handling of the view. This is done by
    /// the function <see cref="ObjectStoreUIServices.SetSolutionServices"/>. It is important, 
    /// that the right service provider (Syritia.ObjectStore.SYRITIA_ObjectStore) is used. Otherwise 
    /// the catalog view does not show all available object types.
    /// </para>
    /// </remarks>
    [Obsolete("Use Syritia.ObjectStoreUI.Views.CatalogViewConfiguration class.")]
    [XmlRoot("CatalogViewAdv")]
    public class CatalogViewAdvConfiguration : CatalogViewConfiguration
    {
    }
}
