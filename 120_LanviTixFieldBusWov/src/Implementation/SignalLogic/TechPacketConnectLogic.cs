/*
 * Validates and performs connections between simulated tech-packet signals and project FDT or KRC
 * signals. The CanConnect methods check only types, usage state, counts and correspondence. The
 * Connect methods pair signals by position, find the KRC parent node through the info cache, set
 * language text through the device controller, and publish a tuple of tech-packet signal, KRC
 * wrapper, FDT wrapper and KRC signal on the event aggregator. Only the FDT path groups signals
 * and creates the connection through the signal connection service. The KRC path looks up an
 * existing connection to find the FDT side.
 */
using Syritia.SignalConnection;
using Caliburn.Micro;
using LanviTix.FieldBus.Extensions;
using LanviTix.FieldBus.Implementation;
using LanviTix.FieldBus.Interfaces;
using LanviTix.FieldBus.Sim.Interfaces;
using LanviTix.FieldBus.Wov.Implementation.Extension;
using LanviTix.FieldBus.Wov.Interfaces;
using BelneVel.Atoms.Device;
using BelneVel.SignalConnection.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using ISignalProvider = LanviTix.FieldBus.Interfaces.ISignalProvider;
using ISignal = LanviTix.FieldBus.Interfaces.ISignal;
using IConnection = Syritia.SignalConnection.IConnection;

namespace LanviTix.FieldBus.Wov.Implementation.SignalLogic
{
    public class TechPacketConnectLogic
    {
        private readonly IEventAggregator eventAggregator;

        private readonly IApplication application;

        private readonly ISignalConnectionService signalConnectionService;

        /// <summary>
        /// The connection service is also handed to each AdditionalGroupingLogic and
        /// SortedConnection created later.
        /// </summary>
        public TechPacketConnectLogic(ISignalConnectionService signalConnectionService, IEventAggregator eventAggregator, IApplication application)
        {
            this.signalConnectionService = signalConnectionService;
            this.eventAggregator = eventAggregator;
            this.application = application;
        }        

