/*
 * Provides the EXITSPACE inline form, which releases one configured workspace or, with number 0,
 * all of them. On first use the configured names are appended to a list that already holds entry
 * 0. Each opening reads the last number from form parameters, module parameters or global cache,
 * shows one list field, and on accept writes a KRL fold. OnWorkSpaceChanged keeps WSNumber and
 * selectedWSName in step for GenerateKrl, and block change rebuilds the fold from the changed
 * parameters without showing the form. The number is stored as an int, but every dictionary lookup
 * and stored parameter uses its invariant-culture string.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using BelneVel.Common.Technology.InlineFormGeneration;
using BelneVel.Common.Technology.Krl;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Common.Technology.TechHandler2.FileWork;
using System.Xml.Serialization;
using BelneVel.Krl;
using BelneVel.BasisTech.InlineForms.Helper;

namespace BelneVel.BasisTech.InlineForms.RoboTeam
{
    public class ExitSpace : InlineFormProviderBase
    {
        #region "Instancevariables"
        private const string ExitSpaceParameterIdentifier = "ExitSpace";

        /// <summary>
        /// Key "0" is never removed here, so lookups of "0" succeed even when no workspace is
        /// configured.
        /// </summary>
        private Dictionary<string, string> wsDictionary = new Dictionary<string, string>()
        {
            {"0","Release All"}
        };

        protected InlineFormListField wsNameField;
        private string selectedWSName = string.Empty;
        #endregion

        #region "Properties"

        /// <summary>
        /// 0 stands for the Release All entry; 1 to 32 stand for configured workspaces.
        /// </summary>
        public int WSNumber { get; set; }

        #endregion

        #region "Ilf-Overider"

        /// <summary>
        /// Block change is offered when the parameters carry the ExitSpace key; otherwise the base
        /// decides.
        /// </summary>
        protected override bool CanDoBlockChange(InlineFormParameters parameters)
        {
            if (parameters.ContainsKey(ExitSpaceParameterIdentifier))
            {
                return true;
            }
            return base.CanDoBlockChange(parameters);
        }

        /// <summary>
        /// Refuses to open while the cursor is inside an expanded fold; otherwise it preselects
        /// entry 0 before the base check.
        /// </summary>
        protected override bool CanOpenInlineForm()
        {
            if ((Module.FoldModel.GetFoldByLineNumber(Module.LineCursorIsOn) != null) && (!Module.IsCursorOnClosedFold))
            {
                Messages.ShowMessage("NotAllowedInsideAnOpenedFold");
                return false;
            }

            string wsMessage = "";
            if (wsDictionary.TryGetValue("-1", out wsMessage))
            {
                if (wsMessage == "NoWorkspaceConfigured")
                {
                    Messages.ShowMessage("TPBASIS#NoWorkspaceDefined");
                    return false;
                }
            }

            selectedWSName = wsDictionary["0"];
            WSNumber = 0;
            return base.CanOpenInlineForm();
        }

        protected override InlineFormParameters GetChangedValues()
        {
            return InlineFormGenerator.GetChangedValues();
        }

        /// <summary>
        /// The base runs first. On accept, the number is stored, pending inputs are applied, and
        /// then the fold is generated and written; cancel changes nothing.
        /// </summary>
        protected override void OnCloseInlineForm(bool accept)
        {
            base.OnCloseInlineForm(accept);

            if (accept)
            {
                SaveLastUsedValuesToGlobalCacheAndModuleParameters();

                InlineFormGenerator.UpdatePendingInputs();
                string krlSource = GenerateKrl();
                WriteKrl(krlSource);
            }
        }

        /// <summary>
        /// WSNumber is loaded before the list field is built, so the field and selectedWSName start
        /// from the remembered value.
        /// </summary>
        protected override System.Windows.Controls.Control OnDisplayInlineForm(InlineFormParameters parameters, object[] transferParameters)
        {
            InitializeProperties(parameters);

            #region Controls

            InlineFormGenerator.AddLabel("EXITSPACE");

            wsNameField = InlineFormGenerator.AddListField(ExitSpaceParameterIdentifier, wsDictionary, OnWorkSpaceChanged);
            // A stored number that is no longer configured falls back to release all.
            if (!wsDictionary.ContainsKey(WSNumber.ToString(System.Globalization.CultureInfo.InvariantCulture)))
            {
                WSNumber = 0;
            }
            wsNameField.Value = WSNumber.ToString(System.Globalization.CultureInfo.InvariantCulture);
            selectedWSName = wsDictionary[WSNumber.ToString(System.Globalization.CultureInfo.InvariantCulture)];

            #endregion

            SoftKeyBars["Default"].Show();

            return InlineFormGenerator.GenerateControl("");
        }

        /// <summary>
        /// Reads the stored number as an int, with 0 as the default.
        /// </summary>
        private void InitializeProperties(InlineFormParameters parameters)
        {
            WSNumber = ParameterHelper.GetInitialValue<int>(ExitSpaceParameterIdentifier, parameters, ModuleParameters, GlobalCache, 0);
        }

        /// <summary>
        /// The name is looked up first, so a missing key throws before WSNumber changes; int.Parse
        /// then converts the same key, for example "3" to 3.
        /// </summary>
        private void OnWorkSpaceChanged(ChildBase field, string oldValue, string newValue)
        {
            selectedWSName = wsDictionary[newValue];
            WSNumber = int.Parse(newValue);
        }

        /// <summary>
        /// Merges the changed number into this fold's own parameters, reloads WSNumber and replaces
        /// the fold; an unknown number keeps the previous selectedWSName.
        /// </summary>
        protected override void OnBlockChange(InlineFormParameters changedPointParameters, InlineFormParameters parametersOfMe, InlineFormParameters changedParameters)
        {
            if (changedParameters.ContainsKey(ExitSpaceParameterIdentifier))
            {
                parametersOfMe.AddOrChange(ExitSpaceParameterIdentifier, changedParameters[ExitSpaceParameterIdentifier]);
            }

            InitializeProperties(parametersOfMe);

            string wsName;
            if (wsDictionary.TryGetValue(WSNumber.ToString(System.Globalization.CultureInfo.InvariantCulture), out wsName))
            {
                selectedWSName = wsName;
            }

            string krlSource = GenerateKrl();

            Module.ReplaceCurrentFold(krlSource);
        }

        protected override void OnFirstUsing()
        {
            base.OnFirstUsing();
            ReadConfiguration();
        }

        /// <summary>
        /// Only the older positional entry "2" is carried over, as the workspace number.
        /// </summary>
        protected override InlineFormParameters OnMigrateParameters(InlineFormParameters parameters)
        {
            InlineFormParameters newParameters = base.OnMigrateParameters(parameters);
            newParameters.Add("IlfProvider", ProviderName);
            if (parameters.ContainsKey("2"))
            {
                newParameters.Add(ExitSpaceParameterIdentifier, parameters["2"]);
            }
            return newParameters;
        }

        #endregion

        #region "Other 'private' functions"


        /// <summary>
        /// Example: WSNumber 3 named Cell gives the header EXITSPACE Cell ;%{PE}, the assignment of
        /// Cell to $WS_STATE[3].WS_NAME[], and a call to EXITSPACE with 3. For 0 the header reads
        /// EXITSPACE Release All ;%{PE}, the assignment is skipped, and the call gets 0.
        /// </summary>
        private string GenerateKrl()
        {
            Common.Technology.Krl.StatementList statementList = new Common.Technology.Krl.StatementList();
            statementList.Add(new BelneVel.Krl.Fold() { Value = string.Format("EXITSPACE {0} ;%{{PE}}", selectedWSName) });
            statementList.Add(GetParameters(), "FoldParametersStart", "FoldParametersEnd");
            if (WSNumber > 0)
            {
                string name = string.Format("$WS_STATE[{0}].WS_NAME[]", WSNumber);
                Krl.Assignment wsNameAssignment = new Krl.Assignment(name);
                wsNameAssignment.Set(name, selectedWSName);

                statementList.Add(wsNameAssignment);
            }
            statementList.AddCall("EXITSPACE", WSNumber);            
            statementList.Add(new BelneVel.Krl.FoldEnd());
            return statementList.ToKrl();
        }

        /// <summary>
        /// Stores the number as an invariant-culture string, which matches the dictionary keys used
        /// on block change.
        /// </summary>
        private InlineFormParameters GetParameters()
        {
            InlineFormParameters inlineFormParameters = new InlineFormParameters();
            inlineFormParameters.Add("IlfProvider", ProviderName);
            inlineFormParameters.Add(ExitSpaceParameterIdentifier, WSNumber.ToString(System.Globalization.CultureInfo.InvariantCulture));
            return inlineFormParameters;
        }

        /// <summary>
        /// A change of an existing fold replaces it. A form opened on a closed fold inserts after
        /// that fold, with the cursor one line below the returned start. Otherwise the lines go in
        /// at the opening line and the cursor moves one line down.
        /// </summary>
        private void WriteKrl(string krl)
        {
            if (OpenReason.OpenAction == OpenActions.InlineFormChange)
            {
                Module.ReplaceCurrentFold(krl);
                return;
            }

            if (Module.CursorWasOnClosedFoldOnOpening)
            {
                int foldStart = Module.InsertLinesAfterCurrentFold(krl);
                Module.LineCursorIsOn = foldStart + 1;
                return;
            }

            Module.InsertLines(Module.LineCursorWasOnOpening, krl);
            Module.LineCursorIsOn = Module.LineCursorWasOnOpening + 1;
        }

        /// <summary>
        /// Appends up to 32 names from $WS_CONFIG, with quotes and surrounding spaces removed, and
        /// stops at the first empty one, so entries after a gap are never listed. A second run
        /// would throw on duplicate keys; it runs from OnFirstUsing.
        /// </summary>
        private void ReadConfiguration()
        {
            for (int index = 1; index <= 32; index++)
            {
                string WSName = Variables.GetVariable<string>(string.Format("$WS_CONFIG[{0}].WS_NAME[]", index)).Replace("\"", string.Empty).Trim();
                if (WSName != string.Empty)
                {
                    wsDictionary.Add(index.ToString(), WSName);
                    continue;
                }

                return;
            }
        }

        private void SaveLastUsedValuesToGlobalCacheAndModuleParameters()
        {
            SaveValueToGlobalCacheAndModulParameters(ExitSpaceParameterIdentifier, WSNumber);
        }

        /// <summary>
        /// The global cache keeps the boxed int, while the module parameters get its
        /// invariant-culture string through AddOrChangeWithEncode.
        /// </summary>
        private void SaveValueToGlobalCacheAndModulParameters(string parameterIdentifier, object value)
        {
            GlobalCache.AddOrChange(parameterIdentifier, value);
            ModuleParameters.AddOrChangeWithEncode(parameterIdentifier, Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
        }

        #endregion
    }
}
