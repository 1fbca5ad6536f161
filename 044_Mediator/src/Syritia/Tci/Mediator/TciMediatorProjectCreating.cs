using System;

namespace Syritia.Tci.Mediator
{
    public partial class TciMediator
    {
        /// <summary>
        /// The DTM windows are closed before the connector changes the project's DTMs.
        /// </summary>
        private void syritiaTciFdtConnector_ProjectCreating(object sender,
                                                        EventArgs e)
        {
            syritiaFdtContainer.CloseAllUiControls();
        }
    }
}
