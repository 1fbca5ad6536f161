namespace BelneVel.Dtms.EtherCat
{
   public partial class GenericEtherCatDeviceDtm
   {
      /// <summary>
      ///   Brings the device's slave in the EtherCAT configuration in line with the DTM (address, name, previous-port
      ///   wiring, hot-connect head), e.g. after its previous port was changed.
      /// </summary>
      public void UpdateDtm()
      {
         EcDeviceDtm?.UpdateDtm();
      }
   }
}
