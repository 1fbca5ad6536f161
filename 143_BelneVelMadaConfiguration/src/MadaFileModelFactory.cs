using System;
using JetBrains.Annotations;
using BelneVel.AtomsServices;
using BelneVel.CodeGeneration;
using BelneVel.Atoms.Device;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.FileGenerators;

namespace BelneVel.MadaConfiguration
{
    /// <summary>
    /// Provides methods to get instances of <see cref="MadaFileModel"/>
    /// </summary>
    public class MadaFileModelFactory : IMadaFileModelFactory
    {
        #region Fields

        private readonly IServiceProvider serviceProvider;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MadaFileModelFactory"/> class.
        /// </summary>
        /// <param name="serviceProvider">The service provider.</param>
        public MadaFileModelFactory([NotNull] IServiceProvider serviceProvider)
        {
            // Fails at construction, so GetModel can rely on the provider not being null.
            this.serviceProvider = serviceProvider ?? throw new ArgumentNullException(nameof(serviceProvider));
        }

        #endregion

        /// <summary>
        /// Gets a concrete instance of <see cref="IMadaFileModel"/>
        /// </summary>
        /// <param name="deviceController">
        /// The device controller which devices configurations should be generated to <see cref="IMadaFileModel"/>.
        /// </param>
        /// <param name="environmentContext">The environment context.</param>
        /// <param name="model">The platform model</param> 
        /// <returns>A concrete instance of <see cref="IMadaFileModel"/></returns>
        public IMadaFileModel GetModel(IDeviceController deviceController, IEnvironmentContext environmentContext, IPlatformModel model)
        {
            // The parameters factory is fetched again from the service provider on every call and
            // is not cached.
            IParametersFactory parametersFactory = serviceProvider.GetService<IParametersFactory>();
            var fileContents = new MadaFileModel(this.serviceProvider, deviceController, parametersFactory, environmentContext, model);
            return fileContents;
        }
    }
}
