using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Atoms;
using BelneVel.AtomsServices.PropertiesNodeHandling;
using BelneVel.AtomsServices.Interfaces.KrlSignalManager;

namespace BelneVel.AtomsServices.KrlSignalManager
{
   //Implementierung des Interfaces ISignals
   internal class Signals : CollectionPropertiesNodeModelBase<ISignal>, ISignals
   {

      #region felder

      private readonly IRegion ownRegion;
      private readonly IEnumerable<IRegion> allRegions;
      private readonly bool input;

      #endregion

      #region konstruktor

      // Initialisiert eine neue Instanz der klasse Signals
      public Signals(IPropertiesNode node, string path, Region ownRegion, IEnumerable<IRegion> allRegions, bool input)
         : base(node, path)
      {
         this.ownRegion = ownRegion;
         this.allRegions = allRegions;
         this.input = input;
      }

      #endregion

      #region eigenschaften

      // ruft die größte Startnummer aller Signale ab, -1 wenn keine Signale vorhanden sind
      public int From
      {
         get
         {
            // Starting at -1 means an empty collection returns -1, and so do signals whose From
            // values are all below zero.
            int maxFrom = -1;
            foreach (ISignal signal in this)
            {
               if (signal.From > maxFrom)
               {
                  maxFrom = signal.From;
               }
            }
            return maxFrom;
         }
      }

      // ruft die größte Endnummer aller Signale ab, -1 wenn keine Signale vorhanden sind
      public int To
      {
         get
         {
            int maxTo = -1;
            foreach (ISignal signal in this)
            {
               if (signal.To > maxTo)
               {
                  maxTo = signal.To;
               }
            }
            return maxTo;
         }
      }

      #endregion

      #region methoden

      // Fügt ein neues Signal oder ändert ein vorhandens Signal
      public ISignal AddSignal(string signalName, int signalStart, int signalEnd)
      {
         return this.AddSignal(signalName, signalStart, signalEnd, null);
      }

      // Fügt ein neues Signal oder ändert ein vorhandens Signal
      public ISignal AddSignal(string signalName, int signalStart, int signalEnd, string scope)
      {
         // Adding the node and setting its properties happen under one transaction, which
         // EndUpdate completes only once every setter has succeeded.
         using (var osTrans = new OsTrans(this.Node))
         {
           
            var signal = this.GetSignal(signalName) as Signal;
            if (signal == null)
            {
               // The check runs only for new names; an existing signal with the same name is
               // overwritten, and its range is checked only by the From, Scope and Name setters.
               var canAdd = this.CanAddSignal(signalName, signalStart, signalEnd);
               if (!canAdd.CanEdit)
               { 
                  throw new InvalidOperationException(Resources.SignalCantAdd);
               }
               signal = (Signal)this.AddSubNode(signalName);
               signal.Name = signalName;
            }
            signal.From = signalStart;
            signal.To = signalEnd;
            signal.Scope = scope;
            osTrans.EndUpdate();
            return signal;
         }
      }

      // Gibt zurück ob die Nummern und der Signalname für das Hinzufügen eines neuen Signals erlaubt sind
      public ICanEditAnswer CanAddSignal(string signalName, int signalStart, int signalEnd)
      {
          // The name is not used here; passing a null signal means no existing signal is skipped,
          // so the new range is compared with every one of them.
          return this.CanChangeSignal((ISignal)null, signalStart, signalEnd);
      }

      // Gibt zurück ob die Nummern und der Signalname für das ändern eines Signals erlaubt sind
      public ICanEditAnswer CanChangeSignal(string signalName, int signalStart, int signalEnd)
      {
          var changedSignal = this.GetSignal(signalName);
          if (changedSignal == null)
              throw new ArgumentException(Resources.SignalNotFound, signalName);
         return CanChangeSignal(changedSignal, signalStart, signalEnd);
      }

      // Gibt zurück ob die Nummern und der Signalname für das Ändern eines Signals erlaubt sind
      internal ICanEditAnswer CanChangeSignal(ISignal changedSignal, int signalStart, int signalEnd)
      {
         List<string> errors = new List<string>();
         foreach (IRegion region in this.allRegions)
         {
            //die eigene Region wird übersprungen
            if(region.Equals(this.ownRegion))
               continue;
            
            //prüft ob das Signal in einer anderen Region liegt
            var message = this.CheckIfInRegion(signalStart, signalEnd, region);
            if (message != null)
            {
               errors.Add(message);
            }
         }
         // Overlap inside the own region is checked only when the region forbids it; overlap with
         // other regions is checked in every case.
         if (!this.ownRegion.SignalsMayOverlapInRegion)
         {
            foreach (Signal signal in this)
            {
               // The signal being edited is skipped, so it is not reported as overlapping its own
               // old range.
               if (signal == changedSignal)
                  continue;

               //prüft ob das Signal im eigene Bereich überlappend liegt
               var message = CheckIfSignalsAreOverlapping(signalStart, signalEnd, signal);
               if (message != null)
               {
                  errors.Add(message);
               }
            }
         }

         return new CanEditAnswer(errors);
      }

      // ruft ein Signal ab
      public ISignal GetSignal(string signalName)
      {
         return this.FirstOrDefault(x => x.Name == signalName);
      }

      // Erstellt eine neue Instanz von Signal
      protected override ISignal CreateChildInstance(IPropertiesNode propertiesNode)
      {
         return new Signal(propertiesNode)
                   {
                      Signals = this
                   };
      }

     
      // Prüft ob sich Bereiche überlappen
      private static string CheckIfSignalsAreOverlapping(int signalStart, int signalEnd, Signal signal)
      {
         // Two ranges are apart only when the new one lies wholly below or wholly above the other.
         // Example: against 10..20, the range 5..9 passes, 5..10 is rejected, and 5..25 is
         // rejected because it spans the whole other range.
         if (signalStart < signal.From && signalEnd < signal.From)
         {
            return null;
         }
         if (signalStart > signal.To && signalEnd > signal.To)
         {
            return null;
         }
         return string.Format(Resources.SignalIncludesOtherSignal, signal.Name);
      }

      // Prüft ob der Bereich innerhalb der angegebenen Region liegt
      private string CheckIfInRegion(int signalStart, int signalEnd, IRegion region)
      {
         //bei inputs
         if ( this.input)
         {  
            // Only the two end points are tested, so a new range that wholly contains the other
            // region's range is not reported. Example: with region inputs 10..20, the range 5..25
            // passes.
            if ((signalStart >= region.Inputs.From && signalStart <= region.Inputs.To) ||
                ( signalEnd   >= region.Inputs.From && signalEnd <= region.Inputs.To) )
               return string.Format(Resources.SignalInOtherRegion, region);
         }
         else
         {
            if ((signalStart >= region.Outputs.From && signalStart <= region.Outputs.To) ||
                (signalEnd >= region.Outputs.From && signalEnd <= region.Outputs.To))
               return string.Format(Resources.SignalInOtherRegion, region.Name);
         }
         return null;
      }
      #endregion
   }
}
