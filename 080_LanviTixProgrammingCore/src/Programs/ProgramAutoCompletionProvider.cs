/*
 * Supplies auto-completion lists for variables, functions, data types and enum values by mapping
 * an IProgram or routine to its parsed module through the imported program manager provider. Each
 * public async method runs its private worker on the thread pool with Task.Run. Items carry a
 * priority number that grows with distance from the current code: built-in types get 0,
 * declarations in the current module's declaration list 1, and public declaration lists of other
 * modules that have a dat file 2. Variables and functions number their items by search order
 * instead. When the program, module or routine cannot be resolved, the workers return an empty or
 * partial list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;
using TelveVo.UX.Shared;
using TelveVo.Create3D;
using LanviTix.Properties;

namespace LanviTix.ProgrammingCore.Programs
{
    [Export(typeof(IProgramAutoCompletionProvider))]
    class ProgramAutoCompletionProvider:IProgramAutoCompletionProvider
    {
        private readonly IProgramManagerProvider programManagerProvider;

        [ImportingConstructor]
        public ProgramAutoCompletionProvider([Import] IProgramManagerProvider programManagerProvider)
        {
            // The provider is required, since every lookup goes through it.
            this.programManagerProvider = programManagerProvider ?? throw new ArgumentNullException(nameof(programManagerProvider));

        }

        public Task<IEnumerable<AutoCompletionItem>> GetVariablesAsync(IRoutine routine)
        {
            return Task.Run(() => GetVariables(routine));
        }

        public Task<IEnumerable<AutoCompletionItem>> GetFunctionsAsync(IRoutine routine)
        {
            return Task.Run(() => GetFunctions(routine));
        }

        public Task<IEnumerable<AutoCompletionItem>> GetDataTypesAsync(IProgram program)
        {
            return Task.Run(() => GetDataTypes(program));
        }

        public Task<IEnumerable<AutoCompletionItem>> GetEnumValuesAsync(IProgram program, string enumDataType)
        {
            return Task.Run(() => GetEnumValues(program, enumDataType));
        }

        /// <summary>
        /// Collects the items of every enum declaration named enumDataType, each prefixed with "#",
        /// from the current module (priority 1) and from public declaration lists of other modules
        /// with a dat file (priority 2).
        /// </summary>
        private IEnumerable<AutoCompletionItem> GetEnumValues(IProgram program, string enumDataType)
        {
            var result = new List<AutoCompletionItem>();
            var module = this.GetManagedProgram(program)?.GetKrlModule();

            if (module is null)
            {
                return result;
            }

            GetEnumDeclarations(module.DeclarationList, enumDataType).ToList().ForEach(decl =>
            {
                decl.Items.ForEach(item => result.Add(new AutoCompletionItem("#" + item.Name, 1)));
            });

            foreach (var m in module.Model.GetModules().Where(m => m.HasDatFile() && !Equals(m, module)))
            {
                var d = m.DeclarationList;
                if (d.Public)
                {
                    GetEnumDeclarations(d, enumDataType).ToList().ForEach(decl =>
                        decl.Items.ForEach(item => result.Add(new AutoCompletionItem("#" + item.Name, 2))));
                }
            }
            return result;
        }

        AutoCompletionItem[] buildInTypes;
        /// <summary>
        /// Built-in types are built on first use and the same array is reused for every later call.
        /// </summary>
        AutoCompletionItem[] BuildInTypes => buildInTypes ?? (buildInTypes = LoadBuildInTypes().ToArray());

        /// <summary>
        /// Yields symbol tables in order of visibility: the function's own table, then its module's
        /// declaration table if the module has a dat file, then each public declaration table of
        /// the other modules with a dat file.
        /// </summary>
        private static IEnumerable<ISymbolTable> GetSymbolTables(IKrlFunction function)
        {
            yield return function.SymbolTable;

            if (function.HasModule && function.Module.HasDatFile())
            {
                yield return function.Module.DeclarationList.SymbolTable;
            }

            foreach (var m in function.Module.Model.GetModules().Where(m => m.HasDatFile() && !Equals(m, function.Module)))
            {
                var d = m.DeclarationList;
                if (d.Public)
                {
                    yield return d.SymbolTable;
                }
            }
        }

        private static IEnumerable<AutoCompletionItem> LoadBuildInTypes()
        {
            // Names are upper-cased and compared ignoring case, so two base types with the same
            // name give a single item.
            var handled = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
            foreach (var bb in BaseDataType.GetAll())
            {
                // None and Unknown are left out of the list.
                if (!DataType.None.Equals(bb) && !DataType.Unknown.Equals(bb))
                {
                    var name = bb.GetName().ToUpperInvariant();
                    if (!handled.Contains(name))
                    {
                        handled.Add(name);
                        yield return new AutoCompletionItem(name, 0);
                    }
                }
            }
        }

        private static IEnumerable<IKrlEnumDeclaration> GetEnumDeclarations(IDeclarationList declarationList, string enumType)
        {
            foreach (var d in declarationList)
            {
                if (d is IKrlEnumDeclaration enumDeclaration && String.Equals(enumDeclaration.Name, enumType, StringComparison.OrdinalIgnoreCase))
                {
                    yield return enumDeclaration;
                }
            }
        }

        /// <summary>
        /// Structure types get the given priority, while enum types are created with the item's
        /// single-argument constructor and so do not receive prio.
        /// </summary>
        private static IEnumerable<AutoCompletionItem> GetTypeCompletionData(IDeclarationList declarationList, int prio)
        {
            if (declarationList is null)
            {
                yield break;
            }

            foreach (var declaration in declarationList)
            {
                if (declaration is IKrlStrucDeclaration structDeclaration)
                {
                    yield return new AutoCompletionItem(structDeclaration.Type.GetName(), prio);
                }
                if (declaration is IKrlEnumDeclaration enumDeclaration)
                {
                    yield return new AutoCompletionItem(enumDeclaration.Type.GetName());
                }
            }
        }

        private IEnumerable<AutoCompletionItem> GetDataTypes(IProgram program)
        {
            // Built-in types always come first, so they are returned even when the program has no
            // module.
            var result = new List<AutoCompletionItem>(300);
            result.AddRange(BuildInTypes);

            var module = GetManagedProgram(program)?.GetKrlModule();
            if (module is null)
            {
                return result;
            }

            result.AddRange(GetTypeCompletionData(module.DeclarationList, 1));
            foreach (var t in module.Model.GetModules().Where(m => m.HasDatFile() && !Equals(m, module)))
            {
                var d = t.DeclarationList;
                if (d.Public)
                {
                    result.AddRange(GetTypeCompletionData(d, 2));
                }
            }

            return result;
        }

        private IEnumerable<AutoCompletionItem> GetVariables(IRoutine routine)
        {
            var function = GetKrlFunction(routine);
            if (function is null)
            {
                return Array.Empty<AutoCompletionItem>();
            }

            var result = new List<AutoCompletionItem>();
            // The priority rises once per symbol table, so with a module dat file and two public
            // modules the items get 0, 1, 2 and 3; without a dat file on the own module, the other
            // modules start at 1.
            var key = 0;
            foreach (var symbolTable in GetSymbolTables(function))
            {
                foreach (var symbolEntry in symbolTable.Where(e => e.Declarations.Count > 0))
                {
                    // Only the first declaration of each symbol entry gives a name.
                    var identifier = symbolEntry.Declarations[0];
                    if (identifier != null)
                    {
                        result.Add(new AutoCompletionItem(identifier.Name, key));
                    }
                }
                key++;
            }

            return result;
        }

        private IEnumerable<AutoCompletionItem> GetFunctions(IRoutine routine)
        {
            var function = GetKrlFunction(routine);
            if (function is null || function.Module is null)
            {
                return Array.Empty<AutoCompletionItem>();
            }

            var result = new List<AutoCompletionItem>();
            // Each function gets its own number in the order GetVisibleFunctions yields them:
            // other functions of the same source file, then the current function, then functions
            // from other modules.
            var key = 0;
            foreach (var item in GetVisibleFunctions(function))
            {
                result.Add(new AutoCompletionItem(item.Name, key));
                ++key;
            }

            return result;
        }

        private IKrlFunction GetKrlFunction(IRoutine routine)
        {
            var module = GetManagedProgram(routine.Program)?.GetKrlModule();
            if ((module is null) || !module.HasSourceFile())
            {
                return null;
            }

            // The routine is matched to a function of the module's source file by name, ignoring
            // case; null when none matches.
            return module.SourceFile.GetFunctions().FirstOrDefault(
                f => f.Name.Equals(routine.Name, StringComparison.InvariantCultureIgnoreCase));
        }

        private IManagedProgram GetManagedProgram(IProgram program)
        {
            return program is null ? null : programManagerProvider.GetManagedProgram(program);
        }

        private static IEnumerable<IKrlFunction> GetVisibleFunctions(IKrlFunction currentFunction)
        {
            var currentFunctionModule = currentFunction.Module;
            foreach (var function in currentFunctionModule.SourceFile.GetFunctions())
            {
                if (!ReferenceEquals(function, currentFunction))
                {
                    yield return function;
                }
            }

            yield return currentFunction;

            foreach (var function in currentFunctionModule.GetOtherModules().Where(m => m.HasSourceFile()).SelectMany(m => m.SourceFile.GetFunctions()))
            {
                // Functions from other modules are only offered when they are module functions or
                // global.
                if ((function.IsModuleFunction || function.Global) && (function.Module != currentFunctionModule))
                {
                    yield return function;
                }
            }
        }
    }
}
