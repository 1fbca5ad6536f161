/*
 * Base for one step of a package installation, tied to a PackageElementInfo and ordered by
 * Sequence and SubOrder. Subclasses implement Initialize, Execute and Compensate. Executed marks
 * the action as installed, and that flag lets partial installs be detected. Actions form a tree
 * through Children: adding a child passes this action's option logger down and logs the addition.
 * Logging helpers either write to the package installation log alone or also to the option logger,
 * and progress goes out through a static event shared by every action.
 */
using System.Diagnostics;

namespace BelneVel.DeploymentPackage.Installer
{
	using BelneVel.Contracts.Deployment;
	using BelneVel.Contracts.DeviceInfoService;
	using BelneVel.Contracts.Properties;
	using System;
	using System.Diagnostics;
	using System.Globalization;
	using System.Linq;
	using BelneVel.DeploymentPackage.Installer.Implementation;
	using BelneVel.DeploymentPackage.Logging;
	using CoreUtil.ExtensionMethods;
    using Atoms.Device;

	[Serializable]
	public abstract class InstallAction : IOptionInstallationLoggable {

		#region Constants and Fields

		protected const string Packageinstallationlog = "PackageInstallationLog";
		#endregion
		#region Constructors and Destructors

		/// <summary>
		/// The shorter constructors fill in SubOrder 0 and IsGlobal false before reaching the full
		/// constructor.
		/// </summary>
		protected InstallAction(PackageElementInfo elementInfo, string name, string args, int sequence)
			: this(elementInfo, name, args, sequence, false) { }

		protected InstallAction(PackageElementInfo elementInfo, string name, string args, int sequence, bool @global)
			: this(elementInfo, name, args, sequence, 0, @global) { }

		protected InstallAction(PackageElementInfo elementInfo, string name, string args, int sequence, int subOrder)
			: this(elementInfo, name, args, sequence, subOrder, false) { }

		protected InstallAction(PackageElementInfo elementInfo, string name, string args, int sequence, int subOrder, bool @global) {
			if (elementInfo == null) {
				throw new ArgumentNullException(nameof(elementInfo));
			}

			// The collection is created with this action as owner. The Added handler is attached
			// before any child can be added, so every child gets the logger hand-down and the
			// creation log entry.
			this.Children = new InstallActionCollection(this);
			this.Children.Added += this.OnChildAdded;
			this.ElementInfo = elementInfo;
			this.Name = name;
			this.Args = args;
			this.Sequence = sequence;
			this.SubOrder = subOrder;
			this.IsGlobal = @global;
		}
		#endregion
		#region Public Events

		/// <summary>
		/// Static, so one subscription receives progress from all actions of every type.
		/// </summary>
		public static event EventHandler<InstallerProgressEventArgs> ProgressChanged;
        #endregion
        #region Public Properties

		public string Args { get; private set; }

		public InstallActionCollection Children { get; private set; }

		public PackageElementInfo ElementInfo { get; private set; }

		public bool IsGlobal { get; private set; }

		public bool IsInstalled { get; protected set; }

		public ModificationType Modification { get; set; }

		public string Name { get; private set; }

		public InstallAction Parent { get; set; }

		public string RequiredRight { get; protected set; }

		public virtual bool RollbackChildren {
			get {
				return true;
			}
		}

		public int Sequence { get; private set; }

		public int SubOrder { get; private set; }
        #endregion

        #region Public Methods and Operators

		public abstract void Compensate();

		/// <summary>
		/// Sets IsInstalled, which IsActionWithChildrenPartiallyInstalled reads; an override that
		/// does not call this base leaves the flag false.
		/// </summary>
		public virtual void Executed(IInstallationSession session) {
			this.IsInstalled = true;
		}

		public abstract void Execute(IInstallationSession session);

		public abstract void Initialize(IInstallationSession environment);

		/// <summary>
		/// Three formats depending on the available data. Example with container "Pkg", element
		/// type "FILE", Name "Copy", Args "a.src", Sequence 10 and SubOrder 0:
		/// "Pkg:FILE.Copy(a.src), 10, 0". Without a container name the "Pkg:" part is dropped, and
		/// without a manifest the type part is dropped as well.
		/// </summary>
		public override string ToString() {
			if (this.ElementInfo == null || this.ElementInfo.Manifest == null) {
				return string.Format("{0}({1}), {2}, {3}", this.Name, this.Args, this.Sequence, this.SubOrder);
			}
			else if (string.IsNullOrEmpty(this.ElementInfo.FileContainerDisplayName)) {
				return string.Format("{0}.{1}({2}), {3}, {4}", this.ElementInfo.Manifest.ElementType, this.Name, this.Args, this.Sequence, this.SubOrder);
			}
			else {
				return string.Format("{0}:{1}.{2}({3}), {4}, {5}", this.ElementInfo.FileContainerDisplayName, this.ElementInfo.Manifest.ElementType, this.Name, this.Args, this.Sequence, this.SubOrder);
			}
		}
		#endregion
		#region Methods

		/// <summary>
		/// True if the action itself is installed or any direct child is; grandchildren are not
		/// inspected.
		/// </summary>
		internal static bool IsActionWithChildrenPartiallyInstalled(InstallAction action) {
			if (!action.IsInstalled) {
				return action.Children.Any(c => c.IsInstalled);
			}
			else {
				return true;
			}
		}

