namespace BelneVel.Controls.DialogBase
{
    using System;
    using System.Windows;
    using System.Windows.Automation;

    /// <summary>
    /// Base window of the modal dialogs: centred on its owner, not in the task bar, without
    /// minimize and maximize buttons, and named for UI automation.
    /// </summary>
    public class DialogBase : Window
    {
        public DialogBase()
        {
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ShowInTaskbar = false;
            UiAutomationLegacyMode = true;
        }

        /// <summary>
        /// The automation id by which UI tests find the dialog.
        /// </summary>
        public string AutomationId
        {
            get { return AutomationProperties.GetAutomationId(this); }
            set { AutomationProperties.SetAutomationId(this, value); }
        }

        /// <summary>
        /// True by default; dialogs that name themselves through AutomationId set it to false.
        /// </summary>
        public bool UiAutomationLegacyMode { get; set; }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            CloseButtonHiderNativeMethods.HideMinimizeAndMaximizeButtons(this);
        }
    }
}
