using System.Windows.Controls;

namespace BelneVel.Common.Controls
{
   /// <summary>
   /// Common base of the user controls.
   /// </summary>
   public class UserControlBase : UserControl
   {
   }
}
