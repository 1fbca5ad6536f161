/*
 * Builds the flat list of completion items for a KRL model. It takes the declarations inside the
 * active module's functions first, then that module's data file, then the data files of the other
 * modules, ranked system first, then public data file, then the rest. Items from these three
 * sources carry priorities 2000, 1500 and 1000. Results are cached per module by revision and
 * priority, so Update rebuilds only when the model revision changes and still reuses the items of
 * unchanged modules. Items that implement the dynamic interface are also kept aside so that each
 * query change can be passed on to them.
 */
using System.Collections.Generic;
using System.Linq;
using LanviTix.Programming.Debugging.VariableCompletion.Items;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;

namespace LanviTix.Programming.Debugging.VariableCompletion
{
    public class VariableCompletionProvider : IVariableCompletionProvider
    {
        /// <summary>
        /// Exposed as CompletionVariables and cleared and refilled in place by
        /// UpdateCompletionSource.
        /// </summary>
        private readonly List<IVariableCompletionItem> completionVariables;

        /// <summary>
        /// Subset of completionVariables that receives NotifiyQueryChanges. It is rebuilt together
        /// with that list.
        /// </summary>
        private readonly List<IDynamicVariableCompletionItem> dynamicCompletionVariables;

        /// <summary>
        /// Data-file items per module, reused while the module's revision and the requested
        /// priority stay the same.
        /// </summary>
        private readonly Dictionary<IKrlModule, CachedCompletionItemList> completionItemCache;

        /// <summary>
        /// Function-declaration items, filled only for the active module.
        /// </summary>
        private readonly Dictionary<IKrlModule, CachedCompletionItemList> functionCompletionItemCache;

        /// <summary>
        /// Model revision the current list was built from. Update compares against it.
        /// </summary>
        private int lastUpdateRevision;

        public VariableCompletionProvider(IKrlModel krlModel, IKrlModule activeKrlModule)
        {
            completionVariables = new List<IVariableCompletionItem>(500);
            dynamicCompletionVariables = new List<IDynamicVariableCompletionItem>(100);
            completionItemCache = new Dictionary<IKrlModule, CachedCompletionItemList>(30);
            functionCompletionItemCache = new Dictionary<IKrlModule, CachedCompletionItemList>(1);

            KrlModel = krlModel;
            ActiveKrlModule = activeKrlModule;

            if (KrlModel != null)
            {
                // Without a model the lists stay empty and Update never fills them.
                InitializeCompletionSource(KrlModel, activeKrlModule);
            }
        }

        public IReadOnlyList<IVariableCompletionItem> CompletionVariables => completionVariables;

        public void NotifiyQueryChanges(string query)
        {
            // One dictionary per query is shared by all dynamic items in turn, so entries added by
            // one item are visible to the items after it.
            var dynamicVariables = new Dictionary<string, object>(2);

            foreach (var dynamicCompletionVariable in dynamicCompletionVariables)
            {
                dynamicCompletionVariable.NotifiyQueryChanges(query, dynamicVariables);
            }
        }

        public void Update()
        {
            UpdateCompletionSource();
        }

        public IKrlModel KrlModel { get; }

        public IKrlModule ActiveKrlModule { get; }

        /// <summary>
        /// Lazily yields every declaration of every function in the module's source file. It yields
        /// nothing for a null module or one without a source file.
        /// </summary>
        private static IEnumerable<IKrlDeclaration> GetModuleFunctionDeclarations(IKrlModule currentModule)
        {
            if (currentModule == null) yield break;
            if (!currentModule.HasSourceFile()) yield break;

            foreach (var function in currentModule.SourceFile.GetFunctions())
            {
                foreach (var declaration in function.GetDeclarations())
                {
                    yield return declaration;
                }
            }
        }

        /// <summary>
        /// Adds one item per identifier, so a declaration naming three variables adds three items,
        /// and array-typed ones become ArrayVariableCompletionItem. A signal declaration adds one
        /// item and other declarations add none.
        /// </summary>
        private static void AddCompletionItems(ICollection<IVariableCompletionItem> items, IKrlDeclaration declaration, bool isSourceFileVariable, int priority)
        {
            if (declaration is IVariableDeclaration variableDeclaration)
            {
                for (var i = 0; i < variableDeclaration.IdentifierCount; i++)
                {
                    var identifier = variableDeclaration.GetIdentifier(i);
                    if (variableDeclaration.Type.IsArray())
                    {
                        items.Add(new ArrayVariableCompletionItem(variableDeclaration, identifier, isSourceFileVariable, priority));
                    }
                    else
                    {
                        items.Add(new VariableCompletionItem(variableDeclaration, identifier, isSourceFileVariable, priority));
                    }
                }
            }

            if (declaration is IKrlSignalDeclaration signalDeclaration)
            {
                items.Add(new SignalCompletionItem(signalDeclaration, isSourceFileVariable, priority));
            }
        }

