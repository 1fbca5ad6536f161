using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Document;
using BelneVel.Krl2.Logging;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.DataModel
{
    /// <summary>Manages the variables of a module.</summary>
    [DebuggerDisplay("{" + nameof(Module) + ".Name}")]
    public class ModuleVariables :
        IModuleVariables,
        IDisposable
    {
        #region State
        /// <summary>The thread that owns the model variables.</summary>
        private readonly Thread ownerThread;

        /// <summary>A provider for the source.</summary>
        private readonly Func<IKrlModule, IKrlSource> sourceProvider;

        /// <summary>A creator for the source.</summary>
        private readonly Func<IKrlModule, IKrlSource> sourceCreator;

        /// <summary>The lock object for the refresh action.</summary>
        private readonly object refreshLock = new object();

        /// <summary>Mapping of variables to their related locations.</summary>
        /// <example key="variable with name $TOOL">
        /// <value>
        /// <see cref="DocumentLocation" /> that points to the "$TOOL" declaration in the technology DAT file.
        /// </value>
        /// </example>
        private readonly ConcurrentDictionary<Variable, DocumentLocation> variableLocations =
            new ConcurrentDictionary<Variable, DocumentLocation>();

        /// <summary>The variables that were created by this module variables instance.</summary>
        /// <example key="variable with name $TOOL">
        /// <value>
        /// <see cref="Variable" /> for "$TOOL" declared in the technology DAT file.
        /// </value>
        /// </example>
        private readonly ConcurrentDictionary<string, Variable> variables =
            new ConcurrentDictionary<string, Variable>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The logger.</summary>
        private readonly ILogger logger = LoggerFactory.GetLogger<ModuleVariables>();

        /// <summary>
        /// The text document that holds all data modifications that have not been applied to the source.
        /// </summary>
        private TextDocument document;

        /// <summary>The insertion anchor.</summary>
        private TextAnchor insertionAnchor;

        /// <summary>The module changed count.</summary>
        private int moduleChanged = 1;

        /// <summary>A value indicating whether a refresh is in progress.</summary>
        private bool refreshing;

        /// <summary>The value for <see cref="RefreshOnModuleChange" />.</summary>
        private bool refreshOnModuleChange = true;
        #endregion

        /// <summary>Initializes a new instance of the <see cref="ModuleVariables" /> class.</summary>
        /// <param name="module">The module.</param>
        public ModuleVariables([NotNull] IKrlModule module)
            : this(module, GetSource)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="ModuleVariables" /> class.</summary>
        /// <param name="module">The module.</param>
        /// <param name="sourceProvider">A function for providing the source.</param>
        public ModuleVariables([NotNull] IKrlModule module, [NotNull] Func<IKrlModule, IKrlSource> sourceProvider)
            : this(module, sourceProvider, null)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="ModuleVariables" /> class.</summary>
        /// <param name="module">The module.</param>
        /// <param name="sourceProvider">A function for providing the source.</param>
        /// <param name="sourceCreator">A function for creating the source. Can be <c>null</c>.</param>
        public ModuleVariables(
            [NotNull] IKrlModule module,
            [NotNull] Func<IKrlModule, IKrlSource> sourceProvider,
            [CanBeNull] Func<IKrlModule, IKrlSource> sourceCreator)
        {
            Module = module ?? throw new ArgumentNullException(nameof(module));
            this.sourceProvider = sourceProvider ?? throw new ArgumentNullException(nameof(sourceProvider));
            this.sourceCreator = sourceCreator;
            ownerThread = Thread.CurrentThread;

            Module.Changed += OnModuleChanged;

            // Only an existing source is loaded here; when the provider returns null, the document
            // is created later by EnsureSourceInitialized inside the first transaction.
            var isSourceInitialized = sourceProvider(Module) != null;
            if (isSourceInitialized)
            {
                Refresh();
            }
        }

        #region Properties
        /// <summary>Gets the model variables for this instance.</summary>
        /// <value>The model variables.</value>
        public IModelVariables ModelVariables { get; set; }

        /// <summary>Returns all variables that are known by this instance.</summary>
        /// <value>A list of variables with unique name that are known to this instance.</value>
        public IEnumerable<IVariable> Variables => variables.Values;

        /// <summary>Determines whether a variable is part of this instance.</summary>
        /// <param name="name">The name of the variable.</param>
        /// <exception cref="ArgumentNullException">name is <c>null</c>.</exception>
        /// <returns>
        /// <c>true</c> if there is variable with <paramref name="name" /> part of this instance; otherwise
        /// <c>false</c>.
        /// </returns>
        public bool ContainsVariable([NotNull] string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }
            var variableKey = ComputeVariableKey(name);
            return variables.ContainsKey(variableKey);
        }

        /// <summary>Removes an existing variable from the declaration list.</summary>
        /// <param name="name">The name of the variable.</param>
        /// <returns><c>true</c> if the variable was in the declaration list; otherwise<c>false</c>.</returns>
        public bool RemoveVariable(string name)
        {
            var transaction = EnsureTransaction();
            try
            {
                var key = ComputeVariableKey(name);
                // The key is the same as in CreateVariable, so an indexed name removes only that
                // one member.
                if (!variables.TryRemove(key, out var removedVariable))
                {
                    return false;
                }

                // Handlers are detached before the text is removed, so edits during removal raise
                // no variable updates.
                AttachEvents(removedVariable, false);
                RemoveFromDocument(removedVariable);
                RemoveArrayMembers(removedVariable);
                return true;
            }
            finally
            {
                transaction?.Commit();
            }
        }

        /// <summary>Gets a value indicating whether the module has a DAT file.</summary>
        /// <value>
        /// <c>true</c> if there is a DAT file; otherwise, <c>false</c> .
        /// </value>
        public bool Exists => Module.HasDatFile();

        /// <summary>Gets a value indicating whether this instance is read only.</summary>
        /// <value><c>true</c> if this instance is read only; otherwise, <c>false</c>.</value>
        public bool IsReadOnly => Source == null || Source.IsReadOnly;

        /// <summary>Gets a value indicating whether the module is public.</summary>
        /// <value>
        /// <c>true</c> if the module is public; otherwise, <c>false</c> .
        /// </value>
        public bool IsPublic { get; private set; }

        /// <summary>Gets a value indicating whether this instance has uncommitted changes.</summary>
        /// <value><c>true</c> if this instance has uncommitted changes; otherwise, <c>false</c>.</value>
        public bool HasUncommittedChanges { get; private set; }
        #endregion

        /// <summary>Returns a variable by name only if it is part of this instance.</summary>
        /// <param name="name">The name of the variable.</param>
        /// <exception cref="ArgumentNullException">name is <c>null</c>.</exception>
        /// <returns>The variable or <c>null</c> if it can not be found.</returns>
        public IVariable GetVariable(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            var identifier = Identifiers.GetIdentifier(name);
            var key = GetVariableKey(identifier);
            return variables.TryGetValue(key, out var v) ? v : null;
        }

        public IVariable CreateVariable<T>(string name)
        {
            return CreateVariable(name, typeof(T), null);
        }

        public IVariable CreateVariable<T>(string name, T value)
        {
            return CreateVariable(name, value, VariableModifiers.Decl);
        }

        public IVariable CreateVariable<T>(string name, T value, VariableModifiers modifiers)
        {
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            return CreateVariable(name, typeof(T), value, modifiers);
        }

        public IVariable CreateVariable(string name, Type type, object value)
        {
            return CreateVariable(name, type, value, VariableModifiers.Decl);
        }

        public IVariable CreateVariable(string name, Type type)
        {
            return CreateVariable(name, type, null, VariableModifiers.Decl);
        }

        public IVariable CreateVariable(string name, Type type, object value, VariableModifiers modifiers)
        {
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            if (type == null)
            {
                throw new ArgumentNullException(nameof(type));
            }

            KrlType.EnsureTypeIsSupported(type);

            var identifier = Identifiers.GetIdentifier(name);
            var variableKey = GetVariableKey(identifier);
            var variable = CreateVariableInternal(type, identifier, variableKey, value, modifiers);
            // The variable is built before the key is checked, so a name that is already taken
            // throws only after creation and leaves no trace in the document.
            if (variables.TryAdd(variableKey, variable))
            {
                AttachEvents(variable, true);
                // Adding to the document opens its own transaction only if none is active.
                AddToDocument(variable);
                return variable;
            }
            else
            {
                throw new InvalidOperationException("A variable with name " + name + " already exists.");
            }
        }

        /// <summary>
        /// Creates a transaction to ensure that the data model changes are only commited one time.
        /// </summary>
        /// <returns>The transaction instance.</returns>
        /// <exception cref="InvalidOperationException">
        /// If the source is read only
        /// </exception>
        public ITransaction CreateTransaction()
        {
            logger.Trace(
                "Thread {0} wants to get the refresh lock. ( CreateTransaction({1}) )",
                Thread.CurrentThread.ManagedThreadId,
                Module.Name);
            // The refresh lock is held past this method for the lifetime of the top-level
            // transaction and is released only in OnTransactionClosed; Monitor is reentrant, so
            // the same thread may nest calls here.
            Monitor.Enter(refreshLock);
            logger.Trace(
                "Thread {0} got the refresh lock. ( CreateTransaction({1}) )",
                Thread.CurrentThread.ManagedThreadId,
                Module.Name);
            // A nested request releases the reentrant acquisition taken above and returns a child
            // of the active transaction; the outer acquisition still holds the lock.
            if (CurrentTransaction != null)
            {
                Monitor.Exit(refreshLock);
                logger.Trace(
                    "Thread {0} released the refresh lock.( CreateTransaction({1}) )",
                    Thread.CurrentThread.ManagedThreadId,
                    Module.Name);

                return CurrentTransaction.CreateTransaction();
            }

            IKrlSource source;
            try
            {
                source = EnsureSourceInitialized();
                if (source.IsReadOnly)
                {
                    throw new InvalidOperationException(
                        "The source '" + source.Name + "' of the module '" + Module.Name + "' is read only.");
                }
            }
            catch
            {
                // Every failure before the transaction exists must release the lock here, because
                // no Closed handler is attached yet to release it later.
                Monitor.Exit(refreshLock);
                throw;
            }

            // From here the lock stays taken; OnTransactionClosed must run on this thread, because
            // Monitor.Exit throws on a thread that does not hold the lock.
            CurrentTransaction = new DocumentTransaction(Document);
            CurrentTransaction.Closed += OnTransactionClosed;
            return CurrentTransaction;
        }

        /// <summary>Gets the module.</summary>
        /// <value>The module.</value>
        public IKrlModule Module { get; }

        /// <summary>Gets the source.</summary>
        /// <value>The source.</value>
        public IKrlSource Source => sourceProvider(Module);

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="ModuleVariables" /> should be refreshed on module
        /// change.
        /// </summary>
        /// <value>
        /// <c>true</c> if <see cref="ModuleVariables" /> should be refreshed on module change; otherwise, <c>false</c>
        /// .
        /// </value>
        public bool RefreshOnModuleChange
        {
            get => refreshOnModuleChange;
            set
            {
                if (value == refreshOnModuleChange)
                {
                    return;
                }

                refreshOnModuleChange = value;
                if (refreshOnModuleChange)
                {
                    Refresh();
                }
            }
        }

        /// <summary>Gets the document.</summary>
        /// <value>The document.</value>
        internal TextDocument Document => document;

        /// <summary>Gets or sets the current transaction.</summary>
        /// <value>The current transaction.</value>
        private DocumentTransaction CurrentTransaction { get; set; }

        /// <summary>Gets an existing transaction or creates a new one.</summary>
        /// <returns>An existing transaction or a new one.</returns>
        public ITransaction GetOrCreateTransaction()
        {
            var transaction = CurrentTransaction;
            return transaction ?? CreateTransaction();
        }

        #region Actions
        /// <summary>Refreshes the variables.</summary>
        public void Refresh()
        {
            // The flag stops reentrant refreshes on the same thread, for example a module change
            // raised during RefreshInternal. It is read outside the lock, so it is no guard
            // between threads.
            if (refreshing)
            {
                return;
            }

            logger.Trace("Thread {0} wants to refresh module {1}.", Thread.CurrentThread.ManagedThreadId, Module.Name);
            Monitor.Enter(refreshLock);
            logger.Trace("Thread {0} took lock for module {1}.", Thread.CurrentThread.ManagedThreadId, Module.Name);
            refreshing = true;
            try
            {
                // Each pass resets the counter before parsing, so a change counted during
                // RefreshInternal forces one more pass instead of being lost. The counter starts
                // at 1 so that the first Refresh always parses.
                while (moduleChanged != 0)
                {
                    // Interlocked.Exchange pairs with Interlocked.Increment in OnModuleChanged,
                    // which may run on another thread.
                    Interlocked.Exchange(ref moduleChanged, 0);
                    RefreshInternal();
                }
            }
            finally
            {
                // Makes sure access to document can be performed from other threads afterwards.
                Document.SetOwnerThread(ownerThread);
                Monitor.Exit(refreshLock);
                logger.Trace(
                    "Thread {0} released lock for module {1}.",
                    Thread.CurrentThread.ManagedThreadId,
                    Module.Name);
                refreshing = false;
            }
        }

        /// <summary>Gets the computed source text based on the changes.</summary>
        /// <returns>The computed source text based on the changes.</returns>
        internal string GetDocumentText()
        {
            // Before any source has been loaded the document is null, and so is the text.
            return Document == null ? null : Document.CreateSnapshot().Text;
        }

        /// <summary>Updates the variable in the source text.</summary>
        /// <param name="variable">The variable.</param>
        /// <exception cref="ArgumentNullException">
        /// variable is <c>null</c>.
        /// </exception>
        internal void UpdateVariable([NotNull] Variable variable)
        {
            if (variable == null)
            {
                throw new ArgumentNullException(nameof(variable));
            }

            // The location is looked up before any edit, so a variable without a location throws
            // before the document changes.
            var location = GetLocation(variable);
            var transaction = EnsureTransaction();
            try
            {
                // If the change resulted in new array members, make sure they are
                // added to the dictionary and document as well.
                UpdateMembers(variable);

                var oldSegment = location.GetVariableSegment();
                var oldCode = Document.GetText(oldSegment);
                var newCode = variable.ToCode();
                // When the text is unchanged, nothing is replaced and nothing is marked
                // uncommitted; the finally block still commits a transaction opened here.
                if (oldCode == newCode)
                {
                    return;
                }

                // The offset is read before Replace, because the segment does not describe the new
                // text afterwards.
                var offset = oldSegment.Offset;
                Document.Replace(oldSegment, newCode);
                // The stored location covers the declaration text only; for example, new code of
                // 12 characters at offset 40 is recorded as 40 to 52.
                SetLocation(variable, DocumentLocation.ForOffset(Document, offset, offset + newCode.Length));
                HasUncommittedChanges = true;
            }
            finally
            {
                transaction?.Commit();
            }
        }
        #endregion

        /// <summary>Computes the variables modifier values from the declaration.</summary>
        /// <param name="declaration">The declaration.</param>
        /// <returns>The <see cref="VariableModifiers" /> as extracted from the declaration.</returns>
        protected VariableModifiers ComputeModifiersFromDeclaration(IKrlDeclaration declaration)
        {
            if (!(declaration is IVariableDeclaration variableDeclaration))
            {
                return VariableModifiers.None;
            }

            // The modifiers combine as flags; for example, a global constant declared with DECL
            // holds Decl, Global and Const at once.
            var modifiers = variableDeclaration.Decl ? VariableModifiers.Decl : VariableModifiers.None;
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

        #region IDisposable Support
        /// <summary>Is it already disposed?.</summary>
        private bool disposed;

        /// <summary>Dispose the instance.</summary>
        public void Dispose()
        {
            // Do not change this code.
            // Put cleanup code in Dispose(bool disposing)-method.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>Dispose the instance.</summary>
        /// <param name="disposing">A value indicating whether cleanup functions should be called.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                // Disposing unsubscribes from the module first, so no refresh can refill the
                // dictionary while it is being cleared.
                Module.Changed -= OnModuleChanged;

                foreach (var variable in variables.Values)
                {
                    AttachEvents(variable, false);
                }

                // Stored locations and the document are kept; only the variables are cleared.
                variables.Clear();
            }

            disposed = true;
        }
        #endregion

        #region Helper
        /// <summary>Determines whether the specified type is an array.</summary>
        /// <param name="type">The type.</param>
        /// <returns><c>true</c> if the specified type is an array; otherwise, <c>false</c>.</returns>
        private static bool IsArray(Type type)
        {
            if (type.IsArray)
            {
                return true;
            }

            // Strings count as arrays because a string is stored as a character array.
            return type == typeof(string);
        }

        /// <summary>Gets the source from the module and instantiates a new one if it was null.</summary>
        /// <param name="module">The module.</param>
        /// <returns>The source.</returns>
        private static IKrlSource GetSource(IKrlModule module)
        {
            return module.DatFile?.GetSource() ?? new InMemorySource(module);
        }

        /// <summary>
        /// Attaches or detaches the events from the perspective of the <see cref="ModuleVariables" />
        /// </summary>
        /// <param name="variable">The variable.</param>
        /// <param name="attach">
        /// <c>true</c> if events should be attached; <c>false</c> if events should be detached.
        /// </param>
        private void AttachEvents(Variable variable, bool attach)
        {
            if (attach)
            {
                variable.Changed += OnVariableChanged;
                if (variable is ArrayVariable arrayVariable)
                {
                    arrayVariable.MemberRemoved += OnMemberRemoved;
                }
            }
            else
            {
                variable.Changed -= OnVariableChanged;
                if (variable is ArrayVariable arrayVariable)
                {
                    arrayVariable.MemberRemoved -= OnMemberRemoved;
                }
            }
        }

        /// <summary>
        /// Creates the variable and the appropriate type (e.g. <see cref="ArrayVariable" /> or
        /// <see cref="Variable" />).
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="identifier">The identifier.</param>
        /// <param name="variableKey">The variable key in the dictionary.</param>
        /// <param name="value">The initial value.</param>
        /// <param name="modifiers">The modifiers.</param>
        /// <returns>
        /// a new instance of <see cref="Variable" /> with given type, name and value.
        /// </returns>
        private Variable CreateVariableInternal(
            Type type,
            IKrlIdentifierReference identifier,
            string variableKey,
            object value,
            VariableModifiers modifiers)
        {
            object EnsureCorrectValue(object theValue)
            {
                if (theValue is Enum enumValue)
                {
                    return KrlEnum.FromEnum(enumValue);
                }

                // An empty string value becomes a single space.
                if (theValue is string && (string)theValue == string.Empty)
                {
                    return " ";
                }

                // Strings that are not empty, and other values, pass through unchanged.
                return value;
            }

            var krlType = KrlType.FromType(type, value);
            // An indexed name such as "A[2]" creates a single member; an index that is not a
            // constant integer is kept as null.
            if (identifier.HasIndices())
            {
                var indices = identifier.Indices.Select(
                    x =>
                    {
                        return x.TryGetConstantInteger(out var constValue) ? constValue : new int?();
                    });

                var member = new ArrayMemberVariable(variableKey, indices.ToArray());
                member.ChangeType(krlType);
                member.ChangeValue(EnsureCorrectValue(value));

                return member;
            }

            if (IsArray(type))
            {
                var variable = new ArrayVariable(variableKey);
                variable.ChangeModifiers(modifiers);
                variable.ChangeType(krlType);
                variable.ChangeValue(EnsureCorrectValue(value));

                return variable;
            }

            var v = new Variable(variableKey);
            v.ChangeModifiers(modifiers);
            v.ChangeType(krlType);
            v.ChangeValue(EnsureCorrectValue(value));

            return v;
        }

        /// <summary>Called when a member from the array was removed.</summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The <see cref="MemberRemovedEventArgs" /> instance containing the event data.</param>
        private void OnMemberRemoved(object sender, MemberRemovedEventArgs e)
        {
            // A removed array member is also removed from the text, inside its own transaction if
            // none is active.
            RemoveVariable(e.Member.Name);
        }

        /// <summary>Makes sure the source is initialized either by returning the current source.</summary>
        /// <exception cref="InvalidOperationException">
        /// No source creator was found to create the new source.
        /// or
        /// The source creator did not create a source.
        /// or
        /// The created source did not match the provided source.
        /// </exception>
        /// <returns>The source.</returns>
        private IKrlSource EnsureSourceInitialized()
        {
            var source = Source;
            if (source != null)
            {
                return source;
            }

            if (sourceCreator == null)
            {
                throw new InvalidOperationException(
                    "No source creator was specified for the module " + Module.Name);
            }

            var newSource = sourceCreator(Module);
            if (newSource == null)
            {
                throw new InvalidOperationException(
                    "The source creator did not create a source for the module " + Module.Name);
            }

            // The provider must now return the same source, because later reads and writes go
            // through Source and not through the created object.
            if (!Equals(newSource, sourceProvider(Module)))
            {
                throw new InvalidOperationException(
                    "The created source did not match the provided source.");
            }
            
            // An empty or whitespace source starts as a bare DEFDAT/ENDDAT frame named after the
            // module, so new declarations have an ENDDAT to be placed before.
            var text = string.IsNullOrWhiteSpace(newSource.Text) ? "DEFDAT " + Module.Name + "\r\nENDDAT" : newSource.Text;
            document = new TextDocument(text);
            var insertionOffset = Document.IndexOf("ENDDAT", 0, Document.TextLength, StringComparison.OrdinalIgnoreCase);
            // An anchor keeps the insertion point on ENDDAT as earlier text is inserted or
            // removed; a plain offset would drift.
            insertionAnchor = Document.CreateAnchor(insertionOffset);
            return newSource;
        }

        /// <summary>Update the members of an array variable.</summary>
        /// <param name="variable">The variable.</param>
        private void UpdateMembers(Variable variable)
        {
            if (variable is ArrayVariable arrayVariable)
            {
                foreach (var member in arrayVariable.ArrayMembers)
                {
                    // Only members that are not yet in the dictionary are added and subscribed, so
                    // members that already exist are not written twice.
                    if (variables.TryAdd(member.Name, member))
                    {
                        AttachEvents(member, true);
                        AddToDocument(member);
                    }
                }
            }
        }

        /// <summary>Adds a variable to the source text using the insertion index.</summary>
        /// <param name="variable">The variable.</param>
        private void AddToDocument(Variable variable)
        {
            var transaction = EnsureTransaction();
            try
            {
                AddWithoutUpdate(variable);
                if (variable is ArrayVariable arrayVariable)
                {
                    foreach (var member in arrayVariable.ArrayMembers)
                    {
                        if (variables.TryAdd(member.Name, member))
                        {
                            AttachEvents(member, true);
                        }
                    }
                }
            }
            finally
            {
                transaction?.Commit();
            }
        }

        /// <summary>
        /// Adds a variable to the document without performing an update of the variables dictionary like the
        /// <see cref="AddToDocument" /> method does.
        /// </summary>
        /// <param name="variable">The variable.</param>
        private void AddWithoutUpdate(Variable variable)
        {
            // Text inserted at the anchor offset places the declaration before ENDDAT, and the
            // anchor moves past it for the next insertion.
            var offset = insertionAnchor.Offset;
            var newVariableSource = variable.ToCode();
            // A newline follows the declaration, but the recorded location spans only the
            // declaration itself.
            Document.Insert(offset, newVariableSource + Environment.NewLine);
            HasUncommittedChanges = true;
            var location = DocumentLocation.ForOffset(Document, offset, offset + newVariableSource.Length);
            SetLocation(variable, location);

            // Array members follow their array, each on its own line, in the order of
            // ArrayMembers.
            if (variable is ArrayVariable arrayVariable)
            {
                foreach (var member in arrayVariable.ArrayMembers)
                {
                    AddWithoutUpdate(member);
                }
            }
        }

        /// <summary>
        /// Computes the value for an expression with the specified expected type.
        /// </summary>
        /// <param name="declaration">The declaration.</param>
        /// <param name="expectedType">The type of the variable.</param>
        /// <returns>The value for the declaration with the specified type.</returns>
        private object ComputeValue([NotNull] IKrlDeclaration declaration, [NotNull] IKrlType expectedType)
        {
            if (declaration == null)
            {
                throw new ArgumentNullException(nameof(declaration));
            }

            if (expectedType == null)
            {
                throw new ArgumentNullException(nameof(expectedType));
            }

            // Enum values are read as their text, since no generic read is made for the Enum base
            // type.
            if (expectedType.ManagedType == typeof(Enum))
            {
                return declaration.GetDataValue<string>();
            }

            var methods = typeof(DataModelExtensions).GetMethods();
            var methodName = nameof(DataModelExtensions.GetDataValue);
            // The first public method named GetDataValue is taken, so a second overload with that
            // name could be chosen instead.
            var getDataValueMethod = methods.First(m => m.Name == methodName);
            var genericGetDataValueMethod = getDataValueMethod.MakeGenericMethod(expectedType.ManagedType);
            // The instance is passed as the target although the method is static, so the target is
            // ignored and the declaration is its only argument.
            var result = genericGetDataValueMethod.Invoke(this, new object[] { declaration });

            return result;
        }

        /// <summary>Computes the variable key.</summary>
        /// <param name="name">The name.</param>
        /// <returns>the variable key.</returns>
        private string ComputeVariableKey(string name)
        {
            var identifierReference = Identifiers.GetIdentifier(name);
            return GetVariableKey(identifierReference);
        }

        /// <summary>
        /// Creates a new transaction unless a transaction is already active (then <c>null</c> is returned).
        /// </summary>
        /// <returns>A transaction or <c>null</c>.</returns>
        private ITransaction EnsureTransaction()
        {
            // A null result means an outer transaction already exists on this thread, so callers commit only what
            // they created; nested edits are written out once, when the outermost transaction
            // closes.
            return CurrentTransaction != null && Monitor.IsEntered(refreshLock) ? null : CreateTransaction();
        }

        /// <summary>Gets the document location for the specified variable.</summary>
        /// <param name="variable">The variable.</param>
        /// <exception cref="InvalidOperationException">The location can't be found.</exception>
        /// <exception cref="ArgumentNullException">variable is <c>null</c>.</exception>
        /// <returns>The document location.</returns>
        private DocumentLocation GetLocation([NotNull] Variable variable)
        {
            if (variable == null)
            {
                throw new ArgumentNullException(nameof(variable));
            }

            if (variableLocations.TryGetValue(variable, out var location))
            {
                return location;
            }

            throw new InvalidOperationException("The location for the variable " + variable.Name + " could nor be found.");
        }

        /// <summary>
        /// Gets the variable key.
        /// </summary>
        /// <param name="identifierReference">The expression.</param>
        /// <returns>The key in the dictionary.</returns>
        private string GetVariableKey(IKrlIdentifierReference identifierReference)
        {
            // only simple identifier like "IDENTIFIER"
            if (identifierReference.Indices.Count <= 0)
            {
                return identifierReference.Name;
            }

            // maybe an incomplete array access like "MY_ARRAY_OF_STRUCTS[2]" or even the whole
            // array
            if (identifierReference.Indices[0] == null)
            {
                return identifierReference.Name;
            }

            // "ARRY_OF_STRUCT[1,2].B[3]"
            return identifierReference.ToKrl();
        }

        /// <summary>
        /// Called when module variables or module changed.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="KrlModuleChangedEventArgs" /> instance containing the event data.</param>
        private void OnModuleChanged(object sender, KrlModuleChangedEventArgs e)
        {
            // The change is always counted, even while refreshing is off, so a later Refresh still
            // sees that the module changed.
            Interlocked.Increment(ref moduleChanged);
            if (RefreshOnModuleChange)
            {
                Refresh();
            }
        }

        /// <summary>Called when a transaction closes.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        /// <exception cref="InvalidOperationException">
        /// The source of the module variables is read only.
        /// </exception>
        private void OnTransactionClosed(object sender, EventArgs e)
        {
            // The transaction is cleared before the source is written, so handlers raised by
            // writing Source.Text can start a new transaction.
            CurrentTransaction.Closed -= OnTransactionClosed;
            CurrentTransaction = null;
            if (HasUncommittedChanges)
            {
                // The snapshot is taken while the lock is still held, so edits by other threads
                // after the release cannot enter this write.
                var snapshot = Document.CreateSnapshot();
                logger.Trace(
                    "Thread {0} released the refresh lock. ( OnTransactionClosed({1}) )",
                    Thread.CurrentThread.ManagedThreadId,
                    Module.Name);
                // The lock is released before Source.Text is assigned; a module change raised by
                // that write can then refresh on another thread without blocking on this one.
                Monitor.Exit(refreshLock);
                // On a read-only source this throws with HasUncommittedChanges still true, so the
                // pending edits are written with the next transaction that closes.
                if (Source.IsReadOnly)
                {
                    throw new InvalidOperationException(
                        "The source of the module variables is read only.");
                }

                Source.Text = snapshot.Text;
                HasUncommittedChanges = false;
                logger.Trace(
                    "Thread {0} committed transaction. ( OnTransactionClosed({1}) )",
                    Thread.CurrentThread.ManagedThreadId,
                    Module.Name);
            }
            else
            {
                Monitor.Exit(refreshLock);
                logger.Trace(
                    "Thread {0} released the refresh lock. ( OnTransactionClosed({1}) )",
                    Thread.CurrentThread.ManagedThreadId,
                    Module.Name);
                logger.Trace(
                    "Thread {0} closed transaction without change. ( OnTransactionClosed({1}) )",
                    Thread.CurrentThread.ManagedThreadId,
                    Module.Name);
            }
        }

        /// <summary>Called when a variable changed.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="VariableEventArgs" /> instance containing the event data.</param>
        private void OnVariableChanged(object sender, VariableEventArgs e)
        {
            var variable = (Variable)sender;
            UpdateVariable(variable);
        }

        /// <summary>Refreshes the array initializations.</summary>
        /// <param name="arrayInitialization">The array initialization.</param>
        /// <param name="existing">The existing index mapping.</param>
        private void RefreshArrayInitializations(
            ArrayInitialization arrayInitialization,
            Dictionary<string, Variable> existing)
        {
            // An initialization for an array that is not declared in this module is skipped.
            if (!TryGetArrayVariable(arrayInitialization, out var arrayVariable))
            {
                return;
            }

            var variableKey = GetVariableKey(arrayInitialization.IdentifierReference);

            Variable variable;
            if (existing.TryGetValue(variableKey, out var v))
            {
                variable = v;
                existing.Remove(variableKey);
            }
            else
            {
                variable = new ArrayMemberVariable(
                    variableKey,
                    arrayInitialization.Indices.ToArray());
                AttachEvents(variable, true);
            }

            var type = KrlType.FromDeclaration(arrayInitialization);
            SetLocation(variable, DocumentLocation.FromNode(Document, arrayInitialization));
            variable.ChangeType(type);
            variable.ChangeValue(ComputeValue(arrayInitialization, type));

            // TryAdd ignores the member when its key is already present, but the member is still
            // added to the array below.
            variables.TryAdd(variableKey, variable);

            arrayVariable.AddMember(variable);
        }

        /// <summary>Try to get the <see cref="ArrayVariable" /> for the specified array initialisation.</summary>
        /// <param name="arrayInitialization">The array initialization.</param>
        /// <param name="arrayVariable">The array variable.</param>
        /// <returns><c>true</c> if the <see cref="ArrayVariable" /> was found; otherwise, <c>false</c>.</returns>
        private bool TryGetArrayVariable(ArrayInitialization arrayInitialization, out ArrayVariable arrayVariable)
        {
            arrayVariable = null;
            if (variables.TryGetValue(arrayInitialization.ArrayName, out var v))
            {
                arrayVariable = v as ArrayVariable;
            }

            return arrayVariable != null;
        }

        /// <summary>Refreshes the variables.</summary>
        private void RefreshInternal()
        {
            // create index mapping by name to reuse existing variables and keeping
            // track of variables that were removed
            var existing = variables.ToDictionary(x => x.Key, x => x.Value, StringComparer.OrdinalIgnoreCase);
            // The dictionary is rebuilt from scratch; any declaration not found again during
            // parsing stays out of it.
            variables.Clear();

            var sourceText = GetSourceText();
            document = new TextDocument(sourceText);
            var arrayInitializations = new List<ArrayInitialization>();
            IsPublic = Module.DeclarationList.Public;

            foreach (var declaration in Module.DeclarationList)
            {
                if (declaration is IVariableDeclaration variableDeclaration)
                {
                    RefreshVariableDeclaration(variableDeclaration, existing);
                }
                else
                {
                    if (declaration is ArrayInitialization arrayInitialization)
                    {
                        arrayInitializations.Add(arrayInitialization);
                    }
                }
            }

            // array initialization should be performed after variable declaration. Cause:
            // people constantly mix up public variable declarations with variable initializations.
            // Even in the official documentation there are cases where variable declarations are EDS'd
            // while the array initialization appears somewhere later in the DAT file:
            // DEFDAT MADA2D
            // INT MADA2D[7,2]
            // DECL INT MADA2D_T1, MADA2D_T2
            // MADA2D[4,1]=MADA2D_T1....
            // ENDDAT
            foreach (var arrayInitialization in arrayInitializations)
            {
                RefreshArrayInitializations(arrayInitialization, existing);
            }

            // Everything that is removed -> invalid
            foreach (var variable in existing.Values)
            {
                variable.IsValid = false;
            }

            // Insertion index must be computed after everything has been initialized
            var insertionOffset = ComputeInsertionOffset();
            insertionAnchor = Document.CreateAnchor(insertionOffset);
        }

        /// <summary>Gets the source text of the underlying source.</summary>
        /// <exception cref="InvalidOperationException">If the source is not available.</exception>
        /// <returns>The source text.</returns>
        private string GetSourceText()
        {
            var source = Source;
            if (source == null)
            {
                throw new InvalidOperationException(
                    "No krl source available");
            }

            return source.Text;
        }

        /// <summary>Computes the insertion offset.</summary>
        /// <returns>The index where a variable declaration should be inserted.</returns>
        private int ComputeInsertionOffset()
        {
            if (Module.HasDatFile())
            {
                // With a DAT file, the ENDDAT line and column from the parsed declaration list are
                // turned into an offset in the new document.
                return Document.GetOffset(
                    Module.DeclarationList.EndDat.Line,
                    Module.DeclarationList.EndDat.Column);
            }

            // Without a DAT file, an empty document inserts at 0; otherwise the first ENDDAT,
            // matched case-insensitively, is used.
            return Document.TextLength == 0
                       ?
                       0
                       :
                       Document.IndexOf(
                           "ENDDAT",
                           0,
                           Document.TextLength,
                           StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Refreshes the variable declaration.</summary>
        /// <param name="variableDeclaration">The variable declaration.</param>
        /// <param name="existing">The existing.</param>
        private void RefreshVariableDeclaration(
            IVariableDeclaration variableDeclaration,
            Dictionary<string, Variable> existing)
        {
            foreach (var id in variableDeclaration.GetIds())
            {
                var key = id.Name;
                var type = KrlType.FromDeclaration(variableDeclaration);

                Variable variable;
                if (existing.TryGetValue(key, out var v))
                {
                    variable = v;
                    existing.Remove(key);
                    if (variable is ArrayVariable arrayVariable)
                    {
                        // A reused array drops its old members here, because the array
                        // initializations re-add them after all declarations are read.
                        arrayVariable.ClearMembers();
                    }
                }
                else
                {
                    // A new instance subscribes here, while reused instances keep the subscription
                    // they already have.
                    variable = id.IsArrayAccess ? new ArrayVariable(key, id.Indices.ToArray()) : new Variable(key);
                    AttachEvents(variable, true);
                }

                SetLocation(variable, DocumentLocation.FromNode(Document, id));
                variable.ChangeModifiers(ComputeModifiersFromDeclaration(variableDeclaration));
                variable.ChangeType(type);

                // A declaration without an initializer gets a null value instead of a parsed one.
                var value = variableDeclaration.Constant == null ? null : ComputeValue(variableDeclaration, type);
                variable.ChangeValue(value);
                // TryAdd keeps the first entry when a name is declared twice; later duplicates
                // only update their shared instance.
                variables.TryAdd(key, variable);
            }
        }

        /// <summary>Removes the array members.</summary>
        /// <param name="v">The variable.</param>
        private void RemoveArrayMembers(Variable v)
        {
            if (!(v is ArrayVariable a) || a.ArrayMembers == null)
            {
                return;
            }

            foreach (var member in a.ArrayMembers)
            {
                // Members are also detached when they were not in the dictionary, because they may
                // still carry this instance's handlers.
                if (variables.TryRemove(member.Name, out var removed))
                {
                    AttachEvents(removed, false);
                }

                AttachEvents(member, false);
                RemoveFromDocument(member);
            }
        }

        /// <summary>Removes the variable from the document.</summary>
        /// <param name="removedVariable">The removed variable.</param>
        private void RemoveFromDocument(Variable removedVariable)
        {
            var transaction = EnsureTransaction();
            try
            {
                var location = GetLocation(removedVariable);
                // The two flags make the removed segment wider than the declaration itself, so
                // that removing a variable leaves no empty line behind.
                Document.Remove(location.GetVariableSegment(true, true));
                HasUncommittedChanges = true;
                // Once removed from the text, the variable is marked invalid, the same as
                // variables that disappear during a refresh.
                removedVariable.IsValid = false;
            }
            finally
            {
                transaction?.Commit();
            }
        }

        /// <summary>Sets the document location for the specified variable.</summary>
        /// <param name="variable">The variable.</param>
        /// <param name="location">The location.</param>
        /// <exception cref="ArgumentNullException">variable is <c>null</c></exception>
        private void SetLocation([NotNull] Variable variable, DocumentLocation location)
        {
            if (variable == null)
            {
                throw new ArgumentNullException(nameof(variable));
            }

            variableLocations[variable] = location;
        }
        #endregion
    }
}
