namespace BelneVel.Krl2.Annotations {
    using System;

    /// <summary>Specifies how a method, constructor or property access a collection type</summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method |
                    AttributeTargets.Property), System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public sealed class CollectionAccessAttribute : Attribute {
        /// <summary>
        /// The access kind is stored without validation and cannot change afterwards, because the
        /// property setter is private.
        /// </summary>
        public CollectionAccessAttribute(CollectionAccessType collectionAccessType) {
            CollectionAccessType = collectionAccessType;
        }

        /// <summary>
        ///   Describes whether method, constructor or property modify collection content
        /// </summary>
        public CollectionAccessType CollectionAccessType { get; private set; }
    }
}
