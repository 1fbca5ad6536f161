/*
 * Wraps a solution and a read-only object store behind the read-only solution interface, so
 * inspection code can read solution state without changing it. Most getters and the queries
 * Contains and GetCatalogLabel pass straight through to the wrapped solution. Every member that
 * would create, add, remove, save, deploy, release or set a value throws NotSupportedException
 * instead. Open and Close are forwarded and so do change the wrapped solution. Metadata is read
 * through the wrapped solution's ISolutionInfoService, if it has one, and handed out only inside a
 * ReadOnlySolutionInfo wrapper.
 */
namespace BelneVel.InspectionFunctionApi.Implementation.ReadOnlySyritiaComponents
{
    using System;
    using System.Collections.Generic;
    using Syritia.Components;
    using Syritia.ObjectStore.Model;
    using Contracts.ReadOnlySyritiaComponents;

    /// <summary>
    /// Implements both metadata service interfaces itself, so a caller that casts this object to
    /// ISolutionInfoService gets metadata wrapped in ReadOnlySolutionInfo instead of the wrapped
    /// solution's own object.
    /// </summary>
    public class ReadOnlySolution : IReadOnlySolution, IReadOnlySolutionInfoService, ISolutionInfoService
    {
        /// <summary>
        /// The solution serves every forwarded member; the object store is not taken from the
        /// solution but is returned as given by ObjectStore.
        /// </summary>
        public ReadOnlySolution(Syritia.ObjectStore.Model.ISolution solution, IReadOnlyObjectStore readOnlyObjectStore)
        {
            this.solution = solution;
            this.readOnlyObjectStore = readOnlyObjectStore;
        }

        public event EventHandler<CatalogEventArgs> CatalogAdded;

        public event EventHandler<CatalogEventArgs> CatalogOpened;

        public event EventHandler<CatalogEventArgs> CatalogRemoved;

        public event EventHandler<CatalogVersionConflictEventArgs> CatalogVersionConflict;

        public event EventHandler<LexiconEventArgs> LexiconAdded;

        public event EventHandler<LexiconEventArgs> LexiconOpened;

        public event EventHandler<MissingCatalogEventArgs> MissingCatalog;

        public event EventHandler<MissingLexiconEventArgs> MissingLexicon;

        public event EventHandler<ModuleVersionConflictEventArgs> ModuleVersionConflict;

        public event EventHandler<ProjectEventArgs> ProjectAdded;

        public event EventHandler<ProjectEventArgs> ProjectRemoved;

        public event EventHandler<EventArgs> SolutionClosed;

        public event EventHandler<SolutionCancelEventArgs> SolutionClosing;

        public event EventHandler<SolutionEventArgs> SolutionCreated;

        public event EventHandler<SolutionCancelEventArgs> SolutionCreating;

        public event EventHandler<SolutionEventArgs> SolutionDeployed;

        public event EventHandler<SolutionCancelEventArgs> SolutionDeploying;

        public event EventHandler<EventArgs> SolutionOpened;

        public event EventHandler<SolutionCancelEventArgs> SolutionOpening;

        public event EventHandler<EventArgs> SolutionSaved;

        public event EventHandler<SolutionCancelEventArgs> SolutionSaving;

        public event EventHandler<EventArgs> SolutionStateChanged;

        public event EventHandler<SolutionVersionConflictEventArgs> SolutionVersionConflict;

        /// <summary>
        /// Each creation, save, deploy and release entry point from here on throws
        /// NotSupportedException whatever its arguments, so the wrapped solution is never asked to
        /// change; the connection-string overloads behave the same.
        /// </summary>
        public void New()
        {
            throw new NotSupportedException("creating new solutions is not allowed on readonly solutions");
        }

        public void New(string connectionString)
        {
            throw new NotSupportedException("creating new solutions is not allowed on readonly solutions");
        }

        public void NewCatalog()
        {
            throw new NotSupportedException("creating new catalogs is not allowed on readonly solutions");
        }

        public void NewCatalog(string connectionString)
        {
            throw new NotSupportedException("creating new catalogs is not allowed on readonly solutions");
        }

        public void NewClipboard()
        {
            throw new NotSupportedException("creating new clipboards is not allowed on readonly solutions");
        }

        public void NewClipboard(string connectionString)
        {
            throw new NotSupportedException("creating new clipboards is not allowed on readonly solutions");
        }

        public void NewLexicon()
        {
            throw new NotSupportedException("creating a new lexicon is not allowed on readonly solutions");
        }

        public void NewLexicon(string connectionString)
        {
            throw new NotSupportedException("creating a new lexicon is not allowed on readonly solutions");
        }

        /// <summary>
        /// Forwarded rather than blocked, so it acts on the wrapped solution; State, IsOpen and
        /// GetMetadata() read that same instance and follow whatever it reports afterwards.
        /// </summary>
        public void Open(string connectionString)
        {
            this.solution.Open(connectionString);
        }

        public void Save()
        {
            throw new NotSupportedException("saving a solution is not allowed on readonly solutions");
        }

        public void SaveAs(string connectionString)
        {
            throw new NotSupportedException("saving a solution is not allowed on readonly solutions");
        }

        /// <summary>
        /// Also forwarded; if the wrapped solution then reports IsOpen as false, GetMetadata() and
        /// ReadOnlySolutionInfo return null because both depend on that check.
        /// </summary>
        public void Close()
        {
            this.solution.Close();
        }

        public IProject CreateProject(string name)
        {
            throw new NotSupportedException("creating a project is not allowed on readonly solutions");
        }

