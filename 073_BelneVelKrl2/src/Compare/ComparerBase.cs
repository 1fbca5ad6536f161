namespace BelneVel.Krl2.Compare
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BelneVel.Krl2.Contracts;
    using BelneVel.Krl2.ObjectModel;

    /// <summary>
    /// Matching rules shared by the data file comparer and merger.
    /// </summary>
    internal abstract class ComparerBase
    {
        protected Options Options { get; set; }

        /// <summary>
        /// Types are equal when their KRL names match under the configured string comparison.
        /// </summary>
        protected bool AreEqual(IKrlDataType left, IKrlDataType right)
        {
            if (left == null || right == null)
                return left == right;
            return string.Equals(left.ToKrl(), right.ToKrl(), Options.StringComparison);
        }

        /// <summary>
        /// Numbers are compared at the precision of a KRL REAL (single precision), so "0.1" and
        /// "0.100000001" count as the same value.
        /// </summary>
        protected bool AreEqual(double left, double right)
        {
            return (float)left == (float)right;
        }

        /// <summary>
        /// Empty lines and folds carry no data and take no part in a comparison.
        /// </summary>
        protected bool StatementIsIgnored(Declaration declaration)
        {
            return declaration is DeclarationEmptyLine || declaration is DeclarationFold || declaration is DeclarationFoldEnd;
        }

        /// <summary>
        /// Finds the declaration of the same kind that declares the same name (for array
        /// initializations: the same element), or one with the same text.
        /// </summary>
        protected Declaration FindMatchingDeclaration(IList<Declaration> declarations, Declaration declaration)
        {
            var key = GetMatchKey(declaration);
            return declarations.FirstOrDefault(d => d.GetType() == declaration.GetType()
                                                    && string.Equals(GetMatchKey(d), key, Options.StringComparison));
        }

        /// <summary>
        /// Finds the variable declaration that declares an identifier of the given name.
        /// </summary>
        protected bool TryFindMatch(VariableDeclaration[] declarations, string name, out IKrlIdentifier identifier, out VariableDeclaration declaration)
        {
            foreach (var candidate in declarations)
            {
                identifier = candidate.GetIds().FirstOrDefault(id => string.Equals(id.Name, name, Options.StringComparison));
                if (identifier != null)
                {
                    declaration = candidate;
                    return true;
                }
            }

            identifier = null;
            declaration = null;
            return false;
        }

        /// <summary>
        /// Flattens the members of a STRUC to one entry per identifier.
        /// </summary>
        protected List<MemberEntry> GetAllMembers(StrucDeclaration declaration)
        {
            return declaration.Items.SelectMany(m => m.Items.Select(id => new MemberEntry(id, m))).ToList();
        }

        private static string GetMatchKey(Declaration declaration)
        {
            switch (declaration)
            {
                case ArrayInitialization arrayInitialization:
                    return arrayInitialization.ArrayName + "[" + string.Join(",", arrayInitialization.Indices) + "]";
                case IIdentifierDeclaration identifierDeclaration:
                    return identifierDeclaration.Identifier?.Name;
                case Channel channel:
                    return channel.ChannelName;
                default:
                    return declaration.ToKrl();
            }
        }

        /// <summary>
        /// One identifier of a STRUC member together with the member that declares it.
        /// </summary>
        protected class MemberEntry
        {
            public MemberEntry(Id identifier, StrucMember member)
            {
                Identifier = identifier;
                Member = member;
            }

            public Id Identifier { get; }

            public StrucMember Member { get; }

            public IKrlDataType Type => Member.Type;
        }
    }
}
