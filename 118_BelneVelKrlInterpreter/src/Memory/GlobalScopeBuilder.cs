/*
 * Builds a chain of three nested memory scopes (operate, then system as its child, then global as
 * the system scope's child) from the declarations of every module in the manager's model, and
 * returns the innermost global scope. ComputeGlobalScopeDeclarations first splits declarations
 * into three lists by module type, tags each with a module key and a declaration-kind key, and
 * sorts them. Build then fills each scope through InitialiseScope. InitialiseScope retries
 * declarations that fail with an InterpreterException on later passes, so one that needs something
 * declared further down the list can still be added. Each Build call appends to the same field
 * lists again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.Exceptions;

namespace BelneVel.KrlInterpreter.Memory
{
    internal class GlobalScopeBuilder
    {
    #region Constructor

        /// <summary>
        /// Only the manager is null-checked; the default value provider is stored as given and
        /// later wrapped for operate declarations.
        /// </summary>
        public GlobalScopeBuilder(IMemoryManager manager, IDefaultValueProvider defaultValueProvider)
        {
            this.defaultValueProvider = defaultValueProvider;
            Manager = manager ?? throw new ArgumentNullException(nameof(manager));
        }

    #endregion

    #region Properties

        public IMemoryManager Manager { get; }

        /// <summary>
        /// The lists are created lazily on first access; the capacities are only initial sizes and
        /// do not limit the count.
        /// </summary>
        private List<InitializationData> OperateDeclarations => operateDeclarations ?? (operateDeclarations = new List<InitializationData>(1000));

        private List<InitializationData> SystemDeclarations => systemScope ?? (systemScope = new List<InitializationData>(5000));

        private List<InitializationData> GlobalDeclarations => globalScope ?? (globalScope = new List<InitializationData>(5000));

    #endregion

    #region Methods

        /// <summary>
        /// Built-in structure types are defined before the operate declarations are added. The
        /// special assignment behaviour is set only after initialisation, because it looks up
        /// variables that exist only once their declarations are added. Only the operate and system
        /// scopes get a GlobalScopeValueFactory here.
        /// </summary>
        public MemoryScope Build()
        {
            ComputeGlobalScopeDeclarations();

            var operateScope = new MemoryScope(Manager, null, "$OPERATE-SCOPE", Manager.Model)
            {
                Type = ScopeType.Operate
            };
            operateScope.ValueFactory = new GlobalScopeValueFactory(Manager, operateScope);

            RegisterBuildInTypes(operateScope);
            InitialiseScope(operateScope, OperateDeclarations);
            SetSpecialStructureAssignmentBehavior(operateScope);
            RegisterBuildInVariables(operateScope);

            var systemScope = new MemoryScope(Manager, operateScope, "$SYSTEM-SCOPE", Manager.Model)
            {
                Type = ScopeType.System
            };
            systemScope.ValueFactory = new GlobalScopeValueFactory(Manager, systemScope);

            InitialiseScope(systemScope, SystemDeclarations);

            var globalScope = new MemoryScope(Manager, systemScope, "$GLOBAL-SCOPE", Manager.Model)
            {
                Type = ScopeType.Global
            };

            InitialiseScope(globalScope, GlobalDeclarations);

            return globalScope;
        }

        /// <summary>
        /// Because the lists are already split by module type, these keys only rank modules within
        /// the operate list: $OPERATE comes first (0), then $OPERATE_2 (1), then any other operate
        /// module (2). Every system module gets 3 and every custom module gets 4. An unknown type
        /// gets 5, but ComputeGlobalScopeDeclarations then throws for it.
        /// </summary>
        private static byte GetPublicModuleOrderKey(IKrlModule module)
        {
            switch (module.ModuleType)
            {
                case ModuleType.Custom:
                    return 4;
                case ModuleType.Operate:
                    if (string.Equals(module.Name, "$OPERATE", StringComparison.OrdinalIgnoreCase))
                        return 0;

                    if (string.Equals(module.Name, "$OPERATE_2", StringComparison.OrdinalIgnoreCase))
                        return 1;

                    return 2;
                case ModuleType.System:
                    return 3;
                default:
                    return 5;
            }
        }

        /// <summary>
        /// Signals count as global only if they also expose modifiers. Any declaration kind not
        /// listed here is never global.
        /// </summary>
        private static bool IsGlobalDeclaration(IKrlDeclaration declaration, IDeclarationList datFileDeclarationList)
        {
            if (declaration is IVariableDeclaration variableDeclaration)
                return variableDeclaration.Global;

            if (declaration is IKrlArrayInitialization arrayInitialization)
            {
                // An array initialisation carries no global flag of its own. Its owner is found by
                // looking up the array name in the dat file's symbol table and taking the variable
                // declaration that encloses the first entry.
                var varDeclaration = datFileDeclarationList.SymbolTable[arrayInitialization.ArrayName].Declarations[0].GetParentNode<IVariableDeclaration>();
                return varDeclaration.Global;
            }

            if (declaration is IKrlSignalDeclaration signal)
                return (signal as IKrlDeclarationWithModifiers)?.Global ?? false;

            if (declaration is IKrlStrucDeclaration structure)
                return structure.Global;

            if (declaration is IKrlEnumDeclaration enumDeclaration)
                return enumDeclaration.Global;

            return false;
        }

        /// <summary>
        /// Within one module, enums sort before structures, structures before variables, and array
        /// initialisations after the variables they fill.
        /// </summary>
        private static byte GetDeclarationOrderKey(IKrlDeclaration declaration)
        {
            if (declaration is IKrlEnumDeclaration)
                return 0;

            if (declaration is IKrlStrucDeclaration)
                return 1;

            if (declaration is IVariableDeclaration)
                return 2;

            if (declaration is IKrlArrayInitialization)
                return 3;

            return 4;
        }

        private static void RegisterBuildInTypes(MemoryScope scope)
        {
            foreach (IKrlStrucDeclaration structure in BuildInTypeMemoryScope.BuildInStructures)
            {
                scope.DefineType(structure);
            }
        }

        private void RegisterBuildInVariables(MemoryScope memoryScope)
        {
            // register the system override as predefined variable
            const string systemOverride = "@SystemOverride";

            // The variable is allocated in the operate scope with the value 100.0, after the
            // operate declarations are in place.
            memoryScope.Allocate(systemOverride, null, 100.0);
        }

        /// <summary>
        /// Returns, in their original order, the declarations that threw an InterpreterException.
        /// Any other exception type propagates to the caller.
        /// </summary>
        private ICollection<InitializationData> ProcessDeclarations(
            ScopeInitializer initializer,
            IEnumerable<InitializationData> declarations)
        {
            var missingDeclarations = new List<InitializationData>();

            foreach (InitializationData declaration in declarations)
            {
                try
                {
                    initializer.AddDeclarationToScope(declaration.Declaration, declaration.DefaultValueProvider);
                }
                catch (InterpreterException)
                {
                    //we delay this declaration to next time
                    missingDeclarations.Add(declaration);
                }
            }

            return missingDeclarations;
        }

        private void InitialiseScope(MemoryScope scope, IEnumerable<InitializationData> initializationData)
        {
            var initializer = new ScopeInitializer(scope);
            var missingDeclarations = ProcessDeclarations(initializer, initializationData);

            // Example: if variable A of structure type S comes before S in the list, the first
            // pass defers A and adds S, and the second pass adds A.
            while (missingDeclarations.Count > 0)
            {
                int previousCount = missingDeclarations.Count;

                missingDeclarations = ProcessDeclarations(initializer, missingDeclarations);

                // Otherwise we end up with an endless loop.
                if (previousCount == missingDeclarations.Count)
                {
                    // When a pass adds nothing, the first deferred declaration is added without
                    // the catch, so an InterpreterException from it escapes Build instead of the
                    // loop repeating unchanged.
                    InitializationData declaration = missingDeclarations.First();
                    initializer.AddDeclarationToScope(declaration.Declaration, declaration.DefaultValueProvider);
                }
            }
        }

        /// <summary>
        /// Custom modules contribute only when they have a dat file whose declaration list is
        /// public, and then only the declarations IsGlobalDeclaration accepts. Operate and system
        /// modules contribute every declaration. Only operate declarations use the wrapped default
        /// value provider; the other two lists use ProtoTypesOnly.
        /// </summary>
        private void ComputeGlobalScopeDeclarations()
        {
            var operateDefaultValueProvider = new OperateDefaultValueProvider(defaultValueProvider);


            foreach (IKrlModule module in Manager.Model.GetModules())
            {
                byte moduleOrderKey = GetPublicModuleOrderKey(module);

                switch (module.ModuleType)
                {
                    case ModuleType.Custom:
                        if (module.HasDatFile() && module.DatFile.DeclarationList.Public)
                        {
                            foreach (IKrlDeclaration declaration in module.DatFile.DeclarationList.Where(d => IsGlobalDeclaration(d, module.DatFile.DeclarationList)))
                            {
                                GlobalDeclarations.Add(new InitializationData(declaration, DefaultValueProvider.ProtoTypesOnly, moduleOrderKey, GetDeclarationOrderKey(declaration)));
                            }
                        }
                        break;
                    case ModuleType.Operate:
                        foreach (IKrlDeclaration declaration in module.DeclarationList)
                        {
                            OperateDeclarations.Add(new InitializationData(declaration, operateDefaultValueProvider, moduleOrderKey, GetDeclarationOrderKey(declaration)));
                        }
                        break;
                    case ModuleType.System:
                        foreach (IKrlDeclaration declaration in module.DeclarationList)
                        {
                            SystemDeclarations.Add(new InitializationData(declaration, DefaultValueProvider.ProtoTypesOnly, moduleOrderKey, GetDeclarationOrderKey(declaration)));
                        }
                        break;
                    default:
                        throw new NotSupportedException($"Unknown module type {module.ModuleType}.");
                }
            }

            OperateDeclarations.Sort();
            SystemDeclarations.Sort();
            GlobalDeclarations.Sort();
        }

        private void SetSpecialStructureAssignmentBehavior(MemoryScope operateScope)
        {
            // Each of these structures is changed only if the operate scope contains it. Its value
            // is read with the System requester and switched to ignore uninitialised components on
            // assignment.
            string[] specialStructures = {"$ACC", "$VEL", "$JERK", "$APO"};

            foreach (string structure in specialStructures)
            {
                if (operateScope.Contains(structure))
                    operateScope.Get(structure).GetValue<IStructure>(Requesters.System).AssignmentBehavior = StructureAssignmentBehavior.IgnoreUninitializedComponents;
            }
        }

    #endregion

    #region Fields

        private readonly IDefaultValueProvider defaultValueProvider;
        /// <summary>
        /// Inside Build, locals with these same names hold MemoryScope objects, not these lists.
        /// </summary>
        private List<InitializationData> systemScope;
        private List<InitializationData> globalScope;
        private List<InitializationData> operateDeclarations;

    #endregion

        /// <summary>
        /// Pairs one declaration with the provider used for its default values and the two sort
        /// keys. A null declaration or provider throws.
        /// </summary>
        [DebuggerDisplay("{Declaration}")]
        private class InitializationData : IComparable<InitializationData>, IComparable
        {
            public InitializationData(IKrlDeclaration declaration, IDefaultValueProvider defaultValueProvider, byte moduleOrder, byte declarationOrder)
            {
                Declaration = declaration ?? throw new ArgumentNullException(nameof(declaration));
                DefaultValueProvider = defaultValueProvider ?? throw new ArgumentNullException(nameof(defaultValueProvider));

                ModuleOrder = moduleOrder;
                DeclarationOrder = declarationOrder;
            }

            public IKrlDeclaration Declaration { get; }

            public byte DeclarationOrder { get; }

            public IDefaultValueProvider DefaultValueProvider { get; }

            public byte ModuleOrder { get; }

            /// <summary>
            /// A null argument sorts before this instance, and an object of any other type throws
            /// ArgumentException.
            /// </summary>
            public int CompareTo(object obj)
            {
                if (obj == null)
                    return 1;

                if (ReferenceEquals(this, obj))
                    return 0;

                if (!(obj is InitializationData other))
                    throw new ArgumentException("Object must be of type InitializationData");

                return CompareTo(other);
            }

            public int CompareTo(InitializationData other)
            {
                if (ReferenceEquals(this, other))
                    return 0;

                if (other == null)
                    return 1;

                int moduleOrderComparison = ModuleOrder.CompareTo(other.ModuleOrder);

                if (moduleOrderComparison != 0)
                    return moduleOrderComparison;

                int declarationOrderComparison = DeclarationOrder.CompareTo(other.DeclarationOrder);

                if (declarationOrderComparison != 0)
                    return declarationOrderComparison;

                // The final tie-break is the declaration's source line, so a module's declarations
                // of the same kind keep their file order.
                return Declaration.Line.CompareTo(other.Declaration.Line);
            }

            public static bool operator >(InitializationData left, InitializationData right)
            {
                // Comparer<T>.Default treats null as smaller than any instance and two nulls as
                // equal, so these operators accept null operands.
                return Comparer<InitializationData>.Default.Compare(left, right) > 0;
            }

            public static bool operator >=(InitializationData left, InitializationData right)
            {
                return Comparer<InitializationData>.Default.Compare(left, right) >= 0;
            }

            public static bool operator <(InitializationData left, InitializationData right)
            {
                return Comparer<InitializationData>.Default.Compare(left, right) < 0;
            }

            public static bool operator <=(InitializationData left, InitializationData right)
            {
                return Comparer<InitializationData>.Default.Compare(left, right) <= 0;
            }
        }
    }
}
