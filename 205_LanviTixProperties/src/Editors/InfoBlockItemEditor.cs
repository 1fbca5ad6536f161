/*
 * Shows a property's value as read-only text, together with an info style taken from the
 * property's metadata, and exposes error and warning flags and an error message for the control
 * template to bind to. Load attaches the editor to one property item and subscribes to its value
 * and metadata changes. Every such change, like Refresh, goes through RefreshPropertyItem, which
 * recomputes all displayed state from the first selected object. Close detaches the handlers and
 * resets the style state, so each Load must be paired with a Close before the editor takes another
 * item.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;

namespace LanviTix.Properties.Editors
{
    public class InfoBlockItemEditor : Control, IStylablePropertyItemEditor, IPropertyItemEditor, IPropertyItemEditorRefresh
    {
        /// <summary>
        /// Holds the text shown for the property; RefreshPropertyItem writes it with
        /// SetCurrentValue so a binding placed on it by a template or style survives refreshes.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(string), typeof(InfoBlockItemEditor), new PropertyMetadata(null));

        /// <summary>
        /// Read-only dependency properties are registered through a private key: outside code and
        /// templates can read and bind them, while only this class can write them through the key.
        /// </summary>
        private static readonly DependencyPropertyKey LabelModePropertyKey = 
            DependencyProperty.RegisterReadOnly("LabelMode", typeof(LabelMode), typeof(InfoBlockItemEditor), 
                new PropertyMetadata(LabelMode.Default));
        public static readonly DependencyProperty LabelModeProperty = LabelModePropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey HasErrorMessagePropertyKey = DependencyProperty.RegisterReadOnly(
            "HasErrorMessage", typeof(bool), typeof(InfoBlockItemEditor), new PropertyMetadata());
        public static readonly DependencyProperty HasErrorMessageProperty = HasErrorMessagePropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey ErrorMessagePropertyKey = DependencyProperty.RegisterReadOnly(
            "ErrorMessage", typeof(string), typeof(InfoBlockItemEditor), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty ErrorMessageProperty = ErrorMessagePropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey InfoBlockStylePropertyKey = DependencyProperty.RegisterReadOnly(
            "InfoBlockStyle", typeof(InfoBlockStyle), typeof(InfoBlockItemEditor), new PropertyMetadata(null));

        public static DependencyProperty InfoBlockStyleProperty = InfoBlockStylePropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey IsErrorVisiblePropertyKey = DependencyProperty.RegisterReadOnly(
            "IsErrorVisible", typeof(bool), typeof(InfoBlockItemEditor), new PropertyMetadata(false));

        public static DependencyProperty IsErrorVisibleProperty = IsErrorVisiblePropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey IsWarningVisiblePropertyKey = DependencyProperty.RegisterReadOnly(
            "IsWarningVisible", typeof(bool), typeof(InfoBlockItemEditor), new PropertyMetadata(false));

        public static DependencyProperty IsWarningVisibleProperty = IsWarningVisiblePropertyKey.DependencyProperty;

        static InfoBlockItemEditor()
        {
            // Points the default style key at this type so WPF looks up the template defined for
            // InfoBlockItemEditor in the theme resources instead of the plain Control style.
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(InfoBlockItemEditor),
                new FrameworkPropertyMetadata(typeof(InfoBlockItemEditor)));
        }

        /// <summary>
        /// Only the first selected object is ever read, so the editor declares that it does not
        /// handle multiple selection.
        /// </summary>
        public bool MultiSelectionSupport => false;


        public void Load(IPropertyItem propertyItem)
        {
            CurrentItem = propertyItem;
            // Handlers are attached before the first refresh; calling Load again without Close
            // would leave the earlier item's handlers attached.
            CurrentItem.ObjectValueChanged += OnObjectValueChanged;
            CurrentItem.MetadataChanged += OnObjectMetadataChanged;
            RefreshPropertyItem();
        }

        public void Close()
        {
            // The guard makes a second Close, or a Close without Load, do nothing.
            if (CurrentItem == null)
            {
                return;
            }

            CurrentItem.ObjectValueChanged -= OnObjectValueChanged;
            CurrentItem.MetadataChanged -= OnObjectMetadataChanged;
            CurrentItem = null;
            // With CurrentItem null this refresh takes the reset branch, clearing style, flags and
            // message, while Value keeps the last text.
            RefreshPropertyItem();
        }

        public void Refresh()
        {
            RefreshPropertyItem();
        }

        public string Value
        {
            get { return (string)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public InfoBlockStyle InfoBlockStyle
        {
            get { return (InfoBlockStyle)GetValue(InfoBlockStyleProperty); }
            private set { SetValue(InfoBlockStylePropertyKey, value); }
        }

        public bool IsErrorVisible
        {
            get { return (bool)GetValue(IsErrorVisibleProperty); }            
            private set { SetValue(IsErrorVisiblePropertyKey, value); }
        }

        public bool IsWarningVisible
        {
            get { return (bool)GetValue(IsWarningVisibleProperty); }
            private set { SetValue(IsWarningVisiblePropertyKey, value); }
        }

        public LabelMode LabelMode
        {
            get { return (LabelMode)GetValue(LabelModeProperty); }
            set { SetValue(LabelModePropertyKey, value); }
        }

        public bool HasErrorMessage
        {
            get { return (bool)GetValue(HasErrorMessageProperty); }
            private set { SetValue(HasErrorMessagePropertyKey, value); }
        }

        public string ErrorMessage
        {
            get { return (string)GetValue(ErrorMessageProperty); }
            private set { SetValue(ErrorMessagePropertyKey, value); }
        }

        public static readonly DependencyProperty ViewModeProperty = DependencyProperty.Register(
            "ViewMode", typeof(PropertyViewMode), typeof(InfoBlockItemEditor), new PropertyMetadata(PropertyViewMode.PropertyGrid));
        
        public PropertyViewMode ViewMode
        {
            get { return (PropertyViewMode)GetValue(ViewModeProperty); }
            set { SetValue(ViewModeProperty, value); }
        }

        private IPropertyItem CurrentItem { get; set; }

        /// <summary>
        /// Null gives an empty string, IConvertible values such as numbers and dates are formatted
        /// with CultureInfo.CurrentCulture (the double 1.5 becomes "1,5" under a German culture),
        /// and any other object falls back to its ToString.
        /// </summary>
        private static string ConvertToString(object value)
        {
            if (value == null)
            {
                return string.Empty;
            }

            IConvertible convertibleValue = value as IConvertible;
            if (convertibleValue != null)
            {
                return convertibleValue.ToString(CultureInfo.CurrentCulture);
            }

            return value.ToString();
        }

        private void OnObjectValueChanged(object sender, PropertyItemObjectValueChangedEventArgs e)
        {
            RefreshPropertyItem();
        }

        private void OnObjectMetadataChanged(object sender, EventArgs e)
        {
            RefreshPropertyItem();
        }

        private void RefreshPropertyItem()
        {
            if (CurrentItem == null)
            {
                InfoBlockStyle = null;
                IsErrorVisible = false;
                IsWarningVisible = false;
                HasErrorMessage = false;
                ErrorMessage = string.Empty;
                return;
            }

            // Indexes SelectedObjects[0] directly, so the item must have at least one selected
            // object whenever it is loaded or changes.
            this.SetCurrentValue(ValueProperty, ConvertToString(CurrentItem.SelectedObjects[0].Value));

            this.InfoBlockStyle = this.GetInfoBlockStyle();

            // Both flags come from the single Type value, so at most one of error and warning is
            // visible at a time; any other type leaves both false.
            this.IsErrorVisible = this.InfoBlockStyle != null && this.InfoBlockStyle.Type == InfoTextStyle.Error;
            this.IsWarningVisible = this.InfoBlockStyle != null && this.InfoBlockStyle.Type == InfoTextStyle.Warning;

            this.ErrorMessage = this.InfoBlockStyle?.ErrorMessage ?? string.Empty;
            // Whitespace-only messages count as none: "  " gives HasErrorMessage false while
            // ErrorMessage still holds the spaces.
            this.HasErrorMessage = !string.IsNullOrWhiteSpace(this.ErrorMessage);
        }

        private InfoBlockStyle GetInfoBlockStyle()
        {                        
            // Falls back to InfoBlockStyle.Default both when the key is absent and when the stored
            // object is not an InfoBlockStyle.
            if (CurrentItem.SelectedObjects[0].Metadata.TryGetValue(PropertyDescriptorMetadata.InfoBlockStyleKey, out var metadata))
            {
                if (metadata is InfoBlockStyle infoBlockStyle)
                {
                    return infoBlockStyle;
                }
            }

            return LanviTix.Properties.InfoBlockStyle.Default;
        }
    }
}
