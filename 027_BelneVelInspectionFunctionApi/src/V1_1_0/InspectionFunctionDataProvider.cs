/*
 * Gives inspection functions read-only access to data resolved from a dependency container: the
 * solution, the object store and an Rdc data reader. It also builds loaded dat models from a path,
 * with a provider fixed to the $config.dat path, and lists the device controllers of the working
 * cell wrapped as read-only views. Most getters return null when something cannot be resolved or
 * found, rather than throwing.
 */
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.IO.Compression.Zip.ZipFileFeatures;
using BelneVel.CoreUtil.Logging;
using BelneVel.InspectionFunctionApi.Contracts.ReadOnlySyritiaComponents;
using BelneVel.InspectionFunctionApi.Implementation.ReadOnlySyritiaComponents;
using BelneVel.InspectionFunctionApi.V1_1_0.Contracts;
using BelneVel.InspectionFunctionApi.V1_1_0.Logic;
using BelneVel.Krl.CodeGeneration;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
namespace BelneVel.InspectionFunctionApi.V1_1_0
{
	public class InspectionFunctionDataProvider : IInspectionFunctionDataProvider
	{
		/// <summary>
		/// Passed by GetConfigDatDataProvider to GetKrlDatModel as the file to load.
		/// </summary>
		private const string ConfigDatPath = "KRC:\\R1\\System\\$config.dat";
		private readonly IContainer container;
		public InspectionFunctionDataProvider([NotNull] IContainer container)
		{
			if (container == null)
			{
				throw new ArgumentNullException("container");
			}
			this.container = container;
		}

		public IReadOnlySolution GetSolution()
		{
			if (container != null)
			{
				IReadOnlySolution readOnlySolution = container.Resolve<IReadOnlySolution>();
				if (readOnlySolution != null)
				{
					return readOnlySolution;
				}
			}
			return null;
		}

		public IReadOnlyObjectStore GetObjectStore()
		{
			if (container != null)
			{
				IReadOnlyObjectStore readOnlyObjectStore = container.Resolve<IReadOnlyObjectStore>();
				if (readOnlyObjectStore != null)
				{
					return readOnlyObjectStore;
				}
			}
			return null;
		}

		public IRdcDataReader GetRdcDataReader()
		{
			if (container != null)
			{
				IRdcDataReader rdcDataReader = container.Resolve<IRdcDataReader>();
				if (rdcDataReader != null)
				{
					return rdcDataReader;
				}
			}
			// When the container resolves no reader, a new one with this namespace's Logger is
			// returned, so this getter does not return null.
			return new RdcDataReader(new Logger());
		}

		/// <summary>
		/// The read-only arguments are cast to their writable interfaces, which throws if the
		/// objects passed do not implement them. The wrapper is flagged read-only and loaded before
		/// being wrapped, so callers receive a model that is already populated.
		/// </summary>
		public IReadOnlyKrlDatModel GetKrlDatModel(IReadOnlyObjectStore readOnlyObjectStore, IReadOnlyDeviceController readOnlyDeviceController, string path)
		{
			KrlModuleModelWrapper krlModuleModelWrapper = new KrlModuleModelWrapper
			{
				ObjectStore = (Syritia.ObjectStore.IObjectStore)readOnlyObjectStore,
				DeviceController = (IDeviceController)readOnlyDeviceController,
				Path = path,
				ReadOnlyMode = true
			};
			krlModuleModelWrapper.LoadModel();
			return new ReadOnlyKrlDatModel(krlModuleModelWrapper);
		}

		public IConfigDatDataProvider GetConfigDatDataProvider(IReadOnlyObjectStore readOnlyObjectStore, IReadOnlyDeviceController readOnlyDeviceController)
		{
			IReadOnlyKrlDatModel krlDatModel = GetKrlDatModel(readOnlyObjectStore, readOnlyDeviceController, ConfigDatPath);
			if (krlDatModel != null)
			{
				return new ConfigDatDataProvider(krlDatModel);
			}
			return null;
		}

		/// <summary>
		/// Returns null, not an empty collection, when the store is null, no working cell is found
		/// or the cell has no controller list. Otherwise each controller is wrapped in a new
		/// ReadOnlyDeviceController.
		/// </summary>
		public ReadOnlyCollection<IReadOnlyDeviceController> GetWorkingCellDeviceControllers(IReadOnlyObjectStore readOnlyObjectStore)
		{
			if (readOnlyObjectStore == null)
			{
				return null;
			}
			ICell workingCell = GetWorkingCell(readOnlyObjectStore);
			if (workingCell == null)
			{
				return null;
			}
			IDomainObjectList<IDeviceController> deviceControllers = workingCell.DeviceControllers;
			if (deviceControllers == null)
			{
				return null;
			}
			List<IReadOnlyDeviceController> readOnlyControllers = new List<IReadOnlyDeviceController>();
			foreach (IDeviceController deviceController in (IEnumerable<IDeviceController>)deviceControllers)
			{
				readOnlyControllers.Add(new ReadOnlyDeviceController(deviceController));
			}
			return new ReadOnlyCollection<IReadOnlyDeviceController>(readOnlyControllers);
		}

		/// <summary>
		/// Same as the overload above, using the object store resolved from the container.
		/// </summary>
		public ReadOnlyCollection<IReadOnlyDeviceController> GetWorkingCellDeviceControllers()
		{
			IReadOnlyObjectStore objectStore = GetObjectStore();
			if (objectStore != null)
			{
				return GetWorkingCellDeviceControllers(objectStore);
			}
			return null;
		}

		/// <summary>
		/// A new AtomsServicesComponent is built on every call. If reading TheCell throws, the
		/// assignment never happens, so the error is logged and null is returned.
		/// </summary>
		private ICell GetWorkingCell(IReadOnlyObjectStore readOnlyObjectStore)
		{
			if (readOnlyObjectStore == null)
			{
				return null;
			}
			AtomsServicesComponent atomsServicesManager = new AtomsServicesComponent(readOnlyObjectStore);
			ICell theCell = null;
			try
			{
				theCell = atomsServicesManager.TheCell;
				return theCell;
			}
			catch (Exception)
			{
				Logger logger = new Logger();
				logger.WriteError("Cell cannot be determined.");
				return theCell;
			}
		}
	}
}