		protected static void WriteError(string messageFormat, int id, params object[] args) {
			PackageInstallationLogger.WriteError(messageFormat, id, args);
		}

		protected static void WriteInfo(string messageFormat, int id, params object[] args) {
			PackageInstallationLogger.WriteInfo(messageFormat, id, args);
		}

		/// <summary>
		/// The static writers go only to the package installation log; the *ToAllLogs variants also
		/// pass this action's OptionInstallationLogger.
		/// </summary>
		protected static void WriteLog(string messageFormat, int id, TraceEventType severity, params object[] args) {
			PackageInstallationLogger.WriteLog(messageFormat, id, severity, args);
		}

		protected static void WriteWarning(string messageFormat, int id, params object[] args) {
			PackageInstallationLogger.WriteWarning(messageFormat, id, args);
		}

		/// <summary>
		/// The enum name is the resource key, read with the invariant culture. If no resource
		/// exists, the bare key name is returned and args are not applied.
		/// </summary>
		protected string GetFormattedProgressMessage(ProgressKey progressKey, params object[] args) {
			var message = progressKey.ToString();
#pragma warning disable // Resources are not acessed via string literal -> warning contains format string identifier
			var resource = Resources.ResourceManager.GetString(progressKey.ToString(), CultureInfo.InvariantCulture);
#pragma warning restore 
			if (resource != null) {
				message = string.Format(CultureInfo.InvariantCulture, resource, args);
			}

			return message;
		}

		/// <summary>
		/// The overloads without an id below forward here with id 0.
		/// </summary>
		protected void WriteErrorToAllLogs(string messageFormat, int id, params object[] args) {
			PackageInstallationLogger.Log(this.OptionInstallationLogger, LoggingCategory.Error, messageFormat, id, args);
		}

		protected void WriteInfoToAllLogs(string messageFormat, int id, params object[] args) {
			PackageInstallationLogger.Log(this.OptionInstallationLogger, LoggingCategory.Info, messageFormat, id, args);
		}

		protected void WriteWarningToAllLogs(string messageFormat, int id, params object[] args) {
			PackageInstallationLogger.Log(this.OptionInstallationLogger, LoggingCategory.Warning, messageFormat, id, args);
		}

		protected void WriteErrorToAllLogs(string messageFormat, params object[] args) {
			this.WriteErrorToAllLogs(messageFormat, 0, args);
		}

		protected void WriteInfoToAllLogs(string messageFormat, params object[] args) {
			this.WriteInfoToAllLogs(messageFormat, 0, args);
		}

		protected void WriteWarningToAllLogs(string messageFormat, params object[] args) {
			this.WriteWarningToAllLogs(messageFormat, 0, args);
		}

		/// <summary>
		/// Reads action.Parent.Name, so the action must already have a Parent.
		/// </summary>
		protected void WriteCreatedAndAdded(InstallAction action) {
			Write(action, "Created and Added to [{0}]".FormatInvariant(action.Parent.Name));
		}

		protected void WriteCompensating(InstallAction action) {
			Write(action, "Compensating");
		}

		protected void WriteInitializing(InstallAction action) {
            Write(action, "Initializing");
		}

		protected void WriteExecuting(InstallAction action) {
            Write(action, "Executing");
		}

		protected void Log(LoggingCategory category, string message, int? id, params object[] parameters) => PackageInstallationLogger.Log(this.OptionInstallationLogger, category, message, id, parameters);

		protected void Log(LoggingCategory category, string message) => this.Log(category, message, null);

		/// <summary>
		/// The handler is copied into a local first, so an unsubscribe between the null check and
		/// the call cannot make the call fail.
		/// </summary>
		protected void OnProgressRaised(InstallerProgressEventArgs e) {
			EventHandler<InstallerProgressEventArgs> progressChanged = ProgressChanged;
			if (progressChanged != null) {
				try {
					progressChanged(this, e);
				}
				catch (Exception) {
					// Do nothing. Exceptions from client event handlers are ignored.
				}
			}
		}

		/// <summary>
		/// Includes the manifest's Action name when one is available. Example: "[CopyFile]\tAction
		/// Executing 'Copy' (sequence 10)".
		/// </summary>
		void Write(InstallAction action, string text) {
			if (action == null) {
				throw new ArgumentNullException(nameof(action));
			}

			var actionName = (action.ElementInfo != null && action.ElementInfo.Manifest != null) ? action.ElementInfo.Manifest.Action : null;
			if (!string.IsNullOrEmpty(actionName)) {
				this.WriteInfoToAllLogs("[{0}]\tAction {1} '{2}' (sequence {3})", 0, new object[] { action.Name, text, actionName, action.Sequence });
			}
			else {
				this.WriteInfoToAllLogs("[{0}]\tAction {1} (sequence {2})", 0, new object[] { action.Name, text, action.Sequence });
			}
		}

		/// <summary>
		/// A child added while this action has no logger yet keeps its own logger; a logger set on
		/// this action later is not pushed to existing children.
		/// </summary>
		void OnChildAdded(object sender, InstallActionEventArgs e) {
			if (this.OptionInstallationLogger != null) {
				e.InstallAction.OptionInstallationLogger = this.OptionInstallationLogger;
			}
			this.WriteCreatedAndAdded(e.InstallAction);
		}

		public BelneVel.DeploymentPackage.Logging.IOptionInstallationLogger OptionInstallationLogger {
			get; set;
		}

		#endregion
	}

}
