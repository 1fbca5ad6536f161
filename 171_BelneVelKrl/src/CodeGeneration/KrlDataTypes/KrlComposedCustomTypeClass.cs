namespace BelneVel.Krl.CodeGeneration.KrlDataTypes
{
    /// <summary>
    /// Custom variables derived from this class represent KRL structures and/or arrays.
    /// </summary>
    public abstract class KrlComposedCustomTypeClass : KrlComposedTypeClass
    {
        /// <summary>
        /// Base for KRL structures and arrays, which can produce empty instances of their own
        /// shape.
        /// </summary>
        protected KrlComposedCustomTypeClass() { }

        protected KrlComposedCustomTypeClass(string name) : base(name) { }

        /// <summary>
        /// Plain flag that this class neither reads nor enforces.
        /// </summary>
        public bool Predefined { get; set; }

        /// <summary>
        /// Creates a new instance of the object.
        /// </summary>
        /// <typeparam name="T">Type paramter of new instance can be this Type or BelneVel.Krl.CodeGeneration.KrlDataTypes.KrlComposedCustomTypeClass</typeparam>
        /// <param name="variableName">The name of the object</param>
        /// <returns>A new instance (type=T) of this object.</returns>
        public abstract T GetNewInstance<T>(string variableName) where T : KrlComposedCustomTypeClass;

        /// <summary>
        /// Creates a new instance of the object.
        /// </summary>
        /// <param name="variableName">The name of the object</param>
        /// <returns>A new instance (type=KrlComposedCustomTypeClass) of this object.</returns>
        public abstract KrlComposedCustomTypeClass GetNewInstance(string variableName);
     }
}
