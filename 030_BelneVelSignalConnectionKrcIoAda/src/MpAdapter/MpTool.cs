/*
 * Drives the soft-PLC IDE through its COM application object. The application type is looked up by
 * ProgID on demand, Start creates the object once, and project operations go through
 * EnsureProject, which first checks that the IDE is installed and a project is open. Beside the
 * COM object the tool keeps its own state: project path, modified and compiled flags, I/O
 * configurations and communication parameter, and it raises its events when it changes them.
 * Compile brackets each build with CompileStarted and CompileCompleted and stores any failure
 * instead of throwing it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Syritia.Components;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.DataProvider;

namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter
{
	/// <summary>
	/// The soft-PLC IDE (a program of its own, driven through its COM application object). Without the IDE on the
	/// machine <see cref="IsInstalled"/> is false and every operation that needs it throws
	/// <see cref="MpNotInstalledEception"/>.
	/// </summary>
	public class MpTool : IMpTool
	{
		/// <summary>The ProgID the IDE registers its application object under.</summary>
		public const string ApplicationProgId = "SYRITIA.Application";

		private readonly ICommonResourceService2 resourceService;
		/// <summary>
		/// Null until Start; IsStarted, IsProjectLoaded and every project call depend on it.
		/// </summary>
		private SYRITIALib.Application application;
		private string currentProjectPath = string.Empty;
		private bool currentProjectModified;
		private bool visible;
		/// <summary>
		/// Starts with empty input and output lists and is only ever replaced as a whole, by
		/// SetIOConfiguration.
		/// </summary>
		private IMpIOConfigurations ioConfigurations = new IOConfigurations(new List<IMpIOConfiguration>(), new List<IMpIOConfiguration>());

		public MpTool(ICommonResourceService2 resourceService)
		{
			this.resourceService = resourceService;
		}

		public event EventHandler Closed;
		public event EventHandler ProjectOpened;
		public event EventHandler ProjectClosed;
		public event EventHandler ProjectModifiedChanged;
		public event EventHandler<MpChangedEventArgs> ProjectStructureChanged;
		public event EventHandler<MpChangedEventArgs> VariablesGroupsChanged;
		public event EventHandler<MpChangedEventArgs> VariablesChanged;
		public event EventHandler DataTypesChanged;
		public event EventHandler CompileStarted;
		public event EventHandler CompileCompleted;
		public event EventHandler ProjectIOConfigurationsChanged;

		/// <summary>
		/// Reads the COM registration on every access, so the result follows the current state of
		/// the machine.
		/// </summary>
		public bool IsInstalled => ApplicationType != null;

		public bool IsStarted => this.application != null;

		public bool Visible
		{
			// The setter only records the flag; the getter reports false until the application
			// object exists.
			get { return this.IsStarted && this.visible; }
			set { this.visible = value; }
		}

		/// <summary>The data of the loaded project are read through the project data of the mediator; the tool holds none.</summary>
		public IMpProjectData CurrentData => null;

		/// <summary>
		/// Asks the COM object on every read, so a project closed inside the IDE itself shows as
		/// not loaded.
		/// </summary>
		public bool IsProjectLoaded => this.application != null && this.application.IsProjectOpen();

		public string CurrentProjectPath => this.IsProjectLoaded ? this.currentProjectPath : string.Empty;

		public bool CurrentProjectModified
		{
			// False whenever no project is loaded, even if the stored flag is still true. The
			// setter raises ProjectModifiedChanged only when the stored value actually changes.
			get { return this.IsProjectLoaded && this.currentProjectModified; }
			set
			{
				if (this.currentProjectModified != value)
				{
					this.currentProjectModified = value;
					this.ProjectModifiedChanged?.Invoke(this, EventArgs.Empty);
				}
			}
		}

		public bool CurrentProjectCompiled { get; private set; }

		public Exception LastCompileException { get; private set; }

		public bool IsCompiling { get; private set; }

		public object CurrentApplicationInstance => this.application;

		public IMpIOConfigurations ProjectIOConfigurations => this.ioConfigurations;

		/// <summary>
		/// The IDE's registered application class; none where no COM registration can be read (the runtime has no
		/// unmanaged activation, e.g. Mono).
		/// </summary>
		private static Type ApplicationType
		{
			get
			{
				try
				{
					// With throwOnError false, a missing registration returns null; the two
					// catches make IsInstalled false where the runtime cannot look up COM
					// registrations at all.
					return Type.GetTypeFromProgID(ApplicationProgId, false);
				}
				catch (NotImplementedException)
				{
					return null;
				}
				catch (PlatformNotSupportedException)
				{
					return null;
				}
			}
		}

		public void Start()
		{
			// Calling Start again keeps the existing application object.
			if (this.IsStarted)
			{
				return;
			}

			var type = ApplicationType;
			if (type == null)
			{
				throw this.NotInstalled();
			}

			// CreateInstance activates the COM server; the cast to the interop Application type
			// lets later calls reach it directly.
			this.application = (SYRITIALib.Application)Activator.CreateInstance(type);
		}

		public void Activate()
		{
			this.Start();
			this.Visible = true;
		}

		public void OpenProject(string fullPath)
		{
			this.Start();
			// The application is started if needed. A false result becomes an IOException whose
			// message is the path, and the stored path, the compiled flag and ProjectOpened are
			// updated only after a successful open.
			if (!this.application.OpenProject(fullPath, SyritiaConfirmRuleDefault))
			{
				throw new IOException(fullPath);
			}

			this.currentProjectPath = fullPath;
			this.CurrentProjectCompiled = false;
			this.ProjectOpened?.Invoke(this, EventArgs.Empty);
		}

		public bool SelectProjectTemplate(IWin32Window owner, out string selectedTemplate, string proconosVersion, string controllerType)
		{
			selectedTemplate = null;
			if (!this.IsInstalled)
			{
				throw this.NotInstalled();
			}

			// Only installation is checked; the application need not be started. The dialog title
			// joins controller type and version, and cancelling returns false with
			// selectedTemplate left null.
			using (var dialog = new OpenFileDialog { Title = controllerType + " " + proconosVersion, CheckFileExists = true })
			{
				if (dialog.ShowDialog(owner) != DialogResult.OK)
				{
					return false;
				}

				selectedTemplate = dialog.FileName;
				return true;
			}
		}

		public void CreateProject(string templatePath, string fullPath)
		{
			if (!this.IsInstalled)
			{
				throw this.NotInstalled();
			}

			// The template is copied over fullPath, overwriting any existing file, before
			// OpenProject starts the IDE and loads the copy.
			File.Copy(templatePath, fullPath, true);
			this.OpenProject(fullPath);
		}

		public void SaveProject()
		{
			this.EnsureProject();
			this.application.ActiveProject.Save();
			// Clearing the flag after the save raises ProjectModifiedChanged if the flag was set.
			this.CurrentProjectModified = false;
		}

		public void CloseProject()
		{
			// Returns quietly when nothing is loaded, so callers can close without checking first.
			if (!this.IsProjectLoaded)
			{
				return;
			}

			this.application.ActiveProject.Close(SyritiaConfirmRuleDefault);
			this.currentProjectPath = string.Empty;
			this.CurrentProjectCompiled = false;
			this.ProjectClosed?.Invoke(this, EventArgs.Empty);
		}

		public void SetIOConfiguration(IList<IMpIOConfiguration> inputIOConfigs, IList<IMpIOConfiguration> outputIOConfigs, IDictionary<string, string> variablesAddresses, IList<string> pddFlaggedVariables)
		{
			this.EnsureProject();
			// Null lists are treated as empty. The new set counts as a change only when
			// IOConfigurations.Equals reports a difference; the project is then marked modified
			// before ProjectIOConfigurationsChanged is raised.
			var configurations = new IOConfigurations(inputIOConfigs ?? new List<IMpIOConfiguration>(), outputIOConfigs ?? new List<IMpIOConfiguration>());
			if (!configurations.Equals(this.ioConfigurations))
			{
				this.ioConfigurations = configurations;
				this.CurrentProjectModified = true;
				this.ProjectIOConfigurationsChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Make compiles without rebuilding; Rebuild passes true to the project's Compile.
		/// </summary>
		public void Make()
		{
			this.Compile(false);
		}

		public void Rebuild()
		{
			this.Compile(true);
		}

		public string GetCommunicationParameter()
		{
			this.EnsureProject();
			// The parameter lives in this tool, not in the project, and starts empty. It is kept
			// across closing and opening projects, although reading or writing it requires an open
			// project.
			return this.communicationParameter;
		}

		public void SetCommunicationParameter(string parameter)
		{
			this.EnsureProject();
			this.communicationParameter = parameter;
		}

		private string communicationParameter = string.Empty;

		/// <summary>
		/// The enum's default value, passed wherever the IDE asks for a confirm rule.
		/// </summary>
		private static SYRITIALib.SyritiaConfirmRule SyritiaConfirmRuleDefault => default(SYRITIALib.SyritiaConfirmRule);

		private void Compile(bool rebuild)
		{
			// EnsureProject throws before any state change or event, so a missing project produces
			// no CompileStarted.
			this.EnsureProject();
			this.IsCompiling = true;
			this.CompileStarted?.Invoke(this, EventArgs.Empty);
			try
			{
				this.LastCompileException = null;
				// A false result means the build failed without an exception; storing
				// MpCompilationFailedException keeps LastCompileException non-null for every
				// failed build.
				this.CurrentProjectCompiled = this.application.ActiveProject.Compile(rebuild);
				if (!this.CurrentProjectCompiled)
				{
					this.LastCompileException = new MpCompilationFailedException();
				}
			}
			catch (Exception e)
			{
				// Exceptions from the COM call are stored, not rethrown; callers read
				// CurrentProjectCompiled and LastCompileException after CompileCompleted.
				this.CurrentProjectCompiled = false;
				this.LastCompileException = e;
			}
			finally
			{
				// Runs on every path, so each CompileStarted is followed by CompileCompleted, with
				// IsCompiling already false.
				this.IsCompiling = false;
				this.CompileCompleted?.Invoke(this, EventArgs.Empty);
			}
		}

		private void EnsureProject()
		{
			// Installation is checked first, so without the IDE callers always get the
			// not-installed exception rather than InvalidOperationException.
			if (!this.IsInstalled)
			{
				throw this.NotInstalled();
			}

			if (!this.IsProjectLoaded)
			{
				throw new InvalidOperationException("No PLC project is open.");
			}
		}

		private Exception NotInstalled()
		{
			// Returned rather than thrown, so call sites write throw this.NotInstalled(). With a
			// resource service the exception is created through MpNotInstalledEception.Create;
			// otherwise its parameterless constructor is used.
			return this.resourceService != null ? MpNotInstalledEception.Create(this.resourceService) : new MpNotInstalledEception();
		}
	}
}
