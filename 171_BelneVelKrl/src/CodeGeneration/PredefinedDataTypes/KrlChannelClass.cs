namespace BelneVel.Krl.CodeGeneration.PredefinedDataTypes
{
    using System;
    using System.Reflection;
    using KrlDataTypes;

    /// <summary>
    /// Represents a KRL channel.
    /// </summary>
    public class KrlChannelClass : KrlPredefinedTypesClass, IKrlChannel
    {
        /// <summary>
        /// Shared instance used as the type descriptor for CHANNEL.
        /// </summary>
        private static readonly KrlChannelClass type = new KrlChannelClass();

        /// <summary>
        /// The name of the predefined channel.
        /// </summary>
        private string predefinedChannelName;

        /// <summary>
        /// The variable.
        /// </summary>
        private KrlVariableBaseClass variable;

        /// <summary>
        /// Initializes a new instance of the <see cref="KrlChannelClass" /> class.
        /// </summary>
        public KrlChannelClass()
            : base(string.Empty)
        {
            this.TypeName = "CHANNEL";
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KrlChannelClass" /> class.
        /// </summary>
        /// <param name="variableName">Name of the variable.</param>
        public KrlChannelClass(string variableName)
            : base(variableName)
        {
            this.TypeName = "CHANNEL";
        }

        /// <summary>
        /// Gets the type.
        /// </summary>
        public static KrlChannelClass Type
        {
            get
            {
                return type;
            }
        }

        /// <summary>
        /// Gets or sets the name of the channel.
        /// </summary>
        public string PredefinedChannelName
        {
            get
            {
                return predefinedChannelName;
            }

            set
            {
                // Ordinal string comparison; setting the same name again fires the change event
                // without marking HasChanged.
                if (value != predefinedChannelName)
                {
                    HasChanged = true;
                }

                this.predefinedChannelName = value;
                FireValueChanged();
            }
        }

        /// <summary>
        /// Gets or sets the variable.
        /// </summary>
        public KrlVariableBaseClass Variable
        {
            get
            {
                return this.variable;
            }

            set
            {
                // Compares references, so an equal but distinct variable object still counts as a
                // change.
                if (value != this.variable)
                {
                    HasChanged = true;
                }

                this.variable = value;
                FireValueChanged();
            }
        }

        /// <summary>
        /// Determines whether the calling instance is type of the otherVariable.
        /// </summary>
        /// <param name="otherVariable">The other variable.</param>
        /// <returns><c>true</c> if the calling instance is type of the otherVariable; otherwise, <c>false</c>.</returns>
        public override bool IsTypeOf(KrlDataTypes.KrlVariableBaseClass otherVariable)
        {
            return otherVariable is KrlChannelClass;
        }

        /// <summary>
        /// Resets the variable to it's default value.
        /// </summary>
        public override void Reset()
        {
        }

        /// <summary>
        /// Gets the properties of the class in the order the properties inside a
        /// declaration are assigned.
        /// </summary>
        /// <returns>A sorted properties array.</returns>
        /// <exception cref="System.NotSupportedException"></exception>
        public override PropertyInfo[] GetProperties()
        {
            // A channel cannot be filled by field name, and positional property access always
            // throws.
            throw new NotSupportedException();
        }
    }
}
