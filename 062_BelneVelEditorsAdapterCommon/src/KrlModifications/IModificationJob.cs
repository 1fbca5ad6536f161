/*
 * Declares a disposable modification job: a named list of items and options, run by Execute; the
 * options raise property-change events.
 */
using System.Collections.Generic;
using System.ComponentModel;
using JetBrains.Annotations;

namespace BelneVel.EditorsAdapter.Common.KrlModifications {
   public interface IModificationJob : System.IDisposable {
      [NotNull]
      IList<IModificationItem> Items { get; }

      [NotNull]
      string Name { get; }

      /// <summary>
      /// Unlike Items and Name, Options carries no NotNull mark.
      /// </summary>
      IModificationOptions Options { get; }

      void Execute ();
   }

   public interface IModificationOptions : INotifyPropertyChanged {
      bool Silent { get; set; }
      bool SupportsSilentChange { get; }
   }
}
