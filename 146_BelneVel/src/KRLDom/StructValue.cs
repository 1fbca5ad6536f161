/*
 * Holds a named KRL structure whose fields are ADSVariable objects. fieldList keeps insertion
 * order for output, while fieldTable gives lookup by field name. Add fills both, the table first,
 * so a duplicate name throws ArgumentException before the list changes.
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace BelneVel.KRLDom
{
	public class StructValue : ADSValue
	{
        private string structName;
        private readonly List<ADSVariable> fieldList = new List<ADSVariable>();
        private readonly Dictionary<string, ADSVariable> fieldTable = new Dictionary<string, ADSVariable>();

		public StructValue(string name, ADSVariable parent) : base(parent)
		{
			structName = name;
		}

		public ADSVariable[] Fields
		{
			get
			{
				return fieldList.ToArray();
			}
		}

		public override string KRLType
		{
            get { return structName; }
		}

		public override object Value
		{
			get { return Fields; }
		}

		/// <summary>
		/// An unknown name throws KeyNotFoundException; a known field with no value returns null.
		/// </summary>
		public ADSValue this[string name]
		{
			get
			{
				return fieldTable[name].Value;
			}
		}

		public void Add(ADSVariable field)
		{
			fieldTable.Add(field.Name, field);
			fieldList.Add(field);
		}

		public override string ToADSString()
		{
			StringBuilder result = new StringBuilder();
            // Without a type name no opening brace is written, yet the closing brace always is.
            // With type POS and fields X=1 and Y=2 the result is "{POS: X 1, Y 2}".
            if (KRLType != String.Empty)
            {
                result.Append('{');
                result.Append(KRLType);
                result.Append(": ");
            }
			bool first = true;
			foreach (ADSVariable o in fieldList)
			{
				if (first) 
					first = false;
				else
					result.Append(", ");
				result.Append(o.ToADSString());
			}
			result.Append("}");
			return result.ToString();
		}

		public override string ToString()
		{
			StringBuilder result = new StringBuilder();
            if (KRLType != String.Empty)
            {
                result.Append('{');
                result.Append(KRLType);
                result.Append(": ");
            }
			bool first = true;
			foreach (ADSVariable o in fieldList)
			{
				if (first) 
				{
					first = false;
					result.Append("\r\n");
				}
				else
					result.Append(",\r\n");
				result.Append(o.ToString());
			}
			result.Append("\r\n}");
			return result.ToString();
		}
	}
}
