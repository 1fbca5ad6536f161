/*
 * Works out which programs depend on which, through two kinds of link. One kind is KRL symbol
 * references, where a function in one module uses an identifier declared in another module. The
 * other is position statements, which point at positions owned by other programs.
 * GetReferencedPrograms returns what a program uses, and GetDependentPrograms returns what uses
 * it. The ManagedProgram overloads add position links once the original program has been
 * synchronized before, while the OnlineProgram overloads follow KRL links only. Modules and
 * programs are mapped back through Manager.GetProgram, and anything unmapped is dropped.
 * OrderProgramsByDependencies puts referenced programs first wherever possible.
 */
using LanviTix.ProgrammingCore.Statements;
using LanviTix.ProgrammingCore.Programs.Online;

using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

using System;
using System.Collections.Generic;
using System.Linq;

using IProgram = TelveVo.Create3D.IProgram;

namespace LanviTix.ProgrammingCore.Programs.Synchronization
{
    internal static class ProgramDependencyResolver
    {
        /// <summary>
        /// Returns all programs referenced by <paramref name="program"/>.
        /// </summary>
        public static ICollection<ManagedProgram> GetReferencedPrograms(ManagedProgram program)
        {
            // A set, so each referenced program appears at most once.
            var referencedPrograms = new HashSet<ManagedProgram>();

            var krlModule = program.GetKrlModule(true);

            // Returns an empty collection when the module has no source file.
            var referencedModules = GetReferencedModules(krlModule);

            // Collect the KrlToModel programs whose declarations are referenced.
            foreach (var referencedModule in referencedModules)
            {
                // Returns null for modules that no managed program owns, and those are skipped.
                var referencedProgram = program.Manager.GetProgram(referencedModule);

                // The explicit Contains<IManagedProgram> is the LINQ extension, because
                // referencedProgram is typed IManagedProgram. It scans the set with default
                // equality instead of using a hashed lookup.
                if (referencedProgram != null && !referencedPrograms.Contains<IManagedProgram>(referencedProgram))
                {
                    // The cast throws InvalidCastException if the manager returns an
                    // IManagedProgram that is not a ManagedProgram.
                    referencedPrograms.Add((ManagedProgram)referencedProgram);
                }
            }

            // Collect the ModelToKrl programs that are referenced because of its positions
            if (program.OriginalProgram.HasBeenSynchronizedBefore())
            {
                var referencedPositionPrograms = GetReferencedPositionPrograms(program.OriginalProgram);

                foreach (var referencedPositionProgram in referencedPositionPrograms)
                {
                    // Maps the statement-tree program back to its managed program. Programs
                    // without a managed counterpart are dropped.
                    var referencedProgram = program.Manager.GetProgram(referencedPositionProgram);

                    if (referencedProgram != null && !referencedPrograms.Contains<IManagedProgram>(referencedProgram))
                    {
                        referencedPrograms.Add((ManagedProgram) referencedProgram);
                    }
                }
            }

            return referencedPrograms;
        }

        /// <summary>
        /// The online variant follows only KRL variable references, with no position pass.
        /// </summary>
        public static ICollection<OnlineProgram> GetReferencedPrograms(OnlineProgram program)
        {
            var referencedPrograms = new HashSet<OnlineProgram>();

            var krlModule = program.GetKrlModule(true);

            var referencedModules = GetReferencedModules(krlModule);

            // Collect the KrlToModel programs whose declarations are referenced.
            foreach (var referencedModule in referencedModules)
            {
                var referencedProgram = program.Manager.GetProgram(referencedModule);

                if (referencedProgram != null && !referencedPrograms.Contains<IManagedProgram>(referencedProgram))
                {
                    // The cast throws InvalidCastException if the manager returns a program that
                    // is not an OnlineProgram.
                    referencedPrograms.Add((OnlineProgram) referencedProgram);
                }
            }

            return referencedPrograms;
        }

