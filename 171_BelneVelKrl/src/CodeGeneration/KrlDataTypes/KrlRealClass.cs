using System;
using BelneVel.Krl;

namespace BelneVel.Krl.CodeGeneration.KrlDataTypes
{
    /// <summary>
    /// Variable Type Real like in KRL.
    /// </summary>
    public class KrlRealClass : KrlBaseTypeVariableClass<double>, IKrlNumericType, IKrlReal
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public KrlRealClass()
        {
            DefaultValue = 0.0;
            TypeName = "REAL";
        }

        /// <summary>
        /// Constructor with the name of the variable
        /// </summary>
        /// <param name="name">The name of the real variable</param>
        public KrlRealClass(string name) : base(name)
        {
            DefaultValue = 0.0;
            TypeName = "REAL";
        }

        /// <summary>
        /// Constructor with the name and the value of the variable
        /// </summary>
        /// <param name="name">The name of the real variable</param>
        /// <param name="value">The value of the real variable</param>
        public KrlRealClass(string name, double value)
            : this(name)
        {
            Value = value;
        }

        /// <summary>
        /// A single shared instance. A change made to it through Type is seen by every caller.
        /// </summary>
        private static readonly KrlRealClass type = new KrlRealClass();
        public static KrlRealClass Type
        {
            get { return type; }
        }

        /// <summary>
        /// Indicates if the variable is negative
        /// </summary>
        public bool Negative
        {
            get
            {
                return Value < 0;
            }
            // Setting true on 0.0 changes nothing, so Negative still reads false afterwards.
            set
            {
                if (value && Value > 0)
                {
                    Value = Value*-1;
                }
                else if (!value && Value < 0)
                {
                    
                    Value = Math.Abs(Value);
                }
                
            }
        }

		public object NumericValue
		{
			get { return Value; }
			set
			{
				// Strings are parsed with the current culture, so "1,5" depends on locale. Null
				// throws InvalidCastException.
				Value = (double)Convert.ChangeType(value, typeof(double));
			}
		}

		public override bool IsTypeOf(KrlVariableBaseClass otherVariable)
		{
			return otherVariable is KrlRealClass;
		}

		/// <summary>
		/// Exact comparison: NaN always counts as changed, while 0.0 against -0.0 counts as
		/// unchanged.
		/// </summary>
		protected override bool HasChanged(double newValue)
		{
			return (newValue != Value);
		}
    }
}
