namespace BelneVel.Krl.CodeGeneration.PredefinedDataTypes
{
    using System.Reflection;
    using DatFileModel.Interfaces;

    /// <summary>
    /// Call stack containing the name of the called sub (or function), its serialnumber (Snr) and if the subroutine must return to the interpreter.
    /// </summary>
    [UseKrlName]
    public class KrlCallStackClass : KrlPredefinedTypesClass, IKrlCallStack
    {
        /// <summary>
        /// Per-instance cache, unlike the static caches of the axis classes, so every call stack
        /// repeats the reflection once.
        /// </summary>
        private PropertyInfo[] sortedProperties;

        /// <summary>
        /// Initializes a new instance of the <see cref="KrlCallStackClass"/> class.
        /// </summary>
        public KrlCallStackClass()
            : base(string.Empty)
        {
            // The type name comes from the base type's own name, so it follows BaseDataType rather
            // than a string literal.
            var type = new BaseDataType(BaseTypeEnum.CallStack);
            this.TypeName = type.GetName();
            // Starts empty rather than null, so the name is never null after construction.
            this.CallStackName = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KrlCallStackClass"/> class.
        /// </summary>
        /// <param name="variableName">Name of the variable.</param>
        public KrlCallStackClass(string variableName)
            : base(variableName)
        {
            var type = new BaseDataType(BaseTypeEnum.CallStack);
            this.TypeName = type.GetName();
            this.CallStackName = string.Empty;
        }

        /// <summary>
        /// Gets or sets the name of the sub or function which is to be called.
        /// </summary>
        /// <value>
        /// The name of the call stack.
        /// </value>
        [UseKrlName("NAME")]
        public string CallStackName { get; set; }

        /// <summary>
        /// Gets or sets the serial number of the current start block.
        /// Defaults to 0
        /// </summary>
        /// <value>
        /// The serial number.
        /// </value>
        [UseKrlName("SNR")]
        public int Snr { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether the sub must return to the interpreter.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the sub must return to the interpreter; otherwise, <c>false</c>.
        /// </value>
        [UseKrlName("INT_FLAG")]
        public bool IntFlag { get; set; }

        /// <summary>
        /// Gets the properties of the class in the order the properties inside a
        /// declaration are assigned.
        /// </summary>
        public override PropertyInfo[] GetProperties()
        {
            if (sortedProperties != null)
            {
                return sortedProperties;
            }

            // Returns an array without inherited properties 
            sortedProperties = typeof(KrlCallStackClass).GetProperties(BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
            return sortedProperties;
        }

        /// <summary>
        /// Determines whether the calling instance is type of the otherVariable.
        /// </summary>
        /// <param name="otherVariable">The other variable.</param>
        /// <returns>
        ///   <c>true</c> if the calling instance is type of the otherVariable; otherwise, <c>false</c>.
        /// </returns>
        public override bool IsTypeOf(KrlDataTypes.KrlVariableBaseClass otherVariable)
        {
            return otherVariable is KrlCallStackClass;
        }

        /// <summary>
        /// Resets the variable to it's default value.
        /// </summary>
        public override void Reset()
        {
            // Must stay in step with the constructor defaults: empty name, serial number zero,
            // flag off.
            this.CallStackName = string.Empty;
            this.Snr = 0;
            this.IntFlag = false;
        }
    }
}
