using System;

namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// Name, version and display name of a catalog file.
	/// </summary>
	public class CatalogLabel
	{
		public CatalogLabel(string name, Version version, string displayName)
		{
			this.Name = name;
			this.Version = version;
			this.DisplayName = displayName;
		}

		public CatalogLabel(string name, Version version, string displayName, string description, string contentType)
			: this(name, version, displayName)
		{
			this.Description = description;
			this.ContentType = contentType;
		}

		public string Name { get; }
		public Version Version { get; }
		public string DisplayName { get; }
		public string Description { get; set; }

		/// <summary>The content type of the catalog (as <see cref="ICatalog.ContentType"/>).</summary>
		public string ContentType { get; }
	}
}
