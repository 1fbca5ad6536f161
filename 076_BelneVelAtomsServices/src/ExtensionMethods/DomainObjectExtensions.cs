using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using JetBrains.Annotations;
using ImageSource = System.Windows.Media.ImageSource;

using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.AtomsServices.ExtensionMethods
{
    /// <summary>
    /// Helpers over object-store domain objects: icons, custom properties, services, catalog origin
    /// (path, version, name) and display names.
    /// </summary>
    public static class DomainObjectExtensions
    {
        /// <summary>
        /// Names of the custom properties that record where a taken-over object came from; changing
        /// these strings orphans values already stored on existing objects.
        /// </summary>
        public const string OriginalCatalogPathName = "OriginalCatalogPath";
        public const string OriginalCatalogVersionName = "OriginalCatalogVersion";
        public const string OriginalName = "OriginalName";

        /// <summary>
        /// Gets the default icon from a domain object and converts it to an ImageSource
        /// </summary>
        /// <param name="domainObject">the domain Object</param>
        /// <returns>returns the converted icon</returns>
        public static ImageSource GetImageSource(this INamedDomainObject domainObject)
        {
            Icon icon = GetIcon(domainObject);
            if (icon != null)
            {
                // Default size is 48 by 48 pixels.
                return ToImageSource(icon, 48, 48);
            }
            return null;
        }

        /// <summary>
        /// Gets the default icon from a domain object and converts it to an ImageSource
        /// </summary>
        /// <param name="domainObject">the domain Object</param>
        /// <returns>returns the converted icon</returns>
        public static ImageSource GetImageSource(this INamedDomainObject domainObject, int width, int height)
        {
            Icon icon = GetIcon(domainObject);
            if (icon != null)
            {
                return ToImageSource(icon, width, height);
            }
            return null;
        }

        /// <summary>
        /// Gets the default icon from a domain object
        /// </summary>
        /// <param name="domainObject">the domain Object</param>
        /// <returns>returns the converted icon</returns>
        public static Icon GetIcon(this INamedDomainObject domainObject)
        {
            // A null object yields no icon rather than throwing, so both GetImageSource overloads
            // return null for it.
            if (domainObject == null) return null;
            object imageAttributeValue = DefaultImageAttribute.GetValue(domainObject);
            // The attribute value can be an ImageItem wrapping the image; unwrap it so the Icon
            // check below sees the image itself.
            if (imageAttributeValue is ImageItem)
            {
                imageAttributeValue = ((ImageItem)imageAttributeValue).Image;
            }
            // Any value that is not an Icon, for example a non-icon image, gives null.
            Icon icon = imageAttributeValue as Icon;
            return icon;
        }

        /// <summary>
        /// Checks whether domainObject object has an assigned icon
        /// </summary>
        /// <param name="domainObject">the domain Object</param>
        /// <returns>returns a bool</returns>
        public static bool HasIcon(this INamedDomainObject domainObject)
        {
            if (domainObject == null) return false;
            string iconName = DefaultImageAttribute.GetName(domainObject);
            // The image name equals the type's full name when no icon was assigned, so only a
            // differing name counts as an icon.
            return !domainObject.GetType().FullName.Equals(iconName);
        }

        /// <summary>
        /// The icon is rebuilt at the requested size before its handle is converted, so the bitmap
        /// has exactly width by height pixels.
        /// </summary>
        private static ImageSource ToImageSource(Icon icon, int width, int height)
        {
            //Create bitmap from icon
            icon = new Icon(icon, Convert.ToInt32(width), Convert.ToInt32(height));
            return Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
        }

        /// <summary>
        /// Checks whether the specified DomainObject contains the specified property.
        /// </summary>
        /// <param name="domainObject"> The DomainObject. </param>
        /// <param name="propertyName"> The property to check. </param>
        /// <returns>
        /// True if the specified DomainObject contains the specified property, otherwise false.
        /// </returns>
        public static bool ContainsProperty(this IDomainObject domainObject, string propertyName)
        {
            // Only composites can hold properties; any other object, or null, reports false
            // instead of throwing.
            IComposite composite = domainObject as IComposite;
            return (composite != null && composite.ContainsProperty(propertyName));
        }

        /// <summary>
        /// Creates a new DomainObject property of type T. If the specified DomainObject already contains 
        /// a property with the specified name, the property will be overwritten. 
        /// 
        /// </summary>
        /// <typeparam name="T"> The type of the property </typeparam>
        /// <param name="domainObject"> The DomainObject for which the new property shall be created. </param>
        /// <param name="propertyName"> The name of the new property. </param>
        /// <param name="value"> The value of the new property. </param>
        /// <returns>
        /// The new property (<see cref="IProperty"/> <see cref="IProperty{T}"/>).
        /// </returns>
        public static IProperty CreateProperty<T>(this IDomainObject domainObject, string propertyName, T value)
        {
            IComposite composite = domainObject as IComposite;
            // Null is not IComposite either, so a null object also throws here.
            if (!(domainObject is IComposite))
            {
                throw new InvalidOperationException("The specified object cannot contain properties.");
            }
            return CreateProperty<T>(composite, propertyName, value);
        }

        /// <summary>
        /// Retrieves the value of the private property with the specified name. If the DomainObject does not contain
        /// a private property with the specified name, an exception is thrown. The value of the private property
        /// is either an object of type string, int, double, byte, or serializable enum.
        /// 
        /// </summary>
        /// <typeparam name="T"> The type of the value. </typeparam>
        /// <param name="domainObject"> The DomainObject which contains the private property. </param>
        /// <param name="propertyName"> The name of the requested private property. </param>
        /// <returns>
        /// The value of the property which is of type <c>Object</c>.
        /// </returns>
        public static T GetPropertyValue<T>(this IDomainObject domainObject, string propertyName)
        {
            IComposite composite = domainObject as IComposite;
            if (!(domainObject is IComposite))
            {
                throw new InvalidOperationException("The specified object cannot contain properties.");
            }
            // The indexer result is cast, so a child with this name that is not a property is
            // reported the same as a missing one.
            IProperty property = composite[propertyName] as IProperty;
            if (property == null)
            {
                throw new PropertyNotFoundException(string.Format("The specified name '{0}' does not reference a private property.", propertyName));
            }
            // The cast throws InvalidCastException when the stored value is not a T.
            return (T)property.Value;
        }

        /// <summary>
        /// Sets the value of the private property with the specified name. 
        /// </summary>
        /// <param name="domainObject"> The DomainObject. </param>
        /// <param name="propertyName"> The name of the private property. </param>
        /// <param name="value"> The new value of the property. </param>
        public static void SetProperty(this IDomainObject domainObject, string propertyName, object value)
        {
            // Goes through CreateProperty with object, so an existing property is overwritten and
            // a type clash replaces it.
            CreateProperty<object>(domainObject, propertyName, value);
        }

        /// <summary>
        /// Deletes the property with the specified name. 
        /// </summary>
        /// <param name="domainObject"> The DomainObject. </param>
        /// <param name="propertyName"> The name of the property. </param>
        public static void DeleteProperty(this IDomainObject domainObject, string propertyName)
        {
            IComposite composite = domainObject as IComposite;
            // Missing properties and non-composites are ignored silently.
            if (composite == null || !composite.ContainsProperty(propertyName)) return;
            IObject property = composite[propertyName];
            if (property == null) return;
            composite.Remove(property);
            // Refresh the default name if needed (quick and dirty)
            domainObject.SetDefaultName(domainObject.DefaultName());
        }

        /// <summary>
        /// Returns null when the object is not a composite or its root is not managed by an
        /// IObjectStore.
        /// </summary>
        public static T GetService<T>(this IDomainObject domainObject) where T : class
        {
            var composite = domainObject as IComposite;
            IObjectStore objectStore = null;
            if (composite != null)
            {
                objectStore = composite.Root.ObjectManager as IObjectStore;
            }

            if (objectStore != null)
            {
                // The store is handed back directly when it is itself the requested service, since
                // it does not offer itself through GetService.
                if (typeof(T) != typeof(IObjectStore))
                {
                    return objectStore.GetService<T>();
                }
                else
                {
                    return (T)objectStore;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the name of the catalog this object is taken over from.
        /// </summary>
        /// <param name="domainObject">An<see cref="IDomainObject"/> element from the OSS.</param>
        /// <returns>The name of the original catalog.</returns>
        public static string GetOriginalCatalogName(this IDomainObject domainObject)
        {
            if (domainObject == null)
            {
                return null;
            }

            var module = domainObject as IDomainModule;
            if (module != null)
            {
                // A module with a source catalog takes its catalog from the module type; the
                // stored path property is only the fallback.
                if (module.ModuleType != null && !string.IsNullOrEmpty(module.ModuleType.SourceCatalogName))
                {
                    return module.ModuleType.SourceCatalogName;
                }
            }

            if (!domainObject.ContainsProperty(OriginalCatalogPathName))
            {
                return null;
            }

            string originalCatalogPath = domainObject.GetPropertyValue<string>(OriginalCatalogPathName);
            // The catalog name is the first non-empty path segment, e.g. "/Cat/Folder/Item" gives
            // "Cat". An empty or slash-only path makes this index throw.
            string originalCatalogName = originalCatalogPath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries)[0];
            return originalCatalogName;
        }

        /// <summary>
        /// Returns the version of the catalog this object is taken over from.
        /// </summary>
        /// <param name="domainObject">An<see cref="IDomainObject"/> element from the OSS.</param>
        /// <returns>The version of the original catalog.</returns>
        public static Version GetOriginalCatalogVersion(this IDomainObject domainObject)
        {
            if (domainObject == null)
            {
                return null;
            }

            var module = domainObject as IDomainModule;
            if (module != null)
            {
                if (module.ModuleType != null && !string.IsNullOrEmpty(module.ModuleType.SourceCatalogName))
                {
                    // The module type's version wins only when it also names a source catalog,
                    // matching GetOriginalCatalogName.
                    return module.ModuleType.Version;
                }
            }

            if (domainObject.ContainsProperty(OriginalCatalogVersionName))
            {
                var version = domainObject.GetPropertyValue<Version>(OriginalCatalogVersionName);
                return version;
            }

            // Lastly, an object still inside a catalog uses that catalog's version.
            var catalog = domainObject.Root() as ICatalog;
            if (catalog != null)
            {
                return catalog.Version;
            }

            return null;
        }

        /// <summary>
        /// Retrieves the original catalog element of this <see cref="IDomainObject"/>.
        /// In case of a module this is the object <see cref="IDomainModule.ModuleType"/> points to.
        /// When the <see cref="OriginalCatalogPathName"/> property is present it will be used to retrieve
        /// the original catalog element.
        /// </summary>
        /// <returns>The original <see cref="IDomainObject"/> or null if the object isn't originally from a catalog.</returns>
        public static IDomainObject GetOriginalCatalogElement(this IDomainObject domainObject)
        {
            // The store is fetched before the null check; for a module or a stored path it must be
            // non-null, or the lookups below throw.
            IObjectStore objectStore = domainObject.GetService<IObjectStore>();
            if (domainObject == null)
            {
                return null;
            }

            var module = domainObject as IDomainModule;
            if (module != null)
            {
                if (module.ModuleType != null && !string.IsNullOrEmpty(module.ModuleType.SourceCatalogName))
                {
                    // For modules the original is the subject the object manager links to this
                    // object.
                    return objectStore.DomainObjectManager.GetSubject(domainObject);
                }
            }

            if (domainObject.ContainsProperty(OriginalCatalogPathName))
            {
                var originalCatalogPath = domainObject.GetPropertyValue<string>(OriginalCatalogPathName);
                return objectStore.DomainObjectManager.GetDomainObject(originalCatalogPath);
            }
            return null;
        }


        /// <summary>
        /// Retrieves the ICatalog of this <see cref="IDomainObject"/>.
        /// </summary>
        /// <returns>The <see cref="ICatalog"/> or null if the object isn't from a catalog.</returns>
        public static ICatalog GetCatalog(this IDomainObject domainObject)
        {
            var catalogName = domainObject.GetOriginalCatalogName();
            return domainObject.GetCatalog(catalogName);
        }

        /// <summary>
        /// Retrieves the ICatalog of this <see cref="IDomainObject"/>.
        /// </summary>
        /// <returns>The <see cref="ICatalog"/> or null if the object isn't from a catalog.</returns>
        public static ICatalog GetCatalog(this IDomainObject domainObject, string catalogName)
        {
            ICatalogService catalogService = domainObject.GetService<ICatalogService>();
            if (!string.IsNullOrEmpty(catalogName) && catalogService != null)
            {
                return catalogService.GetCatalog(catalogName);
            }
            return null;
        }

        /// <summary>
        /// Gets the name of the product series from the from the IActiveDevice.
        /// </summary>
        /// <param name="domainObject">An <see cref="IDomainObject"/> element from the Object Store</param>
        /// <returns>Returns the ProductName of the product series from the IProductData interface</returns>
        [NotNull]
        public static string GetProductName([NotNull] this IDomainObject domainObject)
        {
            if(domainObject == null) { throw new ArgumentNullException(nameof(domainObject)); }

            IActiveDevice device = domainObject as IActiveDevice;
            return device?.ProductName;
        }

        /// <summary>
        /// Gets the original name of an object.
        /// </summary>
        /// <param name="domainObject">An <see cref="IDomainObject"/> element from the Object Store</param>
        /// <returns>Returns the original name of the object</returns>
        public static string GetOriginalName(this IDomainObject domainObject)
        {
            IDomainObject catalogDomainObject = GetOriginalCatalogElement(domainObject);
            if (catalogDomainObject != null)
            {
                // Get default name from catalog and if null from object store
                return DefaultNameAttribute.GetValue(catalogDomainObject, CultureInfo.CurrentUICulture);
            }
            if (!domainObject.ContainsProperty(OriginalName))
            {
                return null;
            }
            string originalName = domainObject.GetPropertyValue<string>(OriginalName);
            return originalName;
        }

        /// <summary>
        /// Gets the custom name of an object.
        /// </summary>
        /// <param name="domainObject">An <see cref="IDomainObject"/> element from the Object Store</param>
        /// <param name="includeOriginalName">if null, the original name is obtained from relevant catalogue using <see cref="GetOriginalName"/></param>
        /// <returns>Custom name of the object</returns>
        [NotNull]
        public static string GetCustomDisplayName([NotNull] this IDomainObject domainObject, bool includeOriginalName = true)
        {
            if(domainObject == null) { throw new ArgumentNullException(nameof(domainObject)); }

            var originalName = domainObject.GetOriginalName();
            var name = DefaultNameAttribute.GetValue(domainObject, CultureInfo.CurrentCulture);
            var additionalTreeName = domainObject.GetAdditionalTreeName();
            var displayName = name;

            // An additional tree name takes precedence, and then the original name is never
            // appended.
            if (!string.IsNullOrEmpty(additionalTreeName))
            {
                displayName += " (" + additionalTreeName + ")";
            }
            else if (includeOriginalName && !string.IsNullOrEmpty(originalName) &&
                     !name.StartsWith(originalName))
            {
                displayName += " (" + originalName + ")";
            }
            return displayName;
        }

        /// <summary>
        /// Depth-first, pre-order: each folder is yielded before its own subfolders. Non-folder
        /// children are not descended into.
        /// </summary>
        public static IEnumerable<IFolder> GetAllSubFolder(this IComposite folder)
        {
            foreach (IObject child in folder.Children)
            {
                if (child is IFolder)
                {
                    yield return (IFolder)child;

                    foreach (var subFolderElement in GetAllSubFolder((IFolder)child))
                    {
                        yield return subFolderElement;
                    }
                }
            }
        }

        /// <summary>
        /// Direct children come first, then children of every nested folder in GetAllSubFolder
        /// order.
        /// </summary>
        public static IEnumerable<T> GetChildrenOfType<T>(this IComposite folder, bool includeSubFolder) where T : class
        {
            foreach (var child in folder.GetChildren<T>())
            {
                yield return child;
            }

            if (includeSubFolder)
            {
                foreach (var subFolderElement in folder.GetAllSubFolder())
                {
                    foreach (var child in subFolderElement.GetChildren<T>())
                    {
                        yield return child;
                    }
                }
            }
        }

        /// <summary>
        /// Stores the path information pointing to the original catalog element in in the object.
        /// This should be called whenever a taken-over element has been modified in a way that it
        /// will diverge from the original.
        /// </summary>
        /// <param name="domainObject"></param>
        /// <param name="catalogPath"></param>
        public static void PersistOriginalCatalogPath(this IDomainObject domainObject, string catalogPath)
        {
            if (domainObject == null)
            {
                return;
            }

            // Null paths and paths under "/clpcat" (any case) are never recorded.
            if (catalogPath == null || catalogPath.StartsWith("/clpcat", StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            // Only project objects or objects without a parent get the path; it overwrites any
            // earlier value.
            if (domainObject.IsProjectObject() || domainObject.Parent == null)
            {
                domainObject.CreateProperty(OriginalCatalogPathName, catalogPath);
            }
        }

        /// <summary>
        /// Stores the path information pointing to the original catalog a taken-over element results from.
        /// In contrast to the actual original element, the catalog itself does not change.
        /// </summary>
        /// <param name="domainObject"></param>
        /// <param name="version"></param>
        public static void PersistOriginalCatalogVersion(this IDomainObject domainObject, Version version)
        {
            if (domainObject == null)
            {
                return;
            }

            // Project objects always overwrite the version; other objects get it only once, when
            // none is stored yet.
            if (domainObject.IsProjectObject() || !domainObject.ContainsProperty(OriginalCatalogVersionName))
            {
                domainObject.CreateProperty(OriginalCatalogVersionName, version);
            }
        }

        /// <summary>
        /// Stores a the default name of an original catalog module to facilitate showing the original name once it's diverged from that original.
        /// If possible, it will refer to the element in it's original catalog when retrieving the original name.
        /// </summary>
        /// <param name="domainObject"></param>
        /// <param name="originalObject"></param>
        public static void PersistOriginalName(this IDomainObject domainObject, IDomainObject originalObject)
        {
            if (domainObject == null)
            {
                return;
            }

            if (originalObject == null)
            {
                return;
            }

            // An existing original name is kept, so repeated take-overs do not replace it. An
            // original that itself stores one passes it on instead of its current name.
            if (!domainObject.ContainsProperty(OriginalName))
            {
                string originalName = originalObject.ContainsProperty(OriginalName)
                                          ? originalObject.GetPropertyValue<string>(OriginalName)
                                          : DefaultNameAttribute.GetValue(originalObject, CultureInfo.CurrentUICulture);
                domainObject.CreateProperty(OriginalName, originalName);
            }
        }

        public static IPropertyDescription GetPropertyDescription(this INamedDomainObject domainObject, Uri uri)
        {
            // Only the URI's local path is used to find the property.
            return domainObject.PropertiesRoot.GetProperty(uri.LocalPath);
        }

        public static void SetPropertyValue(this INamedDomainObject domainObject, Uri uri, object value)
        {
            var description = domainObject.GetPropertyDescription(uri);
            if (description != null)
            {
                // An unknown property is ignored.
                description.Value = value;
            }
        }

        /// <summary>
        /// Creates the property, or updates it in place; if the stored type rejects the value, the
        /// property is removed and recreated with the new type.
        /// </summary>
        private static IProperty CreateProperty<T>(IComposite composite, string propertyName, T value)
        {
            IProperty newProperty;

            // Check whether a property with this name already exists
            if (!composite.Contains(propertyName))
            {
                // No, simply create a new property
                newProperty = composite.CreateProperty(propertyName, value);
            }
            else
            {
                newProperty = composite[propertyName] as IProperty;
                if (newProperty == null)
                {
                    throw new InvalidOperationException("The specified property cannot be set in this way.");
                }

                // Check whether the values are the same (guarded against null references)
                if (newProperty.Value != null && newProperty.Value.Equals(value))
                {
                    return newProperty;
                }

                // Existing property found, set new value...
                try
                {
                    newProperty.Value = value;
                }
                catch (ArgumentException)
                {
                    // Types are not compatible with each other, remove the existing
                    // property and create a new one
                    composite.Remove(newProperty as IObject);
                    newProperty = null;
                }

                if (newProperty == null)
                {
                    // Types not compatible with each other, create the new Property
                    newProperty = composite.CreateProperty(propertyName, value);
                }
            }

            try
            {
                if (newProperty != null)
                {
                    // Set the value for registering in relevant facades
                    DefaultNameAttribute.SetValue(composite, DefaultNameAttribute.GetValue(composite));
                }
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
            }

            return newProperty;
        }

        /// <summary>
        /// Gets the additional name of an object for giving a workcell element a larger context.
        /// </summary>
        /// <param name="domainObject">An <see cref="IDomainObject"/> element from the Object Store</param>
        /// <returns>Additional name of the <see cref="IDomainObject"/> if the corresponding <see cref="PropertyMetaData"/> exists, otherwise <see cref="string.Empty"/></returns>
        [NotNull]
        private static string GetAdditionalTreeName([NotNull] this IDomainObject domainObject)
        {
            INamedDomainObject namedDomainObject = domainObject as INamedDomainObject;
            // Reads the "AdditionalTreeName" metadata; objects without it, or not named objects,
            // give an empty string, never null.
            if(namedDomainObject != null && namedDomainObject.PropertiesRoot.TryGetMetaDataValue("AdditionalTreeName", out string value))
            {
                return value;
            }
            return string.Empty;
        }
    }
}
