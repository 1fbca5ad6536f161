/*
 * Keeps the user's list of watched variables, saves their descriptions through the persistence
 * object and updates their values from the variable watcher. Each reference sits in an ordered
 * list, exposed read-only, and in a dictionary keyed by name and path, so several references can
 * share one watched item. The watcher watches an identifier only while some reference uses it. The
 * list is read on first access to Variables. Start starts the watcher and builds the code model,
 * whose loaded callback recomputes variable types.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Windows;
using JetBrains.Annotations;
using BelneVel.Contracts.DataAccess;
using BelneVel.Debugging.CodeCompletion;
using BelneVel.Debugging.Watch;
using BelneVel.Krl2.Contracts;
using BelneVel.OnlineServicesFacade;

namespace BelneVel.Debugging
{
    public class KrcVariableService : IVariableService
    {
        /// <summary>
        /// Zero-width lookahead alternatives, so IsMatch is true when the name contains any of
        /// these characters anywhere. For example, 'A+1' matches at the plus sign and is treated as
        /// an expression, while 'COUNTER' has none and goes on to the signal lookup.
        /// </summary>
        private static readonly Regex ExpressionRegex = new Regex("(?=" +
                                                                 "/" + // arithmetic operation
                                                                 "|-" + // arithmetic operation
                                                                 "|:" + // field
                                                                 "|\"" + // string
                                                                 "|=" +
                                                                 "|>" + // compare
                                                                 "|<" + // compare
                                                                 @"|\(" + // bracket
                                                                 @"|\)" + // bracket
                                                                 @"|\+" + // arithmetic operation
                                                                 @"|\*" + // arithmetic operation
                                                                 ")",
                                                                 RegexOptions.Compiled);

        private readonly Func<string> getCurrentModulePath;
        private readonly Func<ILazyLoadingModel> krlModelFactory;
        private readonly IVariableDescriptionPersistence persistence;
        /// <summary>
        /// Live read-only view over variableList, so callers see every add and remove but cannot
        /// change the list themselves.
        /// </summary>
        private readonly ReadOnlyCollection<VariableReference> readOnlyVariables;
        /// <summary>
        /// Maps each name and path pair to all references showing it. Lookups rely on identifiers
        /// built from equal Name and Path comparing equal. An entry's list can be left empty after
        /// removals.
        /// </summary>
        private readonly Dictionary<DataIdentifier, IList<VariableReference>> variableDictionary;
        private readonly List<VariableReference> variableList;
        private readonly IVariableWatcher variableWatcher;
        private CodeCompletionProvider completionProvider;
        private bool loaded;
        private ILazyLoadingModel model;

        public KrcVariableService([NotNull] IVariableWatcher watcher, [NotNull] IVariableDescriptionPersistence persistence,
                               Func<ILazyLoadingModel> krlModelFactory, Func<string> getCurrentModulePath)
        {
            // Watcher and persistence are required, but the model factory may be null, in which
            // case Start builds no model.
            if (watcher == null)
            {
                throw new ArgumentNullException("watcher");
            }
            if (persistence == null)
            {
                throw new ArgumentNullException("persistence");
            }

            variableList = new List<VariableReference>();
            variableDictionary = new Dictionary<DataIdentifier, IList<VariableReference>>();
            readOnlyVariables = new ReadOnlyCollection<VariableReference>(variableList);

            this.persistence = persistence;
            this.krlModelFactory = krlModelFactory;
            this.getCurrentModulePath = getCurrentModulePath;

            variableWatcher = watcher;
            variableWatcher.VariablesChanged += OnVariablesChanged;
        }

        public IList<VariableReference> Variables
        {
            get
            {
                // The first read loads the saved descriptions, which can also happen indirectly
                // through Save and OnModelLoaded, since both read this property.
                if (!loaded)
                {
                    Load();
                }
                return readOnlyVariables;
            }
        }

        public VariableReference AddVariable(VariableDescription variableDescription)
        {
            return AddVariableInternal(variableDescription, raise: true, save: true);
        }

        public void ClearVariables(bool save)
        {
            // Copy first, since each removal changes variableList and it cannot be enumerated
            // while modified. The single Removed event lists every cleared reference and is raised
            // even when the list was empty.
            List<VariableReference> temp = variableList.ToList();
            foreach (VariableReference variable in temp)
            {
                RemoveVariableInternal(variable, raise: false, save: false);
            }

            if (save)
            {
                Save();
            }

            RaiseVariablesRemoved(temp);
        }

        public void RemoveVariable(VariableReference variable)
        {
            RemoveVariableInternal(variable, raise: true, save: true);
        }

        public void Start()
        {
            if (variableWatcher != null)
            {
                variableWatcher.Start();
            }

            // Each call builds a fresh model and registers another loaded callback on it. With no
            // factory, Model stays null and GetType gives None for non-expression names.
            if (krlModelFactory != null)
            {
                Model = krlModelFactory();
            }
        }

        public ILazyLoadingModel Model
        {
            get { return model;}
            private set
            {
                model = value;

                // The callback recomputes variable types once the model has its declarations,
                // replacing types computed before that.
                if (model != null)
                {
                    model.RegisterLoadedCallback(OnModelLoaded, null);
                }
            }
        }

        public void Stop()
        {
            if (variableWatcher != null)
            {
                variableWatcher.Stop();
            }
        }

        public ICodeCompletionProvider CompletionProvider
        {
            get
            {
                // Built once on first access and keeps whatever Model is at that moment, so
                // reading it before Start passes a null model.
                return completionProvider ?? (completionProvider = new CodeCompletionProvider(Model, DispatcherProxy.Current, getCurrentModulePath));
            }
        }


        public event EventHandler<VariableServiceEventArgs> VariablesRemoved;

        public event EventHandler<VariableServiceEventArgs> VariablesChanged;

        public event EventHandler<VariableServiceEventArgs> VariablesAdded;

        public IList<VariableReference> AddVariableRange(IEnumerable<VariableDescription> variableDescriptions)
        {
            IList<VariableReference> result = new List<VariableReference>();
            // Descriptions are snapshotted with ToArray and added without per-item save or event.
            // They are then saved once and reported in a single Added event, which is raised even
            // for an empty input.
            foreach (VariableDescription description in variableDescriptions.ToArray())
            {
                VariableReference variableReference = AddVariableInternal(description, raise: false, save: false);
                result.Add(variableReference);
            }

            Save();

            RaiseVariablesAdded(result);

            return result;
        }

        public void Save()
        {
            try
            {
                // Writes all descriptions in list order, and reading Variables triggers Load if it
                // has not run yet. Any exception is logged and swallowed, so callers never see a
                // failed write.
                persistence.Write(Variables.Select(v => v.Description).ToList());
            }
            catch (Exception e)
            {
                DebugLogger.WriteError(e);
            }
        }

        public VariableDescription CreateVariableDescription(string name, string path)
        {
            return new VariableDescription(name, path);
        }

        public VariableReference ChangeVariable(VariableReference variableValue, VariableDescription description)
        {
            // Removal must happen first, because RemoveVariableInternal builds the identifier from
            // the reference's current Description. The same object is then re-added under the new
            // one, so it moves to the end of the list and only Changed is raised.
            RemoveVariableInternal(variableValue, raise: false, save: false);
            return ChangeVariableInternal(variableValue, description);
        }

        protected virtual void RaiseVariablesAdded([NotNull] IList<VariableReference> added)
        {
            EventHandler<VariableServiceEventArgs> handler = VariablesAdded;
            if (handler != null)
            {
                handler(this, new VariableServiceEventArgs(added));
            }
        }

        protected virtual void RaiseVariablesChanged([NotNull] IList<VariableReference> changed)
        {
            EventHandler<VariableServiceEventArgs> handler = VariablesChanged;
            if (handler != null)
            {
                handler(this, new VariableServiceEventArgs(changed));
            }
        }

        protected virtual void RaiseVariablesRemoved([NotNull] IList<VariableReference> removed)
        {
            EventHandler<VariableServiceEventArgs> handler = VariablesRemoved;
            if (handler != null)
            {
                handler(this, new VariableServiceEventArgs(removed));
            }
        }

        private static object GetValue(DataValue dataValue)
        {
            if (dataValue == null)
            {
                return string.Empty;
            }

            if (dataValue.CurrentValue == null)
            {
                return string.Empty;
            }

            return dataValue.CurrentValue.Value;
        }

        private VariableReference AddVariableInternal(VariableDescription variableDescription, bool raise, bool save)
        {
            var identifier = new DataIdentifier(variableDescription.Name, variableDescription.Path);

            var variableReference = new VariableReference(variableDescription, this) { State = VariableState.NotInitialized };
            variableReference.Type = GetType(variableDescription);
            AddVariableToLists(identifier, variableReference);

            if (save)
            {
                Save();
            }

            if (raise)
            {
                RaiseVariablesAdded(new[] { variableReference });
            }

            return variableReference;
        }

        private void AddVariableToLists(DataIdentifier identifier, VariableReference variableReference)
        {
            variableList.Add(variableReference);
            IList<VariableReference> list;
            if (!variableDictionary.TryGetValue(identifier, out list))
            {
                list = new List<VariableReference>();
                variableDictionary[identifier] = list;
            }
            else
            {
                // When another reference already shows this identifier, its state, error and value
                // are copied, so the new one displays the last reading at once. An entry left
                // empty by removals gives null here, and the reference stays NotInitialized.
                VariableReference oldReference = list.FirstOrDefault();
                if (oldReference != null)
                {
                    variableReference.State = oldReference.State;
                    variableReference.ErrorDescription = oldReference.ErrorDescription;
                    variableReference.Value = oldReference.Value;
                }
            }

            list.Add(variableReference);

            // The watcher is told once per identifier. After the last reference was removed it no
            // longer contains the identifier, so it is asked again here.
            if (!variableWatcher.Contains(identifier))
            {
                variableWatcher.AddVariable(identifier);
            }
        }

        private VariableReference ChangeVariableInternal(VariableReference variableReference, VariableDescription newDescription)
        {
            var identifier = new DataIdentifier(newDescription.Name, newDescription.Path);

            variableReference.Description = newDescription;
            variableReference.Type = GetType(newDescription);
            AddVariableToLists(identifier, variableReference);
            Save();

            // Handler exceptions are logged rather than passed on, so the change already made and
            // saved is still returned.
            try
            {
                RaiseVariablesChanged(new[] { variableReference });
            }
            catch (Exception e)
            {
                DebugLogger.WriteError(e);
            }
            return variableReference;
        }

        private VariableType GetType(VariableDescription variableDescription)
        {
            try
            {
                // The expression check comes first and needs no model. Otherwise the name is
                // compared, ignoring case, with every signal declaration in all modules. Any
                // exception, such as a null Model before Start, yields None, and OnModelLoaded
                // later recomputes the type.
                if (ExpressionRegex.IsMatch(variableDescription.Name))
                {
                    return VariableType.Expression;
                }

                IKrlSignalDeclaration signal = GetAllDeclarations<IKrlSignalDeclaration>(Model.Model).FirstOrDefault(s => s.Identifier.Name.Equals(variableDescription.Name, StringComparison.InvariantCultureIgnoreCase));
                if (signal != null)
                {
                    return VariableType.Signal;
                }

                return VariableType.Variable;
            }
            catch 
            {
                return VariableType.None;
            }
        }

        private void Load()
        {
            // Set before reading, so a Read that throws is not retried on later accesses to
            // Variables.
            loaded = true;
            IList<VariableDescription> descriptions = persistence.Read();
            foreach (VariableDescription description in descriptions)
            {
                var identifier = new DataIdentifier(description.Name, description.Path);

                var variableReference = new VariableReference(description, this) { State = VariableState.NotInitialized };
                variableReference.Type = GetType(description);
                AddVariableToLists(identifier, variableReference);
            }
        }

        private void OnModelLoaded(ILazyLoadingModel lazyLoading, object userState)
        {
            // Runs for every reference once the model is ready, replacing types computed before it
            // had loaded.
            foreach (VariableReference variable in Variables)
            {
                variable.Type = GetType(variable.Description);
            }
        }

        private void OnVariablesChanged(object sender, VariablesChangedEventArgs e)
        {
            foreach (DataValue dataValue in e.ChangedVariables)
            {
                IList<VariableReference> references;
                // Values for identifiers no reference uses are ignored, and every reference
                // sharing an identifier gets the same update.
                if (variableDictionary.TryGetValue(dataValue.Identifier, out references))
                {
                    foreach (var variable in references)
                    {
                        if (dataValue.Error == null)
                        {
                            variable.ErrorDescription = null;
                            variable.Value = GetValue(dataValue);
                            variable.State = VariableState.Read;
                            continue;
                        }

                        // On error the value is still taken from the data and the message is kept.
                        // The numeric code picks the state: 101 gives VariableNotExists, 401 and
                        // 404 give DataNotAvailable, and any other code gives UnknownError.
                        variable.Value = GetValue(dataValue);
                        variable.ErrorDescription = dataValue.Error.Message;
                        switch (dataValue.Error.Code)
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

        private void RemoveVariableFromLists(DataIdentifier identifier, VariableReference variable)
        {
            variableList.Remove(variable);
            IList<VariableReference> list;
            if (variableDictionary.TryGetValue(identifier, out list))
            {
                list.Remove(variable);
                // The watcher stops watching only when the last reference for the identifier is
                // removed. The empty list stays in the dictionary and is reused by a later add.
                if (list.Count <= 0)
                {
                    variableWatcher.RemoveVariable(identifier);
                }
            }
        }

        private void RemoveVariableInternal(VariableReference variable, bool raise, bool save)
        {
            // The identifier comes from the reference's current description, so it must still be
            // the one the reference was added under.
            var identifier = new DataIdentifier(variable.Description.Name, variable.Description.Path);

            RemoveVariableFromLists(identifier, variable);

            if (raise)
            {
                RaiseVariablesRemoved(new[] {variable});
            }

            if (save)
            {
                Save();
            }
        }

        internal static IEnumerable<T> GetAllDeclarations<T>(IKrlModel krlModel) where T : IKrlDeclaration
        {
            // Lazily flattens the declarations of type T from every module in the model, and the
            // module list is read only when the result is enumerated.
            return krlModel.GetModules().SelectMany(m => m.DeclarationList.OfType<T>());
        }
    }
}
