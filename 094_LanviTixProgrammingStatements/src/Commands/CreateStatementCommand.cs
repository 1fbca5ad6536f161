namespace LanviTix.Programming.Statements.Commands
{
	using global::Caliburn.Micro;
	using ICSharpCode.AvalonEdit.Document;
	using LanviTix.Programming.Statements.Commands.Krl;
	using LanviTix.ProgrammingCore;
	using LanviTix.ProgrammingCore.Conversion;
	using LanviTix.ProgrammingCore.Programs;
	using LanviTix.ProgrammingCore.Statements;
	using BelneVel.Editors.Common;
	using BelneVel.Editors.Common.Contracts;
	using BelneVel.Editors.Common.Folding;
	using BelneVel.Editors.Krl;
	using BelneVel.Krl2.Contracts;
	using BelneVel.Krl2.Interfaces;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using TelveVo.Create3D;

	/// <summary>
	/// Base command for creating statements.
	/// </summary>
	public abstract class CreateStatementCommand : IStatementCommand, IDisposable
	{
#pragma warning disable 169
		
		#region DataMembers

		#region Fields

		/// <summary>
		/// Indicate if disposed
		/// </summary>
		protected bool Disposed;

		#endregion Fields
		
#pragma warning restore 169
		#endregion DataMembers

		#region Constructor

		protected CreateStatementCommand(string identifier, string displayName, string iconName) : this(identifier, displayName, null, iconName)
		{
		}

		/// <summary>
		/// Resolves the programming context and simulation control from the Caliburn.Micro
		/// container, so those services must be registered before a command is built this way.
		/// </summary>
		protected CreateStatementCommand(string identifier, string displayName, string description, string iconName) : this(IoC.Get<IProgrammingContext>(), IoC.Get<ISimulationControl>(), identifier, displayName, description, iconName)
		{
		}

		/// <summary>
		/// Subscribes to four change events; the subscriptions keep this command alive until
		/// Dispose removes them.
		/// </summary>
		protected CreateStatementCommand(IProgrammingContext programmingContext, ISimulationControl simulationControl, string identifier, string displayName, string description, string iconName)
		{
			this.ProgrammingContext = programmingContext;
			// The same context instance serves as both ProgrammingContext and
			// ProgrammingEnvironment.
			this.ProgrammingEnvironment = programmingContext;
			this.SimulationControl = simulationControl;

			this.Identifier = identifier;
			this.IconName = iconName;
			this.DisplayName = displayName;
			this.Description = description;

			this.ProgrammingEnvironment.IsKrlViewActiveChanged += this.OnIsKrlViewActiveChanged;
			this.ProgrammingEnvironment.StatementTeachContext.Changed += this.OnStatementTeachContext;
			this.ProgrammingEnvironment.KrlTeachContext.Changed += this.OnKrlTeachContext;

			this.SimulationControl.SimulationStateChanged += this.OnSimulationStateChanged;
		}

		#endregion Constructor

		#region Event

		public event EventHandler CanExecuteChanged;

		public event EventHandler OnExecuted;

		#endregion Event
		
		#region IDisposable

		/// <summary>
		/// Perform dispose
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion IDisposable

		#region Property

		public string Identifier { get; }

		public string DisplayName { get; }

		public string Description { get; }

		/// <inheritdoc />
		public GroupDescription[] GroupDescriptions => this.groupDescriptions ?? (this.groupDescriptions = this.ComputeGroupDescriptions().ToArray());

		public string IconName { get; protected set; }

		#endregion Property

		#region Method

		/// <inheritdoc />
		public virtual bool CanExecute()
		{
			// These checks apply to both the tree view and the KRL view; any one of them disables
			// the command before the view-specific check runs.
			if( this.SimulationControl.SimulationState == SimulationState.Running
				|| !this.IsKssRobot 
				|| this.IsActiveScopeReadOnly
				|| !this.IsKrlActivated )
			{
				return false;
			}

			// The KRL view flag decides which side gets the new statement, and Execute reads the
			// same flag, so the check and the action always target the same side.
			return !this.ProgrammingEnvironment.IsKrlViewActive
				? this.CanExecuteStatementCreate()
				: this.CanExecuteKrlCreate();
		}

		/// <inheritdoc />
		public virtual void Execute()
		{
			// Execute checks CanExecute again because it can be called without the UI first
			// asking.
			if (!this.CanExecute())
			{
				return;
			}

			if (!this.ProgrammingEnvironment.IsKrlViewActive)
			{
				var createdStatement = this.CreatedAndInsertStatement();

				this.SelectCreatedStatement(createdStatement);
			}
			else
			{
				this.CreateAndInsertKrlStatement();
			}

			// Marks the layout as modified after either insertion path, then notifies OnExecuted
			// listeners.
			this.Application.SetLayoutModified();
			this.RaiseOnExecuted();
		}
		
		#endregion Method
		
		#region Protected

		/// <summary>
		/// Properties
		/// </summary>
		public IProgrammingContext ProgrammingContext { get; }
		public ISimulationControl SimulationControl { get; }

		public IProgrammingContext ProgrammingEnvironment { get; }

		public IStatementTeachContext TeachContext => this.ProgrammingEnvironment.StatementTeachContext;
		public IKrlTeachContext KrlTeachContext => this.ProgrammingEnvironment.KrlTeachContext;

		// ReSharper disable once MemberCanBePrivate.Global - Inheritance access is OK
		public ISelectionManager SelectionManager => this.selectionManager ?? (this.selectionManager = IoC.Get<ISelectionManager>());

		// ReSharper disable once MemberCanBePrivate.Global - Inheritance access is OK
		public IApplication Application => this.application ?? (this.application = IoC.Get<IApplication>());

		// ReSharper disable once MemberCanBePrivate.Global - Inheritance access is OK
		public bool HasActiveScope => this.TeachContext.ActiveScope != null;

		// ReSharper disable once MemberCanBePrivate.Global - Inheritance access is OK
		public bool IsActiveScopeReadOnly => this.ProgrammingEnvironment.ActiveProgramManager?.IsReadOnly ?? false;

		// ReSharper disable once MemberCanBePrivate.Global - Inheritance access is OK
		public bool IsActiveScopePathStatement => this.ActivePath != null;

		/// <summary>
		/// False when there is no active component, so a command without a robot stays disabled.
		/// </summary>
		public bool IsKssRobot => this.ProgrammingContext.ActiveComponent != null && this.ProgrammingContext.ActiveComponent.IsKssRobot();

		public bool IsKrlActivated => this.ProgrammingContext.ActiveComponent != null && this.ProgrammingContext.ActiveComponent.IsKrlActivated();

		public ILanviTixPathStatement ActivePath => this.GetActivePath();

		#region Methods

		/// <inheritdoc />
		public override string ToString()
		{
			return this.DisplayName;
		}

		/// <summary>
		/// Perform dispose
		/// </summary>
		/// <param name="disposing">Dispose code has been called</param>
		protected virtual void Dispose(bool disposing)
		{
			// Unsubscribing happens at most once; Disposed is set even when disposing is false.
			if (!this.Disposed)
			{
				if (disposing)
				{
					this.ProgrammingEnvironment.IsKrlViewActiveChanged -= this.OnIsKrlViewActiveChanged;
					this.ProgrammingEnvironment.StatementTeachContext.Changed -= this.OnStatementTeachContext;
					this.ProgrammingEnvironment.KrlTeachContext.Changed -= this.OnKrlTeachContext;

					this.SimulationControl.SimulationStateChanged -= this.OnSimulationStateChanged;
				}
			}

			this.Disposed = true;
		}

		/// <summary>
		/// Selects the method after executing.
		/// </summary>
		/// <param name="createdStatement"></param>
		protected virtual void SelectCreatedStatement(IStatement createdStatement)
		{
			this.SelectionManager.SetSelection(createdStatement);
		}

		protected abstract IStatement CreatedAndInsertStatement();

		/// <summary>
		/// Determines whether <see cref="Execute"/> can be invoked in case when statement will be created trough the 3D interface. 
		/// </summary>
		/// <returns>True when the command can be executed, otherwise false.</returns>
		protected virtual bool CanExecuteStatementCreate()
		{
			// Statements cannot be added directly inside a path statement or one of its
			// descendants, unless a subclass overrides this.
			return this.HasActiveScope && !this.IsActiveScopePathStatement;
		}

		/// <summary>
		/// Determines whether <see cref="Execute"/> can be _invoked in case when KRL code will be created directly.
		/// </summary>
		/// <returns>True when successful, otherwise false.</returns>
		protected virtual bool CanExecuteKrlCreate()
		{
			var krlTeachContext = this.ProgrammingEnvironment.KrlTeachContext;

			// The command is enabled only when the editor matches the module, is writable, has
			// exactly one line selected inside a function on a known statement, and that line is
			// outside inline-form folds and spline blocks.
			return this.IsKrlCreationSupported()
				&& krlTeachContext.IsSynchronizedWithKrlModule
				&& !krlTeachContext.IsKrlReadOnly
				&& krlTeachContext.IsSingleLineSelected()
				&& krlTeachContext.GetSelectedFunction() != null
				&& krlTeachContext.GetSelectedStatement() != null
				&& !krlTeachContext.IsSelectedLineInsideInlineFormFold()
				&& !krlTeachContext.IsSelectedLineInsideSplineBlock();
		}

		/// <summary>
		/// Gets a value indicating whether this instance supports the KRL side.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance supports the KRL side; otherwise, <c>false</c>.
		/// </value>
		protected virtual bool IsKrlCreationSupported()
		{
			// KRL creation is off by default; subclasses that return true must also override
			// CreateKrlStatement.
			return false;
		}

		/// <summary>
		///  Creates and inserts the KRL code at the user defined place in the KRL editor.
		/// </summary>
		protected virtual void CreateAndInsertKrlStatement()
		{
			using (var creationContext = new KrlStatementCreationContext(this.KrlTeachContext))
			{
				// The code is built and the creation context is committed before the text goes
				// into the editor; disposal then ends the context.
				var code = this.CreateKrlStatement(creationContext);
				creationContext.CommitChanges();
				this.InsertCode(code);
			}

			// Synchronization is requested only after the using block, so the editor text already
			// holds the new code.
			IoC.Get<IAutomaticProgramSynchronization>().RequestSynchronization();
		}

		/// <summary>
		/// Gets the KRL code which for the statement which is defined by the concrete statement create command.
		/// </summary>
		/// <param name="context">Provides access to controllers depending on the statement type.</param>
		/// <returns>The statement KRL code which gets inserted into the KRL editor.</returns>
		protected virtual string CreateKrlStatement(IKrlStatementCreationContext context)
		{
			throw new InvalidOperationException(this.GetType().Name + " specified to support KRL creation but doesn't implement CreateKrlStatement.");
		}

		protected void RaiseCanExecuteChanged()
		{
			this.CanExecuteChanged?.Invoke(this, EventArgs.Empty);
		}

		protected void RaiseOnExecuted()
		{
			this.OnExecuted?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Gets the insertion index for a new statement.
		/// </summary>
		/// <remarks>
		/// Without an active statement the new statement is appended to the active scope. Otherwise the new statement is inserted after the active statement.
		/// </remarks>
		/// <param name="teachContext"></param>
		/// <returns>The index of the new statement.</returns>
		protected virtual int GetInsertionIndex(IStatementTeachContext teachContext)
		{
			// Examples: no active statement in a scope of 4 statements gives 4, which appends; an
			// active statement at index 2 gives 3; no scope gives 0.
			var index = 0;

			if (teachContext.ActiveStatementIndex == -1)
			{
				if (teachContext.ActiveScope != null)
				{
					index = teachContext.ActiveScope.Statements.Count;
				}
			}
			else
			{
				index = teachContext.ActiveStatementIndex + 1;
			}

			return index;
		}

		#endregion

		#endregion

		#region Private

		private static void CollapseFoldAtLine(KrlEditor editor, int line)
		{
			var manager = editor.GetService<LandaliaFoldingManager>();
			if (manager == null)
			{
				// the editor does not use folding
				return;
			}

			// Foldings are refreshed first so the folds for the newly inserted text exist before
			// they are collapsed.
			editor.FoldingStrategy.UpdateFoldings(manager, editor.Document);

			var currentLine = editor.Document.GetLineWithoutIndent(line);
			var foldedFolds = manager.GetFoldingsAt(currentLine.Offset);
			foreach (var fold in foldedFolds)
			{
				fold.IsFolded = true;
			}
		}

		private static string GetCurrentIndent(DocumentLine line, KrlEditor editor)
		{
			// Walks upward past empty lines, so the nearest non-empty line above sets the indent;
			// returns an empty string if every line is empty.
			while (line != null)
			{
				var text = editor.Document.GetText(line);
				if (!string.IsNullOrEmpty(text))
				{
					return editor.Document.GetText(TextUtilities.GetLeadingWhitespace(editor.Document, line));
				}

				line = line.PreviousLine;
			}

			return string.Empty;
		}

		private static string FormatCode(string code, IDocumentFormatter editorFormatter, string indent)
		{
			var document = new ICSharpCode.AvalonEdit.Document.TextDocument(code);
			// The file name is passed only to the formatter; this code never reads the file
			// itself.
			editorFormatter.Format(document, "Dummy.src");

			// Indent everything by the current indentation.
			foreach (var line in document.Lines)
			{
				// Every line, including the first, gets the caller's indent prefixed after
				// formatting.
				document.Insert(line.Offset, indent);
			}

			return document.Text;
		}

		private static int ComputeLines(string code)
		{
			// Normalizes CRLF and lone CR before splitting; for example "a\r\nb\rc" counts as 3
			// lines.
			return code.Replace("\r\n", "\n").Replace("\r", "\n").Split('\n').Length;
		}

		/// <summary>
		/// ATTENTION: Only supports the case in which the currently selected line belongs to an inline fold. Does not support to create new structures from turtle statements
		/// which actually are newly created as KRL code, because in that case the folds/lines do not match.
		/// KRL does not support structures/statements inside inline folds/one liners.
		/// </summary>
		private static int GetLineToInsert(IKrlStatement selectedStatement)
		{
			// For a fold, insertion goes after its closing line so the new code lands after the
			// whole folded block.
			if (selectedStatement is IKrlFold fold)
			{
				return fold.EndFold.Line;
			}

			var spanLines = selectedStatement as ISpanLines;
			return spanLines?.EndLine ?? selectedStatement.Line;
		}

		private static void SelectLine(KrlEditor editor, int line)
		{
			var docuLine = editor.Document.GetLineByNumber(line);
			// Selects one character starting at the end offset, which covers the line break after
			// the line.
			editor.Select(docuLine.EndOffset, 1);
		}

		// There might be other signals which might have an impact on executing enabled state.
		private void OnSimulationStateChanged(object sender, SimulationStateChangedEventArgs e)
		{
			this.RaiseCanExecuteChanged();
		}

		private void OnKrlTeachContext(object sender, EventArgs e)
		{
			this.RaiseCanExecuteChanged();
		}

		private void OnStatementTeachContext(object sender, EventArgs e)
		{
			this.RaiseCanExecuteChanged();
		}

		private void OnIsKrlViewActiveChanged(object sender, EventArgs e)
		{
			this.RaiseCanExecuteChanged();
		}

		// The first selected active scope which is valid.
		// The root file also has an active scope assigned, but this is ignored.
		private ILanviTixPathStatement GetActivePath()
		{
			// If the active scope is itself a path it is used; otherwise the nearest enclosing
			// path ancestor is used, or null.
			if (this.TeachContext.ActiveScope is ILanviTixPathStatement activePath)
			{
				return activePath;
			}

			return this.TeachContext.ActiveScope?.GetParent<ILanviTixPathStatement>();
		}

		private void InsertCode(string code)
		{
			var editor = this.KrlTeachContext.ActiveEditor;
			var document = editor.Document;
			var line = GetLineToInsert(this.KrlTeachContext.GetSelectedStatement());

			var docLine = document.GetLineByNumber(line);
			var indent = GetCurrentIndent(docLine, editor);

			// On an empty line the code replaces the line, followed by two indented lines, so no
			// blank line is left above the new code.
			if (string.IsNullOrWhiteSpace(document.GetText(docLine)))
			{
				// Example: 3 formatted lines plus the two trailing breaks give 5 lines, and the
				// selection goes to line + 4, the last indented line.
				var insertedCode = FormatCode(code, editor.Formatter, indent) + "\r\n" + indent + "\r\n" + indent;
				document.Replace(docLine, insertedCode);
				CollapseFoldAtLine(editor, line);

				SelectLine(editor, line + ComputeLines(insertedCode) - 1);

				return;
			}

			// Only insert at the end of line, because the whole statement could be one fold.
			// Move folds + formatted code to new line. Add new lines afterwards.
			var insertedCode2 = "\r\n" + indent + "\r\n" + FormatCode(code, editor.Formatter, indent) + "\r\n" + indent + "\r\n" + indent;
			document.Insert(docLine.EndOffset, insertedCode2);
			// The fold starts two lines down, because the leading break and the blank indent line
			// come before the code.
			CollapseFoldAtLine(editor, line + 2);

			SelectLine(editor, line + ComputeLines(insertedCode2) - 1);
		}

		private IEnumerable<GroupDescription> ComputeGroupDescriptions()
		{
			var attributes = this.GetType().GetCustomAttributes(typeof(CommandLocationAttribute), false).OfType<CommandLocationAttribute>().ToArray();
			foreach (var attribute in attributes)
			{
				yield return new GroupDescription(attribute.GroupId, attribute.MergeOrder);
			}
			
			// A command class without location attributes is placed in the "Root" group.
			if( attributes.Length == 0 )
			{
				yield return new GroupDescription("Root");
			}
		}

		#region Fields

		/// <summary>
		/// The group descriptions are computed once from the attributes and then cached.
		/// </summary>
		private GroupDescription[] groupDescriptions;
		ISelectionManager selectionManager;
		IApplication application;

		#endregion Fields
		#endregion Private
	}

	public partial class CreateStatementCommand<T> : CreateStatementCommand where T : IStatement
	{
		protected CreateStatementCommand(string identifier, string displayName, string description, string iconName)
			: base(identifier, displayName, description, iconName)
		{
		}

		protected CreateStatementCommand(IProgrammingContext programmingContext, ISimulationControl simulationControl, string identifier, string displayName, string description, string iconName)
			: base(programmingContext, simulationControl, identifier, displayName, description, iconName)
		{
		}

		protected override IStatement CreatedAndInsertStatement()
		{
			var index = this.GetInsertionIndex(this.TeachContext);

			// Assumes ActiveScope is not null; CanExecuteStatementCreate ensures this by requiring
			// HasActiveScope.
			var statement = this.TeachContext.ActiveScope.AddStatement<T>(index);
			// The hook runs after the statement is in the scope, so subclasses can add children to
			// it.
			this.OnStatementCreated(statement);

			return statement;
		}

		protected virtual void OnStatementCreated(T statement)
		{
		}
	}
}
