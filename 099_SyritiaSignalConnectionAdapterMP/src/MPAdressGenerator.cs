using System;
using SYRITIALib;

namespace Syritia.SignalConnection.Adapter.MP
{
   /// <summary>
   /// The address service of the soft-PLC adapter, bound to the soft-PLC application while the adapter
   /// offers it.
   /// </summary>
   internal sealed class MPAdressGenerator : IAddressService, IDisposable
   {
      private Application mpApplication;

      public MPAdressGenerator(Application mpApplication)
      {
         if (mpApplication == null)
            throw new ArgumentNullException(nameof(mpApplication));
         this.mpApplication = mpApplication;
      }

      /// <summary>
      /// The application the addresses are given in; null once disposed.
      /// </summary>
      public Application Application
      {
         get { return this.mpApplication; }
      }

      public void Dispose()
      {
         this.mpApplication = null;
      }
   }
}
