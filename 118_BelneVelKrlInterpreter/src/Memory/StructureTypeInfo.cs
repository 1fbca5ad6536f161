namespace BelneVel.KrlInterpreter.Memory
{
    using BelneVel.Krl2.Contracts;
    using System;

    /// <summary>
    /// Type information about a structure.
    /// </summary>
    public class StructureTypeInfo : IStructureTypeInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StructureTypeInfo"/> class.
        /// </summary>
        /// <param name="memoryScope">Scope which contains the type.</param>
        /// <param name="declaration">Declaration of the structure.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="declaration"/> is <see langword="null"/>.
        /// -or-
        /// <paramref name="memoryScope"/> is <see langword="null"/>.
        /// </exception>
        public StructureTypeInfo(IMemoryScope memoryScope, IKrlStrucDeclaration declaration)
        {
            // The declaration is checked before the scope, so when both are null the exception
            // names the declaration.
            this.TypeDeclaration = declaration ?? throw new ArgumentNullException(nameof(declaration));
            this.MemoryScope = memoryScope ?? throw new ArgumentNullException(nameof(memoryScope));
        }


        /// <summary>
        /// Gets the scope the type was declared in.
        /// </summary>
        public IMemoryScope MemoryScope { get; }


        /// <summary>
        /// Gets the declaration of the type.
        /// </summary>
        public IKrlStrucDeclaration TypeDeclaration { get; }


        /// <summary>
        /// Gets the name of the type declaration.
        /// </summary>
        public string TypeName => TypeDeclaration.Name;

        /// <summary>
        /// Both parts are formatted through their own ToString, so the text depends on what the
        /// scope and the declaration print.
        /// </summary>
        public override string ToString()
        {
            return string.Format("MemoryScope: {0}, TypeDeclaration: {1}", MemoryScope, TypeDeclaration);
        }

    }
}
