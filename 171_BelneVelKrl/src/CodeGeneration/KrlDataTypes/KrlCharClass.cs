/*
 * KRL CHAR variable whose default is a space. It formats itself as the plain character, or as a
 * KRL binary or hex literal, according to OutputFormat. Passing Automatic to GetString means the
 * character's own OutputFormat is used.
 */
using System;
using System.Diagnostics;
using System.Globalization;

namespace BelneVel.Krl.CodeGeneration.KrlDataTypes
{
    [DebuggerDisplay("{Value} (Name: {Name}); Default={IsDefaultValue}")]
	public class KrlCharClass : KrlBaseTypeVariableClass<char>, IKrlCharClass
	{
	    private static readonly KrlCharClass type = new KrlCharClass();

	    public KrlCharClass() : this(string.Empty)
	    { }

		public KrlCharClass(string name) : base(name)
		{
			DefaultValue = ' ';
			TypeName = "CHAR";
			// Characters created by name only use the plain string format.
			OutputFormat = KrlCharFormat.String;
		}

		public KrlCharClass(string name, char value) : this(name, value, KrlCharFormat.String)
		{ }

		public KrlCharClass(string name, char value, KrlCharFormat format) : base(name)
		{
			DefaultValue = ' ';
			TypeName = "CHAR";
			Value = value;
			OutputFormat = format;
		}

		/// <summary>
		/// This reflects whether a value was ever assigned, not whether the value equals a space.
		/// An assigned ' ' is not a default value.
		/// </summary>
		public bool IsDefaultValue => !IsValueSet;

	    public static KrlCharClass Type => type;

	    public KrlCharFormat OutputFormat { get; set; }

	    public string GetString()
		{
			return GetString(OutputFormat);
		}

		public string GetString(KrlCharFormat outputFormat)
		{
			if (outputFormat == KrlCharFormat.Automatic)
			{
				outputFormat = OutputFormat;
			}
			if (outputFormat == KrlCharFormat.KrlBinary)
			{
				// For 'A' (65) this gives 'B01000001', with eight binary digits padded with zeros.
				return GenerateKrlNumber('B', 2, 8);
			}
			if (outputFormat == KrlCharFormat.KrlHexadecimal)
			{
				// For 'A' (65) this gives 'H41', two upper-case hex digits.
				return GenerateKrlNumber('H', 16, 2);
			}
			return value.ToString(CultureInfo.InvariantCulture);
		}

		protected override bool HasChanged(char newValue)
		{
			// detect initializing of charVariables (during initializing Var 'v1 char' == ' ' should return false (no change detected)
			if (value == '\0' && newValue == ' ')
			{
				return false;
			}
			// When unset, Value is the default space, so assigning ' ' to an unset character also
			// reports no change.
			return !(newValue == Value);
		}

		private string GenerateKrlNumber(char basePrefix, int systemBase, int charactersPerByte)
		{
			string charConversion = Convert.ToString((byte)value, systemBase).PadLeft(charactersPerByte, '0').ToUpper();
			return string.Format("'{0}{1}'", basePrefix, charConversion);
		}

        public override bool IsTypeOf(KrlVariableBaseClass otherVariable)
        {
            var otherStruct = otherVariable as KrlCharClass;
            return otherStruct != null;
        }
    }
}
