using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Document;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.DataModel
{
	/// <summary>
	/// Contains the variables of a module.
	/// </summary>
	[DebuggerDisplay("{Module.Name}")]
	public class ModuleVariablesFast : IModuleVariables
	{
		private readonly Func<IKrlSource> sourceCreator;
		private readonly Func<IKrlSource> sourceProvider;
		/// <summary>
		/// Keyed by the Variable instance, not its name, so a removed variable and a new one of the
		/// same name keep separate locations; entries are only overwritten, never removed.
		/// </summary>
		private readonly ConcurrentDictionary<Variable, DocumentLocation> variableLocations = new ConcurrentDictionary<Variable, DocumentLocation>();
		/// <summary>
		/// Names are matched case-insensitively, so "Foo" and "FOO" are the same key; array members
		/// use their indexed text as key, e.g. "ARR[2]".
		/// </summary>
		private readonly ConcurrentDictionary<string, Variable> variables = new ConcurrentDictionary<string, Variable>(StringComparer.OrdinalIgnoreCase);
		private bool disposed;
		private TextDocument document;
		private bool initialized;
		private TextAnchor insertionAnchor;
		private bool isPublic;
		private IKrlModule module;
		private Func<string, string, IKrlModule> parseModule;
		private string sourceName;
		/// <summary>
		/// Only one top-level transaction may be open at a time; while it is set, UpdateSource
		/// edits only the in-memory document and leaves the source text unchanged.
		/// </summary>
		private Transaction currentTransaction;
		private bool hasUncommittedChanges;

		/// <summary>
		/// Creates a new instance of <see cref="ModuleVariablesFast"/> for the specified source.
		/// </summary>
		/// <param name="sourceProvider">The function providing the source for which to load the variables.</param>
		public ModuleVariablesFast([NotNull] Func<IKrlSource> sourceProvider)
			: this(sourceProvider, null)
		{
		}

		/// <summary>
		/// Creates a new instance of <see cref="ModuleVariablesFast"/> for the specified source.
		/// </summary>
		/// <param name="sourceProvider">The function providing the source for which to load the variables.</param>
		/// <param name="sourceCreator">The function creating the source when it does not exist.</param>
		public ModuleVariablesFast([NotNull] Func<IKrlSource> sourceProvider, [CanBeNull] Func<IKrlSource> sourceCreator)
		{
			if (sourceProvider == null)
			{
				throw new ArgumentNullException("sourceProvider");
			}
			this.sourceProvider = sourceProvider;
			this.sourceCreator = sourceCreator;
		}

		#region IDispose implementation

		/// <summary>
		/// Releases all resources used.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion

		#region IModuleVariables implementation

		/// <summary>
		/// Gets the variables inside this data module.
		/// </summary>
		public IEnumerable<IVariable> Variables
		{
			get
			{
				// A missing source gives an empty list here instead of going through
				// EnsureInitialized, which would try to create the source.
				if (!Exists)
				{
					return Enumerable.Empty<IVariable>();
				}
				EnsureInitialized();
				return variables.Values;
			}
		}

		/// <summary>
		/// Checks if the variable with the specified name exists.
		/// </summary>
		/// <param name="name">The name of the variable.</param>
		/// <returns><c>True</c> if the variable with the specified name is found; otherwise, <c>false</c>.</returns>
		public bool ContainsVariable([NotNull] string name)
		{
			if (name == null)
			{
				throw new ArgumentNullException("name");
			}
			// Without a source nothing is parsed or created, so a missing module simply has no
			// variables.
			if (Source == null)
			{
				return false;
			}
			EnsureInitialized();
			string key = ComputeVariableKey(name);
			return variables.ContainsKey(key);
		}

		/// <summary>
		/// Removes the specified variable.
		/// </summary>
		/// <param name="name">The name of the variable to remove.</param>
		/// <returns><c>True</c> if the variable was removed; otherwise, <c>false</c>.</returns>
		public bool RemoveVariable(string name)
		{
			if (name == null)
			{
				throw new ArgumentNullException("name");
			}
			EnsureInitialized();
			string key = ComputeVariableKey(name);
			Variable removedVariable;
			if (!variables.TryRemove(key, out removedVariable))
			{
				return false;
			}
			// Unsubscribe before removing from the document, because the variable is marked
			// invalid there and a later change event would otherwise reach UpdateVariable for a
			// location that no longer exists.
			removedVariable.Changed -= OnVariableChanged;
			RemoveFromDocument(removedVariable);
			// Members are removed after the array itself; RemoveFromDocument marks each one
			// invalid.
			RemoveArrayMembers(removedVariable);
			UpdateSource();
			return true;
		}

		/// <summary>
		/// Gets a value indicating whether the module exists.
		/// </summary>
		/// <value><c>True</c> if the module exists; otherwise, <c>false</c>.</value>
		public bool Exists => Source != null;

		/// <summary>
		/// Gets a value indicating whether this module is readonly.
		/// </summary>
		/// <value><c>True</c> if this module is readonly; otherwise, <c>false</c>.</value>
		public bool IsReadOnly
		{
			get
			{
				IKrlSource source = Source;
				if (source == null)
				{
					// A missing module counts as writable only when it can be created.
					return sourceCreator == null;
				}
				return source.IsReadOnly;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this module is public.
		/// </summary>
		/// <value><c>True</c> if this module is public; otherwise, <c>false</c>.</value>
		public bool IsPublic
		{
			get
			{
				// Reading this can parse the source, or create it through the creator, on first
				// access.
				EnsureInitialized();
				return isPublic;
			}
			private set
			{
				isPublic = value;
			}
		}

		/// <summary>
		/// Gets the specified variable. Returns null when the module does not exist or the variable could not be found.
		/// </summary>
		/// <param name="name">The name of the variable.</param>
		/// <returns>The variable with the specified name.</returns>
		public IVariable GetVariable(string name)
		{
			if (name == null)
			{
				throw new ArgumentNullException("name");
			}
			if (Source == null)
			{
				return null;
			}
			EnsureInitialized();
			// The name is parsed as an identifier, so "ARR[1]" finds the array member and "ARR[]"
			// finds the array itself.
			IKrlIdentifierReference identifierReference = Identifiers.GetIdentifier(name);
			string key = GetVariableKey(identifierReference);
			Variable variable;
			if (!variables.TryGetValue(key, out variable))
			{
				return null;
			}
			return variable;
		}

		/// <summary>
		/// Creates a variable with the specified name and type.
		/// </summary>
		/// <typeparam name="T">The type of the variable that should be created.</typeparam>
		/// <param name="name">The name of the variable.</param>
		public IVariable CreateVariable<T>(string name)
		{
			return CreateVariable(name, typeof (T), null);
		}

		/// <summary>
		/// Creates a variable with the specified name, type and value.
		/// </summary>
		/// <typeparam name="T">The type of the variable that should be created.</typeparam>
		/// <param name="name">The name of the variable.</param>
		/// <param name="value">The value for the variable.</param>
		public IVariable CreateVariable<T>(string name, T value)
		{
			return CreateVariable(name, value, VariableModifiers.Decl);
		}

		/// <summary>
		/// Creates a variable with the specified name, type, value and modifiers.
		/// </summary>
		/// <typeparam name="T">The type of the variable that should be created.</typeparam>
		/// <param name="name">The name of the variable.</param>
		/// <param name="value">The value for the variable.</param>
		/// <param name="modifiers">The modifiers for the variable.</param>
		public IVariable CreateVariable<T>(string name, T value, VariableModifiers modifiers)
		{
			if (name == null)
			{
				throw new ArgumentNullException("name");
			}
			return CreateVariable(name, typeof (T), value, modifiers);
		}

		/// <summary>
		/// Create a variable with the specified name, type and value.
		/// </summary>
		/// <param name="name">The name of the variable.</param>
		/// <param name="type">The type of the variable that should be created.</param>
		/// <param name="value">The value for the variable.</param>
		/// <returns>The created variable.</returns>
		public IVariable CreateVariable(string name, Type type, object value)
		{
			return CreateVariable(name, type, value, VariableModifiers.Decl);
		}

		/// <summary>
		/// Create a variable with the specified name and type.
		/// </summary>
		/// <param name="name">The name of the variable.</param>
		/// <param name="type">The type of the variable that should be created.</param>
		/// <returns>The created variable.</returns>
		public IVariable CreateVariable(string name, Type type)
		{
			return CreateVariable(name, type, null, VariableModifiers.Decl);
		}

		/// <summary>
		/// Create a variable with the specified name and type.
		/// </summary>
		/// <param name="name">The name of the variable.</param>
		/// <param name="type">The type of the variable that should be created.</param>
		/// <param name="value">The value.</param>
		/// <param name="modifiers">The modifiers.</param>
		/// <exception cref="System.ArgumentNullException">
		/// name
		/// or
		/// type
		/// </exception>
		/// <exception cref="System.InvalidOperationException">A variable with name  + name +  already exists.</exception>
		public IVariable CreateVariable(string name, Type type, object value, VariableModifiers modifiers)
		{
			if (name == null)
			{
				throw new ArgumentNullException("name");
			}
			if (type == null)
			{
				throw new ArgumentNullException("type");
			}
			EnsureInitialized();
			// Type support is checked before the key is reserved, so an unsupported type never
			// leaves a half-made entry in the dictionary.
			KrlType.EnsureTypeIsSupported(type);
			IKrlType krlDataType = KrlType.FromType(type);
			IKrlIdentifierReference identifier = Identifiers.GetIdentifier(name);
			string variableKey = GetVariableKey(identifier);
			Variable createdVariable = type.IsArray ? new ArrayVariable(variableKey) : new Variable(variableKey);
			// TryAdd is the duplicate check, and the match ignores case.
			if (!variables.TryAdd(variableKey, createdVariable))
			{
				throw new InvalidOperationException("A variable with name " + name + " already exists.");
			}
			// The name is already in the dictionary here, so if anything below throws, the entry
			// stays without a document location.
			createdVariable.ChangeModifiers(modifiers);
			createdVariable.ChangeType(krlDataType);
			createdVariable.ChangeValue(EnsureCorrectValue(value));
			// Subscribe only after the initial values are set, so setting them does not rewrite
			// the document.
			createdVariable.Changed += OnVariableChanged;
			AddToDocument(createdVariable);
			return createdVariable;

			// Enum values become KrlEnum so they are formatted and compared like enums parsed from
			// the module text.
			object EnsureCorrectValue(object theValue)
			{
				if (theValue is Enum enumValue)
				{
					return KrlEnum.FromEnum(enumValue);
				}
				// Returns the captured outer value rather than theValue; the two are the same for
				// every caller here.
				return value;
			}
		}

		/// <summary>
		/// Gets the source for this data module.
		/// </summary>
		/// <value>The data source.</value>
		public IKrlSource Source => sourceProvider();

		/// <summary>
		/// Gets a value indicating whether the module has uncommitted changes
		/// </summary>
		public bool HasUncommittedChanges
		{
			get
			{
				// Before the first parse no edits can have been made, so false is returned without
				// touching the source.
				if (!initialized)
				{
					return false;
				}
				return hasUncommittedChanges;
			}
		}

		/// <summary>
		/// Gets or sets the model variables that depends on this module
		/// </summary>
		public IModelVariables ModelVariables { get; set; }

		/// <summary>
		/// Creates a transaction
		/// </summary>
		/// <exception cref="InvalidOperationException">Is thrown when a transaction is already active</exception>
		public ITransaction CreateTransaction()
		{
			if (currentTransaction != null)
			{
				throw new InvalidOperationException("Another transaction is in progress");
			}
			currentTransaction = new Transaction();
			// A reverted transaction reparses the source, which still holds the last committed
			// text, and so drops every edit made while it was open.
			currentTransaction.Closed += OnTransactionClosed;
			return currentTransaction;
		}

		private void OnTransactionClosed(object sender, TransactionClosedEventArgs e)
		{
			// Detach first, because refreshing or writing below can throw and the handler must not
			// stay attached.
			currentTransaction.Closed -= OnTransactionClosed;
			if (!currentTransaction.CommitChanges)
			{
				RefreshFromSource();
			}
			// Cleared before UpdateSource so the pending document text is really written back
			// instead of only being marked as uncommitted.
			currentTransaction = null;
			UpdateSource();
		}

		/// <summary>
		/// The parsed <see cref="IKrlModule"/>
		/// </summary>
		public IKrlModule Module => module;

		/// <summary>
		/// Gets or sets the function to use for parsing intermediate modules during updates to the module
		/// </summary>
		/// <remarks>
		/// Can be used to parse the module with a given parse mode
		/// </remarks>
		public Func<string, string, IKrlModule> ParseModule
		{
			// When no parser is set, the default model builder is used.
			get { return parseModule ?? ParseLocalModule; }
			set { parseModule = value; }
		}

		/// <summary>
		/// Gets or sets the optional source name. This can be used to customize the message of exceptions.
		/// </summary>
		/// <value>The name of the source.</value>
		public string SourceName
		{
			// An explicit name wins; otherwise the source's own name is used, or null when there
			// is no source.
			get { return sourceName ?? Source?.Name; }
			set { sourceName = value; }
		}

		#endregion

		internal TextDocument Document => document;

		internal string GetDocumentText()
		{
			return Document?.CreateSnapshot().Text;
		}

		internal void RefreshFromSource()
		{
			// Passing true means a missing source is created through the creator, or an exception
			// is thrown when that is not possible.
			RefreshFromSource(GetInitializedSource(true));
		}

		internal void UpdateVariable([NotNull] Variable variable)
		{
			if (variable == null)
			{
				throw new ArgumentNullException("variable");
			}
			ISegment oldVariableSegment = GetLocation(variable).GetVariableSegment();
			string oldVariableCode = Document.GetText(oldVariableSegment);
			string updatedVariableCode = variable.ToCode();
			// If the generated code matches the text already there, the document and source are
			// left untouched and no write happens.
			if (oldVariableCode == updatedVariableCode)
			{
				return;
			}
			// The old offset is kept because the replacement text can have a different length; the
			// new location is taken again at that same start.
			int variableOffset = oldVariableSegment.Offset;
			Document.Replace(oldVariableSegment, updatedVariableCode);
			var newLocation = DocumentLocation.ForOffset(Document, variableOffset);
			SetLocation(variable, newLocation);
			UpdateSource();
		}

		/// <summary>
		/// Computes the modifiers from the specified <see cref="IKrlDeclaration"/>.
		/// </summary>
		/// <param name="declaration">The <see cref="IKrlDeclaration"/> for which to get the modifiers.</param>
		/// <returns>The modifiers for the specified <see cref="IKrlDeclaration"/>.</returns>
		protected VariableModifiers ComputeModifiersFromDeclaration(IKrlDeclaration declaration)
		{
			IVariableDeclaration variableDeclaration = declaration as IVariableDeclaration;
			if (variableDeclaration == null)
			{
				return VariableModifiers.None;
			}
			// Flags accumulate, so "DECL GLOBAL CONST" gives Decl | Global | Const.
			VariableModifiers modifiers = variableDeclaration.Decl ? VariableModifiers.Decl : VariableModifiers.None;
			if (variableDeclaration.Global)
			{
				modifiers |= VariableModifiers.Global;
			}
			if (variableDeclaration.Const)
			{
				modifiers |= VariableModifiers.Const;
			}
			return modifiers;
		}

		#region IDispose implementation

		/// <summary>
		/// Releases all resources used.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposed)
			{
				if (disposing)
				{
					// Unsubscribing lets variables that callers still hold stop reaching this
					// instance once it is disposed.
					foreach (Variable variable in variables.Values)
					{
						variable.Changed -= OnVariableChanged;
					}
					variables.Clear();
				}
			}
			disposed = true;
		}

		#endregion

		private void AddToDocument(Variable variable)
		{
			// Arrays and their members are all inserted before the source is written once.
			AddWithoutUpdate(variable);
			UpdateSource();
		}

		private void AddWithoutUpdate(Variable variable)
		{
			// The anchor sits in front of ENDDAT and moves with earlier edits; inserting at its
			// offset puts each new declaration on its own line just before ENDDAT.
			int insertionOffset = insertionAnchor.Offset;
			string code = variable.ToCode();
			Document.Insert(insertionOffset, code + Environment.NewLine);
			// The location is taken at the start offset of the inserted text; the anchor has moved
			// past the inserted code.
			DocumentLocation location = DocumentLocation.ForOffset(Document, insertionOffset);
			SetLocation(variable, location);
			ArrayVariable arrayVariable = variable as ArrayVariable;
			if (arrayVariable != null)
			{
				// Members are inserted recursively, each after its array, so they keep the array's
				// order in the file.
				foreach (ArrayMemberVariable member in arrayVariable.ArrayMembers)
				{
					AddWithoutUpdate(member);
				}
			}
		}

		private int ComputeInsertionOffset()
		{
			if (Module.HasDatFile())
			{
				return Document.GetOffset(Module.DeclarationList.EndDat.Line, Module.DeclarationList.EndDat.Column);
			}
			// Without a parsed DAT block, the first "ENDDAT" in any case is used; this gives -1
			// when it is missing.
			return Document.IndexOf("ENDDAT", 0, Document.TextLength, StringComparison.OrdinalIgnoreCase);
		}

		private object ComputeValue([NotNull] IKrlDeclaration declaration, [NotNull] IKrlType expectedType)
		{
			if (declaration == null)
			{
				throw new ArgumentNullException("declaration");
			}
			if (expectedType == null)
			{
				throw new ArgumentNullException("expectedType");
			}
			// Enum values are read back as plain strings here, not as KrlEnum.
			if (expectedType.ManagedType == typeof (Enum))
			{
				return declaration.GetDataValue<string>();
			}
			// The generic GetDataValue<T> is picked by name and built at run time, because the
			// managed type is known only from the declaration.
			string methodName = "GetDataValue";
			return typeof (DataModelExtensions).GetMethods().First(m => m.Name == methodName)
				.MakeGenericMethod(expectedType.ManagedType).Invoke(this, new object[]
				{
					declaration
				});
		}

		private string ComputeVariableKey(string name)
		{
			IKrlIdentifierReference identifierReference = Identifiers.GetIdentifier(name);
			return GetVariableKey(identifierReference);
		}

		private void EnsureInitialized()
		{
			if (initialized)
			{
				return;
			}
			// The flag is set only after a refresh succeeds, so a failed parse is tried again on
			// the next access.
			RefreshFromSource();
			initialized = true;
		}

		private IKrlSource GetInitializedSource(bool throwWhenNotPossible)
		{
			var source = Source;
			if (source != null)
			{
				return source;
			}
			if (sourceCreator == null)
			{
				if (!throwWhenNotPossible)
				{
					return null;
				}
				throw new InvalidOperationException("No source creator was specified for " + SourceName);
			}
			// Create the source
			IKrlSource createdSource = sourceCreator();
			if (createdSource == null)
			{
				if (!throwWhenNotPossible)
				{
					return null;
				}
				throw new InvalidOperationException("The source creator did not create a source for " + SourceName);
			}
			// Check if the source was correctly initialized
			if (!Equals(createdSource, sourceProvider()))
			{
				if (throwWhenNotPossible)
				{
					throw new InvalidOperationException("The created source did not match the provided source.");
				}
				return null;
			}
			// Set a default module text when none is provided
			if (string.IsNullOrWhiteSpace(createdSource.Text))
			{
				// A minimal module for a file "Foo.dat" is "DEFDAT FOO", a line break, then
				// "ENDDAT", so there is always an ENDDAT to insert in front of.
				Source.Text = "DEFDAT " + Path.GetFileNameWithoutExtension(createdSource.FilePath).ToUpperInvariant() + "\r\nENDDAT";
			}
			// This document and anchor are replaced again straight away by RefreshFromSource,
			// which parses the source once more.
			document = new TextDocument(createdSource.Text);
			int enddatOffset = Document.IndexOf("ENDDAT", 0, Document.TextLength, StringComparison.OrdinalIgnoreCase);
			insertionAnchor = Document.CreateAnchor(enddatOffset);
			return createdSource;
		}

		private DocumentLocation GetLocation([NotNull] Variable variable)
		{
			if (variable == null)
			{
				throw new ArgumentNullException("variable");
			}
			DocumentLocation location;
			if (variableLocations.TryGetValue(variable, out location))
			{
				return location;
			}
			throw new InvalidOperationException("The location for the variable " + variable.Name + " could nor be found.");
		}

		private string GetVariableKey(IKrlIdentifierReference identifierReference)
		{
			// Keys for unindexed names are the bare name; "ARR[]" has a null first index and also
			// gives the bare name.
			if (identifierReference.Indices.Count <= 0)
			{
				return identifierReference.Name;
			}
			if (identifierReference.Indices[0] == null)
			{
				return identifierReference.Name;
			}
			// Indexed access is keyed by its KRL text, e.g. "ARR[1,2]", which must match the key
			// used for array members.
			return identifierReference.ToKrl();
		}

		private void OnVariableChanged(object sender, VariableEventArgs e)
		{
			Variable variable = (Variable) sender;
			UpdateVariable(variable);
		}

		private IKrlModule ParseLocalModule(string path, string content)
		{
			return new KrlModelBuilder().Build().Parse(path, content);
		}

		private bool TryGetArrayVariable(ArrayInitialization arrayInitialization, out ArrayVariable arrayVariable)
		{
			arrayVariable = null;
			Variable variable;
			if (variables.TryGetValue(arrayInitialization.ArrayName, out variable))
			{
				arrayVariable = variable as ArrayVariable;
			}
			return arrayVariable != null;
		}

		private void RefreshArrayInitializations(ArrayInitialization arrayInitialization)
		{
			ArrayVariable arrayVariable;
			if (!TryGetArrayVariable(arrayInitialization, out arrayVariable))
			{
				return;
			}
			string arrayMemberVariableKey = GetVariableKey(arrayInitialization.IdentifierReference);
			ArrayMemberVariable arrayMemberVariable = new ArrayMemberVariable(arrayMemberVariableKey, arrayInitialization.Indices.ToArray());
			arrayMemberVariable.ChangeModifiers(VariableModifiers.None);
			arrayMemberVariable.Changed += OnVariableChanged;
			IKrlType variableType = KrlType.FromDeclaration(arrayInitialization);
			SetLocation(arrayMemberVariable, DocumentLocation.FromNode(Document, arrayInitialization));
			arrayMemberVariable.ChangeType(variableType);
			arrayMemberVariable.ChangeValue(ComputeValue(arrayInitialization, variableType));
			variables.TryAdd(arrayMemberVariableKey, arrayMemberVariable);
			arrayVariable.AddMember(arrayMemberVariable);
		}

		private void RefreshFromSource(IKrlSource source)
		{
			// Old variables are unsubscribed before they are dropped, so objects kept from before
			// the refresh no longer raise changes into this instance.
			foreach (Variable oldVariable in variables.Values)
			{
				oldVariable.Changed -= OnVariableChanged;
			}
			variables.Clear();
			module = RefreshModuleFromSource(source);
			// Locations are taken from this new document, so it must exist before any declaration
			// is read.
			document = new TextDocument(source.Text);
			IsPublic = Module.DeclarationList.Public;
			var arrayInitializations = new List<ArrayInitialization>();
			// Set variable first
			foreach (IKrlDeclaration declaration in Module.DeclarationList)
			{
				IVariableDeclaration variableDeclaration = declaration as IVariableDeclaration;
				if (variableDeclaration != null)
				{
					RefreshVariableDeclaration(variableDeclaration);
					continue;
				}
				ArrayInitialization arrayInitialization = declaration as ArrayInitialization;
				if (arrayInitialization != null)
				{
					arrayInitializations.Add(arrayInitialization);
				}
			}
			// Then set array initializations
			// This must be done after the first foreach to ensure all arrays are correctly initialized when the array initializations are added.
			foreach (ArrayInitialization arrayInitialization in arrayInitializations)
			{
				RefreshArrayInitializations(arrayInitialization);
			}
			// The anchor is rebuilt on every refresh, since the old one belonged to the replaced
			// document.
			var insertionOffset = ComputeInsertionOffset();
			insertionAnchor = Document.CreateAnchor(insertionOffset);
		}

		private IKrlModule RefreshModuleFromSource(IKrlSource source)
		{
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}
			if (!source.FilePath.IsDatFile())
			{
				throw new ArgumentOutOfRangeException("source", "Source must point to a .dat file");
			}
			return ParseModule(source.FilePath, source.Text);
		}

		private void RefreshVariableDeclaration(IVariableDeclaration variableDeclaration)
		{

			// One declaration can name several variables, e.g. "DECL INT A, B"; each gets its own
			// entry and location.
			foreach (var identifier in variableDeclaration.GetIds())
			{
				string key = identifier.Name;
				IKrlType variableType = KrlType.FromDeclaration(variableDeclaration);
				var variable = identifier.IsArrayAccess ? new ArrayVariable(key, identifier.Indices.ToArray()) : new Variable(key);
				variable.Changed += OnVariableChanged;
				SetLocation(variable, DocumentLocation.FromNode(Document, identifier));
				variable.ChangeModifiers(ComputeModifiersFromDeclaration(variableDeclaration));
				variable.ChangeType(variableType);
				// Declarations without an initial value get a null value, which ToCode writes
				// without " = ...".
				object value = variableDeclaration.Constant != null ? ComputeValue(variableDeclaration, variableType) : null;
				variable.ChangeValue(value);
				// Only the first of two declarations with the same name is kept.
				variables.TryAdd(key, variable);
			}
		}

		private void RemoveArrayMembers(Variable variable)
		{
			ArrayVariable arrayVariable = variable as ArrayVariable;
			if (arrayVariable == null)
			{
				return;
			}
			if (arrayVariable.ArrayMembers == null)
			{
				return;
			}
			foreach (ArrayMemberVariable member in arrayVariable.ArrayMembers)
			{
				Variable memberVariable;
				// Members are removed by their own name, which is their indexed key.
				if (variables.TryRemove(member.Name, out memberVariable))
				{
					memberVariable.Changed -= OnVariableChanged;
				}
				member.Changed -= OnVariableChanged;
				RemoveFromDocument(member);
			}
		}

		private void RemoveFromDocument(Variable removedVariable)
		{
			DocumentLocation location = GetLocation(removedVariable);
			// The two true arguments widen the removed segment beyond the bare declaration text.
			Document.Remove(location.GetVariableSegment(true, true));
			removedVariable.IsValid = false;
		}

		private void SetLocation([NotNull] Variable variable, DocumentLocation location)
		{
			if (variable == null)
			{
				throw new ArgumentNullException("variable");
			}
			variableLocations[variable] = location;
		}

		private void UpdateSource()
		{
			// Checked before any write, so a readonly source throws even inside a transaction
			// after the document has already changed.
			if (Source.IsReadOnly)
			{
				throw new InvalidOperationException("The source " + SourceName + " is readonly.");
			}
			if (currentTransaction != null)
			{
				hasUncommittedChanges = true;
				return;
			}
			// Outside a transaction every edit writes the whole document text back to the source.
			Source.Text = Document.CreateSnapshot().Text;
			hasUncommittedChanges = false;
		}
	}
}
