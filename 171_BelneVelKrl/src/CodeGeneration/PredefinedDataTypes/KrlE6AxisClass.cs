namespace BelneVel.Krl.CodeGeneration.PredefinedDataTypes
{
    using System.Reflection;
    using KrlDataTypes;

    /// <summary>
    /// This class is used to save 6 axis coordinates and 6 external axis coordinates.
    /// </summary>
    public class KrlE6AxisClass : KrlAxisClass, IKrlE6Axis
    {
        /// <summary>
        /// Shared instance used as the type descriptor for E6AXIS.
        /// </summary>
        private static readonly KrlE6AxisClass type = new KrlE6AxisClass();
        /// <summary>
        /// A separate static from the one in KrlAxisClass, so each class caches its own property
        /// order.
        /// </summary>
        private static PropertyInfo[] sortedProperties;

        private double e1;

        private double e2;

        private double e3;

        private double e4;

        private double e5;

        private double e6;

        /// <summary>
        /// Initializes a new instance of the <see cref="KrlE6AxisClass" /> class.
        /// </summary>
        public KrlE6AxisClass()
            : this(string.Empty)
        {
            // Redundant with the chained constructor but keeps E6AXIS, overriding the AXIS name
            // the base constructor sets.
            this.TypeName = "E6AXIS";
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KrlE6AxisClass" /> class.
        /// </summary>
        /// <param name="variableName">Name of the variable.</param>
        public KrlE6AxisClass(string variableName)
            : base(variableName)
        {
            this.TypeName = "E6AXIS";
        }

        /// <summary>
        /// Gets the type.
        /// </summary>
        public static KrlE6AxisClass Type
        {
            get
            {
                return type;
            }
        }

        /// <summary>
        /// Gets or sets the e1.
        /// </summary>
        public double E1
        {
            get
            {
                return this.e1;
            }

            set
            {
                if (value != this.e1)
                {
                    HasChanged = true;
                }

                this.e1 = value;
                FireValueChanged();
            }
        }

        /// <summary>
        /// Gets or sets the e2.
        /// </summary>
        public double E2
        {
            get
            {
                return this.e2;
            }

            set
            {
                if (value != this.e2)
                {
                    HasChanged = true;
                }

                this.e2 = value;
                FireValueChanged();
            }
        }

        /// <summary>
        /// Gets or sets the e3.
        /// </summary>
        public double E3
        {
            get
            {
                return this.e3;
            }

            set
            {
                if (value != this.e3)
                {
                    HasChanged = true;
                }

                this.e3 = value;
                FireValueChanged();
            }
        }

        /// <summary>
        /// Gets or sets the e4.
        /// </summary>
        public double E4
        {
            get
            {
                return this.e4;
            }

            set
            {
                if (value != this.e4)
                {
                    HasChanged = true;
                }

                this.e4 = value;
                FireValueChanged();
            }
        }

        /// <summary>
        /// Gets or sets the e5.
        /// </summary>
        public double E5
        {
            get
            {
                return this.e5;
            }

            set
            {
                if (value != this.e5)
                {
                    HasChanged = true;
                }

                this.e5 = value;
                FireValueChanged();
            }
        }

        /// <summary>
        /// Gets or sets the e6.
        /// </summary>
        public double E6
        {
            get
            {
                return this.e6;
            }

            set
            {
                if (value != this.e6)
                {
                    HasChanged = true;
                }

                this.e6 = value;
                FireValueChanged();
            }
        }

        /// <summary>
        /// Resets the variable to it's default value.
        /// </summary>
        public override void Reset()
        {
            // Twelve zeros: the six base axes, then E1 to E6.
            SetValues(new double[12]);
        }

        /// <summary>
        /// Determines whether the calling instance is type of the otherVariable.
        /// </summary>
        /// <param name="otherVariable">The other variable.</param>
        /// <returns><c>true</c> if the calling instance is type of the otherVariable; otherwise, <c>false</c>.</returns>
        public override bool IsTypeOf(KrlVariableBaseClass otherVariable)
        {
            return otherVariable is KrlE6AxisClass;
        }

        /// <summary>
        /// Gets the properties of the class in the order the properties inside a
        /// declaration are assigned.
        /// </summary>
        /// <returns>
        /// A sorted properties array.
        /// </returns>
        public override PropertyInfo[] GetProperties()
        {
            if (sortedProperties != null)
            {
                return sortedProperties;
            }

            // Base properties come first, then the ones declared here, giving A1 to A6 then E1 to
            // E6 for positional assignment.
            var inheritedProperties = base.GetProperties();
            var declaredMyProperties = typeof(KrlE6AxisClass).GetProperties(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public);
            sortedProperties = new PropertyInfo[inheritedProperties.Length + declaredMyProperties.Length];
            declaredMyProperties.CopyTo(sortedProperties, inheritedProperties.Length);
            inheritedProperties.CopyTo(sortedProperties, 0);

            return sortedProperties;
        }

        /// <summary>
        /// Sets this instance's internal member values.
        /// </summary>
        /// <param name="axis">The 12 coordinate double values.</param>
        protected override void SetInternalValues(double[] axis)
        {
            // The base sets A1 to A6 from indices 0 to 5; E1 to E6 take indices 6 to 11, so the
            // array needs twelve entries.
            base.SetInternalValues(axis);
            this.E1 = axis[6];
            this.E2 = axis[7];
            this.E3 = axis[8];
            this.E4 = axis[9];
            this.E5 = axis[10];
            this.E6 = axis[11];
        }
    }
}
