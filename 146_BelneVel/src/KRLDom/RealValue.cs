/*
 * Wraps a double as a KRL REAL, parsing and printing with invariant culture so the decimal
 * separator is always a point.
 */
using System;
using System.Globalization;

namespace BelneVel.KRLDom
{
	public class RealValue : ADSValue
	{
		public RealValue(double value, ADSVariable parent) : base(parent)
		{
			_value = value;
		}

		/// <summary> 
		/// Constructor for double by string
		/// </summary>
		public RealValue(string input, ADSVariable parent) : base(parent)
		{
			_value = System.Double.Parse(input, NumberFormatInfo.InvariantInfo);
		}

		public override string KRLType {
            get { return "REAL"; }
        }

		public override string ToADSString()
		{
			// The "R" format gives text that parses back to the same double, whereas ToString uses
			// "G", which may shorten it.
			return ((double)_value).ToString("R", NumberFormatInfo.InvariantInfo);
		}

		public override string ToString()
		{
			return ((double)_value).ToString("G", NumberFormatInfo.InvariantInfo);
		}
	}
}
