/*
 * Command that offers a transfer-changes action only while the owning component reports it as
 * available. Running it hands the work to that component's TransferChanges method and ignores the
 * context and parameters.
 */
using Syritia.Components;

namespace BelneVel.KrcOnline
{
    internal class TransferChanges : Command
    {
        private readonly KrcOnlineComponent onlineComponent;

        internal TransferChanges(KrcOnlineComponent onlineComponent)
        {
            OriginalName = "KrcOnline.TransferChanges";
            this.onlineComponent = onlineComponent;
        }

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            if (onlineComponent.IsTransferChangesAvailable)
            {
                return CommandStates.Normal;
            }

            return CommandStates.NotAvailable;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            onlineComponent.TransferChanges();
        }
    }
}
