/*
 * Adds two extra entries, an action configuration and an output signal info, to the property box
 * of a selected statement whose inline form is an OutInlineForm. Extend builds one OutPropertyData
 * per statement and keeps it in a dictionary keyed by the statement, disposing and replacing any
 * earlier one. OutPropertyData watches the statement through a PropertyMonitor and derives an I/O
 * number from its IoNumber, IoNumberExpression and UseInlineForm values. It recomputes both
 * entries whenever one of those three properties changes. An entry is shown only while it holds a
 * value, and the data is released when the property box that received it is disposed.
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
    /// A property extender for <see cref="OutInlineForm"/> objects.
    /// </summary>
    [Export(typeof(IPropertyExtender))]
    public class OutInlineFormPropertyExtender : IPropertyExtender
    {
        /// <summary>
        /// Contains the signal extender properties of the statement
        /// </summary>
        private readonly Dictionary<InlineFormStatement, OutPropertyData> actionConfigurations = new Dictionary<InlineFormStatement, OutPropertyData>();

        /// <inheritdoc />
        public int Priority { get; } = 1000;

        /// <inheritdoc />
        public bool CanHandle(object selectedObject)
        {
            return selectedObject is InlineFormStatement inlineFormStatement
                   && inlineFormStatement.InlineForm is OutInlineForm;
        }

        /// <inheritdoc />
        public void Extend(object selectedObject, IExtendablePropertyBox propertyBox)
        {
            // Repeats the CanHandle test, so Extend ignores other objects even when it is called
            // without a prior CanHandle check.
            if (selectedObject is InlineFormStatement inlineFormStatement
                && inlineFormStatement.InlineForm is OutInlineForm)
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

            // A statement can be extended again while data from an earlier box still exists; that
            // data is disposed first, so only one monitor per statement stays subscribed.
            if (actionConfigurations.TryGetValue(statement, out OutPropertyData existingproperties))
            {
                existingproperties.Dispose();
                actionConfigurations.Remove(statement);
            }

            OutPropertyData shiftTrigger = new OutPropertyData(statement, propertyBox);
            actionConfigurations[statement] = shiftTrigger;
            // The callback compares against the instance created here because a later Extend for
            // the same statement replaces the dictionary entry. Without this check, closing the
            // older box would dispose the newer box's data.
            propertyBox.RegisterDisposeCallback(() =>
            {
                if (actionConfigurations.TryGetValue(statement, out OutPropertyData current) && current == shiftTrigger)
                {
                    OnPropertyBoxDisposed(statement);
                }
            });
        }

        private void OnPropertyBoxDisposed(InlineFormStatement inlineFormStatement)
        {
            // Looked up again rather than captured, so a statement that was already removed leaves
            // nothing to dispose.
            if (actionConfigurations.TryGetValue(inlineFormStatement, out OutPropertyData extension))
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
        private sealed class OutPropertyData : IDisposable
        {
            private IPropertyDescriptor actionConfig;
            private bool disposed;
            /// <summary>
            /// Set while UpdateVisibility runs, so a value-changed callback raised during it
            /// returns at once instead of recursing.
            /// </summary>
            private bool inUpdate;
            private IPropertyDescriptor signalInfo;

            public OutPropertyData(InlineFormStatement statement, IExtendablePropertyBox propertyBox)
            {
                Statement = statement ?? throw new ArgumentNullException(nameof(statement));

                PropertyBox = propertyBox ?? throw new ArgumentNullException(nameof(propertyBox));
                PropertyMonitor = new PropertyMonitor(statement);
                PropertyMonitor.PropertyChanged += OnPropertyChanged;
                // Both entries are added before Refresh, so its first values land in descriptors
                // that are already in the box.
                PropertyBox.Properties.Add(ActionConfig);

                PropertyBox.Properties.Add(SignalInfo);
                Refresh();
            }

            /// <inheritdoc />
            public void Dispose()
            {
                // Guarded so repeated calls unsubscribe and dispose the monitor only once.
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
                    // Created lazily on first access, with UpdateVisibility registered as its
                    // value-changed callback so that its visibility follows its value.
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
                // When UseInlineForm is true, the number comes straight from IoNumber. Otherwise
                // the expression must be a plain integer: "17" gives 17, while "$OUT[17]" or an
                // empty string gives null.
                if (Statement.GetPropertyValue<bool>("UseInlineForm"))
                {
                    return Statement.GetPropertyValue<int>("IoNumber");
                }

                if (int.TryParse(Statement.GetPropertyValue<string>("IoNumberExpression"), out int result))
                {
                    return result;
                }

                return null;
            }

            private void OnPropertyChanged(object sender, PropertyEventArgs e)
            {
                string name = ((INamed)e.Property).Name;
                // Only the three inputs of GetIoNumber trigger a refresh; changes to any other
                // property of the statement are ignored.
                if (name == "IoNumber" || name == "IoNumberExpression" || name == "UseInlineForm")
                {
                    Refresh();
                }
            }

            private void Refresh()
            {
                int? ioNumber = GetIoNumber();
                // A null number clears both values, which hides both entries through
                // UpdateVisibility.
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
                    // Visibility can be set only when the descriptor is a PropertyDescriptor; any
                    // other implementation keeps its visibility unchanged.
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
