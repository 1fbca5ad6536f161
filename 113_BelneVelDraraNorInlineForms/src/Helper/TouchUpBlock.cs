using System;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.DraraNor.InlineForms.Configuration;
using BelneVel.DraraNor.InlineForms.Interfaces;
using BelneVel.DraraNor.InlineForms.Spline;

namespace BelneVel.DraraNor.InlineForms.Helper
{
    /// <summary> Touch up block.
    /// </summary>
    internal sealed class TouchUpBlock : TouchUpBase
    {
        private readonly SplineBlock movement;

        /// <summary> Initializes a new instance of the <see cref="TouchUpBlock"/> class.
        /// </summary>
        /// <param name="movementBase"> The movement base.
        /// </param>
        public TouchUpBlock(SplineBlock movementBase) : base(
            movementBase,
            movementBase.CorrectionActivated)
        {
            movement = movementBase;

            ChangePosition = new ChangePosition(movementBase);

            // These repeat what the base constructor already assigned from the same source.
            InlineFormGenerator = movementBase.InlineFormGenerator;
            Variables = movementBase.Variables;

            InlineFormBehavior = movementBase.InlineFormBehavior;
            this.UserDidTouchUpHelpPoint = false;
        }

        internal string GetMparaType
        {
            get
            {
                // Constant; it does not depend on the movement.
                return "#PTP_MOTION";
            }
        }

        private string GetCurrentOriType
        {
            get
            {
                var oriType = movement.GetstringFieldValue("ORITYP");

                // Any value containing "standard" maps to VAR; every other value is uppercased as
                // it is.
                if (oriType.IndexOf("standard", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return "VAR";
                }

                return oriType.ToUpper();
            }
        }

        private IBehaviorBase InlineFormBehavior { get; set; }

        /// <summary>   Executes the 'touch up help point' action. </summary>
        /// <returns>   True if it succeeds, false if it fails. </returns>
        public override bool DoTouchHelpPoint()
        {
            int foldStartLine;
            int foldEndLine;
            GetFoldProperties(out foldStartLine, out foldEndLine);

            return DoTouchUp(
                movement.Module.FileName,
                InlineFormBehavior.HelpPointName.GetName,
                foldStartLine,
                foldEndLine,
                movement.GetBaseNumber,
                movement.GetToolNumber) && RedeclareMparams(InlineFormBehavior.HelpPointName.GetName);
        }

        /// <summary>   Executes the 'touch target' action. </summary>
        /// <returns>   True if it succeeds, false if it fails. </returns>
        public override bool DoTouchTarget()
        {
            int foldStartLine;
            int foldEndLine;
            GetFoldProperties(out foldStartLine, out foldEndLine);

            return DoTouchUp(
                movement.Module.FileName,
                InlineFormBehavior.PointName.GetName,
                foldStartLine,
                foldEndLine,
                movement.GetBaseNumber,
                movement.GetToolNumber) && RedeclareMparams(InlineFormBehavior.PointName.GetName);
        }

        /// <summary>   Gets the mpara string. </summary>
        /// <returns>   Mpara string. </returns>
        public override string GetMparaString()
        {
            var vb = movement.GetIntFieldValue("vb");

            // In this block format, VE and APO_DIST are fixed at 100, GEAR_JERK at 50 and TRG_TIME
            // at 0. VB and ACC fill both the path and axis slots; {{ }} produce literal braces.
            var value = string.Format(
                "{{TOOL_NO {0},BASE_NO {1},VB {2},VE {3},ACC {4},AXIS_VEL {2},AXIS_ACC {4},JERK_FAC 50,GEAR_JERK {5},APO_DIST {3},TRG_TIME {6},ORITYP #{7},SPS_FERTIG TRUE,MAKRO_COND TRUE}}",
                movement.GetToolNumber,
                movement.GetBaseNumber,
                vb,
                100,
                movement.GetIntFieldValue("acc"),
                50,
                0,
                ConvertOriType());

            return value;
        }

        /// <summary>   Query if this object needs help point touch up. </summary>
        /// <returns>   True if needs help point touch up, false if not. </returns>
        public override bool NeedsHelpPointTouchUp()
        {
            // Unlike TouchUpSpl, a change to a CIR movement does not require a help point here.
            return movement.OpenReason.OpenAction == OpenActions.DoBlockForward
                   && InlineFormBehavior.NeedsHelpPoint && !this.UserDidTouchUpHelpPoint;
        }

        /// <summary>   Executes the 'touch up help point' action. </summary>
        /// <param name="args"> The arguments. </param>
        public override void OnTouchUpHelpPoint(object[] args)
        {
            InlineFormGenerator.UpdatePendingInputs();

            if (!Jogging.CanTouchUpLogic(movement.GetBaseNumber, movement.GetToolNumber))
            {
                return;
            }

            // A forward insert places the new line after the current one, so the number shown is
            // one higher.
            var lineNumber = IlfFunctions.GetTopLevelLineNumber(movement.Module);

            if (movement.OpenReason.OpenAction == OpenActions.DoBlockForward)
            {
                lineNumber++;
            }

            // The touch-up runs only when the dialog returns OKCancel. The flag is set only when
            // both the point and its parameter record are written.
            if (messageHelper.DlgYouAreSureTouchUpPoint(lineNumber) == MessageBoxButtons.OKCancel
                && this.DoTouchHelpPoint())
            {
                this.UserDidTouchUpHelpPoint = true;
            }
        }

        /// <summary>   Touch up end point. </summary>
        public override void TouchUpEndPoint()
        {
            if (!Jogging.CanTouchUpLogic(movement.GetBaseNumber, movement.GetToolNumber))
            {
                return;
            }

            var lineNumber = IlfFunctions.GetTopLevelLineNumber(movement.Module);

            if (movement.OpenReason.OpenAction == OpenActions.DoBlockForward)
            {
                lineNumber++;
            }

            if (messageHelper.DlgYouAreSureTouchUpPoint(lineNumber) == MessageBoxButtons.OKCancel
                && this.DoTouchTarget())
            {
                this.UserDidTouchUp = true;
            }
        }

        /// <summary>   Redeclare mparams. </summary>
        /// <param name="point">    The point. </param>
        /// <returns>   True if it succeeds, false if it fails. </returns>
        public override bool RedeclareMparams(string point)
        {
            try
            {
                // The parameter record is declared next to the point as "<point>_SD". Any failure
                // is reported as an internal error rather than thrown.
                Functions.Redeclare(
                    Variables,
                    movement.Module.FileName,
                    "VW_SPARA_TYP",
                    point + "_SD",
                    GetMparaString());

                return true;
            }
            catch
            {
                messageHelper.MsgInternalError();
                return false;
            }
        }

        private string ConvertOriType()
        {
            // A constant orientation overrides the form's ORITYP field.
            if (movement.IsConstOriType)
            {
                return "CONSTANT";
            }

            return GetCurrentOriType;
        }
    }
}
