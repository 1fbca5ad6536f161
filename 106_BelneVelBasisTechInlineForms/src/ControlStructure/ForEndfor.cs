/*
 * Provides a standalone inline form that writes a KRL FOR ... TO ... STEP ... ENDFOR block with a
 * placeholder body line. Field change handlers copy the user's input into the four properties, and
 * GenerateKrl builds the text from them. Closing runs Validate: the form must have no errors and a
 * loop variable name, and if the variable is not declared the user chooses whether to declare it.
 * On an accepted close, WriteKrl inserts or replaces the text and then, if the user chose to
 * declare the variable, adds a DECL INT line near the enclosing DEF line.
 */
namespace BelneVel.BasisTech.InlineForms.ControlStructure
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using BelneVel.BasisTech.InlineForms.Helper;
    using BelneVel.Common.ApplicationServices.Messaging;
    using BelneVel.Common.Technology.InlineFormGeneration;
    using BelneVel.Common.Technology.Krl;
    using BelneVel.Common.Technology.TechHandler2;
    using BelneVel.Common.Technology.TechHandler2.FileWork;
    using BelneVel.Krl;
    using Common.Technology.MovementBasics;

    public class ForEndfor : InlineFormProviderBase
    {
        #region Non-public Constants


        private static readonly string SoftKeyBarFor = "BelneVel.BasisTech.InlineForms.Logics.For.SKBFor";

        #endregion

        #region Static Fields

        public static readonly string VarNameParamIdentifier = "BelneVel.BasisTech.InlineForms.Logics.For.VarName";
        public static readonly string FromValueParamIdentifier = "BelneVel.BasisTech.InlineForms.Logics.For.From";
        public static readonly string ToValueParamIdentifier = "BelneVel.BasisTech.InlineForms.Logics.For.To";
        public static readonly string StepValueParamIdentifier = "BelneVel.BasisTech.InlineForms.Logics.For.Step";

        #endregion

        #region Fields

        /// <summary>
        /// The messages.
        /// </summary>
        private readonly Messages messages;

        /// <summary>
        /// Set only by Validate and read by WriteKrl after it has written the block; Validate
        /// resets it first, so an earlier Yes does not carry over to the next close.
        /// </summary>
        private bool insertVariable;
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets FromValue.
        /// </summary>
        public int FromValue { get; set; }

        /// <summary>
        /// Gets or sets StepValue.
        /// </summary>
        public int StepValue { get; set; }

        /// <summary>
        /// Gets or sets ToValue.
        /// </summary>
        public int ToValue { get; set; }

        /// <summary>
        /// Gets or sets VarName.
        /// </summary>
        public string VarName { get; set; }

        #endregion

        #region Non-public Methods

        protected override bool CanChangeInlineForm(InlineFormParameters parameters)
        {
            if (Module.IsProgramSelected)
            {
                Messages.ShowMessage("NotAllowedIfModuleIsSelected");
                return false;
            }

            return true;
        }

        protected override bool CanOpenInlineForm()
        {
            if (this.Module.FoldModel.GetFoldByLineNumber(this.Module.LineCursorIsOn) != null && !this.Module.IsCursorOnClosedFold)
            {
                this.Messages.ShowMessage("NotAllowedInsideAnOpenedFold");
                return false;
            }

            if (this.Module.IsProgramSelected)
            {
                this.Messages.ShowMessage("NotAllowedIfModuleIsSelected");
                return false;
            }

            return base.CanOpenInlineForm();
        }

        protected override Control OnDisplayInlineForm(InlineFormParameters parameters, object[] transferParameters)
        {
            InitializeProperties(parameters);

            this.InlineFormGenerator.AddLabel("FOR");
            this.InlineFormGenerator.AddNameField(VarNameParamIdentifier, VarName, this.OnVarNameChanged);
            this.InlineFormGenerator.AddLabel("=");
            // The range runs from -Int32.MaxValue, so Int32.MinValue itself is rejected by these
            // fields.
            this.InlineFormGenerator.AddIntField(FromValueParamIdentifier, -Int32.MaxValue, Int32.MaxValue, FromValue, this.OnFromValueChanged);
            this.InlineFormGenerator.AddLabel("TO");
            this.InlineFormGenerator.AddIntField(ToValueParamIdentifier, -Int32.MaxValue, Int32.MaxValue, ToValue, this.OnToValueChanged);
            this.InlineFormGenerator.AddLabel("STEP");
            this.InlineFormGenerator.AddIntField(StepValueParamIdentifier, -Int32.MaxValue, Int32.MaxValue, StepValue, this.OnStepValueChanged);

            ShowSoftkeyBar();
            return InlineFormGenerator.GenerateControl(string.Empty);
        }

        private void OnStepValueChanged(ChildBase field, int oldValue, int newValue)
        {
            StepValue = newValue;
        }

        private void OnToValueChanged(ChildBase field, int oldValue, int newValue)
        {
            ToValue = newValue;
        }

        private void OnFromValueChanged(ChildBase field, int oldValue, int newValue)
        {
            FromValue = newValue;
        }

        private void OnVarNameChanged(ChildBase field, string oldValue, string newValue)
        {
            VarName = newValue;
        }

        private void InitializeProperties(InlineFormParameters parameters)
        {
            // The last argument is the default passed to ParameterHelper: an empty name, from 1,
            // to 5, step 1. An empty name later fails Validate.
            VarName = ParameterHelper.GetInitialValue<string>(VarNameParamIdentifier, parameters, this.ModuleParameters, this.GlobalCache, string.Empty);
            FromValue = ParameterHelper.GetInitialValue<int>(FromValueParamIdentifier, parameters, this.ModuleParameters, this.GlobalCache, 1);
            ToValue = ParameterHelper.GetInitialValue<int>(ToValueParamIdentifier, parameters, this.ModuleParameters, this.GlobalCache, 5);
            StepValue = ParameterHelper.GetInitialValue<int>(StepValueParamIdentifier, parameters, this.ModuleParameters, this.GlobalCache, 1);
        }

        /// <summary>
        /// Returning false keeps the form open, so the user can correct the input or dismiss the
        /// dialog.
        /// </summary>
        protected override bool CanCloseInlineForm()
        {
            if (!Validate())
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Example: VarName i with 1, 5, 1 gives "FOR i = 1 TO 5 STEP 1", the placeholder comment
        /// line, and "ENDFOR".
        /// </summary>
        private string GenerateKrl()
        {
            var sl = new StatementList();

            sl.Add(new StatementGeneral() { Stuff = "FOR " + VarName + " = " + FromValue + " TO " + ToValue + " STEP " + StepValue });
            sl.Add(new StatementGeneral() { Stuff = "   ;insert your code here" });
            sl.Add(new StatementGeneral() { Stuff = "ENDFOR" });

            return sl.ToKrl();
        }

      /// <summary>
      /// Writes the krl.
      /// </summary>
      private void WriteKrl()
      {
        var lines = this.GenerateKrl();

        // write statements

        if (this.OpenReason.OpenAction == OpenActions.OpenChangeStatement)
        {
          // Changing a statement replaces only the FOR line, so the body and ENDFOR already in the
          // program stay as they are.
          var lastline = lines.SplitLines().First();
          this.Editor.ReplaceLines(this.Module.LineCursorWasOnOpening, 1, lastline);
        }
        else if (this.Module.CursorWasOnClosedFoldOnOpening)
        {
          var insertedLine = this.Module.InsertLinesAfterCurrentFold(lines);

          // set cursor to first line after inserted code
          this.Module.LineCursorIsOn = insertedLine + 1;
        }
        else
        {
          this.Module.InsertLines(this.Module.LineCursorWasOnOpening, lines);

          // cursor after first line
          this.Module.LineCursorIsOn = this.Module.LineCursorWasOnOpening + 1;
        }

        // The declaration is added after the loop has been written, using the editor cursor that
        // the branches above have just moved.
        if (this.insertVariable)
        {
          this.InsertRuntimeVariable();
        }
      }

      private bool Validate()
      {
        this.insertVariable = false;
        // Pending input is committed first, so text typed into the focused field reaches the
        // properties before they are checked.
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

        // check if variable is defined...
        var variableExists = VariablesHelper.CheckVarExists(this.Variables, this.Editor, this.Module, VarName, out string reason);
        // The outcome of the dialog decides the result: Yes marks the variable for declaration, No
        // closes without a declaration, Cancel keeps the form open, and any other result throws.
        if (!variableExists)
        {
          var dialogResult = this.DialogAskForDeclVariable(VarName);
          switch (dialogResult)
          {
            case MessageBoxButtons.Yes:
              this.insertVariable = true;
              break;
            case MessageBoxButtons.No:
              break;
            case MessageBoxButtons.Cancel:
              return false;
            default:
              throw new NotSupportedException();
          }
        }

        return true;
      }

      private void InsertRuntimeVariable()
      {
        var lineNumberToInsert = 0;

        for (var line = this.Editor.LineCursorIsOn; line >= 0; line--)
        {
          if (this.Module.GetLine(line).ToUpper().StartsWith("DEF"))
          {
            lineNumberToInsert = line;
            break;
          }
        }

        this.Module.InsertLines(lineNumberToInsert, "DECL INT " + this.VarName);
      }

      /// <summary>
      /// Starting values for first use; InitializeProperties runs again in OnDisplayInlineForm and
      /// sets the properties from the stored parameters or its own defaults.
      /// </summary>
      protected override void OnFirstUsing()
      {
            VarName = "i";
            FromValue = 1;
            ToValue = 2;
            StepValue = 1;
        }

        protected virtual void ShowSoftkeyBar()
        {
            SoftKeyBars["Default"].Show();
        }

        /// <summary>
        /// A rejected close writes nothing, and the properties keep the user's last input.
        /// </summary>
        protected override void OnCloseInlineForm(bool accept)
        {
            if (accept)
            {
                WriteKrl();
            }
        }

        /// <summary>
        /// Asks Yes, No or Cancel about declaring varName and logs the choice as a user action
        /// before returning it unchanged; any other result throws NotSupportedException.
        /// </summary>
        internal MessageBoxButtons DialogAskForDeclVariable(string varName)
      {
            var resultVar = Messages.ShowMessageBox("BasisTech#BasisTech", "BasisTech#DialogAskForDeclVariable", MessageBoxButtons.Cancel | MessageBoxButtons.No | MessageBoxButtons.Yes, MessageBoxSymbols.Question, varName);

            switch (resultVar)
            {
                case MessageBoxButtons.Yes:
                    Messages.LogUserAction("ControlStructure#DialogAskForDeclVariable", LogSeverity.Information, varName, " --> YES");
                    return resultVar;
                case MessageBoxButtons.No:
                    Messages.LogUserAction("ControlStructure#DialogAskForDeclVariable", LogSeverity.Information, varName, " --> NO");
                    return resultVar;
                case MessageBoxButtons.Cancel:
                    Messages.LogUserAction("ControlStructure#DialogAskForDeclVariable", LogSeverity.Information, varName, " --> CANCEL");
                    return resultVar;
                default:
                    throw new NotSupportedException();
            }
        }

        #endregion
    }
}
