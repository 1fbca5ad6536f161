/*
 * Keeps the icons of catalog DTM entries filled in, derived from their bus categories. GetInstance
 * creates one shared instance, and its constructor subscribes to the container's CatalogUpdated
 * event, so every catalog update reruns UpdateMissingDtmCatalogIcons.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Dtms.Base.Description;
using BelneVel.Dtms.Base.Enums;
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Base.Base.Upgrade
{
    /// <inheritdoc />
    public sealed class DtmCatalogUpgrader : IDtmCatalogUgprader
    {
        /// <summary>
        /// Lock for the double-checked creation in GetInstance; it is static because it guards the
        /// single shared instance.
        /// </summary>
        private static readonly object SynchObject = new object();

        private readonly IDtmCatalog dtmCatalog;
        private readonly ISyritiaFdtContainer fdtContainer;
        /// <summary>
        /// Shared by all callers and never reset, so the container passed on the first GetInstance
        /// call is the one used from then on.
        /// </summary>
        private static IDtmCatalogUgprader instance;
        private readonly CommunicationChannelCollapser collapser;

        private DtmCatalogUpgrader()
        {
        }

        private DtmCatalogUpgrader(ISyritiaFdtContainer container)
        {
            fdtContainer = container;
            collapser = new CommunicationChannelCollapser(container);
            dtmCatalog = container.DtmCatalog;
            SubscribeDtmCatalogEvents();
        }

        /// <inheritdoc />
        public void UpdateMissingDtmCatalogIcons()
        {
            // Iterates a snapshot copy of DtmTypes, so assigning icons inside the loop does not
            // enumerate the live collection.
            foreach (IDtmProxy dtmProxy in new List<IDtmProxy>(dtmCatalog.DtmTypes))
            {
                // Entries without an icon get one built from their bus protocols; entries that
                // already have one keep it unless the next check applies.
                if (dtmProxy.Icon == null)
                {
                    IEnumerable<BusProtocol> busProtocols = GetBusProtocols(dtmProxy.DtmType, dtmProxy.BusCategories);
                    dtmProxy.Icon = DtmIconFactory.GetDtmIcon(busProtocols);
                }

                // Entries with a category mapped to ProfientIOSystems always get their icon
                // rebuilt, even one that was just set above.
                if (dtmProxy.BusCategories.Any(x => x.GetBusprotocol() == BusProtocols.ProfientIOSystems))
                {
                    IEnumerable<BusProtocol> busProtocols = GetBusProtocols(dtmProxy.DtmType, dtmProxy.BusCategories);
                    dtmProxy.Icon = DtmIconFactory.GetDtmIcon(busProtocols);
                }
            }
        }

        /// <summary>
        ///     Provides singleton access to the instance of this class
        /// </summary>
        /// <param name="fdtContainer"></param>
        /// <returns></returns>
        public static IDtmCatalogUgprader GetInstance(ISyritiaFdtContainer fdtContainer)
        {
            if (fdtContainer == null)
            {
                throw new ArgumentNullException("fdtContainer");
            }

            if (instance == null)
            {
                lock (SynchObject)
                {
                    if (instance == null)
                    {
                        instance = new DtmCatalogUpgrader(fdtContainer);
                    }
                }
            }

            return instance;
        }

        /// <summary>
        /// Produces one entry per bus category, in category order, and an empty list gives an empty
        /// result. Example: a Communication DTM with two categories yields two protocols, both
        /// marked Supported.
        /// </summary>
        private static IEnumerable<BusProtocol> GetBusProtocols(DtmType dtmType,
            System.Collections.ObjectModel.ReadOnlyCollection<IBusCategory> dtmBusCategories)
        {
            List<BusProtocol> busProtocols = new List<BusProtocol>();

            ChannelTypes channelType = GetChannelType(dtmType);


            foreach (IBusCategory busCategory in dtmBusCategories)
            {
                BusProtocol busProtocol = new BusProtocol(BusProtocolDescription.Get(busCategory.BusCategoryValue).Protocol,
                    channelType);
                busProtocols.Add(busProtocol);
            }
            return busProtocols;
        }

        private static ChannelTypes GetChannelType(DtmType dtmType)
        {
            // Only Communication and DeviceGateway map to Supported; every other DTM type maps to
            // Required.
            if (dtmType == DtmType.Communication || dtmType == DtmType.DeviceGateway)
            {
                return ChannelTypes.Supported;
            }

            return ChannelTypes.Required;
        }

        private void SubscribeDtmCatalogEvents()
        {
            fdtContainer.CatalogUpdated += FdtContainerOnCatalogUpdated;
        }

        private void FdtContainerOnCatalogUpdated(object sender, CatalogUpdatedEventArgs catalogUpdatedEventArgs)
        {
            UpdateMissingDtmCatalogIcons();
        }
    }
}
