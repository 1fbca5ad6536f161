/*
 * Builds and runs the inline form for a hop movement. It adds transfer velocity, hop data,
 * indirect-move, trigger and collision fields to the form, and handles the soft keys and trigger
 * commands. When the form is opened, pasted or changed by a block change, InitializeHopProperties
 * reads the values from the incoming parameters, module parameters and global cache, in that order
 * of preference. GetParameters writes the values back under the Landalia.Hop keys.
 * RedeclareStructures writes the hop data and an INT variable named H plus the position name into
 * the module. Accepted forms store the values as defaults for the next hop.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.BasisTech.InlineForms.Helper;
using BelneVel.BasisTech.InlineForms.HopStructureParameter;
using BelneVel.Common.Technology.InlineFormGeneration;
using BelneVel.Common.Technology.Krl;
using BelneVel.Common.Technology.MovementBasics;
using BelneVel.Common.Technology.MovementBasics.Behaviours;
using BelneVel.Common.Technology.MovementBasics.NameGenerators;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Common.Technology.TechHandler2.FileWork;
using BelneVel.BasisTech.InlineForms.Movement.MovementBehaviours;
using BelneVel.BasisTech.InlineForms.Movement.NameGenerators;

namespace BelneVel.BasisTech.InlineForms.Movement
{
    public class Hop : MovementBase
    {
        public static readonly string MoveIndirectParameterIdentifier = "Landalia.Hop.MoveIndirect";
        public static readonly string HopDataParameterIdentifier = "Landalia.Hop.HopDataName";
        public static readonly string TargetParamsVisibleParameterIdentifier = "Landalia.Hop.TargetParamsVisible";
        public static readonly string TransferVelocityParameterIdentifier = "Landalia.Hop.TransferVelocity";
        private static readonly string DisplayNameGeneratorIdHopData = "HopData";

        public static readonly string AddHopTargetCommandName = "AddHopTargetCommandName";
        public static readonly string DeleteHopTargetCommandName = "DeleteHopTargetCommandName";
        /// <summary>
        /// Soft key slot that switches between the add and delete hop target commands.
        /// </summary>
        private static readonly int hopTargetSoftkeyIndex = 3;
        /// <summary>
        /// Soft key slot that holds the trigger action command group.
        /// </summary>
        private static readonly int hopTriggerActionSoftkeyIndex = 4;
        public static readonly string HopSkbName = "BelneVel.BasisTech.InlineForms.Movement.HopSoftKeyBar";
        public static readonly string MoveInWorldParameterIdentifier = "Landalia.Hop.MoveInWorld";
        public const string AddTriggerCommandName = "BelneVel.BasisTech.InlineForms.Movement.Hop.AddTrigger";
        public static readonly string TriggerActionGroupName = "BelneVel.BasisTech.InlineForms.Movement.Hop.TriggerActionGroup";
        public static readonly string GetTriggerPathCommandName = "BelneVel.BasisTech.InlineForms.Movement.Hop.GetTriggerPath";
        public static readonly string RemoveTriggerCommandName = "BelneVel.BasisTech.InlineForms.Movement.Hop.RemoveTrigger";
        /// <summary>
        /// OnAddTrigger adds a trigger while the count is at most this value. With three triggers a
        /// fourth is still added, and with four the limit message is shown instead.
        /// </summary>
        private readonly int maxAllowedTriggers = 3;

        private InlineFormBoolField moveIndirectField;

        /// <summary>
        /// Machine path velocity read from $VEL_MA.CP in OnFirstUsing. Five times this value is the
        /// upper bound of the transfer velocity field, so the bound is 0 until the variable has
        /// been read.
        /// </summary>
        private double velocityMachine;

        private BelneVel.AtomsServicesInterfaces.IAtomsServices atomsServices;
        public Hop()
            : base(new MovementBehaviourHop())
        {
        }

        /// <summary>
        /// Resolved from the service provider on first access and cached. If the lookup returns
        /// null, it is tried again on the next access.
        /// </summary>
        internal BelneVel.AtomsServicesInterfaces.IAtomsServices AtomsServices
        {
            get
            {
                if (this.atomsServices == null)
                {
                    this.atomsServices = ServiceProvider.GetService(typeof(BelneVel.AtomsServicesInterfaces.IAtomsServices)) as BelneVel.AtomsServicesInterfaces.IAtomsServices;
                }

                return this.atomsServices;
            }
        }

        public bool MoveIndirect { get; set; }

        public MovementDataHop HopData { get; set; }

        public bool IsHopTargetParamGroupVisible { get; set; }

        /// <summary>
        /// Always true, because the hop writes its own HopData and H variable in
        /// RedeclareStructures instead.
        /// </summary>
        public override bool SuppressMovementDataRedeclare
        {
            get { return true; }
        }

        public double TransferVelocity { get; set; }

        public bool IsWorldVersion { get; set; }

        public bool IsWithTrigger { get; set; }

        public TriggerData ActionData { get; set; }

        private InlineFormParameterListButton TriggerActionFieldButton { get; set; }

        public bool IsTriggerActionParamEnabled { get; private set; }

        protected override void AfterPasteInitialize(InlineFormParameters parameters, KrlModel model, IPasteBuffer pasteBuffer)
        {
            base.AfterPasteInitialize(parameters, model, pasteBuffer);

            // Pasted blocks must rebuild TransferVelocity, MoveIndirect, target visibility and
            // HopData from the pasted parameters, just as a freshly opened form does.
            InitializeHopProperties(parameters, model);
        }

        protected override void AfterPasteRedeclare(InlineFormParameters parameters, KrlModel model, IPasteBuffer pasteBuffer)
        {
            base.AfterPasteRedeclare(parameters, model, pasteBuffer);

            RedeclareStructures();
        }

        protected void AddMoveIndirectField()
        {
            this.moveIndirectField = InlineFormGenerator.AddBoolField(MoveIndirectParameterIdentifier, MoveIndirect, OnMoveIndirectChanged);
            this.moveIndirectField.Label = "Move_Indirect";
        }

        protected override void BuildInlineForm(InlineFormParameters parameters)
        {
            // Properties must be set before any field is added, because the field builders read
            // TransferVelocity, MoveIndirect and HopData.
            InitializeHopProperties(parameters, null);
            // Refresh stays suspended until every field and injected element has been added, and
            // is resumed at the end.
            InlineFormGenerator.SuspendRefreshInlineForm();

            AddElementsBefore();

            AddFrameDataParameterListButton();
            AddTransferVelocityField();
            AddHopMovementDataField(parameters);
            AddMoveIndirectField();
            AddTriggerActionData(parameters);
            AddCollisionDetectListField();

            AddElementsAfter();

            var commonInjectionDataParameters = GetCommonInjectionParameters();
            commonInjectionDataParameters.Add(InjectionData.InlineFormGenerator, InlineFormGenerator);
            commonInjectionDataParameters.Add(InjectionData.Parameters, parameters);

            // Injected handlers get the generator and the form parameters, so they can add their
            // own fields after the hop fields.
            Injection.Raise(nameof(MovementBase), InjectionMethods.AddElementsAfter, commonInjectionDataParameters);

            InlineFormGenerator.ResumeRefreshInlineForm();
        }

        protected internal void AddTriggerActionData(InlineFormParameters parameters)
        {
            ActionData = new TriggerData(this);
            ActionData.DisplayName = "Triggers";

            if (parameters != null)
            {
                ActionData.InitializeWithParams(parameters);
            }

            this.TriggerActionFieldButton = ActionData.AddToInlineForm(OnLogicNameChanged);
            // The trigger selector only appears once there is more than one trigger. It starts
            // disabled, while the trigger soft key group is enabled.
            this.TriggerActionFieldButton.IsVisible = ActionData.Triggers.Count > 1;
            this.TriggerActionFieldButton.IsEnabled = false;
            IsTriggerActionParamEnabled = true;
            EnableActionActionSoftKey(IsTriggerActionParamEnabled);
        }

        private void EnableActionActionSoftKey(bool enable)
        {
            // The null-conditional leaves this as a no-op when no soft key bars exist.
            SoftKeyBars?[HopSkbName].SetSoftKeyEnabled(hopTriggerActionSoftkeyIndex, enable);
        }

        private void OnLogicNameChanged(ChildBase field, string oldValue, string newValue)
        {
        }

        private void AddTransferVelocityField()
        {
            // Cartesian movements show the velocity multiplied by VelocityUnit.Factor, and
            // OnTransferVelocityChanged divides by it again. TransferVelocity is therefore kept
            // unscaled. The minimum and step come from configuration, defaulting to 0.001 and
            // 0.01, both also scaled.
            InlineFormRealField transferVelocityField = InlineFormGenerator.AddRealField(
                    TransferVelocityParameterIdentifier,
                    Configuration.GetValue<double>("BelneVel.Techhandler.MovementBasics.MovementBase.VelocityPath.Min", 0.001) * VelocityUnit.Factor,
                    this.velocityMachine * 5 * VelocityUnit.Factor,
                    MovementBehaviour.IsCartesian ? TransferVelocity * VelocityUnit.Factor : TransferVelocity,
                    OnTransferVelocityChanged);
            transferVelocityField.Label = "Vel_Transfer=";
            transferVelocityField.Step = Configuration.GetValue<double>("BelneVel.Techhandler.MovementBasics.MovementBase.VelocityPath.Step", 0.01) * VelocityUnit.Factor;
            transferVelocityField.Unit = VelocityUnit.Name;
            transferVelocityField.Translate = false;
        }

        protected override bool CanCloseInlineForm()
        {
            // Names are compared after trimming and upper-casing, so " p1" as the target position
            // and "P1 " as the hop data name blocks closing.
            if (Position.DisplayName.Trim().ToUpperInvariant() == HopData.DisplayName.Trim().ToUpperInvariant())
            {
                Messages.ShowMessage("BasisTech#TargetPosNameMayNotBeSameAsHopDataName");
                return false;
            }

            // now it is time to check the trigger parameters
            if (!ActionData.Validate())
            {
                return false;
            }

            return base.CanCloseInlineForm();
        }

        protected override bool CanDoBlockChange(InlineFormParameters parameters)
        {
            // A block change is allowed if the base class allows it or if any of the three hop
            // values changed. A change to the hop data name alone does not qualify.
            if (base.CanDoBlockChange(parameters))
            {
                return true;
            }

            if (parameters.ContainsKey(MoveIndirectParameterIdentifier))
            {
                return true;
            }

            if (parameters.ContainsKey(TargetParamsVisibleParameterIdentifier))
            {
                return true;
            }

            if (parameters.ContainsKey(TransferVelocityParameterIdentifier))
            {
                return true;
            }

            return false;
        }

        private void InitializeHopProperties(InlineFormParameters parameters, KrlModel model)
        {
            IsBlendingEnabled = false;
            // Each value falls back to the given default (2.0, false, false) when it is not found
            // in the parameters, module parameters or global cache.
            TransferVelocity = ParameterHelper.GetInitialValue(TransferVelocityParameterIdentifier, parameters, ModuleParameters, GlobalCache, 2.0);

            MoveIndirect = ParameterHelper.GetInitialValue(MoveIndirectParameterIdentifier, parameters, ModuleParameters, GlobalCache, false);
            IsHopTargetParamGroupVisible = ParameterHelper.GetInitialValue(TargetParamsVisibleParameterIdentifier, parameters, ModuleParameters, GlobalCache, false);

            InitializeHopData(parameters, model);
            // The world variant is kept when the parameters already carry the MoveInWorld key, or
            // when the form is renewed. GetParameters only writes that key when the flag is true,
            // so a missing key means false.
            IsWorldVersion = parameters.ContainsKey(MoveInWorldParameterIdentifier) || OpenReason.OpenAction == OpenActions.Renew;
            IsWithTrigger = false;
        }

        public override InlineFormParameters GetParameters()
        {
            InlineFormParameters parameters = base.GetParameters();

            // The base class's movement data name, path velocity and parameter-field keys are
            // dropped, and the hop's own keys take their place.
            parameters.Remove(NameGeneratorDisplay.GetParameterId("MovementData"));

            parameters.Remove("Landalia.VelocityPath");
            parameters.Remove("Landalia.MovementParameterFieldEnabled");

            parameters.AddOrChangeWithEncode(MoveIndirectParameterIdentifier, MoveIndirect.ToInvariantString());
            parameters.AddOrChangeWithEncode(HopDataParameterIdentifier, HopData.DisplayName);

            parameters.AddOrChangeWithEncode(TargetParamsVisibleParameterIdentifier, IsHopTargetParamGroupVisible.ToInvariantString());
            parameters.AddOrChangeWithEncode(TransferVelocityParameterIdentifier, TransferVelocity.ToInvariantString());

            // Trigger settings are added through TriggerData so they appear in the same parameter
            // set as the hop values.
            ActionData.AddParameters(parameters);

            if (IsWorldVersion)
            {
                parameters.AddOrChangeWithEncode(MoveInWorldParameterIdentifier, IsWorldVersion.ToInvariantString());
            }

            return parameters;
        }

        protected override void RedeclareStructures()
        {
            // With the target group hidden, the target end takes the start end's acceleration,
            // approximation distance, height and velocity, so both ends are declared with the same
            // values.
            if (!IsHopTargetParamGroupVisible)
            {
                HopData.DestPosAcceleration = HopData.StartPosAcceleration;
                HopData.DestPosApproximationDistance = HopData.StartPosApproximationDistance;
                HopData.DestPositionHeight = HopData.StartPositionHeight;
                HopData.DestPositionVelocity = HopData.StartPositionVelocity;
            }

            RedeclareHopData();
            RedeclareTransferedType();
        }

        private void RedeclareHopData()
        {
            // Hop data follows the scope of the point data. If the point data is global, a
            // configuration flag decides between a global redeclare and a module redeclare.
            // Otherwise the generic structure path is used.
            if (PointParamData.IsGlobal)
            {
                if (Configuration.GetValue<bool>("BelneVel.Techhandler.MovementBasic.MovementBase.PDATglobal_WhenE6POSglobal", false))
                {
                    Module.GlobalRedeclare(HopData);
                }
                else
                {
                    Module.Redeclare(HopData);
                }
            }
            else
            {
                RedeclareGenericStructure(HopData);
            }
        }

        private void RedeclareTransferedType()
        {
            // The INT variable H plus the position name is only declared, with initial value -1,
            // when it is not already initialized. An existing value is therefore left as it is.
            if (!Variables.IsVariableInitialized("H" + Position.DisplayName))
            {
                Module.Redeclare("H" + Position.DisplayName, "INT", "-1");
            }
        }

        protected override void OnCloseInlineForm(bool accept)
        {
            base.OnCloseInlineForm(accept);

            // Save last taught HopData parameters as global user defaults after the form was closed by the user with Ok.
            if (accept)
            {
                // Only forms closed with OK update the defaults, and pending field inputs are
                // pushed afterwards.
                SaveLastUsedValuesToGlobalCacheAndModuleParameters();
                InlineFormGenerator.UpdatePendingInputs();
            }
        }

        protected void SaveLastUsedValuesToGlobalCacheAndModuleParameters()
        {
            SaveValueToGlobalCacheAndModulParameters(MoveIndirectParameterIdentifier, this.MoveIndirect);
            SaveValueToGlobalCacheAndModulParameters(TransferVelocityParameterIdentifier, this.TransferVelocity);

            // HopData saves its own fields to both the module parameters and the global cache.
            HopData.SaveToGlobalAndLocalModuleParameters(ModuleParameters, GlobalCache);
        }

        private void SaveValueToGlobalCacheAndModulParameters(string parameterIdentifier, object value)
        {
            GlobalCache.AddOrChange(parameterIdentifier, value);
            // The global cache gets the object itself, while the module parameters get an
            // invariant-culture string. For example, 2.5 is stored as "2.5" whatever the UI
            // culture.
            ModuleParameters.AddOrChangeWithEncode(parameterIdentifier, Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        private void AddHopMovementDataField(InlineFormParameters parameters)
        {
            HopData.AddToInlineForm(OnHopDataNameChanged, HopDataParameterIdentifier);
        }

        private void InitializeHopData(InlineFormParameters parameters, KrlModel model)
        {
            HopData = new MovementDataHop(this);
            // The initial name comes from the generator registered under the HopData id in
            // OnInitialized, using the incoming parameters.
            HopData.DisplayName = NameGeneratorDisplay.GetInitialDisplayName(DisplayNameGeneratorIdHopData, parameters);

            if (OpenReason.OpenAction == OpenActions.FromProgramEditor)
            {
                // When opened from the program editor, values come from the KRL model if the
                // variable already exists there, and from the variables provider otherwise. The
                // name is then advanced to the next free display name.
                if (model.IsVariableExisting(HopData.VariableName))
                {
                    HopData.InitFromKrlModel(model);
                }
                else
                {
                    HopData.InitFromVariablesProvider(Variables);
                }

                HopData.DisplayName = NameGeneratorDisplay.GetNextDisplayName(DisplayNameGeneratorIdHopData, HopData.DisplayName);
            }
            else
            {
                if (OpenReason.OpenAction == OpenActions.Renew)
                {
                    // A renewed form takes the hop data from the module parameters and global
                    // cache. Any other open reason reads it from the variables provider.
                    HopData.InitFromModuleParasAndGlobalCache(ModuleParameters, GlobalCache);
                }
                else
                {
                    HopData.InitFromVariablesProvider(Variables);
                }
            }
        }

        protected override void OnBlockChange(InlineFormParameters changedPointParameters, InlineFormParameters parametersOfMe, InlineFormParameters changedParameters)
        {
            if (changedParameters.ContainsKey(HopDataParameterIdentifier))
            {
                // The hop data name is removed from the change set, so a block change never gives
                // other blocks this block's hop data name.
                changedParameters.Remove(HopDataParameterIdentifier);
            }

            if (changedParameters.ContainsKey(TargetParamsVisibleParameterIdentifier))
            {
                parametersOfMe.AddOrChangeWithEncode(TargetParamsVisibleParameterIdentifier, changedParameters[TargetParamsVisibleParameterIdentifier]);
            }

            if (changedParameters.ContainsKey(MoveIndirectParameterIdentifier))
            {
                parametersOfMe.AddOrChangeWithEncode(MoveIndirectParameterIdentifier, changedParameters[MoveIndirectParameterIdentifier]);
            }

            if (changedParameters.ContainsKey(TransferVelocityParameterIdentifier))
            {
                parametersOfMe.AddOrChangeWithEncode(TransferVelocityParameterIdentifier, changedParameters[TransferVelocityParameterIdentifier]);
            }

            // The merged parameters are re-read before the base class handles the change, so the
            // hop properties reflect the copied values.
            InitializeHopProperties(parametersOfMe, null);
            base.OnBlockChange(changedPointParameters, parametersOfMe, changedParameters);
        }

        protected override void OnFirstUsing()
        {
            base.OnFirstUsing();

            this.velocityMachine = Variables.GetDoubleVariable("$VEL_MA.CP");

            Commands.AddCommand(AddHopTargetCommandName, "BasisTech#AddHopTarget", OnHopTargetSoftkeyPressed);
            Commands.AddCommand(DeleteHopTargetCommandName, "BasisTech#DeleteHopTarget", OnHopTargetSoftkeyPressed);

            // The trigger commands are collected into a group, which is placed on the trigger soft
            // key slot below.
            Commands.AddCommandGroup(TriggerActionGroupName, "BasisTech#TriggerActionGroup", "TriggerActionMenu");
            Commands.AddCommand(GetTriggerPathCommandName, "TechHandler#GetTriggerPath", OnGetTriggerPath);
            Commands.AddCommand(AddTriggerCommandName, "TechHandler#AddTrigger", OnAddTrigger);
            Commands.AddCommand(RemoveTriggerCommandName, "TechHandler#RemoveTrigger", OnRemoveTrigger);

            SoftKeyBars?.AddSoftKeyBar(
                    HopSkbName,
                    null,
                    AddHopTargetCommandName,
                    null,
                    null,
                    "TouchUp");

            SoftKeyBars?[HopSkbName].SetCommandAt(hopTriggerActionSoftkeyIndex, Commands[TriggerActionGroupName], true);
        }

        /// <summary>
        /// Gets the trigger path.
        /// </summary>
        /// <param name="obj">The object.</param>
        private void OnGetTriggerPath(object[] obj)
        {
            if (this.ActionData == null)
            {
                return;
            }

            // The path can only be set while a program is selected. Otherwise the current trigger
            // name, if any, is reported in an error message.
            if (Module.IsProgramSelected)
            {
                ActionData.SetPath();
            }
            else
            {
                string actualTriggerName = ActionData.GetActualTriggerName();
                if (!string.IsNullOrEmpty(actualTriggerName))
                {
                    TechHandlerMessages.ShowMessage("ErrorSplineActionProgrammNotSelected", actualTriggerName);
                }
            }
        }

        /// <summary>
        /// Called when [add trigger].
        /// </summary>
        /// <param name="obj">The object.</param>
        private void OnAddTrigger(object[] obj)
        {
            if (ActionData.Triggers.Count <= maxAllowedTriggers)
            {
                // The new trigger is named from the count before adding. With one existing
                // trigger, for example, the new one is named "Trigger 1".
                ActionData.AddTrigger($"Trigger {ActionData.Triggers.Count}");

                // refresh
                this.TriggerActionFieldButton.IsVisible = ActionData.Triggers.Count > 1;
                InlineFormGenerator.RefreshInlineForm();
            }
            else
            {
                this.Messages.ShowMessage("BasisTech#MsgMaxTriggerCountReached");
            }
        }

        /// <summary>
        /// Called when [remove trigger].
        /// </summary>
        /// <param name="obj">The object.</param>
        private void OnRemoveTrigger(object[] obj)
        {
            if (ActionData.Triggers.Count > 1)
            {
                // The last numbered trigger is removed and the one before becomes the fallback.
                // With 3 triggers, "Trigger 2" is removed and "Trigger 1" becomes the fallback.
                // With 2 triggers, "Trigger 1" is removed and the fallback is "NONE". With a
                // single trigger nothing happens.
                var actualTriggerCount = ActionData.Triggers.Count - 1;
                var index = actualTriggerCount < 1 ? 0 : actualTriggerCount - 1;
                var defaultTrigger = index == 0 ? "NONE" : $"Trigger {index }";
                ActionData.RemoveTrigger($"Trigger {actualTriggerCount }", defaultTrigger);
                this.TriggerActionFieldButton.IsVisible = ActionData.Triggers.Count > 1;
                InlineFormGenerator.RefreshInlineForm();
            }
        }

        /// <summary>
        /// Handles the softkey pressed event.
        /// </summary>
        private void OnHopTargetSoftkeyPressed(object[] obj)
        {
            // Add and delete share this handler. Each press toggles the group and resets the
            // target values to the start values, whether the group is being shown or hidden.
            IsHopTargetParamGroupVisible = !IsHopTargetParamGroupVisible;
            HopData.DestPosAcceleration = HopData.StartPosAcceleration;
            HopData.DestPosApproximationDistance = HopData.StartPosApproximationDistance;
            HopData.DestPositionHeight = HopData.StartPositionHeight;
            HopData.DestPositionVelocity = HopData.StartPositionVelocity;
            HopData.Update();

            // The target soft key slot shows the delete command while the group is visible and the
            // add command while it is hidden.
            if (IsHopTargetParamGroupVisible)
            {
                SoftKeyBars[HopSkbName].SetCommandAt(hopTargetSoftkeyIndex, Commands[DeleteHopTargetCommandName], true);
            }
            else
            {
                SoftKeyBars[HopSkbName].SetCommandAt(hopTargetSoftkeyIndex, Commands[AddHopTargetCommandName], true);
            }
        }

        private void OnHopDataNameChanged(ChildBase field, string oldValue, string newValue)
        {
            HopData.DisplayName = newValue;
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();

            if (NameGeneratorDisplay != null)
            {
                // Registers the generator that InitializeHopData uses to create and advance hop
                // data names.
                NameGeneratorDisplay.AddOrChange(DisplayNameGeneratorIdHopData, new DisplayNameGeneratorHopData(this));
            }
        }

        private void OnMoveIndirectChanged(ChildBase field, bool oldValue, bool newValue)
        {
            MoveIndirect = newValue;
        }

        private void OnTransferVelocityChanged(ChildBase child, double oldValue, double newValue)
        {
            // Converts the displayed value back to the stored unit for Cartesian movements. For
            // example, with a factor of 1000, a displayed 500 is stored as 0.5.
            TransferVelocity = MovementBehaviour.IsCartesian ? newValue / VelocityUnit.Factor : newValue;
        }

        protected override void SetSoftKeyBars()
        {
            // The target soft key slot is set to match the restored visibility before the bar is
            // shown.
            if (IsHopTargetParamGroupVisible)
            {
                SoftKeyBars[HopSkbName].SetCommandAt(hopTargetSoftkeyIndex, Commands[DeleteHopTargetCommandName], true);
            }
            else
            {
                SoftKeyBars[HopSkbName].SetCommandAt(hopTargetSoftkeyIndex, Commands[AddHopTargetCommandName], true);
            }

            SoftKeyBars?[HopSkbName].Show();
        }

        protected override bool CanOpenInlineForm()
        {
            // The first three dot-separated parts of the firmware version are compared one by one
            // with 8.6.4. Missing parts count as 0.
            string[] firmwareVersion = AtomsServices.LocalDeviceController.FirmwareVersion.Split('.');
            if (CompareFirmwareVersion(firmwareVersion, new[] { 8, 6, 4 }) < 0)
            {
                this.Messages.ShowMessage("WrongKRCVersion");
                return false;
            }

            return base.CanOpenInlineForm();
        }

        /// <summary>
        /// Returns the sign of the first part that differs from the minimum, or 0 if all parts
        /// match. A part that cannot be parsed also counts as 0. For example, 8.6.10 against 8.6.4
        /// stops at 10 &gt; 4 and returns a positive value. 8.5 returns a negative value, and so
        /// does "V8.6.4", because its first part counts as 0.
        /// </summary>
        private static int CompareFirmwareVersion(string[] parts, int[] minimum)
        {
            for (int i = 0; i < minimum.Length; i++)
            {
                int value = 0;
                if (i < parts.Length)
                {
                    int.TryParse(parts[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
                }

                if (value != minimum[i])
                {
                    return value.CompareTo(minimum[i]);
                }
            }

            return 0;
        }
    }
}