        /// <summary>
        /// Checks run in order and return false at the first failure, so empty inputs pass every
        /// check and yield true. The component arguments are not consulted.
        /// </summary>
        public bool CanConnectTechPacketAndFdtSignals(
            IEnumerable<ISignal> signalsLeft,
            IEnumerable<ISignal> signalsRight,
            ISimComponent simComponentLeft,
            ISimComponent simComponentRight)
        {
            var leftSignalsList = signalsLeft.ToList();
            var rightSignalsList = signalsRight.ToList();

            // left side must be Fdt signals
            if (!leftSignalsList.All(x => x is IProjectFdtSignal))
            {
                return false;
            }

            // left signals must not be in use
            if (!leftSignalsList.All(x => x is IProjectSignal y && !y.IsConnected))
            {
                return false;
            }

            // right side must be TechPacket signals
            if (!rightSignalsList.All(x => x is ISimTechPacketSignal))
            {
                return false;
            }

            // count of corresponding signals must be the same, and one has to fit in another
            if (leftSignalsList.Count != rightSignalsList.Count)
            {
                return false;
            }

            var signalEqualityComparer = new SignalEqualityComparer();
            // TechPacketSignal is not allowed to be used already
            foreach (var techPacketSignal in rightSignalsList.OfType<ISimTechPacketSignal>())
            {
                if (techPacketSignal.IsUsed)
                {
                    return false;
                }

                // Each tech-packet signal needs a counterpart in the left list under
                // SignalEqualityComparer, found by a linear search per signal.
                if (!leftSignalsList.Contains(techPacketSignal, signalEqualityComparer))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Applies the same checks as the FDT variant, except that the left KRC signals may already
        /// be connected.
        /// </summary>
        public bool CanConnectTechPacketAndKrcSignals(
            IEnumerable<ISignal> signalsLeft,
            IEnumerable<ISignal> signalsRight,
            ISimComponent simComponentLeft,
            ISimComponent simComponentRight)
        {
            var leftSignalsList = signalsLeft.ToList();
            var rightSignalsList = signalsRight.ToList();

            // left side must be Krc signals
            if (!leftSignalsList.All(x => x is IProjectKrcSignal))
            {
                return false;
            }

            // right side must be TechPacket signals
            if (!rightSignalsList.All(x => x is ISimTechPacketSignal))
            {
                return false;
            }

            // count of corresponding signals must be the same, and one has to fit in another
            if (leftSignalsList.Count != rightSignalsList.Count)
            {
                return false;
            }

            var signalEqualityComparer = new SignalEqualityComparer();
            // TechPacketSignal is not allowed to be used already
            foreach (var techPacketSignal in rightSignalsList.OfType<ISimTechPacketSignal>())
            {
                if (techPacketSignal.IsUsed)
                {
                    return false;
                }

                if (!leftSignalsList.Contains(techPacketSignal, signalEqualityComparer))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// fdtSignals is paired with techPacketSignals by position, so it must hold at least as
        /// many entries. The node type of the first tech-packet signal alone selects the KRC parent
        /// node for all of them.
        /// </summary>
        public void ConnectTechPacketAndFdtSignals(ISimComponent simComponent, IEnumerable<IProjectSignal> fdtSignals, IList<ISimTechPacketSignal> techPacketSignals, IInfoCache infoCache, IDeviceController deviceController)
        {
            if (!techPacketSignals.Any())
            {
                return;
            }

            var fdtSignalsArray = fdtSignals.ToArray();
            var parentNodeType = techPacketSignals.FirstOrDefault().NodeType;

            var krcBitCount = 0u;
            // Sums the widths of all tech-packet signals. For example, lengths 1, 8 and 16 give 25
            // bits, which bounds the KRC range fetched below.
            techPacketSignals.ForEach(x => krcBitCount += x.Type.BitLength);

            if (krcBitCount == 0u || !(infoCache.GetKrcNode(parentNodeType) is ISignalProvider krcParentNode))
            {
                return;
            }

            // Fetches one contiguous KRC range starting at the highest KrcIoStartNumber among the
            // tech-packet signals. The loop then slices this range per signal.
            var totalKrcSignals = GetKrcSignals(krcParentNode.Signals.OfType<IProjectSignal>().ToList(), techPacketSignals.Max(x => x.KrcIoStartNumber), (int)krcBitCount);

            var krcSignalsIndex = 0;
            var fdtSignalsIndex = 0;
            foreach (var techPacketSignal in techPacketSignals)
            {
                var fdtSignal = fdtSignalsArray[fdtSignalsIndex++];
                // A null FDT entry skips its tech-packet signal before the KRC offset advances, so
                // the next signal takes the bits this one would have used.
                if (fdtSignal == null)
                {
                    continue;
                }

                // Slices consecutive bits from the range. With lengths 1 and 8, the first slice
                // starts at offset 0 for up to 1 bit and the second at offset 1 for up to 8 bits.
                var krcSignals = GetKrcSignals(totalKrcSignals, krcSignalsIndex, (int)techPacketSignal.Type.BitLength).ToList();
                krcSignalsIndex += (int)techPacketSignal.Type.BitLength;

                if (!krcSignals.Any())
                {
                    continue;
                }

                // Grouping turns the FDT signal and the KRC slice into the two lists that are
                // labelled, wrapped, published and connected below. The device name comes from the
                // first entry of the tech-packet list.
                new AdditionalGroupingLogic(signalConnectionService)
                    .GroupSignals(new[] { fdtSignal }, krcSignals, out var techPacketSignalsList, out var krcSignalsList);

                deviceController.SetLangText(krcSignalsList, techPacketSignal.NodeType, techPacketSignal);

                var krcSignalWrapper = new ConnectableSignalWrapper(simComponent, krcParentNode.Name, krcSignalsList);
                var fdtSignalWrapper = new ConnectableSignalWrapper(simComponent, techPacketSignalsList.FirstOrDefault().GetOriginalSignal<IFieldbusSignal>()?.DeviceName, techPacketSignalsList);

                // The event is published before ConnectSignals runs, so subscribers see the
                // pairing before the connection exists. The last tuple item is the first signal of
                // the KRC slice.
                eventAggregator.Publish(new Tuple<ISimTechPacketSignal, IConnectableSignalWrapper, IConnectableSignalWrapper, ISignal>(techPacketSignal, krcSignalWrapper, fdtSignalWrapper, krcSignals.FirstOrDefault()));

                signalConnectionService.ConnectSignals(techPacketSignalsList, krcSignalsList, new System.Collections.Specialized.StringCollection());
            }
        }

        /// <summary>
        /// Pairs signals by position like the FDT variant but creates no connection. It labels each
        /// KRC signal, wraps it, and publishes it with an FDT side taken from an existing
        /// connection, which may be null. An array argument is used as it is rather than copied.
        /// </summary>
        public void ConnectTechPacketAndKrcSignals(ISimComponent simComponent, IEnumerable<IProjectSignal> signalsLeft, IEnumerable<ISimTechPacketSignal> signalsRight, IInfoCache infoCache, IDeviceController deviceController)
        {
            var krcSignalsIndex = 0;
            var projectKrcSignalsArray = signalsLeft as IProjectSignal[] ?? signalsLeft.ToArray();
            foreach (var techPacketSignal in signalsRight)
            {
                var krcSignal = projectKrcSignalsArray[krcSignalsIndex++];
                if (krcSignal == null)
                {
                    continue;
                }

                // The parent node is looked up per tech-packet signal here, so signals with
                // differing node types each find their own KRC node.
                var krcParentNode = infoCache.GetKrcNode(techPacketSignal.NodeType) as ISignalProvider;
                if (krcParentNode == null)
                {
                    continue;
                }

                // set signal text
                deviceController.SetLangText(new[] { krcSignal.OriginalSignal }, techPacketSignal.NodeType, techPacketSignal);

                // connect TechPacketSignals with KrcSignals
                var krcSignalWrapper = new ConnectableSignalWrapper(simComponent, krcParentNode.Name, new List<ConnectableSignal> { krcSignal.OriginalSignal });
                var fdtSignalWrapper = GetFdtConnectableSignalWrapper(simComponent, krcSignal);
                // The last item is the controller signal paired in this loop.
                eventAggregator.Publish(new Tuple<ISimTechPacketSignal, IConnectableSignalWrapper, IConnectableSignalWrapper, ISignal>(techPacketSignal, krcSignalWrapper, fdtSignalWrapper, krcSignal));
            }
        }

        /// <summary>
        /// Follows the first existing connection of the KRC signal and wraps the last signal of
        /// that connection as ordered by SortedConnection. Returns null when the service has no
        /// connection collection or the signal has no connection.
        /// </summary>
        private ConnectableSignalWrapper GetFdtConnectableSignalWrapper(ISimComponent simComponent, IProjectSignal krcSignal)
        {
            ConnectableSignalWrapper fdtSignalWrapper = null;

            // search TechPacketSignal for KrcSignal
            var connection = signalConnectionService.Connections?.GetConnections(krcSignal.OriginalSignal).FirstOrDefault();
            if (connection is IConnection c)
            {
                var lastTechPacketSignal = new SortedConnection(signalConnectionService, c).LastSignal;
                fdtSignalWrapper = new ConnectableSignalWrapper(simComponent, lastTechPacketSignal.GetOriginalSignal<IFieldbusSignal>()?.DeviceName, new[] { lastTechPacketSignal });
            }

            return fdtSignalWrapper;
        }

        /// <summary>
        /// Returns the KRC signals, in KRC-index order, that fit into krcBitCount bits from a start
        /// point.
        /// </summary>
        private static IEnumerable<IProjectSignal> GetKrcSignals(
            IEnumerable<IProjectSignal> krcSignals,
            int krcStartIndex,
            int krcBitCount)
        {
            var krcSignalsAll = krcSignals.OrderBy(x => x.GetKrcIndex() ).ToList();

            // ggf. wird der Wert nicht von Signal[0] gelesen/geschrieben, deshalb LastOrDefault aus dem Bereich
            var firstConnectedKrcSignal = krcSignalsAll.Skip(krcStartIndex).LastOrDefault(x => x.IsConnected);

            var countBits = 0;
            // Starts at the KRC index of that connected signal when one exists, otherwise at
            // krcStartIndex itself. The Skip above counts list positions after sorting.
            var skippedKrcSignals = krcSignalsAll.SkipSignals(firstConnectedKrcSignal?.GetKrcIndex() ?? krcStartIndex).OfType<IProjectSignal>();
            var krcSignalsResulting = skippedKrcSignals
                .TakeWhile(
                    x =>
                        {
                            // Signals are taken while the running bit total stays within
                            // krcBitCount. With widths 1, 1 and 8 and a limit of 8, totals reach
                            // 1, 2 and then 10, so only the first two are taken.
                            countBits += x.OriginalSignal.GetBitWidth();
                            return countBits <= krcBitCount;
                        })
                .ToList();

            return krcSignalsResulting;
        }
    }
}
