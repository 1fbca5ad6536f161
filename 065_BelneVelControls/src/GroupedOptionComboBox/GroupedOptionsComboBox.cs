using System.Collections.Generic;
using System.Windows;

namespace BelneVel.Controls.GroupedOptionComboBox
{
    /// <summary>
    /// A combo box which shows groups of options (<see cref="IOptionGroup"/>), each option to be
    /// switched on or off; the group is told of each change of an option.
    /// </summary>
    public class GroupedOptionsComboBox : System.Windows.Controls.ComboBox
    {
        /// <summary>
        /// Identifies the <see cref="OptionGroups"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OptionGroupsProperty = DependencyProperty.Register(
            "OptionGroups",
            typeof(IEnumerable<IOptionGroup>),
            typeof(GroupedOptionsComboBox),
            new PropertyMetadata(null, OnOptionGroupsChanged));

        /// <summary>
        /// Gets or sets the groups of options shown.
        /// </summary>
        public IEnumerable<IOptionGroup> OptionGroups
        {
            get { return (IEnumerable<IOptionGroup>)this.GetValue(OptionGroupsProperty); }
            set { this.SetValue(OptionGroupsProperty, value); }
        }

        private static void OnOptionGroupsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            GroupedOptionsComboBox comboBox = (GroupedOptionsComboBox)d;
            List<IOption> options = new List<IOption>();
            if (e.NewValue is IEnumerable<IOptionGroup> groups)
            {
                foreach (IOptionGroup group in groups)
                {
                    foreach (IOption option in group.Options)
                    {
                        option.PropertyChanged += (sender, args) =>
                        {
                            if (args.PropertyName == "IsActive")
                            {
                                option.Group.OnUpdateIsActive(option);
                            }
                        };
                        options.Add(option);
                    }
                }
            }

            comboBox.DisplayMemberPath = "DisplayName";
            comboBox.ItemsSource = options;
        }
    }
}
