/*
 * Declares external-axis adjustment options: an expression or a selected macro, and a callback
 * that takes a string result.
 */
namespace BelneVel.EditorsAdapter.Common.KrlModifications.Jobs.ExtenalAxis {
   using System;
   using System.ComponentModel;

   public interface IAdjustExternalAxisOptions : IModificationOptions, INotifyPropertyChanged {
      /// <summary>
      /// This event is separate from the PropertyChanged event inherited from
      /// INotifyPropertyChanged.
      /// </summary>
      event EventHandler<EventArgs> OptionsChanged;

      string Expression { get; set; }

      IMacro SelectedMacro { get; set; }

      void OptionsChangedCallback (string result);
   }
}
