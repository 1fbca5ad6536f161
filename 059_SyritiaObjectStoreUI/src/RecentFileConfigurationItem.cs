namespace Syritia.ObjectStoreUI
{
	using System.ComponentModel;
	using System.Xml.Serialization;
	using Syritia.Components;

	/// <summary>
	/// Represents all recent client application specific configuration data.
	/// </summary>
	[XmlRoot("ObjectStoreUIRecentFile")]
	public class RecentFileConfigurationItem : SyritiaComponentConfigurationListItem
	{
		/// <summary>
		/// The path to the recent file.
		/// </summary>
		private string path;

		/// <summary>
		/// This constructor is necessary for XML deserialization.
		/// </summary>
		public RecentFileConfigurationItem()
		{
		}

		/// <summary>
		/// Initializes a new instance of the RecentFileConfigurationItem class.
		/// </summary>
		/// <param name="path">The path to the recent file.</param>
		public RecentFileConfigurationItem(string path)
		{
			// The path is kept exactly as given, with no check or normalization. An empty string
			// equals the DefaultValue and is not serialized.
			this.path = path;
		}

		/// <summary>
		/// The path to the recent file.
		/// </summary>
		[XmlAttribute("Path")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("The path to the recent file")]
		[DefaultValue("")]
		public string Path
		{
			get
			{
				return this.path;
			}
			set
			{
				this.path = value;
			}
		}
	}
}
