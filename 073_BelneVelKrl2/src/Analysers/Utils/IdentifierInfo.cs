namespace BelneVel.Krl2.Analysers.Utils
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using BelneVel.Krl2.Analysers;
    using BelneVel.Krl2.Contracts;
    using BelneVel.Krl2.ObjectModel;

    /// <summary>
    /// Array size information for a declared identifier, together with the references collected for
    /// it and lazily cached information about its struc members.
    /// </summary>
    internal class IdentifierInfo : IArrayInfo
    {
        /// <summary>
        /// Cache keyed by member path, so each struc member's StrucMemberInfo is resolved at most
        /// once per identifier.
        /// </summary>
        private readonly IDictionary<IKrlMemberPath, StrucMemberInfo> memberInfos = new Dictionary<IKrlMemberPath, StrucMemberInfo>();

        /// <summary>
        /// Created lazily by References, or presized in FromSymbolTableEntry when a declaration is
        /// found.
        /// </summary>
        private IList<IKrlIdentifier> references;

        /// <summary>
        /// Gets the the number of dimensions of the declarated identifier (i.e. RealVar[3,2] is 2).
        /// </summary>
        public int Dimensions => this.Declaration?.Indices?.Count ?? 0;

        /// <summary>
        /// Returns the size of a specific dimension.
        /// </summary>
        /// <param name="dimension">
        /// The dimension for which the size should be returned.
        /// </param>
        /// <returns>
        /// Returns the size of the dimension if successful, otherwise -1.
        /// </returns>
        public int GetSize(int dimension)
        {
            // An info built without a declaration reports -1 for every dimension, and Dimensions
            // reports 0.
            if (this.Declaration == null)
            {
                return -1;
            }

            // Only the upper bound is checked here, so a negative dimension reaches the indexer
            // unchecked. For RealVar[3,2], GetSize(1) gives 2 and GetSize(2) gives -1.
            if (dimension < this.Declaration.Indices.Count)
            {
                return this.Declaration.Indices[dimension];
            }

            return -1;
        }

        /// <summary>
        /// Gets or sets the declaraction of the identifier.
        /// </summary>
        public IKrlIdentifier Declaration { get; set; }

        /// <summary>
        /// Gets the list of references of the identifier.
        /// </summary>
        public IList<IKrlIdentifier> References => this.references ?? (this.references = new List<IKrlIdentifier>());

        /// <summary>
        /// Initializes an instance of the IdentifierInfo from the specified <paramref name="entry"/>.
        /// HINT: we need this only for correcting the results of the code reference scanner,
        /// when LANDALIA changes the behavior of the ISymbolTableEntry in future,
        /// we can simply remove this method safely.
        /// </summary>
        /// <param name="entry">
        /// The entry that should be used for intialization.
        /// </param>
        /// <returns>
        /// Returns the initialized IdentifierInfo.
        /// </returns>
        public static IEnumerable<IdentifierInfo> FromSymbolTableEntry(ISymbolTableEntry entry)
        {
            // The null check runs only when enumeration starts, because this is an iterator
            // method.
            if (entry == null)
            {
                throw new ArgumentNullException(nameof(entry));
            }

            // HINT: we collect all declarations of different struc's.
            var strucDefinitionMembers = new Dictionary<IKrlStrucDeclaration, IdentifierInfo>();
            // Stays null when neither a declaration nor a resolvable reference exists; plain
            // references are then dropped and only struc member infos are yielded.
            IdentifierInfo identifierInfo = null;
            // Falls back to the first reference whose declaration is a variable declaration when
            // the entry carries no declaration.
            var declaration = entry.Declarations.FirstOrDefault()
                              ?? entry.References.Select(FindVariableDeclaration).FirstOrDefault();

            if (declaration != null)
            {
                identifierInfo = new IdentifierInfo
                {
                    Declaration = declaration,
                    references = new List<IKrlIdentifier>(entry.References.Count)
                };
            }

            // A reference that names a member of its enclosing aggregate's struc goes to that
            // struc's info instead of the main identifier.
            foreach (IKrlIdentifier identifier in entry.References)
            {
                // Null when the reference is not inside an aggregate or the aggregate has no struc
                // declaration.
                IKrlStrucDeclaration strucDeclaration = identifier.GetParentNode<IKrlAggregate>()?.GetStrucDeclaration();

                if (strucDeclaration != null
                    && strucDeclaration.TryGetMember(identifier.Name, out IKrlStrucMember member))
                {
                    // HINT: we build a new structdeclaration, because we do not have any other chance to find the 
                    // hidden declaration.
                    if (!strucDefinitionMembers.TryGetValue(strucDeclaration, out IdentifierInfo memberIdentifierInfo))
                    {
                        // One info per struc declaration; the first matching reference decides the
                        // member's declaration identifier.
                        memberIdentifierInfo = new IdentifierInfo
                        {
                            Declaration = member.GetIdentifier(identifier.Name)
                        };

                        strucDefinitionMembers[strucDeclaration] = memberIdentifierInfo;
                    }

                    memberIdentifierInfo.References.Add(identifier);
                }
                else if (identifierInfo != null)
                {
                    identifierInfo.References.Add(identifier);
                }
            }

            if (identifierInfo != null)
            {
                // The main identifier is yielded first, then one info per struc declaration in
                // dictionary order.
                yield return identifierInfo;
            }

            foreach (var idInfo in strucDefinitionMembers.Values)
            {
                yield return idInfo;
            }
        }

        /// <summary>
        /// Gets the IdentifierInfo for the specified <paramref name="member"/>.
        /// </summary>
        /// <param name="member">
        /// The member path for which the IdentifierInfo should be searched for.
        /// </param>
        /// <returns>
        /// Returns the StrucMemberInfo if successful, otherwise null.
        /// </returns>
        public StrucMemberInfo GetMemberInfo(IKrlMemberPath member)
        {
            // Cached results are returned before the struc lookup, so later changes to the struc
            // are not seen for a path already resolved.
            if (memberInfos.TryGetValue(member, out var memberInfo))
            {
                return memberInfo;
            }

            // A member path whose struc declaration or member cannot be found returns null and is
            // not cached, so it is looked up again on every call.
            IKrlStrucDeclaration strucDeclaration = member.GetStructDeclaration();

            if (strucDeclaration != null
                && strucDeclaration.TryGetMember(member.Name, out var strucMember))
            {
                memberInfo = new StrucMemberInfo(strucMember.GetIdentifier(member.Name));
                memberInfos[member] = memberInfo;
                return memberInfo;
            }

            return null;
        }

        /// <summary>
        /// Returns null for a null reference or for one whose declaration is not a variable
        /// declaration.
        /// </summary>
        private static IKrlIdentifier FindVariableDeclaration(IKrlIdentifier reference)
        {
            if (reference == null)
            {
                return null;
            }

            if (reference.GetDeclaration() is IVariableDeclaration variableDeclaration)
            {
                return variableDeclaration.GetId(reference.Name);
            }

            return null;
        }
    }
}
