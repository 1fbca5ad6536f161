/*
 * Wraps one DTM proxy as a row in the selection grid and works out its display texts once, at
 * construction. ChooseDtm raises DtmSelected so that a listener can react to the user's pick.
 */
using Syritia.Fdt.Container;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Windows;
using System;
using System.IO;
using System.Linq;
using BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel;
using BelneVel.BrisaLio.Properties;

namespace BelneVel.BrisaLio.Dialogs.DtmSelectionDialog.ViewModel
{
	public class DtmProxyViewModel : NotifyPropertyChanged
	{
		public DtmProxyViewModel(IDtmProxy dtmProxy)
		{
			DtmProxy = dtmProxy;

			DisplayName = dtmProxy.Name;

			// Repeated category names are listed only once, so categories A, B, A give "A, B".
			Protocol = string.Join(", ", dtmProxy.BusCategories
				.Select(c => c.BusCategoryName)
				.Distinct()
				.ToArray());

			DtmType = GetDtmTypeString(dtmProxy.DtmType);

			DeviceDescriptionFileName = GetDeviceDescriptionFileName(dtmProxy);
		}

		public string DeviceDescriptionFileName { get; }
		public string DisplayName { get; }
		public IDtmProxy DtmProxy { get; }
		public string DtmType { get; }
		public string Protocol { get; }

		public event EventHandler DtmSelected;

		public void ChooseDtm()
		{
			OnDtmSelected();
		}

		/// <summary>
		/// Finds the deviceTypeInformationPath attribute by plain text search rather than XML
		/// parsing and keeps only the file name of its value:
		/// deviceTypeInformationPath="C:\dd\dev.xml" gives dev.xml. Blank XML, a missing attribute
		/// or no closing quote give an empty string.
		/// </summary>
		private static string GetDeviceDescriptionFileName(IDtmProxy dtmProxy)
		{
			string xmlDtm = dtmProxy.XmlDtmInfo;

			if (xmlDtm.IsNullOrWhiteSpace())
			{
				return string.Empty;
			}

			int deviceDescriptionIndex = xmlDtm.IndexOf("deviceTypeInformationPath=\"", StringComparison.InvariantCulture);
			if (deviceDescriptionIndex == -1)
			{
				return string.Empty;
			}

			xmlDtm = xmlDtm.Substring(deviceDescriptionIndex + "deviceTypeInformationPath=\"".Length);
			int varIndex = xmlDtm.IndexOf("\"", StringComparison.InvariantCulture);
			if (varIndex == -1)
			{
				return string.Empty;
			}

			return Path.GetFileName(xmlDtm.Substring(0, varIndex));
		}

		/// <summary>
		/// DTM types other than communication, gateway and device get an empty string rather than a
		/// label.
		/// </summary>
		private static string GetDtmTypeString(Syritia.Fdt.Container.DtmType dtmType)
		{
			switch (dtmType)
			{
				case Syritia.Fdt.Container.DtmType.Communication:
					return Resources.CommunicationDtm;
				case Syritia.Fdt.Container.DtmType.Gateway:
					return Resources.GatewayDtm;
				case Syritia.Fdt.Container.DtmType.Device:
					return Resources.DeviceDtm;
				default:
					return string.Empty;
			}
		}

		private void OnDtmSelected()
		{
			var handler = DtmSelected;
			handler?.Invoke(this, EventArgs.Empty);
		}
	}
}
