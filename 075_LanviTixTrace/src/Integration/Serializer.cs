/*
 * Loads and saves one robot's trace configuration as indented JSON in a per-controller repository,
 * finding the controller by its display name in the cell. Both directions resolve the file through
 * the same repository command for the TraceConfiguration entry, so reads and writes reach the same
 * location. An unknown controller makes Load return null and makes Save do nothing.
 */
using Syritia.Archive;
using Syritia.Components;
using Syritia.ObjectStore;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServicesInterfaces;
using Newtonsoft.Json;
using System.IO;
using System.Linq;
using System.Text;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces;

namespace LanviTix.Trace.Integration
{
	internal class Serializer
	{
		private const string TraceConfiguration = "TraceConfiguration";
		private const string TraceConfigurationFileName = "TraceConfiguration.json";

		private readonly IAtomsServices atomsServices;
		private readonly IObjectStore objectStore;
		private readonly ICommandProvider commandProvider;

		public Serializer(ISyritiaComponentFramework componentFramework)
		{
			objectStore = componentFramework.GetService<IObjectStore>();
			atomsServices = componentFramework.GetService<IAtomsServices>();
			commandProvider = componentFramework.GetService<ICommandProvider>();
		}

		public Landalia.Trace.Core.Model.Serialization.Robot Load(string controllerName)
		{
			var controller = GetController(controllerName);
			if (controller == null)
			{
				return null;
			}

			return Load(controller);
		}

		public void Save(string controllerName, Landalia.Trace.Core.Model.Serialization.Robot configuration)
		{
			var controller = GetController(controllerName);
			if (controller != null)
			{
				Save(controller, configuration);
			}
		}

		private IDeviceController GetController(string controllerName)
		{
			// The first controller whose display name matches wins, and any later duplicates are
			// ignored.
			return atomsServices.TheCell.DeviceControllers.FirstOrDefault(c => c.DisplayName == controllerName);
		}

		private Landalia.Trace.Core.Model.Serialization.Robot Load(IDeviceController deviceController)
		{
			var file = GetArchiveFile(deviceController);
			// A missing file yields null, the same result as an unknown controller, so callers
			// cannot tell the two cases apart.
			if (file != null && file.Exists)
			{
				using (var stream = file.OpenRead())
				using (var streamReader = new StreamReader(stream))
				{
					// The whole file is read as text before deserializing it.
					return JsonConvert.DeserializeObject<Landalia.Trace.Core.Model.Serialization.Robot>(streamReader.ReadToEnd());
				}
			}

			return null;
		}

		private void Save(IDeviceController deviceController, Landalia.Trace.Core.Model.Serialization.Robot configuration)
		{
			var command = commandProvider.GetCommand<IGetRepositoryForToolCommand>(objectStore);
			command.Execute(deviceController, TraceConfiguration);
			var file = command.Repository.GetFile(TraceConfigurationFileName);
			// The file is created when absent, before it is opened for writing.
			if (!file.Exists)
			{
				file.Create();
			}

			// The JSON is encoded as UTF-8 bytes and written from the start of the opened stream.
			var serializedObject = JsonConvert.SerializeObject(configuration, Formatting.Indented);
			var bytes = Encoding.UTF8.GetBytes(serializedObject);
			using var stream = file.OpenWrite();
			stream.Write(bytes, 0, bytes.Length);
		}

		private IArchiveFile GetArchiveFile(IDeviceController deviceController)
		{
			var command = commandProvider.GetCommand<IGetRepositoryForToolCommand>(objectStore);
			command.Execute(deviceController, TraceConfiguration);
			var file = command.Repository.GetFile(TraceConfigurationFileName);
			return file;
		}
	}
}
