/*
 * Connects a code editor to inline form providers. It reads provider parameters out of fold
 * comments, builds and wires a provider for the requested open action, shows its form, and when
 * the form closes it applies the changes to child and parent folds, to the other selected folds
 * and to the module parameters in the dat file. CurrentProvider, the cached _module and the
 * SrcHasChanged flag are shared by every path: a current provider is reused only while the source
 * is unchanged, and the module is rebuilt once it has changed. Closing depends on order:
 * CanCloseInlineForm records the changed values and the selection start, and CloseInlineForm then
 * consumes them and clears them in its finally block. Providers opened only for a query or a
 * notification get their services, call the needed method (often through reflection) and are
 * cleaned up right after.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using BelneVel.Common.ApplicationServices.Interfaces.VariableProvider;
using BelneVel.Common.ApplicationServices.CodeEdit;
using BelneVel.Common.Technology.TechHandler2.ParameterParser;
using BelneVel.Common.KfdXml.ParameterLists;
using JetBrains.Annotations;
using Syritia.Components;
using BelneVel.Common.Technology.TechHandler2.FileWork;
using Module = BelneVel.Common.Technology.TechHandler2.FileWork.Module;
using BelneVel.Common.Technology.MovementBasics;
using System.Windows.Controls;
using System.Reflection;
using System.IO;
using BelneVel.Common.Technology.InlineFormGeneration;
using System.Linq;
using BelneVel.Common.ApplicationServices.Messaging;
using BelneVel.Common.Technology.Common.Injection;
using BelneVel.Common.ApplicationServices.Dialogs;
using System.Globalization;

namespace BelneVel.Common.Technology.TechHandler2
{
	/// <summary>
	/// Subclasses supply the four trace hooks and can override the protected Create* factory
	/// methods to change the services each provider receives during InitializeProviderForWork.
	/// </summary>
	public abstract class TechnologyHandler : ITechnologyHandler, IInlineFormControl, IDisposable
	{
		#region Events

		/// <summary>
		/// Raised only by the CurrentProvider setter, and only when the new value differs from the
		/// old one, including when it is set to null on close.
		/// </summary>
		public event EventHandler<InlineFormProviderChangedEventArgs> CurrentProviderChanged;

		/// <summary>
		/// Raised by LoadAnotherInlineForm, which every newly wired provider gets as
		/// DisplayOtherProviderFunc, so a provider asks the host to show another form by raising
		/// this event.
		/// </summary>
		public event EventHandler<InlineFormEventArgs> UpdateInlineForm;

		#endregion

		#region Public

		/// <summary>
		/// When true, CanExternalInlineFormInsertCode returns true without asking parent folds, and
		/// InitializeProviderForWork does not reroute a missing global dat to
		/// GlobalPointsDatFileName.
		/// </summary>
		public bool CustomerIsVW
		{
			get;
			set;
		}

		public ICodeEditor Editor
		{
			get
			{
				return CodeEditor;
			}
		}

		public IInlineFormProviderManager InlineFormProvidersManager
		{
			get
			{
				return ProvidersManager;
			}
		}

		public bool LineSelectEnabled
		{
			get;
			set;
		}

		/// <summary>
		/// When enabled, InitializeProviderForWork loads ModuleParameters from the dat file, and an
		/// accepted CloseInlineForm writes a snapshot of them back and may move the selection to
		/// the instruction pointer.
		/// </summary>
		public bool ModuleParameterGenerationEnabled
		{
			get;
			set;
		}

		/// <summary>
		/// Null when no form is open.
		/// </summary>
		public string NameOfOptionPackageShowingInlineForm
		{
			get
			{
				return CurrentProvider?.OptionPackageName;
			}
		}

		public IInlineFormProviderManager ProvidersManager
		{
			get;
			set;
		}

		/// <summary>
		/// Reading this property also detects a switch to another source file by comparing the
		/// editor's file name with the last one seen, and then latches the flag to true. It stays
		/// true until a caller assigns false. While it is true, GetWantedProvider will not reuse
		/// CurrentProvider and GetModule rebuilds the cached module.
		/// </summary>
		internal bool SrcHasChanged
		{
			get
			{
				if (_lastSrcName != CodeEditor.FileName)
				{
					_lastSrcName = CodeEditor.FileName;
					_srcHasChanged = true;
				}
				return _srcHasChanged;
			}
			set
			{
				_srcHasChanged = value;
			}
		}

		/// <summary>
		/// Fallback target when a provider's own global dat cannot be opened;
		/// CreateGlobalPointsCodeWrite also maps this path below the editor's R1 folder if it is
		/// not found.
		/// </summary>
		public static readonly String GlobalPointsDatFileName = @"KRC:\R1\System\Global_Points.dat";

	    public abstract void TraceException(Exception ex);

		protected abstract void TraceError(string message);

		protected abstract void TraceInfo(string message);

		protected abstract void TraceWarning(string message);
	    #endregion

		#region Protected

		/// <summary>
		/// Resolved from ServiceProvider on first use and cached. If the lookup gives null, it is
		/// tried again on the next access.
		/// </summary>
		protected IAuthorizationService AuthorizationService
		{
            get
            {
                if (_authorizationService == null)
                    _authorizationService = (IAuthorizationService)ServiceProvider.GetService(typeof(IAuthorizationService));
                return _authorizationService;
            }
		}

        protected ICodeEditor CodeEditor
        {
            get;
        }

        protected IFileEdit FileEdit
        {
            get;
        }

		/// <summary>
		/// Set by DisplayInlineFormCore together with the last command and variant;
		/// CanOpenLastInlineForm and DisplayLastInlineForm reopen from these three values.
		/// </summary>
		protected string LastShownProvider
		{
			get;
			set;
		}

		protected IServiceProvider ServiceProvider
		{
			get;
		}

		protected Messages TechHandlerMessages
		{
			get;
		}

		protected IVariableProvider VariableProvider
		{
			get;
		}
        #endregion

        #region Private

		/// <summary>
		/// Handed to each provider on first use as its DataProvider.
		/// </summary>
		private readonly IDataAccessProvider _dataAccessProvider;
		/// <summary>
		/// One cache instance shared by all providers and provider selectors created by this
		/// handler.
		/// </summary>
		private readonly GlobalCache _globalCache;
		private readonly InjectionManager _injectionManager;
        private IAuthorizationService _authorizationService;
		/// <summary>
		/// Filled by CanCloseInlineForm from the provider's changed values. CloseInlineForm, the
		/// parent and child notifications and the block change read it, and it is cleared in
		/// CloseInlineForm's finally block.
		/// </summary>
		private InlineFormParameters _changedValues;
		private InlineFormProviderBase _currentProvider;
	    private bool _disposed;
		private List<FoldModelFold> _foldsFromSelection;
		private string _lastShownProviderCommand;
		private string _lastShownProviderVariant;
		/// <summary>
		/// Instruction pointer line captured when a form is displayed; SetInstructionPointer uses
		/// it after an accepted close.
		/// </summary>
		private int _lineInstructionPointerWasOnOpening;
        /// <summary>
        /// Module shared by every provider initialized while the source is unchanged; the block
        /// change code reads its FoldModel and SelectionSpan.
        /// </summary>
        private Module _module;
		/// <summary>
		/// Cursor line and closed-fold state from the first initialization, refreshed by each later
		/// one. A form opened by another provider reuses these so it targets the original cursor
		/// position instead of the current one.
		/// </summary>
		private ProviderChangeData _providerChangeData;
		/// <summary>
		/// Selection start line recorded in CanCloseInlineForm; GetFoldsToBlockChange and
		/// SelectionContainsFold use it in place of the start of the span passed to them.
		/// </summary>
		private int _selectionStartByBlockChange;
        private SoftKeyBarManager _softKeyBarManager;
		/// <summary>
		/// Starting with an empty name and a true flag makes the first read of SrcHasChanged report
		/// a change.
		/// </summary>
		private string _lastSrcName = string.Empty;
		private bool _srcHasChanged = true;
		#endregion

		#region Constructors


		/// <summary>
		/// Every dependency is required and null-checked. Provider-specific wiring is done later,
		/// per provider, in InitializeProviderForWork.
		/// </summary>
		protected TechnologyHandler([NotNull] IVariableProvider variableProvider, [NotNull] IFileEdit fileEdit,
									[NotNull] ICodeEditor codeEditor, [NotNull] IDataAccessProvider dataAccessProvider, 
									[NotNull] SoftKeyBarManager softKeyBarManager, [NotNull] Messages messages,
									[NotNull] IInlineFormProviderManager providersManager, 
									[NotNull] InjectionManager injectionManager, [NotNull] IServiceProvider serviceProvider)
		{
            VariableProvider = variableProvider ?? throw new ArgumentNullException("variableProvider");
            FileEdit = fileEdit ?? throw new ArgumentNullException("fileEdit");
            CodeEditor = codeEditor ?? throw new ArgumentNullException("codeEditor");
            _dataAccessProvider = dataAccessProvider ?? throw new ArgumentNullException("dataAccessProvider");
			_softKeyBarManager = softKeyBarManager ?? throw new ArgumentNullException("softKeyBarManager");
			TechHandlerMessages = messages ?? throw new ArgumentNullException("messages");
			ProvidersManager = providersManager ?? throw new ArgumentNullException("providersManager");
			_injectionManager = injectionManager ?? throw new ArgumentNullException("injectionManager");
			ServiceProvider = serviceProvider ?? throw new ArgumentNullException("serviceProvider");

			// Not initialized yet, so the first InitializeProviderForWork records the cursor
			// position at that moment.
			_providerChangeData = new ProviderChangeData { Initialized = false };
			_globalCache = new GlobalCache();
		}

		#endregion
        
	    public void Dispose()
	    {
	        // Standard dispose pattern; the only resource released is the soft key bar manager.
	        Dispose(true);
	        GC.SuppressFinalize(this);
	    }

	    /// <summary>
	    /// Looks up the command on CurrentProvider with no checks, so a form must be open;
	    /// IsCommandAvailable tells whether the command exists.
	    /// </summary>
	    public virtual void ExecuteCommand(string commandName, params object[] parameters)
		{
			CurrentProvider.Commands[commandName].Execute(parameters);
		}

        public virtual string GetCurrentInlineFormProviderName()
        {
            return CurrentProvider?.ProviderName;
        }

        /// <summary>
        /// False when no form is open; otherwise asks the provider's command table.
        /// </summary>
        public virtual bool IsCommandAvailable(string commandName)
        {
            if (CurrentProvider == null)
            {
                return false;
            }
            return CurrentProvider.Commands.IsCommandExisting(commandName);
        }

        /// <summary>
        /// Returns true if an inline form provider could be found at the actual cursor position.
        /// </summary>
        /// <param name="providerName"></param>
        /// <returns></returns>
        public bool TryGetProvider(out string providerName)
        {
            // Parses the saved file content through FileEdit rather than the editor buffer, at the
            // cursor line.
            var parameters = GetParameters(
                FileEdit.GetReadAccess(CodeEditor.FileName), 
                CodeEditor.LineCursorIsOn);
            
            if (parameters == null)
            {
                providerName = null;
                return false;
            }

            if (parameters.TryGetValue("IlfProvider", out providerName))
            {
                // Provider names are compared in lower case throughout this class. If the provider
                // is unknown, the method returns false but providerName still holds the lowered
                // name.
                providerName = providerName.ToLowerInvariant();
                if (ProvidersManager.IsProviderExisting(providerName))
                {
                    return true;
                }
            }

            return false;
        }

		/// <summary>
		/// Flushes pending inputs, records the selection for a later block change, asks the
		/// provider and caches its changed values. Any exception is traced and the method returns
		/// false.
		/// </summary>
		public virtual bool CanCloseInlineForm()
		{
			try
			{
				if (CurrentProvider.InlineFormGenerator.Children.Count > 0)
				{
                    // if a point name change dialog is pending a race condition might occur
                    // -> suspend the dialog
                    MovementBase movementBase = CurrentProvider as MovementBase;
                    if (movementBase != null)
                    {
                        movementBase.suspendGlobalPointNameChangedDialog = true;
                    }
					// Only needed when the form has generated child controls; inputs still being
					// edited are committed before the provider decides.
					CurrentProvider.InlineFormGenerator.UpdatePendingInputs();
				}
				LineSpan selectionSpan = CodeEditor.SelectionSpan;
				// Must be set before GetFoldsToBlockChange, which reads this field instead of the
				// span's own start.
				_selectionStartByBlockChange = selectionSpan.StartLine;
				_foldsFromSelection = GetFoldsToBlockChange(selectionSpan);
				bool shouldClose = CurrentProvider.CanCloseInlineForm();
				// Captured whether or not closing is allowed, so the latest values are ready for
				// CloseInlineForm.
				_changedValues = CurrentProvider.GetChangedValuesInternal();
				return shouldClose;
			}
			catch (Exception ex)
			{
				TraceException(ex);
			}
			return false;
		}

		/// <summary>
		/// On accept, the steps run in this order: module parameter snapshot, child convert or
		/// child change notifications, parent notification, block change over the other selected
		/// folds, dat write-back and instruction pointer selection. The finally block always clears
		/// the selection and the close state, including on reject.
		/// </summary>
		public virtual void CloseInlineForm(bool accept)
		{
			try
			{
				CurrentProvider.OnCloseInlineForm(accept);
				// Kept in a local for SetInstructionPointer further down.
				OpenActions openReason = CurrentProvider.OpenReason.OpenAction;
				((IParameterList)ServiceProvider.GetService(typeof(IParameterList))).Hide();
				if (!accept)
				{
					//Don't change anything on old parameter
					return;
				}

			    ModuleParameters formerModuleParameters = null;
			    if (ModuleParameterGenerationEnabled && CurrentProvider.ModuleParameters != null)
			    {
			        // Cloned before the child and block updates run, so the copy written back
			        // later is taken from the state at the start of the close.
			        formerModuleParameters = CurrentProvider.ModuleParameters.Clone();
			    }
			    // Children are told about a conversion only when the provider asks for child
			    // notification.
			    if (CurrentProvider.OpenReason.OpenAction == OpenActions.Convert &&
					CurrentProvider.NotfiyChildrenOnChange)
				{
					InformChildrenOfConvert();
				}

			    // Children are told about a change only when some value actually changed.
			    if (CurrentProvider.OpenReason.OpenAction == OpenActions.Change &&
			        CurrentProvider.NotfiyChildrenOnChange &&
			        _changedValues.Count > 0)
			    {
			        CallOnParentChangedOfChildInlineforms();
			    }
                
				if(CurrentProvider.NotfiyParentOnChange)
				{
					CallOnChildChangedOfParentInlineforms(CurrentProvider);
				}

			    // The reference parameters come from the line the cursor was on when the form
			    // opened, not from the current cursor line.
			    if (_changedValues.Count > 0 && CodeEditor.SelectionSpan.StartLine > 0)
			    {
			        //Determine selected folds before
			        DoBlockChange(GetFoldsToBlockChange(CodeEditor.SelectionSpan), _changedValues, 
						GetParameters(CodeEditor, CurrentProvider.Module.LineCursorWasOnOpening));
			    }
                
				if (ModuleParameterGenerationEnabled && formerModuleParameters != null)
				{
					formerModuleParameters.WriteToDat(CurrentProvider.Variables);
					if (CurrentProvider.Module.IsProgramSelected)
					{
						SetInstructionPointer(openReason, _lineInstructionPointerWasOnOpening);
					}
				}

			    // Forces the next provider lookup to rebuild the provider and the module, since
			    // the source may have been edited.
			    SrcHasChanged = true;
			}
			catch (Exception exception)
			{
			    // The base implementation traces and swallows the error; an override returning
			    // false makes the exception propagate after the finally block.
			    if (HandleClosingFailed(exception))
			    {
			        return;
                }
			    throw;
			}
			finally
			{
				CodeEditor.RemoveSelection();
				CleanUpProviderAfterWork(CurrentProvider);
				CurrentProvider = null;
				_changedValues = null;
				_foldsFromSelection = null;
				// Static state, so this resets the last soft key bar id for every handler.
				SoftKeyBarProvider.LastShownSoftKeyBarId = null;
			}
        }

        /// <summary>
        /// The branch is chosen in this order: parameters passed in (the form was opened by another
        /// provider), then change, then convert, then new. Each branch sets CurrentProvider, and
        /// DisplayInlineFormCore then builds the control. Any exception becomes the control
        /// returned by OnDisplayFailed.
        /// </summary>
        public Control DisplayInlineForm(string providerName, string command, string variant, InlineFormParameters parameters,
                                         InlineFormOpenReasons openReason, bool change, bool convert, object[] paras)
        {
            try
            {
                using (new MiniProfiler("DisplayInlineForm"))
                {
                    var providerParameters = parameters;
                    var buffernameOfWantedProvider = providerName;
                    // Example: provider "belnevel.basistech.inlineforms.movement.spline" with
                    // command "MOVE", for a user without the NewMotionILF right, opens
                    // "belnevel.basistech.inlineforms.movement.old" instead.
                    if (providerName == "belnevel.basistech.inlineforms.movement.spline" && command == "MOVE" && !AuthorizationService.HasRight("NewMotionILF"))
                    {
                        buffernameOfWantedProvider = "belnevel.basistech.inlineforms.movement.old";
                    }
                    
                    if (parameters != null)
                    {
                        DisplayInlineFormAnotherProvider(buffernameOfWantedProvider, command, variant, parameters, openReason);
                    }
                    else if (change)
                    {
                        // In the change and convert branches the parameters come from the fold at
                        // the cursor. In the new branch they are an empty set. In the first branch
                        // they are passed through unchanged.
                        providerParameters = DisplayInlineFormChange(buffernameOfWantedProvider, command, variant);
                    }
                    else if (convert)
                    {
                        providerParameters = DisplayInlineFormConvert(command, variant, buffernameOfWantedProvider);
                    }
                    else
                    {
                        providerParameters = DisplayInlineFormNew(command, variant, buffernameOfWantedProvider);
                    }
                    using (new MiniProfiler("DisplayCore"))
                    {
                        Control ilfCtrl = DisplayInlineFormCore(CurrentProvider, providerParameters, paras);
                        return ilfCtrl;
                    }
                }
            }
            catch (Exception exception)
            {
                return OnDisplayFailed(exception);
            }
        }

        /// <summary>
        /// Setting the same instance again does nothing and raises no event.
        /// </summary>
        public InlineFormProviderBase CurrentProvider
		{
			get
			{
				return _currentProvider;
			}
			set
			{
				if (Equals(_currentProvider, value))
				{
					return;
				}
				_currentProvider = value;
                CurrentProviderChanged?.Invoke(this, new InlineFormProviderChangedEventArgs(value));
            }
		}

		/// <summary>
		/// Opens the change form for the fold at the cursor. It throws InvalidOperationException
		/// when no parameters or no provider name can be found; a missing command or variant is
		/// replaced by an empty string.
		/// </summary>
		public virtual Control ChangeFold()
		{
			InlineFormParameters parameters = GetParameters();
			if (parameters == null
				|| parameters.Count <= 0)
			{
				throw new InvalidOperationException("The parameters could not be computed from the current location");
			}
            // GetParameters returns only parameter sets that contain IlfProvider, so this key is
            // present whenever the count check passes.
            string name = parameters["IlfProvider"].ToLower(CultureInfo.InvariantCulture);
			if (string.IsNullOrEmpty(name))
			{
				throw new InvalidOperationException("The parameters could not be computed from the current location");
			}
			String cmd; if (!parameters.TryGetValue("IlfCommand", out cmd)) cmd = string.Empty;
			String vrnt; if (!parameters.TryGetValue("IlfVariant", out vrnt)) vrnt = string.Empty;

			return DisplayInlineForm(name.ToLowerInvariant(), cmd, vrnt, null, null, true, false, null);
		}

		/// <summary>
		/// The result is the provider name to open for change, null when nothing can be changed
		/// here or an error occurred, or the marker string "HandledByTechhandler2" when the
		/// provider itself refuses the change.
		/// </summary>
		public virtual string CanChangeFold()
		{
		    try
		    {
		        InlineFormParameters parameters = GetParameters(FileEdit.GetReadAccess(CodeEditor.FileName), CodeEditor.LineCursorIsOn);
                if (parameters == null)
		        {
		            return null;
		        }
		        string providerName = parameters["IlfProvider"].ToLower(CultureInfo.InvariantCulture);
				if (ProvidersManager.IsProviderExisting(providerName))
				{
					// A negative StartLine means the parameters are not tied to a fold line, so
					// the provider is not asked.
					if (parameters.StartLine < 0)
					{
						return providerName;
					}
				    string command;
				    if (!parameters.TryGetValue("IlfCommand", out command))
				    {
				        command = string.Empty;
				    }

				    string variant = parameters.ContainsKey("IlfVariant") ? parameters["IlfVariant"] : string.Empty;
				    var provider = GetWantedProvider(providerName, command, variant, new InlineFormOpenReasons(OpenActions.Change, false));

					bool canChange = provider.CanChangeInlineForm(parameters);
					CleanUpProviderAfterWork(provider);
					if (!canChange)
					{
						return "HandledByTechhandler2";
					}

				    // Even with the provider's consent, a change is offered only when the fold
				    // that would be changed starts on the cursor line.
				    if (parameters.StartLine > -1 && !CheckParentFoldForCanChangeFold(provider, parameters))
				    {
				        return null;
				    }

				    return providerName;
				}
			}
			catch (Exception ex)
			{
				TraceException(ex);
			}
			return null;
		}

        /// <summary>
        /// Empty or null names give false. An unknown name is logged as info, and exceptions are
        /// traced and give false.
        /// </summary>
        public bool IsProviderExisting(string name)
        {
            try
            {
                if (string.IsNullOrEmpty(name))
                {
                    return false;
                }
				name = name.ToLower(CultureInfo.InvariantCulture);
                bool exists = ProvidersManager.IsProviderExisting(name);
                if (!exists)
                {
                    TraceInfo("A requested provider was not found: " + name);
                }
                return exists;
            }
            catch (Exception ex)
            {
                TraceException(ex);
                return false;
            }
        }

		/// <summary>
		/// True when a fold at the given line of the saved file carries a provider name, whether or
		/// not that provider is registered.
		/// </summary>
		internal bool IsProviderExisting(int lineNumber)
		{
			InlineFormParameters parameters = GetParameters(FileEdit.GetReadAccess(CodeEditor.FileName), lineNumber);
			if (parameters != null && parameters.ContainsKey("IlfProvider"))
			{
				return true;
			}
			return false;
		}

		public virtual bool IsProviderSelectorExisting(string candidate)
		{
			return ProvidersManager.IsProviderSelectorExisting(candidate);
		}

		public virtual InlineFormParameters GetParameters()
		{
			return GetParameters(Editor, Editor.LineCursorIsOn);
		}

        /// <summary>
        /// With isConverter set, old-style parameters with a convert-only migration are also
        /// accepted. When the cursor is inside a parameter fold, converting is only offered on the
        /// start line of the relevant fold: the fold itself if it is the parameter parent,
        /// otherwise its nearest ancestor that is not a hidden fold.
        /// </summary>
        public bool CanConvertInlineForm(string providerName, string command, string variant)
        {
            try
            {
                var openReason = new InlineFormOpenReasons(OpenActions.Convert, false);
                var parameters = GetParameters(CodeEditor, CodeEditor.LineCursorIsOn, true);
                var provider = GetWantedProvider(providerName, command, variant, openReason);
                if (parameters != null && parameters.StartLine >= 0)
                {
                    FoldModelFold parameterFold = provider.Module.FoldModel.GetFoldByLineNumber(parameters.StartLine);
                    FoldModelFold canConvertFold = parameters.ParameterFoldIsParent ? parameterFold : SearchHiddenFoldForCanConvert(parameterFold);
                    if (canConvertFold != null && canConvertFold.StartLine.LineNumber != CodeEditor.LineCursorIsOn)
                    {
                        return false;
                    }
                }
                // Reflection call to the provider's non-public CanConvertInlineForm; a temporary
                // provider is cleaned up afterwards.
                return CallMethodOnProvider<bool>(provider, "CanConvertInlineForm");
            }
            catch (Exception ex)
            {
                TraceException(ex);
            }
            return false;
        }

        public virtual bool CanOpenLastInlineForm()
        {
            if (string.IsNullOrEmpty(LastShownProvider))
            {
                return false;
            }
            return CanOpenInlineForm(LastShownProvider, _lastShownProviderCommand, _lastShownProviderVariant, false);
        }

        public virtual bool HasLastInlineFormData()
        {
            return !string.IsNullOrEmpty(LastShownProvider);
        }

        /// <summary>
        /// Forces a fresh provider and module, then shows the last provider as a new form with
        /// empty parameters.
        /// </summary>
        public Control DisplayLastInlineForm()
        {
            try
            {
                SrcHasChanged = true;
                var openReason = new InlineFormOpenReasons(OpenActions.New, false);
                CurrentProvider = InitializeProviderForWork(LastShownProvider, _lastShownProviderCommand, _lastShownProviderVariant, openReason);

                return DisplayInlineFormCore(CurrentProvider, new InlineFormParameters(), null);
            }
            catch (Exception exception)
            {
                return OnDisplayFailed(exception);
            }
        }

		/// <summary>
		/// The selector gets its own module built over the editor and its dat files, not the cached
		/// _module. The chosen name is returned in lower case, and any error is traced and gives
		/// null.
		/// </summary>
		public virtual string GetProviderNameFromSelector(string selectorName)
		{
			try
			{
				var selector = ProvidersManager.GetProviderSelector(selectorName);
				selector.GlobalCache = _globalCache;
				// Example: an editor file "Prog.src" gives the dat path "Prog.dat".
				ICodeWrite Dat = FileEdit.GetWriteAccess(Path.ChangeExtension(CodeEditor.FileName, "dat"));
				ICodeWrite globalPointsDat = CreateGlobalPointsCodeWrite(CodeEditor.FileName, GlobalPointsDatFileName);
				selector.Module = new Module(CreateModule(CodeEditor, Dat, globalPointsDat, null, null));

				return selector.OnSelectProvider().ToLower(CultureInfo.InvariantCulture);
			}
			catch (Exception ex)
			{
				TraceException(ex);
			  return null;
			}
		}

		/// <summary>
		/// Walks from the nearest marked parent fold of the cursor line up through every ancestor
		/// and asks each one that carries a provider. The first refusal gives false. An exception
		/// is traced and the method then returns true, so insertion is allowed.
		/// </summary>
		public bool CanExternalInlineFormInsertCode(string providerName, InlineFormProviderBase provider)
		{
			if (CustomerIsVW)
			{
				return true;
			}
			try
			{
				for (FoldModelFold parentFold = GetParentFold(CodeEditor.LineCursorIsOn); parentFold != null; parentFold = parentFold.Parent)
				{
					int parentLine = parentFold.StartLine.LineNumber;
					if (!AskParentInsertAllowedRecursive(providerName, provider, parentLine))
					{
						return false;
					}
				}
			}
			catch (Exception ex)
			{
				TraceException(ex);
			}
			return true;
		}

		/// <summary>
		/// Steps: map the spline provider as in DisplayInlineForm, force a fresh provider, parse
		/// the parameters at the cursor, get the provider, refuse when the cursor is inside an
		/// existing form's line range, ask the provider through reflection, then ask the parent
		/// folds. Errors are traced and give false.
		/// </summary>
		public virtual bool CanOpenInlineForm(string providerNameOrg, string command, string variant, bool isConverter)
		{
			try
			{
				using (new MiniProfiler("CanOpenInlineForm"))
				{
					string providerName = providerNameOrg;
					if (providerName == "belnevel.basistech.inlineforms.movement.spline" && command == "MOVE" && !AuthorizationService.HasRight("NewMotionILF"))
					{
						providerName = "belnevel.basistech.inlineforms.movement.old";
					}
					SrcHasChanged = true;
					var openReason = new InlineFormOpenReasons(isConverter ? OpenActions.Convert : OpenActions.New, false);
					InlineFormParameters parameters;
					InlineFormProviderBase provider;
					bool canOpen;
					using (new MiniProfiler("CO_GetParameters"))
					{
						parameters = GetParameters(CodeEditor, CodeEditor.LineCursorIsOn, isConverter);
					}
					using (new MiniProfiler("CO_GetWantedProvider"))
					{
						provider = GetWantedProvider(providerName, command, variant, openReason);
					}
					using (new MiniProfiler("CO_StrangeCursorCheck"))
					{
						int lineCursorIsOn = CodeEditor.LineCursorIsOn;
						if (parameters != null && parameters.StartLine <= lineCursorIsOn && parameters.EndLine >= lineCursorIsOn)
						{
							return false;
						}
					}
					using (new MiniProfiler("CO_CallOnProvider"))
					{
						canOpen = CallMethodOnProvider<bool>(provider, "CanOpenInlineForm");
					}
					if (canOpen)
					{
						return AskParentsIfCodeCanBeInserted(command, variant, isConverter, providerName, provider);
					}
					return false;
				}
			}
			catch (Exception ex)
			{
				TraceException(ex);
			}
			return false;
		}

		/// <summary>
		/// Detaches the provider from the finished open action and disposes its user access and
		/// resources. Null is ignored.
		/// </summary>
		public void CleanUpProviderAfterWork(InlineFormProviderBase provider)
		{
			if (provider == null)
			{
				return;
			}
			provider.OpenReason = null;
			provider.InlineFormGenerator = null;
			provider.UserAccess.Dispose();
			provider.Resources.Dispose();
		}

		public int GetLastLineOfFoldOnLineNr(int lineNr)
		{
			int openFolds = 1;
			// Reads the editor of TechHandler2Component.Handler, not this instance's CodeEditor.
			ICodeEditor editor = TechHandler2Component.Handler.CodeEditor;
			int lineCount = editor.LineCount;
			int linesInFold = 0;
			if (editor.GetLine(lineNr).ToUpper(CultureInfo.InvariantCulture).Contains(";ENDFOLD"))
			{
				return 0;
			}
			lineNr++;
			while (openFolds > 0 && lineNr < lineCount)
			{
				// All spaces and tabs are removed, so "; FOLD" and ";FOLD" are treated alike.
				string line = editor.GetLine(lineNr++).Trim().Replace(" ", "").Replace("\t", "");
				if (line.StartsWith(";FOLD"))
				{
					openFolds++;
				}
				else if (line.StartsWith(";ENDFOLD"))
				{
					openFolds--;
				}
				linesInFold++;
			}
			return linesInFold;
		}

		/// <summary>
		/// Reuses CurrentProvider only for the same lower-cased name while the source is unchanged,
		/// updating its command and variant. Otherwise a fully initialized provider is returned.
		/// </summary>
		public InlineFormProviderBase GetWantedProvider(string providerName, string command, string variant, InlineFormOpenReasons openReason)
		{
			providerName = providerName.ToLower(CultureInfo.InvariantCulture);
			if (CurrentProvider != null && providerName == CurrentProvider.ProviderName && !SrcHasChanged)
			{
				CurrentProvider.ProviderCommand = command;
				CurrentProvider.ProviderVariant = variant;
				return CurrentProvider;
			}
			return InitializeProviderForWork(providerName, command, variant, openReason);
		}

		#region interfaces

		/// <summary>
		/// The base version builds a ModuleImpl over the editor and the two dat writers and
		/// attaches the messages.
		/// </summary>
		protected virtual IModuleTechHandler2 CreateModule(ICodeEditor editor, ICodeWrite dat, ICodeWrite globalsPointsDat, ConfigurationAccess configurationAccess, Messages messages)
		{
			return new ModuleImpl(editor, dat, globalsPointsDat) { Messages = messages };
		}
		#endregion

		#region Protected methods

		/// <summary>
		/// Calls a non-public instance method of InlineFormProviderBase by name through reflection.
		/// If the name matches CurrentProvider, the call runs on it and nothing is cleaned up.
		/// Otherwise a temporary provider is initialized, used and cleaned up, even when the call
		/// throws. Exceptions from the method arrive wrapped in TargetInvocationException.
		/// </summary>
		protected T CallMethodOnProvider<T>(string providerName, string command, string variant, string name, InlineFormOpenReasons openReason, params object[] args)
		{
			providerName = providerName.ToLower(CultureInfo.InvariantCulture);
			var memberInfo = typeof(InlineFormProviderBase).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic);
			if (memberInfo == null)
			{
				throw new MissingMethodException("Could not find method with name <" + name + "> on provider <" + providerName + ">!");
			}

			if (CurrentProvider != null && providerName == CurrentProvider.ProviderName)
			{
				return (T)memberInfo.Invoke(CurrentProvider, args);
			}

			var wantedProvider = InitializeProviderForWork(providerName, command, variant, openReason);
			try
			{
				return (T)memberInfo.Invoke(wantedProvider, args);
			}
			finally
			{
				CleanUpProviderAfterWork(wantedProvider);
			}
		}

		/// <summary>
		/// Unlike the overload above, this one redirects to CurrentProvider when the names match,
		/// traces exceptions and returns default(T) (false for bool), and cleans up the given
		/// provider in the non-current case.
		/// </summary>
		protected T CallMethodOnProvider<T>(InlineFormProviderBase wantedProvider, string name, params object[] args)
		{
			var memberInfo = typeof(InlineFormProviderBase).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic);
			if (memberInfo == null)
			{
				throw new MissingMethodException("Could not find method with name <" + name + "> on provider <" + wantedProvider.ProviderName + ">!");
			}

			if (CurrentProvider != null && wantedProvider.ProviderName == CurrentProvider.ProviderName)
			{
				return (T)memberInfo.Invoke(CurrentProvider, args);
			}

			try
			{
				return (T)memberInfo.Invoke(wantedProvider, args);
			}
			catch (Exception ex)
			{
				TraceException(ex);
				return default(T);
			}
			finally
			{
				CleanUpProviderAfterWork(wantedProvider);
			}
		}

		/// <summary>
		/// Tells the marked ancestors of the edited fold that a child changed, moving upward while
		/// each answers RelayToParent.
		/// </summary>
		protected void CallOnChildChangedOfParentInlineforms(InlineFormProviderBase provider)
		{
			if (provider == null)
				return;

		    FoldModelFold parentFold = GetParentFold(provider.Module.LineCursorWasOnOpening);
		    // When the form was opened on the closed start line of that parent fold, the edited
		    // fold is the parent itself, so the search starts one level higher.
		    if (parentFold != null
		        && provider.Module.LineCursorWasOnOpening == parentFold.StartLine.LineNumber
		        && provider.Module.IsCursorOnClosedFold)
		    {
		        //parentFold hide, simulate next not hidden parent
		        parentFold = parentFold.Parent;
		    }

		    // The loop body is empty: the increment informs the current parent and moves up, and
		    // the condition stops at the top or at the first answer other than RelayToParent.
		    // Folds without a provider answer RelayToParent.
		    for (HandleChildChanged handleChildChanged = HandleChildChanged.RelayToParent;
                 parentFold != null && handleChildChanged == HandleChildChanged.RelayToParent;
		         handleChildChanged = InformParentThatChildChanged(provider, parentFold), parentFold = parentFold.Parent)
		    {
		    }
        }

		protected virtual CommandProvider CreateCommandProvider(InlineFormProviderBase inlineFormProvider)
		{
            return new CommandProvider(new CommandProviderImpl());
		}

		protected virtual ConfigurationAccess CreateConfigurationAccess(InlineFormProviderBase inlineFormProvider)
		{
			// Configuration is read from the "BasisTech" section of the configuration service.
			return new ConfigurationAccess(new ConfigurationAccessImpl((ISyritiaConfigurationService)ServiceProvider.GetService(typeof(ISyritiaConfigurationService)), "BasisTech"));
		}

		/// <summary>
		/// If the dat path is not found, the same relative path is tried below the folder that
		/// contains the editor's R1 folder.
		/// </summary>
		protected virtual ICodeWrite CreateGlobalPointsCodeWrite(string editorFileName, string globalDatPath)
		{
			try
			{
				return FileEdit.GetWriteAccess(globalDatPath);
			}
			catch (FileNotFoundException)
			{
				//For MELLETOR, if customer dat path is not reachable -> route to the global points dat below the r1 folder
				string editorPath = editorFileName.Remove(editorFileName.IndexOf(@"R1", StringComparison.CurrentCultureIgnoreCase));
				//remove the "KRC:\" 5 letters and concat with editor path to create new path
				string newWantedPath = globalDatPath.Remove(0, 5);
				// Example: editor "D:\Robot\R1\Program\A.src" and path
				// "KRC:\R1\System\Global_Points.dat" give "D:\Robot\" plus
				// "R1\System\Global_Points.dat", that is "D:\Robot\R1\System\Global_Points.dat".
				string pathToWantedDatInR1 = Path.Combine(editorPath, newWantedPath);
				return FileEdit.GetWriteAccess(pathToWantedDatInR1);
			}
		}

		protected virtual MathImpl CreateMath(InlineFormProviderBase inlineFormProvider)
		{
			return new MathImpl();
		}

		protected virtual Messages CreateMessages(InlineFormProviderBase inlineFormProvider)
		{
            var dialogService = (IDialogService)ServiceProvider.GetService(typeof(IDialogService));
            var messageService = (IMessageService)ServiceProvider.GetService(typeof(IMessageService));
			var logbookService = (ILogBookService)ServiceProvider.GetService(typeof(ILogBookService));
			return new Messages(new MessagesImpl(dialogService, messageService, logbookService, inlineFormProvider.Resources));
		}

		protected virtual ResourceProvider CreateResourceProvider(InlineFormProviderBase inlineFormProvider)
		{
			return new ResourceProviderImpl(inlineFormProvider.DefaultResourceModuleName);
		}

		protected virtual SoftKeyBarProvider CreateSoftKeyBarProvider(InlineFormProviderBase inlineFormProvider, string name)
		{
			return new SoftKeyBarProvider(new SoftKeyBarProviderImpl(_softKeyBarManager, inlineFormProvider.Commands, name));
		}

        protected virtual UserAccessProvider CreateUserAccess(InlineFormProviderBase inlineFormProvider)
        {
            return new UserAccessProvider(null);
        }

        protected virtual VariableProvider CreateVariableProvider(InlineFormProviderBase inlineFormProvider)
		{
			return new VariableProvider(new VariableProviderImpl(CodeEditor, VariableProvider));
		}

		protected virtual Jogging CreateJogging(string datFileName, InlineFormProviderBase inlineFormProvider)
		{
			return new Jogging(new JoggingImpl(VariableProvider, datFileName, TechHandlerMessages, inlineFormProvider.Module));
		}

		/// <summary>
		/// Only the soft key bar manager is released, and only on the first call with disposing
		/// true; _disposed is set either way.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!_disposed && disposing)
			{
				if (_softKeyBarManager != null)
				{
					_softKeyBarManager.Dispose();
					_softKeyBarManager = null;
				}
			}
			_disposed = true;
		}
        
		/// <summary>
		/// Gets the parameters that belong to a provider.
		/// </summary>
		/// <returns>Propably null if no parameters could be extracted.</returns>
		protected InlineFormParameters GetParameters(ICodeRead codeRead, int lineNumber = 0, bool isConverter = false)
		{
			foreach (var parser in ProvidersManager.FoldParamsParsers)
			{
				var parserInstance = parser.Value;
				parserInstance.Parse(codeRead, lineNumber);
				if (parserInstance.ContainsKey("IlfProvider"))
				{
					return parserInstance as InlineFormParameters;
				}
			}
            if (!ProvidersManager.HasAnyMigrationProvider())
            {
                return null;
            }
            // Only the first old parser is used.
            var theOnlyOldParser = ProvidersManager.OldParamsParsers.First().Value;
			theOnlyOldParser.Parse(codeRead, lineNumber);
			if (theOnlyOldParser.Keys.Count > 0 &&
				theOnlyOldParser.ContainsKey("Module") &&
				theOnlyOldParser.ContainsKey("Command") &&
				theOnlyOldParser.ContainsKey("Variant"))
			{
				// Example: Module "Spot", Command "PTP", Variant "V1" give the key "spot.ptp.v1".
				// If that is not found, "Spot.PTP" is tried, with its case kept.
				string searchKey = (theOnlyOldParser["Module"] + "."
					+ theOnlyOldParser["Command"] + "."
					+ theOnlyOldParser["Variant"])
					.ToLower(CultureInfo.InvariantCulture);
				string migrationProviderName = null;
				if (ProvidersManager.IsMigrationProviderExisting(searchKey))
				{
					migrationProviderName = ProvidersManager.GetMigrationProviderName(searchKey);
				}
				else
				{
					searchKey = theOnlyOldParser["Module"] + "."
						+ theOnlyOldParser["Command"];
					if (ProvidersManager.IsMigrationProviderExisting(searchKey))
					{
						migrationProviderName = ProvidersManager.GetMigrationProviderName(searchKey);
					}
				}

				// With no matching migration provider the name stays null and the result is null.
				return MigrateOldParameters(isConverter, migrationProviderName, theOnlyOldParser);

			}

			return null;
		}

        protected virtual bool HandleClosingFailed(Exception ex)
        {
            TraceException(ex);
            return true;
        }


		/// <summary>
		/// Builds a ready-to-use provider. It resolves a selector to a provider name, attaches the
		/// editor and the dat writers, creates the variable and user access providers, wires the
		/// shared services on first use, and builds or reuses the module with the cursor position.
		/// It then adds jogging, the form generator and optional module parameters, and finally
		/// calls OnFirstUsing (once) and OnInitialized.
		/// </summary>
		protected InlineFormProviderBase InitializeProviderForWork(string name, string command, string variant, InlineFormOpenReasons openReason)
		{
			InlineFormProviderBase provider;
			using (new MiniProfiler("GetProvider"))
			{
				// A selector name is replaced by the provider name it picks; the first-use checks
				// below use that resolved name.
				if (ProvidersManager.IsProviderSelectorExisting(name))
				{
					name = GetProviderNameFromSelector(name);
				}
			    
				provider = ProvidersManager.GetProvider(name);
			}

			provider.ProviderCommand = command;
			provider.ProviderVariant = variant;
			provider.Editor = CodeEditor;
			var movementBase = provider as MovementBase;
			if (movementBase != null)
			{
				// Both dialog flags are reset because a provider may still carry values from an
				// earlier use; CanCloseInlineForm sets the suspend flag.
				movementBase.suspendGlobalPointNameChangedDialog = false;
				movementBase.showAsyncGlobalPointNameChangedDialog = false;
			}
			ICodeWrite dat;
			using (new MiniProfiler("GetWriteAccessDat"))
			{
				dat = FileEdit.GetWriteAccess(Path.ChangeExtension(CodeEditor.FileName, "dat"));
			}
			ICodeWrite globalPointsDat = CreateGlobalPointsCodeWrite(CodeEditor.FileName, provider.GlobalDatPath);

            // A null writer means the provider's own global dat is unavailable. The user is told
            // and the provider is switched to GlobalPointsDatFileName, unless CustomerIsVW is set.
            if (globalPointsDat == null && !CustomerIsVW)
            {
                // reroute to global points dat if customer dat path is not reachable
                TechHandlerMessages.ShowMessage("ErrorGlobalDatDoesNotExist", provider.GlobalDatPath);
                TraceWarning("Global DAT files <" + provider.GlobalDatPath + "> does not exist -> rerouting to GlobalPoints.dat!");
                globalPointsDat = CreateGlobalPointsCodeWrite(CodeEditor.FileName, GlobalPointsDatFileName);
                provider.GlobalDatPath = GlobalPointsDatFileName;
            }

            string datFileName = dat != null
				                     ? dat.FileName
				                     : Path.ChangeExtension(CodeEditor.FileName, "dat");
			using (new MiniProfiler("InitVariableProvider"))
			{
				provider.Variables = CreateVariableProvider(provider);
			}
			using (new MiniProfiler("InitUserAccess"))
			{
				provider.UserAccess = CreateUserAccess(provider);
			}
		    
			// Services are assigned only the first time this name, command and variant are used;
			// later initializations skip them and rely on the provider already holding them.
			if (!ProvidersManager.WasInlineFormProviderUsed(name, command, variant))
			{
				using (new MiniProfiler("ilfWasNotUsedBefore"))
				{
					provider.Resources = CreateResourceProvider(provider);
					provider.Commands = CreateCommandProvider(provider);
					provider.SoftKeyBars = CreateSoftKeyBarProvider(provider, name);
					provider.Messages = CreateMessages(provider);
					provider.TechHandlerMessages = TechHandlerMessages;
					provider.Math = CreateMath(provider);
					provider.Configuration = CreateConfigurationAccess(provider);
					provider.GlobalCache = _globalCache;
					provider.Injection = _injectionManager;
					provider.DataProvider = _dataAccessProvider;
					provider.DisplayOtherProviderFunc = LoadAnotherInlineForm;
				}
			}
			if (!_providerChangeData.Initialized)
			{
				using (new MiniProfiler("InitProviderChangeData"))
				{
					_providerChangeData.LineCursorWasOnOpening = CodeEditor.LineCursorIsOn;
					_providerChangeData.CursorWasOnClosedFoldOnOpening = CodeEditor.IsCursorOnClosedFold;
					_providerChangeData.Initialized = true;
				}
			}
			int lineCursorWasOn = openReason.WasOpenedByAnotherProvider
				                      ? _providerChangeData.LineCursorWasOnOpening
				                      : CodeEditor.LineCursorIsOn;

			bool cursorWasOnClosedPage = openReason.WasOpenedByAnotherProvider
				                             ? _providerChangeData.CursorWasOnClosedFoldOnOpening
				                             : CodeEditor.IsCursorOnClosedFold;
			using (new MiniProfiler("InitModule"))
			{
				provider.Module = GetModule(dat,
                                            globalPointsDat,
                                            provider.Configuration, lineCursorWasOn,
                                            cursorWasOnClosedPage, provider.TechHandlerMessages);
			}
            // Static cache fields, so they always hold the data of the most recently initialized
            // provider.
            NameCache.Dat = provider.Module.DatToCodeRead();
            NameCache.ActualOpenFileName = provider.Editor.FileName.ToUpper();
			provider.Module.LineCursorWasOnOpening = lineCursorWasOn;
			provider.Module.CursorWasOnClosedFoldOnOpening = cursorWasOnClosedPage;
			_providerChangeData.LineCursorWasOnOpening = provider.Module.LineCursorWasOnOpening;
			_providerChangeData.CursorWasOnClosedFoldOnOpening = provider.Module.CursorWasOnClosedFoldOnOpening;
			using (new MiniProfiler("InitJogging"))
			{
				provider.Jogging = CreateJogging(datFileName, provider);
			}
			using (new MiniProfiler("InitILFGenerator"))
			{
				provider.InlineFormGenerator = new InlineFormGeneratorImpl(ServiceProvider, provider.Resources);
			}
			if (ModuleParameterGenerationEnabled)
			{
				using (new MiniProfiler("InitModuleParametersFromDat"))
				{
					provider.ModuleParameters = new ModuleParameters();
					provider.ModuleParameters.FileModule = provider.Module;
					provider.ModuleParameters.LoadFromDat(provider.Variables);
				}
				// An empty result from the dat file means nothing is stored there yet, so fresh
				// parameters are built from the module.
				if (provider.ModuleParameters.Count <= 0)
				{
					using (new MiniProfiler("InitModuleParameters"))
					{
						provider.ModuleParameters = new ModuleParameters(provider.Module);
					}
				}
			}
			provider.OpenReason = openReason;
			using (new MiniProfiler("GetParentFold"))
			{
				provider.ParentFold = null;
			}
			using (new MiniProfiler("GetChildFolds"))
			{
				provider.ChildFolds = null;
			}
			// The provider is marked as used only here, after the module and generator exist, so
			// OnFirstUsing sees a fully wired provider while the service check above still saw it
			// as unused.
			if (!ProvidersManager.WasInlineFormProviderUsed(name, command, variant))
			{
				using (new MiniProfiler("ilfWasNotUsedBefore"))
				{
					ProvidersManager.SetInlineFormProviderWasUsed(name, command, variant);
					provider.OnFirstUsing();
				}
			}
			using (new MiniProfiler("OnInitialize"))
			{
				provider.OnInitialized();
			}
            
			return provider;
		}

		/// <summary>
		/// Returns a plain label in place of the form so the caller still gets a control.
		/// </summary>
		protected virtual Control OnDisplayFailed(Exception exception)
		{
			TraceException(exception);
			return new Label { Content = "Error while creating control." };
		}
		#endregion

		#region Private methods

		/// <summary>
		/// Starts at the fold's parent and climbs while the start line carries ";%{H}" and a
		/// further parent exists. The result is the first unmarked ancestor, the topmost marked
		/// one, or null for null input or a top-level fold.
		/// </summary>
		private static FoldModelFold SearchHiddenFoldForCanConvert(FoldModelFold paramsFold)
		{
			FoldModelFold canConvertFold = paramsFold?.Parent;
		    while (canConvertFold != null)
			{
				if (canConvertFold.StartLine.Text.ToUpper(CultureInfo.InvariantCulture).Contains(";%{H}") && canConvertFold.Parent != null)
				{
					canConvertFold = canConvertFold.Parent;
				}
				else
				{
                    break;
				}				
			}
		    return canConvertFold;
		}

        /// <summary>
        /// Parses the parent fold's start line; a fold without a provider allows the insert.
        /// Otherwise the parent provider's CanExternalInlineFormInsertCode is called with the child
        /// name, the parsed parameters and the line.
        /// </summary>
        private bool AskParentInsertAllowedRecursive(string providerName, InlineFormProviderBase provider, int parentLine)
        {
            var parser = GetIlfParametersFromEditorAtLine(parentLine) as InlineFormParameters;
            if (parser != null && parser.ContainsKey("IlfProvider"))
            {
                string providerCommand;
                string providerVariant;
                string ilfProviderName =
                    PrepareParametersForCanExternalIlfInsertCodeFunction(providerName,
                                                                         provider,
                                                                         parser,
                                                                         out providerCommand,
                                                                         out providerVariant);
                var openReason = new InlineFormOpenReasons(OpenActions.CheckExternalInlineFormCanInsertCode, false,
                                                           true, parser);

                if (!CallMethodOnProvider<bool>(ilfProviderName, providerCommand, providerVariant,
                                                "CanExternalInlineFormInsertCode", openReason, providerName, parser,
                                                parentLine)) return false;
            }
            return true;
        }

        /// <summary>
        /// Conversions skip the parent check. Otherwise "name;command;variant" is built. Example:
        /// name "x" with no command and variant "V" gives "x;;V", so splitting on ';' still finds
        /// the variant in third place.
        /// </summary>
        private bool AskParentsIfCodeCanBeInserted(string command, string variant, bool isConverter, string providerName, InlineFormProviderBase provider)
		{
			if (isConverter)
			{
				//Convert is allowed
				return true;
			}
			string finalProviderString = providerName;
			if (!String.IsNullOrEmpty(command))
			{
				finalProviderString += ";" + command;
			}
			if (!String.IsNullOrEmpty(variant))
			{
				// keep the position of the variant when no command is given
				finalProviderString += (String.IsNullOrEmpty(command) ? ";" : string.Empty) + ";" + variant;
			}
			using (new MiniProfiler("CanExternalInlineFormInsertCode"))
			{
                return CanExternalInlineFormInsertCode(finalProviderString, provider);
			}
		}

		private void CallOnParentChangedOfChildInlineforms()
		{
			FoldModelFold editedFold = CurrentProvider.Module.FoldModel.GetFoldByLineNumber(CurrentProvider.Module.LineCursorWasOnOpening);
			CallOnParentChangedOfChildInlineforms(editedFold);
		}

		/// <summary>
		/// Recursive walk over the child folds. Hidden folds and everything inside them are
		/// skipped, folds without a provider are searched deeper, and provider folds are notified
		/// but their own children are not visited.
		/// </summary>
		private void CallOnParentChangedOfChildInlineforms(FoldModelFold parentFold)
		{
			if (parentFold == null)
			{
				return;
			}
			foreach (var fold in parentFold.Folds)
			{
				if (fold.IsHiddenFold)
				{
					continue;
				}
				var parserInstance = GetIlfParametersFromString(fold.Text);
				if (parserInstance != null
					&& parserInstance.ContainsKey("IlfProvider"))
				{
				    string command = parserInstance.ContainsKey("IlfCommand") ? parserInstance["IlfCommand"] : string.Empty;
                    string variant = parserInstance.ContainsKey("IlfVariant") ? parserInstance["IlfVariant"] : string.Empty;

					// A temporary provider is built, pointed at the child's start line, told about
					// the parent's changed values and cleaned up.
					var childProvider = InitializeProviderForWork(parserInstance["IlfProvider"], command, variant, new InlineFormOpenReasons());
					childProvider.Module.LineCursorWasOnOpening = fold.StartLine.LineNumber;
					childProvider.OpenReason = new InlineFormOpenReasons(OpenActions.ParentChanged, false);
					childProvider.OnParentChanged(new FoldParamsParser(parserInstance as InlineFormParameters), _changedValues);
					CleanUpProviderAfterWork(childProvider);
				}
				else
				{
					CallOnParentChangedOfChildInlineforms(fold);
				}
			}
		}
        #region BlockChange

        /// <summary>
        /// Used only for a change inside a spline block. When the instruction pointer is inside the
        /// block fold and the SplineBase provider (if any) reports no touch-up, the line to select
        /// becomes the first spline motion line of the fold around the instruction pointer, or the
        /// instruction pointer line when there is no such line. Otherwise the original line is
        /// returned.
        /// </summary>
        private int CeckLineToSelectIfIpIsInSplineBlock(int actIpLineNr, FoldModelFold splineBlockFold,
                                                        SplineBase moveIlf, int lineToSelectOrg)
        {
            int lineToSelect = lineToSelectOrg;
            bool ipIsInFold = splineBlockFold.StartLine.LineNumber <= actIpLineNr &&
                              splineBlockFold.EndLine.LineNumber > actIpLineNr;
            bool wasTouched = moveIlf == null || (!moveIlf.UserDidTouchUpHelpPoint && !moveIlf.UserDidTouchUp);
            if (ipIsInFold && wasTouched)
            {
                FoldModelFold actIpFold = CurrentProvider.Module.FoldModel.GetFoldByLineNumber(actIpLineNr + 1);
                // A hidden fold is replaced by its parent, so the motion lines are searched in the
                // visible fold.
                if (actIpFold.IsHiddenFold && actIpFold.Parent != null)
                {
                    actIpFold = actIpFold.Parent;
                }

                // Case-insensitive match anywhere in the line text; the first line of the fold
                // that matches is taken.
                const RegexOptions options = RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant;
                FoldModelTextLine actInstInSplineBlock =
                    actIpFold.Lines.FirstOrDefault(
                        l => Regex.IsMatch(l.Text, "SPLINE|SPL|SLIN|SCIRC|SPTP", options));

                if (actInstInSplineBlock != null)
                {
                    actIpLineNr = actInstInSplineBlock.LineNumber;
                }
                lineToSelect = actIpLineNr;
            }
            return lineToSelect;
        }

		/// <summary>
		/// Same logic as the check in CanConvertInlineForm: the fold to change is the parameter
		/// fold itself when it is the parent, otherwise its nearest ancestor not marked ";%{H}".
		/// The answer is false only when that fold starts on a line other than the cursor line.
		/// </summary>
		protected virtual bool CheckParentFoldForCanChangeFold( InlineFormProviderBase provider, InlineFormParameters paras)
		{
			FoldModelFold paramsFold = provider.Module.FoldModel.GetFoldByLineNumber(paras.StartLine);
			FoldModelFold changeFold;
			if (paras.ParameterFoldIsParent)
			{
				changeFold = paramsFold;
			}
			else
			{
				changeFold = paramsFold?.Parent;
				while (changeFold != null)
				{
					if (changeFold.StartLine.Text.ToUpper(CultureInfo.InvariantCulture).Contains(";%{H}") && changeFold.Parent != null)
					{
						changeFold = changeFold.Parent;
					}
					else
					{
						break;
					}
				}
			}
			if (changeFold != null && changeFold.StartLine.LineNumber != CodeEditor.LineCursorIsOn)
			{
				//CHG won't do anything
				return false;
			}
			return true;
		}

		/// <summary>
		/// Same walk as the parent-changed notification, but with converter parsing. Each provider
		/// fold's parameters are cloned because the parser instance is reused by the next parse.
		/// </summary>
		private List<ChildConvertData> CollectChildConvertData(FoldModelFold parentFold)
		{
			var result = new List<ChildConvertData>();
			foreach (var fold in parentFold.Folds)
			{
				if (fold.IsHiddenFold)
				{
					continue;
				}
				InlineFormParameters paras = GetParameters(CodeEditor, fold.StartLine.LineNumber, true);
				if (paras != null
					&& paras.ContainsKey("IlfProvider"))
				{
					result.Add(new ChildConvertData
					{
						ChildFold = fold,
						InlineFormParameters = paras.Clone(),
					});
				}
				else
				{
					result.AddRange(CollectChildConvertData(fold));
				}
			}
			return result;
		}

		/// <summary>
		/// Marks the open reason as coming from another provider, so initialization uses the stored
		/// cursor position. A "Technology.LineCursorWasOnOpening" entry in the parameters overrides
		/// that line.
		/// </summary>
		private void DisplayInlineFormAnotherProvider(string providerName, string command, string variant, InlineFormParameters parameters, InlineFormOpenReasons openReason)
		{
			using (new MiniProfiler("DisplayFormAnotherProvider"))
			{
				openReason.SetOpenedByAnotherProvider();
				CurrentProvider = InitializeProviderForWork(providerName, command, variant, openReason);
				if (parameters.ContainsKey("Technology.LineCursorWasOnOpening"))
				{
					CurrentProvider.Module.LineCursorWasOnOpening =
						Convert.ToInt32(parameters["Technology.LineCursorWasOnOpening"], CultureInfo.InvariantCulture);
				}
			}
		}

		/// <summary>
		/// Command and variant found in the fold take precedence over the ones passed in. An
		/// unknown provider throws InvalidOperationException.
		/// </summary>
		private InlineFormParameters DisplayInlineFormChange(string providerName, string command, string variant)
		{
			InlineFormParameters parameters;
			using (new MiniProfiler("DisplayInlineFormChange"))
			{

				if (ProvidersManager.IsProviderExisting(providerName))
				{
					parameters = GetParameters(CodeEditor, CodeEditor.LineCursorIsOn);
				    string buffCmd = parameters.ContainsKey("IlfCommand") ? parameters["IlfCommand"] : command;
				    string buffVrnt = parameters.ContainsKey("IlfVariant") ? parameters["IlfVariant"] : variant;
				    CurrentProvider = InitializeProviderForWork(providerName, buffCmd, buffVrnt,
				                                                new InlineFormOpenReasons(OpenActions.Change, false, false,
				                                                                          parameters));
				}
				else
				{
					throw new InvalidOperationException("Given provider not known.");
				}
			}
			return parameters;
		}

		/// <summary>
		/// Same as the change path, but parses with converter rules and opens with the Convert
		/// action.
		/// </summary>
		private InlineFormParameters DisplayInlineFormConvert(string command, string variant, string providerNameToDisplay)
		{
			InlineFormParameters parameters;
			using (new MiniProfiler("DisplayInlineFormConvert"))
			{
				if (ProvidersManager.IsProviderExisting(providerNameToDisplay))
				{
					parameters = GetParameters(CodeEditor, CodeEditor.LineCursorIsOn, true);
				    string buffCmd = parameters.ContainsKey("IlfCommand") ? parameters["IlfCommand"] : command;
				    string buffVrnt = parameters.ContainsKey("IlfVariant") ? parameters["IlfVariant"] : variant;
				    CurrentProvider = InitializeProviderForWork(providerNameToDisplay, buffCmd, buffVrnt,
				                                                new InlineFormOpenReasons(OpenActions.Convert, false, false,
				                                                                          parameters));
				}
				else
				{
					throw new InvalidOperationException("Given provider not known.");
				}
			}
			return parameters;
		}

		/// <summary>
		/// Besides building the control, records the provider name, command and variant for
		/// reopening and the instruction pointer line for the close.
		/// </summary>
		private Control DisplayInlineFormCore(InlineFormProviderBase provider, InlineFormParameters parameters, object[] transferParameters)
		{
			Control ilfCtrl = provider.OnDisplayInlineForm(parameters, transferParameters);
			LastShownProvider = provider.ProviderName;
			_lastShownProviderCommand = provider.ProviderCommand;
			_lastShownProviderVariant = provider.ProviderVariant;

			_lineInstructionPointerWasOnOpening = CodeEditor.LineInstructionPointerIsOn;
			return ilfCtrl;
		}

		private InlineFormParameters DisplayInlineFormNew(string command, string variant, string providerNameToDisplay)
		{
			using (new MiniProfiler("DisplayNewInlineForm"))
			{
				CurrentProvider = InitializeProviderForWork(providerNameToDisplay, command, variant, new InlineFormOpenReasons(OpenActions.New, false));
			}
			var parameters = new InlineFormParameters();
			return parameters;
		}

		/// <summary>
		/// Applies the changed values to every selected provider fold. The first and last folds get
		/// true in the first or second flag, and a single fold gets both. Example: three folds give
		/// (true,false), (false,false), (false,true).
		/// </summary>
		private void DoBlockChange(IEnumerable<FoldModelFold> selectedFolds, InlineFormParameters changeParameters,
			InlineFormParameters parametersOfChangedPoint)
		{
			var enumerable = selectedFolds as FoldModelFold[] ?? selectedFolds.ToArray();
			var changedModelFolds = enumerable.ToArray();
			var changedModelFoldLookUp = changedModelFolds.ToArray();
			int blockFoldPosition = 0;
			foreach (FoldModelFold blockFolds in enumerable)
			{
				// Lines are taken from the lookup array, which is rebuilt after each applied
				// change because an edit can shift the lines of the folds that follow.
				InlineFormParameters parameters = GetParameters(CodeEditor, changedModelFoldLookUp[blockFoldPosition].StartLine.LineNumber);
				InlineFormProviderBase wantedProvider = GetProviderCommandAndVariantForBlockChange(parametersOfChangedPoint, parameters, changedModelFoldLookUp, blockFoldPosition);
				if (blockFolds.Equals(enumerable.First()) && blockFolds.Equals(enumerable.Last()))
				{
					if (wantedProvider.CanDoBlockChange(changeParameters))
					{
						wantedProvider.OnBlockChange(parametersOfChangedPoint, parameters, changeParameters, true, true);
						changedModelFoldLookUp = GetFoldsToBlockChange(_module.SelectionSpan).ToArray();
						SrcHasChanged = true;
					}
					blockFoldPosition++;
					continue;
				}
				if (blockFolds.Equals(enumerable.First()))
				{
					if (wantedProvider.CanDoBlockChange(changeParameters))
					{
						wantedProvider.OnBlockChange(parametersOfChangedPoint, parameters, changeParameters, true, false);
						changedModelFoldLookUp = GetFoldsToBlockChange(_module.SelectionSpan).ToArray();
						SrcHasChanged = true;
					}
					blockFoldPosition++;
					continue;
				}
				if (blockFolds.Equals(enumerable.Last()))
				{
					if (wantedProvider.CanDoBlockChange(changeParameters))
					{
						wantedProvider.OnBlockChange(parametersOfChangedPoint, parameters, changeParameters, false, true);
						changedModelFoldLookUp = GetFoldsToBlockChange(_module.SelectionSpan).ToArray();
						SrcHasChanged = true;
					}
					blockFoldPosition++;
					continue;
				}
				if (wantedProvider.CanDoBlockChange(changeParameters))
				{
					wantedProvider.OnBlockChange(parametersOfChangedPoint, parameters, changeParameters, false, false);
					changedModelFoldLookUp = GetFoldsToBlockChange(_module.SelectionSpan).ToArray();
					SrcHasChanged = true;
				}
				blockFoldPosition++;
			}
		}

		/// <summary>
		/// Returns the sibling folds, under the parent of the fold at the recorded selection start,
		/// that lie completely inside the selection and carry a provider. The start fold itself is
		/// excluded. An empty selection, no fold at the start line, or a fold without a parent give
		/// an empty list.
		/// </summary>
		private List<FoldModelFold> GetFoldsToBlockChange(LineSpan selectionSpan)
		{
			var folds = new List<FoldModelFold>();
			if (!selectionSpan.HasContent)
			{
				return folds;
			}

			var startLine = _selectionStartByBlockChange;
			var myFoldModelFold = _module.FoldModel.GetFoldByLineNumber(startLine);
			if (myFoldModelFold == null)
			{
				return folds;
			}

			if (myFoldModelFold.Parent != null)
			{
				var parentFolds = myFoldModelFold.Parent.DirectChildFolds.ToList();
				foreach (FoldModelFold fold in parentFolds)
				{
					if (!SelectionContainsFold(selectionSpan, fold, myFoldModelFold, folds))
					{
						continue;
					}
					var paras = GetParameters(FileEdit.GetReadAccess(CodeEditor.FileName), fold.StartLine.LineNumber);
					if (paras != null
						&& paras.ContainsKey("IlfProvider"))
					{
						folds.Add(fold);
					}
				}
			}
			return folds;
		}

		/// <summary>
		/// Same parser search as GetParameters, but on the live editor buffer and without the
		/// old-parameter migration.
		/// </summary>
		private IParamsParser GetIlfParametersFromEditorAtLine(int parentLine)
		{
			foreach (var parser in ProvidersManager.FoldParamsParsers)
			{
				var parserInstance = parser.Value;
				parserInstance.Parse(CodeEditor, parentLine);
				if (parserInstance.ContainsKey("IlfProvider"))
				{
					return parserInstance;
				}
			}
			return null;
		}

		/// <summary>
		/// Parses a fold's own text rather than a file position.
		/// </summary>
		private IParamsParser GetIlfParametersFromString(string foldText)
		{
			foreach (var parser in ProvidersManager.FoldParamsParsers)
			{
				var parserInstance = parser.Value;
				parserInstance.Parse(foldText);
				if (parserInstance.ContainsKey("IlfProvider"))
				{
					return parserInstance;
				}
			}
			return null;
		}

		/// <summary>
		/// Reuses the cached module unless the source changed; a rebuilt module takes the given
		/// cursor line and closed-fold state.
		/// </summary>
		private Module GetModule(ICodeWrite dat, ICodeWrite globalPointsDat, ConfigurationAccess configurationAccess, int lineCursorWasOnOpening, bool cursorWasOnClosedFoldOnOpening, Messages handlerMessages)
		{
		    if (SrcHasChanged || _module == null)
		    {
		        IModuleTechHandler2 moduleTechHandler = CreateModule(CodeEditor, dat, globalPointsDat, configurationAccess, handlerMessages);
		        moduleTechHandler.LineCursorWasOnOpening = lineCursorWasOnOpening;
		        moduleTechHandler.CursorWasOnClosedFoldOnOpening = cursorWasOnClosedFoldOnOpening;

		        _module = new Module(moduleTechHandler);
		    }
		    return _module;
		}

		/// <summary>
		/// Builds a fresh fold model of the editor; an invalid fold structure shows a message and
		/// rethrows. When the cursor sits on the closed start line of the fold at the search line,
		/// that fold is skipped. The method then climbs to the first fold whose start line matches
		/// one of the markers, or returns null.
		/// </summary>
		private FoldModelFold GetParentFold(int searchStartLine)
		{
			using (new MiniProfiler("GetParentLineExternalInsertCodeFoldModel"))
			{
				FoldModel foldModel;
				try
				{
                    foldModel = FoldModel.Create(Editor);
				}
				catch (Exception)
				{
					TechHandlerMessages.ShowMessage("ErrorFoldStructureInvalid");
					throw;
				}				

				FoldModelFold myFoldModelFold = foldModel.GetFoldByLineNumber(searchStartLine);
                if (myFoldModelFold != null && CodeEditor.LineCursorIsOn == myFoldModelFold.StartLine.LineNumber && CodeEditor.IsCursorOnClosedFold)
                {
                    myFoldModelFold = myFoldModelFold.Parent;
                }
				// ";%{PL" has no closing brace, so any marker beginning with it matches.
				while (myFoldModelFold != null && (!Regex.IsMatch(myFoldModelFold.StartLine.Text, @";%{P}|;%{PE}|;%{PL|;%{E}", RegexOptions.Compiled)))
				{
					myFoldModelFold = myFoldModelFold.Parent;
				}
				return myFoldModelFold;	
			}
		}

		/// <summary>
		/// The provider is chosen from the target fold's own parameters, but its command and
		/// variant are replaced by the changed point's when present, and the open reason becomes a
		/// plain block change without parameters.
		/// </summary>
		private InlineFormProviderBase GetProviderCommandAndVariantForBlockChange(InlineFormParameters parametersOfChangedPoint, InlineFormParameters parameters,
			FoldModelFold[] changedModelFolds, int number)
		{
		    string command = parameters.ContainsKey("IlfCommand")?parameters["IlfCommand"]:string.Empty;
            string variant = parameters.ContainsKey("IlfVariant") ? parameters["IlfVariant"] : string.Empty;
            var wantedProvider = GetWantedProvider(parameters["IlfProvider"], command, variant,
            													   new InlineFormOpenReasons(OpenActions.BlockChange, false, false, parameters));
			wantedProvider.Module.LineCursorWasOnOpening = changedModelFolds[number].StartLine.LineNumber;
			wantedProvider.OpenReason = new InlineFormOpenReasons(OpenActions.BlockChange, false);
			wantedProvider.ProviderCommand = parametersOfChangedPoint.ContainsKey("IlfCommand") ? parametersOfChangedPoint["IlfCommand"] : wantedProvider.ProviderCommand;
			wantedProvider.ProviderVariant = parametersOfChangedPoint.ContainsKey("IlfVariant") ? parametersOfChangedPoint["IlfVariant"] : wantedProvider.ProviderVariant;
			return wantedProvider;
		}
		#endregion

		#region Methods for Insert/Change/Convert

		/// <summary>
		/// The edited provider maps each child fold to a provider to convert to; children left
		/// without a name are skipped. Going from the last child back to the first means a change
		/// in line count inside a later fold leaves the stored start lines of earlier folds valid.
		/// </summary>
		private void InformChildrenOfConvert()
		{
			var editedFold = CurrentProvider.Module.FoldModel.GetFoldByLineNumber(CurrentProvider.Module.LineCursorWasOnOpening);
			var dataList = CollectChildConvertData(editedFold);
			CurrentProvider.MapProviderNamesToChildrenForConvert(dataList);
			for (int i = dataList.Count - 1; i >= 0; i--)
			{
				var childConvertData = dataList[i];
				if (string.IsNullOrEmpty(childConvertData.ProviderNameToConvertTo))
				{
					continue;
				}
				var convertProvider = InitializeProviderForWork(childConvertData.ProviderNameToConvertTo, childConvertData.ProviderCommandToConvertTo, childConvertData.ProviderVariantToConvertTo, new InlineFormOpenReasons(OpenActions.Convert, false));
				convertProvider.Module.LineCursorWasOnOpening = childConvertData.ChildFold.StartLine.LineNumber;
				convertProvider.Module.CursorWasOnClosedFoldOnOpening = true;
				convertProvider.OnChildConvert(childConvertData.InlineFormParameters, _changedValues, editedFold, childConvertData.ChildFold);
				CleanUpProviderAfterWork(convertProvider);
			}
		}

		/// <summary>
		/// A parent fold without a provider answers RelayToParent. Otherwise a temporary parent
		/// provider receives the parameters with "FoldLineNumber" and the child's "OpenAction"
		/// added, and its answer decides whether the walk continues.
		/// </summary>
		private HandleChildChanged InformParentThatChildChanged(InlineFormProviderBase provider, FoldModelFold parentFold)
		{
			int searchStartLine = parentFold.StartLine.LineNumber;
			var parserInstance = GetIlfParametersFromEditorAtLine(searchStartLine);
			HandleChildChanged result = HandleChildChanged.RelayToParent;
			if (parserInstance != null
				&& parserInstance.ContainsKey("IlfProvider"))
			{
				string command = parserInstance.ContainsKey("IlfCommand") ? parserInstance["IlfCommand"] : string.Empty;
				string variant = parserInstance.ContainsKey("IlfVariant") ? parserInstance["IlfVariant"] : string.Empty;
				var parentProvider = InitializeProviderForWork(parserInstance["IlfProvider"], command, variant, new InlineFormOpenReasons(OpenActions.Change, true, false, parserInstance as InlineFormParameters));
				parserInstance.AddOrChange("FoldLineNumber", searchStartLine.ToString(CultureInfo.InvariantCulture));
				parserInstance.AddOrChange("OpenAction", provider.OpenReason.OpenAction.ToString());
				result = parentProvider.OnChildChanged(new FoldParamsParser(parserInstance as InlineFormParameters), _changedValues);
				CleanUpProviderAfterWork(parentProvider);
			}
			return result;
		}

        /// <summary>
        /// Expects at least three entries: provider name, command and variant.
        /// </summary>
        private void LoadAnotherInlineForm(string[] ilfProviderData, InlineFormParameters parameters, InlineFormOpenReasons openReason, object[] paras)
        {
            LoadAnotherInlineForm(ilfProviderData[0], ilfProviderData[1], ilfProviderData[2], parameters, openReason, paras);
        }
		/// <summary>
		/// Nothing happens if no one handles UpdateInlineForm.
		/// </summary>
		private void LoadAnotherInlineForm(string ilfProviderName, string ilfCommand, string ilfVariant, InlineFormParameters parameters, InlineFormOpenReasons openReason, object[] paras)
		{
			var args = new InlineFormEventArgs
			{
				Parameters = parameters,
				ProviderName = ilfProviderName,
				ProviderCommand = ilfCommand,
				ProviderVariant = ilfVariant,
				TransferParameters = paras,
				OpenReason = openReason
			};
            UpdateInlineForm?.Invoke(this, args);
        }

		/// <summary>
		/// Gives null for a missing name, or for a "convert" migration when not converting. The
		/// migrated set must contain IlfProvider and is tagged "WereMigrated" with "True". A reused
		/// CurrentProvider keeps its state; a temporary provider is cleaned up.
		/// </summary>
		private InlineFormParameters MigrateOldParameters(bool isConverter, string migrationProviderName, IParamsParser oldParamsParser)
		{
			if (migrationProviderName == null)
			{
				return null;
			}
			var migrationProvider = ProvidersManager.GetProvider(migrationProviderName);
			var migrationMode = migrationProvider.MigrationMode;
            if (!String.IsNullOrEmpty(migrationMode) &&
                migrationMode.ToLower(CultureInfo.InvariantCulture).Equals("convert") && !isConverter)
			{
				return null;
			}
			// ReSharper disable once InconsistentNaming
			InlineFormProviderBase oldProviderOrCurrentProviderReusedForParameterMigration = null;
			if (CurrentProvider != null
				&& migrationProviderName == CurrentProvider.ProviderName)
			{
				//Reuse current provider if provider names match
				oldProviderOrCurrentProviderReusedForParameterMigration = CurrentProvider;
                oldProviderOrCurrentProviderReusedForParameterMigration.ProviderCommand = oldParamsParser["Command"];
                oldProviderOrCurrentProviderReusedForParameterMigration.ProviderVariant = oldParamsParser["Variant"];
			}
			else
			{
				oldProviderOrCurrentProviderReusedForParameterMigration = InitializeProviderForWork(migrationProviderName, oldParamsParser["Command"], oldParamsParser["Variant"],
				                                           new InlineFormOpenReasons(OpenActions.Migrate, false));
			}
		    try
		    {
			InlineFormParameters paras = oldProviderOrCurrentProviderReusedForParameterMigration.OnMigrateParameters(oldParamsParser as InlineFormParameters);
			if (!paras.ContainsKey("IlfProvider"))
			{
				throw new InvalidOperationException("The migrated parameters must contain a key called IlfProvider holding the name of the provider.");
			}
		        paras.Add("WereMigrated", true.ToString(CultureInfo.InvariantCulture));
		        return paras;
		    }
		    finally
		    {
				if (CurrentProvider == null || migrationProviderName != CurrentProvider.ProviderName)
				{
					CleanUpProviderAfterWork(oldProviderOrCurrentProviderReusedForParameterMigration);
				}
		    }
		}

		/// <summary>
		/// Returns the parent fold's provider name, command and variant, and adds "IlfSplineType"
		/// to the parent parameters. Without a provider instance, the child's
		/// "name;command;variant" string is split. Example: "x;;V" gives name "x", command "" and
		/// variant "V", and the key is added only if "x" is a registered provider.
		/// </summary>
		private string PrepareParametersForCanExternalIlfInsertCodeFunction(string providerName, InlineFormProviderBase provider, 
			InlineFormParameters parameters, out string providerCommand, out string providerVariant)
		{
			string result = parameters["IlfProvider"];
             providerCommand = parameters.ContainsKey("IlfCommand") ? parameters["IlfCommand"] : string.Empty;
            providerVariant = parameters.ContainsKey("IlfVariant") ? parameters["IlfVariant"] : string.Empty;
			if (provider != null)
			{
				parameters.Add("IlfSplineType", provider.SplineType + ";" + provider.ProviderCommand + ";" + provider.ProviderVariant);
			}
			else
			{				
				var pNames = providerName.Split(';');
				string cName = pNames[0];
				string cCommand = pNames.Length > 1 ? pNames[1] : "";
				string cVariant = pNames.Length > 2 ? pNames[2] : "";
				if (ProvidersManager.IsProviderExisting(cName))
				{
					var cProvider = ProvidersManager.GetProvider(cName);
					string cSplineType = cProvider.SplineType;
					parameters.Add("IlfSplineType", cSplineType + ";" + cCommand + ";" + cVariant);
				}
			}
			return result;
		}

		private bool SelectionContainsFold(LineSpan selectionSpan, FoldModelFold fold, FoldModelFold myFoldModelFold,
			List<FoldModelFold> folds)
		{
			return fold.StartLine.LineNumber >= _selectionStartByBlockChange
				   && fold.EndLine.LineNumber <= selectionSpan.LastLine
				   && fold != myFoldModelFold
				   && !folds.Contains(fold);
		}

		/// <summary>
		/// Selects the module's cursor line by default. For a change made from a spline fold or a
		/// block fold, the line may be moved into the spline block where the instruction pointer
		/// stands.
		/// </summary>
		private void SetInstructionPointer(OpenActions openAction, int actIpLineNr)
		{
            int lineToSelect = CurrentProvider.Module.LineCursorIsOn;
            FoldModelFold splineBlockFold = null;
			var moveIlf = CurrentProvider as SplineBase;
            
			if (moveIlf != null)
			{
				splineBlockFold = moveIlf.IsOnSplineFold || moveIlf.IsOnPtpSplineFold ? moveIlf.ParentSplineBlockFold : null;
			}
			else if (CurrentProvider is BlockBase)
			{
				splineBlockFold = CurrentProvider.Module.FoldModel.GetFoldByLineNumber(CurrentProvider.Module.LineCursorWasOnOpening);
			}

			if (splineBlockFold != null && openAction == OpenActions.Change)
			{
			    lineToSelect = CeckLineToSelectIfIpIsInSplineBlock(actIpLineNr, splineBlockFold, moveIlf, lineToSelect);
			}

			CurrentProvider.Module.SelectLine(lineToSelect);
		}
		#endregion

		#endregion



	}
}
