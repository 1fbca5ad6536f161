/*
 * Code-behind of the options view; the constructor only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace BelneVel.WorkVisualUpdaterComponent.OptionsPage
{
   public partial class UpdateSettingsControl : UserControl
   {
      public UpdateSettingsControl()
      {
         InitializeComponent();
      }
   }
}
