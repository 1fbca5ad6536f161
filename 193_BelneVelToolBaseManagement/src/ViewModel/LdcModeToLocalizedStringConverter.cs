using System;
using System.Globalization;
using System.Windows.Data;
using BelneVel.Atoms.Kinematic;
using BelneVel.ToolBaseManagement.Properties;

namespace BelneVel.ToolBaseManagement.ViewModel
{
    /// <summary>
    /// Shows an LdcMode by its text in the resources ("LdcMode" + name), or by its name where the resources have none.
    /// </summary>
    public class LdcModeToLocalizedStringConverter : IValueConverter
    {
        public string Localize(LdcMode mode)
        {
            return Resources.ResourceManager.GetString("LdcMode" + mode, Resources.Culture) ?? mode.ToString();
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is LdcMode mode ? Localize(mode) : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
