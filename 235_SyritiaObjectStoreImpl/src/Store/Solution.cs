using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Syritia.Archive;
using Syritia.Components;
using Syritia.Internal.Archive;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreImpl.DomainObjects;

namespace Syritia.Internal.ObjectStore.Model
{
	/// <summary>
	/// The file open in a store: a project (catalog or lexicon) root with its archive, saved as a zip file holding
	/// the archive's files and the model file, plus the catalogs and lexicons added to it (opened read-only).
	/// </summary>
	internal class Solution : ISolution, ISolutionInfoService
	{
		/// <summary>Version written into saved files; files of another version raise <see cref="SolutionVersionConflict"/>.</summary>
		internal static readonly Version PlatformVersion = new Version(6, 0, 0, 0);

		/// <summary>The catalogs every open solution holds in memory and never saves: "clpcat", which copies into a project pass
		/// through, and "prjcat", the project's own catalog. Both are clipboard roots that callers never remove or list.</summary>
		internal static readonly string[] PredefinedCatalogs = { "clpcat", "prjcat" };

		private readonly ObjectStore store;
		private readonly Dictionary<string, ICatalog> catalogs = new Dictionary<string, ICatalog>(StringComparer.OrdinalIgnoreCase);
		private readonly Dictionary<string, ILexicon> lexicons = new Dictionary<string, ILexicon>(StringComparer.OrdinalIgnoreCase);
		private readonly List<CultureInfo> languages = new List<CultureInfo>();
		private IArchive archive;

		private SolutionInfo metadata;

		internal Solution(ObjectStore store)
		{
			this.store = store;
		}

		public event EventHandler<CatalogEventArgs> CatalogAdded;
		public event EventHandler<CatalogEventArgs> CatalogOpened;
		public event EventHandler<CatalogEventArgs> CatalogRemoved;
		public event EventHandler<MissingCatalogEventArgs> MissingCatalog;
		public event EventHandler<LexiconEventArgs> LexiconAdded;
		public event EventHandler<LexiconEventArgs> LexiconOpened;
		public event EventHandler<MissingLexiconEventArgs> MissingLexicon;
		public event EventHandler<ModuleVersionConflictEventArgs> ModuleVersionConflict;
		public event EventHandler<CatalogVersionConflictEventArgs> CatalogVersionConflict;
		public event EventHandler<ProjectEventArgs> ProjectAdded;
		public event EventHandler<EventArgs> SolutionClosed;
		public event EventHandler<SolutionCancelEventArgs> SolutionClosing;
		public event EventHandler<SolutionEventArgs> SolutionCreated;
		public event EventHandler<SolutionCancelEventArgs> SolutionCreating;
		public event EventHandler<EventArgs> SolutionOpened;
		public event EventHandler<SolutionCancelEventArgs> SolutionOpening;
		public event EventHandler<EventArgs> SolutionSaved;
		public event EventHandler<SolutionCancelEventArgs> SolutionSaving;
		public event EventHandler<EventArgs> SolutionStateChanged;
		public event EventHandler<SolutionVersionConflictEventArgs> SolutionVersionConflict;

		public SolutionStates State { get; private set; }

		public bool IsSaving => this.State == SolutionStates.Saving;

		public bool ReadOnly => this.Root?.ReadOnly ?? false;

		public bool Unnamed => string.IsNullOrEmpty(this.ConnectionString);

		public bool IsOpen => this.Root != null;

		public bool IsDirty { get; set; }

		public bool Released => false;

		public string Name => this.Unnamed ? this.Root?.Name : Path.GetFileNameWithoutExtension(this.ConnectionString);

		public string DisplayName
		{
			get { return this.Root?.DisplayName; }
			set { this.Root.DisplayName = value; }
		}

		public string Description { get; set; }

		public string ConnectionString { get; private set; }

		public ICatalog WorkingCatalog => this.Root != null && this.Root.IsCatalog ? this.Root : null;

		public IProject WorkingProject => this.Root != null && !this.Root.IsCatalog && !this.Root.IsLexicon ? this.Root : null;

