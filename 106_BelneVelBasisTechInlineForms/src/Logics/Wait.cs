using System.Windows.Controls;
using BelneVel.BasisTech.InlineForms.Helper;
using BelneVel.Common.Technology.InlineFormGeneration;
using BelneVel.Common.Technology.Krl;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Krl;

namespace BelneVel.BasisTech.InlineForms.Logics
{
    /// <summary>
    /// The inline form for wait statement
    /// </summary>
    public class Wait : InlineFormProviderBase
    {
        /// <summary>
        /// The name of the wait softkey bar
        /// </summary>
        private const string SoftKeyBarName = "BelneVel.BasisTech.InlineForms.Logics.Wait.Wait";

        /// <summary>
        /// The name of the command switching to the wait for statement
        /// </summary>
        private const string SwitchToWaitForName = "BelneVel.BasisTech.InlineForms.Logics.Wait.WaitFor";

        /// <summary>
        /// The name of the comment provider and of the command switching to it
        /// </summary>
        private const string SwitchToCommentName = "BelneVel.BasisTech.InlineForms.Comments.Comment";

        /// <summary>
        /// The parameter identifier of the WAIT statement
        /// </summary>
        private const string TimeParameterIdentifier = "Time";

        /// <summary>
        /// The inline form field for wait time.
        /// </summary>
        private InlineFormRealField timeField;

        /// <summary>
        /// Gets or sets the value of the wait time. Given in seconds.
        /// </summary>
        public double Time { get; set; }

