/*
 * Extension methods used by the viewer. ReadFile returns the content of a controller's external
 * file matched by ActionParameter, ignoring case. GetControllerByName finds a cell controller by
 * DisplayName. Neither throws when nothing matches: ReadFile returns an empty string and
 * GetControllerByName returns null.
 */
using System;
using System.IO;

using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServicesInterfaces;

using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.RuntimeTools.ConfigDatViewer
{
	internal static class Helper
	{
		internal static string ReadFile(this IDeviceController controller, string filename)
		{
			if (controller == null)
			{
				return string.Empty;
			}

			IExternalFile configDat = null;
			foreach (var candidate in controller.ExternalFiles)
			{
				// The first case-insensitive match wins, and any later duplicates are ignored.
				if (candidate.Manifest.ActionParameter.Equals(filename, StringComparison.InvariantCultureIgnoreCase))
				{
					configDat = candidate;
					break;
				}
			}
			if (configDat == null)
			{
				return string.Empty;
			}

			// The object store is obtained from the controller's own service lookup.
			using (Stream stream = configDat.GetArchiveFile(controller.GetService<IObjectStore>()).OpenRead())
			using (StreamReader reader = new StreamReader(stream))
			{
				return reader.ReadToEnd();
			}
		}

		internal static IDeviceController GetControllerByName(this IAtomsServices atomsServices, string name)
		{
			ICell cell = atomsServices.TheCell;
			if (cell == null)
			{
				return null;
			}
			IDomainObjectList<IDeviceController> controllers = cell.DeviceControllers;
			if (controllers == null)
			{
				return null;
			}
			foreach (var device in controllers)
			{
				// The first controller whose DisplayName equals name, ignoring case, is returned.
				if (device.DisplayName.Equals(name, StringComparison.InvariantCultureIgnoreCase))
				{
					return device;
				}
			}
			return null;
		}
	}
}
