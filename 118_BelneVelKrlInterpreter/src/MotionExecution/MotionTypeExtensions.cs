using System;
using BelneVel.KrlInterpreter.MotionExecution.Types;

namespace BelneVel.KrlInterpreter.MotionExecution
{
    /// <summary>
    /// Rounding helpers that return new objects and leave the source unchanged.
    /// </summary>
    public static class MotionTypeExtensions
    {
        /// <summary>
        /// Rounds all values of the object to the number of decimals.
        /// </summary>
        /// <param name="value">Motion pos object.</param>
        /// <param name="decimals">Decimals after the decimal point to round to.</param>
        /// <returns>New object with rounded values (null values are discarded).</returns>
        public static IE6Pos Round(this IE6Pos value, int decimals)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            return new E6Pos
            {
                A = Round(value.A, decimals),
                B = Round(value.B, decimals),
                C = Round(value.C, decimals),
                X = Round(value.X, decimals),
                Y = Round(value.Y, decimals),
                Z = Round(value.Z, decimals),
                S = value.S, // Status and turn are defined to have integer values
                T = value.T,
                E1 = Round(value.E1, decimals),
                E2 = Round(value.E2, decimals),
                E3 = Round(value.E3, decimals),
                E4 = Round(value.E4, decimals),
                E5 = Round(value.E5, decimals),
                E6 = Round(value.E6, decimals)
            };
        }

        /// <summary>
        /// Rounds all values of the object to the number of decimals.
        /// </summary>
        /// <param name="value">Motion E3pos object.</param>
        /// <param name="decimals">Decimals after the decimal point to round to.</param>
        /// <returns>New object with rounded values (null values are discarded).</returns>
        public static IE3Pos Round(this IE3Pos value, int decimals)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            return new E3Pos
            {
                A = Round(value.A, decimals),
                B = Round(value.B, decimals),
                C = Round(value.C, decimals),
                X = Round(value.X, decimals),
                Y = Round(value.Y, decimals),
                Z = Round(value.Z, decimals),
                S = value.S, // Status and turn are defined to have integer values
                T = value.T,
                E1 = Round(value.E1, decimals),
                E2 = Round(value.E2, decimals),
                E3 = Round(value.E3, decimals)
            };
        }

        /// <summary>
        /// Rounds all values of the object to the number of decimals.
        /// </summary>
        /// <param name="value">Motion pos object.</param>
        /// <param name="decimals">Decimals after the decimal point to round to.</param>
        /// <returns>New object with rounded values (null values are discarded).</returns>
        public static IPos Round(this IPos value, int decimals)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // Returns an E3Pos; E1 to E3 are not set here.
            return new E3Pos
            {
                A = Round(value.A, decimals),
                B = Round(value.B, decimals),
                C = Round(value.C, decimals),
                X = Round(value.X, decimals),
                Y = Round(value.Y, decimals),
                Z = Round(value.Z, decimals),
                S = value.S,
                T = value.T
            };
        }

        /// <summary>
        /// Rounds all values of the object to the number of decimals.
        /// </summary>
        /// <param name="value">Motion frame object.</param>
        /// <param name="decimals">Decimals after the decimal point to round to.</param>
        /// <returns>New object with rounded values (null values are discarded).</returns>
        public static IFrame Round(this IFrame value, int decimals)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            return new Frame
            {
                A = Round(value.A, decimals),
                B = Round(value.B, decimals),
                C = Round(value.C, decimals),
                X = Round(value.X, decimals),
                Y = Round(value.Y, decimals),
                Z = Round(value.Z, decimals)
            };
        }

        /// <summary>
        /// Rounds all values of the object to the number of decimals.
        /// </summary>
        /// <param name="value">Motion E6Axis object.</param>
        /// <param name="decimals">Decimals after the decimal point to round to.</param>
        /// <returns>New object with rounded values (null values are discarded).</returns>
        public static IE6Axis Round(this IE6Axis value, int decimals)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            return new E6Axis
            {
                A1 = Round(value.A1, decimals),
                A2 = Round(value.A2, decimals),
                A3 = Round(value.A3, decimals),
                A4 = Round(value.A4, decimals),
                A5 = Round(value.A5, decimals),
                A6 = Round(value.A6, decimals),
                E1 = Round(value.E1, decimals),
                E2 = Round(value.E2, decimals),
                E3 = Round(value.E3, decimals),
                E4 = Round(value.E4, decimals),
                E5 = Round(value.E5, decimals),
                E6 = Round(value.E6, decimals)
            };
        }

        /// <summary>
        /// Rounds all values of the object to the number of decimals.
        /// </summary>
        /// <param name="value">Motion E3Axis object.</param>
        /// <param name="decimals">Decimals after the decimal point to round to.</param>
        /// <returns>New object with rounded values (null values are discarded).</returns>
        public static IE3Axis Round(this IE3Axis value, int decimals)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // Returns an E6Axis whose E4 to E6 are not set.
            return new E6Axis
            {
                A1 = Round(value.A1, decimals),
                A2 = Round(value.A2, decimals),
                A3 = Round(value.A3, decimals),
                A4 = Round(value.A4, decimals),
                A5 = Round(value.A5, decimals),
                A6 = Round(value.A6, decimals),
                E1 = Round(value.E1, decimals),
                E2 = Round(value.E2, decimals),
                E3 = Round(value.E3, decimals)
            };
        }

        /// <summary>
        /// Rounds all values of the object to the number of decimals.
        /// </summary>
        /// <param name="value">Motion Axis object.</param>
        /// <param name="decimals">Decimals after the decimal point to round to.</param>
        /// <returns>New object with rounded values (null values are discarded).</returns>
        public static IAxis Round(this IAxis value, int decimals)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // Returns an E6Axis; only A1 to A6 are set.
            return new E6Axis
            {
                A1 = Round(value.A1, decimals),
                A2 = Round(value.A2, decimals),
                A3 = Round(value.A3, decimals),
                A4 = Round(value.A4, decimals),
                A5 = Round(value.A5, decimals),
                A6 = Round(value.A6, decimals)
            };
        }

        /// <summary>
        /// Keeps null as null; non-null values are rounded with Math.Round, which rounds halves to
        /// even, so 2.5 with 0 decimals gives 2. Decimals must be 0 to 15 or Math.Round throws.
        /// </summary>
        private static double? Round(double? value, int decimals)
        {
            if (value.HasValue)
            {
                return Math.Round(value.Value, decimals);
            }
            else
            {
                return null;
            }
        }
    }
}
