namespace BelneVel.Krl.CodeGeneration.PredefinedDataTypes
{
    using System.Reflection;
    using KrlDataTypes;

    /// <summary>
    /// This class is used to save 6 axis coords, angles are measured in [Deg/°].
    /// </summary>
    public class KrlAxisClass : KrlPredefinedMovementTypeClass, IKrlAxis
    {
        /// <summary>
        /// Shared instance used as the type descriptor for AXIS.
        /// </summary>
        private static readonly KrlAxisClass type = new KrlAxisClass();
        /// <summary>
        /// Filled once on first call and shared across all instances.
        /// </summary>
        private static PropertyInfo[] sortedProperties;

        private double a1;

        private double a2;

        private double a3;

        private double a4;

        private double a5;

        private double a6;

        /// <summary>
        /// Initializes a new instance of the <see cref="KrlAxisClass" /> class.
        /// </summary>
        public KrlAxisClass()
            : this(string.Empty)
        {
            this.TypeName = "AXIS";
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KrlAxisClass" /> class.
        /// </summary>
        /// <param name="variableName">Name of the variable.</param>
        public KrlAxisClass(string variableName)
            : base(variableName)
        {
            this.TypeName = "AXIS";
        }

        /// <summary>
        /// Gets the type.
        /// </summary>
        public static KrlAxisClass Type
        {
            get
            {
                return type;
            }
        }

        /// <summary>
        /// Gets or sets the a1.
        /// </summary>
        public double A1
        {
            get
            {
                return this.a1;
            }

            set
            {
                // HasChanged is only ever set here, never cleared, while FireValueChanged fires on
                // every assignment, including one that does not change the value.
                if (value != this.a1)
                {
                    HasChanged = true;
                }

                this.a1 = value;
                FireValueChanged();
            }
        }

        /// <summary>
        /// Gets or sets the a2.
        /// </summary>
        public double A2
        {
            get
            {
                return this.a2;
            }

            set
            {
                if (value != this.a2)
                {
                    HasChanged = true;
                }

                this.a2 = value;
                FireValueChanged();
            }
        }

        /// <summary>
        /// Gets or sets the a3.
        /// </summary>
        public double A3
        {
            get
            {
                return this.a3;
            }

            set
            {
                if (value != this.a3)
                {
                    HasChanged = true;
                }

                this.a3 = value;
                FireValueChanged();
            }
        }

        /// <summary>
        /// Gets or sets the a4.
        /// </summary>
        public double A4
        {
            get
            {
                return this.a4;
            }

            set
            {
                if (value != this.a4)
                {
                    HasChanged = true;
                }

                this.a4 = value;
                FireValueChanged();
            }
        }

        /// <summary>
        /// Gets or sets the a5.
        /// </summary>
        public double A5
        {
            get
            {
                return this.a5;
            }

            set
            {
                if (value != this.a5)
                {
                    HasChanged = true;
                }

                this.a5 = value;
                FireValueChanged();
            }
        }

        /// <summary>
        /// Gets or sets the a6.
        /// </summary>
        public double A6
        {
            get
            {
                return this.a6;
            }

            set
            {
                if (value != this.a6)
                {
                    HasChanged = true;
                }

                this.a6 = value;
                FireValueChanged();
            }
        }

        /// <summary>
        /// Determines whether the calling instance is type of the otherVariable.
        /// </summary>
        /// <param name="otherVariable">The other variable.</param>
        /// <returns><c>true</c> if the calling instance is type of the otherVariable; otherwise, <c>false</c>.</returns>
        public override bool IsTypeOf(KrlVariableBaseClass otherVariable)
        {
            return otherVariable is KrlAxisClass;
        }

        /// <summary>
        /// Resets the variable to it's default value.
        /// </summary>
        public override void Reset()
        {
            // Six zeros go through SetValues, which dispatches to the virtual SetInternalValues.
            SetValues(new double[6]);
        }

        /// <summary>
        /// Gets the properties of the class in the order the properties inside a
        /// declaration are assigned.
        /// </summary>
        /// <returns>A sorted properties array.</returns>
        public override PropertyInfo[] GetProperties()
        {
            if (sortedProperties != null)
            {
                return sortedProperties;
            }

            // DeclaredOnly leaves out inherited properties. The order is whatever reflection
            // returns, which is assumed to be A1 to A6 and is what positional assignment relies
            // on.
            sortedProperties = typeof(KrlAxisClass).GetProperties(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public);

            return sortedProperties;
        }

        /// <summary>
        /// Sets this instance's internal member values.
        /// </summary>
        /// <param name="axis">The 6 coordinate double values.</param>
        protected override void SetInternalValues(double[] axis)
        {
            // Indices 0 to 5 map to A1 to A6, so the array needs at least six entries or this
            // throws IndexOutOfRangeException.
            this.A1 = axis[0];
            this.A2 = axis[1];
            this.A3 = axis[2];
            this.A4 = axis[3];
            this.A5 = axis[4];
            this.A6 = axis[5];
        }
    }
}