		public ILexicon WorkingLexicon => this.Root != null && this.Root.IsLexicon ? this.Root : null;

		public IDictionary<string, ICatalog> Catalogs => this.catalogs;

		public IDictionary<string, IProject> Projects => this.WorkingProject == null ? new Dictionary<string, IProject>() : new Dictionary<string, IProject> { { this.WorkingProject.Name, this.WorkingProject } };

		/// <summary>The lexicons added to the solution, by file name without extension.</summary>
		public IDictionary<string, ILexicon> Lexicons => this.lexicons;

		public SolutionType SolutionType { get; private set; }

		public IList<CultureInfo> Languages => this.languages;

		internal DomainRoot Root { get; private set; }

		internal IEnumerable<DomainRoot> Roots => new[] { this.Root }.Concat(this.catalogs.Values.Cast<DomainRoot>()).Concat(this.lexicons.Values.Cast<DomainRoot>()).Where(r => r != null);

		public void New() => this.New(null);

		public void New(string connectionString) => this.Create(connectionString, SolutionType.Solution);

		public void NewClipboard() => this.NewClipboard(null);

		/// <summary>Creates a new clipboard catalog, saved under <paramref name="connectionString"/> when one is given.</summary>
		public void NewClipboard(string connectionString)
		{
			this.Create(connectionString, SolutionType.Catalog);
			this.SolutionType = SolutionType.Clipboard;
		}

		public void NewLexicon() => this.NewLexicon(null);

		/// <summary>Creates a new lexicon; it is saved as a lexicon file and can then be added to projects.</summary>
		public void NewLexicon(string connectionString) => this.Create(connectionString, SolutionType.Lexicon);

		/// <summary>Opens the lexicon file read-only beside the solution; the solution keeps it and opens it again with it.</summary>
		public ILexicon AddLexicon(string fileName)
		{
			var lexicon = this.ReadLexicon(fileName);
			this.IsDirty = true;
			this.LexiconAdded?.Invoke(this, new LexiconEventArgs(lexicon));
			this.LexiconOpened?.Invoke(this, new LexiconEventArgs(lexicon));
			return lexicon;
		}

		/// <summary>Writes a new empty catalog file <paramref name="name"/> into the default catalog directory and adds it.</summary>
		public ICatalog CreateCatalog(string name, CatalogMode mode)
		{
			var fileName = Path.Combine(this.store.Configuration.DefaultCatalogDirectory ?? Path.GetDirectoryName(Path.GetFullPath(this.ConnectionString ?? name)), name + this.store.Configuration.CatalogExtension);
			using (var catalogStore = new ObjectStore())
			{
				catalogStore.Configuration.ArchiveType = this.store.Configuration.ArchiveType;
				catalogStore.Solution.NewCatalog(fileName);
				catalogStore.Solution.Save();
			}

			return this.AddCatalog(fileName);
		}

		public void NewCatalog() => this.NewCatalog(null);

		public void NewCatalog(string connectionString) => this.Create(connectionString, SolutionType.Catalog);

		/// <summary>Opens a project, catalog or lexicon file. A file of another version raises <see cref="SolutionVersionConflict"/>;
		/// when a handler cancels, or the file is newer than the platform, <see cref="SolutionVersionException"/> is thrown
		/// naming the file (its handlers update that file and open it again).</summary>
		public void Open(string connectionString)
		{
			this.Open(connectionString, false);
		}

		public void Save()
		{
			if (this.Unnamed)
			{
				throw new InvalidOperationException("The solution has no file name; use SaveAs.");
			}

			if (!this.OnSaving())
			{
				return;
			}

			this.SetState(SolutionStates.Saving);
			var model = this.archive.CreateFile(SolutionFile.ModelFileName);
			using (var stream = model.OpenWrite())
			{
				SolutionFile.Write(stream, this.Root, PlatformVersion, this.Root.IsCatalog ? "Catalog" : this.Root.IsLexicon ? "Lexicon" : "Solution", this.catalogs.Values.Where(c => !c.IsClipboardObject).Select(c => c.ConnectionString).ToArray(), this.lexicons.Values.Cast<DomainRoot>().Select(l => l.ConnectionString).ToArray());
			}

			this.archive.Export(this.ConnectionString);
			this.metadata?.Save();
			this.IsDirty = false;
			this.SetState(SolutionStates.Open);
			this.SolutionSaved?.Invoke(this, EventArgs.Empty);
		}

