/*
 * Raises a property change and then asks WPF's CommandManager to requery CanExecute, so
 * command-bound controls refresh their enabled state.
 */
using BelneVel.Common.ViewModel;
using System;
using System.Linq.Expressions;
using System.Windows.Input;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel
{
    public class CanExecuteEnabledPropertyChangedNotifier : PropertyChangedNotifier
    {
        public override void FirePropertyChanged<TProperty>(Expression<Func<TProperty>> property)
        {
            base.FirePropertyChanged(property);
            CommandManager.InvalidateRequerySuggested();
        }
    }
}
