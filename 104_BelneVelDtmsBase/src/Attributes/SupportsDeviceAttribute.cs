using System;
using System.Diagnostics.CodeAnalysis;

namespace BelneVel.Dtms.Base.Attributes
{
	/// <summary>
	/// Attribute for naming devices supported by a vendor host description file.
	/// </summary>
	/// <remarks>
	/// This attribute does not need to be used with DTMs onboarded for our own FDT environment,
	/// because DDFs distributed along with a DTM is 100% compatiple for both environments. This
	/// attribute is used for external DTMs, which might attempt to read and use any DDF distributed
	/// next to the DTM itself for all users, including our own FDT environment when distributed
	/// together with the DTM.
	/// </remarks>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	[CLSCompliant(false)]
	public sealed class SupportsDeviceAttribute : Attribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SupportsDeviceAttribute"/> class.
		/// </summary>
		/// <param name="name">The device name to support.</param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="name"/> is <c>null</c> or emty string.
		/// </exception>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
		public SupportsDeviceAttribute(string name)
		{
			// The name is the key that ties this attribute to a device. VendorId, DeviceId and
			// SubDeviceId are optional and stay zero when not set.
			if (string.IsNullOrEmpty(name))
			{
				throw new ArgumentNullException("name");
			}

			this.Name = name;
		}

		/// <summary>
		/// Gets or sets the vendorid of the device's type. Used only for developer lookup.
		/// </summary>
		public uint VendorId { get; set; }

		/// <summary>
		/// Gets or sets the deviceid. Used only for developer lookup.
		/// </summary>
		public uint DeviceId { get; set; }

		/// <summary>
		/// Gets or sets the subdeviceid. Used only for developer lookup.
		/// </summary>
		public uint SubDeviceId { get; set; }

		/// <summary>
		/// Gets the devicename supported by the host description file the DTM class having this attribute attached is associated with.
		/// </summary>
		/// <value>
		/// The name of the device supported by a vendor host file.
		/// </value>
		public string Name { get; private set; }

		/// <summary>
		/// Gets or sets if the device is only available for developers, not for our users. The name is expected to be suffixed with
		/// <code>-RESTRICTED</code> for protocol specifications of newer protocols.
		/// </summary>
		/// <remarks>
		/// Although this setting is only used in our own FDT environment only, it is intentially not marked with a conditional
		/// attribute like <code>[Conditional("")]</code>, because such DTMs may be carried to external FDT environment along with
		/// their code and the functionality shall remain being available exactly the same as in our own FDT environment.
		/// </remarks>
		public bool DeveloperUseOnly { get; set; }
	}
}
