using System.Collections.Generic;
using System.Windows.Controls;
using BelneVel.BasisTech.InlineForms.Helper;
using BelneVel.Common.Technology.InlineFormGeneration;
using BelneVel.Common.Technology.Krl;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Krl;

namespace BelneVel.BasisTech.InlineForms.Logics
{
    /// <summary>
    /// The inline form for a timer statement
    /// </summary>
    public class Timer : InlineFormProviderBase
    {
        /// <summary>
        /// The inline form field for the timer action
        /// </summary>
        private InlineFormListField timerActionField;

        /// <summary>
        /// The inline form label for the value
        /// </summary>
        private InlineFormLabel labelValueField;

        /// <summary>
        /// The inline form field for the timer value
        /// </summary>
        private InlineFormIntField timerValueField;

        /// <summary>
        /// The inline form label for the value unit.
        /// According to the type of the timer action the value is in MS
        /// </summary>
        private InlineFormLabel labelUnitField;

        /// <summary>
        /// Gets the number of the timer. This is read from the inline form control.
        /// </summary>
        public int TimerNumber { get; private set; }

        /// <summary>
        /// Gets the value of the timer between -100000 and -1 milliseconds. This is read from the inline form control.
        /// </summary>
        public int TimerValue { get; private set; }

        /// <summary>
        /// Gets the action for the timer
        /// </summary>
        public string TimerAction { get; private set; }

        /// <summary>
        /// Checks first if another provider is open to block for opened folds. After that the Com-Interface is checked.
        /// </summary>
        /// <returns>True if the form can open, else false.</returns>
        protected override bool CanOpenInlineForm()
        {
            // A fold that holds the cursor but is not closed means the cursor sits inside an
            // expanded block, where inserting a statement would split it; a closed fold or no fold
            // at all lets the form open.
            if (Module.FoldModel.GetFoldByLineNumber(Module.LineCursorIsOn) != null && !Module.IsCursorOnClosedFold)
            {
                Messages.ShowMessage("NotAllowedInsideAnOpenedFold");
                return false; ;
            }

            return base.CanOpenInlineForm();
        }

        /// <summary>
        /// Called when the inline form provider shall build, initialize and return the control displaying the inline form.
        /// </summary>
        /// <param name="parameters">The parameters source.</param>
        /// <param name="transferParameters">The parameters from another call.</param>
        /// <returns>A UI control displaying the inline form.</returns>
        protected override Control OnDisplayInlineForm(InlineFormParameters parameters, object[] transferParameters)
        {
            InitializeProperties(parameters);

            InlineFormGenerator.AddLabel("Timer");
            InlineFormGenerator.AddLabel(" Number:");
            InlineFormGenerator.AddIntField("TimerNumber", 1, 64, TimerNumber, OnTimerNumberChanged);

            labelValueField = InlineFormGenerator.AddLabel("Value:");

            //Condition for comefrom TimerAction
            if (OpenReason.OpenAction == OpenActions.CalledByOpenAfterChange && TimerAction == "#TimeOut")
            {
                labelValueField.IsVisible = true;
            }
            else
            {
                labelValueField.IsVisible = false;
            }

            // The range -100000 to -1 keeps the timeout value negative, matching the check in
            // Validate.
            timerValueField = InlineFormGenerator.AddIntField("TimerValue", -100000, -1, TimerValue, OnTimerValueChanged);

            //Condition for comefrom TimerAction
            if (OpenReason.OpenAction == OpenActions.CalledByOpenAfterChange && TimerAction == "#TimeOut")
            {
                timerValueField.IsVisible = true;
            }
            else
            {
                timerValueField.IsVisible = false;
            }

            labelUnitField = InlineFormGenerator.AddLabel("[ms]");

            //Condition for comefrom TimerAction
            if (OpenReason.OpenAction == OpenActions.CalledByOpenAfterChange && TimerAction == "#TimeOut")
            {
                labelUnitField.IsVisible = true;
            }
            else
            {
                labelUnitField.IsVisible = false;
            }

            InlineFormGenerator.AddLabel(" Action:");
            // The keys are the values written into the statement; the right-hand texts are what
            // the list shows.
            timerActionField = InlineFormGenerator.AddListField("TimerAction", actionDictionary, OnTimerActionChanged);
            timerActionField.Value = TimerAction;

            ShowSoftkeyBar();
            return InlineFormGenerator.GenerateControl(string.Empty);
        }