        public void RemoveProject(IProject project)
        {
            throw new NotSupportedException("removing a project is not allowed on readonly solutions");
        }

        public ICatalog AddCatalog(string fileName)
        {
            throw new NotSupportedException("adding a catalog is not allowed on readonly solutions");
        }

        public ILexicon AddLexicon(string fileName)
        {
            throw new NotSupportedException("adding a lexicon is not allowed on readonly solutions");
        }

        public ICatalog CreateCatalog(string name, CatalogMode mode)
        {
            throw new NotSupportedException("creating a catalog is not allowed on readonly solutions");
        }

        public void RemoveCatalog(ICatalog catalog)
        {
            throw new NotSupportedException("removing a catalog is not allowed on readonly solutions");
        }

        public void Deploy(string fileName)
        {
            throw new NotSupportedException("deploying a solution is not allowed on readonly solutions");
        }

        public void Release(string displayName, string description, string contentType, Version version)
        {
            throw new NotSupportedException("releasing a solution is not allowed on readonly solutions");
        }

        /// <summary>
        /// Answers false without asking the wrapped solution, in line with IsSaving, which is
        /// likewise fixed at false.
        /// </summary>
        public bool OnSaving()
        {
            return false;
        }

        public CatalogLabel GetCatalogLabel(string fileName)
        {
            return this.solution.GetCatalogLabel(fileName);
        }

        public SolutionStates State => this.solution.State;

        /// <summary>
        /// Reported as true whatever the wrapped solution's own ReadOnly value is.
        /// </summary>
        public bool ReadOnly => true;

        public bool Unnamed => this.solution.Unnamed;

        public bool IsOpen => this.solution.IsOpen;

        /// <summary>
        /// Reading passes through while setting throws, the same split used by DisplayName and
        /// Description.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                return this.solution.IsDirty;
            }

            set
            {
                throw new NotSupportedException("setting solution IsDirty is not allowed on readonly solutions");
            }
        }

        public bool IsSaving => false;

        public bool Released => this.solution.Released;

        public string Name => this.solution.Name;

        public string DisplayName
        {
            get
            {
                return this.solution.DisplayName;
            }

            set
            {
                throw new NotSupportedException("setting solution DisplayName is not allowed on readonly solutions");
            }
        }

        public string Description
        {
            get
            {
                return this.solution.Description;
            }

            set
            {
                throw new NotSupportedException("setting solution Description is not allowed on readonly solutions");
            }
        }

        public string ConnectionString => this.solution.ConnectionString;

        public ILexicon WorkingLexicon => this.solution.WorkingLexicon;

        public ICatalog WorkingCatalog => this.solution.WorkingCatalog;

        public IProject WorkingProject => this.solution.WorkingProject;

        public IDictionary<string, ICatalog> Catalogs => this.solution.Catalogs;

        public IDictionary<string, IProject> Projects => this.solution.Projects;

        public IDictionary<string, ILexicon> Lexicons => this.solution.Lexicons;

        public SolutionType SolutionType => this.solution.SolutionType;

        public IList<System.Globalization.CultureInfo> Languages => this.solution.Languages;

        public void AddLanguage(System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("adding a language is not allowed on readonly solutions");
        }

        public bool Contains(System.Globalization.CultureInfo culture)
        {
            return this.solution.Contains(culture);
        }

        /// <summary>
        /// Returns the object store given to the constructor, not one obtained from the wrapped
        /// solution.
        /// </summary>
        public IReadOnlyObjectStore ObjectStore => this.readOnlyObjectStore;

        private readonly IReadOnlyObjectStore readOnlyObjectStore;

        private readonly Syritia.ObjectStore.Model.ISolution solution;

        /// <summary>
        /// Goes through the parameterless GetMetadata, so it is null when the solution is closed or
        /// lacks ISolutionInfoService. Any non-null result is a ReadOnlySolutionInfo, so the
        /// as-cast succeeds. Example: a wrapped solution with IsOpen false yields null here even if
        /// it holds metadata.
        /// </summary>
        public IReadOnlySolutionInfo ReadOnlySolutionInfo => this.GetMetadata() as IReadOnlySolutionInfo;

        /// <summary>
        /// Unlike the overload without a name, this one does not check whether the solution is
        /// open. It also returns null if the service returns null metadata.
        /// </summary>
        public ISolutionInfo GetMetadata(string solutionName)
        {
            var solutionInfoService = this.solution as ISolutionInfoService;
            // The ?. operator yields null when the wrapped solution does not implement
            // ISolutionInfoService, so that case ends in a null result as well.
            ISolutionInfo solutionInfo = solutionInfoService?.GetMetadata(solutionName);
            // The null test is needed because the ReadOnlySolutionInfo constructor throws
            // ArgumentNullException on null input.
            return solutionInfo != null ? new ReadOnlySolutionInfo(solutionInfo) : null;
        }

        public ISolutionInfo GetMetadata()
        {
            var solutionInfoService = this.solution as ISolutionInfoService;
            // Either condition returns null: a solution with no metadata service, or one that is
            // not open, so metadata is never read from a closed solution.
            if (solutionInfoService == null || !this.solution.IsOpen)
            {
                return null;
            }

            ISolutionInfo solutionInfo = solutionInfoService.GetMetadata();
            // Same wrapping rule as the named overload: null stays null, and anything else is
            // wrapped so that its setters, Save and SetExtendedInfo throw.
            return solutionInfo != null ? new ReadOnlySolutionInfo(solutionInfo) : null;
        }
    }
}
