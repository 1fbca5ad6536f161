namespace Syritia.ObjectStoreUI
{
	using System;
	using System.ComponentModel;
	using System.Xml.Serialization;

	/// <summary>
	/// Represents a catalog upgrade configuration.
	/// </summary>
	[XmlRoot("Upgrade")]
	public class UpgradeConfiguration
	{
		/// <summary>
		/// The version number of the catalog before upgrade.
		/// </summary>
		private Version oldVersion;

		/// <summary>
		/// The server name of the upgrader service.
		/// </summary>
		private string server;

		/// <summary>
		/// The type name of the upgrader.
		/// </summary>
		private string upgrader = "Syritia.ObjectStore.DomainObjects.Upgrader, Syritia.ObjectStoreImpl";

		/// <summary>
		/// This constructor is necessary for XML deserialization.
		/// </summary>
		public UpgradeConfiguration()
		{
		}

		/// <summary>
		/// The version number of the catalog before upgrade.
		/// </summary>
		[XmlAttribute]
		public string OldVersion
		{
			get
			{
				return (this.oldVersion != null ? this.oldVersion.ToString() : null);
			}
			set
			{
				// Text that Version cannot parse, such as "1" or "a.b", throws here. During
				// deserialization XmlSerializer wraps that in InvalidOperationException.
				this.oldVersion = (value != null ? new Version(value) : null);
			}
		}

		/// <summary>
		/// The type name of the upgrader.
		/// </summary>
		[XmlAttribute]
		[DefaultValue("Syritia.ObjectStore.DomainObjects.Upgrader, Syritia.ObjectStoreImpl")]
		public string Upgrader
		{
			get
			{
				return this.upgrader;
			}
			set
			{
				// The text is stored as given, with no check that it names a type.
				this.upgrader = value;
			}
		}

		/// <summary>
		/// The server name of the upgrader service.
		/// </summary>
		[XmlAttribute]
		public string Server
		{
			get
			{
				return this.server;
			}
			set
			{
				this.server = value;
			}
		}

		/// <summary>
		/// The version number of the catalog before upgrade.
		/// </summary>
		[XmlIgnore]
		public Version Old
		{
			// A read-only, typed view of the same parsed value, left out of the XML. Null when no
			// OldVersion attribute was read.
			get
			{
				return this.oldVersion;
			}
		}
	}
}
