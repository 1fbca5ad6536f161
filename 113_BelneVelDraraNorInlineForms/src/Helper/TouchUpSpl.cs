/*
 * Records the current robot position as the target point or help point of a spline movement form
 * and then stores a matching motion parameter record for that point. The touch-up entry points
 * (OnTouchUpHelpPoint, and TouchUpEndPoint via the base OnTouchUpEndPoint) check jogging, ask the
 * user to confirm, and call DoTouchTarget or DoTouchHelpPoint. Those find the enclosing visible
 * fold, let TouchUpBase.DoTouchUp redeclare the point from $POS_ACT, and then call
 * RedeclareMparams, which writes the string built by GetMparaString. Success sets UserDidTouchUp
 * or UserDidTouchUpHelpPoint, and NeedsTargetPointTouchUp and NeedsHelpPointTouchUp read these
 * flags.
 */
using System;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.DraraNor.InlineForms.Configuration;
using BelneVel.DraraNor.InlineForms.Interfaces;

namespace BelneVel.DraraNor.InlineForms.Helper
{
    /// <summary> Touch up spl.
    /// </summary>
    public class TouchUpSpl : TouchUpBase
    {
        private IMovementBase movement;

        /// <summary> Initializes a new instance of the <see cref="TouchUpSpl"/> class.
        /// </summary>
        /// <param name="movementBase"> The movement base.
        /// </param>
        public TouchUpSpl(IMovementBase movementBase) : base(movementBase, movementBase.CorrectionActivated)
        {
            // The base constructor runs first, so movement and InlineFormBehavior stay null until
            // this call sets them; every override depends on both.
            Initialize(movementBase);
        }

        internal string GetMparaType
        {
            get
            {
                return "#PTP_MOTION";
            }
        }

