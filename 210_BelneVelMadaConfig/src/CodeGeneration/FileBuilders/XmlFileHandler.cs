using System;
using BelneVel.Atoms.Device;
using BelneVel.MadaConfig.CodeGeneration.Interfaces;

namespace BelneVel.MadaConfig.CodeGeneration.FileBuilders
{
    /// <summary>
    /// Base for classes that read an XML file of the controller into its file model.
    /// </summary>
    public abstract class XmlFileHandler
    {
        private readonly IDeviceController deviceController;

        private readonly IExternalFileProvider externalFileProvider;

        private readonly IServiceProvider serviceProvider;

        protected XmlFileHandler(IDeviceController deviceController, IExternalFileProvider externalFileProvider, IServiceProvider serviceProvider)
        {
            this.deviceController = deviceController;
            this.externalFileProvider = externalFileProvider;
            this.serviceProvider = serviceProvider;
        }

        public IServiceProvider ServiceProvider
        {
            get { return this.serviceProvider; }
        }

        protected IDeviceController DeviceController
        {
            get { return this.deviceController; }
        }

        protected IExternalFileProvider ExternalFileProvider
        {
            get { return this.externalFileProvider; }
        }

        protected string TargetFile { get; set; }

        protected IFilePathProvider FilePathProvider { get; set; }

        /// <summary>
        /// Reads the file at TargetFile into its file model; null when the file is missing or unreadable.
        /// </summary>
        protected T GetFileModel<T>() where T : class
        {
            return this.ExternalFileProvider.ReadExternalFile<T>(this.TargetFile);
        }
    }
}
