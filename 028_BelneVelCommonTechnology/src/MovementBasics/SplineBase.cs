namespace BelneVel.Common.Technology.MovementBasics
{
    #region using

    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Controls;

    using BelneVel.Common.Technology.Common.Injection;
    using BelneVel.Common.Technology.InlineFormGeneration;
    using BelneVel.Common.Technology.MovementBasics.Behaviours;
    using BelneVel.Common.Technology.MovementBasics.Structures;
    using BelneVel.Common.Technology.Krl;
    using BelneVel.Common.Technology.TechHandler2;
    using BelneVel.Common.Technology.TechHandler2.FileWork;
    using BelneVel.Common.Technology.TechHandler2.ParameterParser;
    using BelneVel.Krl.Contexts;

    #endregion using

    /// <summary>
    ///   Represents the base class of spline commands.
    /// </summary>
    public abstract class SplineBase : MovementBase
    {
        #region Constants

        /// <summary>
        ///   Command name for command AddTrigger.
        /// </summary>
        public const string AddTriggerCommandName = "BelneVel.BasisTech.InlineForms.Movement.AddTrigger";

        /// <summary>
        ///   Command name for command ToggleParams.
        /// </summary>
        public const string ChangeParamsCommandName = "BelneVel.BasisTech.InlineForms.Movement.ToggleParams";

        /// <summary>
        ///   Command name for command ToggleSplineParams.
        /// </summary>
        public const string ChangeSplineParamsCommandName = "BelneVel.BasisTech.InlineForms.Movement.ToggleSplineParams";

        /// <summary>
        ///   Command name for command ToggleVelocityParams.
        /// </summary>
        public const string ChangeVelocityParamsCommandName = "BelneVel.BasisTech.InlineForms.Movement.ToggleVelocityParams";

        /// <summary>
        ///   Command name for command ToggleColDetectParams.
        /// </summary>
        public const string ChangeColDetectParamsCommandName = "BelneVel.BasisTech.InlineForms.Movement.ToggleColDetectParams";

        /// <summary>
        ///   Command name for command GetCondStopPath.
        /// </summary>
        public const string GetCondStopPathCommandName = "BelneVel.BasisTech.InlineForms.Movement.GetCondStopPath";

        /// <summary>
        ///   Command name for command GetConstVelPath.
        /// </summary>
        public const string GetConstVelPathCommandName = "BelneVel.BasisTech.InlineForms.Movement.GetConstVelPath";

        /// <summary>
        ///   Command name for command GetTriggerPath.
        /// </summary>
        public const string GetTriggerPathCommandName = "BelneVel.BasisTech.InlineForms.Movement.GetTriggerPath";

        /// <summary>
        ///   Command name for command RemoveTrigger.
        /// </summary>
        public const string RemoveTriggerCommandName = "BelneVel.BasisTech.InlineForms.Movement.RemoveTrigger";

        /// <summary>
        ///   Command name of softkey bar spline action menü.
        /// </summary>
        public const string SplineActionGroupName = "BelneVel.BasisTech.InlineForms.Movement.SplineActionGroup";

        /// <summary>
        ///   Command name for command ToggleSplineLogic.
        /// </summary>
        public const string ToggleSplineLogicParamsCommandName = "BelneVel.BasisTech.InlineForms.Movement.ToggleSplineLogicParams";

        /// <summary>
        ///   Name of soft key bar "Touch Up spline Help and Target".
        /// </summary>
        public const string TouchUpHelpTargetSplineSkbName = "BelneVel.BasisTech.InlineForms.Movement.TouchUpHelpTargetSplineSoftKeyBar";

        /// <summary>
        ///   Name of soft key bar TouchUpSpline.
        /// </summary>
        public const string TouchUpSplineSkbName = "BelneVel.BasisTech.InlineForms.Movement.TouchUpSplineSoftKeyBar";

        #endregion Constants

        #region Fields

        /// <summary>
        /// The parent spline block fold
        /// </summary>
        protected internal FoldModelFold ParentSplineBlockFold;

        /// <summary>
        ///   Indicates whether velocityParam changed or not.
        /// </summary>
        private bool velocityParamChanged;
        
        /// <summary>
        ///   Indicates whether colDetectParam changed or not.
        /// </summary>
        private bool colDetectParamChanged;

        /// <summary>
        /// Indicates whether SplineParam changed or not.
        /// </summary>
        private bool splineParamChanged;
        #endregion Fields

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SplineBase"/> class.
        /// </summary>
        protected SplineBase()
            : this(new MovementBehaviourSpl())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SplineBase"/> class.
        /// </summary>
        /// <param name="movementBehaviour">The movement behaviour.</param>
        protected SplineBase(MovementBehaviourSplineDefault movementBehaviour)
            : base(movementBehaviour)
        {
        }

        #endregion Constructors and Destructors

        #region Public Properties

        /// <summary>
        /// Gets the action data.
        /// </summary>
        public SplineActionData ActionData { get; protected set; }

        /// <summary>
        /// Gets or sets the angle.
        /// </summary>
        public int Angle { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether angle param is enabled.
        /// </summary>
        public bool IsAngleEnabled { get; set; }

        /// <summary>
        /// Gets a value indicating whether [spline logic param enabled].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [spline logic param enabled]; otherwise, <c>false</c>.
        /// </value>
        public bool IsLogicParamEnabled { get; private set; }


        /// <summary>
        /// Gets a value indicating whether this instance is on PTP spline fold.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the current line is in a PTP spline block; otherwise, <c>false</c>.
        /// </value>
        public bool IsOnPtpSplineFold
        {
            // Resolves the block from the fold tree each time it is read, so the result follows
            // the current fold model rather than a cached answer.
            get
            {
                // Uses the line the cursor was on when the form opened, not where it is now, so
                // the answer does not change while the form is open. If no fold covers that line,
                // the cursor is taken as outside any block.
                FoldModelFold fold = Module.FoldModel.GetFoldByLineNumber(Module.LineCursorWasOnOpening);
                if (fold == null)
                {
                    return false;
                }

                // Climbs to the ancestor whose parent is a PTP spline fold and then steps to that
                // parent, which is the block itself. If no ancestor qualifies the helper returns
                // null and fold stays the innermost fold, which is then tested directly; this
                // covers the cursor standing on the block's own header line.
                FoldModelFold origFold = GetParentWhichIsDirectChildOfPtpSplineBlock(fold);
                if (origFold != null)
                {
                    fold = origFold.Parent;
                }

                // A closed fold whose start line is under the cursor stands for the whole
                // collapsed block, so that position is not counted as being inside it.
                bool cursorOnClosedFold = Module.LineCursorWasOnOpening == fold.StartLine.LineNumber &&
                                          Module.IsCursorOnClosedFold;

                if (fold.IsPtpSplineFold() && fold.EndLine.LineNumber != Module.LineCursorWasOnOpening && !cursorOnClosedFold)
                {
                    // Side effect of the getter: the block is stored for later readers. A false
                    // result leaves any value stored by an earlier call in place.
                    ParentSplineBlockFold = fold;
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether [is on spline fold].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [is on spline fold]; otherwise, <c>false</c>.
        /// </value>
        public bool IsOnSplineFold
        {
            get
            {
                // Same steps as IsOnPtpSplineFold, starting from the line the cursor was on at
                // opening; no fold there means false.
                FoldModelFold fold = Module.FoldModel.GetFoldByLineNumber(Module.LineCursorWasOnOpening);
                if (fold == null)
                {
                    return false;
                }

                // This helper stops at a parent of either block kind whose text starts with ;FOLD,
                // so inside a PTP block fold becomes that PTP block and the IsSplineFold test
                // below then rejects it.
                FoldModelFold origFold = GetParentWhichIsDirectChildOfSplineBlock(fold);
                if (origFold != null)
                {
                    fold = origFold.Parent;
                }

                // A collapsed block header under the cursor is treated as outside, as in the PTP
                // getter.
                bool cursorOnClosedFold = Module.LineCursorWasOnOpening == fold.StartLine.LineNumber &&
                                          Module.IsCursorOnClosedFold;

                // Accepts only a normal spline block that is open at the cursor and not ended on
                // the cursor line; a true result also records the block in ParentSplineBlockFold.
                if (fold.IsSplineFold() && fold.EndLine.LineNumber != Module.LineCursorWasOnOpening && !cursorOnClosedFold)
                {
                    ParentSplineBlockFold = fold;
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        ///   Gets the parameters of the parent spline block.
        /// </summary>
        /// <value>the parameters of the parent spline block</value>
        public InlineFormParameters ParentSplineBlockParameters
        {
            get
            {
                // Reading both getters here refreshes ParentSplineBlockFold before it is used;
                // because of the short-circuit ||, IsOnPtpSplineFold is only evaluated when the
                // cursor is not in a normal spline block.
                if (IsOnSplineFold || IsOnPtpSplineFold )
                {
                    // Guards against a getter returning true while no block has yet been stored.
                    if (ParentSplineBlockFold != null)
                    {
                        // First tries the current format, parameters stored in the fold text; it
                        // is accepted only if it carries the provider key.
                        var res = new FoldParamsParser(ParentSplineBlockFold.Text);
                        if (res.ContainsKey(InlineFormProviderKey))
                        {
                            return res;
                        }

                        // Falls back to the older format read from the block's start line. It is
                        // migrated only when Module, Command and Variant are all present, and
                        // through the base migration, so the angle and spline-action extraction of
                        // this class's override is not applied to the block.
                        var ret = new OldParamsRegexParser(ParentSplineBlockFold.StartLine.Text);
                        if (ret.Keys.Count > 0 && ret.ContainsKey("Module") && ret.ContainsKey("Command") && ret.ContainsKey("Variant"))
                        {
                            return base.OnMigrateParameters(ret);
                        }
                    }
                }

                // When the cursor is outside a block or neither format matches, an empty parameter
                // set is returned, never null.
                return new InlineFormParameters();
            }
        }

        /// <summary>
        ///   Gets or sets a value indicating whether splineParam param is enabled.
        /// </summary>
        public bool IsSplineParamEnabled { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether velocityParam param is enabled.
        /// </summary>
        public bool IsVelocityParamEnabled { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether colDetectParam param is enabled.
        /// </summary>
        public bool IsCollisionDetectParamEnabled { get; set; }

        #endregion Public Properties

        #region Properties

        /// <summary>
        /// Gets or sets the angle group.
        /// </summary>
        private InlineFormGroup AngleGroup { get; set; }

        /// <summary>
        ///   Gets or sets the logic field button.
        /// </summary>
        private InlineFormParameterListButton LogicListFieldButton { get; set; }

        /// <summary>
        /// Gets the movement behaviour spline.
        /// </summary>
        private MovementBehaviourSplineDefault MovementBehaviourSpline
        {
            // Gives typed access to the spline-specific permissions such as
            // IsAllowedOutsideSplineBlock.
            get
            {
                // Both constructors pass a MovementBehaviourSplineDefault to the base, which is
                // what makes this cast hold for the behaviour set at construction.
                return (MovementBehaviourSplineDefault)MovementBehaviour;
            }
        }

        #endregion Properties

        #region Public Methods and Operators


        /// <summary>
        /// Get the parameters of the inline form.
        /// </summary>
        /// <param name="changeMode">
        /// the inline form was opened in change mode
        ///   </param>
        /// <returns>
        /// the inline from parameters
        /// </returns>
        public override InlineFormParameters GetParameters(bool changeMode)
        {
            // Puts the frame data in the shared cache under a transfer key before any parameters
            // are built, so it is stored even though the returned set carries no frame fields.
            GlobalCache.AddOrChange("TransferFrameData", FrameData);

            // Collects every key this form emits; injected handlers get the same set at the end.
            var ret = new InlineFormParameters();

            ret.Add(InlineFormProviderKey, ProviderName);

            // The global flag is written on every call; OnParentChanged checks for this key to
            // recognise parameters that came from this form.
            ret.Add("Landalia.IsGlobalPoint", PointParamData.IsGlobal.ToString(CultureInfo.InvariantCulture));

            // Read once into a local because it is used both for the point name and for the help
            // point below.
            bool pointChanged = IsPointChangedByUser;

            // The point name is written for a new insert, when its variable is already declared,
            // or whenever the user changed the point. The right side uses a non-short-circuit |,
            // but it is a plain local, so nothing extra runs. Example: change mode, variable not
            // declared, point unchanged gives no point name.
            if ((!changeMode || Variables.IsVariableDeclared(NameGeneratorVariable["Point"])) | pointChanged)
            {
                ret.Add(NameGeneratorDisplay.GetParameterId("Point"), Position.DisplayName);
                if (changeMode & pointChanged)
                {
                    // In change mode with a changed point, the name the variable had before the
                    // change is recorded next to the new name.
                    ret.Add("Landalia.InitialPointName", MovementBehaviour.InitialPointVariableName);
                }
            }

            // Only behaviours that need a help point emit it, under the same rule as the main
            // point.
            if (MovementBehaviour.NeedsHelpPoint)
            {
                if ((!changeMode || Variables.IsVariableDeclared(NameGeneratorVariable["HelpPoint"])) | pointChanged)
                {
                    ret.Add(NameGeneratorDisplay.GetParameterId("HelpPoint"), HelpPosition.DisplayName);
                }
            }

            // Blending is a per-point setting only outside spline blocks; inside a block the key
            // is not emitted at all.
            if (!IsOnSplineFold && !IsOnPtpSplineFold)
            {
                ret.Add("Landalia.BlendingEnabled", IsBlendingEnabled.ToString(CultureInfo.InvariantCulture));
            }

            // A field counts as enabled when its toggle flag is set or when the form element
            // exists and is visible. Outside a block AddElementsAfter shows these fields without
            // the toggle, so the second test is what enables them there.
            bool isMovementDataParamEnabled = IsSplineParamEnabled
                                              ||
                                              InlineFormGenerator.IsChildWithNameExistingAndVisible(
                                                  NameGeneratorDisplay.GetParameterId("MovementData"));

            bool isVelocityParamEnabled = IsVelocityParamEnabled ||
                                          InlineFormGenerator.IsChildWithNameExistingAndVisible(VelocityIdentifier);

            // The collision-detection field is tracked by the name of its set-index element.
            bool isColDetectParamEnabled = IsCollisionDetectParamEnabled ||
                                          InlineFormGenerator.IsChildWithNameExistingAndVisible("Landalia.CurrentCDSetIndex");

            // Movement data goes into the cache under a key for its concrete type.
            // MovementDataScirc is tested inside the Ldat branch, so a Scirc value is stored under
            // both the Ldat and the Scirc key; a type matching neither branch only adds its
            // display name.
            if (isMovementDataParamEnabled)
            {
                if (MovementData is MovementDataLdat)
                {
                    GlobalCache.AddOrChange("TransferMovementDataLdat", MovementData);
                    if (MovementData is MovementDataScirc)
                    {
                        GlobalCache.AddOrChange("TransferMovementDataScirc", MovementData);
                    }
                }
                else if (MovementData is MovementDataPdat)
                {
                    GlobalCache.AddOrChange("TransferMovementDataPdat", MovementData);
                }

                ret.Add(NameGeneratorDisplay.GetParameterId("MovementData"), MovementData.DisplayName);
            }

            if (isVelocityParamEnabled)
            {
                // Velocity is formatted with the invariant culture, so the stored text does not
                // depend on the panel's locale.
                ret.Add(VelocityIdentifier, Velocity.ToString(CultureInfo.InvariantCulture));
            }

            // Cartesian motions look at the path-velocity field and joint motions at the PTP
            // field; either one being visible marks velocity as enabled.
            if (MovementBehaviour.IsCartesian)
            {
                ret.Add("Landalia.VelocityFieldEnabled", (isVelocityParamEnabled || InlineFormGenerator.IsChildWithNameExistingAndVisible("Landalia.VelocityPath")).ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                ret.Add("Landalia.VelocityFieldEnabled", (isVelocityParamEnabled || InlineFormGenerator.IsChildWithNameExistingAndVisible("Landalia.VelocityPtp")).ToString(CultureInfo.InvariantCulture));
            }

            // The enabled flag is always written and the set index only when enabled;
            // OnBlockChange and CheckEnabledParameters read this flag back.
            ret.Add("Landalia.ColDetectFieldEnabled", isColDetectParamEnabled.ToString(CultureInfo.InvariantCulture));
            if (isColDetectParamEnabled)
            {
                ret.Add("Landalia.CurrentCDSetIndex", CurrentCDSetIndex.ToString(CultureInfo.InvariantCulture));
            }

            // Written unconditionally so that a later build can tell disabled from never stored.
            ret.Add("Landalia.MovementParameterFieldEnabled", isMovementDataParamEnabled.ToString(CultureInfo.InvariantCulture));

            // Spline logic data is only added while the logic button is enabled, so hidden
            // triggers and conditions do not reach the code.
            if (IsLogicParamEnabled)
            {
                ActionData.AddParameters(ret);
            }

            // Raised last, after every built-in key is present, together with the common injection
            // parameters and the change-mode flag.
            InjectionParameters fooParameters = GetCommonInjectionParameters();
            fooParameters.Add(InjectionData.Parameters, ret);
            fooParameters.Add(InjectionData.MovementTypeChanged, changeMode);
            Injection.Raise("MovementBase", InjectionMethods.OnGetParameters, fooParameters);

            return ret;
        }

        /// <summary>
        ///   Determines whether the parameters of the current inline form are valid.
        /// </summary>
        /// <returns>
        ///   <c>true</c>, if the parameters are valid, otherwise, <c>false</c>.
        /// </returns>
        protected internal override bool CanCloseInlineForm()
        {
            // Base checks run first; a failure there ends the check before any dialog is shown.
            if (!base.CanCloseInlineForm())
            {
                return false;
            }

            // The angle is only checked while it is enabled; a disabled angle never blocks
            // closing.
            if (IsAngleEnabled)
            {
                // The bounds are inclusive: -400 and 400 pass without a question, while 401 or
                // -401 open the confirmation.
                if (Angle < -400 || Angle > 400)
                {
                    MessageBoxButtons msgRet = messageHelper.DialogAskForWriteAngleGreaterFourHundret(Angle);
                    // Yes keeps the value and goes on to the logic check; Cancel keeps the form
                    // open; any other answer reaches the throw below.
                    if (msgRet != MessageBoxButtons.Yes)
                    {
                        if (msgRet == MessageBoxButtons.Cancel)
                        {
                            return false;
                        }

                        throw new NotSupportedException();
                    }
                }
            }

            // Spline logic is validated only while it is enabled.
            if (IsLogicParamEnabled && !ActionData.Validate())
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Determines whether the current inline form can be opened.
        /// </summary>
        /// <returns>true, if the inline form can be opened, otherwise, false.</returns>
        protected internal override bool CanOpenInlineForm()
        {
            // Checks run cheapest and most general first: placement in the program, then robot
            // mastering, then user rights.
            if (!CheckAddIsAllowed())
            {
                return false;
            }

            if (!CheckRobotIsMastered())
            {
                return false;
            }

            // User rights for the move type are only checked inside a spline or PTP spline block;
            // outside, a successful placement and mastering check is enough.
            if (IsOnSplineFold || IsOnPtpSplineFold)
            {
                if (!CheckUserRightsForMoveType())
                {
                    Messages.ShowMessageFromModule("TechHandler", "NoRightsToUseILF");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Determines whether the specified pasteBuffer has paste buffer can be pasted.
        /// </summary>
        /// <param name="parameters">the paste buffers command inline form parameters</param>
        /// <param name="pasteBuffer">the paste buffer</param>
        /// <returns>
        /// a value, indicating whether paste buffer can be pasted
        /// </returns>
        protected internal override EditAnswers CanPaste(InlineFormParameters parameters, IPasteBuffer pasteBuffer)
        {
            // Only IsOnSplineFold is tested here, so when pasting, a position in a PTP spline
            // block counts as outside a spline block.
            if (!MovementBehaviourSpline.IsAllowedOutsideSplineBlock && !IsOnSplineFold)
            {
                messageHelper.MsgNotAllowedOutsideSplineBlock();
                return EditAnswers.NotAllowed;
            }

            // Pasting is also refused when the pasted point's tool, base or external-TCP setting
            // differs from the block at the paste target.
            if (!CheckToolAndBase(pasteBuffer))
            {
                messageHelper.MsgNoMatchingToolAndBase();
                return EditAnswers.NotAllowed;
            }

            // The base class decides once both spline-specific checks pass.
            return base.CanPaste(parameters, pasteBuffer);
        }

        /// <summary>
        ///   Checks the tool and base.
        /// </summary>
        /// <param name="pasteBuffer">the paste buffer to paste</param>
        /// <returns>indicates whether the tool and the base are the same</returns>
        private bool CheckToolAndBase(IPasteBuffer pasteBuffer)
        {
            // Starts as a match; it only turns false when both frames are known and differ.
            bool ret = true;

            //Parse->Model
            KrlModel pasteBufferKrlModel = new KrlModel(
                new TemporaryFileStore(new StringCodeReader(string.Empty) { FileName = pasteBuffer.SrcSource.FileName }, false), 
                pasteBuffer.DatSource,
                Messages);

            // frBuffer is read from the open module at the opening cursor line and requires a
            // block; frTarget is read from the paste buffer's source, parsed into its own fold
            // model, with declarations resolved through a model built from an empty source reader
            // plus the buffer's data source.
            FrameData frBuffer = GetSplineBlockFrameData(Module.LineCursorWasOnOpening, Module.FoldModel, true, null);
            FrameData frTarget = GetSplineBlockFrameData(pasteBuffer.SrcEditStartLine, FoldModelCreator.Parse(pasteBuffer.SrcSource), false, pasteBufferKrlModel);

            // If either side yields no frame data, the comparison is skipped and the paste is
            // allowed.
            if (frTarget == null || frBuffer == null)
            {
                return true;
            }

            // All three settings must be equal. Example: tool 1/base 2 against tool 1/base 3 gives
            // false.
            if (frTarget.CurrentToolIndex != frBuffer.CurrentToolIndex ||
                frTarget.CurrentBaseIndex != frBuffer.CurrentBaseIndex || 
                frTarget.IsExternalTcp != frBuffer.IsExternalTcp)
            {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Gets the spline block frame data.
        /// </summary>
        /// <param name="startLine">the start line.</param>
        /// <param name="foldModel">the fold model.</param>
        /// <param name="mustBeSplineFold">if set to <c>true</c> [must be spline fold].</param>
        /// <param name="model">the model to use for declaration lookup</param>
        /// <returns>the frame data</returns>
        private FrameData GetSplineBlockFrameData(int startLine, FoldModel foldModel, bool mustBeSplineFold, KrlModel model)
        {
            // No fold at the start line means no frame data.
            FoldModelFold fold = foldModel.GetFoldByLineNumber(startLine);
            if (fold == null)
            {
                return null;
            }

            // Climbs to the enclosing block the same way IsOnSplineFold does; without a block
            // ancestor the innermost fold is used.
            FoldModelFold origFold = GetParentWhichIsDirectChildOfSplineBlock(fold);
            if (origFold != null)
            {
                fold = origFold.Parent;
            }

            // With mustBeSplineFold false, a fold that is not a block is used as is, for example a
            // plain point fold in the paste buffer.
            if (mustBeSplineFold && (!fold.IsSplineFold() && !fold.IsPtpSplineFold()))
            {
                return null;
            }

            FoldParamsParser foldParamsParser = new FoldParamsParser(fold.Text);

            // When all three keys are stored in the fold text, the frame is built from them alone
            // without looking up any declaration; Convert throws on text that is not a number or
            // boolean.
            if(foldParamsParser.ContainsKey("Landalia.CurrentToolIndex")
                && foldParamsParser.ContainsKey("Landalia.CurrentBaseIndex")
                && foldParamsParser.ContainsKey("Landalia.ExternalTcpEnabled"))
            {
                //New structure with all needed infos: Tool, Base and ExternalTcp
                return new FrameData(this, new PositionCartesianStructure(this, false))
                {
                    CurrentToolIndex = Convert.ToInt32(foldParamsParser["Landalia.CurrentToolIndex"], CultureInfo.InvariantCulture),
                    CurrentBaseIndex = Convert.ToInt32(foldParamsParser["Landalia.CurrentBaseIndex"], CultureInfo.InvariantCulture),
                    IsExternalTcp = Convert.ToBoolean(foldParamsParser["Landalia.ExternalTcpEnabled"], CultureInfo.InvariantCulture)
                };
            }

            // Otherwise the frame is resolved through a point name, preferring the block point
            // name over the plain one.
            string fnameStr = string.Empty;
            if (foldParamsParser.ContainsKey("Landalia.SplineBlockPointName"))
            {
                fnameStr = foldParamsParser["Landalia.SplineBlockPointName"];
            }
            else if (foldParamsParser.ContainsKey("Landalia.PointName"))
            {
                fnameStr = foldParamsParser["Landalia.PointName"];
            }

            if (!string.IsNullOrEmpty(fnameStr))
            {
                // Side effect: writes the name into the name cache for Point and FrameData and
                // replaces this instance's PointParamData and Position, so this check changes the
                // command's own point state.
                NameGeneratorDisplay.SetNameInCache("Point", fnameStr);
                NameGeneratorDisplay.SetNameInCache("FrameData", fnameStr);
                PointParamData = new PointParameterData(this);
                PointParamData.InitFromParameters(foldParamsParser);
                Position = new PositionCartesianStructure(this, false);
                FrameData fr = new FrameData(this, Position);
                // A given model, as for the paste buffer, is used for the declaration lookup;
                // without one the module's variable provider is used.
                if (model != null)
                {
                    fr.InitFromKrlModel(model);
                }
                else
                {
                    fr.InitFromVariablesProvider(Variables);
                }

                return fr;
            }

            // No tool/base keys and no point name give null, which CheckToolAndBase treats as a
            // match.
            return null;
        }

        /// <summary>
        /// Called when the parameters must be migrated into a parameters with new version.
        /// </summary>
        /// <param name="parameters">The old parameters.</param>
        /// <returns>
        /// the new parameters
        /// </returns>
        protected internal override InlineFormParameters OnMigrateParameters(InlineFormParameters parameters)
        {
            // Base migration runs first; this override only adds keys to its result.
            InlineFormParameters ret = base.OnMigrateParameters(parameters);

            if (MovementBehaviour.NeedsHelpPoint)
            {
                // Old parameter sets are positional and the angle keys shift by one depending on
                // the cursor position: inside a spline block keys 8 and 10, otherwise 9 and 11.
                // Only the value key is copied, and only when both keys exist.
                string scircAnglePos = IsOnSplineFold ? "8" : "9";
                string scircAngleValuePos = IsOnSplineFold ? "10" : "11";

                if (parameters.ContainsKey(scircAnglePos) && parameters.ContainsKey(scircAngleValuePos))
                {
                    ret.Add("Landalia.Angle", parameters[scircAngleValuePos]);
                }
            }

            // The value at this position is appended to the prefixes CS, CV and T1 to T8 to find
            // the old spline-action declarations in the module's data list.
            const string declPosition = "12";

            // Needs an open module for the declaration lookup; without one the spline actions are
            // not migrated.
            if (parameters.ContainsKey(declPosition) && Module != null)
            {
                string cnVar = parameters[declPosition];
                string toParse = string.Empty;

                // Example: value 5 looks up CS5, removes the leading text up to CondStopPara and
                // parses the rest as a key/value list. Each key read below must exist in that
                // list, otherwise the dictionary indexer throws.
                ContextId varDeclaration = Module.KrlModel.module.DeclarationList.GetVariableDeclaration(string.Format("CS{0}", cnVar));
                if (varDeclaration != null)
                {
                    toParse = varDeclaration.Declaration.ToKrl();
                    toParse = toParse.Replace(string.Format("DECL ADAT CS{0}={{CondStopPara", cnVar), string.Empty);
                    Dictionary<string, string> datDict = this.GetDatDelcData(toParse);

                    // A found condition-stop declaration alone marks the stop as enabled.
                    ret.Add("CondStop", "ENABLED");
                    ret.Add("CondStopPath", datDict["CondStopPath"]);
                    ret.Add("CondStopOnStart", datDict["CondStopOnStart"]);
                    // The condition is stored without its surrounding quotes.
                    ret.Add("CondStopCondition", datDict["StopCondition[]"].Trim('\"'));
                }

                varDeclaration = Module.KrlModel.module.DeclarationList.GetVariableDeclaration(string.Format("CV{0}", cnVar));
                if (varDeclaration != null)
                {
                    toParse = varDeclaration.Declaration.ToKrl();
                    toParse = toParse.Replace(string.Format("DECL ADAT CV{0}={{ConstVelPara", cnVar), string.Empty);
                    Dictionary<string, string> datDict = this.GetDatDelcData(toParse);
                    // A type value of 1 maps to START; any other value maps to END.
                    ret.Add("ConstVelStartOrEnd", datDict["ConstVelTyp"] == "1" ? "START" : "END");
                    ret.Add("ConstVelPath", datDict["ConstVelPath"]);
                    ret.Add("ConstVelOnStart", datDict["ConstVelOnStart"]);
                }

                // Checks up to eight trigger declarations, T1 to T8. Each one found becomes keys
                // indexed from 1, such as Trigger[1] named Trigger 1.
                for (int i = 0; i < 8; i++)
                {
                    varDeclaration = Module.KrlModel.module.DeclarationList.GetVariableDeclaration(string.Format("T{0}{1}", i + 1, cnVar));
                    if (varDeclaration != null)
                    {
                        toParse = varDeclaration.Declaration.ToKrl();
                        toParse = toParse.Replace(string.Format("DECL ADAT T{0}{1}={{TriggerPara", i + 1, cnVar), string.Empty);
                        Dictionary<string, string> datDict = this.GetDatDelcData(toParse);

                        ret.Add(string.Format("Trigger[{0}]", i + 1), string.Format("Trigger {0}", i + 1));
                        ret.Add(string.Format("TriggerPath[{0}]", i + 1), datDict["TriggerPath"]);
                        ret.Add(string.Format("TriggerDelay[{0}]", i + 1), datDict["TriggerDelay"]);
                        ret.Add(string.Format("TriggerOnStart[{0}]", i + 1), datDict["TriggerOnStart"]);

                        // Output form. Example: $OUT[12]=TRUE gives channel 12, the text between
                        // the five-character prefix $OUT[ and the first ], and state TRUE because
                        // the text contains TRUE; any other text gives FALSE.
                        if (datDict["TriggerTask[]"].StartsWith("$OUT[", true, CultureInfo.InvariantCulture))
                        {
                            int closingBracket = datDict["TriggerTask[]"].IndexOf(']');
                            string channel = datDict["TriggerTask[]"].Substring(5, closingBracket - 5);
                            ret.Add(string.Format("TriggerChannel[{0}]", i + 1), channel);
                            ret.Add(
                                string.Format("TriggerState[{0}]", i + 1),
                                datDict["TriggerTask[]"].Contains("TRUE") ? "TRUE" : "FALSE");
                        }
                        else if (
                            datDict["TriggerTask[]"].StartsWith("PULSE($OUT[", true, CultureInfo.InvariantCulture))
                        {
                            // Pulse form, split on commas. Example: PULSE($OUT[3],TRUE,0.5) gives
                            // channel 3, the text after the eleven-character prefix PULSE($OUT[,
                            // then state TRUE and pulse time 0.5.
                            string[] triggerOutSplit = datDict["TriggerTask[]"].Split(',');
                            int closingBracket = triggerOutSplit[0].IndexOf(']');
                            // The channel stays 0 if the first part has no ] or nothing after the
                            // prefix.
                            string channel = "0";
                            if (closingBracket != -1 && triggerOutSplit[0].Length > 11)
                            {
                                channel = triggerOutSplit[0].Substring(11, closingBracket - 11);
                            }

                            ret.Add(string.Format("TriggerChannel[{0}]", i + 1), channel);
                            ret.Add(string.Format("TriggerState[{0}]", i + 1), triggerOutSplit[1]);
                            ret.Add(string.Format("TriggerPulseTime[{0}]", i + 1), triggerOutSplit[2]);
                        }
                        else if (datDict["TriggerTask[]"].ToUpper().Contains("PRIO="))
                        {
                            // Call form: the text before PRIO= is stored as the method and the
                            // text after it as the priority.
                            string[] cdSplit = datDict["TriggerTask[]"].Split(new[] { "PRIO=" }, StringSplitOptions.None);
                            ret.Add(string.Format("TriggerCallMethod[{0}]", i + 1), cdSplit[0]);
                            ret.Add(string.Format("TriggerCallPrio[{0}]", i + 1), cdSplit[1]);
                        }
                        else if (datDict["TriggerTask[]"].Contains("="))
                        {
                            // Assignment form. Example: X=5 gives variable X and value 5. The $OUT
                            // forms also contain =, but they are matched earlier and never reach
                            // this branch.
                            string[] eqSplit = datDict["TriggerTask[]"].Split('=');
                            ret.Add(string.Format("TriggerAssignVariable[{0}]", i + 1), eqSplit[0]);
                            ret.Add(string.Format("TriggerAssignValue[{0}]", i + 1), eqSplit[1]);
                        }
                        else
                        {
                            // Any other task text falls back to channel 0 with state FALSE.
                            ret.Add(string.Format("TriggerChannel[{0}]", i + 1), "0");
                            ret.Add(string.Format("TriggerState[{0}]", i + 1), "FALSE");
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        ///   Adds the angle list button on inline form.
        /// </summary>
        /// <returns>the List field button</returns>
        protected InlineFormGroup AddAngleListField()
        {
            // The list field is added first and the value field second; OnAngleChanged relies on
            // the value field being Children[1] of this group.
            InlineFormGroup group = InlineFormGenerator.AddGroup();
            // NOANGLE maps to an empty code fragment and ANGLE to the keyword; OnAngleChanged
            // compares the chosen key with ANGLE.
            group.AddListField(
                "Landalia.Angle",
                new Dictionary<string, string> { { "NOANGLE", string.Empty }, { "ANGLE", "ANGLE" } },
                OnAngleChanged);

            // Range defaults to -9999 to 9999 unless the configuration overrides it, and the
            // initial value is 90; InitializeAngleField later sets the real value.
            var angleValueField = group.AddIntField(
                "Landalia.AngleValue", 
                Configuration.GetValue("Ilf.Scirc.Angle.Min", -9999),
                Configuration.GetValue("Ilf.Scirc.Angle.Max", 9999),
                90, 
                ScircAngleChanged);

            angleValueField.Label = "=";
            angleValueField.Step = Configuration.GetValue("Ilf.Scirc.Angle.Step", 1);
            angleValueField.Unit = "°";
            return group;
        }

        /// <summary>
        /// Adds elements to dynamically generated inline form after it has been layouted.
        /// </summary>
        protected override void AddElementsAfter()
        {
            // Base elements must exist first, since the fields looked up by name below are created
            // there.
            base.AddElementsAfter();

            // add Angle group if needed
            if (MovementBehaviour.NeedsHelpPoint && MovementBehaviour.Movement != Movements.CIRC)
            {
                // Only help-point behaviours other than CIRC get the angle group; otherwise
                // AngleGroup is not assigned here and InitializeAngleField returns early.
                AngleGroup = AddAngleListField();
            }

            // Outside a block all four fields are shown; inside, blending is hidden and each other
            // field follows its toggle flag. Each lookup expects the named field to exist.
            InlineFormGenerator.GetChildByName("Landalia.BlendingEnabled").IsVisible = (!IsOnSplineFold && !IsOnPtpSplineFold);
            InlineFormGenerator.GetChildByName(MovementBehaviour.IsCartesian ? "Landalia.VelocityPath" : "Landalia.VelocityPtp").IsVisible = (!IsOnSplineFold && !IsOnPtpSplineFold) || IsVelocityParamEnabled;
            InlineFormGenerator.GetChildByName("Landalia.CurrentCDSetIndex").IsVisible = (!IsOnSplineFold && !IsOnPtpSplineFold) || IsCollisionDetectParamEnabled;
            InlineFormGenerator.GetChildByName(NameGeneratorDisplay.GetParameterId("MovementData")).IsVisible = (!IsOnSplineFold && !IsOnPtpSplineFold) || IsSplineParamEnabled;
        }

        /// <summary>
        ///   Builds the dynamic inline form.
        /// </summary>
        /// <param name="parameters">The inline form parameters.</param>
        protected override void BuildInlineForm(InlineFormParameters parameters)
        {
            // Resets the toggles and the visibility marker so a rebuild does not carry state over
            // from the previous form.
            this.FieldVisibilitiesChanged = false;
            this.IsVelocityParamEnabled = false;
            this.IsCollisionDetectParamEnabled = false;
            this.IsSplineParamEnabled = false;

            // The flags are settled from the parameters or the stored defaults before the base
            // build runs.
            this.CheckEnabledParameters(parameters);

            // Suspends layout refreshes while fields are added and filled; the matching resume is
            // at the end of this method.
            InlineFormGenerator.SuspendRefreshInlineForm();

            base.BuildInlineForm(parameters);

            // add angle list field if the ILF was initialized with a help point
            if (MovementBehaviour.NeedsHelpPoint && MovementBehaviour.Movement != Movements.CIRC)
            {
                // Runs after the base build because InitializeAngleField returns early until
                // AngleGroup has been created.
                InitializeAngleField(parameters);
            }

            // initialize spline action data
            InitializeSplineActionData(parameters);

            // Resumes refreshing once all fields, the angle and the spline logic button are in
            // place.
            InlineFormGenerator.ResumeRefreshInlineForm();
        }

        /// <summary>
        /// Initializes the soft key bar elements.
        /// </summary>
        protected override void InitializeSoftkeyBar()
        {
            // Base commands are registered first; the spline commands below reuse
            // TouchUpCommandName and its help/target variants from there.
            base.InitializeSoftkeyBar();

            // The change-params group collects the velocity, spline-parameter and
            // collision-detection toggles under one menu.
            this.Commands.AddCommandGroup(ChangeParamsCommandName, "TechHandler#ChangeParams", "ChangeSplineParamsMenu");
            this.Commands.AddCommand(ChangeVelocityParamsCommandName, "TechHandler#ChangeParams", OnChangeVelocityParam);
            this.Commands.AddCommand(ChangeSplineParamsCommandName, "TechHandler#ChangeParams", OnChangeSplineParam);
            this.Commands.AddCommand(ChangeColDetectParamsCommandName, "TechHandler#ChangeParams", OnChangeColDetectParam);
            this.Commands.AddCommand(ToggleSplineLogicParamsCommandName, "TechHandler#Logic", OnToggleSplineLogic);
            // The spline action group gathers the path pickers and the trigger add/remove
            // commands.
            this.Commands.AddCommandGroup(SplineActionGroupName, "TechHandler#SplineActionGroup", "SplineActionMenu");
            this.Commands.AddCommand(GetConstVelPathCommandName, "TechHandler#GetConstVelPath", OnGetConstVelPath);
            this.Commands.AddCommand(GetCondStopPathCommandName, "TechHandler#GetCondStopPath", OnGetCondStopPath);
            this.Commands.AddCommand(GetTriggerPathCommandName, "TechHandler#GetTriggerPath", OnGetTriggerPath);
            this.Commands.AddCommand(AddTriggerCommandName, "TechHandler#AddTrigger", OnAddTrigger);
            this.Commands.AddCommand(RemoveTriggerCommandName, "TechHandler#RemoveTrigger", OnRemoveTrigger);
            // SoftKeyBars may be absent; the null-conditional calls then skip bar setup entirely.
            SoftKeyBars?.AddSoftKeyBar(TouchUpSplineSkbName, null, null, null, null, TouchUpCommandName);
            SoftKeyBars?.AddSoftKeyBar(TouchUpHelpTargetSplineSkbName, null, null, null, TouchUpHelpCommandName, TouchUpTargetCommandName);
            // 4 - 2 puts the change-params group in slot 2 of both bars; SetSoftKeyBars later
            // swaps this slot between change-params and spline logic.
            SoftKeyBars?[TouchUpSplineSkbName].SetCommandAt(4 - 2, this.Commands[ChangeParamsCommandName], true); // Move Params / Change Params
            SoftKeyBars?[TouchUpHelpTargetSplineSkbName].SetCommandAt(4 - 2, this.Commands[ChangeParamsCommandName], true); // Move Params / Change Params
            // Slot 3 holds the spline action group; EnableSplineActionSoftKey enables or disables
            // that same slot, given as 4 - 1.
            SoftKeyBars?[TouchUpSplineSkbName].SetCommandAt(3, this.Commands[SplineActionGroupName], false);
            SoftKeyBars?[TouchUpHelpTargetSplineSkbName].SetCommandAt(3, this.Commands[SplineActionGroupName], false);
        }

        /// <summary>
        ///   Inserts the path velocity field method.
        /// </summary>
        /// <param name="index">index where to insert</param>
        /// <param name="parameters">inline from parameters</param>
        /// <returns>the path velocity field</returns>
        protected InlineFormRealField InsertPathVelocityField(int index, InlineFormParameters parameters)
        {
            // count is the last valid child index: an index past it appends, anything else
            // inserts. Example: 5 children give count 4, so index 5 appends and index 4 inserts at
            // position 4.
            int count = InlineFormGenerator.Children.Count - 1;
            InlineFormRealField field;
            if (index > count)
            {
                // Default range is 0.001 to 2.0 m/s, and the initial value comes from the
                // PathVelocity parameter with 2.0 as fallback.
                field =
                    InlineFormGenerator.AddRealField(
                        "Landalia.VelocityPath",
                        Configuration.GetValue("Ilf.Cp.Velocity.Min", 0.001), 
                        Configuration.GetValue("Ilf.Cp.Velocity.Max", 2.0), 
                        GetInitialValue("PathVelocity", parameters, 2.0));
            }
            else
            {
                field =
                    InlineFormGenerator.InsertRealField(
                        "Landalia.VelocityPath",
                        index,
                        Configuration.GetValue("Ilf.Cp.Velocity.Min", 0.001), 
                        Configuration.GetValue("Ilf.Cp.Velocity.Max", 2.0), 
                        GetInitialValue("PathVelocity", parameters, 2.0));
            }

            // Step and unit are applied the same way on both the append and the insert path.
            field.Label = "Vel=";
            field.Step = Configuration.GetValue("Ilf.Cp.Velocity.Step", 0.01);
            field.Unit = "m/s";
            return field;
        }

        /// <summary>
        ///   Inserts the PTP/LIN velocity field 
        /// </summary>
        /// <param name="index">index to inserd at</param>
        /// <param name="parameters">inline from parameters</param>
        /// <returns>the velocity field</returns>
        protected InlineFormIntField InsertPtpVelocityField(int index, InlineFormParameters parameters)
        {
            // Same append-or-insert rule as the path field, with a percent range of 1 to 100 by
            // default and 100 as the initial value.
            int count = InlineFormGenerator.Children.Count - 1;
            InlineFormIntField field;
            if (index > count)
            {
                field = InlineFormGenerator.AddIntField("Landalia.VelocityPtp", Configuration.GetValue("Ilf.Ptp.Velocity.Min", 1), Configuration.GetValue("Ilf.Ptp.Velocity.Max", 100), GetInitialValue("PtpVelocity", parameters, 100));
            }
            else
            {
                field = InlineFormGenerator.InsertIntField("Landalia.VelocityPtp", index, Configuration.GetValue("Ilf.Ptp.Velocity.Min", 1), Configuration.GetValue("Ilf.Ptp.Velocity.Max", 100), GetInitialValue("PtpVelocity", parameters, 100));
            }

            field.Label = "Vel=";
            field.Step = Configuration.GetValue("Ilf.Ptp.Velocity.Step", 1);
            field.Unit = "%";
            return field;
        }

        /// <summary>
        ///   User hit on button for adding new trigger
        /// </summary>
        /// <param name="args">The parameters (ignored).</param>
        protected void OnAddTrigger(object[] args)
        {
            // The new trigger is named from the current count; for example, with two entries it
            // becomes Trigger 2. Once the count is above 8, a message is shown instead.
            if (ActionData.SplineTriggers.Count <= 8)
            {
                ActionData.AddTrigger(string.Format("Trigger {0}", ActionData.SplineTriggers.Count));
            }
            else
            {
                messageHelper.MsgMaxSplineTriggerCountReached();              
            }
        }

        /// <summary>
        /// Called when the block fold (the fold containing all points) has been changed.
        /// </summary>
        /// <param name="changedPointParameters">The changed point parameters .</param>
        /// <param name="parametersOfMe">The parameters of the inline form it is called on (e.g. 'LIN').</param>
        /// <param name="changedParameters">The changed parameters.</param>
        protected internal override void OnBlockChange(InlineFormParameters changedPointParameters, InlineFormParameters parametersOfMe, InlineFormParameters changedParameters)
        {
            // Each toggle flag is only updated when the block's parameters contain its key, so a
            // missing key keeps the current flag, unlike the angle below.
            if (parametersOfMe.ContainsKey("Landalia.VelocityFieldEnabled"))
            {
                IsVelocityParamEnabled = Convert.ToBoolean(parametersOfMe["Landalia.VelocityFieldEnabled"], CultureInfo.InvariantCulture);
            }

            if (parametersOfMe.ContainsKey("Landalia.ColDetectFieldEnabled"))
            {
                IsCollisionDetectParamEnabled = Convert.ToBoolean(parametersOfMe["Landalia.ColDetectFieldEnabled"], CultureInfo.InvariantCulture);
            }

            if (parametersOfMe.ContainsKey("Landalia.MovementParameterFieldEnabled"))
            {
                IsSplineParamEnabled = Convert.ToBoolean(parametersOfMe["Landalia.MovementParameterFieldEnabled"], CultureInfo.InvariantCulture);
            }

            // Angle enabling depends on the key being present, so a block without "Landalia.Angle"
            // always turns the angle off.
            this.IsAngleEnabled = parametersOfMe.ContainsKey("Landalia.Angle");
            // Conversion throws if the stored angle text is not an integer.
            if (this.IsAngleEnabled)
            {
                this.Angle = Convert.ToInt32(parametersOfMe["Landalia.Angle"], CultureInfo.InvariantCulture);
            }

            // The base runs after the flags are set from the block's parameters.
            base.OnBlockChange(changedPointParameters, parametersOfMe, changedParameters);
        }

        /// <summary>
        ///   Changes the spline param.
        /// </summary>
        /// <param name="args">The parameters (ignored).</param>
        protected void OnChangeSplineParam(object[] args)
        {
            // Toggles the flag and sets both change markers: FieldVisibilitiesChanged feeds
            // ShouldCodeBeGenerated and splineParamChanged feeds GetChangedValues.
            bool enabled = !IsSplineParamEnabled;

            IsSplineParamEnabled = enabled;
            // Shows or hides the movement-data field to match the new state, then refreshes the
            // layout.
            InlineFormGenerator.GetChildByName(NameGeneratorDisplay.GetParameterId("MovementData")).IsVisible = IsSplineParamEnabled;
            FieldVisibilitiesChanged = true;
            splineParamChanged = true;

            InlineFormGenerator.RefreshInlineForm();
        }

        /// <summary>
        ///   Changes the velocity param.
        /// </summary>
        /// <param name="args">The parameters (ignored).</param>
        protected void OnChangeVelocityParam(object[] args)
        {
            // Same toggle pattern for velocity; the field affected depends on whether the motion
            // is Cartesian.
            bool enabled = !IsVelocityParamEnabled;

            IsVelocityParamEnabled = enabled;
            InlineFormGenerator.GetChildByName(MovementBehaviour.IsCartesian ? "Landalia.VelocityPath" : "Landalia.VelocityPtp").IsVisible = IsVelocityParamEnabled;
            FieldVisibilitiesChanged = true;
            velocityParamChanged = true;

            InlineFormGenerator.RefreshInlineForm();
        }

        /// <summary>
        ///   Changes the colDetect param.
        /// </summary>
        /// <param name="args">The parameters (ignored).</param>
        protected void OnChangeColDetectParam(object[] args)
        {
            // Same toggle pattern for the collision-detection set index field.
            bool enabled = !IsCollisionDetectParamEnabled;

            IsCollisionDetectParamEnabled = enabled;
            InlineFormGenerator.GetChildByName("Landalia.CurrentCDSetIndex").IsVisible = IsCollisionDetectParamEnabled;
            FieldVisibilitiesChanged = true;
            colDetectParamChanged = true;

            InlineFormGenerator.RefreshInlineForm();
        }

        /// <summary>
        /// Called when the inline form is closed by user action.
        /// </summary>
        /// <param name="accept">
        /// <c>true</c> if the inline form was closed by user, 
        /// to confirm all changed notified.
        ///   </param>
        protected internal override void OnCloseInlineForm(bool accept)
        {
            // Change markers are cleared first, whether the form was accepted or cancelled.
            this.velocityParamChanged = false;
            this.splineParamChanged = false;
            this.colDetectParamChanged = false;
            if (accept)
            {
                // Equivalent to: not in change mode, or in change mode with code to generate. A
                // change that generates nothing does not overwrite the stored defaults.
                if (OpenReason.OpenAction != OpenActions.Change ||
                    (OpenReason.OpenAction == OpenActions.Change && ShouldCodeBeGenerated()))
                {
                    // Each flag is stored both in the global cache and in the module parameters;
                    // InitFromGlobalCacheOrModuleParameter reads the module value first.
                    GlobalCache.AddOrChange("Landalia.VelocityFieldEnabled", IsVelocityParamEnabled);
                    GlobalCache.AddOrChange("Landalia.ColDetectFieldEnabled", IsCollisionDetectParamEnabled);
                    GlobalCache.AddOrChange("Landalia.MovementParameterFieldEnabled", IsSplineParamEnabled);
                    ModuleParameters.AddOrChangeWithEncode("Landalia.VelocityFieldEnabled", Convert.ToString(IsVelocityParamEnabled, CultureInfo.InvariantCulture));
                    ModuleParameters.AddOrChangeWithEncode("Landalia.ColDetectFieldEnabled", Convert.ToString(IsCollisionDetectParamEnabled, CultureInfo.InvariantCulture));
                    ModuleParameters.AddOrChangeWithEncode("Landalia.MovementParameterFieldEnabled", Convert.ToString(IsSplineParamEnabled, CultureInfo.InvariantCulture));
                    
                    // The angle's enabled state is stored as a default for the next insert, which
                    // InitializeAngle reads outside change mode.
                    const string IlfScircAngleId = "Landalia.IsAngleEnabled";
                    GlobalCache.AddOrChange(IlfScircAngleId, IsAngleEnabled);
                    ModuleParameters.AddOrChangeWithEncode(IlfScircAngleId, Convert.ToString(IsAngleEnabled, CultureInfo.InvariantCulture));
                    // The angle value is only stored while enabled; a disabled angle leaves any
                    // earlier stored value in place.
                    if (IsAngleEnabled)
                    {
                        const string IlfScircAngleValueId = "Landalia.Angle";
                        GlobalCache.AddOrChange(IlfScircAngleValueId, Angle);
                        ModuleParameters.AddOrChangeWithEncode(IlfScircAngleValueId, Convert.ToString(Angle, CultureInfo.InvariantCulture));
                        ModuleParameters.AddOrChangeWithEncode(IlfScircAngleValueId, Convert.ToString(Angle, CultureInfo.InvariantCulture));
                    }
                }
            }

            // The base close runs after the defaults have been stored.
            base.OnCloseInlineForm(accept);
        }

        /// <summary>
        ///   Called when the inline form is about to be displayed.
        /// </summary>
        /// <param name="parameters">The inline form parameters.</param>
        /// <param name="transferParameters">The transfered parameters (ignored).</param>
        /// <returns>
        ///    control which hosts the inline form
        /// </returns>
        protected internal override Control OnDisplayInlineForm(InlineFormParameters parameters, object[] transferParameters)
        {
            //Clear the changen indicators
            this.velocityParamChanged = false;
            this.splineParamChanged = false;
            this.colDetectParamChanged = false;
            // The markers are cleared before the base displays the form, so only toggles made
            // during this session are reported.
            return base.OnDisplayInlineForm(parameters, transferParameters);
        }

        /// <summary>
        /// Called when a CondStop path shal be selected.
        /// </summary>
        /// <param name="args">The parameters (ignored).</param>
        protected void OnGetCondStopPath(object[] args)
        {
            // No action data means no build has run, so the command does nothing.
            if (ActionData == null)
            {
                return;
            }

            // Picking a path needs a selected program; otherwise a message names the affected
            // action.
            if (Module.IsProgramSelected)
            {
                ActionData.SetPath("CondStop");
            }
            else
            {
                TechHandlerMessages.ShowMessage("ErrorSplineActionProgrammNotSelected", Resources.GetString("CondStop"));
            }
        }

        /// <summary>
        /// Called when a ConstVel path shal be selected.
        /// </summary>
        /// <param name="args">The parameters (ignored).</param>
        protected void OnGetConstVelPath(object[] args)
        {
            if (ActionData == null)
            {
                return;
            }

            if (Module.IsProgramSelected)
            {
                ActionData.SetPath("ConstVel");
            }
            else
            {
                // The message uses the same error key, with the ConstVel caption from resources.
                TechHandlerMessages.ShowMessage("ErrorSplineActionProgrammNotSelected", Resources.GetString("ParamListConstVelStartOrEnd"));
            }
        }

        /// <summary>
        /// Called when a Trigger path shal be selected.
        /// </summary>
        /// <param name="args">The parameters (ignored).</param>
        protected void OnGetTriggerPath(object[] args)
        {
            if (ActionData == null)
            {
                return;
            }

            if (Module.IsProgramSelected)
            {
                ActionData.SetPath("Trigger");
            }
            else
            {
                // Without a current trigger no message is shown at all.
                string actTrigName = ActionData.GetActualTriggerName();
                if (!string.IsNullOrEmpty(actTrigName))
                {
                    TechHandlerMessages.ShowMessage("ErrorSplineActionProgrammNotSelected", actTrigName);
                }
            }
        }

        /// <summary>
        /// Called when the parent spline block inline form changed or not.
        /// </summary>
        /// <param name="parameters">The spline point parameters.</param>
        /// <param name="parentParameters">The parent spline block parameters.</param>
        protected internal override void OnParentChanged(FoldParamsParser parameters, InlineFormParameters parentParameters)
        {
            // Base handling runs first; the flags are only taken over when the parent parameters
            // carry the global-point key that GetParameters writes.
            base.OnParentChanged(parameters, parentParameters);
            if (parentParameters.ContainsKey("Landalia.IsGlobalPoint"))
            {
                // Flags follow the point's own fold parameters and are only updated when the key
                // is present.
                if (parameters.ContainsKey("Landalia.VelocityFieldEnabled"))
                {
                    IsVelocityParamEnabled = Convert.ToBoolean(parameters["Landalia.VelocityFieldEnabled"], CultureInfo.InvariantCulture);
                }

                if (parameters.ContainsKey("Landalia.ColDetectFieldEnabled"))
                {
                    IsCollisionDetectParamEnabled = Convert.ToBoolean(parameters["Landalia.ColDetectFieldEnabled"], CultureInfo.InvariantCulture);
                }

                if (parameters.ContainsKey("Landalia.MovementParameterFieldEnabled"))
                {
                    IsSplineParamEnabled = Convert.ToBoolean(parameters["Landalia.MovementParameterFieldEnabled"], CultureInfo.InvariantCulture);
                }

                // The point's fold is then regenerated from its own parameters and the parent's.
                DoFoldReplaceWithChangedParameters(parameters, parentParameters, true);
            }
        }

        /// <summary>
        /// User hit on button for removing a trigger
        /// </summary>
        /// <param name="args">The parameters (ignored)</param>
        protected void OnRemoveTrigger(object[] args)
        {
            // Removes the highest-numbered trigger and selects the one before it. Example: count 3
            // removes Trigger 2 and selects Trigger 1; count 2 removes Trigger 1 and selects NONE;
            // a count of 1 or less does nothing.
            if (ActionData.SplineTriggers.Count > 1)
            {
                int nrOfDel = ActionData.SplineTriggers.Count - 1;
                int actIndex = (nrOfDel < 1 ? 0 : nrOfDel - 1);
                string actTriggName = actIndex == 0 ? "NONE" : string.Format("Trigger {0}", actIndex);
                ActionData.RemoveTrigger(string.Format("Trigger {0}", nrOfDel), actTriggName);
            }
        }

        /// <summary>
        /// Called when the toggle logic param softkey is pressed.
        /// </summary>
        /// <param name="args">The parameters (ignored).</param>
        protected void OnToggleSplineLogic(object[] args)
        {
            // Does nothing until InitializeSplineActionData has created the button.
            if (LogicListFieldButton != null)
            {
                if (IsLogicParamEnabled)
                {
                    LogicListFieldButton.IsVisible = false;
                    IsLogicParamEnabled = false;
                }
                else
                {
                    LogicListFieldButton.IsVisible = true;
                    IsLogicParamEnabled = true;
                }

                // Marks the form as changed so ShouldCodeBeGenerated also writes code when only
                // the logic visibility changed.
                FieldVisibilitiesChanged = true;
                InlineFormGenerator.RefreshInlineForm();

                // The spline action softkey follows the logic state, so path and trigger commands
                // are only available while logic is shown.
                EnableSplineActionSoftKey(IsLogicParamEnabled);
            }
        }

        /// <summary>
        /// Redeclares the E6POS position variable and the frame data.
        /// </summary>
        protected override void RedeclareFrameAndMovementData()
        {
            // Outside a block both frame and movement data are redeclared at the point.
            if (!IsOnSplineFold && !IsOnPtpSplineFold)
            {
                RedeclareFrameAndMovementDataOutsideSplineBlock();
                return;
            }

            // Inside a block frame data is not redeclared, and movement data only when the point
            // has its own spline parameters.
            if (IsSplineParamEnabled)
            {
                RedeclareFrameAndMovementDataIfSplineParamIsActiveInsideSplineBlock();
            }
        }

        /// <summary>
        /// Redeclares the frame and movement data if spline param is active inside a spline block.
        /// </summary>
        private void RedeclareFrameAndMovementDataIfSplineParamIsActiveInsideSplineBlock()
        {
            // When movement-data redeclaration is suppressed, nothing is done inside a block.
            if (SuppressMovementDataRedeclare)
            {
                return;
            }

            // A global point puts its movement data in the global or the module data list
            // depending on configuration, with module level as default; a local point goes through
            // the generic path.
            if (PointParamData.IsGlobal)
            {
                if (Configuration.GetValue("BelneVel.Techhandler.MovementBasic.MovementBase.PDATglobal_WhenE6POSglobal", defaultValue: false))
                {
                    Module.GlobalRedeclare(MovementData);
                }
                else
                {
                    Module.Redeclare(MovementData);
                }
            }
            else
            {
                RedeclareGenericStructure(MovementData);
            }
        }

        /// <summary>
        /// Redeclares the frame and movement data outside a spline block.
        /// </summary>
        private void RedeclareFrameAndMovementDataOutsideSplineBlock()
        {
            // Defaults differ for a global point: frame data goes global unless configured
            // otherwise, while movement data stays at module level unless configured otherwise.
            if (PointParamData.IsGlobal)
            {
                if (Configuration.GetValue("BelneVel.Techhandler.MovementBasic.MovementBase.FDATglobal_WhenE6POSglobal", defaultValue: true))
                {
                    Module.GlobalRedeclare(FrameData);
                }
                else
                {
                    Module.Redeclare(FrameData);
                }

                if (!SuppressMovementDataRedeclare)
                {
                    if (Configuration.GetValue("BelneVel.Techhandler.MovementBasic.MovementBase.PDATglobal_WhenE6POSglobal", defaultValue: false))
                    {
                        Module.GlobalRedeclare(MovementData);
                    }
                    else
                    {
                        Module.Redeclare(MovementData);
                    }
                }
            }
            else
            {
                // A local point redeclares both structures through the generic path, still
                // respecting the movement-data suppression.
                RedeclareGenericStructure(FrameData);

                if (!SuppressMovementDataRedeclare)
                {
                    RedeclareGenericStructure(MovementData);
                }
            }
        }

        /// <summary>
        /// Sets the soft key bars.
        /// </summary>
        protected override void SetSoftKeyBars()
        {
            // Slot 2 shows the change-params group inside a block and the spline logic toggle
            // outside one.
            if (IsOnSplineFold || IsOnPtpSplineFold)
            {
                SoftKeyBars?[TouchUpSplineSkbName].SetCommandAt(4 - 2, this.Commands[ChangeParamsCommandName], true);
                SoftKeyBars?[TouchUpHelpTargetSplineSkbName].SetCommandAt(4 - 2, this.Commands[ChangeParamsCommandName], true);
            }
            else
            {
                SoftKeyBars?[TouchUpSplineSkbName].SetCommandAt(4 - 2, this.Commands[ToggleSplineLogicParamsCommandName], true);
                SoftKeyBars?[TouchUpHelpTargetSplineSkbName].SetCommandAt(4 - 2, this.Commands[ToggleSplineLogicParamsCommandName], true);
            }

            // Help-point behaviours show the help/target bar; all others show the plain touch-up
            // bar.
            SoftKeyBar skb = SoftKeyBars?[TouchUpSplineSkbName];
            if (MovementBehaviour.NeedsHelpPoint)
            {
                skb = SoftKeyBars?[TouchUpHelpTargetSplineSkbName];
            }

            // The null-conditional handles SoftKeyBars being absent.
            skb?.Show();
        }

        /// <summary>
        ///   Indicates whether the code shall be generated.
        /// </summary>
        /// <returns>
        ///   <c>True</c>, if the code shall be generated, otherwise, <c>false</c>.
        /// </returns>
        protected override bool ShouldCodeBeGenerated()
        {
            // Code is generated when field visibility changed, when spline action settings
            // changed, or when the base finds a reason; ActionData must exist by then.
            return FieldVisibilitiesChanged || ActionData.SettingsHaveBeenChanged || base.ShouldCodeBeGenerated();
        }

        /// <summary>
        /// Gets the parent fold that is a direct child of ptp spline block 
        /// </summary>
        /// <param name="childFoldModelFold">child fold</param>
        /// <returns>the parent</returns>
        private static FoldModelFold GetParentWhichIsDirectChildOfPtpSplineBlock(FoldModelFold childFoldModelFold)
        {
            // Walks upward from the given fold and stops at the first fold whose parent is a PTP
            // spline fold. Example: a point fold directly in the block returns itself, and a fold
            // nested one level deeper returns its parent. Past the root the loop returns null.
            for (; childFoldModelFold != null; childFoldModelFold = childFoldModelFold.Parent)
            {
                if (childFoldModelFold.Parent != null && childFoldModelFold.Parent.IsPtpSplineFold())
                {
                    break;
                }
            }

            return childFoldModelFold;
        }

        /// <summary>
        /// Gets the parent fold that is a direct child of spline block
        /// </summary>
        /// <param name="childFoldModelFold">child fold</param>
        /// <returns>the parent</returns>
        private static FoldModelFold GetParentWhichIsDirectChildOfSplineBlock(FoldModelFold childFoldModelFold)
        {
            for (; childFoldModelFold != null; childFoldModelFold = childFoldModelFold.Parent)
            {
                // && binds tighter than ||: the parent must be non-null, its trimmed text must
                // start with ;FOLD (ignoring case), and it must be either a spline or a PTP spline
                // fold.
                if (childFoldModelFold.Parent != null && 
                    childFoldModelFold.Parent.Text.Trim().StartsWith(";FOLD", true, CultureInfo.InvariantCulture) && 
                    childFoldModelFold.Parent.IsSplineFold() ||
                    childFoldModelFold.Parent != null &&
                    childFoldModelFold.Parent.Text.Trim().StartsWith(";FOLD", true, CultureInfo.InvariantCulture) &&
                    childFoldModelFold.Parent.IsPtpSplineFold())
                {
                    break;
                }
            }

            // Null when no ancestor sits directly in a block; callers then keep the fold they
            // started from.
            return childFoldModelFold;
        }

        /// <summary>
        /// Checks if add is allowed.
        /// </summary>
        /// <returns><c>true</c> if parameter could be added</returns>
        private bool CheckAddIsAllowed()
        {
            // Outside any block only the behaviour's permission for outside placement matters.
            if (!IsOnSplineFold && !IsOnPtpSplineFold)
            {
                if (!MovementBehaviourSpline.IsAllowedOutsideSplineBlock)
                {
                    messageHelper.MsgNotAllowedOutsideSplineBlock();
                    return false;
                }
            }
            else
            {
                // Reached only after a getter found a block; if the cursor fold is not the block
                // itself, the block is taken as the parent of the direct child found by the climb.
                FoldModelFold cursorLineFold = Module.FoldModel.GetFoldByLineNumber(Module.LineCursorWasOnOpening);
                FoldModelFold splineFold;

                if (cursorLineFold.IsSplineFold() ||
                    cursorLineFold.IsPtpSplineFold())
                {
                    splineFold = cursorLineFold;
                }
                else
                {
                    splineFold = GetParentWhichIsDirectChildOfSplineBlock(cursorLineFold).Parent;
                }

                // Uses the current cursor line, not the one at opening. With the collapsed block
                // header under the cursor, the insert counts as after the block, so only the
                // outside permission is checked.
                if (Module.LineCursorIsOn == splineFold.StartLine.LineNumber && Module.IsCursorOnClosedFold)
                {
                    if ((cursorLineFold.IsSplineFold() || cursorLineFold.IsPtpSplineFold()) && !MovementBehaviourSpline.IsAllowedOutsideSplineBlock)
                    {
                        messageHelper.MsgNotAllowedOutsideSplineBlock();
                        return false;
                    }
                }
                else
                {
                    // Each block kind has its own permission on the behaviour.
                    if (splineFold.IsPtpSplineFold() &&
                        !MovementBehaviourSpline.IsAllowedInPtpSplineBlock)
                    {
                        messageHelper.MsgNotAllowedInPtpSplineBlock();
                        return false;
                    }

                    if (splineFold.IsSplineFold() &&
                        !MovementBehaviourSpline.IsAllowedInSplineBlock)
                    {
                        messageHelper.MsgNotAllowedInSplineBlock();
                        return false;
                    }

                    if (Module.LineCursorWasOnOpening >= splineFold.DirectChildFolds.Last().StartLine.LineNumber)
                    {
                        messageHelper.MsgNotAllowedAtThisPoint();
                        return false;
                    }

                    // Between the block start and the end of the first child fold, adding is only
                    // allowed with the cursor on the first child's start line and that fold
                    // closed; this expects the block to have at least one child fold.
                    if (Module.LineCursorWasOnOpening != splineFold.StartLine.LineNumber 
                        && Module.LineCursorWasOnOpening <= splineFold.DirectChildFolds.FirstOrDefault().EndLine.LineNumber)
                    {
                        if (Module.LineCursorIsOn != splineFold.DirectChildFolds.FirstOrDefault().StartLine.LineNumber
                            || !Module.IsCursorOnClosedFold)
                        {
                            messageHelper.MsgNotAllowedAtThisPoint();
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Checks which parameters are enabled.
        /// </summary>
        /// <param name="parameters">the inline form parameters</param>
        private void CheckEnabledParameters(InlineFormParameters parameters)
        {
            // An explicit parameter wins; otherwise the stored default from module parameters or
            // the global cache is used.
            if (parameters.ContainsKey("Landalia.VelocityFieldEnabled"))
            {
                IsVelocityParamEnabled = Convert.ToBoolean(parameters["Landalia.VelocityFieldEnabled"], CultureInfo.InvariantCulture);
            }
            else
            {
                IsVelocityParamEnabled = this.InitFromGlobalCacheOrModuleParameter("Landalia.VelocityFieldEnabled");
            }

            if (parameters.ContainsKey("Landalia.ColDetectFieldEnabled"))
            {
                IsCollisionDetectParamEnabled = Convert.ToBoolean(parameters["Landalia.ColDetectFieldEnabled"], CultureInfo.InvariantCulture);
            }
            else
            {
                IsCollisionDetectParamEnabled = this.InitFromGlobalCacheOrModuleParameter("Landalia.ColDetectFieldEnabled");
            }

            if (parameters.ContainsKey("Landalia.MovementParameterFieldEnabled"))
            {
                IsSplineParamEnabled = Convert.ToBoolean(parameters["Landalia.MovementParameterFieldEnabled"], CultureInfo.InvariantCulture);
            }
            else
            {
                IsSplineParamEnabled = this.InitFromGlobalCacheOrModuleParameter("Landalia.MovementParameterFieldEnabled");
            }

            // The angle only counts as enabled when the parameters carry its key; stored defaults
            // are handled later in InitializeAngle.
            if (parameters.ContainsKey("Landalia.Angle"))
            {
                IsAngleEnabled = true;
            }
            else
            {
                IsAngleEnabled = false;
            }
        }

        /// <summary>
        /// Initializes the flag from global cache or module parameter.
        /// </summary>
        /// <param name="key">the key</param>
        /// <returns>the value</returns>
        private bool InitFromGlobalCacheOrModuleParameter(string key)
        {
            // Module parameters take priority over the global cache, and the text is compared with
            // TRUE ignoring case. Example: True gives true, while yes or a missing key give false.
            bool ret = false;
            if (this.ModuleParameters.ContainsKey(key))
            {
                ret = this.ModuleParameters[key].ToUpper() == "TRUE";
            }
            else if (this.GlobalCache.ContainsKey(key))
            {
                ret = Convert.ToString(this.GlobalCache[key], CultureInfo.InvariantCulture).ToUpper() == "TRUE";
            }

            return ret;
        }

        /// <summary>
        /// Enables the spline action soft key.
        /// </summary>
        /// <param name="enable">if set to <c>true</c> the softkey is enabled</param>
        private void EnableSplineActionSoftKey(bool enable)
        {
            // The bar is chosen by help-point need, as in SetSoftKeyBars, and slot 3 holds the
            // spline action group.
            string skb = MovementBehaviour.NeedsHelpPoint ? TouchUpHelpTargetSplineSkbName : TouchUpSplineSkbName;
            SoftKeyBars?[skb].SetSoftKeyEnabled(4 - 1, enable);
        }

        /// <summary>
        ///   Get the changed values for change mode.
        /// </summary>
        /// <returns>the changed values</returns>
        protected override InlineFormParameters GetChangedValues()
        {
            // Only flags toggled in this session are added to the base's changed values; untouched
            // flags are left out.
            InlineFormParameters ret = base.GetChangedValues();
            if (this.velocityParamChanged)
            {
                ret.AddOrChange("Landalia.VelocityFieldEnabled", IsVelocityParamEnabled.ToString(CultureInfo.InvariantCulture));
            }

            if (this.colDetectParamChanged)
            {
                ret.AddOrChange("Landalia.ColDetectFieldEnabled", IsCollisionDetectParamEnabled.ToString(CultureInfo.InvariantCulture));
            }

            if (this.splineParamChanged)
            {
                ret.AddOrChange("Landalia.MovementParameterFieldEnabled", IsSplineParamEnabled.ToString(CultureInfo.InvariantCulture));
            }

            return ret;
        }

        /// <summary>
        ///   Constructs the Dictionary of the Datastruct.
        /// </summary>
        /// <param name="toParse">the Declatation to parse</param>
        /// <returns>the Dictionary object</returns>
        private Dictionary<string, string> GetDatDelcData(string toParse)
        {
            Dictionary<string, string> ret = new Dictionary<string, string>();

            // Removes outer braces, splits on commas, then splits each item at its first space
            // into key and value. Example: {CondStopPath 10.0,CondStopOnStart TRUE} gives
            // CondStopPath=10.0 and CondStopOnStart=TRUE. Items without a space are skipped, a
            // leading space gives an empty key, and Add throws on a repeated key.
            string[] arrayData = toParse.Trim().Trim('{', '}').Split(new char[] { ',' });
            foreach (string item in arrayData)
            {
                string[] entries = item.Split(new char[] { ' ' }, 2);
                if (entries.Length > 1)
                {
                    ret.Add(entries[0].Trim(), entries[1].Trim());
                }
            }

            return ret;
        }

        /// <summary>
        /// Initializes the angle.
        /// </summary>
        /// <param name="parameters">the inline form parameters</param>
        protected internal void InitializeAngle(InlineFormParameters parameters)
        {
            // In change mode only the given parameters decide; stored defaults are ignored, and
            // the angle falls back to 90 without a key.
            if (OpenReason.OpenAction == OpenActions.Change)
            {
                IsAngleEnabled = parameters != null && parameters.ContainsKey("Landalia.Angle");
                Angle = GetInitialValue("Landalia.Angle", parameters, 90);
                return;
            }

            // For a new insert the angle is enabled by the parameter key, then by the
            // module-parameter default, then by the global-cache default.
            this.IsAngleEnabled = (parameters != null && parameters.ContainsKey("Landalia.Angle")) ||
                                    (this.ModuleParameters.ContainsKey("Landalia.IsAngleEnabled") && this.ModuleParameters["Landalia.IsAngleEnabled"].ConvertTo<bool>()) ||
                                    (this.GlobalCache.ContainsKey("Landalia.IsAngleEnabled") && this.GlobalCache.GetValue<bool>("Landalia.IsAngleEnabled"));
            this.Angle = GetInitialValue("Landalia.Angle", parameters, 90);
        }

        /// <summary>
        /// Initializes the angle field.
        /// </summary>
        /// <param name="parameters">the parameters</param>
        protected internal void InitializeAngleField(InlineFormParameters parameters)
        {
            // Returns early when AddElementsAfter did not create the angle group.
            if (AngleGroup == null)
            {
                return;
            }

            this.InitializeAngle(parameters);

            // The list shows ANGLE or NOANGLE, and the value field is only visible while the angle
            // is enabled.
            var angleField = AngleGroup.GetChildByName("Landalia.Angle") as InlineFormListField;
            if (angleField != null)
            {
                angleField.Value = IsAngleEnabled ? "ANGLE" : "NOANGLE";

                var angleValueField = AngleGroup.GetChildByName("Landalia.AngleValue") as InlineFormIntField;
                if (angleValueField != null)
                {
                    angleValueField.Value = Angle;
                    angleValueField.IsVisible = IsAngleEnabled;
                }
            }
        }
        
        /// <summary>
        /// Initializes the spline action data.
        /// </summary>
        /// <param name="parameters">the parameters</param>
        protected internal void InitializeSplineActionData(InlineFormParameters parameters)
        {
            // A fresh action data object is created on every build and bound to whether the cursor
            // is in a spline block.
            ActionData = new SplineActionData(this, IsOnSplineFold);
            ActionData.DisplayName = "ADAT";
            if (parameters != null)
            {
                ActionData.InitializeWithParams(parameters);
            }

            // The logic button is added to the form and name changes update the action data's
            // display name.
            LogicListFieldButton = ActionData.AddToInlineForm(OnLogicNameChanged);
            // Logic is shown automatically when there is more than one trigger entry, the
            // condition stop is ENABLED, or the constant velocity is not DISABLED. Example: one
            // entry, stop DISABLED and velocity DISABLED give a hidden button.
            if (ActionData.SplineTriggers.Count > 1 
                || ActionData.CondStopState == "ENABLED"
                || ActionData.ConstVelStartOrEnd != "DISABLED")
            {
                LogicListFieldButton.IsVisible = true;
                IsLogicParamEnabled = true;
            }
            else
            {
                LogicListFieldButton.IsVisible = false;
                IsLogicParamEnabled = false;
            }

            // The softkey state is aligned with the initial logic state, as OnToggleSplineLogic
            // does for later toggles.
            EnableSplineActionSoftKey(IsLogicParamEnabled);
        }

        /// <summary>
        ///   Inserts the source code into the file.
        /// </summary>
        protected override void WriteSrc()
        {
            // A null result means nothing is written and the cursor is not moved.
            string code = CodeGenerator.GenerateCode();

            if (code == null)
            {
                // nothing to write
                return;
            }

            // Change and convert replace the fold under the cursor; other open actions insert new
            // lines.
            if (OpenReason.OpenAction == OpenActions.Change
                || OpenReason.OpenAction == OpenActions.Convert)
            {
                Module.ReplaceCurrentFold(code);
            }
            else
            {
                if (Module.CursorWasOnClosedFoldOnOpening)
                {
                    // With a closed fold at opening, the code goes after the whole fold and the
                    // cursor moves to the line after the returned fold end.
                    int foldEnd = Module.InsertLinesAfterCurrentFold(code);
                    Module.LineCursorIsOn = foldEnd + 1;
                }
                else
                {
                    // Otherwise the position is chosen by InsertLines, and the cursor moves to the
                    // line after the returned line.
                    int insertedAt = InsertLines(code, Module.LineCursorWasOnOpening);
                    Module.LineCursorIsOn = insertedAt + 1;
                }
            }
        }

        /// <summary>
        /// Inserts the lines on paste.
        /// </summary>
        /// <param name="lineToPasteAfter">the line to past after.</param>
        /// <param name="code">the code to insert</param>
        /// <returns>the inserted at line number</returns>
        internal override int InsertLinesOnPaste(int lineToPasteAfter, string code)
        {
            return this.InsertLines(code, lineToPasteAfter);
        }

        /// <summary>
        /// Inserts the generated lines.
        /// </summary>
        /// <param name="lines">The lines to insert.</param>
        /// <param name="lineNrToInsert">The line number to insert.</param>
        /// <returns>the actual inserted at line number.</returns>
        private int InsertLines(string lines, int lineNrToInsert)
        {
            // Without a fold at the line, the requested line is used unchanged.
            int insertedAt = lineNrToInsert;

            FoldModelFold fold = Module.FoldModel.GetFoldByLineNumber(lineNrToInsert);

            if (fold == null)
            {
                insertedAt = lineNrToInsert;
            }
            else
            {
                if (fold.IsSplineFold() || fold.IsPtpSplineFold())
                {
                    // On a block header the code is placed at the end line of the block's first
                    // child fold, and a collapsed block is opened first.
                    if (fold.StartLine.LineNumber == lineNrToInsert)
                    {
                        insertedAt = fold.Children.Where(f => f is FoldModelFold).Cast<FoldModelFold>().First().EndLine.LineNumber;
                        if (Module.IsCursorOnClosedFold)
                        {
                            Module.OpenCloseFoldCursorIsOn();
                        }
                    }
                    else
                    {
                        // Elsewhere inside a block the line number is taken from the model's line
                        // object.
                        insertedAt = Module.FoldModel.GetLine(lineNrToInsert).LineNumber;
                    }
                }
                else
                {
                    // Outside blocks a closed fold under the cursor uses its end line instead of
                    // its start.
                    if (Module.IsCursorOnClosedFold)
                    {
                        insertedAt = fold.EndLine.LineNumber;
                    }
                }
            }

            Module.InsertLines(insertedAt, lines);
            // Returns the line actually used so callers can place the cursor or count lines from
            // it.
            return insertedAt;
        }

        /// <summary>
        /// Angles the changed by keyb.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        private void OnAngleChanged(ChildBase field, string oldValue, string newValue)
        {
            // Only the ANGLE key enables the angle; the value field at Children[1], as built by
            // AddAngleListField, follows that state.
            IsAngleEnabled = newValue == "ANGLE";
            if (this.AngleGroup != null && this.AngleGroup.Children[1] != null)
            {
                var angleValueField = this.AngleGroup.Children[1] as InlineFormIntField;
                if (angleValueField != null)
                {
                    angleValueField.IsVisible = IsAngleEnabled;
                }
            }

            InlineFormGenerator.RefreshInlineForm();
            // Movement data is updated after the layout refresh so it reflects the new angle
            // state.
            MovementData.Update();
        }

        /// <summary>
        ///   Called when spline action name field value changed.
        /// </summary>
        /// <param name="fld">the spline action technology parameter field (identifies the trigger).</param>
        /// <param name="oldVal">The old value.</param>
        /// <param name="newVal">The new value.</param>
        private void OnLogicNameChanged(ChildBase fld, string oldVal, string newVal)
        {
            // The chosen logic name becomes the display name of the spline action data.
            ActionData.DisplayName = newVal;
        }

        /// <summary>
        /// Scircs the angle changed.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        private void ScircAngleChanged(ChildBase field, int oldValue, int newValue)
        {
            // Keeps Angle in step with each keypad change; it is later checked in
            // CanCloseInlineForm and stored in OnCloseInlineForm.
            Angle = newValue;
        }

        /// <summary>
        /// Called before inserting the fold block to the source to allow modification of source.
        /// </summary>
        /// <param name="parameters">The inline form parameters.</param>
        /// <param name="lineToPasteAfter">The line to paste after.</param>
        /// <returns>
        /// The first line number that is not empty.
        /// </returns>
        public override int OnQuickInsert(InlineFormParameters parameters, int lineToPasteAfter)
        {
            // Prepares positions and frame data from the parameters and stored defaults without
            // opening the form.
            this.InitializePositions(parameters);
            this.FrameData = this.MovementBehaviour.CreateFrameData();
            this.FrameData.InitFromModuleParasAndGlobalCache(this.ModuleParameters, this.GlobalCache);

            // With auto-increment on (the default), the help point and point get the next free
            // display name after the current one.
            if (Configuration.GetValue("BelneVel.Techhandler.MovementBasics.MovementBase.AutoIncrementOnPaste", true))
            {
                if (MovementBehaviour.NeedsHelpPoint)
                {
                    NameGeneratorDisplay.SetNameInCache(
                         "HelpPoint",
                         NameGeneratorDisplay.GetNextDisplayName("HelpPoint",
                         HelpPosition.DisplayName));
                }

                NameGeneratorDisplay.SetNameInCache(
                    "Point",
                    NameGeneratorDisplay.GetNextDisplayName("Point",
                    Position.DisplayName));
            }

            // Create Motion Parameter and init
            MovementData = MovementBehaviour.CreateMovementData();
            // A movement-data name from the parameters is used first, then stored defaults are
            // applied and the display name is initialised.
            if (parameters.ContainsKey(NameGeneratorDisplay.GetParameterId("MovementData")))
            {
                MovementData.DisplayName = parameters[NameGeneratorDisplay.GetParameterId("MovementData")];
            }

            MovementData.InitFromModuleParasAndGlobalCache(this.ModuleParameters, this.GlobalCache);
            this.InitializeMovementDataDisplayName(parameters);

            // Auto-increment also applies to movement data, and the new name is put in the name
            // cache for later inserts.
            if (Configuration.GetValue("BelneVel.Techhandler.MovementBasics.MovementBase.AutoIncrementOnPaste", true))
            {
                MovementData.DisplayName = NameGeneratorDisplay.GetNextDisplayName("MovementData", MovementData.DisplayName);
                NameGeneratorDisplay.SetNameInCache("MovementData", MovementData.DisplayName); 
            }

            InitializeProperties(parameters);

            // Positions come from transfer keys when present; otherwise a touch-up takes the
            // current robot position, and for the end point its orientation is also taken from the
            // previous position.
            if (MovementBehaviour.HasPosition)
            {
                if (parameters.ContainsKey("TransferEndPointPositionKey"))
                {
                    Module.Redeclare(Position.VariableName, "E6POS", parameters["TransferEndPointPositionKey"]);
                }
                else
                {
                   this.OnTouchUpEndPoint(null);
                   this.SetOrientationFromPreviousPosition(this.QuickInsertTransferData);
                }
            }

            if (MovementBehaviour.NeedsHelpPoint)
            {
                if (parameters.ContainsKey("TransferHelpPointPosition"))
                {
                    Module.Redeclare(HelpPosition.VariableName, "E6POS", parameters["TransferHelpPointPosition"]);
                }
                else
                {
                   this.OnTouchUpHelpPoint(null);
                }
            }

            // Declarations are written before the code is generated and inserted.
            this.RedeclareFrameAndMovementData();

            string code = CodeGenerator.GenerateCode();

            lineToPasteAfter = InsertLinesOnPaste(lineToPasteAfter, code);

            // Returns the insertion line plus the number of generated lines. Example: inserted at
            // 30 with 4 lines gives 34.
            int numberOfLines = code.SplitLines().Count();

            return lineToPasteAfter + numberOfLines;
        }
        #endregion Methods
    }
}
