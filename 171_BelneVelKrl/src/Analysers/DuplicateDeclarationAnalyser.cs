/*
 * Reports variable declarations in one module whose names clash, ignoring case, with a global
 * variable from another module, with an earlier module-level declaration, or with an earlier
 * declaration in the same function. Analyse first builds a lowercase-keyed map of every global
 * declaration in the model. It then walks the module's declaration list, and then each function's
 * declarations, checking each name against the maps built so far. Every clash is raised under the
 * single DuplicateDeclaration id, so one severity setting governs all of them and only the message
 * text differs.
 */
using System;
using System.Collections.Generic;
using BelneVel.Krl.Contexts;
using BelneVel.Krl.Parsing;

namespace BelneVel.Krl.Analysers
{
    public class DuplicateDeclarationAnalyser : BackgroundAnalyser
    {
        private const string DuplicateDeclaration = "DuplicateDeclaration";
        /// <summary>
        /// Maps each result id this analyser can raise to its default severity, handed out through
        /// DefaultResultTypes.
        /// </summary>
        private readonly Dictionary<string, AnalyserResultType> defaultIds;

        public DuplicateDeclarationAnalyser()
        {
            defaultIds = new Dictionary<string, AnalyserResultType>();
            defaultIds.Add(DuplicateDeclaration, AnalyserResultType.Error);
        }

        public override IDictionary<string, AnalyserResultType> DefaultResultTypes => defaultIds;

        public override void Analyse(KrlModel model, Module module)
        {
            // Keyed by the lowercased name. When a global name repeats, only the first declaration
            // is kept, so later messages name that first module's path.
            var declaredGlobalVariables = new Dictionary<string, ContextId>();
            foreach(var context in model.GetGlobalVariableDeclarations(null))
            {
                // ToLowerInvariant makes "Speed" and "SPEED" the same key in every map below.
                var key = context.Id.Name.ToLowerInvariant();
                if (!declaredGlobalVariables.ContainsKey(key))
                {
                    declaredGlobalVariables.Add(key, context);
                }
            }
           
            // A module without a declaration list counts as having no module-level variables, so
            // the loop below runs zero times.
            IEnumerable<ContextId> variablesInModule;
            if (module.DeclarationList != null)
            {
                variablesInModule = module.DeclarationList.GetVariableDeclarations();
            }
            else
            {
                variablesInModule = new List<ContextId>();
            }
            var variablesInModuleDict = new Dictionary<string, ContextId>();
            foreach (var context in variablesInModule)
            {
                var key = context.Id.Name.ToLowerInvariant();
                // A module-level name is reported against a global only when the global's module
                // path differs, compared ignoring case. Its own globals would otherwise appear in
                // both sets and flag themselves. Example: a global "Count" in path A and a
                // module-level "count" in path B are reported, with path A named in the message.
                if (declaredGlobalVariables.ContainsKey(key) && !declaredGlobalVariables[key].ModulePath.Equals(context.ModulePath, StringComparison.CurrentCultureIgnoreCase))
                {
                    var result = new AnalyserResult(this, DuplicateDeclaration)
                    {
                        Line = context.Id.ParsedFromLine,
                        Column = context.Id.ParsedFromColumn,
                        Length = context.Id.Name.Length,
                        Message = string.Format(AnalyserResources.HiddenGlobalField, context.Id.Name, declaredGlobalVariables[key].ModulePath),
                        ResultType = GetResultType(DuplicateDeclaration),
                        Path = context.ModulePath
                    };
                    AddResult(result);
                }
                // The first declaration of a name is stored and stays unflagged; every later one
                // with the same key is reported.
                if (variablesInModuleDict.ContainsKey(key))
                {
                    var result = new AnalyserResult(this, DuplicateDeclaration)
                    {
                        Line = context.Id.ParsedFromLine,
                        Column = context.Id.ParsedFromColumn,
                        Length = context.Id.Name.Length,
                        Message = string.Format(AnalyserResources.HiddenModuleField, context.Id.Name),
                        ResultType = GetResultType(DuplicateDeclaration),
                        Path = context.ModulePath
                    };
                    AddResult(result);
                }
                else
                {
                    variablesInModuleDict.Add(key, context);
                }
            }

            // Each function gets a fresh map, so the same local name in two different functions is
            // not a clash.
            foreach(var function in module.GetFunctions())
            {
                var variablesInFunction = new Dictionary<string, ContextId>();
                foreach (var context in function.GetVariableDeclarations())
                {
                    var key = context.Id.Name.ToLowerInvariant();
                    // Unlike the module-level check, this one has no module-path comparison. A
                    // function variable matching any global is reported, including a global from
                    // this same module.
                    if (declaredGlobalVariables.ContainsKey(key))
                    {
                        var result = new AnalyserResult(this, DuplicateDeclaration)
                        {
                            Line = context.Id.ParsedFromLine,
                            Column = context.Id.ParsedFromColumn,
                            Length = context.Id.Name.Length,
                            Message = string.Format(AnalyserResources.HiddenGlobalField, context.Id.Name, declaredGlobalVariables[key].ModulePath),
                            ResultType = GetResultType(DuplicateDeclaration),
                            Path = context.ModulePath
                        };
                        AddResult(result);
                    }
                    if (variablesInFunction.ContainsKey(key))
                    {
                        var message = string.Format(AnalyserResources.DuplicateDeclaration, context.Id.Name);
                        // When the earlier declaration with this name is not marked FromFunction,
                        // the resource message is replaced by a fixed text that points at the .dat
                        // file.
                        if (!variablesInFunction[key].FromFunction)
                        {
                            message = "Another variable with that name is already declared in the .dat file.";
                        }

                        var result = new AnalyserResult(this, DuplicateDeclaration)
                        {
                            Line = context.Id.ParsedFromLine,
                            Column = context.Id.ParsedFromColumn,
                            Length = context.Id.Name.Length,
                            Message = message,
                            ResultType = GetResultType(DuplicateDeclaration),
                            Path = context.ModulePath
                        };
                        AddResult(result);
                    }
                    else
                    {
                        variablesInFunction.Add(key, context);
                    }
                    // This check runs independently of the one above. A second declaration that
                    // also matches a module-level name therefore produces two results.
                    if (variablesInModuleDict.ContainsKey(key))
                    {
                        var result = new AnalyserResult(this, DuplicateDeclaration)
                        {
                            Line = context.Id.ParsedFromLine,
                            Column = context.Id.ParsedFromColumn,
                            Length = context.Id.Name.Length,
                            Message = string.Format(AnalyserResources.HiddenModuleField, context.Id.Name),
                            ResultType = GetResultType(DuplicateDeclaration),
                            Path = context.ModulePath
                        };
                        AddResult(result);
                    }
                }
            }
        }
        
    }
}
