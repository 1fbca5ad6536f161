/*
 * Gives inspection functions read-only access to project data. The solution and object store views
 * are resolved from the container on every call. KRL data files are opened by loading a new module
 * wrapper in read-only mode and wrapping it in a read-only view. The config data provider is a
 * view of the fixed ConfigDatPath file, built the same way.
 */
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.IO.Compression.Zip.ZipFileFeatures;
using BelneVel.InspectionFunctionApi.Contracts.ReadOnlySyritiaComponents;
using BelneVel.InspectionFunctionApi.Implementation.ReadOnlySyritiaComponents;
using BelneVel.InspectionFunctionApi.V1_0_0.Contracts;
using BelneVel.InspectionFunctionApi.V1_0_0.Logic;
using BelneVel.Krl.CodeGeneration;
using System;
namespace BelneVel.InspectionFunctionApi.V1_0_0
{
	/// <summary>
	/// Hands inspection functions of API 1.0.0 the read-only views resolved from the dependency
	/// container; this version takes the writable device controller.
	/// </summary>
	public class InspectionFunctionDataProvider : IInspectionFunctionDataProvider
	{
		private const string ConfigDatPath = "KRC:\\R1\\System\\$config.dat";
		private readonly IContainer container;
		public InspectionFunctionDataProvider([NotNull] IContainer container)
		{
			// The container is required because every getter resolves from it; a null container
			// fails here rather than on first use.
			if (container == null)
			{
				throw new ArgumentNullException("container");
			}
			this.container = container;
		}

		public IReadOnlySolution GetSolution()
		{
			return this.container.Resolve<IReadOnlySolution>();
		}

		public IReadOnlyObjectStore GetObjectStore()
		{
			return this.container.Resolve<IReadOnlyObjectStore>();
		}

		/// <summary>
		/// Falls back to a new reader when the container holds none.
		/// </summary>
		public IRdcDataReader GetRdcDataReader()
		{
			// Nothing is cached: each call made while no reader is registered builds a new reader
			// with a new logger.
			return this.container.Resolve<IRdcDataReader>() ?? new RdcDataReader(new V1_1_0.Logger());
		}

		public IReadOnlyKrlDatModel GetKrlDatModel(IReadOnlyObjectStore readOnlyObjectStore, IDeviceController deviceController, string path)
		{
			KrlModuleModelWrapper krlModuleModelWrapper = new KrlModuleModelWrapper
			{
				ObjectStore = readOnlyObjectStore,
				DeviceController = deviceController,
				Path = path,
				ReadOnlyMode = true
			};
			// Loading happens before wrapping, so the returned view already holds the file's
			// model; each call loads the file again.
			krlModuleModelWrapper.LoadModel();
			return new ReadOnlyKrlDatModel(krlModuleModelWrapper);
		}

		public IConfigDatDataProvider GetConfigDatDataProvider(IReadOnlyObjectStore readOnlyObjectStore, IDeviceController deviceController)
		{
			IReadOnlyKrlDatModel krlDatModel = this.GetKrlDatModel(readOnlyObjectStore, deviceController, ConfigDatPath);
			return krlDatModel != null ? new ConfigDatDataProvider(krlDatModel) : null;
		}
	}
}
