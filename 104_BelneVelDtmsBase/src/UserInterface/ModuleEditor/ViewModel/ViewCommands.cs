using System.Windows.Input;

using BelneVel.Dtms.Base.Resources;

namespace BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel
{
    /// <summary>
    /// Defines a set of commands exposed by AMDS views. 
    /// </summary>
    public class ViewCommands
    {
        #region Commands
        /// <summary>
        /// The copy command.
        /// </summary>
        public static readonly RoutedUICommand CopyCommand = new RoutedUICommand(
            Resources.Resources.Copy,
            "Copy",
            typeof(ViewCommands),
            new InputGestureCollection { new KeyGesture(Key.C, ModifierKeys.Control) });

        /// <summary>
        /// The cut command.
        /// </summary>
        public static readonly RoutedUICommand CutCommand = new RoutedUICommand(
            Resources.Resources.Cut,
            "Cut",
            typeof(ViewCommands),
            new InputGestureCollection { new KeyGesture(Key.X, ModifierKeys.Control) });

        /// <summary>
        /// The delete command.
        /// </summary>
        public static readonly RoutedUICommand DeleteCommand = new RoutedUICommand(
            Resources.Resources.Delete,
            "Delete",
            typeof(ViewCommands),
            new InputGestureCollection { new KeyGesture(Key.Delete) });

        /// <summary>
        /// The paste command.
        /// </summary>
        public static readonly RoutedUICommand PasteCommand = new RoutedUICommand(
            Resources.Resources.Paste,
            "Paste",
            typeof(ViewCommands),
            new InputGestureCollection { new KeyGesture(Key.V, ModifierKeys.Control) });

        /// <summary>
        /// The cancel cut command.
        /// </summary>
        public static readonly RoutedUICommand CancelCutCommand = new RoutedUICommand(
            "CancelCut",
            "CancelCut",
            typeof(ViewCommands),
            new InputGestureCollection { new KeyGesture(Key.Escape) });
        #endregion
    }
}
