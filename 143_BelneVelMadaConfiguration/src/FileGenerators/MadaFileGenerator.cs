/*
 * Base for file generators: it holds the device controller, file model, parameters factory and
 * environment context, and lazily creates services and a logger when none were set.
 * VersionToGenerateFor and GetVersion both parse the controller's firmware version string and
 * return null when the controller or its version is missing.
 */
using System;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Model;
using BelneVel.MadaConfiguration.Parsing;
using BelneVel.MadaConfiguration.Tracing;

namespace BelneVel.MadaConfiguration.FileGenerators
{
	public abstract class MadaFileGenerator
	{
		private IMadaLogger logger;
		private IMadaDataBase madaDataBase;
		private IMadaServices madaServices;

		protected MadaFileGenerator()
		{
		}

		protected MadaFileGenerator(IMadaFileGeneratorFactory madaFileGeneratorFactory, IMadaFileModel madaFileFileModel, IParametersFactory parametersFactory, IEnvironmentContext environmentContext) : this()
		{
			EnvironmentContext = environmentContext;
			MadaFileGeneratorFactory = madaFileGeneratorFactory;
			MadaFileModel = madaFileFileModel;
			ParametersFactory = parametersFactory;
		}

		public IDeviceController DeviceController { get; set; }

		public IMadaDataBase MadaDataBase
		{
			get
			{
				// Without an explicit value, it falls back to the services' database on every read
				// and does not cache it.
				return madaDataBase ?? MadaServices.DataBase;
			}

			set
			{
				madaDataBase = value;
			}
		}

		public IMadaServices MadaServices
		{
			get
			{
				// Created on first access with the DeviceController of that moment and then
				// cached, so the controller must be assigned before anything reads this property.
				return madaServices ?? (madaServices = new MadaServices(
					ParametersFactory,
					EnvironmentContext,
					null,
					new KinematicMachineServicesFactory(EnvironmentContext, ParametersFactory),
					DeviceController));
			}

			internal set
			{
				madaServices = value;
			}
		}

		public IMadaLogger Logger
		{
			get
			{
				return logger ?? (logger = MadaLogger.GetInstance());
			}

			internal set
			{
				logger = value;
			}
		}

		public IMadaFileGeneratorFactory MadaFileGeneratorFactory { get; internal set; }

		public IMadaFileModel MadaFileModel { get; set; }

		public IEnvironmentContext EnvironmentContext { get; set; }

		public Version VersionToGenerateFor
		{
			get
			{
				if (DeviceController == null || DeviceController.FirmwareVersion == null)
				{
					return null;
				}

				var version = new Version(DeviceController.FirmwareVersion);
				return new Version(version.Major, version.Minor, version.Build == -1 ? 0 : version.Build, version.Revision == -1 ? 0 : version.Revision);
			}
		}

		protected IParametersFactory ParametersFactory { get; set; }

		protected VersionElement GetVersion(IDeviceController controller = null)
		{
			if (DeviceController == null || DeviceController.FirmwareVersion == null)
			{
				return null;
			}

			var version = new Version(DeviceController.FirmwareVersion);
			// The label uses only major and minor: firmware "8.6.2" gives "LANDALIA V8.6".
			return new VersionElement(string.Empty, $"LANDALIA V{version.Major}.{version.Minor}", "1");
		}
	}
}
