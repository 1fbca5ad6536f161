using BelneVel.CoreUtil.Attributes;
using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace BelneVel.Contracts.DeviceInfoService
{
	/// <summary>
	///     Provides information about a specific BelneVel.Device.
	/// </summary>
	[Serializable, DataContract(Namespace = "BelneVel.Contracts")]
	public class DeviceInfo : ICloneable
	{
		/// <summary>Default CTOR</summary>
		public DeviceInfo()
		{
		}

		/// <summary>CTOR specialized for Mockups</summary>
		/// <param name="id">Unique Id that specifies the device.</param>
		public DeviceInfo(string id)
			: this(id, string.Empty)
		{
		}

		/// <summary>CTOR specialized for Mockups</summary>
		/// <param name="id">Unique Id that specifies the device.</param>
		/// <param name="cellId">Unique Didentifies the cell the device belongs to.</param>
		public DeviceInfo(string id, string cellId)
			: this(id, cellId, Guid.Empty, string.Empty)
		{
		}

		/// <summary>CTOR specialized for Mockups</summary>
		/// <param name="id">Unique Id that specifies the device.</param>
		/// <param name="cellId">Unique Didentifies the cell the device belongs to.</param>
		/// <param name="projectId">Unique id of current selected Project.</param>
		/// <param name="projectDeviceId">
		///     Device configuration name of the current selected Project. Empty string if no
		///     current project.
		/// </param>
		[UseAsMockUp]
		public DeviceInfo(string id, string cellId, Guid projectId,
		                  [CanBeEmpty] string projectDeviceId)
		{
			if (id == null)
			{
				throw new ArgumentNullException(nameof(id));
			}

			if (id == string.Empty)
			{
				throw new ArgumentException(nameof(id));
			}

			if (projectDeviceId == null)
			{
				throw new ArgumentNullException(nameof(projectDeviceId));
			}

			// Id must be a non-empty string here; a null or empty id is rejected above, so every
			// mock-up device can serve as a collection key.
			Id = id;
			// A null cell id is stored as an empty string, so CellId is never null after this
			// constructor.
			CellId = cellId ?? string.Empty;
			// Guid.Empty means no current project and is stored as an empty string, otherwise the
			// Guid's default string form is stored.
			CurrentProjectId = projectId == Guid.Empty ? string.Empty : projectId.ToString();
			CurrentProjectDeviceId = projectDeviceId;
		}

		/// <summary>CTOR </summary>
		/// <param name="source">The source to copy from.</param>
		public DeviceInfo(DeviceInfo source)
		{
			if (source == null)
			{
				throw new ArgumentNullException(nameof(source));
			}

			// A shallow copy: the Version instance is shared with the source, and BaseAddress is
			// copied even though it is not a data member.
			Id = source.Id;
			CellId = source.CellId;
			CurrentProjectId = source.CurrentProjectId;
			CurrentProjectVersion = source.CurrentProjectVersion;
			CurrentProjectDeviceId = source.CurrentProjectDeviceId;
			BaseAddress = source.BaseAddress;
		}

		/// <summary>Base Address of server to call.</summary>
		public string BaseAddress
		{
			[ExcludeFromAutomaticTest]
			get
			{
				return _baseAddress;
			}
			[ExcludeFromAutomaticTest]
			set
			{
				_baseAddress = value;
			}
		}

		/// <summary>Unique Didentifies the cell the device belongs to.</summary>
		[DataMember]
		public string CellId
		{
			[ExcludeFromAutomaticTest]
			get
			{
				return _cellId;
			}
			[ExcludeFromAutomaticTest]
			set
			{
				_cellId = value;
			}
		}

		/// <summary>Device configuration name of the current selected Project. Empty string if no current project.</summary>
		[DataMember]
		public string CurrentProjectDeviceId
		{
			[ExcludeFromAutomaticTest]
			get
			{
				return _currentProjectDeviceId;
			}
			[ExcludeFromAutomaticTest]
			set
			{
				_currentProjectDeviceId = value;
			}
		}

		/// <summary>Unique id of current selected Project.</summary>
		[DataMember]
		public string CurrentProjectId
		{
			[ExcludeFromAutomaticTest]
			get
			{
				return _currentProjectId;
			}
			[ExcludeFromAutomaticTest]
			set
			{
				_currentProjectId = value;
			}
		}

		/// <summary>
		///     Version of current selected Project, or <c>null</c> is non is selected.
		/// </summary>
		[DataMember]
		public Version CurrentProjectVersion
		{
			[ExcludeFromAutomaticTest]
			get
			{
				return _currentProjectVersion;
			}
			[ExcludeFromAutomaticTest]
			set
			{
				_currentProjectVersion = value;
			}
		}

		/// <summary>Unique Id that specifies the device.</summary>
		[DataMember]
		public string Id
		{
			[ExcludeFromAutomaticTest]
			get
			{
				return _id;
			}
			[ExcludeFromAutomaticTest]
			set
			{
				_id = value;
			}
		}

		/// <summary>
		///     Creates a new object that is a copy of the current instance.
		/// </summary>
		/// <returns>
		///     A new object that is a copy of this instance.
		/// </returns>
		public virtual object Clone()
		{
			// Returns the base type even when called on a derived instance, unless a subclass
			// overrides Clone.
			return new DeviceInfo(this);
		}

		/// <summary>
		///     Returns a <see cref="System.String" /> that represents this instance.
		/// </summary>
		/// <returns> A <see cref="System.String" /> that represents this instance. </returns>
		public override string ToString()
		{
			// Invariant culture keeps the text stable across machines; a missing base address is
			// shown as "?".
			return string.Format(CultureInfo.InvariantCulture,
			                     "DeviceDescription {{ ID:{0}, IP:{1}, CellId:{2} }}",
			                     Id,
			                     BaseAddress ?? "?",
			                     CellId);
		}

		private string _id;
		private string _baseAddress;
		private string _cellId;
		private string _currentProjectDeviceId;
		private string _currentProjectId;
		private Version _currentProjectVersion;
	}
}
