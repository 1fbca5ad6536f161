/*
 * Holds descriptive data for a device type, such as bus protocols, ids, vendor, version and icon,
 * and releases the icon's native handle on Dispose.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;

using BelneVel.CoreUtil.Logging;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;

namespace BelneVel.Dtms.Base.Description
{
	[CLSCompliant(false)]
	public sealed class DeviceDescription : IDisposable
	{
		[DllImport("user32.dll", EntryPoint = "DestroyIcon", CharSet = CharSet.Auto)]
		private static extern bool DestroyIcon(IntPtr handle);

		public IEnumerable<BusProtocol> BusProtocols { get; set; }

		public DateTime Date { get; set; }

		public string DeviceDescriptionFile { get; set; }

		public Icon DeviceIcon { get; set; }

		public string DeviceIconName { get; set; }

		public uint DeviceTypeId { get; set; }

		public string DtmSpecificData { get; set; }

		public uint ManufacturerId { get; set; }

		public string Name { get; set; }

		public uint SubDeviceTypeId { get; set; }

		public IDictionary<string, string> Variants { get; set; }

		public string Vendor { get; set; }

		public string Version { get; set; }

		/// <summary>
		/// Name is what lists and other string conversions show for this entry.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}

		#region IDisposable Members

		/// <summary>
		/// DestroyIcon is called on the handle before the managed Icon is disposed. An
		/// ObjectDisposedException from reading Handle is swallowed and any other error is logged,
		/// so Icon.Dispose still runs either way.
		/// </summary>
		public void Dispose()
		{
			try
			{
				if (DeviceIcon != null) DestroyIcon(DeviceIcon.Handle);
			}
			catch (ObjectDisposedException)
			{
				//catch this in the case where the object is already disposed
			}
			catch (Exception error)
			{
				DebugLogger.WriteError(error);
			}

			if (DeviceIcon != null) DeviceIcon.Dispose();
		}

		#endregion
	}
}
