/*
 * Wraps text as a KRL CHAR value written inside double quotes; a null value yields just the two
 * quotes.
 */
namespace BelneVel.KRLDom
{
	public class StringValue : ADSValue
	{
		public StringValue(string value, ADSVariable parent) : base(parent)
		{
			_value = value;
		}

        public override string KRLType {
            get { return "CHAR"; }
        }

		public override string ToADSString()
		{
			return "\"" + _value + "\"";
		}

		public override string ToString()
		{
			return "\"" + _value + "\"";
		}
	}
}
