/*
 * Holds a project file's descriptive metadata in memory: text fields, string lists, and extended
 * name/value pairs in which a name may repeat. The constructor reads the metadata entry from the
 * archive at the path when both the file and the entry exist, and otherwise starts empty. Later
 * changes stay in memory until Save writes the whole set back as one XML entry and compacts the
 * archive. Each property is backed by a dictionary entry keyed by its own name, so a field never
 * set reads as null and a list property is created the first time it is read.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Syritia.Archive;
using Syritia.Components;

namespace Syritia.Internal.ObjectStore.Model
{
	/// <summary>
	/// The descriptive metadata of a project file, kept as the entry <see cref="FileName"/> of the file (read and written
	/// through the store's archive type) beside the model file: one Field element per text value, one List element per list, one Extended element per user value.
	/// </summary>
	internal class SolutionInfo : ISolutionInfo
	{
		internal const string FileName = ".metadata.xml";

		/// <summary>
		/// Not readonly because MoveTo points the metadata at a new file when the solution is saved
		/// under another name.
		/// </summary>
		private string path;
		/// <summary>
		/// A factory rather than one archive, so every read or save opens its own archive and
		/// disposes it.
		/// </summary>
		private readonly Func<IArchive> createArchive;
		private readonly Dictionary<string, string> fields = new Dictionary<string, string>();
		private readonly Dictionary<string, IList<string>> lists = new Dictionary<string, IList<string>>();
		/// <summary>
		/// Replaced as a whole by SetExtendedInfo rather than edited in place.
		/// </summary>
		private NameValueCollection extendedInfo = new NameValueCollection();

		internal SolutionInfo(string path, Func<IArchive> createArchive)
		{
			this.path = path;
			this.createArchive = createArchive;
			if (!File.Exists(path))
			{
				return;
			}

			using (var archive = createArchive())
			{
				archive.Open(path, FileAccess.Read);
				var entry = archive.GetFile(FileName);
				if (!entry.Exists)
				{
					return;
				}

				XElement document;
				using (var stream = entry.OpenRead())
				{
					document = XElement.Load(stream);
				}

				foreach (var field in document.Elements("Field"))
				{
					// A repeated Field name keeps the last value; a repeated List name likewise
					// replaces the earlier list.
					this.fields[(string)field.Attribute("Name")] = field.Value;
				}

				foreach (var list in document.Elements("List"))
				{
					this.lists[(string)list.Attribute("Name")] = list.Elements("Item").Select(i => i.Value).ToList();
				}

				foreach (var extended in document.Elements("Extended"))
				{
					// Extended values are added, not replaced, so one name can carry several
					// values.
					this.extendedInfo.Add((string)extended.Attribute("Name"), extended.Value);
				}
			}
		}

		/// <summary>
		/// Setting a field to null keeps its key, and Save leaves out null fields, so a cleared
		/// field disappears from the file.
		/// </summary>
		public string Abstract { get => this.Get(nameof(this.Abstract)); set => this.fields[nameof(this.Abstract)] = value; }
		/// <summary>
		/// List properties return the stored list itself, created empty on first read, so callers
		/// change metadata by editing that list.
		/// </summary>
		public IList<string> Alternatives => this.List(nameof(this.Alternatives));
		public string Audience { get => this.Get(nameof(this.Audience)); set => this.fields[nameof(this.Audience)] = value; }
		public string Available { get => this.Get(nameof(this.Available)); set => this.fields[nameof(this.Available)] = value; }
		public IList<string> BibliographicCitations => this.List(nameof(this.BibliographicCitations));
		public IList<string> Contributors => this.List(nameof(this.Contributors));
		public string Coverage { get => this.Get(nameof(this.Coverage)); set => this.fields[nameof(this.Coverage)] = value; }
		public string Created { get => this.Get(nameof(this.Created)); set => this.fields[nameof(this.Created)] = value; }
		public IList<string> Creators => this.List(nameof(this.Creators));
		public string Date { get => this.Get(nameof(this.Date)); set => this.fields[nameof(this.Date)] = value; }
		public string DateAccepted { get => this.Get(nameof(this.DateAccepted)); set => this.fields[nameof(this.DateAccepted)] = value; }
		public string DateCopyrighted { get => this.Get(nameof(this.DateCopyrighted)); set => this.fields[nameof(this.DateCopyrighted)] = value; }
		public string DateSubmitted { get => this.Get(nameof(this.DateSubmitted)); set => this.fields[nameof(this.DateSubmitted)] = value; }
		public string Description { get => this.Get(nameof(this.Description)); set => this.fields[nameof(this.Description)] = value; }
		public string EducationLevel { get => this.Get(nameof(this.EducationLevel)); set => this.fields[nameof(this.EducationLevel)] = value; }
		public string Extent { get => this.Get(nameof(this.Extent)); set => this.fields[nameof(this.Extent)] = value; }
		public string Format { get => this.Get(nameof(this.Format)); set => this.fields[nameof(this.Format)] = value; }
		public string Identifier { get => this.Get(nameof(this.Identifier)); set => this.fields[nameof(this.Identifier)] = value; }
		public string Issued { get => this.Get(nameof(this.Issued)); set => this.fields[nameof(this.Issued)] = value; }
		public string Language { get => this.Get(nameof(this.Language)); set => this.fields[nameof(this.Language)] = value; }
		public IList<string> Licenses => this.List(nameof(this.Licenses));
		public string Mediator { get => this.Get(nameof(this.Mediator)); set => this.fields[nameof(this.Mediator)] = value; }
		public IList<string> Modifies => this.List(nameof(this.Modifies));
		public IList<string> Publishers => this.List(nameof(this.Publishers));
		public IList<string> Relations => this.List(nameof(this.Relations));
		public IList<string> Resources => this.List(nameof(this.Resources));
		public string Rights { get => this.Get(nameof(this.Rights)); set => this.fields[nameof(this.Rights)] = value; }
		public IList<string> Subjects => this.List(nameof(this.Subjects));
		public IList<string> TableOfContents => this.List(nameof(this.TableOfContents));
		public string Title { get => this.Get(nameof(this.Title)); set => this.fields[nameof(this.Title)] = value; }
		public string Type { get => this.Get(nameof(this.Type)); set => this.fields[nameof(this.Type)] = value; }
		public string Valid { get => this.Get(nameof(this.Valid)); set => this.fields[nameof(this.Valid)] = value; }

		/// <summary>
		/// Both directions copy the collection, so a caller's collection and the stored one are
		/// never the same object.
		/// </summary>
		public NameValueCollection GetExtendedInfo() => new NameValueCollection(this.extendedInfo);

		public void SetExtendedInfo(NameValueCollection userData) => this.extendedInfo = new NameValueCollection(userData);

		/// <summary>Writes the metadata back into the project file, replacing the earlier entry. While the file of a new solution
		/// has not been written yet, the metadata stays in memory; the solution's first save writes it.</summary>
		public void Save()
		{
			// Nothing is written while the file does not exist; the values stay in memory for a
			// later Save.
			if (!File.Exists(this.path))
			{
				return;
			}

			var document = new XElement(
				"Metadata",
				this.fields.Where(f => f.Value != null).Select(f => new XElement("Field", new XAttribute("Name", f.Key), f.Value)),
				this.lists.Select(l => new XElement("List", new XAttribute("Name", l.Key), l.Value.Select(i => new XElement("Item", i)))),
				this.extendedInfo.AllKeys.SelectMany(k => this.extendedInfo.GetValues(k).Select(v => new XElement("Extended", new XAttribute("Name", k), v))));
			// The document is built before the archive is opened, so an error while building it
			// leaves the file untouched.
			using (var archive = this.createArchive())
			{
				archive.Open(this.path, FileAccess.ReadWrite);
				using (var stream = archive.CreateFile(FileName).OpenWrite())
				{
					document.Save(stream);
				}

				// Runs after the entry stream is disposed, so the new entry is complete before the
				// archive is compacted.
				archive.Compact(this.path);
			}
		}

		/// <summary>Points the metadata at the file the solution is saved as, keeping what it holds.</summary>
		internal void MoveTo(string newPath) => this.path = newPath;

		private string Get(string name) => this.fields.TryGetValue(name, out var value) ? value : null;

		private IList<string> List(string name)
		{
			if (!this.lists.TryGetValue(name, out var list))
			{
				// The assignment stores the new list and yields it in one step.
				list = this.lists[name] = new List<string>();
			}

			return list;
		}
	}
}