        /// <summary>
        /// Called when the value of the ActionField of the inline form was changed.
        /// </summary>
        /// <param name="field">The inline form field </param>
        /// <param name="oldValue">The old value of the field</param>
        /// <param name="newValue">The new value of the field</param>
        private void OnTimerActionChanged(ChildBase field, string oldValue, string newValue)
        {
            TimerAction = newValue;
            // Any action other than a timeout hides the value, label and unit together so they
            // never show apart.
            if (newValue == "#TimeOut")
            {
                labelValueField.IsVisible = true;
                timerValueField.IsVisible = true;
                labelUnitField.IsVisible = true;
            }
            else
            {
                labelValueField.IsVisible = false;
                timerValueField.IsVisible = false;
                labelUnitField.IsVisible = false;
            }
        }

        /// <summary>
        /// Called when the value of the TimerValue of the inline form was changed.
        /// </summary>
        /// <param name="field">The inline form field </param>
        /// <param name="oldValue">The old value of the field</param>
        /// <param name="newValue">The new value of the field</param>
        private void OnTimerValueChanged(ChildBase field, int oldValue, int newValue)
        {
            TimerValue = newValue;
        }

        /// <summary>
        /// Called when the value of the TimerNumber of the inline form was changed.
        /// </summary>
        /// <param name="field">The inline form field </param>
        /// <param name="oldValue">The old value of the field</param>
        /// <param name="newValue">The new value of the field</param>
        private void OnTimerNumberChanged(ChildBase field, int oldValue, int newValue)
        {
            TimerNumber = newValue;
        }

        /// <summary>
        /// Initializes  TimerAction, TimerNumber and TimerValue
        /// </summary>
        /// <param name="parameters">The inline form parameters</param>
        private void InitializeProperties(InlineFormParameters parameters)
        {
            // The fallbacks 0, -1 and "#TimerStart" match OnFirstUsing; 0 makes Validate refuse to
            // close until a number is chosen.
            TimerNumber = ParameterHelper.GetInitialValue("BelneVel.BasisTech.InlineForms.Logics.Timer.Index", parameters, ModuleParameters, GlobalCache, 0);
            TimerValue = ParameterHelper.GetInitialValue("BelneVel.BasisTech.InlineForms.Logics.Timer.Value", parameters, ModuleParameters, GlobalCache, -1);
            TimerAction = ParameterHelper.GetInitialValue("BelneVel.BasisTech.InlineForms.Logics.Timer.Action", parameters, ModuleParameters, GlobalCache, "#TimerStart");
        }

        /// <summary>
        /// Adds the softkey bar of the timer.
        /// </summary>
        /// <param name="commands">The commands</param>
        /// <param name="softKeyBars">The softkeybar</param>
        private void InitializeSoftKeyBars(CommandProvider commands, SoftKeyBarProvider softKeyBars)
        {
            // The bar has no command in any slot, so it only marks the timer form as active.
            softKeyBars.AddSoftKeyBar(SoftKeyBarTimer, null, null, null, null, null);
            SoftKeyBars = softKeyBars;
        }

        private Dictionary<string, string> actionDictionary = new Dictionary<string, string>
        {
            { "#TimerStart", "ON" },
            { "#TimerStop", "OFF" },
            { "#TimeOut", "TIMEOUT" },
        };

