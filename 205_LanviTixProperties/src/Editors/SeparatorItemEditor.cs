/*
 * Property-grid editor with no editing logic: it only provides a styled separator row whose label
 * is hidden by default.
 */
using System.Windows;
using System.Windows.Controls;

namespace LanviTix.Properties.Editors
{
    public class SeparatorItemEditor: Control, IPropertyItemEditor
    {
        #region private dependency properties

        /// <summary>
        /// Defaults to LabelMode.None rather than Default, so no label is shown beside the
        /// separator.
        /// </summary>
        private static readonly DependencyPropertyKey LabelModePropertyKey = DependencyProperty.RegisterReadOnly(
            "LabelMode",
            typeof(LabelMode),
            typeof(SeparatorItemEditor),
            new PropertyMetadata(LabelMode.None));

        #endregion

        #region public dependency properties

        // ReSharper disable MemberCanBePrivate.Global
        // ReSharper disable UnusedMember.Global
        public static readonly DependencyProperty LabelModeProperty = LabelModePropertyKey.DependencyProperty;
        // ReSharper restore MemberCanBePrivate.Global
        // ReSharper restore UnusedMember.Global

        #endregion

        #region constructor and static constructor

        static SeparatorItemEditor()
        {
            // Links this type to the theme style keyed by SeparatorItemEditor, which supplies its
            // whole look.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SeparatorItemEditor), new FrameworkPropertyMetadata(typeof(SeparatorItemEditor)));
        }

        #endregion

        #region public methods
        
        public bool MultiSelectionSupport => true;

        /// <summary>
        /// Load and Close are empty: no item is kept and no event is subscribed, so there is
        /// nothing to release.
        /// </summary>
        public void Load(IPropertyItem propertyItem)
        {
        }

        public void Close()
        {
        }
        #endregion

        #region public properties

        public LabelMode LabelMode
        {
            get => (LabelMode)GetValue(LabelModeProperty);
            set => SetValue(LabelModePropertyKey, value);
        }
        #endregion
    }
}
