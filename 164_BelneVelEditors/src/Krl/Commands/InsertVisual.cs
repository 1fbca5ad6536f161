/*
 * Defines a routed UI command that inserts a WPF visual into a KRL editor at the caret. The
 * CanExecute handler enables the command only when the sender is an AvalonEdit TextArea whose
 * TextEditor service is a KrlEditor that exposes a SmartView service. The Execute handler repeats
 * those lookups and inserts only when that SmartView is a SmartViewInstallation.
 */
using System.Windows.Controls;
using System.Windows.Input;
using JetBrains.Annotations;
using BelneVel.Editors.Common;
using BelneVel.Editors.Krl.SmartHmiView;

namespace BelneVel.Editors.Krl.Commands
{
    public class InsertVisual
    {
        #region Fields

        /// <summary>
        /// LandaliaTextEditor is the owner type; outside code reaches the command only through the
        /// read-only Command property.
        /// </summary>
        private static readonly RoutedUICommand InsertVisualCommand = new RoutedUICommand(
            "Insert visual", "InsertVisual", typeof(LandaliaTextEditor));

        #endregion Fields

        #region Properties

        public static RoutedCommand Command => InsertVisualCommand;

        #endregion Properties

        #region Methods

        [UsedImplicitly]
        public static void InsertVisualCanExecute([NotNull] object sender, [NotNull] CanExecuteRoutedEventArgs e)
        {
            var textArea = sender as ICSharpCode.AvalonEdit.Editing.TextArea;
            // Each failed lookup returns without setting CanExecute, so the command stays disabled
            // for that sender.
            if (textArea == null)
                return;

            var editor = textArea.GetService(typeof(ICSharpCode.AvalonEdit.TextEditor)) as KrlEditor;
            if (editor == null)
                return;

            SmartView smartView = editor.GetService<SmartView>();
            if (smartView == null)
                return;

            e.CanExecute = true;
        }

        [UsedImplicitly]
        public static void InsertVisualExecute([NotNull] object sender, [NotNull] ExecutedRoutedEventArgs e)
        {
            var textArea = sender as ICSharpCode.AvalonEdit.Editing.TextArea;
            if (textArea == null)
                return;

            var editor = textArea.GetService(typeof(ICSharpCode.AvalonEdit.TextEditor)) as KrlEditor;
            if (editor == null)
                return;

            SmartView.SmartViewInstallation smartViewInstallation =
                editor.GetService<SmartView>() as SmartView.SmartViewInstallation;

            // With the null-conditional call, nothing is inserted when the SmartView is missing or
            // is not an installation; otherwise a Button with the text Test is placed at the
            // caret's character offset.
            smartViewInstallation?.InsertVisual(textArea.Caret.Offset, new Button() {Content = "Test"});
        }

        #endregion Methods
    }
}
