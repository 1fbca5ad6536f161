/*
 * Represents a variable reference made of an Id, optional index expressions and a path of member
 * accesses. In the index list, a null Addition marks an empty slot. The declaration is found
 * through the enclosing function, then the module's declaration list, then global declarations in
 * public DAT files of the model, and the result is cached through the model. GetDataType derives
 * the type from that declaration, adjusting for arrays, character strings and signals. AccessMode
 * is worked out lazily from an enclosing Call, using the argument's position and the called
 * parameter's IN flag.
 */
namespace BelneVel.Krl2.ObjectModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    using Krl2.Annotations;
    using Krl2.Contracts;

    /// <summary>The specific id token of a var definition.</summary>
    internal class IdReference : KrlElement, IKrlIdentifierReference, IHaveIndices
    {

        /// <summary>The ref child.</summary>
        private List<IKrlMemberPath> path;

        private AccessMode accessMode;

        private bool computed;

        private List<IKrlAddition> indices;

        /// <summary>Initializes a new instance of the <see cref="IdReference" /> class.</summary>
        public IdReference()
        {
        }

        /// <summary>Initializes a new instance of the <see cref="IdReference" /> class.</summary>
        /// <param name="id">The id.</param>
        public IdReference(Id id)
        {
            Id = id;
        }

        /// <summary>Returns a new <see cref="IdReference"/> which is a deep copy of the instance.</summary>
        /// <returns>A new <see cref="IdReference"/> object.</returns>
        public override object Clone()
        {
            // Reading AccessMode here computes the original's mode if needed, and the internal
            // setter stores it in the clone. The clone's computed flag stays false, so its first
            // read recomputes from its own enclosing Call if there is one and otherwise keeps the
            // copied value.
            var result = new IdReference { Line = Line, Column = Column, EndColumn = EndColumn, ParsedToLine = ParsedToLine, AccessMode = AccessMode };
            result.Id = CloneProperty(result, x => x.Id);
            // Null slots stay null, so an empty position such as A[,2] survives the copy.
            if (HasIndices())
            {
                foreach (var index in Indices)
                {
                    if (index != null)
                    {
                        var clone = (Addition)index.Clone();
                        result.Indices.Add(clone);
                    }
                    else
                    {
                        result.Indices.Add(null);
                    }
                }
            }

            // Each path part is cloned and linked to the new reference both as its Parent and as
            // its owning IdReference.
            foreach (var referencePath in Path)
            {
                var clone = (IdReferencePathPart)referencePath.Clone();
                clone.Parent = result;
                clone.IdReference = result;
                result.Path.Add(clone);
            }

            return result;
        }

        /// <summary>Gets the identifier.</summary>
        /// <value>The identifier.</value>
        public IKrlIdentifier Identifier => Id;


        /// <summary>Gets the access mode.</summary>
        /// <value>The access mode.</value>
        public AccessMode AccessMode
        {
            get
            {
                // The mode is computed only once; later moves in the tree do not change it.
                // Without an enclosing Call, the stored value is kept as it is.
                if (!computed)
                {
                    var call = GetParent<Call>();
                    if (call != null)
                    {
                        accessMode = ComputeAccessMode(call, this);
                    }

                    computed = true;
                }

                return accessMode;
            }

            internal set => accessMode = value;
        }

        /// <summary>Gets the declaration.</summary>
        public IKrlDeclaration GetDeclaration()
        {
            return GetDeclaration(true);
        }


        /// <summary>
        /// An empty slot counts as 0, and a non-constant expression gives null; for A[I,] the
        /// result is null at position 0 and 0 at position 1. An i outside the list throws from the
        /// list indexer.
        /// </summary>
        public int? GetIndex(int i)
        {
            if (Indices[i] == null)
            {
                return 0;
            }

            var index = Indices[i];
            if (!index.IsConstantInteger())
            {
                return null;
            }

            return index.GetConstantInteger();
        }

        IReadOnlyList<IKrlAddition> IHaveIndices.Indices => Indices;

        /// <summary>Gets the name.</summary>
        public string Name => Id.Name;

        /// <summary>The to krl.</summary>
        /// <returns>The <see cref="string" />.</returns>
        public override string ToKrl(IFormatterContext context)
        {
            var sb = new StringBuilder();
            sb.Append(Name);
            if (HasIndices())
            {
                AppendIndices(sb);
            }

            if (HasPath())
            {
                foreach (var element in Path)
                {
                    sb.Append(element.ToKrl());
                }
            }

            return sb.ToString();
        }

        IReadOnlyList<IKrlMemberPath> IKrlIdentifierReference.Path => Path;

        public IKrlDataType GetDataType()
        {
            // Passing false avoids the module check, so a reference outside a module yields no
            // declaration and the type comes back as Unknown.
            var declaration = GetDeclaration(false);
            if (declaration == null)
            {
                return DataType.Unknown;
            }

            return GetTypeFromDeclaration(declaration);
        }

        /// <summary>Gets a value indicating whether has indices.</summary>
        /// <returns>The <see cref="bool" />.</returns>
        public bool HasIndices()
        {
            if (indices == null)
            {
                return false;
            }

            return indices.Count > 0;
        }

        /// <summary>The has path.</summary>
        /// <returns>The <see cref="bool" />.</returns>
        public bool HasPath()
        {
            // Checks the field, so the call never allocates the path list.
            return path?.Count > 0;
        }


        /// <summary>Gets or sets the id.</summary>
        public Id Id { get; internal set; }

        public List<IKrlAddition> Indices
        {
            // The getter creates the list on first access; HasIndices is the check that does not
            // allocate.
            get => indices ?? (indices = new List<IKrlAddition>());
            internal set => indices = value;
        }

        public bool IsArrayAccess => HasIndices();

        internal List<IKrlMemberPath> Path => path ?? (path = new List<IKrlMemberPath>(1));

        /// <summary>Gets the childs.</summary>
        /// <returns>The <see cref="IEnumerable" />.</returns>
        public IEnumerable<KrlElement> GetElements()
        {
            // An unindexed reference yields itself as its only element; otherwise it yields the Id
            // followed by each index expression.
            if (Indices.Count == 0)
            {
                yield return this;
            }
            else
            {
                yield return Id;
                foreach (var index in Indices)
                {
                    yield return index.As<KrlElement>();
                }
            }
        }

        internal void AddIndex(int value)
        {
            // The integer is wrapped as a constant Addition, so it renders and compares like a
            // parsed index.
            var addition = new Addition();
            addition.SetConstant(value);
            Indices.Add(addition);
        }

        internal IKrlDeclaration GetDeclaration(bool throwWithoutModule)
        {
            // The public GetDeclaration passes true and so throws outside a module; internal
            // callers pass false and get null instead.
            if (throwWithoutModule && Module == null)
            {
                throw new InvalidOperationException("Can not get declaration if the IdReference is not part of a module");
            }

            // The search result is cached under the key "GetDeclaration" through the model helper.
            return this.GetOrAddCachedValueFromModel("GetDeclaration", SearchDeclaration);
        }


        /// <summary>Gets the type from a signal.</summary>
        /// <param name="signal">The signal.</param>
        /// <returns>The type.</returns>
        [NotNull]
        private static IKrlDataType GetTypeFromSignal(Signal signal)
        {
            // An analog signal is REAL, a range signal with an end I/O is INT, and a single-bit
            // signal is BOOL.
            if (signal.IsAnalog)
            {
                return BaseDataType.Real;
            }

            if (signal.EndIo != null)
            {
                return BaseDataType.Int;
            }

            return BaseDataType.Bool;
        }

        private void AppendIndices(StringBuilder sb)
        {
            bool first = true;
            sb.Append("[");
            foreach (var index in Indices)
            {
                if (!first)
                {
                    sb.Append(",");
                }

                if (index != null)
                {
                    // Constant indices of zero or less are written as blanks, so [0,2] renders
                    // "[,2]". Non-constant expressions are always written.
                    if (!index.IsConstantInteger() || index.GetConstantInteger() > 0)
                    {
                        sb.Append(index.ToKrl());
                    }
                }

                first = false;
            }

            sb.Append("]");
        }

        private AccessMode ComputeAccessMode(Call call, IdReference reference)
        {
            // The argument is located by name; a negative index means the reference is not an
            // argument of this call.
            var index = call.GetArgumentIndex(reference.Name);
            if (index < 0)
            {
                return AccessMode.Unknown;
            }

            var func = call.GetCalledFunction();
            if (func == null)
            {
                return AccessMode.Unknown;
            }

            // A parameter whose In value is true gives Read, any other parameter gives Write, and
            // an argument beyond the parameter list gives Unknown.
            if (func.ParameterDefinitions.Count > index)
            {
                var parameter = func.ParameterDefinitions[index];
                if (parameter.In.HasValue && parameter.In.Value)
                {
                    return AccessMode.Read;
                }

                return AccessMode.Write;
            }

            return AccessMode.Unknown;
        }

        private IKrlDeclaration GetDeclarationFromModel()
        {
            if (Module.Model == null)
            {
                return null;
            }

            IKrlDeclarationWithModifiers backupDecl = null;

            // Unlike the lookup in Id, this scan includes the reference's own module. A global
            // variable declaration is returned at once, while the first other global declaration
            // with modifiers is only kept as a fallback. For example, a global struc declaration
            // found before a global variable of the same name loses to the variable.
            var publicModules = from m in Module.Model.GetModules()
                                where m.HasDatFile()
                                select m;

            foreach (var datModule in publicModules)
            {
                var datFile = datModule.DeclarationList;
                if (datFile.Public)
                {
                    var entry = datFile.GetDeclaration<IIdentifierDeclaration>(Name);
                    if (entry != null)
                    {
                        if (entry is IVariableDeclaration variable && variable.Global)
                        {
                            return variable;
                        }

                        if (backupDecl == null && entry is IKrlDeclarationWithModifiers dwm && dwm.Global)
                        {
                            backupDecl = dwm;
                        }
                    }
                }
            }

            return backupDecl;
        }

        [NotNull]
        private IKrlDataType GetTypeFromDeclaration([NotNull] IKrlDeclaration declaration)
        {
            if (declaration is DeclarationWithDataType dwdt)
            {
                // An unresolved custom type is classified as an enum or a struc by whichever
                // visible declaration exists. The classification is written into the declaration's
                // type object, so it persists for later lookups.
                if (dwdt.Type is CustomDataType cdt && cdt.Type == KnownCustomTypes.Unknown)
                {
                    if (this.GetVisibleEnumDeclaration(cdt.Name) != null)
                    {
                        cdt.Type = KnownCustomTypes.Enum;
                        return cdt;
                    }

                    if (this.GetVisibleStrucDeclaration(cdt.Name) != null)
                    {
                        cdt.Type = KnownCustomTypes.Struc;
                        return cdt;
                    }
                }

                if (dwdt.Type is IKrlArrayType arrayDataType)
                {
                    // A bare array name, or one whose last index is filled, resolves to the
                    // element type. When the last slot is empty, the method falls through and
                    // returns the declared array type.
                    if (Indices.Count == 0)
                    {
                        return arrayDataType.ElementType;
                    }

                    if (Indices.Last() != null)
                    {
                        return arrayDataType.ElementType;
                    }
                }

                // A CHAR declaration accessed with only empty slots, such as S[], is treated as a
                // character array of unspecified size.
                if (Equals(dwdt.Type, BaseDataType.Char) && IsArrayAccess && Indices.All(i => i == null))
                {
                    return new ArrayOf(BaseDataType.Char, null);
                }

                return dwdt.Type;
            }

            if (declaration is Signal s)
            {
                return GetTypeFromSignal(s);
            }

            return DataType.Unknown;
        }

        private IKrlDeclaration SearchDeclaration()
        {
            if (Module == null)
            {
                return null;
            }

            // The search order is the function's symbol table, then this module's declaration
            // list, then global declarations in the model; the first hit wins.
            var function = GetParent<Function>();
            if (function != null
                && function.SymbolTable.TryGetSymbol(Name, out ISymbolTableEntry entry)
                && entry.Declarations.Count > 0)
            {
                return entry.Declarations[0].Parent as IKrlDeclaration;
            }

            var decl = Module.DeclarationList.GetDeclaration<IIdentifierDeclaration>(Name);
            if (decl != null)
            {
                return decl;
            }

            return GetDeclarationFromModel();
        }


    }
}
