namespace BelneVel.KrlInterpreter.Memory
{
    using BelneVel.Krl2.Contracts;
    using System;

    /// <summary>
    /// Exception raised when an unknown type is used in a KRL program.
    /// </summary>
    public class TypeNotFoundException : MemoryException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TypeNotFoundException"/> class.
        /// </summary>
        /// <param name="typeName">The name of the unknown type.</param>
        /// <exception cref="ArgumentNullException"><paramref name="typeName"/> is <see langword="null"/>.</exception>
        public TypeNotFoundException(string typeName)
            : base(InterpreterError.UnknownType(typeName))
        {
            // The base message is built before this check runs, so a null name reaches
            // InterpreterError.UnknownType first.
            this.TypeName = typeName ?? throw new ArgumentNullException(nameof(typeName));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TypeNotFoundException"/> class.
        /// </summary>
        /// <param name="unknownType">The unknown type.</param>
        public TypeNotFoundException(IKrlDataType unknownType)
            : base(InterpreterError.UnknownType(unknownType))
        {
            // A null type is not checked here and fails inside the base call or GetName.
            this.TypeName = unknownType.GetName();
        }

        /// <summary>
        /// Gets the name of the unknown type.
        /// </summary>
        public string TypeName { get; }
    }
}
