namespace BelneVel.DraraNor.InlineForms.Helper
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Threading;
    using BelneVel.KrcFileLib;
    using BelneVel.KrcFileLib.Implementation;
    using BelneVel.Common.Technology.InlineFormGeneration;
    using BelneVel.Common.Technology.TechHandler2;
    using BelneVel.Common.Technology.TechHandler2.FileWork;
    using BelneVel.DraraNor.InlineForms.Interfaces;

    /// <summary>   Touch up base. </summary>
    public abstract class TouchUpBase : ITouchUp
    {
        /// <summary>   Message helper. </summary>
        protected MessageHelper messageHelper;
        private IIlfProvider movement;

        /// <summary>   Gets a value indicating whether the user did touch up. </summary>
        /// <value> True if the user did touch up, false if not. </value>
        public bool UserDidTouchUp { get; protected set; }

        /// <summary>   Gets a value indicating whether the user did touch up help point. </summary>
        /// <value> True if the user did touch up help point, false if not. </value>
        public bool UserDidTouchUpHelpPoint { get; protected set; }

        /// <summary>   Executes the 'touch target' action. </summary>
        /// <returns>   True if it succeeds, false if it fails. </returns>
        public abstract bool DoTouchTarget();

        /// <summary>   Query if this object needs help point touch up. </summary>
        /// <returns>   True if needs help point touch up, false if not. </returns>
        public abstract bool NeedsHelpPointTouchUp();

        /// <summary>   Executes the 'touch up help point' action. </summary>
        /// <param name="args"> The arguments. </param>
        public abstract void OnTouchUpHelpPoint(object[] args);

        /// <summary>   Touch up end point. </summary>
        public abstract void TouchUpEndPoint();

        /// <summary>   Redeclare mparams. </summary>
        /// <param name="point">    The point. </param>
        /// <returns>   True if it succeeds, false if it fails. </returns>
        public abstract bool RedeclareMparams(string point);

        /// <summary>   Executes the 'touch up help point' action. </summary>
        /// <returns>   True if it succeeds, false if it fails. </returns>
        public abstract bool DoTouchHelpPoint();

        /// <summary>   Gets the mpara string. </summary>
        /// <returns>   Mpara string. </returns>
        public abstract string GetMparaString();

        /// <summary>   Initializes a new instance of the <see cref="TouchUpBase"/> class. </summary>
        /// <param name="movementBase">         The movement base. </param>
        /// <param name="correctionActivated">  True to correction activated. </param>
        protected TouchUpBase(IIlfProvider movementBase, bool correctionActivated)
        {
            // Subclasses set their own fields after this base constructor runs, so no virtual
            // member may rely on them during Initialize.
            this.Initialize(movementBase, correctionActivated);
        }

        /// <summary> Gets the jogging.
        /// </summary>
        /// <value> The jogging.
        /// </value>
        public virtual VwJogging Jogging { get; private set; }

        /// <summary>   Check implicit touch up condition. </summary>
        /// <returns>   True if it succeeds, false if it fails. </returns>
        public bool CheckImplicitTouchUpCondition()
        {
            if (this.NeedsHelpPointTouchUp())
            {
                this.messageHelper.MsgTouchUpCIRAuxiliaryPointFirst();
                return false;
            }

            return true;
        }

        /// <summary> Gets or sets the change position.
        /// </summary>
        /// <value> The change position.
        /// </value>
        public ChangePosition ChangePosition { get; set; }

        /// <summary>   Query if this object needs target point touch up. </summary>
        /// <returns>   True if target point touch up is required. </returns>
        public bool NeedsTargetPointTouchUp()
        {
            // A target touch-up is required only for new forward inserts or approach loads, and
            // only until one has succeeded.
            return (this.movement.OpenReason.OpenAction == OpenActions.DoBlockForward
                    || this.movement.OpenReason.OpenAction == OpenActions.DoApproachLoad) && !this.UserDidTouchUp;
        }

        /// <summary> Executes the 'touch up end point' action.
        /// </summary>
        /// <param name="args"> The arguments.
        /// </param>
        public void OnTouchUpEndPoint(object[] args)
        {
            // Pending form inputs are pushed before the touch-up so that the parameter strings
            // read current field values.
            InlineFormGenerator.UpdatePendingInputs();

            this.TouchUpEndPoint();
        }

        /// <summary>   Gets a value indicating whether the correction activated. </summary>
        /// <value> True if correction activated, false if not. </value>
        public virtual bool CorrectionActivated { get; private set; }

        /// <summary> Gets or sets the inline form generator.
        /// </summary>
        /// <value> The inline form generator.
        /// </value>
        public InlineFormGenerator InlineFormGenerator { get; set; }

        /// <summary> Gets or sets the variables.
        /// </summary>
        /// <value> The variables.
        /// </value>
        public VariableProvider Variables { get; set; }

        /// <summary>   Executes the 'touch up' action. </summary>
        /// <param name="modulePath">       Full pathname of the module file. </param>
        /// <param name="pointName">        Name of the point. </param>
        /// <param name="foldStartLine">    The fold start line. </param>
        /// <param name="foldEndLine">      The fold end line. </param>
        /// <param name="baseNumber">       The base number. </param>
        /// <param name="toolNumber">       The tool number. </param>
        /// <returns>   True if it succeeds, false if it fails. </returns>
        public bool DoTouchUp(string modulePath, string pointName, int foldStartLine, int foldEndLine, int baseNumber, int toolNumber)
        {
            // isNewPoint is true when the point is already declared; it selects the "changed" log
            // with the old value, and otherwise the "created" log.
            var isNewPoint = this.IsPointDeclared(modulePath, pointName);
            var oldPoint = string.Empty;
            if (isNewPoint)
            {
                oldPoint = this.Variables.GetVariable<string>(modulePath, pointName);
            }

            var srcPath = Path.ChangeExtension(modulePath, "src");
            var krcFileInfo = new KRCFileInfo(srcPath);
            // The editor line is selected only for a synchronous exclusive edit, and only for an
            // existing point or an absolute robot.
            if (krcFileInfo.KRCInfo.EditMode == EditModes.ExclusivEditModeSync)
            {
                if (isNewPoint || Jogging.IsAbsoluteRobot)
                {
                    // The flag is raised before the selection and lowered at the end. If an
                    // exception occurs in between, it stays set.
                    this.SetTouchUpInfo(true);
                    this.SelectLine(foldStartLine, foldEndLine, srcPath);
                }
            }

            var ipoMode = Jogging.GetIpoMode(baseNumber);
            var activeBaseString = Jogging.GetActiveBaseString(baseNumber);
            var activeToolString = Jogging.GetActiveToolString(toolNumber);
            // Base and tool strings are passed by ref so the correction setting can rewrite them
            // before they are applied as jog data.
            Jogging.SetToolAndBaseCorrection(ref activeBaseString, ref activeToolString, CorrectionActivated);
            Jogging.SetJogData(activeBaseString, baseNumber, activeToolString, toolNumber, ipoMode);
            Jogging.SetJointOffset(baseNumber);
            // The position is read only after base, tool, IPO mode and joint offset are set, so
            // $POS_ACT refers to that frame.
            var currentPosition = GetActPosition();
            Functions.Redeclare(Variables, modulePath, "E6POS", pointName, currentPosition);

            if (isNewPoint)
            {
                messageHelper.MsgPointTouched(pointName);
                messageHelper.LogPointChanged(GetFullPointName(modulePath, pointName), oldPoint, currentPosition);
            }
            else
            {
                messageHelper.MsgNewPointTouched(pointName);
                messageHelper.LogPointCreated(GetFullPointName(modulePath, pointName), currentPosition);
            }

            this.SetTouchUpInfo(false);

            return true;
        }

        /// <summary>   Gets act position. </summary>
        /// <returns>   The actual position. </returns>
        public string GetActPosition()
        {
            return Variables.GetVariable<string>(null, "$POS_ACT");
        }

        internal bool IsPointDeclared(string modulePath, string pointPath)
        {
            return Variables.IsVariableDeclared(modulePath, pointPath);
        }

        /// <summary>   Gets a fold properties. </summary>
        /// <param name="foldStartLine">    [out] The fold start line. </param>
        /// <param name="foldEndLine">      [out] The fold end line. </param>
        protected void GetFoldProperties(out int foldStartLine, out int foldEndLine)
        {
            // The line recorded at opening is used, not the current cursor. Hidden folds are
            // walked up until a visible parent is reached.
            var currLineNr = movement.Module.LineCursorWasOnOpening;
            var topLevelFoldParent = movement.Module.FoldModel.GetFoldByLineNumber(currLineNr);
            while (topLevelFoldParent != null && topLevelFoldParent.IsHiddenFold)
            {
                topLevelFoldParent = topLevelFoldParent.Parent;
            }

            // If no visible fold exists, both lines are 0.
            foldStartLine = 0;
            foldEndLine = 0;
            if (topLevelFoldParent != null)
            {
                foldStartLine = topLevelFoldParent.StartLine.LineNumber;
                foldEndLine = topLevelFoldParent.EndLine.LineNumber;
            }
        }

        /// <summary>   Select line. </summary>
        /// <param name="foldStartLine">    The fold start line. </param>
        /// <param name="foldEndLine">      The fold end line. </param>
        /// <param name="srcPath">          Full pathname of the source file. </param>
        protected void SelectLine(int foldStartLine, int foldEndLine, string srcPath)
        {
            var handle = KRCSyncEditCommands.Open(
                srcPath,
                OpenModes.ExclusivEditModeSync,
                EditModes.ExclusivEditModeSync,
                "KrcFileLib",
                "FileIsOpened");
            try
            {
                // $pro_ip.snr_c is compared after the zero-based fold lines are made one-based.
                // For example, fold 4..9 becomes 5..10, and a program line of 7 gives SawHL 1.
                var line = Variables.GetIntVariable(null, "$pro_ip.snr_c");
                foldStartLine++;
                foldEndLine++;
                var inFold = line >= foldStartLine && line <= foldEndLine ? 1 : 0;
                var selection = string.Format("[SawHL: {0},SawReason: 2,FoldStart: {1},FoldEnd: {2}]", inFold, foldStartLine, foldEndLine);
                KRCSyncEditCommands.SelectLine(handle, foldStartLine, selection);
            }
            finally
            {
                // The handle is always closed, without saving, even if reading the variable or
                // selecting fails.
                KRCSyncEditCommands.Close(handle, false);
            }
        }

        private string GetFullPointName(string modulePath, string point)
        {
            // Example: "C:\R1\a.src" with point "P1" gives "C:\R1\a.DAT/P1".
            return string.Format("{0}/{1}", Path.ChangeExtension(modulePath, "DAT"), point);
        }

        private void Initialize(IIlfProvider movementBase, bool correctionActivated)
        {
            movement = movementBase;

            CorrectionActivated = correctionActivated;
            messageHelper = new MessageHelper(movement.Messages);

            InlineFormGenerator = movementBase.InlineFormGenerator;
            Variables = movementBase.Variables;
            Jogging = new VwJogging(movementBase.ServiceProvider, messageHelper);
            this.UserDidTouchUp = false;
        }

        private void SetTouchUpInfo(bool currentValue)
        {
            try
            {
                if (!currentValue)
                {
                    // The 20 ms pauses fall after setting the flag on and before setting it off,
                    // so the flag is held around the work between them.
                    Thread.Sleep(20);
                }

                this.Variables.SetVariable("TouchupSaw_Active", currentValue);

                if (currentValue)
                {
                    Thread.Sleep(20);
                }
            }
            catch (Exception)
            {
                // A missing flag variable is only traced; the touch-up continues.
                Trace.TraceWarning("Variable (TouchupSaw_Active) not found. Wrong $Config.dat version.");
            }
        }
    }
}
