/*
 * Holds a KRL bit string as a System.Collections.BitArray and writes it back in the 'B...' form,
 * with bit 0 as the first digit.
 */
namespace BelneVel.KRLDom
{
	public class BitArrayValue : ADSValue
	{
		/// <summary>
		/// Constructor for bitarray values
		/// </summary>
		public BitArrayValue(System.Collections.BitArray bitarray, ADSVariable parent) : base(parent)
		{
			_value = bitarray;
		}

		/// <summary>
		/// Constructor for bitarray by string
		/// </summary>
		internal BitArrayValue(string bitArrayString, ADSVariable parent) : base(parent)
		{
			// Skips two leading characters and one trailing character: "'B101'" has length 6,
			// giving 3 bits read from indices 2 to 4 as true, false, true. Any character other
			// than '1' counts as false, and input shorter than three characters gives a negative
			// length and throws.
			System.Collections.BitArray result = new System.Collections.BitArray(bitArrayString.Length - 3);
			for (int i=0; i<result.Count; i++)
				result[i] = bitArrayString[i+2] == '1';
			_value = result;
		}

		public override bool IsArray
		{
			get { return true; }
		}

		public override string KRLType {
            get { return "BOOL"; }
        } 

		public override string ToADSString()
		{
			System.Collections.BitArray bits = (System.Collections.BitArray)_value;
			System.Text.StringBuilder result = new System.Text.StringBuilder();
			result.Append("'B");
			for (int i=0; i < bits.Count; i++)
			{
				result.Append(bits[i] == true ? '1' : '0');
			}
			result.Append("'");
			return result.ToString();
		}

		public override string ToString()
		{
			System.Collections.BitArray bits = (System.Collections.BitArray)_value;
			System.Text.StringBuilder result = new System.Text.StringBuilder();
			result.Append("'B");
			for (int i=0; i < bits.Count; i++)
			{
				result.Append(bits[i] == true ? '1' : '0');
			}
			result.Append("'");
			return result.ToString();
		}
	}
}
