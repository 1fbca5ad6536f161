using System;
using BelneVel.Krl;

namespace BelneVel.Krl.CodeGeneration.KrlDataTypes
{
	/// <summary>
	/// Variable Type Integer like in KRL.
	/// </summary>
	public class KrlIntegerClass : KrlBaseTypeVariableClass<int>, IKrlNumericType, IKrlInteger
	{
        /// <summary>
        /// Default Constructor
        /// </summary>
        public KrlIntegerClass() 
		{
		    DefaultValue = 0;
		    TypeName = "INT";
        }

		/// <summary>
		/// Constructor with name
		/// </summary>
		/// <param name="name">the name of the KrlInt</param>
		public KrlIntegerClass(string name) : base(name)
		{
			DefaultValue = 0;
			TypeName = "INT";
		}


		/// <summary>
		/// Constructor with name and value
		/// </summary>
		/// <param name="name">The name of the KrlInt</param>
		/// <param name="value">The value of the KrLInt</param>
		public KrlIntegerClass(string name, int value) : this(name)
		{
			this.Value = value;
		}

        /// <summary>
        /// A single shared instance. A change made to it through Type is seen by every caller.
        /// </summary>
        private static readonly KrlIntegerClass type = new KrlIntegerClass();
        public static KrlIntegerClass Type
        {
            get { return type; }
        }

		public object NumericValue
		{
			get
			{
				return Value;
			}
			set
			{
				// The uint is widened to long, then cast unchecked. Values above int.MaxValue
				// wrap, e.g. 3000000000 becomes -1294967296.
				if (value is uint)
				{
					Value = (int)Math.Abs((uint)value);
				}
				else if (value is double)
				{
					// Truncates toward zero first: 2.9 gives 2 and -2.9 gives -2. Outside the int
					// range Convert throws OverflowException.
					Value = (int)Convert.ChangeType(Math.Truncate((double)value), typeof(int));
				}
				else
				{
					// Other types follow Convert rules. Strings must parse, and float or decimal
					// round to even, e.g. 2.5 gives 2.
					Value = (int)Convert.ChangeType(value, typeof(int));
				}
				
			}
		}

		private OutputStyle outputStyle = OutputStyle.Decimal;
		public OutputStyle OutputStyle
		{
			get { return outputStyle; }
			set
			{
				outputStyle = value;
				// Raises a change even though the numeric value is unchanged.
				FireValueChanged();
			}
		}

		public override bool IsTypeOf(KrlVariableBaseClass otherVariable)
		{
			return otherVariable is KrlIntegerClass;
		}

		protected override bool HasChanged(int newValue)
		{
			return (newValue != Value);
		}

    }
}
