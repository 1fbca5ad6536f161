/*
 * Holds a reference to a named identifier, with optional array indices and a chain of dotted
 * member path parts. The reference is built either directly or by parsing text such as "a[1,,3].b"
 * through SetName, and ToKrl turns it back into text. GetDataType and GetDeclaration look the name
 * up against the owning Module. GetDeclaration checks the function that contains the parsed line
 * first, then the module, then the model's globals. An index slot can be empty: a null entry
 * prints as nothing between its commas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneVel.Krl.Interfaces;

namespace BelneVel.Krl
{
    public class IdReference : KrlElement
    {
        /// <summary>
        /// Name stays null here; both lists are created so that Add calls and IsArrayAccess do not
        /// hit null.
        /// </summary>
        public IdReference()
        {
            Indices = new List<ExpressionArithmetic>();
            Path = new List<IdReferencePathPart>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IdReference"/> class.
        /// </summary>
        /// <param name="id">The referenced id.</param>
        public IdReference(Id id)
        {
            Indices = new List<ExpressionArithmetic>();
            Path = new List<IdReferencePathPart>();
            // The name is copied as it is, unlike the string constructor, so dots or brackets in
            // id.Name are not split into indices or path parts.
            Name = id.Name;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IdReference"/> class.
        /// </summary>
        /// <param name="name">The name of the referenced id.</param>
        public IdReference(string name)
        {
            Indices = new List<ExpressionArithmetic>();
            Path = new List<IdReferencePathPart>();
            // SetName appends to Indices and Path, so it must run after both lists exist.
            SetName(name);
        }

        /// <summary>
        /// A null entry is an empty slot, which prints as nothing between commas.
        /// </summary>
        public List<ExpressionArithmetic> Indices { get; set; }

        /// <summary>
        /// Empty slots count too, so "a[]" is still an array access.
        /// </summary>
        public bool IsArrayAccess { get { return Indices.Count > 0; } }

        /// <summary>
        /// Each part prints with a leading dot after the name and indices.
        /// </summary>
        public List<IdReferencePathPart> Path { get; set; }
        public string Name { get; set; }

        #region Obsolete

        /// <summary>
        /// The getter makes a new Id each time. The setter goes through SetName, so a dotted or
        /// bracketed value adds indices and path parts without clearing the ones already present.
        /// </summary>
        [Obsolete("Please the Name property instead.")]
        public Id Id
        {
            get { return new Id(Name); }
            set { SetName(value.Name); }
        }

        #endregion

        /// <summary>
        /// Unlike AddIndices, a zero here is stored as a constant expression rather than null.
        /// ToKrl still prints it as an empty slot because it is not greater than zero.
        /// </summary>
        public void AddIndex(int value)
        {
            var expressionArithmetic = new ExpressionArithmetic();
            expressionArithmetic.SetConstant(value);
            Indices.Add(expressionArithmetic);
        }

        public void AddIndex(string id)
        {
            // Builds an index whose single factor refers to another identifier, so AddIndex("i")
            // renders as "name[i]". The inner IdReference has no Module set.
            var expressionArithmetic = new ExpressionArithmetic(new[] { new ExpressionArithmeticEntity(new ExpressionFactorId(new IdReference(id))) });
            Indices.Add(expressionArithmetic);
        }

        /// <summary>
        /// A zero becomes a null (empty) slot, so AddIndices(1, 0, 3) gives three slots rendered as
        /// "[1,,3]".
        /// </summary>
        public void AddIndices(params uint[] indices)
        {
            for (int length = 0; length < indices.GetLength(0); length++)
            {
                if (indices[length] == 0)
                {
                    Indices.Add(null);
                }
                else
                {
                    var expressionArithmetic = new ExpressionArithmetic();
                    expressionArithmetic.SetConstant(indices[length]);
                    Indices.Add(expressionArithmetic);
                }
            }
        }

        /// <summary>
        /// If Name itself names a struc, the result is the type of the struc item that declares a
        /// member with that same name, or InvalidStrucMember if none does. Otherwise the type comes
        /// from the declaration. Module must be non-null.
        /// </summary>
        public DataType GetDataType()
        {
            string idReferenceName = Name;
            // The module scope is searched first; the model is searched only when the module has
            // no match.
            Struc struc = Module.GetStruct(idReferenceName, SearchScope.Module);
            if (struc == null && Module.Model != null)
            {
                struc = Module.Model.GetStruct(idReferenceName);
            }
            if (struc != null)
            {
                foreach (StrucItem item in struc.Items)
                {
                    // Member names are compared case-insensitively.
                    if (item.Items.Any(s => s.Name.Equals(Name, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        if (item.Type is CustomDataType)
                        {
                            var customDataType = item.Type as CustomDataType;
                            // An unknown custom type is resolved from the model's type cache. The
                            // result is written into the item's type object, so later lookups see
                            // the resolved kind. item.Module.Model must be non-null here.
                            if (customDataType.Type == KnownCustomTypes.Unknown && item.Module.Model.TypCache.Contains(customDataType.Name))
                            {
                                var cachedItem = item.Module.Model.TypCache.GetType(customDataType.Name);
                                (item.Type as CustomDataType).Type = cachedItem.Type;
                                return item.Type;
                            }
                        }

                        return item.Type;
                    }
                }

                // The name is a struc, but no item in it declares a member with that name.
                return CustomDataType.InvalidStrucMember;
            }

            Declaration declaration = GetDeclaration();
            if (declaration != null)
            {
                var declarationWithType = declaration as DeclarationWithDataType;
                if (declarationWithType != null)
                {
                    var customType = declarationWithType.Type as CustomDataType;
                    // An unknown custom type is tried as an enumeration first and then as a struc,
                    // both with ascending scope. The kind found is stored on the declaration's own
                    // type object, so it is resolved only once.
                    if (customType != null && customType.Type == KnownCustomTypes.Unknown)
                    {
                        var enumTyp = Module.GetEnumeration(customType.Name, SearchScope.Ascending);
                        if (enumTyp != null)
                        {
                            customType.Type = KnownCustomTypes.Enum;
                            return customType;
                        }

                        struc = Module.GetStruct(customType.Name, SearchScope.Ascending);
                        if (struc != null)
                        {
                            customType.Type = KnownCustomTypes.Struc;
                            return customType;
                        }
                    }

                    // Covers built-in types, custom types that are already resolved, and unknown
                    // ones that matched neither an enumeration nor a struc.
                    return declarationWithType.Type;
                }
            }

            // Reached when there is no declaration, or when the declaration carries no data type.
            return DataType.Unknown;
        }

        /// <summary>
        /// The first hit wins, so a local variable hides a module or global declaration of the same
        /// name.
        /// </summary>
        public Declaration GetDeclaration()
        {
            if (Module == null)
            {
                throw new InvalidOperationException("Can not get declaration if the IdReference is not part of a module");
            }

            // The function is chosen from ParsedFromLine. An element built in code and never
            // parsed keeps the int default of 0.
            Function function = Module.GetFunction(ParsedFromLine);
            if (function != null)
            {
                Contexts.ContextId localDeclaration= function.GetVariableDeclaration(Name);
                if (localDeclaration != null)
                {
                    return localDeclaration.Declaration;
                }
            }

            Declaration declaration = Module.GetDeclaration(Name);
            if (declaration != null)
            {
                return declaration;
            }

            if (Module.Model != null)
            {
                Contexts.ContextId globalDeclaration = Module.Model.GetGlobalDeclaration(Name);
                if (globalDeclaration != null)
                {
                    return globalDeclaration.Declaration;
                }
            }

            //We didn't find a declaration for this id reference in the whole model or the module.
            return null;
        }

        /// <summary>
        /// Returns 0 for an empty slot, and the value when the slot's first entity is an integer
        /// constant. Otherwise it returns null, so index "i" gives null. Only Entities[0] is
        /// checked, and an out-of-range i throws from the list indexer.
        /// </summary>
        public int? GetIndex(int i)
        {
            if (Indices[i] == null)
            {
                return 0;
            }
            var factor = Indices[i].Entities[0].Factor as ExpressionFactorConstant;
            if (factor == null)
            {
                return null;
            }
            var constantInteger = factor.Constant as ConstantInteger;
            if (constantInteger == null)
            {
                return null;
            }
            return constantInteger.Value;
        }

        /// <summary>
        /// The casts assume the slot holds an integer constant. A null slot throws a
        /// NullReferenceException, and an identifier index throws an InvalidCastException.
        /// </summary>
        public void SetIndex(int index, int value)
        {
            ((ConstantInteger)((ExpressionFactorConstant)Indices[index].Entities[0].Factor).Constant).Value = value;
        }

        /// <summary>
        /// Overwrites existing slots by position, and zero becomes an empty slot as in AddIndices.
        /// More values than slots throws; fewer values leave the later slots unchanged.
        /// </summary>
        public void SetIndices(params int[] indices)
        {
            for (int length = 0; length < indices.GetLength(0); length++)
            {
                if (indices[length] == 0)
                {
                    Indices[length] = null;
                }
                else
                {
                    var expressionArithmetic = new ExpressionArithmetic();
                    expressionArithmetic.SetConstant(indices[length]);
                    Indices[length] = expressionArithmetic;
                }
            }
        }

        /// <summary>
        /// For Name "a", Indices [1, null, 3] and a path part "b", the result is "a[1,,3].b".
        /// </summary>
        public override string ToKrl(Version version, Serialization.IndentationCounter indentationCounter)
        {
            var sb = new StringBuilder();
            sb.Append(Name);
            if (Indices.Count > 0)
            {
                // Every slot after the first gets a leading comma, empty slots included, so the
                // number of slots is kept.
                bool isFirst = true;
                sb.Append("[");
                foreach (ExpressionArithmetic index in Indices)
                {
                    if (!isFirst)
                    {
                        sb.Append(",");
                    }
                    if (index != null)
                    {
                        // Non-constant indices always print; constant integers print only when
                        // positive.
                        if (!index.IsConstantInt() || index.GetConstantInt() > 0)
                        {
                            sb.Append(index.ToKrl(version, indentationCounter));
                        }
                    }
                    isFirst = false;
                }
                sb.Append("]");
            }
            foreach (IdReferencePathPart pathPart in Path)
            {
                // Path parts are rendered through the parameterless ToKrl, with a new Version and
                // IndentationCounter rather than the ones passed in.
                sb.Append(pathPart.ToKrl());
            }
            return sb.ToString();
        }

        /// <summary>
        /// Splits "b[1,,3]" into ("b", [1,0,3]), and "b" into ("b", []). Empty entries become 0,
        /// which later becomes an empty slot. A non-numeric or negative entry makes uint.Parse
        /// throw.
        /// </summary>
        private KeyValuePair<string, uint[]> ParsePathPart(string part)
        {
            int startIndex = part.IndexOf("[", StringComparison.Ordinal);
            if (startIndex < 0)
            {
                string name = part;
                return new KeyValuePair<string, uint[]>(name, new uint[] { });
            }

            string pathPartName = part.Substring(0, startIndex);
            // Everything after the first "[" is taken, and trailing "]" characters are trimmed.
            // "b[]" therefore yields a single zero, meaning one empty slot.
            uint[] indices = part.Substring(startIndex + 1).TrimEnd(']').Split(',').Select(x => string.IsNullOrEmpty(x) ? 0 : uint.Parse(x.Trim())).ToArray();
            return new KeyValuePair<string, uint[]>(pathPartName, indices);
        }

        /// <summary>
        /// Sets the name of the <see cref="IdReference"/>.
        /// </summary>
        /// <remarks>
        /// Due to backwards compatibility reasons, this method will also create indices and paths.
        /// </remarks>
        /// <param name="name">The name to set.</param>
        public void SetName(string name)
        {
            // "a[2].b.c[1]" gives Name "a", Indices [2], and path parts "b" and "c[1]". Remove
            // drops the first matching element, which is the head of the list.
            List<string> parts = name.Split('.').ToList();
            string part = parts.First();
            parts.Remove(part);

            KeyValuePair<string, uint[]> parsed = ParsePathPart(part);
            Name = parsed.Key;
            AddIndices(parsed.Value);
            foreach (var s in parts)
            {
                KeyValuePair<string, uint[]> p = ParsePathPart(s);
                // Each part keeps a back-reference to this IdReference, which its GetDataType uses
                // to walk the path.
                var pathPart = new IdReferencePathPart(this, p.Key);
                pathPart.AddIndices(p.Value);
                Path.Add(pathPart);
            }
        }
    }
}
