/*
 * Holds a REAL literal as its source text and derives the numeric value, mantissa and exponent
 * from that text on demand. The Mantissa and Exponent setters rewrite StringValue after converting
 * it to a "mantissa E signed exponent" form with ToScientificNotationKrl. ToKrl chooses between
 * the stored text and a fixed-point rendering according to IsScientificNotation. All parsing and
 * formatting uses the invariant culture.
 */
using System;
using System.Globalization;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    internal class ConstantReal : Constant, IKrlConstantReal
    {
        /// <summary>
        /// Null until set explicitly. While it is null, IsScientificNotation is detected from an E
        /// or e in StringValue.
        /// </summary>
        private bool? scientificNotation;

        private string stringValue = "0";

        public ConstantReal()
        {
            StringValue = "0.0";
        }

        public ConstantReal(string value)
        {
            StringValue = value ?? throw new ArgumentNullException(nameof(value));
        }

        internal ConstantReal(double value)
        {
            StringValue = value.ToString(CultureInfo.InvariantCulture);
        }

        public int Exponent
        {
            get => ComputeExponent(StringValue);
            set => SetExponent(value);
        }

        public double Mantissa
        {
            get => ComputeMantissa(StringValue);
            set => ChangeMantissa(value);
        }

        public override IKrlDataType GetDataType()
        {
            return BaseDataType.Real;
        }

        public override object Clone()
        {
            // Only position and StringValue are copied, so the copy detects scientific notation
            // from its text.
            return new ConstantReal { Line = Line, Column = Column, EndColumn = EndColumn, ParsedToLine = ParsedToLine, StringValue = StringValue };
        }

        public override object GetValue()
        {
            return Value;
        }

        public double Value
        {
            get => Convert.ToDouble(StringValue, CultureInfo.InvariantCulture);
            internal set => SetValue(value);
        }

        public override string ToKrl(IFormatterContext context)
        {
            if (!IsScientificNotation)
                return ToNormalNotationKrl();
            return ToScientificNotationKrl(StringValue, out int _);
        }
        internal string StringValue
        {
            get => stringValue;
            // Every assigned text is interned, so equal literals share one string instance.
            set => stringValue = string.Intern(value);
        }

        public bool IsScientificNotation
        {
            get => scientificNotation ?? HasScientificNotation();
            internal set => scientificNotation = value;
        }

        public override void SetValue(object value)
        {
            switch (value)
            {
                case double d:
                    StringValue = d.ToString(CultureInfo.InvariantCulture);
                    break;
                case string s:
                    StringValue = s;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(value));
            }
        }

        internal static int ComputeExponent(double value)
        {
            string scientificNotationKrl = value.ToString("E", CultureInfo.InvariantCulture);
            return ComputeExponent(scientificNotationKrl);
        }

        internal static int ComputeExponent(string value)
        {
            // When an E is present, the part after it is parsed as an int: "1.5E+3" gives 3 and
            // "2e-04" gives -4. Otherwise the value is formatted with "E" (1500 gives
            // "1.500000E+003") and the method recurses on that text.
            if (value.IndexOf("E", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                string exponentString = value.Split('E', 'e')[1];
                return int.Parse(exponentString);
            }
            // Calculate E/e...
            return ComputeExponent(double.Parse(value, CultureInfo.InvariantCulture));
        }

        internal static double ComputeMantissa(string value)
        {
            // For example, "1500" becomes "1.5E+3" with exponentIndex 3, so "1.5" is parsed to
            // 1.5.
            string scientificNotationKrl = ToScientificNotationKrl(value, out int exponentIndex);
            string mantissaString = scientificNotationKrl.Substring(0, exponentIndex);
            return double.Parse(mantissaString, CultureInfo.InvariantCulture);
        }

        private static string ToScientificNotationKrl(string value, out int exponentIndex)
        {
            string TrimMantissa(string part)
            {
                string newMantissa = part;
                // Trailing zeros are removed only after a decimal point, and a bare point gets one
                // zero back: "1.500000" gives "1.5" and "2.000000" gives "2.0".
                if (newMantissa.Contains("."))
                {
                    newMantissa = newMantissa.TrimEnd('0');
                    if (newMantissa.EndsWith("."))
                        newMantissa += "0";
                }
                return newMantissa;
            }

            string TrimExponent(string part)
            {
                if (part.StartsWith("-"))
                {
                    // Leading signs and zeros are dropped and the sign is put back, so "+003"
                    // gives "+3" and "-010" gives "-10". An all-zero exponent becomes "+0".
                    string newExponent = part.TrimStart('-').TrimStart('0');
                    if (!string.IsNullOrEmpty(newExponent))
                        return "-" + newExponent;
                }
                else
                {
                    string newExponent = part.TrimStart('+').TrimStart('0');
                    if (!string.IsNullOrEmpty(newExponent))
                        return "+" + newExponent;
                }
                return "+0";
            }

            exponentIndex = value.IndexOf("E", StringComparison.OrdinalIgnoreCase);
            // Text with an E after its first character is returned as written, with exponentIndex
            // at that E.
            if (exponentIndex > 0)
                return value;
            string text = double.Parse(value, CultureInfo.InvariantCulture).ToString("E", CultureInfo.InvariantCulture);
            string[] parts = text.Split('E', 'e');
            text = TrimMantissa(parts[0]) + "E" + TrimExponent(parts[1]);
            exponentIndex = text.IndexOf("E", StringComparison.OrdinalIgnoreCase);
            return text;
        }

        private void ChangeMantissa(double value)
        {
            string scientificNotationKrl = ToScientificNotationKrl(StringValue, out int exponentIndex);
            // F99 prints 99 decimals and zeros are trimmed from both ends, so 2.5 gives "2.5". A
            // zero mantissa leaves only "." and is written as "0.0". The old part from the E
            // onward is kept.
            string mantissa = value.ToString("F99", CultureInfo.InvariantCulture).Trim('0');
            if (mantissa == ".")
                mantissa = "0.0";
            StringValue = mantissa + scientificNotationKrl.Substring(exponentIndex);
        }

        private string ToNormalNotationKrl()
        {
            if (HasScientificNotation())
            {
                // For example, "1.5E+3" is printed as 1500 with 99 decimals, cut to "1500." and
                // completed to "1500.0".
                string fixedPoint = Value.ToString("F99", CultureInfo.InvariantCulture).TrimEnd('0');
                if (fixedPoint.EndsWith("."))
                    return fixedPoint + "0";
                return fixedPoint;
            }
            return StringValue;
        }

        private bool HasScientificNotation()
        {
            return StringValue.IndexOf("E", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private void SetExponent(int value)
        {
            string GetSign()
            {
                // Negative values carry their own minus. Setting 4 on "1.5E+3" gives "1.5E+4", and
                // setting -2 gives "1.5E-2".
                return value < 0 ? string.Empty : "+";
            }

            string newExponent = ToScientificNotationKrl(StringValue, out int exponentIndex);
            StringValue = $"{newExponent.Substring(0, exponentIndex)}E{GetSign()}{value}";
        }
    }
}
