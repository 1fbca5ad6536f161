/*
 * Tooltip with three string slots (header, shortcut and description), each paired with a read-only
 * flag that says whether the string has visible text, so that a template can hide empty sections.
 * The flags are never set directly: each string property's change callback recomputes its flag
 * from the new value. All six properties and the default style key are registered in the static
 * constructor.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace LanviTix.Utils.Ui
{
    public class ScreenTip : ToolTip
    {
        public static readonly DependencyProperty HeaderProperty;
        public static readonly DependencyProperty ShortcutProperty;
        public static readonly DependencyProperty DescriptionProperty;

        /// <summary>
        /// The key is private, so only this class can write the flag; the public property taken
        /// from it is what bindings and triggers read.
        /// </summary>
        private static readonly DependencyPropertyKey HasShortcutPropertyKey;
        public static DependencyProperty HasShortcutProperty;

        private static readonly DependencyPropertyKey HasHeaderPropertyKey;
        public static DependencyProperty HasHeaderProperty;

        private static readonly DependencyPropertyKey HasDescriptionPropertyKey;
        public static DependencyProperty HasDescriptionProperty;

        static ScreenTip()
        {
            // Each Register passes its own change callback; without it the matching Has flag would
            // stay at its false default.
            HeaderProperty = DependencyProperty.Register("Header", typeof(String), typeof(ScreenTip), new PropertyMetadata(null, OnHeaderChanged));
            ShortcutProperty = DependencyProperty.Register("Shortcut", typeof(String), typeof(ScreenTip), new PropertyMetadata(null, OnShortcutChanged));
            // RegisterReadOnly returns a key, and the public DependencyProperty is taken from it
            // so that outside code can read the value but not set it.
            HasShortcutPropertyKey = DependencyProperty.RegisterReadOnly("HasShortcut", typeof(Boolean), typeof(ScreenTip), new PropertyMetadata(false));
            HasShortcutProperty = HasShortcutPropertyKey.DependencyProperty;

            HasHeaderPropertyKey = DependencyProperty.RegisterReadOnly("HasHeader", typeof(Boolean), typeof(ScreenTip), new PropertyMetadata(false));
            HasHeaderProperty = HasHeaderPropertyKey.DependencyProperty;

            DescriptionProperty = DependencyProperty.Register("Description", typeof(String), typeof(ScreenTip), new PropertyMetadata(null, OnDescriptionChanged));
            HasDescriptionPropertyKey = DependencyProperty.RegisterReadOnly("HasDescription", typeof(Boolean), typeof(ScreenTip), new PropertyMetadata(false));
            HasDescriptionProperty = HasDescriptionPropertyKey.DependencyProperty;

            DefaultStyleKeyProperty.OverrideMetadata(typeof(ScreenTip), new FrameworkPropertyMetadata(typeof(ScreenTip)));
        }

        public String Header
        {
            get => (String)GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public String Description
        {
            get => (String)GetValue(DescriptionProperty);
            set => SetValue(DescriptionProperty, value);
        }

        public String Shortcut
        {
            get => (String)GetValue(ShortcutProperty);
            set => SetValue(ShortcutProperty, value);
        }

        public Boolean HasHeader
        {
            get => (Boolean)GetValue(HasHeaderProperty);
            // The private setter writes through the key and is only called from OnHeaderChanged.
            private set => SetValue(HasHeaderPropertyKey, value);
        }

        public Boolean HasDescription
        {
            get => (Boolean)GetValue(HasDescriptionProperty);
            private set => SetValue(HasDescriptionPropertyKey, value);
        }

        public Boolean HasShortcut
        {
            get => (Boolean)GetValue(HasShortcutProperty);
            private set => SetValue(HasShortcutPropertyKey, value);
        }

        /// <summary>
        /// Whitespace-only counts as empty: a Shortcut of "  " leaves HasShortcut false, while
        /// "Ctrl+S" sets it true. Setting the string back to null resets the flag.
        /// </summary>
        private static void OnShortcutChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) => ((ScreenTip)d).HasShortcut = !String.IsNullOrWhiteSpace(e.NewValue as String);

        private static void OnDescriptionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) => ((ScreenTip)d).HasDescription = !String.IsNullOrWhiteSpace(e.NewValue as String);

        private static void OnHeaderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) => ((ScreenTip)d).HasHeader = !String.IsNullOrWhiteSpace(e.NewValue as String);
    }
}
