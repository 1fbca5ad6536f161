/*
 * Tooltip that keeps a read-only HasRealContent flag current whenever its content changes, so that
 * a template can react to an empty tooltip.
 */
using System;
using System.Windows.Controls;

namespace LanviTix.Utils.Ui
{
    public class SimToolTip : ToolTip
    {
        private static readonly System.Windows.DependencyPropertyKey HasRealContentPropertyKey;
        public static System.Windows.DependencyProperty HasRealContentProperty;

        static SimToolTip()
        {
            // Read-only registration: only this class can set the flag, through the private key.
            HasRealContentPropertyKey = System.Windows.DependencyProperty.RegisterReadOnly("HasRealContent", typeof(Boolean), typeof(SimToolTip), new System.Windows.PropertyMetadata(false));
            HasRealContentProperty = HasRealContentPropertyKey.DependencyProperty;

            System.Windows.FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(SimToolTip), new System.Windows.FrameworkPropertyMetadata(typeof(SimToolTip)));
        }

        public Boolean HasRealContent
        {
            get => (Boolean)GetValue(HasRealContentProperty);
            private set => SetValue(HasRealContentPropertyKey, value);
        }

        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            // Only the empty string counts as empty text: "" gives false and " " gives true; any
            // other non-null object gives true.
            HasRealContent = Content is string ? (string)Content != string.Empty : Content != null;
        }
    }
}
