namespace BelneVel.Dtms.EtherCat
{
   using System.Linq;
   using BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation;

   public partial class GenericEtherCatDeviceDtm
   {
      /// <summary>
      ///   Finds the sync manager the slave's description assigns the PDO to by default.
      /// </summary>
      /// <param name="pdoIndex">The object index of the PDO.</param>
      /// <returns>The index of the sync manager; null when the description names none for the PDO.</returns>
      private byte? TryToFindDefaultSm(ushort pdoIndex)
      {
         if (EtherCatDeviceDescription == null)
         {
            return null;
         }

         var pdos = (EtherCatDeviceDescription.RxPdo ?? new PdoDescription[0]).Concat(EtherCatDeviceDescription.TxPdo ?? new PdoDescription[0]);
         var pdo = pdos.FirstOrDefault(candidate => candidate.Index != null && candidate.Index.Value == pdoIndex && candidate.SyncManagerSpecified);
         return pdo == null ? null : pdo.SyncManager;
      }
   }
}