        private string GetCurrentOriType
        {
            get
            {
                // Any ORITYP value containing "standard" in any case maps to "VAR"; any other
                // value is returned uppercased, so "abc" becomes "ABC".
                var oriType = movement.GetstringFieldValue("ORITYP");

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
            // Both outputs are the start and end lines of the nearest non-hidden fold around the
            // line the cursor was on when the form opened, or 0 and 0 if there is none.
            GetFoldProperties(out foldStartLine, out foldEndLine);

            // The && short-circuits, so the parameter record is written only after the point
            // touch-up returns true; as shown, DoTouchUp returns true unless it throws.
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

            // Doubled braces yield literal braces, and arguments are reused: {2} fills VB and
            // AXIS_VEL, {4} fills ACC and AXIS_ACC, {3} fills VE and APO_DIST. For example, tool
            // 1, base 2, vb 100, genau 0, acc 80, trigger 0 and orientation VAR give "{TOOL_NO
            // 1,BASE_NO 2,VB 100,VE 0,ACC 80,AXIS_VEL 100,AXIS_ACC 80,JERK_FAC 50,GEAR_JERK
            // 50,APO_DIST 0,TRG_TIME 0,ORITYP #VAR,...}".
            var value = string.Format(
                "{{TOOL_NO {0},BASE_NO {1},VB {2},VE {3},ACC {4},AXIS_VEL {2},AXIS_ACC {4},JERK_FAC 50,GEAR_JERK {5},APO_DIST {3},TRG_TIME {6},ORITYP #{7},SPS_FERTIG TRUE,MAKRO_COND TRUE}}",
                movement.GetToolNumber,
                movement.GetBaseNumber,
                vb,
                GetGenauValue,
                movement.GetIntFieldValue("acc"),
                50,
                GetPlcTriggerValue,
                ConvertOriType());

            return value;
        }

        /// <summary>   Query if this object needs help point touch up. </summary>
        /// <returns>   True if needs help point touch up, false if not. </returns>
        public override bool NeedsHelpPointTouchUp()
        {
            // A help point is required only for a forward-created block or a movement switched
            // from default to CIR whose behavior needs one. Once it has been touched, this returns
            // false, and base CheckImplicitTouchUpCondition then passes.
            if (movement.OpenReason.OpenAction == OpenActions.DoBlockForward
                || movement.ChangedFromDefaultToCirMovement)
            {
                if (InlineFormBehavior.NeedsHelpPoint)
                {
                    return !UserDidTouchUpHelpPoint;
                }
            }

            return false;
        }

        /// <summary>   Executes the 'touch up help point' action. </summary>
        /// <param name="args"> The arguments. </param>
        public override void OnTouchUpHelpPoint(object[] args)
        {
            // Pending form inputs are updated before base, tool and other field values are read
            // below.
            InlineFormGenerator.UpdatePendingInputs();

            if (!Jogging.CanTouchUpLogic(movement.GetBaseNumber, movement.GetToolNumber))
            {
                return;
            }

            var lineNumber = IlfFunctions.GetTopLevelLineNumber(movement.Module);

            // When the form was opened with DoBlockForward, the confirmation dialog is shown one
            // line past the top-level line number.
            if (movement.OpenReason.OpenAction == OpenActions.DoBlockForward)
            {
                lineNumber++;
            }

            // The flag is set only when the dialog result equals OKCancel and the touch-up
            // succeeds; otherwise NeedsHelpPointTouchUp stays true.
            if (messageHelper.DlgYouAreSureTouchUpPoint(lineNumber) == MessageBoxButtons.OKCancel
                && this.DoTouchHelpPoint())
            {
                this.UserDidTouchUpHelpPoint = true;
            }
        }

        /// <summary>   Redeclare mparams. </summary>
        /// <param name="point">    The point. </param>
        /// <returns>   True if it succeeds, false if it fails. </returns>
        public override bool RedeclareMparams(string point)
        {
            try
            {
                // Writes a VW_SPARA_TYP variable named after the point plus "_SD" (point "P1"
                // gives "P1_SD"). Any exception becomes an internal-error message and a false
                // result.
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

        /// <summary>   Touch up end point. </summary>
        public override void TouchUpEndPoint()
        {
            // No UpdatePendingInputs call is made here, because base OnTouchUpEndPoint already
            // made it before calling this method.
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
                // Setting this flag makes NeedsTargetPointTouchUp return false from now on.
                this.UserDidTouchUp = true;
            }
        }

        private int GetGenauValue
        {
            get
            {
                // 'genau' Wert der letzten Spline-Bewegung ergibt sich durch move8 oder Blockende in 'endspline'
                if (Functions.IsSingleSplineVariant(this.movement.MovementType, this.movement.ProviderCommand))
                {
                    // Only single-spline variants whose command is endspline or move8 supply a
                    // field value; every other case gives 0, which becomes both VE and APO_DIST.
                    if (this.movement.ProviderCommand.Equals("endspline", StringComparison.CurrentCultureIgnoreCase) ||
                        this.movement.ProviderCommand.Equals("move8", StringComparison.CurrentCultureIgnoreCase))
                    {
                        return this.movement.GetIntFieldValue("genau");
                    }

                    return 0;
                }

                return 0;
            }
        }

        private int GetPlcTriggerValue
        {
            get
            {
                // TRG_TIME takes the movement's trigger only for single-spline variants and is 0
                // otherwise.
                if (Functions.IsSingleSplineVariant(this.movement.MovementType, this.movement.ProviderCommand))
                {
                    return movement.GetPlcTrigger;
                }

                return 0;
            }
        }

        private string ConvertOriType()
        {
            // Single-spline variants always use VAR, whatever the ORITYP field holds.
            if (Functions.IsSingleSplineVariant(this.movement.MovementType, this.movement.ProviderCommand))
            {
                return "VAR";
            }

            return GetCurrentOriType;
        }

        private void Initialize(IMovementBase movementBase)
        {
            movement = movementBase;

            ChangePosition = new ChangePosition(movementBase);

            InlineFormGenerator = movementBase.InlineFormGenerator;
            Variables = movementBase.Variables;

            InlineFormBehavior = movementBase.InlineFormBehavior;
            this.UserDidTouchUpHelpPoint = false;
        }
    }
}
