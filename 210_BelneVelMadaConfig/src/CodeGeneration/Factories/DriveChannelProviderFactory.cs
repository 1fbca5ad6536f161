/*
 * Keeps one factory for the process and creates a fresh drive channel provider per controller.
 * Every provider gets the same parameter provider factory and logger.
 */
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.Logging;
using BelneVel.MadaConfig.CodeGeneration.Interfaces;
using BelneVel.MadaConfig.CodeGeneration.Providers;

namespace BelneVel.MadaConfig.CodeGeneration.Factories
{
    /// <summary>
    /// One shared factory handing out the drive channel provider of a controller.
    /// </summary>
    public class DriveChannelProviderFactory : IDriveChannelProviderFactory
    {
        /// <summary>
        /// Set only by the first GetInstance call. Later calls return it and ignore their
        /// arguments, so the first caller's factory and logger stay in use.
        /// </summary>
        private static DriveChannelProviderFactory instance;

        private readonly IMadaParameterProviderFactory madaParameterProviderFactory;

        private readonly IMessageLogger logger;

        private DriveChannelProviderFactory(IMadaParameterProviderFactory madaParameterProviderFactory, IMessageLogger logger)
        {
            this.madaParameterProviderFactory = madaParameterProviderFactory;
            this.logger = logger;
        }

        public static IDriveChannelProviderFactory GetInstance(IMadaParameterProviderFactory madaParameterProviderFactory, IMessageLogger logger)
        {
            return instance ?? (instance = new DriveChannelProviderFactory(madaParameterProviderFactory, logger));
        }

        public IDriveChannelProvider GetDriveChannelProvider(IDeviceController controller)
        {
            // Nothing is cached per controller; each call returns a new provider.
            return new DriveChannelProvider(controller, this.madaParameterProviderFactory, this.logger);
        }
    }
}
