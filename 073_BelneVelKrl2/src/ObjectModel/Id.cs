/*
 * Represents an identifier token with optional constant array indices, kept in two lists: the
 * integer values in indices and the parsed ConstantInteger nodes in indexConstants. AddIndexer
 * appends to both lists, but Indices can also be appended to directly, so the two lists may differ
 * in length. GetDeclaration looks the name up first in the enclosing function's symbol table, then
 * in the module's declaration list, and finally in the public DAT declaration lists of the model's
 * other modules. ToKrl renders the name followed by bracketed indices, leaving zero values blank.
 */
namespace BelneVel.Krl2.ObjectModel
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    using Krl2.Contracts;

    /// <summary>An ID Token.</summary>
    internal class Id : KrlElement, IKrlIdentifier
    {

        /// <summary>The indices.</summary>
        private List<ConstantInteger> indexConstants;

        /// <summary>The indices.</summary>
        private List<int> indices;

        /// <summary>Initializes a new instance of the <see cref="Id" /> class.</summary>
        public Id()
        {
        }

        /// <summary>Initializes a new instance of the <see cref="Id" /> class.</summary>
        /// <param name="name">The name.</param>
        public Id(string name)
        {
            Name = name;
        }

        internal Id(string name, Module module)
        {
            // This constructor ties the Id to a module, which GetDeclaration needs to search
            // beyond the function scope.
            Module = module;
            Name = name;
        }

        /// <summary>Returns a new <see cref="Id"/> which is a deep copy of the instance.</summary>
        /// <returns>A new <see cref="Id"/> object.</returns>
        public override object Clone()
        {
            var result = new Id(Name) { Line = Line, Column = Column, EndColumn = EndColumn, ParsedToLine = ParsedToLine };
            if (HasIndexer())
            {
                // The index values are copied into the clone's own list, so later edits to either
                // list do not affect the other.
                foreach (var indices in Indices)
                {
                    result.Indices.Add(indices);
                }
            }

            if (indexConstants != null)
            {
                // Each constant node is cloned individually rather than shared.
                result.indexConstants = new List<ConstantInteger>(indexConstants.Count);
                foreach (var constant in indexConstants)
                {
                    var clone = (ConstantInteger)constant.Clone();
                    result.indexConstants.Add(clone);
                }
            }

            return result;
        }


        /// <summary>The has indexer.</summary>
        /// <returns>The <see cref="bool" />.</returns>
        public bool HasIndexer()
        {
            // Checks the field directly, because the Indices getter would allocate an empty list.
            if (indices == null)
            {
                return false;
            }

            return indices.Count > 0;
        }

        /// <summary>Gets the indices.</summary>
        public IList<int> Indices => indices ?? (indices = new List<int>());

        /// <summary>Gets the declaration.</summary>
        /// <returns>The <see cref="IKrlDeclaration" />.</returns>
        public IKrlDeclaration GetDeclaration()
        {
            ISymbolTableEntry entry;
            var function = GetParent<Function>();
            // The function scope is searched first, so a local declaration shadows module-level
            // ones of the same name. The first declaration entry is used, and its Parent is
            // returned. If that Parent is not an IKrlDeclaration, the result is null and the
            // search does not continue.
            if (function != null
                && function.SymbolTable.TryGetSymbol(Name, out entry)
                && entry.Declarations.Count > 0)
            {
                return entry.Declarations[0].Parent as IKrlDeclaration;
            }

            // Without a module, only the function scope is consulted.
            if (!HasModule)
            {
                return null;
            }

            if (Module.DeclarationList.SymbolTable.TryGetSymbol(Name, out entry)
                && entry.Declarations.Count > 0)
            {
                return entry.Declarations[0].Parent as IKrlDeclaration;
            }

            if (Module.HasModel)
            {
                // The search skips this module, because its declaration list was already checked,
                // and also skips modules without a DAT file.
                var publicModules = from m in Module.Model.GetModules()
                                    where !Equals(m, Module) && m.HasDatFile()
                                    select m;

                foreach (var datModule in publicModules)
                {
                    var datFile = datModule.DeclarationList;
                    // Only public DAT lists count, and the first match in GetModules order wins.
                    if (datFile.Public && datFile.SymbolTable.TryGetSymbol(Name, out entry) && entry.Declarations.Count > 0)
                    {
                        return entry.Declarations[0].Parent as IKrlDeclaration;
                    }
                }
            }

            return null;
        }


        /// <summary>Gets a value indicating whether is array access.</summary>
        public bool IsArrayAccess => HasIndexer();

        /// <summary>Gets the name.</summary>
        public string Name { get; set; }

        /// <summary>Converts to krl.</summary>
        /// <returns>The <see cref="string" />.</returns>
        public override string ToKrl(IFormatterContext context)
        {
            var sb = new StringBuilder(Name);
            if (HasIndexer())
            {
                sb.Append("[");
                bool first = true;
                foreach (var index in Indices)
                {
                    if (first)
                    {
                        // A zero is rendered as an empty slot, so indices [0,3] give "NAME[,3]"
                        // and [2] gives "NAME[2]".
                        if (index != 0)
                        {
                            sb.Append(index);
                        }

                        first = false;
                    }
                    else
                    {
                        sb.Append(",");
                        if (index != 0)
                        {
                            sb.Append(index);
                        }
                    }
                }

                sb.Append("]");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Reading this creates an empty list when none exists; IndexerCount reports zero without
        /// allocating.
        /// </summary>
        internal IEnumerable<ConstantInteger> IndexerConstants => indexConstants ?? (indexConstants = new List<ConstantInteger>());

        internal int IndexerCount => indexConstants?.Count ?? 0;

        /// <summary>The add indexer.</summary>
        /// <param name="constant">The constant.</param>
        internal void AddIndexer(ConstantInteger constant)
        {
            if (indexConstants == null)
            {
                indexConstants = new List<ConstantInteger>(1);
            }

            indexConstants.Add(constant);
            // This keeps Indices in step with the constant's value, so HasIndexer and ToKrl
            // reflect the new index.
            Indices.Add(constant.Value);

            // The constant node becomes a child of this Id.
            constant.Parent = this;
        }
    }
}
