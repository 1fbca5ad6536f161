/*
 * A ProgressBar whose default style key is its own type, letting a theme style supply a circular
 * template.
 */
namespace BelneVel.Controls.ProgressDialog
{
  using System.Windows.Controls;
  using System.Windows;

  public class CircularProgressBar : ProgressBar
  {
    static CircularProgressBar()
    {
      DefaultStyleKeyProperty.OverrideMetadata(typeof(CircularProgressBar), new FrameworkPropertyMetadata(typeof(CircularProgressBar)));
    }
  }
}