        /// <summary>
        /// A module that is both a system module and has a public data file ranks 1, because the
        /// system check comes first.
        /// </summary>
        private static int GetModuleOrder(IKrlModule module)
        {
            // System modules are more 'visible' than user modules
            if (module.IsSystemModule())
            {
                return 1;
            }

            // Modules with a public data file are more 'visible' than other modules
            if (module.HasPublicDatFile())
            {
                return 2;
            }

            return 3;
        }

        private void UpdateCompletionSource()
        {
            if (KrlModel == null)
            {
                return;
            }
            
            // An unchanged revision means the model has not changed since the last build, so the
            // existing list is kept.
            if (KrlModel.Revision == lastUpdateRevision)
            {
                return;
            }
            
            // Both lists are rebuilt from scratch, but the per-module caches let unchanged modules
            // return their existing items.
            completionVariables.Clear();
            dynamicCompletionVariables.Clear();

            InitializeCompletionSource(KrlModel, ActiveKrlModule);
        }
        
        private void InitializeCompletionSource(IKrlModel model, IKrlModule activeKrlModule)
        {
            LoadLocalCompletionData(activeKrlModule);
            LoadGlobalCompletionData(model, activeKrlModule);
            // Recorded after loading, so a later Update at the same revision skips the rebuild.
            lastUpdateRevision = model.Revision;
        }

        private void LoadLocalCompletionData(IKrlModule activeKrlModule)
        {
            if (activeKrlModule == null)
            {
                return;
            }

            // Function declarations get the highest priority, 2000, and the same module's
            // data-file declarations get 1500, both above the 1000 used for other modules.
            Add(GetSrcFileCompletionItems(activeKrlModule, 2000));
            if (!activeKrlModule.HasDatFile())
            {
                return;
            }

            Add(GetDatFileCompletionItems(activeKrlModule, 1500));
        }

        private void LoadGlobalCompletionData(IKrlModel model, IKrlModule activeKrlModule)
        {
            // Loading global variables in order, where System Dat Files are the most 'visible' 
            // and single modules are the least visible.
            var orderedUserModules = model.GetModules().
                Where(m => (m.HasDatFile()) && m != activeKrlModule).
                OrderBy(GetModuleOrder);
            
            // Modules of equal rank keep the model's order, since OrderBy is stable. The active
            // module is skipped because LoadLocalCompletionData already added its data file.
            foreach (var module in orderedUserModules)
            {
                if (module.HasDatFile() && module != activeKrlModule)
                {
                    Add(GetDatFileCompletionItems(module, 1000));
                }
            }
        }

        private void Add(IEnumerable<IVariableCompletionItem> variableCompletionItems)
        {
            // Items are copied into completionVariables, so clearing a cache list later does not
            // empty the shared list before the next rebuild.
            foreach (var variableCompletionItem in variableCompletionItems)
            {
                if (variableCompletionItem is IDynamicVariableCompletionItem dynamic)
                {
                    dynamicCompletionVariables.Add(dynamic);
                }

                completionVariables.Add(variableCompletionItem);
            }
        }

        private IEnumerable<IVariableCompletionItem> GetSrcFileCompletionItems(IKrlModule module, int priority)
        {
            if (!functionCompletionItemCache.TryGetValue(module, out var cachedItems))
            {
                cachedItems = new CachedCompletionItemList();
                functionCompletionItemCache.Add(module, cachedItems);
            }

            // Priority is part of the cache check because each item is built with its priority. A
            // request at the same revision but a different priority rebuilds the items.
            if (cachedItems.Revision == module.Revision && cachedItems.Priority == priority)
            {
                return cachedItems.Items;
            }

            // The cached list instance is cleared and reused rather than replaced.
            cachedItems.Items.Clear();

            foreach (var declaration in GetModuleFunctionDeclarations(module))
            {
                AddCompletionItems(cachedItems.Items, declaration, true, priority);
            }

            cachedItems.Revision = module.Revision;
            cachedItems.Priority = priority;

            return cachedItems.Items;
        }

        private IEnumerable<IVariableCompletionItem> GetDatFileCompletionItems(IKrlModule module, int priority)
        {
            if (!completionItemCache.TryGetValue(module, out var cachedItems))
            {
                cachedItems = new CachedCompletionItemList();
                completionItemCache.Add(module, cachedItems);
            }

            if (cachedItems.Revision == module.Revision && cachedItems.Priority == priority)
            {
                return cachedItems.Items;
            }

            cachedItems.Items.Clear();

            foreach (var declaration in module.DeclarationList)
            {
                AddCompletionItems(cachedItems.Items, declaration, false, priority);
            }

            cachedItems.Revision = module.Revision;
            cachedItems.Priority = priority;

            return cachedItems.Items;
        }

        private class CachedCompletionItemList
        {
            public CachedCompletionItemList()
            {
                // Starting at int.MinValue makes a new entry fail the revision check, so it is
                // filled on first use unless a module revision is int.MinValue.
                Revision = int.MinValue;
                Priority = int.MinValue;
                Items = new List<IVariableCompletionItem>();
            }

            public int Revision { get; set; }

            public int Priority { get; set; }

            public List<IVariableCompletionItem> Items { get; }
        }
    }
}
