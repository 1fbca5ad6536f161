using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using System.IO;

namespace BelneVel.MadaConfiguration.Interfaces
{
  /// <summary>
  /// Defines a mechanism to access Object Store functionality that cannot be reached from the normal pd files (as for example creation)
  /// of elements.
  /// </summary>
  public interface IObjectStoreConnector
  {

    /// <summary>
    /// Allows to create new elements in the object store by an extension.
    /// </summary>
    /// <typeparam name="T">The type of the object to create.</typeparam>
    /// <returns>An instance of the object that just has been created. Never null.</returns>
    T Create<T>() where T : class, IDomainObject;

    /// <summary>
    /// Allows to create a new elements in the object store by an extension, and directly assign a name to the new instance.
    /// </summary>
    /// <typeparam name="T">The type of the object to create.</typeparam>
    /// <returns>An instance of the object that just has been created. Never null.</returns>
    T Create<T>(string name) where T : class, IDomainObject;

    /// <summary>
    /// Allows to add an element to an object store list that is not reachable by the normal pd element structure.
    /// </summary>
    /// <typeparam name="T">Domain object type of the list and the element to add.</typeparam>
    /// <param name="list">The ObjectStore ist where the item should be added.</param>
    /// <param name="objectToAdd">The item that should be added to the list.</param>
    void Add<T>(IDomainObjectList<T> list, T objectToAdd) where T : class, IDomainObject;

    /// <summary>
    /// Allows to set the value of a property of a domain object in the object store by an extension. In this way e.g. the 
    /// TypeRef or ReferenceRef properties can be set, which are not editable from the property group.
    /// </summary>
    /// <param name="propertyName">Name of the property to set.</param>
    /// <param name="domainObject">Domain object whose property to set.</param>
    /// <param name="value">The value to set to the property.</param>
    void SetProperty(string propertyName, INamedDomainObject domainObject, object value);

    /// <summary>
    /// Allows to add an external file to a domain object in the object store by an extension.
    /// </summary>
    /// <param name="domainObject">Domain object to add the external file to/param>
    /// <param name="targetPath">Target path relative to the domain objects package folder in the object store.
    /// For example "Sources" or "Sources/SubPath". Do not use backslashes.
    /// <param name="sourceFile">External file to add.</param>/param>
    void AddExternalFile(IDomainObject domainObject, string targetPath, FileInfo sourceFile);

    /// <summary>
    /// Allows to add an external file to a domain object in the object store by an extension.
    /// </summary>
    /// <param name="domainObject">Domain object to add the external file to/param>
    /// <param name="targetPath">Target path relative to the domain objects package folder in the object store.
    /// For example "Sources" or "Sources/SubPath". Do not use backslashes.
    /// <param name="sourceStream">External file to add, as a stream.</param>/param>
    void AddExternalFileAsStream(IDomainObject domainObject, string targetPath, Stream sourceStream);
  }
}
