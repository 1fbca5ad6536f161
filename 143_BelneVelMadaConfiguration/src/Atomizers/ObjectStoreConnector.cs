using System.IO;
using System.Reflection;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.CoreUtil.IO;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.Atomizers
{
    /// <summary>
    /// Wraps object store writes so that each one runs in the caller's transaction if one is
    /// active, or otherwise in its own short transaction.
    /// </summary>
    public class ObjectStoreConnector : IObjectStoreConnector
    {
        public ObjectStoreConnector(IObjectStore objectStore)
        {
            this.ObjectStore = objectStore;
        }

        private IObjectStore ObjectStore { get; set; }

        /// <summary>Adds a ObjectStore DomainObject to another DomainObject containing a IDomainObjectList.</summary>
        /// <typeparam name="T">The type of the object in the list.</typeparam>
        /// <param name="list">The list.</param>
        /// <param name="objectToAdd">The object to add.</param>
        public void Add<T>(IDomainObjectList<T> list, T objectToAdd) where T : class, IDomainObject
        {
            // Inside an active transaction the change joins it; otherwise a transaction on the
            // added object is opened and ended around the single change.
            if (this.ObjectStore.CurrentTransactionDomain.IsTransactionActive)
            {
                list.Add(objectToAdd);
            }
            else
            {
                using (OsTrans transaction = new OsTrans(objectToAdd))
                {
                    list.Add(objectToAdd);
                    transaction.EndUpdate();
                }
            }
        }

        /// <summary>Sets a property of a domain object.</summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="domainObject">The domain object.</param>
        /// <param name="value">The value.</param>
        public void SetProperty(string propertyName, INamedDomainObject domainObject, object value)
        {
            // GetProperty returns null for an unknown name, and the SetValue call below then
            // throws.
            PropertyInfo propertyInfo = domainObject.GetType().GetProperty(propertyName);

            if (this.ObjectStore.CurrentTransactionDomain.IsTransactionActive)
            {
                propertyInfo.SetValue(domainObject, value, null);
            }
            else
            {
                using (OsTrans transaction = new OsTrans(domainObject))
                {
                    propertyInfo.SetValue(domainObject, value, null);
                    transaction.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Creates the specific domain object.
        /// </summary>
        /// <typeparam name="T">The type that is to be created.</typeparam>
        /// <returns>The domain object.</returns>
        public T Create<T>() where T : class, IDomainObject
        {
            // The "as" cast yields null instead of throwing if the manager returns an object of
            // another type.
            return this.ObjectStore.DomainObjectManager.CreateDomainObject(typeof(T)) as T;
        }

        /// <summary>
        /// Creates the specific domain object. The domain object has a name and this is set when giving a name gets passed.
        /// </summary>
        /// <typeparam name="T">The type that is to be created.</typeparam>
        /// <param name="name">The name of the instance.</param>
        /// <returns>The domain object.</returns>
        public T Create<T>(string name) where T : class, IDomainObject
        {
            return this.ObjectStore.DomainObjectManager.CreateDomainObject(typeof(T), name) as T;
        }

        /// <summary>
        /// Adds an external file to a domain object.
        /// </summary>
        /// <param name="domainObject">The domain object.</param>
        /// <param name="targetPath">The target path.</param>
        /// <param name="sourceFile">The source file.</param>
        public void AddExternalFile(IDomainObject domainObject, string targetPath, FileInfo sourceFile)
        {
            // The last argument is passed as true to the archive-file creation.
            var targetFile = ExternalFilesUtilities.CreateArchiveFile(this.ObjectStore, targetPath, domainObject, true);
            ExternalFilesUtilities.CopyFiles(sourceFile, targetFile);
        }

        public void AddExternalFileAsStream(IDomainObject domainObject, string targetPath, Stream sourceStream)
        {
            // Only the archive stream is disposed here; the source stream stays open for the
            // caller.
            using (Stream targetStream = ExternalFilesUtilities.CreateArchiveFile(this.ObjectStore, targetPath, domainObject, true).OpenWrite())
            {
                StreamCopy.CopyStream(sourceStream, targetStream);
            }
        }

    }
}
