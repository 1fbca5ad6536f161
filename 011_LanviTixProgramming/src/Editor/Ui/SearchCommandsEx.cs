using System.Windows.Input;


namespace LanviTix.Programming.Editor.Ui
{
    /// <summary>
    /// Extended search replace commands for the <see cref="SearchReplacePanel"/>
    /// </summary>
    public static class SearchCommandsEx
    {
        #region commands

        /// <summary>
        /// Command to replace all occurences
        /// </summary>
        public static readonly RoutedCommand ReplaceAll = new RoutedCommand(
            "ReplaceAll",
            typeof(SearchReplacePanel),
            new InputGestureCollection { new KeyGesture(Key.A, ModifierKeys.Alt) });

        /// <summary>
        /// Command to replace next occurence
        /// </summary>
        public static readonly RoutedCommand ReplaceNext = new RoutedCommand(
            "ReplaceNext",
            typeof(SearchReplacePanel),
            new InputGestureCollection { new KeyGesture(Key.R, ModifierKeys.Alt) });

        #endregion
    }
}
