/*
 * A user control with a bindable IsPrimaryGroup flag that defaults to true, plus a text-input
 * filter for its editable fields.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LanviTix.Trace.View
{
    public partial class GroupSettingsView : UserControl
    {
        public static readonly DependencyProperty IsPrimaryGroupProperty = DependencyProperty.Register("IsPrimaryGroup", typeof(bool), typeof(GroupSettingsView), new FrameworkPropertyMetadata(true));

        public GroupSettingsView()
        {
            InitializeComponent();
        }

        public bool IsPrimaryGroup
        {
            get => (bool)GetValue(IsPrimaryGroupProperty);
            set => SetValue(IsPrimaryGroupProperty, value);
        }

        /// <summary>
        /// Marks input as handled, which drops it, unless the text is exactly "-", "," or ".", or
        /// contains any digit. The regex is not anchored, so "5" and "a1" pass while "a" is
        /// blocked.
        /// </summary>
        private void UIElement_OnPreviewTextInput(object sender, [SuppressMessage("ReSharper", "SuggestBaseTypeForParameter")] TextCompositionEventArgs e)
        {
            var reg = new Regex("[0-9]");
            var decimalSeparators = new[] { "-", ",", "." };

            if (decimalSeparators.Contains(e.Text) || reg.IsMatch(e.Text))
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }
    }
}
