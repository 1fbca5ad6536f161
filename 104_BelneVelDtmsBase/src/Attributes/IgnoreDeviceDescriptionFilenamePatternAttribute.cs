using System;
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Base.Attributes
{
	/// <summary>
	/// Attribute for naming vendor specified patterns of file paths for device root description files
	/// which are known as being containing invalid device data.
	/// </summary>
	/// <remarks>
	/// This attribute does not need to be used with DTMs onboarded for our own FDT environment,
	/// because DDFs distributed along with a DTM is 100% compatiple for both environments. This
	/// attribute is used for external DTMs, which might attempt to read and use any DDF distributed
	/// next to the DTM itself for all users, including our own FDT environment when distributed
	/// together with the DTM.
	/// </remarks>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
	public sealed class IgnoreDeviceDescriptionFilenamePatternAttribute : Attribute
	{
		/// <summary>
		/// Gets the regular expression pattern of a ddf filepath.
		/// </summary>
		public string Pattern { get; private set; }

		/// <summary>
		/// Gets or sets the short name of the vendor or device type.
		/// </summary>
		/// <value>
		/// The short name of the vendor or device group invalidating the ddf.
		/// </value>
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets the reason for the unmaintainability becaused by an invalid ddf.
		/// </summary>
		public UnsupportedReason Reason { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="IgnoreDeviceDescriptionFilenamePatternAttribute"/> class.
		/// </summary>
		/// <param name="pattern">The pattern to ignore during device description file search</param>
		/// <param name="name">Vendor or short device name</param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="pattern"/> is <c>null</c> or an empty string.
		/// - or -
		/// <paramref name="name"/> is <c>null</c> or an empty string.
		/// </exception>
		public IgnoreDeviceDescriptionFilenamePatternAttribute(string pattern, string name)
		{
			// An empty pattern is rejected along with null, because an empty regular expression
			// matches every path.
			if (string.IsNullOrEmpty(pattern))
			{
				throw new ArgumentNullException("pattern");
			}
			// The name is required so every ignored pattern can be traced to a vendor or device
			// group.
			if (string.IsNullOrEmpty(name))
			{
				throw new ArgumentNullException("name");
			}

			this.Pattern = pattern;
			this.Name = name;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="IgnoreDeviceDescriptionFilenamePatternAttribute"/> class.
		/// </summary>
		/// <param name="pattern">The pattern to ignore during device description file search</param>
		/// <param name="name">Vendor or short device name</param>
		/// <param name="reason">Reason for unmaintainability</param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="pattern"/> is <c>null</c> or an empty string.
		/// - or -
		/// <paramref name="name"/> is <c>null</c> or an empty string.
		/// </exception>
		public IgnoreDeviceDescriptionFilenamePatternAttribute(string pattern, string name, UnsupportedReason reason) : this(pattern, name)
		{
			// Without this constructor, Reason keeps the default value of UnsupportedReason.
			this.Reason = reason;
		}
	}
}
