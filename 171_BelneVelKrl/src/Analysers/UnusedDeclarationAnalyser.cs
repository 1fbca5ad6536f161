using System.Collections.Generic;
using BelneVel.Krl;
using BelneVel.Krl.Contexts;
using BelneVel.Krl.Interfaces;
using BelneVel.Krl.Parsing;

namespace BelneVel.Krl.Analysers
{

    #region UnusedDeclarationAnalyser Class



	/// <summary>
	/// Reports variables that are declared but never referenced: local to a routine, in a private
	/// data list, or in a public data list across the whole model.
	/// </summary>
	public class UnusedDeclarationAnalyser : BackgroundAnalyser
	{

        #region Constructors


        public UnusedDeclarationAnalyser()
        {
            messageIds = new Dictionary<string, AnalyserResultType>();
            messageIds.Add(UnusedId, AnalyserResultType.Information);
        }


        #endregion


        #region Properties


        public override IDictionary<string, AnalyserResultType> DefaultResultTypes
        {
            get { return messageIds; }
        }

        #endregion



        #region Methodes


        public override void Analyse(KrlModel model, Module module)
		{
            // Any error message whose file path contains the module path suppresses the check for
            // the whole module, since a broken parse would make reference counts unreliable.
            if (model.MessageHandler.HasErrors)
            {
                foreach (BelneVel.Krl.Messenger.Message message in model.MessageHandler.Messages)
                {
                    if (message.File.Contains(module.Path))
                    {
                        // If there are syntax errors inside a file we don't check unused variables
                        return;
                    }
                }
            }

            foreach (Function function in module.GetFunctions())
            {
                AnalyseUsageOfId(module, function);
            }

            if (module.DeclarationList != null)
            {
                // Special modules are skipped only for the data-list checks; their routine locals
                // have already been analysed above.
                if (module.IsSpecialModule()) return;

                if (module.DeclarationList.Public)
                {
                    AnalyseUsageGlobal(model, module.DeclarationList);
                }
                else
                {
                    AnalyseUsageLocal(module, module.DeclarationList);
                }
            }
		}

