/*
 * Factory methods for product information providers. The robot provider is built from two files in
 * a product-info directory the first time it is requested, then cached in a static field for later
 * calls. Every call returns a new combined provider that pairs this cached one with a fresh
 * default provider for the given machine directory.
 */
namespace Landalia.MachineConfig.Catalogs.Machines
{
	using System.IO;
	using Io;
	using Logging;

	public static class ProductInformationProviders
	{
		private static readonly ILogger Logger = LoggerFactory.GetLogger(typeof(ProductInformationProviders));

		/// <summary>
		/// Set once by GetRobotInformationProvider and kept for the life of the process.
		/// </summary>
		private static RobotInformationProvider robotInformationProvider;

		public static IProductInformationProvider GetDefaultRobotInformationProvider(string machineDirectory)
		{
			return new DefaultRobotInformationProvider(machineDirectory);
		}

		public static IProductInformationProvider GetExternalKinematicInformationProvider(IDirectoryInfo madaTreeRootDirectory, IDirectoryInfo machineDirectory)
		{
			return new ExternalKinematicInformationProvider(madaTreeRootDirectory, machineDirectory);
		}

		public static IProductInformationProvider GetNullProductInformationProvider()
		{
			return new NullProductInformationProvider();
		}

		/// <summary>
		/// After the first call, productInfoDirectory is ignored: calling with "A" and then "B"
		/// keeps the provider built from A's kinematics_info.en.xml and kinematics_info_images.zip.
		/// </summary>
		public static IProductInformationProvider GetRobotInformationProvider(string productInfoDirectory, string machineDirectory)
		{
			if (robotInformationProvider == null)
			{
				string kinematicInfoXmlFilePath = Path.Combine(productInfoDirectory, "kinematics_info.en.xml");
				string kinematicInfoImagesZipPath = Path.Combine(productInfoDirectory, "kinematics_info_images.zip");
				robotInformationProvider =
					new RobotInformationProvider(kinematicInfoXmlFilePath, kinematicInfoImagesZipPath);
				Logger.Info("Loaded information provider for robots. Data source location = '{0}', Image source location = {1}", kinematicInfoXmlFilePath, kinematicInfoImagesZipPath);
			}

			return new CombinedRobotInformationProvider(robotInformationProvider, GetDefaultRobotInformationProvider(machineDirectory));
		}
	}
}
