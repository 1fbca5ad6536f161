namespace BelneVel.AtomsServices.Interfaces.CodeGeneration
{
    using System;
    using System.Collections.Generic;

    using Syritia.ObjectStore;

    using BelneVel.Atoms.Device;

    /// <summary>
    /// Hands out cached wrappers per controller and path; Clear, WriteAll and ClearAll act on that
    /// cache.
    /// </summary>
    public interface IFileModelWrapperProvider
    {
        /// <summary>
        /// T needs a parameterless constructor so that the provider can create the wrapper itself.
        /// </summary>
        IFileModelWrapper GetFileModel<T>(
            IDeviceController deviceController,
            string filePath,
            bool existingFileExpected)
            where T : IFileModelWrapper, new();
        /// <summary>
        /// Same as above, plus a read-only flag.
        /// </summary>
        IFileModelWrapper GetFileModel<T>(
            IDeviceController deviceController,
            string filePath,
            bool existingFileExpected,
            bool readonlyModule)
            where T : IFileModelWrapper, new();

        /// <summary>
        /// This overload is marked Obsolete, so calls to it produce compiler warnings; the
        /// overloads taking existingFileExpected remain.
        /// </summary>
        [Obsolete]
        IFileModelWrapper GetFileModel<T>(
            IDeviceController deviceController,
            string filePath) where T : IFileModelWrapper, new();

        /// <summary>
        /// Returns a model specified for a file by the file path.
        /// </summary>
        IFileModelWrapper GetFileModel<T>(
            string filePath,
            bool existingFileExpected,
            bool readonlyModule)
            where T : IFileModelWrapper, new();

        /// <summary>
        /// Clears the cache of a <see cref="IFileModelWrapper"/> on given path.
        /// </summary>
        /// <param name="deviceController">
        /// Specified <see cref="IDeviceController"/> of the given file path.
        /// </param>
        /// <param name="filePath">
        /// The filepath.
        /// </param>
        void Clear(IDeviceController deviceController, string filePath);
        
        /// <summary>
        /// Writes all cached <see cref="IFileModelWrapper"/>.
        /// </summary>
        void WriteAll();

        /// <summary>
        /// Writes all cached <see cref="IFileModelWrapper"/> and returns Path of
        /// models that has changed.
        /// </summary>
        /// <returns>List of models that changed when writing</returns>
        IList<string> WriteAndGetAll();

        /// <summary>
        /// Clears the cached <see cref="IFileModelWrapper"/>.
        /// </summary>
        /// <remarks>
        /// This method does not write all changed <see cref="IFileModelWrapper"/>. If you
        /// want the changed <see cref="IFileModelWrapper"/> to be saved to a file you must
        /// call <see cref="WriteAll"/> before this call.
        /// </remarks>
        void ClearAll();
    }
}