		public void SaveAs(string connectionString)
		{
			this.metadata?.MoveTo(connectionString);
			this.ConnectionString = connectionString;
			this.Root.ConnectionString = connectionString;
			this.Save();
		}

		public void Close()
		{
			if (!this.IsOpen)
			{
				return;
			}

			var closing = new SolutionCancelEventArgs(this.ConnectionString);
			this.SolutionClosing?.Invoke(this, closing);
			if (closing.Cancel)
			{
				return;
			}

			this.SetState(SolutionStates.Closing);
			this.metadata = null;
			this.archive?.Dispose();
			this.archive = null;
			this.Root = null;
			this.catalogs.Clear();
			this.lexicons.Clear();
			this.ConnectionString = null;
			this.IsDirty = false;
			this.SolutionType = SolutionType.Unknown;
			this.SetState(SolutionStates.Closed);
			this.SolutionClosed?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>Opens the catalog file read-only beside the solution; its elements can be copied into the project.</summary>
		public ICatalog AddCatalog(string fileName)
		{
			var catalog = this.ReadRoot(fileName, true, out _, out _);
			this.catalogs[catalog.Name] = catalog;
			this.IsDirty = true;
			this.CatalogAdded?.Invoke(this, new CatalogEventArgs(catalog));
			this.CatalogOpened?.Invoke(this, new CatalogEventArgs(catalog));
			return catalog;
		}

		public void RemoveCatalog(ICatalog catalog)
		{
			if (catalog != null && this.catalogs.Remove(catalog.Name))
			{
				this.IsDirty = true;
				this.CatalogRemoved?.Invoke(this, new CatalogEventArgs(catalog));
			}
		}

		public void Deploy(string fileName)
		{
			var file = this.ConnectionString;
			this.SaveAs(fileName);
			this.ConnectionString = file;
			this.Root.ConnectionString = file;
		}

		public bool OnSaving()
		{
			var saving = new SolutionCancelEventArgs(this.ConnectionString);
			this.SolutionSaving?.Invoke(this, saving);
			return !saving.Cancel;
		}

		public CatalogLabel GetCatalogLabel(string fileName)
		{
			var root = this.ReadRoot(fileName, true, out var version, out _);
			return new CatalogLabel(root.Name, root.Version ?? version, root.DisplayName);
		}

		public void AddLanguage(CultureInfo culture)
		{
			if (!this.Contains(culture))
			{
				this.languages.Add(culture);
			}
		}

		public bool Contains(CultureInfo culture) => this.languages.Contains(culture);

		/// <summary>The metadata of the open solution, kept while it is open (also before its file is first written, or before
		/// a new solution has a file name) and written into the file each time the solution is saved.</summary>
		public ISolutionInfo GetMetadata() => this.IsOpen ? this.metadata ?? (this.metadata = new SolutionInfo(this.ConnectionString, this.store.CreateArchive)) : this.Unnamed ? null : this.GetMetadata(this.ConnectionString);

		/// <summary>Reads the metadata saved in the project file <paramref name="solutionName"/>; null when the file does not exist.</summary>
		public ISolutionInfo GetMetadata(string solutionName) => File.Exists(solutionName) ? new SolutionInfo(solutionName, this.store.CreateArchive) : null;

		/// <summary>Opens the file; <paramref name="acceptOtherVersion"/> (used by the upgrader) skips the version conflict.</summary>
		internal void Open(string connectionString, bool acceptOtherVersion)
		{
			var opening = new SolutionCancelEventArgs(connectionString);
			this.SolutionOpening?.Invoke(this, opening);
			if (opening.Cancel)
			{
				return;
			}

			this.Close();
			this.SetState(SolutionStates.Opening);
			try
			{
				var root = this.ReadRoot(connectionString, false, out var version, out var document, acceptOtherVersion);
				this.Root = root;
				this.archive = (IArchive)root.CustomFileArchive;
				this.ConnectionString = connectionString;
				this.SolutionType = root.IsCatalog ? SolutionType.Catalog : root.IsLexicon ? SolutionType.Lexicon : SolutionType.Solution;
				if (this.SolutionType == SolutionType.Solution && this.IsDeployedProject(connectionString))
				{
					this.UnpackDeployedProject(connectionString);
				}

				this.AddPredefinedCatalogs();
				this.IsDirty = version != PlatformVersion;
				foreach (var path in document.Elements("Catalog").Select(c => (string)c.Attribute("Path")))
				{
					this.AddKnownCatalog(path);
				}

				foreach (var path in document.Elements("Lexicon").Select(l => (string)l.Attribute("Path")))
				{
					this.AddKnownLexicon(path);
				}
			}
			catch
			{
				this.SetState(SolutionStates.Closed);
				throw;
			}

			this.SetState(SolutionStates.Open);
			if (this.WorkingProject != null)
			{
				this.ProjectAdded?.Invoke(this, new ProjectEventArgs(this.WorkingProject));
			}

			this.SolutionOpened?.Invoke(this, EventArgs.Empty);
		}

		private void AddKnownCatalog(string path)
		{
			if (!File.Exists(path))
			{
				var missing = new MissingCatalogEventArgs(Path.GetFileNameWithoutExtension(path), path);
				this.MissingCatalog?.Invoke(this, missing);
				if (missing.Cancel || string.IsNullOrEmpty(missing.AlternativeCatalogPath))
				{
					return;
				}

				path = missing.AlternativeCatalogPath;
			}

			var catalog = this.ReadRoot(path, true, out _, out _);
			this.catalogs[catalog.Name] = catalog;
			this.CatalogOpened?.Invoke(this, new CatalogEventArgs(catalog));
		}

		/// <summary>Adds the <see cref="PredefinedCatalogs"/>, each a clipboard root with an archive of its own.</summary>
		private void AddPredefinedCatalogs()
		{
			foreach (var name in PredefinedCatalogs)
			{
				var catalog = this.store.CreateRoot(name, true);
				catalog.IsClipboardObject = true;
				catalog.CustomFileArchive = this.store.CreateArchive();
				((IArchive)catalog.CustomFileArchive).Create(null);
				this.catalogs[name] = catalog;
				this.CatalogOpened?.Invoke(this, new CatalogEventArgs(catalog));
			}
		}

		private void AddKnownLexicon(string path)
		{
			if (!File.Exists(path))
			{
				var missing = new MissingLexiconEventArgs(Path.GetFileNameWithoutExtension(path), path);
				this.MissingLexicon?.Invoke(this, missing);
				if (missing.Cancel || string.IsNullOrEmpty(missing.AlternativeLexiconPath))
				{
					return;
				}

				path = missing.AlternativeLexiconPath;
			}

			var lexicon = this.ReadLexicon(path);
			this.LexiconOpened?.Invoke(this, new LexiconEventArgs(lexicon));
		}

		private DomainRoot ReadLexicon(string fileName)
		{
			var lexicon = this.ReadRoot(fileName, true, out _, out _);
			this.lexicons[Path.GetFileNameWithoutExtension(fileName)] = lexicon;
			return lexicon;
		}

		private DomainRoot ReadRoot(string fileName, bool readOnly, out Version version, out System.Xml.Linq.XElement document, bool acceptOtherVersion = false)
		{
			var fileArchive = this.store.CreateArchive();
			fileArchive.Open(fileName, readOnly ? FileAccess.Read : FileAccess.ReadWrite);
			var model = fileArchive.GetFile(SolutionFile.ModelFileName);
			if (!model.Exists)
			{
				throw new InvalidDataException("The file '" + fileName + "' holds no solution.");
			}

			string type;
			using (var stream = model.OpenRead())
			{
				document = SolutionFile.ReadHeader(stream, out version, out type);
			}

			if (version != PlatformVersion && !acceptOtherVersion && type == "Catalog")
			{
				var catalogConflict = new CatalogVersionConflictEventArgs(Path.GetFileNameWithoutExtension(fileName), version, PlatformVersion);
				this.CatalogVersionConflict?.Invoke(this, catalogConflict);
				if (catalogConflict.Cancel || version > PlatformVersion)
				{
					throw new SolutionVersionException(fileName, version, AppDomain.CurrentDomain.FriendlyName, PlatformVersion);
				}
			}
			else if (version != PlatformVersion && !acceptOtherVersion)
			{
				var conflict = new SolutionVersionConflictEventArgs(Path.GetFileNameWithoutExtension(fileName), version, PlatformVersion);
				this.SolutionVersionConflict?.Invoke(this, conflict);
				if (conflict.Cancel || version > PlatformVersion)
				{
					throw new SolutionVersionException(fileName, version, AppDomain.CurrentDomain.FriendlyName, PlatformVersion);
				}
			}

			var root = this.store.CreateRoot(null, type == "Catalog");
			var header = document;
			this.store.Suspend(() => SolutionFile.ReadObjects(header, root));
			root.ConnectionString = fileName;
			root.CustomFileArchive = fileArchive;
			root.ReadOnly = readOnly;
			root.IsLexicon = type == "Lexicon";
			return root;
		}

		private void Create(string connectionString, SolutionType type)
		{
			var catalog = type == SolutionType.Catalog;
			var creating = new SolutionCancelEventArgs(connectionString);
			this.SolutionCreating?.Invoke(this, creating);
			if (creating.Cancel)
			{
				return;
			}

			this.Close();
			this.archive = this.store.CreateArchive();
			this.archive.Create(connectionString);
			this.Root = this.store.CreateRoot(connectionString == null ? (catalog ? "Catalog" : type == SolutionType.Lexicon ? "Lexicon" : "Project") : Path.GetFileNameWithoutExtension(connectionString), catalog);
			this.Root.IsLexicon = type == SolutionType.Lexicon;
			this.Root.ConnectionString = connectionString;
			this.Root.CustomFileArchive = this.archive;
			this.ConnectionString = connectionString;
			this.SolutionType = type;
			this.AddPredefinedCatalogs();
			if (type == SolutionType.Solution)
			{
				foreach (var entry in this.store.CatalogRegistry.Where(e => e.LoadOnNewSolution && File.Exists(e.Filename)))
				{
					this.AddKnownCatalog(entry.Filename);
				}
			}

			this.SetState(SolutionStates.Open);
			if (type == SolutionType.Solution)
			{
				this.ProjectAdded?.Invoke(this, new ProjectEventArgs(this.Root));
			}

			this.SolutionCreated?.Invoke(this, new SolutionEventArgs(connectionString));
		}

		/// <summary>Whether the file is a deployed (compressed) project, e.g. a controller's archive.</summary>
		private bool IsDeployedProject(string fileName)
		{
			var deployed = this.store.Configuration.DeployedProjectExtension;
			return !string.IsNullOrEmpty(deployed)
				&& string.Equals(Path.GetExtension(fileName), deployed, StringComparison.OrdinalIgnoreCase)
				&& !string.Equals(deployed, this.store.Configuration.ProjectExtension, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// A deployed project is worked on as the project file of the same name beside it, written when it is opened
		/// (so it is left there when the solution is closed); the deployed file itself is not changed.
		/// </summary>
		private void UnpackDeployedProject(string deployedFile)
		{
			var projectFile = Path.ChangeExtension(deployedFile, this.store.Configuration.ProjectExtension);
			this.archive.Export(projectFile);
			this.ConnectionString = projectFile;
			this.Root.ConnectionString = projectFile;
		}

		private void SetState(SolutionStates state)
		{
			this.State = state;
			this.SolutionStateChanged?.Invoke(this, EventArgs.Empty);
		}
	}
}
