using System.Collections.Generic;
using System.ComponentModel.Composition;
using Caliburn.Micro;
using LanviTix.FieldBus.Interfaces;
using TelveVo.UX.Shared;

namespace LanviTix.FieldBus.Implementation
{
    /// <summary>
    /// provides connection manager
    /// </summary>
    [Export(typeof(IConnectionManagerProvider))]
    [Export(typeof(IPlugin))]
    class ConnectionManagerProvider : IConnectionManagerProvider, IPlugin
    {
        /// <inheritdoc />
        public IEnumerable<IFieldBusProviderFactory> Managers => IoC.GetAll<IFieldBusProviderFactory>();

        /// <inheritdoc />
        public void Initialize()
        {
            
        }

        /// <inheritdoc />
        public void Exit()
        {
            
        }
    }
}
