/*
 * Defines a statement that sets one numbered output to the value of a boolean expression and
 * exposes it to a property editor. OnCreated registers the index (1 to 8192, starting at 1), the
 * expression (starting at "TRUE") and a comment. The typed properties and ToString read those
 * stored values by name. GetProperties validates edits and adds action-configuration and
 * signal-info entries that are rebuilt whenever the index changes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.Properties;
using LanviTix.Programming.Statements.PropertyEditor;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Properties;
using TelveVo.Create3D;

namespace LanviTix.Programming.Statements
{
    /// <summary>
    /// LanviTix.Programming.Statement that represents a LANDALIA.SIM instruction of changing 
    /// the value of an output ($OUT variable).
    /// </summary>
    [PythonIdentifier("SetOutput", "SetOut", "SetBin")]
    public class SetOutputStatement : LanviTixStatement, ICustomIcon, IPropertyProvider
    {
        #region Implementation of ICustomIcon

        /// <see cref="ICustomIcon.IconName" />
        public string IconName => IconNames.SetOutputStatementIcon;

        #endregion

        /// <summary>
        /// Gets the properties of the statement that are shown in the property editor view.
        /// </summary>
        /// <returns>Properties of the statement.</returns>
        public IEnumerable<IPropertyDescriptor> GetProperties()
        {
            // The method is an iterator, so it yields nothing when the statement has no
            // OutputIndex property, for example before OnCreated has registered it.
            if (GetProperty("OutputIndex") != null)
            {
                    var outputIndexProperty = PropertySetup.For(GetProperty("OutputIndex"))
                                                            .AddValidation(ValidateOutputIndex)
                                                            .WithDisplayName(Resources.OutputIndexDisplayName);
                    yield return outputIndexProperty;

                    // The TRUE/FALSE suggestions only help with typing; any text is accepted as
                    // long as the boolean-expression check passes.
                    yield return PropertySetup.For(GetProperty("Expression"))
                                              .WithDisplayName(Resources.ExpressionDisplayName)
                                              .SetAutoCompletionItems(new[] { "TRUE", "FALSE" })
                                              .AddValidation(value => StatementModelExtensions.ValidateBooleanExpression(this, (string)value));

                    yield return PropertySetup.For(GetProperty("Comment"))
                                              .WithDisplayName(Resources.CommentDisplayName);

                    // This is built for the index in effect when the list is enumerated. A null
                    // result means no configuration exists for that index, and then neither the
                    // entry nor its refresh handler is added in this enumeration.
                    var actionConfig = ActionConfiguration.CreateActionConfiguration(this, (int)outputIndexProperty.Value);
                    if (actionConfig != null)
                    {
                        var actionConfigProperty = PropertySetup.For("ActionConfig", actionConfig);
                        // Replaces the entry's value with a configuration rebuilt for the new
                        // index, so changing the index from 3 to 7 recomputes it for output 7.
                        outputIndexProperty.OnPropertyValueChanged(() => actionConfigProperty.Value =
                            ActionConfiguration.CreateActionConfiguration(this, (int)outputIndexProperty.Value));
                        yield return actionConfigProperty;
                    }

                    // Follows the same pattern as the action configuration: the entry is present
                    // only when signal info exists for the starting index, and then it stays in
                    // step with index edits.
                    var signalInfo = OutputSignalInfo.CreateOutputSignalInfo(this, (int)outputIndexProperty.Value);
                    if (signalInfo != null)
                    {
                        var signalInfoProperty = PropertySetup.For("OutputSignalInfo", signalInfo);
                        outputIndexProperty.OnPropertyValueChanged(() => signalInfoProperty.Value =
                            OutputSignalInfo.CreateOutputSignalInfo(this, (int)outputIndexProperty.Value));
                        yield return signalInfoProperty;
                    }
            }
        }

        /// <summary>
        /// Gets or sets the PLC output index.
        /// Range 1 - 8192.
        /// </summary>
        public int OutputIndex
        {
            get => this.GetPropertyValue("OutputIndex", 1);
            set => this.SetPropertyValue("OutputIndex", value);
        }

        /// <summary>
        /// Gets or sets the expression for the output value.
        /// </summary>
        public string Expression
        {
            get => this.GetPropertyValue("Expression", string.Empty);
            set => this.SetPropertyValue("Expression", value);
        }

        /// <see cref="Statement.ToString" />        
        public override string ToString() => $"$OUT[{OutputIndex}]={Expression}";

        /// <see cref="Statement.OnCreated" />
        protected override void OnCreated()
        {
            // The restricted bounds match the 1 to 8192 range that ValidateOutputIndex checks in
            // the editor.
            var outputIndexProperty = CreateProperty(typeof(int), PropertyConstraintType.Restricted, "OutputIndex");
            outputIndexProperty.Value = 1;
            outputIndexProperty.AllowedMinimum = 1;
            outputIndexProperty.AllowedMaximum = 8192;

            this.CreateProperty("Expression", "TRUE");
            this.CreateComment();

            Name = Resources.SetOutputStatement;
            base.OnCreated();
        }

        private static string ValidateOutputIndex(object arg)
        {
            // Converting through an invariant string accepts a boxed int or numeric text alike. A
            // null argument becomes an empty string, which fails parsing and yields the error
            // message.
            var outputIndex = Convert.ToString(arg, CultureInfo.InvariantCulture);
            if (!int.TryParse(outputIndex, out var outputIndexNumber))
            { return Resources.InvalidOutputIndex; }

            // Returns null for a valid index and the error text otherwise; for example, 1 and 8192
            // pass while 0 and 8193 are rejected.
            return ((outputIndexNumber <= 8192) && 
                    (outputIndexNumber >= 1)) ? null : Resources.InvalidOutputIndex;
        }
    }
}
