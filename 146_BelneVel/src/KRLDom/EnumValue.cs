/*
 * Holds an enum literal as the string passed in and returns it unchanged from both string forms;
 * KRLType is always ENUM.
 */
namespace BelneVel.KRLDom
{
	public class EnumValue : ADSValue
	{
		public EnumValue(string value, ADSVariable parent) : base(parent)
		{
			_value = value;
		}

        public override string KRLType {
            get { return "ENUM"; }
        }

		public override string ToADSString()
		{
			return _value.ToString();
		}

		public override string ToString()
		{
			return _value.ToString();
		}
	}
}
