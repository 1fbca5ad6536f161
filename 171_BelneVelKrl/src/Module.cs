using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl.Contexts;
using BelneVel.Krl.Interfaces;
using BelneVel.Krl.Parsing;
using BelneVel.Krl.Serialization;

namespace BelneVel.Krl
{
   
    /// <summary>
    /// A module consists of a .dat and a .src file with the same name in the same folder.
    /// It can contain typedefs and declarations as well as functions and subfunctions.
    /// </summary>
    public class Module
    {
        public Module()
        {
            Tags = new Dictionary<string, object>();
            Src = new Src();
            Dat = new Dat();
        }

        private string path;

        public string AdditionalSubFunctions { get; set; }

        public string AdditionalVariables { get; set; }

        /// <summary>
        /// Contains the data containing information about variables and other declarations.
        /// </summary>
        public Dat Dat { get; internal set; }

        /// <summary>
        /// All declarations that can be found in the DAT file.
        /// </summary>
        public DeclarationList DeclarationList
        {
            get
            {
                // Takes the first DeclarationList in the Dat; any further ones are never consulted
                // by this property.
                var declarationList = Dat.FirstOrDefault(x => x is DeclarationList) as DeclarationList;

                // A module without a declaration list gets an empty one added to its Dat, so this
                // getter never returns null but does change the Dat on first read.
                if (declarationList == null)
                {
                    // Because the getter always supplies a list, the null checks on
                    // DeclarationList further down never see null.
                    declarationList = new DeclarationList(this);
                    Dat.Add(declarationList);
                }

                return declarationList;
            }
        }

        public bool HasModel
        {
            get { return Model != null; }
        }

        /// <summary>
        /// Returns the main function defined in this module or null, if no main function is defined in the module.
        /// A module can only contain one mainfunction.
        /// </summary>
        public Function MainFunction
        {
            // If several functions are marked as main, the first one in Src order is returned.
            get { return GetFunctions().FirstOrDefault(function => function.IsMainfunction); }
        }

        /// <summary>
        /// The model containing the robot description of myCell.
        /// </summary>
        public KrlModel Model { get; internal set; }

        /// <summary>
        /// The name of the module.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The path to the file containing the module.
        /// </summary>
        public string Path
        {
            get
            {
                return path;
            }

            set
            {
                if (value != null)
                {
                    // The extension is checked without regard to case, so "Prog.SRC" and
                    // "prog.src" are both trimmed.
                    string valueLower = value.ToLowerInvariant();

                    if (valueLower.EndsWith(".dat")
                        || valueLower.EndsWith(".src")
                        || valueLower.EndsWith(".sub"))
                    {
                        // Drops the four-character extension, for example "C:\R1\prog.src" becomes
                        // "C:\R1\prog", so the .dat and .src of one module share one stored path.
                        path = value.Remove(value.Length - 4);
                    }
                    else
                    {
                        // Any other extension, or none at all, is stored unchanged.
                        path = value;
                    }
                }
                else
                {
                    path = null;
                }
            }
        }

        /// <summary>
        /// Contains the code of a module.
        /// </summary>
        public Src Src { get; internal set; }

        /// <summary>
        /// All functions which are not the main function.
        /// </summary>
        public IEnumerable<Function> SubFunctions
        {
            // Evaluated lazily, so each enumeration runs GetFunctions again and repeats the type
            // resolution it performs.
            get { return GetFunctions().Where(function => !function.IsMainfunction); }
        }

        /// <summary>
        /// Contains tags which can be used by tools to mark specific functions or blocks within a module.
        /// </summary>
        public Dictionary<string, object> Tags { get; private set; }

        /// <summary>
        /// Adds a new declaration.
        /// </summary>
        /// <param name="declaration"></param>
        public void AddDeclaration(Declaration declaration)
        {
            // Reading DeclarationList can create a list in the Dat before the declaration is
            // added.
            DeclarationList.AddDeclaration(declaration);
        }

        /// <summary>
        /// Returns true, if the tag exists otherwise false.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool ContainsTag(string name)
        {
            // Tag names are compared with the dictionary's default comparer, so they are
            // case-sensitive, unlike the declaration and function lookups.
            return Tags.ContainsKey(name);
        }

