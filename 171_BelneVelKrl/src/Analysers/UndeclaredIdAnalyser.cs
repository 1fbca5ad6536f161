/*
 * Reports identifiers used inside functions that have no declaration in any scope the code
 * searches. Those scopes are the function itself, the module's declaration list and the model's
 * global declarations. Analyse asks each function of the module for its id references. It adds an
 * UndeclaredId result for every reference that none of the three lookups resolves.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl;
using BelneVel.Krl.Contexts;
using BelneVel.Krl.Parsing;

namespace BelneVel.Krl.Analysers
{

	#region UndeclaredIdAnalyser Class


	public class UndeclaredIdAnalyser : BackgroundAnalyser
	{

        #region Constructors


        public UndeclaredIdAnalyser()
        {
            defaultIds = new Dictionary<string, AnalyserResultType>();
            defaultIds.Add(UndeclaredId, AnalyserResultType.Error);
        }

        #endregion



        #region Properties


        public override IDictionary<string, AnalyserResultType> DefaultResultTypes
        {
            get { return defaultIds; }
        }


        #endregion



        #region Methodes


        public override void Analyse(KrlModel model, Module module)
		{
            foreach (Function function in module.GetFunctions())
            {
                foreach (IdReference idReference in function.GetIdReferences(false))
                {
                    // The lookups run from the narrowest scope outward and stop at the first one
                    // that finds a declaration; null entries from GetIdReferences are skipped.
                    if ((idReference != null) &&
                        (function.GetVariableDeclaration(idReference.Name) == null) &&
                        (module.DeclarationList.GetVariableDeclaration(idReference.Name) == null) &&
                        (model.GetGlobalVariableDeclaration(idReference.Name) == null))
                    {
                       
                        AnalyserResult result = new AnalyserResult(this, UndeclaredId);
                        result.Line = idReference.ParsedFromLine;
                        result.Column = idReference.ParsedFromColumn;
                        // The marked span covers the identifier name.
                        result.Length = idReference.Name.Length;
                        result.Message = string.Format(AnalyserResources.UndeclaredId, idReference.Name);
                        result.ResultType = GetResultType(UndeclaredId);
                        result.Path = module.Path + ".src";
                        // Userdata holds the function and the module's declaration list, the two
                        // scopes searched first, together with the unresolved name.
                        result.Userdata.Add("Function", function);
                        result.Userdata.Add("DeclarationList", module.DeclarationList);
                        result.Userdata.Add("Name", idReference.Name);
                        AddResult(result);
                    }
                }
            }
		}

        private int GetLine(DeclarationList declarationList)
        {
            ContextId ic = declarationList.GetVariableDeclarations().FirstOrDefault();
            if (ic != null)
            {
                if (ic.Declaration.ParsedFromLine <= 2)
                    return 1;
                else
                    return ic.Declaration.ParsedFromLine - 1;
            }
            return -1;
        }

        private int GetLine(DeclarationStatement lastDecl, Function function)
        {
            if (lastDecl == null)
                return function.ParsedFromLine + 1;
            else
            {
                if (lastDecl.Declaration == null)
                    return function.ParsedFromLine + 1;
                else
                    return lastDecl.Declaration.ParsedFromLine;
            }
        }
        #endregion

        private readonly Dictionary<string, AnalyserResultType> defaultIds;
        private const string UndeclaredId = "UndeclaredId";

    }

	#endregion

}
