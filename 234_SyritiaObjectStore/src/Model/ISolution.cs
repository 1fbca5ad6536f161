/*
 * The open store file seen as a solution: its state, name, dirty flag, working catalog, project
 * and lexicon, dictionaries of all loaded ones, and its languages. New, NewCatalog, NewClipboard
 * and NewLexicon start each kind of solution, with or without a connection string. Open, Save,
 * SaveAs and Close change the open solution, and catalogs and lexicons are added from file names.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Syritia.Components;

namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// The open file of a store (project, catalog, lexicon or clipboard) with the catalogs it uses.
	/// </summary>
	public interface ISolution
	{
		/// <summary>
		/// Notifications for catalogs, lexicons and projects, plus conflict and missing-file events
		/// whose argument types carry the details.
		/// </summary>
		event EventHandler<CatalogEventArgs> CatalogAdded;
		event EventHandler<CatalogEventArgs> CatalogOpened;
		event EventHandler<CatalogEventArgs> CatalogRemoved;
		event EventHandler<CatalogVersionConflictEventArgs> CatalogVersionConflict;
		event EventHandler<LexiconEventArgs> LexiconAdded;
		event EventHandler<LexiconEventArgs> LexiconOpened;
		event EventHandler<MissingCatalogEventArgs> MissingCatalog;
		event EventHandler<MissingLexiconEventArgs> MissingLexicon;
		event EventHandler<ModuleVersionConflictEventArgs> ModuleVersionConflict;
		event EventHandler<ProjectEventArgs> ProjectAdded;
		event EventHandler<EventArgs> SolutionClosed;
		/// <summary>
		/// Events ending in "ing" take SolutionCancelEventArgs with the connection string, so a
		/// handler can set Cancel; each pairs with a past-tense event, for example SolutionClosing
		/// with SolutionClosed.
		/// </summary>
		event EventHandler<SolutionCancelEventArgs> SolutionClosing;
		event EventHandler<SolutionEventArgs> SolutionCreated;
		event EventHandler<SolutionCancelEventArgs> SolutionCreating;
		event EventHandler<EventArgs> SolutionOpened;
		event EventHandler<SolutionCancelEventArgs> SolutionOpening;
		event EventHandler<EventArgs> SolutionSaved;
		event EventHandler<SolutionCancelEventArgs> SolutionSaving;
		event EventHandler<EventArgs> SolutionStateChanged;
		event EventHandler<SolutionVersionConflictEventArgs> SolutionVersionConflict;

		/// <summary>
		/// Uses SolutionStates, where Closed, Empty and NoSolution are a single value.
		/// </summary>
		SolutionStates State { get; }
		bool ReadOnly { get; }
		bool Unnamed { get; }
		bool IsOpen { get; }
		bool IsSaving { get; }
		bool IsDirty { get; set; }
		bool Released { get; }
		string Name { get; }
		string DisplayName { get; set; }
		string Description { get; set; }
		string ConnectionString { get; }
		ICatalog WorkingCatalog { get; }
		IProject WorkingProject { get; }
		ILexicon WorkingLexicon { get; }
		/// <summary>
		/// The loaded catalogs, projects and lexicons are each keyed by a string.
		/// </summary>
		IDictionary<string, ICatalog> Catalogs { get; }
		IDictionary<string, IProject> Projects { get; }
		IDictionary<string, ILexicon> Lexicons { get; }
		SolutionType SolutionType { get; }
		IList<CultureInfo> Languages { get; }

		void New();
		void New(string connectionString);
		void NewCatalog();
		void NewCatalog(string connectionString);
		void NewClipboard();
		void NewClipboard(string connectionString);
		void NewLexicon();
		void NewLexicon(string connectionString);
		void Open(string connectionString);
		void Save();
		void SaveAs(string connectionString);
		void Close();
		ICatalog AddCatalog(string fileName);
		ICatalog CreateCatalog(string name, CatalogMode mode);
		ILexicon AddLexicon(string fileName);
		void RemoveCatalog(ICatalog catalog);
		void Deploy(string fileName);
		bool OnSaving();
		CatalogLabel GetCatalogLabel(string fileName);
		void AddLanguage(CultureInfo culture);
		bool Contains(CultureInfo culture);
		ISolutionInfo GetMetadata(string solutionName);
	}
}
