/*
 * Holds a robot position as six pose values, integer Status and Turn, and up to six optional
 * external axis values. FromAggregate reads a KRL aggregate into it and ToAggregateString writes
 * it back in the same name-value layout, leaving out every E axis that is null. The Frame property
 * is the bridge to the Frame math used by the transformations, which then copy the new pose back
 * into a fresh CartesianPosition.
 */
using System;
using System.Globalization;
using BelneVel.Krl2.Contracts;

namespace BelneVel.EditorsAdapter.Common.KinematicTransformation
{
    /// <summary>
    /// A cartesian position with these values:
    /// - X
    /// - Y
    /// - Z
    /// - A
    /// - B
    /// - C
    /// - S
    /// - T
    /// - E1
    /// - E2
    /// - E3
    /// - E4
    /// - E5
    /// - E6
    /// </summary>
    public struct CartesianPosition
    {
        #region XYZABC

        /// <summary>
        /// Builds a new Frame on every read, so setting values on the returned Frame does not
        /// change this struct.
        /// </summary>
        public Frame Frame
        {
            get { return new Frame(X, Y, Z, A, B, C); }
        }

        public double A { get; set; }

        public double B { get; set; }

        public double C { get; set; }

        /// <summary>
        /// Null means the axis is absent; ToAggregateString writes an E component only when it has
        /// a value.
        /// </summary>
        public double? E1 { get; set; }

        public double? E2 { get; set; }

        public double? E3 { get; set; }

        public double? E4 { get; set; }

        public double? E5 { get; set; }

        public double? E6 { get; set; }

        public int Status { get; set; }

        public int Turn { get; set; }

        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }

        #endregion

        #region static methods

        /// <summary>
        /// Component names are matched case-insensitively, unknown names are skipped, and a name
        /// that appears twice keeps its last value. Missing pose values stay 0, missing Status and
        /// Turn stay 0, and missing E axes stay null.
        /// </summary>
        public static CartesianPosition FromAggregate(IKrlAggregate aggregate)
        {
            var result = new CartesianPosition();

            foreach (var kvapair in aggregate.Components)
            {
                switch (kvapair.Name.ToUpperInvariant())
                {
                    case "X":
                        result.X = GetDoubleValue(kvapair.Constant);
                        break;
                    case "Y":
                        result.Y = GetDoubleValue(kvapair.Constant);
                        break;
                    case "Z":
                        result.Z = GetDoubleValue(kvapair.Constant);
                        break;
                    case "A":
                        result.A = GetDoubleValue(kvapair.Constant);
                        break;
                    case "B":
                        result.B = GetDoubleValue(kvapair.Constant);
                        break;
                    case "C":
                        result.C = GetDoubleValue(kvapair.Constant);
                        break;
                    case "S":
                        // This cast unboxes, so it succeeds only if GetValue returns a boxed int;
                        // any other boxed type throws InvalidCastException.
                        result.Status = (int)kvapair.Constant.GetValue();
                        break;
                    case "T":
                        result.Turn = (int)kvapair.Constant.GetValue();
                        break;
                    case "E1":
                        result.E1 = GetDoubleValue(kvapair.Constant);
                        break;
                    case "E2":
                        result.E2 = GetDoubleValue(kvapair.Constant);
                        break;
                    case "E3":
                        result.E3 = GetDoubleValue(kvapair.Constant);
                        break;
                    case "E4":
                        result.E4 = GetDoubleValue(kvapair.Constant);
                        break;
                    case "E5":
                        result.E5 = GetDoubleValue(kvapair.Constant);
                        break;
                    case "E6":
                        result.E6 = GetDoubleValue(kvapair.Constant);
                        break;
                }
            }

            return result;
        }

        #endregion

        #region methods

        /// <summary>
        /// Braces are doubled in the format string to produce literal braces. Example: X 2, Y 1.5,
        /// the other pose values 0, S 2, T 0 and only E1 = 5 give {X 2.00,Y 1.500000,Z 0.00,A
        /// 0.00,B 0.00,C 0.00,S 2,T 0,E1 5.00}.
        /// </summary>
        public string ToAggregateString()
        {
            return string.Format(
                "{{X {0},Y {1},Z {2},A {3},B {4},C {5},S {6},T {7}{8}{9}{10}{11}{12}{13}}}",
                Format(X),
                Format(Y),
                Format(Z),
                Format(A),
                Format(B),
                Format(C),
                Status,
                Turn,
                E1.HasValue ? string.Format(",E1 {0}", Format(E1.Value)) : string.Empty,
                E2.HasValue ? string.Format(",E2 {0}", Format(E2.Value)) : string.Empty,
                E3.HasValue ? string.Format(",E3 {0}", Format(E3.Value)) : string.Empty,
                E4.HasValue ? string.Format(",E4 {0}", Format(E4.Value)) : string.Empty,
                E5.HasValue ? string.Format(",E5 {0}", Format(E5.Value)) : string.Empty,
                E6.HasValue ? string.Format(",E6 {0}", Format(E6.Value)) : string.Empty
                );
        }

        #endregion

        #region helper methods

        /// <summary>
        /// Rounds to six decimals with a '.' separator. Trailing zeros are trimmed only to test for
        /// a whole number: 2 becomes "2.000000", then "2.", and is returned as "2.00", while 1.5
        /// trims to "1.5", which does not end in '.', so the untrimmed "1.500000" is returned.
        /// </summary>
        private string Format(double value)
        {
            var formatted = value.ToString("0.000000", CultureInfo.InvariantCulture);
            var intermed = formatted.TrimEnd('0');
            intermed = intermed.EndsWith(".") ? intermed + "00" : formatted;

            return intermed;
        }

        /// <summary>
        /// Accepts only a boxed double or a boxed int, and the int is widened to double. Any other
        /// value type throws ArgumentException with the value in the message.
        /// </summary>
        private static double GetDoubleValue(IKrlConstant constant)
        {
            var o = constant.GetValue();

            if (o is double)
            {
                return (double)o;
            }

            if (o is int)
            {
                var d = Convert.ChangeType(o, typeof(double));
                if (d != null)
                {
                    return (double)d;
                }
            }

            throw new ArgumentException(string.Format("Value {0} can not be converted to a double", o));
        }

        #endregion
    }
}
