/*
 * Builds the master settings page in code: a checkbox for IsClockMaster, then an options panel
 * with bus cycle time, restart mode and topology change delay. All bindings name view model
 * properties relative to the DataContext, so nothing shows until an
 * EtherCatCommunicationSettingsViewModel arrives there. When it does, the view subscribes to the
 * view model's PropertyChanged and shows the options panel only if HasStackOptions is true. It
 * also turns the view model's changes into the OnChanged and OnModifiedChanged events of
 * IDtmControl. Apply and Modified pass straight to the view model.
 */
namespace BelneVel.Dtms.EtherCat.UserInterface.CommunicationSettings.View
{
    using System;
    using System.ComponentModel;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using BelneVel.Dtms.Base.Base;
    using BelneVel.Dtms.Base.Interfaces;
    using BelneVel.Dtms.Base.UserInterface;
    using BelneVel.Dtms.Common.Interfaces.EtherCat;
    using BelneVel.Dtms.EtherCat.Resources;
    using BelneVel.Dtms.EtherCat.UserInterface.CommunicationSettings.ViewModel;

    /// <summary>
    /// Master settings tab of the EtherCat master; shows an <see cref="EtherCatCommunicationSettingsViewModel"/>
    /// set as DataContext and applies it with the page.
    /// </summary>
    [CLSCompliant(false)]
    public class EtherCatCommunicationSettingsView : UserControl, IDtmControl, IOwnedByDtm
    {
        private readonly StackPanel stackOptionsPanel;

        private EtherCatCommunicationSettingsViewModel viewModel;

        public EtherCatCommunicationSettingsView()
        {
            // Labels are read from the resources once, here; UpdateLocalizedStrings does not
            // refresh them.
            var panel = new StackPanel { Margin = new Thickness(4) };
            panel.Children.Add(CreateCheckBox("ecat_ui_Dc", nameof(EtherCatCommunicationSettingsViewModel.IsClockMaster)));

            this.stackOptionsPanel = new StackPanel();
            this.stackOptionsPanel.Children.Add(new TextBlock { Text = EtherCatDtmResources.UI_DriverOptions, FontWeight = FontWeights.Bold });
            this.stackOptionsPanel.Children.Add(CreateRow(EtherCatDtmResources.UI_BusCycleTime, CreateTextBox(nameof(EtherCatCommunicationSettingsViewModel.BusCycleTime))));
            // Lists every ECatRestartMode value; SelectedItem binds two-way by default, so picking
            // an item writes RestartMode.
            var restartMode = new ComboBox { ItemsSource = Enum.GetValues(typeof(ECatRestartMode)) };
            restartMode.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedItemProperty, new Binding(nameof(EtherCatCommunicationSettingsViewModel.RestartMode)));
            this.stackOptionsPanel.Children.Add(CreateRow(EtherCatDtmResources.UI_RestartModeAfterError, restartMode));
            this.stackOptionsPanel.Children.Add(CreateRow(EtherCatDtmResources.UI_TopologyChangeDelay, CreateTextBox(nameof(EtherCatCommunicationSettingsViewModel.TopologyRefreshTime))));
            panel.Children.Add(this.stackOptionsPanel);

            this.Content = panel;
            // Also fires when an inherited DataContext changes, which is how a view model set on a
            // parent reaches OnDataContextChanged.
            this.DataContextChanged += this.OnDataContextChanged;
        }

        public event EventHandler OnChanged;

        public event EventHandler OnIsValidChanged;

        public event EventHandler OnModifiedChanged;

        public string DtmName { protected get; set; }

        public string DtmToolTip { protected get; set; }

        public string DtmUnit { protected get; set; }

        public bool IsValid => true;

        public bool Modified => this.viewModel?.Modified ?? false;

        public IDtmBase Owner { get; set; }

        public bool Visible
        {
            get { return this.Visibility == Visibility.Visible; }
            // False collapses the control so that it takes no layout space; a Hidden control reads
            // as not visible.
            set { this.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        public void Apply()
        {
            this.viewModel?.Apply();
        }

        public void SetReference(object instance, PropertyInfo property)
        {
            // The view takes its data from the DataContext, not from a bound property.
        }

        public void UpdateLocalizedStrings()
        {
        }

        private static CheckBox CreateCheckBox(string resourceName, string path)
        {
            // A resource missing from the resources shows the resource name itself instead of an
            // empty label.
            var checkBox = new CheckBox { Content = EtherCatDtmResources.ResourceManager.GetString(resourceName) ?? resourceName };
            checkBox.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, new Binding(path));
            return checkBox;
        }

        private static TextBox CreateTextBox(string path)
        {
            var textBox = new TextBox { MinWidth = 80 };
            // PropertyChanged pushes each keystroke to the view model rather than waiting for
            // focus loss, so Modified can change while the user types.
            textBox.SetBinding(TextBox.TextProperty, new Binding(path) { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            return textBox;
        }

        private static UIElement CreateRow(string label, UIElement input)
        {
            var row = new DockPanel { Margin = new Thickness(0, 2, 0, 2) };
            // The fixed label width lines up inputs across rows; the input, added last, fills the
            // rest of the DockPanel.
            var text = new TextBlock { Text = label, Width = 200 };
            DockPanel.SetDock(text, Dock.Left);
            row.Children.Add(text);
            row.Children.Add(input);
            return row;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.viewModel != null)
            {
                // Unhooks the previous view model first so that it stops raising this view's
                // events.
                this.viewModel.PropertyChanged -= this.OnViewModelPropertyChanged;
            }

            this.viewModel = this.DataContext as EtherCatCommunicationSettingsViewModel;
            // A null or other-typed DataContext leaves viewModel null, which hides the options
            // panel.
            this.stackOptionsPanel.Visibility = this.viewModel?.HasStackOptions == true ? Visibility.Visible : Visibility.Collapsed;
            if (this.viewModel != null)
            {
                this.viewModel.PropertyChanged += this.OnViewModelPropertyChanged;
            }
        }

        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Example: a Modified change raises OnModifiedChanged, then OnChanged; any other
            // property, or a null name, raises only OnChanged.
            if (e.PropertyName == nameof(EtherCatCommunicationSettingsViewModel.Modified))
            {
                this.OnModifiedChanged?.Invoke(this, EventArgs.Empty);
            }

            this.OnChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
