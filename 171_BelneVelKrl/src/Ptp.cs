/*
 * Models a PTP point-to-point motion and writes it as one KRL line: PTP or PTP_REL depending on
 * Relative, the target point, optional blending parameters, an optional #TOOL or #BASE direction
 * and any comment. SetApproximation stores the approximation as a constant arithmetic expression
 * and range-checks it only for C_Ptp.
 */
using System;
using System.Text;
using BelneVel.Krl.Serialization;

namespace BelneVel.Krl
{
    public class Ptp : MovementBase
    {
        public ExpressionArithmetic ApproximationValue { get; set; }
        public ExpressionGeometric Point { get; set; }

        /// <summary>
        /// Used to set the approximation value within the allowed range for the given blending parameter.
        /// </summary>
        /// <param name="type">The blending parameter which is used.</param>
        /// <param name="value">The value which should be used.</param>
        public void SetApproximation(BlendingParameters type, double value)
        {
            // Only C_Ptp is limited to 0..100. For example 50 passes while -1 or 150 throws
            // ArgumentException, and any other blending type accepts the value unchanged.
            if (type == BlendingParameters.C_Ptp)
            {
                if (value < 0)
                {
                    throw new ArgumentException("Must be greater or equal than 0 if type is ptp.", "value");
                }

                if (value > 100)
                {
                    throw new ArgumentException("Must be less or equal than 100 if type is ptp.", "value");
                }
            }

            var expression = new ExpressionArithmetic();
            expression.SetConstant(value);
            ApproximationValue = expression;
        }

        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            var builder = new StringBuilder();
            builder.Append(Relative ? "PTP_REL " : "PTP ");
            builder.Append(Point.ToKrl(new Version(), new IndentationCounter()));

            // The second blending parameter is written only when the first is set, so a lone
            // second value is dropped; each one is written as its enum member name.
            if (BlendingParameterFirst != BlendingParameters.None)
            {
                builder.AppendFormat(" {0}", BlendingParameterFirst);

                if (BlendingParameterSecond != BlendingParameters.None)
                {
                    builder.AppendFormat(" {0}", BlendingParameterSecond);
                }
            }

            // A single separating space is added for any direction other than None; Tool or Base
            // then supplies the keyword.
            if (RelativeDirection != RelativeDirection.None)
            {
                builder.Append(" ");
            }
            if (RelativeDirection == RelativeDirection.Tool)
            {
                builder.Append("#TOOL");
            }
            if (RelativeDirection == RelativeDirection.Base)
            {
                builder.Append("#BASE");
            }

            AppendCommentIfExisting(builder);

            return builder.ToString();
        }
    }
}
