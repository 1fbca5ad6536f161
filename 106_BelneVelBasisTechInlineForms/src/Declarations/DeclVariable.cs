/*
 * Provides an inline form that declares a KRL variable: the user picks one of four types, enters a
 * name and can reveal an initial-value field. On acceptance a DECL line is written into the module
 * and, if requested, an assignment is written into the user init fold. Opening runs
 * InitializeProperties and builds the fields in OnDisplayInlineForm, the typed callbacks copy
 * field edits into the public properties, and the soft-key command toggles the init section.
 * Closing runs Validate, and on accept caches the type and calls WriteKrl. The visibility of
 * initValueFieldLabel tells both the field layout and WriteKrl whether an initial value was
 * requested, and the four mutually exclusive Is*Var flags choose which value field and which
 * assignment are used.
 */
namespace BelneVel.BasisTech.InlineForms.Declarations
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    using BelneVel.BasisTech.InlineForms.Helper;
    using BelneVel.Common.Technology.InlineFormGeneration;
    using BelneVel.Common.Technology.Krl;
    using BelneVel.Common.Technology.TechHandler2;
    using BelneVel.Common.Technology.TechHandler2.FileWork;
    using BelneVel.Krl;
    using Module = BelneVel.Common.Technology.TechHandler2.FileWork.Module;

    #endregion

    /// <summary>
    /// Creates declerations for variables.
    /// </summary>
    public class DeclVariable : InlineFormProviderBase
    {
        #region Member fields

        /// <summary>
        /// Keys under which InitializeProperties looks up each starting value; of these, only
        /// VarTypeKey is written back, by SaveLastUsedValuesToGlobalCache.
        /// </summary>
        public static readonly string VarNameKey = "Landalia.Decl.VarName";
        public static readonly string VarTypeKey = "Landalia.Decl.VarType";
        public static readonly string IntVarValueKey = "Landalia.Decl.IntVarValue";
        public static readonly string RealVarValueKey = "Landalia.Decl.RealVarValue";
        public static readonly string BoolVarValueKey = "Landalia.Decl.BoolVarValue";
        public static readonly string CharVarValueKey = "Landalia.Decl.CharVarValue";

        /// <summary>
        /// Choices for the type list; each key equals its value, and these four are the only types
        /// the Is*Var flags and GenerateIniCode handle.
        /// </summary>
        private Dictionary<string, string> vartypeDictionary = new Dictionary<string, string>
                                                                   {
                                                                       { "INT", "INT" },
                                                                       { "BOOL", "BOOL" },
                                                                       { "REAL", "REAL" },
                                                                       { "CHAR", "CHAR" }
                                                                   };

        /// <summary>
        /// Choices for the boolean value list; the field starts at FALSE.
        /// </summary>
        private Dictionary<string, string> boolValueDictionary = new Dictionary<string, string>
                                                                     {
                                                                         { "FALSE", "FALSE" },
                                                                         { "TRUE", "TRUE" }
                                                                     };
        #endregion

        #region Fields

        /// <summary>
        /// Command key for the init-field toggle and key of the soft-key bar that holds it; both
        /// are registered in InitializeSoftKeyBars.
        /// </summary>
        private static readonly string AddInitFieldSKBKey = "BelneVel.Basistech.InlineForms.Declarations.AddInitField";
        private static readonly string SoftKeyBarDeclVar = "BelneVel.BasisTech.InlineForms.Declarations.SKBDeclVar";

        /// <summary>
        /// Its IsVisible is also the flag for whether an initial value was requested:
        /// SetValueFieldsVisibility, OnTypeChanged and WriteKrl all read it.
        /// </summary>
        private InlineFormLabel initValueFieldLabel;

        private InlineFormIntField intValueField;

        private InlineFormListField boolValueField;

        private InlineFormRealField realValueField;

        private InlineFormTextField charValueField;

        private InlineFormListField varTypeField;

        #endregion

        #region Public Properties

        /// <summary>
        /// Exactly one of these four is true when VarType is one of the four listed types; all are
        /// false for any other type, and then no value field is shown and no init code is
        /// generated.
        /// </summary>
        public bool IsIntVar { get; set; }

        public bool IsBoolVar { get; set; }

        public bool IsRealVar { get; set; }

        public bool IsCharVar { get; set; }

        public string VarName { get; set; }

        public string VarType { get; set; }

        /// <summary>
        /// Loaded in InitializeProperties and then updated by the field callbacks; GenerateIniCode
        /// reads only the one matching the type.
        /// </summary>
        public int IntVarValue { get; set; }

        public string BoolVarValue { get; set; }

        public double RealVarValue { get; set; }

        public string CharVarValue { get; set; }
        #endregion

        #region Overrides

        /// <summary>
        /// Refuses changes while the cursor line lies inside a fold that is open; a cursor on a
        /// closed fold, or outside any fold, is allowed.
        /// </summary>
        protected override bool CanChangeInlineForm(InlineFormParameters parameters)
        {
            if (Module.FoldModel.GetFoldByLineNumber(Module.LineCursorIsOn) != null && !Module.IsCursorOnClosedFold)
            {
                Messages.ShowMessage("NotAllowedInsideAnOpenedFold");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same open-fold rule as CanChangeInlineForm, plus a refusal when the program is selected;
        /// only if both pass does the base class decide.
        /// </summary>
        protected override bool CanOpenInlineForm()
        {
            if (Module.FoldModel.GetFoldByLineNumber(Module.LineCursorIsOn) != null && !Module.IsCursorOnClosedFold)
            {
                Messages.ShowMessage("NotAllowedInsideAnOpenedFold");
                return false;
            }

            if (Module.IsProgramSelected)
            {
                Messages.ShowMessage("NotAllowedIfModuleIsSelected");
                return false;
            }

            return base.CanOpenInlineForm();
        }

        protected override System.Windows.Controls.Control OnDisplayInlineForm(InlineFormParameters parameters, object[] transferParameters)
        {
            // Properties must be loaded first, because the type list and name field take VarType
            // and VarName as their starting values.
            this.InitializeProperties(parameters);

            InlineFormGenerator.AddLabel("DECL");

            InlineFormGenerator.AddLabel("Vartype:");

            this.varTypeField = InlineFormGenerator.AddListField("VarType", this.vartypeDictionary, this.OnTypeChanged);
            this.varTypeField.Value = VarType;

            InlineFormGenerator.AddLabel("Varname:");

            InlineFormGenerator.AddNameField("VarName", VarName, this.OnNameChanged);

            // The init section is built hidden; ToggleInitFieldAction reveals it later.
            this.initValueFieldLabel = InlineFormGenerator.AddLabel("Varvalue:");
            this.initValueFieldLabel.IsVisible = false;

            // Integer input is limited to 0 through int.MaxValue, and real input below to 0
            // through 2147483647.
            this.intValueField = InlineFormGenerator.AddIntField("intField", 0, int.MaxValue, 0, this.OnIntValueChanged);
            this.intValueField.IsVisible = false;

            this.boolValueField = InlineFormGenerator.AddListField("boolField", this.boolValueDictionary, this.OnBoolValueChanged);
            this.boolValueField.Value = "FALSE";
            this.boolValueField.IsVisible = false;

            this.realValueField = InlineFormGenerator.AddRealField("realField", 0, 2147483647, 0d, this.OnRealValueChanged);
            this.realValueField.IsVisible = false;

            this.charValueField = InlineFormGenerator.AddTextField("charField", string.Empty, this.OnCharValueChanged);
            // A CHAR value is held to a single character.
            this.charValueField.MaxLength = 1;
            this.charValueField.IsVisible = false;

            // When an existing declaration is changed, slot 6 is emptied, so no init section can
            // be toggled and WriteKrl only replaces the DECL line; when the form is opened for
            // declaration with initialisation, the toggle command is placed there instead.
            if (OpenReason.OpenAction == OpenActions.InlineFormDeclVarChange)
            {
                SoftKeyBars[SoftKeyBarDeclVar].SetCommandAt(6, null, true);
                SoftKeyBars[SoftKeyBarDeclVar].SetCommandAt(6, null, true);
            }

            if (OpenReason.OpenAction == OpenActions.InlineFormDeclVarIni)
            {
                SoftKeyBars[SoftKeyBarDeclVar].SetCommandAt(6, Commands[AddInitFieldSKBKey], true);
                SoftKeyBars[SoftKeyBarDeclVar].SetCommandAt(6, Commands[AddInitFieldSKBKey], true);
            }

            ShowSoftkeyBar();

            return InlineFormGenerator.GenerateControl(string.Empty);
        }

        private void InitializeProperties(InlineFormParameters parameters)
        {
            // Each value comes from ParameterHelper for its key, given the form parameters, module
            // parameters and global cache, with a fallback value as the last argument: empty name,
            // INT, 0, FALSE, 0.0 and empty char.
            VarName = ParameterHelper.GetInitialValue(
                DeclVariable.VarNameKey,
                parameters,
                ModuleParameters,
                GlobalCache,
                string.Empty);

            VarType = ParameterHelper.GetInitialValue(
                DeclVariable.VarTypeKey,
                parameters,
                ModuleParameters,
                GlobalCache,
                "INT");

            IntVarValue = ParameterHelper.GetInitialValue(
                DeclVariable.IntVarValueKey,
                parameters,
                ModuleParameters,
                GlobalCache,
                0);

            BoolVarValue = ParameterHelper.GetInitialValue(
                DeclVariable.BoolVarValueKey,
                parameters,
                ModuleParameters,
                GlobalCache,
                "FALSE");

            RealVarValue = ParameterHelper.GetInitialValue(
                DeclVariable.RealVarValueKey,
                parameters,
                ModuleParameters,
                GlobalCache,
                0.0);

            CharVarValue = ParameterHelper.GetInitialValue(
                DeclVariable.CharVarValueKey,
                parameters,
                ModuleParameters,
                GlobalCache,
                string.Empty);

            // Flags are cleared before the switch, so an unknown type leaves all four false rather
            // than keeping values from an earlier opening.
            this.IsIntVar = false;
            this.IsBoolVar = false;
            this.IsRealVar = false;
            this.IsCharVar = false;

            switch (VarType)
            {
                case "INT":
                    this.IsIntVar = true;
                    break;
                case "BOOL":
                    this.IsBoolVar = true;
                    break;
                case "REAL":
                    this.IsRealVar = true;
                    break;
                case "CHAR":
                    this.IsCharVar = true;
                    break;
            }
        }

        /// <summary>
        /// The four value callbacks only store the new value; nothing is checked or written until
        /// the form closes.
        /// </summary>
        private void OnBoolValueChanged(ChildBase field, string oldValue, string newValue)
        {
            BoolVarValue = newValue;
        }

        private void OnRealValueChanged(ChildBase field, double oldValue, double newValue)
        {
            this.RealVarValue = newValue;
        }

        private void OnIntValueChanged(ChildBase field, int oldValue, int newValue)
        {
            this.IntVarValue = newValue;
        }

        private void OnCharValueChanged(ChildBase field, string oldValue, string newValue)
        {
            this.CharVarValue = newValue;
        }

        /// <summary>
        /// Registers the toggle command and a soft-key bar that lists it after four empty entries,
        /// then keeps both providers so OnDisplayInlineForm can reach them by key.
        /// </summary>
        private void InitializeSoftKeyBars(CommandProvider commands, SoftKeyBarProvider softKeyBars)
        {
            commands.AddCommand(AddInitFieldSKBKey, "BasisTech#AddInitField", this.ToggleInitFieldAction);

            softKeyBars.AddSoftKeyBar(SoftKeyBarDeclVar, null, null, null, null, AddInitFieldSKBKey);

            Commands = commands;
            SoftKeyBars = softKeyBars;
        }

        /// <summary>
        /// Flipping the label switches the whole init section on or off; the value fields then
        /// follow it, and the form refresh is resumed only after every visibility change is made.
        /// </summary>
        private void ToggleInitFieldAction(object[] obj)
        {
            this.initValueFieldLabel.IsVisible = !this.initValueFieldLabel.IsVisible;

            this.SetValueFieldsVisibility();

            InlineFormGenerator.ResumeRefreshInlineForm();
        }

        /// <summary>
        /// Flags are recomputed by direct comparison, so a type outside the four clears all of
        /// them; the layout is redone only when the init section is showing, since otherwise every
        /// value field is already hidden.
        /// </summary>
        private void OnTypeChanged(ChildBase field, string oldValue, string newValue)
        {
            VarType = newValue;

            this.IsBoolVar = newValue == "BOOL";
            this.IsIntVar = newValue == "INT";
            this.IsRealVar = newValue == "REAL";
            this.IsCharVar = newValue == "CHAR";

            if (this.initValueFieldLabel.IsVisible)
            {
                this.SetValueFieldsVisibility();

                InlineFormGenerator.ResumeRefreshInlineForm();
            }
        }

        /// <summary>
        /// With the section hidden, all value fields are hidden; otherwise only the field for the
        /// current type stays visible, e.g. REAL shows just realValueField. The flags are mutually
        /// exclusive, so at most one branch runs, and with no flag set the fields keep their
        /// previous visibility.
        /// </summary>
        private void SetValueFieldsVisibility()
        {
            if (!this.initValueFieldLabel.IsVisible)
            {
                this.boolValueField.IsVisible = false;
                this.realValueField.IsVisible = false;
                this.intValueField.IsVisible = false;
                this.charValueField.IsVisible = false;
                return;
            }

            if (this.IsIntVar)
            {
                this.boolValueField.IsVisible = false;
                this.realValueField.IsVisible = false;
                this.intValueField.IsVisible = true;
                this.charValueField.IsVisible = false;
            }

            if (this.IsBoolVar)
            {
                this.intValueField.IsVisible = false;
                this.realValueField.IsVisible = false;
                this.boolValueField.IsVisible = true;
                this.charValueField.IsVisible = false;
            }

            if (this.IsRealVar)
            {
                this.intValueField.IsVisible = false;
                this.boolValueField.IsVisible = false;
                this.realValueField.IsVisible = true;
                this.charValueField.IsVisible = false;
            }

            if (this.IsCharVar)
            {
                this.intValueField.IsVisible = false;
                this.boolValueField.IsVisible = false;
                this.realValueField.IsVisible = false;
                this.charValueField.IsVisible = true;
            }
        }

        /// <summary>
        /// The form stays open while Validate reports a problem; Validate shows the message itself.
        /// </summary>
        protected override bool CanCloseInlineForm()
        {
            if (!this.Validate())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds the declaration from type and name alone, e.g. REAL and speed give DECL REAL
        /// speed; no value is part of it.
        /// </summary>
        private string GenerateKrl()
        {
            StatementList statements = new StatementList();

            statements.Add(new StatementGeneral { Stuff = "DECL " + VarType + " " + VarName });

            return statements.ToKrl();
        }

        /// <summary>
        /// Builds one assignment for the current type, e.g. count=5 for INT, flag=TRUE for BOOL,
        /// and c="A" for CHAR, with the character wrapped in double quotes; with no flag set the
        /// list stays empty.
        /// </summary>
        private string GenerateIniCode()
        {
            StatementList statements = new StatementList();

            if (this.IsIntVar)
            {
                statements.Add(new StatementGeneral { Stuff = string.Format("{0}={1}", VarName, this.IntVarValue) });
            }

            if (this.IsBoolVar)
            {
                statements.Add(new StatementGeneral { Stuff = VarName + "=" + BoolVarValue });
            }

            if (this.IsRealVar)
            {
                // string.Format uses the invariant culture, so 1.5 is always written as "1.5"
                // whatever the locale.
                statements.Add(new StatementGeneral { Stuff = string.Format(CultureInfo.InvariantCulture, "{0}={1}", VarName, this.RealVarValue) });
            }

            if (this.IsCharVar)
            {
                statements.Add(new StatementGeneral { Stuff = VarName + "=\"" + this.CharVarValue + "\"" });
            }

            return statements.ToKrl();
        }

        /// <summary>
        /// Only a change action overwrites the line the cursor was on at opening; every other
        /// action inserts the declaration and may add init code.
        /// </summary>
        private void WriteKrl()
        {
            var krl = GenerateKrl();

            if (OpenReason.OpenAction == OpenActions.InlineFormDeclVarChange)
            {
                this.Editor.ReplaceLines(Module.LineCursorWasOnOpening, 1, krl);
            }
            else
            {
                // Scans upward from the cursor for the nearest line that starts, with no leading
                // blanks, with DEF, DEFFCT or DEFDAT in any case; if none is found, index 0 is
                // used, and the declaration is inserted at that index.
                int numberOfDefLine = 0;

                for (int l = Editor.LineCursorIsOn; l >= 0; --l)
                {
                    if (System.Text.RegularExpressions.Regex.IsMatch(Module.GetLine(l), "^(DEF|DEFFCT|DEFDAT)\\b", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                    {
                        numberOfDefLine = l;
                        break;
                    }
                }

                Module.InsertLines(numberOfDefLine, krl);

                // Init code is written only when the init section is showing and a FOLD USER INI
                // line is found at an index above 0; a result of -1 or 0 skips it.
                if (this.initValueFieldLabel.IsVisible)
                {
                    var krlini = GenerateIniCode();
                    var foldUserIniLine = this.GetFoldUserIniLine(this.Editor, Module);

                    if (foldUserIniLine > 0)
                    {
                        Module.InsertLines(foldUserIniLine, krlini);
                    }
                }
            }
        }

        /// <summary>
        /// Only stores the name; emptiness and duplicates are checked in Validate.
        /// </summary>
        private void OnNameChanged(ChildBase field, string oldValue, string newValue)
        {
            VarName = newValue;
        }

        /// <summary>
        /// Checks run in order and stop at the first failure: the generator's own field errors,
        /// then an empty name, then, for the initialising and declaration-form actions only, a name
        /// that CheckVarExists already finds. The change action skips the duplicate check, and the
        /// type that CheckVarExists reports is not used here.
        /// </summary>
        private bool Validate()
        {
            InlineFormGenerator.UpdatePendingInputs();

            if (!InlineFormGenerator.CheckInlineformForErrorsAndWriteMessage(Messages))
            {
                return false;
            }

            if (VarName == string.Empty)
            {
                Messages.ShowMessage("FieldMustNotBeEmpty");
                return false;
            }

            if (OpenReason.OpenAction == OpenActions.InlineFormDeclVarIni
                || OpenReason.OpenAction == OpenActions.DeclarationForm)
            {
                var varType = string.Empty;

                if (VariablesHelper.CheckVarExists(Variables, Editor, Module, this.VarName, out varType))
                {
                    Messages.ShowMessage("VariableExists");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Sets INT as the type, along with its flag, and name as the name, and registers the soft
        /// keys before calling the FirstUsing hook, so derived classes see the providers already
        /// set.
        /// </summary>
        protected override void OnFirstUsing()
        {
            base.OnFirstUsing();

            this.IsIntVar = true;
            this.IsBoolVar = false;
            this.IsRealVar = false;
            this.IsCharVar = false;

            VarName = "name";
            VarType = "INT";

            this.InitializeSoftKeyBars(Commands, SoftKeyBars);

            FirstUsing();
        }

        /// <summary>
        /// Empty hook for derived classes, called at the end of OnFirstUsing.
        /// </summary>
        protected virtual void FirstUsing()
        {
        }

        /// <summary>
        /// Derived classes may override this; the base shows the bar registered under
        /// SoftKeyBarDeclVar.
        /// </summary>
        protected virtual void ShowSoftkeyBar()
        {
            SoftKeyBars[SoftKeyBarDeclVar].Show();
        }

        /// <summary>
        /// Nothing happens on cancel; on accept the type is cached, so InitializeProperties can
        /// find it on the next opening, before the code is written.
        /// </summary>
        protected override void OnCloseInlineForm(bool accept)
        {
            if (accept)
            {
                this.SaveLastUsedValuesToGlobalCache();

                this.WriteKrl();
            }
        }
        #endregion

        #region Methods

        private int GetFoldUserIniLine(Common.ApplicationServices.CodeEdit.ICodeEditor Editor, Module module)
        {
            if (Editor.LineCursorIsOn < 3)
            {
                for (int l = Editor.LineCursorIsOn; l < module.LineCount; l++)
                {
                    if (module.GetLine(l).ToUpper().Replace(" ", string.Empty).Contains("FOLDUSERINI"))
                    {
                        return l;
                    }
                }
            }
            else
            {
                for (int l = Editor.LineCursorIsOn; l >= 0; l--)
                {
                    if (module.GetLine(l).ToUpper().Replace(" ", string.Empty).Contains("FOLDUSERINI"))
                    {
                        return l;
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// Only the type is cached; name and values are not.
        /// </summary>
        protected void SaveLastUsedValuesToGlobalCache()
        {
            GlobalCache.AddOrChange(DeclVariable.VarTypeKey, VarType);
        }
        #endregion
    }
}
