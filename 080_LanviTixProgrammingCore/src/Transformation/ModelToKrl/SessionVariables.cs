namespace LanviTix.ProgrammingCore.Transformation.ModelToKrl
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.IO;
	using System.Linq;
	using Landalia.Logging;
	using LanviTix.ProgrammingCore.Programs;
	using BelneVel.Krl2;
	using BelneVel.Krl2.Contracts;
	using BelneVel.Krl2.DataModel;
	using BelneVel.Krl2.ErrorHandling;
	using BelneVel.Krl2.Interfaces;

	/// <summary>Contains variables of the session.</summary>
	public class SessionVariables : IModelVariables, IDisposable
	{
		/// <summary>The logger.</summary>
		private static readonly ILogger Logger =
			LoggerFactory.GetLogger<LanviTix.ProgrammingCore.Programs.Online.OnlineProgram>();

		/// <summary>The program manager.</summary>
		private readonly IProgramManager programManager;

		/// <summary>Indicates whether <see cref="SessionVariables" /> has been disposed.</summary>
		private bool disposed;

		/// <summary>The selected program.</summary>
		private IManagedProgram selectedProgram;

		/// <summary>The transaction.</summary>
		private ITransaction transaction;

		/// <summary>The module session info per module.</summary>
		private readonly Dictionary<IKrlModule, ModuleSessionInfo> moduleInfos =
			new Dictionary<IKrlModule, ModuleSessionInfo>();

		/// <summary>The session info.</summary>
		private readonly Dictionary<IKrlModule, ModuleSessionInfo> sessionInfos =
			new Dictionary<IKrlModule, ModuleSessionInfo>();

		/// <summary>Initializes a new instance of the <see cref="SessionVariables" /> class.</summary>
		/// <param name="programs">The programs.</param>
		public SessionVariables(IEnumerable<IManagedProgram> programs)
		{
			// The sequence is materialized once, because it is read for its first element and then
			// searched for each program. An empty sequence makes the next line throw.
			IManagedProgram[] sessionPrograms = programs.ToArray();

			// The first program supplies the program manager and the original model for the whole
			// session. The other programs are assumed to share both.
			IManagedProgram initialManagedProgram = sessionPrograms[0];
			this.programManager = initialManagedProgram.Manager;
			this.OriginalModel = initialManagedProgram.GetKrlModule().Model;

			ISystemModulesProvider systemModulesProvider = this.OriginalModel.SystemModulesProvider;

			// The session parses into its own model, which shares only the system modules
			// provider, so edits never reach the original model until their text is reported back.
			this.Model = new KrlModel(new DefaultErrorStrategy(), systemModulesProvider);
			this.InternalModelVariables =
				new ModelVariables(this.Model, this.GetSessionSource, this.CreateSessionSource);

			// Every program under the root gets a session info so that variables it declares can
			// be resolved. Only the programs passed in are parsed up front, and the rest are
			// parsed on first access.
			foreach (var program in this.programManager.Root.GetAllPrograms())
			{
				this.GetOrCreateSessionInfo(program, sessionPrograms.Contains(program));
			}
		}

		/// <summary>
		/// Gets the model that contains the variable data.
		/// </summary>
		public IKrlModel Model { get; }

		/// <summary>Returns the model variables for the internal model.</summary>
		internal ModelVariables InternalModelVariables { get; }

		/// <summary>Gets the original model.</summary>
		internal IKrlModel OriginalModel { get; }

		/// <summary>Begins the variable update for a specific program.</summary>
		/// <param name="managedProgram">The selected managed program.</param>
		/// <exception cref="InvalidOperationException">Another program is already selected.</exception>
		/// <exception cref="ArgumentNullException">managedProgram</exception>
		public void BeginUpdate(IManagedProgram managedProgram)
		{
			// Only one program can be selected at a time. A second BeginUpdate before EndUpdate is
			// rejected rather than silently replacing the open transaction.
			if (this.selectedProgram != null)
			{
				throw new InvalidOperationException("Another program is already selected.");
			}

			this.selectedProgram = managedProgram ?? throw new ArgumentNullException(nameof(managedProgram));

			this.transaction = this.InternalModelVariables.CreateTransaction();
		}

		/// <summary>Ends the variable update. Returns the specific program data result back.</summary>
		/// <returns>The program data result for the update.</returns>
		/// <exception cref="System.InvalidOperationException">BeginUpdate must be called first.</exception>
		public ProgramDataResult EndUpdate()
		{
			if (this.selectedProgram == null)
			{
				throw new InvalidOperationException("Begin update must be called first.");
			}

			var involvedModules = new List<ModuleSessionInfo>();

			// Uncommitted changes must be collected before Commit, because after it they no longer
			// count as uncommitted. Uninitialized modules are skipped because they cannot hold
			// changes.
			foreach (ModuleSessionInfo moduleInfo in this.moduleInfos.Values
				.Where(x => x.Initialized && x.Program != this.selectedProgram))
			{
				if (moduleInfo.ModuleVariables.HasUncommittedChanges)
				{
					involvedModules.Add(moduleInfo);
				}
			}

			this.transaction.Commit();

			// The source of the selected program's info is fetched without creation, so it is null
			// if nothing ever created it, and DatCode is then null.
			IKrlSource source = this.moduleInfos[this.selectedProgram.GetKrlModule()].GetSource(false);

			// ComputeDependentChanges is lazy, so ToArray forces the text to be read now, while
			// the committed state is current.
			var result = new ProgramDataResult
			{
				Program = this.selectedProgram,
				DatCode = this.GetTextFromSource(source),
				DependentChanges = this.ComputeDependentChanges(involvedModules).ToArray()
			};

			// Clearing the selection is what allows the next BeginUpdate. It is skipped if
			// anything above throws, so the selection stays set.
			this.selectedProgram = null;
			return result;
		}

		/// <summary>Returns a input data.</summary>
		/// <param name="hintPath">The hint path.</param>
		/// <returns>The input data.</returns>
		/// <exception cref="ArgumentNullException">hintPath</exception>
		public IModuleVariables GetModuleVariables(string hintPath)
		{
			IManagedProgram program = this.GetProgramByHintPath(hintPath);

			if (program == null)
			{
				return null;
			}

			// Resolving by hint path always loads the program's variables, even for programs that
			// were only registered in the constructor.
			var moduleInfo = this.GetOrCreateSessionInfo(program, true);
			return moduleInfo.ModuleVariables;
		}

		/// <summary>Gets the module variables.</summary>
		/// <param name="module">The module.</param>
		/// <exception cref="InvalidOperationException">
		/// No session info is available for module {0}.
		/// </exception>
		/// <returns>Returns variables.</returns>
		public IModuleVariables GetModuleVariables(IKrlModule module)
		{
			// Keys here are original modules, whose info is initialized on demand. Keys in the
			// second dictionary are parsed session modules, which are already initialized.
			if (this.moduleInfos.TryGetValue(module, out var sessionInfo))
			{
				sessionInfo.Initialize();
				return sessionInfo.ModuleVariables;
			}

			if (this.sessionInfos.TryGetValue(module, out sessionInfo))
			{
				return sessionInfo.ModuleVariables;
			}

			throw new InvalidOperationException(
				$"No session info is available for the specified module {module.Name}.");
		}

		/// <summary>Gets all module variables.</summary>
		/// <returns>All variables.</returns>
		public IEnumerable<IModuleVariables> GetModuleVariables()
		{
			return this.InternalModelVariables.GetModuleVariables();
		}

		/// <summary>Checks whether the specified hint path can be used.</summary>
		/// <param name="hintPath">The hint path.</param>
		/// <returns>True if the path can be used, otherwise false.</returns>
		public bool CanProvideVariablesFor(string hintPath)
		{
			IManagedProgram program = this.GetProgramByHintPath(hintPath);
			return program != null;
		}

		/// <summary>Check whether the module is available.</summary>
		/// <param name="module">The module.</param>
		/// <returns>Returns true if the module is available, otherwise false.</returns>
		public bool CanProvideVariablesFor(IKrlModule module)
		{
			if (this.moduleInfos.ContainsKey(module))
			{
				return true;
			}

			if (this.sessionInfos.ContainsKey(module))
			{
				return true;
			}

			// Modules known to neither dictionary, such as system modules, are left to the
			// internal model.
			return this.InternalModelVariables.CanProvideVariablesFor(module);
		}

		/// <summary>Returns the specific source for a module.</summary>
		/// <param name="module">The module.</param>
		/// <returns>The KRL source for the module.</returns>
		public IKrlSource GetSource(IKrlModule module)
		{
			return this.GetSessionSource(module);
		}

		/// <summary>Creates a transaction.</summary>
		/// <returns>The transaction.</returns>
		public ITransaction CreateTransaction()
		{
			return this.InternalModelVariables.CreateTransaction();
		}

		/// <summary>Disposes the session variables.</summary>
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>Disposes the session variables.</summary>
		/// <param name="disposing">
		/// <c>true</c> to release managed resources as well.
		/// </param>
		protected virtual void Dispose(bool disposing)
		{
			if (!this.disposed)
			{
				if (disposing)
				{
					this.InternalModelVariables.Dispose();
				}
			}

			// The flag is set even on repeated calls, so the internal variables are disposed at
			// most once.
			this.disposed = true;
		}

		/// <summary>Computes the dependent changes of the involved modules.</summary>
		/// <param name="involvedModules">The involved modules.</param>
		/// <returns>The dependent changes with program and krl data as text representation..</returns>
		private IEnumerable<ProgramDataDependentResult> ComputeDependentChanges(
			IEnumerable<ModuleSessionInfo> involvedModules)
		{
			foreach (var module in involvedModules)
			{
				yield return new ProgramDataDependentResult
				{
					Program = module.Program,
					DatCode = this.GetTextFromSource(module.GetSource(false))
				};
			}
		}

		private IKrlSource CreateSessionSource(IKrlModule module)
		{
			// The internal model calls this when it needs a writable source. Unlike
			// GetSessionSource, it creates one if none exists yet.
			if (this.moduleInfos.TryGetValue(module, out var moduleInfo))
			{
				Logger.Debug("Creating IKrlSource for module {0}", module.Name);
				return moduleInfo.GetSource(true);
			}
			else if (this.sessionInfos.TryGetValue(module, out moduleInfo))
			{
				Logger.Debug("Creating IKrlSource for module {0}", module.Name);
				return moduleInfo.GetSource(true);
			}

			throw new InvalidOperationException("No session info available for this module.");
		}

		/// <summary>
		/// Retrieves or creates the session info for the specified program.
		/// </summary>
		/// <param name="program">The program.</param>
		/// <param name="initialize">
		/// If set to <c>true</c> the info must be initialized.
		/// </param>
		/// <returns>The session info.</returns>
		private ModuleSessionInfo GetOrCreateSessionInfo(IManagedProgram program, bool initialize)
		{
			if (program == null)
			{
				throw new ArgumentNullException(nameof(program));
			}

			IKrlModule originalModule = program.GetKrlModule();
			// One info exists per original module, so repeated calls for the same program return
			// the same instance.
			if (!this.moduleInfos.TryGetValue(originalModule, out ModuleSessionInfo moduleInfo))
			{
				moduleInfo = new ModuleSessionInfo(this, originalModule, program);
				this.moduleInfos[originalModule] = moduleInfo;
			}

			if (initialize && !moduleInfo.Initialized)
			{
				moduleInfo.Initialize();
			}

			return moduleInfo;
		}

		/// <summary>Returns the managed program referenced by a specific hint path.</summary>
		/// <param name="hintPath">The hint path.</param>
		/// <returns>The managed program, if found. Otherwise null.</returns>
		/// <exception cref="ArgumentNullException">hintPath</exception>
		private IManagedProgram GetProgramByHintPath(string hintPath)
		{
			if (hintPath == null)
			{
				throw new ArgumentNullException(nameof(hintPath));
			}

			// This strips the extension and any trailing dot. For example, "KRC:/R1/Prog/Foo.src"
			// becomes "KRC:/R1/Prog/Foo".
			var programPath = Path.ChangeExtension(hintPath, string.Empty).TrimEnd('.');

			// A "KRC:" drive prefix is dropped so the rest can be matched as a suffix of the
			// program's full path. The comparison ignores case.
			programPath = programPath.StartsWith("KRC:", StringComparison.OrdinalIgnoreCase)
				? programPath.Remove(0, 4)
				: programPath;

			var programName = Path.GetFileNameWithoutExtension(hintPath);

			// A candidate must both end with the path and have exactly the file name. A suffix
			// match alone would also accept "XFoo" for "Foo".
			bool IsMatch(IManagedProgram candidate)
			{
				if (!candidate.FullPath.EndsWith(programPath, StringComparison.OrdinalIgnoreCase))
				{
					return false;
				}

				return string.Equals(programName, candidate.Name, StringComparison.OrdinalIgnoreCase);
			}

			// The first match wins. When several programs match, the order returned by the manager
			// decides.
			foreach (IManagedProgram program in this.programManager.GetAllPrograms())
			{
				if (IsMatch(program))
				{
					return program;
				}
			}

			return null;
		}

		/// <summary>Gets the session krl source.</summary>
		/// <param name="module">The module.</param>
		/// <exception cref="InvalidOperationException">
		/// No session info available for this module.
		/// </exception>
		/// <returns>The IKrlSource.</returns>
		private IKrlSource GetSessionSource(IKrlModule module)
		{
			if (this.moduleInfos.TryGetValue(module, out var moduleInfo))
			{
				return moduleInfo.GetSource(false);
			}

			if (this.sessionInfos.TryGetValue(module, out moduleInfo))
			{
				return moduleInfo.GetSource(false);
			}

			throw new InvalidOperationException("No session info available for this module.");
		}

		/// <summary>Gets the .dat code text representation from a krl source.</summary>
		/// <param name="source">The krl source.</param>
		/// <exception cref="InvalidOperationException">
		/// The specified source {0} must be of type VariableSessionSource
		/// </exception>
		/// <returns>The dat code.</returns>
		private string GetTextFromSource(IKrlSource source)
		{
			if (source == null)
			{
				return null;
			}

			// Only session sources carry change and file-required state, so any other source type
			// is treated as an error.
			if (!(source is VariableSessionSource variableSource))
			{
				throw new InvalidOperationException(
					$"The specified source {source.Name} must be of type {nameof(VariableSessionSource)}");
			}

			// Null means "write nothing". An untouched source whose program needs no .dat file
			// produces no output.
			if (!variableSource.HasChanged && !variableSource.FileRequired)
			{
				return null;
			}

			return variableSource.Text;
		}

		/// <summary>Store the changes of a module.</summary>
		[DebuggerDisplay("{Program.Name} : {" + nameof(initialized) + "}")]
		private class ModuleSessionInfo
		{
			/// <summary>The object to lock variables access.</summary>
			private readonly object initializationLock = new object();

			/// <summary>The session variables.</summary>
			private readonly SessionVariables sessionVariables;

			/// <summary>
			/// Indicates whether this instance has been initialized.
			/// </summary>
			private bool initialized;

			/// <summary>The Krl source.</summary>
			private IKrlSource source;

			/// <summary>Initializes a new instance of the <see cref="ModuleSessionInfo" /> class.</summary>
			public ModuleSessionInfo(
				SessionVariables sessionVariables,
				IKrlModule originalModule,
				IManagedProgram program)
			{
				this.sessionVariables = sessionVariables
					?? throw new ArgumentNullException(nameof(sessionVariables));

				this.OriginalModule = originalModule
					?? throw new ArgumentNullException(nameof(originalModule));

				this.Program = program ?? throw new ArgumentNullException(nameof(program));
			}

			/// <summary>
			/// Indicates whether the variables for this instance have been loaded.
			/// </summary>
			public bool Initialized
			{
				get
				{
					lock (this.initializationLock)
					{
						return this.initialized;
					}
				}
			}

			/// <summary>Gets the variables of the session module.</summary>
			public IModuleVariables ModuleVariables { get; private set; }

			/// <summary>The program which is managed by this instance.</summary>
			public IManagedProgram Program { get; }

			/// <summary>Gets the module which is used as reference.</summary>
			private IKrlModule OriginalModule { get; }

			/// <summary>Gets or sets the module to the variables of the program.</summary>
			private IKrlModule SessionModule { get; set; }

			/// <summary>Returns the Krl source.</summary>
			/// <param name="allowCreate">
			/// When true a source is created if the source does not exist.
			/// </param>
			/// <returns>The Krl source.</returns>
			public IKrlSource GetSource(bool allowCreate)
			{
				if (this.source == null && allowCreate)
				{
					this.source = new VariableSessionSource(this.Program);
				}

				return this.source;
			}

			/// <summary>Initializes the instance of the session info.</summary>
			public void Initialize()
			{
				// The lock makes parsing and registration happen once, even when several threads
				// ask for variables together.
				lock (this.initializationLock)
				{
					if (this.initialized)
					{
						return;
					}

					// CreateSource may assign the source as a side effect, and Parse can then ask
					// for it through the session callbacks.
					string data = this.CreateSource();

					this.SessionModule = this.sessionVariables.Model.Parse(
						this.OriginalModule.DatPath,
						data);

					// The info is registered under the parsed module before its variables are
					// requested, so lookups during GetModuleVariables can already resolve it.
					this.sessionVariables.sessionInfos[this.SessionModule] = this;

					this.ModuleVariables =
						this.sessionVariables.InternalModelVariables.GetModuleVariables(
							this.SessionModule);

					this.initialized = true;
				}
			}

			/// <summary>Creates the source of the module.</summary>
			/// <returns>The krl code.</returns>
			private string CreateSource()
			{
				string programData = this.Program.OriginalProgram.GetProgramData();
				// With no stored data, a minimal DEFDAT is parsed without creating a source, so no
				// source exists until the model asks for one.
				if (string.IsNullOrWhiteSpace(programData))
				{
					var defaultDat =
						"DEFDAT " + this.Program.Name.ToUpperInvariant() + Environment.NewLine +
						"ENDDAT";

					return defaultDat;
				}

				this.source = new VariableSessionSource(this.Program);
				return this.source.Text;
			}
		}
	}
}
