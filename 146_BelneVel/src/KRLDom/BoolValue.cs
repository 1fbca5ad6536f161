using System;

namespace BelneVel.KRLDom
{
	public class BoolValue : ADSValue
	{
		/// <summary> 
		/// Constructor for bool values
		/// </summary>
		public BoolValue(bool value, ADSVariable parent) : base(parent)
		{
			_value = value;
		}

		/// <summary> 
		/// Constructor for bool by string
		/// </summary>
		internal BoolValue(string input, ADSVariable parent) : base(parent)
		{
			// Accepts only "True" or "False" in any letter case; anything else throws
			// FormatException.
			_value = bool.Parse(input);
		}

        public override string KRLType
        {
            get { return "BOOL"; }
        }

		public override string ToADSString()
		{
			// bool.ToString gives "True"/"False"; upper case turns them into TRUE/FALSE.
			return ((bool)_value).ToString().ToUpper();
		}

		public override string ToString()
		{
			return ((bool)_value).ToString().ToUpper();
		}
	}
}
