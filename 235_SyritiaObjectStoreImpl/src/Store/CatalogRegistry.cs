/*
 * Keeps the list of registered catalog files in memory and stores it as XML. The list is read from
 * the registry file the first time Entries is used, changed by Register and Unregister, and
 * written back only when Save is called. The registry file lives in the configured default catalog
 * directory, or in the application base directory when none is set. Entries are matched by full
 * path, ignoring case, so after Register a file has exactly one entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Syritia.ObjectStore;

namespace Syritia.Internal.ObjectStore.Model
{
	/// <summary>
	/// The registered catalog files, kept in "CatalogRegistry.xml" in the default catalog directory
	/// (read on first use, written by <see cref="Save"/>).
	/// </summary>
	internal class CatalogRegistry : ICatalogRegistry
	{
		internal const string FileName = "CatalogRegistry.xml";

		private readonly ObjectStoreConfiguration configuration;
		private List<CatalogRegistryEntry> entries;

		internal CatalogRegistry(ObjectStoreConfiguration configuration)
		{
			this.configuration = configuration;
		}

		/// <summary>
		/// Computed again on every access, so a change to the configured directory takes effect at
		/// the next Load or Save.
		/// </summary>
		private string RegistryFile => Path.Combine(this.configuration.DefaultCatalogDirectory ?? AppDomain.CurrentDomain.BaseDirectory, FileName);

		/// <summary>
		/// Null until first use; Load then runs once and later calls reuse the same list, so edits
		/// made to the registry file on disk after that are not read.
		/// </summary>
		private List<CatalogRegistryEntry> Entries => this.entries ?? (this.entries = this.Load());

		public CatalogRegistryEntry FindEntryByFilename(string fileName)
		{
			var fullName = Path.GetFullPath(fileName);
			// Both sides are made absolute against the current directory, so with C:\cat as the
			// current directory "a.xml" matches a stored "C:\CAT\A.XML". Returns null when nothing
			// matches.
			return this.Entries.FirstOrDefault(e => string.Equals(Path.GetFullPath(e.Filename), fullName, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>Adds the catalog file, or replaces the entry already registered for it.</summary>
		public CatalogRegistryEntry Register(string name, string fileName, Version version, bool automaticUpdate, bool loadOnNewSolution)
		{
			// When the file is not registered, FindEntryByFilename returns null and removing null
			// from the list does nothing, so this step only drops an earlier entry.
			this.Unregister(this.FindEntryByFilename(fileName));
			// Without a name, the file name without its extension is used, so "D:\cat\Robots.xml"
			// is registered as "Robots".
			var entry = new CatalogRegistryEntry(name ?? Path.GetFileNameWithoutExtension(fileName), fileName, version, automaticUpdate, loadOnNewSolution);
			this.Entries.Add(entry);
			return entry;
		}

		public void Unregister(CatalogRegistryEntry entry)
		{
			this.Entries.Remove(entry);
		}

		public void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(this.RegistryFile));
			new XElement(
				"CatalogRegistry",
				this.Entries.Select(e => new XElement(
					"Catalog",
					new XAttribute("Name", e.Name),
					new XAttribute("File", e.Filename),
					e.Version == null ? null : new XAttribute("Version", e.Version),
					new XAttribute("AutomaticUpdate", e.AutomaticUpdate),
					new XAttribute("LoadOnNewSolution", e.LoadOnNewSolution)))).Save(this.RegistryFile);
		}

		/// <summary>
		/// Enumerates a snapshot, so callers may Register or Unregister while looping.
		/// </summary>
		public IEnumerator<CatalogRegistryEntry> GetEnumerator() => this.Entries.ToList().GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();

		private List<CatalogRegistryEntry> Load()
		{
			if (!File.Exists(this.RegistryFile))
			{
				return new List<CatalogRegistryEntry>();
			}

			// Missing Boolean attributes read as false, and a missing Version stays null; this
			// matches Save, which leaves the attribute out for a null version.
			return XElement.Load(this.RegistryFile).Elements("Catalog").Select(c => new CatalogRegistryEntry(
				(string)c.Attribute("Name"),
				(string)c.Attribute("File"),
				c.Attribute("Version") == null ? null : Version.Parse((string)c.Attribute("Version")),
				(bool?)c.Attribute("AutomaticUpdate") ?? false,
				(bool?)c.Attribute("LoadOnNewSolution") ?? false)).ToList();
		}
	}
}
