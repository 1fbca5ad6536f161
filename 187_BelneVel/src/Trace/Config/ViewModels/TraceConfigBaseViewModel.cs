/*
 * Holds the currently loaded trace configuration and its directory, and handles loading, creating,
 * saving and closing it. The IO, trigger, channel and user page view models are created on first
 * access. Each one's UpdateTraceConfig event is wired to OnUpdateTraceConfigHandler, which sets
 * the shared configChanged flag and re-raises ValueChanged from this object. TriggerPageViewModel,
 * in turn, subscribes to this object's event in its constructor, so edits on one page reach the
 * other listeners. The constructor writes the schema files and feature directory into static
 * members of the model Trace types, so those settings apply process-wide and each new instance
 * overwrites them. Authorization right changes are forwarded to every page view model that
 * currently exists.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;
using Syritia.Components;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Common.ApplicationServices;
using BelneVel.Common.ApplicationServices.Dialogs;
using BelneVel.Common.ViewModel;
using BelneVel.Trace.Config.Model;
using BelneVel.Trace.Config.util;

namespace BelneVel.Trace.Config.ViewModels {
	public abstract class TraceConfigBaseViewModel : ViewModelBase, ITraceViewModel {
		/// <summary>
		/// Set true by a page's ValueChanged, by FixConfiguration changing values and by creating a
		/// file. Cleared by a successful load, a successful save, choosing to discard invalid
		/// content, and RequestClose.
		/// </summary>
		protected bool configChanged = false;
		private IAuthorizationService authorizationService;
		private ChildViewModel ioPageVM;
		private ChildViewModel triggerPageVM;
		private ChildViewModel channelPageVM;
		private ChildViewModel userViewPageVM;
		protected ChildViewModel commonPageVM;
		/// <summary>
		/// Page view models take this very collection as their module list when it is not null on
		/// their first read.
		/// </summary>
		public ObservableCollection<ModuleDetails> AvailableModules;
		private readonly string traceConfigLocation;
		public IDialogService DialogService;
		public IMessageHelper MsgHelper;
		public IConfiguration DirConfiguration;
		/// <summary>
		/// Passed to Create and Serialize. It also decides whether content that FixConfiguration
		/// cannot repair makes SaveTraceConfigFile ask the user.
		/// </summary>
		protected bool validateTraceConfig;

		public bool ConfigurationHasChanged {
			get { return configChanged; }
		}

		/// <summary>
		/// The page is built with this object as parent and subscribed so its edits mark the
		/// configuration changed. RequestClose unsubscribes, disposes and nulls it, so the next
		/// read builds a fresh page.
		/// </summary>
		public ChildViewModel IOPageVM {
			get {
				if (ioPageVM == null) {
					ioPageVM = new IOPageViewModel(this);
					ioPageVM.UpdateTraceConfig += OnUpdateTraceConfigHandler;
				}
				return ioPageVM;
			}
		}

		public ChildViewModel TriggerPageVM {
			get {
				if (triggerPageVM == null) {
					triggerPageVM = new TriggerPageViewModel(this);
					triggerPageVM.UpdateTraceConfig += OnUpdateTraceConfigHandler;
				}
				return triggerPageVM;
			}
		}

		public ChildViewModel ChannelPageVM {
			get {
				if (channelPageVM == null) {
					channelPageVM = new ChannelPageViewModel(this);
					channelPageVM.UpdateTraceConfig += OnUpdateTraceConfigHandler;
				}
				return channelPageVM;
			}
		}

		public ChildViewModel UserViewPageVM {
			get {
				if (userViewPageVM == null) {
					userViewPageVM = new UserPageViewModel(this);
					userViewPageVM.UpdateTraceConfig += OnUpdateTraceConfigHandler;
				}
				return userViewPageVM;
			}
		}

		public BelneVel.Trace.Config.Model.Config.Trace CurrentTraceConfig { get; set; }
		public string TraceConfigLocation { get { return traceConfigLocation; } }
		protected string TraceFeatureLocation { get; private set; }

		/// <summary>
		/// Resolved through GetService on first read and cached. It throws ServiceNotFoundException
		/// when the service is not registered, so the getter never returns null.
		/// </summary>
		public virtual IAuthorizationService AuthorizationService {
			get {
				if (authorizationService == null) {
					authorizationService = GetService(typeof(IAuthorizationService)) as IAuthorizationService;
					if (authorizationService == null) {
						throw new ServiceNotFoundException("IAuthorizationService");
					}
					return authorizationService;
				}
				return authorizationService;
			}
		}

		protected internal readonly BelneVel.Common.Tracing.PrettyTraceSource Trace = BelneVel.Common.Tracing.TraceSourceFactory.GetSource("TraceConfig");

		/// <summary>
		/// The three static assignments change the model types for every user, not just this
		/// instance.
		/// </summary>
		protected TraceConfigBaseViewModel(string traceConfigDirectory, string traceFeatureSchemaFile, string traceFeatureDirectory, string traceConfigSchemaFile, bool validateTraceConfig)
			: base("TraceConfig") {
			traceConfigLocation = traceConfigDirectory;
			TraceFeatureLocation = traceFeatureDirectory;
			BelneVel.Trace.Config.Model.Feature.Trace.SchemaFile = traceFeatureSchemaFile;
			BelneVel.Trace.Config.Model.Feature.Trace.TraceFeatureDirectory = traceFeatureDirectory;
			BelneVel.Trace.Config.Model.Config.Trace.SchemaFile = traceConfigSchemaFile;
			this.validateTraceConfig = validateTraceConfig;
		}

		public event UpdateTraceConfigHandler UpdateTraceConfig;
		public void OnUpdateTraceConfig(TraceConfigArgs args) { UpdateTraceConfig(this, args); }

		/// <summary>
		/// Only ValueChanged is forwarded. It is re-raised as a new event with this object as
		/// sender, so listeners on the parent, including the pages themselves, refresh.
		/// </summary>
		protected void OnUpdateTraceConfigHandler(object sender, TraceConfigArgs args) {
			if (args.Type == EventType.ValueChanged) {
				configChanged = true;
				OnUpdateTraceConfig(new TraceConfigArgs(EventType.ValueChanged));
			}
		}

		/// <summary>
		/// A bare name is prefixed. For example, location "C:\cfg\" with "a.xml" becomes
		/// "C:\cfg\a.xml", while a path already starting with the location is kept. Any exception,
		/// including one from a null name in StartsWith, clears CurrentTraceConfig, raises Invalid
		/// and returns false.
		/// </summary>
		public virtual bool LoadTraceConfigFile(string newFile) {
			try {
				if (!newFile.StartsWith(traceConfigLocation)) { // only filename was given, prepend location
					newFile = traceConfigLocation + newFile;
				}
				CurrentTraceConfig = BelneVel.Trace.Config.Model.Config.Trace.Create(newFile, validateTraceConfig);
				// A freshly loaded file counts as unmodified, and FileChanged tells the pages to
				// re-read it.
				configChanged = false;
				OnUpdateTraceConfig(new TraceConfigArgs(EventType.FileChanged));
				return true;
			} catch (Exception) {
				CurrentTraceConfig = null;
				OnUpdateTraceConfig(new TraceConfigArgs(EventType.Invalid));
				return false;
			}
		}

		/// <summary>
		///     checks, whether the currently loaded configuration has been modified, asks the
		///     customer to save the current configuration in this case
		/// </summary>
		/// <returns>
		///     true, if there has been no modification, or if the user does not want
		///     to save the current configuration, false, if the user decides to cancel the process
		///     which had initiated this method
		/// </returns>
		public virtual bool SaveTraceConfigFile(bool askUser) {
			// With nothing loaded there is nothing to save, so the caller may go on.
			if (CurrentTraceConfig == null) {
				return true;
			}
			if (configChanged) {
				// FixConfiguration is tried first. If it changed values, execution falls through
				// to the save steps below. If it could not repair the content and validation is
				// off, the invalid content also falls through unchanged.
				if (!CurrentTraceConfig.ContentValid) { // try fixing the config, ask the user if it does not work
					if (CurrentTraceConfig.FixConfiguration()) { // fixing the configuration changed some values
						configChanged = true;
						OnUpdateTraceConfig(new TraceConfigArgs(EventType.ValueChanged));
					} else if (validateTraceConfig) { // fixing the config was not possible, content is invalid
						// Each missing parameter is shown as "- " plus its localized name from
						// Resources.Strings, one per line. Yes drops the unsaved flag without
						// saving and lets the caller continue. No returns false, so the caller
						// stops.
						StringBuilder missingContentString = new StringBuilder("\n");
						foreach (string parameter in CurrentTraceConfig.MissingContent) {
							missingContentString.Append("- ");
							missingContentString.Append(Resources.Strings[parameter]);
							missingContentString.Append("\n");
						}
						if (DialogService.ModalMessageBox(Resources, "TraceConfig#CaptionMainView", MessageBoxSymbol.Warning,
							MessageBoxButtons.Yes | MessageBoxButtons.No, "DialogMessageContentInvalid", missingContentString.ToString()) == MessageBoxButtons.Yes) {
							configChanged = false;
							return true;
						}
						return false;
					}
				}
				// New configurations are saved without a prompt, whatever askUser says.
				if (CurrentTraceConfig.ConfigNew) {
					return SaveTraceConfig();
				}
				// Starting from Yes makes askUser == false mean "save silently".
				MessageBoxButtons result = MessageBoxButtons.Yes;
				if (askUser) {
					result = DialogService.ModalMessageBox(Resources, "TraceConfig#CaptionMainView", MessageBoxSymbol.Warning,
						MessageBoxButtons.Yes | MessageBoxButtons.No | MessageBoxButtons.Cancel, "DialogMessageSaveChanges");
				}
				switch (result) {
					case MessageBoxButtons.Yes:
						return SaveTraceConfig();
					case MessageBoxButtons.No:
						if (!CurrentTraceConfig.ConfigNew) {
							// Reloading from disk discards the in-memory edits, and
							// LoadTraceConfigFile also clears configChanged.
							LoadTraceConfigFile(CurrentTraceConfig.ConfigFileName); // reload to restore old state
						}
						return true;
					case MessageBoxButtons.Cancel:
						return false;
				}
			}
			return true;
		}

		/// <summary>
		/// On failure an error box is shown and configChanged stays set, so the data is still
		/// treated as unsaved.
		/// </summary>
		protected bool SaveTraceConfig() {
			if (!CurrentTraceConfig.Serialize(validateTraceConfig)) { // save the current configuration
				DialogService.ModalMessageBox(Resources, "TraceConfig#CaptionMainView", MessageBoxSymbol.Error,
					MessageBoxButtons.Ok, "DialogMessageSaveFailure");
				return false;
			}
			configChanged = false;
			return true;
		}

		/// <summary>
		/// name is appended directly to the directory, so it must include its extension. The
		/// template name gets ".xml" appended below. An existing read-only file returns false with
		/// no prompt. For an existing writable file, No or Cancel at the overwrite prompt returns
		/// false.
		/// </summary>
		public virtual bool CreateTraceConfigFile(string name, string template) {
			string filename = traceConfigLocation + name;
			BelneVel.Trace.Config.Model.Config.Trace newTrace;
			if (File.Exists(filename)) {
				var attr = File.GetAttributes(filename);
				if ((attr & FileAttributes.ReadOnly) == FileAttributes.ReadOnly) {
					return false;//file is read-only.
				}

				MessageBoxButtons res = DialogService.ModalMessageBox(Resources, "TraceConfig#CaptionMainView", MessageBoxSymbol.Warning,
					MessageBoxButtons.Yes | MessageBoxButtons.No | MessageBoxButtons.Cancel, "DialogMessageOverwriteFile");
				if (res == MessageBoxButtons.No || res == MessageBoxButtons.Cancel) {
					return false;
				}
			}
			// With an empty template, a blank configuration is made by CreateNew. If CreateNew
			// fails, the template branch is skipped as well and false is returned.
			if (string.IsNullOrEmpty(template) && BelneVel.Trace.Config.Model.Config.Trace.CreateNew(filename, out newTrace)) {
				CurrentTraceConfig = newTrace;
				OnUpdateTraceConfig(new TraceConfigArgs(EventType.FileCreated));
				configChanged = true;
				return true;
			}
			if (!string.IsNullOrEmpty(template)) {
				try {
					// File.Copy overwrites an existing file here, which the user has agreed to
					// above.
					File.Copy(TraceConfigLocation + template + ".xml", filename, true);
					// The copied template is loaded without validation.
					CurrentTraceConfig = BelneVel.Trace.Config.Model.Config.Trace.Create(filename, false);
					string traceName = name;
					// For example, "MyTrace.xml" becomes Basename "MyTrace", and "MyTrace" stays
					// as it is.
					if (traceName.EndsWith(".xml")) {
						traceName = traceName.Remove(traceName.LastIndexOf(".xml"));
					}
					CurrentTraceConfig.Basename = traceName;
					OnUpdateTraceConfig(new TraceConfigArgs(EventType.FileCreated));
					configChanged = true;
					return true;
				} catch (Exception ex) {
					// Any exception from copying, loading or setting Basename is written to the
					// trace source and reported as false.
					Trace.WriteException(ex, true, "Error while creating new trace config by template");
					return false;
				}
			}
			return false;
		}

		/// <summary>
		/// Uses the prompting save path. Cancel, No on invalid content, or a failed save keeps the
		/// view open by returning false. Otherwise all state is reset.
		/// </summary>
		public bool RequestClose() {
			if (CurrentTraceConfig != null && !SaveTraceConfigFile(true)) {
				return false;
			}
			configChanged = false;
			CurrentTraceConfig = null; //to disable buttons
			if (ioPageVM != null) {
				// Each page is unsubscribed before it is disposed, so a disposed page can no
				// longer mark the configuration changed.
				ioPageVM.UpdateTraceConfig -= OnUpdateTraceConfigHandler;
				ioPageVM.Dispose();
			}
			ioPageVM = null;
			if (triggerPageVM != null) {
				triggerPageVM.UpdateTraceConfig -= OnUpdateTraceConfigHandler;
				triggerPageVM.Dispose();
			}
			triggerPageVM = null;
			if (channelPageVM != null) {
				channelPageVM.UpdateTraceConfig -= OnUpdateTraceConfigHandler;
				channelPageVM.Dispose();
			}
			channelPageVM = null;
			return true;
		}

		/// <summary>
		/// Subscribed on connect and removed in OnDisconnecting, so the rights handler is attached
		/// only while connected.
		/// </summary>
		protected override void OnConnected() {
			base.OnConnected();
			if (AuthorizationService != null) {
				AuthorizationService.RightsChanged += OnAuthorizationServiceRightsChanged;
			}
		}

		protected override void OnDisconnecting() {
			if (AuthorizationService != null) {
				AuthorizationService.RightsChanged -= OnAuthorizationServiceRightsChanged;
			}
			base.OnDisconnecting();
		}

		/// <summary>
		/// Only pages that have already been created receive the notification.
		/// </summary>
		private void OnAuthorizationServiceRightsChanged(object sender, EventArgs eventArgs) {
			if (ioPageVM != null) {
				ioPageVM.OnAuthorizationServiceRightsChanged(sender, eventArgs);
			}
			if (triggerPageVM != null) {
				triggerPageVM.OnAuthorizationServiceRightsChanged(sender, eventArgs);
			}
			if (channelPageVM != null) {
				channelPageVM.OnAuthorizationServiceRightsChanged(sender, eventArgs);
			}
			if (userViewPageVM != null) {
				userViewPageVM.OnAuthorizationServiceRightsChanged(sender, eventArgs);
			}
			if (commonPageVM != null) {
				commonPageVM.OnAuthorizationServiceRightsChanged(sender, eventArgs);
			}
		}
	}
}