        public static ICollection<ManagedProgram> GetDependentPrograms(ManagedProgram program)
        {
            var dependentPrograms = new HashSet<ManagedProgram>();

            var krlModule = program.GetKrlModule(true);

            // Yields the other modules whose functions use a declaration from this module. The
            // result is empty when this module has no dat file.
            var dependentModules = GetDependentPositionModules(krlModule);

            // Collect the KrlToModel programs that reference declarations of this program.
            foreach (var dependentModule in dependentModules)
            {
                var dependentProgram = program.Manager.GetProgram(dependentModule);

                if (dependentProgram != null && !dependentPrograms.Contains<IManagedProgram>(dependentProgram))
                {
                    dependentPrograms.Add((ManagedProgram)dependentProgram);
                }
            }

            // Collect the ModelToKrl programs that are dependent because this program is referenced by its positions
            if (program.OriginalProgram.HasBeenSynchronizedBefore())
            {
                // The reverse of the position pass above. It collects programs whose routines hold
                // statements at this program's positions.
                var dependentPositionPrograms = GetDependentPositionPrograms(program.OriginalProgram);

                foreach (var dependentPositionProgram in dependentPositionPrograms)
                {
                    var dependentProgram = program.Manager.GetProgram(dependentPositionProgram);

                    if (dependentProgram != null && !dependentPrograms.Contains<IManagedProgram>(dependentProgram))
                    {
                        dependentPrograms.Add((ManagedProgram)dependentProgram);
                    }
                }
            }

            return dependentPrograms;
        }

        public static ICollection<OnlineProgram> GetDependentPrograms(OnlineProgram program)
        {
            var dependentPrograms = new HashSet<OnlineProgram>();
            var krlModule = program.GetKrlModule(true);

            // Same KRL-only reverse lookup as the ManagedProgram overload, without position links.
            var dependentModules = GetDependentPositionModules(krlModule);

            // Collect the KrlToModel programs that reference declarations of this program.
            foreach (var dependentModule in dependentModules)
            {
                var dependentProgram = program.Manager.GetProgram(dependentModule);

                if (dependentProgram != null && !dependentPrograms.Contains<IManagedProgram>(dependentProgram))
                {
                    dependentPrograms.Add((OnlineProgram) dependentProgram);
                }
            }

            return dependentPrograms;
        }

        /// <summary>
        /// Start order is the number of referenced programs, ascending, then Name. Each round takes
        /// the first remaining program whose references are all handled. If there is none, it takes
        /// the first remaining one. Example: B refs nothing, A refs B, C refs A and B, giving the
        /// start order B, A, C, which is also the result. With a cycle where A refs B and B refs A,
        /// no program qualifies, so A is taken by name, then B. The method is an iterator, so the
        /// dictionary is built only when enumeration starts.
        /// </summary>
        public static IEnumerable<IProgram> OrderProgramsByDependencies(this IEnumerable<IProgram> programs)
        {
            // ToDictionary throws if the input contains the same program twice.
            var programDependency = programs.ToDictionary(p => p, GetReferencedPositionPrograms);

            var copy = programDependency.Keys.OrderBy(p => programDependency[p].Count).ThenBy(p => p.Name).ToList();

            var handled = new HashSet<IProgram>();

            while (copy.Count > 0)
            {
                // A reference to a program outside the input never counts as handled, so its
                // referrer is picked only through the fallback.
                var program = copy.FirstOrDefault(p => programDependency[p].All(d => handled.Contains(d))) ?? copy.First();

                copy.Remove(program);

                handled.Add(program);

                yield return program;
            }
        }

        private static ICollection<IProgram> GetReferencedPositionPrograms(IProgram program)
        {
            var referencedPrograms = new HashSet<IProgram>();

            foreach (var statement in StatementWalker.GetAllStatements(program).OfType<ILanviTixPositionStatement>())
            {
                // Statements without a point, or whose point has no program, are skipped, and so
                // are self-references.
                var referencedProgram = statement.GetPoint()?.Program;

                if (referencedProgram != null && !ReferenceEquals(referencedProgram, program) && !referencedPrograms.Contains(referencedProgram))
                {
                    referencedPrograms.Add(referencedProgram);
                }
            }

            return referencedPrograms;
        }

