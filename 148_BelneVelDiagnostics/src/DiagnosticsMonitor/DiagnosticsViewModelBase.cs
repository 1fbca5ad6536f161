/*
 * Holds a color, a description and a display name for diagnostics view models, raising a named
 * change notification only when a value actually changes. Color starts as green, and Description
 * can be set only by derived types.
 */
using System.Windows.Media;

using BelneVel.Common.ViewModel;

namespace BelneVel.Diagnostics.DiagnosticsMonitor
{
   public class DiagnosticsViewModelBase : PropertyChangedNotifier
   {
      public Color Color
      {
         get => color;
         set
         {
            // Color is a struct, so Equals compares channel values, not identity.
            if (color.Equals(value))
            {
               return;
            }

            color = value;
            FirePropertyChanged("Color");
         }
      }

      public string Description
      {
         get => description;
         protected set
         {
            if (description == value)
            {
               return;
            }
            description = value;
            FirePropertyChanged("Description");
         }
      }

      public string DisplayName
      {
         get => displayName;
         set
         {
            if (displayName == value)
            {
               return;
            }
            displayName = value;
            FirePropertyChanged("DisplayName");
         }
      }

      private Color color = Colors.Green;

      private string description;

      private string displayName;
   }
}
