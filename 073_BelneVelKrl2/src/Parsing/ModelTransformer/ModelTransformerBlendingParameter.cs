/*
 * Applies one blending parameter, fixed per instance, to motion and spline nodes, and reports
 * combinations it does not accept. A MovementBase parent is validated, then gets the value in its
 * first slot, or in its second slot once the first is filled. SplineSegment, SplineBlock and
 * PtpSplineBlock parents accept only C_Dis or C_Spl and store the value as their single blending
 * value. Validation does not branch around the assignment that follows it. Each handled case
 * returns null; other parents go to TransformerFallback.
 */
using System;
using System.ComponentModel.Composition;
using Antlr.Runtime.Tree;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ErrorHandling;
using BelneVel.Krl2.Messenger;
using BelneVel.Krl2.ObjectModel;
using BelneVel.Krl2.Properties;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    [Export(typeof(BaseModelTransformer))]
    [
        ModelTransformer(30217),
        ModelTransformer(30218),
        ModelTransformer(30219),
        ModelTransformer(30329),
        ModelTransformer(30838),
        ModelTransformer(30839),
        ModelTransformer(30853),
        ModelTransformer(30558),
        ModelTransformer(30562)
    ]
    internal class ModelTransformerBlendingParameter : BaseModelTransformer
    {
        /// <summary>
        /// The blending parameter
        /// </summary>
        private readonly BlendingParameters blendingParameter;

        /// <summary>
        /// Initializes a new instance of the <see cref="ModelTransformerBlendingParameter" /> class.
        /// </summary>
        /// <param name="blendingParameter">The blending parameter.</param>
        public ModelTransformerBlendingParameter(BlendingParameters blendingParameter)
        {
            this.blendingParameter = blendingParameter;

            // Undefined is rejected because TransformMovement uses Undefined in
            // BlendingParameterFirst to mean that the first slot is still empty. Storing Undefined
            // would leave that slot looking unset.
            if (blendingParameter == BlendingParameters.Undefined)
            {
                throw new ArgumentOutOfRangeException("blendingParameter");
            }
        }

        /// <summary>
        /// Executes the transformation.
        /// </summary>
        /// <param name="tree">The tree.</param>
        /// <param name="parent">The parent.</param>
        /// <returns>The new parent.</returns>
        public override object Transform(CommonTree tree, object parent)
        {
            MovementBase movementStatement = parent as MovementBase;

            if (movementStatement != null)
            {
                // Returning null means the blending node offers no new parent.
                TransformMovement(movementStatement, tree);
                return null;
            }

            SplineSegment splineParent = parent as SplineSegment;

            if (splineParent != null)
            {
                ValidateSplineBlendingParameter(tree);
                // A spline element holds a single blending value, so a later node overwrites an
                // earlier one.
                splineParent.BlendingParameter = this.blendingParameter;
                return null;
            }

            SplineBlock splineBlockParent = parent as SplineBlock;

            if (splineBlockParent != null)
            {
                ValidateSplineBlendingParameter(tree);
                splineBlockParent.BlendingParameter = this.blendingParameter;
                return null;
            }

            PtpSplineBlock ptpSplineBlockParent = parent as PtpSplineBlock;

            if (ptpSplineBlockParent != null)
            {
                ValidateSplineBlendingParameter(tree);
                ptpSplineBlockParent.BlendingParameter = this.blendingParameter;
                return null;
            }

            return TransformerFallback<BlendingParameters>(tree, parent);
        }

        /// <summary>
        /// Determines whether the blending parameter is valid.
        /// </summary>
        /// <param name="tree">The syntax tree.</param>
        private void ValidateSplineBlendingParameter(CommonTree tree)
        {
            // Only C_Dis and C_Spl pass for spline segments and blocks. For example, C_Vel on a
            // SplineBlock is reported.
            if (blendingParameter != BlendingParameters.C_Dis
                && blendingParameter != BlendingParameters.C_Spl)
            {
                ReportInvalidBlendingParameter(tree);
            }
        }

        /// <summary>
        /// Reports the invalid blending parameter.
        /// </summary>
        /// <param name="tree">The tree.</param>
        private void ReportInvalidBlendingParameter(CommonTree tree)
        {
            // The resource text is formatted with the node's text, and the message column is
            // 1-based. A node at CharPositionInLine 4 is reported at column 5, with a length equal
            // to the text's length. The message Id appends the enum name, for example
            // InvalidBlendingParameterC_Vel.
            string errorMessage = string.Format(Resources.InvalidBlendingParameter, tree.Text);

            ErrorStrategy.ReportError(
                ErrorSource.Transformer,
                File,
                new Message(File, errorMessage, tree.Line, tree.CharPositionInLine + 1, tree.Text.Length) { Id = string.Format("InvalidBlendingParameter{0}", Enum.GetName(typeof(BlendingParameters), this.blendingParameter)) });
        }

        /// <summary>
        /// Transforms the movement.
        /// </summary>
        /// <param name="movementStatement">The movement statement.</param>
        /// <param name="tree">The tree.</param>
        private void TransformMovement(MovementBase movementStatement, CommonTree tree)
        {
            // Validation must run before the store, because it reads BlendingParameterFirst to
            // decide whether this is the first or the second value.
            ValidateBlendingParameter(movementStatement, tree);

            // The first slot is filled while it is Undefined; later values go to the second slot.
            // For example, C_Dis then C_Ori gives First = C_Dis and Second = C_Ori. A third node
            // would overwrite Second again.
            if (movementStatement.BlendingParameterFirst != BlendingParameters.Undefined)
            {
                movementStatement.BlendingParameterSecond = blendingParameter;
            }
            else
            {
                movementStatement.BlendingParameterFirst = blendingParameter;
            }
        }

        /// <summary>
        /// Validates the blending parameter.
        /// </summary>
        /// <param name="movementBase">The movement base.</param>
        /// <param name="tree">The tree.</param>
        private void ValidateBlendingParameter(MovementBase movementBase, CommonTree tree)
        {
            // Ptp movements follow their own rules; every other MovementBase is checked against
            // the cartesian rules.
            if (movementBase is Ptp)
            {
                if (movementBase.BlendingParameterFirst == BlendingParameters.Undefined)
                {
                    ValidateFirstPtpParameter(tree);
                }
                else
                {
                    ValidateSecondPtpParameter(movementBase, tree);
                }
            }
            else if (movementBase.BlendingParameterFirst == BlendingParameters.Undefined)
            {
                ValidateFirstCartesianParameter(tree);
            }
            else
            {
                ValidateSecondCartesianParameter(tree);
            }
        }

        /// <summary>
        /// Validates the first cartesian parameter.
        /// </summary>
        /// <param name="tree">The tree.</param>
        private void ValidateFirstCartesianParameter(CommonTree tree)
        {
            // For the first value of a non-Ptp movement, C_Dis, C_Ori, C_Vel and C_Apx are
            // accepted. Anything else, such as C_Ptp or C_Spl, is reported.
            switch (blendingParameter)
            {
                case BlendingParameters.C_Dis:
                case BlendingParameters.C_Ori:
                case BlendingParameters.C_Vel:
                case BlendingParameters.C_Apx:
                    break;
                default:
                    ReportInvalidBlendingParameter(tree);
                    break;
            }
        }

        /// <summary>
        /// Validates the first PTP parameter.
        /// </summary>
        /// <param name="tree">The tree.</param>
        private void ValidateFirstPtpParameter(CommonTree tree)
        {
            // For the first value of a Ptp movement, only C_Dis, C_Ptp and C_Apx are accepted.
            switch (blendingParameter)
            {
                case BlendingParameters.C_Dis:
                case BlendingParameters.C_Ptp:
                case BlendingParameters.C_Apx:
                    break;
                default:
                    ReportInvalidBlendingParameter(tree);
                    break;
            }
        }

        /// <summary>
        /// Validates the second cartesian parameter.
        /// </summary>
        /// <param name="tree">The tree.</param>
        private void ValidateSecondCartesianParameter(CommonTree tree)
        {
            // The second value of a cartesian movement must be C_Dis or C_Ptp, whichever first
            // value was set.
            switch (blendingParameter)
            {
                case BlendingParameters.C_Dis:
                case BlendingParameters.C_Ptp:
                    break;
                default:
                    ReportInvalidBlendingParameter(tree);
                    break;
            }
        }

        /// <summary>
        /// Validates the second PTP parameter.
        /// </summary>
        /// <param name="movementBase">The movement base.</param>
        /// <param name="tree">The tree.</param>
        private void ValidateSecondPtpParameter(MovementBase movementBase, CommonTree tree)
        {
            // For a Ptp movement, the allowed second value depends on the first. After C_Dis, only
            // C_Ori or C_Vel pass. After C_Ptp or C_Apx, C_Dis, C_Ori or C_Vel pass. Any other
            // first value leads to the report. For example, C_Ptp then C_Dis is accepted, while
            // C_Dis then C_Dis is reported.
            if (movementBase.BlendingParameterFirst == BlendingParameters.C_Dis)
            {
                if (blendingParameter == BlendingParameters.C_Ori || blendingParameter == BlendingParameters.C_Vel)
                {
                    return;
                }
            }
            else if (movementBase.BlendingParameterFirst == BlendingParameters.C_Ptp || movementBase.BlendingParameterFirst == BlendingParameters.C_Apx)
            {
                if (blendingParameter == BlendingParameters.C_Dis || blendingParameter == BlendingParameters.C_Ori || blendingParameter == BlendingParameters.C_Vel)
                {
                    return;
                }
            }

            ReportInvalidBlendingParameter(tree);
        }
    }
}