        /// <summary>
        /// Returns all modules whose variable declarations are referenced by the functions defined in <paramref name="module"/>.
        /// </summary>
        /// <param name="module">The module whose external references are resolved.</param>
        /// <returns>All modules referenced by the <paramref name="module"/>.</returns>
        private static ICollection<IKrlModule> GetReferencedModules(IKrlModule module)
        {
            // A module without a source file has no functions to inspect, so it references
            // nothing.
            if (!module.HasSourceFile())
            {
                return Array.Empty<IKrlModule>();
            }

            var referencedModules = new HashSet<IKrlModule>();

            foreach (var function in module.SourceFile.GetFunctions())
            {
                var symbolTable = function.SymbolTable;

                // External references are symbols in the symbol table which have no declaration.
                foreach (var symbol in symbolTable)
                {
                    // A symbol declared within the function is local. Only undeclared symbols can
                    // point into another module.
                    if (symbol.Declarations.Count != 0)
                    {
                        continue;
                    }

                    var identifier = symbol.References.FirstOrDefault();
                    // Only the first reference is resolved, and only variable declarations count.
                    // Any other kind of declaration adds no module.
                    var declaration = identifier?.GetDeclaration() as IVariableDeclaration;
                    if (declaration == null)
                    {
                        continue;
                    }

                    var referencedModule = declaration.Module;

                    // A declaration in the module itself is not a dependency.
                    if (!ReferenceEquals(module, referencedModule) && !referencedModules.Contains(referencedModule))
                    {
                        referencedModules.Add(referencedModule);
                    }
                }
            }

            return referencedModules;
        }

        private static ICollection<IKrlModule> GetDependentPositionModules(IKrlModule module)
        {
            // Modules without a dat file are treated as having no dependents.
            if (!module.HasDatFile())
            {
                return Array.Empty<IKrlModule>();
            }

            var dependentModules = new List<IKrlModule>();

            // Iterate over all other modules, and add a dependency to the current module if an entry of its
            // symbol table references a declaration of the current module.

            var modules = module.Model.GetModules().Where(m => m != module);

            foreach (var other in modules)
            {
                // One match is enough, so DependsOn returns at the first reference into the
                // module.
                if (DependsOn(other, module))
                {
                    dependentModules.Add(other);
                }
            }

            return dependentModules;
        }

        private static bool DependsOn(IKrlModule dependentModuleCandidate, IKrlModule module)
        {
            if (!dependentModuleCandidate.HasSourceFile())
            {
                return false;
            }

            foreach (var function in dependentModuleCandidate.SourceFile.GetFunctions())
            {
                var symbolTable = function.SymbolTable;

                // All symbols in the symbol table which have no declarations are external references to other modules
                foreach (var symbol in symbolTable.Where(s => s.Declarations.Count == 0))
                {
                    var identifier = symbol.References.FirstOrDefault();
                    // Unlike GetReferencedModules, any kind of declaration counts here, not only
                    // variable declarations.
                    var identifierDeclaringModule = identifier?.GetDeclaration()?.Module;

                    // An unresolved identifier gives null, which never matches a module.
                    if (ReferenceEquals(identifierDeclaringModule, module))
                    {
                        return true;
                    }
                }
            }

            return false;
        }


        private static ICollection<IProgram> GetDependentPositionPrograms(IProgram program)
        {
            var dependentPrograms = new HashSet<IProgram>();

            foreach (var position in program.Positions)
            {
                // Every program whose routine holds a statement at this position depends on this
                // program. Statements outside a routine and statements in this program itself are
                // skipped.
                var programs = position.Statements
                    .Select(s => s.Routine?.Program)
                    .Where(p => p != null && !ReferenceEquals(p, program));

                foreach (var dependentProgram in programs)
                {
                    if (!dependentPrograms.Contains(dependentProgram))
                    {
                        dependentPrograms.Add(dependentProgram);
                    }
                }
            }

            return dependentPrograms;
        }
    }
}
