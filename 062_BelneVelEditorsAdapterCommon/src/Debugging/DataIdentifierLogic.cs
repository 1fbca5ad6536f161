namespace BelneVel.EditorsAdapter.Common.Debugging
{
    using Contracts.DataAccess;
    using Krl2.Contracts;

    /// <summary>
    /// Extracts an <see cref="DataIdentifier"/> from a KRL document or node
    /// </summary>
    public class DataIdentifierLogic
    {
        /// <summary>
        /// Path of the module that holds a variable. For a module named MAIN it gives "/R1/MAIN".
        /// </summary>
        public const string PathFormat = "/R1/{0}";

        /// <summary>
        /// Tries to get a <see cref="DataIdentifier">data identifier</see> for a given file and position.
        /// </summary>
        /// <param name="file">KRL file.</param>
        /// <param name="line">The line.</param>
        /// <param name="column">The column.</param>
        /// <param name="identifier">Resulting identifier.</param>
        /// <returns>Returns <c>true</c> if the file and location in the file has a <see cref="DataIdentifier"/> with valid path); <c>false</c> otherwise.</returns>
        public static bool TryGetIdentifier(IKrlFile file, int line, int column, out DataIdentifier identifier)
        {
            IKrlNode element;
            // A failing position lookup counts as no identifier instead of propagating to the
            // tooltip code.
            try
            {
                element = file.GetElementAt(line, column);
            }
            catch (System.Exception)
            {
                identifier = null;
                return false;
            }
            
            if (element == null)
            {
                identifier = null;
                return false;
            }
            
            return TryGetIdentifier(element, out identifier);
        }
        
        /// <summary>
        /// Checks if the file has <see cref="DataIdentifier">data identifier</see> with valid path in specific line and column.
        /// </summary>
        /// <param name="file">KRL file.</param>
        /// <param name="line">The line.</param>
        /// <param name="column">The column.</param>
        /// <returns>Returns <c>true</c> if the file has a <see cref="DataIdentifier"/> with valid path in the given line and column; <c>false</c> otherwise.</returns>
        public static bool HasIdentifier(IKrlFile file, int line, int column)
        {
            DataIdentifier identifier;
            return TryGetIdentifier(file, line, column, out identifier);
        }
        
        /// <summary>
        /// Tries to get a <see cref="DataIdentifier">data identifier</see> for a <see cref="IKrlNode"/>).
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="identifier">Resulting identifier.</param>
        /// <returns><c>true</c> if the <see cref="IKrlNode">KRL node</see> contains a <see cref="DataIdentifier"/> with valid path; <c>false</c> otherwise.</returns>
        public static bool TryGetIdentifier(IKrlNode element, out DataIdentifier identifier)
        {
            // A reference counts only if it resolves to a declaration. Unresolved references fall
            // through to the declaration-site check below.
            IKrlIdentifierReference reference = element as IKrlIdentifierReference;
            if (reference != null)
            {
                IKrlDeclaration declaration = reference.GetDeclaration();
                if (declaration != null)
                {
                    identifier = new DataIdentifier(GetReferenceName(reference), GetReferencePath(declaration));
                    return true;
                }
            }

            IKrlIdentifier id = element as IKrlIdentifier;
            // The identifier is at its own declaration. The path comes straight from its module,
            // because there is no reference to resolve.
            if (id != null && id.Parent is IVariableDeclaration)
            {
                identifier = new DataIdentifier(GetNameFromId(id), string.Format(PathFormat, id.Module.Name));
                return true;
            }
            
            identifier = null;
            return false;
        }

        private static string GetReferencePath(IKrlDeclaration declaration)
        {
            // Declarations in interrupt modules get an empty path.
            if (declaration.Module.ModuleType != Krl2.ObjectModel.ModuleType.Interrupt)
            {
                return string.Format(PathFormat, declaration.Module.Name);
            }
            
            return string.Empty;
        }
        
        private static string GetNameFromId(IKrlIdentifier id)
        {
            // Declared arrays are named with empty brackets and one comma per extra dimension. For
            // example, "POS" with three indices becomes "POS[,,]".
            if (id.HasIndexer())
            {
                if (id.Indices.Count == 1)
                {
                    return id.Name + "[]";
                }

                // If HasIndexer is true but there are zero indices, the plain name is used.
                if (id.Indices.Count > 1)
                {
                    string csvComma = new string(',', id.Indices.Count - 1);
                    return id.Name + "[" + csvComma + "]";
                }
            }

            return id.Name;
        }

        private static string GetReferenceName(IKrlIdentifierReference reference)
        {
            // With indices, the name is the reference's KRL text with the indices included, so it
            // names one element. Without indices, it is the bare name.
            if (reference.Indices.Count > 0)
            {
                return reference.ToKrl();
            }
            
            return reference.Name;
        }
    }
}
