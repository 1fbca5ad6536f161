/*
 * Inline form for choosing the controller's motion mode and writing that choice into the program
 * as a fold. "#Standard" is always offered. On first use, "#Dynamic" and "#Path" are added only
 * when the installed-mode system variable is true and the matching config file exists and is not
 * empty. When the form opens, the current mode comes from the stored parameters, module parameters
 * or global cache, and falls back to "#Standard". On accept, the mode is saved to GlobalCache and
 * ModuleParameters, and then the KRL fold either replaces the fold being edited or is inserted at
 * the cursor.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Controls;
using BelneVel.BasisTech.InlineForms.Helper;
using BelneVel.Common.Technology.InlineFormGeneration;
using BelneVel.Common.Technology.Krl;
using BelneVel.Common.Technology.TechHandler2;

namespace BelneVel.BasisTech.InlineForms.MovementParams
{
    public class MotionModes : InlineFormProviderBase
    {
        private InlineFormListField motionModeField;
        private const string MotionModeKey = "Landalia.MovementParams.MotionMode";
        /// <summary>
        /// Set from the installed-motion-mode system variables, both in OnInitialized and in
        /// OnFirstUsing.
        /// </summary>
        protected bool MotionModeDynamic;
        protected bool MotionModePath;
        private const string DynamicConfigPath = @"C:\KRC\ROBOTER\Config\System\Common\landalia_56-06.bin";
        private const string PathConfigPath  = @"C:\KRC\ROBOTER\Config\System\Common\landalia_56-09.bin";

        /// <summary>
        /// Holds the KRL value with its '#' prefix, for example "#Path". MotionModeDisplay holds
        /// the same mode without the prefix, for the fold text.
        /// </summary>
        public string MotionMode { get; private set; }
        public string MotionModeDisplay { get; private set; }

        protected override bool CanOpenInlineForm()
        {
            // Opening is refused only when the cursor line belongs to a fold that is open. A
            // closed fold, or a line outside any fold, lets the base class decide.
            if (Module.FoldModel.GetFoldByLineNumber(Module.LineCursorIsOn) != null && !Module.IsCursorOnClosedFold)
            {
                Messages.ShowMessage("NotAllowedInsideAnOpenedFold");
                return false;
            }

            return base.CanOpenInlineForm();
        }

        protected override Control OnDisplayInlineForm(InlineFormParameters parameters, object[] transferParameters)
        {
            InitializeProperties(parameters);
            InlineFormGenerator.AddLabel("MotionMode");
            motionModeField = InlineFormGenerator.AddListField("MotionMode", motionModesDictionary, OnMotionModeChanged);
            motionModeField.Value = MotionMode;
            ShowSoftkeyBar();

            return InlineFormGenerator.GenerateControl(string.Empty);
        }

        private void OnMotionModeChanged(ChildBase field, string oldValue, string newValue)
        {
            // Only the three known values change MotionModeDisplay; any other value leaves the
            // previous display text unchanged.
            MotionMode = newValue;
            switch (MotionMode)
            {
                case "#Standard":
                    MotionModeDisplay = "Standard";
                    break;
                case "#Path":
                    MotionModeDisplay = "Path";
                    break;
                case "#Dynamic":
                    MotionModeDisplay = "Dynamic";
                    break;
            }
        }

        private void InitializeProperties(InlineFormParameters parameters)
        {
            MotionMode = ParameterHelper.GetInitialValue(MotionModeKey, parameters, ModuleParameters, GlobalCache, "#Standard");
            // Called with a null field so MotionModeDisplay matches the loaded mode before the
            // list field is built.
            OnMotionModeChanged(null, MotionMode, MotionMode);
        }

        private void InitializeSoftKeyBars(CommandProvider commands, SoftKeyBarProvider softKeyBars)
        {
            // Registers the bar with all five command positions empty; ShowSoftkeyBar shows it
            // under the same name.
            softKeyBars.AddSoftKeyBar(SoftKeyBarMotionModes, null, null, null, null, null);
            SoftKeyBars = softKeyBars;
        }

        protected override bool CanCloseInlineForm()
        {
            if (!Validate())
                return false;

            return true;
        }

        private string GenerateKrl()
        {
            StatementList block = new StatementList();

            // With MotionMode "#Dynamic" the fold header reads "MotionMode = Dynamic ;%{PE}". The
            // doubled braces produce literal braces in the interpolated string.
            block.Add(new Krl.Fold() { Value = $"MotionMode = {MotionModeDisplay} ;%{{PE}}" });

            // The stored parameters go into the fold so a later edit can read MotionModeKey back
            // through InitializeProperties.
            block.Add(GetParameters(), "FoldParametersStart", "FoldParametersEnd");

            // This statement produces, for example, "$Motion_Mode = #Dynamic", using the raw value
            // that still has its '#'.
            block.Add(new Krl.StatementGeneral() { Stuff = "$Motion_Mode = " + MotionMode });
            block.Add(new Krl.FoldEnd());
            return block.ToKrl();
        }

        private InlineFormParameters GetParameters()
        {
            InlineFormParameters parameters = new InlineFormParameters();
            parameters.Add("IlfProvider", this.ProviderName);
            parameters.Add(MotionModeKey, this.MotionMode);
            return parameters;
        }

        private void WriteKrl()
        {
            string krl = GenerateKrl();

            if (OpenReason.OpenAction == OpenActions.InlineFormEditing)
            {
                // When an existing form is being edited, its fold is overwritten instead of a new
                // one being added.
                Module.ReplaceCurrentFold(krl);
            }
            else
            {
                if (Module.CursorWasOnClosedFoldOnOpening)
                {
                    // The cursor moves to the line after the number returned by the insert.
                    int line = Module.InsertLinesAfterCurrentFold(krl);
                    Module.LineCursorIsOn = line + 1;
                }
                else
                {
                    Module.InsertLines(Module.LineCursorWasOnOpening, krl);
                    Module.LineCursorIsOn = Module.LineCursorWasOnOpening + 1;
                }
            }
        }

        /// <summary>
        /// Keys are the KRL values and values are the displayed names. OnFirstUsing may add Dynamic
        /// and Path.
        /// </summary>
        private Dictionary<string, string> motionModesDictionary = new Dictionary<string, string>
        {
            {"#Standard", "Standard"}
        };

        private bool Validate()
        {
            // Pending inputs are applied first, so the error check sees what the user last
            // entered.
            InlineFormGenerator.UpdatePendingInputs();

            if (!InlineFormGenerator.CheckInlineformForErrorsAndWriteMessage(Messages))
                return false;

            return true;
        }

        protected override void OnFirstUsing()
        {
            // The available modes are fixed here, once per first use. MotionMode and its display
            // are reset to Standard before the optional entries are added.
            MotionModeDynamic = Variables.GetBoolVariable("$INSTALLED_MOTION_MODES.DYNAMIC");
            MotionModePath = Variables.GetBoolVariable("$INSTALLED_MOTION_MODES.PATH");
            MotionMode = "#Standard";
            MotionModeDisplay = "Standard";

            InitializeSoftKeyBars(Commands, SoftKeyBars);

            if (MotionModeDynamic && CheckDynamicConfig())
            {
                motionModesDictionary.Add("#Dynamic", "Dynamic");
            }

            if (MotionModePath && CheckPathConfig())
            {
                motionModesDictionary.Add("#Path", "Path");
            }
        }

        private static readonly string SoftKeyBarMotionModes = "BelneVel.BasisTech.InlineForms.MotionModes.SKBFor";

        protected virtual void ShowSoftkeyBar()
        {
            SoftKeyBars[SoftKeyBarMotionModes].Show();
        }

        protected override void OnCloseInlineForm(bool accept)
        {
            base.OnCloseInlineForm(accept);

            if (accept)
            {
                // The values are saved before the KRL is written; a cancelled close saves nothing
                // and writes nothing.
                SaveLastUsedValuesToGlobalCacheAndModuleParameters();
                
                InlineFormGenerator.UpdatePendingInputs();

                WriteKrl();
            }
        }

        protected void SaveLastUsedValuesToGlobalCacheAndModuleParameters()
        {
            SaveValueToGlobalCacheAndModulParameters(MotionModeKey, MotionMode);
        }

        private void SaveValueToGlobalCacheAndModulParameters(string parameterIdentifier, object value)
        {
            GlobalCache.AddOrChange(parameterIdentifier, value);
            // GlobalCache keeps the raw object, while ModuleParameters gets an encoded
            // invariant-culture string.
            ModuleParameters.AddOrChangeWithEncode(parameterIdentifier, Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        protected override void OnInitialized()
        {
            MotionModeDynamic = Variables.GetBoolVariable("$INSTALLED_MOTION_MODES.DYNAMIC");
            MotionModePath = Variables.GetBoolVariable("$INSTALLED_MOTION_MODES.PATH");

            base.OnInitialized();
        }

        private static bool CheckDynamicConfig()
        {
             // A missing file and a zero-length file are both treated as not configured.
             if (!File.Exists(DynamicConfigPath) || new FileInfo(DynamicConfigPath).Length <= 0)
                return false;

            return true;
        }

        private static bool CheckPathConfig()
        {
            if (!File.Exists(PathConfigPath) || new FileInfo(PathConfigPath).Length <= 0)
                return false;

            return true;
        }
    }
}
