/*
 * Flags references whose spelling differs only in letter case from the declared name they resolve
 * to. For each id reference in each function, the name is looked up among the function's variable
 * declarations and then in the module's declaration list. Where a lookup yields a declaration with
 * an id that matches ignoring case but differs in exact casing, a CaseMissmatch result is
 * recorded. The result's Userdata carries the reference and declared names, the path, the
 * declaration, the module and the model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl.Contexts;
using BelneVel.Krl.Interfaces;
using BelneVel.Krl.Parsing;

namespace BelneVel.Krl.Analysers
{
    /// <summary>
    ///     <para>Determines casing missmatches between references and declarations.</para>
    /// </summary>
    public class CaseMatchAnalyser : BackgroundAnalyser
    {
        private readonly Dictionary<string, AnalyserResultType> defaultIds;
        private const string CaseMissmatch = "CaseMissmatch";

        public CaseMatchAnalyser()
        {
            defaultIds = new Dictionary<string, AnalyserResultType>
            {
                {CaseMissmatch, AnalyserResultType.Hint}
            };
        }

        public override IDictionary<string, AnalyserResultType> DefaultResultTypes
        {
            get { return defaultIds; }
        }

        public override void Analyse(KrlModel model, Module module)
        {
            // file level test
            foreach (Function function in module.GetFunctions())
            {
                // GetIdReferences is called with false, and null entries in the returned sequence
                // are skipped.
                foreach (IdReference idReference in function.GetIdReferences(false))
                {
                    if (idReference == null)
                        continue;
                    // determine if reference id name different to declaration id name; for example casing issue
                    ContextId idReferenceContext = function.GetVariableDeclaration(idReference.Name);
                    // The first lookup goes through the function. A Suppress CaseMissmatch comment
                    // on the found declaration skips this reference entirely, including the module
                    // lookup below.
                    if (idReferenceContext != null)
                    {
                        if (idReferenceContext.Declaration.Comment != null && idReferenceContext.Declaration.Comment.Contains("Suppress " + CaseMissmatch))
                            continue;
                        var identifiable = idReferenceContext.Declaration as IIdentifiable;
                        // A declaration that exposes no ids also skips the module-level lookup for
                        // this reference, because continue ends the iteration.
                        if (identifiable == null)
                            continue;
                        // A declaration can hold several ids; the first one whose name matches
                        // ignoring case is used, e.g. reference myVar against declared MyVar.
                        Id id = identifiable.GetIds().FirstOrDefault(i => i.Name.Equals(idReference.Name, StringComparison.InvariantCultureIgnoreCase));
                        if (id != null)
                        {
                            // This is an ordinal comparison: MyVar vs myVar differs and is
                            // reported, while MyVar vs MyVar is not.
                            if (id.Name != idReference.Name)
                            {
                                // Spans the reference's name at its parsed position, and the
                                // message names the declared spelling.
                                AnalyserResult result = new AnalyserResult(this, CaseMissmatch)
                                                                    {
                                                                        Line = idReference.ParsedFromLine,
                                                                        Column = idReference.ParsedFromColumn,
                                                                        Length = idReference.Name.Length,
                                                                        Message = string.Format(AnalyserResources.CaseMissmatch, id.Name),
                                                                        ResultType = GetResultType(CaseMissmatch),
                                                                        Path = module.Path + ".src"
                                                                    };
                                // Userdata.Add throws on a duplicate key, but each result gets a
                                // fresh dictionary, so these six keys are always new.
                                result.Userdata.Add("IdName", idReference.Name);
                                result.Userdata.Add("DeclarationName", id.Name);
                                result.Userdata.Add("Path", module.Path + ".src");
                                result.Userdata.Add("Declaration", identifiable);
                                result.Userdata.Add("Module", module);
                                result.Userdata.Add("Model", model);
                                AddResult(result);
                            }
                        }
                    }
                    // The second lookup, in the module's declaration list, runs whenever the first
                    // did not continue, so a name matched by both lookups yields two results; this
                    // path reads no Suppress comment.
                    ContextId dataModuleReferenceContext = module.DeclarationList.GetVariableDeclaration(idReference.Name);
                    if (dataModuleReferenceContext != null)
                    {
                        var identifiable = dataModuleReferenceContext.Declaration as IIdentifiable;
                        if (identifiable != null)
                        {
                            Id id = identifiable.GetIds().FirstOrDefault(i => i.Name.Equals(idReference.Name, StringComparison.InvariantCultureIgnoreCase));
                            if (id != null)
                            {
                                if (id.Name != idReference.Name)
                                {
                                    // Same position, message and Userdata as the function-level
                                    // result, including the .src path.
                                    AnalyserResult result = new AnalyserResult(this, CaseMissmatch)
                                                                        {
                                                                            Line = idReference.ParsedFromLine,
                                                                            Column = idReference.ParsedFromColumn,
                                                                            Length = idReference.Name.Length,
                                                                            Message = string.Format(AnalyserResources.CaseMissmatch, id.Name),
                                                                            ResultType = GetResultType(CaseMissmatch),
                                                                            Path = module.Path + ".src"
                                                                        };
                                    result.Userdata.Add("IdName", idReference.Name);
                                    result.Userdata.Add("DeclarationName", id.Name);
                                    result.Userdata.Add("Path", module.Path + ".src");
                                    result.Userdata.Add("Declaration", identifiable);
                                    result.Userdata.Add("Module", module);
                                    result.Userdata.Add("Model", model);
                                    AddResult(result);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
