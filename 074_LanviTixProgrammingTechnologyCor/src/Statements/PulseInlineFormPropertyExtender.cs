/*
 * Gives statements whose inline form is a PulseInlineForm the same two added property box entries,
 * an action configuration and an output signal info, derived from the statement's output number.
 * One PulsePropertyData per statement is kept in a dictionary. A new Extend for the same statement
 * disposes and replaces the old data, and the property box's dispose callback releases it. The
 * number is read from IoNumber when UseInlineForm is set, or is otherwise parsed out of an
 * IoExpression written as $OUT[n]. Both entries are recomputed whenever one of those three
 * properties changes, and an entry without a value is hidden.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using LanviTix.Programming.Statements.PropertyEditor;
using LanviTix.Programming.TechnologyCore.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Properties;
using Landalia.TechnologyCore.InlineForms;
using TelveVo.Create3D;

namespace LanviTix.Programming.TechnologyCore.Statements
{
    /// <summary>
    /// A property extender for <see cref="PulseInlineForm"/> objects.
    /// </summary>
    [Export(typeof(IPropertyExtender))]
    public class PulseInlineFormPropertyExtender : IPropertyExtender
    {
        /// <summary>
        /// Contains the signal extender properties of the statement
        /// </summary>
        private readonly Dictionary<InlineFormStatement, PulsePropertyData> actionConfigurations = new Dictionary<InlineFormStatement, PulsePropertyData>();

        /// <inheritdoc />
        public int Priority { get; } = 1000;

        /// <inheritdoc />
        public bool CanHandle(object selectedObject)
        {
            return selectedObject is InlineFormStatement inlineFormStatement
                   && inlineFormStatement.InlineForm is PulseInlineForm;
        }

        /// <inheritdoc />
        public void Extend(object selectedObject, IExtendablePropertyBox propertyBox)
        {
            // Performs the same test as CanHandle, so Extend does nothing for other selections
            // even if it is called directly.
            if (selectedObject is InlineFormStatement inlineFormStatement
                && inlineFormStatement.InlineForm is PulseInlineForm)
            {
                CreatePropertyData(propertyBox, inlineFormStatement);
            }
        }

        private void CreatePropertyData(IExtendablePropertyBox propertyBox, InlineFormStatement statement)
        {
            if (propertyBox == null)
            {
                throw new ArgumentNullException(nameof(propertyBox));
            }

            if (statement == null)
            {
                throw new ArgumentNullException(nameof(statement));
            }

            // Disposing the previous data before replacing it keeps only one PropertyMonitor
            // subscribed per statement.
            if (actionConfigurations.TryGetValue(statement, out PulsePropertyData existingproperties))
            {
                existingproperties.Dispose();
                actionConfigurations.Remove(statement);
            }

            PulsePropertyData shiftTrigger = new PulsePropertyData(statement, propertyBox);
            actionConfigurations[statement] = shiftTrigger;
            // The identity check matters once a second box has re-extended the same statement: the
            // first box's callback then finds a different instance and leaves the newer data
            // alone.
            propertyBox.RegisterDisposeCallback(() =>
            {
                if (actionConfigurations.TryGetValue(statement, out PulsePropertyData current) && current == shiftTrigger)
                {
                    OnPropertyBoxDisposed(statement);
                }
            });
        }

        private void OnPropertyBoxDisposed(InlineFormStatement inlineFormStatement)
        {
            // Dispose comes before Remove, so the monitor is unsubscribed before the dictionary
            // loses its only reference to the data.
            if (actionConfigurations.TryGetValue(inlineFormStatement, out PulsePropertyData extension))
            {
                extension.Dispose();
                actionConfigurations.Remove(inlineFormStatement);
            }
        }

        /// <summary>
        /// Contains the Signal Extender Property
        /// </summary>
        /// <remarks>
        /// That is the monitor and the properties shown in the property-box
        /// </remarks>
        private sealed class PulsePropertyData : IDisposable
        {
            private IPropertyDescriptor actionConfig;
            private bool disposed;
            /// <summary>
            /// Re-entrancy flag for UpdateVisibility, reset in a finally block so an exception
            /// cannot leave it stuck at true.
            /// </summary>
            private bool inUpdate;
            private IPropertyDescriptor signalInfo;

            public PulsePropertyData(InlineFormStatement statement, IExtendablePropertyBox propertyBox)
            {
                Statement = statement ?? throw new ArgumentNullException(nameof(statement));

                PropertyBox = propertyBox ?? throw new ArgumentNullException(nameof(propertyBox));
                PropertyMonitor = new PropertyMonitor(statement);
                PropertyMonitor.PropertyChanged += OnPropertyChanged;
                // Accessing ActionConfig and SignalInfo here creates them. They are added before
                // Refresh, so the values it sets apply to descriptors already in the box.
                PropertyBox.Properties.Add(ActionConfig);

                PropertyBox.Properties.Add(SignalInfo);
                Refresh();
            }

            /// <inheritdoc />
            public void Dispose()
            {
                // The disposed flag makes a repeated Dispose a no-op.
                if (!disposed)
                {
                    PropertyMonitor.PropertyChanged -= OnPropertyChanged;
                    PropertyMonitor.Dispose();
                    disposed = true;
                }
            }

            private IPropertyDescriptor ActionConfig
            {
                get
                {
                    // Lazily built on first access, with UpdateVisibility registered as its
                    // value-changed callback.
                    if (actionConfig == null)
                    {
                        actionConfig = PropertySetup.For<ActionConfiguration>(nameof(ActionConfig))
                                                    .OnPropertyValueChanged(() => UpdateVisibility());
                    }

                    return actionConfig;
                }
            }

            private IExtendablePropertyBox PropertyBox { get; }

            private PropertyMonitor PropertyMonitor { get; }

            private IPropertyDescriptor SignalInfo
            {
                get
                {
                    if (signalInfo == null)
                    {
                        signalInfo = PropertySetup.For<OutputSignalInfo>("OutputSignalInfo")
                                                  .OnPropertyValueChanged(() => UpdateVisibility());
                    }

                    return signalInfo;
                }
            }

            private InlineFormStatement Statement { get; }

            private int? GetIoNumber()
            {
                // With UseInlineForm set, IoNumber is taken as it is and the expression is not
                // read at all.
                if (Statement.GetPropertyValue<bool>("UseInlineForm"))
                {
                    return Statement.GetPropertyValue<int>("IoNumber");
                }

                string expression = Statement.GetPropertyValue<string>("IoExpression");
                // The prefix test ignores case, so "$out[" also matches. Any other expression,
                // such as a plain variable name or a bare number, yields null.
                if (expression.StartsWith("$OUT[", StringComparison.OrdinalIgnoreCase))
                {
                    // Substring(5) drops "$OUT[" and TrimEnd removes closing brackets and spaces.
                    // For example, "$OUT[12]" becomes "12" and gives 12, "$out[ 7 ]" becomes " 7"
                    // and parses to 7, and "$OUT[i]" fails to parse and gives null.
                    expression = expression.Substring(5).TrimEnd(']', ' ');
                    if (!int.TryParse(expression, out int result))
                    {
                        return null;
                    }

                    return result;
                }

                return null;
            }

            private void OnPropertyChanged(object sender, PropertyEventArgs e)
            {
                string name = ((INamed)e.Property).Name;
                // Reacts only to the three properties that GetIoNumber reads, which here include
                // IoExpression rather than IoNumberExpression.
                if (name == "IoNumber" || name == "IoExpression" || name == "UseInlineForm")
                {
                    Refresh();
                }
            }

            private void Refresh()
            {
                int? ioNumber = GetIoNumber();
                // Both values are set together from the same number, or both are cleared, so the
                // two entries never show different outputs.
                if (ioNumber != null)
                {
                    ActionConfig.Value = ActionConfiguration.CreateActionConfiguration(Statement, ioNumber.Value);
                    SignalInfo.Value = OutputSignalInfo.CreateOutputSignalInfo(Statement, ioNumber.Value);
                }
                else
                {
                    ActionConfig.Value = null;
                    SignalInfo.Value = null;
                }
            }

            private void UpdateVisibility()
            {
                if (inUpdate)
                {
                    return;
                }

                try
                {
                    inUpdate = true;
                    // Only a concrete PropertyDescriptor exposes a settable IsVisible; each entry
                    // is shown exactly while its value is non-null.
                    if (ActionConfig is PropertyDescriptor actionConfigDescriptor)
                    {
                        actionConfigDescriptor.IsVisible = ActionConfig.Value != null;
                    }

                    if (SignalInfo is PropertyDescriptor signalInfoDescriptor)
                    {
                        signalInfoDescriptor.IsVisible = SignalInfo.Value != null;
                    }
                }
                finally
                {
                    inUpdate = false;
                }
            }
        }
    }
}
