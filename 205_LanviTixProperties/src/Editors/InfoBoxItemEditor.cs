/*
 * Displays a property's value as text styled by an InfoTextStyle read from the property's
 * metadata. Load subscribes to the item's value and metadata changes, and those events and Refresh
 * all rerun RefreshPropertyItem, which copies the first selected object's formatted value into
 * Value and re-reads TextStyle. Close unsubscribes and forgets the item but does not refresh, so
 * Value and TextStyle keep what they last showed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;

namespace LanviTix.Properties.Editors
{
    public class InfoBoxItemEditor : Control, IPropertyItemEditor, IPropertyItemEditorRefresh
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(string), typeof(InfoBoxItemEditor), new PropertyMetadata(null));

        public static readonly DependencyProperty TextStyleProperty = DependencyProperty.Register(
            "TextStyle", typeof(InfoTextStyle), typeof(InfoBoxItemEditor), new PropertyMetadata(InfoTextStyle.Normal));

        /// <summary>
        /// LabelMode starts as None here, while the block and markdown editors in these files start
        /// at Default.
        /// </summary>
        private static readonly DependencyPropertyKey LabelModePropertyKey = 
            DependencyProperty.RegisterReadOnly("LabelMode", typeof(LabelMode), typeof(InfoBoxItemEditor), 
                new PropertyMetadata(LabelMode.None));
        public static readonly DependencyProperty LabelModeProperty = LabelModePropertyKey.DependencyProperty;

        static InfoBoxItemEditor()
        {
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(InfoBoxItemEditor),
                new FrameworkPropertyMetadata(typeof(InfoBoxItemEditor)));
        }

        public void Refresh()
        {
            RefreshPropertyItem();
        }

        public bool MultiSelectionSupport => false;


        public void Load(IPropertyItem propertyItem)
        {
            CurrentItem = propertyItem;
            CurrentItem.ObjectValueChanged += OnObjectValueChanged;
            CurrentItem.MetadataChanged += OnObjectMetadataChanged;
            RefreshPropertyItem();
        }

        public void Close()
        {
            if (CurrentItem == null)
            {
                return;
            }

            CurrentItem.ObjectValueChanged -= OnObjectValueChanged;
            CurrentItem.MetadataChanged -= OnObjectMetadataChanged;
            CurrentItem = null;
        }

        public LabelMode LabelMode
        {
            get { return (LabelMode)GetValue(LabelModeProperty); }
            set { SetValue(LabelModePropertyKey, value); }
        }

        public InfoTextStyle TextStyle
        {
            get { return (InfoTextStyle)this.GetValue(TextStyleProperty); }
            set { this.SetValue(TextStyleProperty, value); }
        }

        public string Value
        {
            get { return (string)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        private IPropertyItem CurrentItem { get; set; }

        /// <summary>
        /// Null becomes empty text, IConvertible values are formatted with
        /// CultureInfo.CurrentCulture, and other objects use ToString.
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
            // After Close there is nothing to read, so the shown state is left untouched.
            if (CurrentItem == null)
            {
                return;
            }

            // Only SelectedObjects[0] is read; SetCurrentValue updates the text without replacing
            // a binding placed on Value.
            this.SetCurrentValue(ValueProperty, ConvertToString(CurrentItem.SelectedObjects[0].Value));

            TextStyle = GetTextStyle();
        }

        private InfoTextStyle GetTextStyle()
        {
            // Missing metadata or a value of another type yields InfoTextStyle.Normal, the same as
            // the dependency property's default.
            if (CurrentItem.SelectedObjects[0].Metadata.TryGetValue(PropertyDescriptorMetadata.InfoTextStyleKey, out var metadata))
            {
                if(metadata is InfoTextStyle style)
                {
                    return style;
                }
            }

            return InfoTextStyle.Normal;
        }        
    }
}
