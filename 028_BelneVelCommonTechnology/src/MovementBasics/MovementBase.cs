/*
 * Implements the shared base for motion inline forms. It loads a point, an optional help point,
 * frame data (tool, base, external TCP) and motion data from controller variables, module
 * parameters, GlobalCache or a paste model, lets the user edit and touch up positions, then
 * redeclares those structures and writes the generated fold into the module. Control enters
 * through the overridden provider hooks (open, display, close, paste, block paste, block change,
 * migrate, convert, quick insert), and each raises matching injection events so handlers can veto
 * or extend it. Velocity, blending, near approximation and collision-detect index live in one
 * MovementBaseData store, while Transfer* keys in GlobalCache carry point, frame and motion data
 * to a provider opened by another one. Touch-up decisions are made in CanCloseInlineForm and only
 * carried out in OnCloseInlineForm, so those calls must run in that order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using BelneVel.Common.ApplicationServices;
using BelneVel.Common.ApplicationServices.CodeEdit;
using BelneVel.Common.ApplicationServices.Messaging;
using BelneVel.Common.Technology.Common.Injection;
using BelneVel.Common.Technology.InlineFormGeneration;
using BelneVel.Common.Technology.InlineFormGeneration.Attributes;
using BelneVel.Common.Technology.Krl;
using BelneVel.Common.Technology.MovementBasics.Behaviours;
using BelneVel.Common.Technology.MovementBasics.CodeGeneration;
using BelneVel.Common.Technology.MovementBasics.NameGenerators;
using BelneVel.Common.Technology.MovementBasics.Structures;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Common.Technology.TechHandler2.FileWork;
using BelneVel.CoreUtil.Misc;
using BelneVel.CoreUtil.ProductinfoReader;

namespace BelneVel.Common.Technology.MovementBasics
{
    /// <summary>
    /// Abstract base for motion inline-form providers. The MovementBehaviour passed to the
    /// constructor decides the movement type, whether a position and a help point exist and whether
    /// the motion is Cartesian, and most branches below ask it rather than testing the subclass.
    /// Subclasses extend the flow through the virtual members, such as AddElementsBefore/After,
    /// AfterPasteInitialize/Redeclare, RedeclareStructures, TouchUpJoggingCore, WriteSrc and the
    /// regex hook for fold headers.
    /// </summary>
    public abstract class MovementBase : InlineFormProviderBase
    {
        /// <summary>
        /// Created in OnInitialized. The mastering check, the help-point check and the touch-up
        /// dialogs all go through it, so those paths need OnInitialized to have run first.
        /// </summary>
        internal MessageHelper messageHelper;
        /// <summary>
        /// Taken from the Landalia.MovementParameterFieldEnabled parameter on paste and child
        /// convert, and reset to false in OnInitialized. GetParameters ORs it with the live form
        /// state before writing it back, so once it is on it stays on in the stored parameters.
        /// </summary>
        protected internal bool movementParameterFieldEnabled;
        /// <summary>
        /// Parameters the form was displayed or pasted with. GetParameters copies over any keys
        /// from it that it does not write itself (when SaveUnknownMovementParameters is on), and
        /// WriteLogBookOnClose reads the old values from it.
        /// </summary>
        protected internal InlineFormParameters parametersOnOpening;
        /// <summary>
        /// Filled from Landalia.VelocityFieldEnabled and Landalia.ColDetectFieldEnabled in the same
        /// way; for a SplineBase the values are mirrored into IsVelocityParamEnabled and
        /// IsCollisionDetectParamEnabled.
        /// </summary>
        protected internal bool velocityParameterFieldEnabled;
        protected internal bool colDetectParameterFieldEnabled;

        /// <summary>
        /// Names of the two soft-key bars created in InitializeSoftkeyBar. SetSoftKeyBars shows the
        /// help/target bar when the behaviour needs a help point, otherwise the single touch-up
        /// bar.
        /// </summary>
        public const string TouchUpHelpTargetSkbName = "BelneVel.BasisTech.InlineForms.Movement.TouchUpHelpTargeSoftKeyBar";
        public const string TouchUpSkbName = "BelneVel.BasisTech.InlineForms.Movement.TouchUpSoftKeyBar";

        /// <summary>
        /// TouchUpCommandName is also the user right checked before any touch-up, both in
        /// CheckCanTouchUp and in OnTouchUpCore.
        /// </summary>
        protected const string TouchUpCommandName = "TouchUp";
        protected const string TouchUpHelpCommandName = "BelneVel.BasisTech.InlineForms.Movement.TouchUpHelpPoint";
        protected const string TouchUpTargetCommandName = "BelneVel.BasisTech.InlineForms.Movement.TouchUpTargetPoint";

        /// <summary>
        /// Shown as the label of the point and help-point fields when the point is global.
        /// </summary>
        internal const string GlobalMarker = "GLOBAL";
        /// <summary>
        /// Backing store for velocity, blending, near approximation and the collision-detect index.
        /// The public properties wrap it and also push values into the form fields;
        /// InitializeProperties writes it directly, bypassing those side effects.
        /// </summary>
        private readonly MovementBaseData data;
        /// <summary>
        /// Form fields kept so the property setters can update them. They stay null until
        /// BuildInlineForm has added them, and every setter checks for null first.
        /// </summary>
        private InlineFormListField blendingListField;
        private InlineFormListField collDetectListField;

        private bool lockRefresh;

        /// <summary>
        /// Approximation distances remembered per mode so that switching between exact/blending and
        /// near restores the last value of the mode switched to: the L value serves LIN/CIRC data,
        /// the P value PTP data, the Apx value near approximation. OnFirstUsing replaces the Apx
        /// start value from configuration.
        /// </summary>
        private double lastLApproximationDistance = 500;
        private double lastPApproximationDistance = 500;
        private double lastApxApproximationDistance = 2;
        /// <summary>
        /// Decided in CanCloseInlineForm through CheckCanTouchUp and carried out in
        /// OnCloseInlineForm on accept. CanOpenInlineForm resets both to DontChangeExistingPoint,
        /// so a session without any decision changes nothing.
        /// </summary>
        protected CheckTouchUpAnswer touchUpActivity;
        protected CheckTouchUpAnswer touchUpHelpPointActivity;
        /// <summary>
        /// Set when a touch-up from the soft keys succeeded in this session and cleared in
        /// OnInitialized. The close-time checks use them to decide whether the user must still be
        /// asked about the point.
        /// </summary>
        protected internal bool UserDidTouchUp, UserDidTouchUpHelpPoint;
        private InlineFormRealField velocityPathField;
        private InlineFormIntField velocityPtpField;
        /// <summary>
        /// Lazily filled cache behind CDSetsValues; InitializeProperties sets it to null so the
        /// next read rebuilds it from the controller.
        /// </summary>
        private Dictionary<string, string> cdSets;

        /// <summary>
        /// GetParameters sets suspendGlobalPointNameChangedDialog and CanCloseInlineForm clears it.
        /// showAsyncGlobalPointNameChangedDialog is read in CanCloseInlineForm, where it shows an
        /// Ok-only warning that does not stop the close.
        /// </summary>
        protected internal bool suspendGlobalPointNameChangedDialog;
        protected internal bool showAsyncGlobalPointNameChangedDialog;

        /// <summary>
        /// Re-entrancy guard for OnMovementDataStrucNameChanged while it reloads motion data.
        /// </summary>
        private bool initializingMovementData;

        /// <summary>
        /// Tool, base and external-TCP choice captured when the point or help point the form opened
        /// with was touched up during a change with altered frames. If the form is then cancelled,
        /// UpdateToolBaseAndExtTcpInFoldLine writes these into the fold header; the flag is cleared
        /// at every close.
        /// </summary>
        private int toolNoOnLastTouchUp = 1;
        private int baseNoOnLastTouchUp = 0;
        private bool wasExtTcpOnLastTouchUp = false;
        private bool originalPointNameChangedOnTouchUp = false;

        /// <summary>
        /// Names as they were when the form was displayed. OnTouchUpCore compares the variable
        /// names against the touched-up name, and UpdateToolBaseAndExtTcpInFoldLine searches the
        /// fold header for the display name.
        /// </summary>
        private string pointNameOnOpen;
        private string pointVarNameOnOpen;
        private string helpPointVarNameOnOpen;

        /// <summary>
        /// Without an explicit behaviour a PTP behaviour is used.
        /// </summary>
        protected MovementBase() : this(new MovementBehaviourPtp())
        {
        }

        /// <summary>
        /// The data store is created before the behaviour's Init call, so any property the
        /// behaviour reads there already has its backing store. Title starts empty and subclasses
        /// set it.
        /// </summary>
        protected MovementBase(MovementBehaviourBase movementBehaviour)
        {
            data = new MovementBaseData();
            MovementBehaviour = movementBehaviour;
            MovementBehaviour.Init(this);
            Title = string.Empty;
        }


        public CodeGenerationHandler CodeGenerator { get; private set; }

        /// <summary>
        /// Maps zero-based index strings to the collision-detection set names from
        /// CollisionDetectHelper; for names A and B the result is {0: A, 1: B}. The list field uses
        /// the keys as values, CurrentCDSetIndex is parsed back from them, and
        /// AddCollisionDetectListField overwrites entry 0 with OFF or an empty text.
        /// </summary>
        public Dictionary<string, string> CDSetsValues
        {
            get
            {
                if (cdSets == null)
                {
                    cdSets = new Dictionary<string, string>();
                    var cdHelper = new Krl.CollisionDetectHelper(Variables);
                    List<String> setList = cdHelper.GetCDSetDisplayNames().ToList();
                    for (int i = 0; i < setList.Count; i++)
                    {
                        cdSets.Add(i.ToString(CultureInfo.InvariantCulture), setList[i]);
                    }
                }
                return cdSets;
            }
        }

        /// <summary>
        /// Setting the index also sets the list field to the invariant-culture string of the index,
        /// once the field exists.
        /// </summary>
        public int CurrentCDSetIndex
        {
            get { return data.CurrentCDSetIndex; }
            set
            {
                data.CurrentCDSetIndex = value;
                if (collDetectListField != null)
                {
                    collDetectListField.Value = value.ToString(CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Text of the fold under the editor cursor, or an empty string when no module is attached.
        /// </summary>
        public string CurrentFoldContent
        {
            get
            {
                if (Module != null)
                {
                    return Module.FoldModel.GetFoldByLineNumber(Module.LineCursorIsOn).ToString();
                }
                return String.Empty;
            }
        }

        public FrameData FrameData { get; protected set; }

        public PointParameterData PointParamData { get; protected set; }

        public PositionBaseStructure HelpPosition { get; private set; }

        /// <summary>
        /// Turning blending off also turns near approximation off, since near is only offered as a
        /// kind of blending; turning blending on leaves the approximation flag as it was.
        /// </summary>
        public bool IsBlendingEnabled
        {
            get { return data.IsBlendingEnabled; }
            set
            {
                data.IsBlendingEnabled = value;
                data.IsAPXEnabled = ! value ? value : data.IsAPXEnabled;
            }
        }

        public bool IsAPXEnabled
        {
            get { return data.IsAPXEnabled; }
            set
            {
                SetIsApxEnabled(value);
            }
        }

        /// <summary>
        /// The flag only ends up true when it was requested, UseNearPointApproximation is
        /// configured and the movement is PTP, LIN or CIRC. The motion data then gets the
        /// remembered distance for the new mode; the casts expect PTP to carry MovementDataPdat and
        /// LIN/CIRC MovementDataLdat. Example: a LIN with lastApx 2 and lastL 500 switched to near
        /// gets distance 2, and switched back gets 500 again.
        /// </summary>
        private void SetIsApxEnabled(bool value)
        {
            data.IsAPXEnabled = value && Configuration.GetValue("BelneVel.Techhandler.MovementBasic.MovementBase.UseNearPointApproximation", false) && (MovementBehaviour.Movement == Movements.PTP || MovementBehaviour.Movement == Movements.LIN || MovementBehaviour.Movement == Movements.CIRC);

            if (MovementBehaviour.Movement == Movements.PTP)
            {
                if (data.IsAPXEnabled)
                {
                    ( (MovementDataPdat)MovementData).ApproximationDistance = lastApxApproximationDistance;
                }
                else
                {
                    ( (MovementDataPdat)MovementData).ApproximationDistance = lastPApproximationDistance;
                }
            }

            if (MovementBehaviour.Movement == Movements.LIN || MovementBehaviour.Movement == Movements.CIRC)
            {
                if (data.IsAPXEnabled)
                {
                    ( (MovementDataLdat)MovementData).ApproximationDistance = lastApxApproximationDistance;
                }
                else
                {
                    ( (MovementDataLdat)MovementData).ApproximationDistance = lastLApproximationDistance;
                }
            }


            // With near active, blending is forced on too (value is true here); otherwise blending
            // is left alone. The list field then shows near, blending or exact, and
            // MovementData.Update only runs when the field exists, that is after the form was
            // built.
            data.IsBlendingEnabled = data.IsAPXEnabled ? value : data.IsBlendingEnabled;
            if (blendingListField != null)
            {
                if (data.IsAPXEnabled)
                {
                    blendingListField.Value = "near";
                }
                else
                {
                    blendingListField.Value = data.IsBlendingEnabled ? "blending" : "exact";
                }
                MovementData.Update();
            }
        }

        public MovementBehaviourBase MovementBehaviour { get; set; }

        public MovementData MovementData { get; protected set; }

        public DisplayNameGenerator NameGeneratorDisplay { get; private set; }

        public VariableNameGenerator NameGeneratorVariable { get; private set; }

        public PositionBaseStructure Position { get; internal set; }

        public virtual bool SuppressMovementDataRedeclare
        {
            get { return false; }
        }

        public string Title { get; protected set; }

        [Obsolete("Please use CodeGenerationProperty for specifying a custom generator.")]
        public virtual bool UseKrlModel
        {
            get { return true; }
        }

        /// <summary>
        /// The store keeps the value in internal units. For Cartesian motion the value shown is
        /// multiplied by VelocityUnit.Factor, and the PTP field gets it rounded half away from
        /// zero, so 49.5 percent shows as 50.
        /// </summary>
        public double Velocity
        {
            get
            {
                return data.Velocity;
            }
            set
            {
                data.Velocity = value;

                if (MovementBehaviour.IsCartesian)
                {
                    value *= VelocityUnit.Factor;
                }

                if (velocityPathField != null)
                {
                    velocityPathField.Value = value;
                }

                if (velocityPtpField != null)
                {
                    velocityPtpField.Value = (int) System.Math.Round(value, 0, MidpointRounding.AwayFromZero);
                }
            }
        }

        /// <summary>
        /// The same velocity in display units: reading multiplies by the unit factor and writing
        /// divides, so the two are inverse for any non-zero factor.
        /// </summary>
        public double VelocityConverted
        {
            get { return Velocity * VelocityUnit.Factor; }
            set { Velocity = value / VelocityUnit.Factor; }
        }

        public UnitDescription VelocityUnit { get; protected set; }

        /// <summary>
        /// True only when a help point is needed and its current variable name differs from the one
        /// recorded on display or after the last successful help-point touch-up.
        /// </summary>
        internal bool IsHelpPointChangedByUser
        {
            get
            { return MovementBehaviour.NeedsHelpPoint &&
                         MovementBehaviour.InitialHelpPointVariableName != NameGeneratorVariable["HelpPoint"]; }
        }

        /// <summary>
        /// Compares the variable name now derived from the point field with the one recorded on
        /// display (possibly carried over as Landalia.InitialPointName) or after the last point
        /// touch-up.
        /// </summary>
        internal bool IsPointChangedByUser
        {
            get { return MovementBehaviour.InitialPointVariableName != NameGeneratorVariable["Point"]; }
        }

        /// <summary>
        /// Length limits for display names that subclasses may override. The field builders in this
        /// class use MaxPointDisplayNameLength and subtract one for global points.
        /// </summary>
        protected internal virtual int MaxMovementDataDisplayNameLength
        {
            get { return 23; }
        }

        protected internal virtual int MaxGlobalMovementDataDisplayNameLength
        {
            get { return 22; }
        }

        protected internal virtual int MaxPointDisplayNameLength
        {
            get { return 23; }
        }

        protected internal virtual int MaxGlobalPointDisplayNameLength
        {
            get { return 22; }
        }

        protected bool FieldVisibilitiesChanged { get; set; }

        /// <summary>
        /// Parameter key under which velocity is stored: Landalia.VelocityPath for Cartesian
        /// behaviours, Landalia.VelocityPtp otherwise. GetParameters, migration, GetInitialValue
        /// and the saved defaults all use this key.
        /// </summary>
        protected string VelocityIdentifier
        {
            get
            {
                if (MovementBehaviour.IsCartesian)
                {
                    return "Landalia.VelocityPath";
                }

                return "Landalia.VelocityPtp";
            }
        }

        /// <summary>
        /// Active tool, base and interpolation mode read from $ACT_TOOL, $ACT_BASE and $IPO_MODE in
        /// OnInitialized and again before each touch-up. CheckTouchUpHelper.SetJogData puts them
        /// back when RestoreJogFramesAfterTouchUp is configured.
        /// </summary>
        protected string ToolIdx_Before_TouchUp { get; set; }

        protected string BaseIdx_Before_TouchUp { get; set; }

        protected string IpoMode_Before_TouchUp { get; set; }

        /// <summary>
        /// Hooks that OnPasteCore calls after the pasted data is initialised and after it is
        /// redeclared; both are empty here.
        /// </summary>
        protected virtual void AfterPasteRedeclare(InlineFormParameters parameters, KrlModel model,
            IPasteBuffer pasteBuffer)
        {
        }

        protected virtual void AfterPasteInitialize(InlineFormParameters parameters, KrlModel model,
            IPasteBuffer pasteBuffer)
        {
        }

        /// <summary>
        /// Commits values still being typed into the form before reading them, and marks that the
        /// global point-name dialog is not to be shown while parameters are only being collected.
        /// </summary>
        public virtual InlineFormParameters GetParameters()
        {
            suspendGlobalPointNameChangedDialog = true;
            InlineFormGenerator.UpdatePendingInputs();
            return GetParameters(false);
        }

        /// <summary>
        /// First puts the current point parameters, frame data and motion data into GlobalCache
        /// under the Transfer* keys, which InitializePositions and
        /// GetFrameAndMovementValuesFromAnotherProvider read when this provider opens another one.
        /// Scirc data is only tested inside the Ldat branch and so is stored under both keys.
        /// </summary>
        public virtual InlineFormParameters GetParameters(bool changeMode)
        {
            GlobalCache.AddOrChange("TransferPointParameterData", PointParamData);
            GlobalCache.AddOrChange("TransferFrameData", FrameData);
            if (MovementData is MovementDataLdat)
            {
                GlobalCache.AddOrChange("TransferMovementDataLdat", MovementData);
                if ( MovementData is MovementDataScirc)
                {
                    GlobalCache.AddOrChange("TransferMovementDataScirc", MovementData);
                }
            } else if (MovementData is MovementDataPdat)
            {
                GlobalCache.AddOrChange("TransferMovementDataPdat", MovementData);
            }

            var parameters = new InlineFormParameters();
            parameters.Add(InlineFormProviderKey, ProviderName);
            parameters.Add("Landalia.IsGlobalPoint", PointParamData.IsGlobal.ToString(CultureInfo.InvariantCulture));

            // In change mode the point name is only written when its variable is already declared
            // or the user renamed it; otherwise the key is left out. A renamed point also carries
            // its original variable name as Landalia.InitialPointName, which OnDisplayInlineForm
            // reads back as the reference name.
            var isPointNameChanged = IsPointChangedByUser;

            if ((!changeMode || Variables.IsVariableDeclared(NameGeneratorVariable["Point"])) || isPointNameChanged)
            {
                parameters.Add(NameGeneratorDisplay.GetParameterId("Point"), Position.DisplayName);

                if (changeMode && isPointNameChanged)
                {
                    parameters.Add("Landalia.InitialPointName", MovementBehaviour.InitialPointVariableName);
                }
                
            }

            // The help point follows the same rule, but it is also written whenever the main point
            // was renamed.
            if (MovementBehaviour.NeedsHelpPoint)
            {
                if ((!changeMode || Variables.IsVariableDeclared(NameGeneratorVariable["HelpPoint"])) ||
                    isPointNameChanged)
                {
                    parameters.Add(NameGeneratorDisplay.GetParameterId("HelpPoint"), HelpPosition.DisplayName);
                }
            }

            // Blending goes out as True/False; the near flag is only added when near approximation
            // is configured, so other setups never see that key.
            parameters.Add("Landalia.BlendingEnabled", IsBlendingEnabled.ToString(CultureInfo.InvariantCulture));

            if (Configuration.GetValue("BelneVel.Techhandler.MovementBasic.MovementBase.UseNearPointApproximation", false))
            {
                parameters.Add(ParameterIdentifier.APXEnabled, IsAPXEnabled.ToString(CultureInfo.InvariantCulture));
            }

            parameters.Add(NameGeneratorDisplay.GetParameterId("MovementData"), MovementData.DisplayName);

            parameters.Add(VelocityIdentifier, Velocity.ToString(CultureInfo.InvariantCulture));

            parameters.Add("Landalia.CurrentCDSetIndex", CurrentCDSetIndex.ToString(CultureInfo.InvariantCulture));

            
            // The movement-parameter flag also counts as on while the motion-data field is visible
            // in the form, so that state survives into the stored parameters.
            var l_movementParameterFieldEnabled = movementParameterFieldEnabled || InlineFormGenerator.IsChildWithNameExistingAndVisible(NameGeneratorDisplay.GetParameterId("MovementData"));
            parameters.Add("Landalia.MovementParameterFieldEnabled",
                l_movementParameterFieldEnabled.ToString(CultureInfo.InvariantCulture));
            

            // With SaveUnknownMovementParameters on, keys from the opening parameters that were
            // not written above are carried over for change, block change and paste, so keys this
            // class does not know pass through unchanged. Keys already set above always keep their
            // new values.
            var saveUnknownMovementParameters = Configuration.GetValue("BelneVel.Techhandler.MovementBasic.MovementBase.SaveUnknownMovementParameters", false);
            var shouldAddUnknownMovementParameters = (OpenReason.OpenAction == OpenActions.Change ||
                                            OpenReason.OpenAction == OpenActions.BlockChange ||
                                            OpenReason.OpenAction == OpenActions.Paste);
            if (saveUnknownMovementParameters && shouldAddUnknownMovementParameters && parametersOnOpening != null)
            {
                foreach (var pair in parametersOnOpening)
                {
                    if (!parameters.ContainsKey(pair.Key))
                    {
                        parameters.Add(pair.Key, pair.Value);
                    }
                }
            }

            // Handlers receive the very dictionary that is returned, so anything they add or
            // change ends up in the result.
            var injectionParameters = GetCommonInjectionParameters();
            injectionParameters.Add(InjectionData.Parameters, parameters);
            injectionParameters.Add(InjectionData.MovementTypeChanged, changeMode);
            Injection.Raise(nameof(MovementBase), InjectionMethods.OnGetParameters,
                injectionParameters);
            return parameters;
        }

        public override int OnQuickInsert(InlineFormParameters parameters, int lineToPasteAfter)
        {
            InitializePositions(parameters, null);
            FrameData = MovementBehaviour.CreateFrameData();
            FrameData.InitFromModuleParasAndGlobalCache(ModuleParameters, GlobalCache);

            // quick insert im Block soll nun auch bei Punktänderung/ Punktname einen neuen Punkt ziehen
            if (Configuration.GetValue("BelneVel.Techhandler.MovementBasics.MovementBase.AutoIncrementOnPaste", true))
            {
                // With AutoIncrementOnPaste, whose default is true here, the help point and the
                // point get the next free display name after their current one.
                if (MovementBehaviour.NeedsHelpPoint)
                {
                    NameGeneratorDisplay.SetNameInCache("HelpPoint",
                        NameGeneratorDisplay.GetNextDisplayName("HelpPoint", HelpPosition.DisplayName));
                }
                NameGeneratorDisplay.SetNameInCache("Point",
                    NameGeneratorDisplay.GetNextDisplayName("Point", Position.DisplayName));
            }

            // Motion data starts from a passed display name if there is one and takes module
            // parameter and cache values; InitializeMovementDataDisplayName then asks the name
            // generator again, and the name is advanced like the point names.
            MovementData = MovementBehaviour.CreateMovementData();

            if (parameters.ContainsKey(NameGeneratorDisplay.GetParameterId("MovementData")))
            {
                MovementData.DisplayName = parameters[NameGeneratorDisplay.GetParameterId("MovementData")];
            }

            MovementData.InitFromModuleParasAndGlobalCache(ModuleParameters, GlobalCache);
            InitializeMovementDataDisplayName(parameters);

            // quick insert im Block soll nun auch bei Punktänderung/ Punktname einen neuen Punkt ziehen
            if (Configuration.GetValue("BelneVel.Techhandler.MovementBasics.MovementBase.AutoIncrementOnPaste", true))
            {
                MovementData.DisplayName =
                    NameGeneratorDisplay.GetNextDisplayName("MovementData", MovementData.DisplayName);
                NameGeneratorDisplay.SetNameInCache("MovementData", MovementData.DisplayName);
            }

            InitializeProperties(parameters);

            // A position supplied as TransferEndPointPositionKey is declared as E6POS from that
            // text. Otherwise the current robot position is touched up and the A, B and C
            // orientation of a previous Cartesian position in the transfer data is copied onto it.
            if (MovementBehaviour.HasPosition)
            {
                if (parameters.ContainsKey("TransferEndPointPositionKey"))
                {
                    Module.Redeclare(Position.VariableName, "E6POS", parameters["TransferEndPointPositionKey"]);
                }
                else
                {
                    OnTouchUpEndPoint(null);
                    SetOrientationFromPreviousPosition(QuickInsertTransferData);
                }
            }

            if (MovementBehaviour.NeedsHelpPoint)
            {
                if (parameters.ContainsKey("TransferHelpPointPosition"))
                {
                    Module.Redeclare(HelpPosition.VariableName, "E6POS",
                        parameters["TransferHelpPointPosition"]);
                }
                else
                {
                    OnTouchUpHelpPoint(null);
                }
            }

            RedeclareFrameAndMovementData();

            var code = CodeGenerator.GenerateCode();
            lineToPasteAfter = InsertLinesOnPaste(lineToPasteAfter, code);
            var count = code.SplitLines().Count();
            return lineToPasteAfter + count;
        }

        /// <summary>
        /// Copies only A, B and C from a Cartesian previousE6POS entry and redeclares the point.
        /// Without that key, or when either side is a joint position, nothing changes.
        /// </summary>
        public void SetOrientationFromPreviousPosition(Dictionary<string, object> transferData)
        {
            if (transferData.ContainsKey("previousE6POS"))
            {
                var se6Pos = transferData["previousE6POS"] as PositionCartesianStructure;
                var te6Pos = Position as PositionCartesianStructure;

                if (se6Pos != null && te6Pos != null)
                {
                    te6Pos.A = se6Pos.A;
                    te6Pos.B = se6Pos.B;
                    te6Pos.C = se6Pos.C;
                    Position = te6Pos;
                    Module.Redeclare(Position);
                }
            }
        }

        /// <summary>
        /// Exact, case-sensitive comparison with the spline move type names; spl in lower case
        /// returns false.
        /// </summary>
        public bool IsInsideSplineFold(string s)
        {
            return s == "SPL" || s == "SLIN" || s == "SCIRC";
        }

        /// <summary>
        /// Lower-cases the name and checks whether its first character is g; an empty string makes
        /// First throw InvalidOperationException.
        /// </summary>
        public bool IsGlobalPosition(string s)
        {
            char c = s.ToLower().First();
            return c == 'g';
        }

        /// <summary>
        /// Refuses with the not-calibrated message when $ROB_CAL is readable and false; when it is
        /// not readable, message 106 being set is used as the signal instead. Every other case
        /// counts as mastered.
        /// </summary>
        internal bool CheckRobotIsMastered()
        {
            if (Variables.IsVariableInitialized("$ROB_CAL"))
            {
                if (!Variables.GetBoolVariable("$ROB_CAL"))
                {
                    messageHelper.MsgRobotNotCalibrated();
                    return false;
                }
            }
            else if (Messages.IsMessageSet(106))
            // 106: Der Roboter ist nicht kalibriert. Er kann nicht auf befahrene Positionen abgefahren werden.
            {
                messageHelper.MsgRobotNotCalibrated();
                return false;
            }

            return true;
        }

        internal string GetHelpPositionDisplayName()
        {
            return HelpPosition.DisplayName;
        }

        /// <summary>
        /// The base version inserts after the given line and returns that line unchanged; callers
        /// add the number of code lines themselves, so an override must return the line the code
        /// starts after.
        /// </summary>
        internal virtual int InsertLinesOnPaste(int lineToPasteAfter, string code)
        {
            Module.InsertLines(lineToPasteAfter, code);
            return lineToPasteAfter;
        }
    
        /// <summary>
        /// Pastes into the editor. OnPasteCore builds the code; a null result leaves the position
        /// unchanged and skips OnPasteAfter. Otherwise the result is the insertion line plus the
        /// number of code lines.
        /// </summary>
        internal virtual int OnPaste(InlineFormParameters parameters, IPasteBuffer pasteBuffer, int lineToPasteAfter, KrlModel model)
        {
            InjectionParameters injectionParameters;
            string code = OnPasteCore(parameters, model, pasteBuffer, out injectionParameters);

            if (code == null)
            {
                return lineToPasteAfter;
            }

            using (var p = new MiniProfiler("InsertLinesOnPaste"))
            {
                lineToPasteAfter = InsertLinesOnPaste(lineToPasteAfter, code);
            }

            using (var p = new MiniProfiler("InjectionPasteAfter"))
            {
                Injection.Raise(nameof(MovementBase), InjectionMethods.OnPasteAfter, injectionParameters);
            }

            var count = 0;

            using (var p = new MiniProfiler("SplitLinesCount"))
            {
                count = code.SplitLines().Count();
            }
            return lineToPasteAfter + count;
        }

        /// <summary>
        /// Shared by OnPaste and OnBlockPaste. Raises OnPasteBefore, applies field flags from the
        /// pasted parameters, initialises positions, frames and motion data from the source model,
        /// advances names, redeclares everything and returns the generated code without inserting
        /// it. The injection bag is handed back so the caller raises OnPasteAfter with the same
        /// one.
        /// </summary>
        private string OnPasteCore(InlineFormParameters parameters, KrlModel model, IPasteBuffer pasteBuffer, out InjectionParameters injectionParameters)
        {
            

            using (var p = new MiniProfiler("GetCommonInjectionParameters"))
            {
                injectionParameters = GetCommonInjectionParameters();
                injectionParameters.Add(InjectionData.Parameters, parameters);
                injectionParameters.Add(InjectionData.PasteBuffer, pasteBuffer);
                injectionParameters.Add(InjectionData.CopyPasteSourceKrlModel, model);
            }

            using (var p = new MiniProfiler("InjectionPasteBefore"))
            {
                Injection.Raise(nameof(MovementBase), InjectionMethods.OnPasteBefore, injectionParameters);
            }

            // Each flag goes through Convert.ToBoolean, which accepts True or False in any case
            // and throws FormatException on other text. For spline providers the flag is mirrored
            // into the matching SplineBase property.
            if (parameters.ContainsKey("Landalia.MovementParameterFieldEnabled"))
            {
                movementParameterFieldEnabled = Convert.ToBoolean(parameters["Landalia.MovementParameterFieldEnabled"],
                    CultureInfo.InvariantCulture);
                var self = this as SplineBase;
                if (self != null)
                {
                    self.IsSplineParamEnabled = movementParameterFieldEnabled;
                }
            }

            if (parameters.ContainsKey("Landalia.VelocityFieldEnabled"))
            {
                velocityParameterFieldEnabled = Convert.ToBoolean(parameters["Landalia.VelocityFieldEnabled"],
                    CultureInfo.InvariantCulture);
                var self = this as SplineBase;
                if (self != null)
                {
                    self.IsVelocityParamEnabled = velocityParameterFieldEnabled;
                }
            }

            if (parameters.ContainsKey("Landalia.ColDetectFieldEnabled"))
            {
                colDetectParameterFieldEnabled = Convert.ToBoolean(parameters["Landalia.ColDetectFieldEnabled"],
                    CultureInfo.InvariantCulture);
                var self = this as SplineBase;
                if (self != null)
                {
                    self.IsCollisionDetectParamEnabled = colDetectParameterFieldEnabled;
                }
            }

            using (var p = new MiniProfiler("InitPositions"))
            {
                InitializePositions(parameters, model);
            }

            using (var p = new MiniProfiler("InitFrameData"))
            {
                // On paste, frame data comes from the pasted model when it declares the frame
                // variable, otherwise from the live variables, so the source's tool and base
                // travel with the copy.
                FrameData = MovementBehaviour.CreateFrameData();

                // beim paste immer aus einem Model die Frames holen, unabhängig ob die Frames gerade über einen Global Point geholt werden.
                if (OpenReason.OpenAction == OpenActions.Paste)
                {
                    if (model.IsVariableExisting(FrameData.VariableName))
                    {
                        FrameData.InitFromKrlModel(model);
                    }
                    else
                    {
                        FrameData.InitFromVariablesProvider(Variables);
                    }
                }
                else
                {
                    FrameData.InitFromVariablesProvider(Variables);
                }
            }


            // Local points always get the next free name, so the copy gets its own variable;
            // global points only when AutoIncrementOnPaste is on (default false here), otherwise
            // the copy refers to the same global point.
            if ((PointParamData.IsGlobal && Configuration.GetValue("BelneVel.Techhandler.MovementBasics.MovementBase.AutoIncrementOnPaste", false)) || !PointParamData.IsGlobal)
            {
                if (MovementBehaviour.NeedsHelpPoint)
                {
                    NameGeneratorDisplay.SetNameInCache("HelpPoint",
                        NameGeneratorDisplay.GetNextDisplayName("HelpPoint", HelpPosition.DisplayName));
                }

                NameGeneratorDisplay.SetNameInCache("Point",
                    NameGeneratorDisplay.GetNextDisplayName("Point", Position.DisplayName));
            }
            

            using (var p = new MiniProfiler("InitMovementData"))
            {
                MovementData = MovementBehaviour.CreateMovementData();

                if (parameters.ContainsKey(NameGeneratorDisplay.GetParameterId("MovementData")))
                {
                    MovementData.DisplayName = parameters[NameGeneratorDisplay.GetParameterId("MovementData")];
                }

                // On Paste the motion data is read from the pasted model; for any other open
                // reason it is read from the live variables.
                if (OpenReason.OpenAction == OpenActions.Paste)
                {
                    MovementData.InitFromKrlModel(model);
                }
                else
                {
                    MovementData.InitFromVariablesProvider(Variables);
                }
            }


            InitializeMovementDataDisplayName(parameters);

            // Punkte globale E6POS,
            // Potentielle Punkte der gleichen globalen Fold
            // Config: PDATglobal_WhenE6POSglobal

            if (PointParamData.IsGlobal 
                && Configuration.GetValue("BelneVel.Techhandler.MovementBasic.MovementBase.PDATglobal_WhenE6POSglobal", false) 
                && Configuration.GetValue("BelneVel.Techhandler.MovementBasics.MovementBase.AutoIncrementOnPaste", false) 
                || !PointParamData.IsGlobal)
            {
                // The condition groups as (global and PDATglobal_WhenE6POSglobal and
                // AutoIncrementOnPaste) or local, because && binds tighter than ||: local motion
                // data is always renamed, global motion data only when both options are on.
                MovementData.DisplayName = NameGeneratorDisplay.GetNextDisplayName("MovementData", MovementData.DisplayName);
                NameGeneratorDisplay.SetNameInCache("MovementData", MovementData.DisplayName);
            }

            using (var p = new MiniProfiler("InitProperties"))
            {
                InitializeProperties(parameters);
            }

            // Spline subclasses also take their angle and spline action data from the pasted
            // parameters, before the AfterPasteInitialize hook runs.
            var spline = this as SplineBase;
            if (spline != null)
            {
                spline.InitializeAngle(parameters);
                spline.InitializeSplineActionData(parameters);
            }

            AfterPasteInitialize(parameters, model, pasteBuffer);

            using (var p = new MiniProfiler("Redeclare"))
            {
                // Global points are declared through GlobalRedeclare, local ones in the module;
                // frame and motion data follow the rules in RedeclareFrameAndMovementData.
                if (PointParamData.IsGlobal)
                {
                    if (MovementBehaviour.HasPosition)
                    {
                        Module.GlobalRedeclare(Position);
                    }

                    if (MovementBehaviour.NeedsHelpPoint)
                    {
                        Module.GlobalRedeclare(HelpPosition);
                    }
                }
                else
                {
                    if (MovementBehaviour.HasPosition)
                    {
                        Module.Redeclare(Position);
                    }

                    if (MovementBehaviour.NeedsHelpPoint)
                    {
                        Module.Redeclare(HelpPosition);
                    }
                }

                RedeclareFrameAndMovementData();
            }

            AfterPasteRedeclare(parameters, model, pasteBuffer);

            string code;
            using (var p = new MiniProfiler("GenerateCode"))
            {
                code = CodeGenerator.GenerateCode();
            }

            // The paste is logged under the point's display name only after code was generated.
            Messages.LogUserAction("TechHandler#LogBookUserActionPointPasted", LogSeverity.Info, Position.DisplayName);


            return code;
        }

        /// <summary>
        /// Touch-up from the soft key. Pending input is committed first so the variable name
        /// reflects what was typed. On success the position is reloaded from the controller and the
        /// name is recorded as the initial one, which makes IsPointChangedByUser false and lets the
        /// close checks treat the point as taught.
        /// </summary>
        internal void OnTouchUpEndPoint(object[] args = null)
        {
            InlineFormGenerator.UpdatePendingInputs();
            var pointName = NameGeneratorVariable["Point"];
            if (OnTouchUpCore(pointName) == CheckTouchUpAnswer.TouchUpPoint)
            {
                UserDidTouchUp = true;
                Position.InitFromVariablesProvider(Variables);
                MovementBehaviour.InitialPointVariableName = pointName;
            }
        }

        /// <summary>
        /// Same as OnTouchUpEndPoint for the help point, setting UserDidTouchUpHelpPoint and the
        /// initial help-point name.
        /// </summary>
        internal void OnTouchUpHelpPoint(object[] args = null)
        {
            InlineFormGenerator.UpdatePendingInputs();
            var pointName = NameGeneratorVariable["HelpPoint"];
            if (OnTouchUpCore(pointName) == CheckTouchUpAnswer.TouchUpPoint)
            {
                UserDidTouchUpHelpPoint = true;
                HelpPosition.InitFromVariablesProvider(Variables);
                MovementBehaviour.InitialHelpPointVariableName = pointName;
            }
        }

        /// <summary>
        /// Hook called by TouchUp right before the position is taught, with the frame data in use;
        /// empty here.
        /// </summary>
        protected internal virtual void BeforeTouchUp(string pointName, FrameData frameData)
        {
        }

        [Obsolete("Please use CodeGenerationProperty for specifying a custom generator.")]
        protected internal virtual string BuildKrlForSrc()
        {
            return null;
        }

        /// <summary>
        /// Checks in order: rights for the movement family, rights for global touch-up (which also
        /// rebuilds PointParamData from the parameters), any injection handler answering false,
        /// then the base class. The first failure shows its message and stops the change.
        /// </summary>
        protected internal override bool CanChangeInlineForm(InlineFormParameters parameters)
        {
            if (!CheckUserRightsForMoveType())
            {
                Messages.ShowMessageFromModule("TechHandler", "NoRightsToChangeILF");
                return false;
            }
            
            if (!CheckUserRightsForGlobalTouchUp(parameters))
            {
                Messages.ShowMessageFromModule("TechHandler", "NoRightsForChangingGlobalIlf");
                return false;
            }

            var injectionParameters = GetCommonInjectionParameters();
            injectionParameters.Add(InjectionData.Parameters, parameters);
            var results = Injection.Raise<bool>(nameof(MovementBase), InjectionMethods.CanChangeInlineForm, injectionParameters);
            foreach (var result in results)
            {
                if (!result)
                {
                    return false;
                }
            }

            return base.CanChangeInlineForm(parameters);
        }

        /// <summary>
        /// Validation when the user confirms the form. Besides checking, it decides the touch-up
        /// activities that OnCloseInlineForm performs afterwards; a false return keeps the form
        /// open.
        /// </summary>
        protected internal override bool CanCloseInlineForm()
        {
            suspendGlobalPointNameChangedDialog = false;

            if (!InlineFormGenerator.CheckInlineformForErrorsAndWriteMessage(Messages))
            {
                return false;
            }

            // A change for which no code is to be generated skips all further checks.
            // ShouldCodeBeGenerated in this class returns true, so this early exit only happens
            // with an override.
            if (OpenReason.OpenAction == OpenActions.Change && !ShouldCodeBeGenerated())
            {
                return true;
            }

            if (!CheckFixedTool())
            {
                return false;
            }

            if (!CheckIfUserAcceptsFrameChange())
            {
                return false;
            }

            if (MovementBehaviour.HasPosition)
            {
                var pointName = NameGeneratorVariable["Point"];

                // Point names starting with XHOME in any case are only allowed for PTP and SPTP
                // behaviours.
                if (pointName.ToUpper().StartsWith("XHOME") && !(MovementBehaviour is MovementBehaviourPtp) &&
                    !(MovementBehaviour is MovementBehaviourSptp))
                {
                    Messages.ShowMessageFromModule("TechHandler", "NoHomeOnCartesianMovementAllowed");
                    return false;
                }

                if (!CheckHelpPointIsDeclared())
                {
                    return false;
                }

                // Ok-only warning; closing goes on after it.
                if (showAsyncGlobalPointNameChangedDialog)
                {
                    Messages.ShowMessageBoxFromModule("TechHandler", "TechHandlerDialogCaption",
                        "PointNameChangedGlobalPointWillBeSetToLocal", MessageBoxButtons.Ok, MessageBoxSymbols.Warning);
                }

                // Sets touchUpActivity and touchUpHelpPointActivity, possibly after asking the
                // user; false means the user cancelled or a check failed.
                if (!CheckCanTouchUp(pointName))
                {
                    return false;
                }
            }

            // Any handler answering false blocks the close.
            var results = Injection.Raise<bool>(nameof(MovementBase),
                InjectionMethods.CanClose, GetCommonInjectionParameters());

            foreach (var result in results)
            {
                if (!result)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Any handler answering NotAllowed forbids the copy; otherwise the provider handles it.
        /// </summary>
        protected internal override EditAnswers CanCopy(InlineFormParameters foldParams)
        {
            var injectionParameters = GetCommonInjectionParameters();
            injectionParameters.Add(InjectionData.Parameters, foldParams);
            var results = Injection.Raise<EditAnswers>(nameof(MovementBase), InjectionMethods.CanCopy, injectionParameters);
            foreach (var result in results)
            {
                if (result == EditAnswers.NotAllowed)
                {
                    return EditAnswers.NotAllowed;
                }
            }

            return EditAnswers.HandledByProvider;
        }

        /// <summary>
        /// The three CanDelete overloads let an injection veto win and otherwise defer to the
        /// matching base overload; overloads without a fold line pass -1 to the handlers.
        /// </summary>
        protected internal override EditAnswers CanDelete(InlineFormParameters parameters)
        {
            var answer = RaiseInjectionCanDelete(parameters, EditOperations.Delete, -1);
            if (answer.HasValue)
            {
                return answer.Value;
            }

            return base.CanDelete(parameters);
        }

        protected internal override EditAnswers CanDelete(InlineFormParameters parameters, EditOperations operation)
        {
            var answer = RaiseInjectionCanDelete(parameters, operation, -1);
            if (answer.HasValue)
            {
                return answer.Value;
            }

            return base.CanDelete(parameters, operation);
        }

        protected internal override EditAnswers CanDelete(InlineFormParameters parameters, EditOperations operation, int foldStartLineNumber)
        {
            var answer = RaiseInjectionCanDelete(parameters, operation, foldStartLineNumber);
            if (answer.HasValue)
            {
                return answer.Value;
            }

            return base.CanDelete(parameters, operation, foldStartLineNumber);
        }

        /// <summary>
        /// Block change is accepted as soon as any motion key this class handles is present; the
        /// velocity key checked depends on whether the motion is Cartesian.
        /// </summary>
        protected internal override bool CanDoBlockChange(InlineFormParameters parameters)
        {
            if (parameters.ContainsKey("Landalia.MovementParameterFieldEnabled"))
            {
                return true;
            }

            if (parameters.ContainsKey("Landalia.ColDetectFieldEnabled"))
            {
                return true;
            }

            if (MovementBehaviour.IsCartesian)
            {
                if (parameters.ContainsKey("Landalia.VelocityPath"))
                {
                    return true;
                }
            } else
            {
                if (parameters.ContainsKey("Landalia.VelocityPtp"))
                {
                    return true;
                }
            }

            if (parameters.ContainsKey("Landalia.BlendingEnabled"))
            {
                return true;
            }

            if (parameters.ContainsKey("Landalia.Acceleration"))
            {
                return true;
            }

            if (parameters.ContainsKey("Landalia.Angle"))
            {
                return true;
            }

            if (parameters.ContainsKey("Landalia.CurrentBaseIndex"))
            {
                return true;
            }

            if (parameters.ContainsKey("Landalia.CurrentToolIndex"))
            {
                return true;
            }

            if (parameters.ContainsKey("Landalia.ExternalTcpEnabled"))
            {
                return true;
            }

            if (parameters.ContainsKey(NameGeneratorDisplay.GetParameterId("MovementData")))
            {
                return true;
            }

            if (parameters.ContainsKey("Landalia.CurrentCDSetIndex"))
            {
                return true;
            }

            if (parameters.ContainsKey("Landalia.IsGlobalPoint"))
            {
                return true;
            }

            if (parameters.ContainsKey("Landalia.VelocityFieldEnabled"))
            {
                return true;
            }

            // Fresh frame and motion data are created only to ask whether the parameters concern
            // them; this replaces the FrameData and MovementData this instance held before.
            FrameData = MovementBehaviour.CreateFrameData();
            MovementData = MovementBehaviour.CreateMovementData();
            if (FrameData.ParametersAreRelevant(parameters) || MovementData.ParametersAreRelevant(parameters))
            {
                return true;
            }

            var injectionParameters = GetCommonInjectionParameters();
            injectionParameters.Add(InjectionData.Parameters, parameters);
            // Then any handler answering true accepts; otherwise the base class decides.
            var results = Injection.Raise<bool>(nameof(MovementBase), InjectionMethods.CanDoBlockChange, injectionParameters);
            foreach (var result in results)
            {
                if (result)
                {
                    return true;
                }
            }

            return base.CanDoBlockChange(parameters);
        }

        protected internal override bool CanExternalInlineFormInsertCode(string providerName, InlineFormParameters parameters,
            int foldStartLineNumber)
        {
            if (!MovementBehaviour.CanExternalInlineFormInsertCode(providerName, parameters,foldStartLineNumber))
            {
                return false;
            }
            return base.CanExternalInlineFormInsertCode(providerName, parameters, foldStartLineNumber);
        }

        /// <summary>
        /// Both touch-up activities are reset before anything else, the form refuses to open on an
        /// unmastered robot, and any handler answering false vetoes.
        /// </summary>
        protected internal override bool CanOpenInlineForm()
        {
            touchUpActivity = CheckTouchUpAnswer.DontChangeExistingPoint;
            touchUpHelpPointActivity = CheckTouchUpAnswer.DontChangeExistingPoint;

            if (!CheckRobotIsMastered())
            {
                return false;
            }

            var results = Injection.Raise<bool>
                (nameof(MovementBase), InjectionMethods.CanOpen,
                    GetCommonInjectionParameters());
            foreach (var result in results)
            {
                if (!result)
                {
                    return false;
                }
            }

            return base.CanOpenInlineForm();
        }

        protected internal override EditAnswers CanPaste(InlineFormParameters parameters, IPasteBuffer pasteBuffer)
        {
            var injectionParameters = GetCommonInjectionParameters();
            injectionParameters.Add(InjectionData.Parameters, parameters);
            injectionParameters.Add(InjectionData.PasteBuffer, pasteBuffer);
            var results = Injection.Raise<EditAnswers>(nameof(MovementBase), InjectionMethods.CanPaste, injectionParameters);
            foreach (var result in results)
            {
                if (result == EditAnswers.NotAllowed)
                {
                    return EditAnswers.NotAllowed;
                }
            }

            return EditAnswers.HandledByProvider;
        }

        /// <summary>
        /// Builds a new bag on every call from the references held at that moment. FrameData and
        /// MovementData are null until something has created them. Callers add their own keys on
        /// top.
        /// </summary>
        public InjectionParameters GetCommonInjectionParameters()
        {
            return new InjectionParameters
            {
                {InjectionData.Variables, Variables},
                {InjectionData.Jogging, Jogging},
                {InjectionData.Messages, Messages},
                {InjectionData.FrameData, FrameData},
                {InjectionData.MovementData, MovementData},
                {InjectionData.ProviderName, ProviderName},
                {InjectionData.Softkeybars, SoftKeyBars},
                {InjectionData.GlobalCache, GlobalCache},
                {InjectionData.ModuleParameters, ModuleParameters},
                {InjectionData.UserAccess, UserAccess},
                {InjectionData.Commands, Commands},
                {InjectionData.Configuration, Configuration},
                {InjectionData.DataProvider, DataProvider},
                {InjectionData.Injection, Injection},
                {InjectionData.ServiceProvider, ServiceProvider},
                {InjectionData.OpenReason, OpenReason},
                {InjectionData.Module, Module},
                {InjectionData.MovementBase, this}
            };
        }

        /// <summary>
        /// Looks the key up in the call parameters, then ModuleParameters, then GlobalCache, and
        /// returns the default only when none has it. Example: no Landalia.VelocityPath in the
        /// parameters but 1.5 in ModuleParameters gives 1.5 even if the cache holds another value.
        /// </summary>
        protected internal T GetInitialValue<T>(string parameterIdentifier, InlineFormParameters parameters,
            T defaultValue)
        {
            if (parameters != null && parameters.ContainsKey(parameterIdentifier))
            {
                return parameters[parameterIdentifier].ConvertTo<T>();
            }

            if (ModuleParameters.ContainsKey(parameterIdentifier))
            {
                return ModuleParameters[parameterIdentifier].ConvertTo<T>();
            }

            if (GlobalCache.ContainsKey(parameterIdentifier))
            {
                return GlobalCache.GetValue<T>(parameterIdentifier);
            }

            return defaultValue;
        }

        /// <summary>
        /// Handlers see this fold's parameters together with the changed values before the fold is
        /// rewritten.
        /// </summary>
        protected internal override void OnBlockChange(InlineFormParameters changedPointParameters,
            InlineFormParameters parametersOfMe, InlineFormParameters changedParameters)
        {
            var injectionParameters = GetCommonInjectionParameters();
            injectionParameters.Add(InjectionData.Parameters, parametersOfMe);
            injectionParameters.Add(InjectionData.ChangedValues, changedParameters);
            Injection.Raise(nameof(MovementBase), InjectionMethods.OnBlockChange,
                injectionParameters);

            DoFoldReplaceWithChangedParameters(parametersOfMe, changedParameters);
        }

        /// <summary>
        /// Applies a block change to one fold: merges changed values into its own parameters,
        /// reloads point, frame and motion data, applies the changes, redeclares and replaces the
        /// current fold with regenerated code. allowScirc lets SCIRC folds take over a changed
        /// global flag.
        /// </summary>
        protected internal void DoFoldReplaceWithChangedParameters(InlineFormParameters parametersOfMe,
             InlineFormParameters changedParameters, bool allowScirc = false)
        {
            bool hasPointChanged = false;

            // Enabling the velocity field makes sure a velocity value exists, keeping the fold's
            // own value or falling back to 2 for path and 100 for PTP velocity.
            if (changedParameters.ContainsKey("Landalia.VelocityFieldEnabled"))
            {
                var newPathVelFieldEnabled = changedParameters["Landalia.VelocityFieldEnabled"];
                parametersOfMe.AddOrChange("Landalia.VelocityFieldEnabled", newPathVelFieldEnabled);

                if (newPathVelFieldEnabled.Trim().ToUpper() == "TRUE")
                {
                    var self = this as SplineBase;
                    if (self != null)
                    {
                        self.IsVelocityParamEnabled = true;
                    }

                    if (MovementBehaviour.IsCartesian)
                    {
                        parametersOfMe.AddOrChange("Landalia.VelocityPath",
                            parametersOfMe.ContainsKey("Landalia.VelocityPath") ? parametersOfMe["Landalia.VelocityPath"] : "2");
                    } else
                    {
                        parametersOfMe.AddOrChange("Landalia.VelocityPtp",
                            parametersOfMe.ContainsKey("Landalia.VelocityPtp") ? parametersOfMe["Landalia.VelocityPtp"] : "100");
                    }
                }

                if (newPathVelFieldEnabled.Trim().ToLower() == "false")
                {
                    var self = this as SplineBase;
                    if (self != null)
                    {
                        self.IsVelocityParamEnabled = false;
                    }
                }
            }

            // For spline providers the flag is set by a trimmed, case-insensitive comparison with
            // true, so any other text turns it off.
            if (changedParameters.ContainsKey("Landalia.MovementParameterFieldEnabled"))
            {
                parametersOfMe.AddOrChange("Landalia.MovementParameterFieldEnabled",
                    changedParameters["Landalia.MovementParameterFieldEnabled"]);
                var self = this as SplineBase;
                if (self != null)
                {
                    self.movementParameterFieldEnabled =
                        (changedParameters["Landalia.MovementParameterFieldEnabled"].Trim()).ToLower() == "true";
                    self.IsSplineParamEnabled = self.movementParameterFieldEnabled;
                }
            }

            if (changedParameters.ContainsKey("Landalia.ColDetectFieldEnabled"))
            {
                parametersOfMe.AddOrChange("Landalia.ColDetectFieldEnabled",
                    changedParameters["Landalia.ColDetectFieldEnabled"]);
                var self = this as SplineBase;
                if (self != null)
                {
                    self.colDetectParameterFieldEnabled =
                        (changedParameters["Landalia.ColDetectFieldEnabled"].Trim()).ToLower() == "true";
                    self.IsCollisionDetectParamEnabled = self.colDetectParameterFieldEnabled;
                }
            }

            // The blending list sends its item keys; they are turned into the True/False form kept
            // in parameters, with near also setting the approximation flag when near approximation
            // is configured. Example: near becomes BlendingEnabled True and APXEnabled True; exact
            // becomes False and False.
            if (changedParameters.ContainsKey("Landalia.BlendingEnabled"))
            {
                if (changedParameters["Landalia.BlendingEnabled"] == "near")
                {
                    if (Configuration.GetValue("BelneVel.Techhandler.MovementBasic.MovementBase.UseNearPointApproximation", false))
                    {
                        changedParameters.AddOrChange(ParameterIdentifier.APXEnabled, "True");
                    }
                    changedParameters[ "Landalia.BlendingEnabled"] = "True";
                }

                if (changedParameters["Landalia.BlendingEnabled"] == "blending")
                {
                    if (Configuration.GetValue("BelneVel.Techhandler.MovementBasic.MovementBase.UseNearPointApproximation", false))
                    {
                        changedParameters.AddOrChange(ParameterIdentifier.APXEnabled, "False");
                    }
                    changedParameters["Landalia.BlendingEnabled"] = "True";
                }

                if (changedParameters["Landalia.BlendingEnabled"] == "exact")
                {
                    if (Configuration.GetValue("BelneVel.Techhandler.MovementBasic.MovementBase.UseNearPointApproximation", false))
                    {
                        changedParameters.AddOrChange(ParameterIdentifier.APXEnabled, "False");
                    }
                    changedParameters[ "Landalia.BlendingEnabled"] = "False";
                }
            }

            // Only keys the fold already has are taken over, and point names never are, so a block
            // change cannot rename points.
            foreach (var key in changedParameters.Keys)
            {
                if (key != "Landalia.PointName" && key != "Landalia.HelpPointName" && parametersOfMe.ContainsKey(key))
                {
                    if (key == "Landalia.IsGlobalPoint")
                    {
                        // For CIRC, spline blocks and, unless allowScirc, SCIRC the global flag is
                        // neither compared nor copied.
                        if (MovementBehaviour.Movement == Movements.CIRC ||
                            MovementBehaviour.Movement == Movements.SplineBlock ||
                            MovementBehaviour.Movement == Movements.SplineBlockPtp ||
                            !allowScirc && MovementBehaviour.Movement == Movements.SCIRC)
                        {
                            continue;
                        }

                        // A changed global flag means the point is a different variable now.
                        // Positions and structures are rebuilt here while parametersOfMe still
                        // holds the old flag; the new value is copied in the next statement and
                        // read into PointParamData after the loop.
                        if (parametersOfMe[key] != changedParameters[key])
                        {
                            hasPointChanged = true;
                            //  Onblockchange  Punkt ändern
                            InitializePositions(parametersOfMe, null);
                            FrameData = MovementBehaviour.CreateFrameData();
                            FrameData.InitFromVariablesProvider(Variables);
                            MovementData = MovementBehaviour.CreateMovementData();
                            MovementData.DisplayName = NameGeneratorDisplay.GetInitialDisplayName("MovementData",
                                parametersOfMe);
                            MovementData.InitFromVariablesProvider(Variables);
                        }
                    }

                    parametersOfMe[key] = changedParameters[key];
                }
            }

            // With the new flag in PointParamData the variable names are asked again, and each
            // structure is reloaded only from a variable that is already initialised; otherwise it
            // keeps what was loaded before.
            if (hasPointChanged)
            {
                PointParamData.InitFromParameters(parametersOfMe);

                if (MovementBehaviour.NeedsHelpPoint)
                {
                    var helpPointName = NameGeneratorVariable["HelpPoint"];
                    if (Variables.IsVariableInitialized(helpPointName))
                    {
                        HelpPosition.InitFromVariablesProvider(Variables);
                    }
                }

                var pointName = NameGeneratorVariable["Point"];
                if (Variables.IsVariableInitialized(pointName))
                {
                    Position.InitFromVariablesProvider(Variables);

                    FrameData.InitFromVariablesProvider(Variables);
                }

                var movementDataName = NameGeneratorVariable["MovementData"];
                if (Variables.IsVariableInitialized(movementDataName))
                {
                    MovementData.InitFromVariablesProvider(Variables);
                }
            }
            else
            {
                // Without a global-flag change everything is rebuilt from the fold's own
                // parameters and the current variable values.
                InitializePositions(parametersOfMe, null);

                FrameData = MovementBehaviour.CreateFrameData();
                FrameData.InitFromVariablesProvider(Variables);
                MovementData = MovementBehaviour.CreateMovementData();
                MovementData.DisplayName = NameGeneratorDisplay.GetInitialDisplayName("MovementData",
                    parametersOfMe);
                MovementData.InitFromVariablesProvider(Variables);
            }


            // Frame changes are skipped for global points while FDATglobal_WhenE6POSglobal is on,
            // which is the default.
            var useLastSettingsForFDATinGlobalFold = Configuration.GetValue("BelneVel.Techhandler.MovementBasic.MovementBase.FDATglobal_WhenE6POSglobal", true);
            if (!(PointParamData.IsGlobal && useLastSettingsForFDATinGlobalFold))
            {
                FrameData.UpdateFromParameters(changedParameters);
            }




            // Motion data always takes the changes. Properties are read from the merged
            // parameters, so velocity, blending and collision-set changes arrive through
            // parametersOfMe.
            MovementData.UpdateFromParameters(changedParameters);
            InitializeProperties(parametersOfMe);

            // Positions are only redeclared when the global flag changed; otherwise their stored
            // values are untouched.
            if (PointParamData.IsGlobal && hasPointChanged)
            {
                if (MovementBehaviour.HasPosition)
                {
                    Module.GlobalRedeclare(Position);
                }

                if (MovementBehaviour.NeedsHelpPoint)
                {
                    Module.GlobalRedeclare(HelpPosition);
                }
            }
            else if (hasPointChanged)
            {
                if (MovementBehaviour.HasPosition)
                {
                    Module.Redeclare(Position);
                }

                if (MovementBehaviour.NeedsHelpPoint)
                {
                    Module.Redeclare(HelpPosition);
                }
            }

            RedeclareFrameAndMovementData();
            

            // nach MOVE-data und FrameData ersetzen MovementRIST/ FDAT_RIST, nachdem alle Änderungen gemacht wurden
            UpdateFdatDisplayDataForFolds();

            // Code is regenerated last so it reflects every step above.
            var code = CodeGenerator.GenerateCode();
            Module.ReplaceCurrentFold(code);
        }

        /// <summary>
        /// Turns a child fold into this provider's fold: reads flags and names from its parameters,
        /// loads structures from the current variables, generates code and writes it over the fold
        /// at the child's start line. A null code returns before replacing, logging and
        /// OnChildConvertAfter.
        /// </summary>
        protected internal override void OnChildConvert(InlineFormParameters parameters,
            InlineFormParameters parentParameters, FoldModelFold parentFold, FoldModelFold childFoldToConvert)
        {
            var injectionParameters = GetCommonInjectionParameters();
            injectionParameters.Add(InjectionData.Parameters, parameters);
            Injection.Raise(nameof(MovementBase), InjectionMethods.OnChildConvertBefore,
                injectionParameters);

            if (parameters.ContainsKey("Landalia.MovementParameterFieldEnabled"))
            {
                movementParameterFieldEnabled = Convert.ToBoolean(parameters["Landalia.MovementParameterFieldEnabled"],
                    CultureInfo.InvariantCulture);
            }

            if (parameters.ContainsKey("Landalia.VelocityFieldEnabled"))
            {
                velocityParameterFieldEnabled = Convert.ToBoolean(parameters["Landalia.VelocityFieldEnabled"],
                    CultureInfo.InvariantCulture);
            }

            InitializePositions(parameters, null);

            FrameData = MovementBehaviour.CreateFrameData();
            FrameData.InitFromVariablesProvider(Variables);

            MovementData = MovementBehaviour.CreateMovementData();

            if (parameters.ContainsKey(NameGeneratorDisplay.GetParameterId("MovementData")))
            {
                MovementData.DisplayName = parameters[NameGeneratorDisplay.GetParameterId("MovementData")];
            }

            MovementData.InitFromVariablesProvider(Variables);
            InitializeMovementDataDisplayName(parameters);

            InitializeProperties(parameters);

            var code = CodeGenerator.GenerateCode();
            if (code == null)
            {
                return;
            }

            Module.ReplaceFoldAtLine(childFoldToConvert.StartLine.LineNumber, code);

            Messages.LogUserAction("TechHandler#LogBookUserActionPointConverted", LogSeverity.Info, Position.DisplayName);

            Injection.Raise(nameof(MovementBase), InjectionMethods.OnChildConvertAfter,
                injectionParameters);
        }

        /// <summary>
        /// Runs on accept and on cancel. The before-injection gets parameters through
        /// GetParameters(), which also commits pending input. The rights subscription made in
        /// OnDisplayInlineForm is removed here.
        /// </summary>
        protected internal override void OnCloseInlineForm(bool accept)
        {
            var injectionParameters = GetCommonInjectionParameters();
            injectionParameters.Add(InjectionData.InlineFormGenerator, InlineFormGenerator);
            injectionParameters.Add(InjectionData.OnCloseAction, accept);
            injectionParameters.Add(InjectionData.Parameters, GetParameters());
            Injection.Raise(nameof(MovementBase), InjectionMethods.OnCloseBefore,
                injectionParameters);

            base.OnCloseInlineForm(accept);

            MovementBehaviour.OnCloseIlf();

            UserAccess.RightsChanged -= OnAccessRightsChanged;

            // On accept, unless a change needs no code, spline frames are aligned, last values
            // saved as defaults, deferred touch-ups performed, structures redeclared, fold headers
            // refreshed and the source written, in that order.
            if (accept)
            {
                if (OpenReason.OpenAction != OpenActions.Change ||
                             OpenReason.OpenAction == OpenActions.Change && ShouldCodeBeGenerated())
                {
                    AdjustSplineBaseFrameToSplineBlockIfInsideSplineBlock();

                    SaveLastUsedValuesToGlobalCacheAndModuleParameters();

                    if (MovementBehaviour.HasPosition)
                    {
                        // Help point first: TouchUpPoint teaches it now and aligns home variables,
                        // CopyCoordinatesOfOldPoint declares it under its current name with the
                        // values loaded earlier, DontChangeExistingPoint leaves it.
                        // CancelOperation matches no case and does nothing here.
                        switch (touchUpHelpPointActivity)
                        {
                            case CheckTouchUpAnswer.TouchUpPoint:
                                var helpPointName = NameGeneratorVariable["HelpPoint"];
                                TouchUpJoggingCore(helpPointName);
                                SetDollarHpos(helpPointName);
                                break;

                            case CheckTouchUpAnswer.CopyCoordinatesOfOldPoint:
                                if (PointParamData.IsGlobal)
                                {
                                    Module.GlobalRedeclare(HelpPosition);
                                }
                                else
                                {
                                    Module.Redeclare(HelpPosition);
                                }

                                break;
                            case CheckTouchUpAnswer.DontChangeExistingPoint:
                                break;
                        }

                        // The point uses the same three answers; any other value, such as
                        // CancelOperation, throws NotSupportedException.
                        switch (touchUpActivity)
                        {
                            case CheckTouchUpAnswer.DontChangeExistingPoint:
                                break;

                            case CheckTouchUpAnswer.TouchUpPoint:
                                var pointName = NameGeneratorVariable["Point"];
                                TouchUpJoggingCore(pointName);
                                SetDollarHpos(pointName);
                                break;

                            case CheckTouchUpAnswer.CopyCoordinatesOfOldPoint:
                                if (PointParamData.IsGlobal)
                                {
                                    Module.GlobalRedeclare(Position);
                                }
                                else
                                {
                                    Module.Redeclare(Position);
                                }

                                break;

                            default:
                                throw new NotSupportedException();
                        }
                    }

                    RedeclareFrameAndMovementData();
                    RedeclareStructures();

                    UpdateFdatDisplayDataForFolds();

                    WriteSrc();
                }
            }

            // On cancelling a change, a touch-up of the point the form opened with has already
            // written point and frame data to the controller. If that changed tool, base or
            // external TCP, the fold header is updated with the frames from the touch-up so it
            // matches the stored data.
            if (!accept)
            {
                if (OpenReason.OpenAction == OpenActions.Change)
                {
                    if (originalPointNameChangedOnTouchUp)
                    {
                        if (UserDidTouchUp || UserDidTouchUpHelpPoint)
                        {
                            if (FrameData.IsToolOrBaseOrExtTcpChanged)
                            {
                                UpdateToolBaseAndExtTcpInFoldLine();
                            }
                        }
                    }
                }
            }
            // Cleared in every case so the next session starts without it.
            originalPointNameChangedOnTouchUp = false;

            Injection.Raise(nameof(MovementBase), InjectionMethods.OnCloseAfter,
                injectionParameters);

            WriteLogBookOnClose(accept);
            ClearTempDataOnClose(accept);

            // Puts back the jog tool, base and mode captured before the last touch-up when
            // configured.
            if (Configuration.GetValue("BelneVel.Techhandler.MovementBasic.MovementBase.RestoreJogFramesAfterTouchUp", false))
            {          
                var helper = new CheckTouchUpHelper(this);
                helper.SetJogData(ToolIdx_Before_TouchUp, BaseIdx_Before_TouchUp, IpoMode_Before_TouchUp);
            }
        }

        /// <summary>
        /// Updates the tool and base text in every fold header line in the editor that mentions
        /// this point, so other motions to the same point show its new frame. Skipped for a change
        /// without frame change and for motions inside a spline fold.
        /// </summary>
        private void UpdateFdatDisplayDataForFolds()
        {
            if (OpenReason.OpenAction == OpenActions.Change && !FrameData.IsToolOrBaseOrExtTcpChanged)
            {
                return;
            }

            var self = this as SplineBase;
            if (self != null)
            {
                if (self.IsOnSplineFold || self.IsOnPtpSplineFold)
                {
                    return;
                }
            }

            var lineCount = Editor.LineCount;
            var lines = Editor.GetLines(0, lineCount).SplitLines().ToList();

            // The name is matched with surrounding spaces and, for global points, angle brackets:
            // P1 becomes space P1 space locally and space <P1> space globally.
            var displayName = PointParamData.IsGlobal ? " <" + Position.DisplayName + "> " : " " + Position.DisplayName + " ";

            // The pattern captures the text before the tool/base section as part1 and the rest
            // from an optional ColDetect[n] up to the ;%{ parameter section as part2; only the
            // toolBase group is replaced. Doubled braces in the interpolated string yield a single
            // escaped brace.
            var regex = $"(?<part1>;FOLD.*?(S?CIRC.*?{displayName}Vel|(LIN|PTP|SPL|SLIN|SPTP).*?{displayName}).*?)(?<toolBase>(Tool|TOOL|NoTool)(\\[\\d+\\])(:.*?)?\\s*(Base|BASE|NoBase)(\\[\\d+\\])?(:.*?)?\\s*(extTCP)?\\s*)(?<part2>\\s*(ColDetect\\[\\d+\\])?\\s*;%\\{{.*$)";

            // Doubled braces escape String.Format, so after formatting the template reads ${part1}
            // followed by the tool name, base name and optional extTCP, then ${part2}.
            var replaceMent = "${{part1}}{0} {1}{2} ${{part2}}";

            var ttb = String.Format(replaceMent, FrameData.Tools[FrameData.CurrentToolIndex.ToString(CultureInfo.InvariantCulture)], FrameData.Bases[FrameData.CurrentBaseIndex.ToString(CultureInfo.InvariantCulture)], FrameData.IsExternalTcp ? " extTCP " : string.Empty);

            var regexOptions = RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline |
                       RegexOptions.CultureInvariant;

            // Subclasses can add patterns; every pattern is tried on every line, and each match
            // writes its replacement of the unmodified line into the editor.
            var regexs = new List<string> { regex };
            foreach (var x in GetRegexPatternsForToolBaseExtTcpFoldReplacement(Position.DisplayName, PointParamData.IsGlobal))
            {
                regexs.Add(x);
            }


            var index = 0;
            foreach (var line in lines)
            {
                foreach (var regx in regexs)
                {
                    if (Regex.IsMatch(line, regx, regexOptions))
                    {
                        var replaced = Regex.Replace(line, regx, ttb, regexOptions);
                        Editor.ReplaceLines(index, 1, replaced);
                    }
                }

                ++index;
            }
        }

        /// <summary>
        /// Hook for extra fold-header patterns; empty here.
        /// </summary>
        protected virtual List<string> GetRegexPatternsForToolBaseExtTcpFoldReplacement(string positionDisplayName, bool isGlobal)
        {
            return new List<string>();
        }

        protected virtual void RedeclareStructures()
        {
        }

        /// <summary>
        /// Global points: frame data is declared globally unless FDATglobal_WhenE6POSglobal is off
        /// (default on), motion data only if PDATglobal_WhenE6POSglobal is on (default off). Local
        /// points: both are written where they already exist, else declared in the module.
        /// SuppressMovementDataRedeclare skips motion data in both cases.
        /// </summary>
        protected virtual void RedeclareFrameAndMovementData()
        {
            if (PointParamData.IsGlobal)
            {
                if (Configuration.GetValue("BelneVel.Techhandler.MovementBasic.MovementBase.FDATglobal_WhenE6POSglobal", true))
                {
                    Module.GlobalRedeclare(FrameData);
                }
                else
                {
                    Module.Redeclare(FrameData);
                }


                if (!SuppressMovementDataRedeclare)
                {
                    if (Configuration.GetValue("BelneVel.Techhandler.MovementBasic.MovementBase.PDATglobal_WhenE6POSglobal", false))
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
                RedeclareGenericStructure(FrameData);
                if (!SuppressMovementDataRedeclare)
                {
                    RedeclareGenericStructure(MovementData);
                }
            }
        }

        /// <summary>
        ///     Setzt die aktuellen Werte egal ob der Punkt bereits existiert oder nicht. Bestehende Variablen werden überschrieben.
        ///     Standardverhalten der redeclare-Methode wäre es nur neue Variablen am Anfang zu deklarieren
        /// </summary>
        /// <param name="gs"></param>
        public void RedeclareGenericStructure(GenericStructure gs)
        {
            // An initialised local variable is set first, else an initialised variable is set at
            // its own path, else the structure is declared in the module.
            if (Variables.IsLocalVariableInitialized(gs.VariableName))
            {
                Variables.SetLocalVariable(gs.VariableName,
                    gs.ToKrl());
            }
            else if (Variables.IsVariableInitialized(gs.VariableName))
            {
                var path = Variables.GetPathOfVariable(gs.VariableName);
                Variables.SetVariable(path, gs.VariableName,
                    gs.ToKrl());
            }
            else
            {
                Module.Redeclare(gs);
            }
        }

        /// <summary>
        /// Handlers are told the fold start line before the base class deletes the fold.
        /// </summary>
        protected internal override void OnDelete(InlineFormParameters parameters, int foldStartLineNumber)
        {
            var injectionParameters = GetCommonInjectionParameters();
            injectionParameters.Add(InjectionData.Parameters, parameters);
            injectionParameters.Add(InjectionData.DeleteFoldLineNumber, foldStartLineNumber);
            Injection.Raise(nameof(MovementBase), InjectionMethods.OnDelete,
                injectionParameters);

            base.OnDelete(parameters, foldStartLineNumber);
        }

        /// <summary>
        /// Opening sequence: record the opening parameters, subscribe to rights changes, load
        /// positions and remember their names, read properties, build structures, build the form
        /// and soft keys. InitializeProperties must run before InitializeStructures, because the
        /// latter reads IsAPXEnabled to file the loaded approximation distance under the right
        /// mode.
        /// </summary>
        protected internal override Control OnDisplayInlineForm(InlineFormParameters parameters, object[] transferParameters)
        {
            parametersOnOpening = parameters;
            var injectionParameters = GetCommonInjectionParameters();
            injectionParameters.Add(InjectionData.Parameters, parameters);
            injectionParameters.Add(InjectionData.InlineFormGenerator, InlineFormGenerator);
            Injection.Raise(nameof(MovementBase),
                InjectionMethods.OnDisplayInlineFormBefore, injectionParameters);
            UserAccess.RightsChanged += OnAccessRightsChanged;
            using (var p = new MiniProfiler("MoveBaseInitData"))
            {
                using (var p1 = new MiniProfiler("MoveBaseInitPositions"))
                {
                    InitializePositions(parameters, null);
                }

                // The names on opening are taken right after the positions are loaded and before
                // the user can edit, so later touch-ups can tell whether they hit the original
                // point.
                originalPointNameChangedOnTouchUp = false;
                pointVarNameOnOpen = Position.VariableName;
                pointNameOnOpen = Position.DisplayName;
                if (MovementBehaviour.NeedsHelpPoint)
                {
                    helpPointVarNameOnOpen = HelpPosition.VariableName;
                }

                using (var p1 = new MiniProfiler("MoveBaseInitProperties"))
                {
                    InitializeProperties(parameters);
                }

                using (var p1 = new MiniProfiler("MoveBaseInitStructures"))
                {
                    InitializeStructures(parameters);
                }
            }
            using (var p = new MiniProfiler("MoveBaseBuildInlineForm"))
            {
                BuildInlineForm(parameters);
            }

            using (var p = new MiniProfiler("MoveBaseSetSoftKeyBars"))
            {
                SetSoftKeyBars();
            }
            
            Injection.Raise(nameof(MovementBase),
                InjectionMethods.OnDisplayInlineFormAfter, injectionParameters);

            // The reference names for the user-changed checks are set last, so they match the
            // names after all initialisation; a carried-over Landalia.InitialPointName takes
            // precedence for the point.
            if (MovementBehaviour.HasPosition)
            {
                MovementBehaviour.InitialPointVariableName = parameters.ContainsKey("Landalia.InitialPointName") ? parameters["Landalia.InitialPointName"] : NameGeneratorVariable["Point"];
                if (MovementBehaviour.NeedsHelpPoint)
                {
                    MovementBehaviour.InitialHelpPointVariableName = NameGeneratorVariable["HelpPoint"];
                }
            }

            using (var p = new MiniProfiler("MoveBaseGenerateControl"))
            {
                return InlineFormGenerator.GenerateControl(Title);
            }
        }

        /// <summary>
        /// Touch-up from outside the form. With a help point the user picks point or help point,
        /// and Cancel does nothing; without one the point is touched up directly.
        /// </summary>
        protected internal override void OnExternalTouchUp(InlineFormParameters parameters)
        {
            InitializePositions(parameters, null);
            InitializeStructures(parameters);

            if (MovementBehaviour.NeedsHelpPoint)
            {
                switch (messageHelper.DialogAskForHelpOrTargetPoint())
                {
                    case MessageHelper.PointQuestionResult.Point:
                        OnExternalTouchUpCore(NameGeneratorVariable["Point"]);
                        break;

                    case MessageHelper.PointQuestionResult.HelpPoint:
                        OnExternalTouchUpCore(NameGeneratorVariable["HelpPoint"]);
                        break;

                    case MessageHelper.PointQuestionResult.Cancel:
                        break;

                    default:
                        throw new NotSupportedException();
                }
            }
            else
            {
                OnExternalTouchUpCore(NameGeneratorVariable["Point"]);
            }
        }

        /// <summary>
        /// The path velocity unit comes from configuration with m/s as default.
        /// </summary>
        protected internal override void OnFirstUsing()
        {
            base.OnFirstUsing();

            VelocityUnit =
                Units.GetUnit(Configuration.GetValue("BelneVel.Techhandler.MovementBasics.MovementBase.VelocityPath.Unit",
                    "m/s"));

            // The near-approximation distance is taken from configuration and replaced by 2 when
            // outside 1 to 3: 0.5 gives 2, 3 gives 3, 3.5 gives 2.
            double value = Configuration.GetValue("BelneVel.Techhandler.MovementBasic.MovementBase.APO_DIST_ForNearPointApproximation", 2.0);
            if (value < 1 || value > 3)
            {
                value = 2;
            }

            lastApxApproximationDistance = value;

            InitializeSoftkeyBar();

            var injectionParameters = GetCommonInjectionParameters();
            Injection.Raise(nameof(MovementBase),
                InjectionMethods.OnFirstUsing, injectionParameters);

            MovementBehaviour.OnFirstUsing();
        }

        protected internal virtual StatementList OnGenerateKrlModel(StatementList statements)
        {
            return statements;
        }

        /// <summary>
        /// Per-session setup before display: captures the jog state, resets touch-up and field
        /// flags, then creates the code generator and both name generators before the behaviour's
        /// and the handlers' initialisation.
        /// </summary>
        protected internal override void OnInitialized()
        {
            base.OnInitialized();

            ToolIdx_Before_TouchUp = Variables.GetVariable<string>("$ACT_TOOL");
            BaseIdx_Before_TouchUp = Variables.GetVariable<string>("$ACT_BASE");
            IpoMode_Before_TouchUp = Variables.GetVariable<string>("$IPO_MODE");

            using (var p = new MiniProfiler("InitMessageHelper"))
            {
                messageHelper = new MessageHelper(TechHandlerMessages);
            }
                
            UserDidTouchUp = UserDidTouchUpHelpPoint = false;

            movementParameterFieldEnabled = false;
            velocityParameterFieldEnabled = false;

            var self = this as SplineBase;
            if (self != null)
            {
                self.IsSplineParamEnabled = false;
                self.IsVelocityParamEnabled = false;
                self.IsCollisionDetectParamEnabled = false;
            }

            using (var p = new MiniProfiler("InitCodeGen"))
            {
                InitializeCodeGeneration();
            }

            using (var p = new MiniProfiler("InitDisplayNameGen"))
            {
                InitializeDisplayNameGenerator();
            }

            using (var p = new MiniProfiler("InitVariableNameGen"))
            {
                InitializeVariableNameGenerator();
            }

            using (var p = new MiniProfiler("InitMovementBehaviour"))
            {
                MovementBehaviour.OnInitialized();
            }

            using (var p = new MiniProfiler("CallInjectionOnInit"))
            {
                var injectionParameters = GetCommonInjectionParameters();
                Injection.Raise(nameof(MovementBase), InjectionMethods.OnInitialized, injectionParameters);
            }
        }

        /// <summary>
        /// Converts position-keyed parameters into named ones; key 1 is the move type. Traced: no
        /// help point and LIN gives point 2, blending 3, velocity 5, motion data 7. Help point and
        /// CIRC gives help point 2, point 3, blending 4, velocity 6, motion data 8. No help point
        /// and SLIN puts motion data at 6. Help point and SCIRC keeps velocity at 5 and motion data
        /// at 7.
        /// </summary>
        protected internal override InlineFormParameters OnMigrateParameters(InlineFormParameters parameters)
        {
            var convertedParameters = new InlineFormParameters();
            convertedParameters.Add(InlineFormProviderKey, ProviderName);

            var moveType = string.Empty;

            if (parameters.ContainsKey("1"))
            {
                moveType = parameters["1"];
                convertedParameters.Add("movetype", moveType);
            }

            var pointPos = MovementBehaviour.NeedsHelpPoint ? "3" : "2";
            var blendingPos = "3";
            var velPos = "5";
            
            var isInsideSplineAction = IsInsideSplineFold(moveType);
            var isScirc = moveType.ToUpper() == "SCIRC";

            var movementDataPos = isInsideSplineAction && !isScirc ? "6" : "7";

            if (MovementBehaviour.NeedsHelpPoint)
            {
                if (parameters.ContainsKey("2"))
                {
                    convertedParameters.Add(NameGeneratorDisplay.GetParameterId("HelpPoint"), parameters["2"]);
                }

                blendingPos = "4";

                if (!isScirc)
                {
                    velPos = "6";
                    movementDataPos = "8";
                }
            }

            if (parameters.ContainsKey(pointPos))
            {
                convertedParameters.Add(NameGeneratorDisplay.GetParameterId("Point"), parameters[pointPos]);
            }

            // Blending counts as on whenever its slot holds any non-blank text.
            if (parameters.ContainsKey(blendingPos) && !string.IsNullOrEmpty(parameters[blendingPos].Trim()))
            {
                convertedParameters.Add("Landalia.BlendingEnabled", true.ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                convertedParameters.Add("Landalia.BlendingEnabled", false.ToString(CultureInfo.InvariantCulture));
            }

            if (parameters.ContainsKey(velPos))
            {
                convertedParameters.Add(VelocityIdentifier, parameters[velPos]);
            }

            if (parameters.ContainsKey(movementDataPos))
            {
                convertedParameters.Add(NameGeneratorDisplay.GetParameterId("MovementData"), parameters[movementDataPos]);
                // Spline motions that carry motion data also get the movement-parameter field
                // switched on.
                if (isInsideSplineAction)
                {
                    convertedParameters.Add("Landalia.MovementParameterFieldEnabled", "True");
                }
            }

            var injectionParameters = GetCommonInjectionParameters();
            injectionParameters.Add(InjectionData.OldParamsToMigrate, parameters);
            var results = Injection.Raise<InlineFormParameters>(
                nameof(MovementBase), InjectionMethods.OnMigrateParameters,
                injectionParameters);
            // Handler results are merged over the converted set in order, so a later handler's
            // value for a key replaces an earlier one.
            foreach (var result in results)
            {
                if (result != null)
                {
                    foreach (var pair in result)
                    {
                        convertedParameters.AddOrChangeWithEncode(pair.Key, pair.Value);
                    }
                }
            }

            return convertedParameters;
        }

        /// <summary>
        /// Handlers get the same OnParentChanged event twice with the same bag, before and after
        /// the base class handles it.
        /// </summary>
        protected internal override void OnParentChanged(FoldParamsParser parameters, InlineFormParameters parentParameters)
        {
            var injectionParameters = GetCommonInjectionParameters();
            injectionParameters.Add(InjectionData.Parameters, parameters);
            injectionParameters.Add(InjectionData.ParentParameters, parentParameters);
            Injection.Raise(nameof(MovementBase), InjectionMethods.OnParentChanged, injectionParameters);

            base.OnParentChanged(parameters, parentParameters);

            Injection.Raise(nameof(MovementBase), InjectionMethods.OnParentChanged, injectionParameters);
        }

        /// <summary>
        /// Builds a Krl model from an empty source text under the paste buffer's file name plus the
        /// buffer's data part, so pasted declarations can be looked up; the internal OnPaste then
        /// builds and inserts the code.
        /// </summary>
        protected internal override int OnPaste(InlineFormParameters parameters, IPasteBuffer pasteBuffer,
            int lineToPasteAfter)
        {
            parametersOnOpening = parameters;

            TemporaryFileStore tfs;

            using (var p = new MiniProfiler("CreateDummySrc"))
            {
                tfs = new TemporaryFileStore(new StringCodeReader(string.Empty) { FileName = pasteBuffer.SrcSource.FileName }, false);
            }

            KrlModel newModel;


            using (var p = new MiniProfiler("CreateKrlModelForPaste"))
            {
                newModel = new KrlModel(tfs, pasteBuffer.DatSource, Messages);
            }

            return OnPaste(parameters, pasteBuffer, lineToPasteAfter,  newModel);
        }

        /// <summary>
        /// For block paste the buffer's full source and data form the model, and the generated code
        /// is returned to the caller instead of inserted.
        /// </summary>
        protected internal override string OnBlockPaste(InlineFormParameters parameters, IPasteBuffer pasteBuffer)
        {
            var model = new KrlModel(pasteBuffer.SrcSource, pasteBuffer.DatSource, Messages);

            InjectionParameters injectionParameters;
            var code = OnPasteCore(parameters, model, pasteBuffer, out injectionParameters);

            Injection.Raise(nameof(MovementBase), InjectionMethods.OnPasteAfter, injectionParameters);

            return code;
        }

        protected virtual void AddElementsAfter()
        {
        }

        protected virtual void AddElementsBefore()
        {
            MovementBehaviour.AddElementsBefore();
        }

        /// <summary>
        /// Field order in the form follows the call order here; refreshing is suspended until all
        /// fields, including those from subclasses and handlers, are added.
        /// </summary>
        protected virtual void BuildInlineForm(InlineFormParameters parameters)
        {
            InlineFormGenerator.SuspendRefreshInlineForm();

            AddElementsBefore();

            if (MovementBehaviour.NeedsHelpPoint)
            {
                AddHelpPointField(HelpPosition.DisplayName);
            }
            
            AddFrameDataParameterListButton();

            AddBlendingListField();

            if (!MovementBehaviour.IsCartesian)
            {
                AddPtpVelocityField();
            }
            else
            {
                AddPathVelocityField();
            }

            AddMovementDataParameterListButton();

            AddCollisionDetectListField();

            AddElementsAfter();

            var injectionParameters = GetCommonInjectionParameters();
            injectionParameters.Add(InjectionData.InlineFormGenerator, InlineFormGenerator);
            injectionParameters.Add(InjectionData.Parameters, parameters);
            Injection.Raise(nameof(MovementBase),
                InjectionMethods.AddElementsAfter, injectionParameters);

            InlineFormGenerator.ResumeRefreshInlineForm();
        }

        /// <summary>
        /// Handlers may adjust the changed values before they are returned; WriteLogBookOnClose
        /// lists them.
        /// </summary>
        protected override InlineFormParameters GetChangedValues()
        {
            var changedValues = InlineFormGenerator.GetChangedValues();
            var injectionParameters = GetCommonInjectionParameters();
            injectionParameters.Add(InjectionData.ChangedValues, changedValues);

            Injection.Raise(nameof(MovementBase),
                InjectionMethods.GetChangedValues, injectionParameters);

            return changedValues;
        }

        /// <summary>
        /// Logbook text: SN, the line the cursor was on at opening, point name and the stored
        /// velocity followed by m/s or percent; the value is printed without unit conversion.
        /// </summary>
        protected virtual string GetLineChangedEntryForLogBook()
        {
            return
                $"SN {Module.LineCursorWasOnOpening}: {Position.DisplayName} {Velocity} {(MovementBehaviour.IsCartesian ? "m/s" : "%")}";
        }

        /// <summary>
        /// The plain TouchUp command and the target command both teach the end point. Soft-key bars
        /// are only added when SoftKeyBars is present.
        /// </summary>
        protected virtual void InitializeSoftkeyBar()
        {
            Commands.AddCommand(TouchUpCommandName, TouchUpCommandName, OnTouchUpEndPoint);
            SoftKeyBars?.AddSoftKeyBar(TouchUpSkbName, null, null, null,
                null, TouchUpCommandName);

            Commands.AddCommand(TouchUpHelpCommandName, "TouchUpHelp", OnTouchUpHelpPoint);
            Commands.AddCommand(TouchUpTargetCommandName, "TouchUpEndPoint", OnTouchUpEndPoint);

            SoftKeyBars?.AddSoftKeyBar(TouchUpHelpTargetSkbName, null, null, null,
                TouchUpHelpCommandName, TouchUpTargetCommandName);
        }

        /// <summary>
        /// Files the distance under the mode currently active, so SetIsApxEnabled can restore it on
        /// the next switch.
        /// </summary>
        public void SetLastApproximationDistance(double dist)
        {
            if (IsAPXEnabled)
            {
                lastApxApproximationDistance = dist;
            } else if (MovementData is MovementDataLdat)
            {
                lastLApproximationDistance = dist;
            } else if (MovementData is MovementDataPdat)
            {
                lastPApproximationDistance = dist;
            }
            
        }

        protected virtual void SetSoftKeyBars()
        {
            if (MovementBehaviour.NeedsHelpPoint)
            {
                SoftKeyBars?[TouchUpHelpTargetSkbName].Show();
            }
            else
            {
                SoftKeyBars?[TouchUpSkbName].Show();
            }
        }

        /// <summary>
        /// Any handler answering true returns true, and the end also returns true, so the result of
        /// this base version is always true.
        /// </summary>
        protected virtual bool ShouldCodeBeGenerated()
        {
            var injectionParameters = GetCommonInjectionParameters();
            var results = Injection.Raise<bool>(nameof(MovementBase),
                InjectionMethods.ShouldCodeBeGenerated, injectionParameters);
            foreach (var result in results)
            {
                if (result)
                {
                    return true;
                }
            }

            // soll immmer aktuell gesaved werden, auch FDAT, TOOL, BASE usw.
            
            
            return true;
        }

        protected virtual void WriteSrc()
        {
            var code = CodeGenerator.GenerateCode();
            if (code == null)
            {
                return;
            }


            if (OpenReason.OpenAction == OpenActions.Change)
            {
                if (OpenReason.WasOpenedByMigration)
                {
                    var fold = Module.FoldModel.GetFoldByLineNumber(Module.LineCursorWasOnOpening);
                    Module.DeleteLines(Module.LineCursorWasOnOpening, fold.Lines.Count());

                    Module.InsertLines(Module.LineCursorWasOnOpening - 1, code);
                    return;
                }

                Module.ReplaceCurrentTopLevelFold(code);
                return;
            }

            if (OpenReason.OpenAction == OpenActions.Convert)
            {
                var fold = Module.FoldModel.GetFoldByLineNumber(Module.LineCursorWasOnOpening);
                Module.DeleteLines(Module.LineCursorWasOnOpening, fold.Lines.Count());
                Module.InsertLines(Module.LineCursorWasOnOpening - 1, code);
                return;
            }

            if (Module.CursorWasOnClosedFoldOnOpening)
            {
                var insertedStartLine = Module.InsertLinesAfterCurrentFold(code);
                Module.LineCursorIsOn = insertedStartLine + 1;
            }
            else
            {
                Module.InsertLines(Module.LineCursorWasOnOpening, code);
                Module.LineCursorIsOn = Module.LineCursorWasOnOpening + 1;
            }
        }

        /// <summary>
        /// With near approximation configured and a PTP, LIN or CIRC motion the list offers exact,
        /// blending and near, each paired with the text shown.
        /// </summary>
        protected void AddBlendingListField()
        {
            if (Configuration.GetValue("BelneVel.Techhandler.MovementBasic.MovementBase.UseNearPointApproximation", false))
            {
                if (MovementBehaviour.Movement == Movements.PTP || MovementBehaviour.Movement == Movements.LIN || MovementBehaviour.Movement == Movements.CIRC)
                {
                    blendingListField = InlineFormGenerator.AddListField("Landalia.BlendingEnabled",
                        new Dictionary<string, string> {
                            {"exact", string.Empty},
                            {"blending", "CONT"},
                            {"near", "NEAR"}
                        }, OnBlendingChanged);
                    blendingListField.Value = IsAPXEnabled ? "near" : IsBlendingEnabled ? "blending" : "exact";
                    return;
                }
            }

            // Otherwise near is dropped and the approximation flag cleared first, so the field can
            // only show blending or exact.
            data.IsAPXEnabled = false;
            blendingListField = InlineFormGenerator.AddListField("Landalia.BlendingEnabled",
                new Dictionary<string, string> { { "exact", string.Empty }, { "blending", "CONT" } }, OnBlendingChanged);
            blendingListField.Value = IsAPXEnabled ? "blending": IsBlendingEnabled ? "blending" : "exact";
        }

        /// <summary>
        /// Entry 0 reads OFF inside spline folds and is blank elsewhere; the change is written into
        /// the cached CDSetsValues dictionary the list uses.
        /// </summary>
        protected void AddCollisionDetectListField()
        {
            var self = this as SplineBase;
            if (self != null && (self.IsOnSplineFold || self.IsOnPtpSplineFold))
            {
                CDSetsValues["0"] = "OFF";
            }
            else
            {
                CDSetsValues["0"] = string.Empty;
            }
            collDetectListField = InlineFormGenerator.AddListField("Landalia.CurrentCDSetIndex", CDSetsValues,
                OnCDSetIndexChanged);
            collDetectListField.Label = "ColDetect=";
            collDetectListField.Value = CurrentCDSetIndex.ToString(CultureInfo.InvariantCulture);
            collDetectListField.Translate = false;
        }

        /// <summary>
        /// The point field is a parameter-list button when frame data or point parameters have
        /// properties to show, else a plain name field. Global points get the GLOBAL label and one
        /// character less: 22 instead of 23 with the base limit.
        /// </summary>
        protected void AddFrameDataParameterListButton()
        {
            var id = NameGeneratorDisplay.GetParameterId("Point");
            if (FrameData.GetPropertiesVisibleInParameterList().Any() ||
                PointParamData.GetPropertiesVisibleInParameterList().Any())
            {
                var genericStructures = new List<GenericStructure>();
                if (FrameData.GetPropertiesVisibleInParameterList().Any())
                {
                    genericStructures.Add(FrameData);
                }

                if (PointParamData.GetPropertiesVisibleInParameterList().Any())
                {
                    genericStructures.Add(PointParamData);
                }

                var listButton = InlineFormGenerator.AddParameterListButton(id, OnPointNameChanged,
                    null, genericStructures.ToArray());
                listButton.Value = FrameData.DisplayName;
                listButton.Label = PointParamData.IsGlobal ? GlobalMarker : string.Empty;
                listButton.Key = id;
                listButton.MaxLength = PointParamData.IsGlobal ? MaxPointDisplayNameLength-1 : MaxPointDisplayNameLength;
            }
            else
            {
                var nameField = InlineFormGenerator.AddNameField(id, FrameData.DisplayName, OnPointNameChanged);
                nameField.Label = PointParamData.IsGlobal ? GlobalMarker : string.Empty;
                nameField.Key = id;
                nameField.MaxLength = PointParamData.IsGlobal ? MaxPointDisplayNameLength-1 : MaxPointDisplayNameLength;
            }
        }

        /// <summary>
        /// Help-point name field, labelled and limited like the point field.
        /// </summary>
        protected void AddHelpPointField(string pointName)
        {
            var nameField = InlineFormGenerator.AddNameField(NameGeneratorDisplay.GetParameterId("HelpPoint"), pointName, OnHelpPointNameChanged);
            nameField.Value = pointName;
            nameField.Label = PointParamData.IsGlobal ? GlobalMarker : string.Empty;
            nameField.MaxLength = PointParamData.IsGlobal ? MaxPointDisplayNameLength-1 : MaxPointDisplayNameLength;
        }

        /// <summary>
        /// Motion data adds its own list button; the key is set to the parameter id so the field
        /// can be found by it.
        /// </summary>
        private void AddMovementDataParameterListButton()
        {
            var id = NameGeneratorDisplay.GetParameterId("MovementData");
            var fdatListButton = MovementData.AddToInlineForm(OnMovementDataStrucNameChanged,
                id);
            fdatListButton.Key = id;
        }

        /// <summary>
        /// Min and max are scaled into display units: min from configuration (default 0.001), max
        /// from $VEL_MA.CP or 3 when that is not initialised.
        /// </summary>
        protected void AddPathVelocityField()
        {
            velocityPathField = InlineFormGenerator.AddRealField("Landalia.VelocityPath",
                Configuration.GetValue("BelneVel.Techhandler.MovementBasics.MovementBase.VelocityPath.Min", 0.001) *
                 VelocityUnit.Factor,
                GetDoubleVariable("$VEL_MA.CP", 3) * VelocityUnit.Factor,
                data.Velocity,
                OnVelocityPathChanged
            );
            velocityPathField.Label = "Vel=";
            velocityPathField.Step =
                Configuration.GetValue("BelneVel.Techhandler.MovementBasics.MovementBase.VelocityPath.Step", 0.01) *
                VelocityUnit.Factor;
            velocityPathField.Unit = VelocityUnit.Name;
            velocityPathField.Translate = false;
        }

        protected double GetDoubleVariable(string name, double defaultValue)
        {
            if (!Variables.IsVariableInitialized(name))
            {
                return defaultValue;
            }

            return Variables.GetDoubleVariable(name);
        }

        /// <summary>
        /// The Max option defaults to 100.
        /// </summary>
        protected void AddPtpVelocityField()
        {
            var maxValue =
                Configuration.GetValue("BelneVel.Techhandler.MovementBasics.MovementBase.VelocityPtp.Max", 100);


            // workaround, um das falsche Max aus der Config zu korrigieren. 

            var read = Configuration.GetValue(
                "BelneVel.Techhandler.MovementBasics.MovementBase.VelocityPtp", 100);

            // When Max still holds 100 but VelocityPtp holds another number, that number becomes
            // the maximum: Max unset and VelocityPtp 80 gives a range up to 80.
            if (maxValue == 100 && read != 100)
            {
                maxValue = read;
            }




            velocityPtpField = InlineFormGenerator.AddIntField("Landalia.VelocityPtp",
                Configuration.GetValue("BelneVel.Techhandler.MovementBasics.MovementBase.VelocityPtp.Min", 1),
                maxValue,
                (int) System.Math.Round(data.Velocity, 0, MidpointRounding.AwayFromZero),
                OnVelocityPtpChanged);
            velocityPtpField.Label = "Vel=";
            velocityPtpField.Step =
                Configuration.GetValue("BelneVel.Techhandler.MovementBasics.MovementBase.VelocityPtp.Step", 1);
            velocityPtpField.Unit = "%";
            velocityPtpField.Translate = false;
        }

        /// <summary>
        /// For spline motions inside a spline block, takes tool, base and external TCP from the
        /// block's frame data variable. Its name is F plus the block's point name, preceded by g
        /// for a global block: point P5 gives FP5.TOOL_NO or gFP5.TOOL_NO.
        /// </summary>
        private void AdjustSplineBaseFrameToSplineBlockIfInsideSplineBlock()
        {
            if (this is SplineBase self)
            {
                if (self.IsOnSplineFold || self.IsOnPtpSplineFold)
                {
                    var parent = self.ParentSplineBlockParameters;
                    var relevantPointString = string.Empty;
                    if (parent.ContainsKey("Landalia.SplineBlockPointName"))
                    {
                        relevantPointString = "Landalia.SplineBlockPointName";
                    } else if (parent.ContainsKey("Landalia.PointName"))
                    {
                        relevantPointString = "Landalia.PointName";
                    }

                    if (!string.IsNullOrEmpty(relevantPointString) && parent.ContainsKey(relevantPointString))
                    {
                        // The parent's point name key is SplineBlockPointName if present, else
                        // PointName; without either, nothing changes.
                        var isGPoint = parent.ContainsKey("Landalia.IsGlobalPoint") && parent["Landalia.IsGlobalPoint"].ToLower().Equals("true") ? "gF" : "F";
                        var tool = Variables.GetVariable<string>($"{isGPoint}{parent[relevantPointString]}.TOOL_NO");
                        var basis = Variables.GetVariable<string>($"{isGPoint}{parent[relevantPointString]}.BASE_NO");
                        var ipoFrame = Variables.GetVariable<string>($"{isGPoint}{parent[relevantPointString]}.IPO_FRAME");

                        FrameData.CurrentBaseIndex = int.Parse(basis, CultureInfo.InvariantCulture);
                        FrameData.CurrentToolIndex = int.Parse(tool, CultureInfo.InvariantCulture);
                        FrameData.IsExternalTcp = (ipoFrame.ToUpper() == "#TCP");
                    }
                }
            }
        }

        /// <summary>
        /// Classic motions need OldMotionILF, spline motions NewMotionILF; other movement types
        /// pass.
        /// </summary>
        internal bool CheckUserRightsForMoveType()
        {
            var isRight = true;
            switch (MovementBehaviour.Movement)
            {
                case Movements.LIN:
                case Movements.PTP:
                case Movements.CIRC:
                case Movements.HOP:
                    isRight = UserAccess.HasRights("OldMotionILF");
                    break;

                case Movements.SPL:
                case Movements.SPTP:
                case Movements.SLIN:
                case Movements.SCIRC:
                case Movements.SplineBlock:
                case Movements.SplineBlockPtp:
                    isRight = UserAccess.HasRights("NewMotionILF");
                    break;
            }

            return isRight;
        }


        /// <summary>
        /// Also replaces PointParamData with one read from the parameters, which later code in the
        /// change path uses.
        /// </summary>
        private bool CheckUserRightsForGlobalTouchUp(InlineFormParameters parameters)
        {
            PointParamData = new PointParameterData(this);
            PointParamData.InitFromParameters(parameters);

            if (PointParamData.IsGlobal && !UserAccess.HasRights("TouchUpGlobal"))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        ///     Checks if a touch up would be ok. Logic is bound to some assumptions. Has side effects because calls referenced
        ///     method.
        /// </summary>
        /// <param name="pointName"></param>
        private bool CheckCanTouchUp(string pointName)
        {
            // The same name and rights checks as OnTouchUpCore, compared without regard to case.
            if (pointName?.ToLower() == "gxhome")
            {
                Messages.ShowMessageFromModule("TechHandler", "HomePosMustNotBeAGlobalPosition");
                return false;
            }

            if (pointName?.ToLower().StartsWith("gx") == true && !UserAccess.HasRights("TouchUpGlobal"))
            {
                Messages.ShowMessageFromModule("TechHandler", "NoRightsForGlobalTouchUp");
                return false;
            }

            if (!UserAccess.HasRights(TouchUpCommandName))
            {
                Messages.ShowMessageFromModule("TechHandler", "NoRightsForTouchUp");
                return false;
            }

            // Dispatch by open reason: new, change and convert may ask the user; block change and
            // parent change always copy the old coordinates; any other reason throws
            // NotSupportedException.
            if (OpenReason.OpenAction == OpenActions.New)
            {
                return CheckCanTouchUpForOpenReasonNew(pointName);
            }

            if (OpenReason.OpenAction == OpenActions.Change || OpenReason.OpenAction == OpenActions.Convert)
            {
                return CheckCanTouchUpForOpenReasonChangeAndConvert(pointName);
            }

            if (OpenReason.OpenAction == OpenActions.BlockChange ||
                OpenReason.OpenAction == OpenActions.ParentChanged)
            {
                touchUpActivity = CheckTouchUpAnswer.CopyCoordinatesOfOldPoint;
                touchUpHelpPointActivity = CheckTouchUpAnswer.CopyCoordinatesOfOldPoint;
                return true;
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// Help point first. Then: not touched up and renamed to an existing variable asks before
        /// teaching; renamed to a new name copies the old coordinates; unchanged but not yet
        /// declared is taught; touched up, then renamed to a new name asks whether to teach or keep
        /// the coordinates; anything else leaves the point alone.
        /// </summary>
        private bool CheckCanTouchUpForOpenReasonChangeAndConvert(string pointName)
        {
            if (MovementBehaviour.NeedsHelpPoint)
            {
                if (!CheckCanTouchUpForHelpPoint())
                {
                    return false;
                }
            }

            if (!UserDidTouchUp && IsPointChangedByUser && Variables.IsVariableDeclared(pointName))
            {
                return CheckCanTouchUpForChangedByUser(pointName);
            }

            if (!UserDidTouchUp && IsPointChangedByUser)
            {
                touchUpActivity = CheckTouchUpAnswer.CopyCoordinatesOfOldPoint;
                return true;
            }

            if (!UserDidTouchUp && !IsPointChangedByUser && !Variables.IsVariableDeclared(pointName))
            {
                touchUpActivity = CheckTouchUpAndWriteErrors(pointName, false);
                return touchUpActivity != CheckTouchUpAnswer.CancelOperation;
            }


            if (UserDidTouchUp && IsPointChangedByUser && !Variables.IsVariableDeclared(pointName))
            {
                return CheckCanTouchUpForUserDidTouchUp(pointName);
            }

            touchUpActivity = CheckTouchUpAnswer.DontChangeExistingPoint;
            return true;
        }

        /// <summary>
        /// Yes teaches the current position, No copies the coordinates loaded before under the new
        /// name, Cancel keeps the form open.
        /// </summary>
        private bool CheckCanTouchUpForUserDidTouchUp(string pointName)
        {
            switch (messageHelper.DialogAskForWriteCurrentPositionOrKeepExisting(pointName,
                FrameData.Tools[FrameData.CurrentToolIndex.ToString(CultureInfo.InvariantCulture)],
                FrameData.Bases[FrameData.CurrentBaseIndex.ToString(CultureInfo.InvariantCulture)],
                FrameData.IsExternalTcp ? "#TCP" : "#BASE",
                Messages)) {
                case MessageBoxButtons.Yes:
                    touchUpActivity = CheckTouchUpAndWriteErrors(pointName, false);
                    if (touchUpActivity == CheckTouchUpAnswer.CancelOperation)
                    {
                        return false;
                    }

                    return true;

                case MessageBoxButtons.No:
                    touchUpActivity = CheckTouchUpAnswer.CopyCoordinatesOfOldPoint;
                    return true;

                case MessageBoxButtons.Cancel:
                    return false;

                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Yes teaches the current position into the existing variable, No keeps its stored value,
        /// Cancel keeps the form open.
        /// </summary>
        private bool CheckCanTouchUpForChangedByUser(string pointName)
        {
            switch (messageHelper.DialogAskForWriteCurrentPositionToPoint(pointName,
                FrameData.Tools[FrameData.CurrentToolIndex.ToString(CultureInfo.InvariantCulture)],
                FrameData.Bases[FrameData.CurrentBaseIndex.ToString(CultureInfo.InvariantCulture)],
                FrameData.IsExternalTcp ? "#TCP" : "#BASE", this)) {
                case MessageBoxButtons.Yes:
                    touchUpActivity = CheckTouchUpAndWriteErrors(pointName, false);
                    if (touchUpActivity == CheckTouchUpAnswer.CancelOperation)
                    {
                        return false;
                    }

                    return true;

                case MessageBoxButtons.No:
                    touchUpActivity = CheckTouchUpAnswer.DontChangeExistingPoint;
                    return true;

                case MessageBoxButtons.Cancel:
                    return false;

                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// A help point renamed to an existing variable asks Yes (teach), No (keep) or Cancel;
        /// renamed to a new name copies the old coordinates; otherwise the activity stays as it
        /// was.
        /// </summary>
        private bool CheckCanTouchUpForHelpPoint()
        {
            var helpPointName = NameGeneratorVariable["HelpPoint"];
            if (!UserDidTouchUpHelpPoint && IsHelpPointChangedByUser && Variables.IsVariableDeclared(helpPointName))
            {
                switch (messageHelper.DialogAskForWriteCurrentPositionToPoint(helpPointName,
                            FrameData.Tools[FrameData.CurrentToolIndex.ToString(CultureInfo.InvariantCulture)],
                            FrameData.Bases[FrameData.CurrentBaseIndex.ToString(CultureInfo.InvariantCulture)],
                            FrameData.IsExternalTcp ? "#TCP" : "#BASE", this))
                {
                    case MessageBoxButtons.Yes:
                        touchUpHelpPointActivity = CheckTouchUpAndWriteErrors(helpPointName, false);
                        if (touchUpHelpPointActivity == CheckTouchUpAnswer.CancelOperation)
                        {
                            return false;
                        }

                        return true;

                    case MessageBoxButtons.No:
                        touchUpHelpPointActivity = CheckTouchUpAnswer.DontChangeExistingPoint;
                        return true;

                    case MessageBoxButtons.Cancel:
                        return false;

                    default:
                        throw new NotSupportedException();
                }
            }

            if (!UserDidTouchUpHelpPoint && IsHelpPointChangedByUser)
            {
                touchUpHelpPointActivity = CheckTouchUpAnswer.CopyCoordinatesOfOldPoint;
            }

            return true;
        }

        /// <summary>
        /// For a new fold the help point is only asked about if the user renamed it and has not
        /// touched it up. An existing point not yet touched up asks before overwriting; a
        /// touched-up point renamed afterwards copies coordinates; a touched-up point stays; an
        /// undeclared, untaught point is taught without asking.
        /// </summary>
        private bool CheckCanTouchUpForOpenReasonNew(string pointName)
        {
            if (MovementBehaviour.NeedsHelpPoint)
            {
                var helpPointName = NameGeneratorVariable["HelpPoint"];
                var needsHpTouchUpDialog = !UserDidTouchUpHelpPoint && IsHelpPointChangedByUser;

                if (needsHpTouchUpDialog && Variables.IsVariableDeclared(helpPointName))
                {
                    if (!CheckCanTouchUpForHelpPointOpenReasonNew(helpPointName))
                    {
                        return false;
                    }
                }

                if (needsHpTouchUpDialog && !Variables.IsVariableDeclared(helpPointName))
                {
                    if (!CheckCanTouchUpForHpChangedByUserOpenReasonNew(helpPointName))
                    {
                        return false;
                    }
                }
            }

            if (!UserDidTouchUp && Variables.IsVariableDeclared(pointName))
            {
                return CheckCanTouchUpForUserDidNotTouchUpOpenReasonNew(pointName);
            }

            if (UserDidTouchUp && IsPointChangedByUser)
            {
                touchUpActivity = CheckTouchUpAnswer.CopyCoordinatesOfOldPoint;
                return true;
            }

            if (UserDidTouchUp)
            {
                touchUpActivity = CheckTouchUpAnswer.DontChangeExistingPoint;
                return true;
            }

            touchUpActivity = CheckTouchUpAndWriteErrors(pointName, false);
            return touchUpActivity != CheckTouchUpAnswer.CancelOperation;
        }

        /// <summary>
        /// Existing point not yet touched up: Yes teaches, No keeps the stored value, Cancel keeps
        /// the form open.
        /// </summary>
        private bool CheckCanTouchUpForUserDidNotTouchUpOpenReasonNew(string pointName)
        {
            switch (messageHelper.DialogAskForWriteCurrentPositionToPoint(pointName,
                FrameData.Tools[FrameData.CurrentToolIndex.ToString(CultureInfo.InvariantCulture)],
                FrameData.Bases[FrameData.CurrentBaseIndex.ToString(CultureInfo.InvariantCulture)],
                FrameData.IsExternalTcp ? "#TCP" : "#BASE", this))
            {
                case MessageBoxButtons.Yes:
                    touchUpActivity = CheckTouchUpAndWriteErrors(pointName, false);
                    if (touchUpActivity == CheckTouchUpAnswer.CancelOperation)
                    {
                        return false;
                    }

                    return true;

                case MessageBoxButtons.No:
                    touchUpActivity = CheckTouchUpAnswer.DontChangeExistingPoint;
                    return true;

                case MessageBoxButtons.Cancel:
                    return false;

                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Help point renamed to a new name: Yes teaches, No copies the old coordinates, Cancel
        /// keeps the form open.
        /// </summary>
        private bool CheckCanTouchUpForHpChangedByUserOpenReasonNew(string helpPointName)
        {
            switch (messageHelper.DialogAskForWriteCurrentPositionOrKeepExisting(helpPointName,
                FrameData.Tools[FrameData.CurrentToolIndex.ToString(CultureInfo.InvariantCulture)],
                FrameData.Bases[FrameData.CurrentBaseIndex.ToString(CultureInfo.InvariantCulture)],
                FrameData.IsExternalTcp ? "#TCP" : "#BASE",
                Messages))
            {
                case MessageBoxButtons.Yes:
                    touchUpHelpPointActivity = CheckTouchUpAndWriteErrors(helpPointName, false);
                    if (touchUpHelpPointActivity == CheckTouchUpAnswer.CancelOperation)
                    {
                        return false;
                    }

                    break;

                case MessageBoxButtons.No:
                    touchUpHelpPointActivity = CheckTouchUpAnswer.CopyCoordinatesOfOldPoint;
                    break;

                case MessageBoxButtons.Cancel:
                    return false;

                default:
                    throw new NotSupportedException();
            }

            return true;
        }

        /// <summary>
        /// Help point renamed to an existing variable: Yes teaches, No keeps the stored value,
        /// Cancel keeps the form open.
        /// </summary>
        private bool CheckCanTouchUpForHelpPointOpenReasonNew(string helpPointName)
        {
            switch (messageHelper.DialogAskForWriteCurrentPositionToPoint(helpPointName,
                FrameData.Tools[FrameData.CurrentToolIndex.ToString(CultureInfo.InvariantCulture)],
                FrameData.Bases[FrameData.CurrentBaseIndex.ToString(CultureInfo.InvariantCulture)],
                FrameData.IsExternalTcp ? "#TCP" : "#BASE", this))
            {
                case MessageBoxButtons.Yes:
                    touchUpHelpPointActivity = CheckTouchUpAndWriteErrors(helpPointName, false);
                    if (touchUpHelpPointActivity == CheckTouchUpAnswer.CancelOperation)
                    {
                        return false;
                    }

                    break;

                case MessageBoxButtons.No:
                    touchUpHelpPointActivity = CheckTouchUpAnswer.DontChangeExistingPoint;
                    break;

                case MessageBoxButtons.Cancel:
                    return false;

                default:
                    throw new NotSupportedException();
            }

            return true;
        }

        /// <summary>
        /// Own checks first, where true means cancel, then the jogging service decides and reports
        /// its errors.
        /// </summary>
        private CheckTouchUpAnswer CheckTouchUpAndWriteErrors(string pointName, bool overwritePointWithoutQuestion)
        {
            if (AdditionalTouchUpChecks(pointName))
            {
                return CheckTouchUpAnswer.CancelOperation;
            }

            return Jogging.CheckTouchUpAndWriteErrors(pointName, overwritePointWithoutQuestion);
        }

        /// <summary>
        /// External TCP needs a base other than 0.
        /// </summary>
        private bool CheckFixedTool()
        {
            if (FrameData.IsExternalTcp && FrameData.CurrentBaseIndex == 0)
            {
                messageHelper.MsgFixedToolNotAllowedWithBaseNull();
                return false;
            }

            return true;
        }

        private bool CheckHelpPointIsDeclared()
        {
            if (MovementBehaviour.NeedsHelpPoint) // since Point is always explicitly touched-up, we therefore
            {                                       // at least declare Point so HelpPoint is a neccessary condition
                var helpPointName = NameGeneratorVariable["HelpPoint"];
                if (!Variables.IsVariableDeclared(helpPointName))
                {
                    messageHelper.MsgHelpPointUnTouched(helpPointName);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Changing tool, base or external TCP of an existing fold needs the user's confirmation in
        /// a collision warning dialog.
        /// </summary>
        private bool CheckIfUserAcceptsFrameChange()
        {
            if ((OpenReason.OpenAction == OpenActions.Change) && FrameData.IsToolOrBaseOrExtTcpChanged
                                                                     && !messageHelper.DialogAskForFrameDataChangeBecauseCollision(this))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// UseKrlModel is true in this class, so the compatibility model generator is registered
        /// unless a subclass overrides it; the code generator always is. Both work on this
        /// instance.
        /// </summary>
        private void InitializeCodeGeneration()
        {
            CodeGenerator = new CodeGenerationHandler(this);

            if (UseKrlModel)
            {
                CodeGenerator.AddOrChangeModelGenerator("DefaultModelGenerator", new CompatibilityModelGenerator(this));
            }

            CodeGenerator.AddOrChangeCodeGenerator("DefaultCodeGenerator", new CompatibilityCodeGenerator(this));
        }

        /// <summary>
        /// Registers the keys Point, HelpPoint and MovementData used with NameGeneratorDisplay
        /// throughout this class.
        /// </summary>
        private void InitializeDisplayNameGenerator()
        {
            NameGeneratorDisplay = new DisplayNameGenerator();

            NameGeneratorDisplay.AddOrChange("Point", new DisplayNameGeneratorPoint(this));
            NameGeneratorDisplay.AddOrChange("HelpPoint", new DisplayNameGeneratorHelpPoint(this));
            NameGeneratorDisplay.AddOrChange("MovementData", new DisplayNameGeneratorMovementData(this));
        }

        internal void InitializeMovementDataDisplayName(InlineFormParameters parameters)
        {
            MovementData.DisplayName = NameGeneratorDisplay.GetInitialDisplayName("MovementData", parameters);
        }

        /// <summary>
        /// Rebuilds PointParamData and both positions. The global flag comes from the parameters
        /// and is forced false for a new fold without that key.
        /// </summary>
        internal void InitializePositions(InlineFormParameters parameters, KrlModel model = null)
        {
            PointParamData = new PointParameterData(this);

            if (OpenReason.OpenAction == OpenActions.New && !parameters.ContainsKey("Landalia.IsGlobalPoint"))
            {
                // an dieser Stelle wichtig, dass auf global = false hierarchisch geschaltet wird.
                PointParamData.IsGlobal = false;
            }
            else
            {
                PointParamData.InitFromParameters(parameters);
            }

            // When another provider opened this one, its transfer data overrides the global flag;
            // otherwise stale transfer data is removed so it cannot leak into a later open.
            if (OpenReason.WasOpenedByAnotherProvider)
            {
                if (GlobalCache.ContainsKey("TransferPointParameterData"))
                {
                    var tppd = GlobalCache["TransferPointParameterData"] as PointParameterData;
                    if (tppd != null)
                    {
                        PointParamData.IsGlobal = tppd.IsGlobal;
                    }
                }
            }
            else
            {
                if (GlobalCache.ContainsKey("TransferPointParameterData"))
                {
                    GlobalCache.Remove("TransferPointParameterData");
                }
            }

            // The display-name cache is set before the variable name is read from
            // NameGeneratorVariable. A help point declared as E6AXIS switches to a joint
            // structure, anything else stays Cartesian.
            if (MovementBehaviour.NeedsHelpPoint)
            {
                HelpPosition = new PositionCartesianStructure(this, true);

                NameGeneratorDisplay.SetNameInCache("HelpPoint",
                     NameGeneratorDisplay.GetInitialDisplayName("HelpPoint", parameters));

                var helpPointName = NameGeneratorVariable["HelpPoint"];
                if (Variables.IsLocalVariableDeclared(helpPointName) || Variables.IsVariableDeclared(helpPointName))
                {
                    var type = Variables.GetTypeOfVariable(helpPointName);
                    if (type.Equals(KrlVariableTypes.E6Axis))
                    {
                        HelpPosition = new PositionJointStructure(this, true);
                    }
                }

                // Help-point sources: module parameters and cache for a new fold, the pasted model
                // on paste when it has the variable, live variables otherwise.
                if (OpenReason.OpenAction == OpenActions.New)
                {
                    HelpPosition.InitFromModuleParasAndGlobalCache(ModuleParameters, GlobalCache);
                }
                else if (OpenReason.OpenAction == OpenActions.Paste)
                {
                    if (model.IsVariableExisting(HelpPosition.VariableName))
                    {
                        HelpPosition.InitFromKrlModel(model);
                    }
                    else
                    {
                        HelpPosition.InitFromVariablesProvider(Variables);
                    }
                }
                else
                {
                    HelpPosition.InitFromVariablesProvider(Variables);
                }
            }

            Position = new PositionCartesianStructure(this, false);

            NameGeneratorDisplay.SetNameInCache("Point",
                 NameGeneratorDisplay.GetInitialDisplayName("Point", parameters));

            var variableName = NameGeneratorVariable["Point"];

            if (Variables.IsLocalVariableDeclared(variableName) || Variables.IsVariableDeclared(variableName))
            {
                var type = Variables.GetTypeOfVariable(variableName);
                if (type.Equals(KrlVariableTypes.E6Axis))
                {
                    Position = new PositionJointStructure(this, false);
                }
            }

            // For the point, quick new also reads module parameters and cache.
            if (OpenReason.OpenAction == OpenActions.New || OpenReason.OpenAction == OpenActions.QuickNew)
            {
                Position.InitFromModuleParasAndGlobalCache(ModuleParameters, GlobalCache);
            }
            else if (OpenReason.OpenAction == OpenActions.Paste)
            {
                if (model.IsVariableExisting(Position.VariableName))
                {
                    Position.InitFromKrlModel(model);
                }
                else
                {
                    Position.InitFromVariablesProvider(Variables);
                }
            }
            else
            {
                Position.InitFromVariablesProvider(Variables);
            }
        }

        /// <summary>
        /// Reads velocity, blending, near approximation and collision set through GetInitialValue,
        /// with configured defaults of 2.0 path or 100.0 PTP velocity, both flags false and set 0.
        /// Writes the backing store directly, so form fields and approximation distances are not
        /// touched.
        /// </summary>
        internal void InitializeProperties(InlineFormParameters parameters)
        {
            double defaultVelocity;
            if (MovementBehaviour.IsCartesian)
            {
                defaultVelocity = Configuration.GetValue("BelneVel.Techhandler.MovementBasics.MovementBase.VelocityPath.Default", 2.0);
            }
            else
            {
                defaultVelocity = Configuration.GetValue("BelneVel.Techhandler.MovementBasics.MovementBase.VelocityPtp.Default", 100.0);
            }
            data.Velocity = GetInitialValue(VelocityIdentifier, parameters, defaultVelocity);

            var defaultBlending = Configuration.GetValue("BelneVel.Techhandler.MovementBasics.MovementBase.BlendingEnabled.Default", false);
            data.IsBlendingEnabled = GetInitialValue("Landalia.BlendingEnabled", parameters, defaultBlending);

            var defaultAPX = Configuration.GetValue("BelneVel.Techhandler.MovementBasics.MovementBase.APXEnabled.Default", false);
            data.IsAPXEnabled = GetInitialValue(ParameterIdentifier.APXEnabled, parameters, defaultAPX);

            data.CurrentCDSetIndex = GetInitialValue("Landalia.CurrentCDSetIndex", parameters, 0);

            // Clears the collision-set cache so the next read of CDSetsValues rebuilds it.
            cdSets = null;
        }

        /// <summary>
        /// Fresh frame and motion data: new folds read module parameters and cache, others the
        /// variables plus the approximation distance of the current mode. Afterwards values from a
        /// calling provider are copied in, or stale transfer entries removed.
        /// </summary>
        public void InitializeStructures(InlineFormParameters parameters)
        {
            FrameData = MovementBehaviour.CreateFrameData();
            MovementData = MovementBehaviour.CreateMovementData();
            InitializeMovementDataDisplayName(parameters);

            
            if (OpenReason.OpenAction == OpenActions.New || OpenReason.OpenAction == OpenActions.QuickNew)
            {
                MovementData.InitFromModuleParasAndGlobalCache(ModuleParameters, GlobalCache);
                FrameData.InitFromModuleParasAndGlobalCache(ModuleParameters, GlobalCache);
            }
            else
            {
                MovementData.InitFromVariablesProvider(Variables);
                FrameData.InitFromVariablesProvider(Variables);
                InitializeLastApproximationDistances();
            }

            if (OpenReason.WasOpenedByAnotherProvider)
            {
                GetFrameAndMovementValuesFromAnotherProvider();
            }
            else
            {
                ResetTransferParams();
            }
        }

        /// <summary>
        /// Files the loaded distance under the mode the fold is in, so a later mode switch can come
        /// back to it.
        /// </summary>
        private void InitializeLastApproximationDistances()
        {
            if (this.MovementData is MovementDataLdat movementDataLdat)
            {
                if (IsAPXEnabled)
                {
                    lastApxApproximationDistance = movementDataLdat.ApproximationDistance;
                }
                else
                {
                    lastLApproximationDistance = movementDataLdat.ApproximationDistance;
                }
            }
            else if (this.MovementData is MovementDataPdat movementDataPdat)
            {
                if (IsAPXEnabled)
                {
                    lastApxApproximationDistance = movementDataPdat.ApproximationDistance;
                }
                else
                {
                    lastPApproximationDistance = movementDataPdat.ApproximationDistance;
                }
            }
        }

        /// <summary>
        /// Copies values, never names, from the Transfer* entries written by the previous
        /// provider's GetParameters; each block only runs when both the current data and the cached
        /// entry have the expected type.
        /// </summary>
        private void GetFrameAndMovementValuesFromAnotherProvider()
        {
            if (GlobalCache.ContainsKey("TransferFrameData"))
            {
                var tfd = GlobalCache["TransferFrameData"] as FrameData;
                if (tfd != null)
                {
                    FrameData.CurrentBaseIndex = tfd.CurrentBaseIndex;
                    FrameData.CurrentToolIndex = tfd.CurrentToolIndex;
                    FrameData.IsExternalTcp = tfd.IsExternalTcp;
                }
            }

            // Ldat values are copied through the base properties and casts; scirc details follow
            // only when both sides are scirc data.
            if (MovementData is MovementDataLdat && GlobalCache.ContainsKey("TransferMovementDataLdat"))
            {
                var tmdd = GlobalCache["TransferMovementDataLdat"] as MovementDataLdat;
                if (tmdd != null)
                {
                    MovementData.Acceleration = tmdd.Acceleration;
                    MovementData.GearJerk = tmdd.GearJerk;

                    MovementData.IgnoreEXAX1 = tmdd.IgnoreEXAX1;
                    MovementData.IgnoreEXAX2 = tmdd.IgnoreEXAX2;
                    MovementData.IgnoreEXAX3 = tmdd.IgnoreEXAX3;
                    MovementData.IgnoreEXAX4 = tmdd.IgnoreEXAX4;
                    MovementData.IgnoreEXAX5 = tmdd.IgnoreEXAX5;
                    MovementData.IgnoreEXAX6 = tmdd.IgnoreEXAX6;

                    ((MovementDataLdat)MovementData).ApproximationDistance = tmdd.ApproximationDistance;
                    ((MovementDataLdat)MovementData).AproximationFactor = tmdd.AproximationFactor;
                    ((MovementDataLdat)MovementData).AxisAcceleration = tmdd.AxisAcceleration;
                    ((MovementDataLdat)MovementData).AxisVelocity = tmdd.AxisVelocity;
                    ((MovementDataLdat)MovementData).CircType = tmdd.CircType;
                    ((MovementDataLdat)MovementData).IgnoreExternalAxis = tmdd.IgnoreExternalAxis;
                    ((MovementDataLdat)MovementData).JerkFactor = tmdd.JerkFactor;
                    ((MovementDataLdat)MovementData).OrientationType = tmdd.OrientationType;

                    var tmdsd = MovementData as MovementDataScirc;
                    if (tmdsd != null && GlobalCache.ContainsKey("TransferMovementDataScirc"))
                    {
                        var t = GlobalCache["TransferMovementDataScirc"] as MovementDataScirc;
                        if (t != null)
                        {
                            tmdsd.CircMode = t.CircMode;
                            tmdsd.OriBehaviorAuxE1 = t.OriBehaviorAuxE1;
                            tmdsd.OriBehaviorAuxE2 = t.OriBehaviorAuxE2;
                            tmdsd.OriBehaviorAuxE3 = t.OriBehaviorAuxE3;
                            tmdsd.OriBehaviorAuxE4 = t.OriBehaviorAuxE4;
                            tmdsd.OriBehaviorAuxE5 = t.OriBehaviorAuxE5;
                            tmdsd.OriBehaviorAuxE6 = t.OriBehaviorAuxE6;
                            tmdsd.OriBehaviorEndE1 = t.OriBehaviorEndE1;
                            tmdsd.OriBehaviorEndE2 = t.OriBehaviorEndE2;
                            tmdsd.OriBehaviorEndE3 = t.OriBehaviorEndE3;
                            tmdsd.OriBehaviorEndE4 = t.OriBehaviorEndE4;
                            tmdsd.OriBehaviorEndE5 = t.OriBehaviorEndE5;
                            tmdsd.OriBehaviorEndE6 = t.OriBehaviorEndE6;
                            tmdsd.OriBehaviorAuxPoint = t.OriBehaviorAuxPoint;
                            tmdsd.OriBehaviorEndPoint = t.OriBehaviorEndPoint;
                        }
                    }
                }
            }

            // PTP data gets its own acceleration, jerk, axis flags and approximation settings.
            var mdd = MovementData as MovementDataPdat;
            if (mdd != null && GlobalCache.ContainsKey("TransferMovementDataPdat"))
            {
                var t = GlobalCache["TransferMovementDataPdat"] as MovementDataPdat;
                if (t != null)
                {
                    mdd.Acceleration = t.Acceleration;
                    mdd.GearJerk = t.GearJerk;

                    mdd.IgnoreEXAX1 = t.IgnoreEXAX1;
                    mdd.IgnoreEXAX2 = t.IgnoreEXAX2;
                    mdd.IgnoreEXAX3 = t.IgnoreEXAX3;
                    mdd.IgnoreEXAX4 = t.IgnoreEXAX4;
                    mdd.IgnoreEXAX5 = t.IgnoreEXAX5;
                    mdd.IgnoreEXAX6 = t.IgnoreEXAX6;

                    mdd.ApproximationDistance = t.ApproximationDistance;
                    mdd.ApproximationMode = t.ApproximationMode;
                }
            }
        }

        /// <summary>
        /// Registers Point, FrameData, HelpPoint and MovementData for variable names.
        /// </summary>
        private void InitializeVariableNameGenerator()
        {
            NameGeneratorVariable = new VariableNameGenerator();

            NameGeneratorVariable.AddOrChange("Point", new VariableNameGeneratorPosition(this));
            NameGeneratorVariable.AddOrChange("FrameData", new VariableNameGeneratorFrameData(this));
            NameGeneratorVariable.AddOrChange("HelpPoint", new VariableNameGeneratorHelpPoint(this));
            NameGeneratorVariable.AddOrChange("MovementData", new VariableNameGeneratorMovementData(this));
        }

        /// <summary>
        /// Refreshes motion data and point parameters when user rights change while the form is
        /// open.
        /// </summary>
        private void OnAccessRightsChanged(object sender, EventArgs e)
        {
            MovementData.Update();
            PointParamData.Update();
        }

        /// <summary>
        /// Order matters. near: blending on, then near on if allowed. blending: blending on, near
        /// off. exact: blending off, which already clears near.
        /// </summary>
        private void OnBlendingChanged(ChildBase field, string oldValue, string newValue)
        {
            IsBlendingEnabled = newValue != "exact";
            IsAPXEnabled = newValue == "near";
        }

        /// <summary>
        /// Item keys are the index strings built in CDSetsValues.
        /// </summary>
        private void OnCDSetIndexChanged(ChildBase field, string oldValue, string newValue)
        {
            CurrentCDSetIndex = int.Parse(newValue, CultureInfo.InvariantCulture);
        }

        private void OnExternalTouchUpCore(string pointName)
        {
            OnTouchUpCore(pointName);
        }

        private void OnHelpPointNameChanged(ChildBase field, string oldValue, string newValue)
        {
            NameGeneratorDisplay.SetNameInCache("HelpPoint", newValue);
        }

        private void OnPointNameChanged(ChildBase field, string oldValue, string newValue)
        {
            NameGeneratorDisplay.SetNameInCache("Point", newValue);
        }

        /// <summary>
        /// A new motion data name loads that structure's values when its variable exists; the flag
        /// makes any nested call during the reload return at once.
        /// </summary>
        private void OnMovementDataStrucNameChanged(ChildBase child, string oldValue, string newValue)
        {
            if (initializingMovementData)
            {
                return;
            }

            MovementData.DisplayName = newValue;
            NameGeneratorDisplay.SetNameInCache("MovementData", MovementData.DisplayName);

            if (Variables.IsVariableInitialized(NameGeneratorVariable["MovementData"]))
            {
                initializingMovementData = true;
                MovementData.InitFromVariablesProvider(Variables);
                MovementData.Update();
                initializingMovementData = false;
            }
        }

        /// <summary>
        /// Core of every touch-up. Saves the jog state, refuses a global home name, global touch-up
        /// without rights, touch-up without rights and home names on non-PTP motion, aligns spline
        /// frames, asks before overwriting a declared variable, then teaches or leaves the point
        /// and returns the answer.
        /// </summary>
        private CheckTouchUpAnswer OnTouchUpCore(string pointName)
        {
            ToolIdx_Before_TouchUp = Variables.GetVariable<string>("$ACT_TOOL");
            BaseIdx_Before_TouchUp = Variables.GetVariable<string>("$ACT_BASE");
            IpoMode_Before_TouchUp = Variables.GetVariable<string>("$IPO_MODE");

            if (pointName?.ToLower() == "gxhome")
            {
                Messages.ShowMessageFromModule("TechHandler", "HomePosMustNotBeAGlobalPosition");
                return CheckTouchUpAnswer.CancelOperation;
            }

            if (pointName?.ToLower().StartsWith("gx") == true && !UserAccess.HasRights("TouchUpGlobal"))
            {
                Messages.ShowMessageFromModule("TechHandler", "NoRightsForGlobalTouchUp");
                return CheckTouchUpAnswer.CancelOperation;
            }

            if (!UserAccess.HasRights(TouchUpCommandName))
            {
                Messages.ShowMessageFromModule("TechHandler", "NoRightsForTouchUp");
                return CheckTouchUpAnswer.CancelOperation;
            }

            if (pointName.ToUpper().StartsWith("XHOME") && !(MovementBehaviour is MovementBehaviourPtp) &&
                !(MovementBehaviour is MovementBehaviourSptp))
            {
                Messages.ShowMessageFromModule("TechHandler", "NoHomeOnCartesianMovementAllowed");
                return CheckTouchUpAnswer.CancelOperation;
            }

            AdjustSplineBaseFrameToSplineBlockIfInsideSplineBlock();

            CheckTouchUpAnswer answer;
            // Declared points ask Yes/No, with a separate text for names starting with gx;
            // undeclared ones go straight to the touch-up check.
            if (Variables.IsVariableDeclared(pointName))
            {
                var buttonResult = TechHandlerMessages.ShowMessageBox(
                    "TechHandler",
                    pointName.ToLower().StartsWith("gx") ? "DialogAskForTouchUpGlobalPoint" : "TouchUpExistingPoint",
                    MessageBoxButtons.Yes | MessageBoxButtons.No,
                    MessageBoxSymbols.Question,
                    pointName, FrameData.Tools[FrameData.CurrentToolIndex.ToString(CultureInfo.InvariantCulture)],
                    FrameData.Bases[FrameData.CurrentBaseIndex.ToString(CultureInfo.InvariantCulture)],
                    FrameData.IsExternalTcp ? "#TCP" : "#BASE", " ");

                switch (buttonResult)
                {
                    case MessageBoxButtons.Yes:
                        answer = CheckTouchUpAndWriteErrors(pointName, false);
                        break;

                    case MessageBoxButtons.No:
                        answer = CheckTouchUpAnswer.DontChangeExistingPoint;
                        break;

                    default:
                        throw new NotSupportedException();
                }
            }
            else
            {
                answer = CheckTouchUpAndWriteErrors(pointName, false);
            }

            switch (answer)
            {
                case CheckTouchUpAnswer.TouchUpPoint:
                    TouchUp(pointName);
                    SetDollarHpos(pointName);

                    // During a change with altered frames the frame data is redeclared at once. If
                    // the point is the one the form opened with, the frames are also remembered
                    // for a later cancel.
                    if (OpenReason.OpenAction == OpenActions.Change && FrameData.IsToolOrBaseOrExtTcpChanged)
                    {
                        // Änderung: finaler Redeclare auf FDAT im ILF. Um die Frames später zu holen.
                        Module.Redeclare(FrameData);

                        if (pointName == pointVarNameOnOpen || (MovementBehaviour.NeedsHelpPoint && pointName == helpPointVarNameOnOpen))
                        {
                            originalPointNameChangedOnTouchUp = true;
                            toolNoOnLastTouchUp = FrameData.CurrentToolIndex;
                            baseNoOnLastTouchUp = FrameData.CurrentBaseIndex;
                            wasExtTcpOnLastTouchUp = FrameData.IsExternalTcp;
                        }
                    }

                    // Jog frames are restored after teaching or declining when configured.
                    if (Configuration.GetValue(
                        "BelneVel.Techhandler.MovementBasic.MovementBase.RestoreJogFramesAfterTouchUp", false))
                    {
                        var helper = new CheckTouchUpHelper(this);
                        helper.SetJogData(ToolIdx_Before_TouchUp, BaseIdx_Before_TouchUp,
                            IpoMode_Before_TouchUp);
                    }

                    break;

                case CheckTouchUpAnswer.DontChangeExistingPoint:
                    if (Configuration.GetValue(
                        "BelneVel.Techhandler.MovementBasic.MovementBase.RestoreJogFramesAfterTouchUp", false))
                    {
                        var helper = new CheckTouchUpHelper(this);
                        helper.SetJogData(ToolIdx_Before_TouchUp, BaseIdx_Before_TouchUp,
                            IpoMode_Before_TouchUp);
                    }
                    
                    break;

                case CheckTouchUpAnswer.CancelOperation:
                    return CheckTouchUpAnswer.CancelOperation;

                default:
                    throw new NotSupportedException();
            }

            return answer;
        }

        /// <summary>
        /// Writes the frames remembered at touch-up into the header of the fold opened on, matching
        /// the opening point name with or without angle brackets. TrimEnd drops the line break
        /// AppendLine adds after the last line before the fold is replaced.
        /// </summary>
        private void UpdateToolBaseAndExtTcpInFoldLine()
        {
            var regex = $"(?<part1>;FOLD.*?(S?CIRC.*? <?{pointNameOnOpen}>? Vel|(LIN|PTP|SPL|SLIN|SPTP).*? <?{pointNameOnOpen}>? ).*?)(?<toolBase>(Tool|TOOL|NoTool)(\\[\\d+\\])(:.*?)?\\s*(Base|BASE|NoBase)(\\[\\d+\\])?(:.*?)?\\s*(extTCP)?\\s*)(?<part2>\\s*(ColDetect\\[\\d+\\])?\\s*;%\\{{.*$)";
            var replaceMent = string.Format("${{part1}}{0} {1}{2} ${{part2}}", FrameData.Tools[toolNoOnLastTouchUp.ToString(CultureInfo.InvariantCulture)], FrameData.Bases[baseNoOnLastTouchUp.ToString(CultureInfo.InvariantCulture)], wasExtTcpOnLastTouchUp ? " extTCP " : string.Empty);
            var regexOptions = RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline |
                       RegexOptions.CultureInvariant;

            var fold = Module.FoldModel.GetFoldByLineNumber(Module.LineCursorWasOnOpening);
            var folds = fold.Text.SplitLines();
            var builder = new StringBuilder();

            foreach (var line in folds)
            {
                if (Regex.IsMatch(line, regex, regexOptions))
                {
                    var replaced = Regex.Replace(line, regex, replaceMent, regexOptions);
                    builder.AppendLine(replaced);
                }
                else
                {
                    builder.AppendLine(line);
                }
            }

            // Without the trim the replaced fold would end with an extra empty line.
            var refreshedFold = builder.ToString().TrimEnd('\r', '\n');

            Module.ReplaceCurrentTopLevelFold(refreshedFold);
        }

        /// <summary>
        /// After teaching XHOME or XHOME1 to XHOME5 in any case, points $H_POS or $AXIS_HOME[n] at
        /// it when the matching option allows, else logs that alignment is off; other names do
        /// nothing.
        /// </summary>
        private void SetDollarHpos(string pointName)
        {
            var setXhomeAndHpos =
                Configuration.GetValue(
                    "BelneVel.Techhandler.MovementBasic.MovementBase.AlignXHOMEAndH_POSOnTouchUp", true);
            var setXhome1to5 =
                Configuration.GetValue(
                    "BelneVel.Techhandler.MovementBasic.MovementBase.AlignXHOME1to5AndAXIS_HOME1to5OnTouchUp",
                    true);
            var upperName = pointName.ToUpper();

            switch (upperName)
            {
                case "XHOME":
                    AlignVariable(setXhomeAndHpos, "$H_POS", "XHOME");
                    break;
                case "XHOME1":
                    AlignVariable(setXhome1to5, "$AXIS_HOME[1]", "XHOME1");
                    break;
                case "XHOME2":
                    AlignVariable(setXhome1to5, "$AXIS_HOME[2]", "XHOME2");
                    break;
                case "XHOME3":
                    AlignVariable(setXhome1to5, "$AXIS_HOME[3]", "XHOME3");
                    break;
                case "XHOME4":
                    AlignVariable(setXhome1to5, "$AXIS_HOME[4]", "XHOME4");
                    break;
                case "XHOME5":
                    AlignVariable(setXhome1to5, "$AXIS_HOME[5]", "XHOME5");
                    break;
            }
        }

        /// <summary>
        /// The target receives the source variable name as its value text.
        /// </summary>
        private void AlignVariable(bool alignmentAllowed, string targetVariableName, string sourceVariableName)
        {
            if (alignmentAllowed)
            {
                Variables.SetVariable(targetVariableName, sourceVariableName);
            }
            else
            {
                Messages.Log("TechHandler#LogAlignmentOnTouchUpDeactivated", LogSeverity.Debug,
                    sourceVariableName, targetVariableName);
            }
        }

        /// <summary>
        /// Path field values are in display units and are divided back; PTP percent is stored as it
        /// is.
        /// </summary>
        private void OnVelocityPathChanged(ChildBase child, double oldValue, double newValue)
        {
            Velocity = MovementBehaviour.IsCartesian ? newValue / VelocityUnit.Factor : newValue;
        }

        private void OnVelocityPtpChanged(ChildBase child, int oldValue, int newValue)
        {
            Velocity = newValue;
        }

        /// <summary>
        /// Returns the first NotAllowed answer, or null when no handler forbids, letting the caller
        /// fall back to the base class.
        /// </summary>
        private EditAnswers? RaiseInjectionCanDelete(InlineFormParameters parameters, EditOperations operation, int foldStartLineNumber)
        {
            var injectionParameters = GetCommonInjectionParameters();
            injectionParameters.Add(InjectionData.Parameters, parameters);
            injectionParameters.Add(InjectionData.EditOperation, operation);
            injectionParameters.Add(InjectionData.DeleteFoldLineNumber, foldStartLineNumber);
            var results = Injection.Raise<EditAnswers>(nameof(MovementBase), InjectionMethods.CanDelete, injectionParameters);
            foreach (var result in results)
            {
                if (result == EditAnswers.NotAllowed)
                {
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// Remembers last values as defaults for the next new fold. Point names containing HOME are
        /// skipped together with their frame and point parameters, and motion data names containing
        /// DEFAULT are skipped. Example: XHOME1 is not saved, P3 is.
        /// </summary>
        private void SaveLastUsedValuesToGlobalCacheAndModuleParameters()
        {
            if (!Position.DisplayName.ToUpper().Contains("HOME"))
            {
                SaveValueToGlobalCacheAndModulParameters(NameGeneratorDisplay.GetParameterId("Point"),
                    Position.DisplayName);
                FrameData.SaveToGlobalAndLocalModuleParameters(ModuleParameters, GlobalCache);
                PointParamData.SaveToGlobalAndLocalModuleParameters(ModuleParameters, GlobalCache);
            }

            if (!MovementData.DisplayName.ToUpper().Contains("DEFAULT"))
            {
                SaveValueToGlobalCacheAndModulParameters(NameGeneratorDisplay.GetParameterId("MovementData"),
                    MovementData.DisplayName);
                MovementData.SaveToGlobalAndLocalModuleParameters(ModuleParameters, GlobalCache);
            }

            SaveValueToGlobalCacheAndModulParameters(VelocityIdentifier, Velocity);
            SaveValueToGlobalCacheAndModulParameters("Landalia.BlendingEnabled", IsBlendingEnabled);
            SaveValueToGlobalCacheAndModulParameters(ParameterIdentifier.APXEnabled, IsAPXEnabled);
            SaveValueToGlobalCacheAndModulParameters("Landalia.CurrentCDSetIndex", CurrentCDSetIndex);

            if (MovementBehaviour.NeedsHelpPoint && !HelpPosition.DisplayName.ToUpper().Contains("HOME"))
            {
                SaveValueToGlobalCacheAndModulParameters(NameGeneratorDisplay.GetParameterId("HelpPoint"),
                    HelpPosition.DisplayName);
            }
        }


        /// <summary>
        /// The cache keeps the typed value, module parameters an invariant-culture string such as
        /// True or 1.5.
        /// </summary>
        private void SaveValueToGlobalCacheAndModulParameters(string parameterIdentifier, object value)
        {
            GlobalCache.AddOrChange(parameterIdentifier, value);
            ModuleParameters.AddOrChangeWithEncode(parameterIdentifier, Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Reads the variable text before and after teaching; empty before counts as created,
        /// otherwise as changed with both values logged.
        /// </summary>
        private void TouchUp(string pointName)
        {
            BeforeTouchUp(pointName, FrameData);
            var variableContentBeforeTouchup = GetVariableAsString(pointName);
            var pointWasChanged = !string.IsNullOrEmpty(variableContentBeforeTouchup);
            TouchUpJoggingCore(pointName);
            var variableContentAfterTouchup = GetVariableAsString(pointName);
            var foldAndPointName = Module.FileName + "/" + pointName;

            if (pointWasChanged)
            {
                Messages.LogUserAction("TechHandler#LogBookUserActionTouchUpChanged", LogSeverity.Debug, foldAndPointName,
                    variableContentBeforeTouchup, variableContentAfterTouchup);
            }
            else
            {
                Messages.LogUserAction("TechHandler#LogBookUserActionTouchUpCreated", LogSeverity.Debug, foldAndPointName,
                    variableContentAfterTouchup);
            }

            Messages.LogUserAction("TechHandler#LogBookUserActionTouchUp", LogSeverity.Debug, pointName);
        }

        /// <summary>
        /// Teaches with the frame data's base and tool, in TCP mode for external TCP, else base
        /// mode.
        /// </summary>
        protected virtual void TouchUpJoggingCore(string pointName)
        {
            Jogging.TouchUpUsingDefaultCorrectionFramesIfEnabled(pointName, FrameData.CurrentBaseIndex, FrameData.CurrentToolIndex, FrameData.IsExternalTcp ? IpoMode.Tcp : IpoMode.Base, GlobalDatPath);
        }

        /// <summary>
        /// Returns true to cancel: when the jog data cannot be set, or when a global non-Cartesian
        /// point declared as a POS type is reported by CheckStatusAndTurn and the user chooses
        /// Cancel in the warning.
        /// </summary>
        private bool AdditionalTouchUpChecks(string pointName)
        {
            var checkTouchUpHelper = new CheckTouchUpHelper(this);
            if (!checkTouchUpHelper.CheckAndSetJogData())
            {
                return true;
            }

            if (PointParamData.IsGlobal && !MovementBehaviour.IsCartesian)
            {
                if (Variables.IsVariableInitialized(pointName) && IsPosKrlType(pointName) && checkTouchUpHelper.CheckStatusAndTurn(pointName))
                {
                    if (Messages.ShowMessageBoxFromModule("TechHandler", "TechHandlerDialogCaption",
                            "StatusOrTurnOfGlobalPointChanged",
                            MessageBoxButtons.Ok | MessageBoxButtons.Cancel, MessageBoxSymbols.Warning,
                            " ") == MessageBoxButtons.Cancel)
                    {
                        Messages.LogUserAction("TechHandler#StatusOrTurnOfGlobalPointChanged", LogSeverity.Debug,
                            " --> CANCEL");
                        return true;
                    }

                    Messages.LogUserAction("TechHandler#StatusOrTurnOfGlobalPointChanged", LogSeverity.Debug,
                        " --> OK");
                }
            }

            return false;
        }

        private bool IsPosKrlType(string pointName)
        {
            var varType = Variables.GetTypeOfVariable(pointName);
            return varType == KrlVariableTypes.E6pos || varType == KrlVariableTypes.E3pos || varType == KrlVariableTypes.Pos;
        }

        /// <summary>
        /// Local declaration first; an undeclared name gives an empty string, which TouchUp treats
        /// as a new point.
        /// </summary>
        private string GetVariableAsString(string variableName)
        {
            var varValueAsString = string.Empty;
            if (Variables.IsLocalVariableDeclared(variableName))
            {
                varValueAsString = Variables.GetLocalVariable<string>(variableName);
            }
            else if (Variables.IsVariableDeclared(variableName))
            {
                varValueAsString = Variables.GetVariable<string>(variableName);
            }

            return varValueAsString;
        }

        /// <summary>
        /// Removes the frame and motion Transfer* entries; TransferPointParameterData is handled in
        /// InitializePositions.
        /// </summary>
        private void ResetTransferParams()
        {
            if (GlobalCache.ContainsKey("TransferFrameData"))
            {
                GlobalCache.Remove("TransferFrameData");
            }

            if (GlobalCache.ContainsKey("TransferMovementDataLdat"))
            {
                GlobalCache.Remove("TransferMovementDataLdat");
            }

            if (GlobalCache.ContainsKey("TransferMovementDataPdat"))
            {
                GlobalCache.Remove("TransferMovementDataPdat");
            }

            if (GlobalCache.ContainsKey("TransferMovementDataScirc"))
            {
                GlobalCache.Remove("TransferMovementDataScirc");
            }
        }

        /// <summary>
        /// Nothing is logged while TransferSuspendWriteLogBookOnClose is in the cache, and a cancel
        /// logs only that.
        /// </summary>
        protected virtual void WriteLogBookOnClose(bool accept)
        {
            if (GlobalCache.ContainsKey("TransferSuspendWriteLogBookOnClose"))
            {
                return;
            }

            if (!accept)
            {
                Messages.LogUserAction("TechHandler#LogBookUserActionCanceled", LogSeverity.Debug);
                return;
            }

            switch (OpenReason.OpenAction)
            {
                case OpenActions.Change:

                    var changedValues = GetChangedValues();

                    // Each changed key appears as key (old->new), or key(->new) when it was not
                    // among the opening parameters, joined with semicolons and followed by the
                    // behaviour's line or this class's. Example: velocity changed from 2 to 1.5
                    // logs Landalia.VelocityPath (2->1.5).
                    if (changedValues.Count > 0)
                    {
                        var sb = new StringBuilder();

                        var first = true;
                        foreach (var kpv in changedValues)
                        {
                            if (first)
                            {
                                first = false;
                            }
                            else
                            {
                                sb.Append("; ");
                            }

                            if (parametersOnOpening.ContainsKey(kpv.Key))
                            {
                                sb.AppendFormat("{0} ({2}->{1})", kpv.Key, kpv.Value, parametersOnOpening[kpv.Key]);
                            }
                            else
                            {
                                sb.AppendFormat("{0}(->{1})", kpv.Key, kpv.Value);
                            }

                        }

                        sb.AppendLine();
                        sb.AppendLine(MovementBehaviour.GetLineChangedEntryForLogBook() ?? GetLineChangedEntryForLogBook());
                        Messages.LogUserAction("TechHandler#LogBookUserActionPointChanged", LogSeverity.Debug, sb.ToString());
                    }
                    break;
                default:
                    Messages.LogUserAction("TechHandler#LogBookUserActionPointCreated", LogSeverity.Debug, Position.VariableName);
                    break;
            }
        }
    }
}
