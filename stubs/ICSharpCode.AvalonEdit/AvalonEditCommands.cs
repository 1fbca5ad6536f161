// Stand-in for the AvalonEdit text editor library (not served as a package): only the members this code calls.
using System.Windows.Input;

namespace ICSharpCode.AvalonEdit
{
    /// <summary>The editor's own routed commands.</summary>
    public static class AvalonEditCommands
    {
        public static readonly RoutedCommand DeleteLine = new RoutedCommand(nameof(DeleteLine), typeof(TextEditor), new InputGestureCollection { new KeyGesture(Key.D, ModifierKeys.Control) });

        public static readonly RoutedCommand RemoveLeadingWhitespace = new RoutedCommand(nameof(RemoveLeadingWhitespace), typeof(TextEditor));

        public static readonly RoutedCommand ConvertToUppercase = new RoutedCommand(nameof(ConvertToUppercase), typeof(TextEditor));

        public static readonly RoutedCommand ConvertToLowercase = new RoutedCommand(nameof(ConvertToLowercase), typeof(TextEditor));

        public static readonly RoutedCommand ConvertToTitleCase = new RoutedCommand(nameof(ConvertToTitleCase), typeof(TextEditor));

        public static readonly RoutedCommand ConvertTabsToSpaces = new RoutedCommand(nameof(ConvertTabsToSpaces), typeof(TextEditor));

        public static readonly RoutedCommand ConvertSpacesToTabs = new RoutedCommand(nameof(ConvertSpacesToTabs), typeof(TextEditor));

        public static readonly RoutedCommand IndentSelection = new RoutedCommand(nameof(IndentSelection), typeof(TextEditor), new InputGestureCollection { new KeyGesture(Key.I, ModifierKeys.Control) });
    }
}
