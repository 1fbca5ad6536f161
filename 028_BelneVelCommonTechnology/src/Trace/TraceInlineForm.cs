using BelneVel.Common.Technology.InlineFormGeneration;
using System.IO;

namespace BelneVel.Common.Technology.Trace
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Controls;

    using BelneVel.Common.Technology.Commands;
    using BelneVel.Common.Technology.Commands.Contracts;
    using static BelneVel.Common.Technology.Commands.Extensions;
    using BelneVel.Common.Technology.MovementBasics;
    using BelneVel.Common.Technology.TechHandler2;

    /// <summary>
    ///     Inline provider for the trace motion command.
    /// </summary>
    public class TraceInlineForm : InlineFormProviderBase
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the trace def.
        /// </summary>
        /// <value>
        /// The trace def.
        /// </value>
        public string TraceDef { get; set; }

        /// <summary>
        /// Gets or sets the trace def entries.
        /// </summary>
        /// <value>
        /// The trace def entries.
        /// </value>
        public Dictionary<string, string> TraceDefinitions { get; set; }

        /// <summary>
        /// Gets or sets the trace iterations.
        /// </summary>
        /// <value>
        /// The trace iterations.
        /// </value>
        public int TraceIterations { get; set; }

        /// <summary>
        /// Gets or sets the name of the trace.
        /// </summary>
        /// <value>
        /// The name of the trace.
        /// </value>
        public string TraceName { get; set; }

        /// <summary>
        /// Gets or sets the type of the trace.
        /// </summary>
        /// <value>
        /// The type of the trace.
        /// </value>
        public string TraceType { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Determines whether [can close inline form].
        /// </summary>
        /// <returns>
        /// <c>true</c> if [can close inline form] [the specified accept]; otherwise,
        /// <c>false</c> .
        /// </returns>
        protected internal override bool CanCloseInlineForm()
        {
            // Field validation errors are reported first. Only when these pass are the
            // trace-specific rules checked.
            if (!InlineFormGenerator.CheckInlineformForErrorsAndWriteMessage(this.Messages))
            {
                return false;
            }

            // A name is required only while tracing is switched ON. With OFF, an empty name is
            // accepted. Trim throws if TraceName is null.
            if (string.IsNullOrEmpty(this.TraceName.Trim()) && this.TraceType == "ON")
            {
                this.Messages.ShowMessageFromModule("TechHandler", "TraceNameMustNotBeEmpty");
                return false;
            }

            return base.CanCloseInlineForm();
        }

        /// <summary>
        /// Determines whether external insertion of code is allowed at given position.
        /// </summary>
        /// <param name="providerName">Name of the provider.</param>
        /// <param name="parameters">The current inline form parameters.</param>
        /// <param name="foldStartLineNumber">The fold start line number.</param>
        /// <returns>
        ///   <c>true</c> if external inline form insert code is allowed to this position; otherwise, <c>false</c>.
        /// </returns>
        protected internal override bool CanExternalInlineFormInsertCode(string providerName, InlineFormParameters parameters, int foldStartLineNumber)
        {
            // Another inline form may insert code only when the cursor sits on the start line of
            // this fold and the fold is closed. Otherwise a message is shown and insertion is
            // refused.
            if (this.Module.LineCursorIsOn == foldStartLineNumber && this.Module.IsCursorOnClosedFold)
            {
                return true;
            }

            new MessageHelper(this.TechHandlerMessages).MsgNoOtherIlfAllowedInside("Trace");
            return false;
        }

        /// <summary>
        ///     Gets the initial Value from parameters. When no match is in parameters: Module.Parameters are checked.
        ///     When no match is in Module.Parameters: GlobalCache will be checked.
        ///     When no match is in GlobalCache: defaultValue will be used.
        /// </summary>
        /// <typeparam name="T">Type of the expected return.</typeparam>
        /// <param name="parameterIdentifier"> The parameter identifier. </param>
        /// <param name="parameters"> The Inline Form parameters. </param>
        /// <param name="defaultValue"> The Default Value. </param>
        /// <returns> The initial Value from parameters. </returns>
        protected internal T GetInitialValue<T>(string parameterIdentifier, InlineFormParameters parameters, T defaultValue)
        {
            // Lookup order is: the passed parameters, then the module parameters, then the global
            // cache, then the default. The first match wins.
            if (parameters != null && parameters.ContainsKey(parameterIdentifier))
            {
                // Text values go through ConvertTo, so T must be int, double, bool or string.
                return parameters[parameterIdentifier].ConvertTo<T>();
            }

            if (this.ModuleParameters.ContainsKey(parameterIdentifier))
            {
                return this.ModuleParameters[parameterIdentifier].ConvertTo<T>();
            }

            if (this.GlobalCache.ContainsKey(parameterIdentifier))
            {
                // The global cache stores typed objects, so here no string conversion takes place.
                return this.GlobalCache.GetValue<T>(parameterIdentifier);
            }

            return defaultValue;
        }

        /// <summary>
        /// Called when this inline form instance should be closed.
        /// </summary>
        /// <param name="accept">
        ///     Indicates if open inline form instance was accepted.
        /// </param>
        /// <remarks>
        /// This provider writes SRC code.
        /// </remarks>
        protected internal override void OnCloseInlineForm(bool accept)
        {
            // A cancelled form writes nothing.
            if (accept)
            {
                // Speichere Werte in GlobalCache
                if (this.TraceType == "ON")
                {
                    // Values are cached only for ON, so the next ON form opens with these values.
                    // OFF leaves the earlier values in place.
                    this.SaveValueToGlobalCacheAndModulParameters("Landalia.TraceDefinition", this.TraceDef);
                    this.SaveValueToGlobalCacheAndModulParameters("Landalia.TraceName", this.TraceName);
                    this.SaveValueToGlobalCacheAndModulParameters("Landalia.TraceIterations", this.TraceIterations);

                    // This runs after saving, and it uses the accepted name and iteration count.
                    this.ResetTraceRunTime();
                }

                // Code is written for both ON and OFF.
                this.WriteSrc();
            }
        }

        /// <summary>
        ///     Called when a inline form should be created and displayed.
        /// </summary>
        /// <param name="parameters">
        ///     Optional restore parameters.
        /// </param>
        /// <param name="transferParameters"> The transfer Parameters. </param>
        /// <returns>
        ///     The inline form control that should be displayed (or null to close the InlineForm).
        /// </returns>
        protected internal override Control OnDisplayInlineForm(InlineFormParameters parameters, object[] transferParameters)
        {
            this.SoftKeyBars?["Default"]
                .Show();

            // Initialise must run before BuildInlineForm, because the fields take their start
            // values from these properties.
            this.Initialise(parameters);
            this.BuildInlineForm();

            var control = this.InlineFormGenerator.GenerateControl("TRACE");
            return control;
        }

        /// <summary>
        ///     Builds the inline form.
        /// </summary>
        private void BuildInlineForm()
        {
            // Key and display text are the same, so the selected value can be compared directly
            // against "ON".
            var dictionary = new Dictionary<string, string>()
                                 {
                                     { "ON", "ON" }, 
                                     { "OFF", "OFF" }
                                 };

            this.InlineFormGenerator.AddListField(InlineFormCommandKey, dictionary, this.OnTraceTypeChanged).Value =
                this.TraceType;

            var inlineFormListField = this.InlineFormGenerator.AddListField(
                "Landalia.TraceDefinition",
                this.TraceDefinitions,
                this.OnTraceDefChanged);
            inlineFormListField.Label = "Def=";
            inlineFormListField.Value = this.TraceDef;
            inlineFormListField.IsVisible = this.TraceType == "ON";

            var inlineFormTextField = this.InlineFormGenerator.AddTextField(
                "Landalia.TraceName",
                this.TraceName,
                this.OnTraceNameChanged);
            inlineFormTextField.Label = "Name=";
            // This pattern rejects empty and whitespace-only names.
            inlineFormTextField.InputPattern = @"^(?!\s*$).+";
            inlineFormTextField.MaxLength = 62;
            inlineFormTextField.IsVisible = this.TraceType == "ON";

            // Iterations may range from 1 to 20.
            var inlineFormIntField = this.InlineFormGenerator.AddIntField(
                "Landalia.TraceIterations",
                1,
                20,
                this.TraceIterations,
                this.OnIterationsChanged);
            inlineFormIntField.Label = "Iterations=";
            inlineFormIntField.IsVisible = this.TraceType == "ON";
        }

        /// <summary>
        ///     Generates the code.
        /// </summary>
        /// <returns>
        ///     The code
        /// </returns>
        private string GenerateCode()
        {
            var command = new TraceCommand();

            var parameters = command.Parameters.GetDefaultParameters();
            parameters.SetParameterValue("TraceType", this.TraceType);
            parameters.SetParameterValue("TraceDefinition", this.TraceDef);
            parameters.SetParameterValue("TraceName", this.TraceName);
            parameters.SetParameterValue("Iterations", this.TraceIterations);

            return command.GenerateCode(parameters).Code;
        }

        /// <summary>
        /// Initializes the specified parameters.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        private void Initialise(InlineFormParameters parameters)
        {
            // Definitions are read first because the default TraceDef is the first key. An empty
            // dictionary makes that default null.
            this.ReadTraceDefinitions();

            // A trace type restored from parameters takes priority over the provider command.
            if (parameters != null && parameters.ContainsKey(InlineFormCommandKey))
            {
                this.TraceType = parameters[InlineFormCommandKey];
            }
            else
            {
                this.TraceType = this.ProviderCommand;
            }

            this.TraceDef = this.GetInitialValue(
                "Landalia.TraceDefinition",
                parameters,
                this.TraceDefinitions.FirstOrDefault().Key);

            this.TraceName = this.GetInitialValue("Landalia.TraceName", parameters, string.Empty);
            this.TraceIterations = this.GetInitialValue("Landalia.TraceIterations", parameters, 1);
        }

        /// <summary>
        /// Called when [iterations changed].
        /// </summary>
        /// <param name="field">The sender field.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        private void OnIterationsChanged(ChildBase field, int oldValue, int newValue)
        {
            this.TraceIterations = newValue;
        }

        /// <summary>
        /// Called when [trace def changed].
        /// </summary>
        /// <param name="field">The sender field.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        private void OnTraceDefChanged(ChildBase field, string oldValue, string newValue)
        {
            this.TraceDef = newValue;
        }

        /// <summary>
        /// Called when the Trace Name has changed.
        /// </summary>
        /// <param name="field">The sender field.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        private void OnTraceNameChanged(ChildBase field, string oldValue, string newValue)
        {
            this.TraceName = newValue;
        }

        /// <summary>
        ///     Called when the trace type changes.
        /// </summary>
        /// <param name="field">The sender field.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        private void OnTraceTypeChanged(ChildBase field, string oldValue, string newValue)
        {
            // The other fields are only relevant for ON, so they are hidden for OFF and the form
            // is redrawn.
            var isTraceOn = newValue == "ON";

            this.TraceType = newValue;
            this.InlineFormGenerator.GetChildByKey("Landalia.TraceDefinition").IsVisible = isTraceOn;
            this.InlineFormGenerator.GetChildByKey("Landalia.TraceName").IsVisible = isTraceOn;
            this.InlineFormGenerator.GetChildByKey("Landalia.TraceIterations").IsVisible = isTraceOn;

            this.InlineFormGenerator.RefreshInlineForm();
        }

        /// <summary>
        /// Reads the trace definitions files and puts Filenames (with out extension) into dictionary.
        /// </summary>
        private void ReadTraceDefinitions()
        {
            var filenames = GetTraceFiles();
            this.TraceDefinitions = new Dictionary<string, string>();

            foreach (var filename in filenames)
            {
                var name = Path.GetFileNameWithoutExtension(filename);
                // Empty names and duplicates are skipped so that Add does not throw.
                if (!string.IsNullOrEmpty(name) && !this.TraceDefinitions.ContainsKey(name))
                {
                    this.TraceDefinitions.Add(name, name);
                }
            }
        }

        /// <summary>
        /// Gets the trace files.
        /// </summary>
        /// <returns>Filenames of the trace definition files.</returns>
        private static string[] GetTraceFiles()
        {
            const string TraceDefFolder = "C:\\KRC\\ROBOTER\\TRACE";
            if (!Directory.Exists(TraceDefFolder))
            {
                // If the folder is missing, a fixed list is used so the definition list is never
                // empty.
                return new[] { "Tracedef.xml", "Tracedef_All.xml", "Tracedef_AT_BrakeTest.xml" };
            }

            // Only *.xml files directly in the folder are listed; subfolders are ignored.
            var files = Directory.GetFiles(TraceDefFolder, "*.xml", SearchOption.TopDirectoryOnly);
            return files;
        }

        /// <summary>
        /// Resets the trace run time.
        /// </summary>
        private void ResetTraceRunTime()
        {
            var found = false;
            // There are ten cache slots, numbered 1 to 10. A slot already holding this name is
            // reused. Otherwise the first blank slot is claimed.
            for (var i = 1; i <= 10; i++)
            {
                var v = this.Variables.GetVariable<string>($"TRACE_CACHE[{i}].NAME[]");
                // Controller string values are read with their quotes, so the name is compared in
                // quoted form.
                if (v == "\"" + this.TraceName + "\"")
                {
                    found = true;
                    this.Variables.SetVariable($"TRACE_CACHE[{i}].ACT_ITER", 0);
                    this.Variables.SetVariable($"TRACE_CACHE[{i}].MAX_ITER", this.TraceIterations);

                    break;
                }

                // A blank slot reads as a quoted single space.
                if (v == "\" \"")
                {
                    found = true;
                    // The slot's name is cleared before writing, so no characters from an older,
                    // longer name remain.
                    this.Variables.GetBoolVariable($"STRCLEAR(TRACE_CACHE[{i}].NAME[])");
                    this.Variables.SetVariable($"TRACE_CACHE[{i}].NAME[]", "\"" + this.TraceName + "\"");
                    this.Variables.SetVariable($"TRACE_CACHE[{i}].ACT_ITER", 0);
                    this.Variables.SetVariable($"TRACE_CACHE[{i}].MAX_ITER", this.TraceIterations);
                    break;
                }
            }

            // If all ten slots hold other names, the slot at TraceOverflowIndex is overwritten and
            // the index advances in a round-robin cycle.
            if (!found)
            {
                var overflowIndex = this.Variables.GetIntVariable("TraceOverflowIndex");

                this.Variables.GetBoolVariable($"STRCLEAR(TRACE_CACHE[{overflowIndex}].NAME[])");
                this.Variables.SetVariable($"TRACE_CACHE[{overflowIndex}].NAME[]", "\"" + this.TraceName + "\"");
                this.Variables.SetVariable($"TRACE_CACHE[{overflowIndex}].ACT_ITER", 0);
                this.Variables.SetVariable($"TRACE_CACHE[{overflowIndex}].MAX_ITER", this.TraceIterations);

                const int StartIndex = 1;
                const int EndIndex = 10;

                // The index wraps around. For example 10 becomes 1 and 4 becomes 5.
                var nextTraceOverflowIndex = overflowIndex + 1 > EndIndex ? StartIndex : overflowIndex + 1;

                this.Variables.SetVariable("TraceOverflowIndex", nextTraceOverflowIndex);
            }
        }

        /// <summary>
        /// Saves the value to global cache and modul parameters.
        /// </summary>
        /// <param name="parameterIdentifier">The parameter identifier.</param>
        /// <param name="value">The value.</param>
        private void SaveValueToGlobalCacheAndModulParameters(string parameterIdentifier, object value)
        {
            // The cache keeps the typed value. The module parameters keep an invariant-culture
            // string that GetInitialValue parses back.
            this.GlobalCache.AddOrChange(parameterIdentifier, value);
            this.ModuleParameters.AddOrChange(parameterIdentifier, Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        /// <summary>
        ///     Writes the src.
        /// </summary>
        private void WriteSrc()
        {
            var toInsert = this.GenerateCode();

            // Change replaces the fold. A cursor on a closed fold inserts after that fold. Any
            // other case inserts at the line where the form was opened.
            if (this.OpenReason.OpenAction == OpenActions.Change)
            {
                // Current fold must be replaced with new source.
                this.Module.ReplaceCurrentTopLevelFold(toInsert);
            }
            else if (this.Module.CursorWasOnClosedFoldOnOpening)
            {
                // Inline form should be inserted after closed current fold.
                var insertedLineNumberAfterCurrentFold = this.Module.InsertLinesAfterCurrentFold(toInsert);

                // The cursor is placed on the line after the inserted code.
                this.Module.LineCursorIsOn = insertedLineNumberAfterCurrentFold + 1;
            }
            else
            {
                // Inline form is inserted at current cursor position.
                this.Module.InsertLines(this.Module.LineCursorWasOnOpening, toInsert);
                this.Module.LineCursorIsOn = this.Module.LineCursorWasOnOpening + 1;
            }
        }

        #endregion
    }
}
