/*
 * Drives a movement inline form that edits motion command folds in a robot program module. It maps
 * incoming parameters into form fields, checks the user's edits on close, copy, paste and delete,
 * and rebuilds the fold text together with its trigger subfolds. The result is written back into
 * the module, into a block-change list or into the paste service. The display, paste, block-change
 * and external touch-up paths run the same order, Initialize then GenerateFold then GetTouchUp:
 * Initialize rebuilds Parameters, MovementType and InlineFormBehavior, GenerateFold rebuilds
 * Fields from them, and the touch-up object depends on the movement type. Text is produced by
 * GenerateKrl or GenerateKrlFromPaste, which both finish in GenerateFoldKrl, and is placed by
 * WriteKrl or Module.Replace. State kept between calls includes the block flags, the last delete
 * answer, KeepPositionActive and the wait-command variant found on opening.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Threading;
using BelneVel.Common.Technology.Common.Injection;
using CurrentFieldIndexChangedEventArgs = BelneVel.Common.Technology.CurrentFieldIndexChangedEventArgs;
using BelneVel.Common.Technology.InlineFormGeneration;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Common.Technology.TechHandler2.FileWork;
using BelneVel.DraraNor.InlineForms.Behavior;
using BelneVel.DraraNor.InlineForms.Configuration;
using BelneVel.DraraNor.InlineForms.Configuration.Logic;
using BelneVel.DraraNor.InlineForms.Fields;
using BelneVel.DraraNor.InlineForms.Helper;
using BelneVel.DraraNor.InlineForms.Interfaces;
using BelneVel.DraraNor.InlineForms.Parser.Params;
using BelneVel.DraraNor.InlineForms.Provider;
using BelneVel.KRCModel.Commands;

namespace BelneVel.DraraNor.InlineForms.Movement
{
    using System.Windows.Controls;

    /// <summary>
    /// Base provider for movement inline forms. Subclasses can override the virtual generation,
    /// behavior, movement-type and velocity members. Each Get... property reads the current value
    /// of one form field and returns -1 when that field is missing or is not an IntInlineFormField,
    /// so -1 always means "not available" and never a real number.
    /// </summary>
    public class MovementBase : VvIlfProviderBase, IMovementBase
    {
        /// <summary>
        /// Matches a trigger fold header and captures its number, ignoring case. For example ";fold
        /// sps_trig7 {H}" yields the group value "7". The pattern uses \s* for its gaps, so
        /// IgnorePatternWhitespace does not change what it matches.
        /// </summary>
        private static readonly Regex Triggerregex = new Regex(";FOLD\\s*SPS_TRIG(?<trigger>\\d+)\\s*\\{H\\}", RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace);
        /// <summary>
        /// Created lazily by InitTouchUpTimer, and only for circular external touch-ups.
        /// CleanTouchUpTimer unhooks its handler and sets it back to null, so the next circular
        /// touch-up builds a new timer.
        /// </summary>
        private DispatcherTimer extTouchUpTimer;
        /// <summary>
        /// Set by CheckEndVelocity when the form is displayed, to the wait-command text found among
        /// the child folds, or to empty if there is none. CheckEndVelocityByMovementChange uses it
        /// to disable the end-velocity or exact-positioning field again after the form is rebuilt
        /// for a new movement type.
        /// </summary>
        private string variantOfTheExistingWaitCommand;
        /// <summary>
        /// blockStart and blockEnd are copied from OnBlockChange's arguments.
        /// DoBlockChangeByOldMotion reads them later: start resets the service's block list, and
        /// end is passed on to ReplaceBlockChanges.
        /// </summary>
        private bool blockStart = false;
        private bool blockEnd = false;
        /// <summary>
        /// Built anew in every OnDelete call. Its LineDeleteDict supplies the entries that are
        /// logged as deleted trigger commands.
        /// </summary>
        private FoldHelper delHelper;
        /// <summary>
        /// Answer of the most recent CanDelete call. OnDelete uses it to choose between only
        /// logging and really deleting. OnChildChanged uses it to decide whether a pasted child can
        /// be acknowledged without regenerating the fold.
        /// </summary>
        private EditAnswers canDeleteEditAnswers;

        #region properties

        /// <summary>
        /// Gets the current robot acceleration
        /// </summary>
        public int Acceleration { get; set; }

        /// <summary>
        /// Gets if user changed base or tool
        /// </summary>
        public bool CorrectionActivated { get; private set; }

        /// <summary>
        /// Gets the current destination end velocity
        /// </summary>
        public int EndVelocity { get; set; }

        /// <summary>
        /// Gets the current ILF behavior
        /// </summary>
        public IBehaviorBase InlineFormBehavior { get; protected set; }

        /// <summary>
        /// Gets the current motion type
        /// </summary>
        public MovementTypes MovementType { get; protected set; }

        /// <summary>
        /// Gets the current path velocity
        /// </summary>
        public int PathVelocity { get; set; }

        /// <summary>
        /// Gets the base number
        /// </summary>
        public int GetBaseNumber
        {
            get
            {
                // Base number from the "base" field. CanCloseInlineForm and CheckDoKeepPosition
                // pass it to the touch-up logic.
                IntInlineFormField field = GetField("base") as IntInlineFormField;

                if (field != null)
                {
                    return field.Value;
                }

                return -1;
            }
        }

        /// <summary>
        /// Gets the tool number
        /// </summary>
        public int GetToolNumber
        {
            get
            {
                // Tool number from the "robwzg" field. It is paired with the base number in every
                // touch-up and keep-position check.
                IntInlineFormField field = GetField("robwzg") as IntInlineFormField;

                if (field != null)
                {
                    return field.Value;
                }

                return -1;
            }
        }

        /// <summary>
        /// Gets the touchup logic
        /// </summary>
        public ITouchUp TouchUp { get; set; }

        /// <summary>
        /// Is plc insert coupled
        /// </summary>
        public bool CopyWithPlcActive { get; set; }

        /// <summary>
        /// Gets the robot acceleration
        /// </summary>
        public virtual int GetAcceleration
        {
            get
            {
                // Acceleration from the "acc" field. Being virtual, a subclass can supply a
                // different field or default.
                IntInlineFormField field = GetField("acc") as IntInlineFormField;

                if (field != null)
                {
                    return field.Value;
                }

                return -1;
            }
        }

        /// <summary>
        /// Gets the end velocity
        /// </summary>
        public virtual int GetEndVelocity
        {
            get
            {
                // End velocity from the "ve" field. CanCloseInlineForm treats a value of 0 as the
                // signal to check the switch points of the child folds.
                IntInlineFormField field = GetField("ve") as IntInlineFormField;

                if (field != null)
                {
                    return field.Value;
                }

                return -1;
            }
        }

        /// <summary>
        /// Gets the path velocity
        /// </summary>
        public virtual int GetPathVelocity
        {
            get
            {
                // Path velocity from the "vb" field. GetChangedValues later renames the changed
                // value to ptp.vb or cp.vb depending on the movement type.
                IntInlineFormField field = GetField("vb") as IntInlineFormField;

                if (field != null)
                {
                    return field.Value;
                }

                return -1;
            }
        }

        public virtual int GetPlcTrigger
        {
            get
            {
                // Trigger number from the "spstrig" field, or -1 when the form has no such integer
                // field.
                IntInlineFormField field = GetField("spstrig") as IntInlineFormField;

                if (field != null)
                {
                    return field.Value;
                }

                return -1;
            }
        }

        /// <summary>
        /// True only when the current type is one of CIR, KCIR or SCIR and the type recorded at
        /// opening was none of them. Example: opened as LIN and switched to KCIR gives true; opened
        /// as CIR and switched to SCIR gives false.
        /// </summary>
        public bool ChangedFromDefaultToCirMovement
        {
            get
            {
                if (this.MovementType == MovementTypes.CIR 
                    || this.MovementType == MovementTypes.KCIR 
                    || this.MovementType == MovementTypes.SCIR)
                {
                    if (this.WhenOpenMovementType != MovementTypes.CIR
                        && this.WhenOpenMovementType != MovementTypes.KCIR
                        && this.WhenOpenMovementType != MovementTypes.SCIR)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Gets the movementtype when the file was opend
        /// </summary>
        protected MovementTypes WhenOpenMovementType { get; set; }

        /// <summary>
        /// Reset to false each time the form is displayed. It is set from the keep-coordinates
        /// dialog in CheckDoKeepPosition. While true, GetChangedValues adds "keepposition"="true",
        /// which OnBlockChange later reads back to repeat the same choice without a dialog.
        /// </summary>
        private bool KeepPositionActive { get; set; }

        #endregion

        #region event subscribtion

        /// <summary>
        /// Command callback registered in CreateSoftkeyBar for both the "TouchUp" command and the
        /// target-point command. It reads this.TouchUp when the key is pressed, so it reaches
        /// whichever touch-up object belongs to the current movement type.
        /// </summary>
        internal void OnTouchUpEndPoint(object[] args)
        {
            this.TouchUp.OnTouchUpEndPoint(args);
        }

        /// <summary>
        /// Callback for the help-point command. Only circular behaviors show the soft key bar that
        /// carries it (see SetSoftKeyBars).
        /// </summary>
        internal void OnTouchUpHelpPoint(object[] args)
        {
            this.TouchUp.OnTouchUpHelpPoint(args);
        }

        /// <summary>
        /// Save values to globale cache 
        /// </summary>
        internal override void SaveValuesToGlobalCache()
        {
            // use last used movement as starting point for next time it is shown
            // do not save value of SUCHEN because then no movement is shown 
            if (this.MovementType != MovementTypes.SUCHEN)
            {
                // InitMovementType reads this cache entry back as its last fallback when no
                // variant comes from the open request.
                GlobalCache.AddOrChange("lastusedmovement", this.MovementType);
            }

            // Runs for every movement type, including SUCHEN, which is only kept out of the cache
            // entry.
            Fields.SaveParameter();
        }

        /// <summary>
        /// Event method for combo box field OnChange
        /// </summary>
        /// <param name="childBase">The field</param>
        /// <param name="oldValue">The value before change</param>
        /// <param name="newValue">The value after changed</param>
        internal void OnChangedMovementType(ChildBase childBase, string oldValue, string newValue)
        {
            // The servo-gun restriction applies only when an existing fold is modified. Returning
            // here leaves MovementType, the variant and the form exactly as they were.
            if (this.OpenReason.OpenAction == OpenActions.Modify)
            {
                if (!this.CheckServoGunMovementChangeAllowed(newValue))
                {
                    return;
                }
            }

            // set also corresponding enum value for single methods in this class
            this.MovementType = Functions.ConvertToMovementType(newValue);
            // The provider's variant and command are updated before SetBehavior, so the new
            // behavior object and the code generated later match the chosen type.
            Functions.SetVariant(this, newValue);
            Functions.SetCommand(this, "MOVE8");
            this.SetBehavior();

            // Called while the old Fields object still exists, before ClearAll and Fields.Clear
            // discard it.
            this.Fields.SetInlineFormParameter();
            // Refresh stays suspended from here until ResumeRefreshInlineForm at the end, so the
            // form is not redrawn while it is half cleared and half rebuilt.
            this.InlineFormGenerator.SuspendRefreshInlineForm();

            // clear everything before we generate a new form
            this.InlineFormGenerator.ClearAll();
            this.Fields.Clear();
            this.GenerateFold();

            // The touch-up object is recreated after GenerateFold because spline types need
            // TouchUpSpl and the others need TouchUp.
            this.TouchUp = this.GetTouchUp();
            // Shows the help-point bar or the plain bar according to NeedsHelpPoint of the
            // behavior chosen above.
            this.SetSoftKeyBars();
            // The rebuilt fields start enabled, so the end-velocity or exact-positioning field
            // must be disabled again if a wait command was found on opening.
            this.CheckEndVelocityByMovementChange(newValue);
            this.InlineFormGenerator.ResumeRefreshInlineForm();
        }

        #endregion

        #region methods

        /// <summary>
        /// Gets called, when user wants to exit inline form
        /// </summary>
        /// <returns>Success</returns>
        protected override bool CanCloseInlineForm()
        {
            // Pending input is committed first, so both the error list and the changed values
            // include what the user typed last.
            this.InlineFormGenerator.UpdatePendingInputs();

            // check inlineform validation
            // first check inlineformgenerate errors
            if (this.InlineFormGenerator.GetErrorsOfInlineform().Count > 0)
            {
                // if errors exist, present error messages and  do not close inlineform
                return this.InlineFormGenerator.CheckInlineformForErrorsAndWriteMessage(this.Messages);
            }

            // "Vwbasis.Move" is present only when the movement-type combo box was changed.
            InlineFormParameters changedValues = this.InlineFormGenerator.GetChangedValues();

            if (changedValues.ContainsKey("Vwbasis.Move"))
            {
                // For Modify or TransformMovementCommand, when the new type is a single spline
                // variant, a servo-gun or weave child in the original fold blocks closing, and a
                // message names which one.
                if ((this.OpenReason.OpenAction == OpenActions.Modify || this.OpenReason.OpenAction == OpenActions.TransformMovementCommand) && Functions.IsSingleSplineVariant(this.MovementType, this.ProviderCommand))
                {
                    string fold = this.Module.FoldModel.GetFoldByLineNumber(this.Module.LineCursorWasOnOpening).Text;

                    if (IlfFunctions.ChildsContainCheck(fold, LogicTypes.SERVOGUN))
                    {
                        this.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#NoServoGunAtSplineSingleMovement");
                        return false;
                    }

                    if (IlfFunctions.ChildsContainCheck(fold, LogicTypes.WEAV))
                    {
                        this.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#NoWeavAtSplineSingleMovement");
                        return false;
                    }
                }
            }

            // Enters when any of these holds, each only outside OpenActions.Trigger: ve changed
            // and the end velocity is now 0; genau changed and the end velocity is 0; the type
            // became PTP, SPTP or KPTP from another type. Example: a LIN fold with ve 50 switched
            // to PTP is checked even though ve itself did not change.
            if ((changedValues.ContainsKey("ve") && this.GetEndVelocity == 0 && this.OpenReason.OpenAction != OpenActions.Trigger) ||
                ((this.MovementType == MovementTypes.PTP && this.WhenOpenMovementType != MovementTypes.PTP && this.OpenReason.OpenAction != OpenActions.Trigger)) ||
                (this.MovementType == MovementTypes.SPTP && this.WhenOpenMovementType != MovementTypes.SPTP && this.OpenReason.OpenAction != OpenActions.Trigger) ||
                ((changedValues.ContainsKey("genau") && this.GetEndVelocity == 0 && this.OpenReason.OpenAction != OpenActions.Trigger) ||
                (this.MovementType == MovementTypes.KPTP && this.WhenOpenMovementType != MovementTypes.KPTP && this.OpenReason.OpenAction != OpenActions.Trigger)))
            {
                // Checks the original fold text against the new movement type and the current end
                // velocity, read through GetEndVelocity, which may be -1 when no "ve" field
                // exists.
                if (IlfFunctions.ChildsContainInvalidBsSwitchPointValue(
                    this.Module.FoldModel.GetFoldByLineNumber(this.Module.LineCursorWasOnOpening).Text,
                    this.MovementType,
                    this.GetEndVelocity))
                {
                    // Yes rewrites the invalid switch points in the child folds. Any other answer
                    // keeps the form open by returning false.
                    if (MessageHelper.DlgBsSwitchPointValueInvalid() == MessageBoxButtons.Yes)
                    {
                        IlfFunctions.ReplaceWrongBsSwitchPointValues(this.ChildFolds, this.MovementType, this.Module, this.Messages, this.InlineFormBehavior.PointName.GetName, this.MessageHelper);
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            // The two false arguments mean the dialog is shown. When keepPositionDone is set, the
            // dialog decided the result, and the implicit touch-up below is skipped.
            bool keepPositionResult = this.CheckDoKeepPosition(out bool keepPositionDone, false, false);

            if (keepPositionDone)
            {
                return keepPositionResult;
            }

            // The touch-up object may refuse closing here, before any tool or base number is read.
            if (!this.TouchUp.CheckImplicitTouchUpCondition())
            {
                return false;
            }

            // Tool and base are -1 when their fields are missing, and they are passed to the
            // jogging check in that form.
            int tool = this.GetToolNumber;

            int bas = this.GetBaseNumber;

            // does user want implicit touch up
            if (this.TouchUp.NeedsTargetPointTouchUp())
            {
                // do jogging logic
                if (this.TouchUp.Jogging.CanTouchUpLogic(tool, bas))
                {
                    // if there was success, save changed values
                    this.TouchUp.DoTouchTarget();
                    // The target point is stored only after CanTouchUpLogic succeeded for this
                    // tool and base pair.
                    return true;
                }
                else
                {
                    // if errors existed return to module
                    return false;
                }
            }

            // No implicit touch-up is needed, so the form closes with its edited values.
            return true;
        }

        /// <summary>
        /// Both checks may show their own messages through this.Messages. The first one that fails
        /// cancels the copy.
        /// </summary>
        protected override EditAnswers CanCopy(InlineFormParameters foldParams)
        {
            if (!IlfFunctions.CheckCanCopyMovementInlineformWithJumpOrLabel(this.Module, this.Messages))
            {
                return EditAnswers.Canceled;
            }

            if (!IlfFunctions.IsCompleteBlockCopied(this.Module, this.Messages))
            {
                return EditAnswers.Canceled;
            }

            return EditAnswers.OK;
        }

        protected override EditAnswers CanDelete(InlineFormParameters parameters)
        {
            // A delete without an explicit operation uses EditOperations.None.
            return this.CanDelete(parameters, EditOperations.None);
        }

        protected override EditAnswers CanDelete(InlineFormParameters parameters, EditOperations operation)
        {
            // Starts from the answer already stored in the service. When a selection exists but
            // does not start on this fold, that earlier answer is returned unchanged.
            this.canDeleteEditAnswers = IlfService.CanDeleteAnswer;

            // With a selection, only the fold at the selection's start line is asked, and only if
            // its start line contains parameters["line"]. That answer is stored in IlfService, so
            // later folds in the same selection reuse it without asking again.
            if (this.Module.SelectionSpan.HasContent)
            {
                if (this.Module.FoldModel.GetFoldByLineNumber(this.Module.SelectionSpan.StartLine).StartLine.Text.Contains(parameters["line"]))
                {
                    this.canDeleteEditAnswers = IlfFunctions.CanDeleteInlineform(operation, this.Module, this.Messages);
                    this.IlfService.CanDeleteAnswer = this.canDeleteEditAnswers;
                }
            }
            else
            {
                // Without a selection, the answer is computed directly and not stored in the
                // service.
                this.canDeleteEditAnswers = IlfFunctions.CanDeleteInlineform(operation, this.Module, this.Messages);
            }

            return this.canDeleteEditAnswers;
        }

        /// <summary>
        /// Block changes are always allowed for movements.
        /// </summary>
        protected override bool CanDoBlockChange(InlineFormParameters parameters)
        {
            return true;
        }

        /// <summary>
        /// Gets called, to check if it is allowed to open inline form
        /// </summary>
        /// <returns>Success</returns>
        protected override bool CanOpenInlineForm()
        {
            // Opening is decided entirely by the position checks in CanOpenOnCurrentPosition.
            return this.CanOpenOnCurrentPosition();
        }

        protected override EditAnswers CanPaste(InlineFormParameters parameters, IPasteBuffer pasteBuffer)
        {
            // MiniProfiler instances time the enclosed block; each is closed by its using
            // statement.
            using (new MiniProfiler("MovementBase.CanPaste"))
            {
                // A refused position also clears CanPasteBlock. OnChildChanged reads that flag to
                // decide whether a pasted child must be regenerated.
                if (!this.CanOpenInlineForm())
                {
                    this.IlfService.CanPasteBlock = false;
                    return EditAnswers.Canceled;
                }

                if (this.OpenReason.OpenAction == OpenActions.Paste)
                {
                    // While the program is selected, a paste buffer whose text has "%CCONTROL"
                    // followed, after optional whitespace, by "%VJUMP" or "%VLABEL" is refused.
                    if (this.Module.IsProgramSelected && Regex.IsMatch(pasteBuffer.EditedString, "%CCONTROL\\s*(%VJUMP|%VLABEL)"))
                    {
                        this.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#InstructionNotAllowedFileSelected");
                        return EditAnswers.Canceled;
                    }
                }

                return EditAnswers.OK;
            }
        }

        /// <summary>
        /// Creates infosoftkeybar and add it to the list
        /// </summary>
        protected virtual void CreateSoftkeyBar()
        {
            // The IsCommandExisting guards stop repeated calls from adding the same commands and
            // soft key bars twice.
            if (this.Commands.IsCommandExisting("TouchUp") == false)
            {
                this.Commands.AddCommand("TouchUp", "VwInlineForms#TouchUp", this.OnTouchUpEndPoint);
                this.SoftKeyBars.AddSoftKeyBar("Movement.TouchUpSoftKeyBar", null, null, null, null, "TouchUp");
            }

            // The help and target commands are added together, and only when neither exists yet.
            // SetSoftKeyBars shows the bar named here for behaviors that need a help point.
            if (this.Commands.IsCommandExisting("Movement.TouchUpHelpPointCommand") == false && this.Commands.IsCommandExisting("Movement.TouchUpTargetPointCommand") == false)
            {
                this.Commands.AddCommand("Movement.TouchUpHelpPointCommand", "VwInlineForms#TouchUpHelp", this.OnTouchUpHelpPoint);
                this.Commands.AddCommand("Movement.TouchUpTargetPointCommand", "VwInlineForms#TouchUpEndPoint", this.OnTouchUpEndPoint);
                this.SoftKeyBars.AddSoftKeyBar("Movement.TouchUpHelpTargeSoftKeyBar", null, null, null, "Movement.TouchUpHelpPointCommand", "Movement.TouchUpTargetPointCommand");
            }
        }

        /// <summary>
        /// Generates the fold
        /// </summary>
        protected virtual void GenerateFold()
        {
            // Fold at the line the cursor was on when the form opened. It can be null, for example
            // when a new command is inserted.
            FoldModelFold foldModelFold = this.Module.FoldModel.GetFoldByLineNumber(this.Module.LineCursorWasOnOpening);

            // The servo-gun movement list is used only when an existing fold with a servo-gun
            // child is modified or transformed. Every other case, including a null fold, gets the
            // default list.
            if (foldModelFold != null && IlfFunctions.ExistAnyServoGunCommandAsChild(foldModelFold.Text))
            {
                if (this.OpenReason.OpenAction == OpenActions.Modify || this.OpenReason.OpenAction == OpenActions.TransformMovementCommand)
                {
                    // generate movement fields
                    FieldGenerator.GetServoGunMovementList(this.InlineFormGenerator, this.MovementType, this.OnChangedMovementType);
                }
                else
                {
                    // generate movement fields
                    FieldGenerator.GetDefaultMovementList(this.InlineFormGenerator, this.MovementType, this.OnChangedMovementType);
                }
            }
            else
            {
                // generate movement fields
                FieldGenerator.GetDefaultMovementList(this.InlineFormGenerator, this.MovementType, this.OnChangedMovementType);
            }

            // Fields is rebuilt from scratch on each call, so field state from an earlier
            // GenerateFold is not kept. The configured fields then depend on the current
            // MovementType.
            this.Fields = new Fields.Fields(this.InlineFormGenerator, this.Parameters, this.GlobalCache);

            // add configured fields to form
            this.Fields.AddConfiguredFields(this.MovementType);

            // Must run after Fields exists, because it looks up the "robwzg" and "base" entries.
            this.SetMaxToolAndBase();
        }

        /// <summary>
        /// Splitting on both CR and LF with RemoveEmptyEntries normalizes line breaks and drops
        /// blank lines before the generator sees them. The point, help-point and both trigger
        /// numbers come from InlineFormBehavior. On failure the method returns false at once; on
        /// success only foldStr is stripped of empty lines.
        /// </summary>
        protected bool GenerateFoldKrl(out string foldStr, out string triggerStr, out string secondTriggerStr, string krl)
        {
            // split KRL
            string[] foldArray = krl.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);

            if (!KrlCodeGenerator.GenerateFoldKrl(this.Module.FileName, foldArray, this.InlineFormBehavior.PointIndex, this.InlineFormBehavior.HelpPointIndex, this.InlineFormBehavior.TriggerNumber, this.InlineFormBehavior.SecondTriggerNumber, out foldStr, out triggerStr, out secondTriggerStr))
            {
                return false;
            }

            foldStr = Functions.RemoveEmptyLines(foldStr);

            return true;
        }

        /// <summary>
        /// Generate fold string
        /// </summary>
        /// <param name="foldStr">The generated fold string</param>
        /// <param name="triggerStr">The generated plc_trigger string or empty if no plc trigger is set</param>
        /// <param name="secondTriggerStr">The generated second plc_trigger string or empty</param>
        /// <param name="krl">Provided KRL</param>
        /// <returns>Success of operation</returns>
        protected virtual bool GenerateKrl(out string foldStr, out string triggerStr, out string secondTriggerStr, string krl, bool generateWithChilds = true)
        {
            // split KRL
            string[] foldArray;
            // A new insertion (empty text or OpenActions.Trigger) gets a two-line array. Element 0
            // is filled with the header below and element 1 is ";ENDFOLD", so the new fold has no
            // children. Otherwise the existing fold lines are kept and only the first line is
            // replaced.
            if (string.IsNullOrEmpty(krl) || this.OpenReason.OpenAction == OpenActions.Trigger)
            {
                foldArray = new string[2];
                foldArray[1] = ";ENDFOLD";
            }
            else
            {
                foldArray = krl.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
            }

            // get the complete fold string
            string foldString = this.Fields.GetFoldString;

            // Element 0 becomes the fold header: ";FOLD", the movement type and the trimmed fold
            // string, then the fixed parameter block with the type as variant, the params string
            // and the point and trigger parameters. The doubled braces produce a literal "{P}".
            string paramsString = this.Fields.GetParamsString;

            // get the point additions
            foldArray[0] = string.Format(CultureInfo.InvariantCulture, ";FOLD {0} {1};%{{P}}%MKUKATPVW,%CMOVE,%V{0},%P {2}{3}", this.MovementType, foldString.Trim(), paramsString, this.InlineFormBehavior.GetPointAndTriggerParameter());

            // Without children, only the new header and ";ENDFOLD" are passed on, so the existing
            // child folds are dropped. The Trigger case is excluded because its array already has
            // no children.
            if (!generateWithChilds && this.OpenReason.OpenAction != OpenActions.Trigger)
            {
                StringBuilder stringBuilder = new StringBuilder();
                
                stringBuilder.AppendLine(foldArray[0]);
                stringBuilder.Append(";ENDFOLD");
                
                return this.GenerateFoldKrl(out foldStr, out triggerStr, out secondTriggerStr, stringBuilder.ToString());
            }
            
            // The lines are joined with CRLF and split again in GenerateFoldKrl.
            return this.GenerateFoldKrl(out foldStr, out triggerStr, out secondTriggerStr, string.Join("\r\n", foldArray));
        }

        /// <summary>
        /// Generate fold string
        /// </summary>
        /// <param name="foldStr">The generated fold string</param>
        /// <param name="triggerStr">The generated plc_trigger string or empty if no plc trigger is set</param>
        /// <param name="secondTriggerStr">The generated second plc_trigger string or empty</param>
        /// <param name="pasteBuffer">Provided paste buffer</param>
        /// <returns>Success of operation</returns>
        protected virtual bool GenerateKrlFromPaste(out string foldStr, out string triggerStr, out string secondTriggerStr, string pasteBuffer, bool generateWithChilds = true)
        {
            // Builds the same header as GenerateKrl. The child folds come from the fold found in
            // the paste buffer, not from the module. OnPaste passes CopyWithPlcActive as
            // generateWithChilds, so children are copied only in that mode.
            StringBuilder totalString = new StringBuilder();

            string foldString = this.Fields.GetFoldString;

            string paramsString = this.Fields.GetParamsString;

            // get the point additions
            totalString.AppendLine(string.Format(CultureInfo.InvariantCulture, ";FOLD {0} {1};%{{P}}%MKUKATPVW,%CMOVE,%V{0},%P {2}{3}", this.MovementType, foldString.Trim(), paramsString, this.InlineFormBehavior.GetPointAndTriggerParameter()));

            if (this.OpenReason.OpenAction != OpenActions.Trigger && generateWithChilds)
            {
                // Only direct children are copied; each one's Text brings its nested lines with
                // it. ToArray takes a snapshot before iterating.
                foreach (FoldModelFold childFold in IlfFunctions.GetCurrentFoldFromPasteBuffer(this.Parameters, pasteBuffer).DirectChildFolds.ToArray())
                {
                    totalString.AppendLine(childFold.Text);
                }
            }

            // The closing line is always added, even when no children were copied.
            totalString.Append(";ENDFOLD");

            string krl = totalString.ToString();
            return this.GenerateFoldKrl(out foldStr, out triggerStr, out secondTriggerStr, krl);
        }

        /// <summary>
        /// Returns the generator's changed values reordered: "Vwbasis.Move" first, then vb renamed
        /// to ptp.vb for PTP, KPTP and SPTP or to cp.vb otherwise, then every other entry. Example:
        /// LIN with {vb: "2", Vwbasis.Move: "LIN"} gives {Vwbasis.Move: "LIN", cp.vb: "2"}.
        /// </summary>
        protected override InlineFormParameters GetChangedValues()
        {
            InlineFormParameters changedValues = this.InlineFormGenerator.GetChangedValues();
            InlineFormParameters sortedParameter = new InlineFormParameters();

            if (changedValues.ContainsKey("Vwbasis.Move"))
            {
                sortedParameter.AddOrChange("Vwbasis.Move", changedValues["Vwbasis.Move"]);
                changedValues.Remove("Vwbasis.Move");
            }

            if (changedValues.ContainsKey("vb"))
            {
                if (this.MovementType == MovementTypes.PTP || this.MovementType == MovementTypes.KPTP || this.MovementType == MovementTypes.SPTP)
                {
                    sortedParameter.AddOrChange("ptp.vb", changedValues["vb"]);
                }
                else
                {
                    sortedParameter.AddOrChange("cp.vb", changedValues["vb"]);
                }

                changedValues.Remove("vb");
            }

            // Added to changedValues after "vb" and "Vwbasis.Move" were removed, so it ends up
            // among the remaining entries copied below.
            if (this.KeepPositionActive)
            {
                changedValues.AddOrChange("keepposition", "true");
            }

            foreach (KeyValuePair<string, string> entry in changedValues)
            {
                sortedParameter.AddOrChange(entry.Key, entry.Value);
            }

            // The same instance that came from the generator is cleared and refilled from
            // sortedParameter, so the caller gets that object back, now holding the new order.
            changedValues.Clear();
           
            foreach (KeyValuePair<string, string> entry in sortedParameter)
            {
                changedValues.AddOrChange(entry.Key, entry.Value);
            }

            return changedValues;
        }

        /// <summary>
        /// Inits the movementtype from command
        /// </summary>
        protected virtual void InitMovementType()
        {
            // set default PTP
            this.MovementType = MovementTypes.PTP;

            // if inlineform is opened via modify (or paste) use given variant
            if (this.OpenReason.OpenAction == OpenActions.TransformMovementCommand && this.Parameters.ContainsKey("variant"))
            {
                // Sources in order of priority: "variant" for TransformMovementCommand; then
                // ProviderVariant, if it converts to a movement type; then "IlfVariant"; then the
                // cached last-used type. PTP stays only when none of these applies.
                this.MovementType = Functions.ConvertToMovementType(this.Parameters["variant"]);
            }
            else if (!string.IsNullOrEmpty(this.ProviderVariant) && Functions.CanConvertToMovementType(this.ProviderVariant))
            {
                this.MovementType = Functions.ConvertToMovementType(this.ProviderVariant);
            }
            else if (this.Parameters.ContainsKey("IlfVariant"))
            {
                this.MovementType = Functions.ConvertToMovementType(this.Parameters["IlfVariant"]);
            }
            else if (this.GlobalCache.ContainsKey("lastusedmovement"))
            {
                this.MovementType = this.GlobalCache.GetValue<MovementTypes>("lastusedmovement");
            }

            // The variant is synced with the chosen type. WhenOpenMovementType records it, so
            // ChangedFromDefaultToCirMovement and the PTP, SPTP and KPTP checks in
            // CanCloseInlineForm compare against the type at opening.
            Functions.SetVariant(this, this.MovementType.ToString());
            this.WhenOpenMovementType = this.MovementType;
        }

        /// <summary>
        /// Applies a block change to one point. The form is rebuilt from that point's parameters,
        /// only the really changed values are applied and redeclared, and the regenerated fold is
        /// written through WriteKrl. The start and end flags are stored for
        /// DoBlockChangeByOldMotion.
        /// </summary>
        protected override void OnBlockChange(InlineFormParameters parametersOfChangedPoint, InlineFormParameters parameters, InlineFormParameters changedParameters, bool isStart = false, bool isEnde = false)
        {
            this.blockStart = isStart;
            this.blockEnd = isEnde;

            //// the params for the current point need to get replaced to the parameters in the
            //// parametersOfChangedPoint so we can generate our point_data and _d variables
            this.InlineFormGenerator.SuspendRefreshInlineForm();
            // Initialize uses the changed point's own parameters, so Parameters, MovementType and
            // behavior describe that point and not the one the block change started from.
            this.Initialize(parametersOfChangedPoint);

            //// check changed values if there is a stop and if there is wait command
            InlineFormParameters deletedVeParams = this.CheckChangedValues(changedParameters);

            //// clear and regenerate the form
            this.GenerateFold();
            // Fields were rebuilt by GenerateFold just above, so the filtered changes are copied
            // into them before the code is generated.
            this.TouchUp = this.GetTouchUp();

            //// set changed values to the fields
            this.SetChangedFieldParameters(deletedVeParams);

            // Returns the text of the fold at the cursor, with switch points already rewritten
            // when the new ve or genau makes them invalid. That text is the source passed to
            // GenerateKrl below.
            string triggerStr = this.CheckTriggerSwitchPoint(deletedVeParams);

            bool keepPositionDone;
            // The flag is read before RemoveKeeppositionParam strips it. It replaces the dialog:
            // true keeps the robot position, false keeps the coordinates.
            bool coordinatesMaintained = deletedVeParams.ContainsKey("keepposition") && Functions.ConvertToBool(deletedVeParams["keepposition"]);
            deletedVeParams = IlfFunctions.RemoveKeeppositionParam(deletedVeParams);
            // Only the side effects matter here; the return value and keepPositionDone are not
            // used.
            this.CheckDoKeepPosition(out keepPositionDone, true, coordinatesMaintained);

            //// redeclare only the changed values, everything else is already given to us
            this.RedeclareChangedParams(deletedVeParams);

            string foldStr, secondTriggerStr, plcTrigger;
            // GenerateKrl is given the fold text from CheckTriggerSwitchPoint. A fold is written
            // and logged only when generation succeeds.
            if (this.GenerateKrl(out foldStr, out secondTriggerStr, out plcTrigger, triggerStr))
            {
                this.WriteKrl(foldStr);
                this.LogChanges(deletedVeParams, this.Parameters);
            }
        }

        /// <summary>
        /// Regenerates a movement fold after one of its children changed or after children were
        /// pasted into it. Pasted blocks are spliced into the fold text, wait-command rules are
        /// applied, and the next free trigger numbers are advanced. The fold is replaced in the
        /// module while the cursor line is kept.
        /// </summary>
        protected override HandleChildChanged OnChildChanged(FoldParamsParser parameters, InlineFormParameters changedChildParameters)
        {
            // save cursor position
            int lineCursorState = this.Module.LineCursorIsOn;
                
            // A pasted child is acknowledged without regenerating when block paste is not allowed
            // and the stored delete answer is not Cancel.
            if (this.WasChildPasted(parameters) && !this.IlfService.CanPasteBlock && this.canDeleteEditAnswers != EditAnswers.Cancel)
            {
                return HandleChildChanged.OK;
            }

            // get the fold
            if (!parameters.ContainsKey("FoldLineNumber"))
            {
                return HandleChildChanged.Unhandled;
            }

            // int.Parse throws if "FoldLineNumber" is not an integer. A number with no fold behind
            // it returns Unhandled.
            FoldModelFold fold = this.Module.FoldModel.GetFoldByLineNumber(int.Parse(parameters["FoldLineNumber"], CultureInfo.InvariantCulture));
            if (fold == null)
            {
                return HandleChildChanged.Unhandled;
            }

            this.Initialize(parameters);

            // After Initialize, a missing "IlfVariant" throws instead of generating a fold without
            // a variant.
            if (!this.Parameters.ContainsKey("IlfVariant"))
            {
                throw new Exception("Ilf variant not found");
            }

            bool tmpBlockCopyInList = false;
            
            // The fold's start line begins the rebuilt text; the children and the end line are
            // appended below.
            string foldText = fold.StartLine.Text + Environment.NewLine;
            
            // The splice happens only for a paste under Modify once the service reports the block
            // as finished. Otherwise the fold's text is used as it stands.
            if (this.WasChildPasted(parameters) && this.IlfService.IsBlockFinished)
            {
                // Copy or paste multiple child inlineforms
                foreach (FoldModelFold childFold in fold.DirectChildFolds)
                {
                    // The pasted block is spliced in once, before the first child whose start line
                    // lies after LineToPasteBlockAfter; if no child lies after it, the pasted
                    // block is added after the last child.
                    if (!tmpBlockCopyInList && childFold.StartLine.LineNumber > this.IlfService.LineToPasteBlockAfter)
                    {
                        tmpBlockCopyInList = true;
                        foreach (string str in this.IlfService.InlineFormList)
                        {
                            foldText = foldText + str + Environment.NewLine;
                        }
                    }

                    foldText = foldText + childFold.Text + Environment.NewLine;
                }

                if (!tmpBlockCopyInList)
                {
                    foreach (string str in this.IlfService.InlineFormList)
                    {
                        foldText = foldText + str + Environment.NewLine;
                    }
                }

                // The original end line closes the rebuilt fold.
                foldText += fold.EndLine.Text;
            }
            else
            {
                // Block change
                foldText = fold.Text;
            }

            // The service's list is reset after it was consumed, in both branches, so the next
            // paste starts with an empty list.
            this.IlfService.InitializeInlineFormList();
            // Applies the wait-command rule (see GetFoldAfterInsertOfWaitCommand) before the text
            // goes to the generator.
            foldText = this.GetFoldAfterInsertOfWaitCommand(foldText);

            // generate KRL
            string foldStr, triggerStr, secondTriggerStr;
            if (this.GenerateFoldKrl(out foldStr, out triggerStr, out secondTriggerStr, foldText))
            {
                // check if trigger with unused nexxt free variable
                if (int.Parse(parameters[this.InlineFormBehavior.TriggerParameterName], CultureInfo.InvariantCulture) % 100000 == -1 && !string.IsNullOrEmpty(triggerStr))
                {
                    this.SetNextFreeSpsVariable(this.InlineFormBehavior.TriggerNumber + 1);
                }

                if (!string.IsNullOrEmpty(secondTriggerStr))
                {
                    // The second trigger advances the counter only if it is at or above the value
                    // noted on opening. Example: NextFreeSpsOnOpen 10 with second trigger 12 sets
                    // 13; a second trigger of 5 leaves the counter alone.
                    int secondSpsNumber = this.InlineFormBehavior.SecondTriggerNumber;
                    if (secondSpsNumber >= this.InlineFormBehavior.NextFreeSpsOnOpen)
                    {
                        this.SetNextFreeSpsVariable(secondSpsNumber + 1);
                    }
                }

                // replace child fold with new KRL
                this.Module.Replace(fold, foldStr);

                // restore cursor state
                this.Module.LineCursorIsOn = lineCursorState;

                // Both trigger strings are passed. Outside Paste, an empty string is ignored by
                // ChangeTriggerContent.
                this.ChangeTriggerContent(triggerStr);
                this.ChangeTriggerContent(secondTriggerStr);
                return HandleChildChanged.OK;
            }

            return HandleChildChanged.Failed;
        }

        /// <summary>
        /// Called when moving control is closed 
        /// </summary>
        /// <param name="accept">Indicates if user allowed exit</param>
        protected override void OnCloseInlineForm(bool accept)
        {
            // The base class closes first. Code is generated only when the user accepted the form.
            base.OnCloseInlineForm(accept);

            if (accept)
            {
                // Changed target and help points are redeclared before the fold text is generated.
                this.SetChangedParameters();

                string foldStr, triggerStr, secondTriggerStr;
                // Stays empty when no fold exists at the opening line, so GenerateKrl builds a new
                // header with ";ENDFOLD" and no children.
                string currentFold = string.Empty;

                FoldModelFold foldModelFold = this.Module.FoldModel.GetFoldByLineNumber(this.Module.LineCursorWasOnOpening);
                if (foldModelFold != null)
                {
                    currentFold = foldModelFold.Text;
                }

                if (this.GenerateKrl(out foldStr, out triggerStr, out secondTriggerStr, currentFold))
                {
                    // check if there is new KRL at all
                    if (this.NeedCodeGeneration(currentFold, foldStr))
                    {
                        this.WriteKrl(foldStr);

                        // if new trigger added, also write an SPS.SUB
                        this.ChangeTriggerContent(triggerStr);
                        this.ChangeTriggerContent(secondTriggerStr);

                        // keepposition is an internal flag, so it is removed before the changes
                        // are logged.
                        this.LogChanges(IlfFunctions.RemoveKeeppositionParam(this.InlineFormGenerator.GetChangedValues()), this.Parameters, foldStr);
                    }
                }
            }
        }

        /// <summary>
        /// Called when current control has changed
        /// </summary>
        /// <param name="o">Sender.</param>
        /// <param name="currentFieldIndexChangedEventArgs">Provides information about the new field index.</param>
        protected override void OnCurrentFieldIndexChanged(object o, CurrentFieldIndexChangedEventArgs currentFieldIndexChangedEventArgs)
        {
        }

        protected override void OnDelete(InlineFormParameters parameters)
        {
            // The helper is built before the deletion below, and its LineDeleteDict supplies the
            // trigger commands that are logged after it.
            this.delHelper = new FoldHelper(this.Module, this.Variables, true);

            // A stored Cancel answer only writes a delete log entry; the inline form and its
            // variables are not removed.
            if (this.canDeleteEditAnswers == EditAnswers.Cancel)
            {
                this.MessageHelper.LogDelete(this.Module, this.delHelper, this.Variables);
            }
            else
            {
                // Removes the inline form through the shared helper, using the provider's
                // variables, module, editor and code generator.
                IlfFunctions.OnDeleteInlineform(this.Variables, this.Module, this.XEditor, this.KrlCodeGenerator);

                // log all SPSes which are deleted
                foreach (KeyValuePair<int, LogOutputLine> kvp in this.delHelper.LineDeleteDict)
                {
                    this.MessageHelper.LogDeleteSpsCommand(this.Module.FileName, kvp.Key, kvp.Value);
                }
            }
        }

        /// <summary>
        /// Called when inlineform is opened.
        /// </summary>
        /// <param name="parameters">In parameters given to inlineform.</param>
        /// <param name="transferParameters">Out parameters which can be changed in inlineform.</param>
        /// <returns>Returns the WPF controls for the given technology</returns>
        protected override Control OnDisplayInlineForm(InlineFormParameters parameters, object[] transferParameters)
        {
            // Cleared on every display, so a keep-position choice from an earlier session does not
            // reach GetChangedValues.
            this.KeepPositionActive = false;
            this.Initialize(parameters);
            this.GenerateFold();

            this.TouchUp = this.GetTouchUp();

            // register fieldChanged event
            this.ActivateFieldChanged();

            this.SetSoftKeyBars();
            // Runs after the fields exist and records the wait-command variant used later by
            // OnChangedMovementType.
            this.CheckEndVelocity();

            // The WPF control is built from the fields generated above.
            return this.InlineFormGenerator.GenerateControl(string.Empty);
        }

        /// <summary>
        /// Called when extern touchup is done.
        /// </summary>
        /// <param name="parameters">Given current parameters.</param>
        protected override void OnExternalTouchUp(InlineFormParameters parameters)
        {
            // The work is done in DoExternalTouchUp, which also reinitializes the form from the
            // given parameters.
            this.DoExternalTouchUp(parameters);
        }

        /// <summary>
        /// Called when ilf is opend the first time
        /// </summary>
        protected override void OnFirstUsing()
        {
            // CorrectionActivated becomes true only when both BASE_CORR and TOOL_CORR are
            // declared. Both are then reset to all-zero frames.
            this.CorrectionActivated = false;
            if (this.Variables.IsVariableDeclared("BASE_CORR") && this.Variables.IsVariableDeclared("TOOL_CORR"))
            {
                this.Variables.SetVariable("BASE_CORR", "{FRAME: X 0.0, Y 0.0, Z 0.0, A 0.0, B 0.0, C 0.0}");
                this.Variables.SetVariable("TOOL_CORR", "{FRAME: X 0.0, Y 0.0, Z 0.0, A 0.0, B 0.0, C 0.0}");
                this.CorrectionActivated = true;
            }

            // The commands and soft key bars are created before the base class finishes its
            // first-use handling.
            this.CreateSoftkeyBar();
            base.OnFirstUsing();
        }

        /// <summary>
        /// Called when inlineform is pasted.
        /// </summary>
        /// <param name="parameters">Current inlineform parameters.</param>
        /// <param name="pasteBuffer">Paste buffer.</param>
        /// <param name="lineToPasteAfter">Current cursor line.</param>
        /// <returns>New Linenumber where cursor should be</returns>
        protected override int OnPaste(InlineFormParameters parameters, IPasteBuffer pasteBuffer, int lineToPasteAfter)
        {
            // Paste regenerates the fold from the pasted parameters. Children and triggers are
            // copied only in block insert mode. The result is stored in the service's
            // MovementInlineformList instead of being written into the module here.
            using (new MiniProfiler("MovementBase.OnPaste"))
            {
                // set general parameters we need, etc. points
                using (new MiniProfiler("MovementBase.OnPaste.Initialize"))
                {
                    // Parameters, type and behavior must exist before GenerateFold builds fields
                    // from them.
                    this.Initialize(parameters);
                }

                // generate fold, this will also take care to determine token length etc. for our variables
                using (new MiniProfiler("MovementBase.OnPaste.GenerateFold"))
                {
                    this.GenerateFold();
                }

                using (new MiniProfiler("MovementBase.OnPaste.ReadBlockInsertMode"))
                {
                    // The block insert mode read here decides whether child folds and trigger
                    // content are copied.
                    this.CopyWithPlcActive = Functions.ReadBlockInsertMode();
                }

                using (new MiniProfiler("MovementBase.OnPaste.TouchUp"))
                {
                    this.TouchUp = this.GetTouchUp();
                }

                using (new MiniProfiler("MovementBase.OnPaste.RedeclareChangedParams"))
                {
                    // Every pasted parameter counts as changed, so the target point (and the help
                    // point for circular types) is always redeclared when parameters exist.
                    this.RedeclareChangedParams(this.Parameters);
                }

                using (new MiniProfiler("MovementBase.OnPaste.RedeclarePositionsOnPaste"))
                {
                    // Writes the pasted point1 and point2 values into the module's data as E6POS
                    // points.
                    this.RedeclarePositionsOnPaste(this.Parameters);
                }

                using (new MiniProfiler("MovementBase.OnPaste.SetNextFreeVariable"))
                {
                    // Raises VW_NEXT_FREE past the pasted point indexes, so later new points do
                    // not reuse them.
                    this.SetNextFreeVariable();
                }

                using (new MiniProfiler("MovementBase.OnPaste.GenerateKrlFromPaste"))
                {
                    string foldStr, triggerStr, secondTriggerStr;
                    // CopyWithPlcActive doubles as generateWithChilds, so without the insert mode
                    // only the header and ";ENDFOLD" are produced.
                    if (this.GenerateKrlFromPaste(out foldStr, out triggerStr, out secondTriggerStr, pasteBuffer.EditedString, this.CopyWithPlcActive))
                    {
                        // save the foldStr in InlineFormList to generate this KRL automatically with OnChildChanged when new points will be pasted
                        List<string> inlineFormList = new List<string> { foldStr };
                        // Each pasted movement is added as a one-element list holding its
                        // generated fold.
                        this.IlfService.MovementInlineformList.Add(inlineFormList);

                        if (this.CopyWithPlcActive)
                        {
                            // The next free trigger counter is moved past the pasted trigger
                            // number before the trigger content is handed to the service.
                            this.SetNumberFromTriggerString(triggerStr, secondTriggerStr);

                            using (new MiniProfiler("MovementBase.OnPaste.ChangeTriggerContent"))
                            {
                                this.ChangeTriggerContent(triggerStr);
                                this.ChangeTriggerContent(secondTriggerStr);
                            }
                        }

                        using (new MiniProfiler("MovementBase.OnPaste.LogChanges"))
                        {
                            this.LogChanges(IlfFunctions.RemoveKeeppositionParam(this.InlineFormGenerator.GetChangedValues()), this.Parameters, foldStr);
                        }
                    }

                    // Returns the current cursor line whether or not generation succeeded.
                    return this.Module.LineCursorIsOn;
                }
            }
        }

        /// <summary>
        /// Sets the movetype dependent behavior handling
        /// </summary>
        protected virtual void SetBehavior()
        {
            // Straight and point-to-point types get BehaviorDefault, and the circular types get
            // BehaviorCirc. Any other type, for example SUCHEN, keeps the behavior object that was
            // already set.
            switch (this.MovementType)
            {
                case MovementTypes.PTP:
                case MovementTypes.KPTP:
                case MovementTypes.LIN:
                case MovementTypes.KLIN:
                case MovementTypes.SLIN:
                case MovementTypes.SPTP:
                    this.InlineFormBehavior = new BehaviorDefault(this);
                    break;

                case MovementTypes.CIR:
                case MovementTypes.KCIR:
                case MovementTypes.SCIR:
                    this.InlineFormBehavior = new BehaviorCirc(this);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Sets max tool and base value to maximum as determined by hardware.
        /// </summary>
        protected void SetMaxToolAndBase()
        {
            // The maxima are applied only when both the tool and base fields exist, and not for
            // Paste or TransformMovementCommand.
            if (this.Fields.ContainsKey("robwzg") && this.Fields.ContainsKey("base"))
            {
                if (this.OpenReason.OpenAction != OpenActions.Paste && this.OpenReason.OpenAction != OpenActions.TransformMovementCommand)
                {
                    InlineFormIntField toolField = (InlineFormIntField)this.Fields["robwzg"].Field;
                    InlineFormIntField baseField = (InlineFormIntField)this.Fields["base"].Field;

                    toolField.Max = this.MaxTool;
                    baseField.Max = this.MaxBase;
                }
            }
        }

        private ITouchUp GetTouchUp()
        {
            // SPTP, SLIN and SCIR use TouchUpSpl; every other type uses TouchUp.
            if (this.MovementType == MovementTypes.SPTP || this.MovementType == MovementTypes.SLIN || this.MovementType == MovementTypes.SCIR)
            {
                return new TouchUpSpl(this);
            }

            return new TouchUp(this);
        }

        /// <summary>
        /// Sets the next free trigger number from trigger string 
        /// </summary>
        /// <param name="triggerStr">trigger string</param>
        /// <param name="secondTriggerStr">second trigger string</param>
        private void SetNumberFromTriggerString(string triggerStr, string secondTriggerStr)
        {
            // The second trigger string is preferred when it is not empty. Example: a header
            // ";FOLD SPS_TRIG12 {H}" sets the counter to 13. With no match the group value is
            // empty and nothing changes.
            string pasteString = string.IsNullOrEmpty(secondTriggerStr) ? triggerStr : secondTriggerStr;
            var match = Triggerregex.Match(pasteString);
            if (match.Groups["trigger"] != null && !string.IsNullOrEmpty(match.Groups["trigger"].Value))
            {
                int pasteNumber = Functions.ConvertToInt(match.Groups["trigger"].Value);
                this.SetNextFreeSpsVariable(pasteNumber + 1);
            }
        }

        /// <summary>
        /// Decide if inlineform can be opend on current position
        /// </summary>
        /// <returns>Can open inlineform at current position</returns>
        private bool CanOpenOnCurrentPosition()
        {
            // Checks run in a fixed order and the first failure returns false, usually after a
            // message. During a paste that is not the start of a copy, the parent-closed and
            // add-allowed checks are skipped, so result keeps its previous true value.
            FoldHelper foldHelper;
            using (new MiniProfiler("MovementBase.CanPaste.NewFoldHelper "))
            {
                foldHelper = new FoldHelper(this.Module, this.Variables, false);
            }

            bool result;
            using (new MiniProfiler("MovementBase.CanPaste.DecisionHelper.IsOldMotionAllowed"))
            {
                result = DecisionHelper.IsOldMotionAllowed(this.Module, this.Module.LineCursorIsOn);
            }

            if (!result)
            {
                if (this.Module.LineCursorIsOn == 0)
                {
                    this.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#InstructionOnThisPositionNotAllowed");
                }
                else
                {
                    this.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#CommandNotAllowedInsideSplineBlock");
                }

                return false;
            }

            using (new MiniProfiler("MovementBase.CanPaste.IlfFunctions.IsParentClosed"))
            {
                // This check runs only outside Paste, or at the start of a copy.
                if (this.OpenReason.OpenAction != OpenActions.Paste || this.IlfService.CopyBegin)
                {
                    result = IlfFunctions.IsParentClosed(this.Module);
                }
            }

            if (!result)
            {
                this.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#NotAllowedInsideAnOpenedFold");
                return false;
            }

            using (new MiniProfiler("MovementBase.CanPaste.foldHelper.IsCursorOnChildPosition"))
            {
                // During a paste after the first element the child-position check is skipped and
                // counted as "not on a child".
                if (this.OpenReason.OpenAction != OpenActions.Paste || this.IlfService.CopyBegin)
                {
                    result = foldHelper.IsCursorOnChildPosition(this.Module.LineCursorIsOn);
                }
                else
                {
                    result = false;
                }
            }

            // Only a paste is refused on a child position. Other actions continue to the next
            // checks.
            if (this.OpenReason.OpenAction == OpenActions.Paste && result)
            {
                this.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#InstructionOnThisPositionNotAllowed");
                return false;
            }

            using (new MiniProfiler("MovementBase.CanPaste.IlfFunctions.IsFolgeOrUp"))
            {
                // The file-name check applies to every open action.
                result = IlfFunctions.IsFolgeOrUp(this.Module.FileName);
            }

            if (!result)
            {
                this.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#InstrOnlyInFolgeAndUPAllowed");
                return false;
            }

            using (new MiniProfiler("MovementBase.CanPaste.IlfFunctions.AddAllowedOnthisPosition"))
            {
                if (this.OpenReason.OpenAction != OpenActions.Paste || this.IlfService.CopyBegin)
                {
                    // Messages is handed to this check, so no message is shown here when it fails.
                    result = IlfFunctions.AddAllowedOnthisPosition(this.Module, this.OpenReason, this.Messages);
                }
            }

            if (!result)
            {
                return false;
            }

            using (new MiniProfiler("MovementBase.CanPaste.IlfFunctions.CanPlcCommandBeAdded"))
            {
                // Refuses when no further trigger command can be added, using the module's
                // variables.
                result = IlfFunctions.CanPlcCommandBeAdded(this.Variables);
            }

            if (!result)
            {
                this.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#MaxSpotPLCCommandsReached");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Adds the trigger to the API list and adds the content to the module text
        /// </summary>
        /// <param name="triggerStr">The trigger string</param>
        private void ChangeTriggerContent(string triggerStr)
        {
            // During Paste the trigger text is queued in PlcTriggerList unchanged, even when it is
            // empty. Otherwise, after blank lines are removed, its first line is searched for in
            // the start lines of the last top-level fold's direct children, ignoring case. The
            // first match is replaced. Without a match, nothing is written.
            if (this.OpenReason.OpenAction == OpenActions.Paste)
            {
                this.IlfService.PlcTriggerList.Add(triggerStr);
            }
            else
            {
                triggerStr = Functions.RemoveEmptyLines(triggerStr);

                if (!string.IsNullOrEmpty(triggerStr))
                {
                    string triggerFirstLine = triggerStr.Split(new[] { '\r', '\n' }).FirstOrDefault();
                    if (!string.IsNullOrEmpty(triggerFirstLine))
                    {
                        foreach (var foldModelFold in this.Module.FoldModel.TopLevelFolds.Last().DirectChildFolds)
                        {
                            if (foldModelFold.StartLine.Text.IndexOf(triggerFirstLine, StringComparison.OrdinalIgnoreCase) >= 0)
                            {
                                using (new MiniProfiler("MovementBase.CanPaste.IlfFunctions.Module.Replace"))
                                {
                                    this.Module.Replace(foldModelFold, triggerStr);
                                }

                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Filters block-change values down to what this point must apply. It drops "variant",
        /// drops the vb key that does not fit the type family, drops ve for KCIR, KLIN, KPTP, SPTP,
        /// SLIN and SCIR, and drops genau for LIN, CIR and PTP. Values equal to the current
        /// parameter are dropped too. When a non-zero ve or genau meets a wait-command child, a
        /// message is shown and both keys are dropped.
        /// </summary>
        private InlineFormParameters CheckChangedValues(InlineFormParameters changedParams)
        {
            bool check = false;

            // check if changedParam contains a new value for ve or genau (check if end velocity ve are attached)
            if ((changedParams.ContainsKey("ve") && changedParams["ve"] != "0") || (changedParams.ContainsKey("genau") && changedParams["genau"] != "0"))
            {
                // if new ve > 0 then check if wait command is used
                string waitFold = IlfFunctions.ExistAnyWaitCommandAsChild(this.Module.FoldModel.GetFoldByLineNumber(this.Module.LineCursorWasOnOpening).Text);

                if (!string.IsNullOrEmpty(waitFold))
                {
                    this.MessageHelper.DisableVeIfWaitCommandFound(IlfFunctions.GetCommandNameWithVariant(waitFold));
                    check = true;
                }
            }

            InlineFormParameters newChangedParameters = new InlineFormParameters();
            // Example: LIN, with a wait child, changes {ve: "50", cp.vb: "2"} against Parameters
            // {ve: "0", cp.vb: "2"}. The message is shown, ve is dropped by the wait rule and
            // cp.vb because it is unchanged, so the result is empty.
            foreach (string key in changedParams.Keys)
            {
                if (key != "variant")
                {
                    if ((this.MovementType == MovementTypes.PTP || this.MovementType == MovementTypes.KPTP || this.MovementType == MovementTypes.SPTP) && key == "cp.vb")
                    {
                        continue;
                    }

                    if (!(this.MovementType == MovementTypes.PTP || this.MovementType == MovementTypes.KPTP || this.MovementType == MovementTypes.SPTP) && key == "ptp.vb")
                    {
                        continue;
                    }

                    if ((this.MovementType == MovementTypes.KCIR || this.MovementType == MovementTypes.KLIN || this.MovementType == MovementTypes.KPTP || this.MovementType == MovementTypes.SPTP || this.MovementType == MovementTypes.SLIN || this.MovementType == MovementTypes.SCIR) && key == "ve")
                    {
                        continue;
                    }

                    if ((this.MovementType == MovementTypes.LIN || this.MovementType == MovementTypes.CIR || this.MovementType == MovementTypes.PTP) && key == "genau")
                    {
                        continue;
                    }

                    if (!this.Parameters.ContainsKey(key) || this.Parameters[key] != changedParams[key])
                    {
                        if (!check || !(key == "ve" || key == "genau"))
                        {
                            newChangedParameters.Add(key, changedParams[key]);
                        }
                    }
                }
            }

            return newChangedParameters;
        }

        /// <summary>
        /// Acts only for Modify or TransformMovementCommand when tool or base changed and no
        /// touch-up was done. Only then is keepPositionDone set. Without a dialog, keepCoordinates
        /// true maps to YesNo (keep the robot position through DoKeepPosition) and false maps to
        /// NoYes (coordinates kept, message shown, returns true). Any other dialog answer returns
        /// false.
        /// </summary>
        private bool CheckDoKeepPosition(out bool keepPositionDone, bool noDialog, bool keepCoordinates)
        {
            int toolnumber = this.GetToolNumber;
            int basenumber = this.GetBaseNumber;
            keepPositionDone = false;

            if (this.OpenReason.OpenAction == OpenActions.Modify || this.OpenReason.OpenAction == OpenActions.TransformMovementCommand)
            {
                string messageString;
                if (this.TouchUp.ChangePosition.BaseOrToolAreChanged(toolnumber, basenumber, out messageString))
                {
                    if (!this.TouchUp.UserDidTouchUp && !this.TouchUp.UserDidTouchUpHelpPoint)
                    {
                        keepPositionDone = true;

                        MessageBoxButtons dlgResult;
                        if (noDialog)
                        {
                            dlgResult = keepCoordinates ? MessageBoxButtons.YesNo : MessageBoxButtons.NoYes;
                        }
                        else
                        {
                            dlgResult = this.MessageHelper.DlgKeepRobotCoordinates(messageString);
                            // Only a dialog answer sets KeepPositionActive, so GetChangedValues
                            // can pass the choice on as "keepposition".
                            this.KeepPositionActive = dlgResult == MessageBoxButtons.YesNo;
                        }

                        if (dlgResult == MessageBoxButtons.YesNo)
                        {
                            return this.TouchUp.ChangePosition.DoKeepPosition(toolnumber, basenumber);
                        }
                        else if (dlgResult == MessageBoxButtons.NoYes)
                        {
                            this.MessageHelper.CoordinatesMaintained();
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
            }

            return false;
        }

        private void CheckEndVelocity()
        {
            // Cleared first, so a fold without a wait child leaves nothing for
            // CheckEndVelocityByMovementChange to act on.
            this.variantOfTheExistingWaitCommand = string.Empty;

            if (this.Parameters.ContainsKey("ve") || this.Parameters.ContainsKey("genau"))
            {
                FoldModelFold waitFoldModelFold = this.Module.FoldModel.GetFoldByLineNumber(this.Module.LineCursorWasOnOpening);

                if (waitFoldModelFold != null)
                {
                    // if new ve > 0 then check if wait command is used
                    string waitFold = IlfFunctions.ExistAnyWaitCommandAsChild(waitFoldModelFold.Text);

                    if (!string.IsNullOrEmpty(waitFold))
                    {
                        string waitCommandName = IlfFunctions.GetCommandNameWithVariant(waitFold);
                        
                        IntInlineFormField fieldToDisable = null;

                        // When both "ve" and "genau" exist, the genau field is the one disabled,
                        // because it is assigned last.
                        if (this.Parameters.ContainsKey("ve"))
                        {
                            // if command supports end velocity (cp)
                            fieldToDisable = this.GetField("ve") as IntInlineFormField;
                        }

                        if (this.Parameters.ContainsKey("genau"))
                        {
                            // if command supports exact positioning(genau)
                            fieldToDisable = this.GetField("genau") as IntInlineFormField;
                        }

                        if (fieldToDisable != null)
                        {
                            fieldToDisable.IsEnabled = false;
                            fieldToDisable.DisabledHelpTextKey = this.Resources.GetString("VwInlineForms#DisableVEIfWaitCommandFound", waitCommandName);
                        }

                        this.variantOfTheExistingWaitCommand = waitFold;
                    }
                }
            }
        }

        /// <summary>
        /// Runs after a movement-type change rebuilt the fields. It maps the four known
        /// wait-command variants, compared in upper case, to fixed display names; an unknown
        /// variant leaves the name empty in the help text. PTP, LIN and CIR disable the ve field;
        /// KLIN, KCIR, KPTP, SPTP, SLIN and SCIR disable genau; other types disable nothing.
        /// </summary>
        private void CheckEndVelocityByMovementChange(string newValue)
        {
            if (!string.IsNullOrEmpty(this.variantOfTheExistingWaitCommand))
            {
                string waitCommandName = string.Empty;
                if (this.variantOfTheExistingWaitCommand.ToUpper().Equals(LogicTypes.IBGN.ToString().ToUpper()))
                {
                    // if IBGN command let it translated for popup-message
                    waitCommandName = "IBGN";
                }

                if (this.variantOfTheExistingWaitCommand.ToUpper().Equals(LogicTypes.WBOASG.ToString().ToUpper()))
                {
                    waitCommandName = "WARTE BIS";
                }

                if (this.variantOfTheExistingWaitCommand.ToUpper().Equals(LogicTypes.WTASG.ToString().ToUpper()))
                {
                    waitCommandName = "WARTE ZEIT";
                }

                if (this.variantOfTheExistingWaitCommand.ToUpper().Equals(LogicTypes.IBG.ToString().ToUpper()))
                {
                    waitCommandName = "IBG";
                }

                IntInlineFormField fieldToDisable = null;

                if (newValue.ToUpper().Equals("PTP") || newValue.ToUpper().Equals("LIN") || newValue.ToUpper().Equals("CIR"))
                {
                    // if command supports end velocity (ve)
                    fieldToDisable = this.GetField("ve") as IntInlineFormField;
                }

                if (newValue.ToUpper().Equals("KLIN") ||
                    newValue.ToUpper().Equals("KCIR") ||
                    newValue.ToUpper().Equals("KPTP") || 
                    newValue.ToUpper().Equals("SPTP") ||
                    newValue.ToUpper().Equals("SLIN") ||
                    newValue.ToUpper().Equals("SCIR"))
                {
                    // if command supports exact positioning(genau)
                    fieldToDisable = this.GetField("genau") as IntInlineFormField;
                }

                if (fieldToDisable != null)
                {
                    fieldToDisable.IsEnabled = false;
                    fieldToDisable.DisabledHelpTextKey = this.Resources.GetString("VwInlineForms#DisableVEIfWaitCommandFound", waitCommandName);
                }
            }
        }

        /// <summary>
        /// With a servo-gun child fold, only PTP and LIN are allowed (ignoring case), and any other
        /// choice shows a message and returns false. Without such a child, or without a fold, every
        /// change is allowed.
        /// </summary>
        private bool CheckServoGunMovementChangeAllowed(string newValue)
        {
            FoldModelFold foldModelFold = this.Module.FoldModel.GetFoldByLineNumber(this.Module.LineCursorWasOnOpening);

            if (foldModelFold != null && IlfFunctions.ExistAnyServoGunCommandAsChild(foldModelFold.Text))
            {
                if (newValue.ToUpper().Equals("PTP") || newValue.ToUpper().Equals("LIN"))
                {
                    return true;
                }

                this.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#MovmentChangeNotAllowedBecauseOfServoGun");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Always returns the fold text at the opening line. ve is tried first and genau only if ve
        /// is missing or not an integer. Example: ve "abc" with genau "0" checks with velocity 0.
        /// When the children are invalid for that value, the rewritten text is returned instead.
        /// </summary>
        private string CheckTriggerSwitchPoint(InlineFormParameters changedParams)
        {
            string movementFold = this.Module.FoldModel.GetFoldByLineNumber(this.Module.LineCursorWasOnOpening).Text;
            int intEndVelocityValue;

            if ((changedParams.ContainsKey("ve") && int.TryParse(changedParams["ve"], out intEndVelocityValue)) || 
                (changedParams.ContainsKey("genau") && int.TryParse(changedParams["genau"], out intEndVelocityValue)))
            {
                if (IlfFunctions.ChildsContainInvalidBsSwitchPointValue(movementFold, this.MovementType, intEndVelocityValue))
                {
                    // change trigger switch point and add messageBox
                    movementFold = IlfFunctions.ChangeBsSwitchPointValues(movementFold, this.Module.LineCursorWasOnOpening, this.MovementType, this.Module, this.Messages, this.InlineFormBehavior.PointName.GetName, this.MessageHelper);
                }
            }

            return movementFold;
        }

        /// <summary>
        /// Removes the tick handler and drops the reference; the tick handler has already stopped
        /// the timer before it calls this.
        /// </summary>
        private void CleanTouchUpTimer()
        {
            if (this.extTouchUpTimer != null)
            {
                this.extTouchUpTimer.Tick -= this.ExtTouchUpTimerTick;
                this.extTouchUpTimer = null;
            }
        }

        /// <summary>
        /// Reinitializes the form from the given parameters. Circular types start the polling
        /// timer; every other type touches up the end point at once.
        /// </summary>
        private void DoExternalTouchUp(InlineFormParameters parameters)
        {
            this.Initialize(parameters);
            if (!this.Parameters.ContainsKey("IlfVariant"))
            {
                throw new Exception("Ilf variant not found");
            }

            this.GenerateFold();
            this.TouchUp = this.GetTouchUp();

            if (this.MovementType == MovementTypes.CIR || this.MovementType == MovementTypes.KCIR || this.MovementType == MovementTypes.SCIR)
            {
                this.InitTouchUpTimer();
            }
            else
            {
                this.TouchUp.TouchUpEndPoint();
            }
        }

        /// <summary>
        /// The timer is stopped first so no new tick arrives during the check. If OpenReason is
        /// null, the form is no longer open: the timer is released and the XEDIT command is invoked
        /// with the values shown. Otherwise the timer restarts, so the check repeats every 5 ms.
        /// </summary>
        private void ExtTouchUpTimerTick(object sender, EventArgs e)
        {
            // It may happen, that the OnOpenInlineForm of a subform is
            // never called when in extern XEDIT a external touchup takes place.
            // (happens only when inline form is invoked with event CirMovement but not with external Touchup)
            // Workaround: Check if the active inlineform is still the mother fold, after some time. if not,
            // close XEDIT and return to WPF control
            this.extTouchUpTimer.Stop();

            // Check if its still this inline form
            if (this.OpenReason == null)
            {
                // No, so close external editor
                this.CleanTouchUpTimer();
                this.KrcModel.Commands.Invoke(new ModulProcIdentifyer("XEDIT", 104, string.Empty));
            }
            else
            {
                // Not closed, so start again
                this.extTouchUpTimer.Start();
            }
        }

        /// <summary>
        /// Turns the upper-case keys built by LogChanges into display names. The order matters:
        /// "ORICONST" must be replaced before "CONST", or it would become "ORIKstVB". An empty list
        /// gives "-", anything else is wrapped as "(...) ". Example: "VE=0 ROBWZG=1 " becomes
        /// "(VE=0 RobWzg=1) ".
        /// </summary>
        private string FormatParams(string paramList)
        {
            paramList = paramList.Replace("ROBWZG", "RobWzg");
            paramList = paramList.Replace("BASE", "Base");
            paramList = paramList.Replace("SPSTRIG", "SPSTrig");
            paramList = paramList.Replace("ORICONST", "OriKst");
            paramList = paramList.Replace("CONST", "KstVB");
            paramList = paramList.Replace("ORITYP", "ORI");
            paramList = paramList.Replace("VRED", "Vred");
            paramList = paramList.Replace("FERN", "Fern");
            paramList = paramList.Replace("NEAR", "Nah");
            paramList = paramList.Replace("INDEX", "index");
            paramList = paramList.Replace("GENAU", "Genau");
            paramList = paramList.Replace("MOVE", "Bewegungsart");
            paramList = paramList.Replace("SPLTYPE", "Bewegungsart");
            if (string.IsNullOrEmpty(paramList))
            {
                return "-";
            }

            return $"({paramList.Trim()}) ";
        }

        /// <summary>
        /// Applies only when ve or genau parses above 0 and the fold has a wait-command child.
        /// Every "VE=n" and "Genau=n", with any trailing whitespace, is rewritten to "VE=0" or
        /// "Genau=0". The point data is set, the change is logged and shown, and the switch points
        /// are checked again for velocity 0. Example: ve "30" turns "VE=30 " into "VE=0" and logs
        /// "(VE=30)" as old and "(VE=0)" as new.
        /// </summary>
        private string GetFoldAfterInsertOfWaitCommand(string foldText)
        {
            if (this.Parameters != null)
            {
                if (this.Parameters.ContainsKey("ve") || this.Parameters.ContainsKey("genau"))
                {
                    int endVelocity = 0;
                    int genau = 0;

                    if (this.Parameters.ContainsKey("ve"))
                    {
                        // A value that does not parse leaves the variable at 0, which counts as
                        // exact positioning off.
                        int.TryParse(this.Parameters["ve"], out endVelocity);
                    }

                    if (this.Parameters.ContainsKey("genau"))
                    {
                        int.TryParse(this.Parameters["genau"], out genau);
                    }

                    // 0 means exact positioning is deactivated 
                    if (endVelocity > 0 || genau > 0)
                    {
                        string waitFold = IlfFunctions.ExistAnyWaitCommandAsChild(foldText);

                        if (!string.IsNullOrEmpty(waitFold))
                        {
                            // set ve=0 automatically
                            Regex expressionVe = new Regex("VE\\s*=\\s*\\-?\\d+\\s*");
                            Regex expressionGenau = new Regex("Genau\\s*=\\s*\\-?\\d+\\s*");

                            foldText = expressionVe.Replace(foldText, "VE=0");
                            foldText = expressionGenau.Replace(foldText, "Genau=0");

                            string valueStr, oldValueStr;
                            if (foldText.Contains("VE=0"))
                            {
                                valueStr = "(VE=0)";
                                oldValueStr = $"(VE={endVelocity})";
                            }
                            else
                            {
                                valueStr = "(Genau=0)";
                                oldValueStr = $"(Genau={genau})";
                            }

                            // KLIN and CIR write the literal shown into _D.ve. Single spline
                            // variants zero _SD.ve and _SD.apo_dist; all other types zero _D.ve.
                            if (this.MovementType == MovementTypes.KLIN || this.MovementType == MovementTypes.CIR)
                            {
                                this.Variables.SetVariable($"{this.InlineFormBehavior.PointName.GetName}_D.ve", 4711);
                            }
                            else if (Functions.IsSingleSplineVariant(this.MovementType, this.ProviderCommand))
                            {
                                // Only a workaround!!!
                                this.Variables.SetVariable($"{this.InlineFormBehavior.PointName.GetName}_SD.ve", 0);

                                // Only a workaround!!!
                                this.Variables.SetVariable($"{this.InlineFormBehavior.PointName.GetName}_SD.apo_dist", 0);
                            }
                            else
                            {
                                // Only a workaround!!!
                                this.Variables.SetVariable($"{this.InlineFormBehavior.PointName.GetName}_D.ve", 0);
                            }

                            // The log uses the top-level line number, and the user is told the
                            // approximation distance was set to zero.
                            int index = IlfFunctions.GetTopLevelLineNumber(this.Module);
                            this.MessageHelper.LogChangeCommand(this.Module.FileName, this.MovementType.ToString(), index, valueStr, oldValueStr);
                            this.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#ChangeApproximationDistanceToNull");

                            // check fold
                            FoldModelFold newFold = IlfFunctions.ConvertStringToFoldModel(foldText).TopLevelFolds[0];
                            if (IlfFunctions.ChildsContainInvalidBsSwitchPointValue(foldText, this.MovementType, 0))
                            {
                                foldText = IlfFunctions.ChangeBsSwitchPointValues(foldText, newFold.StartLine.LineNumber, this.MovementType, this.Module, this.Messages, this.InlineFormBehavior.PointName.GetName, this.MessageHelper);
                            }
                        }

                        // The request flag is cleared whenever ve or genau is above 0, whether or
                        // not a wait child was found.
                        this.IlfService.IsVeSetToZeroRequested = false;
                    }
                }
            }

            return foldText;
        }

        /// <summary>
        /// Inits the touchup dispatcher timer
        /// </summary>
        private void InitTouchUpTimer()
        {
            // The timer is created once and then reused. TimeSpan(0, 0, 0, 0, 5) is days, hours,
            // minutes, seconds and milliseconds, so it ticks every 5 ms.
            if (this.extTouchUpTimer == null)
            {
                // Init external touchup check timer
                this.extTouchUpTimer = new DispatcherTimer();
                this.extTouchUpTimer.Tick += this.ExtTouchUpTimerTick;
                this.extTouchUpTimer.Interval = new TimeSpan(0, 0, 0, 0, 5);
            }

            this.extTouchUpTimer.Start();
        }

        /// <summary>
        /// Initializes all fields.
        /// </summary>
        private void Initialize(InlineFormParameters parameters)
        {
            // The order is required: MapParameters rebuilds Parameters, InitMovementType reads
            // them, SetBehavior needs MovementType, and SetPointParams needs the behavior's
            // parameter names.
            this.MapParameters(parameters);

            this.InitMovementType();
            this.SetBehavior();
            this.SetPointParams();
        }

        /// <summary>
        /// Builds a "new" and an "old" parameter string and logs them. Keys are upper-cased, and
        /// their "PTP.", "CP." and "VWBASIS." prefixes are removed. Old NEAR and FERN values are
        /// shown as "E" for "1" and "M" for anything else. Trigger and Paste write paste log
        /// entries; all other actions write a change entry.
        /// </summary>
        private void LogChanges(InlineFormParameters changedParameters, InlineFormParameters parameters, string completeFold = null)
        {
            string changedParameterString = string.Empty;
            string oldParameterstring = string.Empty;

            if (changedParameters != null && changedParameters.Count > 0)
            {
                changedParameterString = string.Empty;
                foreach (KeyValuePair<string, string> kvp in changedParameters)
                {
                    string key = kvp.Key.ToUpper().Replace("PTP.", string.Empty).Replace("CP.", string.Empty).Replace("VWBASIS.", string.Empty);
                    changedParameterString += string.Format("{0}={1} ", key, kvp.Value);
                    if (parameters.ContainsKey(kvp.Key))
                    {
                        string tmpValue;
                        parameters.TryGetValue(kvp.Key, out tmpValue);
                        if (kvp.Key.ToUpper() == "NEAR" || kvp.Key.ToUpper() == "FERN")
                        {
                            if (tmpValue != null)
                            {
                                if (tmpValue == "1")
                                {
                                    tmpValue = "E";
                                }
                                else
                                {
                                    tmpValue = "M";
                                }
                            }
                        }

                        oldParameterstring += $"{key}={tmpValue} ";
                    }
                    else if (kvp.Key == "Vwbasis.Move" && parameters.ContainsKey("variant"))
                    {
                        string value;
                        parameters.TryGetValue("variant", out value);
                        oldParameterstring += $"{key}={value} ";

                        string oldValue;
                        string velocityString;
                        string oldVelocityString;
                        string veString;
                        string oldVeString;
                        FoldParams oldParams = new FoldParams();
                        oldParams.Parse(completeFold);

                        if (parameters.TryGetValue("4", out velocityString) && oldParams.TryGetValue("4", out oldVelocityString) && !velocityString.Equals(oldVelocityString))
                        {
                            if (parameters.TryGetValue("ptp.vb", out value))
                            {
                                oldParameterstring += $"VB={value} ";
                                if (!changedParameters.ContainsKey("cp.vb") && oldParams.TryGetValue("3", out oldValue))
                                {
                                    changedParameterString += $"VB={oldValue} ";
                                }
                            }

                            if (parameters.TryGetValue("cp.vb", out value))
                            {
                                oldParameterstring += $"VB={value} ";
                                if (!changedParameters.ContainsKey("ptp.vb") && oldParams.TryGetValue("3", out oldValue))
                                {
                                    changedParameterString += $"VB={oldValue} ";
                                }
                            }
                        }

                        if (parameters.TryGetValue("5", out veString) && oldParams.TryGetValue("5", out oldVeString) && !veString.Equals(oldVeString))
                        {
                            if (parameters.TryGetValue("genau", out value))
                            {
                                oldParameterstring += $"{veString}{value} ";
                                if (!changedParameters.ContainsKey("ve") && oldParams.TryGetValue("6", out oldValue))
                                {
                                    changedParameterString += $"{oldVeString}{oldValue} ";
                                }
                            }

                            if (parameters.TryGetValue("ve", out value))
                            {
                                oldParameterstring += $"{veString}{value} ";
                                if (!changedParameters.ContainsKey("genau") && oldParams.TryGetValue("6", out oldValue))
                                {
                                    changedParameterString += $"{oldVeString}{oldValue} ";
                                }
                            }
                        }
                    }
                }
            }

            // Line number of the enclosing top-level fold, used for every log entry below.
            int index = IlfFunctions.GetTopLevelLineNumber(this.Module);
            string filename = Path.GetFileName(this.Module.FileName);

            if (this.OpenReason.OpenAction == OpenActions.Trigger || this.OpenReason.OpenAction == OpenActions.Paste)
            {
                string comment = $"{this.MovementType} {this.Fields.GetFoldString}";
                // Paste log positions are offset by BlockCopyLineNumber. The counter is raised
                // after each paste, so the folds of one paste are logged at consecutive positions.
                this.MessageHelper.LogPasteCommand(filename, this.MovementType.ToString(), index + 1 + this.IlfService.BlockCopyLineNumber, comment);

                if (completeFold != null && this.OpenReason.OpenAction == OpenActions.Paste)
                {
                    // For a paste with generated text, each child fold's positional parameter "2"
                    // is logged as a pasted trigger command.
                    foreach (FoldModelFold foldModelFold in IlfFunctions.ConvertStringToFoldModel(completeFold).TopLevelFolds)
                    {
                        foreach (FoldModelFold foldModelFoldChild in foldModelFold.DirectChildFolds)
                        {
                            FoldParams foldParam = new FoldParams();

                            foldParam.Parse(foldModelFoldChild.Text);
                            if (foldParam.ContainsKey("2"))
                            {
                                this.MessageHelper.LogPasteSpsCommand(this.Module.FileName, index + 1 + this.IlfService.BlockCopyLineNumber, -1, foldParam["2"]);
                            }
                        }
                    }
                }

                if (this.OpenReason.OpenAction == OpenActions.Paste)
                {
                    this.IlfService.BlockCopyLineNumber++;
                }
            }
            else
            {
                // Both strings go through FormatParams, so an empty side is logged as "-".
                this.MessageHelper.LogChangeCommand(filename, this.MovementType.ToString(), index, this.FormatParams(changedParameterString), this.FormatParams(oldParameterstring));
            }
        }

        /// <summary>
        /// Parameters is replaced, not merged. The tool, base, input and output maxima are added
        /// for every action except TransformMovementCommand. For Paste they are added only at the
        /// start of a copy, and CopyBegin is then cleared so later elements skip them. Incoming
        /// keys are renamed through the movement configuration of their variant; keys without a
        /// mapping keep their name.
        /// </summary>
        private void MapParameters(InlineFormParameters parameters)
        {
            // make sure we have empty out and in parameters for OnDisplayInlineForm
            this.Parameters = new InlineFormParameters();

            if (this.OpenReason.OpenAction != OpenActions.TransformMovementCommand)
            {
                if (this.OpenReason.OpenAction == OpenActions.Paste)
                {
                    // Copy and paste (=outer border of the jobs)
                    if (this.IlfService.CopyBegin)
                    {
                        this.Parameters.AddOrChange("max_tool", this.MaxTool.ToString(CultureInfo.InvariantCulture));
                        this.Parameters.AddOrChange("max_base", this.MaxBase.ToString(CultureInfo.InvariantCulture));
                        this.Parameters.AddOrChange("max_input", this.MaxInput.ToString(CultureInfo.InvariantCulture));
                        this.Parameters.AddOrChange("max_output", this.MaxOutput.ToString(CultureInfo.InvariantCulture));
                        this.IlfService.CopyBegin = false;
                    }
                }
                else if (this.OpenReason.OpenAction != OpenActions.Paste)
                {
                    this.Parameters.AddOrChange("max_tool", this.MaxTool.ToString(CultureInfo.InvariantCulture));
                    this.Parameters.AddOrChange("max_base", this.MaxBase.ToString(CultureInfo.InvariantCulture));
                    this.Parameters.AddOrChange("max_input", this.MaxInput.ToString(CultureInfo.InvariantCulture));
                    this.Parameters.AddOrChange("max_output", this.MaxOutput.ToString(CultureInfo.InvariantCulture));
                }
            }

            // Without a "variant" or without a configuration for it, only the maxima added above
            // remain in Parameters.
            if (parameters == null || !parameters.ContainsKey("variant"))
            {
                return;
            }

            InlineFormConfig config = GlobalConfigAccess.GlobalConfig.GetMovementIlfConfig(Functions.ConvertToMovementType(parameters["variant"]));

            if (config == null)
            {
                return;
            }

            foreach (KeyValuePair<string, string> kvp in parameters)
            {
                string newKey = config.GetParameterKey(kvp.Key);
                if (string.IsNullOrEmpty(newKey))
                {
                    this.Parameters.AddOrChange(kvp.Key, kvp.Value);
                }
                else
                {
                    this.Parameters.AddOrChange(newKey, kvp.Value);
                }
            }
        }

        /// <summary>
        /// Example: "PTP P1 Vel=100 %" and "ptp p1 vel = 100 %" count as unchanged, because spaces
        /// are removed and case is ignored. Any changed form value still forces generation.
        /// </summary>
        private bool NeedCodeGeneration(string currentFold, string newFold)
        {
            bool valueChanged = this.InlineFormGenerator.GetChangedValues().Count > 0;

            bool foldChanged = !string.Equals(currentFold.Replace(" ", string.Empty), newFold.Replace(" ", string.Empty), StringComparison.InvariantCultureIgnoreCase);

            return valueChanged || foldChanged;
        }

        /// <summary>
        /// Redeclare all changed points on outer change (like all non plc changes in tab panel)
        /// </summary>
        /// <param name="changedParameters">All changed parameters</param>
        private void RedeclareChangedParams(InlineFormParameters changedParameters)
        {
            // Null or empty changes do nothing. The target point is always redeclared, and
            // circular types also redeclare the help point.
            if (changedParameters != null && changedParameters.Count > 0)
            {
                // always change target point
                this.TouchUp.RedeclareMparams(this.InlineFormBehavior.PointName.GetName);

                // if command is a circ point then we need to change helppoint in dat
                if (this.MovementType == MovementTypes.CIR || this.MovementType == MovementTypes.KCIR || this.MovementType == MovementTypes.SCIR)
                {
                    this.TouchUp.RedeclareMparams(this.InlineFormBehavior.HelpPointName.GetName);
                }
            }
        }

        /// <summary>
        /// Redeclare all changed points on paste. This is for the case, when someone modifies P5 on an CIR-Move, then copies for
        /// Example PTP P5 for modification. In this case we also need to change the corresponding points in the dat.
        /// </summary>
        /// <param name="changedParameters">All changed parameters</param>
        private void RedeclarePositionsOnPaste(InlineFormParameters changedParameters)
        {
            // Non-circular types redeclare the target point from "point1". Circular types need
            // both keys: "point1" goes to the help point and "point2" to the target point. Each is
            // written as E6POS and logged with its data-file path.
            if (changedParameters != null && changedParameters.Count > 0)
            {
                if (this.MovementType != MovementTypes.CIR && this.MovementType != MovementTypes.KCIR && this.MovementType != MovementTypes.SCIR)
                {
                    if (changedParameters.ContainsKey("point1"))
                    {
                        string pointName = this.InlineFormBehavior.PointName.GetName;
                        string value = changedParameters["point1"];
                        Functions.Redeclare(this.Variables, this.Module.FileName, "E6POS", pointName, value);
                        this.MessageHelper.LogPointCreated(this.GetFullPointName(this.Module.FileName, pointName), value);
                    }
                }

                if (this.MovementType == MovementTypes.CIR || this.MovementType == MovementTypes.KCIR || this.MovementType == MovementTypes.SCIR)
                {
                    if (changedParameters.ContainsKey("point1") && changedParameters.ContainsKey("point2"))
                    {
                        string pointName = this.InlineFormBehavior.HelpPointName.GetName;
                        string value = changedParameters["point1"];
                        Functions.Redeclare(this.Variables, this.Module.FileName, "E6POS", pointName, value);
                        this.MessageHelper.LogPointCreated(this.GetFullPointName(this.Module.FileName, pointName), value);

                        pointName = this.InlineFormBehavior.PointName.GetName;
                        value = changedParameters["point2"];
                        Functions.Redeclare(this.Variables, this.Module.FileName, "E6POS", pointName, value);
                        this.MessageHelper.LogPointCreated(this.GetFullPointName(this.Module.FileName, pointName), value);
                    }
                }
            }
        }

        /// <summary>
        /// Fields are matched by their ParamKey, not by the dictionary key. Only integer fields are
        /// updated; other field types keep their value.
        /// </summary>
        private void SetChangedFieldParameters(InlineFormParameters changedParams)
        {
            foreach (KeyValuePair<string, IInlineFormFieldBase> kvp in this.Fields)
            {
                if (changedParams.ContainsKey(kvp.Value.ParamKey))
                {
                    IntInlineFormField field = kvp.Value as IntInlineFormField;

                    if (field != null)
                    {
                        field.Value = Functions.ConvertToInt(changedParams[kvp.Value.ParamKey]);
                    }
                }
            }
        }

        /// <summary>
        /// keepposition is removed before redeclaring, so only real field changes count.
        /// </summary>
        private void SetChangedParameters()
        {
            InlineFormParameters changedParams = IlfFunctions.RemoveKeeppositionParam(this.InlineFormGenerator.GetChangedValues());
 
            this.RedeclareChangedParams(changedParams);
        }

        /// <summary>
        /// Stores the next free trigger number in the local variable VW_NFREE_SPS.
        /// </summary>
        private void SetNextFreeSpsVariable(int nextFreeSps)
        {
            this.Variables.SetLocalVariable("VW_NFREE_SPS", nextFreeSps);
        }

        /// <summary>
        /// Only Trigger and Paste move VW_NEXT_FREE, and only upward. Circular types use the larger
        /// of the point and help-point index. Example: index 7 and help index 8 with VW_NEXT_FREE
        /// at 5 sets 9; with VW_NEXT_FREE at 12 nothing changes.
        /// </summary>
        private void SetNextFreeVariable()
        {
            if (this.OpenReason.OpenAction == OpenActions.Trigger || this.OpenReason.OpenAction == OpenActions.Paste)
            {
                int index;
                int nextFree = this.Variables.GetLocalIntVariable("VW_NEXT_FREE");

                if (this.MovementType == MovementTypes.CIR || this.MovementType == MovementTypes.KCIR || this.MovementType == MovementTypes.SCIR)
                {
                    index = this.InlineFormBehavior.HelpPointName.Index > this.InlineFormBehavior.PointName.Index ? this.InlineFormBehavior.HelpPointName.Index : this.InlineFormBehavior.PointName.Index;
                }
                else
                {
                    index = this.InlineFormBehavior.PointName.Index;
                }

                index++;
                
                if (index > nextFree)
                {
                    this.Variables.SetLocalVariable("VW_NEXT_FREE", index);
                }
            }
        }

        /// <summary>
        /// Copies the values stored under the behavior's point parameter names into the fixed keys
        /// "helppoint" and "targetpoint". Empty or null Parameters are left as they are.
        /// </summary>
        private void SetPointParams()
        {
            if (this.Parameters == null || this.Parameters.Count == 0)
            {
                return;
            }

            string tmpHelppointkey = this.InlineFormBehavior.HelpPointParameterName;
            string tmpTargetpointkey = this.InlineFormBehavior.PointParameterName;

            if (this.Parameters != null && this.Parameters.ContainsKey(tmpHelppointkey))
            {
                this.Parameters.AddOrChange("helppoint", this.Parameters[tmpHelppointkey]);
            }

            if (this.Parameters != null && this.Parameters.ContainsKey(tmpTargetpointkey))
            {
                this.Parameters.AddOrChange("targetpoint", this.Parameters[tmpTargetpointkey]);
            }
        }

        /// <summary>
        /// Behaviors that need a help point show the bar with both touch-up commands; all others
        /// show the single touch-up bar.
        /// </summary>
        private void SetSoftKeyBars()
        {
            if (this.InlineFormBehavior.NeedsHelpPoint == true)
            {
                this.SoftKeyBars["Movement.TouchUpHelpTargeSoftKeyBar"].Show();
            }
            else
            {
                this.SoftKeyBars["Movement.TouchUpSoftKeyBar"].Show();
            }
        }

        /// <summary>
        /// True only under Modify when the child's parameters carry "OpenAction" equal to the name
        /// of OpenActions.Paste.
        /// </summary>
        private bool WasChildPasted(FoldParamsParser parameters)
        {
            if (this.OpenReason.OpenAction == OpenActions.Modify && parameters.ContainsKey("OpenAction"))
            {
                return parameters["OpenAction"] == OpenActions.Paste.ToString();
            }

            return false;
        }

        /// <summary>
        /// SetNextFreeVariable runs first for every path. Modify replaces the current fold, and
        /// TransformMovementCommand goes through the block-change list. A cursor on a spline block
        /// or its end inserts after the spline's END fold. A closed fold inserts after that fold.
        /// Otherwise the text goes in at the opening line. After each insert the cursor moves to
        /// the line following it.
        /// </summary>
        private void WriteKrl(string krl)
        {
            this.SetNextFreeVariable();

            if (this.OpenReason.OpenAction == OpenActions.Modify)
            {
                this.Module.ReplaceCurrentFold(krl);
            }
            else if (this.OpenReason.OpenAction == OpenActions.TransformMovementCommand)
            {
                this.DoBlockChangeByOldMotion(krl);
            }
            else if (DecisionHelper.IsCursorOnSplineBlockOrEnd(this.Module, this.Module.LineCursorWasOnOpening))
            {
                // If the coursor was on spline block, we have to insert behind END
                FoldModelFold splineEndFold = IlfFunctions.GetSplineEndFold(this.Module, this.Module.LineCursorWasOnOpening);

                this.Module.InsertLines(splineEndFold.EndLine.LineNumber, krl);
                this.Module.LineCursorIsOn = splineEndFold.EndLine.LineNumber + 1;
            }
            else if (this.Module.CursorWasOnClosedFoldOnOpening)
            {
                int lineInFileInsert = this.Module.InsertLinesAfterCurrentFold(krl);
                this.Module.LineCursorIsOn = lineInFileInsert + 1;
            }
            else
            {
                this.Module.InsertLines(this.Module.LineCursorWasOnOpening, krl);
                this.Module.LineCursorIsOn = this.Module.LineCursorWasOnOpening + 1;
            }

            // A new insert in a selected program also selects the new cursor line.
            if (this.Module.IsProgramSelected && this.OpenReason.OpenAction == OpenActions.Trigger)
            {
                this.Module.SelectLine(this.Module.LineCursorIsOn);
            }
        }

        /// <summary>
        /// The list is reset at the first point of a block. Each point appends its code with its
        /// opening line, and ReplaceBlockChanges is told whether this was the last point.
        /// </summary>
        private void DoBlockChangeByOldMotion(string krl)
        {
            if (this.blockStart)
            {
                this.IlfService.BlockStringList = new List<BlockStringItem>();
            }

            this.IlfService.BlockStringList.Add(new BlockStringItem(krl, this.Module.LineCursorWasOnOpening));

            IlfFunctions.ReplaceBlockChanges(this.blockEnd, krl, this.Module, this.IlfService, this.XEditor);
        }

        /// <summary>
        /// Example: "R1/PROG.SRC" with "P5" gives "R1/PROG.DAT/P5", because Path.ChangeExtension
        /// swaps the extension and adds the dot.
        /// </summary>
        private string GetFullPointName(string modulePath, string point)
        {
            return $"{Path.ChangeExtension(modulePath, "DAT")}/{point}";
        }

        #endregion
    }
}
