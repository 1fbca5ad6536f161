/*
 * View model for a SafeDev safety parameter file. Initialize stores the viewer component and file,
 * and builds a safety bus description provider from the firmware version of the controller that
 * owns the file. On first access the file is deserialized once and cached. Header, sub-header and
 * device view models are then built lazily from it. The header's version decides which device view
 * model type wraps each entry, so the header is read before the device list.
 */
using Syritia.ObjectStore.Model;
using BelneVel.Atoms;
using Device = BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.SafetyBusconfigService.Infrastructure.SafetyBusDescription;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.SafeDevSaf;
using BelneVel.SafetyConfig.Common.SafFileSerializer.SafeDev;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using static Syritia.ObjectStore.Model.IObject;

namespace BelneVel.RuntimeTools.SafetyParameterViewer.SafeDev
{
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Using necessary for the ViewModelRoutine")]
	public class SafeDevSafViewModel : SafetyParameterViewModelBase
	{
		private Device.IExternalFile externalSafFile;

		private CommonHeaderViewModel headerViewModel;

		private SafeDevRoot safeDevRoot;

		private List<SafeDeviceViewModel> safeDeviceViewModels;

		private CommonSubHeaderViewModel subHeaderViewModel;

		private SafetyParameterViewerComponent viewerComponent;

		/// <summary>
		/// Created in Initialize and passed to every device view model, so Initialize must run
		/// before SafeDeviceViewModels is read.
		/// </summary>
		private SafetyBusDescriptionProvider safetyBusDescriptionProvider;

		public CommonHeaderViewModel HeaderViewModel
		{
			get { return this.headerViewModel ?? (this.headerViewModel = new CommonHeaderViewModel(this.SafeDevRoot.Header)); }
		}

		public List<SafeDeviceViewModel> SafeDeviceViewModels
		{
			get
			{
				// Built once. Each device is wrapped by the class matching the header version:
				// version 3, for example, gives SafeDevice3ViewModel instances. For any other
				// version the list stays empty, and an entry that is not of the matching
				// SafeDevice type is passed on as null.
				if (this.safeDeviceViewModels == null)
				{
					this.safeDeviceViewModels = new List<SafeDeviceViewModel>();

					foreach (SafeDevice safeDevice in this.SafeDevRoot.SafeDevices)
					{
						switch (this.HeaderViewModel.Version)
						{
							case 2:
								this.safeDeviceViewModels.Add(new SafeDevice2ViewModel(safeDevice as SafeDevice2, this.safetyBusDescriptionProvider));
								break;
							case 3:
								this.safeDeviceViewModels.Add(new SafeDevice3ViewModel(safeDevice as SafeDevice3, this.safetyBusDescriptionProvider));
								break;
							case 4:
								this.safeDeviceViewModels.Add(new SafeDevice4ViewModel(safeDevice as SafeDevice4, this.safetyBusDescriptionProvider));
								break;
						}
					}
				}

				return this.safeDeviceViewModels;
			}
		}

		public CommonSubHeaderViewModel SubHeaderViewModel
		{
			get { return this.subHeaderViewModel ?? (this.subHeaderViewModel = new CommonSubHeaderViewModel(this.SafeDevRoot.SubHeader)); }
		}

		/// <summary>
		/// Read from the archive in the viewer's object store on first access, then cached for all
		/// later reads.
		/// </summary>
		private SafeDevRoot SafeDevRoot
		{
			get
			{
				if (this.safeDevRoot == null)
				{
					using (Stream stream = this.externalSafFile.GetArchiveFile(this.viewerComponent.ObjectStore).OpenRead())
					{
						this.safeDevRoot = BinarySerializerHelper.Deserialize<SafeDevRoot>(stream);
					}
				}

				return this.safeDevRoot;
			}
		}

		public override void Initialize(SafetyParameterViewerComponent parent, Device.IExternalFile externalFile)
		{
			this.viewerComponent = parent;
			this.externalSafFile = externalFile;

			// Requires the file's parent in the object model to be a device controller whose
			// FirmwareVersion parses as a System.Version string such as "8.6.2"; System.Version
			// throws on text it cannot parse.
			string firmwareVersion = ((this.externalSafFile as IObject).Parent as Device.IDeviceController).FirmwareVersion;

			this.safetyBusDescriptionProvider = new SafetyBusDescriptionProvider("Config", new System.Version(firmwareVersion));
		}
	}
}
