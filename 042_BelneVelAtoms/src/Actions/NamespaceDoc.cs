namespace BelneVel.Atoms.Actions {
    /// <summary>
    /// Defines a namespace's members.
    /// </summary>
    internal class NamespaceDoc {
        
        /// <summary>
        /// Initializes a new instance of the <see cref="NamespaceDoc"/> class.
        /// </summary>
        private NamespaceDoc() { 
            // empty
        }
    }

}