        /// <summary>
        /// Returns the variable, signal, struct, enum or declare with the given name or null if the declaration is not found.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public Declaration GetDeclaration(string name)
        {
            // Dat declarations come before function declarations, so a Dat entry wins over a
            // function-local one with the same name.
            foreach (var declaration in GetDeclarations())
            {
                // Signals, variables and declares are matched on any of their ids, with case
                // ignored.
                var identifiable = declaration as IIdentifiable;
                if (identifiable != null)
                {
                    // Check for the signal, variable, declaration name
                    if (identifiable.GetIds().Any(id => id.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        return declaration;
                    }
                }

                // Check for a enum defined in a .dat file
                var enumeration = declaration as Enumeration;
                if (enumeration != null)
                {
                    if (enumeration.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Make sure that newly defined enumerations will be marked as an ENUM
                        // ReSharper disable once PossibleNullReferenceException
                        ((CustomDataType) enumeration.Type).Type = KnownCustomTypes.Enum;
                        return declaration;
                    }
                }

                // Check for a struct defined in a .dat file
                var struc = declaration as Struc;
                if (struc != null)
                {
                    if (struc.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return declaration;
                    }
                }
            }

            // Returns null when nothing matches, including when the name is null.
            return null;
        }

        /// <summary>
        /// Returns all declarations defined in the DAT file and in the functions of this module.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Declaration> GetDeclarations()
        {
            // Always true because the getter creates the list; Dat items are returned first and
            // function declarations after them.
            if (DeclarationList != null)
            {
                foreach (var declaration in DeclarationList.Items)
                {
                    yield return declaration;
                }
            }
            foreach (var function in GetFunctions())
            {
                foreach (var declaration in function.GetDeclarations())
                {
                    yield return declaration;
                }
            }
        }

        /// <summary>
        /// Returns all declarations of the given type T defined in the DAT file of this module.
        /// </summary>
        /// <typeparam name="T">The type of declarations to return.</typeparam>
        /// <returns></returns>
        public IEnumerable<T> GetDeclarations<T>() where T : Declaration
        {
            // Only DAT declarations are returned; declarations inside functions are not included
            // here, unlike the overload without a type argument.
            if (DeclarationList == null)
            {
                yield break;
            }
            foreach (var declaration in DeclarationList.Items.OfType<T>())
            {
                yield return declaration;
            }
        }

        /// <summary>
        /// Returns the enumeration with the given name.
        /// Returns null if no enumeration is found.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="scope">The search scope. Module is the default value and only searches inside of this module. Ascending searches for enumerations in all other related modules. </param>
        /// <returns></returns>
        public Enumeration GetEnumeration(string name, SearchScope scope = SearchScope.Module)
        {
            // This local pass always uses the module scope; the scope argument only decides
            // whether the model's global enumerations are searched afterwards.
            foreach (var enumeration in GetEnumerations(SearchScope.Module))
            {
                // Compared with the current culture while ignoring case, whereas most other
                // lookups use the invariant culture.
                if (enumeration.Name.Equals(name, StringComparison.CurrentCultureIgnoreCase))
                {
                    var type = enumeration.Type as CustomDataType;
                    if (type != null)
                    {
                        // The found type is marked as an enum, as GetDeclaration does.
                        type.Type = KnownCustomTypes.Enum;
                    }
                    return enumeration;
                }
            }

            // Ascending falls back to the model's global enumerations only when no local match
            // exists and a model is attached.
            if (Model != null && scope == SearchScope.Ascending)
            {
                return Model.GetGlobalEnumeration(name);
            }

            return null;
        }

        /// <summary>
        /// Returns the enumeration that has the name of the given member name.
        /// It does not search for the enumeration itself but for an enumeration which contains the given member name.
        /// If no enumeration is found null is returned.
        /// If more than one enumeration is found (which is most likely an error and will not happen)
        /// the first one will be returned.
        /// </summary>
        /// <param name="memberName">The member name to search for which is defined within an enumeration.</param>
        /// <param name="expectedType">The expected type of the enumeration. This should be set if possible to narrow the search.</param>
        /// <returns></returns>

        public Enumeration GetEnumerationByMember(string memberName, DataType expectedType)
        {
            // Remove leading hashtag
            memberName = memberName.TrimStart('#');

            // If an expected type was given, try it first to be faster in finding the enumeration
            if (expectedType != null)
            {
                // Only custom data types can name an enumeration; for a base type the search falls
                // through to the full scan.
                var customDataType = expectedType as CustomDataType;
                if (customDataType != null)
                {
                    string enumType = customDataType.Name;
                    // Looks up the enumeration named by the expected type across the model too,
                    // and accepts it only if it really contains the member.
                    var enumeration = GetEnumeration(enumType, SearchScope.Ascending);
                    if (enumeration != null
                        &&
                        enumeration.Items.Any(
                            item => item.Name.Equals(memberName, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        return enumeration;
                    }
                }

                // Note: if no enumeration with the given expected type is found, we should also search for all others
                // while it is theoretically (but most likely not practically) possible that a not used enum as value
                // contains an item (in a module which is not related at all) with the same name as the expected type.
            }

            // If no enumeration was found try searching in all sub enumerations
            return GetEnumerations(SearchScope.Ascending).FirstOrDefault(enumeration => enumeration.Items
                                                                                                .Any(item => item.Name
                                                                                                                 .Equals
                                                                                                                 (memberName,
                                                                                                                  StringComparison
                                                                                                                      .CurrentCultureIgnoreCase)));
        }

        /// <summary>
        /// Returns the enumeration that has the name of the given member name.
        /// It does not search for the enumeration itself but for an enumeration which contains the given member name.
        /// If no enumeration is found null is returned.
        /// If more than one enumeration is found (which is most likely an error and will not happen)
        /// the first one will be returned.
        /// </summary>
        /// <param name="memberName">The member name to search for which is defined within an enumeration.</param>
        /// <returns></returns>
        public Enumeration GetEnumerationByMember(string memberName)
        {
            // Without an expected type, only the full scan is used.
            return GetEnumerationByMember(memberName, null);
        }

        /// <summary>
        /// Returns all enumerations defined in this module. This only includes enumerations with the scope Module.
        /// If enumerations are in the standard or custom values folder this method does not include them.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Enumeration> GetEnumerations(SearchScope scope = SearchScope.Module)
        {
            // Function-local enumerations come first, then DAT enumerations. With Ascending and a
            // model, global enumerations are added last.
            foreach (var enumeration in GetFunctions().SelectMany(function => function.GetEnumerations(SearchScope.Local)))
            {
                yield return enumeration;
            }

            if (DeclarationList != null)
            {
                foreach (var enumeration in DeclarationList.GetEnumerations(SearchScope.Local))
                {
                    yield return enumeration;
                }
            }

            if (scope == SearchScope.Ascending && Model != null)
            {
                foreach (var enumeration in Model.GetGlobalEnumerations())
                {
                    yield return enumeration;
                }
            }
        }

        public Function GetFunction(string name)
        {
            // The first function in Src order with a matching name, ignoring case, is returned.
            return GetFunctions().FirstOrDefault(f => f.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Gets the function in which the given line number is located or null if no function exists at this line.
        /// </summary>
        /// <param name="lineNumber">The number to check.</param>
        /// <returns></returns>
        public Function GetFunction(int lineNumber)
        {
            // The sort is applied to a copy, so Src keeps its order.
            var orderedByStartLine = GetFunctions().ToList();
            orderedByStartLine.Sort((f1, f2) => f1.ParsedFromLine.CompareTo(f2.ParsedFromLine));

            // The line must lie between the function's start and the start of its end element,
            // inclusive. A function without an End never matches.
            return
                orderedByStartLine.FirstOrDefault(
                    function => function.ParsedFromLine <= lineNumber && function.End != null && function.End.ParsedFromLine >= lineNumber);
        }

        /// <summary>
        /// Gets all functions defined in the module.
        /// If a function declares an unknown custom type, this type will be resolved from the type cache of the model when it is known there.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Function> GetFunctions()
        {
            // Only Function elements of Src are included. Unknown custom return types are resolved
            // from the model's type cache as the functions are listed, which changes the
            // function's type permanently.
            foreach (var function in Src.Where(x => x is Function).Cast<Function>())
            {
                var customDataType = function.Type as CustomDataType;

                if (customDataType != null
                    && customDataType.Type == KnownCustomTypes.Unknown
                    && HasModel
                    && Model.TypCache.Contains(customDataType.Name))
                {
                    // Try resolving an unknown custom type with the types known to the model
                    customDataType.Type = Model.TypCache.GetType(customDataType.Name).Type;
                }
                yield return function;
            }
        }

        /// <summary>
        /// All data structures, variable and enums declared publicly in this module.
        /// </summary>
        public IEnumerable<ContextDeclaration> GetGlobalDeclarations()
        {
            if (DeclarationList != null)
            {
                // If the DAT list is not public, nothing is exported at all, even declarations
                // marked GLOBAL.
                if (!DeclarationList.Public)
                {
                    yield break;
                }

                foreach (var declaration in DeclarationList.Items)
                {
                    // Signals are exported whenever the list is public, without checking their own
                    // Global flag.
                    var signal = declaration as Signal;
                    if (signal != null)
                    {
                        if (signal.Id != null)
                        {
                            // The ModulePath points at the .dat file, for example "C:\R1\prog"
                            // gives "C:\R1\prog.dat".
                            yield return new ContextId
                            {
                                Declaration = signal,
                                FromFunction = false,
                                Id = signal.Id,
                                ModulePath = Path + ".dat"
                            };
                        }
                    }

                    // Signal also derives from DeclarationWithModifiers, so a global signal
                    // reaches this branch too and can be returned a second time.
                    var declarationWithModifiers = declaration as DeclarationWithModifiers;
                    if (declarationWithModifiers != null)
                    {
                        // ReSharper disable once PossibleNullReferenceException
                        if (!declarationWithModifiers.Global)
                        {
                            continue;
                        }

                        // A declaration with a preset has a single id; one without a preset can
                        // declare several ids, and each of them is yielded.
                        var declarationWithPreset = declaration as DeclarationWithPreset;

                        if (declarationWithPreset != null)
                        {
                            yield return new ContextId
                            {
                                Declaration = declarationWithModifiers,
                                FromFunction = false,
                                Id = declarationWithPreset.Id,
                                ModulePath = Path + ".dat"
                            };
                        }
                        else
                        {
                            var declarationWithoutPreset = declaration as DeclarationWithoutPreset;

                            if (declarationWithoutPreset != null)
                            {
                                foreach (var id in declarationWithoutPreset.Ids)
                                {
                                    yield return new ContextId
                                    {
                                        Declaration = declarationWithModifiers,
                                        FromFunction = false,
                                        Id = id,
                                        ModulePath = Path + ".dat"
                                    };
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns all id references contained in the functions of this module.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<IdReference> GetIdReferences()
        {
            foreach (var function in GetFunctions())
            {
                // The argument false is passed unchanged to Function.GetIdReferences.
                foreach (var idReference in function.GetIdReferences(false))
                {
                    yield return idReference;
                }
            }
        }

        /// <summary>
        /// Returns all id references with the same name contained in the functions of this module.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<IdReference> GetIdReferences(Id id)
        {
            // References are matched by name only, ignoring case, so equal names in different
            // functions all match.
            return GetIdReferences().Where(idReference => idReference.Name.Equals(id.Name, StringComparison.InvariantCultureIgnoreCase));
        }

        public IEnumerable<IIdentifiable> GetIdentifiableDeclarations()
        {
            return GetDeclarations().OfType<IIdentifiable>();
        }

        /// <summary>
        /// Gets all ids and their corresponding references for given ids.
        /// </summary>
        public IEnumerable<ContextIdWithReferences> GetIdsWithReferences(IEnumerable<ContextId> ids)
        {
            return
                ids.Where(contextId => contextId != null).
                    Select(contextId => new {contextId, references = GetIdReferences(contextId.Id).ToList()}).
                    Select(a => new ContextIdWithReferences(a.contextId, a.references));
        }

        /// <summary>
        /// Returns all signal definitions contained in this module.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Signal> GetSignals()
        {
            return GetDeclarations().OfType<Signal>();
        }

        /// <summary>
        /// Returns all spline blocks contained in this module.
        /// </summary>
        /// <returns></returns>
        public List<Spline> GetSplineBlocks()
        {
            var splineBlocks = new List<Spline>();

            foreach (var function in GetFunctions())
            {
                // Only splines that are direct statements of a function are found, and the exact
                // type check leaves out subclasses of Spline.
                splineBlocks.AddRange(function.Statements.Where(statement => statement.GetType() == typeof (Spline)).Cast<Spline>());
            }

            return splineBlocks;
        }

        /// <summary>
        /// Returns the instruction or expression from the given line number within this module.
        /// </summary>
        /// <param name="lineNumber"></param>
        /// <returns></returns>
        public Statement GetStatementFromLine(int lineNumber)
        {
            return GetStatementFromLine(GetAllStatements(), lineNumber);
        }

        /// <summary>
        /// Nested statements are searched first, so the innermost statement on the line wins. A
        /// match is found on either a holder's start line or its end line.
        /// </summary>
        Statement GetStatementFromLine(IEnumerable<Statement> statements, int lineNumber)
        {
            Statement foundStatement = null;
            foreach (var statement in statements)
            {
                var hasStatements = statement as IStatementHolder;
                if (hasStatements != null)
                {
                    foundStatement = GetStatementFromLine(hasStatements.GetStatements(), lineNumber);
                    if (foundStatement != null)
                    {
                        break;
                    }
                }
                // A statement matches if the line is its first or its last, not if the line falls
                // between them.
                if (statement.ParsedFromLine == lineNumber || statement.ParsedToLine == lineNumber)
                {
                    foundStatement = statement;
                    break;
                }
            }
            return foundStatement;
        }

        public KrlElement GetElementFromLine(int lineNumber)
        {
            KrlElement result = null;
            foreach (var element in Src)
            {
                // A top-level Src element matches on its own first or last line before its
                // statements are searched.
                if (element.ParsedFromLine == lineNumber || element.ParsedToLine == lineNumber)
                {
                    result = element;
                    break;
                }
                // Handle case where the element is a function holding statements
                IStatementHolder hasStatements = element as Function;
                if (hasStatements != null)
                {
                    result = GetStatementFromLine(hasStatements.GetStatements(), lineNumber);
                    if (result != null)
                    {
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the instruction or expression from the given line number within this module.
        /// </summary>
        /// <param name="lineNumber"></param>
        public T GetStatementFromLine<T>(int lineNumber) where T : Statement
        {
            // The cast throws InvalidCastException if the statement on the line is of another
            // type. No statement on the line gives InvalidOperationException.
            var foundStatement = (T)GetStatementFromLine(lineNumber);
            if (foundStatement == null)
            {
                throw new InvalidOperationException("No statement was found.");
            }
            return foundStatement;
        }

        /// <summary>
        /// Returns the struc with the given name or null if the struc is not found.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="scope">The search scope. Module is the default value and only searches inside of this module. Ascending searches for structs in all other related modules. </param>
        /// <returns></returns>
        public Struc GetStruct(string name, SearchScope scope = SearchScope.Module)
        {
            // Both Dat and function-local structures are searched. The name comes first in the
            // comparison, so a null name throws here.
            var struc = GetDeclarations().OfType<Struc>().FirstOrDefault(declaredStruc => name.Equals(declaredStruc.Name, StringComparison.InvariantCultureIgnoreCase));
            // A local hit is returned at once. Without Ascending, null is returned when nothing is
            // found.
            if (struc != null || scope != SearchScope.Ascending)
            {
                return struc;
            }
            
            // Try searching in global declarations
            if (HasModel)
            {
                var globalStruct = Model.GetStruct(name);
                // A model structure is only accepted if it is declared GLOBAL.
                if (globalStruct != null && globalStruct.Global)
                {
                    return globalStruct;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the tag with the given name. Throws a KeyNotFoundException if it does not exist.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public object GetTag(string name)
        {
            // Throws KeyNotFoundException when the tag is missing; check with ContainsTag first.
            return Tags[name];
        }

        /// <summary>
        /// Returns all custom types which could be used as type, e.g.:
        /// - Structs, so that you can declare variables of the structs type (the struct must be declared in this module or in a different)
        /// - Enums, so that variables can be assigned of the enums type
        /// </summary>
        public IEnumerable<CustomDataType> GetTypes()
        {
            // Structs and Types
            foreach (var declaration in DeclarationList.Items)
            {
                var struc = declaration as Struc;
                if (struc != null)
                {
                    yield return new CustomDataType(struc.Name, KnownCustomTypes.Struc);
                }

                var enumeration = declaration as Enumeration;
                if (enumeration != null)
                {
                    yield return new CustomDataType(enumeration.Name, KnownCustomTypes.Enum);
                }
            }
        }

        /// <summary>
        /// Returns the variable declaration of an ID with the given name.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public ContextId GetVariableDeclaration(string name)
        {
            if (DeclarationList != null)
            {
                foreach (var variableDeclaration in DeclarationList.GetVariableDeclarations())
                {
                    // The DAT comes first, so a DAT variable hides a function-local one with the
                    // same name.
                    if (variableDeclaration.Id.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return variableDeclaration;
                    }
                }
            }

            // Check all functions inside of this module
            return
                GetFunctions().
                    SelectMany(function => function.GetVariableDeclarations()).
                    FirstOrDefault(variableDeclaration => variableDeclaration.Id.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Return all variable declarations (DECLs) contained in the .dat file and contained in the functions of this module.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ContextId> GetVariableDeclarations()
        {
            if (DeclarationList != null)
            {
                foreach (var variableDeclaration in DeclarationList.GetVariableDeclarations())
                {
                    yield return variableDeclaration;
                }
            }

            foreach (var variableDeclaration in GetFunctions().SelectMany(function => function.GetVariableDeclarations()))
            {
                yield return variableDeclaration;
            }
        }

        /// <summary>
        /// Returns all variable declarations of this module together with their id references.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ContextIdWithReferences> GetVariablesWithReferences()
        {
            return
                GetVariableDeclarations().
                    Select(contextId => new {contextId, references = GetIdReferences(contextId.Id).ToList()}).
                    Select(a => new ContextIdWithReferences(a.contextId, a.references));
        }

        /// <summary>
        /// Returns true if the file name contains special keywords which indicate
        /// that the values should not be serialized in the XML format.
        /// These files should be read only or standard values.
        /// </summary>
        /// <returns></returns>
        public bool IsSpecialModule()
        {
            return SpecialModules.IsSpecialModule(Path);
        }

        /// <summary>
        /// Removes a declaration from this module.
        /// </summary>
        /// <param name="declaration"></param>
        public void RemoveDeclaration(Declaration declaration)
        {
            DeclarationList.RemoveDeclaration(declaration);
        }

        /// <summary>
        /// Adds or updates a tag for this module.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public void SetTag(string name, object value)
        {
            if (Tags.ContainsKey(name))
            {
                // The indexer alone would also add the tag; the branch keeps the update and the
                // add apart.
                Tags[name] = value;
            }
            else
            {
                Tags.Add(name, value);
            }
        }

        /// <summary>
        /// Converts this module with version 'version' to a .dat file.
        /// </summary>
        /// <param name="version"></param>
        public string ToKrlDat(Version version)
        {
            var indentationCounter = new IndentationCounter();
            // A fresh indentation counter makes each file start at indentation level zero.
            string result = Dat.ToKrl(version, indentationCounter);

            if (!string.IsNullOrEmpty(AdditionalVariables))
            {
                // Raw text is added after the serialized Dat with no separator, so it must bring
                // its own leading newline.
                result += AdditionalVariables;
            }

            return result;
        }

        /// <summary>
        /// Converts this module with version 'version' to a .src file.
        /// </summary>
        /// <param name="version"></param>
        public string ToKrlSrc(Version version)
        {
            var indentationCounter = new IndentationCounter();
            string result = Src.ToKrl(version, indentationCounter);

            if (!string.IsNullOrEmpty(AdditionalSubFunctions))
            {
                // Raw subfunction text is added verbatim after the serialized Src, so it must
                // bring its own separators.
                result += AdditionalSubFunctions;
            }

            return result;
        }

        public override string ToString()
        {
            // Returns null when no name has been set.
            return Name;
        }

        IEnumerable<Statement> GetAllStatements()
        {
            foreach (var function in GetFunctions())
            {
                foreach (var statement in GetAllStatements(function))
                {
                    yield return statement;
                }
            }
        }

        /// <summary>
        /// Depth-first and parent before children, so a holder comes before the statements it
        /// contains.
        /// </summary>
        IEnumerable<Statement> GetAllStatements(IStatementHolder statementContainer)
        {
            foreach (var statement in statementContainer.GetStatements())
            {
                yield return statement;
                // Only IStatementContainer statements are searched further; IStatementHolder alone
                // is not enough.
                var container = statement as IStatementContainer;
                if (container != null)
                {
                    foreach (var childStatement in GetAllStatements(container))
                    {
                        yield return childStatement;
                    }
                }
            }
        }
    }
}
