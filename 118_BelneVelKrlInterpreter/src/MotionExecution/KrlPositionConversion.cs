using System;
using BelneVel.Krl2.DataModel;
using BelneVel.KrlInterpreter.MotionExecution.Types;

namespace BelneVel.KrlInterpreter.MotionExecution
{
    /// <summary>
    /// Field-by-field mappings between motion types and Krl2 model types; every method throws on
    /// null and always returns a new object.
    /// </summary>
    public static class KrlPositionConversion
    {
        /// <summary>
        /// Maps the motion axis representation onto the Krl2 model representation.
        /// </summary>
        /// <param name="value">Motion axis object.</param>
        /// <returns>Krl2 model object.</returns>
        public static IKrlAxis ToKrlModelAxis(this IAxis value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // Copies the six robot axes only.
            return new KrlAxis
            {
                A1 = value.A1,
                A2 = value.A2,
                A3 = value.A3,
                A4 = value.A4,
                A5 = value.A5,
                A6 = value.A6
            };
        }

        /// <summary>
        /// Maps the Krl2 model representation onto the motion axis representation.
        /// </summary>
        /// <param name="value">Krl2 model object.</param>
        /// <returns>Motion axis object.</returns>
        public static IAxis ToMotionAxis(this IKrlAxis value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // Copies the six robot axes back into a new motion Axis.
            return new Axis
            {
                A1 = value.A1,
                A2 = value.A2,
                A3 = value.A3,
                A4 = value.A4,
                A5 = value.A5,
                A6 = value.A6
            };
        }

        /// <summary>
        /// Maps the motion E3axis representation onto the Krl2 model representation.
        /// </summary>
        /// <param name="value">Motion E3axis object.</param>
        /// <returns>Krl2 model object.</returns>
        public static IKrlE3Axis ToKrlModelE3Axis(this IE3Axis value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // Copies the six robot axes plus external axes E1 to E3.
            return new KrlE3Axis
            {
                A1 = value.A1,
                A2 = value.A2,
                A3 = value.A3,
                A4 = value.A4,
                A5 = value.A5,
                A6 = value.A6,
                E1 = value.E1,
                E2 = value.E2,
                E3 = value.E3
            };
        }

        /// <summary>
        /// Maps the Krl2 model representation onto the motion E3axis representation.
        /// </summary>
        /// <param name="value">Krl2 model object.</param>
        /// <returns>Motion E3axis object.</returns>
        public static IE3Axis ToMotionE3Axis(this IKrlE3Axis value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // The reverse of ToKrlModelE3Axis, covering the same nine fields.
            return new E3Axis
            {
                A1 = value.A1,
                A2 = value.A2,
                A3 = value.A3,
                A4 = value.A4,
                A5 = value.A5,
                A6 = value.A6,
                E1 = value.E1,
                E2 = value.E2,
                E3 = value.E3
            };
        }

        /// <summary>
        /// Maps the motion E6axis representation onto the Krl2 model representation.
        /// </summary>
        /// <param name="value">Motion E6axis object.</param>
        /// <returns>Krl2 model object.</returns>
        public static IKrlE6Axis ToKrlModelE6Axis(this IE6Axis value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // Copies the six robot axes plus all six external axes.
            return new KrlE6Axis
            {
                A1 = value.A1,
                A2 = value.A2,
                A3 = value.A3,
                A4 = value.A4,
                A5 = value.A5,
                A6 = value.A6,
                E1 = value.E1,
                E2 = value.E2,
                E3 = value.E3,
                E4 = value.E4,
                E5 = value.E5,
                E6 = value.E6
            };
        }

        /// <summary>
        /// Maps the Krl2 model representation onto the motion E6axis representation.
        /// </summary>
        /// <param name="value">Krl2 model object.</param>
        /// <returns>Motion E6axis object.</returns>
        public static IE6Axis ToMotionE6Axis(this IKrlE6Axis value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // The reverse of ToKrlModelE6Axis, covering the same twelve fields.
            return new E6Axis
            {
                A1 = value.A1,
                A2 = value.A2,
                A3 = value.A3,
                A4 = value.A4,
                A5 = value.A5,
                A6 = value.A6,
                E1 = value.E1,
                E2 = value.E2,
                E3 = value.E3,
                E4 = value.E4,
                E5 = value.E5,
                E6 = value.E6
            };
        }

        /// <summary>
        /// Maps the motion frame representation onto the Krl2 model representation.
        /// </summary>
        /// <param name="value">Motion frame object.</param>
        /// <returns>Krl2 model object.</returns>
        public static IKrlFrame ToKrlModelFrame(this IFrame value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // A frame carries translation X, Y, Z and rotation A, B, C with no status or turn.
            return new KrlFrame
            {
                X = value.X,
                Y = value.Y,
                Z = value.Z,
                A = value.A,
                B = value.B,
                C = value.C
            };
        }

