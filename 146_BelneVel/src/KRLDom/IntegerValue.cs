/*
 * Wraps an int as a KRL INT value.
 */
namespace BelneVel.KRLDom
{
	public class IntegerValue : ADSValue
	{
		public IntegerValue(int value, ADSVariable parent) : base(parent)
		{
			_value = value;
		}

		/// <summary> 
		/// Constructor for integers by string
		/// </summary>
		public IntegerValue(string input, ADSVariable parent) : base(parent)
		{	
            // Parses with the current culture while the output uses invariant formatting; input
            // beyond int range, such as "2147483648", throws OverflowException.
            _value = int.Parse(input);
		}

        public override string KRLType {
            get { return "INT"; }
        }

		public override string ToADSString()
		{
            return ((int)_value).ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
		}

		public override string ToString()
		{
            return ((int)_value).ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
		}
	}
}
