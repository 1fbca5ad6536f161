namespace BelneVel.Krl2.Annotations
{
    using System;

    /// <summary>
    /// Bit flags, so values combine; Default sets bits 1, 2 and 4, which gives 7.
    /// </summary>
    [Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary>
        /// Declared before its parts, which C# allows for constant enum members;
        /// InstantiatedNoFixedConstructorSignature is not included.
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,

        /// <summary>
        /// Members of entity marked with this attribute are used when entity itself is accessed 
        /// (for some kinds of entities such as types or namespaces).
        /// </summary>
        Access = 1,

        /// <summary>
        /// Members of entity marked with this attribute are used when entity itself is assigned
        /// (for some kinds of entities such as properties).
        /// </summary>
        Assign = 2,

        /// <summary>
        /// Members of entity marked with this attribute are used when entity is instantiated
        /// with implicitly invoked or indirectly invoked default constructor.
        /// </summary>
        InstantiatedWithFixedConstructorSignature = 4,

        /// <summary>
        /// Members of entity marked with this attribute are used when entity is instantiated
        /// without applying constructor at all ('Newtonsoft.Json' is an example).
        /// </summary>
        InstantiatedNoFixedConstructorSignature = 8
    }
}
