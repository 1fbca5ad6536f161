using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LanviTix.Properties.Editors
{
    /// <summary>
    /// Provides the ability to execute actions defined as metadata to <see cref="IPropertyItemObject.Metadata"/>.
    /// </summary>
    /// <seealso cref="LanviTix.Properties.Editors.ComboBoxItemEditor" />
    public class ComboBoxActionItemEditor : ComboBoxItemEditor
    {
        private static readonly DependencyPropertyKey ActionsPropertyKey = DependencyProperty.RegisterReadOnly(nameof(Actions), typeof(IList), typeof(ComboBoxActionItemEditor), new PropertyMetadata(null));
        private static readonly DependencyPropertyKey LabelModePropertyKey = DependencyProperty.RegisterReadOnly(nameof(LabelMode), typeof(LabelMode), typeof(ComboBoxActionItemEditor), new PropertyMetadata(LabelMode.Default));
        public static DependencyProperty ActionsProperty = ActionsPropertyKey.DependencyProperty;

        /// <summary>
        /// Initializes the <see cref="ComboBoxActionItemEditor"/> class.
        /// </summary>
        static ComboBoxActionItemEditor()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ComboBoxActionItemEditor), new FrameworkPropertyMetadata(typeof(ComboBoxActionItemEditor)));
        }

        /// <inheritdoc />
        public override bool MultiSelectionSupport => false;

        /// <summary>
        /// Gets the actions items.
        /// </summary>
        public IList Actions
        {
            get => (IList)this.GetValue(ActionsProperty);
            private set => SetValue(ActionsPropertyKey, value);
        }

        /// <summary>
        /// Gets whether to show label below editor.
        /// </summary>
        public LabelMode LabelMode
        {
            get => (LabelMode)GetValue(LabelModeProperty);
            set => SetValue(LabelModePropertyKey, value);
        }

        /// <inheritdoc />
        public override void Load(IPropertyItem propertyItem)
        {
            base.Load(propertyItem);
            
            // The actions are read from the first selected object only and wrapped as commands
            // that know this editor, so they can close its drop-down.
            this.Actions = PropertyDescriptorMetadata.GetComboBoxActions(propertyItem.SelectedObjects[0]).Select(a => new ComboBoxActionItem(a, this)).ToList();
        }

        /// <inheritdoc />
        public override void Close()
        {
            base.Close();
            // Releasing the command list drops the items' references back to this editor.
            this.Actions = null;
        }

        internal ComboBox GetComboBox()
        {
            // May return null when no template is applied or the part is missing.
            return (ComboBox) GetTemplateChild("comboBox");
        }
    }

    /// <summary>
    /// Provides the ability to execute actions defined as metadata to <see cref="IPropertyItemObject.Metadata"/>.
    /// </summary>
    internal class ComboBoxActionItem : ICommand
    {
        /// <summary>
        /// Initializes the <see cref="ComboBoxActionItem"/> class.
        /// </summary>
        /// <param name="action">The action to execute.</param>
        /// <param name="owner">The owner property item editor.</param>
        public ComboBoxActionItem(PropertyGridAction action, ComboBoxActionItemEditor owner)
        {
            this.Action = action;
            this.Owner = owner;
        }

        /// <inheritdoc />
        public event EventHandler CanExecuteChanged;

        /// <inheritdoc />
        public bool CanExecute(object parameter)
        {
            // Every action can always run; CanExecuteChanged is therefore never raised.
            return true;
        }

        /// <inheritdoc />
        public void Execute(object parameter)
        {
            // The drop-down closes before the action runs, so an action that opens a window or
            // changes the selection does not leave the list open.
            var comboBox = this.Owner.GetComboBox();
            if (comboBox != null) 
                comboBox.IsDropDownOpen = false;

            this.Action.Action();
        }

        /// <summary>
        /// Gets the typed action.
        /// </summary>
        public PropertyGridAction Action { get; }

        /// <summary>
        /// Gets the owner <see cref="ComboBoxActionItemEditor"/>.
        /// </summary>
        public ComboBoxActionItemEditor Owner { get; }
    }
}
