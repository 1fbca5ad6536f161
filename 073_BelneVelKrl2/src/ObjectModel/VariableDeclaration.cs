/*
 * Models a KRL variable declaration: an optional DECL keyword, GLOBAL and CONST modifiers, a data
 * type, one or more identifiers, an optional initial constant and a comment. The first identifier
 * serves as the declaration's name, and ToKrl writes all of them back comma-separated after the
 * type. GetDataType resolves an identifier's type, including array access. GetReferences finds
 * uses of the name in the enclosing function or, for a declaration list, in its module's
 * functions. When the declaration is global and the list is public or in a system module, it
 * searches every module of the model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.ObjectModel
{
    internal class VariableDeclaration : DeclarationWithDataType, IConstantHolding, IMultiElementLine, IVariableDeclaration
    {
        /// <summary>
        /// Order matters: the first entry is Id and supplies Identifier, and ToKrl and GetElements
        /// list the entries in this order.
        /// </summary>
        private readonly List<IKrlIdentifier> ids = new List<IKrlIdentifier>();

        public VariableDeclaration()
        {
        }

        public VariableDeclaration(string idName, IKrlDataType type) : base(type)
        {
            ids.Add(new Id(idName));
        }

        public IKrlConstant Constant { get; set; }

        /// <summary>
        /// Name of the first identifier. With an empty id list Id is null, and reading this fails.
        /// </summary>
        public string Identifier
        {
            get { return Id.Name; }
        }

        /// <summary>
        /// A comment ends the line, so its end column wins. Otherwise the initial constant's end is
        /// used, and failing that the stored value.
        /// </summary>
        public override int EndColumn
        {
            get
            {
                if (CommentElement != null)
                    return CommentElement.EndColumn;

                var lastValue = Constant;
                if (lastValue != null)
                    return lastValue.EndColumn;

                return base.EndColumn;
            }
        }

        /// <summary>
        /// Yields the keyword, type, each identifier, the equal sign and the constant in source
        /// order. The comment element is not included.
        /// </summary>
        public IEnumerable<IKrlNode> GetElements()
        {
            if (DeclarationKeyword != null)
                yield return DeclarationKeyword;

            yield return Type;

            foreach (var id in GetIds())
                yield return id;

            if (Equal != null)
                yield return Equal;

            if (Constant != null)
                yield return Constant;
        }

        /// <summary>
        /// Position values are copied, and EndColumn takes this instance's computed value from the
        /// comment or constant. Identifiers, the constant and the comment element are cloned and
        /// given the clone as Parent. The comment text is copied as is.
        /// </summary>
        public override object Clone()
        {
            var retval = new VariableDeclaration
            {
                Line = Line,
                Column = Column,
                ParsedToLine = ParsedToLine,
                EndColumn = EndColumn,
                Decl = Decl
            };
            retval.DeclarationKeyword = CloneProperty(retval, x => x.DeclarationKeyword);
            retval.GlobalModifier = CloneProperty(retval, x => x.GlobalModifier);
            retval.ConstantModifier = CloneProperty(retval, x => x.ConstantModifier);
            retval.Type = CloneProperty(retval, x => x.Type);

            foreach (var id in ids)
            {
                var cloneId = (Id)id.Clone();
                cloneId.Parent = retval;
                retval.AddId(cloneId);
            }

            if (Constant != null)
            {
                KrlElement cloneConstant = (KrlElement) Constant.Clone();
                cloneConstant.Parent = retval;
                retval.Constant = (IKrlConstant) cloneConstant;
            }

            if (CommentElement != null)
            {
                var cloneComment = (Comment) CommentElement.Clone();
                cloneComment.Parent = retval;
                retval.CommentElement = cloneComment;
            }

            retval.Comment = Comment;
            return retval;
        }

        #region Ids

        public int Count
        {
            get { return ids.Count; }
        }

        public IKrlIdentifier Id
        {
            get { return ids.FirstOrDefault(); }
        }

        public void AddId(IKrlIdentifier id)
        {
            ids.Add(id);
        }

        /// <summary>
        /// Matches names ignoring case with the invariant culture and returns the first hit, or
        /// null.
        /// </summary>
        public IKrlIdentifier GetId(string name)
        {
            return ids.FirstOrDefault(id => id.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Returns the live list, so changes made through it alter this declaration.
        /// </summary>
        public IList<IKrlIdentifier> GetIds()
        {
            return ids;
        }

        public void Remove(IKrlIdentifier id)
        {
            if (id != null)
                ids.Remove(id);
        }

        /// <summary>
        /// Searches only for the first identifier's name.
        /// </summary>
        public IEnumerable<IKrlIdentifierReference> GetReferences()
        {
            return GetReferences(Identifier);
        }

        #endregion

        #region Implementation of IIdentifierDeclaration

        IKrlIdentifier IIdentifierDeclaration.Identifier
        {
            get { return Id; }
        }

        #endregion

        /// <summary>
        /// Writes the indentation, then the keyword's own text, or DECL when Decl is set without a
        /// keyword. Fixed GLOBAL and CONST words follow when those modifiers exist, then the type
        /// and the comma-separated identifiers. Any constant is appended as =constant with no
        /// spaces, so a type that renders as INT gives DECL INT X=5.
        /// </summary>
        public override string ToKrl(IFormatterContext context)
        {
            var retval = new StringBuilder();
            retval.Append(context.GetIndentation());

            if (DeclarationKeyword != null)
                retval.AppendFormat("{0} ", DeclarationKeyword.ToKrl(context));
            else if (Decl)
                retval.Append("DECL ");

            if (GlobalModifier != null)
                retval.Append("GLOBAL ");
            if (ConstantModifier != null)
                retval.Append("CONST ");
            retval.Append(Type.ToKrl(context));
            retval.Append(" ");
            

            bool isFirst = true;
            foreach (var id in ids)
            {
                if (isFirst)
                    isFirst = false;
                else
                    retval.Append(", ");

                retval.Append(id.ToKrl(context));
            }

            if (Constant != null)
            {
                retval.Append("=");
                retval.Append(Constant.ToKrl(context));
            }

            AppendCommentIfExisting(retval);

            return retval.ToString();
        }

        #region Implementation of IIdentifiable

        /// <summary>
        /// An enclosing function takes precedence over a declaration list. Outside both, no
        /// references are returned.
        /// </summary>
        public IEnumerable<IKrlIdentifierReference> GetReferences(string identifier)
        {
            var function = GetParent<Function>();
            if (function != null)
            {
                return function.GetIdReferences(identifier, true);
            }

            var declList = GetParent<DeclarationList>();
            if (declList != null)
            {
                return GetReferences(declList, identifier);
            }

            return Enumerable.Empty<IKrlIdentifierReference>();
        }

        #endregion

        /// <summary>
        /// Gets the number of identifier for the current variable declaration.
        /// </summary>
        public int IdentifierCount
        {
            get { return Count; }
        }

        /// <summary>
        /// Gets the  identifier of the current variable with the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        public IKrlIdentifier GetIdentifier(int index)
        {
            return ids[index];
        }

        public IKrlIdentifier GetIdentifier()
        {
            return Id;
        }

        public bool Decl { get; set; }

        /// <summary>
        /// Checks only the immediate Parent, not further ancestors.
        /// </summary>
        public bool IsLocal
        {
            get { return Parent is Function; }
        }

        public IKrlKeyword DeclarationKeyword { get; internal set; }

        public override void AcceptVisitor( [NotNull]IStatementVisitor visitor )
        {
            if 
                (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            visitor.VisitVariableDeclaration(this);
        }

        /// <summary>
        /// With several identifiers the name is matched ignoring case, and an unknown name yields
        /// DataType.Unknown.
        /// </summary>
        public IKrlDataType GetDataType(string identifierName)
        {
            // With a single identifier the type of that identifier is returned whatever name is passed.
            if (ids.Count == 1)
            {
                return GetDataTypeInternal(Id);
            }

            return GetDataTypeInternal(GetId(identifierName));
        }

        /// <summary>
        /// Membership is checked with List.Contains, so the identifier must equal one held by this
        /// declaration.
        /// </summary>
        public IKrlDataType GetDataType(IKrlIdentifier identifier)
        {
            if (identifier == null)
            {
                throw new ArgumentNullException("identifier");
            }

            if (!ids.Contains(identifier))
            {
                throw new ArgumentOutOfRangeException("identifier", "The specified identifier is not an identifier of the current variable declaration");
            }

            return GetDataTypeInternal(identifier);
        }

        public IKrlEqualSign Equal { get; internal set; }



        /// <summary>
        /// For a declared array type, an identifier without indices gets the element type and one
        /// with indices gets the whole array type. For other types, indices produce a new ArrayOf
        /// built from the type and the index count, so two indices give ArrayOf(Type, 2).
        /// </summary>
        private IKrlDataType GetDataTypeInternal(IKrlIdentifier identifier)
        {
            if (identifier == null)
            {
                return DataType.Unknown;
            }

            var array = Type as ArrayOf;
            if (array != null)
            {
                if (!identifier.IsArrayAccess)
                {
                    return array.ElementType;
                }

                return array;
            }

            if (!identifier.IsArrayAccess)
            {
                return Type;
            }

            return new ArrayOf(Type, identifier.Indices.Count);
        }

        /// <summary>
        /// A function that declares the same name in its own symbol table is skipped entirely.
        /// Otherwise its references are filtered by name, ignoring case.
        /// </summary>
        private static IEnumerable<IKrlIdentifierReference> GetReferences(IKrlFunction function, string identifier)
        {
            if (function.SymbolTable.ContainsDeclaration(identifier))
            {
                yield break;
            }

            foreach (var reference in function.GetIdReferences().Where(x => string.Equals(x.Name, identifier, StringComparison.InvariantCultureIgnoreCase)))
            {
                yield return reference;
            }
        }

        /// <summary>
        /// A system module counts as public even if its declaration list is not.
        /// </summary>
        private static bool ModuleIsPublic(DeclarationList declList)
        {
            return declList.Module.IsSystemModule() || declList.Public;
        }

        /// <summary>
        /// Another module whose data file declares the same name is skipped as a whole, but this
        /// declaration's own module is never skipped this way. Within a module, functions that
        /// declare the name are skipped too.
        /// </summary>
        private IEnumerable<IKrlIdentifierReference> FindModuleUsages(IKrlModule module, string identifier)
        {
            if (!Equals(module, Module) && module.HasDatFile() && module.DeclarationList.SymbolTable.ContainsDeclaration(identifier))
                yield break;

            foreach (var function in module.SourceFile.GetFunctions())
            {
                if (function.SymbolTable.ContainsDeclaration(identifier)) continue;

                foreach (var reference in function.GetIdReferences().Where(x=>string.Equals(x.Name,identifier, StringComparison.InvariantCultureIgnoreCase)))
                    yield return reference;
            }
        }

        /// <summary>
        /// When the name is in this list's symbol table, array initializations of it in the
        /// module's declaration list are yielded first. Then a declaration with Global set in a
        /// public list searches every module of the model, while any other declaration searches
        /// only the functions of its own module.
        /// </summary>
        private IEnumerable<IKrlIdentifierReference> GetReferences(DeclarationList declarationList, string identifier)
        {
            if (declarationList.SymbolTable.ContainsDeclaration(identifier))
            {
                foreach (var decl in Module.DeclarationList)
                {
                    var initilization = decl as IKrlArrayInitialization;
                    if (initilization != null && string.Equals(initilization.ArrayName, identifier, StringComparison.InvariantCultureIgnoreCase))
                        yield return initilization.IdentifierReference;
                }
            }
            

            if (Global && ModuleIsPublic(declarationList))
            {
                foreach (var module in declarationList.Module.Model.GetModules())
                    foreach (var reference in FindModuleUsages(module, identifier))
                        yield return reference;
            }
            else
            {
                foreach (var function in declarationList.Module.SourceFile.GetFunctions())
                    foreach (var reference in GetReferences(function, identifier))
                        yield return reference;
            }
        }
    }
}
