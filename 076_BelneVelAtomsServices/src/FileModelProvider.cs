/*
 * Caches file models under a key of controller and lower-cased path, loading each one on its first
 * request and returning the same instance afterwards. The cache is locked for every read or
 * change, and a model is loaded inside the lock, so concurrent requests for one key load it only
 * once. The public GetFileModel overloads all go through GetOrLoad and differ only in the defaults
 * they pass. WriteAndGetAll picks the changed, writable models under the lock and writes them
 * after releasing it.
 */
namespace BelneVel.AtomsServices
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using Syritia.ObjectStore;
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices.Interfaces.CodeGeneration;
    using BelneVel.AtomsServicesInterfaces;

    /// <summary>
    /// Hands out one file model per controller and file path for an object store, so that all
    /// code generators of a build edit the same model; WriteAll writes the changed ones back.
    /// </summary>
    public class FileModelProvider : IFileModelWrapperProvider
    {
        private static readonly ConditionalWeakTable<IObjectStore, FileModelProvider> Instances = new ConditionalWeakTable<IObjectStore, FileModelProvider>();

        private readonly IObjectStore objectStore;

        /// <summary>
        /// A null controller is a valid key part and marks models loaded straight from disk.
        /// </summary>
        private readonly Dictionary<Tuple<IDeviceController, string>, IFileModelWrapper> models = new Dictionary<Tuple<IDeviceController, string>, IFileModelWrapper>();

        private FileModelProvider(IObjectStore objectStore)
        {
            this.objectStore = objectStore;
        }

        /// <summary>
        /// Gets the provider of the object store; all callers of one store share its cache.
        /// </summary>
        public static FileModelProvider GetInstance(IAtomsServices atomsServices, IObjectStore objectStore)
        {
            if (objectStore == null)
            {
                throw new ArgumentNullException(nameof(objectStore));
            }

            return Instances.GetValue(objectStore, store => new FileModelProvider(store));
        }

        /// <summary>
        /// NoInlining keeps this method a frame of its own, so Assembly.GetCallingAssembly names
        /// the assembly that called GetFileModel and not one further up the stack.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IFileModelWrapper GetFileModel<T>(IDeviceController deviceController, string filePath, bool existingFileExpected)
            where T : IFileModelWrapper, new()
        {
            return this.GetOrLoad<T>(deviceController, filePath, existingFileExpected, false, Assembly.GetCallingAssembly());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IFileModelWrapper GetFileModel<T>(IDeviceController deviceController, string filePath, bool existingFileExpected, bool readonlyModule)
            where T : IFileModelWrapper, new()
        {
            return this.GetOrLoad<T>(deviceController, filePath, existingFileExpected, readonlyModule, Assembly.GetCallingAssembly());
        }

        [Obsolete]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IFileModelWrapper GetFileModel<T>(IDeviceController deviceController, string filePath)
            where T : IFileModelWrapper, new()
        {
            return this.GetOrLoad<T>(deviceController, filePath, false, false, Assembly.GetCallingAssembly());
        }

        /// <summary>
        /// The model of a file on disk, not bound to a controller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IFileModelWrapper GetFileModel<T>(string filePath, bool existingFileExpected, bool readonlyModule)
            where T : IFileModelWrapper, new()
        {
            return this.GetOrLoad<T>(null, filePath, existingFileExpected, readonlyModule, Assembly.GetCallingAssembly());
        }

        public void Clear(IDeviceController deviceController, string filePath)
        {
            lock (this.models)
            {
                // Goes through Key, so the path may differ in case from the one used to load the
                // model.
                this.models.Remove(Key(deviceController, filePath));
            }
        }

        public void WriteAll()
        {
            this.WriteAndGetAll();
        }

        public IList<string> WriteAndGetAll()
        {
            List<IFileModelWrapper> changed;
            lock (this.models)
            {
                // The selection is copied to a list so that the writes below run without holding
                // the lock. Models in read-only mode are never written, even when they have
                // changed.
                changed = this.models.Values.Where(m => m.HasChanged && !m.ReadOnlyMode).ToList();
            }

            foreach (var model in changed)
            {
                model.WriteConfig();
            }

            // Returns the paths of the models just written, in the order they were written.
            return changed.Select(m => m.Path).ToList();
        }

        public void ClearAll()
        {
            lock (this.models)
            {
                this.models.Clear();
            }
        }

        private static Tuple<IDeviceController, string> Key(IDeviceController deviceController, string filePath)
        {
            // Lower-casing makes "C:\A.src" and "c:\a.src" share one entry, and a null path maps
            // to the same key as an empty one.
            return Tuple.Create(deviceController, (filePath ?? string.Empty).ToLowerInvariant());
        }

        private IFileModelWrapper GetOrLoad<T>(IDeviceController deviceController, string filePath, bool existingFileExpected, bool readonlyModule, Assembly callingAssembly)
            where T : IFileModelWrapper, new()
        {
            var key = Key(deviceController, filePath);
            lock (this.models)
            {
                IFileModelWrapper model;
                if (this.models.TryGetValue(key, out model))
                {
                    // A writable request makes a model first loaded read-only writable.
                    model.ReadOnlyMode &= readonlyModule;
                    return model;
                }

                model = new T
                {
                    DeviceController = deviceController,
                    Path = filePath,
                    ObjectStore = this.objectStore,
                    ExistingFileExpected = existingFileExpected,
                    ReadOnlyMode = readonlyModule,
                    CallingAssembly = callingAssembly.GetName().Name
                };

                // Without a controller the model reads the file from the given path; with one,
                // LoadModel works from the properties set above.
                if (deviceController == null)
                {
                    model.LoadModelFromDisk(filePath);
                }
                else
                {
                    model.LoadModel();
                }

                // The model is added only after it has loaded, so a load that throws leaves no
                // entry behind and the next request tries again.
                this.models.Add(key, model);
                return model;
            }
        }
    }
}
