/*
 * Tooltip content that shows one controller variable's live value. LoadAsync shows a loading text
 * and registers a monitor on a worker thread. When registration finishes, the monitor's Changed
 * event keeps Text current. Clear waits for the registration, unhooks and disposes the monitor,
 * and resets the text. Later text updates go through the dispatcher because the registration
 * continuation runs off the UI thread.
 */
using System;
using System.Collections;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using BelneVel.KrlController.Core;
using BelneVel.KrlController.Core.Memory;

namespace LanviTix.Programming.Editor.Ui.Debugger
{
    public partial class VariableValueTooltip : UserControl
    {
        private static readonly DependencyPropertyKey TextPropertyKey = DependencyProperty.RegisterReadOnly(
            "Text", typeof(string), typeof(VariableValueTooltip), new PropertyMetadata(null));

        public static DependencyProperty TextProperty =
            TextPropertyKey.DependencyProperty;

        private Task loadingTask;
        private IVariableMonitor monitor;

        public VariableValueTooltip()
        {
            InitializeComponent();
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            private set => SetValue(TextPropertyKey, value);
        }

        public void LoadAsync(IKrlController controller, VariableIdentifier variableIdentifier)
        {
            // Set directly, so this must be called on the UI thread; later texts go through
            // SetText.
            Text = Properties.Resources.Loading;

            // ContinueWith runs MonitorInitialized whether registration succeeded or threw. The
            // task is kept so that Clear can wait for it.
            loadingTask = Task.Run(() => InitMonitor(controller, variableIdentifier)).ContinueWith(MonitorInitialized);
        }

        public void Clear()
        {
            // Waiting means a registration still in flight has already stored its monitor before
            // the monitor is unhooked and disposed.
            loadingTask?.Wait();
            loadingTask = null;

            if (monitor != null)
            {
                monitor.Changed -= OnVariableChanged;
                monitor.Dispose();
                monitor = null;
            }

            // With monitor now null, this queues an empty text.
            RefreshText();
        }

        protected static string FormatValue(object value)
        {
            if (value == null)
            {
                return string.Empty;
            }

            // Collections show only their count; three items give the ArrayCount resource text
            // followed by ': 3'.
            if (value is ICollection items)
            {
                string arrayString = Properties.Resources.ArrayCount;
                return string.Format("{0}: {1}", arrayString, items.Count);
            }

            // Strings and chars are wrapped in double quotes, so ab is shown as "ab".
            if (value is string s)
            {
                return "\"" + s + "\"";
            }

            if (value is char c)
            {
                return string.Format("\"{0}\"", c);
            }

            return value.ToString();
        }

        private static IVariableMonitor InitMonitor(IKrlController controller, VariableIdentifier variableIdentifier)
        {
            return controller.Variables.RegisterMonitor(variableIdentifier);
        }

        private void MonitorInitialized(Task<IVariableMonitor> obj)
        {
            // A failed registration shows the innermost exception message instead of a value, and
            // no monitor is stored.
            if (obj.Exception != null)
            {
                SetText(obj.Exception.GetBaseException().Message);
                return;
            }

            monitor = obj.Result;
            monitor.Changed += OnVariableChanged;
            RefreshText();
        }

        private void RefreshText()
        {
            SetText(GetVariableTooltip(monitor));
        }

        /// <summary>
        /// Precedence: no monitor gives empty text, then the monitor's error message, then a
        /// missing variable, then an uninitialized one, and otherwise 'Name = value'. Example:
        /// COUNT holding 5 shows 'COUNT = 5'.
        /// </summary>
        private string GetVariableTooltip(IVariableMonitor current)
        {
            if (current == null)
            {
                return string.Empty;
            }

            if (!string.IsNullOrEmpty(current.ErrorMessage))
            {
                return current.ErrorMessage;
            }

            IVariable variable = current.Variable;
            if (variable == null)
            {
                return Properties.Resources.VariableDataDoesNotExistTooltip;
            }

            if (variable.State == VariableState.Uninitialized)
            {
                return Properties.Resources.VariableNotInitializedTooltip;
            }

            return variable.Identifier.Name + " = " + FormatValue(variable.Value);
        }

        private void OnVariableChanged(object sender, EventArgs e)
        {
            RefreshText();
        }

        private void SetText(string text)
        {
            // BeginInvoke makes this callable from any thread; updates are not awaited and are
            // applied in queue order.
            Dispatcher.BeginInvoke(new Action(() => { Text = text; }));
        }
    }
}
