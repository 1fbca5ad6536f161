/*
 * Provides the ENTERSPACE inline form. On first use it loads the configured workspace names into
 * wsDictionary. Each opening then reads the last workspace number and continue choice from the
 * form parameters, module parameters or global cache, shows them as two list fields, and on accept
 * writes a KRL fold. The list-field callbacks keep WSNumber, selectedWSName and Cont in step, and
 * GenerateKrl reads those three values, so they must be set before it runs. Block change skips the
 * form, rebuilds the same fold from the changed parameters and replaces it in place.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using BelneVel.Common.Technology.InlineFormGeneration;
using BelneVel.Common.Technology.Krl;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Common.Technology.TechHandler2.FileWork;
using BelneVel.BasisTech.InlineForms.Helper;

namespace BelneVel.BasisTech.InlineForms.RoboTeam
{
    public class EnterSpace : InlineFormProviderBase
    {
        #region "Instancevariables"
        private const string EnterSpaceParameterIdentifier = "EnterSpace";
        private const string WorkSpacesListParamIdentifier = "Landalia.EnterSpaceWorkSpacesList";
        private const string EnterSpaceContParamIdentifier = "EnterSpaceCont";
        /// <summary>
        /// Maps the continue list keys to their shown text. GenerateKrl only compares Cont with the
        /// key CONTINUE, so both the NOCONT key and an empty Cont give no CONT suffix and a second
        /// call argument of 0.
        /// </summary>
        private Dictionary<string, string> contDictionary = new Dictionary<string, string>()
        {
            {"NOCONT",""},
            {"CONTINUE","CONT"}
        }; 
        /// <summary>
        /// Starts with the sentinel key -1, which ReadConfiguration removes only when workspace 1
        /// has a name. So -1 is present exactly when key 1 is absent, and CanOpenInlineForm relies
        /// on this before it reads key 1.
        /// </summary>
        private Dictionary<string, string> wsDictionary = new Dictionary<string, string>()
        {
            {"-1","NoWorkspaceConfigured"}
        };

        protected InlineFormListField wsNameField;
        protected InlineFormListField contField;
        /// <summary>
        /// Name text used in the fold header and in the WS_STATE assignment; it must stay the entry
        /// of WSNumber in wsDictionary.
        /// </summary>
        private string selectedWSName = string.Empty;

        /// <summary>
        /// Workspace number kept as the list key string, from "1" up to "32".
        /// </summary>
        public String WSNumber
        {
            get;
            set;
        }

        public string Cont
        {
            get;
            set;
        }

        #endregion

        #region "Ilf-Overider"

        /// <summary>
        /// Block change is offered when the parameters carry either of this form's two keys;
        /// otherwise the base decides.
        /// </summary>
        protected override bool CanDoBlockChange(InlineFormParameters parameters)
        {
            if (parameters.ContainsKey(EnterSpaceParameterIdentifier))
            {
                return true;
            }
            if (parameters.ContainsKey(EnterSpaceContParamIdentifier))
            {
                return true;
            }
            return base.CanDoBlockChange(parameters);
        }

        /// <summary>
        /// Refuses to open while the cursor is inside an expanded fold, and while no workspace is
        /// configured. Otherwise it preselects workspace 1, whose key must exist once -1 is gone.
        /// </summary>
        protected override bool CanOpenInlineForm()
        {
            if ((Module.FoldModel.GetFoldByLineNumber(Module.LineCursorIsOn) != null) && (!Module.IsCursorOnClosedFold))
            {
                Messages.ShowMessage("NotAllowedInsideAnOpenedFold");
                return false;
            }

            string wsMessage = "";
            if (wsDictionary.TryGetValue("-1",out wsMessage))
            {
                if (wsMessage == "NoWorkspaceConfigured")
                {
                    Messages.ShowMessage("TPBASIS#NoWorkspaceDefined");
                    return false;
                }
            }

            selectedWSName = wsDictionary["1"];
            WSNumber = "1";

            return base.CanOpenInlineForm();
        }

        protected override InlineFormParameters GetChangedValues()
        {
            return InlineFormGenerator.GetChangedValues();
        }
         
        /// <summary>
        /// The base runs first. On accept, the chosen values are stored, pending inputs are
        /// applied, and then the fold is generated and written; cancel leaves the program
        /// untouched.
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
        /// InitializeProperties must run before the fields are built, because the field values are
        /// set from the remembered WSNumber and Cont.
        /// </summary>
        protected override System.Windows.Controls.Control OnDisplayInlineForm(InlineFormParameters parameters, object[] transferParameters)
        {
            InitializeProperties(parameters);

            #region Controls

            InlineFormGenerator.AddLabel("ENTERSPACE");

            wsNameField = InlineFormGenerator.AddListField(EnterSpaceParameterIdentifier,
            wsDictionary,
            OnWorkSpaceChanged);
            // A stored or cached number that is no longer configured falls back to workspace 1.
            if (!wsDictionary.ContainsKey(WSNumber))
            {
                WSNumber = "1";
            }
            wsNameField.Value = WSNumber;
            selectedWSName = wsDictionary[WSNumber];

            contField = InlineFormGenerator.AddListField(EnterSpaceContParamIdentifier,
            contDictionary,
            OnContChanged);

            contField.Value = Cont;

            #endregion

            SoftKeyBars["Default"].Show();

            return InlineFormGenerator.GenerateControl(string.Empty);
        }

        /// <summary>
        /// ParameterHelper takes each value from the given parameters, module parameters and global
        /// cache, with workspace "1" and an empty Cont as defaults.
        /// </summary>
        private void InitializeProperties(InlineFormParameters parameters)
        {
            WSNumber = ParameterHelper.GetInitialValue<string>(
                EnterSpaceParameterIdentifier,
                parameters,
                ModuleParameters,
                GlobalCache,
                "1");
            Cont = ParameterHelper.GetInitialValue<string>(
                EnterSpaceContParamIdentifier,
                parameters,
                ModuleParameters,
                GlobalCache,
                string.Empty);
        }

        private void OnContChanged(ChildBase field, string oldValue, string newValue)
        {
            Cont = newValue;
        }

        /// <summary>
        /// The name is looked up before WSNumber is assigned, so an unknown key throws
        /// KeyNotFoundException and leaves both values unchanged.
        /// </summary>
        private void OnWorkSpaceChanged(ChildBase field, string oldValue, string newValue)
        {
            selectedWSName = wsDictionary[newValue];
            WSNumber = newValue;
        }

        /// <summary>
        /// Merges the changed values into this fold's own parameters, reloads the properties from
        /// them and replaces the fold. An unknown workspace number keeps the previous
        /// selectedWSName instead of throwing.
        /// </summary>
        protected override void OnBlockChange(InlineFormParameters changedPointParameters, InlineFormParameters parametersOfMe, InlineFormParameters changedParameters)
        {
            if (changedParameters.ContainsKey(EnterSpaceParameterIdentifier))
            {
                parametersOfMe.AddOrChange(EnterSpaceParameterIdentifier, changedParameters[EnterSpaceParameterIdentifier]);
            }
            if (changedParameters.ContainsKey(EnterSpaceContParamIdentifier))
            {
                parametersOfMe.AddOrChange(EnterSpaceContParamIdentifier, changedParameters[EnterSpaceContParamIdentifier]);
            }

            InitializeProperties(parametersOfMe);
            string wsName;
            if (wsDictionary.TryGetValue(WSNumber, out wsName))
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
        /// Maps the older positional keys: entry "2" becomes the workspace number and "3" the
        /// continue choice, each added only when present.
        /// </summary>
        protected override InlineFormParameters OnMigrateParameters(InlineFormParameters parameters)
        {
            InlineFormParameters newParameters = base.OnMigrateParameters(parameters);
            newParameters.Add("IlfProvider", ProviderName);
            if (parameters.ContainsKey("2"))
            {
                newParameters.Add(EnterSpaceParameterIdentifier, parameters["2"]);
            }
            if (parameters.ContainsKey("3"))
            {
                newParameters.Add(EnterSpaceContParamIdentifier, parameters["3"]);
            }
            return newParameters;
        }

        #endregion

        #region "Other 'private' functions"

        /// <summary>
        /// Example: workspace "2" named Cell with Cont CONTINUE gives the header ENTERSPACE Cell
        /// CONT ;%{PE}, because the doubled braces in the format produce single ones. Inside the
        /// fold come the parameter block, the assignment of Cell to $WS_STATE[2].WS_NAME[], and a
        /// call to EnterSpace with 2 and 1.
        /// </summary>
        private string GenerateKrl()
        {
            Common.Technology.Krl.StatementList statementList = new Common.Technology.Krl.StatementList();

            statementList.Add(new BelneVel.Krl.Fold() { Value = string.Format("ENTERSPACE {0}{1} ;%{{PE}}", selectedWSName, Cont == "CONTINUE" ? " CONT" : string.Empty) });
            statementList.Add(GetParameters(), "FoldParametersStart", "FoldParametersEnd");
            string name = string.Format("$WS_STATE[{0}].WS_NAME[]", WSNumber);
            Krl.Assignment wsNameAssignment = new Krl.Assignment(name);
            wsNameAssignment.Set(name, selectedWSName);

            statementList.Add(wsNameAssignment);
            statementList.AddCall(EnterSpaceParameterIdentifier, Common.Technology.Krl.KrlConvert.ToInt(WSNumber), Cont == "CONTINUE" ? 1 : 0);
            statementList.Add(new BelneVel.Krl.FoldEnd());
            return statementList.ToKrl();
        }
        /// <summary>
        /// These are the keys that CanDoBlockChange and OnBlockChange look for when the fold is
        /// edited later.
        /// </summary>
        private InlineFormParameters GetParameters()
        {
            InlineFormParameters parameters = new InlineFormParameters();
            parameters.Add("IlfProvider", ProviderName);

            parameters.Add(EnterSpaceParameterIdentifier, WSNumber);
            parameters.Add(EnterSpaceContParamIdentifier, Cont);

            return parameters;
        }

        /// <summary>
        /// There are three cases. A form opened to change an existing fold replaces that fold. A
        /// form opened on a closed fold inserts its lines after that fold and puts the cursor one
        /// line below the returned start. Otherwise the lines go in at the opening cursor line and
        /// the cursor moves one line down.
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
        /// Reads up to 32 names, removing quotes and surrounding spaces, and stops at the first
        /// empty one, so a gap hides all later entries: names at 1 and 2 but none at 3 give only
        /// keys 1 and 2. If index 1 is empty, the loop returns at once and the -1 sentinel stays. A
        /// second run would throw on the duplicate Add; it runs from OnFirstUsing.
        /// </summary>
        private void ReadConfiguration()
        {
            for (int index = 1; index <= 32; index++)
            {
                string WSName = Variables.GetVariable<string>(string.Format("$WS_CONFIG[{0}].WS_NAME[]", index)).Replace("\"", string.Empty).Trim();
                if (WSName != string.Empty)
                {
                    if (index == 1)
                    {
                        wsDictionary.Remove("-1");
                    }
                    wsDictionary.Add(index.ToString(), WSName);
                    continue;
                }

                return;
            }
        }

        private void SaveLastUsedValuesToGlobalCacheAndModuleParameters()
        {
            SaveValueToGlobalCacheAndModulParameters(EnterSpaceParameterIdentifier, WSNumber);
            SaveValueToGlobalCacheAndModulParameters(EnterSpaceContParamIdentifier, Cont);
        }

        /// <summary>
        /// The global cache keeps the value object as it is, while the module parameters get an
        /// invariant-culture string passed through AddOrChangeWithEncode.
        /// </summary>
        private void SaveValueToGlobalCacheAndModulParameters(string parameterIdentifier, object value)
        {
            GlobalCache.AddOrChange(parameterIdentifier, value);
            ModuleParameters.AddOrChangeWithEncode(parameterIdentifier, Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
        }


        #endregion
    }
}
