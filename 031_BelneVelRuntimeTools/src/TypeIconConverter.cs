/*
 * Converts a catalog type into one of four icons for WPF bindings and works in one direction only,
 * since ConvertBack throws. Motor maps to the motor icon, ExtRobot and ManipulationMachine to the
 * external kinematics icon, and Misc to the misc icon. Robot, any other catalog type, or any value
 * that is not a CatalogType, including null, gets the robot icon.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using BelneVel.MadaConfiguration.CatalogGeneration;

namespace BelneVel.RuntimeTools
{
  public class TypeIconConverter : IValueConverter
  {
    /// <summary>
    /// The pack URIs load the icons from this assembly's Resources folder, once for each converter
    /// instance.
    /// </summary>
    private readonly ImageSource drive =  new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/BelneVel.RuntimeTools;component/Resources/Motor.ico"));
    private readonly ImageSource extKin =  new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/BelneVel.RuntimeTools;component/Resources/ExKin.ico"));
    private readonly ImageSource robot =  new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/BelneVel.RuntimeTools;component/Resources/Robot.ico"));
    private readonly ImageSource misc =  new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/BelneVel.RuntimeTools;component/Resources/Misc.ico"));

    public object Convert(object value, Type targetType, object parameter,
                            CultureInfo culture)
    {
      // A value that is not a CatalogType, such as null or a string, is treated as Robot.
      var catalogType = value is CatalogType ? (CatalogType)value : CatalogType.Robot;
      if (catalogType == CatalogType.Motor) return this.drive;
      if (catalogType == CatalogType.ExtRobot || catalogType == CatalogType.ManipulationMachine) return this.extKin;
      if (catalogType == CatalogType.Misc) return this.misc;
      return this.robot;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotImplementedException();
    }
  }
}
