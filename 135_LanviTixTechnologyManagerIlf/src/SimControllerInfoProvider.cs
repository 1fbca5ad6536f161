using System.ComponentModel.Composition;
using System.Linq;
using Syritia.Components;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.OptionHandling;
using BelneVel.Atoms.Device;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.EditorsAdapter;
using BelneVel.EditorsAdapter.Common;
using BelneVel.Common.Technology.Core;
using BelneVel.AtomsServicesInterfaces;

namespace LanviTix.TechnologyManager.Ilf
{
	/// <summary>
	/// Adapter for the <see cref="IControllerInfoProvider"/>, that provides access to the current active controller information.
	/// </summary>
	[Export(typeof(IControllerInfoProvider))]
	public class SimControllerInfoProvider : IControllerInfoProvider
	{
		private readonly ISyritiaComponentFramework componentFramework;

		[ImportingConstructor]
		public SimControllerInfoProvider([Import(AllowDefault = true)] ISyritiaComponentFramework componentFramework)
		{
			this.componentFramework = componentFramework;
		}

		/// <summary>
		/// With the framework present the result can be null when no controller is found; only the
		/// branch without the framework is sure to return a value.
		/// </summary>
		public IControllerInfo GetControllerInfo(string path)
		{
			if (componentFramework != null)
			{
				return GetControllerInfoFromWov(path);
			}
			return CreateDummyControllerInfo();
		}

		private static IControllerInfo CreateControllerInfo(IDeviceController controller)
		{
			System.Version result;
			// A missing or unparsable version such as "V8.6" becomes null, while "8.6.2" parses to
			// 8.6.2.
			if (string.IsNullOrEmpty(controller.FirmwareVersion) || !System.Version.TryParse(controller.FirmwareVersion, out result))
			{
				result = null;
			}
			return new ControllerInfo(result, PlatformDependencyFilter.GetControllerType(controller.ControllerType), controller.Options.Select((IOptionDescription x) => x.Identifier));
		}

		private IControllerInfo CreateDummyControllerInfo()
		{
			// Fixed values used when no framework exists: version 8.6.0, the kssSYRITIA type, and
			// no options.
			return new ControllerInfo(new System.Version(8, 6, 0), ControllerType.kssSYRITIA, System.Array.Empty<string>());
		}

		/// <summary>
		/// Tries three lookups in order and stops at the first controller found: the parent of the
		/// archive file URI, then the object at the raw path, then the object at the URI's original
		/// string.
		/// </summary>
		private IControllerInfo GetControllerInfoFromWov(string path)
		{
			System.Uri fullArchiveFilenameUri = ExternalFilesUtilities.CreateArchiveFileUri(path);
			IAtomsServices atomsServices = ServiceProviderExtensions.GetService<IAtomsServices>(componentFramework);
			IDeviceController deviceController = ExternalFilesUtilities.GetArchiveFileParent(atomsServices, fullArchiveFilenameUri) as IDeviceController;
			if (deviceController != null)
			{
				return CreateControllerInfo(deviceController);
			}
			deviceController = (atomsServices.ObjectStore.ObjectManager.GetObject(path) as IDeviceController);
			if (deviceController != null)
			{
				return CreateControllerInfo(deviceController);
			}
			deviceController = (atomsServices.ObjectStore.ObjectManager.GetObject(fullArchiveFilenameUri.OriginalString) as IDeviceController);
			if (deviceController != null)
			{
				return CreateControllerInfo(deviceController);
			}
			return null;
		}
	}
}
