/*
 * Represents one KRL function or program definition in the object model: its name, return type,
 * parameter definitions, statement list, closing End element and symbol table. The constructor
 * binds the symbol table and statement list to this instance, and the container members forward to
 * that statement list. ToKrl and GetSignatureString turn the header and body back into KRL text.
 * The call searches look for calls to this function by name, first in its own body, then in the
 * other functions of its source file, then in other modules of the model. Further helpers collect
 * identifier references, find the statement on a given line and gather the comment lines directly
 * above the definition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Core;
using BelneVel.Krl2.Finders;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.ObjectModel
{
    internal class Function : FilePart, IKrlFunction, IScope, IStatementContainer, IStatementHolder, ICommentedItem, IDataTypedItemInternal, IDataTypedItem, ISpanLines, IMultiElementLine
    {
        /// <summary>
        /// Backing list for ParameterDefinitions. The property hands out this list itself, so Clone
        /// and callers add parameters to it in place.
        /// </summary>
        private readonly List<IKrlParameterDefinition> parameterDefinitions;

        private string name;

        private IKrlDataType type;

        /// <summary>
        /// SymbolTable and StatementList both receive this function as their owner, so statements
        /// added later are attached to it.
        /// </summary>
        public Function()
        {
            this.parameterDefinitions = new List<IKrlParameterDefinition>();

            this.SymbolTable = new SymbolTable(this);

            this.Statements = new StatementList(this);
        }

        /// <summary>
        /// Runs the parameterless constructor first, then attaches the owning module.
        /// </summary>
        public Function(Module module) : this()
        {
            this.Module = module;
        }

        public IKrlDataType Type
        {
            get
            {
                return this.type;
            }

            internal set
            {
                this.type = value;
            }
        }

        /// <summary>
        /// Public setter for Type that assigns the same field as the internal setter.
        /// </summary>
        public void SetType(IKrlDataType dataType)
        {
            this.Type = dataType;
        }

        /// <summary>
        /// Makes a deep copy: position, Name and IsProgram are copied, and Type and Id go through
        /// CloneProperty with the new function. Parameters and statements are cloned in order, and
        /// End is cloned and re-pointed at the copy. Properties not assigned here keep their
        /// defaults on the copy, for example Global, GlobalStatement, Module, Def and the comment
        /// properties.
        /// </summary>
        public override object Clone()
        {
            Function func = new Function
            {
                Line = Line , Column = Column, ParsedToLine = ParsedToLine, EndColumn = EndColumn,
            };


            // The Name getter maps an unset name to an empty string, so this assignment never
            // passes null to the throwing setter.
            func.Name = Name;
            func.IsProgram = IsProgram;
            func.Type = CloneProperty(func, x => x.Type);
            func.Id = CloneProperty(func, x => x.Id);


            foreach (var parameterDefinition in ParameterDefinitions)
            {
                // The cast requires every parameter clone to be a concrete ParameterDefinition;
                // any other type throws InvalidCastException.
                var clone = (ParameterDefinition) parameterDefinition.Clone();
                func.ParameterDefinitions.Add(clone);
            }

            foreach (var statement in Statements)
            {
                var clone = (IKrlStatement)statement.Clone();
                // Goes through Add, so each cloned statement lands in the copy's own
                // StatementList.
                func.Add(clone);
            }

            if (End != null)
            {
                var clone = (End) End.Clone();
                // Rebinds the End copy's back-references, which would otherwise still point at the
                // source function.
                clone.Function = func;
                clone.Parent = func;
                func.End = clone;
            }

            return func;

        }

        public string Comment { get; set; }
        public IKrlComment CommentElement { get; set; }

        /// <summary>
        /// Once a name is set it can never become null again. The case-insensitive Name.Equals
        /// comparisons in the call searches rely on this.
        /// </summary>
        public string Name
        {
            get
            {
                if (this.name == null)
                {
                    return string.Empty;
                }

                return this.name;
            }

            set
            {
                this.name = value ?? throw new ArgumentNullException(nameof(value), "The name of a function must not be null");
            }
        }

        public IList<IKrlParameterDefinition> ParameterDefinitions
        {
            get
            {
                return this.parameterDefinitions;
            }
        }

        IKrlDataType IKrlFunction.ReturnType
        {
            get
            {
                return this.Type;
            }
        }

        /// <summary>
        /// This overload always matches signatures, using the given scope.
        /// </summary>
        public IEnumerable<IKrlCall> GetCalls(SearchScope scope)
        {
            return this.GetCalls(true, scope);
        }

        /// <summary>
        /// The default search checks signatures and covers only this function and its own module.
        /// </summary>
        public IEnumerable<IKrlCall> GetCalls()
        {
            return this.GetCalls(SearchScope.Module);
        }

        /// <summary>
        /// Scans only the top-level statements, not nested blocks. It returns the first statement
        /// of type T whose identifier name equals typeName case-insensitively, or null if none
        /// does.
        /// </summary>
        public T GetTypeDeclaration<T>(string typeName) where T : class, ITypeDeclaration
        {
            foreach (var statement in Statements)
            {
                var declaration = statement as T;
                if (declaration != null && string.Equals(typeName, declaration.Identifier.Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    return declaration;
                }
            }

            return null;
        }

        public IEnumerable<IFilePartComment> GetCommentParts()
        {
            // The key string and SearchComments are passed to the model's cache helper, which
            // decides whether SearchComments runs.
            return this.GetOrAddCachedValueFromModel("GetCommentParts", this.SearchComments);
        }

        public IEnumerable<string> GetComments()
        {
            // Keeps the top-down order that SearchComments produces.
            return this.GetCommentParts().Select(part => part.Comment);
        }

        IEnumerable<IKrlIdentifierReference> IKrlFunction.GetIdReferences()
        {
            return this.GetIdReferences();
        }

        IEnumerable<IKrlIdentifierReference> IKrlFunction.GetIdReferences(bool withoutDeclaration)
        {
            return this.GetIdReferences(withoutDeclaration);
        }

        /// <summary>
        /// Visits only the top-level statements, in list order. Each statement's own AcceptVisitor
        /// decides how nested statements are reached.
        /// </summary>
        public void AcceptVisitor([NotNull] IStatementVisitor visitor)
        {

            if (visitor == null)
            {
                throw new ArgumentNullException(nameof(visitor));
            }

            foreach (IKrlStatement statement in this.Statements)
            {
                statement.AcceptVisitor(visitor);
            }
        }

        /// <summary>
        /// The first declaration that matches wins. Identifiable declarations match on any of their
        /// ids, case-insensitively, and ExtBase nodes match on their single Id. Returns null when
        /// nothing matches.
        /// </summary>
        public IKrlDeclaration GetDeclaration(string declarationName)
        {
            foreach (IKrlDeclaration declaration in FunctionExtensions.GetDeclarations(this))
            {
                // Compare identifiable declarations by any of their names
                if (declaration is IIdentifiable identifiable)
                {
                    foreach (IKrlIdentifier id in identifiable.GetIds())
                    {
                        if (id.Name.Equals(declarationName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            return declaration;
                        }
                    }
                }

                // Compare extended nodes by their single name
                if (declaration is ExtBase ext && ext.Id != null && declarationName.Equals(ext.Id.Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    return declaration;
                }
            }

            return null;
        }

        public bool Global { get; set; }

        /// <summary>
        /// Simply mirrors the internal IsMainfunction flag.
        /// </summary>
        public bool IsModuleFunction
        {
            get
            {
                return this.IsMainfunction;
            }
        }

        public IKrlGlobalModifier GlobalStatement { get; internal set; }

        public IKrlIdentifier Id { get; internal set; }

        /// <summary>
        /// Writes the header, the statements and End. For example, a global non-main function named
        /// FOO with return type INT and parameter texts "A" and "B" starts with "GLOBAL DEFFCT INT
        /// FOO(A, B)". A Global main function without a GlobalStatement gets no GLOBAL prefix. End
        /// must be set, because its ToKrl is called unconditionally.
        /// </summary>
        public override string ToKrl(IFormatterContext context)
        {
            StringBuilder sb = new StringBuilder();

            if (Global)
            {
                if (this.GlobalStatement != null)
                {
                    // Is specified in file
                    sb.Append("GLOBAL ");
                }
                else if (!IsMainfunction)
                {
                    // Add for proper processing
                    sb.Append("GLOBAL ");
                }
            }

            sb.Append(this.IsProgram ? "DEF " : "DEFFCT ");

            if (!this.IsProgram)
            {
                // Only functions need the return type, so ComputeReturnType, which requires Type,
                // runs only for DEFFCT.
                sb.AppendFormat("{0} ", ComputeReturnType());
            }

            sb.Append(this.Name);

            sb.Append("(");
            bool first = true;
            foreach (var parameterDefinition in this.ParameterDefinitions)
            {
                if (first)
                {
                    first = false;
                }
                else
                {
                    sb.Append(", ");
                }

                sb.Append(parameterDefinition.ToKrl(context));
            }

            sb.Append(")");

            this.AppendCommentIfExisting(sb);

            sb.AppendLine();
            sb.AppendWithNewlinesBetweenItems(this.Statements.Select(x => x.ToKrl(context)));

            // Lowers the formatter indent before End is written.
            context.DecreaseIndent();
            // The builder already holds at least the header and one line break, so reading its
            // last two characters is safe.
            if (NewlineRequired(sb))
            {
                sb.AppendLine();
            }
            sb.Append(this.End.ToKrl());

            return sb.ToString();
        }

        public ISymbolTable SymbolTable { get; }

        public StatementList Statements { get; }

        public int Count
        {
            get
            {
                return this.Statements.Count;
            }
        }

        public IKrlStatement this[int index]
        {
            get
            {
                return this.Statements[index];
            }
        }

        public int IndexOf(IKrlStatement statement)
        {
            return this.Statements.IndexOf(statement);
        }

        public void Insert(int index, IKrlStatement statement)
        {
            this.Statements.Insert(index, statement);
        }

        public void Remove(IKrlStatement statement)
        {
            this.Statements.Remove(statement);
        }

        /// <summary>
        /// Returns the same instance it was given.
        /// </summary>
        public IKrlStatement Add(IKrlStatement statement)
        {
            this.Statements.Add(statement);
            return statement;
        }

        public IEnumerable<IKrlStatement> GetStatements()
        {
            return this.Statements;
        }

        /// <summary>
        /// Unlike ToKrl, GLOBAL depends only on GlobalStatement, a null Type simply omits the
        /// return type, and no body is written. Each parameter is followed by ", " and the trailing
        /// one is trimmed. For example, parameters "A" and "B" give "...FOO(A, B, ", which becomes
        /// "...FOO(A, B)".
        /// </summary>
        public string GetSignatureString()
        {

            StringBuilder sb = new StringBuilder();
            if (this.GlobalStatement != null)
            {
                sb.Append("GLOBAL ");
            }
            sb.Append(IsProgram ? "DEF " : "DEFFCT ");
            if (!IsProgram && Type != null)
            {
                sb.Append(this.Type.GetName() + " ");
            }

            sb.Append(this.Name);
            sb.Append("(");
            foreach (var parameterDefinition in ParameterDefinitions)
            {
                sb.Append(parameterDefinition.ToKrl());
                sb.Append(", ");
            }

            return sb.ToString().TrimEnd(' ', ',') + ")";
        }

        public T GetStatement<T>(int lineNumber) where T : class
        {
            return this.GetStatement<T>(this.Statements, lineNumber);
        }

        /// <summary>
        /// True means the definition is written as DEF without a return type. False means DEFFCT
        /// with a return type.
        /// </summary>
        public bool IsProgram { get; internal set; }

        public override void AcceptVisitor([NotNull] IFilePartVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException(nameof(visitor));
            }

            visitor.VisitFunction(this);
        }

        public IKrlEnd End { get; internal set; }

        public IEnumerable<IKrlCall> GetCalls(bool matchSignature)
        {
            return this.GetCalls(matchSignature, SearchScope.Module);
        }

        /// <summary>
        /// Results are produced lazily, in this order: calls inside this function's own body, then
        /// calls in other functions of the same source file for Module or Ascending scope, then
        /// calls in other modules for Ascending scope only.
        /// </summary>
        public IEnumerable<IKrlCall> GetCalls(bool matchSignature, SearchScope scope)
        {
            foreach (IKrlCall call in this.GetRecursiveCalls(matchSignature))
            {
                yield return call;
            }

            if (scope == SearchScope.Module || scope == SearchScope.Ascending)
            {
                foreach (IKrlCall call in this.GetModuleCalls(matchSignature))
                {
                    yield return call;
                }
            }

            if (scope == SearchScope.Ascending)
            {
                // For a non-global function that has a Type, the Ascending search stops after the
                // module search.
                if (this.Global == false && this.Type != null)
                {
                    yield break;
                }

                foreach (IKrlCall call in this.GetGlobalCalls(matchSignature))
                {
                    yield return call;
                }
            }
        }

        public IEnumerable<IKrlIdentifierReference> GetIdReferences(string referenceName)
        {
            return this.GetIdReferences(referenceName, false);
        }

        /// <summary>
        /// Keeps only references whose name is non-null and equals referenceName
        /// case-insensitively.
        /// </summary>
        public IEnumerable<IKrlIdentifierReference> GetIdReferences(string referenceName, bool withoutDeclaration)
        {
            foreach (IKrlIdentifierReference reference in this.GetIdReferences(withoutDeclaration))
            {
                if (reference.Name != null && reference.Name.Equals(referenceName, StringComparison.InvariantCultureIgnoreCase))
                {
                    yield return reference;
                }
            }
        }

        /// <summary>
        /// A trailing comment extends the column range of the definition line.
        /// </summary>
        public override int EndColumn => this.CommentElement?.EndColumn ?? base.EndColumn;

        public IKrlDef Def { get; internal set; }

        /// <summary>
        /// Yields the Type, the Id, then each parameter's Modifier and Id, in that order, skipping
        /// any that are null.
        /// </summary>
        public IEnumerable<IKrlNode> GetElements()
        {
            if(Type != null)
                yield return Type;

            if(Id != null)
                yield return Id;

            foreach (var parameterDefinition in this.ParameterDefinitions)
            {
                if (parameterDefinition.Modifier != null)
                    yield return parameterDefinition.Modifier;
                if (parameterDefinition.Id != null)
                    yield return parameterDefinition.Id;
            }
        }

        public IKrlNode EndElement => this.End;

        /// <summary>
        /// Uses End's line when End is present. Otherwise it falls back to the last top-level
        /// statement's line, or to StartLine (which can be -1) if there are no statements.
        /// </summary>
        public int EndLine
        {
            get
            {
                if (this.End == null)
                {
                    IKrlStatement lastStmt = this.Statements.LastOrDefault();
                    return lastStmt == null ? this.StartLine : lastStmt.Line;
                }

                return this.End.Line;
            }
        }

        public IKrlNode StartElement => this;

        public int StartLine
        {
            get
            {
                // Returns -1 when the function has no Id.
                return Id == null ? -1 : Id.Line;
            }
        }

        public bool IsBuildIn { get; internal set; }

        /// <summary>
        /// Controls whether ToKrl adds GLOBAL on its own, and backs IsModuleFunction.
        /// </summary>
        internal bool IsMainfunction { get; set; }

        public IEnumerable<IKrlIdentifierReference> GetIdReferences()
        {
            return this.GetIdReferences(false);
        }

        /// <summary>
        /// References from the statements come first. After them comes one freshly built
        /// IdReference per parameter, with AccessMode.None and this function as parent. The casts
        /// require each parameter Id to be a concrete Id.
        /// </summary>
        public IEnumerable<IKrlIdentifierReference> GetIdReferences(bool withoutDeclaration)
        {
            foreach (var reference in ModelWalker.GetIdReferences(this.Statements, withoutDeclaration))
            {
                yield return reference;
            }

            foreach (var parameter in this.ParameterDefinitions)
            {
                var reference = new IdReference((Id)parameter.Id)
                {
                    Module = this.Module,
                    Line = parameter.Id.Line,
                    Column = parameter.Id.Column,
                    Parent = this,
                    AccessMode = AccessMode.None,
                    Id = (Id)parameter.Id
                };

                yield return reference;
            }
        }

        /// <summary>
        /// Gives only the name and parameters, for example "FOO(A, B)", without DEF, GLOBAL or a
        /// return type.
        /// </summary>
        public override string ToString()
        {
            var parameterDefinitionString = new StringBuilder();

            foreach (var parameterDefinition in this.ParameterDefinitions)
            {
                parameterDefinitionString.Append(parameterDefinition.ToKrl());
                parameterDefinitionString.Append(", ");
            }

            return this.Name + "(" + parameterDefinitionString.ToString().TrimEnd(' ', ',')+ ")";
        }

        /// <summary>
        /// ArrayOf types use their ToKrl(true) overload, and all other types use the plain ToKrl.
        /// Type must be non-null.
        /// </summary>
        private string ComputeReturnType()
        {
            ArrayOf arrayOf = Type as ArrayOf;
            if (arrayOf != null)
            {
                return arrayOf.ToKrl(true);
            }
            return Type.ToKrl();
        }

        /// <summary>
        /// Yields nothing if there is no module or no model. Otherwise it searches every function
        /// of every other module for calls with this name, checking parameters with
        /// ExactMatchAllowUnknown when matchSignature is set.
        /// </summary>
        private IEnumerable<IKrlCall> GetGlobalCalls(bool matchSignature)
        {
            if (this.HasModule)
            {
                if (this.Module.HasModel == false)
                    yield break;

                foreach (var module in this.Module.Model.GetModules())
                {
                    if (module.Equals(this.Module))
                        continue;

                    foreach (var function in module.SourceFile.GetFunctions())
                    {
                        foreach (var call in CallFinder.GetCalls(function.Statements))
                        {
                            {
                                if (this.Name.Equals(call.FunctionName, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    if (matchSignature)
                                    {
                                        if (call.DoParameterMatch(this, MatchPrecision.ExactMatchAllowUnknown))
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

        /// <summary>
        /// Reads Module.SourceFile without a HasModule check, so Module and its source file must be
        /// set. Skips this function itself, whose calls GetRecursiveCalls already covers.
        /// </summary>
        private IEnumerable<IKrlCall> GetModuleCalls(bool matchSignature)
        {
            foreach (var function in this.Module.SourceFile.GetFunctions())
            {
                if (function.Equals(this))
                    continue;

                foreach (var call in CallFinder.GetCalls(function.Statements))
                {
                    {
                        if (this.Name.Equals(call.FunctionName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (matchSignature)
                            {
                                if (call.DoParameterMatch(this, MatchPrecision.ExactMatchAllowUnknown))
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

        /// <summary>
        /// Searches only this function's own statements and skips null entries.
        /// </summary>
        private IEnumerable<IKrlCall> GetRecursiveCalls(bool matchSignature)
        {
            foreach (var call in CallFinder.GetCalls(this.Statements))
            {
                if (call != null && this.Name.Equals(call.FunctionName, StringComparison.InvariantCultureIgnoreCase))
                {
                    if (matchSignature)
                    {
                        if (call.DoParameterMatch(this, MatchPrecision.ExactMatchAllowUnknown))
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

        /// <summary>
        /// Picks the last statement whose Line is at or below lineNumber, breaking at the first one
        /// beyond it, so the statements must be in line order. A multi-line statement is returned
        /// when lineNumber is its start or end line. A statement starting on the line is returned
        /// as well. A match of another type yields null rather than a further search.
        /// </summary>
        private T GetStatement<T>(IEnumerable<IKrlStatement> statements, int lineNumber) where T : class
        {
            IKrlStatement prevstmt = null;
            foreach (var s in statements)
            {
                if (s.Line > lineNumber)
                {
                    break;
                }
                prevstmt = s;
            }

            if (prevstmt == null)
            {
                return null;
            }

            ISpanLines spanStmt = prevstmt as ISpanLines;
            if (spanStmt != null)
            {
                if (spanStmt.StartLine == lineNumber || spanStmt.EndLine == lineNumber )
                {
                    return spanStmt as T;
                }
            }

            if (lineNumber == prevstmt.Line)
            {
                return prevstmt as T;
            }

            //search sequence of statements recursively
            IStatementHolder holder = prevstmt as IStatementHolder;
            if (holder == null)
            {
                return null;
            }

            return this.GetStatement<T>(holder.GetStatements(), lineNumber);
        }

        private bool NewlineRequired(StringBuilder sb)
        {
            // Returns false only when the text already ends in "\r\n". A bare "\n" ending still
            // gets another line break.
            return sb[sb.Length - 1] != '\n' || sb[sb.Length - 2] != '\r';
        }

        /// <summary>
        /// Works only when the parent is a Src. It walks backwards from the function through
        /// directly preceding non-empty comment parts and stops at anything else or at an
        /// empty-line comment. For example, comments C1 then C2 above the definition are pushed C2
        /// then C1, so the stack enumerates C1 first.
        /// </summary>
        private IEnumerable<IFilePartComment> SearchComments()
        {
            Src parentSourceFile = this.Parent as Src;
            if (parentSourceFile != null)
            {
                IFilePartComment currentComment = parentSourceFile.GetPrevious(this) as IFilePartComment;
                if (currentComment != null && !currentComment.IsEmptyLine())
                {
                    Stack<IFilePartComment> comments = new Stack<IFilePartComment>();
                    comments.Push(currentComment);

                    while (true)
                    {
                        IFilePartComment previousComment = parentSourceFile.GetPrevious(currentComment) as IFilePartComment;
                        if (previousComment == null || previousComment.IsEmptyLine())
                        {
                            break;
                        }

                        comments.Push(previousComment);
                        currentComment = previousComment;
                    }

                    return comments;
                }
            }

            return Array.Empty<IFilePartComment>();
        }
    }
}
