namespace BelneVel.CoreUtil.Windows
{
    using System.ComponentModel;
    using System.Windows;

    public static class WpfHelper
    {
        /// <summary>
        /// True while the code runs inside a XAML designer.
        /// </summary>
        public static bool InDesignMode => DesignerProperties.GetIsInDesignMode(new DependencyObject());
    }
}
