namespace BelneVel.Update.ClientUtils
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using JetBrains.Annotations;
    using Update.Client;

    /// <summary>
    /// Provides an update client refresher.
    /// </summary>
    public class UpdateClientRefresher : RefresherBase<IUpdateClient>
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateClientRefresher"/> class using the provided update clients and a
        /// default update interval of 15 seconds.
        /// </summary>
        /// <param name="updateClients">
        /// The update clients.
        /// </param>
        public UpdateClientRefresher([NotNull] IEnumerable<IUpdateClient> updateClients)
            : base(updateClients, TimeSpan.FromSeconds(15))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateClientRefresher"/> class using the provided update clients and
        /// update interval.
        /// </summary>
        /// <param name="updateClients">
        /// The update clients.
        /// </param>
        /// <param name="updateInterval">
        /// The update interval.
        /// </param>
        public UpdateClientRefresher([NotNull] IEnumerable<IUpdateClient> updateClients, TimeSpan updateInterval)
            : base(updateClients, updateInterval)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateClientRefresher"/> class using no update clients and a default
        /// update interval of 15 seconds.
        /// </summary>
        public UpdateClientRefresher()
            : base(Enumerable.Empty<IUpdateClient>())
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Refreshes a specific update client.
        /// </summary>
        /// <param name="item">
        /// The update client.
        /// </param>
        protected override void RefreshItem(IUpdateClient item)
        {
            // Called for each client that RefreshRequired accepts; exceptions from Refresh are not
            // caught here.
            item.Refresh();
        }

        /// <summary>
        /// Determines whether an update client requires a refresh.
        /// </summary>
        /// <param name="updateClient">
        /// The update client.
        /// </param>
        /// <returns>
        /// Returns true if a refresh is required, otherwise false.
        /// </returns>
        protected override bool RefreshRequired(IUpdateClient updateClient)
        {
            // Only clients in RefreshMode.Auto are refreshed; clients in any other mode are
            // skipped by the periodic refresh.
            return updateClient.RefreshMode == RefreshMode.Auto;
        }

        #endregion
    }
}