        private void AnalyseUsageGlobal(KrlModel model, DeclarationList declarationList)
        {
            foreach (ContextIdWithReferences declId in declarationList.GetVariablesWithReferences())
            {
                if (declId.References.Count > 0)
                {
                    //
                    // Alles ok keine Meldung
                    //
                    continue;
                }

                //
                // vielleicht gibt es im gesamten Programm eine
                // Referenz auf diese Variable dann ok keine Meldung
                //
                bool globalFound = false;
                // The model-wide search is used because references from other modules are not
                // always included in References.
                foreach (IdReference idRef in model.GetIdReferences(declId.Id))
                {
                    // Names are compared case-insensitively, matching how the language treats
                    // identifiers.
                    if (declId.Id.Name.Equals(idRef.Name, System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        //
                        // dann haben wir einen need Case (foreach wird durch break beendet)
                        //
                        globalFound = true;
                        break;
                    }
                }

                //
                // wir haben jetzt keine globale Referenz gefunden somit
                // können wir die Variable melden.
                //
                if (!globalFound)
                {
                    Id id = declId.Id;
                    AnalyserResult result = new AnalyserResult(this, UnusedId);
                    result.Line = id.ParsedFromLine;
                    result.Column = id.ParsedFromColumn;
                    result.Length = id.Name.Length;
                    result.Path = declId.ModulePath;
                    result.Message = string.Format(AnalyserResources.UnusedId, id.Name);
                    result.ResultType = GetResultType(UnusedId);
                    result.Tag = declId;
                    result.Userdata.Add("ContextId", declId);
                    result.Userdata.Add("Id", id);
                    AddResult(result);
                }
            }
        }

        private void AnalyseUsageLocal(Module module, DeclarationList declarationList)
        {
            // Hier nur lokale Ids also nicht DEF-Module sonder DAT module
            foreach (ContextIdWithReferences ci in declarationList.GetVariablesWithReferences())
            {
                string varName = ci.Id.Name;
                //
                // Prüfen ob eine Variable innerhalb der gesamten Modul-Scope nicht referenziert wird.
                // dafür sorgt hier die Flag needCase
                //
                bool needCase = false;
                //
                // jetzt werten wir alle Funktionen eines Modules oder eines Programms aus.
                //
                foreach (Function function in module.GetFunctions())
                {
                    // A reference counts only if that routine does not declare its own variable of
                    // the same name; otherwise the local would shadow the data-list variable.
                    if (HasIdRefferencesWithName(function, varName) && 
                        function.GetVariableDeclaration(varName) == null)
                    {
                        //
                        // wenn eine Variable gefunden wird wird diese innerhalb der Moduls referenziert.
                        // --> wir können mit der Analyse aufhören
                        //
                        needCase = true;
                        break;
                    }
                }
                //
                // wenn keine innerhalb des Moduls Referenziert wurde können wir die Variable melden.
                //
                if (!needCase)
                {
                    Id id = ci.Id;
                    AnalyserResult result = new AnalyserResult(this, UnusedId);
                    result.Line = id.ParsedFromLine;
                    result.Column = id.ParsedFromColumn;
                    result.Length = id.Name.Length;
                    result.Path = ci.ModulePath;
                    result.Message = string.Format(AnalyserResources.UnusedId, id.Name);
                    result.ResultType = GetResultType(UnusedId);
                    result.Tag = ci;
                    result.Userdata.Add("ContextId", ci);
                    result.Userdata.Add("Id", id);
                    AddResult(result);
                }
            }
        }

        private void AnalyseUsageOfId(Module module, Function function)
        {
            foreach (ContextIdWithReferences declId in function.GetVariablesWithReferences())
            {
                //
                // wir machen nur etwas wenn eine Deklaration von Variablen im Programm vorgenommen wurde
                // ohne Gültigkeit auf ein Module (DefModule) definiert ist.
                //
                if (declId.ModulePath.EndsWith("$config.dat")) continue; // Variablen die in der DAT deklariert aber auch nicht verwendet werden sind ok
                if (declId.References.Count > 0)
                {
                    //
                    // Alles ok keine Meldung
                    //
                    continue;
                }

                //
                // wenn hier keiner der ifs eintritt können wir die Variable melden
                //
                DeclarationWithoutPreset dp = declId.Declaration as DeclarationWithoutPreset;
                if (dp != null)
                {
                    // One declaration can list several ids; only the id that belongs to this
                    // context entry is reported.
                    foreach (Id id in dp.Ids)
                    {
                        if (id.Name == declId.Id.Name)
                        {
                            AnalyserResult result = new AnalyserResult(this, UnusedId);
                            result.Line = id.ParsedFromLine;
                            result.Column = id.ParsedFromColumn;
                            result.Length = id.Name.Length;
                            // FromFunction decides whether the location lies in the .src or the
                            // .dat file of the module.
                            result.Path = module.Path + (declId.FromFunction ? ".src" : ".dat");
                            result.Message = string.Format(AnalyserResources.UnusedId, id.Name);
                            result.ResultType = GetResultType(UnusedId);
                            result.Tag = declId;
                            result.Userdata.Add("ContextId", declId);
                            result.Userdata.Add("Id", id);
                            AddResult(result);
                        }
                    }
                }
                else if (declId.Declaration is IIdentifiable)
                {
                    IIdentifiable id = declId.Declaration as IIdentifiable;
                    AnalyserResult result = new AnalyserResult(this, UnusedId);
                    result.Line = id.Id.ParsedFromLine;
                    result.Column = id.Id.ParsedFromColumn;
                    result.Length = declId.Id.Name.Length;
                    result.Path = module.Path + (declId.FromFunction ? ".src" : ".dat");
                    result.Message = string.Format(AnalyserResources.UnusedId, id.Id.Name);
                    result.ResultType = GetResultType(UnusedId);
                    result.Tag = declId;
                    result.Userdata.Add("ContextId", declId);
                    result.Userdata.Add("Id", id);
                    AddResult(result);
                }
            }
        }

        /// <summary>
        /// Uses only whether any reference exists; the list is never read apart from its count.
        /// </summary>
        private bool HasIdRefferencesWithName(Function function, string idName)
        {
            //
            // Alle IdReferencen in einer Function kopieren wir in eine List<IdReference>.
            //

            List<IdReference> idRefs = new List<IdReference>(function.GetIdReferences(idName, false));

            if (idRefs.Count == 0)
            {
                return false;
            }

            return true;

        }


        #endregion

        private readonly Dictionary<string, AnalyserResultType> messageIds;
        private const string UnusedId = "UnusedId";






    }

	#endregion

}
