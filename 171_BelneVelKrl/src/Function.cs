/*
 * Models a KRL DEF or DEFFCT routine with its name, optional return type, parameter definitions
 * and body statements, and writes it back out as KRL. Query methods walk the body to find calls,
 * declarations, enumerations, variable references and the statement at a given line. Depending on
 * a SearchScope, they also walk the owning Module's other functions, its declaration list and the
 * other modules of the Model. Most searches are lazy iterators, so Module and Model are read only
 * when the result is enumerated. Line positions come from the ParsedFromLine values of the Id, the
 * statements and the End element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneVel.Krl.Contexts;
using BelneVel.Krl.Interfaces;


namespace BelneVel.Krl
{
    public class Function : FilePart, IStatementContainer, IStatementHolder, IDataTypedItem, ISpanLines, ICommentedItem
    {

        #region Constructors (2)

        /// <summary>
        /// Both lists start empty, so parameters and statements can be added without null checks.
        /// </summary>
        public Function()
        {
            ParamterDefinitions = new List<ParameterDefinition>();
            Statements = new List<Statement>();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the lists exist before Module is assigned.
        /// </summary>
        public Function(Module module)
            : this()
        {
            Module = module;
        }

        #endregion Constructors

        #region Properties (10)

        public string Comment { get; set; }

        /// <summary>
        /// The end statement (ENDFCT) if available.
        /// </summary>
        public End End
        {
            get; internal set;
        }

        /// <summary>
        /// Whether this function is buildIn.
        /// </summary>
        public bool IsBuildIn
        {
            get;
            set;
        }

        /// <summary>
        /// EndElement is the End statement and may be null; StartElement is the function itself.
        /// </summary>
        public KrlElement EndElement { get { return End; } }

        public int EndLine
        {
            get
            {
                if (End == null)
                {
                    var lastStatement = Statements.LastOrDefault();
                    if (lastStatement == null)
                        return this.StartLine;
                    return lastStatement.ParsedFromLine;
                }
                return End.ParsedFromLine;
            }
        }

        public bool Global { get; set; }

        public Global GlobalStatement { get; set; }

        public Id Id
        {
            get; internal set;
        }

        /// <summary>
        /// Whether this function is the mainfunction of its <see cref="Module"/>.
        /// </summary>
        public bool IsMainfunction
        {
            // Name and Module must be non-null. The comparison ignores case, so a function "main"
            // in a module "MAIN" counts as the main function.
            get { return this.Name.Equals(Module.Name, StringComparison.InvariantCultureIgnoreCase); }
        }

        public string Name { get; set; }

        public List<ParameterDefinition> ParamterDefinitions { get; set; }

        public KrlElement StartElement { get { return this; } }

        /// <summary>
        /// Returns -1 while no Id is set; EndLine passes that value through for an empty body
        /// without End.
        /// </summary>
        public int StartLine
        {
            get
            {
                if (Id == null)
                    return -1;
                return this.Id.ParsedFromLine;
            }
        }

        public List<Statement> Statements { get; set; }

        public DataType Type { get; set; }

        #endregion Properties

        #region Methods (24)

        // Public Methods (18) 

        public Statement AddStatement(Statement statement)
        {
            Statements.Add(statement);
            return statement;
        }

        /// <summary>
        /// Only the number of expressions is checked, not their types. Two definitions with three
        /// expressions throw ArgumentException.
        /// </summary>
        public Call GetCall(IList<Expression> parameterExpressions)
        {
            if (ParamterDefinitions.Count != parameterExpressions.Count)
                throw new ArgumentException("Count of given parameter expressions has to equal the count of defined parameters.");
            return new Call(Name, parameterExpressions);
        }

        /// <summary>
        /// Defaults to matching the signature, so calls whose parameters do not match are skipped.
        /// </summary>
        public IEnumerable<Call> GetCalls(SearchScope scope = SearchScope.Module)
        {
            return GetCalls(true, scope);
        }

        /// <summary>
        /// Lazily yields calls by name, ignoring case, in three stages. The function's own body is
        /// always searched. The module's other functions are added for Module or Ascending scope,
        /// and other modules' functions for Ascending only. Local and Global scope therefore search
        /// only this body. Module must be set for Module and Ascending scope, because GetFunctions
        /// is called on it without a check.
        /// </summary>
        public IEnumerable<Call> GetCalls(bool matchSignature, SearchScope scope = SearchScope.Module)
        {
            // get all the calls in the current function first
            foreach (var call in ModelWalker.GetCalls(Statements))
            {
                if (this.Name.Equals(call.FunctionName, StringComparison.InvariantCultureIgnoreCase))
                {
                    if (matchSignature)
                    {
                        if (call.DoParameterMatch(this))
                        {
                            yield return call;
                        }
                    }
                    else
                    {
                        yield return call;
                    }
                }
            }

            // now search in the other module functions
            if (scope == SearchScope.Module || scope == SearchScope.Ascending)
            {
                foreach (var function in Module.GetFunctions())
                {
                    // Skips this function, because its own body was already searched in the first
                    // stage.
                    if (!function.Equals(this))
                    {
                        foreach (var call in ModelWalker.GetCalls(function.Statements))
                        {
                            if (this.Name.Equals(call.FunctionName, StringComparison.InvariantCultureIgnoreCase))
                            {
                                if (matchSignature)
                                {
                                    if (call.DoParameterMatch(this))
                                    {
                                        yield return call;
                                    }
                                }
                                else
                                {
                                    yield return call;
                                }
                            }
                        }
                    }
                }
            }

            // now go further and search in other modules global functions, if there are any declared.
            if (scope == SearchScope.Ascending)
            {
                // this function is local only, cancel here because there is nothing more we can do here
                if (Global == false && Type != null)
                {
                    yield break;
                }

                if (HasModule && Module.HasModel)
                {
                    foreach (var mod in Module.Model.Modules)
                    {
                        // Skips the function's own module, whose functions were covered by the
                        // module stage.
                        if (!mod.Equals(Module))
                        {
                            foreach (var function in mod.GetFunctions())
                            {
                                foreach (var call in ModelWalker.GetCalls(function.Statements))
                                {
                                    if (this.Name.Equals(call.FunctionName, StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        if (matchSignature)
                                        {
                                            if (call.DoParameterMatch(this))
                                            {
                                                yield return call;
                                            }
                                        }
                                        else
                                        {
                                            yield return call;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Every id of each declaration is compared, like GetDeclaration; Module must be set.
        /// </summary>
        public ContextId GetContextId(string name)
        {
            foreach (var decl in GetDeclarations())
            {
                var identifiable = decl as IIdentifiable;
                if (identifiable == null)
                    continue;
                foreach (var id in identifiable.GetIds())
                {
                    if (id.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Returns on the first matching id, so a later declaration with the same
                        // name is never reached. ModulePath points to the module's .src file.
                        return new ContextId()
                        {
                            Declaration = decl,
                            Id = id,
                            FunctionName = Name,
                            FromFunction = true,
                            ModulePath = Module.Path + ".src",
                        };
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the same search as GetContextId but returns only the declaration. It does not read
        /// Module, so it works when no module is set.
        /// </summary>
        public Declaration GetDeclaration(string name)
        {
            foreach (var decl in GetDeclarations())
            {
                var identifiable = decl as IIdentifiable;
                if (identifiable != null)
                {
                    foreach (var id in identifiable.GetIds())
                    {
                        if (id.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase))
                        {
                            return decl;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Only DeclarationStatements directly in Statements count, so declarations nested inside
        /// blocks are not found.
        /// </summary>
        public IEnumerable<Declaration> GetDeclarations()
        {
            return from declarationStatement in Statements.OfType<DeclarationStatement>()
                   select declarationStatement.Declaration;
        }

        /// <summary>
        /// Takes the first enumeration with a matching name from GetEnumerations in the given
        /// scope, comparing with the current culture and ignoring case. Returns null if none
        /// matches.
        /// </summary>
        public Enumeration GetEnumeration(string name, SearchScope scope = SearchScope.Local)
        {
            return GetEnumerations(scope).FirstOrDefault(enumeration => enumeration.Name.Equals(name, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// Global scope yields nothing. Local covers only this function's declarations, Module adds
        /// the module declaration list, and Ascending also adds the enumerations of other modules.
        /// </summary>
        public IEnumerable<Enumeration> GetEnumerations(SearchScope scope = SearchScope.Local)
        {
            // we can't get there, because functions can't create global enumerations
            if (scope == SearchScope.Global)
            {
                yield break;
            }

            // Records every enumeration already yielded, so one reachable from several stages is
            // returned only once.
            Dictionary<Enumeration, bool> returnedEnums = new Dictionary<Enumeration, bool>();

            // first, search in declarations of the function (also for a global function in local declaration is allowed)
            foreach (var ep in GetDeclarations().OfType<Enumeration>())
            {
                if (!returnedEnums.ContainsKey(ep))
                {
                    returnedEnums.Add(ep, true);
                    yield return ep;
                }
            }

            // then check the module, if we dig there.
            if (scope == SearchScope.Module || scope == SearchScope.Ascending)
            {
                if (HasModule && Module.DeclarationList != null)
                {
                    foreach (var ep in Module.DeclarationList.Items.OfType<Enumeration>())
                    {
                        if (!returnedEnums.ContainsKey(ep))
                        {
                            returnedEnums.Add(ep, true);
                            yield return ep;
                        }
                    }
                }
            }

            // finally, search in other modules, if we dig there
            if (scope == SearchScope.Ascending)
            {
                if (HasModule && Module.HasModel)
                {
                    foreach (var m in Module.Model.Modules)
                    {
                        // skip our own module, everything was checked above
                        if (!m.Equals(Module))
                        {
                            foreach (var ep in m.GetEnumerations(scope))
                            {
                                if (!returnedEnums.ContainsKey(ep))
                                {
                                    returnedEnums.Add(ep, true);
                                    yield return ep;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Yields the references found in the body, then one newly built reference per parameter.
        /// Each takes the parameter id's name and parsed position, so parameters count as
        /// references too.
        /// </summary>
        public IEnumerable<IdReference> GetIdReferences(bool withoutDeclaration = false)
        {
            foreach (var org in ModelWalker.GetIdReferences(Statements, withoutDeclaration))
            {
                yield return org;
            }
            foreach (var param in ParamterDefinitions)
            {
                var paramId = new IdReference { Name = param.Id.Name, Module = Module, ParsedFromLine = param.Id.ParsedFromLine, ParsedFromColumn = param.Id.ParsedFromColumn };
                yield return paramId;
            }
        }

        /// <summary>
        /// Filters by name, ignoring case; references without a name are skipped.
        /// </summary>
        public IEnumerable<IdReference> GetIdReferences(string name, bool withoutDeclaration = false)
        {
            foreach (var org in GetIdReferences(withoutDeclaration))
            {
                if ((org.Name != null) && (org.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase)))
                {
                    yield return org;
                }
            }
        }

        /// <summary>
        /// Includes references at the declaration too, because withoutDeclaration stays false here.
        /// </summary>
        public ContextIdWithReferences GetIdWithReferences(ContextId contextId)
        {
            var refs = GetIdReferences(contextId.Id.Name).ToList();
            return new ContextIdWithReferences(contextId, refs) { FromFunction = true };
        }

        /// <summary>
        /// Finds the innermost statement at a line; the private overload describes how lines are
        /// matched.
        /// </summary>
        public T GetStatement<T>(int lineNumber) where T : class
        {
            return GetStatement<T>(Statements, lineNumber);
        }

        public IEnumerable<Statement> GetStatements()
        {
            return this.Statements;
        }

        /// <summary>
        /// Only top-level body statements are checked, so triggers nested inside blocks are not
        /// returned.
        /// </summary>
        public IEnumerable<Trigger> GetTriggers()
        {
            foreach (var org in Statements)
            {
                var trigger = org as Trigger;
                if (trigger != null)
                {
                    yield return trigger;
                }
            }
        }

        /// <summary>
        /// Searches only this function's own declarations and returns the first id with that name,
        /// ignoring case, or null.
        /// </summary>
        public ContextId GetVariableDeclaration(string name)
        {
            foreach (var variable in GetVariableDeclarations())
            {
                if (variable.Id.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase))
                {
                    return variable;
                }
            }
            return null;
        }

        /// <summary>
        /// Get all variable declarations. First in the local function, then in the module declaration list and optionally in all
        /// further modules.
        /// </summary>
        /// <param name="scope">The scope.</param>
        /// <returns></returns>
        public IEnumerable<ContextId> GetVariableDeclarations(SearchScope scope)
        {
            // only local declarations
            if (scope != SearchScope.Global)
            {
                // Scope decides the stages. Local yields only these local ids, and Module adds the
                // module's .dat declaration list. Ascending also adds other modules' globals,
                // while Global yields only the other modules' globals.
                foreach (var org in GetLocalVariableDeclarations())
                {
                    yield return org;
                }
            }

            // take the declListItems
            if (scope == SearchScope.Module || scope == SearchScope.Ascending)
            {
                foreach (var org in GetDeclarationListVariableDeclarations())
                {
                    yield return org;
                }
            }


            // check the other modules as well
            if (scope == SearchScope.Ascending || scope == SearchScope.Global)
            {
                if (Module != null && Module.Model != null)
                {
                    var otherModuleDecls = Module.Model.GetGlobalVariableDeclarations(m => m.Equals(Module));
                    foreach (var org in otherModuleDecls)
                    {
                        yield return org;
                    }
                }
            }
        }

        /// <summary>
        /// Get all variable declarations. This fill only fetch declarations in the local function. No global or other functions are searched.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ContextId> GetVariableDeclarations()
        {
            foreach (var declaration in GetDeclarations())
            {
                if (declaration is IIdentifiable)
                {
                    foreach (var id in (declaration as IIdentifiable).GetIds())
                    {
                        yield return new ContextId()
                        {
                            Id = id,
                            Declaration = declaration,
                            FromFunction = true,
                            FunctionName = Name,
                            ModulePath = Module == null ? null : Module.Path + ".src",
                        };
                    }
                }
            }
        }

        /// <summary>
        /// Pairs each local variable id with its references in the body and the parameters, leaving
        /// out the declaration itself.
        /// </summary>
        public IEnumerable<ContextIdWithReferences> GetVariablesWithReferences()
        {
            foreach (var decl in GetVariableDeclarations())
            {
                var refs = GetIdReferences(decl.Id.Name, true).ToList();
                yield return new ContextIdWithReferences(decl, refs);
            }
        }

        /// <summary>
        /// Replaces the name but appends parameter definitions, one per given string, without
        /// clearing any existing ones. A null list is created first.
        /// </summary>
        public void Set(string callId, List<string> parameters)
        {
            Name = callId;

            if (ParamterDefinitions == null)
            {
                ParamterDefinitions = new List<ParameterDefinition>();
            }

            // add the parameters
            foreach (var param in parameters)
            {
                var paramType = new ParameterDefinition();
                paramType.Set(false, param, null);
                ParamterDefinitions.Add(paramType);
            }
        }

        /// <summary>
        /// Writes the header as an optional "GLOBAL ", then "DEFFCT " plus the type name, or "DEF "
        /// when Type is null. The name, the comma-separated parameters and the comment follow, then
        /// the body statements and the end keyword.
        /// </summary>
        public override string ToKrl(Version version, Serialization.IndentationCounter indentationCounter)
        {
            StringBuilder sb = new StringBuilder();
            if (Global)
            {
                sb.Append("GLOBAL ");
            }
            if (Type != null)
            {
                sb.AppendFormat("DEFFCT {0} ", Type.GetName());
            }
            else
            {
                sb.Append("DEF ");
            }
            sb.Append(Name);
            sb.Append("(");
            bool first = true;
            foreach (var param in ParamterDefinitions)
            {
                if (first)
                {
                    first = false;
                }
                else
                {
                    sb.Append(", ");
                }
                sb.Append(param.ToKrl(version, indentationCounter));
            }
            sb.Append(")");
            AppendCommentIfExisting(sb);
            sb.AppendLine();
            sb.AppendWithNewlinesBetweenItems(Statements.Select(x => x.ToKrl(version, indentationCounter)));
            indentationCounter.Down();
            
            // Adds a line break only if the text does not already end with CR LF, so the end
            // keyword starts on its own line without a blank line before it.
            if (NewlineRequired(sb))
            {
                sb.AppendLine();
            }
            // End is null for functions built in code, so the keyword is written from Type then.
            sb.Append(End != null ? End.ToKrl() : (Type != null ? "ENDFCT" : "END"));

            return sb.ToString();
        }

        /// <summary>
        /// Reads the last two characters; the header and the AppendLine after it guarantee there
        /// are at least that many.
        /// </summary>
        private bool NewlineRequired(StringBuilder sb)
        {
            var beforeBeforeLast = sb[sb.Length - 1] == '\n' && sb[sb.Length-2] == '\r';
            return !beforeBeforeLast;
        }

        /// <summary>
        /// Each parameter is followed by ", " and the trailing separators are trimmed afterwards.
        /// Parameters writing a and b give "Name(a, b)", and no parameters give "Name()".
        /// </summary>
        public override string ToString()
        {
            var parameters = new StringBuilder();
            foreach (var param in ParamterDefinitions)
            {
                parameters.Append(param.ToKrl());
                parameters.Append(", ");
            }
            var parameterString = parameters.ToString().TrimEnd(new char[] { ' ', ',' });
            return Name + "(" + parameterString + ")";
        }




        /// <summary>
        /// Reads the module's declaration list. These ids get FromFunction false and a .dat
        /// ModulePath, unlike local ones. A missing Module or list yields nothing.
        /// </summary>
        private IEnumerable<ContextId> GetDeclarationListVariableDeclarations()
        {
            // nothing to do here
            if (Module == null || Module.DeclarationList == null)
            {
                yield break;
            }

            foreach (var declaration in Module.DeclarationList.Items)
            {
                if (declaration is IIdentifiable)
                {
                    foreach (var id in (declaration as IIdentifiable).GetIds())
                    {
                        yield return new ContextId()
                        {
                            Id = id,
                            Declaration = declaration,
                            FromFunction = false,
                            FunctionName = Name,
                            ModulePath = Module == null ? null : Module.Path + ".dat",
                        };
                    }
                }
            }
        }

        /// <summary>
        /// Yields the same ids as the public parameterless GetVariableDeclarations and serves as
        /// the first stage of the scoped search.
        /// </summary>
        private IEnumerable<ContextId> GetLocalVariableDeclarations()
        {
            foreach (var decl in GetDeclarations())
            {
                if (decl is IIdentifiable)
                {
                    foreach (var id in (decl as IIdentifiable).GetIds())
                    {
                        yield return new ContextId() { Id = id, Declaration = decl, FromFunction = true, FunctionName = Name, ModulePath = Module == null ? null : Module.Path + ".src" };
                    }
                }
            }
        }

        private T GetStatement<T>(IEnumerable<Statement> statements, int lineNumber) where T : class
        {
            Statement lastStatement = null;
            foreach (var st in statements)
            {
                if (st.ParsedFromLine > lineNumber)
                {
                    break;
                }
                lastStatement = st;
            }
            if (lastStatement == null)
            {
                return null;
            }

            // check for spanlines
            var sp = lastStatement as ISpanLines;
            // A span-line statement matches on its first or last line. If it is not a T, null is
            // returned.
            if (sp != null && (sp.StartLine == lineNumber || sp.EndLine == lineNumber))
            {
                return sp as T;
            }

            // before we descend the tree, check if this statement was needed at all
            if (lineNumber == lastStatement.ParsedFromLine)
            {
                // An exact line match returns here; if the type does not match, the result is null
                // rather than a deeper search.
                return lastStatement as T;
            }

            // go on and check next level
            var stc = lastStatement as IStatementHolder;
            if (stc == null)
            {
                return null;
            }
            // Otherwise the line lies inside the chosen statement's body, so the search recurses
            // into its children. A statement that holds no others yields null.
            return GetStatement<T>(stc.GetStatements(), lineNumber);
        }

        #endregion Methods
    }
}
