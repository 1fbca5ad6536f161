/*
 * Keeps the list of watch entries shown to the user, persists their descriptions, and keeps their
 * values in step with an IVariableWatcher. Each entry is a VariableReference held both in an
 * ordered list and in a dictionary keyed by name and path. Several entries for the same data
 * therefore share one watcher subscription: the watcher is told to add an identifier only when it
 * is first seen, and to remove it when its last entry goes. Entries are loaded lazily from
 * persistence on first access to Variables. Watcher change events are fanned out to every matching
 * entry. Each entry is typed as expression, signal or plain variable by consulting the KRL model,
 * and the types are recomputed once the model finishes loading.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Windows;
using BelneVel.Debugging.CodeCompletion;
using BelneVel.Debugging.Watch;
using BelneVel.Krl2.Contracts;
using BelneVel.OnlineServicesFacade;
using JetBrains.Annotations;
using BelneVel.Contracts.DataAccess;

namespace BelneVel.Debugging
{
    public class KrlVariableService : IVariableService
    {
        private readonly Func<string> getCurrentModulePath;

        /// <summary>
        /// May be null; then Model stays null, and names that are not expressions fall back to
        /// VariableType.None through the catch in GetType.
        /// </summary>
        private readonly Func<ILazyLoadingModel> krlModelFactory;
        private readonly IVariableDescriptionPersistence persistence;

        /// <summary>
        /// Read-only view over variableList, handed out by Variables so callers see additions and
        /// removals but cannot change the list themselves.
        /// </summary>
        private readonly ReadOnlyCollection<VariableReference> readOnlyVariables;
        /// <summary>
        /// Maps each name/path identifier to every entry watching it; when its last entry is
        /// removed, the emptied list is left in place and reused by a later add.
        /// </summary>
        private readonly Dictionary<DataIdentifier, IList<VariableReference>> variableDictionary;
        private readonly List<VariableReference> variableList;
        private readonly IVariableWatcher variableWatcher;

        /// <summary>
        /// Zero-width lookahead that matches wherever one of / - : " = &gt; &lt; ( ) + * follows,
        /// so any name containing one of these characters counts as an expression; for example
        /// "a+1" matches, while "COUNTER" does not.
        /// </summary>
        private static readonly System.Text.RegularExpressions.Regex ExpressionRegex = new System.Text.RegularExpressions.Regex(@"(?=/|-|:|""|=|>|<|\(|\)|\+|\*)",
             System.Text.RegularExpressions.RegexOptions.Compiled);

        /// <summary>
        /// Initializes a new instance of the <see cref="KrlVariableService"/> class.
        /// </summary>
        /// <param name="watcher">The watcher.</param>
        /// <param name="persistence">Provide loading and saving of watch variables.</param>
        /// <param name="krlModelFactory">Model factory for createing intellisense for KRL code</param>
        public KrlVariableService([NotNull] IVariableWatcher watcher, [NotNull] IVariableDescriptionPersistence persistence, Func<ILazyLoadingModel> krlModelFactory, Func<string> getCurrentModulePath)
        {
            // Only watcher and persistence are checked; the model factory and the module path
            // delegate are accepted as given.
            if (watcher == null)
                throw new ArgumentNullException("watcher");

            if (persistence == null)
                throw new ArgumentNullException("persistence");

            variableList = new List<VariableReference>();
            variableDictionary = new Dictionary<DataIdentifier, IList<VariableReference>>();
            readOnlyVariables = new ReadOnlyCollection<VariableReference>(variableList);

            this.persistence = persistence;
            this.krlModelFactory = krlModelFactory;
            this.getCurrentModulePath = getCurrentModulePath;

            variableWatcher = watcher;
            // From here on, every watcher update is routed through OnVariablesChanged to the
            // entries that match it.
            variableWatcher.VariablesChanged += OnVariablesChanged;
        }

        public event EventHandler<VariableServiceEventArgs> VariablesRemoved;

        public event EventHandler<VariableServiceEventArgs> VariablesChanged;

        public event EventHandler<VariableServiceEventArgs> VariablesAdded;

        public IList<VariableReference> Variables
        {
            get
            {
                // Loading is deferred to the first read of Variables, and that includes the read
                // inside Save.
                if (!loaded)
                    Load();
                return readOnlyVariables;
            }
        }

        public VariableReference AddVariable(VariableDescription variableDescription)
        {
            // A single add saves and raises VariablesAdded for that one entry immediately.
            return AddVariableInternal(variableDescription, true, true);
        }

        #region RemoveVariables

        public void ClearVariables(bool save)
        {
            // Snapshot first, because RemoveVariableInternal removes from variableList while the
            // loop runs; entries are removed silently, and one VariablesRemoved event carries the
            // whole batch after the optional save.
            var list = variableList.ToList();
            foreach (VariableReference item in list)
                RemoveVariableInternal(item, false, false);
            if (save)
                Save();
            RaiseVariablesRemoved(list);
        }

        public void RemoveVariable(VariableReference variable)
        {
            RemoveVariableInternal(variable, true, true);
        }

        #endregion

        #region Start/stop

        /// <summary>
        /// Starts the variable watcher and creates the KRL model.
        /// </summary>
        public void Start()
        {
            if (variableWatcher != null) variableWatcher.Start();
            // Each Start asks the factory for a fresh model and assigns it through the setter,
            // which registers the loaded callback that retypes entries.
            if (krlModelFactory != null) Model = krlModelFactory();
        }

        /// <summary>
        /// Gets the KRL model for coding colompletion.
        /// </summary>
        /// <value>The KRL model object.</value>
        public ILazyLoadingModel Model
        {
            get
            {
                // The lazy path assigns the field directly, so a model created here has no loaded
                // callback; only the setter used by Start registers one.
                if (model == null && krlModelFactory != null)
                    model = krlModelFactory();
                return model;
            }
            private set
            {
                model = value;
                if (model != null)
                    model.RegisterLoadedCallback((lazyLoading, userState) => OnModelLoaded(lazyLoading, userState), null);
            }
        }

        /// <summary>
        /// Stop the variable watcher
        /// </summary>
        public void Stop()
        {
            if (variableWatcher != null) variableWatcher.Stop();
        }

        #endregion

        /// <summary>
        /// Returns a CodeCompletion provider
        /// </summary>
        public ICodeCompletionProvider CompletionProvider
        {
            get
            {
                // Created once on first use, with whatever Model returns at that moment; a later
                // Start that replaces Model does not rebuild it.
                return completionProvider ?? (completionProvider = new CodeCompletionProvider(Model, DispatcherProxy.Current, getCurrentModulePath));
            }
        }

        private CodeCompletionProvider completionProvider;

        private bool loaded;

        private ILazyLoadingModel model;

        public IList<VariableReference> AddVariableRange(IEnumerable<VariableDescription> variableDescriptions)
        {
            var result = new List<VariableReference>();
            // ToArray snapshots the input before any entry is added; entries are added without a
            // per-item save or event, and then one save and one VariablesAdded follow for the
            // whole batch.
            foreach (var description in variableDescriptions.ToArray())
            {
                var addedVariable = AddVariableInternal(description, false, false);
                result.Add(addedVariable);
            }

            Save();
            RaiseVariablesAdded(result);
            return result;
        }

        public void Save()
        {
            try
            {
                // Writes the descriptions of all entries in list order; reading through Variables
                // first loads the persisted entries if that has not happened yet. Write failures
                // are logged here and are not passed on to the caller.
                persistence.Write(Variables.Select(x => x.Description).ToList());
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
            }
        }

        public VariableDescription CreateVariableDescription(string name, string path)
        {
            return new VariableDescription(name, path);
        }

        private VariableReference AddVariableInternal(VariableDescription variableDescription, bool raise, bool save)
        {
            var identifier = new DataIdentifier(variableDescription.Name, variableDescription.Path);
            // A new entry starts as NotInitialized until the watcher reports a value, unless
            // AddVariableToLists copies the state of an existing entry with the same identifier.
            var result = new VariableReference(variableDescription, this) { State = VariableState.NotInitialized };
            result.Type = GetType(variableDescription);
            AddVariableToLists(identifier, result);
            if (save)
                Save();
            if (raise)
                RaiseVariablesAdded(new[] { result });
            return result;
        }

        private void AddVariableToLists(DataIdentifier identifier, VariableReference variableReference)
        {
            variableList.Add(variableReference);
            IList<VariableReference> variablesWithSameName;
            if (!variableDictionary.TryGetValue(identifier, out variablesWithSameName))
            {
                variablesWithSameName = new List<VariableReference>();
                variableDictionary[identifier] = variablesWithSameName;
            }
            else
            {
                // A second entry for data already being watched takes over the first entry's
                // state, error and value, so it shows the current reading at once instead of
                // waiting for the next watcher update.
                var first = variablesWithSameName.FirstOrDefault();
                if (first != null)
                {
                    variableReference.State = first.State;
                    variableReference.ErrorDescription = first.ErrorDescription;
                    variableReference.Value = first.Value;
                }
            }
            variablesWithSameName.Add(variableReference);
            // This guard keeps one watcher subscription per identifier, however many entries share
            // it.
            if (!variableWatcher.Contains(identifier))
                variableWatcher.AddVariable(identifier);
        }

        public VariableReference ChangeVariable(VariableReference variableValue, VariableDescription description)
        {
            // Removal must come first: RemoveVariableInternal builds the identifier from the
            // entry's current description, so it has to run before ChangeVariableInternal replaces
            // that description. No remove or add event is raised; the whole change is reported as
            // VariablesChanged.
            RemoveVariableInternal(variableValue, false, false);
            return ChangeVariableInternal(variableValue, description);
        }

        private VariableReference ChangeVariableInternal(VariableReference variableReference, VariableDescription newDescription)
        {
            var identifier = new DataIdentifier(newDescription.Name, newDescription.Path);
            variableReference.Description = newDescription;
            variableReference.Type = GetType(newDescription);
            AddVariableToLists(identifier, variableReference);
            Save();
            // By this point the save has already happened; exceptions from handlers are logged
            // instead of reaching the caller.
            try { RaiseVariablesChanged(new[] { variableReference }); }
            catch (Exception ex) { DebugLogger.WriteError(ex); }
            return variableReference;
        }

        protected virtual void RaiseVariablesAdded(IList<VariableReference> added)
        {
            var handler = VariablesAdded;
            if (handler != null)
                handler(this, new VariableServiceEventArgs(added));
        }

        protected virtual void RaiseVariablesChanged(IList<VariableReference> changed)
        {
            var handler = VariablesChanged;
            if (handler != null)
                handler(this, new VariableServiceEventArgs(changed));
        }

        protected virtual void RaiseVariablesRemoved(IList<VariableReference> removed)
        {
            var handler = VariablesRemoved;
            if (handler != null)
                handler(this, new VariableServiceEventArgs(removed));
        }

        private VariableType GetType(VariableDescription variableDescription)
        {
            try
            {
                // Order matters here. The expression test needs no model and runs first. Only
                // names without operator characters are looked up among the signal declarations of
                // all modules, compared case-insensitively. Any exception, including one caused by
                // a null Model, yields VariableType.None, which OnModelLoaded can later correct.
                if (ExpressionRegex.IsMatch(variableDescription.Name))
                    return VariableType.Expression;
                if (GetDeclarations<IKrlSignalDeclaration>(Model.Model).Any(s => s.Identifier.Name.Equals(variableDescription.Name, StringComparison.InvariantCultureIgnoreCase)))
                    return VariableType.Signal;
                else
                    return VariableType.Variable;
            }
            catch
            {
                return VariableType.None;
            }
        }

        private void Load()
        {
            // Set before reading, so if Read throws, later accesses to Variables do not try again.
            loaded = true;
            var variableDescriptors = persistence.Read();
            foreach (VariableDescription descriptor in variableDescriptors)
            {
                var identifier = new DataIdentifier(descriptor.Name, descriptor.Path);
                var watchVariable = new VariableReference(descriptor, this) { State = VariableState.NotInitialized };
                watchVariable.Type = GetType(descriptor);
                // Entries loaded from persistence raise no VariablesAdded event and trigger no
                // save.
                AddVariableToLists(identifier, watchVariable);
            }
        }

        private void OnModelLoaded(ILazyLoadingModel lazyLoading, object userState)
        {
            // Retypes every entry once the model has loaded, since types computed earlier may have
            // fallen back to None or Variable.
            foreach (VariableReference variable in Variables)
            {
                variable.Type = GetType(variable.Description);
            }
        }

        private void OnVariablesChanged(object sender, VariablesChangedEventArgs e)
        {
            // Each reported value updates every entry that shares its identifier; values for
            // identifiers with no entries are ignored.
            foreach (DataValue value in e.ChangedVariables)
            {
                IList<VariableReference> references;
                if (variableDictionary.TryGetValue(value.Identifier, out references))
                {
                    foreach (VariableReference variable in references)
                    {
                        if (value.Error == null)
                        {
                            variable.ErrorDescription = null;
                            // On success, any earlier error text is cleared before the value is
                            // set and the entry is marked Read.
                            variable.Value = GetValue(value);
                            variable.State = VariableState.Read;
                        }
                        else
                        {
                            variable.Value = GetValue(value);
                            variable.ErrorDescription = value.Error.Message;
                            // Error codes map to states as follows: 101 becomes VariableNotExists,
                            // 401 and 404 become DataNotAvailable, and anything else becomes
                            // UnknownError. The value is copied in either case.
                            switch (value.Error.Code)
                            {
                                case 101:
                                    variable.State = VariableState.VariableNotExists;
                                    break;
                                case 401:
                                case 404:
                                    variable.State = VariableState.DataNotAvailable;
                                    break;
                                default:
                                    variable.State = VariableState.UnknownError;
                                    break;
                            }
                        }
                    }
                }
            }
        }

        private void RemoveVariableFromLists(DataIdentifier identifier, VariableReference variable)
        {
            variableList.Remove(variable);
            IList<VariableReference> variableReferences;
            if (variableDictionary.TryGetValue(identifier, out variableReferences))
            {
                variableReferences.Remove(variable);
                // The watcher drops the identifier only when no entry is left for it; the empty
                // list stays in the dictionary, so a later add finds it and copies no state.
                if (variableReferences.Count <= 0)
                    variableWatcher.RemoveVariable(identifier);
            }
        }

        private void RemoveVariableInternal(VariableReference variable, bool raise, bool save)
        {
            var identifier = new DataIdentifier(variable.Description.Name, variable.Description.Path);
            RemoveVariableFromLists(identifier, variable);
            if (raise)
                RaiseVariablesRemoved(new[] { variable });
            if (save)
                Save();
        }

        private static object GetValue(DataValue dataValue)
        {
            // A missing DataValue or a missing CurrentValue becomes an empty string, so this
            // method never hands null to an entry.
            if (dataValue == null || dataValue.CurrentValue == null)
                return string.Empty;
            return dataValue.CurrentValue.Value;
        }

        #region Helpers

        /// <summary>
        /// Iterates lazily over all modules and yields their declarations of type T; GetType stops
        /// at the first matching signal through Any.
        /// </summary>
        internal static IEnumerable<T> GetDeclarations<T>(IKrlModel krlModel) where T : IKrlDeclaration
        {
            foreach (IKrlModule krlModule in krlModel.GetModules())
            {
                foreach (T tmpDeclarationElement in krlModule.DeclarationList.OfType<T>())
                {
                    yield return tmpDeclarationElement;
                }
            }
        }

        #endregion
    }
}
