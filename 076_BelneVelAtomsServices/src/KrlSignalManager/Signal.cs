using System;
using BelneVel.Atoms;
using BelneVel.AtomsServices.PropertiesNodeHandling;
using BelneVel.AtomsServices.Interfaces.KrlSignalManager;

namespace BelneVel.AtomsServices.KrlSignalManager
{
   // Implementierung des Interfaces ISignal
   internal class Signal : PropertiesNodeModelBase, ISignal
   {
     
      #region konstruktor
      // Initialisiert eine neue Instanz der Klasse Signal.
      public Signal(IPropertiesNode node) : base(node)
      {
      }
      #endregion

      #region eigenschaften

      // ruft die Start-nummer des Signals ab oder legt diese fest.
      public int From
      {
         get { return GetProperty(() => From); }
         set
         {
            // Checks run on the values before the new one is written, so the new value itself is
            // never tested against other regions or signals; a stored range that already conflicts
            // blocks every further edit of From, Scope and Name.
            this.CheckChange();
            SetProperty(() => From, value);
         }
      }

      // ruft einen Wert ab, der die Hierarchie ausdrückt oder legt diesen fest
      public string Scope
      {
         get { return GetProperty(() => Scope); }
         set
         {
            this.CheckChange();
            SetProperty(() => Scope, value);
         }
      }

      // ruft den Namen des Signals ab oder legt diesen fest.
      public string Name
      {
         get { return GetProperty(() => Name); }
         set
         {
            // Changing only the name still runs the range check, so even a rename throws while the
            // current numbers are not allowed.
            this.CheckChange();
            SetProperty(() => Name, value);
         }
      }

      // ruft die EndNummer des Signals ab oder legt diese fest.
      public int To
      {
         get { return GetProperty(() => To); }
         // To alone skips CheckChange, so AddSignal can set From first and To second without the
         // half-changed range being checked against itself.
         set { SetProperty(() => To, value); }
      }


      #endregion

      #region internal properties

      // ruft die übergeordnete Instanz ab oder legt diese fest
      internal Signals Signals { get; set; }

      #endregion

      #region methoden

      // Überprüft ob die aktuellen Nummern des Signals zulässig sind
      private void CheckChange()
      {
         var signalStart = this.From;
         var signalEnd = this.To;
         
         // Signals must be set before any checked setter runs, or this throws
         // NullReferenceException; CreateChildInstance sets it for every child it makes.
         var answer = this.Signals.CanChangeSignal(this, signalStart,signalEnd);
         if (!answer.CanEdit)
         {
            throw new InvalidOperationException("Can not change signal to this values. Call Signals. CanChangeSignal first.");
         }

      }
      #endregion

   }
}
