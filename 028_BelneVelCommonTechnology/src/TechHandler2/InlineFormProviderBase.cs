/*
 * Forms the abstract base for technology-specific inline form providers. The host assigns a set of
 * service properties (editor, module, caches, resources, messages, delegates). It then calls the
 * virtual hooks for opening, closing, quick insert, copy, paste, delete, comment, block change,
 * conversion and migration. Most hooks default to allowing the action or to DefaultHandling.
 * Several wider overloads forward to narrower ones, so a derived class may override only the
 * simplest form and still be reached by every overload. ParentFold and ChildFolds are computed
 * lazily from the Module's fold model and cursor position. DisplayOtherProvider hands control to
 * another provider through an internally set delegate, and for MovementBase providers it leaves a
 * GlobalCache marker that ClearTempDataOnClose later removes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using System.Text.RegularExpressions;

using Syritia.Components;
using BelneVel.Common.ApplicationServices.CodeEdit;
using BelneVel.Common.Technology.Common.Injection;
using BelneVel.Common.Technology.InlineFormGeneration;
using BelneVel.Common.Technology.MovementBasics;
using BelneVel.Common.Technology.TechHandler2.FileWork;

namespace BelneVel.Common.Technology.TechHandler2
{
	/// <summary>Base class for all technology-specific form providers.</summary>
	public abstract class InlineFormProviderBase : IDisposable
	{
		/// <summary>
		/// Backing cache for ParentFold. Null means "not computed", so a lookup that finds no
		/// parent also stores null, and the next read looks again.
		/// </summary>
		private FoldModelFold parentFold;
		/// <summary>
		/// Backing cache for ChildFolds. GetChildFolds never returns null, so after the first read
		/// this stays filled until the internal setter replaces it.
		/// </summary>
		private List<FoldModelFold> childFolds;
		/// <summary>
		/// Key for the InlineFormProvider's name.
		/// </summary>
		public const string InlineFormProviderKey = "IlfProvider";
		
		/// <summary>
		/// Key for the information, if the InlineFormProvider is called by tmFlow or not.
		/// </summary>
		public const string InlineFormCommandKey = "IlfCommand";
		
		/// <summary>
		/// Key for the InlineFormProvider's variant.
		/// </summary>
		public const string InlineFormVariantKey = "IlfVariant";
		
		/// <summary>
		/// Key for the information, if there is a current block type.
		/// </summary>
		public const string InlineFormSplineTypeKey = "IlfSplineType";
		
		/// <summary>
		/// Key for the line number of the line the cursor currently is on.
		/// </summary>
		public const string CurrentFoldLineNumber = "FoldLineNumber";

      
		/// <summary>
		/// Key for the current open action.
		/// </summary>
		public const string CurrentOpenAction = "OpenAction";
		
		/// <summary>
		/// Gets a value indicating whether parent changes shall be notified by children.
		/// </summary>
		/// <value>
		/// true if [notfiy children on change]; otherwise, false.
		/// </value>
		public virtual bool NotfiyChildrenOnChange 
        { get { return true; } }

		/// <summary>
		/// Gets a value indicating whether child changes shall be notified by the parent.
		/// </summary>
		/// <value>
		/// true if [notfiy parent on change]; otherwise, false.
		/// </value>
		public virtual bool NotfiyParentOnChange 
        { get { return true; } }
		
        /// <summary>
		/// Gets a value indicating the reason the inline form got opened.
		/// </summary>
        public InlineFormOpenReasons OpenReason { get; internal set; }
		
        /// <summary>
		/// Gets a value with the current optionpackage name, that is licensed.
		/// </summary>
        public string OptionPackageName { get; internal set; }
		
        /// <summary>
		/// Gets a value indicating, how migration should be handled.
		/// </summary>
        public string MigrationMode { get; internal set; }
		
        /// <summary>
        /// Gets a value indicating, the splinetype the inline form can be used in.
		/// </summary>
        public string SplineType { get; internal set; }
		
        /// <summary>
		/// Gets the global DAT relative path.
		/// </summary>
        public string GlobalDatPath { get; internal set; }
		
        /// <summary>
        /// Gets a list of child folds of the current module.
        /// </summary>
		/// <value>
        /// Contains the list of all child folds of the current module.
        /// </value>
        public List<FoldModelFold> ChildFolds
        {
            // Lazily builds the list on first read, so Module must already be assigned at that
            // point; GetChildFolds reads Module's fold model and cursor lines without a null
            // check.
            get
            {
                // Null is the only "not yet computed" marker, so assigning null through the setter
                // forces a fresh lookup on the next read.
                if (childFolds == null)
                {
                    // The lookup uses the line the cursor was on when the form opened, so the list
                    // reflects the opening position, not later cursor moves.
                    childFolds = GetChildFolds(Module);
                }
                // Returns the cached list itself, not a copy, so changes made by a caller are seen
                // by every later reader.
                return childFolds;
            }
            // Lets the host preset the children (skipping the lookup) or clear the cache by
            // passing null.
            internal set { childFolds = value; }
        }

        /// <summary>
        /// Gets a provider by which to execute application commands.
        /// </summary>
        /// <value>
        /// Contains the command provider.
        /// </value>
        public CommandProvider Commands { get; set; }
		
        /// <summary>
		/// Gets a provider by which to request machine settings.
		/// </summary>
        /// <value>
        /// Contains the configuration access helper.
        /// </value>
        public ConfigurationAccess Configuration { get; set; }
		
        /// <summary>
		/// Gets a value indicating the data access provider.
        /// </summary>
		/// <value>
		/// Contains the data access provider helper.
		/// </value>
        public IDataAccessProvider DataProvider { get; set; }

		/// <summary>
		/// Gets the name of the datasource key, that is required by the corresponding xliffgenerator.
		/// </summary>
		public virtual string DefaultResourceModuleName { get { return this.OptionPackageName; } }

		/// <summary>
		/// Gets a provider by which to access the editor.
		/// </summary>
		/// <value>
		/// Contains the editor access provider.
		/// </value>
		public ICodeEditor Editor { get; internal set; }
		
		/// <summary>
		/// Gets the global variables cache.
		/// </summary>
		public GlobalCache GlobalCache { get; internal set; }
		
				/// <summary>
				/// Gets a value indicating the injection manager.
				/// </summary>
        public InjectionManager Injection { get; set; }

		/// <summary>
		/// Gets the inline form generator.
		/// </summary>
		public InlineFormGenerator InlineFormGenerator { get; set; }
		
		/// <summary>
		/// Gets the jogging provider.
		/// </summary>
		public Jogging Jogging { get; set; }
		
		/// <summary>
		/// Gets the math object for calculating formulars in <see cref="EditorCommands.CalculateVariable"/>().
		/// </summary>
		public Math Math { get; set; }
		
		/// <summary>
		/// Gets the messages provider object for displaying message boxes.
		/// </summary>
		public Messages Messages { get; set; }
		
		/// <summary>
		/// Gets the module.
		/// </summary>
		/// <value>
		/// The module.
		/// </value>
		public Module Module { get; set; }
		
		/// <summary>
		/// Gets the module parameters.
		/// </summary>
		public ModuleParameters ModuleParameters { get; set; }
		
      	/// <summary>
		/// Gets the parent fold.
		/// </summary>
		/// <value>
		/// The parent fold.
		/// </value>
        public FoldModelFold ParentFold
        {
            // Lazily resolves the parent on first read; Module must be assigned before this getter
            // runs because GetParentFold dereferences it directly.
            get
            {
                // A module with no qualifying parent leaves the field null, so every read repeats
                // the fold lookup, including its profiler scope.
                if (parentFold == null)
                {
                    // GetParentFold prefers the selection's first line when a selection exists,
                    // otherwise the line the cursor was on at opening.
                    parentFold = GetParentFold(Module);
                }
                // Either the cached fold or null; null means no enclosing ";FOLD" fold owns this
                // form.
                return parentFold;
            }
            // Lets the host inject the parent directly; setting null makes the next read recompute
            // it from Module.
            internal set { parentFold = value; }
        }
		
        /// <summary>
		/// Gets a value indicating the name of the provider, that created the inline form.
		/// </summary>
		/// <value>
		/// Always equal to the resource filename actually.
		/// </value>
        public string ProviderName { get; internal set; }
		
        /// <summary>
		/// Gets a value with the command, that called the inline form provider.
		/// </summary>
        public string ProviderCommand { get; internal set; }

        /// <summary>
		/// Gets a value indicating the variant of the provider.
        /// </summary>
        public string ProviderVariant { get; internal set; }

		/// <summary>
		/// Gets the resource provider.
		/// </summary>
		public ResourceProvider Resources { get; set; }
		
		/// <summary>
		/// Gets the quick insert transfer data.
		/// </summary>
		public Dictionary<string, object> QuickInsertTransferData { get; set; }
		
		/// <summary>
		/// Gets a service provider object.
		/// </summary>
		/// <value>
		/// Contains the service provider helper.
		/// </value>
		public IServiceProvider ServiceProvider { get; internal set; }
		
        /// <summary>
		/// Gets a value indicating the <see cref="SoftKeyBarProvider"/> object that will show the soft key bar(s).
		/// </summary>
        public SoftKeyBarProvider SoftKeyBars { get; set; }

        /// <summary>
        /// Gets a value indicating whether or not the form supports paste mode.
        /// </summary>
        public bool SupportsBlockPasteMode { get; internal set; }

        /// <summary>
		/// Gets a value indicating the user access provider.
		/// </summary>
		/// <value>
		/// Contains the user access provider helper.
		/// </value>
        public UserAccessProvider UserAccess { get; set; }

		/// <summary>
		/// Gets the resource provider.
		/// </summary>
		public VariableProvider Variables { get; set; }
		
			/// <summary>
			/// Delegate the host sets to actually open another provider. It receives a
			/// three-element array (name, command, variant), the parameters, an open reason and the
			/// transfer objects. DisplayOtherProvider invokes it without a null check, so it must
			/// be assigned before that call.
			/// </summary>
			internal Action<string[], InlineFormParameters, InlineFormOpenReasons, object[]> DisplayOtherProviderFunc { get; set; }

		/// <summary>
		/// Gets the tech handler messages.
		/// </summary>
		public Messages TechHandlerMessages { get; set; }
		
		/// <summary>When overridden in a derived class, this method is called to display the inline form.</summary>
		/// <param name="parameters">The input parameters. This must never be <see langword="null"/>, but it may be empty.</param>
		/// <param name="transferParameters">These are parameters, what a inline form provider transfers to another form. For the other form these parameters contain transferParameters.
		/// This must not be <see langword="null"/>, but it may be empty.</param>
		/// <returns>A <see cref="Control"/> object with the contents for the inline form. This must not be <see langword="null"/>.</returns>
		protected internal abstract System.Windows.Controls.Control OnDisplayInlineForm(InlineFormParameters parameters, object[] transferParameters);
		
		#region Implementation of IDisposable Interface
		
		/// <summary>Performs tasks defined by <see cref="InlineFormProviderBase" />-derived classes associated with freeing, releasing, or resetting unmanaged resources.</summary>
		public virtual void Dispose()
		{
			
		}
		
		#endregion
		
		#region Methods with default implementation

		/// <summary>When overridden in a derived class, this method is called by the editor if somebody wants to quick insert code, when the cursor is on a MIP fold.</summary>
		/// <param name="parameters">The input parameters. This must never be <see langword="null"/>, but it may be empty.</param>
		/// <param name="lineToPasteAfter">The output parameter should be the line number of the last line of code generated inside the inline form.</param>
		/// <returns>Line your want to paste after (when <see langword="false"/> is returned from <see cref="InlineFormProviderBase.CanQuickInsert" />) or <see langword="-1"/> to paste after the MIP fold.</returns>
		public virtual int OnQuickInsert(InlineFormParameters parameters, int lineToPasteAfter)
		{
			// Default leaves the insertion point unchanged: the caller's line comes back as given,
			// so pasting continues after that line.
			return lineToPasteAfter;
		}

		/// <summary>When overridden in a derived class, this method is called by the editor if somebody tries to quick insert code.</summary>
		/// <returns><see langword="true"/> if quick insertion can be done, <see langword="false"/> otherwise.</returns>
		public virtual bool CanQuickInsert()
		{
			// Spline-block restrictions only apply when an enclosing fold exists; with no parent
			// the decision falls straight to CanOpenInlineForm.
			if (ParentFold != null)
			{
				// First restriction: the parent is a spline (CP) block fold.
				if (ParentFold.IsSplineFold())
				{
					// The type check is skipped only when the cursor is on the parent's start line
					// and that fold is closed; in every other position it applies.
					if (Module.LineCursorIsOn != ParentFold.StartLine.LineNumber || Module.IsCursorOnClosedFold == false)
					{
						/* Have to get the information, if the current inline form is a CP block or not. */
						if (!((SplineType == "BLOCK_TYPE_CP") || (SplineType == "BLOCK_TYPE_ALL" && String.IsNullOrEmpty(ProviderCommand)) || (SplineType == "BLOCK_TYPE_ALL" && ProviderCommand != "SPTP")))
						{
							// Reached when SplineType is not "BLOCK_TYPE_CP", and is not
							// "BLOCK_TYPE_ALL" with an empty command or a command other than
							// "SPTP". For example, "BLOCK_TYPE_ALL" with command "SPTP" is
							// rejected here, as is "BLOCK_TYPE_PTP". The user is told the form is
							// not allowed in a spline block.
							new MessageHelper(TechHandlerMessages).MsgNotAllowedInSplineBlock();
							// Rejection ends the check without consulting CanOpenInlineForm.
							return false;
						}
					}
				}
				// Second restriction, evaluated independently of the first: the parent is a PTP
				// spline block fold.
				if (ParentFold.IsPtpSplineFold())
				{
					// Same exemption as above: the cursor is on the parent's start line of a
					// closed fold.
					if (Module.LineCursorIsOn != ParentFold.StartLine.LineNumber || Module.IsCursorOnClosedFold == false)
					{
						/* Have to get the information, if the current inline form is a PTP block or not. */
						if (!((SplineType == "BLOCK_TYPE_PTP") || (SplineType == "BLOCK_TYPE_ALL" && String.IsNullOrEmpty(ProviderCommand)) || (SplineType == "BLOCK_TYPE_ALL" && ProviderCommand == "SPTP")))
						{
							// Mirror of the CP rule. Accepted are "BLOCK_TYPE_PTP", or
							// "BLOCK_TYPE_ALL" with an empty command or exactly "SPTP". So
							// "BLOCK_TYPE_ALL" with any other non-empty command, or
							// "BLOCK_TYPE_CP", is rejected with the same message.
							new MessageHelper(TechHandlerMessages).MsgNotAllowedInSplineBlock();
							// Rejection again returns before CanOpenInlineForm is asked.
							return false;
						}
					}
				}
			}
			// All spline checks passed or did not apply, so the final answer comes from the
			// overridable CanOpenInlineForm; a provider that refuses to open therefore also
			// refuses quick insert.
			return CanOpenInlineForm();
		}
		
        /// <summary>When overridden in a derived class, this method is called by the editor if somebody tries to close the inline form.</summary>
		/// <returns><see langword="true"/> if the inline form can be closed, <see langword="false"/> otherwise.</returns>
		protected internal virtual bool CanCloseInlineForm()
		{
			// Default never blocks closing.
			return true;
		}
		
		/// <summary>When overridden in a derived class, this method is called by the editor if somebody tries to copy and paste code inside inline forms.</summary>
		/// <param name="foldParams">The fold parameters. This must never be <see langword="null"/>, but it may be empty.</param>
		/// <returns>If copying is allowed return <see cref="EditAnswers.Allowed"/>. If it's not allowed return <see cref="EditAnswers.Forbidden"/>. If <see cref="EditAnswers.DefaultHandling"/> is returned, KRL decides what to do.</returns>
		protected internal virtual EditAnswers CanCopy(InlineFormParameters foldParams)
		{
			// DefaultHandling leaves the decision to the editor's built-in rules.
			return EditAnswers.DefaultHandling;
		}
		
		/// <summary>When overridden in a derived class, this method is called by the editor if somebody tries to delete code inside inline forms.</summary>
		/// <param name="parameters">The input parameters. This must never be <see langword="null"/>, but it may be empty.</param>
		/// <returns>If deletion is allowed return <see cref="EditAnswers.Allowed"/>. If it's not allowed return <see cref="EditAnswers.Forbidden"/>. If <see cref="EditAnswers.DefaultHandling"/> is returned, KRL decides what to do.</returns>
		protected internal virtual EditAnswers CanDelete(InlineFormParameters parameters)
		{
			// Narrowest CanDelete overload; the two wider overloads end up here unless overridden.
			return EditAnswers.DefaultHandling;
		}

		/// <summary>When overridden in a derived class, this method is called by the editor if somebody tries to delete code inside inline forms.</summary>
		/// <param name="parameters">The input parameters. This must never be <see langword="null"/>, but it may be empty.</param>
		/// <param name="operation">The desired operation type <see cref="EditOperations"/>.</param>
		/// <returns>If deletion is allowed return <see cref="EditAnswers.Allowed"/>. If it's not allowed return <see cref="EditAnswers.Forbidden"/>. If <see cref="EditAnswers.DefaultHandling"/> is returned, KRL decides what to do.</returns>
		protected internal virtual EditAnswers CanDelete(InlineFormParameters parameters, EditOperations operation)
		{
			// Drops the operation and forwards, so overriding only the one-argument CanDelete
			// governs every delete request.
			return CanDelete(parameters);
		}

		/// <summary>When overridden in a derived class, this method is called by the editor if somebody tries to delete code inside inline forms.</summary>
		/// <param name="parameters">The input parameters. This must never be <see langword="null"/>, but it may be empty.</param>
		/// <param name="operation">The desired operation type <see cref="EditOperations"/>.</param>
		/// <param name="foldStartLineNumber">The fold start line number. Usable to distinguish this case from a Disable/Enable</param>
		/// <returns>If deletion is allowed return <see cref="EditAnswers.Allowed"/>. If it's not allowed return <see cref="EditAnswers.Forbidden"/>. If <see cref="EditAnswers.DefaultHandling"/> is returned, KRL decides what to do.</returns>
		protected internal virtual EditAnswers CanDelete(InlineFormParameters parameters, EditOperations operation, int foldStartLineNumber)
		{
			// Drops the fold start line and forwards to the two-argument overload, which in turn
			// reaches the one-argument one.
			return CanDelete(parameters, operation);
		}
		
		/// <summary>When overridden in a derived class, this method is called by the editor if somebody tries to comment or uncomment code inside inline forms.</summary>
		/// <param name="commentFlag"><see langword="true"/> if it a comment operation; otherwise, <see langword="false"/>.</param>
		/// <param name="parameters">The input parameters. This must never be <see langword="null"/>, but it may be empty.</param>
		/// <param name="fold">The fold object on which the comment operation acts on.</param>
		/// <returns>If commenting is allowed return <see cref="EditAnswers.Allowed"/>. If it's not allowed return <see cref="EditAnswers.Forbidden"/>. If <see cref="EditAnswers.DefaultHandling"/> is returned, KRL decides what to do.</returns>
		protected internal virtual EditAnswers CanComment(bool commentFlag, InlineFormParameters parameters, FoldModelFold fold)
		{
			// Default defers comment and uncomment decisions to the editor.
			return EditAnswers.DefaultHandling;
		}

        /// <summary>When overridden in a derived class, this method is called by the editor if somebody tries to comment or uncomment code inside inline forms.</summary>
		/// <param name="commentFlag"><see langword="true"/> if it a comment operation; otherwise, <see langword="false"/>.</param>
		/// <param name="parameters">The input parameters. This must never be <see langword="null"/>, but it may be empty.</param>
		/// <param name="fold">The fold object on which the comment operation acts on.</param>
		/// <param name="isStart">set to true if method is called on the first comment line. It is not called for other comment lines.</param>
		/// <param name="isEnd">set to true if method is called on the last comment line. It is not called for other comment lines.</param>
        protected internal virtual void OnComment(bool commentFlag, InlineFormParameters parameters, FoldModelFold fold, bool isStart, bool isEnd)
        {

        }

		/// <summary>Determines whether a block change could be done.</summary>
		/// <param name="parameters">The parameters.</param>
		/// <returns>
		///   <c>true</c> if it can be done; otherwise, <c>false</c>.
		/// </returns>
		protected internal virtual bool CanDoBlockChange(InlineFormParameters parameters)
		{
			// Default is false, so block change is opt-in for derived providers.
			return false;
		}

        /// <summary>
        /// Determines whether a explicit touch up could be done.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if it can be done; otherwise, <c>false</c>.
        /// </returns>
        protected internal virtual bool CanDoExplicitTouchUp()
        {
            // Default permits explicit touch up.
            return true;
        }

		/// <summary>
		/// Determines whether an external inline form insert code could be done.
		/// </summary>
		/// <param name="providerName">The provider or resource file name form the inline form that insert code</param>
		/// <param name="parameters">The parameters.</param>
		/// <param name="foldStartLineNumber">The fold start line number. Usable to filter for certain resource files.</param>
		/// <returns>
		///   <c>true</c> if it can be done; otherwise, <c>false</c>.
		/// </returns>
		protected internal virtual bool CanExternalInlineFormInsertCode(string providerName, InlineFormParameters parameters, int foldStartLineNumber)
		{
			// Default accepts code inserted by any other provider, for every fold line.
			return true;
		}

		/// <summary>When overridden in a derived class, this method is called by the editor if somebody tries to open a new inline form.</summary>
		/// <returns><see langword="true"/> if the inline form can be opened, <see langword="false"/> otherwise.</returns>
		protected internal virtual bool CanOpenInlineForm()
		{
			// Default permits opening. CanQuickInsert also ends here, so an override affects both
			// paths.
			return true;
		}
		
		/// <summary>When overridden in a derived class, this method is called by the editor if somebody tries to change the inline form settings.</summary>
		/// <returns><see langword="true"/> if the inline form can be changed, <see langword="false"/> otherwise.</returns>
		protected internal virtual bool CanChangeInlineForm()
		{
			// Parameterless change check; the overload below falls back to it.
			return true;
		}
		
		/// <summary>When overridden in a derived class, this method is called by the editor if somebody tries to change the inline form settings.</summary>
		/// <param name="parameters">The parameter. This could be the result of <see cref="GetChangedValues"/>. This contains the changed parameters.</param>
		/// <returns><see langword="true"/> if the inline form can be changed, <see langword="false"/> otherwise.</returns>
		protected internal virtual bool CanChangeInlineForm(InlineFormParameters parameters)
		{
			// Ignores the changed parameters and forwards, so overriding only the parameterless
			// version also governs this call.
			return CanChangeInlineForm();
		}
		
		/// <summary>When overridden in a derived class, this method is called by the editor if somebody tries to convert the inline form type.</summary>
		/// <returns><see langword="true"/> if the inline form can be converted, <see langword="false"/> otherwise.</returns>
		protected internal virtual bool CanConvertInlineForm()
		{
			// Default permits conversion.
			return true;
		}
      	
		/// <summary>When overridden in a derived class, this method is called by the editor if somebody tries to paste code inside inline forms.</summary>
		/// <param name="parameters">The input parameters. This must never be <see langword="null"/>, but it may be empty.</param>
		/// <param name="pasteBuffer">The <see cref="IPasteBuffer"/> object.</param>
		/// <returns>If pasting is allowed return <see cref="EditAnswers.Allowed"/>. If it's not allowed return <see cref="EditAnswers.Forbidden"/>. If <see cref="EditAnswers.DefaultHandling"/> is returned, KRL decides what to do.</returns>
		protected internal virtual EditAnswers CanPaste(InlineFormParameters parameters, IPasteBuffer pasteBuffer)
		{
			// Default defers paste decisions to the editor.
			return EditAnswers.DefaultHandling;
		}

        /// <summary>
        /// When overridden in a derived class, this method is called when tmFlow is finished.
        /// Call here the action based on the status. 
        /// </summary>
        /// <param name="accept">true of tmflow accepted.</param>
        protected internal virtual void ClearTempDataOnClose(bool accept)
        {
            // Removes the marker that DisplayOtherProvider writes for MovementBase providers. It
            // runs whether or not the flow was accepted. An override that skips the base call
            // leaves the marker in GlobalCache.
            if (this.GlobalCache.ContainsKey("TransferSuspendWriteLogBookOnClose"))
            {
                // Removal sits behind ContainsKey, so calling this when no hand-off happened does
                // nothing.
                this.GlobalCache.Remove("TransferSuspendWriteLogBookOnClose");
            }
        }

        /// <summary>Displays the inline form of another provider.</summary>
        /// <param name="providerName">The name of the provider to display.</param>
        /// <param name="parameters">The input parameters. This must not be <see langword="null"/>, but it may be empty.</param>
        /// <param name="transferParameters">The parameters to transfer to the other provider.</param>
        public void DisplayOtherProvider(string providerName, InlineFormParameters parameters, params object[] transferParameters)
        {
            // Convenience form: command and variant become empty strings in the forwarded call.
            DisplayOtherProvider(providerName, string.Empty, string.Empty, parameters, transferParameters);
        }

        /// <summary>Displays the inline form of another provider.</summary>
        /// <param name="providerName">The name of the provider to display.</param>
        /// <param name="providerCommand">The command of the provider to display.</param>
        /// <param name="providerVariant">The variant of the provider to display.</param>
        /// <param name="parameters">The input parameters. This must not be <see langword="null"/>, but it may be empty.</param>
        /// <param name="transferParameters">The parameters to transfer to the other provider.</param>
        /// <exception cref="ArgumentNullException"><paramref name="parameters"/> is <see langword="null"/>.</exception>
        public void DisplayOtherProvider(string providerName, string providerCommand, string providerVariant, InlineFormParameters parameters, params object[] transferParameters)
        {
            // Only parameters is validated; providerName, command, variant and transfer objects
            // pass through as given.
            if (parameters == null)
            {
                // Thrown before any cache change, so a null argument leaves GlobalCache untouched.
                throw new ArgumentNullException("parameters");
            }
            // Fixed order name, command, variant; the receiving delegate reads the values by
            // position.
            string[] providerInfo = new string[] { providerName, providerCommand, providerVariant };
            // Only providers deriving from MovementBase set the marker; others hand off without
            // touching the cache.
            if (this is MovementBase)
            {
                // AddOrChange overwrites an existing entry, so repeated hand-offs leave a single
                // "TRUE" value until ClearTempDataOnClose removes it.
                this.GlobalCache.AddOrChange("TransferSuspendWriteLogBookOnClose", "TRUE");
            }
            // Passes this provider's own OpenReason, so the target opens with the same reason as
            // the current form.
            DisplayOtherProviderFunc(providerInfo, parameters, OpenReason, transferParameters);
        }

        /// <summary>When overridden in a derived class, returns the changed parameters and values for a block change.</summary>
        /// <returns>The changed <see cref="InlineFormParameters"/>.</returns>
        protected virtual InlineFormParameters GetChangedValues()
        {
            // Default routes to the obsolete OnGetValuesForBlockChange, so older providers that
            // only override that hook still supply values. Without either override the result is
            // an empty parameter set.
            return OnGetValuesForBlockChange();
        }

        internal virtual InlineFormParameters GetChangedValuesInternal()
        {
            // Internal entry point that lets the host reach the protected GetChangedValues,
            // including any derived override.
            return GetChangedValues();
        }

        /// <summary>When overridden in a derived class, gets the identifier of the soft key bar currently shown.</summary>
        /// <returns>The soft key bar identifier or an empty string.</returns>
        protected internal virtual string GetCurrentSoftKeyBarId()
        {
            // Empty string means no soft key bar identifier is reported.
            return string.Empty;
        }

        /// <summary>When overridden in a derived class, this method is called when a block change is performed.</summary>
        /// <param name="changedPointParameters">The parameters of the changed point.</param>
        /// <param name="parametersOfMe">The parameters of this fold.</param>
        /// <param name="changedParameters">The changed parameters.</param>
        protected internal virtual void OnBlockChange(InlineFormParameters changedPointParameters, InlineFormParameters parametersOfMe, InlineFormParameters changedParameters)
        {
        }

        /// <summary>When overridden in a derived class, this method is called when a block change is performed. HOME points are skipped when the global point flag is changed.</summary>
        /// <param name="changedPointParameters">The parameters of the changed point.</param>
        /// <param name="parametersOfMe">The parameters of this fold.</param>
        /// <param name="changedParameters">The changed parameters.</param>
        /// <param name="isStart">true if this is the first fold of the block change.</param>
        /// <param name="isEnd">true if this is the last fold of the block change.</param>
        protected internal virtual void OnBlockChange(InlineFormParameters changedPointParameters, InlineFormParameters parametersOfMe, InlineFormParameters changedParameters, bool isStart = false, bool isEnd = false)
        {
            // The HOME filter applies only when the change carries the global point flag; a null
            // or flag-free change goes straight to the three-argument overload.
            if (changedParameters != null && changedParameters.ContainsKey("Landalia.IsGlobalPoint"))
            {
                // Skips folds whose spline block point name is HOME optionally followed by digits,
                // matched on the whole name. For example, "home12" and "HOME" match, while
                // "HOME_1" or "XHOME" do not. parametersOfMe must be non-null here.
                if (parametersOfMe.ContainsKey("Landalia.SplineBlockPointName") && Regex.IsMatch(parametersOfMe["Landalia.SplineBlockPointName"].ToUpper(), "^HOME\\d*$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant))
                {
                    // Returning here means the three-argument OnBlockChange is never called for
                    // this fold.
                    return;
                }
                // The same HOME test applied to the plain point name key; a match on either key
                // skips the fold.
                if (parametersOfMe.ContainsKey("Landalia.PointName") && Regex.IsMatch(parametersOfMe["Landalia.PointName"].ToUpper(), "^HOME\\d*$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant))
                {
                    // Skipped folds get no callback at all, not even with isStart or isEnd.
                    return;
                }
            }
            // Forwards without isStart and isEnd, so providers overriding only the three-argument
            // form still receive every non-skipped change.
            OnBlockChange(changedPointParameters, parametersOfMe, changedParameters);
        }
     
		/// <summary>When overridden in a derived class, this method is called when the inline form is closed.</summary>
		/// <param name="accept"><see langword="true"/> if the inline form was accepted; otherwise, <see langword="false"/>.</param>
		protected internal virtual void OnCloseInlineForm(bool accept)
		{
		}
		
		/// <summary>When overridden in a derived class, this method is called by the editor if it deleted code inside inline forms is requested.</summary>
		/// <param name="parameters">The input parameters. This must never be <see langword="null"/>, but it may be empty.</param>
		protected internal virtual void OnDelete(InlineFormParameters parameters)
		{
		}

		/// <summary>When overridden in a derived class, this method is called by the editor if it deleted code inside inline forms is requested.</summary>
		/// <param name="parameters">The input parameters. This must never be <see langword="null"/>, but it may be empty.</param>
		/// <param name="foldStartLineNumber">The line number on which the fold identifier is located, which is deleted.</param>
		protected internal virtual void OnDelete(InlineFormParameters parameters, int foldStartLineNumber)
		{
			// Drops the fold start line and forwards, so the one-argument override sees every
			// delete.
			OnDelete(parameters);
		}
		
		/// <summary>When overridden in a derived class, this method is called after successful touch up operation.
		/// It is called by every provider, that has no method <see cref="OnExternalTouchUp"/> implemented, when a touch up is done. The fold itself has this method already implemented, that closes the inline form and calls <see cref="OnExternalTouchUp"/>.</summary>
		/// <param name="parameters">The input parameters. This must never be <see langword="null"/>, but it may be empty.</param>
		protected internal virtual void OnExternalTouchUp(InlineFormParameters parameters)
		{
		}
		
		/// <summary>When overridden in a derived class, this method is called when the provider is used for the first time.</summary>
		protected internal virtual void OnFirstUsing()
		{
		}
			
		/// <summary>When overridden in a derived class, this returns the parameters and values to send to math for calculating variable contents by a single formulae.</summary>
		/// <returns>A KeyValuePair array. This must not be <see langword="null"/>, but it may be empty.</returns>
		[Obsolete("Please use GetChangedValues instead.")]
		protected internal virtual InlineFormParameters OnGetValuesForBlockChange()
        {
			// Returns a fresh empty set; this is what GetChangedValues yields when nothing is
			// overridden.
			return new InlineFormParameters();
		}
		
		/// <summary>When overridden in a derived class, this method is called immediately after form was created. Opportunity for form-specific code outside of constructor.</summary>
		/// <remarks>Any command or operation that must be called after the form was instantiated, should be done within this method.</remarks>
		protected internal virtual void OnInitialized()
		{
		}

		/// <summary>When overridden in a derived class, this method is called when a migration is performed.</summary>
		/// <param name="parameters">The parameters to migrate.</param>
		/// <returns>The migrated <see cref="InlineFormParameters"/>.</returns>
		protected internal virtual InlineFormParameters OnMigrateParameters(InlineFormParameters parameters)
		{
			// Default returns a new empty set, not the input, so a provider without an override
			// migrates to no parameters.
			return new InlineFormParameters();
		}

        /// <summary>When overridden in a derived class, this method is called when the content of the paste buffer is to be pasted into a fold technology code line.</summary>
        /// <param name="parameters">The input parameters. This must never be <see langword="null"/>, but it may be empty.</param>
        /// <param name="pasteBuffer">The source <see cref="IPasteBuffer"/> instance, containing the code to be pasted.</param>
	    /// <param name="lineToPasteAfter">The output parameter should be the line number of the last line of code generated inside the inline form.</param>
        /// <returns>Line you want to paste after or <see langword="-1"/> to paste after the MIP fold.</returns>
        protected internal virtual int OnPaste(InlineFormParameters parameters, IPasteBuffer pasteBuffer, int lineToPasteAfter)
        {
            // Default returns the line it was given, keeping the paste position unchanged.
            return lineToPasteAfter;
        }

        /// <summary>
        /// When overridden in the derived class, this method performs a block paste at the cursor position.
        /// A fold is inserted in the text editor at the cursor position and the source fold's parameters are copied to it.
        /// The source fold can be any fold type, not necessarily the type that the current inline form provider handles.
        /// </summary>
        /// <param name="parameters">The input parameters. This must never be <see langword="null"/>, but it may be empty.</param>
        /// <param name="pasteBuffer">The source <see cref="IPasteBuffer"/> instance, containing the block (fold) code to be pasted.</param>
        /// <returns>Return ParameterChangeResult.
        /// Returns "NotSupported" if the functionality is not supported, this should skip all following algorithm steps like opening/closing form (Not implemented in every method).
        /// Returns "Success" if the pasting procedure was successfull.
        /// Returns "ChangeDeclined" if the pasting procedure was declined by some means, e.g. if functionality is not supported. This should skip all following algorithm steps like opening/closing form.
        /// Returns "DataError" if the pasting procedure failed because of erroneous data in the fold from which we are copying. (Not implemented in every method)
        /// </returns>
        protected internal virtual string OnBlockPaste(InlineFormParameters parameters, IPasteBuffer pasteBuffer)
        {
            // Default returns the literal "NOT_SUPPORTED"; callers compare this string to skip the
            // later open and close steps.
            return "NOT_SUPPORTED";
        }

        /// <summary>
        /// Gets the base service provided by the data access broker.
        /// </summary>
        /// <typeparam name="T">Type of service that should be retrieved.</typeparam>
        /// <returns>The service, if it was found.</returns>
        /// <exception cref="ServiceNotFoundException">Thrown when the desired service is not found.</exception>
        protected T GetService<T>() where T : class
        {
            // The "as T" cast turns both a missing service and one of another type into null.
            // ServiceProvider must be assigned or this line throws.
            T result = ServiceProvider.GetService(typeof(T)) as T;
            // Turns a null lookup into a ServiceNotFoundException, so callers never receive null
            // from this method.
            if (result == null)
                throw new ServiceNotFoundException("The service of type " + typeof(T) + " could not be aquired.");
            // Non-null service of the requested type.
            return result;
        }

        /// <summary>When overridden in a derived class, this method is called on an open inline form, when its parent has changed the parameters.</summary>
        /// <param name="parameters">The fold parameters parser object. This must never be <see langword="null"/>, but it may be empty.</param>
        /// <param name="parentParameters">The changed parameters of the parent. This must never be <see langword="null"/>, but it may be empty.</param>
        protected internal virtual void OnParentChanged(FoldParamsParser parameters, InlineFormParameters parentParameters)
        {
        }
		
        /// <summary>
        /// <para>When overridden in a derived class, this method is called on an open inline form, when a child has changed the parameters.</para>
        /// <para>If the child fold is removed or disabled, all parent inline forms are called in reverse order of the fold hierarchy from child to top parent.</para>
        /// </summary>
        /// <param name="parameters">The fold parameters parser object. This must never be <see langword="null"/>, but it may be empty.</param>
        /// <param name="changedChildParameters">The changed parameters of the child. This must never be <see langword="null"/>, but it may be empty.</param>
		/// <returns>
        ///	<see cref="HandleChildChanged.HandledByMe"/> if the child change will not be processed further, continues with the normal processing of this <see cref="InlineFormProviderBase"/>.
	    /// <see cref="HandleChildChanged.IgnoreChildChange"/> if the child jump will not be processed at all.
	    /// <see cref="HandleChildChanged.HandledByParent"/> if <see cref="InlineFormProviderBase"/> of parent is called anyway, ignores this <see cref="InlineFormProviderBase"/>.
		/// </returns>
		protected internal virtual HandleChildChanged OnChildChanged(FoldParamsParser parameters, InlineFormParameters changedChildParameters)
        {
			// Default claims the child change and lets this provider's normal processing continue.
			return HandleChildChanged.HandledByMe;
        }
        
		/// <summary>
		/// Called when a child fold shall be converted into another child type.
		/// </summary>
		/// <param name="parameters">The parameters. This must never be <see langword="null"/>, but it may be empty.</param>
		/// <param name="parentParameters">The parent fold parameters. This must never be <see langword="null"/>, but it may be empty.</param>
		/// <param name="parentFold">The parent fold. This must never be <see langword="null"/>, but it may be empty.</param>
		/// <param name="childFoldToConvert">The child fold to convert. This must never be <see langword="null"/>, but it may be empty.</param>
        protected internal virtual void OnChildConvert(InlineFormParameters parameters, InlineFormParameters parentParameters, FoldModelFold parentFold, FoldModelFold childFoldToConvert)
        {
			
		}
		
		/// <summary>
		/// Called when the inline form is about to start converting its children.
		/// </summary>
		/// <param name="convertData">The convert data.</param>
		protected internal virtual void MapProviderNamesToChildrenForConvert(List<ChildConvertData> convertData)
		{
			
		}
		
		#endregion
		
		#region Obsolete Methods

        /// <summary>When overridden in a derived class, this method is called when the content of the paste buffer is to be pasted into an inline form.</summary>
		/// <param name="parameters">The input parameters. This must never be <see langword="null"/>, but it may be empty.</param>
		/// <param name="pasteBuffer">The source <see cref="IPasteBuffer"/> instance containing the code to be pasted.</param>
		[Obsolete("Please use OnPaste(InlineFormParameters parameters, IPasteBuffer pasteBuffer, int lineToPasteAfter). This method is not going to be called anymore.")]
		protected internal virtual void OnPaste(InlineFormParameters parameters, IPasteBuffer pasteBuffer)
		{
		}
		#endregion
		#region Private Methods

		/// <summary>Gets the parent fold.</summary>
		/// <param name="module">The module.</param>
		/// <returns>
		/// Returns the parent <see cref="FoldModelFold" /> object of the current open inline form. If method returns <see langword="null"/> then
		/// there is no inline form open in the same module, that owns this one. So this inline form has no parent.
		/// </returns>
		private FoldModelFold GetParentFold(Module module)
		{
			// Stays null unless a qualifying parent is found below.
			FoldModelFold parentFold = null;
			FoldModelFold fold;
		
			// The profiler scope wraps only the fold lookup, not the parent checks that follow.
			using(new MiniProfiler("getFoldByLineNumber"))
			{
				// Only change if there is a selection.
				if (module.SelectionSpan.HasContent)
				{
					// With a selection, the fold at the selection's first line is used instead of
					// the opening cursor line.
					fold = module.FoldModel.GetFoldByLineNumber(module.SelectionSpan.FirstLine);
				}
				else fold = module.FoldModel.GetFoldByLineNumber(module.LineCursorWasOnOpening);
			}
			// No fold at that line means no parent.
			if (fold != null) 
			{
				// If the found fold starts exactly on the opening line or the selection's first
				// line, that fold is the one being edited, so its parent is taken. Otherwise the
				// line lies inside the fold, which then is the container. For example, with an
				// opening line of 10: a fold starting at 10 gives its Parent, and a fold starting
				// at 5 that spans 10 gives that fold.
				if (fold.StartLine.LineNumber == module.LineCursorWasOnOpening || fold.StartLine.LineNumber == module.SelectionSpan.FirstLine)
				{
					/* The current fold must not be a part of the children*/
					parentFold = fold.Parent;
				}
				else parentFold = fold;		/* The current open fold is already the parent, no child. */
			}

			// The candidate is kept only if its start line, trimmed, begins with ";FOLD" in any
			// letter case. For example, "  ;fold Motion" passes, while a line beginning with other
			// text clears the result.
			if (parentFold != null && parentFold.StartLine.Text.Trim().StartsWith(";FOLD", true, CultureInfo.InvariantCulture) == false)
			{
				// Any other enclosing structure is treated as having no parent.
				parentFold = null;
			}
			// Null or a fold whose header is a ";FOLD" line.
			return parentFold;
		}

		/// <summary>Gets the child folds.</summary>
		/// <param name="module">The module.</param>
        /// <returns>
		/// Returns the child <see cref="FoldModelFold"/> object of the current open inline form. If method returns <see langword="null"/> then
        /// there is no child inline form open in the same module, that is owned by this one. In this case the inline form has no child.
		/// </returns>
        private List<FoldModelFold> GetChildFolds(Module module)
		{
			// Unlike GetParentFold, this uses only the opening cursor line and ignores any
			// selection.
			FoldModelFold fold = module.FoldModel.GetFoldByLineNumber(module.LineCursorWasOnOpening);
			// Children are collected only when a fold starts exactly on that line; a cursor inside
			// a fold body yields an empty list.
			if (fold != null && fold.StartLine.LineNumber == module.LineCursorWasOnOpening)
			{
                // Keeps only FoldModelFold children and drops other child kinds, building a new
                // list on each call.
                return (from f in fold.Children where (f is FoldModelFold) select (FoldModelFold) f).ToList();
			}
			// Empty instead of null, so ChildFolds caches this result and does not recompute it.
			return new List<FoldModelFold>();
		}
        #endregion
	}
}
