/*
 * Warns about variable identifiers that begin with "$" in modules that are not special modules.
 * For each declaration context whose declaration exposes identifiers, every id starting with "$"
 * yields a warning at that id. The warning is placed in the .src or the .dat file, depending on
 * where the declaration came from. Each result's Userdata carries a proposed name with the leading
 * "$" removed, plus the old name, the module and the model, for whatever consumes the result.
 */
using System.Collections.Generic;
using BelneVel.Krl.Interfaces;
using BelneVel.Krl.Contexts;
using BelneVel.Krl.Parsing;

namespace BelneVel.Krl.Analysers
{
    public class NamingConventionsAnalyser : BackgroundAnalyser
    {
        private const string SystemNameUsed = "SystemNameUsed";
        private readonly Dictionary<string, AnalyserResultType> defaultIds;

        public NamingConventionsAnalyser()
        {
            defaultIds = new Dictionary<string, AnalyserResultType>
            {
                {SystemNameUsed, AnalyserResultType.Warning }
            };
        }

        public override IDictionary<string, AnalyserResultType> DefaultResultTypes => defaultIds;

        public override void Analyse(KrlModel model, Module module)
        {
            // Special modules are skipped entirely, so "$" names in them are never reported.
            if(module.IsSpecialModule())
            {
                return;
            }

            foreach (ContextId context in module.GetVariableDeclarations())
            {
                // Declarations that do not implement IIdentifiable are skipped. One declaration
                // can yield several ids, and each is checked on its own.
                IIdentifiable identifiable = context.Declaration as IIdentifiable;
                if (identifiable != null)
                {
                    foreach (var id in identifiable.GetIds())
                    {
                        if (id != null && id.Name.StartsWith("$"))
                        {                           
                            var result = new AnalyserResult(this, SystemNameUsed)
                            {
                                Line = id.ParsedFromLine,
                                Column = id.ParsedFromColumn,
                                Length = id.Name.Length,
                                Message = AnalyserResources.SystemNameUsed,
                                ResultType = GetResultType(SystemNameUsed),
                                Path = module.Path + (context.FromFunction ? ".src" : ".dat")
                            };
                            // TrimStart removes every leading "$", so "$MYVAR" becomes "MYVAR" and
                            // "$$X" becomes "X".
                            result.Userdata.Add("NewName", id.Name.TrimStart('$'));
                            result.Userdata.Add("OldName", id.Name);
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
