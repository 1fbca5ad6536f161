/*
 * Touches up the point of one inline-form movement and redeclares its motion-parameter record,
 * driven by the IMovementBase given at construction. The movement's type picks the MOVE_TYPE and
 * VE entries of the record, and its tool, base, velocity, acceleration and trigger values fill the
 * rest. OnTouchUpHelpPoint and TouchUpEndPoint run the jogging check and the confirmation dialog,
 * then call DoTouchHelpPoint or DoTouchTarget. Those take the point and redeclare its "_D" record.
 * Success sets UserDidTouchUpHelpPoint or UserDidTouchUp, and NeedsHelpPointTouchUp reads the
 * first of these flags.
 */
namespace BelneVel.DraraNor.InlineForms.Helper
{
    using System;
    using System.Reflection;
    using BelneVel.Common.Technology;
    using BelneVel.DraraNor.InlineForms.Configuration;
    using BelneVel.DraraNor.InlineForms.Interfaces;
    using MessageBoxButtons = BelneVel.Common.Technology.TechHandler2.MessageBoxButtons;

    /// <summary>
    /// Class to handle all TouchUp functionality
    /// </summary>
    public class TouchUp : TouchUpBase
    {
        /// <summary>
        /// Assigned in Initialize, after the base constructor has run; every member below reads the
        /// movement through it.
        /// </summary>
        private IMovementBase movement;

        /// <summary>
        /// Initializes a new instance of the <see cref="TouchUp" /> class.
        /// </summary>
        /// <param name="movementBase">
        /// The base to get generator, behavior etc.
        /// </param>
        public TouchUp(IMovementBase movementBase)
            : base(movementBase, movementBase.CorrectionActivated)
        {
            // Copies the generator, variables and behavior into this instance and resets the
            // help-point flag to false.
            this.Initialize(movementBase);
        }

        /// <summary>
        /// Gets the type of the mpara depending on the movementlogic
        /// </summary>
        private string GetMparaType
        {
            get
            {
                // Maps the movement type to the MOVE_TYPE string. LIN, CIR and SUCHEN share
                // "#PATH_MOTION", and KLIN and KCIR share "#GLUE_MOTION"; any other type throws,
                // so GetMparaString fails for it too.
                switch (this.movement.MovementType)
                {
                    case MovementTypes.PTP:
                        return "#PTP_MOTION";
                    case MovementTypes.KPTP:
                        return "#KPTP_MOTION";
                    case MovementTypes.LIN:
                    case MovementTypes.CIR:
                    case MovementTypes.SUCHEN:
                        return "#PATH_MOTION";
                    case MovementTypes.KLIN:
                    case MovementTypes.KCIR:
                        return "#GLUE_MOTION";
                    default:
                        throw new Exception(string.Format("Wrong type of field ({0})", this.movement.MovementType));
                }
            }
        }

        /// <summary>
        /// Gets the VE value of the mpara depending on the movementlogic
        /// </summary>
        private int GetVeValue
        {
            get
            {
                // KLIN and KCIR read the "genau" field and use the fixed 4711 only when it reads
                // 0. KPTP returns "genau" as it stands, even 0. SUCHEN is always 0, and all other
                // types read the "ve" field.
                switch (this.movement.MovementType)
                {
                    case MovementTypes.KLIN:
                    case MovementTypes.KCIR:
                        {
                            int version = this.movement.GetIntFieldValue("genau");
                            if (version != 0)
                            {
                                return version;
                            }

                            return 4711;
                        }

                    case MovementTypes.KPTP:
                        {
                            return this.movement.GetIntFieldValue("genau");
                        }

                    case MovementTypes.SUCHEN:
                        {
                            return 0;
                        }

                    default:
                        {
                            return this.movement.GetIntFieldValue("ve");
                        }
                }
            }
        }

        /// <summary>
        /// InlineForm Behavior.
        /// </summary>
        private IBehaviorBase InlineFormBehavior { get; set; }

        /// <summary>
        /// TouchUpHelpPoint the insert point
        /// </summary>
        /// <returns>
        /// true if take and redeclaration successfully
        /// </returns>
        public override bool DoTouchHelpPoint()
        {
            // The fold bounds from the base class limit where DoTouchUp looks in the module.
            int foldStart, foldEnd;
            this.GetFoldProperties(out foldStart, out foldEnd);

            // The non-short-circuit & runs RedeclareMparams even when DoTouchUp returns false, so
            // the result is true only if both succeed.
            return this.DoTouchUp(
                this.movement.Module.FileName,
                this.InlineFormBehavior.HelpPointName.GetName,
                foldStart,
                foldEnd,
                this.movement.GetBaseNumber,
                this.movement.GetToolNumber) & this.RedeclareMparams(this.InlineFormBehavior.HelpPointName.GetName);
        }

        /// <summary>
        /// TouchUps the end point.
        /// </summary>
        /// <returns>true if take and redeclaration successfully</returns>
        public override bool DoTouchTarget()
        {
            int foldStart, foldEnd;
            this.GetFoldProperties(out foldStart, out foldEnd);

            // Same as DoTouchHelpPoint, but for the behavior's main point name instead of its help
            // point.
            return this.DoTouchUp(
                this.movement.Module.FileName,
                this.InlineFormBehavior.PointName.GetName,
                foldStart,
                foldEnd,
                this.movement.GetBaseNumber,
                this.movement.GetToolNumber) & this.RedeclareMparams(this.InlineFormBehavior.PointName.GetName);
        }

