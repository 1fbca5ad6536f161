/*
 * Abstract base command that requires the UI framework and resolves the manager view model from
 * the current editor's control. Derived commands use it to read the selected targets.
 */
using System;
using System.Windows.Controls;
using Syritia.Components;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.UpdateManager.MainWindow.ViewModel;
namespace BelneVel.UpdateManager.Commands
{
    public abstract class TargetManagerCommand : Command
    {
        protected TargetManagerCommand([NotNull] IUIFramework2 uiFramework)
        {
            if (uiFramework == null)
            {
                throw new ArgumentNullException(nameof(uiFramework));
            }

            UiFramework = uiFramework;
        }

        [NotNull]
        public IUIFramework2 UiFramework { get; }

        /// <summary>
        /// Null when there is no current editor, its control is not a UserControl, or its
        /// DataContext is not a ManagerViewModel. An editor that is not an IFrameworkWindow2 makes
        /// the cast throw.
        /// </summary>
        [CanBeNull]
        protected ManagerViewModel ViewModel => (((IFrameworkWindow2)UiFramework.CurrentEditor)?.Control as UserControl)
            ?.DataContext as ManagerViewModel;
    }
}