        /// <summary>
        /// Maps the Krl2 model representation onto the motion frame representation.
        /// </summary>
        /// <param name="value">Krl2 model object.</param>
        /// <returns>Motion frame object.</returns>
        public static IFrame ToMotionFrame(this IKrlFrame value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // The reverse of ToKrlModelFrame, covering the same six fields.
            return new Frame
            {
                X = value.X,
                Y = value.Y,
                Z = value.Z,
                A = value.A,
                B = value.B,
                C = value.C
            };
        }

        /// <summary>
        /// Maps the motion pos representation onto the Krl2 model representation.
        /// </summary>
        /// <param name="value">Motion pos object.</param>
        /// <returns>Krl2 model object.</returns>
        public static IKrlPos ToKrlModelPos(this IPos value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // A pos adds status S and turn T to the frame fields.
            return new KrlPos
            {
                X = value.X,
                Y = value.Y,
                Z = value.Z,
                A = value.A,
                B = value.B,
                C = value.C,
                S = value.S,
                T = value.T
            };
        }

        /// <summary>
        /// Maps the Krl2 model representation onto the motion pos representation.
        /// </summary>
        /// <param name="value">Krl2 model object.</param>
        /// <returns>Motion pos object.</returns>
        public static IPos ToMotionPos(this IKrlPos value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // The reverse of ToKrlModelPos, covering the same eight fields.
            return new Pos
            {
                X = value.X,
                Y = value.Y,
                Z = value.Z,
                A = value.A,
                B = value.B,
                C = value.C,
                S = value.S,
                T = value.T
            };
        }

        /// <summary>
        /// Maps the motion E3pos representation onto the Krl2 model representation.
        /// </summary>
        /// <param name="value">Motion E3pos object.</param>
        /// <returns>Krl2 model object.</returns>
        public static IKrlE3Pos ToKrlModelE3Pos(this IE3Pos value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // An E3 pos is the pos fields plus E1 to E3.
            return new KrlE3Pos
            {
                X = value.X,
                Y = value.Y,
                Z = value.Z,
                A = value.A,
                B = value.B,
                C = value.C,
                S = value.S,
                T = value.T,
                E1 = value.E1,
                E2 = value.E2,
                E3 = value.E3
            };
        }

        /// <summary>
        /// Maps the Krl2 model representation onto the motion E3pos representation.
        /// </summary>
        /// <param name="value">Krl2 model object.</param>
        /// <returns>Motion E3pos object.</returns>
        public static IE3Pos ToMotionE3Pos(this IKrlE3Pos value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // The reverse of ToKrlModelE3Pos, covering the same eleven fields.
            return new E3Pos
            {
                X = value.X,
                Y = value.Y,
                Z = value.Z,
                A = value.A,
                B = value.B,
                C = value.C,
                S = value.S,
                T = value.T,
                E1 = value.E1,
                E2 = value.E2,
                E3 = value.E3
            };
        }

        /// <summary>
        /// Maps the motion E6pos representation onto the Krl2 model representation.
        /// </summary>
        /// <param name="value">Motion E6pos object.</param>
        /// <returns>Krl2 model object.</returns>
        public static IKrlE6Pos ToKrlModelE6Pos(this IE6Pos value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // An E6 pos is the pos fields plus E1 to E6.
            return new KrlE6Pos
            {
                X = value.X,
                Y = value.Y,
                Z = value.Z,
                A = value.A,
                B = value.B,
                C = value.C,
                S = value.S,
                T = value.T,
                E1 = value.E1,
                E2 = value.E2,
                E3 = value.E3,
                E4 = value.E4,
                E5 = value.E5,
                E6 = value.E6
            };
        }

        /// <summary>
        /// Maps the Krl2 model representation onto the motion E6pos representation.
        /// </summary>
        /// <param name="value">Krl2 model object.</param>
        /// <returns>Motion E6pos object.</returns>
        public static IE6Pos ToMotionE6Pos(this IKrlE6Pos value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // The reverse of ToKrlModelE6Pos, covering all fourteen fields.
            return new E6Pos
            {
                X = value.X,
                Y = value.Y,
                Z = value.Z,
                A = value.A,
                B = value.B,
                C = value.C,
                S = value.S,
                T = value.T,
                E1 = value.E1,
                E2 = value.E2,
                E3 = value.E3,
                E4 = value.E4,
                E5 = value.E5,
                E6 = value.E6
            };
        }
    }
}