        /// <summary>
        /// Gets the mpara string.
        /// </summary>
        /// <returns>string to redeclare</returns>
        public override string GetMparaString()
        {
            // Braces are doubled to escape them. With tool 1, base 2, VB 100, VE 0, ACC 100,
            // trigger 0 and PTP, the string is "{TOOL_NO 1,BASE_NO 2,VB 100,VE 0,ACC 100,TRG_TIME
            // 0,MOVE_TYPE #PTP_MOTION}".
            return string.Format(
                "{{TOOL_NO {0},BASE_NO {1},VB {2},VE {3},ACC {4},TRG_TIME {5},MOVE_TYPE {6}}}",
                this.movement.GetToolNumber,
                this.movement.GetBaseNumber,
                this.movement.GetPathVelocity,
                this.GetVeValue,
                this.movement.GetAcceleration,
                this.movement.GetPlcTrigger,
                this.GetMparaType);
        }

        /// <summary>
        /// Indicates, if there is a necessity for TachUp the help point first
        /// </summary>
        /// <returns>
        /// Returns true if the HelpPoint has to TouchUp else false
        /// </returns>
        public override bool NeedsHelpPointTouchUp()
        {
            // A help point is required only when the form was opened through ToolControl or
            // switched from the default to a CIR movement. The behavior must also need one, and it
            // must not yet have been touched up.
            if ((this.movement.OpenReason.OpenAction == Common.Technology.TechHandler2.OpenActions.ToolControl) || this.movement.ChangedFromDefaultToCirMovement)
            {
                if (this.InlineFormBehavior.NeedsHelpPoint)
                {
                    return !this.UserDidTouchUpHelpPoint;
                }
            }

            return false;
        }

        /// <summary>
        /// TouchUps the help point.
        /// </summary>
        /// <param name="args">The point definition args.</param>
        public override void OnTouchUpHelpPoint(object[] args)
        {
            // Applies pending form inputs before base and tool numbers are read, so the check and
            // the touch-up use the values just entered; args is not read.
            this.InlineFormGenerator.UpdatePendingInputs();

            if (!this.Jogging.CanTouchUpLogic(this.movement.GetBaseNumber, this.movement.GetToolNumber))
            {
                return;
            }

            // With ToolControl the dialog's line number is one past the top-level line.
            int lineNumber = IlfFunctions.GetTopLevelLineNumber(this.movement.Module);
            if (this.movement.OpenReason.OpenAction == Common.Technology.TechHandler2.OpenActions.ToolControl)
            {
                lineNumber++;
            }

            // Proceeds only when the dialog returns YesNo; the flag is set only if the touch-up
            // and redeclaration both succeed.
            if (this.movement.MessageHelper.DlgYouAreSureTouchUpPoint(lineNumber) == MessageBoxButtons.YesNo)
            {
                if (this.DoTouchHelpPoint())
                {
                    this.UserDidTouchUpHelpPoint = true;
                }
            }
        }

        /// <summary>
        /// TouchUps the end point.
        /// </summary>
        public override void TouchUpEndPoint()
        {
            // Same flow as OnTouchUpHelpPoint, without updating pending inputs first, and it sets
            // UserDidTouchUp on success.
            if (!this.Jogging.CanTouchUpLogic(this.movement.GetBaseNumber, this.movement.GetToolNumber))
            {
                return;
            }

            int lineNumber = IlfFunctions.GetTopLevelLineNumber(this.movement.Module);
            if (this.movement.OpenReason.OpenAction == Common.Technology.TechHandler2.OpenActions.ToolControl)
            {
                lineNumber++;
            }

            if (this.movement.MessageHelper.DlgYouAreSureTouchUpPoint(lineNumber) == MessageBoxButtons.YesNo)
            {
                if (this.DoTouchTarget())
                {
                    this.UserDidTouchUp = true;
                }
            }
        }

        /// <summary>
        /// Redeclares the Mparameter.
        /// </summary>
        /// <param name="point">point to redeclare</param>
        /// <returns>if successfully true, else false</returns>
        public override bool RedeclareMparams(string point)
        {
            try
            {
                // Redeclares a VW_MPARA_TYP variable named after the point plus "_D" (point "P1"
                // gives "P1_D") in the module's file, with the string from GetMparaString.
                Functions.Redeclare(
                    this.movement.Variables,
                    this.movement.Module.FileName,
                    "VW_MPARA_TYP",
                    point + "_D",
                    this.GetMparaString());

                return true;
            }
            catch
            {
                // Any exception, including one thrown for an unmapped movement type, is reported
                // as an internal error and turns into false.
                this.messageHelper.MsgInternalError();
                return false;
            }
        }

        private void Initialize(IMovementBase movementBase)
        {
            this.movement = movementBase;
            // A new ChangePosition is built per TouchUp. The generator, variables and behavior are
            // shared references taken from the movement.
            this.ChangePosition = new ChangePosition(movementBase);
            this.InlineFormGenerator = movementBase.InlineFormGenerator;
            this.Variables = movementBase.Variables;
            this.InlineFormBehavior = movementBase.InlineFormBehavior;
            this.UserDidTouchUpHelpPoint = false;
        }
    }
}
