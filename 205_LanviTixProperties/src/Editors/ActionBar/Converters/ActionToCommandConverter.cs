/*
 * Turns an IActionItem into an ICommand for button bindings by wrapping its Execute in a
 * RelayCommand.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Input;
using LanviTix.Utils.Commands;
using TelveVo.UX.Shared;

namespace LanviTix.Properties.Editors.ActionBar.Converters
{
  internal class ActionToCommandConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      bool CanExecute = true;

      // A bool converter parameter fixes the command's enabled state, and any other or missing
      // parameter leaves it enabled. The action's own CanExecute is not consulted.
      if (parameter != null)
      {
        if (parameter is bool)
        {
          CanExecute = (bool)parameter;
        }
      }
      if (value is IActionItem action && targetType == typeof(ICommand))
      {
        return new RelayCommand(execute => action.Execute(), canExecute => CanExecute);
      }
      // Other values or target types leave the binding target unchanged.
      return Binding.DoNothing;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
