/*
 * WPF converter that joins the names of a list of parent programs with ", ", skipping null or
 * empty names.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using BelneVel.Inspection.RobotInfo.Contracts.Data;

namespace BelneVel.Inspection.Converter
{
  public class ListParentProgramsToStringConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // Only an actual List<ProgramInformation> passes; any other type, such as an array, yields
      // null and an empty string.
      List<ProgramInformation> listParentPrograms = value as List<ProgramInformation>;

      if (listParentPrograms is null)
      {
        return string.Empty;
      }

      // E.g. names "A", "", "B" give "A, B"; a null element throws when its Name is read.
      return string.Join(
        ", ",
        listParentPrograms.Select(x => x.Name).Where(x => !string.IsNullOrEmpty(x)));
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotImplementedException();
    }
  }
}