        /// <summary>
        /// Checks if the fields contain valid values
        /// </summary>
        /// <returns>True if the form can be closed, else false.</returns>
        protected override bool CanCloseInlineForm()
        {
            InlineFormGenerator.UpdatePendingInputs();

            if (!InlineFormGenerator.CheckInlineformForErrorsAndWriteMessage(Messages))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets a value to determine if changes are allowed or not
        /// </summary>
        /// <param name="parameters">The inline form parameters</param>
        /// <returns>A value indicating if changes are allowed or not</returns>
        protected override bool CanDoBlockChange(InlineFormParameters parameters)
        {
            // Only a fold that carries a "Time" parameter can take part in a block change; other
            // cases go to the base rule.
            if (parameters.ContainsKey(TimeParameterIdentifier))
            {
                return true;
            }

            return base.CanDoBlockChange(parameters);
        }

        /// <summary>
        /// Checks first if another provider is open to block for opened folds. After that the Com-Interface is checked.
        /// </summary>
        /// <returns>True if the form can open, else false.</returns>
        protected override bool CanOpenInlineForm()
        {
            // A fold that holds the cursor but is not closed means the cursor is inside an
            // expanded block; only a closed fold or plain line lets the form open.
            if (Module.FoldModel.GetFoldByLineNumber(Module.LineCursorIsOn) != null && !Module.IsCursorOnClosedFold)
            {
                Messages.ShowMessage("NotAllowedInsideAnOpenedFold");
                return false;
            }

            // Another block fold is not on a unclosed fold, so we proceed with checking other conditions, for example, the COM interface.
            return base.CanOpenInlineForm();
        }

        /// <summary>
        /// Gets the changed values of the inline form (like ILF changed values)
        /// </summary>
        /// <returns>An instance of <see cref="T:BelneVel.Common.Technology.TechHandler2.InlineFormParameters"/> containing changed values</returns>
        protected override InlineFormParameters GetChangedValues()
        {
            return InlineFormGenerator.GetChangedValues();
        }

        /// <summary>
        /// Inserts the Krl statement if the accept button was clicked.
        /// </summary>
        /// <param name="accept">True if the Krl statement shall be inserted, else false.</param>
        protected override void OnCloseInlineForm(bool accept)
        {
            // The base class runs first, and the statement is written afterwards only on accept.
            base.OnCloseInlineForm(accept);
            if (accept)
            {
                var krl = GenerateKrl();
                WriteKrl(krl);
            }
        }

        /// <summary>
        /// Called when the inline form provider shall build, initialize and return the control displaying the inline form.
        /// </summary>
        /// <param name="parameters">The parameters source.</param>
        /// <param name="transferParameters">The parameters from another call.</param>
        /// <returns>A UI control displaying the inline form.</returns>
        protected override Control OnDisplayInlineForm(InlineFormParameters parameters, object[] transferParameters)
        {
            // The configured default, or 1.0 seconds, applies only when the parameters hold no
            // "Time" entry.
            Time = Configuration.GetValue("Ilf.Wait.Time", 1.0 /* sec */);

            if (parameters.ContainsKey(TimeParameterIdentifier))
            {
                // A "Time" entry from the parameters replaces the configured default.
                Time = KrlConvert.ToDouble(parameters[TimeParameterIdentifier]);
            }

            // Adding items to inline form
            InlineFormGenerator.AddLabel("WAIT ");
            // Limits the wait to 0 through 30 seconds, with the arrow step set to 0.1 seconds.
            timeField = InlineFormGenerator.AddRealField(TimeParameterIdentifier, 0, 30, Time, OnTimeFieldChanged);
            timeField.Label = "Time=";
            timeField.Step = 0.1;
            timeField.Unit = "sec";

            //Show softkey
            SoftKeyBars[SoftKeyBarName].Show();

            return InlineFormGenerator.GenerateControl(string.Empty);
        }

        /// <summary>
        /// Handles the OnTimeChanged event of the inline form field.
        /// </summary>
        /// <param name="field">The origin of the event.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        private void OnTimeFieldChanged(ChildBase field, double oldValue, double newValue)
        {
            Time = newValue;
        }

        /// <summary>
        /// Called when the handler shall do a BlockChange.
        /// </summary>
        /// <param name="changedPointParameters">The changed point parameters.</param>
        /// <param name="parametersOfMe">The parameters of me.</param>
        /// <param name="changedParameters">The changed parameters.</param>
        protected override void OnBlockChange(InlineFormParameters changedPointParameters, InlineFormParameters parametersOfMe, InlineFormParameters changedParameters)
        {
            // A changed time replaces the fold's own value; without one the stored value is used
            // again, so "Time" has to be present in parametersOfMe.
            if (changedParameters.ContainsKey(TimeParameterIdentifier))
            {
                parametersOfMe.AddOrChange(TimeParameterIdentifier, changedParameters[TimeParameterIdentifier]);
            }

            // Time is refreshed first because GenerateKrl reads it for the header, the stored
            // parameters and the WAIT SEC line.
            Time = KrlConvert.ToDouble(parametersOfMe[TimeParameterIdentifier]);

            var krl = this.GenerateKrl();
            // The whole fold is rewritten so its header, parameters and body stay in agreement.
            Module.ReplaceCurrentFold(krl);
        }

        /// <summary>
        /// Called when the provider is used for the first time; registers the commands and the softkey bar.
        /// </summary>
        protected override void OnFirstUsing()
        {
            base.OnFirstUsing();

            // The commands are registered before the softkey bar that names them in its third and
            // fourth slots.
            Commands.AddCommand(SwitchToCommentName, "BasisTech#Comment", SwitchToComment);
            Commands.AddCommand(SwitchToWaitForName, "BasisTech#SwitchToWaitFor", SwitchToWaitFor);

            SoftKeyBars.AddSoftKeyBar(SoftKeyBarName, null, null, SwitchToCommentName, SwitchToWaitForName, null);
        }

        /// <summary>
        /// Called when the parameter shall be migrated to the current provider.
        /// </summary>
        /// <param name="parameters">The parameters source.</param>
        /// <returns>The migrated parameters.</returns>
        protected override InlineFormParameters OnMigrateParameters(InlineFormParameters parameters)
        {
            InlineFormParameters migratedParameters = base.OnMigrateParameters(parameters);
            // Entry "3" of the old parameters is carried over under the lowercase key "time",
            // while the rest of this class reads "Time".
            migratedParameters.Add("IlfProvider", this.ProviderName);

            if (parameters.ContainsKey("3"))
            {
                migratedParameters.Add("time", parameters["3"]);
            }

            return migratedParameters;
        }

        /// <summary>
        /// Creates the KRL statement for the wait statement.
        /// </summary>
        /// <returns>A string with the KRL statements.</returns>
        private string GenerateKrl()
        {
            StatementList statements = new StatementList();

            // For Time 1.5 the fold header reads "WAIT Time= 1.5 sec"; the doubled braces in the
            // format string produce a literal "{PE}".
            statements.Add(new Fold { Value = string.Format("WAIT Time= {0} sec ;%{{PE}}", KrlConvert.ToString(Time)) });
            // The stored parameters sit between the start and end markers inside the fold, where a
            // later change reads them back.
            statements.Add(this.GetParameters(), "FoldParametersStart", "FoldParametersEnd");
            // The executed statement takes the same Time value as the header, so the two always
            // match.
            statements.Add(new WaitSec { Seconds = new ExpressionArithmetic(Time) });
            statements.Add(new FoldEnd());

            return statements.ToKrl();
        }

        /// <summary>
        /// Gets the parameters.
        /// </summary>
        /// <returns>The inline form parameters.</returns>
        private InlineFormParameters GetParameters()
        {
            InlineFormParameters parameters = new InlineFormParameters();
            parameters.Add("IlfProvider", this.ProviderName);
            parameters.Add(TimeParameterIdentifier, KrlConvert.ToString(Time));

            return parameters;
        }

        /// <summary>
        /// Command for switching to the wait for inline form
        /// </summary>
        /// <param name="objects">Objects</param>
        private void SwitchToWaitFor(object[] objects)
        {
            // Call another IlfProvider and pass some parameters
            string provider = "BelneVel.BasisTech.InlineForms.Logics.WaitFor";

            InlineFormParameters parameters = new InlineFormParameters();
            // The target form is opened with "Action" set to "true".
            parameters.Add("Action", "true");

            DisplayOtherProvider(provider, parameters);
        }

        /// <summary>
        /// Command for switching to the comment inline form
        /// </summary>
        /// <param name="objects">Objects</param>
        private void SwitchToComment(object[] objects)
        {
            // Call another IlfProvider and pass some parameters
            string provider = SwitchToCommentName;

            InlineFormParameters parameters = new InlineFormParameters();
            parameters.Add("Action", "true");
            DisplayOtherProvider(provider, parameters);
        }

        /// <summary>
        /// Writes the KRL instruction, distinguishes between open-author on lines
        /// with a closed fold and using the softkeys from a module which is using
        /// same fold statements.
        /// </summary>
        /// <param name="krl">The KRL instructions that shall be written.</param>
        private void WriteKrl(string krl)
        {
            if (OpenReason.OpenAction == OpenActions.CalledByOpenAfterChange)
            {
                // On a change the current fold is replaced as a whole, since the wait statement
                // spans several lines.
                Module.ReplaceCurrentFold(krl);
            }
            else if (Module.CursorWasOnClosedFoldOnOpening)
            {
                // Opened on a closed fold, the new fold goes after the existing one, and the
                // cursor is placed on the line below the returned position.
                var destinationLine = Module.InsertLinesAfterCurrentFold(krl);
                Module.LineCursorIsOn = destinationLine + 1;
            }
            else
            {
                // Inserts at the opening line and moves the cursor one line down from it.
                Module.InsertLines(Module.LineCursorWasOnOpening, krl);
                Module.LineCursorIsOn = Module.LineCursorWasOnOpening + 1;
            }
        }
    }
}
