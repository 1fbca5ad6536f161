using System;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.CodeGeneration;
using BelneVel.CoreUtil.Logging;
using BelneVel.Krl.CodeGeneration;
using BelneVel.MadaConfig.CodeGeneration.Factories;
using BelneVel.MadaConfig.CodeGeneration.Interfaces;

namespace BelneVel.MadaConfig.CodeGeneration.FileBuilders
{
    /// <summary>
    /// Represents the a helper class for dat file usage
    /// </summary>
    public abstract class DatFileHandler
    {
        #region Fields

        private readonly IDeviceController deviceController;

        private readonly IServiceProvider serviceProvider;
        private readonly IFilePathProviderFactory filePathProviderFactory;
        private IFileModelWrapperProvider fileModelWrapperProvider;

        private MessageLogger logger;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="DatFileHandler"/> class.
        /// </summary>
        /// <param name="deviceController">The device controller</param>
        /// <param name="serviceProvider">The service provider</param>
        protected DatFileHandler(IDeviceController deviceController, IServiceProvider serviceProvider)
        {
            this.deviceController = deviceController;
            this.serviceProvider = serviceProvider;
            // The service provider must supply an IFilePathProviderFactory; a null service
            // provider or factory fails here during construction.
            this.filePathProviderFactory = (IFilePathProviderFactory)serviceProvider.GetService(typeof(IFilePathProviderFactory));
            // Derived classes may replace this default provider through the settable property.
            this.FilePathProvider = this.filePathProviderFactory.GetFilePathProvider(FilePathProviderTypes.Default);
        }

        #region Properties

        /// <summary>
        /// Gets the service provider
        /// </summary>
        public IServiceProvider ServiceProvider
        {
            get
            {
                return this.serviceProvider;
            }
        }

        /// <summary>
        /// Gets the logger.
        /// </summary>
        protected MessageLogger Logger
        {
            // The logger is created on first use and then reused.
            get { return logger ?? (logger = new MessageLogger("CodeGeneration", "BelneVel.MadaConfig.Resources.CommonResources")); }
        }

        /// <summary>
        /// Gets the File Model Wrapper Provider.
        /// </summary>
        protected IFileModelWrapperProvider FileModelWrapperProvider
        {
            get
            {
                // Resolved lazily and cached; if the service is missing this stays null and the
                // lookup is repeated on every access.
                return fileModelWrapperProvider ??
                       (fileModelWrapperProvider = ServiceProvider.GetService(typeof(IFileModelWrapperProvider)) as IFileModelWrapperProvider);
            }
        }

        /// <summary>
        /// Gets or sets the DAT file to manipulate (KRL file).
        /// </summary>
        protected IKrlDatModel DatFile { get; set; }

        /// <summary>
        /// Gets the device controller
        /// </summary>
        protected IDeviceController DeviceController
        {
            get
            {
                return this.deviceController;
            }
        }

        /// <summary>
        /// Gets or sets the target file
        /// </summary>
        protected string TargetFile { get; set; }

        /// <summary>
        /// Gets or sets the file path provider.
        /// </summary>
        protected IFilePathProvider FilePathProvider { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the variables.
        /// </summary>
        protected abstract void GetVariables();

        #endregion
    }
}
