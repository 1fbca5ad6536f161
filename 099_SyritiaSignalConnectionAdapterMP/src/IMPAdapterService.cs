namespace Syritia.SignalConnection.Adapter.MP
{
   /// <summary>
   /// Service of the soft-PLC signal adapter, registered with the framework's service container.
   /// </summary>
   public interface IMPAdapterService
   {
      /// <summary>
      /// When set, project open and close do not post tree refresh messages.
      /// </summary>
      bool SuppressProviderContentsChanged { get; set; }
   }
}