        /// <summary>
        /// Checks if the fields contain valid values
        /// </summary>
        /// <returns>Returns true if the form can be closed, else false.</returns>
        protected override bool CanCloseInlineForm()
        {
            if (!Validate())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Generates the KRL statement which shall be inserted.
        /// </summary>
        /// <returns>A string with the KRL statement.</returns>
        private string GenerateKrl()
        {
            StatementList statements = new StatementList();
            // Yields e.g. "TimerAction(#TimeOut, 3, -500)" for timer 3 with a 500 ms timeout; the
            // value is written for every action, so ON and OFF carry the last entered value too,
            // -1 by default.
            statements.Add(new StatementGeneral { Stuff = "TimerAction(" + TimerAction + ", " + TimerNumber + ", " + TimerValue + ")" });
            return statements.ToKrl();
        }

        /// <summary>
        /// Writes the KRL statement to the position where the inline form was opened.
        /// </summary>
        /// <remarks>
        /// Distinguishes cases of statement blocks with variable lines and these with a closed fold.
        /// </remarks>
        private void WriteKrl()
        {
            string krlBlockLines = GenerateKrl();
            if (OpenReason.OpenAction == OpenActions.CalledByOpenAfterChange)
            {
                // On a change, exactly one line at the opening position is overwritten, because
                // the timer statement is a single line and not a fold.
                Editor.ReplaceLines(Module.LineCursorWasOnOpening, 1, krlBlockLines);
            }
            else if (Module.CursorWasOnClosedFoldOnOpening)
            {
                // When opened on a closed fold, the statement goes after the whole fold so the
                // block stays intact, and the cursor moves to the line below the inserted one.
                var destinationLine = Module.InsertLinesAfterCurrentFold(krlBlockLines);
                Module.LineCursorIsOn = destinationLine + 1;
            }
            else
            {
                // Inserts at the opening line and then moves the cursor one line down, so it sits
                // below the inserted single line.
                Module.InsertLines(Module.LineCursorWasOnOpening, krlBlockLines);
                Module.LineCursorIsOn = Module.LineCursorWasOnOpening + 1;
            }
        }

        /// <summary>
        /// Validates the values entered in the inline form and editor.
        /// </summary>
        /// <returns>True if the values are valid, else false.</returns>
        private bool Validate()
        {
            // Pending edits are pushed into the properties through the change handlers before they
            // are checked.
            InlineFormGenerator.UpdatePendingInputs();

            if (!InlineFormGenerator.CheckInlineformForErrorsAndWriteMessage(Messages))
            {
                return false;
            }

            // Zero is the default from InitializeProperties and OnFirstUsing and lies outside the
            // field range 1 to 64, so it means no number was chosen yet.
            if (TimerNumber == 0)
            {
                Messages.ShowMessage("TimerNumberZeroNotAllowed");
                return false;
            }
            else if (TimerValue > 0 && TimerAction == "#TimeOut")
            {
                Messages.ShowMessage("TimerValueMustBeNegative");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Called when the provider is used for the first time.
        /// </summary>
        protected override void OnFirstUsing()
        {
            // Resets to the same defaults InitializeProperties falls back on.
            TimerNumber = 0;
            TimerValue = -1;
            TimerAction = "#TimerStart";
            InitializeSoftKeyBars(Commands, SoftKeyBars);
        }

        /// <summary>
        /// Called when the provider is used for the first time.
        /// </summary>
        protected virtual void FirstUsing()
        {
        }

        /// <summary>
        /// Show softkeybar
        /// </summary>
        protected virtual void ShowSoftkeyBar()
        {
            SoftKeyBars[SoftKeyBarTimer].Show();
        }

        /// <summary>
        /// Inserts the Krl statement if the accept button was clicked.
        /// </summary>
        /// <param name="accept">True if the Krl statement shall be inserted, else false.</param>
        protected override void OnCloseInlineForm(bool accept)
        {
            if (accept)
            {
                WriteKrl();
            }
        }

        /// <summary>
        /// The name of the timer softkey bar
        /// </summary>
        private static readonly string SoftKeyBarTimer = "BelneVel.BasisTech.InlineForms.Logics.Timer.SKBFor";
    }
}
